/*
 * Gathers the cost of buildingPrefab through a capture sub-intention, then has the kingdom's
 * layout build that prefab by unique name and marks itself done.
 */
using UnityEngine;

#pragma warning disable 0414
#pragma warning disable 0219
#pragma warning disable 0649
public class Intention_BuildBuildingByType : AIIntention
{
    private Building buildingPrefab;
    
    private Intention_CaptureResource captureResourceIntention;

    public void Init(AIBuildingBlockType type)
    {
        captureResourceIntention = AddSubIntention<Intention_CaptureResource>("get resources for building");
        captureResourceIntention.Init(buildingPrefab.GetCost());
    }
    public override void Tick(float dt)
    {
        base.Tick(dt);
        if (captureResourceIntention.Done)
        {
            // Done is set whether or not BuildNew manages to place the building.
            ManagerReference.Kingdom.Layout.BuildNew(buildingPrefab.UniqueName);
            Done = true;
        }
    }
}
