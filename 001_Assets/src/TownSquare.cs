/*
 * Adds a paid festival to a town square building. The custom worker-UI button shows only while no
 * festival is running. Paying 50 gold starts a festival that moves through four stages: Starting,
 * where the festival props grow in; Running, which lasts FestivalDuration seconds and grants a
 * happiness boost; Ending, where the props shrink and the sound fades; and back to Done. When
 * Running ends, the square tries to settle new people on its landmass.
 */
using I2.Loc;
using UnityEngine;

public class TownSquare : MonoBehaviour, IWorkerUIDisplay
{
	public GameObject[] festivalBuildings;

	Building b;

	string titheRate = "50" + Assets.Code.ResourceAmount.FriendlyName(FreeResourceType.Gold);

	SfxHandle festivalSfx;

	public float FestivalDuration = 30;

	enum FestivalStage
	{
		Starting, Running, Ending, Done
	}

	FestivalStage stage = FestivalStage.Done;
	float startTime = -999;

	/// <summary>
	/// The boost depends on how many other squares already hold a festival: none gives 15 and two
	/// give 5. Counts above 4 are clamped to the last entry, which is 1.
	/// </summary>
	int[] HappinessBoost = new int[] {15, 10, 5, 3, 1};

	public bool ShowCustomButton()
	{ 
		return IsFestivalDone();
	}

	public bool ShowOpenClose()
	{
		return true;
	}

	public bool ShowDemolish()
	{
		return true;
	}

	public string CustomButtonTitle()
	{
		return ScriptLocalization.TownSquareFestival;
	}

	public string CustomButtonText()
	{
		return titheRate;
	}

	public Sprite CustomButtonImage()
	{
		return null;
	}
	
	public void CustomButtonClicked()
	{
		// The festival starts on the square at the selected cell, while the gold comes from the
		// owner of this component's landmass.
		Cell cell = GameUI.inst.GetCellSelected();
		if (cell == null)
			return;

		TownSquare square = cell.BottomStructure.GetComponent<TownSquare>();

		Assets.Code.ResourceAmount cost = Assets.Code.ResourceAmount.Make(FreeResourceType.Gold, 50);
		
		if (World.GetLandmassOwner (b.LandMass ()).Gold >= cost.Get (FreeResourceType.Gold))
		{
			World.GetLandmassOwner (b.LandMass ()).Gold -= cost.Get (FreeResourceType.Gold);

			KingdomLog.TryLog("festival", ScriptLocalization.LogTownSquareFestival, KingdomLog.LogStatus.Neutral, 20);

			square.BeginFestival();
		}
		else
		{
			GameUI.inst.resourceUI.FlashResourcesUIRed(cost);
		}
	}

	void Start()
	{
		b = GetComponent<Building>();

		// The props start hidden until a festival scales them up.
		for (int i = 0; i < festivalBuildings.Length; ++i)
		{
			festivalBuildings[i].transform.localScale = Vector3.zero;
		}
	}

	void OnInit()
	{
		GetComponentInChildren<SkinnedMeshRenderer>().material = Player.inst.GetBannerMaterial();
	}

	public void BeginFestival()
	{
		stage = FestivalStage.Starting;

		festivalSfx = SfxSystem.inst.PlayFromBank("EventFestival", transform.position);
	}

	public bool IsFestivalDone()
	{
		return stage == FestivalStage.Done;
	}

	void Update()
	{
		float t = Time.deltaTime;

		switch (stage)
		{
		case FestivalStage.Starting:
			
			for (int i = 0; i < festivalBuildings.Length; ++i)
			{
				// Each frame closes the fraction t * 10 of the remaining gap, so the scale eases
				// toward one.
				festivalBuildings[i].transform.localScale = Vector3.Lerp(festivalBuildings[i].transform.localScale, Vector3.one, t * 10);
			}

			// Only the first prop is checked, so festivalBuildings must not be empty.
			if (festivalBuildings[0].transform.localScale.x > 0.99f)
			{
				stage = FestivalStage.Running;
				// Time.time follows Time.timeScale, so the festival speeds up or pauses along with
				// the game speed.
				startTime = Time.time;


				// Count the number of festival squares in progress
				int numOtherFestivals = 0;
				ArrayExt<Building> squares = Player.inst.GetBuildingList("townsquare");
				for (int i = 0; i < squares.Count; ++i)
				{
					if (squares.data[i] == b)
					{
						// don't count itself
						continue;
					}
					if (squares.data[i].GetComponent<TownSquare>().stage != FestivalStage.Done)
					{
						++numOtherFestivals;
					}
				}

				// Log a message if you're "overdoing it"
				if (numOtherFestivals >= 2)
				{
					KingdomLog.TryLog("festivalfatigue", ScriptLocalization.LogTownSquareFestivalFatigue, KingdomLog.LogStatus.Neutral, 20);
				}
				
				numOtherFestivals = Mathff.Clamp(numOtherFestivals, 0, HappinessBoost.Length-1);

				// Add a temporary happiness boost
				Player.inst.AddHappinessMod(
					 "festival",
					 FestivalDuration,
					 HappinessBoost[numOtherFestivals],
					 ScriptLocalization.TownSquareHappinessMod,
					 b.GetCell().landMassIdx
				);
			}
			
			break;

		case FestivalStage.Running:
			if (Time.time - startTime > FestivalDuration)
			{
				stage = FestivalStage.Ending;

				TrySettleAttractedPeople();
			}
			break;

		case FestivalStage.Ending:
			
			for (int i = 0; i < festivalBuildings.Length; ++i)
			{
				festivalBuildings[i].transform.localScale = Vector3.Lerp(festivalBuildings[i].transform.localScale, Vector3.zero, t * 5);
			}

			// The volume tracks the shrinking scale, so the sound fades out as the props
			// disappear.
			festivalSfx.Volume = festivalBuildings[0].transform.localScale.x;

			if (festivalBuildings[0].transform.localScale.x < 0.001f)
			{
				stage = FestivalStage.Done;

				festivalSfx.Stop();
			}

			break;
		}
	}

	void TrySettleAttractedPeople()
	{
		bool probeSettle = false;

		// Larger kingdoms attract more people: 30% of total workers, truncated, is added to a
		// small random base, so 100 workers add 30.
		int attempt = SRand.Range(5, 7) + (int)(Player.inst.TotalWorkers() * 0.3f);

		int count = 0;
		Player.inst.TrySettlePeople(b.LandMass(), attempt, ref count, ref probeSettle);

		string landname = Player.inst.LandMassNames[b.LandMass()] + ": ";
		if(World.inst.NumLandMasses == 1)
		{
			landname = string.Empty;
		}
		// The log gives the attempted count when nobody stayed and the settled count otherwise.
		string str = string.Format(ScriptLocalization.LogTownSquareNewPeople, attempt);
		if(count > 0)
		{
			str = string.Format(ScriptLocalization.LogTownSquareNewPeopleStayed, count);
		}
		KingdomLog.TryLog("personadd", landname + str, KingdomLog.LogStatus.Neutral, 20);
	}
}
