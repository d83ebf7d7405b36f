using Assets;
using UnityEngine;

public class GameMode : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public virtual void Init() {}
	/// <summary>
	/// Starts a camera drag when the pointer is not over UI. With legacy controls the primary
	/// button drags unless Alt is held. Otherwise Alt plus primary drags, and without Alt the
	/// secondary button drags.
	/// </summary>
	public virtual void Update(float dt) {
		if (!GameUI.inst.PointerOverUI()) {
			if (Settings.inst.LegacyMouseControls) {
				if (PointingSystem.GetPointer().GetPrimaryDown()) {
					if (GameUI.AltHeld()) { // force Pan mode
						
					} else {
						Cam.inst.TryStartDrag(Input.mousePosition);
					}
				}
			} else {
				if (GameUI.AltHeld()) { // force Pan mode
					if (PointingSystem.GetPointer().GetPrimaryDown()) {
						Cam.inst.TryStartDrag(Input.mousePosition);
					}
				} else {
					if (PointingSystem.GetPointer().GetSecondaryDown()) {
						Cam.inst.TryStartDrag(Input.mousePosition);
					}
				}
			}
		}
	}
	public virtual void Shutdown() {}
}
