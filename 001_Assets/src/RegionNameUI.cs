using UnityEngine;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Shows the focused region's name and lets the owner rename it through the edit button.
/// </summary>
public class RegionNameUI : MonoBehaviour {
	public TMP_InputField regionNameInput;
	public Button editButton;

	void Awake() {
		editButton.onClick.AddListener (()=>{
			regionNameInput.interactable = !regionNameInput.interactable;
			if (regionNameInput.interactable) {
				regionNameInput.ActivateInputField();
			} else {
				regionNameInput.DeactivateInputField();
			}
		});

		// We need to disable alphanumeric hotkeys while the region name is edited because
		// they'll conflict with the input.
		regionNameInput.onSelect.AddListener ((val)=>{
			GameState.inst.AlphaNumericHotkeysEnabled = false;
		});
		regionNameInput.onEndEdit.AddListener ((val)=>{
			GameState.inst.AlphaNumericHotkeysEnabled = true;
			Player.inst.SetFocusedLandMassName (val.Trim ());
			if (string.IsNullOrEmpty (val.Trim ())) {
				regionNameInput.text = I2.Loc.ScriptLocalization.PopulationUIUnnamedRegion;
			}
			// Turning interactable off inside onEndEdit is put off to the next Update instead of
			// happening here.
			deferredDisableInteractable = true;
		});
	}

	bool deferredDisableInteractable = false;

	/// <summary>
	/// -1 means no cached focus yet, so the first frame with a focus counts as a change.
	/// </summary>
	int lastFocusedLandMass = -1;
	bool lastframeBuildingsOnLandMass = false;
	void Update()
	{
		// Register updates and discretely update the UI
		bool changeOccured = false;
		if (lastFocusedLandMass != Player.inst.FocusedLandMass)
		{
			lastFocusedLandMass = Player.inst.FocusedLandMass;
			changeOccured = true;
		}

		bool thisframeBuildingsOnLandMass = Player.inst.AnyBuildingsOnLandMass(Player.inst.FocusedLandMass);
		if (lastframeBuildingsOnLandMass != thisframeBuildingsOnLandMass) {
			lastframeBuildingsOnLandMass = thisframeBuildingsOnLandMass;
			changeOccured = true;
		}

		if (changeOccured) {
			// A focused land mass of -1 still shows the stored name rather than a build prompt.
			if (thisframeBuildingsOnLandMass || Player.inst.FocusedLandMass == -1) {
				string regionName = Player.inst.GetFocusedLandMassName();
				if (string.IsNullOrEmpty (regionName)) {	
					regionName = I2.Loc.ScriptLocalization.PopulationUIUnnamedRegion;
				}
				regionNameInput.text = regionName;
			} else {
				// Regions without buildings can't be renamed, and the field shows a prompt to
				// build there.
				regionNameInput.interactable = false;

				if (Player.inst.keep == null) {
					regionNameInput.text = I2.Loc.ScriptLocalization.PopulationUIBuildaKeep;
				} else {
					regionNameInput.text = I2.Loc.ScriptLocalization.PopulationUIBuildAnOutput;
				}
			}
		}

		if (deferredDisableInteractable) {
			regionNameInput.interactable = false;
			deferredDisableInteractable = false;
		}

		{	// Show/hide the edit button layered on top of the name so that you can't edit it if it doesn't belong to you, but it will show that it belongs to you.
			// The edit button shows only when the focused land mass belongs to this player.
			bool thisFrameShowEditButton = World.GetLandmassOwner(Player.inst.FocusedLandMass) == Player.inst.PlayerLandmassOwner;
			editButton.gameObject.SetActive (thisFrameShowEditButton);
			
		}



	}
}
