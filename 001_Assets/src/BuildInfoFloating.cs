using Assets.Code;
using I2.Loc;
using TMPro;
using UnityEngine;

/// <summary>
/// The card info that floats by the pointed-at build menu item: name, description, cost (what the
/// landmass lacks in red) and the prerequisite that holds the building back. It also decides
/// whether a building can be afforded and whether its prerequisites are met.
/// </summary>
public class BuildInfoFloating : MonoBehaviour
{
    /// <summary>A rule beyond cost and prerequisite building that blocks a building; message says which.</summary>
    public class SpecialBuildingPrereq
    {
        public string message;
        public SpecialBuildingPrereq(string message) { this.message = message; }
    }

    public static BuildInfoFloating inst;

    public TextMeshProUGUI titleText;
    public TextMeshProUGUI descText;
    public TextMeshProUGUI costText;
    public TextMeshProUGUI prereqText;
    public CanvasGroup group;
    public float fadeTime = 0.15f;
    public float flickerTime = 0.6f;

    bool fading;
    float flicker;

    void Awake()
    {
        inst = this;
    }

    /// <summary>What a building may be paid with: the landmass's stored goods (every landmass's for an
    /// outpost, which draws on all storages) and the player's gold.</summary>
    public static ResourceAmount GetResourceAvailableForBuilding(int landMass, Building b)
    {
        return b.UniqueName == "outpost" ? WithGold(Player.inst.resourcesTotal) : Available(landMass);
    }

    static ResourceAmount Available(int landMass)
    {
        ResourceAmount[] perLandmass = Player.inst.resourcesPerLandmass;
        return WithGold(landMass >= 0 && landMass < perLandmass.Length ? perLandmass[landMass] : new ResourceAmount());
    }

    static ResourceAmount WithGold(ResourceAmount r)
    {
        r.Set(FreeResourceType.Gold, Player.inst.PlayerLandmassOwner.Gold);
        return r;
    }

    public static bool CanAfford(int landMass, Building b)
    {
        return GetResourceAvailableForBuilding(landMass, b) >= b.GetCost();
    }

    public static bool CanAfford(int landMass, ResourceAmount cost)
    {
        return Available(landMass) >= cost;
    }

    /// <summary>Whether the building may be picked: affordable, its prerequisite building standing on
    /// the player's land, and no special rule against it (one chamber of war).</summary>
    public bool CheckPrereqs(Building b, bool afford, Building prereq, out SpecialBuildingPrereq special)
    {
        special = null;
        if (b.UniqueName == "chamberofwar" && Player.inst.GetBuildingList("chamberofwar").Count > 0)
            special = new SpecialBuildingPrereq(LocalizationManager.GetTranslation(ScriptTerms.PVRChamberOfWarExists));
        return afford && special == null && (prereq == null || Player.inst.DoesAnyBuildingHaveUniqueNameOnPlayerLandMass(prereq.UniqueName));
    }

    public void UpdateWithData(Building b, bool afford, ResourceAmount available, Building prereq, SpecialBuildingPrereq special)
    {
        gameObject.SetActive(true);
        fading = false;
        if (group)
            group.alpha = 1f;
        titleText.text = b.FriendlyName;
        descText.text = b.Description;
        costText.text = b.GetCost().NeedCost(available, " ");
        string requires = string.Empty;
        if (prereq != null && !Player.inst.DoesAnyBuildingHaveUniqueNameOnPlayerLandMass(prereq.UniqueName))
            requires = ScriptLocalization.RequiresColon + " " + prereq.FriendlyName;
        if (special != null)
            requires = (requires + " " + special.message).Trim();
        prereqText.text = requires;
        prereqText.gameObject.SetActive(requires.Length > 0);
    }

    /// <summary>Puts the panel at the pointed-at item, turned toward the camera.</summary>
    public void PointAt(Transform target)
    {
        transform.position = target.position;
        if (VR.inVR)
            transform.rotation = Quaternion.LookRotation(transform.position - Camera.main.transform.position);
    }

    /// <summary>The cost blinks red for a moment: the picked building cannot be paid for.</summary>
    public void FlickerCostError()
    {
        flicker = flickerTime;
    }

    public void Hide()
    {
        fading = gameObject.activeSelf;
    }

    public void HideInstant()
    {
        fading = false;
        gameObject.SetActive(false);
    }

    void Update()
    {
        float dt = Time.unscaledDeltaTime;
        flicker = Mathf.Max(0f, flicker - dt);
        costText.color = flicker > 0f && (int)(flicker * 10f) % 2 == 0 ? Color.red : Color.white;
        if (!fading)
            return;
        float alpha = group ? group.alpha = Mathf.MoveTowards(group.alpha, 0f, dt / fadeTime) : 0f;
        if (alpha <= 0f)
            HideInstant();
    }
}
