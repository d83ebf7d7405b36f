/*
 * A tower that deals arrow damage to targets found by ProjectileDefense. Its damage and reach
 * depend on upgrades, worker skill, manning and the castle blocks on its cell. Tick runs every
 * tick but searches for a target only once every 30 frames, in a slot staggered across towers.
 * Damage is dealt only when the tower is built and its workers are present. The IOutputInfo
 * members turn the same figures into the info panel text, and OnInit must run before them and
 * Tick, since it fills b and w.
 */
using UnityEngine;
using I2.Loc;


public class ArcherTower : Tickable, IOutputInfo
{
	static int updateFrameCount = 0;
	static int castleblockHash = "castleblock".GetHashCode();

	public GameObject flag;
	public float DPS = 2f;
	Building b;
	public Transform veteranDecor;
	public float AttackRange = 5f;
	public float rangeIncreasePerHeight = 1f;
	public int maxHeight = 8;

	public ArrowHailEffect arrowHail;
	
	float fullAttackTime = 0;

	int updateFrame = 0;

	Timer hitTimer = new Timer(0.25f);
	WagePayer w;
	int frameCount;
	IProjectileHitable attackTarget;
	int frameSpread = 30;
	float targetSwitchTime;

	string IOutputInfo.GetError()
	{
		if (!w.CanPayWage())
		{
			return ScriptLocalization.ArcherNoGold;
		}

		if (b.GetWorkerPercent() <= 0)
		{
			return ScriptLocalization.ArcherNotManning;
		}

		return null;
	}

	string IOutputInfo.GetTitle()
	{
		return ScriptLocalization.Damage;
	}

	string IOutputInfo.GetNum()
	{
		// The shown value is the effective DPS times ten, truncated; e.g. 3.99 shows as 39.
		return ((int)(EffectiveDPS() * 10)).ToString();
	}

	string IOutputInfo.GetExplanation(Assets.OutputTileUI tileOutput)
	{
		string e = string.Format(ScriptLocalization.ArcherSoldierSkill, (int)(b.GetAvgSkill() * 100));

		if (b.GetAvgSkill() > 0.5f)
		{
			e +=  " <color=green>- " + ScriptLocalization.HighlySkilled + " -</color>";
		}

		e += System.Environment.NewLine;

		float workerPercent = b.GetWorkerPercent();

		// The 0.999 cut-off treats a fraction a hair below 1 as fully staffed.
		if (workerPercent < 0.999f)
		{
			e += ScriptLocalization.ArcherNeedMoreSoldiers + System.Environment.NewLine;
		}

		if (workerPercent > 0)
		{
			// Yearly wage is one payday's gold times paydays per year.
			float goldPerYear = w.GetGoldWage() * w.PaydaysPerYear();

			e += string.Format(ScriptLocalization.Wages, (int) goldPerYear) + System.Environment.NewLine;
		}
		return e;
	}

	string IOutputInfo.GetUnit()
	{
		return ScriptLocalization.PerSecond;
	}

	public bool ShowStaffDeficiencyMessage()
	{
		return true;
	}

	/// <summary>
	/// E.g. DPS 2 with the armor-piercing upgrade, skill 0.5 and full manning gives 2 * 1.33 * 1.5
	/// * 1 = 3.99.
	/// </summary>
	float EffectiveDPS()
	{
		return DPS * 
			(Player.inst.HasUpgrade(Player.UpgradeType.ArmorPiercingArrows) ? 1.33f : 1f) // percentage like to hit armor
			* (1f + 1 * b.GetAvgSkill()) // skill bonus
			* b.GetWorkerPercent(); // ability to man the tower
	}

	void Start()
	{
		updateFrame = updateFrameCount++;
		updateFrame %= frameSpread;
	}

	void OnAddJobs(Building b)
	{
		// Adds jobs until their count reaches WorkersForFullYield; extra jobs are not removed.
		while (b.WorkersForFullYield > b.jobs.Count)
		{
			Job j = new Job(b);
			JobSystem.inst.AddNewJob(j);
			b.jobs.Add(j);
		}
	}

	void OnInit()
	{
		b = GetComponentInParent<Building>();
		w = GetComponentInParent<WagePayer>();
		w.useHazardPay = true;
	}

