/*
 * Switches the game into VR through VRTK and offers static helpers for the headset, rig
 * boundaries, eye scale and fades. Start stores the instance, adds StartVR to the shared OnVRMode
 * delegate and calls EnableVR when GameState asks for auto VR. EnableVR fires that delegate, so
 * StartVR and every other subscriber run together. When the loaded setup named "SteamSDK" arrives,
 * the handler aligns the rig, swaps cameras, runs the conversion scripts and sets inVR. The static
 * helpers need inst from Start, and eyeSize is assigned only by that handler.
 */
using UnityEngine;
using I2.Loc;
using UnityEngine.Events;
using UnityEngine.UI;
using VRTK;


public class VR : MonoBehaviour
{
	public delegate void onVRMode();

	public GameObject nonVRCamera;
	public GameObject nonVRUICamera;
	public VRController controller;
	public static VRTK_SDKManager sdkManager = null;
    public static bool inVR = false;
	public static onVRMode OnVRMode;
	public Camera vrGuiCamera;
	public GameObject VRLinePrefab;

	public static VREyeSize eyeSize;

	/// <summary>
	/// Three times the shared eye scale, so the default scale of 20 gives 60. This needs eyeSize,
	/// which is set only after the SteamSDK setup has loaded.
	/// </summary>
	public static float DistanceToUI()
	{
		return 3f * eyeSize.Scale;
	}

    public static GameObject GetVRLineInstance()
    {
        return Instantiate(inst.VRLinePrefab);
    }

    private static VR inst;
    void Start()
    {
        inst = this;
	    OnVRMode += StartVR;
	    if (GameState.inst.DoAutoVR())
	    {
		    EnableVR();
	    }
    }

    void OnDestroy()
    {
        OnVRMode -= StartVR;
    }

	/// <summary>
	/// Fades the headset to color over fadeIn seconds. After fadeOut seconds it runs the action and
	/// fades back to clear, again over fadeIn. For example, Blink(0.5, 0.2, black, a) goes black in
	/// 0.2 s, calls a at 0.5 s and then clears in 0.2 s.
	/// </summary>
	public static void Blink(float fadeOut, float fadeIn, Color color, UnityAction action = null)
	{
		inst.BlinkInternal(fadeOut, fadeIn, color, action);
	}

	private float blinkFadeIn;
	private UnityAction blinkAction;

	private void BlinkInternal(float fadeOut, float fadeIn, Color color, UnityAction action)
	{
		blinkFadeIn = fadeIn;
		blinkAction = action;
		VRTK_SDK_Bridge.HeadsetFade(color, fadeIn);

		// A second blink before this fires overwrites the stored action; whichever release fires
		// first runs that action and clears it.
		Invoke(nameof(BlinkRelease), fadeOut);
	}

	private void BlinkRelease()
	{
		if (blinkAction != null)
			blinkAction();
		blinkAction = null;
		VRTK_SDK_Bridge.HeadsetFade(Color.clear, blinkFadeIn);
	}

	public static void SetEyeScale(float scale)
	{
		eyeSize.Scale = scale;
	}

    public static Vector3 BoundaryPosition
    {
        get { return VRTK_SDKManager.instance.loadedSetup.actualBoundaries.transform.position; }
        set { VRTK_SDKManager.instance.loadedSetup.actualBoundaries.transform.position = value; }
    }

	public static Transform EyeTransform
	{
		get
		{
			return VRTK_SDKManager.instance.loadedSetup.actualHeadset.transform;
		}
	}

	public static void EnableVR()
	{
		OnVRMode();
	}

	private void StartVR()
	{
		sdkManager = VRTK_SDKManager.instance;
		var sdkSetups = sdkManager.setups;
		bool loadSuccess = sdkManager.TryLoadSDKSetup(0, true, sdkSetups);

		sdkManager.LoadedSetupChanged += SdkManagerOnLoadedSetupChanged;

	}

	private void SdkManagerOnLoadedSetupChanged(VRTK_SDKManager sender, VRTK_SDKManager.LoadedSetupChangeEventArgs loadedSetupChangeEventArgs)
	{
		if (loadedSetupChangeEventArgs.currentSetup == null)
		{
			return;
		}

		if (loadedSetupChangeEventArgs.currentSetup.name == "SteamSDK")
		{
			VRTK_SDKSetup set = loadedSetupChangeEventArgs.currentSetup;
			// Puts the play area at the desktop camera's tracking position. It turns the area by
			// the difference of the two rotations' yv() vectors plus 90 degrees about Y, which
			// ties the rig's heading to the desktop camera rather than to the headset's current
			// yaw.
			set.actualBoundaries.transform.position = Cam.inst.DesiredTrackingPos.xz();
            set.actualBoundaries.transform.rotation = Quaternion.Euler((Cam.inst.transform.rotation.eulerAngles.yv() - set.actualHeadset.transform.rotation.eulerAngles.yv()) + new Vector3(0, 90, 0));
			eyeSize = set.actualBoundaries.GetComponent<VREyeSize>();
			controller.enabled = true;
			this.nonVRCamera.SetActive(false);
			this.nonVRUICamera.SetActive(false);
			// Passing false keeps the GUI camera's local offset, so the camera moves with the rig.
			this.vrGuiCamera.transform.SetParent(set.actualBoundaries.transform, false);
			this.vrGuiCamera.gameObject.SetActive(true);
			VRConversionScript[] conversionScripts = Resources.FindObjectsOfTypeAll<VRConversionScript>();
			for (var index = 0; index < conversionScripts.Length; index++)
			{
				VRConversionScript item = conversionScripts[index];
				item.RunConversion();
			}
            inVR = true;

			int uiLayer = LayerMask.NameToLayer("UI");
			//add ui layer so that generated lines dont hit the controllers
			Transform[] leftControllerTransforms = set.actualLeftController.GetComponentsInChildren<Transform>(true);
			Transform[] rightControllerTransforms = set.actualRightController.GetComponentsInChildren<Transform>(true);
			for (int i = 0; i < leftControllerTransforms.Length; i++)
			{
				leftControllerTransforms[i].gameObject.layer = uiLayer;
			}
			for (int i = 0; i < rightControllerTransforms.Length; i++)
			{
				rightControllerTransforms[i].gameObject.layer = uiLayer;
			}

			GameState.inst.UpdateVREyeScale();

		}
	}
}
