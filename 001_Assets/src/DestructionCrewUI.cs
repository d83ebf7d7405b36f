/*
 * While a destruction crew is selected, counts each frame the rubble on its landmass closer than
 * the crew's radius and shows that count after the localized rubble name. The crew is cached by
 * UpdateForNewSelection, and nothing is updated while it is null.
 */
using TMPro;
using UnityEngine;

/// <summary>The selected destruction crew: how much rubble lies within its reach on its landmass.</summary>
public class DestructionCrewUI : MonoBehaviour
{
    public TextMeshProUGUI rubbleText;

    DestructionCrew crew;

    public void UpdateForNewSelection()
    {
        crew = GameUI.inst.SelectedBuildingIs<DestructionCrew>() ? GameUI.inst.GetBuildingSelected().GetComponent<DestructionCrew>() : null;
    }

    public bool ShouldShow()
    {
        return GameUI.inst.SelectedBuildingIs<DestructionCrew>();
    }

    void Update()
    {
        if (!crew)
            return;
        Building b = crew.GetComponent<Building>();
        ArrayExt<Building> rubble = Player.inst.GetBuildingListForLandMass(b.LandMass(), World.rubbleHash);
        int inReach = 0;
        for (int i = 0; i < rubble.Count; i++)
            if (Mathff.DistXZ(rubble.data[i].Center(), b.Center()) < crew.radius)
                inReach++;
        rubbleText.text = I2.Loc.LocalizationManager.GetTranslation("Building rubble FriendlyName") + ": " + inReach;
    }
}
