/*
 * Handles in-game pointer input and the panels tied to selection. Each frame, Update reads presses
 * and releases and rebuilds the list of objects under the pointer. It passes held-building work to
 * the current placement mode. On release it either accepts the held building, applies a drag box
 * (selection, chop jobs, demolish or rebuild), runs a primary click, or, on a right release,
 * orders the selected units to move. Selection lives in lastCell, selectedBuilding and
 * selectedObjs: SelectCell and UpdateVisibilityForSelectedCellUI turn it into visible panels, and
 * UpdateCellSelector places the selection marker and hover highlighter from the same state.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using System.Linq;
using Assets.Code.Jobs;
using Assets.Code.Interface;
using I2.Loc;
using Assets.Code;
using TMPro;

/// <summary>
/// Start must run before Update, because CellSelector and CellHighlighter are created only there
/// and Update and UpdateCellSelector use them without null checks.
/// </summary>
public class GameUI : MonoBehaviour {
    [System.Serializable]
    public enum CursorBrushes {
        None,
        Fire,
        Trees,
        Viking,
        Ogre,
        Villager,
        General,
        ArcherGeneral,
        SmallDragon,
        LargeDragon,
        Wood,
        Stone,
        Food,
        Charcoal,
        Iron,
        Tools,
        Armaments,
        Delete,
        NumBrushes
    }
    public RectTransform rectT;
    public Transform gameCursor;
    public GameObject CellSelectorPrefab;
    public GameObject CellHighlighterPrefab;
    public GameObject ShareUI;
    public GameObject RecordUI;

    public Text LoadSaveTitle;

    public Canvas worldCanvas;

    public Camera WorldCamera;
    public Camera UICamera;

    public GameObject creativeModeOptions;

    private Selector CellSelector;
    private Selector CellHighlighter;
    /// <summary>
    /// RefreshCursorModeButtonImages lights button child (value minus one): Chop lights child 0,
    /// ChopCancel 1, Rebuild 2 and Demolish 3, while None gives -1 and lights nothing. Reordering
    /// members changes which button lights up.
    /// </summary>
    public enum GameCursorMode {
        None,
        Chop,
        ChopCancel,
        Rebuild,
        Demolish,
    }
    [System.Serializable]
    public enum HoverIcons {
        None,
        Load,
        Unload,
        Chop,
        ChopRemove,
        Rebuild,
        Demolish,
        NumIcons
    }
    /// <summary>
    /// Strategy object that owns building placement. Awake and Reset point it at
    /// DefaultPlacementMode. Update calls its Update every frame, plus TryHandlePrimaryDown and
    /// AcceptPlacement on presses and releases.
    /// </summary>
    internal PlacementMode CurrPlacementMode;
    public ResourceText ResourceText;
    public GameObject tutorialSwipeHand;
    public float dpi;

    public AnimationCurve scaleInCurve;

    public WorkerUI workerUI;
    public OutputUI outputUI;
    public ResourceFilterUI resourceFilterUI;
    public ResourceOrderFormUI resourceOrderFormUI;
    public DestructionCrewUI destructionCrewUI;
    public DockUI dockUI;
    public ConstructUI constructUI;
    public TileInfoUI tileInfoUI;
    public ResourceUI resourceUI;
    public PersonUI personUI;
    public ShipUI shipUI;
    public MerchantUI merchantUI;
    public BlacksmithFilterUI blacksmithUI;
    public BarracksUI barracksUI;
    public BarracksUI archerUI;
    public ChamberOfWarUI chamberOfWarUI;
    public GeneralUILarge generalLargeUI;
    public LevelUpUI levelUpUI;
    public NextDragonProgressUI nextDragonUI;
    public NextVikingProgressUI nextVikingUI;
    public RubbleUI rubbleUI;
    public WitchUI witchUI;

    public AudioSource cellSelectorSpeaker;
    public AudioSource uiSpeaker;
    public Canvas MainCanvas;

    /// <summary>
    /// Started again by AcceptCursorObjPlacement. When its 2.5 seconds run out in Update, it
    /// disables itself and calls CheckForNoBuilders for recentBuildLandMass.
    /// </summary>
    private Timer afterBuildBuilderNotification = new Timer(2.5f);
    /// <summary>
    /// Seconds spent holding a building since OnBuild took it from the menu. OnBuild zeroes it for
    /// first placements only, and Update adds unscaled time while placing. A primary release
    /// accepts the placement only once this exceeds 0.25.
    /// </summary>
    private float BuildingPlacementFromMenuSafetyDelay = 0f;

    public GameObject VotingFeature;

    /// <summary>
    /// Assigned in Awake; if several instances exist, the last one to wake is kept.
    /// </summary>
    public static GameUI inst;
    /// <summary>
    /// Changed by SetCursorMode and SetCursorBrush, and returned to None by a right-click release.
    /// </summary>
    internal GameCursorMode cursorMode = GameCursorMode.None;

    public Transform cursorModeButtonContainer;
    /// <summary>
    /// Non-null while a repeatable building waits for the pointer to leave this cell.
    /// UpdateCellSelector then stages another copy of lastBuildInfo. StageLastBuiltBuilding and
    /// CancelWaitToPlace clear it.
    /// </summary>
    public Cell waitToPlace_LastPlacedCell;
    Vector3 lastBuildingsPlacementPosition;
    /// <summary>
    /// The selected cell, read through GetCellSelected. SelectCell compares it with the incoming
    /// cell before overwriting it, to decide whether the selection side effects run.
    /// </summary>
    Cell lastCell;
    Building selectedBuilding;
    /// <summary>
    /// The selection held before the latest SelectBuilding call. SelectCell compares it with the
    /// current one, so picking another building in the same cell still counts as a change.
    /// </summary>
    Building lastSelectedBuilding;
    /// <summary>
    /// SelectCell stores each selection target here, so that on the next change this building also
    /// receives OnSelectionChanged.
    /// </summary>
    Building lastPlacedBuilding;
    public CursorBrushes brushMode = CursorBrushes.None;

    /// <summary>
    /// UpdateTooltips adds unscaled seconds to timeStill while the pointer moves less than one
    /// pixel between frames, and zeroes it otherwise.
    /// </summary>
    Vector3 lastMousePos;
    float timeStill;
    public Tooltip toolTip;
    /// <summary>
    /// The hook shown last frame. While the pointer stays on the same hook, its tooltip remains
    /// visible even if the pointer is not still.
    /// </summary>
    TooltipHook lastHook;
    bool wasStill;

    /// <summary>
    /// Copied from LastHeldBuildingLandMass when a placement is accepted, and passed to
    /// CheckForNoBuilders when the notification timer expires.
    /// </summary>
    int recentBuildLandMass;
    public SiegeMonster ogrePrefab;

    /// <summary>
    /// Screen positions at each button's press. Releases compare against them with a 4-pixel limit
    /// (2 for the middle button) to tell a click from a drag.
    /// </summary>
    Vector3 leftMouseDownPos;
    Vector3 middleMouseDownPos;
    Vector3 rightMouseDownPos;
    float timeSinceLastPrimaryClick;
    /// <summary>
    /// Set only when a primary press began off the UI. A release accepts the held building only
    /// while this is set, and every primary release clears it.
    /// </summary>
    bool leftMouseDownCaptured;
    /// <summary>
    /// Set once the primary button has moved more than 4 pixels from the press, and cleared on
    /// release. dragStart and dragEnd are grid-snapped ground points. didDrag records that the end
    /// point ever left the start cell.
    /// </summary>
    bool dragSelecting;
    Vector3 dragStart;
    Vector3 dragEnd;
    bool didDrag;

    /// <summary>
    /// The last data handed to OnBuild. CanPlaceAgain and StageLastBuiltBuilding reuse it to pick
    /// up another copy after a placement.
    /// </summary>
    BuildBuildingData lastBuildInfo;

    /// <summary>
    /// Selected units and objects. Update drops entries that are null, equal to null or no longer
    /// ValidToSelect. Clicks, drag releases, SetCursorMode and SetCursorBrush change it.
    /// </summary>
    List<ISelectable> selectedObjs = new List<ISelectable>();
    /// <summary>
    /// Objects inside the drag box or under the pointer. Update clears and refills it every frame
    /// before the click and release handling read it.
    /// </summary>
    List<ISelectable> highlightedObjs = new List<ISelectable>();

    public CanvasScaler scaler;
    /// <summary>
    /// Starts at -1, so the first UpdateUIScaling applies the setting unless the setting itself is
    /// -1.
    /// </summary>
    float uiScale = -1f;

    /// <summary>
    /// Selector and outline tint while placing: blue when CanPlace reports PlacementError.None, red
    /// otherwise.
    /// </summary>
    Color blue = new Color(0.3f, 0.3f, 1f, 1f);
    Color red = new Color(1f, 0f, 0f, 1f);

    /// <summary>
    /// Landmass of the held building, written through SetLastHeldBuildingLandMass. CanPlaceAgain
    /// checks affordability against it.
    /// </summary>
    int LastHeldBuildingLandMass = -1;
    /// <summary>
    /// Makes Update apply creativeModeOptions visibility once on its first frame after Start or
    /// Reset.
    /// </summary>
    bool firstUpdate = true;

    /// <summary>
    /// The mode that Awake and Reset restore into CurrPlacementMode.
    /// </summary>
    private DefaultPlacementMode DefaultPlacementMode = new DefaultPlacementMode();

    /// <summary>
    /// Awake runs before any Start in the scene, so inst and CurrPlacementMode are ready when other
    /// components start.
    /// </summary>
    private void Awake() {
        inst = this;
        CurrPlacementMode = DefaultPlacementMode;
    }
    /// <summary>
    /// Creates the hover highlighter and the selection marker from their prefabs, then calls Reset
    /// to hide panels and clear state.
    /// </summary>
    private void Start() {
        CellHighlighter = Instantiate(CellHighlighterPrefab).GetComponent<Selector>();
        CellSelector = Instantiate(CellSelectorPrefab).GetComponent<Selector>();
        // Should we do this in the selector?
        cellSelectorSpeaker = CellSelector.transform.GetComponentInChildren<AudioSource>();
        CellSelector.mode = Selector.Mode.Selecting;

        // Screen.dpi is 0 when the platform cannot report it; 72 is used then.
        dpi = Screen.dpi != 0 ? Screen.dpi : 72f;

        workerUI.Init();
        constructUI.Init();

        // Must follow the Instantiate calls above, because Reset touches CellHighlighter and
        // CellSelector.
        Reset();


        Screen.orientation = ScreenOrientation.Landscape;
    }

    /// <summary>
    /// Either Alt key. PrimaryDragValid and Update use it to choose between placing and
    /// drag-selecting, depending on LegacyMouseControls.
    /// </summary>
    public static bool AltHeld() {
        return Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt);
    }

    /// <summary>
    /// Changing brush drops the unit selection and any cursor mode. The button refresh also aborts
    /// a held building with a refund.
    /// </summary>
    public void SetCursorBrush(CursorBrushes newBrush) {
        brushMode = newBrush;
        selectedObjs.Clear();

        // Not entirely sure if this is what we want, but certainly applies to all the existing cases?
        cursorMode = GameCursorMode.None;
        RefreshCursorModeButtonImages();
    }

    /// <summary>
    /// Calling with the active mode turns it off: Chop while Chop is active leaves None. Every call
    /// also clears the unit selection, hides tile info and the build menu, and, through
    /// RefreshCursorModeButtonImages, aborts a held building.
    /// </summary>
    public void SetCursorMode(GameCursorMode newMode) {
        // If hitting the same mode, unset it
        cursorMode = (cursorMode == newMode) ? GameCursorMode.None : newMode;

        SfxSystem.PlayUiSelect();
        RefreshCursorModeButtonImages();
        tileInfoUI.SetVisible(false);
        selectedObjs.Clear();
        BuildUI.inst.SetVisible(false);
    }
    public void SetCursorModeChop() {
        SetCursorMode(GameCursorMode.Chop);
    }
    public void SetCursorModeChopCancel() {
        SetCursorMode(GameCursorMode.ChopCancel);
    }
    public void SetCursorModeDemolish() {
        SetCursorMode(GameCursorMode.Demolish);
    }
    public void SetCursorModeRebuild() {
        SetCursorMode(GameCursorMode.Rebuild);
    }

    /// <summary>
    /// Turns off child 0 of every button, then turns it back on for the button whose index equals
    /// the mode value minus one. It ends by aborting any held placement with a refund, so each
    /// caller of this also drops the held building.
    /// </summary>
    private void RefreshCursorModeButtonImages() {
        for (int i = 0; i < cursorModeButtonContainer.childCount; i++) {
            cursorModeButtonContainer.GetChild(i).GetChild(0).gameObject.SetActive(false);
            if (i == (int)cursorMode - 1) {
                cursorModeButtonContainer.GetChild(i).GetChild(0).gameObject.SetActive(true);
            }
        }
        inst.AbortCursorObjPlacement();
    }

    /// <summary>
    /// Returns the UI to a neutral state: clears selection and placement history, hides the
    /// building and unit panels, and restores the default placement mode. Most panel references are
    /// null-checked, so a scene missing one still resets the rest. firstUpdate makes the next
    /// Update reapply creative mode visibility.
    /// </summary>
    public void Reset() {
        highlightBuilding = null;
        firstUpdate = true;
        lastBuildInfo = null;
        brushMode = CursorBrushes.None;
        // The button refresh also calls AbortCursorObjPlacement with a refund.
        RefreshCursorModeButtonImages();

        // The Unity object conversion is false for an unassigned or destroyed highlighter.
        if ((bool)CellHighlighter) {
            CellHighlighter.SetHoverIcon(HoverIcons.None);
        }

        lastCell = null;

        // Building last placed
        lastPlacedBuilding = null;

        // Creative mode
        if (creativeModeOptions)
            creativeModeOptions.SetActive(false);

        // Cell Selector
        if (CellSelector)
            CellSelector.gameObject.SetActive(false);

        //Active 'selected building' UIs
        if (workerUI)
            workerUI.SetVisible(false);

        //outputUI
        if (outputUI)
            outputUI.gameObject.SetActive(false);

        //buildingUI
        if (constructUI)
            constructUI.gameObject.SetActive(false);

        //Personnel UI
        if (personUI)
            personUI.gameObject.SetActive(false);

        //Ship UI
        if (shipUI)
            shipUI.gameObject.SetActive(false);

        //Merchant Ship UI
        if (merchantUI)
            merchantUI.gameObject.SetActive(false);

        //resources
        if (resourceFilterUI)
            resourceFilterUI.gameObject.SetActive(false);

        if (resourceOrderFormUI)
            resourceOrderFormUI.gameObject.SetActive(false);

        //destruction crew UI
        if (destructionCrewUI)
            destructionCrewUI.gameObject.SetActive(false);

        //Dock UI
        if (dockUI)
            dockUI.gameObject.SetActive(false);

        //blacksmith
        if (blacksmithUI)
            blacksmithUI.gameObject.SetActive(false);

        //barracks
        if (barracksUI)
            barracksUI.gameObject.SetActive(false);

        //archer
        if (archerUI)
            archerUI.gameObject.SetActive(false);

        //chamber of war
        if (chamberOfWarUI)
            chamberOfWarUI.gameObject.SetActive(false);

        //army
        if (generalLargeUI)
            generalLargeUI.gameObject.SetActive(false);

        // These two panels are refreshed rather than hidden, so they decide their own visibility.
        if (nextDragonUI)
            nextDragonUI.RefreshVisibility();

        if (nextVikingUI)
            nextVikingUI.RefreshVisibility();

        if (rubbleUI)
            rubbleUI.gameObject.SetActive(false);

        if (witchUI)
            witchUI.gameObject.SetActive(false);

        ResearchUI.Hide();

        AdvisorUI.Hide();

        // Happiness
        if (HappinessUI.inst)
            HappinessUI.inst.HideOverlay();

        // Aborted without refund. CurrPlacementMode is then reset, so the next placement starts in
        // the default mode.
        AbortCursorObjPlacement(false);

        CurrPlacementMode = DefaultPlacementMode;
    }

    /// <summary>
    /// ORs the mouse check with one check per active touch, so any finger over UI counts.
    /// </summary>
    public bool PointerOverUI() {
        // Returns true if the pointer is over the UI, even if the UI didn't consume the event.
        bool mouseOverUI = UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject();
        if (Input.touchSupported) {
            for (int i = 0; i < Input.touchCount; i++) {
                // Pass touch property
                bool touchedUI = UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(i).fingerId);
                mouseOverUI |= touchedUI;
            }
        }
        return mouseOverUI;
    }

    /// <summary>
    /// Currently the same as PointerOverUI. Update and DoPrimaryClick call this to gate world
    /// input.
    /// </summary>
    public bool WasEventConsumed() {
        // Returns true if the pointer is over the UI AND an event the UI can respond to is being sent.
        // Like Unity's OnPointerEnter, OnPointerClick, etc.
        // Or at the end of a frame, if the UI is expecting a mouse up to end a click.
        return PointerOverUI();
    }

    /// <summary>
    /// Pushes the cell to tile info and tells each building panel to re-read the selection. Called
    /// from SelectCell and after an accepted placement. In VR the worker panel is refit afterwards.
    /// </summary>
    internal void UpdateForNewSelection(Cell cell) {
        tileInfoUI.UpdateForNewCell(cell);
        outputUI.UpdateForNewSelection();
        resourceFilterUI.UpdateForNewSelection();
        resourceOrderFormUI.UpdateForNewSelection();
        destructionCrewUI.UpdateForNewSelection();
        dockUI.UpdateForNewSelection();
        blacksmithUI.UpdateForNewSelection();
        barracksUI.UpdateForNewSelection();
        archerUI.UpdateForNewSelection();
        chamberOfWarUI.UpdateForNewSelection();
        workerUI.UpdateForNewSelection();

        ResearchUI.UpdateForNewSelection();
        rubbleUI.UpdateForNewSelection();
        witchUI.UpdateForNewSelection();

        if (VR.inVR) {
            workerUI.VRFitToChildren();
        }
    }

    // Ask whatever we're placing to place itself.
    public void AcceptCursorObjPlacement() {
        // If the placement mode commits, panels refresh for the selected cell. When CanPlaceAgain
        // holds, another copy is queued; otherwise the territory display is hidden. The builders
        // notification timer restarts even when the placement mode refuses.
        if (CurrPlacementMode.AcceptPlacement()) {
            // Normally, we want to show the building menu after a building is placed.
            UpdateForNewSelection(GetCellSelected());

            // Certain buildings the player should be able to keep placing more of that type.
            // Except when out of resources, then stop.
            if (CanPlaceAgain()) {
                // Castle blocks pick up another copy straight away. Other buildings store the
                // current cell, and UpdateCellSelector stages the copy once the pointer reaches a
                // different cell.
                if (lastBuildInfo.GetBuilding().CategoryName == "castleblock") {
                    // Castle blocks are already staged?
                    StageLastBuiltBuilding();
                } else {
                    waitToPlace_LastPlacedCell = GetCellSelected();
                }
            } else {
                TerrainGen.inst.ShowTerritory(false);
            }
        }
        // show build notification message
        afterBuildBuilderNotification.Enabled = true;
        // Restarting the countdown means each placement within 2.5 seconds postpones the builders
        // check.
        afterBuildBuilderNotification.Reset();
        recentBuildLandMass = GetLastHeldBuildingLandMass();
    }
    /// <summary>
    /// UpdateCellSelector polls this every frame to decide whether to stage a repeat copy.
    /// </summary>
    public bool WaitingToPlaceAgain() {
        return waitToPlace_LastPlacedCell != null;
    }
    /// <summary>
    /// A repeat needs stored build data that does not report itself equal to null, and enough
    /// resources on the held building's landmass according to BuildInfoFloating.CanAfford. It also
    /// requires a building other than keep or chamberofwar.
    /// </summary>
    public bool CanPlaceAgain() {
        return lastBuildInfo != null
            && !lastBuildInfo.Equals(null)
            && BuildInfoFloating.CanAfford(LastHeldBuildingLandMass, lastBuildInfo.GetBuilding())
            && lastBuildInfo.GetBuilding().UniqueName != "keep"
            && lastBuildInfo.GetBuilding().UniqueName != "chamberofwar"; // for now exclude the new chambers of war too, probably should enforce limits..
    }
    /// <summary>
    /// Clears the wait and re-enters OnBuild with notFirstPlacement true. That keeps
    /// BuildingPlacementFromMenuSafetyDelay running instead of zeroing it, so the copy can be
    /// accepted without a new wait.
    /// </summary>
    public void StageLastBuiltBuilding() {
        waitToPlace_LastPlacedCell = null;
        OnBuild(lastBuildInfo, true);
    }
    public void WaitToStageLastBuilding() {
        waitToPlace_LastPlacedCell = GetCellSelected();
    }
    /// <summary>
    /// Called on every right-click release, which drops a queued repeat and its territory display.
    /// </summary>
    public void CancelWaitToPlace() {
        waitToPlace_LastPlacedCell = null;
        TerrainGen.inst.ShowTerritory(false);
    }

    public Cell GetCellSelected() {
        return lastCell;
    }

    /// <summary>
    /// Checks the selected building for a component of type T. Returns false when nothing is
    /// selected.
    /// </summary>
    public bool SelectedBuildingIs<T>() {
        return GetBuildingSelected() != null && GetBuildingSelected().GetComponent<T>() != null;
    }

    public bool SelectedBuildingIs(string uniqueName) {
        return GetBuildingSelected() != null && GetBuildingSelected().UniqueName == uniqueName;
    }
    /// <summary>
    /// The hash overloads compare precomputed hashes, such as those held on World, instead of
    /// strings.
    /// </summary>
    public bool SelectedBuildingIs(int uniqueNameHash) {
        return GetBuildingSelected() != null && GetBuildingSelected().uniqueNameHash == uniqueNameHash;
    }
    public bool SelectedBuildingIsCategory(string uniqueNameCategory) {
        return GetBuildingSelected() != null && GetBuildingSelected().CategoryName == uniqueNameCategory;
    }
    public bool SelectedBuildingIsCategory(int uniqueNameCategoryHash) {
        return GetBuildingSelected() != null && GetBuildingSelected().categoryHash == uniqueNameCategoryHash;
    }

    public Building GetBuildingSelected() {
        return selectedBuilding;
    }

    /// <summary>
    /// Stacked castle blocks share one cell, so selecting any of them selects the last matching
    /// entry in the cell's OccupyingStructure. For example, with stone castle blocks at indices 0,
    /// 1 and 2, clicking the block at index 0 selects index 2.
    /// </summary>
    public void SelectBuilding(Building building) {

        if (building.uniqueNameHash == World.woodcastleblockHash || building.uniqueNameHash == World.castleblockHash) {
            // then instead of selecting this particular block, select the highest level block in the stack.
            Cell c = building.GetCell();

            // find highest = the last one, the first one of that type in the cell
            int idx = c.OccupyingStructure.FindLastIndex(delegate (Building b) {
                return b.uniqueNameHash == building.uniqueNameHash;
            }
            );
            building = c.OccupyingStructure[idx];

        }

        // The previous selection is saved first, so SelectCell can treat a different building in
        // the same cell as a change.
        lastSelectedBuilding = selectedBuilding;
        selectedBuilding = building;
        SelectCell(building.GetCell());
    }

    /// <summary>
    /// Selects a cell, or deselects with null. A cell covered by a structure spanning several cells
    /// is redirected to the cell of its BottomStructure, so every cell of a building maps to one
    /// selection. Notifications, selection sound, overlays and the terrain cursor update only when
    /// the cell or building changed, or when forceChange is true.
    /// </summary>
    public void SelectCell(Cell cell, bool silent = false, bool forceChange = false) {
        if (cell != null) {
            if (cell.OccupyingStructure.Count > 0) {
                Cell bottomCell = cell.BottomStructure.GetCell();
                if (cell != bottomCell) {
                    SelectCell(bottomCell, false, false);
                    return;
                }
            }
            // An empty cell clears the building selection, so clicking open ground after a
            // building leaves no building selected.
            if (cell.TopMostStructure == null)
                selectedBuilding = null;

            CellSelector.gameObject.SetActive(true);
            CellSelector.GetComponent<Selector>().mode = Selector.Mode.Selecting;

            // Compares against lastCell before the next line overwrites it.
            bool textChanged = (lastCell != cell) || lastSelectedBuilding != GetBuildingSelected();
            lastCell = cell;

            UpdateVisibilityForSelectedCellUI();
            UpdateForNewSelection(cell);

            if (textChanged || forceChange) {
                bool drewOverlay = false;
                Building target = GetBuildingSelected();
                // The previous target is notified first, so it can leave its selected state, and
                // the new one second.
                if (lastPlacedBuilding) {
                    lastPlacedBuilding.SendMessage("OnSelectionChanged", SendMessageOptions.DontRequireReceiver);
                }
                if (target) {
                    target.SendMessage("OnSelectionChanged", SendMessageOptions.DontRequireReceiver);

                    //Play some audio feedback!
                    if (!CurrPlacementMode.IsPlacing() && target.SelectionSounds.Length > 0) {
                        // No sound plays while placing. One SelectionSounds entry is picked at
                        // random and played at the building's center.
                        int randomIndex = SRand.Range(0, target.SelectionSounds.Length);
                        string sfx = target.SelectionSounds[randomIndex];
                        SfxSystem.inst.PlayFromBank(sfx, target.Center());
                    }
                    // Only a building whose IOverlayUser requests it draws an overlay. A wolf den
                    // cell with no building instead gets a fixed circle of WolfDen.territory
                    // radius.
                    drewOverlay = RefreshOverlay();
                } else if (cell.Type == ResourceType.WolfDen) {
                    TerrainGen.inst.RedrawOverlayCircle(cell.Center, WolfDen.territory, new Color(1f, 0.3f, 0.2f, 0.2f));
                    drewOverlay = true;
                }
                lastPlacedBuilding = target;

                // A stale overlay is cleared unless one was just drawn or a placement is in
                // progress.
                if (!CurrPlacementMode.IsPlacing() && !drewOverlay) {
                    TerrainGen.inst.ClearOverlay();
                }

                // The terrain receives the selector's world x and z in the first two components;
                // the rest are zero.
                Vector4 newCursorPos = new Vector4(CellSelector.transform.position.x, CellSelector.transform.position.z, 0, 0);

                TerrainGen.inst.UpdateCursorPosition(newCursorPos);

            }
        } else {
            // On deselection the marker switches to Highlighting and the overlay clears. The old
            // building then receives OnSelectionChanged after selectedBuilding is already null.
            CellSelector.GetComponent<Selector>().mode = Selector.Mode.Highlighting;

            lastCell = null;

            TerrainGen.inst.ClearOverlay();

            UpdateVisibilityForSelectedCellUI();

            Building target = selectedBuilding;
            selectedBuilding = null;
            if (target) {
                target.SendMessage("OnSelectionChanged", SendMessageOptions.DontRequireReceiver);
            }
        }
        // The build menu closes on every selection and deselection.
        BuildUI.inst.SetVisible(false);
    }

    /// <summary>
    /// Draws nothing while HappinessUI's overlay is on. Returns true only when the selected
    /// building's IOverlayUser drew, which SelectCell uses to decide whether to clear the terrain
    /// overlay.
    /// </summary>
    public bool RefreshOverlay() {
        Building target = GetBuildingSelected();
        if (!HappinessUI.inst.overlayOn && target != null) {
            IOverlayUser overlayUser = target.GetComponent<IOverlayUser>();
            if (overlayUser != null && overlayUser.OverlayWhenSelected) {
                overlayUser.DrawOverlay(target.cachedPos);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The placement mode decides what a refund means. The terrain overlay is cleared in every
    /// case.
    /// </summary>
    public void AbortCursorObjPlacement(bool refund = true) {
        // Destroy whatever object is being placed, cancelling the placement.
        CurrPlacementMode.AbortPlacement(refund);
        TerrainGen.inst.ClearOverlay();
    }

    /// <summary>
    /// Left turns +90 degrees about the up axis, right turns -90.
    /// </summary>
    internal void RotateBuilding(Building b, bool left) {
        int amt = left ? 90 : -90;
        RotateBuilding(b, (float)amt);
    }

    /// <summary>
    /// Only the first child, the art, is rotated; the building's own transform and footprint stay
    /// where they are. Roads, bridges, iron mines and quarries are never turned.
    /// </summary>
    internal void RotateBuilding(Building b, float angle) {
        if (b) {
            // Anything that cannot be rotated
            if (b.UniqueName == "stoneroad" || b.UniqueName == "road" ||
                b.UniqueName == "stonebridge" || b.UniqueName == "bridge" ||
                b.UniqueName == "ironmine" || b.UniqueName == "quarry") {
                return;
            }

            Transform artTransform = b.transform.GetChild(0);


            if (artTransform) {
                // Square buildings turn about the center of their footprint: a 2x2 building at
                // (10,0,4) pivots at (11,0,5). Other shapes turn about the center of their origin
                // cell, offset 0.5 in x and z.
                if (b.IsSquare()) {
                    // Mimic sprite pivot point.
                    artTransform.RotateAround(b.transform.position + new Vector3(b.size.x / 2f, 0, b.size.z / 2f),
                            new Vector3(0, 1f, 0), angle
                        );
                } else {
                    artTransform.RotateAround(b.transform.position + new Vector3(.5f, 0, .5f),
                           new Vector3(0, 1f, 0), angle
                        );
                }
            }
        }
    }

    /// <summary>
    /// Intersects the pointer ray with the ground plane y = 0 and snaps the point to the grid. The
    /// raycast's success flag is not checked. For a ray that does not descend, Plane.Raycast gives
    /// a zero or negative distance, so DoPrimaryClick and UpdateCellSelector check the ray
    /// direction before trusting the cell.
    /// </summary>
    public Vector3 GridPointerIntersection() {
        Ray ray = PointingSystem.GetRay();

        // Raycast on a plane parallel to the ground, at the ground's height.
        Plane plane = new Plane(new Vector3(0, 1, 0), new Vector3(0, 0, 0));
        float dist;
        plane.Raycast(ray, out dist);

        Vector3 xyz = ray.GetPoint(dist);

        xyz = World.inst.SnapToGrid2D(xyz);

        return xyz;
    }

    /// <summary>
    /// Closes the army, person, ship and merchant panels and clears their targets before a click is
    /// read, so a click that hits nothing leaves them closed.
    /// </summary>
    private void ClearUIForClick() {
        generalLargeUI.gameObject.SetActive(false);
        personUI.SetVisible(false);
        personUI.SetSelectedPerson(null);
        shipUI.SetVisible(false);
        shipUI.SetSelectedShip(null);
        merchantUI.SetVisible(false);
        merchantUI.RefreshForMerchant(null);
    }

    /// <summary>
    /// Selects the worker under the pointer, if any, and returns whether one was found.
    /// </summary>
    private bool TryClickPerson() {
        Villager found = WillSelectPerson();

        if (found) {
            //Select!
            SelectPerson(found);
            return true;
        }

        return false;
    }

    // Find and return a person, without actually selecting them.
    private Villager WillSelectPerson() {
        // Scans Player.inst.Workers in order and returns the first whose sphere the pointer ray
        // hits. Workers whose projected screen point is farther than a squared distance of 50 from
        // the mouse, measured by Mathff.DistSqrdXZ, are skipped before the sphere test. The sphere
        // has radius 0.166 and is raised by that radius above the worker's position. Returns null
        // when there is no main camera.
        Camera cam = Camera.main;
        if (cam == null) {
            return null;
        }

        Vector3 mousePos = Input.mousePosition;

        Ray ray = PointingSystem.GetRay();

        float r = 0.166f;
        for (int i = 0, n = Player.inst.Workers.Count; i < n; i++) {
            Villager worker = Player.inst.Workers.data[i];

            Vector3 screenPoint = cam.WorldToScreenPoint(worker.pos);
            screenPoint.z = 0;

            float distance = Mathff.DistSqrdXZ(screenPoint, mousePos);
            if (distance > 50) {
                continue;
            }

            Vector3 pos = worker.pos + new Vector3(0f, r, 0f);

            if (Mathff.RaySphereIntersect(ray, pos, r)) {
                //select it
                return Player.inst.Workers.data[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Opens the person panel for this villager and hides the construction and tile panels.
    /// </summary>
    public void SelectPerson(Villager villager) {
        personUI.SetVisible(true);
        personUI.SetSelectedPerson(villager);
        constructUI.SetVisible(false);
        tileInfoUI.SetVisible(false);
    }

    /// <summary>
    /// Transport ships fill and show the ship panel. Merchant ships refresh the merchant panel,
    /// which is not explicitly made visible here. Both play a selection sound at the ship's
    /// position.
    /// </summary>
    public void SelectShip(ShipBase ship) {
        if (ship.type == ShipBase.ShipType.Transport) {
            shipUI.SetSelectedShip(ship);
            shipUI.SetVisible(true);
            SfxSystem.inst.PlayFromBank("TransportShipSelect", ship.GetPos());
        } else if (ship.type == ShipBase.ShipType.Merchant) {
            merchantUI.RefreshForMerchant(ship.GetComponent<MerchantShip>());
            SfxSystem.inst.PlayFromBank("MerchantBoatSelect", ship.GetPos());
        }
        constructUI.SetVisible(false);
        tileInfoUI.SetVisible(false);
    }

    /// <summary>
    /// Returns true only when s is added. Objects failing ValidToSelect, or already present, are
    /// refused. An exclusive object clears the list first, even if the team check then refuses it.
    /// Objects of team 0 or below are added; any team is added in creative mode.
    /// </summary>
    public bool AddToSelected(ISelectable s) {
        if (!s.ValidToSelect()) {
            return false;
        }
        if (selectedObjs.Contains(s)) {
            return false;
        }
        if (s.ExclusiveSelect()) {
            selectedObjs.Clear();
        }

        if (s.TeamID() <= 0 || Player.inst.creativeMode) {
            selectedObjs.Add(s);
            s.OnSelected();
            return true;
        }
        return false;
    }


    //Called when the player click's, including on enemy buildings
    public bool DoPrimaryClick() {
        // Reads one primary click in priority order: in-world exclamations, highlighted units, the
        // nearest collider hit (building, dragon, villager), then the ground cell. Returns false
        // when inactive, outside playing mode, with a brush active, or over UI. Returns true
        // whenever something handled the click.
        if (!inst.isActiveAndEnabled) {
            return false;
        }
        if (GameState.inst.CurrMode != GameState.inst.playingMode) {
            return false;
        }
        if (brushMode != CursorBrushes.None) {
            return false;
        }
        if (WasEventConsumed()) {
            return false;
        }

        ClearUIForClick();

        if (InWorldExclamation.TryClick()) {
            return true;
        }

        // If we'd handle a left click, as defined in Update():
        //   1. Update the highlight ptr to select the highlighted object
        if (cursorMode == GameCursorMode.None) {
            // Highlighted units take priority over anything beneath them and end the click.
            if (highlightedObjs.Count > 0) {
                bool foundAny = false;

                // If holding the multi-selction buttons, deselect single selected objs
                if (Input.GetKey(KeyCode.RightControl) || Input.GetKey(KeyCode.LeftControl)) {
                    // A Ctrl-click first removes highlighted units that are already selected; if
                    // any was removed, nothing is added this click.
                    for (int i = 0; i < highlightedObjs.Count; i++) {
                        if (selectedObjs.Contains(highlightedObjs[i])) {
                            selectedObjs.Remove(highlightedObjs[i]);
                            foundAny = true;
                        }
                    }
                }

                if (!foundAny) {
                    // Without holding shift, clear the selected objs
                    if (Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.LeftShift) ||
                    Input.GetKey(KeyCode.RightControl) || Input.GetKey(KeyCode.LeftControl)) {
                        // no-op
                    } else {
                        selectedObjs.Clear();
                    }

                    // Add units to the selected obj's, handling  'exclusive' units
                    for (int i = 0; i < highlightedObjs.Count; i++) {
                        if (AddToSelected(highlightedObjs[i])) {
                            IMoveableUnit unit = GetUnitFromSelectable(highlightedObjs[i]);
                            // Selecting a team 0 army opens the large general panel and deselects
                            // the cell, which closes the building panels.
                            if (unit is UnitSystem.Army && unit.TeamID() == 0) {
                                generalLargeUI.SetSelectedArmy(unit as UnitSystem.Army);
                                generalLargeUI.gameObject.SetActive(true);
                                SelectCell(null, true);
                                CreativeModeOptions.Hide();
                            }
                        }
                    }
                }
                // Formation slots depend on which units are selected, so they are rebuilt after
                // each selection change.
                CalculateFormationOffsets();

                highlightedObjs.Clear();
                return true;
            } else {
                // Empty click deselects all
                selectedObjs.Clear();
            }
        }

        //   2. Maybe also update the building selector
        Ray ray = PointingSystem.GetRay();

        // Raycast optimizations
        float dist = float.MaxValue;
        // RaycastNonAlloc fills the 32-entry scratchHitResults, and hits beyond 32 are dropped.
        // Hits come back in no guaranteed order, so the nearest is found by comparing distances.
        int hits = Physics.RaycastNonAlloc(ray, scratchHitResults, 100.0f);
        int winner = -1;
        for (int i = 0; i < hits; i++) {
            if (scratchHitResults[i].distance < dist) {
                dist = scratchHitResults[i].distance;
                winner = i;
            }
        }
        // A default RaycastHit has a null collider, which the check below treats as a miss.
        RaycastHit hit = new RaycastHit();
        if (winner != -1) {
            hit = scratchHitResults[winner];
        }

        if (hit.collider != null) {
            BuildingCollider hitB = hit.collider.GetComponent<BuildingCollider>();

            if (hitB != null) {
                // if the hit is a castle block, prefer the aquaducts!
                if (hitB.Building.uniqueNameHash == World.castleblockHash) {
                    // Every hit is scanned, not only the nearest, for an aqueduct on the same
                    // cell; the last such hit replaces the castle block.
                    Cell b = hitB.Building.GetCell();
                    for (int i = 0, n = hits; i < n; i++) {
                        if (scratchHitResults[i].collider != null) {
                            BuildingCollider hitB2 = scratchHitResults[i].collider.GetComponent<BuildingCollider>();
                            if (hitB2 != null && hitB2.Building.uniqueNameHash == World.aqueductHash && hitB2.Building.GetCell() == b) {
                                hitB = hitB2;
                            }
                        }
                    }
                }

                // Buildings on AI landmasses are ignored unless the developer option shows AI UI.
                // Returning false marks the click as unhandled.
                if (World.IsAILandmass(hitB.Building.LandMass()) && !GameState.inst.DevOptionShowUIforAIs()) {
                    return false;
                }

                // While placing, a building hit still consumes the click without selecting or
                // demolishing.
                if (!CurrPlacementMode.IsPlacing()) {

                    if (cursorMode == GameCursorMode.Demolish) {

                        // Demolishing a castle block removes the cell's TopStructure rather than
                        // the block that was hit.
                        if (hitB.Building.CategoryName == "castleblock") {
                            Cell c = hitB.Building.GetCell();
                            World.inst.DemolishBuildingByPlayer(c.TopStructure);
                        } else {
                            World.inst.DemolishBuildingByPlayer(hitB.Building);
                        }
                    } else if (cursorMode == GameCursorMode.Rebuild) {
                        World.inst.AttemptRebuild(hitB.Building);
                    } else {
                        SelectBuilding(hitB.Building);
                    }
                }
                return true;
            }

            // Clicking a dragon only makes it roar.
            Dragon d = hit.collider.GetComponent<Dragon>();
            if (d != null) {
                d.Roar();
                return true;
            }

            Villager v = hit.collider.GetComponent<Villager>();
            if (v != null) {
                SelectPerson(v);
                return true;
            }
        }

        //    If the UI didn't consume the event and there was no pathing target etc., deselect the current building.
        // This ray cast misses the topmost structure, hmh.
        if (Vector3.Dot(Vector3.down, ray.direction.normalized) > 0) { // don't trigger below the horizon!

            // A positive dot product with down means the ray descends toward y = 0, so the
            // intersection lies in front of the camera.
            Cell s = World.inst.GetCellData(GridPointerIntersection());
            // This ray cast misses the topmost structure, hmh.
            if (s != null) {
                if (World.IsAILandmass(s.landMassIdx) && !GameState.inst.DevOptionShowUIforAIs()) {
                    return false;
                }
                Building structureSelected = null;
                // A sub-structure wins over occupying structures: a cell with both selects
                // TopSubStructure. Otherwise the first occupying structure is used.
                if (s.OccupyingStructure.Count > 0) {
                    structureSelected = s.OccupyingStructure[0];
                }
                if (s.SubStructure.Count > 0) {
                    structureSelected = s.TopSubStructure;
                }
                if (structureSelected) {
                    if (cursorMode == GameCursorMode.Demolish) {
                        World.inst.DemolishBuildingByPlayer(structureSelected);
                    } else if (cursorMode == GameCursorMode.Rebuild) {
                        World.inst.AttemptRebuild(structureSelected);
                    } else {
                        inst.SelectBuilding(structureSelected);
                    }
                    return true;
                }
                // A plain cell is selected first. Then the chop modes add or remove its clear-cut
                // job and hide the tile panel that the selection just opened.
                SelectCell(s);

                if (cursorMode == GameCursorMode.ChopCancel) {
                    RemoveChopJobFromCell(s);
                    tileInfoUI.SetVisible(false);
                } else if (cursorMode == GameCursorMode.Chop) {
                    AddChopJobToCell(s);
                    tileInfoUI.SetVisible(false);
                }
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Looks for this cell's clear-cut job among its landmass's woodcutting jobs; jobs are stored
    /// per landmass and then per JobCategory. A cell with landMassIdx -1 returns null without
    /// looking.
    /// </summary>
    private Assets.Code.Jobs.ClearCutterJob GetClearCutterJob(Cell s) {
        if (s.landMassIdx != -1) {
            List<Job> lst = JobSystem.inst.jobs.data[s.landMassIdx].data[(int)JobCategory.WoodCutting];
            foreach (Job j in lst) {
                if (j is Assets.Code.Jobs.ClearCutterJob) {
                    Assets.Code.Jobs.ClearCutterJob c = (Assets.Code.Jobs.ClearCutterJob)j;
                    if (c.cellToChop == s) {
                        return c;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Removes at most one job, the first found. The sfx flag lets box operations play the cancel
    /// sound only once.
    /// </summary>
    internal void RemoveChopJobFromCell(Cell s, bool sfx = true) {
        Assets.Code.Jobs.ClearCutterJob existing = GetClearCutterJob(s);
        if (existing != null) {
            JobSystem.inst.RemoveJob(existing);
            if (sfx) {
                SfxSystem.PlayUiCancel();
            }
        }
    }

    /// <summary>
    /// Does nothing for cells without trees, cells that already have a clear-cut job, or cells
    /// marked Busy. Otherwise it registers a new WoodCutting job and starts it on the cell.
    /// </summary>
    internal void AddChopJobToCell(Cell s, bool sfx = true) {
        if (s.TreeAmount == 0) {
            return;
        }

        Assets.Code.Jobs.ClearCutterJob existingClear = GetClearCutterJob(s);
        if (existingClear != null) {
            return;
        }
        //Can't chop - there's an occupied building here
        if (s.Busy) {
            return;
        }

        Assets.Code.Jobs.ClearCutterJob j = new Assets.Code.Jobs.ClearCutterJob(s);
        JobSystem.inst.AddNewJob(j, JobCategory.WoodCutting);
        j.StartChoppingAt(s);
        if (sfx) {
            SfxSystem.inst.PlayFromBank("BuildingSelectForester", s.Position);
        }
    }

    /// <summary>
    /// Shows the tooltip of the last TooltipHook in the list that reports isOver. It appears once
    /// the pointer has been still for over 0.1 seconds, or at once if it is the hook shown last
    /// frame. The tooltip sits at the pointer, and its pivot shifts to keep it on the canvas.
    /// </summary>
    private void UpdateTooltips() {
        Vector3 mousePos = Input.mousePosition;
        if ((mousePos - lastMousePos).sqrMagnitude < 1) {
            timeStill += Time.unscaledDeltaTime;
        } else {
            timeStill = 0;
        }
        lastMousePos = mousePos;
        // Using the canvas plane distance as z makes ScreenToWorldPoint land on the canvas plane;
        // viewPos is the same point in viewport coordinates.
        mousePos.z = MainCanvas.planeDistance;
        Vector3 worldPos = MainCanvas.worldCamera.ScreenToWorldPoint(mousePos);
        Vector3 viewPos = MainCanvas.worldCamera.WorldToViewportPoint(worldPos);

        TooltipHook hook = null;
        for (int i = 0; i < TooltipHook.hooks.Count; i++) {
            if (TooltipHook.hooks[i].isOver) {
                hook = TooltipHook.hooks[i];
            }
        }

        bool isStill = timeStill > .1f; // test - we want to see if this is still too flaky - between buttons at least
        bool show = hook && (isStill || hook == lastHook);
        if (show) {
            lastHook = hook;
            Vector2 sizeDelta = MainCanvas.GetComponent<RectTransform>().sizeDelta;
            toolTip.rt.position = worldPos;
            toolTip.tipText.text = hook.toolTipText;
            // p1 and p2 are the right and left edges the tooltip would have if centered on the
            // pointer, in canvas units. Example: canvas 1000 wide, tooltip 200, pointer at
            // viewport x 0.95 gives p1 = 1050, t = 50 / 200 * 2 = 0.5 and pivot x 0.75, so the
            // tooltip spans 800 to 1000. At x 0.05, p2 = -50 gives pivot x 0.25 and a span of 0 to
            // 200.
            float p1 = ((toolTip.rt.sizeDelta.x / 2f) + (viewPos.x * sizeDelta.x));
            float p2 = ((viewPos.x * sizeDelta.x) - (toolTip.rt.sizeDelta.x / 2f));
            float p3 = 0.5f;
            if (p1 >= sizeDelta.x) {
                float t = (p1 - sizeDelta.x) / toolTip.rt.sizeDelta.x * 2f;
                p3 = Mathf.LerpUnclamped(0.5f, 1f, t);
            } else if (p2 <= 0f) {
                float t = (p2) / toolTip.rt.sizeDelta.x * -2f;
                Debug.Log(t);
                p3 = Mathf.LerpUnclamped(0.5f,0f,t);
            }
            // A pivot y of -0.25 places the tooltip above the pointer. When 1.5 tooltip heights
            // above the pointer would reach the canvas top, a pivot of 2 places it below instead.
            float p4 = -0.25f;
            if (toolTip.rt.sizeDelta.y * 1.5f + viewPos.y * sizeDelta.y >= sizeDelta.y) {
                p4 = 2f;
            }
            toolTip.rt.pivot = new Vector2(p3, p4);
            toolTip.gameObject.SetActive(true);

        } else {
            toolTip.gameObject.SetActive(false);

        }
    }

    /// <summary>
    /// Reapplies the reference resolution of every child CanvasScaler except BuildPanelUICanvas
    /// whenever the UIScale setting changes. Height stays 1200, and width is lerped from 1400
    /// toward 1000 by UIScale, so a setting of 0.5 gives 1200.
    /// </summary>
    public void UpdateUIScaling() {
        if (uiScale != Assets.Settings.inst.UIScale) {
            Vector2 resolutionOffset = new Vector2(1200, 1200);
            resolutionOffset.x = Mathff.Lerp(1400, 1000, Assets.Settings.inst.UIScale);

            CanvasScaler[] cs = transform.GetComponentsInChildren<CanvasScaler>();

            for (int i = 0; i < cs.Length; i++) {
                if (cs[i].name != "BuildPanelUICanvas") {
                    cs[i].referenceResolution = resolutionOffset;
                }
            }
            uiScale = Assets.Settings.inst.UIScale;
        }
    }

    /// <summary>
    /// Runs after every Update of the frame, so the highlighter sees the outlines GameUI set during
    /// Update.
    /// </summary>
    private void LateUpdate() {
        // Would like to move to the highlight lib as well, but the current flow is super-meh
        Assets.ObjectHighlighter.Update();
    }

    /// <summary>
    /// Primary drag selection needs Alt released in the default controls and Alt held in legacy
    /// controls; this matches the newLeftDrag rule in Update.
    /// </summary>
    private bool PrimaryDragValid() {
        if (!Assets.Settings.inst.LegacyMouseControls) {
            // if not alt held, then yes
            if (!GameUI.AltHeld()) {
                return true;
            }
        } else {
            // if alt held, then yes
            if (GameUI.AltHeld()) {
                return true;
            }
        }
        
        // if we fall through to here, no.
        return false;
    }

    /// <summary>
    /// Two formation groups, indexed by IMoveableUnit.FormationIdx. CalculateFormationOffsets fills
    /// the slot offsets, and the right-click handler marks taken slots in formationOffsetsInUse.
    /// </summary>
    List<Vector3>[] formationOffsets = new List<Vector3>[2];
    List<bool>[] formationOffsetsInUse = new List<bool>[2];

    // Player global scratch lists.
    List<IMoveableUnit> scratchList = new List<IMoveableUnit>();

    /// <summary>
    /// Order matters: prune the selection, record press positions, start placement or drag, rebuild
    /// highlights, update placement, then handle primary release, right release, selector visuals
    /// and timers. The right-click handler reads highlightBuilding as set by the previous frame's
    /// UpdateCellSelector, which runs later in this method.
    /// </summary>
    private void Update() {
        if (firstUpdate) {
            firstUpdate = false;
            // creativeModeOptions is shown here once after Start or Reset. At the end of each
            // frame it is shown again unless a worker, construction, ship or merchant panel is
            // open.
            creativeModeOptions.SetActive(Player.inst.creativeMode);
        }

        UpdateUIScaling();

        UpdateTooltips();

        // With the build menu closed, the floating cost info is hidden without animation.
        if (!BuildUI.inst.Visible) {
            BuildInfoFloating.inst.HideInstant();
        }

        // Walks by index and steps back after each removal, so the entry that slides into place is
        // not skipped.
        for (int i = 0; i < selectedObjs.Count; i++) {
            if (selectedObjs[i] == null || selectedObjs[i].Equals(null) || !selectedObjs[i].ValidToSelect()) {
                selectedObjs.RemoveAt(i); // removing a unit - maybe dupes
                i--;
                continue;
            }
        }

        //If we started on a dragging action
        if (PointingSystem.GetPointer().GetSecondaryDown()) {
            rightMouseDownPos = Input.mousePosition;
        }
        bool newLeftDrag = false;
        
        // A press counts as captured only when it began off the UI.
        if (PointingSystem.GetPointer().GetPrimaryDown()) {
            leftMouseDownPos = Input.mousePosition;
            if (!WasEventConsumed()) {
                leftMouseDownCaptured = true;
            }

            //if we started dragging
            //could be generalized to eliminate the Legacy distinction, moved to the pointer system,
            //and eliminate most of these lines
            if (PointingSystem.GetPointer().GetPrimaryDown()) {
                // newLeftDrag is true for a press with Alt released in default controls or with
                // Alt held in legacy controls, the same rule as PrimaryDragValid.
                if (!Assets.Settings.inst.LegacyMouseControls && !AltHeld()) {
                    newLeftDrag = true;
                }

                if (Assets.Settings.inst.LegacyMouseControls && AltHeld()) {
                    newLeftDrag = true;
                }
            }
        }

        if (PointingSystem.GetPointer().GetTertiaryDown()) {
            middleMouseDownPos = Input.mousePosition;
        }

        //if we pressed to place
        if (newLeftDrag && !WasEventConsumed()) {
            // A qualifying press off the UI gives the placement mode its press, unless the
            // level-up screen is open or the camera is being dragged. The drag start point is
            // recorded either way.
            if (!LevelUpUI.IsShowing()) {
                if (!Cam.inst.IsDragging()) {
                    CurrPlacementMode.TryHandlePrimaryDown();
                }
            }
            dragStart = GridPointerIntersection();
        }

        // Drag selection begins when GetPrimaryDownThisFrame reports the button and the pointer is
        // more than 4 pixels from the press, and only with no brush active. didDrag then starts
        // false.
        if (// If dragging AND
            PointingSystem.GetPointer().GetPrimaryDownThisFrame() && // We're placing normally AND
            PrimaryDragValid() &&
            Vector3.Distance(leftMouseDownPos, Input.mousePosition) > 4f // Pointer has definitely moved
            ) {
            if (!dragSelecting && brushMode == CursorBrushes.None) {
                dragSelecting = true;
                didDrag = false;
            }
        }

        // While drag selecting in no cursor mode, units and ships inside the grid box are
        // highlighted. Otherwise units, ships and siege monsters under the pointer ray are.
        highlightedObjs.Clear();
        if (dragSelecting) {
            dragEnd = GridPointerIntersection();
            if (dragStart.x != dragEnd.x || dragStart.z != dragEnd.z) {
                didDrag = true;
            }

            if (cursorMode == GameCursorMode.None) {
                GetDragSelectBounds(out int minX, out int minZ, out int maxX, out int maxZ);
                ShipSystem.inst.AddHighlights(minX, minZ, maxX, maxZ, ref highlightedObjs);
                UnitSystem.inst.AddHighlights(minX, minZ, maxX, maxZ, ref highlightedObjs);
            }
        } else if (cursorMode == GameCursorMode.None) {
            Ray r = PointingSystem.GetRay();

            UnitSystem.inst.AddHighlights(r, ref highlightedObjs);
            ShipSystem.inst.AddHighlights(r, ref highlightedObjs);
            SiegeMonster.AddHighlights(r, ref highlightedObjs);
        }

        // While holding a building, a right click released within 4 pixels aborts it with a
        // refund. A middle click released within 2 pixels rotates it left.
        if (CurrPlacementMode.IsPlacing()) {
            BuildingPlacementFromMenuSafetyDelay += Time.unscaledDeltaTime;

            if (PointingSystem.GetPointer().GetSecondaryUp() && Vector3.Distance(rightMouseDownPos, Input.mousePosition) < 4f) {
                AbortCursorObjPlacement();
            }

            if (PointingSystem.GetPointer().GetTertiaryUp() && Vector3.Distance(middleMouseDownPos, Input.mousePosition) < 2f) {
                TryRotateHeldBuilding();
            }
        }
        // Runs every frame, whether or not anything is held.
        CurrPlacementMode.Update();

        // Left Click released
        if (PointingSystem.GetPointer().GetPrimaryUp()) {
            if (dragSelecting) {
                //Info: the dragStart/dragEnd data are already available, even before we let go of the mouse button
                bool dragReleased = dragEnd.x == dragStart.x && dragEnd.z == dragStart.z && didDrag;
                dragSelecting = false;
                if (cursorMode == GameCursorMode.None) {
                    if (Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.LeftShift)) {
                        //hold shift to add to selection
                    } else {
                        selectedObjs.Clear(); //clear previous selection
                    }
                    for (int i = 0; i < highlightedObjs.Count; i++) {
                        AddToSelected(highlightedObjs[i]);
                    }
                    highlightedObjs.Clear();
                    CalculateFormationOffsets();
                } else if (cursorMode == GameCursorMode.Chop || cursorMode == GameCursorMode.ChopCancel) {
                    GetDragSelectBounds(out int minX, out int minZ, out int maxX, out int maxZ);
                    // Bounds are half-open because GetDragSelectBounds adds one to the maxima.
                    // Only the first cell passes true for sfx, so a whole box plays one sound.
                    for (int iy = minZ; iy < maxZ; iy++) {
                        for (int ix = minX; ix < maxX; ix++) {
                            if (cursorMode == GameCursorMode.ChopCancel) {
                                    RemoveChopJobFromCell(World.inst.GetCellDataClamped(ix, iy), ix == minX && iy == minZ//play sfx
                                        );
                            } else {
                                AddChopJobToCell(World.inst.GetCellDataClamped(ix, iy), ix == minX && iy == minZ//play sfx
                                    );
                            }
                        }
                    }
                } else if (cursorMode == GameCursorMode.Demolish || cursorMode == GameCursorMode.Rebuild) {
                    GetDragSelectBounds(out int minX, out int minZ, out int maxX, out int maxZ);
                    for (int iy = minZ; iy < maxZ; iy++) {
                        for (int ix = minX; ix < maxX; ix++) {
                            Cell c = World.inst.GetCellData(ix, iy);
                            // Each cell empties OccupyingStructure from the end, then
                            // SubStructure, stopping each list at the first entry CanDemoBuilding
                            // refuses. A box that returned to its start cell demolishes nothing.
                            if (cursorMode == GameCursorMode.Demolish && !dragReleased) {
                                // drag release = bigass clear disaster = bad
                                while (c.OccupyingStructure.Count > 0) {
                                    if (World.inst.CanDemoBuilding(c.OccupyingStructure[c.OccupyingStructure.Count - 1])) {
                                        World.inst.DemolishBuildingByPlayer(c.OccupyingStructure[c.OccupyingStructure.Count - 1]);
                                    } else {
                                        break;
                                    }
                                }
                                while (c.SubStructure.Count > 0) {
                                    if (World.inst.CanDemoBuilding(c.SubStructure[c.SubStructure.Count - 1])) {
                                        World.inst.DemolishBuildingByPlayer(c.SubStructure[c.SubStructure.Count - 1]);
                                    } else {
                                        break;
                                    }
                                }
                            } else if (cursorMode == GameCursorMode.Rebuild) {
                                // Rebuild acts only on rubble found in the cell.
                                Building rubble = c.StructureFind(World.rubbleHash);

                                if (rubble != null) {
                                    World.inst.AttemptRebuild(rubble);
                                }
                            }
                        }
                    }
                }
            }

            // A release accepts the held building only if the camera is not dragging, more than
            // 0.25 seconds have passed since it came from the menu, and the press was captured off
            // the UI. Otherwise a release within 4 pixels of the press becomes a primary click,
            // whether placing or not.
            if (!Cam.inst.IsDragging() && (BuildingPlacementFromMenuSafetyDelay > 0.25f) && CurrPlacementMode.IsPlacing()) {
                if (leftMouseDownCaptured) {
                    // This is very much a hack - it's explicit to filter mouseup events resulting from dragging the camera
                    // because IsDragging gets confused in this scenario?
                    // Ideally it should let us know if mouse is up or down...
                    if (Assets.Settings.inst.LegacyMouseControls && !GameUI.AltHeld() && Vector3.Distance(leftMouseDownPos, Input.mousePosition) < 4) {
                        CurrPlacementMode.TryHandlePrimaryDown();
                        AcceptCursorObjPlacement();
                    } else {
                        AcceptCursorObjPlacement();
                    }
                }
            } else if (Vector3.Distance(leftMouseDownPos, Input.mousePosition) < 4) {
                DoPrimaryClick();
            }
            highlightedObjs.Clear();

            // Cleared on every primary release, so the next press must be captured again.
            leftMouseDownCaptured = false;
        }

        // A right click released within 4 pixels issues move orders. Units go onto an IMoveTarget
        // under the pointer when one exists, otherwise into formation around the clicked cell.
        // Advisor, research, queued placement, cell selection, happiness overlay and cursor mode
        // are then cleared.
        if (PointingSystem.GetPointer().GetSecondaryUp() && Vector3.Distance(rightMouseDownPos, Input.mousePosition) < 4f) {
            var setTarget = GridPointerIntersection();
            Cell underPointer = World.inst.GetCellDataClamped(setTarget);

            IMoveTarget overTarget = underPointer;
            IMoveTarget overBuilding = null;
            
            List<IMoveableUnit> moveGeneric = new List<IMoveableUnit>();
            List<IMoveableUnit> cantMoveHere = new List<IMoveableUnit>();
            IMoveableUnit carrying = null;


            //select over independant buildings
            for (int i=0; i<highlightedObjs.Count; i++) {
                // An unselected highlighted target becomes the destination. A selected one counts
                // only if it can carry; it is then also recorded as carrying.
                if(highlightedObjs[i] is IMoveTarget) {
                    if (!selectedObjs.Contains(highlightedObjs[i])) { 
                        overBuilding = highlightedObjs[i] as IMoveTarget;
                    } else {
                        //if its a valid unit in an important way, allow it to be a target
                        var unit = highlightedObjs[i] as IMoveableUnit;
                        if(unit != null && unit.CanCarry()) {
                            overBuilding = unit as IMoveTarget;
                            carrying = unit;
                        }
                    }
                }
            }

            // With no unit target, the hovered building's cell is scanned from the end of
            // OccupyingStructure for a castle block, gate, stairs or projectile topper; the first
            // match becomes the target.
            if (overBuilding == null && highlightBuilding != null) {
                // If "under" a building - we may have placed down something that is not considered a 'building'
                // check in the hover structures
                Cell cellUnderPointer = highlightBuilding.GetCell();
                for (int i = cellUnderPointer.OccupyingStructure.Count - 1; i >= 0; i--) {
                    if (cellUnderPointer.OccupyingStructure[i].CategoryName == "castleblock" ||
                        cellUnderPointer.OccupyingStructure[i].CategoryName == "gate" ||
                    cellUnderPointer.OccupyingStructure[i].CategoryName == "castlestairs" ||
                    cellUnderPointer.OccupyingStructure[i].CategoryName == "projectiletopper")
                    {
                        overBuilding = cellUnderPointer.OccupyingStructure[i];
                        break;
                    }
                }
            }

            //do generic 'move units'
            for (int i = 0; i < selectedObjs.Count; i++) {
                IMoveableUnit unit = GetUnitFromSelectable(selectedObjs[i]);
                if (unit != null) {
                    // A unit goes into formation when there is no target, or when a carrier was
                    // chosen and the unit cannot be carried. Otherwise it moves onto the target.
                    if ((carrying != null && !unit.CanBeCarried()) ||
                        overBuilding == null) {
                        cantMoveHere.Add(unit);
                    } else {
                        //generic move
                        moveGeneric.Add(unit);
                    }
                }
            }

            //formation
            if (cantMoveHere.Count > 0) {
                //move formation
                var averagePos = Vector3.zero;
                for (int i = 0; i < cantMoveHere.Count; i++) {
                    averagePos += cantMoveHere[i].GetPos();
                }
                averagePos = averagePos / (float)cantMoveHere.Count;
                
                // The formation faces from the average position of those units toward the clicked
                // cell, snapped by SnapTo to one of four directions.
                var lookDir = SnapTo(overTarget.GetPos() - averagePos, 90f);
                DebugEx.DrawArrow(averagePos, averagePos + lookDir, Color.red);

                var lookRot = Quaternion.LookRotation(lookDir);


                //formation offsets must by seprate for each army
                for (int i = 0; i < formationOffsetsInUse.Length; i++) {
                    // Every slot of both groups is marked free before assignment starts.
                    if(formationOffsetsInUse[i] == null) {
                        formationOffsetsInUse[i] = new List<bool>();
                    }
                    formationOffsetsInUse[i].Clear();
                    for (int j = 0; j < formationOffsets[i].Count; j++) {
                        formationOffsetsInUse[i].Add(false);
                    }
                }

                // Greedy assignment in selection order. Each unit takes the free slot whose cell
                // is nearest to where it would stand if the group shifted as a whole to the
                // clicked cell, which roughly keeps relative positions.
                for (int i = 0; i < cantMoveHere.Count; i++) {
                    //move them in formations
                    int idx = cantMoveHere[i].FormationIdx();
                    var unit = cantMoveHere[i];
                    var pos = unit.GetPos() - averagePos; //offset from the center of the selection
                    var absPos = underPointer.Center + pos;


                    //foreach offset, find the closest to the offset
                    float closestDistance = float.MaxValue;
                    int closestOffset = -1;
                    for (int j = 0; j < formationOffsets[idx].Count; j++) {
                        if (formationOffsetsInUse[idx][j]) { //if the spot is taken
                            continue;
                        }
                        // A slot cell is the clicked point plus the slot offset rotated to the
                        // facing, clamped into the grid. For example, offset (1,0,0) with the
                        // formation facing +x becomes (0,0,-1) from the target.
                        var spot = World.inst.GetCellDataClamped(setTarget + lookRot * formationOffsets[idx][j]);
                        float dist = Mathff.DistSqrdXZ(absPos, spot.Center);
                        if (dist < closestDistance) {
                            closestDistance = dist;
                            closestOffset = j;
                        }
                    }

                    //write it
                    formationOffsetsInUse[idx][closestOffset] = true;
                    var dest = World.inst.GetCellDataClamped(setTarget + lookRot * formationOffsets[idx][closestOffset]);
                    OrdersManager.inst.MoveTo(unit, dest);
                }
            }

            // Each of these units is ordered onto the target itself.
            for (int i = 0; i < moveGeneric.Count; i++) {
                OrdersManager.inst.MoveTo(moveGeneric[i], overBuilding);
            }

            AdvisorUI.Hide();
            ResearchUI.Hide();
            CancelWaitToPlace();

            // Deselecting the cell also closes the building panels.
            SelectCell(null);

            HappinessUI.inst.HideOverlay();

            // The hover icon is reset only when leaving a cursor mode; in no mode,
            // UpdateCellSelector manages it.
            if (cursorMode != GameCursorMode.None) {
                CellHighlighter.SetHoverIcon(HoverIcons.None);
            }
            cursorMode = GameCursorMode.None;
            RefreshCursorModeButtonImages();
        }

        UpdateCellSelector();

        // The hover icon follows the cursor mode. With no mode, the icon stays as
        // UpdateCellSelector left it.
        if (cursorMode == GameCursorMode.Chop) {
            CellHighlighter.SetHoverIcon(HoverIcons.Chop);
        } else if (cursorMode == GameCursorMode.ChopCancel) {
            CellHighlighter.SetHoverIcon(HoverIcons.ChopRemove);
        } else if (cursorMode == GameCursorMode.Demolish) {
            CellHighlighter.SetHoverIcon(HoverIcons.Demolish);
        } else if (cursorMode == GameCursorMode.Rebuild) {
            CellHighlighter.SetHoverIcon(HoverIcons.Rebuild);
        }

        // Update the building selector regardless of edge cases tbf
        CellHighlighter.SetGameBrush(brushMode);

        #region Building notifications
        // The timer advances with scaled time, so with a time scale of 0 the builders check does
        // not fire.
        if (afterBuildBuilderNotification.Update(Time.deltaTime)) {
            afterBuildBuilderNotification.Enabled = false;
            CheckForNoBuilders(recentBuildLandMass);
        }
        #endregion


        // Creative mode options stay hidden while any of these four panels is visible.
        if (workerUI.Visible || constructUI.Visible || shipUI.Visible || merchantUI.Visible) {
            creativeModeOptions.GetComponent<CreativeModeOptions>().HideOptions();
        }
        else {
            creativeModeOptions.SetActive(Player.inst.creativeMode);
        }
    }

    /// <summary>
    /// Accepts an object that is itself an IMoveableUnit, or a MonoBehaviour carrying one as a
    /// component. Returns null for anything else.
    /// </summary>
    private IMoveableUnit GetUnitFromSelectable(ISelectable s) {
        IMoveableUnit m = s as IMoveableUnit;
        if (m == null) {
            MonoBehaviour mono = s as MonoBehaviour;
            if (mono) {
                m = mono.GetComponent<IMoveableUnit>();
            }
        }
        return m;
    }

    /// <summary>
    /// Turns the snapped drag points into integer cell bounds with exclusive maxima, clamped to 0
    /// through GridWidth and GridHeight. Example: start (5,0,8) and end (3,0,10) give minX 3, minZ
    /// 8, maxX 6 and maxZ 11, covering x 3 to 5 and z 8 to 10.
    /// </summary>
    public void GetDragSelectBounds(out int minX, out int minZ, out int maxX, out int maxZ) {
        minX = (int)Mathff.Min(dragEnd.x, dragStart.x);
        minZ = (int)Mathff.Min(dragEnd.z, dragStart.z);
        maxX = (int)Mathff.Max(dragEnd.x, dragStart.x);
        maxZ = (int)Mathff.Max(dragEnd.z, dragStart.z);
        maxX++; //inclusive selection
        maxZ++;
        minX = Mathff.Clamp(minX, 0, World.inst.GridWidth);
        maxX = Mathff.Clamp(maxX, 0, World.inst.GridWidth);
        minZ = Mathff.Clamp(minZ, 0, World.inst.GridHeight);
        maxZ = Mathff.Clamp(maxZ, 0, World.inst.GridHeight);
    }

    /// <summary>
    /// Returns a unit XZ vector at the multiple of snapAngle nearest the signed angle from forward,
    /// positive toward +x. Example with 90: (-2,0,1) is 63.4 degrees, signed -63.4, which rounds to
    /// -90 and gives (-1,0,0). Mathf.Round sends an exact half to the even number, so 45 degrees
    /// gives forward.
    /// </summary>
    private Vector3 SnapTo(Vector3 v3, float snapAngle) {
        float angle = Vector3.Angle(v3, Vector3.forward);
        if (Vector3.Dot(v3, Vector3.right) < 0)
            angle *= -1;

        angle = Mathf.Round(angle / snapAngle) * snapAngle;
        return Quaternion.AngleAxis(angle, Vector3.up) * Vector3.forward;
    }

    /// <summary>
    /// Shared by DoPrimaryClick and UpdateCellSelector; holds at most 32 hits per cast.
    /// </summary>
    RaycastHit[] scratchHitResults = new RaycastHit[32];

    /// <summary>
    /// Builds a slot grid for each formation group from the selected units in that group. Width is
    /// the unit count up to 7, then 4 for 8, 5 for 9 or 10, and 6 for 11 or more. Rows are the
    /// count divided by the width, rounded up, so a grid can have spare slots. Each later group is
    /// placed behind the rows of earlier groups through prev.
    /// </summary>
    private void CalculateFormationOffsets() {
        int prev = 0;
        for (int formationIdx = 0; formationIdx < formationOffsets.Length; formationIdx++) {
            if (formationOffsets[formationIdx] == null) {
                formationOffsets[formationIdx] = new List<Vector3>();
            }            

            //first filter which selected objects are in this formation index
            scratchList.Clear();
            
            for (int i = 0; i < selectedObjs.Count; i++) {
                var unit = GetUnitFromSelectable(selectedObjs[i]);
                if (unit != null && unit.FormationIdx() == formationIdx) {
                    scratchList.Add(unit);
                }
            }
            int count = scratchList.Count;

            int w = scratchList.Count;
            if (count == 8) {
                w = 4;
            }
            if (count >= 9) {
                w = 5;
            }
            if (count >= 11) {
                w = 6;
            }

            int h = 0;

            if (w > 0) {
                h = Mathf.CeilToInt((float)count / (float)w);
            }

            formationOffsets[formationIdx].Clear();
            for (int i = 0; i < h; i++) {
                for (int j = 0; j < w; j++) {
                    // Integer division centers the grid. For example, 10 units in group 0 give w 5
                    // and h 2, x offsets -2 to 2 and z -1 to 0. prev then becomes -2, so 3 units
                    // in group 1 (w 3, h 1) get x -1 to 1 at z -2.
                    var offset = new Vector3(-w / 2 + j, 0, -h / 2 + i + prev); //w/2, h/2, is the 'center' of the group
                    formationOffsets[formationIdx].Add(offset);
                }
            }
            prev -= h; //h is added above

            scratchList.Clear();
        }
    }

    /// <summary>
    /// Logs a warning and sets the keep's advisor message when Player reports the builders job on
    /// that landmass as unsatisfied.
    /// </summary>
    void CheckForNoBuilders(int landMass) {
        if (!Player.inst.BuildersJobSatisfied(landMass)) {
            // tell player to add builders
            KingdomLog.TryLog("nobuilders", ScriptLocalization.nobuilders, KingdomLog.LogStatus.Warning);
            Player.inst.keep.SetAdvisorMessage("nobuilders");
        }
    }

    /// <summary>
    /// left defaults to true, so a middle click turns the held building +90 degrees.
    /// </summary>
    public void TryRotateHeldBuilding(bool left = true) {
        RotateBuilding(CurrPlacementMode.GetHoverBuilding(), left);
    }

    /// <summary>
    /// Uses TopStructure, or TopSubStructure when that is null. Building panels need no placement
    /// and no open person or ship panel: an unbuilt building gets the construction panel and a
    /// built one the worker panel. Each specialised panel also needs the worker panel plus its own
    /// ShouldShow. Tile info shows only for an empty cell with no placement, no person or ship
    /// panel, no witch hut and no cursor mode. Does nothing without a selected cell.
    /// </summary>
    public void UpdateVisibilityForSelectedCellUI() {
        Cell selectedCell = GetCellSelected();
        if (selectedCell != null) {
            Building building = selectedCell.TopStructure;
            if (building == null) {
                building = selectedCell.TopSubStructure;
            }

            bool hasPersonUI = personUI.villager != null;
            bool hasShipUI = shipUI.ship != null;
            bool onlyBuildingUI = !CurrPlacementMode.IsPlacing() && !hasPersonUI && !hasShipUI;
            bool constructVis = building != null && !building.IsBuilt() && onlyBuildingUI;

            bool workerVis = !constructVis && building != null && onlyBuildingUI;

            bool outputVis = workerVis && outputUI.ShouldShow();
            bool resourceFilterVis = workerVis && resourceFilterUI.ShouldShow();
            bool resourceOrderVis = workerVis && resourceOrderFormUI.ShouldShow();
            bool destructionCrewVis = workerVis && destructionCrewUI.ShouldShow();
            bool dockVis = workerVis && dockUI.ShouldShow();
            bool blacksmithVis = workerVis && blacksmithUI.ShouldShow();
            bool barracksVis = workerVis && barracksUI.ShouldShow();
            bool archerVis = workerVis && archerUI.ShouldShow();
            bool chamberOfWarVis = workerVis && chamberOfWarUI.ShouldShow();
            bool rubbleVis = workerVis && rubbleUI.ShouldShow();

            workerUI.SetVisible(workerVis);

            constructUI.SetVisible(constructVis);
            outputUI.gameObject.SetActive(outputVis);

            resourceFilterUI.gameObject.SetActive(resourceFilterVis);
            resourceOrderFormUI.gameObject.SetActive(resourceOrderVis);
            destructionCrewUI.gameObject.SetActive(destructionCrewVis);
            dockUI.gameObject.SetActive(dockVis);
            blacksmithUI.gameObject.SetActive(blacksmithVis);
            barracksUI.gameObject.SetActive(barracksVis);
            archerUI.gameObject.SetActive(archerVis);
            chamberOfWarUI.gameObject.SetActive(chamberOfWarVis);
            rubbleUI.gameObject.SetActive(rubbleVis);
            witchUI.gameObject.SetActive(selectedCell.Type == ResourceType.WitchHut
                && !CurrPlacementMode.IsPlacing());

            if (workerVis || constructVis || hasShipUI) {
                creativeModeOptions.GetComponent<CreativeModeOptions>().HideOptions();
            }
            else {
                creativeModeOptions.SetActive(Player.inst.creativeMode);
            }

            // An open witch panel resets the cursor mode through SetCursorMode. That call also
            // clears the unit selection, hides tile info and the build menu, and plays the select
            // sound.
            if (witchUI.gameObject.activeSelf) {
                SetCursorMode(GameCursorMode.None);
            }

            bool tileInfoVis = (building == null
                && !CurrPlacementMode.IsPlacing()
                && !hasPersonUI
                && !hasShipUI
                && selectedCell.Type != ResourceType.WitchHut
                && cursorMode == GameCursorMode.None
                );

            tileInfoUI.SetVisible(tileInfoVis);
        }
    }

    /// <summary>
    /// Checks activeSelf of six main panels only; the specialised building panels are not included.
    /// </summary>
    public bool UIShowing() {
        return workerUI.gameObject.activeSelf ||
            constructUI.gameObject.activeSelf ||
            tileInfoUI.gameObject.activeSelf ||
            personUI.gameObject.activeSelf ||
            shipUI.gameObject.activeSelf ||
            merchantUI.gameObject.activeSelf;
    }

    // Cell Selector
    public Material fillMat;
    /// <summary>
    /// Drag-box fill materials: the red one for Demolish, fillMat otherwise.
    /// </summary>
    public Material fillRedMat;

    /// <summary>
    /// Fetched from Camera.main on first use and checked on each frame while still null. Every use
    /// is guarded, so it can stay null.
    /// </summary>
    private cakeslice.OutlineEffect outlineEffect = null; // this seems to be an acceptable way...
    /// <summary>
    /// The building under the pointer, recomputed by UpdateCellSelector only in its hover branch
    /// (not placing, not over UI, no queued repeat). Update's right-click handler reads it to find
    /// a castle-type target, and Reset clears it.
    /// </summary>
    Building highlightBuilding = null;

    /// <summary>
    /// Tints and moves the selection marker toward the selected or held building, or onto the
    /// selected cell. The highlighter then does one of three things: it shows Selecting while
    /// placing or over UI, stages a queued repeat placement, or tracks what the pointer hovers,
    /// setting outlines, hover icons and the drag box.
    /// </summary>
    private void UpdateCellSelector() {

        if (!outlineEffect) {
            outlineEffect = Camera.main.GetComponent<cakeslice.OutlineEffect>();
        }

        Selector sel = CellSelector.GetComponent<Selector>();

        // The outline effect's line color follows the same placement validity tint as the marker.
        if (CurrPlacementMode.IsPlacing()) {
            Color col = (CurrPlacementMode.CanPlace() == PlacementError.None) ? blue : red;
            sel.SetColor(col);
            if (outlineEffect)
                outlineEffect.lineColor1 = col;
        } else {
            sel.SetColor(Color.white);
            if (outlineEffect)
                outlineEffect.lineColor1 = Color.white;
        }

        if (GetCellSelected() != null) {
            Building target = null;
            // While placing, the marker follows the held building instead of the selection.
            if (CurrPlacementMode.IsPlacing()) {
                target = CurrPlacementMode.GetHoverBuilding();
            } else {
                target = GetBuildingSelected();
            }
            if (target) {
                Vector3 centerPos = target.Center();


                if (!CurrPlacementMode.IsPlacing()) {
                    // For a castle block stack, every matching block from the last index down to
                    // the first is outlined, and the marker centers on the first one.
                    if (target.uniqueNameHash == World.woodcastleblockHash || target.uniqueNameHash == World.castleblockHash) {
                        Cell c = target.GetCell();

                        // find highest
                        int idxLo = c.OccupyingStructure.FindIndex(delegate (Building b) {
                            return b.uniqueNameHash == target.uniqueNameHash;
                        }
                        );
                        int idxHi = c.OccupyingStructure.FindLastIndex(delegate (Building b) {
                            return b.uniqueNameHash == target.uniqueNameHash;
                        }
                        );

                        for (int i = idxHi; i >= idxLo; i--) {
                            c.OccupyingStructure[i].highlight.SetOutlineImmediate(1);
                        }

                        centerPos = c.OccupyingStructure[idxLo].Center();
                    } else {
                        target.highlight.SetOutlineImmediate(1);
                    }
                }

                // Heights below ground are raised to 0. The lerp factor is unscaled frame time
                // times 40, for example about 0.67 at 60 fps. Vector3.Lerp clamps it at 1, so
                // below 40 fps the marker jumps straight to the target.
                centerPos.y = Mathf.Max(0f, centerPos.y);
                sel.SetTargetWorldBounds(UnityEngine.Vector3.Lerp(sel.transform.position, centerPos, Time.unscaledDeltaTime * 40f), target.GetBounds());

                sel.gameObject.SetActive(true);
            } else {
                sel.gameObject.SetActive(true);
                // A cell without a building gets a 1 by 1 footprint.
                sel.SetTargetWorldBounds(GetCellSelected().Center, new Vector3(1, 0, 1));
            }
        }



        Selector highlight = CellHighlighter;
        // While placing or over UI, the highlighter only switches to Selecting; hover tracking and
        // the drag box are skipped.
        if (CurrPlacementMode.IsPlacing() || UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject()) {
            // Should somehow always be true unless over UI? Is there a Cursor Locking thing that would matter for controllers?
            highlight.mode = Selector.Mode.Selecting;
        } else if (WaitingToPlaceAgain()) {
            // This is a complete hack cooked up to repeatedly place the same wall in a line.
            // Simulate primary mouse down behavior if the mouse is over a cell.
            Ray r = PointingSystem.GetRay();
            // Projects the pointer onto the ground. Once it reaches a cell other than the last one
            // built on, another copy is picked up. The highlighter mode is left as it was in this
            // branch.
            Plane p = new Plane(Vector3.up, 0);
            float enter;
            p.Raycast(r, out enter);
            Vector3 data = World.inst.SnapToGrid2D(r.GetPoint(enter));

            Cell closest = World.inst.GetCellData(data.xz());
            if (closest != null && closest != waitToPlace_LastPlacedCell) {
                lastBuildingsPlacementPosition = closest.Position;
                StageLastBuiltBuilding();
            }
        } else {
            // unless we're placing something, highlight where we would place it.
            Ray ray = PointingSystem.GetRay();

            // Raycast optimizations
            float dist = float.MaxValue;
            int hits = Physics.RaycastNonAlloc(ray, scratchHitResults, 100.0f);
            int winner = -1;
            for (int i = 0; i < hits; i++) {
                if (scratchHitResults[i].distance < dist) {
                    dist = scratchHitResults[i].distance;
                    winner = i;
                }
            }
            RaycastHit hit = new RaycastHit();
            if (winner != -1) {
                hit = scratchHitResults[winner];
            }

            // Repeats DoPrimaryClick's nearest-hit search and aqueduct preference to find the
            // hovered building.
            highlightBuilding = null;
            Cell underPointer = null;
            BuildingCollider hitB = null;
            if (hit.collider != null) {
                hitB = hit.collider.GetComponent<BuildingCollider>();
                if (hitB != null && hitB.Building != null) {
                    // if the hit is a castle block, prefer the aquaducts!
                    if (hitB.Building.uniqueNameHash == World.castleblockHash) {
                        Cell b = hitB.Building.GetCell();
                        for (int i = 0, n = hits; i < n; i++) {
                            if (scratchHitResults[i].collider != null) {
                                BuildingCollider hitB2 = scratchHitResults[i].collider.GetComponent<BuildingCollider>();
                                if (hitB2 != null && hitB2.Building.uniqueNameHash == World.aqueductHash && hitB2.Building.GetCell() == b) {
                                    hitB = hitB2;
                                }
                            }
                        }
                    }
                    highlightBuilding = hitB.Building;
                }
            }
            // Without a building collider hit, the ground cell supplies the building (first
            // occupying structure, else top sub-structure), but only while the ray points down.
            // underPointer is set only on this path.
            if (hitB == null) {
                underPointer = World.inst.GetCellData(GridPointerIntersection());
                // This ray cast misses the topmost structure, hmh.
                if (Vector3.Dot(Vector3.down, ray.direction.normalized) > 0 && underPointer != null) {
                    if (underPointer.OccupyingStructure.Count > 0) {
                        highlightBuilding = underPointer.OccupyingStructure[0];
                    } else if (underPointer.SubStructure.Count > 0) {
                        highlightBuilding = underPointer.TopSubStructure;
                    }
                }
            }
            
            // Selected objects are given highlight style 1 every frame.
            for (int i=0; i<selectedObjs.Count; i++) {
                selectedObjs[i].SetHighlightImmediate(1);
            }


            Villager personUnderPointer = WillSelectPerson();
            bool overSelectedBuilding = GetBuildingSelected() != null &&
                GetBuildingSelected() == highlightBuilding;
            bool overSelectedCell = GetCellSelected() != null && underPointer == GetCellSelected();
            bool overExclamation = InWorldExclamation.hovered != null;
            

            // The highlighter shows Selecting when hovering the selected cell, the selected
            // building or a worker, and Highlighting otherwise.
            if (overSelectedCell || overSelectedBuilding || personUnderPointer != null) {
                highlight.mode = Selector.Mode.Selecting;
            } else {
                highlight.mode = Selector.Mode.Highlighting;
            }

            //set colors of all
            for (int i = 0; i < highlightedObjs.Count; i++) {
                if (selectedObjs.Contains(highlightedObjs[i])) {
                    continue;
                }
                // Unselected highlighted objects get style 0 for team 0 and below, and style 2 for
                // other teams.
                if (highlightedObjs[i].TeamID() <= 0) {
                    highlightedObjs[i].SetHighlightImmediate(0);
                } else {
                    highlightedObjs[i].SetHighlightImmediate(2);
                }
            }

            //hover icons. remove if we retire the brush and set it back to the cell or colselector
            if (cursorMode == GameCursorMode.None) {
                //if all selected unit's are shipable, and the target overlaps a load ship
                bool selectedCanLoad = false;
                bool selectedCanUnload = false;

                // Load shows when some selected unit can be carried and the single highlighted
                // object is a carrier of that team. Unload shows only when no selected unit can be
                // carried, a selected carrier holds something, its team is 0, and the cell is not
                // deep water. Team values come from the last matching unit in the selection.
                int loadTeam = -1;
                int unloadTeam = -1;

                for (int i = 0; i < selectedObjs.Count; i++) {
                    IMoveableUnit m = GetUnitFromSelectable(selectedObjs[i]);
                    if(m != null) {
                        if (m.CanBeCarried()) {
                            loadTeam = m.TeamID();
                            selectedCanLoad = true;
                        }
                        if(m.CanCarry() && m.CarryCount() > 0) {
                            selectedCanUnload = true;
                            unloadTeam = m.TeamID();
                        }
                    }
                }

                bool showUnload = true;
                if (selectedCanLoad) {
                    if(highlightedObjs.Count == 1) {
                        IMoveableUnit b = highlightedObjs[0] as IMoveableUnit;
                        if (b != null && b.CanCarry()) {
                            if (loadTeam == b.TeamID()) {
                                //if selectedcanload
                                CellHighlighter.SetHoverIcon(HoverIcons.Load);
                                showUnload = false;
                            }
                        }
                    }
                } else if (selectedCanUnload && underPointer != null && !underPointer.deepWater && unloadTeam == 0) {
                    //if selectedcanunload
                    CellHighlighter.SetHoverIcon(HoverIcons.Unload);
                    showUnload = false;
                }

                if (showUnload) {
                    CellHighlighter.SetHoverIcon(HoverIcons.None);
                }
            }



            //now highlight the object
            if (overExclamation) {
                // Outline priority: a hovered exclamation, then a worker under the pointer, then a
                // hovered building other than the selection (only when not drag selecting and no
                // unit is highlighted), then the bare cell.
                InWorldExclamation.hovered.highlighter.SetOutlineImmediate(0);
            } else if (personUnderPointer != null) {
                //if we are mousing over a target under us, highlight it
                personUnderPointer.highlighter.SetOutlineImmediate(0);
            }
            else if (highlightBuilding && highlightBuilding != GetBuildingSelected() && !dragSelecting && highlightedObjs.Count == 0) {
                //if we are looking over another building and not dragging, highlight it
                if (!CurrPlacementMode.IsPlacing()) {
                    // A hovered castle block outlines its whole stack, and the highlighter centers
                    // on the first matching block, as the marker does for a selection.
                    if (highlightBuilding.uniqueNameHash == World.woodcastleblockHash || highlightBuilding.uniqueNameHash == World.castleblockHash) {
                        Cell c = highlightBuilding.GetCell();

                        // find highest
                        int idxLo = c.OccupyingStructure.FindIndex(delegate (Building b) {
                            return b.uniqueNameHash == highlightBuilding.uniqueNameHash;
                        }
                        );
                        int idxHi = c.OccupyingStructure.FindLastIndex(delegate (Building b) {
                            return b.uniqueNameHash == highlightBuilding.uniqueNameHash;
                        }
                        );

                        for (int i = idxHi; i >= idxLo; i--) {
                            c.OccupyingStructure[i].highlight.SetOutlineImmediate(0);
                        }
                        Vector3 centerPos = c.OccupyingStructure[idxLo].Center();
                        centerPos.y = Mathf.Max(0f, centerPos.y);
                        highlight.SetTargetWorldBounds(UnityEngine.Vector3.Lerp(highlight.transform.position, centerPos, Time.unscaledDeltaTime * 40f), highlightBuilding.GetBounds());
                    } else {
                        highlightBuilding.highlight.SetOutlineImmediate(0);

                        
                        Vector3 center = highlightBuilding.Center();
                        center.y = Mathf.Max(0f, center.y);
                        highlight.SetTargetWorldBounds(UnityEngine.Vector3.Lerp(highlight.transform.position, highlightBuilding.Center(), Time.unscaledDeltaTime * 40f), highlightBuilding.GetBounds());
                    }
                } else {
                    highlightBuilding.highlight.SetOutlineImmediate(0);

                    Vector3 center = highlightBuilding.Center();
                    center.y = Mathf.Max(0f, center.y);
                    highlight.SetTargetWorldBounds(UnityEngine.Vector3.Lerp(highlight.transform.position, highlightBuilding.Center(), Time.unscaledDeltaTime * 40f), highlightBuilding.GetBounds());
                }
                highlight.gameObject.SetActive(true);
            } else if (underPointer != null) {
                //set the selector to the cell under the pointer
                highlight.gameObject.SetActive(true);

                // A single highlighted unit gets the highlighter at its own position, with zero
                // bounds and no smoothing.
                if(highlightedObjs.Count == 1) {
                    Vector3 target = underPointer.Center;
                    //center the FX around the singular unit we are hovering over
                    var hovered = highlightedObjs[0] as IMoveableUnit;
                    if(hovered != null) {
                        target = hovered.GetPos();
                    }
                    target.y = Mathf.Max(0f, target.y);
                    highlight.SetTargetWorldBounds(target, Vector3.zero);
                } else {
                    Vector3 center = underPointer.Center;
                    center.y = Mathf.Max(0f, center.y);
                    highlight.SetTargetWorldBounds(UnityEngine.Vector3.Lerp(highlight.transform.position, center, Time.unscaledDeltaTime * 40f), new Vector3(1, 0, 1));
                }
            }

            //Process dragging indicator
            if (dragSelecting) {
                // Covers the cells from dragStart to dragEnd inclusive. Example: start (2,0,3) and
                // end (5,0,1) give middle (3.5,0,2), shifted to (4,0,2.5), and size (4,1,3),
                // covering x 2 to 5 and z 1 to 3.
                Vector3 centerPos = new Vector3((int)dragStart.x, 0, (int)dragStart.z);
                Vector3 dragNow = new Vector3((int)dragEnd.x, 0, (int)dragEnd.z);
                Vector3 middle = (centerPos + dragNow) * 0.5f;

                Vector3 size = dragNow - centerPos;
                Vector3 realSize = new Vector3(Mathf.Abs(size.x) + 1f, Mathff.Max(1f, Mathf.Abs(size.y)), Mathf.Abs(size.z) + 1f);

                middle.x += 0.5f;
                middle.z += 0.5f;
                highlight.SetTargetWorldBounds(middle, realSize);

                // The box fill is red and 0.5 tall for Demolish, and the normal material at 0.075
                // otherwise.
                highlight.fill.gameObject.SetActive(true);
                if (cursorMode == GameCursorMode.Demolish) {
                    highlight.fill.GetComponent<MeshRenderer>().material = fillRedMat;
                    highlight.SetFillY(0.5f);
                } else {
                    highlight.fill.GetComponent<MeshRenderer>().material = fillMat;
                    highlight.SetFillY(0.075f);
                }

                highlight.gameObject.SetActive(true);
            } else {
                highlight.fill.gameObject.SetActive(false);
            }
        }
        // ehh - just use highlights?
        CellSelector.fill.gameObject.SetActive(false);

    }

    /// <summary>
    /// Activates the share panel, then plays its opening timeline.
    /// </summary>
    public void ShowShare() {
        ShareUI.SetActive(true);
        ShareUI.GetComponent<AnimatedTimeline>().Open();
    }

    /// <summary>
    /// Clicking the tab already shown closes the menu; any other tab opens the menu on that tab.
    /// The cursor mode, hover icon, decree panel and any held building are cleared first.
    /// </summary>
    public void OnShowBuildTabClicked(string tab) {
        SetCursorMode(GameCursorMode.None);
        CellHighlighter.SetHoverIcon(HoverIcons.None);
        if(DecreeUI.inst != null) {
            DecreeUI.inst.SetVisible(false);
        }
        AbortCursorObjPlacement();
        if (BuildUI.inst.Visible && BuildUI.inst.IsTabActive(tab)) {
            BuildUI.inst.SetVisible(false);
        } else {
            
            BuildUI.inst.SetVisible(true);
            BuildUI.inst.SetTabActive(tab);
        }
    }

    public void OnHideBuildClicked() {
        BuildUI.inst.SetVisible(false);
        BuildInfoFloating.inst.Hide();
    }

    /// <summary>
    /// Read by AcceptCursorObjPlacement; the field is written only through
    /// SetLastHeldBuildingLandMass.
    /// </summary>
    public int GetLastHeldBuildingLandMass() {
        return LastHeldBuildingLandMass;
    }

    public void SetLastHeldBuildingLandMass(int i) {
        LastHeldBuildingLandMass = i;
    }

    /// <summary>
    /// Spawns a building under the buildings container at the grid point under the pointer, then
    /// calls Init before returning it.
    /// </summary>
    public Building InstantiateFromPrefab(Building building) {
        Building newBuilding = Instantiate(building);
        newBuilding.transform.parent = Player.inst.buildingContainer.transform;

        newBuilding.transform.position = GridPointerIntersection();
        newBuilding.Init();
        return newBuilding;
    }

    /// <summary>
    /// Entry point for taking a building to place, from the menu or as a repeat. lastBuildInfo is
    /// stored before the null check, so the repeat logic sees the data even when it holds no
    /// building. A disabled entry plays the cancel sound and flashes the cost error instead of
    /// placing.
    /// </summary>
    public void OnBuild(BuildBuildingData buildingData, bool notFirstPlacement = false) {
        Building building = buildingData.GetBuilding();
        bool enabled = buildingData.IsEnabled();
        lastBuildInfo = buildingData;


        if (building == null) {
            return;
        }

        // this is part of a control refactor - not sure if we explicitly need this to not place
        if (!enabled) {
            SfxSystem.PlayUiCancel();
            BuildInfoFloating.inst.FlickerCostError();
        } else {
            CurrPlacementMode.SetCursorObject(building, notFirstPlacement);
            // In order to prevent the card being tapped from being placed, offset a small timer for accepting the cursor object.
            if (!notFirstPlacement) {
                // Repeats skip the reset, so they can be accepted without the 0.25 second wait.
                BuildingPlacementFromMenuSafetyDelay = 0f;
            }
        }
    }
}
