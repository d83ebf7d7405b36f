/*
 * Shows the town's name and size title, and raises the title as the population grows. Each Update
 * compares the player's worker count with the highest count seen so far. Every size threshold
 * newly crossed grants its achievement, writes a log line and sets the title. Unless the step is
 * the hamlet or the game is in creative mode, it also opens the level-up popup. The name is edited
 * through an input field that the edit button unlocks, and alphanumeric hotkeys are off while the
 * field is selected. The nested save class stores the name, the highest population and the
 * displayed title.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using I2.Loc;
using Assets;
using Assets.Code;

[System.Serializable]
public class TownSizeThresolds
{
	public string name;
	public int peopleRequired;
}

public class TownNameUI : MonoBehaviour
{
	public TextMeshProUGUI citySizeLabel;
	public TMP_InputField cityNameInput;

	public static TownNameUI inst;

	int highestPopulation = 0;
	public string townName;

	public Button editButton;

	bool deferCityNameInteractableFalse = false;

	/// <summary>
	/// Must stay in ascending order of peopleRequired, since the index picks the achievement and
	/// the last threshold crossed in a frame sets the title.
	/// </summary>
	TownSizeThresolds[] townSizes = new TownSizeThresolds[]
	{
		new TownSizeThresolds { name = "UnpopulatedLand", peopleRequired = 0 },
		new TownSizeThresolds { name = "QuietHamlet", peopleRequired = 1 },
		new TownSizeThresolds { name = "SmallVillage", peopleRequired = 25 },
		new TownSizeThresolds { name = "BurgeoningTown", peopleRequired = 100 },
		new TownSizeThresolds { name = "BustlingCity", peopleRequired = 250 },
		new TownSizeThresolds { name = "HumbleKingdom", peopleRequired = 1000 },
		new TownSizeThresolds { name = "ThrivingKingdom", peopleRequired = 1500 },
		new TownSizeThresolds { name = "DignifiedKingdom", peopleRequired = 2000 },
		new TownSizeThresolds { name = "MagnificentKingdom", peopleRequired = 3500 },
		new TownSizeThresolds { name = "KingdomOfTheGods", peopleRequired = 5000 },
	};

	#region Save & Load
	[System.Serializable]
	public class TownNameSaveData : SaveClass<TownNameUI, TownNameSaveData>
	{
		public int highestPopulation;
		public string townName;
		public string townTitle;

		public override TownNameSaveData Pack(TownNameUI obj)
		{
			highestPopulation = obj.highestPopulation;
			townName = obj.townName;
			// Saves the label's displayed text rather than the size key, and Unpack puts that text
			// back unchanged.
			townTitle = obj.citySizeLabel.text;
			return this;
		}

		public override TownNameUI Unpack(TownNameUI obj)
		{
			// Restoring highestPopulation stops thresholds that were already passed from firing
			// again after a load.
			obj.highestPopulation = highestPopulation;
			obj.townName = townName;
			obj.cityNameInput.text = townName;
			obj.citySizeLabel.text = townTitle;
			return obj;
		}
	}
	#endregion

	void Awake()
	{
		cityNameInput.onSelect.AddListener(delegate (string val)
		{
			DisableHotkeys();
		});

		cityNameInput.onEndEdit.AddListener(delegate (string val)
		{
			EnableHotkeys();

			// Update the name!
			if (val != townName)
			{
				SetTownName(val.Trim());
			}

			// The field is made non-interactable on the next Update rather than inside this
			// callback.
			deferCityNameInteractableFalse = true;

		});

		editButton.onClick.AddListener(delegate ()
		{
			cityNameInput.interactable = !cityNameInput.interactable;
			if (cityNameInput.interactable)
			{
				cityNameInput.ActivateInputField();
			}
			else
			{
				cityNameInput.DeactivateInputField();
			}
		});

		Reset();

		inst = this;
	}

	/// <summary>
	/// Sets highestPopulation to 0 so the next Update checks every threshold again from hamlet up.
	/// The town name itself is kept.
	/// </summary>
	public void Reset()
	{
		highestPopulation = 0;
		cityNameInput.text = townName;
		citySizeLabel.text = GetTownUIName(townSizes[0].name);
	}
	
	public string GetTownUIName(string key)
	{
		return LocalizationManager.GetTranslation("CityNamesTownUI" + key);
	}
	
	public string GetDescription(string key)
	{
		return LocalizationManager.GetTranslation("CityNamesDescription" + key);
	}
	
	public string GetDecreeName(string key)
	{
		return LocalizationManager.GetTranslation("CityNamesDecree" + key);
	}
		
	void EnableHotkeys()
	{
		GameState.inst.AlphaNumericHotkeysEnabled = true;
	}

	void DisableHotkeys()
	{
		GameState.inst.AlphaNumericHotkeysEnabled = false;
	}

	public void SetTownNameQuiet(string newName)
	{
		townName = newName;
		cityNameInput.text = townName;
	}

	public void SetTownName(string newName)
	{
		// Entering this name turns cheats on and restores the previous name, with no log entry and
		// no sound.
		if (newName == "cheat")
		{
			KeyboardControl.inst.CheatsEnabled = true;
			cityNameInput.text = townName;
			return;
		}
		// An empty name is shown as the localized untitled-city text.
		string oldName = string.IsNullOrEmpty(townName) ? ScriptLocalization.TownNameDecreeUntitledCity : "<color=#00FFFF>" + townName + "</color>";

		KingdomLog.TryLog("townchangename", string.Format(ScriptLocalization.TownNameKingDecree, oldName, "<color=#00FFFF>" + newName + "</color>"), KingdomLog.LogStatus.Neutral, 0f);

		SetTownNameQuiet(newName);

		SfxSystem.inst.PlayFromBank("RenameThing", Camera.main.transform.position);
	}

	void Update()
	{
		if (deferCityNameInteractableFalse)
		{
			deferCityNameInteractableFalse = false;
			cityNameInput.interactable = false;
		}

		int peopleCount = Player.inst.PlayerOwnerWorkersCount();

		if (peopleCount > highestPopulation)
		{
			for (int i = 0; i < townSizes.Length; ++i)
			{
				TownSizeThresolds check = townSizes[i];

				// Threshold 0 can never pass, since its peopleRequired is never above
				// highestPopulation. Several thresholds can pass in one frame: going from 20 to
				// 120 people runs indices 2 and 3, grants both achievements and leaves the town
				// title in place.
				if (check.peopleRequired > highestPopulation && peopleCount >= check.peopleRequired)
				{
					switch (i)
					{
						case 1:
							Achievements.inst.AchieveFirstHamlet();
							break;
						case 2:
							Achievements.inst.AchieveFirstVillage();
							break;
						case 3:
							Achievements.inst.AchieveFirstTown();
							break;
						case 4:
							Achievements.inst.AchieveFirstCity();
							break;
						case 5:
							Achievements.inst.AchieveFirstHumbleKingdom();
							break;
						case 6:
							Achievements.inst.AchieveFirstThrivingKingdom();
							break;
						case 7:
							Achievements.inst.AchieveFirstDignifiedKingdom();
							break;
						case 8:
							Achievements.inst.AchieveFirstMagnificentKingdom();
							break;
						case 9:
							Achievements.inst.AchieveFirstKingdomOfTheGods();
							break;

							// no case for 0; because it's the unpopulated land
					}

					string prefixed = string.IsNullOrEmpty(townName) ? ScriptLocalization.TownNameLevelUpUntitledCity : "<color=#00FFFF>" + townName + "</color>";
					KingdomLog.TryLog("townsizegrowth", string.Format(ScriptLocalization.TownNameLevelUp, prefixed, GetDecreeName(check.name)), KingdomLog.LogStatus.Neutral, 20);
					citySizeLabel.text = GetTownUIName(check.name);

					// don't do the popup for hamlet; hides troubleshooting window on new game and
					// fails to have UI sound, BTW (since it wasn't really a success per se)
					if (i != 1 && !Player.inst.creativeMode)
					{
						GameUI.inst.levelUpUI.Show(prefixed, GetTownUIName(check.name), GetDescription(check.name));
					}
				}
			}

			// This value is only raised, never lowered, so a drop in population does not repeat
			// level-ups.
			highestPopulation = peopleCount;
		}
		
	}

	/// <summary>
	/// Null or empty input gives an empty string.
	/// </summary>
	static string UppercaseFirst(string s)
	{
		if (string.IsNullOrEmpty(s))
		{
			return string.Empty;
		}
		char[] a = s.ToCharArray();
		a[0] = char.ToUpper(a[0]);
		return new string(a);
	}
		
}
