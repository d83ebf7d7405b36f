/*
 * Base for components that VR.StartVR finds and tells to convert.
 */
using UnityEngine;

public class VRConversionScript : MonoBehaviour
{
	public virtual void RunConversion()
	{

	}

	public virtual void Update()
	{
		
	}
}