	void OnBuildingPlacement()
	{
		RefreshRangeUI();
		veteranDecor.GetComponent<MeshRenderer>().material = World.GetUniMaterialFor(b.LandMass());
	}

	internal void RefreshRangeUI()
	{
		MaxRangeDisplay max = GetComponent<MaxRangeDisplay>();
		max.initRadius = AttackRange;
		max.unitsPerRing = rangeIncreasePerHeight;
		max.numRings = maxHeight;
		// yOffset cancels the tower's own height so the range rings are drawn just above y = 0.
		max.yOffset = -transform.position.y + 0.1f;
		// The half-tile offset samples the cell the tower stands on, as FullRange does.
		max.currHeight = GetHeight(transform.position + new Vector3(0.5f, 0, 0.5f), maxHeight);
		max.position = b.Center();
	}

	/// <summary>
	/// Returns the number of structures on the cell, capped at maxHeight, when the cell passes
	/// StructureCompareCategoryNameAll for castle blocks; a missing cell or a failed test gives 0.
	/// </summary>
	public static int GetHeight(Vector3 pos, int maxHeight)
	{
		Cell c = World.inst.GetCellData(pos);
		if (c != null && c.StructureCompareCategoryNameAll(castleblockHash))
		{
			return Mathff.Clamp(c.OccupyingStructure.Count, 0, maxHeight);
		}

		return 0;
	}

	public float FullRange(float baseRange)
	{
		// E.g. base 5 on three blocks, at 1 per block, gives range 8.
		return baseRange + GetHeight(transform.position + new Vector3(0.5f, 0, 0.5f), maxHeight) * rangeIncreasePerHeight;
	}

	public override void Tick(float dt)
	{
		veteranDecor.gameObject.SetActive(b.GetAvgSkill() > 0.5f);
		bool switchTarget = false;
		
		frameCount++;

		if (frameCount % frameSpread == updateFrame)
		{
			 // The search radius adds half a tile to the base range before the height bonus.
			 IProjectileHitable newProjTarget = ProjectileDefense.GetTarget(b.Center(), FullRange(AttackRange + 0.5f));
				
			switchTarget = false;

			if (newProjTarget != null)
			{
				// Positions from GetPredictedPosition(0.5f) decide whether a new target is a real
				// switch, meaning more than 1.5 units apart.
				if (attackTarget == null
				    || attackTarget.Equals(null)
				    || (newProjTarget != attackTarget && Mathff.DistSqrdXZ(newProjTarget.GetPredictedPosition(0.5f), attackTarget.GetPredictedPosition(0.5f)) > 1.5f * 1.5f))
				{
					switchTarget = true;
				}
			}		

			attackTarget = newProjTarget;
		}	

		bool workersNear = b.AreWorkersNear(b.jobs.Count);
		// Workers must be at the tower, not just assigned; otherwise manning counts as zero and
		// the flag is hidden.
		float currentWorkerPercent = b.GetWorkerPercent() * (workersNear ? 1 : 0);

		flag.SetActive(currentWorkerPercent > 0);

		if (attackTarget != null
		    && !attackTarget.Equals(null)
		    && !attackTarget.IsInvalid()
		    && b.IsBuilt()
		    && currentWorkerPercent > 0)
		{
			if (!arrowHail.ps.isPlaying)
			{
				arrowHail.ps.Play();
			}

			// SetTarget returns the flight time, which delays the first hit on a new target.
			float travelTime = arrowHail.SetTarget(attackTarget.GetPredictedPosition(1),attackTarget.GetVelocity());
			if (switchTarget)
			{
				targetSwitchTime = travelTime;
			}

			targetSwitchTime -= dt;

			if (targetSwitchTime <= 0
			    && hitTimer.Update(dt))
			{
				
				// Damage per hit is effective DPS times the 0.25 s step, e.g. 3.99 * 0.25 ≈ 1.0.
				attackTarget.TakeProjectileDamage(EffectiveDPS() * hitTimer.Duration, b.Center(), attackTarget.GetPosition() - b.Center());
			}

		}
		else
		{
			if (arrowHail.ps.isPlaying)
			{
				arrowHail.ps.Stop();
			}
		}
		base.Tick(dt);
	}
	
}
