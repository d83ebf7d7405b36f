/*
 * Window for a building under construction. While a cell is selected and the selected building is
 * unbuilt, each update refreshes the progress bar, builder count and remaining resources, redraws
 * builder markers, and toggles the trash button and the no-builder warning. Init must be called to
 * hook up the trash and find-builders buttons. In VR, showing the window floats it beside the
 * building with a connecting line, which is hidden again when the component is disabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Assets.Code;

public class ConstructUI : UIWindowBase
{
    public GameObject progressBar;
    public TextMeshProUGUI infoTextUI;
    public TextMeshProUGUI buildingTitle;
    public GameObject trashUI;
    public GameObject noBuilderUI;
    public GameObject infoPanel;
    public TextMeshProUGUI resourceRemainingText;
    public TextMeshProUGUI remainingTitle;
    public Button FindBuildersButton;

    Building building;
    Vector3 remainingDisplayLeft;
    Vector3 remainingDisplayRight;
    Vector3 remainingDisplayCenter;

    public VRLineToUI VRLine;
    ResourceAmount EmptyAmount = default(ResourceAmount);
    public override void StartInternal()
    {
        base.StartInternal();
    }

    public void Init()
    {
        GetTrashButton().onClick.AddListener(Trash);
        FindBuildersButton.GetComponent<Button>().onClick.AddListener(FindBuildersButtonClicked);
    }

    public void Shutdown()
    {
        GameObject.Destroy(gameObject);
    }

    public void SetWorkerCounts(int workers, int maxWorkers)
    {
        // TextMeshPro's SetText fills the numbers into the format, producing for example "3 / 8".
        infoTextUI.SetText("{0} / {1}", workers, maxWorkers);
    }

    /// <summary>
    /// Maps straight onto the slider value, so its range is whatever the slider's min and max are.
    /// </summary>
    public float percent
    {
        get
        {
            return progressBar.GetComponent<Slider>().value;
        }
        set
        {
            progressBar.GetComponent<Slider>().value = value;
        }
    }

    public Button GetTrashButton()
    {
        return trashUI.GetComponent<Button>();
    }

    public override void UpdateInternal(float dt)
    {
        base.UpdateInternal(dt);
        Cell selectedCell = GameUI.inst.GetCellSelected();
        // No selected cell hides the window and skips the rest of the update.
        if (selectedCell == null)
        {
            SetVisible(false);
            return;
        }
        building = GameUI.inst.GetBuildingSelected();
        // A missing or finished building leaves the window's contents as they were.
        if (building != null && !building.IsBuilt())
        {
            if (!building.IsBuilt())
            {
                // Markers are rebuilt from scratch on each update, one half a unit above each
                // assigned employee.
                Assets.MarkerDrawer.inst.Clear();
                for (int i = 0; i < building.jobs.Count; i++)
                {
                    if (building.jobs[i].Employee != null)
                    {
                        Assets.MarkerDrawer.inst.AddPoint(building.jobs[i].Employee.pos + new Vector3(0, 0.5f, 0));
                    }
                }
                Assets.MarkerDrawer.inst.Draw();
                percent = building.constructionProgress;
                SetWorkerCounts(building.WorkersAllocated, building.BuildAllowedWorkers);
                buildingTitle.text = building.FriendlyName;
                ResourceAmount resRemaining = building.ResourcesNotCollected();
                // Gold is zeroed so it never appears in the remaining list or affects the
                // finishing-up check.
                resRemaining.Set(FreeResourceType.Gold, 0);
                resourceRemainingText.text = resRemaining.ToString(Environment.NewLine);
                // When nothing is left to collect, the title switches to the finishing-up text.
                remainingTitle.text = resRemaining <= EmptyAmount ? I2.Loc.ScriptLocalization.ConstructUIFinishingUp : I2.Loc.ScriptLocalization.ConstructUIWaitingFor;
                
                // The warning shows only when no workers are available on the building's landmass
                // and none are already assigned.
                noBuilderUI.SetActive(
                    World.inst.AvailableWorkersOnLandMass(building.LandMass()) <= 0 &&
                    building.GetWorkerPercent() <= 0.0f);
            }
            // A building with unique name "keep" never shows the trash button; other buildings
            // depend on World.CanDemoBuilding. SetActive is called only when the state changes.
            bool shouldBeTrashActive = building.UniqueName != "keep" && World.inst.CanDemoBuilding(building);
            if (GetTrashButton().gameObject.activeSelf != shouldBeTrashActive)
            {
                GetTrashButton().gameObject.SetActive(shouldBeTrashActive);
            }
        }
    }

    private void Trash()
    {
        World.inst.DemolishSelectedBuildingByPlayer();
    }

    void FindBuildersButtonClicked()
    {
        SfxSystem.PlayUiSelect();
        // The scratch list is reused across clicks and cleared first. It then collects the
        // employees' positions, which the camera frames together with the building centre.
        positionsScratch.ClearFast();
        for (int i = 0; i < building.jobs.Count; i++)
        {
            if (building.jobs[i].Employee != null)
            {
                positionsScratch.Add(building.jobs[i].Employee.pos);
            }
        }
        Cam.inst.BringIntoView(building.Center(), positionsScratch);
    }
    ArrayExt<Vector3> positionsScratch = new ArrayExt<Vector3>(50);

    private void OnDisable()
    {
        if (VRLine != null)
        {
            VRLine.gameObject.SetActive(false);
        }
    }

    public override void SetVisible(bool visible)
    {
        base.SetVisible(visible);
        if (visible && VR.inVR)
        {
            building = GameUI.inst.GetBuildingSelected();
            VRUtil.FloatUI(transform.parent.GetComponent<GenericUIVR>(), building.Center(), VRLine);
            VRLine.gameObject.SetActive(true);
        }
    }
}
