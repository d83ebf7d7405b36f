/*
 * Saves automatically on season changes at the chosen interval, counting a year at each summer.
 */
using UnityEngine;

public class AutoSave : MonoBehaviour {
	public enum AutoSaveType {
		Off,
		Season,
		OneYear,
		FiveYears,
		TenYears
	}

	public static AutoSave inst = null;

	public int YearCount = 0;
	public AutoSaveType Type = AutoSaveType.Season;

	public void Start(){
		inst = this;
		Weather.inst.OnSeasonChange += OnOnSeasonChange;

	}

	public void SetAutoSaveInterval(AutoSaveType type){
		// Restarting the count makes the new interval measure from now.
		YearCount = 0;
		Type = type;
	}

	void OnOnSeasonChange (object sender, Weather.SeasonChangeArgs seasonChangeArgs)
	{
		bool isSummer = seasonChangeArgs.season == Weather.Season.Summer;
		// RunAutoSave resets YearCount, so FiveYears saves on the fifth summer after the last save
		// or interval change. OneYear saves on every summer.
		if (isSummer){
			YearCount++;
		}


		switch (Type)
		{
		case AutoSaveType.Off:
			break;
		case AutoSaveType.Season:
			RunAutoSave();
			break;
		case AutoSaveType.OneYear:
			if (isSummer){
				RunAutoSave();
			}
			break;
		case AutoSaveType.FiveYears:
			if (YearCount == 5){
				RunAutoSave();
			}
			break;
		case AutoSaveType.TenYears:
			if (YearCount == 10){
				RunAutoSave();
			}
			break;
		default:
			break;
		}
	}

	void RunAutoSave(){
		LoadSave.AutoSave();
		YearCount = 0;
	}
}
