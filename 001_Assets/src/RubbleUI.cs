/*
 * Shows rebuild controls for a selected rubble building. Each frame it prices the rebuild, enables
 * the button only when the rubble's landmass can afford it, and dims the label and icon otherwise.
 * It also lists the cost against that landmass's stock. Pressing R triggers the same rebuild as
 * the button.
 */
using Assets.Code;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class RubbleUI : MonoBehaviour
{
  public Image icon;
  public Button rebuildButton;
  private TextMeshProUGUI buttonText;
  public TextMeshProUGUI costText;
  private Rubble activeRubble;
  readonly int rubbleHash = "rubble".GetHashCode();

  void Start()
  {
    rebuildButton.onClick.AddListener(TryRebuild);
    buttonText = rebuildButton.GetComponentInChildren<TextMeshProUGUI>();
  }

  public void TryRebuild()
  {
    activeRubble.Rebuild();
  }

  void Update()
  {
    if (activeRubble != null && activeRubble.HasReplacementData())
    {
      ResourceAmount cost = activeRubble.ReplacementCost();
      ResourceAmount resourcesOnLandmass = TotalOnLandMass();
      rebuildButton.interactable = BuildInfoFloating.CanAfford(activeRubble.GetComponent<Building>().LandMass(), cost);
      Color fadedColor = rebuildButton.interactable ? Color.white : new Color(1f, 1f, 1f, .5f);
      buttonText.color = icon.color = fadedColor;
      costText.text = cost.NeedCost(resourcesOnLandmass, " ");
      if (rebuildButton.interactable && Input.GetKeyDown(KeyCode.R))
      {
        TryRebuild();
      }
    }
    else
    {
      rebuildButton.interactable = false;
    }
  }

  private ResourceAmount TotalOnLandMass()
  {
    // Stock is read from the player's per-landmass resources for the rubble's landmass.
    ResourceAmount resource = Player.inst.resourcesPerLandmass[activeRubble.GetComponent<Building>().LandMass()];
    return resource;
  }

  public void UpdateForNewSelection()
  {
    Building buildingSelected = GameUI.inst.GetBuildingSelected();
    // Selecting something other than rubble leaves the previous activeRubble in place.
    if (buildingSelected != null && buildingSelected.uniqueNameHash == rubbleHash)
    {
      activeRubble = buildingSelected.GetComponent<Rubble>();
    }
  }

  public bool ShouldShow()
  {
    if (GameUI.inst.SelectedBuildingIs(rubbleHash))
    {
      Rubble r = GameUI.inst.GetBuildingSelected().GetComponent<Rubble>();
      // The panel appears only for rubble that has recorded buildings and was marked as
      // rebuildable.
      if (r.HasReplacementData() && r.CanRebuild)
        return true;
    }
    return false;
  }
}
