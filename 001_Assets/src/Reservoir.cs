/*
 * Irrigates the cells within affectedRadius while the building is open, fully staffed, built, has
 * water and is connected. Tick checks these conditions, and UpdateIrrigation changes cell coverage
 * counts and fertility only when that state flips. Enabling, disabling, placing and finishing the
 * building make adjacent aqueducts refresh their rotation. It also draws its radius as an overlay
 * and supplies error text to the building UI.
 */
using Assets.Code.Interface;
using TMPro;
using UnityEngine;

public class Reservoir : Tickable, IOutputInfo, Assets.Code.Interface.IOverlayUser, IWorkerUIDisplay, IWaterSystemUser {

    public GameObject water;

    public float affectedRadius;

    public Color overlayColor = new Color(0.3f, 0.4f, 1.0f, 0.3f);

    Building _b;
    /// <summary>
    /// Looks up the Building component once and caches it.
    /// </summary>
    Building b { get { return _b ?? (_b = GetComponent<Building>()); } }

    /// <summary>
    /// irrigating records whether coverage is currently added to the cells; shouldIrrigate stores
    /// HasWater.
    /// </summary>
    bool irrigating = false;
    bool shouldIrrigate = false;

    void OnInit() {
        water.SetActive(false);
    }

    public bool HasWater {
        get {
            return shouldIrrigate;
        }
        set {
            // Setting HasWater also shows or hides the water mesh.
            shouldIrrigate = value;
            water.SetActive (value);
        }
    }

    public bool IsConnected { get; set; }

    public bool IsVisited { get; set; }

    public override void Tick(float dt) {
        base.Tick(dt);

        if (b != null) {
            // A worker percent above 0.99 is treated as full staffing.
            bool doIrrigate = b.IsOpen() && b.GetWorkerPercent() > 0.99f && b.IsBuilt() && HasWater && IsConnected;
            UpdateIrrigation(doIrrigate);
        }
    }

    /// <summary>
    /// Checks the 3x3 tiles around the reservoir's cell and tells any aqueduct found there to
    /// update its rotation.
    /// </summary>
    void RefreshSurroundingRotation() {
        Building b = GetComponent<Building>();
        Cell cell = b.GetCell();
        if (cell == null)
            return;

        int tx, tz;
        World.inst.ToGridCoord(cell.Center, out tx, out tz);
        World.inst.ForEachTile(tx - 1, tz - 1, tx + 1, tz + 1, (int x, int z, Cell c) => {
            Building aqueduct = c.TopMostStructure;
            if (aqueduct != null && aqueduct.UniqueName == "aqueduct") {
                aqueduct.GetComponent<Aqueduct>().UpdateRotation();
            }
        });
    }

    public override void OnEnableInternal() {
        base.OnEnableInternal();
        RefreshSurroundingRotation();
    }

    public override void OnDisableInternal() {
        base.OnDisableInternal();
        RefreshSurroundingRotation();
    }

    void OnBuildingPlacement() {
        RefreshSurroundingRotation();
        water.GetComponent<MeshRenderer>().material = World.GetUniMaterialFor(GetComponent<Building>().LandMass());
    }

    void OnBuilt() {
        Player.inst.irrigation.UpdateIrrigation();
        RefreshSurroundingRotation();
    }

    /// <summary>
    /// Coverage is removed on shutdown only if it is currently applied.
    /// </summary>
    void OnShutdown() {
        if (irrigating) {
            UpdateIrrigation(false);
        }
    }

    void UpdateIrrigation(bool doIrrigate) {
        // Changes are made only on a flip so the counts stay balanced: irrigating adds 1 to each
        // cell and stopping takes 1 off. Where two reservoirs overlap, a cell reaches 2 and drops
        // to 1 when one stops.
        if (doIrrigate == irrigating) {
            return;
        }

        Cell cell = b.GetCell();
        // If the reservoir is on more than one cell, just use its origin as the location
        if (cell != null) {
            ForCellsInRange(b.GetCell().Center, (int x, int z, Cell c) => {
                c.IrrigationCoverage += doIrrigate ? 1 : -1;
                TerrainGen.inst.UpdateTileFertility(x, z);
            });
            // Terrain textures are rebuilt once after every tile's fertility has been updated.
            TerrainGen.inst.UpdateTextures();
        }
        Player.inst.irrigation.wasReservoirIrrigationUpdated = true;
        irrigating = doIrrigate;
    }

    public bool OverlayWhenPlacing {
        get { return true; }
    }

    public bool OverlayWhenSelected {
        get { return true; }
    }

    public void DrawOverlay(Vector3 origin) {
        TerrainGen.inst.ClearOverlay(false);
        // The overlay is centred on the building's local center offset from origin.
        ForCellsInRange(origin + b.LocalCenter(), (int x, int z, Cell cell) => {
            TerrainGen.inst.SetOverlayPixelColor(x, z, overlayColor);
        });
        TerrainGen.inst.UpdateOverlayTextures();
        TerrainGen.inst.FadeOverlay();
    }

    /// <summary>
    /// Skips null cells, so handlers always receive a real cell.
    /// </summary>
    public void ForCellsInRange(Vector3 origin, Building.EvaluateCell handler) {
        World.inst.ForEachTileTouchingRadius(origin, affectedRadius, (int x, int z, Cell cell) => {
            if (cell == null) {
                return;
            }

            handler.Invoke(x, z, cell);
        });
    }

    public string GetTitle() {
        return string.Empty;
    }

    public string GetNum() {
        return string.Empty;
    }

    public string GetExplanation(Assets.OutputTileUI outputTile) {
        return string.Empty;
    }

    public string GetUnit() {
        return string.Empty;
    }

    /// <summary>
    /// Not being connected is reported first; the second message is reached only when connected but
    /// without water.
    /// </summary>
    public string GetError() {
        if (!IsConnected) {
            return I2.Loc.ScriptLocalization.WaterAccessNotConnected;
        }

        if (IsConnected && !HasWater) {
            return I2.Loc.ScriptLocalization.WaterAccessConnectedNotClose;
        }

        return string.Empty;
    }

    /// <summary>
    /// The worker panel shows the staff shortage message and demolish, and hides the custom button
    /// and open/close.
    /// </summary>
    public bool ShowStaffDeficiencyMessage() {
        return true;
    }


    public bool ShowCustomButton() {
        return false;
    }

    public bool ShowOpenClose() {
        return false;
    }

    public bool ShowDemolish() {
        return true;
    }

    public string CustomButtonTitle() {
        return null;
    }

    public string CustomButtonText() {
        return null;
    }

    public Sprite CustomButtonImage() {
        return null;
    }

    public void CustomButtonClicked() {
    }
}
