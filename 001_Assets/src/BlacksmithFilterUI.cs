/*
 * Mirrors the selected blacksmith's ResourceFilter in two toggles. UpdateForNewSelection loads the
 * toggles from the filter, and any toggle change rebuilds the filter from both states and writes
 * it back.
 */
using Assets.Code;
using UnityEngine;

/// <summary>What the selected blacksmith forges: a toggle for tools and one for armament (both: it takes turns).</summary>
public class BlacksmithFilterUI : MonoBehaviour
{
    public ResourceToggleButton ToolsToggleButton;
    public ResourceToggleButton ArmamentToggleButton;

    Blacksmith blacksmith;

    void Start()
    {
        ToolsToggleButton.OnToggle.AddListener(UpdateFilter);
        ArmamentToggleButton.OnToggle.AddListener(UpdateFilter);
    }

    void UpdateFilter()
    {
        // With no blacksmith selected, the toggles change nothing.
        if (!blacksmith)
            return;
        // Both toggles off give an empty filter, under which Makes rejects both goods and the
        // smith forges nothing.
        ResourceAmount filter = new ResourceAmount();
        if (ToolsToggleButton.State)
            filter.Add(FreeResourceType.Tools, 1);
        if (ArmamentToggleButton.State)
            filter.Add(FreeResourceType.Armament, 1);
        blacksmith.ResourceFilter = filter;
    }

    public void UpdateForNewSelection()
    {
        blacksmith = GameUI.inst.SelectedBuildingIs<Blacksmith>() ? GameUI.inst.GetBuildingSelected().GetComponent<Blacksmith>() : null;
        if (!blacksmith)
            return;
        ToolsToggleButton.InitTo(blacksmith.ResourceFilter.Get(FreeResourceType.Tools) > 0);
        ArmamentToggleButton.InitTo(blacksmith.ResourceFilter.Get(FreeResourceType.Armament) > 0);
    }

    public bool ShouldShow()
    {
        return GameUI.inst.SelectedBuildingIs<Blacksmith>();
    }
}
