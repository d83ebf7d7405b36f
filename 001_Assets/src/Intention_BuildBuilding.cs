using Assets.Code;
using UnityEngine;

/// <summary>
/// Reserves free layout slots of a block type near a spot for one building, waits until the
/// kingdom can cover its cost, then places it (paying its gold) with a road out to it. Done once
/// the building stands finished (or is gone) and its road tiles are laid.
/// </summary>
public class Intention_BuildBuilding : AIIntention
{
    private Building building;
    private Intention_CaptureResource captureResource;
    private bool placed;

    /// <summary>
    /// False (and done at once) when no slot of the type could be found or made on the kingdom's
    /// landmass.
    /// </summary>
    public bool Init(string uniqueName, AIBuildingBlockType type, Vector3 idealPosition)
    {
        AILayout layout = ManagerReference.Kingdom.Layout;
        // The intention sits at the spot asked for until the building has one.
        transform.position = idealPosition;
        building = Object.Instantiate<Building>(GameState.inst.GetPlaceableByUniqueName(uniqueName));
        if (!layout.PositionBuilding(building, type, idealPosition) || building.LandMass() != LandMass)
        {
            Destroy(building.gameObject);
            Done = true;
            return false;
        }
        transform.position = building.transform.position;
        SetSlots(false, true);
        captureResource = AddSubIntention<Intention_CaptureResource>("get resources for building");
        captureResource.Init(building.GetCost());
        return true;
    }

    private void SetSlots(bool constructed, bool inDevelopment)
    {
        building.ForEachTileInBounds((int x, int z, Cell cell) =>
        {
            AIBuildingMeta meta = ManagerReference.Kingdom.Layout.GetCell(x, z).buildingMeta;
            if (meta != null)
            {
                meta.constructed = constructed;
                meta.inDevelopment = inDevelopment;
            }
        });
    }

    /// <summary>A building still waiting for its resources goes with the intention.</summary>
    public override void OnDisableInternal()
    {
        if (!placed && building)
            Destroy(building.gameObject);
    }

    public override void Tick(float dt)
    {
        base.Tick(dt);
        if (!placed && captureResource.Done)
        {
            placed = true;
            // Something else may have taken the spot while the resources were gathered.
            if (World.inst.CanPlace(building, true, true) != PlacementValidationResult.Valid)
            {
                SetSlots(false, false);
                Destroy(building.gameObject);
                Done = true;
                return;
            }
            ManagerReference.Kingdom.LandmassOwner.Gold -= building.GetCost().Get(FreeResourceType.Gold);
            ManagerReference.Kingdom.Layout.BuildOutRoad(building, this);
            building.Init();
            World.inst.Place(building);
            SetSlots(true, false);
        }
        if (placed && (!building || building.IsBuilt()))
        {
            Done = true;
            for (int i = 0; i < subIntentions.Count; i++)
                Done &= subIntentions[i].Done;
        }
    }
}
