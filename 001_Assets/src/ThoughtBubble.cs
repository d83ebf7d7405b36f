/*
 * Billboarded thought bubbles float above an anchor and show one texture picked by an enum. Each
 * enabled bubble adds itself to a shared static list. TickThoughts turns every visible bubble
 * toward the main camera, scales it by distance and places it above its anchor. A visibility scale
 * of zero shrinks all of them while the player's first building is unbuilt or the debug camera is
 * enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThoughtBubble : MonoBehaviour
{
	public enum ThoughtImage
	{
		Satisfied = 0,
		House,
		Food,
		FoodCritical,
		Plague,
		Wage,
		WageCritical,
		GeneralError,
		Rats,
		DeadBodyWarning,
		DeadBodySafe,
		DeadBody,
		PlagueCritical
	}

	/// <summary>
	/// The image last applied; SetImage compares against it to skip redundant property-block
	/// updates.
	/// </summary>
	[SerializeField] ThoughtImage image;
    public Texture[] Images;
    Vector3 pos;
    Transform xform;
    MaterialPropertyBlock block;
    public MeshRenderer meshRenderer;
    bool visible = false;
	public Transform anchorObj;
	public Vector3 offset;
	public AnimationCurve ScaleToCamDist;
	public float scaleMod = 1;

	static ArrayExt<ThoughtBubble> thoughts = new ArrayExt<ThoughtBubble>(50);
	
	public ThoughtImage GetImage()
	{
		return image;
	}

	public void SetImage(ThoughtImage img)
    {
        if (img != image)
        {
            // Images is indexed by the enum's integer value, so its order must match ThoughtImage;
            // for example, Food (2) uses Images[2].
            block.SetTexture("_MainTex", Images[(int)img]);
            meshRenderer.SetPropertyBlock(block);
			image = img;
		}
    }

	void OnEnable()
    {
        block = new MaterialPropertyBlock();
        xform = transform;
		thoughts.Add(this);
    }

    void OnDisable()
    {
		thoughts.Remove(this);
    }

    public static void TickThoughts(float dt)
    {
        if (Camera.main == null)
            return;

        Vector3 targetUp = Camera.main.transform.rotation * Vector3.up;
        Vector3 camPos = Camera.main.transform.position;

		float visibilityScale = 1;
		if((Player.inst.Buildings.Count > 0 && !Player.inst.Buildings[0].IsBuilt()) || DebugCam.inst.enabled)
		{
			visibilityScale = 0;
		}

		for (int i = 0; i < thoughts.Count; i++)
        {
            thoughts.data[i].Tick(dt, targetUp, camPos, visibilityScale);
        }
    }

    public void SetVisible(bool b, bool force = false)
    {
        if (visible != b || force)
        {
			// Toggling the GameObject fires OnEnable/OnDisable, so hiding a bubble also takes it
			// out of the tick list; force reapplies the state even when the cached flag already
			// matches.
			gameObject.SetActive(b);
            visible = b;
        }
    }

    void Tick(float dt, Vector3 targetUp, Vector3 camPos, float scaleOverride)
    {
        if (!visible)
            return;

		// Distance and facing use pos from the previous tick; pos is recomputed at the end of this
		// method.
		Vector3 diff = new Vector3(pos.x - camPos.x, pos.y - camPos.y, pos.z - camPos.z);
		float dist = diff.magnitude;
		xform.rotation = Quaternion.LookRotation(diff, targetUp);
		float scale = ScaleToCamDist.Evaluate(dist) * scaleMod * scaleOverride;
		xform.localScale = new Vector3(scale, scale, scale);

		// Raises the bubble by 1.5 times its scale above the anchor; for example, scale 2 lifts it
		// 3 units, plus offset.
		pos = anchorObj.position + new Vector3(0, scale + 0.5f * scale, 0) + offset;
		xform.position = pos;
	}
}
