/*
 * Shows the happiness panel and paints each home's tiles on the terrain overlay with a colour for
 * its happiness. ToggleOverlay switches the view on and draws at once. While the view is on,
 * Update redraws it each second. Each redraw clears the overlay, paints the homes, pushes the
 * textures, fades the overlay in and refreshes the average text. HideOverlay switches the panel
 * off and clears the overlay.
 */
using I2.Loc;
using TMPro;
using UnityEngine;

/// <summary>
/// The happiness view: the kingdom's happiness and an overlay that colours every home on the
/// player's land from red (unhappy) to green (happy), redrawn each second while on.
/// </summary>
public class HappinessUI : MonoBehaviour
{
    public static HappinessUI inst;

    public bool overlayOn;
    public GameObject panel;
    public TextMeshProUGUI happinessText;
    public Color unhappyColor = new Color(1f, 0f, 0f, 0.6f);
    public Color happyColor = new Color(0f, 1f, 0f, 0.6f);

    /// <summary>
    /// Update feeds it unscaled time, so redraws keep a one-second pace at any game speed.
    /// </summary>
    Timer redraw = new Timer(1f);

    void Awake()
    {
        inst = this;
    }

    /// <summary>The happiness button.</summary>
    public void ToggleOverlay()
    {
        if (overlayOn)
        {
            HideOverlay();
            return;
        }
        overlayOn = true;
        panel.SetActive(true);
        Draw();
    }

    public void HideOverlay()
    {
        // Calling it while off leaves the panel and terrain overlay untouched.
        if (!overlayOn)
            return;
        overlayOn = false;
        panel.SetActive(false);
        TerrainGen.inst.ClearOverlay();
    }

    void Draw()
    {
        TerrainGen.inst.ClearOverlay(false);
        foreach (IResidence r in Player.inst.Residentials)
        {
            // Homes on landmasses the player doesn't own are skipped, so their tiles stay as
            // cleared.
            if (!Player.inst.PlayerLandmassOwner.OwnsLandMass(r.LandMass()))
                continue;
            // Happiness 0..100 becomes 0..1; e.g. 75 gives a colour three quarters of the way to
            // happyColor, with alpha 0.6 under the defaults.
            Color c = Color.Lerp(unhappyColor, happyColor, r.GetHappiness() / 100f);
            ((Component)r).GetComponent<Building>().ForEachTileInBounds((x, z, cell) => TerrainGen.inst.SetOverlayPixelColor(x, z, c));
        }
        // Runs once, after every home's pixels are set.
        TerrainGen.inst.UpdateOverlayTextures();
        TerrainGen.inst.FadeOverlay(1f);
        happinessText.text = LocalizationManager.GetTranslation(ScriptTerms.HappinessUIAverageHappiness) + " " + Player.inst.KingdomHappiness;
    }

    void Update()
    {
        if (overlayOn && redraw.Update(Time.unscaledDeltaTime))
            Draw();
    }
}
