using UnityEngine;
using TMPro;
using UnityEngine.UI;

using System.Linq;
using System.Text.RegularExpressions;



/// <summary>
/// Fills the resolution dropdown and applies the choices; it can save and restore the resolution
/// around the main menu.
/// </summary>
public class ResolutionManager : MonoBehaviour {
	public TMP_Dropdown ResolutionDropdown;
	public Toggle FullscreenToggle;
	int w, h, refreshrate;
	bool fullscreen;

    // Use this for initialization
    void Start () {
		ResolutionDropdown.onValueChanged.AddListener(ResolutionSelected);
		FullscreenToggle.onValueChanged.AddListener(FullscreenToggled);
    }

	static int gcd(int a, int b)
	{
		// Euclid's algorithm, for example gcd(1920,1080) = 120, which gives 16:9.
		return b == 0 ? a : gcd(b, a % b);
	}

	/// <summary>
	/// Generate a dropdown list with all of the supported resolutions
	/// </summary>
	private void OnEnable()
	{
        TMP_Dropdown.OptionDataList options = new TMP_Dropdown.OptionDataList();
		// Sorted by aspect ratio, so entries are grouped by shape rather than by size.
		string[] resStrings = Screen.resolutions.Distinct().OrderBy(x => (float)x.width / (float)x.height).Select(x => {
			int r = gcd(x.width, x.height);
			int hplus = x.width / r;
			int vplus = x.height / r;

			// fix 8:5
			if(hplus == 8 && vplus == 5)
			{
				// 1680x1050 reduces to 8:5, which is doubled here so it shows as 16:10.
				hplus *= 2;
				vplus *= 2;
			}

			// The text is parsed again later by stripping the tags and splitting on "x" and " (",
			// so its layout must stay as it is.
			return "<color=#bbb>" + x.width + "<color=#666> x " + "<color=#bbb>" + x.height + " <color=#666>(" + hplus + ":" + vplus + ")"; }).ToArray() ;
		for(int i = 0; i<resStrings.Length; i++)
		{
			TMP_Dropdown.OptionData opt = new TMP_Dropdown.OptionData();
			opt.image = null;
			opt.text = resStrings[i];
			options.options.Add(opt);
		}

		int currRes;
		if(!MyResolutionIsInList(resStrings, out currRes))	// if this resolution wasn't in the list
		{
			// add it
			TMP_Dropdown.OptionData opt = new TMP_Dropdown.OptionData();
			opt.image = null;
			opt.text = "<color=#bbb>" + Screen.width + "<color=#666> x " + "<color=#bbb>" + Screen.height + " <color=#666>(" + I2.Loc.ScriptLocalization.ResolutionManagerCustom + ")";
			// The custom entry goes at index 0, which moves every listed entry down by one.
			options.options.Insert(0, opt);
			currRes = 0;
		}

		ResolutionDropdown.ClearOptions();
		ResolutionDropdown.AddOptions(options.options);
        ResolutionDropdown.value = currRes;
    }

	bool MyResolutionIsInList(string[] resolutions, out int index)
	{
		for(int i =0; i<resolutions.Length; i++)
		{
			// Regex to remove all the <tags=#fff>
			string regEx = Regex.Replace(resolutions[i], @"<[^>]*>", string.Empty);
			// split the remaining into resolutions and aspect ratios
			string[] tokens = regEx.Split(new string[] { "x", " (" }, System.StringSplitOptions.None);
			// parse the resolutions into ints
			int w = int.Parse(tokens[0]);
			int h = int.Parse(tokens[1]);
			// compare against current screen resolution
			if(w == Screen.width && h == Screen.height)
			{
				index = i;
				return true;
			}
		}
		index = -1;
		return false;
	}

	// callback when the drop down changes the resolution
	public void ResolutionSelected (int idx) {
		// Regex to remove all the <tags=#fff>
		string regEx = Regex.Replace(ResolutionDropdown.options[idx].text, @"<[^>]*>", string.Empty);
		// split the remaining into resolutions and aspect ratios
		string[] tokens = regEx.Split(new string[]{"x", " ("}, System.StringSplitOptions.None);
		// parse the resolutions into ints
		int w = int.Parse(tokens[0]);
		int h = int.Parse(tokens[1]);
		// set the new resolution
		SetResolution(w, h, Screen.fullScreen);	// doesn't seem to visibly change the aspect ratio, interesting...
		SfxSystem.PlayUiSelect();
    }

	// callback when the toggle changes fullscreen state
	public void FullscreenToggled(bool on)
	{
		Screen.fullScreen = on;
		if (on) {
			SfxSystem.PlayUiSelect();
		} else {
			SfxSystem.PlayUiCancel();
		}
	}

	// captures the resolution when main menu shows
	public void StoreResolutionInfo()
	{
		w = Screen.width;
		h = Screen.height;
		fullscreen = Screen.fullScreen;
		refreshrate = Screen.currentResolution.refreshRate;

		FullscreenToggle.isOn = Screen.fullScreen;
	}

	// sets the resolution, clamped to a minimum size
	void SetResolution(int width, int height, bool fullscreen)
	{
		// clamp it, Unity starts crashing when resolutions are too small
		width = Mathff.Max(width, 640);
		height = Mathff.Max(height, 480);
		// Sizes below 640x480 are raised to that minimum. The saved refresh rate isn't used when
		// restoring.
		Screen.SetResolution(width, height, fullscreen);
	}

	// if main menu closed but didn't save, restores the resolution
	public void RestoreResolutionInfo()
	{
		SetResolution(w, h, fullscreen);
	}
}
