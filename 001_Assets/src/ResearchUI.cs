/*
 * Singleton panel that lists the upgrades the selected great library can research. Init builds one
 * row per upgrade once and wires the buttons. RefreshForSelectedLibrary shows either the current
 * research or the rows that can still be bought. Update drives the progress bar and fades cost
 * text back to white after a failed purchase.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ResearchUI : MonoBehaviour {
	/// <summary>
	/// In each row, child 0 is the name text, child 1 the buy button, child 2 the cost text, and
	/// child 3 an element shown once the upgrade is owned.
	/// </summary>
	private Dictionary<Player.UpgradeType, Transform> optionMap = new Dictionary<Player.UpgradeType, Transform>();
	public Transform upgradeOptionPrefab;
	public Transform optionContainer;
	public Transform currentResearchContainer;

	public TextMeshProUGUI currResearchName;
	public TextMeshProUGUI yearsRemain;
	public Button cancelCurrentResearchButton;
	public Button closeButton;
	public Slider researchProgress;
	public static ResearchUI inst;

	public void Awake() {
		inst = this;
		I2.Loc.LocalizationManager.OnLocalizeEvent += LocalizationManagerOnOnLocalizeEvent;
	}

	void OnDestroy() {
		I2.Loc.LocalizationManager.OnLocalizeEvent -= LocalizationManagerOnOnLocalizeEvent;
	}

	void Start() {
		Init();
	}

	/// <summary>
	/// Init runs first so the rows exist even when Show is called before Start; its guard stops
	/// rows being built twice.
	/// </summary>
	public void RefreshForSelectedLibrary() {
		Init();

		Building b = GameUI.inst.GetBuildingSelected();
		if (!b) return;
		GreatLibrary selectedBuilding = b.GetComponent<GreatLibrary>();
		if (!selectedBuilding) return;

		// While researching, only the current research container is turned on, with the name
		// copied from that upgrade's row label; the rows are left as they were.
		if (selectedBuilding.research != Player.UpgradeType.None) {
			currentResearchContainer.gameObject.SetActive(true);
			currResearchName.text = optionMap[selectedBuilding.research].GetChild(0).GetComponent<TextMeshProUGUI>().text;
		} else {
			// Display all options
			foreach (var item in optionMap) {
				item.Value.gameObject.SetActive(true);
				item.Value.GetChild(1).GetComponent<Button>().gameObject.SetActive(true);
				item.Value.GetChild(2).gameObject.SetActive(true);
				int cost = selectedBuilding.GetCost(item.Key);
				item.Value.GetChild(2).GetComponent<TextMeshProUGUI>().SetText("{0}<sprite name=icon_gold>", cost);
				item.Value.GetChild(3).gameObject.SetActive(false);
			}

			currentResearchContainer.gameObject.SetActive(false);

			// Hide options that are already bought or being researched
			for (int i = (int) Player.UpgradeType.None; i < 8; i++) {
				Player.UpgradeType thisType = (Player.UpgradeType) i;

				if (!optionMap.ContainsKey(thisType))
					continue;

				if (Player.inst.HasUpgrade(thisType)) {
					optionMap[thisType].GetChild(1).GetComponent<Button>().gameObject.SetActive(false);
					optionMap[thisType].GetChild(2).gameObject.SetActive(false);
					optionMap[thisType].GetChild(3).gameObject.SetActive(true);
				}

				// Finds every great library by the hash of "greatlibrary"; a row is hidden if any
				// library other than the selected one is already researching that upgrade.
				ArrayExt<Building> relevantLibraries = Player.inst.GetBuildingList("greatlibrary".GetHashCode());

				for (int j = 0; j < relevantLibraries.Count; j++) {
					// Don't count your own greatLibrary :)
					if (relevantLibraries.data[j] == b)
						continue;
					GreatLibrary relevantLibrary = relevantLibraries.data[j].GetComponent<GreatLibrary>();
					if (relevantLibrary.research == (Player.UpgradeType)thisType) {
						optionMap[thisType].gameObject.SetActive(false);
						break;
					}
				}
			}
		}
	}

	void Init() {
		// Rows and listeners are created only while optionMap is empty, so repeated Init calls add
		// no duplicate rows or handlers.
		if (optionMap.Count <= 0) {
			AddOption(Player.UpgradeType.BetterBreadOvens);
			AddOption(Player.UpgradeType.ImprovedConstruction);
			AddOption(Player.UpgradeType.StrongerSails);
			AddOption(Player.UpgradeType.ArmorPiercingArrows);
			AddOption(Player.UpgradeType.ArmorPiercingBallistas);

			upgradeOptionPrefab.gameObject.SetActive(false);
			closeButton.onClick.AddListener(() => {
				SfxSystem.inst.PlayFromBank("AdvisorUIClose", Camera.main.transform.position);
				Hide();
			});
			cancelCurrentResearchButton.onClick.AddListener(() => {
				Building b = GameUI.inst.GetBuildingSelected();
				if (b) {
					GreatLibrary greatLib = b.GetComponent<GreatLibrary>();
					if (greatLib) {
						greatLib.CancelResearch();
						RefreshForSelectedLibrary();
					}
				}
			});

			// Fills the row labels right away instead of waiting for a localization change event.
			LocalizationManagerOnOnLocalizeEvent();
		}
	}

	public static void Show() {
		// The open sound plays only when the panel was hidden before.
		if (!inst.gameObject.activeSelf) {
			SfxSystem.inst.PlayFromBank("AdvisorUIOpen", Camera.main.transform.position);
		}
		inst.gameObject.SetActive(true);
		inst.RefreshForSelectedLibrary();
	}

	public static void Hide() {
		inst.gameObject.SetActive(false);
	}

	public static void UpdateForNewSelection() {
		inst.RefreshForSelectedLibrary();
	}


	void LocalizationManagerOnOnLocalizeEvent() {
		foreach (var item in optionMap) {
			// The translation key is "SU_" plus the enum name, for example "SU_StrongerSails".
			string localized = I2.Loc.LocalizationManager.GetTranslation("SU_" + System.Enum.GetName(typeof(Player.UpgradeType), item.Key));
			item.Value.GetChild(0).GetComponent<TextMeshProUGUI>().text = localized;
		}
	}

	void AddOption(Player.UpgradeType option) {
		Transform t = Instantiate(upgradeOptionPrefab);
		t.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);
		// Passing false keeps the zeroed anchored position local to the container instead of
		// preserving the prefab's world position.
		t.SetParent(optionContainer, false);
		// The rows are made while the panel may be hidden (GameUI refreshes it on each selection): its inactive buy button counts.
		t.GetComponentInChildren<Button>(true).onClick.AddListener(() =>
		{
			Building b = GameUI.inst.GetBuildingSelected();
			if (b) {
				GreatLibrary selectedBuilding = b.GetComponent<GreatLibrary>();
				if (selectedBuilding) {
					int cost = selectedBuilding.GetCost(option);
					// If the player can pay, the cost is deducted, research starts, and the
					// refresh switches to the current research view. Otherwise the cost text turns
					// red and Update fades it back.
					if (Player.inst.PlayerLandmassOwner.Gold >= cost) {
						Player.inst.PlayerLandmassOwner.Gold -= cost;
						selectedBuilding.research = option;
						RefreshForSelectedLibrary();
						SfxSystem.inst.PlayFromBank("ui_pickbuilding", Camera.main.transform.position);
					} else {
						SfxSystem.PlayUiCancel();
						optionMap[option].GetChild(2).GetComponent<TextMeshProUGUI>().color = Color.red;
					}
				}
			}
		});

		optionMap.Add(option, t);
	}

	void Update() {
		Building b = GameUI.inst.GetBuildingSelected();
		if (!b) return;
		GreatLibrary selectedBuilding = b.GetComponent<GreatLibrary>();
		if (!selectedBuilding) return;

		if (selectedBuilding.research != Player.UpgradeType.None) {
			researchProgress.value = selectedBuilding.GetProgress();
			// Remaining time is (1 - progress) × max years, divided by TimeInYear and truncated,
			// plus one. For example, max 100, progress 0.25 and TimeInYear 30 give 75 / 30 = 2.5,
			// which shows 3.
			float yearsRemaining = selectedBuilding.GetMaxYears() - selectedBuilding.GetProgress() * selectedBuilding.GetMaxYears();
			yearsRemaining /= Weather.inst.TimeInYear();
			yearsRemain.SetText(I2.Loc.ScriptLocalization.YearsRemain, (int)yearsRemaining + 1);
		}

		foreach (var item in optionMap) {
			int cost = selectedBuilding.GetCost(item.Key);
			Color c = item.Value.GetChild(2).GetComponent<TextMeshProUGUI>().color;
			// Each frame moves the colour a deltaTime × 10 fraction toward white, which is about a
			// sixth of the way at 60 fps.
			c = Color.Lerp(c, Color.white, Time.deltaTime * 10);
			item.Value.GetChild(2).GetComponent<TextMeshProUGUI>().color = c;
		}
	}
}
