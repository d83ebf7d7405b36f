/*
 * Drives interactive building placement: SetCursorObject charges gold and spawns a ghost instance
 * of the chosen prefab, Update moves the held ghosts under the cursor each frame and grows or
 * shrinks their number to follow a drag path or rectangle, and AcceptPlacement commits the valid
 * ones to the world. Gold is taken for each ghost as it is created and returned when a ghost is
 * destroyed unplaced, except when AbortPlacement is called with refund false. TryHandlePrimaryDown
 * has to run before a drag can begin, since it records the cell where the drag starts. Rotations
 * of connected structures around old ghost positions are refreshed through UpdateLastRotations.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Code;
using System.Linq;

public class PlacementMode {
    /// <summary>
    /// Most recent ghost that passed the world placement check in CanPlace; cleared whenever drag
    /// state is reset.
    /// </summary>
    private Building lastValidBuilding;
    /// <summary>
    /// Position of the last building committed by AcceptPlacement; SetCursorObject starts a
    /// follow-up ghost here when notFirstPlacement is set.
    /// </summary>
    private Vector3 lastBuildingsPlacementPosition;
    /// <summary>
    /// Cell the ghosts were last positioned on; UpdateBuildingAtPosition re-runs auto rotation and
    /// overlay drawing only when the cell changes.
    /// </summary>
    protected Cell lastCell = null;
    /// <summary>
    /// Set once the cursor leaves the mouse-down cell; AcceptPlacement then refuses a single ghost
    /// or a prefab without a drag mode.
    /// </summary>
    private bool attemptedDrag = false;
    /// <summary>
    /// Cell recorded by TryHandlePrimaryDown as the start of a drag; null means no drag is in
    /// progress.
    /// </summary>
    private Cell mouseDownCell = null;
    /// <summary>
    /// Prefab being placed, not an instance: ghosts are instantiated from it, its cost is charged
    /// and refunded per ghost, and null means placement is inactive.
    /// </summary>
    private Building heldPrefab;
    /// <summary>
    /// Target positions for the current frame, rebuilt by Update; entry i is where buildings[i]
    /// goes.
    /// </summary>
    private List<Vector3> path = new List<Vector3>();
    /// <summary>
    /// Ghost instances currently following the cursor, each already paid for in gold.
    /// </summary>
    private List<Building> buildings = new List<Building>();
    /// <summary>
    /// Local hashes of names, compared against building category and unique-name hashes in
    /// UpdateCellRotations and pathCost.
    /// </summary>
    private int gardenHash = ("garden").GetHashCode();
    private int aqueductHash = ("aqueduct").GetHashCode();
    private int castlestairsHash = ("castlestairs").GetHashCode();
    /// <summary>
    /// Copy of the previous frame's path, used to refresh rotations of structures the ghosts have
    /// moved away from.
    /// </summary>
    private List<Vector3> lastPath = new List<Vector3>();
    private int castleBlockHash = ("castleblock").GetHashCode();
    private int pathHash = ("path").GetHashCode();

    public PlacementMode() {


    }
    /// <summary>
    /// Marks each ghost valid or invalid and reports Valid if at least one ghost can be placed,
    /// otherwise the result of the last ghost that failed. For results Valid, failure, Valid the
    /// answer is Valid and lastValidBuilding ends as the third ghost. With no ghosts the initial
    /// Valid is returned.
    /// </summary>
    public virtual PlacementValidationResult CanPlace() {
        PlacementValidationResult result = PlacementValidationResult.Valid;

        bool oneValid = false;
        for (int i = 0; i < buildings.Count; i++) {
            PlacementValidationResult newResult = World.inst.CanPlace(buildings[i], false, false);
            oneValid |= newResult == PlacementValidationResult.Valid;
            buildings[i].SetValid(newResult == PlacementValidationResult.Valid);

            if (newResult != PlacementValidationResult.Valid) {
                result = newResult;
            } else {
                lastValidBuilding = buildings[i];
            }
        }
        if (oneValid) {
            return PlacementValidationResult.Valid;
        }
        return result;
    }
    public virtual bool AcceptPlacement() {
        // A drag with a prefab that has no drag mode, or a drag that left just one ghost, is
        // cancelled: drag state is cleared, the ghosts stay held and no territory pulse is shown.
        if (attemptedDrag) {
            if (heldPrefab.dragPlacementMode == Building.DragPlacementMode.None || buildings.Count == 1) {
                lastValidBuilding = null;
                mouseDownCell = null;
                attemptedDrag = false;
                return false;
            }
        }

        bool result = false;
        Cell placementCell = null;
        if (CanPlace() == PlacementValidationResult.Valid) {
            Building lastPlaced = null;
            for (int i = 0; i < buildings.Count; i++) {
                // Each ghost is checked again just before placing, after the ghosts before it in
                // the list have already been placed.
                if (World.inst.CanPlace(buildings[i], false, false) == PlacementValidationResult.Valid) {
                    placementCell = World.inst.Place(buildings[i]);
                    lastPlaced = buildings[i];
                    buildings[i].SendMessage("OnPlayerPlacement", SendMessageOptions.DontRequireReceiver);
                } else {
                    // A ghost that fails the re-check is destroyed and its gold returned.
                    Player.inst.PlayerLandmassOwner.Gold += heldPrefab.GetCost().Get(FreeResourceType.Gold);
                    GameObject.Destroy(buildings[i].gameObject);
                }

            }
            if (lastPlaced != null) {
                // Placing a keep or outpost claims its landmass for the player; a keep also
                // becomes the player's keep.
                if (lastPlaced.uniqueNameHash == World.keepHash || lastPlaced.uniqueNameHash == World.outpostHash) {
                    Player.inst.PlayerLandmassOwner.TakeOwnership(lastPlaced.LandMass());
                    if (lastPlaced.uniqueNameHash == World.keepHash) {
                        Player.inst.keep = lastPlaced.GetComponent<Keep>();
                    }
                }
                // Remembered so a follow-up placement can start its ghost at this spot; the placed
                // building and its cell become the UI selection.
                lastBuildingsPlacementPosition = lastPlaced.transform.position;
                GameUI.inst.SelectBuilding(lastPlaced);
                GameUI.inst.SelectCell(placementCell, false, true);
                buildings.Clear();
                Reset();
                result = true;
            }
            // Placement ends here even if the re-check placed nothing.
            heldPrefab = null;
        } else {
            // When no ghost is valid the drag is cancelled and only the first ghost is kept; the
            // rest are refunded and destroyed, and rotations around the previous path are
            // refreshed.
            lastValidBuilding = null;
            mouseDownCell = null;
            attemptedDrag = false;
            if (buildings.Count > 1) {
                for (int i = 1; i < buildings.Count; i++) {
                    Player.inst.PlayerLandmassOwner.Gold += heldPrefab.GetCost().Get(FreeResourceType.Gold);

                    GameObject.Destroy(buildings[i].gameObject);
                }
                buildings.RemoveRange(1, buildings.Count - 1);
                UpdateLastRotations();
            }
            result = false;
        }
        // Any failed attempt flashes the territory overlay.
        if (!result)
            TerrainGen.inst.PulseTerritory();
        return result;
    }
    private void Reset() {
        lastValidBuilding = null;
        mouseDownCell = null;
        attemptedDrag = false;
    }
    /// <summary>
    /// Keeps the cursor inside the grid with room for the building's bounds: with GridWidth 96 and
    /// bounds.x 2, x is clamped to the range 1 to 93.
    /// </summary>
    private Vector3 ClampPosForCursorObj(Vector3 newPos, Building CursorObj) {
        newPos.x = Mathf.Clamp(newPos.x, 1, World.inst.GridWidth - (CursorObj.GetBounds().x + 1));
        newPos.z = Mathf.Clamp(newPos.z, 1, World.inst.GridHeight - (CursorObj.GetBounds().z + 1));
        return newPos;
    }
    /// <summary>
    /// Uses the grid intersection only when the pointer ray points downward; otherwise returns the
    /// zero vector, which ClampPosForCursorObj then moves to x 1, z 1.
    /// </summary>
    private Vector3 GetCursorPos() {
        Vector3 newPos = Vector3.zero;
        Ray ray = PointingSystem.GetRay();
        if (Vector3.Dot(Vector3.down, ray.direction.normalized) > 0f) {
            newPos = GameUI.inst.GridPointerIntersection();
        } else {
            return Vector3.zero;
        }

        return newPos;
    }
    public int PlacementCount() {
        return buildings.Count;
    }
    /// <summary>
    /// Turns the model child, not the root, toward something next to the cell: quarries face an
    /// adjacent stone cell and iron mines an adjacent iron deposit, each with its own fixed yaw
    /// offset.
    /// </summary>
    public void RotateBuildingObjAuto(Building b, Vector3 newPos) {
        if (b == null)
            return;
        if (b.UniqueName == "quarry") {
            World.inst.ToGridCoord(newPos, out int x, out int z);
            Cell adjacentStoneCell = World.inst.GetCardinalAdjacentResource(x, z, ResourceType.Stone);
            if (adjacentStoneCell != null) {
                Vector3 toRock = adjacentStoneCell.Position - newPos;
                b.transform.GetChild(0).transform.rotation = Quaternion.LookRotation(toRock) * Quaternion.AngleAxis(-90f, new Vector3(0f, 1f, 0f));
            }
        }
        if (b.UniqueName == "ironmine") {
            World.inst.ToGridCoord(newPos, out int x, out int z);
            Cell ironCell = World.inst.GetCardinalAdjacentResource(x, z, ResourceType.IronDeposit);
            if (ironCell != null) {
                Vector3 toRock = ironCell.Position - newPos;
                b.transform.GetChild(0).transform.rotation = Quaternion.LookRotation(toRock) * Quaternion.AngleAxis(-180f, new Vector3(0f, 1f, 0f));
            }
        }
        //small house paths.
        if (b.UniqueName == "smallhouse") {
            // Small houses face the first neighbouring cell holding a path, but only within 1.3
            // horizontally: a neighbour 1 away qualifies, one about 1.41 away does not.
            Cell[] neighbs = World.inst.GetNeighborCells(newPos);
            Cell neighbPath = null;
            for (int i = 0; i < neighbs.Length; i++) {
                if (neighbs[i] != null && neighbs[i].StructureCompareCategory("path")) {
                    neighbPath = neighbs[i];
                    break;
                }
            }
            if (neighbPath != null) {
                Vector3 pathVector = neighbPath.Position - newPos;
                float dist = pathVector.xz().magnitude;
                if (dist < 1.3f) {
                    Quaternion rot = Quaternion.LookRotation(pathVector.xz());
                    b.transform.GetChild(0).rotation = rot;
                }
            }
        }
    }
    /// <summary>
    /// Moves one ghost to newPos, lifting it above stackable structures already in the cell, then
    /// refreshes rotation, overlays and range displays.
    /// </summary>
    private void UpdateBuildingAtPosition(Building b, Vector3 newPos) {
        Cell newCell = World.inst.GetCellData(newPos);

        // Roads over gates, aqueducts or castle stairs, castle blocks on a cell topped by an
        // aqueduct, and aqueducts on a cell whose bottom structure is a castle block keep the
        // passed height instead of being lifted.
        bool ignoreYFloatingChecks =
            World.IsLandRoad(b) && newCell.StructureCompareCategoryNameAll(World.gateHash)
            || World.IsLandRoad(b) && newCell.StructureCompareUniqueNameAll(World.aqueductHash)
            || World.IsLandRoad(b) && newCell.StructureCompareUniqueNameAll(World.castlestairsHash)
            || b.categoryHash == World.castleblockHash && newCell.TopStructureIs(World.aqueductHash)
            || b.uniqueNameHash == World.aqueductHash && newCell.BottomStructureIsCategory(World.castleblockHash);

        Building cellTop = newCell.TopStructure;
        if (cellTop && !ignoreYFloatingChecks) {
            // Height is the sum of StackHeight times 0.25 over stackable occupants: occupants with
            // StackHeight 4 and 2 give y 1.5, and non-stackable ones add nothing.
            newPos.y = newCell.OccupyingStructure.
                Aggregate(0f, (y, building) => {
                    if (building.Stackable)
                        return y + building.StackHeight * 0.25f;
                    return y;
                });
        }
        b.transform.position = newPos;
        // Auto rotation and the placement overlay update only on a cell change, and the overlay is
        // skipped while the happiness overlay is shown.
        if (newCell != lastCell) {
            RotateBuildingObjAuto(b, newPos);
            if (HappinessUI.inst.overlayOn == false) {
                if (b.GetComponent<Assets.Code.Interface.IOverlayUser>() is var overlay && overlay != null) {
                    if (overlay.OverlayWhenPlacing) {
                        overlay.DrawOverlay(newPos);
                    }

                }
            }
            lastCell = newCell;
        }
        // Connected-piece rotation is refreshed on every call, even within the same cell.
        UpdateCellRotations(b);

        if (b.GetComponent<MaxRangeDisplay>() is var MaxRangeDisplay && MaxRangeDisplay) {
            MaxRangeDisplay.enabled = true;
        }
        if (b.GetComponent<ArcherTower>() is var ArcherTower && ArcherTower) {
            ArcherTower.RefreshRangeUI();
        }
        if (b.GetComponent<ProjectileDefense>() is var ProjDef && ProjDef) {
            ProjDef.RefreshRangeUI();
        }
    }


    /// <summary>
    /// Lets roads, gardens, aqueducts and castle stairs re-orient themselves; roads match by
    /// category hash, the others by unique-name hash.
    /// </summary>
    private void UpdateCellRotations(Building b) {
        if (b.categoryHash == (pathHash)) {
            Road r = b.GetComponent<Road>();
            if (r != null) {
                r.UpdateRotation();
            }
        }
        if (b.uniqueNameHash == gardenHash) {
            Garden g = b.GetComponent<Garden>();
            if (g != null) {
                g.UpdateRotation();
            }
        }
        if (b.uniqueNameHash == aqueductHash) {
            Aqueduct g = b.GetComponent<Aqueduct>();
            if (g != null) {
                g.UpdateRotation();
            }
        }
        if (b.uniqueNameHash == castlestairsHash) {
            CastleStairs g = b.GetComponent<CastleStairs>();
            if (g != null) {
                g.UpdateRotation();
            }
        }
    }

    /// <summary>
    /// True when any held ghost sitting on cell c is one that connects to roads.
    /// </summary>
    internal bool TestRoadConnection(Cell c) {
        for (int i=0;i<buildings.Count;i++){
            if (Road.ConnectsToRoad(buildings[i]) && buildings[i].GetCell() == c) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same test as TestRoadConnection, for ghosts that use the water system.
    /// </summary>
    internal bool TestAqueductConnection(Cell c) {
        for (int i=0;i<buildings.Count;i++){
            if (buildings[i].GetComponent<IWaterSystemUser>() != null && buildings[i].GetCell() == c) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Per-frame ghost update; does nothing until SetCursorObject has created a ghost.
    /// </summary>
    public virtual void Update() {
        if (buildings.Count > 0) {
            // This is the last held ghost; its bounds clamp the cursor and it is the template for
            // new ghosts.
            Building firstBuilding = buildings[buildings.Count - 1];
            if (buildings.Count > 0 && heldPrefab != null) {

                Vector3 gridPosition = GetCursorPos();
                gridPosition = ClampPosForCursorObj(gridPosition, firstBuilding);
                Cell cellData = World.inst.GetCellData(gridPosition);
                GameUI.inst.SelectCell(cellData, true);

                // The previous path is kept so UpdateLastRotations can fix structures next to
                // where ghosts were.
                lastPath.Clear();
                for (int i = 0; i < path.Count; i++) {
                    lastPath.Add(path[i]);
                }
                path.Clear();

                // Moving off the mouse-down cell turns the gesture into a drag.
                if (mouseDownCell != null && mouseDownCell != cellData) {
                    attemptedDrag = true;
                    switch (heldPrefab.dragPlacementMode) {
                        case Building.DragPlacementMode.Path:
                            // Path mode asks the pather for a route between the two cell centres,
                            // avoiding cells blocksPath rejects and weighing cells by pathCost;
                            // the start cell is put in front of a non-empty route.
                            World.inst.pather.FindPathRaw(mouseDownCell.Center, cellData.Center, ref path, blocksPath, pathCost);
                            if (path.Count > 0) {
                                path.Insert(0, mouseDownCell.Center);

                            }
                            break;
                        case Building.DragPlacementMode.Rectangle:
                            // Rectangle mode steps from the start cell toward the cursor by the
                            // prefab's size: start (2,3), cursor (5,3) and size 2 give x 2 and 4,
                            // so ghosts at (2.5,0,3.5) and (4.5,0,3.5).
                            int xIncr = mouseDownCell.x <= cellData.x ? 1 : -1;
                            int zIncr = mouseDownCell.z <= cellData.z ? 1 : -1;
                            for (int z = mouseDownCell.z; (zIncr > 0 ? z <= cellData.z: z >= cellData.z); z += zIncr * (int)heldPrefab.size.z) {
                                for (int x = mouseDownCell.x; (xIncr > 0 ? x <= cellData.x: x >= cellData.x); x += xIncr * (int)heldPrefab.size.x) {
                                    path.Add(new Vector3(x + 0.5f, 0f, z + 0.5f));
                                }
                            }
                            break;
                    }
                }

                // With no drag, or an empty route, one ghost follows the cursor cell.
                if (path.Count == 0)
                    path.Add(cellData.Center);
                //Get count and check/decrement gold
                int count = path.Count - buildings.Count;
                //The drag is smaller, so delete the excess buildings;
                if (count < 0) {
                    // Surplus ghosts are removed from the end of the list, each one refunded.
                    for (int i = 0; i < System.Math.Abs(count); i++) {
                        Player.inst.PlayerLandmassOwner.Gold += heldPrefab.GetCost().Get(FreeResourceType.Gold);
                        GameObject.Destroy(buildings[buildings.Count - 1].gameObject);
                        buildings.RemoveAt(buildings.Count - 1);
                    }
                } else if (count > 0 && buildings.Count < 100) {
                    // Growth starts only while fewer than 100 ghosts are held and adds at most 10
                    // per frame, so longer drags fill in over several frames; each new ghost is
                    // charged only if affordable, and unaffordable ones are simply not created.
                    if (count > 10) {
                        count = 10;
                    }
                    for (int i = 0; i < count; i++) {
                        if (BuildInfoFloating.CanAfford(Player.inst.FocusedLandMass, heldPrefab)) {
                            Player.inst.PlayerLandmassOwner.Gold -= heldPrefab.GetCost().Get(FreeResourceType.Gold);
                            buildings.Add(GameUI.inst.InstantiateFromPrefab(firstBuilding));
                        }
                    }
                }


                //update the positions of the cursor objects.
                for (int i = 0; i < buildings.Count; i++) {
                    if (i < path.Count) {
                        // Coordinates are truncated to the cell corner: a path point (4.5, 0, 3.5)
                        // puts the ghost at (4, 0, 3).
                        UpdateBuildingAtPosition(buildings[i], new Vector3((int)path[i].x, 0f, (int)path[i].z));
                        buildings[i].highlight.SetOutlineImmediate(1);
                    }
                }

                // Refreshes rotations around the previous path now that ghosts have moved.
                UpdateLastRotations();


                lastCell = cellData;
            }
        }
    }
    /// <summary>
    /// Visits each cell of the previous path and its four cardinal neighbours, clamped to the grid,
    /// and refreshes rotations of every structure there.
    /// </summary>
    private void UpdateLastRotations() {
        Vector3[] positions = {
            new Vector3(0f,0f,0f),
            new Vector3(1f,0f,0f),
            new Vector3(-1f,0f,0f),
            new Vector3(0f,0f,1f),
            new Vector3(0f,0f,-1f)
        };
        for (int i = 0; i < lastPath.Count; i++) {
            for (int j = 0; j < positions.Length; j++) {
                Cell cell = World.inst.GetCellDataClamped(lastPath[i] + positions[j]);
                for (int k = 0; k < cell.OccupyingStructure.Count; k++) {
                    UpdateCellRotations(cell.OccupyingStructure[k]);

                }
            }
        }
    }

    /// <summary>
    /// Only when holding a path or aqueduct: occupied cells whose first structure is not a path or
    /// aqueduct cost 10, while empty cells and cells already holding one cost 0.
    /// </summary>
    private int pathCost(Cell c, int teamId) {
        if (heldPrefab.categoryHash == pathHash || heldPrefab.categoryHash == aqueductHash) {
            if (c.OccupyingStructure.Count > 0) {
                if (c.OccupyingStructure[0].categoryHash == pathHash || c.OccupyingStructure[0].categoryHash == aqueductHash) {
                    return 0;
                } else {
                    return 10;
                }
            }
        }
        return 0;
    }
    /// <summary>
    /// Cells with these resource types are impassable for drag routes.
    /// </summary>
    private bool blocksPath(Cell c, int teamId) {
        return c.Type == ResourceType.IronDeposit ||
            c.Type == ResourceType.Stone ||
            c.Type == ResourceType.UnusableStone ||
            c.Type == ResourceType.WolfDen ||
            c.Type == ResourceType.WitchHut;
    }
    /// <summary>
    /// Cancels placement: destroys all ghosts, refunds cost times ghost count when refund is true,
    /// and refreshes rotations around the previous path. Three held ghosts costing 5 gold each
    /// return 15.
    /// </summary>
    public virtual void AbortPlacement(bool refund) {
        if (heldPrefab != null) {
            if (refund) {
                Player.inst.PlayerLandmassOwner.Gold += heldPrefab.GetCost().Get(FreeResourceType.Gold) * buildings.Count;
            }
            Reset();
            for (int i = 0; i < buildings.Count; i++) {
                GameObject.Destroy(buildings[i].gameObject);
            }
            buildings.Clear();
            UpdateLastRotations();
        }
        heldPrefab = null;
    }

    /// <summary>
    /// Records the drag start cell; buildings must already hold a ghost, since its bounds clamp the
    /// position.
    /// </summary>
    internal void TryHandlePrimaryDown() {
        if (heldPrefab != null) {
            Vector3 gridPosition = GetCursorPos();
            gridPosition = ClampPosForCursorObj(gridPosition, buildings[0]);
            mouseDownCell = World.inst.GetCellData(gridPosition);
        }
    }

    /// <summary>
    /// Starts placement of buildingPrefab: charges its gold, hides the build menus and spawns the
    /// first ghost. A follow-up placement reuses the last held landmass and starts at the last
    /// placement position; a first one uses the focused landmass and plays the pick sound.
    /// </summary>
    internal void SetCursorObject(Building buildingPrefab, bool notFirstPlacement) {
        if (buildingPrefab != null) {

            heldPrefab = buildingPrefab;
            heldPrefab.SetUpHashes();
            Player.inst.PlayerLandmassOwner.Gold -= buildingPrefab.GetCost().Get(FreeResourceType.Gold);
            BuildInfoFloating.inst.HideInstant();
            BuildUI.inst.SetVisible(false);
            Building building = GameUI.inst.InstantiateFromPrefab(buildingPrefab);
            buildings.Add(building);
            var landmass = Player.inst.FocusedLandMass;
            if (notFirstPlacement) {
                landmass = GameUI.inst.GetLastHeldBuildingLandMass();
            }
            // A landmass of -1 is not stored.
            if (landmass != -1)
                GameUI.inst.SetLastHeldBuildingLandMass(landmass);

            if (!notFirstPlacement) {
                SfxSystem.inst.PlayFromBank("ui_pickbuilding", Camera.main.transform.position);
            } else {
                building.transform.position = lastBuildingsPlacementPosition;
            }
            // Territory display depends on the prefab: keeps and outposts show their own location
            // effects, road-independent buildings highlight the current landmass, and others show
            // territory for the landmass, told whether the prefab has a Road component.
            if (heldPrefab.UniqueName == "keep") {
                TerrainGen.inst.StartingLandMassEffect();
            } else if (heldPrefab.UniqueName == "outpost") {
                TerrainGen.inst.OutputLocationsEffect();
            } else if (heldPrefab.ignoreRoadCoverageForPlacement) {
                TerrainGen.inst.HighlightCurrentLandmass();
            } else
                TerrainGen.inst.UpdateTerritoryTexture((bool)heldPrefab.GetComponent<Road>(), landmass);
            TerrainGen.inst.ShowTerritory(true);

        }
    }
    internal bool IsPlacing() {
        return heldPrefab != null;
    }

    /// <summary>
    /// Total cost of all held ghosts, adding the prefab cost once per ghost; empty when nothing is
    /// held.
    /// </summary>
    internal ResourceAmount GetPlacementCost() {
        ResourceAmount ra;
        ra = new ResourceAmount();
        if (heldPrefab) {

            for (int i = 0; i < buildings.Count; i++) {
                ra.Add(heldPrefab.GetCost());
            }
        }
        return ra;
    }
    internal Building GetLastValidBuilding() {
        return lastValidBuilding;
    }

    /// <summary>
    /// The most recently added ghost, or null.
    /// </summary>
    internal Building GetHoverBuilding() {
        return buildings.Count > 0 ? buildings[buildings.Count - 1] : null;
    }
}
