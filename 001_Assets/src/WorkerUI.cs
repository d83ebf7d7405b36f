/*
 * Drives the panel for the selected building: editable name, description, open toggle, worker or
 * resident counts, fire risk, a custom button, demolish, and markers over its workers or
 * residents. Init wires the listeners once, UpdateForNewSelection caches the building's components
 * and category flags, and UpdateInternal rereads the selection on each update and shows or hides
 * the controls from those cached flags. The category flags therefore reflect whatever was last
 * passed through UpdateForNewSelection. showType picks which villagers get markers: the find
 * buttons set it, and a new selection resets it to workers. WorkerUIVR pins a world-space canvas
 * to a mount point every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using TMPro;



public class WorkerUI: UIWindowBase {
    enum ShowType { Workers, Residents }
    public GameObject workerUI;
    public Toggle openCheckbox;

    public Button trashButton;
    public GameObject customButton;
    public GameObject findVillagersButton;
    public GameObject generalInteraction;
    public VillagerListUI villagerListUi;

    /// <summary>
    /// Reused buffer of camera targets; each find handler clears it first so positions from an
    /// earlier click do not linger.
    /// </summary>
    ArrayExt<Vector3> positionsScratch = new ArrayExt<Vector3>(50);

    public TextMeshProUGUI customButtonTitle;
    public TextMeshProUGUI customButtonText;
    public Image customButtonImage;
    public TMP_InputField titleText;
    public TextMeshProUGUI desc;
    public TextMeshProUGUI personDesc;
    public FireRiskUI fireRiskUI;
    public VRLineToUI VRLine;

    private Building building;
    public Button editTitleButton;
    /// <summary>
    /// Set when title editing ends and consumed on the next UpdateInternal, so the input field is
    /// made non-interactable there rather than inside its own end-edit callback.
    /// </summary>
    bool deferTitleTextInteractibleFalse;
    ShowType showType = ShowType.Workers;
    IResidence residenceCache;
    RectTransform rectTransformCache;
    IWorkerUIDisplay workerUIDisplayCache;
    Home homeCache;
    /// <summary>
    /// Compared in UpdateForNewSelection against the selected building's categoryHash or
    /// uniqueNameHash to set the flags below.
    /// </summary>
    readonly int houseCategoryHash   = "house".GetHashCode();
    readonly int castleBlockHash     = "castleblock".GetHashCode();
    readonly int keepHash            = "keep".GetHashCode();
    readonly int outpostHash         = "outpost".GetHashCode();
    readonly int rubbleHash          = "rubble".GetHashCode();
    readonly int granaryCategoryHash = "granary".GetHashCode();


    /// <summary>
    /// Written only in UpdateForNewSelection and read on every UpdateInternal.
    /// </summary>
    bool isHome;
    bool isCastleBlock;
    bool isKeep;
    bool isOutpost;
    bool isRubble;
    bool isGranary;
    Coroutine rebuildRoutine;

    public void Init() {
        // The guard matters because UpdateForNewSelection assigns isOn, which fires this listener
        // whenever the value changes; without the check, merely selecting a building would set
        // Open again and pop up the open/closed text.
        openCheckbox.onValueChanged.AddListener(delegate (bool on) {
            if (building && building.IsOpen() != on) {
                building.Open = on;
                Assets.ResourceTextStackManager.inst.ShowText(this, building.Center(), on ? ScriptLocalization.Open : ScriptLocalization.OutputUIClosed);
            }
        });

        // Hotkeys stay off while the name is being typed, so letters go into the field; onEndEdit
        // turns them back on.
        titleText.onSelect.AddListener(delegate (string val) {
            GameState.inst.AlphaNumericHotkeysEnabled = false;
        });
        titleText.onEndEdit.AddListener(delegate (string val) {
            if (building) {
                building.customName = titleText.text;
            }

            GameState.inst.AlphaNumericHotkeysEnabled = true;
            deferTitleTextInteractibleFalse = true;
        });
        // Toggles between editing and not editing the name, focusing or unfocusing the field to
        // match.
        editTitleButton.onClick.AddListener(() => {
            titleText.interactable = !titleText.interactable;
            if (titleText.interactable) {
                titleText.ActivateInputField();
            } else {
                titleText.DeactivateInputField();
            }
            SfxSystem.inst.PlayFromBank("ui_edit", Camera.main.transform.position);
        });


        // AddListener stacks handlers, so Init must run only once or each click would fire its
        // handler several times.
        customButton.GetComponent<Button>().onClick.AddListener(() => { CustomButtonClicked(); });
        findVillagersButton.GetComponent<Button>().onClick.AddListener(() => { FindWorkersButtonClicked(); });
        GetTrashButton().onClick.AddListener(() => { Trash(); });
        ResetAll();
    }

    void CustomButtonClicked() {
        // Looks the component up on every click instead of using workerUIDisplayCache.
        var display = building.GetComponent<IWorkerUIDisplay>();
        if (display != null) {
            display.CustomButtonClicked();
        }
        
        SfxSystem.PlayUiSelect();
    }

    /// <summary>
    /// Switches the markers to workers and frames the building together with every employed
    /// villager; jobs without an employee are skipped, so with no workers only the building's
    /// center is guaranteed to be framed.
    /// </summary>
    void FindWorkersButtonClicked() {
        SfxSystem.PlayUiSelect();
        showType = ShowType.Workers;
        positionsScratch.ClearFast();
        for (int i = 0; i < building.jobs.Count; i++) {
            if (building.jobs[i].Employee != null) {
                positionsScratch.Add(building.jobs[i].Employee.pos);
            }
        }


        Cam.inst.BringIntoView(building.Center(), positionsScratch);
    }

    /// <summary>
    /// showType is set to Residents before the IResidence check, so a building without one ends up
    /// drawing no markers at all in UpdateInternal.
    /// </summary>
    void FindResidentsButtonClicked() {
        SfxSystem.PlayUiSelect();
        showType = ShowType.Residents;
        var home = building.GetComponent<IResidence>();
        if (home == null) return;
        var residents = home.GetResidents();
        positionsScratch.ClearFast();
        for (int i = 0; i < residents.Count; i++) {
            positionsScratch.Add(residents[i].pos);
        }

        Cam.inst.BringIntoView(building.Center(), positionsScratch);
    }

    public Button GetTrashButton() {
        return trashButton;
    }

    public void Shutdown() {
        Destroy(workerUI);
    }

    /// <summary>
    /// Fills the localized format, for example 2 workers of 3 gives the format's two slots the
    /// values 2 and 3.
    /// </summary>
    public void SetWorkerCounts(int workers, int maxWorkers) {
        personDesc.text = string.Format(ScriptLocalization.WorkerUIWorkers, workers, maxWorkers);
    }
    public void SetResidentCounts(int residents, int maxResidents) {
        personDesc.text = string.Format(ScriptLocalization.WorkerUIResidents, residents, maxResidents);
    }

    void ResetAll() {

    }

    /// <summary>
    /// The caches are cleared first, so when nothing is selected they stay null and UpdateInternal
    /// skips the custom-display and resident branches.
    /// </summary>
    public void UpdateForNewSelection() {
        residenceCache = null;
        rectTransformCache = null;
        workerUIDisplayCache = null;
        building = GameUI.inst.GetBuildingSelected();
        if (building) {
           
            titleText.text = building.customName;
            desc.text = building.Description;
            openCheckbox.isOn = building.IsOpen();
            residenceCache = building.GetComponent<IResidence>();
            workerUIDisplayCache = building.GetComponent<IWorkerUIDisplay>();
            homeCache = building.GetComponent<Home>();
            isHome = building.categoryHash == houseCategoryHash;
            isCastleBlock = building.categoryHash == castleBlockHash;
            isKeep = building.uniqueNameHash == keepHash;
            isOutpost = building.uniqueNameHash == outpostHash;
            isGranary = building.categoryHash == granaryCategoryHash;
            isRubble = building.uniqueNameHash == rubbleHash;
            // The second argument tells the list whether the building houses residents.
            villagerListUi.SetDataSource(building.gameObject, residenceCache != null);
            if (VRLine != null) {
                VRLine.gameObject.SetActive(false);
            }
        }



        rectTransformCache = GetComponent<RectTransform>();
        showType = ShowType.Workers;
    }

    /// <summary>
    /// Stops any pending resize so only one is in flight, rebuilds the layout at once, then lets
    /// VRWaitForRebuild finish two frames later.
    /// </summary>
    public void VRFitToChildren() {
        if (rebuildRoutine != null) {
            StopCoroutine(rebuildRoutine);
        }
        LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
        // Started by name, so the string must match the coroutine's method name.
        rebuildRoutine = StartCoroutine("VRWaitForRebuild");
    }

    IEnumerator VRWaitForRebuild() {
        // Waits two frames so the layout has settled before the VR parent is resized.
        yield return null;
        yield return null;
        GetComponentInParent<GenericUIVR>().Resize();
        // Floats the panel at the building's ground position and only then shows the connecting
        // line.
        VRUtil.FloatUI(transform.parent.GetComponent<GenericUIVR>(), building.Center().xz(), VRLine);
        VRLine.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides the VR line whenever the window is disabled, so it never stays visible after the panel
    /// is gone.
    /// </summary>
    void OnDisable() {
        if (VRLine != null)
            VRLine.gameObject.SetActive(false);
    }

    //give's UIElement a chance to react to UpdateUI()
    public override void UpdateInternal(float dt) {
        base.UpdateInternal(dt);
        if (deferTitleTextInteractibleFalse) {
            titleText.interactable = false;
            deferTitleTextInteractibleFalse = false;
        }

        // With no cell selected the window hides itself and nothing else is updated.
        Cell cell = GameUI.inst.GetCellSelected();
        if (cell == null) {
            SetVisible(false);
            return;
        }

        building = GameUI.inst.GetBuildingSelected();
        if (building != null) {
            // Risk is one minus the best well protection, clamped to 0..1: protection 0.75 gives
            // 0.25, and 1.2 gives 0. Fire-immune buildings report 0 with the immune flag instead.
            float risk = 0;
            if(!World.IsImmuneToFire(building)) {
                risk = Mathf.Clamp01(1f - building.GetMaxWellProtection());
                fireRiskUI.UpdateRiskUI(risk);
            }
            else {
                fireRiskUI.UpdateRiskUI(0, true);
            }
            // Rubble hides the fire-risk widget whatever value was computed.
            bool showFireRiskUI = !isRubble;
            fireRiskUI.gameObject.SetActive(showFireRiskUI);

            // Markers are cleared and rebuilt on every update, so they follow villagers as they
            // move.
            Assets.MarkerDrawer.inst.Clear();

            if (showType == ShowType.Workers) {
                for (int i = 0; i < building.jobs.Count; i++) {
                    if (building.jobs[i].Employee != null) {
                        // Raised half a unit so the marker sits above the villager's position.
                        Assets.MarkerDrawer.inst.AddPoint(building.jobs[i].Employee.pos + new Vector3(0, 0.5f, 0));
                    }
                }
            } else if (showType == ShowType.Residents && residenceCache != null) {
                List<Villager> villagers = residenceCache.GetResidents();
                for (int i = 0; i < villagers.Count; i++) {
                    Assets.MarkerDrawer.inst.AddPoint(villagers[i].pos + new Vector3(0,0.5f,0));
                }
            }

            Assets.MarkerDrawer.inst.Draw();

            // Defaults for buildings without an IWorkerUIDisplay; one that has it overrides these
            // below.
            bool showTrash = true;
            bool showOpenClose = true;
            bool showVillagerList = true;
            bool showCustomButton = false;

            if (workerUIDisplayCache != null) {
                showTrash = workerUIDisplayCache.ShowDemolish();
                showOpenClose = workerUIDisplayCache.ShowOpenClose();
                customButtonTitle.text = workerUIDisplayCache.CustomButtonTitle();
                customButtonText.text = workerUIDisplayCache.CustomButtonText();
                customButtonImage.sprite = workerUIDisplayCache.CustomButtonImage();
                // The image is hidden when the display supplies no sprite.
                customButtonImage.gameObject.SetActive(customButtonImage.sprite != null);
                showCustomButton = workerUIDisplayCache.ShowCustomButton();
            }


            bool hasWorkers = building.WorkersForFullYield > 0;
            showTrash = showTrash && World.inst.CanDemoBuilding(building);//can't demo certain structures (fish trap if not in ocean)
            bool showWorkerCount = false;
            // Keeps, outposts and buildings other than houses that need no workers show no
            // villager list and no open/close toggle.
            if (isKeep || isOutpost || (!hasWorkers && !isHome)) {
                showVillagerList = false;
                showOpenClose = false;
            } else if (isHome) {
                SetResidentCounts(homeCache.Residents.Count, homeCache.MaxResidents);
                showWorkerCount = true;
            } else {
                // For example 1 of 3 allocated shows "1" and "3" and turns the count on.
                if (building.WorkersForFullYield > 0) {
                    SetWorkerCounts(building.WorkersAllocated, building.WorkersForFullYield);
                    showWorkerCount = true;
                    if (building.WorkersForFullYield <= 0) {
                        showVillagerList = false;
                    }
                }

                // Granaries keep their worker count but lose the open/close toggle.
                if (isGranary) {
                    showOpenClose = false;
                }
            }

            personDesc.gameObject.SetActive(showWorkerCount);
            openCheckbox.gameObject.SetActive(showOpenClose);
            // SetActive is called only when the state actually changes, not on every update.
            if (customButton.activeSelf != showCustomButton)
                customButton.SetActive(showCustomButton);

            if (GetTrashButton().gameObject.activeSelf != showTrash)
                GetTrashButton().gameObject.SetActive(showTrash);

            if (villagerListUi.gameObject.activeSelf != showVillagerList)
                villagerListUi.gameObject.SetActive(showVillagerList);

            // The shared interaction row appears when at least one of its three controls is shown.
            bool showInteractions = showOpenClose || showTrash || showCustomButton;
            if (showInteractions != generalInteraction.activeSelf) {
                generalInteraction.SetActive(showInteractions);
            }
        }
    }

    /// <summary>
    /// Demolishes whatever World considers selected rather than the cached building field.
    /// </summary>
    void Trash() {
        World.inst.DemolishSelectedBuildingByPlayer();
    }
}

/// <summary>
/// Turns the worker panel into a world-space canvas for VR and keeps it attached to a mount point.
/// </summary>
public class WorkerUIVR : VRConversionScript {
    public Transform mountPoint;
    public Canvas canvas;
    public RectTransform decreeMenuRect;

    /// <summary>
    /// Enables this component so Update starts tracking the mount point, then sizes the canvas from
    /// decreeMenuRect and turns on the VR canvas input and masking.
    /// </summary>
    public override void RunConversion() {
        this.enabled = true;
        canvas.renderMode = RenderMode.WorldSpace;
        var pos = canvas.transform.position;
        canvas.transform.position = pos; //jiggle it to recalculate the render rect of the object, otherwise it will initialize to some small size and never grow
        var rectCanvas = canvas.GetComponent<RectTransform>();
        rectCanvas.sizeDelta = new Vector2(decreeMenuRect.sizeDelta.x, decreeMenuRect.sizeDelta.y);
        rectCanvas.localScale = new Vector3(.001f, .001f, .001f);//vr has crappy sub pixel rendering, so scale up the pixels so the suggested 14-16 point fonts look okay
        // With pivot y at 0, the position set in Update anchors the canvas's bottom edge, so
        // height changes grow it upward.
        var pivot = canvas.GetComponent<RectTransform>().pivot;
        pivot.y = 0;
        canvas.GetComponent<RectTransform>().pivot = pivot;
        canvas.GetComponent<VRTK.VRTK_UICanvas>().enabled = true;
        canvas.GetComponent<UnityEngine.UI.RectMask2D>().enabled = true;
        
    }

    private void Update() {
        // Follows Camera.main if it changes, assigning only on a mismatch.
        if (Camera.main != null) {
            if (canvas.worldCamera != Camera.main)
                canvas.worldCamera = Camera.main;
        }
        canvas.transform.position = mountPoint.position;
        // Tilted 90 degrees about x relative to the mount point, on every frame.
        canvas.transform.rotation = mountPoint.rotation * Quaternion.Euler(90, 0, 0);
    }

}
