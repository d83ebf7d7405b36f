/*
 * Shows or hides four stair meshes on a castle-stairs building, one for each compass side, based
 * on what stands in the neighbouring grid cell. A side is shown only when that cell holds a
 * castle-block category building and no gate, and it is hidden when the cell's top structure is
 * another castle stairs. The refresh runs on placement, when building finishes, on disable, and
 * whenever any building is added or removed, through a player listener subscribed in OnInit. When
 * no side qualifies, a fallback keeps at least one mesh visible.
 */
using System;
using UnityEngine;

public class CastleStairs : MonoBehaviour
{
    /// <summary>
    /// Handle returned by the subscription in OnInit, kept so OnDisable can unsubscribe the same
    /// delegate.
    /// </summary>
    EventHandler<Player.OnBuildingAddRemove> listenEventHandler;

    public GameObject north;
    public GameObject south;
    public GameObject east;
    public GameObject west;

    void Start()
    {

    }

    void OnInit()
    {
        listenEventHandler = Player.inst.ListenForBuildingAddRemoveAny(BuildingAddRemove);
    }

    void OnBuilt()
    {
        Building building = GetComponent<Building>();

        RefreshSurroundingRotation();

        // Once built the stairs leave the tick list, so later refreshes come only from the
        // placement, listener and disable hooks.
        building.RemoveFromTickablesDeferred();
    }

    void OnFinishedLoad()
    {
        // if saved and loaded with base method, we need to be removed.
        Building building = GetComponent<Building>();
        // A building loaded already built is taken off the tick list again, matching what OnBuilt
        // does for a newly built one.
        if (building.IsBuilt())
        {
            building.RemoveFromTickablesDeferred();
        }
    }

    public void UpdateRotation()
    {
        RefreshSurroundingRotation();
    }

    void OnBuildingPlacement()
    {
        RefreshSurroundingRotation();

        Building building = GetComponent<Building>();
        // Neighbouring castle blocks are told about this cell here and again in OnDisable, when
        // the stairs go away.
        CastleBlock.UpdateNeighborBlocks(building.GetCell());
    }

    void BuildingAddRemove(object sender, Player.OnBuildingAddRemove obj)
    {
        RefreshSurroundingRotation();
    }

    void OnDisable()
    {
        RefreshSurroundingRotation();
        Player.inst.UnlistenForBuildingAddRemoveAny(listenEventHandler);

        Building building = GetComponent<Building>();
        CastleBlock.UpdateNeighborBlocks(building.GetCell());
    }

    static bool ToggleStairs(int x, int z, GameObject stairs)
    {
        Cell cell = World.inst.GetCellData(x, z);
        // A side facing another stairs tile is hidden and does not count as lit.
        if (cell.TopStructureIs(World.castlestairsHash))
        {
            stairs.SetActive(false);
            return false;
        }

        Building gate = cell.StructureFind(World.gateHash);
        Building castle = cell.StructureFindByCategory(World.castleblockHash);

        // Example: a neighbour cell holding a castleblock-category building shows this side, but a
        // gate on that same cell hides it.
        stairs.SetActive(castle && !gate);

        return stairs.activeSelf;
    }

    void OnAnyBuildingAdded()
    {
        RefreshSurroundingRotation();
    }

    void RefreshSurroundingRotation()
    {
        Building building = GetComponent<Building>();
        Vector3 pos = transform.position;

        // Visibility from before the refresh is kept so a built stairs with no qualifying
        // neighbour can restore its last facing.
        bool originalNorth = north.activeSelf;
        bool originalSouth = south.activeSelf;
        bool originalWest = west.activeSelf;
        bool originalEast = east.activeSelf;

        bool hasLit = false;
        hasLit |= ToggleStairs((int)pos.x, (int)pos.z + 1, north);
        hasLit |= ToggleStairs((int)pos.x, (int)pos.z - 1, south);
        hasLit |= ToggleStairs((int)pos.x + 1, (int)pos.z, east);
        hasLit |= ToggleStairs((int)pos.x - 1, (int)pos.z, west);

        if (hasLit)
        {
            transform.GetChild(0).localRotation = Quaternion.identity;
        }

        // An unbuilt stairs with no qualifying neighbour falls back to showing north.
        if (!building.IsBuilt() && !hasLit)
        {
            north.gameObject.SetActive(true);
        }

        if (building.IsBuilt() && !hasLit)
        {
            // If nothing was visible before either, north becomes the default.
            if (originalNorth == false && originalSouth == false && originalWest == false && originalEast == false)
            {
                north.SetActive(true);
            }
            else
            {
                north.SetActive(originalNorth);
                south.SetActive(originalSouth);
                west.SetActive(originalWest);
                east.SetActive(originalEast);
            }
        }
    }
}
