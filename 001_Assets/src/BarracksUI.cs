/*
 * Panel for the selected barracks. Its buttons queue or cancel squads, and each frame Update shows
 * the queue count, squad progress, status and a cost tooltip, and fades a looping training sound
 * in or out. UpdateForNewSelection must set selectedBarracks before Update runs.
 */
using Assets.Code.Jobs;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BarracksUI : MonoBehaviour
{
	public Button TrainButton;
	public Button CancelButton;
	public TextMeshProUGUI TrainCount;
	public TextMeshProUGUI Status;
	public Slider progressBar;
	Barracks selectedBarracks;
    [HideInInspector]
	public List<ConscriptedJob> currentSoldiers;
    public string activatingBuildingUniqueName;
    public TooltipHook footmanCost;
    Assets.Code.ResourceAmount scratchHave = new Assets.Code.ResourceAmount();

    SfxHandle trainingSound = new SfxHandle(null, 0);

    void Start()
	{
		TrainButton.onClick.AddListener (OnTrain);
		CancelButton.onClick.AddListener (OnCancel);
	}

	public void OnTrain()
	{
		selectedBarracks.AddTraining ();
	}

	public void OnCancel()
	{
		selectedBarracks.CancelTraining ();
	}

    public void UpdateForNewSelection()
    {
        // The selection is matched by the hash of the building's unique name, as in ShouldShow.
        if (GameUI.inst.SelectedBuildingIs(activatingBuildingUniqueName.GetHashCode()))
            selectedBarracks = GameUI.inst.GetBuildingSelected().GetComponent<Barracks>();
    }

	void Update ()
	{
		// Shows e.g. "+2" for two queued squads, and nothing when none are queued.
		TrainCount.text = (selectedBarracks.pendingTrainings > 0) ? "+"+selectedBarracks.pendingTrainings.ToString() : string.Empty;

		progressBar.gameObject.SetActive (selectedBarracks.training);
		progressBar.value = selectedBarracks.SquadPercent ();
		Status.text = selectedBarracks.GetStatus ();

        int currentUnits = World.inst.GetVillagersForLandMass(selectedBarracks.LandMass()).Count;
        CancelButton.gameObject.SetActive(selectedBarracks.training);

        // Armament on hand is the barracks store plus the landmass stock; gold is the landmass
        // owner's.
        scratchHave.Set(FreeResourceType.Armament, selectedBarracks.resourcesStored.Get(FreeResourceType.Armament) + Player.inst.resourcesPerLandmass[selectedBarracks.LandMass()].Get(FreeResourceType.Armament));
        scratchHave.Set(FreeResourceType.Gold, World.GetLandmassOwner(selectedBarracks.LandMass()).Gold);
        footmanCost.toolTipText = Assets.Code.ResourceAmount.ExtraCostHelper(currentUnits, Barracks.SquadSize, "<sprite name=icon_person>")
            + "\n" + selectedBarracks.footmanCost.NeedCost(scratchHave, "\n");

        // The loop restarts whenever it has stopped while training or while still fading out.
        if (!trainingSound.Active)
        {
            if (selectedBarracks.training || trainingSound.Volume>0)
            {
                var lastValue = trainingSound.Volume;
                trainingSound = SfxSystem.inst.PlayFromBank("Soldier_Training_LP", selectedBarracks.transform.position);
            }
        }

        // Volume moves by unscaled time, so a full fade takes one real second whatever the game
        // speed.
        if (selectedBarracks.training)
            trainingSound.Volume = Mathf.Clamp01(trainingSound.Volume + Time.unscaledDeltaTime);
        else
            trainingSound.Volume = Mathf.Clamp01(trainingSound.Volume - Time.unscaledDeltaTime);
    }

    private void OnDisable()
    {
        // Stopping and zeroing the volume means the loop restarts later only if training.
        trainingSound.Stop();
        trainingSound.Volume = 0.0f;
    }

    public bool ShouldShow()
    {
        return GameUI.inst.SelectedBuildingIs(activatingBuildingUniqueName.GetHashCode());
    }
}
