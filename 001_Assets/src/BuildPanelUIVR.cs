/*
 * Switches to VR by hiding the first child and showing vrBuildPanel.
 */
using UnityEngine;

public class BuildPanelUIVR : VRConversionScript
{
    public GameObject vrBuildPanel;

	public override void RunConversion()
	{
        transform.GetChild(0).gameObject.SetActive(false);

        vrBuildPanel.SetActive(true);
	}
}
