using Assets.Code;
using UnityEngine;

/// <summary>
/// Lays one road tile once the kingdom can cover a road's cost. Done when the road is placed, or
/// when the tile already holds a structure or cannot take a road.
/// </summary>
public class Intention_BuildRoadTile : AIIntention
{
    private Cell cell;

    public void Init(Cell tile)
    {
        cell = tile;
        transform.position = tile.Center;
    }

    public override void Tick(float dt)
    {
        base.Tick(dt);
        if (cell.OccupyingStructure.Count > 0)
        {
            Done = true;
            return;
        }
        Building prefab = GameState.inst.GetPlaceableByUniqueName("road");
        ResourceAmount cost = prefab.GetCost();
        if (ManagerReference.Kingdom.ResourcesTryCapture(cost) != cost)
            return;
        Building road = Object.Instantiate<Building>(prefab);
        road.transform.position = cell.Position;
        if (World.inst.CanPlace(road, true, true) == PlacementValidationResult.Valid)
        {
            ManagerReference.Kingdom.LandmassOwner.Gold -= cost.Get(FreeResourceType.Gold);
            road.Init();
            World.inst.Place(road);
        }
        else
        {
            Destroy(road.gameObject);
        }
        Done = true;
    }
}
