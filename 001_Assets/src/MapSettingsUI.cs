/*
 * Links two TMP dropdowns to the shared World instance's map size and bias, copying dropdown
 * indexes into World on change and pushing values set from code into both.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;


public class MapSettingsUI : MonoBehaviour {

	public TMP_Dropdown mapSizeDropdown;
	public TMP_Dropdown mapBiasDropdown;

	public static MapSettingsUI inst;
	
	/// <summary>
	/// Dropdown indexes are cast straight to the enums, so option order must match enum values.
	/// </summary>
	public void OnMapSizeChanged() {
		int v = mapSizeDropdown.value;
		World.inst.mapSize = (World.MapSize)v;
		int n = mapBiasDropdown.value;
		World.inst.mapBias = (World.MapBias)n;
	}

	public void Start() {
		inst = this;
	}
	public void SetMapBias( World.MapBias bias ) {
		mapBiasDropdown.value = (int)bias;
		World.inst.mapBias = bias;
	}
	public void SetSizeBias( World.MapSize bias ) {
		mapSizeDropdown.value = (int)bias;
		World.inst.mapSize = bias;
	}
}
