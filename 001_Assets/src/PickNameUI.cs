/*
 * Runs the city name and banner picker: each time it is enabled it fills the name field with a
 * random localized preset, pushes that name to TownNameUI and selects banner 0. Edits to the name
 * and banner choices are written straight into TownNameUI and Player.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using I2.Loc;

public class PickNameUI : MonoBehaviour
{
    public TMP_InputField cityNameInput;
    public RawImage bigBanner;
    public Sprite[] bannerTex;

    void Start()
    {
        // Alphanumeric hotkeys stay off from selection until editing ends, so typed letters go
        // into the field.
        cityNameInput.onSelect.AddListener(val => {
            DisableHotkeys();
        });
        cityNameInput.onEndEdit.AddListener(val => {
            EnableHotkeys();
            // The name is trimmed first, so "  Oakvale " is stored as "Oakvale".
            TownNameUI.inst.SetTownNameQuiet(val.Trim());
        });
    }

	public void OnEnable()
	{
        cityNameInput.text = LocalizationManager.GetTranslation("CityNamePreset" + SRand.Range(1, 19));
		// Unlike the end-edit handler, this checks TownNameUI.inst for null first.
		if (TownNameUI.inst != null)
		{
			TownNameUI.inst.SetTownNameQuiet(cityNameInput.text);
		}
		OnPickBanner(0);
	}

    void EnableHotkeys()
    {
        GameState.inst.AlphaNumericHotkeysEnabled = true;
    }

    void DisableHotkeys()
    {
        GameState.inst.AlphaNumericHotkeysEnabled = false;
    }

    public void OnPickBanner(int i)
    {
        Player.inst.bannerIdx = i;
        Player.inst.usingCustomBanner = false;
        // i must be a valid index into bannerTex.
        bigBanner.texture = bannerTex[i].texture;
    }

    public void OnPickCustomBanner(Texture2D bannerTexture)
    {
        // bannerIdx is left as it was.
        Player.inst.usingCustomBanner = true;
        Player.inst.SetCustomBannerTexture(bannerTexture);
        bigBanner.texture = bannerTexture;
    }
}
