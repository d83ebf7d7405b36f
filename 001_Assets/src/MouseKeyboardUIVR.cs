/*
 * During VR conversion, deactivates this object but leaves the component enabled.
 */
using UnityEngine;

public class MouseKeyboardUIVR : VRConversionScript
{
	public override void RunConversion()
	{
		base.gameObject.SetActive(false);
		base.enabled = true;
	}
}
