/*
 * Links six toggle buttons to the resource filter of the selected building. Start subscribes
 * UpdateFilter to every button's OnToggle, so each click rebuilds the filter from all six states
 * and assigns it to the building's IResourceFilterable. UpdateForNewSelection goes the other way
 * and loads the building's current filter into the buttons. It uses InitTo, which does not raise
 * OnToggle, so loading never writes the filter back.
 */
using UnityEngine;
using Assets.Code;
using Assets.Code.Interface;

public class ResourceFilterUI : MonoBehaviour {

    public ResourceToggleButton WoodToggleButton;
    public ResourceToggleButton StoneToggleButton;
    public ResourceToggleButton CharcoalToggleButton;
    public ResourceToggleButton IronToggleButton;
    public ResourceToggleButton ToolsToggleButton;
    public ResourceToggleButton ArmamentToggleButton;

    void Start()
    {
        WoodToggleButton.OnToggle.AddListener(UpdateFilter);
        StoneToggleButton.OnToggle.AddListener(UpdateFilter);
        CharcoalToggleButton.OnToggle.AddListener(UpdateFilter);
        IronToggleButton.OnToggle.AddListener(UpdateFilter);
        ToolsToggleButton.OnToggle.AddListener(UpdateFilter);
        ArmamentToggleButton.OnToggle.AddListener(UpdateFilter);
    }

    void UpdateFilter()
    {
        // With no cell selected there is no building to change, so the toggles only change their
        // own look.
        Cell c = GameUI.inst.GetCellSelected();
        if (c == null)
            return;
        
        Building topMostStructure = c.TopMostStructure;
        if (topMostStructure != null)
        {
            IResourceFilterable rf = topMostStructure.GetComponent<IResourceFilterable>();
            if (rf != null)
            {
                // A fresh amount means any toggle that is off leaves its type absent, that is
                // zero, in the new filter.
                ResourceAmount ra = new ResourceAmount();
                if (WoodToggleButton.State)
                {
                    // The wood button maps to FreeResourceType.Tree and the iron button to
                    // IronOre; each accepted type is marked with a count of 1.
                    ra.Add(FreeResourceType.Tree, 1);
                }
                if (StoneToggleButton.State)
                {
                    ra.Add(FreeResourceType.Stone, 1);
                }
                if (CharcoalToggleButton.State)
                {
                    ra.Add(FreeResourceType.Charcoal, 1);
                }
                if (IronToggleButton.State)
                {
                    ra.Add(FreeResourceType.IronOre, 1);
                }
                if (ToolsToggleButton.State)
                {
                    ra.Add(FreeResourceType.Tools, 1);
                }
                if (ArmamentToggleButton.State)
                {
                    ra.Add(FreeResourceType.Armament, 1);
                }
                // Replaces the building's whole filter with the one just built from all six
                // buttons.
                rf.ResourceFilter = ra;
            }
        }           
    }

    /// <summary>
    /// Called when the selection changes so the buttons show the newly selected building's filter.
    /// </summary>
    public void UpdateForNewSelection()
    {
        if (GameUI.inst.SelectedBuildingIs<IResourceFilterable>())
        {
            IResourceFilterable rf = GameUI.inst.GetBuildingSelected().GetComponent<IResourceFilterable>();
            if (rf != null)
            {
                ResourceAmount ra = rf.ResourceFilter;

                // Any count above zero counts as "on"; the size of the count is ignored.
                WoodToggleButton.InitTo(ra.Get(FreeResourceType.Tree) > 0);
                StoneToggleButton.InitTo(ra.Get(FreeResourceType.Stone) > 0);
                CharcoalToggleButton.InitTo(ra.Get(FreeResourceType.Charcoal) > 0);
                IronToggleButton.InitTo(ra.Get(FreeResourceType.IronOre) > 0);
                ToolsToggleButton.InitTo(ra.Get(FreeResourceType.Tools) > 0);
                ArmamentToggleButton.InitTo(ra.Get(FreeResourceType.Armament) > 0);
            }
        }
    }

    /// <summary>
    /// Visible only when the selected building has an IResourceFilterable component.
    /// </summary>
    public bool ShouldShow()
    {
        return GameUI.inst.SelectedBuildingIs<IResourceFilterable>();
    }


}
