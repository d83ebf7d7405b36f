/*
 * Stores wheat and charcoal, taking deposits from its own gatherer jobs and handing single units
 * to villagers as a resource provider. Awake creates one claim list per resource index and
 * staggers this market's update frame. Tick, once every frameSpread ticks, points all gatherer
 * jobs at charcoal or wheat by comparing fill ratios. Claims reserve stock: MakeClaim adds the
 * claimer once per granted unit, and HasResources, Available and StoredPublicResources subtract
 * those entries, while ReleaseClaim drops every entry of that villager. The remaining members
 * report UI text or pass employer queries through to the Building.
 */
using System.Collections.Generic;
using Assets;
using Assets.Code;
using Assets.Code.Interface;
using Assets.Code.Jobs;
using Assets.Interface;
using I2.Loc;
using UnityEngine;

public class Market : Tickable, IOutputInfo, IWorkerUIDisplay, IEmployer, IResourceStorage, IResourceProvider
{
	private static int updateID = 0;
	public ResourceAmount resourceStorageMax;
	ResourceAmount resourcesStored;

	int frameSpread = 50;
	public Transform dropOff;

	Building b;

	/// <summary>
	/// A villager appears in a type's list once for each unit it has claimed, so Count is the
	/// number of reserved units of that type.
	/// </summary>
	List<Villager>[] peopleClaiming = new List<Villager>[9];

	public ResourceStacks stacks;

	int frameCount;
	int updateFrame;

	void Awake()
	{
		b = GetComponent<Building>();

		for (int t = 0; t < peopleClaiming.Length; t++)
			peopleClaiming[t] = new List<Villager>();

		// Successive markets get updateFrame 0, 1, ... 49 and then wrap, so the Tick work of up to
		// fifty markets falls on different frames.
		updateFrame = updateID % frameSpread;
		updateID++;
	}
	void OnAddJobs(Building b)
	{
		// Adds gatherer jobs until the job count reaches WorkersForFullYield, and keeps any
		// existing jobs.
		while (b.WorkersForFullYield > b.jobs.Count)
		{
			FreeResourceGathererJob newJob = new FreeResourceGathererJob(b);
			newJob.filterPrimary = JobFilterPrimary;
			newJob.filterAlternate = JobFilterAlternate;
			newJob.bonusCarryCapacity = 2;
			JobSystem.inst.AddNewJob(newJob);
			b.jobs.Add(newJob);
		}
	}
	void OnFinishedLoad()
	{
		Building b = GetComponent<Building>();
		// Loaded jobs get the same filter delegates as new jobs, plus a wheat constraint until the
		// next Tick update picks a type.
		foreach (Job j in b.jobs)
		{
			if (j is FreeResourceGathererJob)
			{
				(j as FreeResourceGathererJob).filterPrimary = JobFilterPrimary;
				(j as FreeResourceGathererJob).filterAlternate = JobFilterAlternate;
				(j as FreeResourceGathererJob).initialConstraintType = FreeResourceType.Wheat;
			}
		}
	}

	bool JobFilterPrimary(IResourceProvider x, FreeResourceType type)
	{
		if (!JobFilterAlternate(x, type))
			return false;

		return true;
	}

	bool JobFilterAlternate(IResourceProvider x, FreeResourceType type)
	{
		// Gatherers may fetch from any provider except homes, markets and bakers; the check
		// compares exact runtime types.
		return x.GetType() != typeof(Home) && x.GetType() != typeof(Market) && x.GetType() != typeof(Baker);
	}

	void OnWrecked()
	{
	}

	public override void Tick(float dt)
	{
		frameCount++;
		// The work runs only when the remainder matches, so updateFrame 3 fires at frameCount 3,
		// 53, 103 and so on.
		if (updateFrame == frameCount % frameSpread)
		{
			if (b.IsBuilt())
			{
				float wheat = resourcesStored.Get(FreeResourceType.Wheat);
				// With 30 of 100 charcoal and 60 of 100 wheat, charcoal 0.3 is below wheatFill
				// 0.6, which is above 0.25. If the landmass holds any charcoal, every job then
				// targets charcoal; in any other case they target wheat.
				float charcoal = ((float)resourcesStored.Get(FreeResourceType.Charcoal) / (float)resourceStorageMax.Get(FreeResourceType.Charcoal));
				float wheatFill = wheat / resourceStorageMax.Get(FreeResourceType.Wheat);
				for (int i = 0; i < b.jobs.Count; i++)
				{
					if (charcoal < wheatFill && wheatFill > 0.25f && Player.inst.resourcesPerLandmass[LandMass()].Get(FreeResourceType.Charcoal) > 0)
					{
						(b.jobs[i] as FreeResourceGathererJob).initialConstraintType = FreeResourceType.Charcoal;
					}
					else
					{
						(b.jobs[i] as FreeResourceGathererJob).initialConstraintType = FreeResourceType.Wheat;
					}
				}
			}
		}
		base.Tick(dt);
	}

	void OnDemolished()
	{
		// Each stored type with a positive amount is dropped as a pile at the building centre when
		// the market is demolished.
		for (int t = 0; t < (int)FreeResourceType.NumTypes; t++)
		{
			FreeResourceType type = (FreeResourceType)t;
			int amt = resourcesStored.Get(type);
			if (amt > 0)
			{
				FreeResourceManager.inst.GetAutoStackFor(type, amt).transform.position = b.Center();
			}
		}
	}

	string Explaination()
	{
		string s = string.Empty;
		for (int t = 0; t < (int)FreeResourceType.NumTypes; t++)
		{
			FreeResourceType type = (FreeResourceType)t;
			int amt = StoredPublicResources().Get(type);
			int max = resourceStorageMax.Get(type);
			if (max > 0)
			{
				// Only types with nonzero capacity are listed, one per line, showing the unclaimed
				// amount over the capacity.
				s += ResourceAmount.FriendlyName(type) + ": " + amt + " / " + max + System.Environment.NewLine;
			}
		}
		return s;
	}

	public string GetTitle()
	{
        return ScriptLocalization.MarketTitle;
	}
	public string GetNum()
	{
		return string.Empty;
	}
	public string GetUnit()
	{
		return string.Empty;
	}
	public string GetExplanation(OutputTileUI tileOutput)
	{
		return Explaination();
	}
	public string GetError()
	{
		return null;
	}

	public bool ShowStaffDeficiencyMessage()
	{
		return true;
	}

	public bool ShowCustomButton()
	{
		return false;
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
		return string.Empty;
	}
	public string CustomButtonText()
	{
		return string.Empty;
	}
	public Sprite CustomButtonImage()
	{
		return null;
	}

	public void CustomButtonClicked()
	{
	}

	Vector3 IEmployer.GetPositionForPerson(Villager p)
	{
		return b.GetPositionForPerson(p);
	}
	bool IEmployer.IsOpen()
	{
		return b.IsOpen();
	}
	void IEmployer.OnAssigned(Villager p)
	{
	}
	void IEmployer.OnUnAssigned()
	{
	}

	string IEmployer.GetUsedSkill()
	{
		return b.skillUsed;
	}

	public int LandMass()
	{
		return b.GetCell().landMassIdx;
	}

	public JobCategory GetJobCategory()
	{
		return b.GetJobCategory();
	}

	public void Deposit(ref ResourceAmount resources)
	{
		resourcesStored += resources;
		// Subtracting the caller's amount from itself clears the ref argument, so the depositor
		// keeps nothing; capacity is not checked here.
		resources.TrySubtract(resources);
		stacks.UpdateAmounts(resourcesStored);
	}
	public ResourceAmount SpaceAvailable()
	{
		return resourceStorageMax - resourcesStored;
	}
	public int SpaceAvailable(FreeResourceType t)
	{
		return resourceStorageMax.Get(t) - resourcesStored.Get(t);
	}
	public ResourceAmount StoredPublicResources()
	{
		// One unit is removed per claim entry, so 10 stored wheat with 3 claims reports 7.
		ResourceAmount r = resourcesStored;
		for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
			r.Add((FreeResourceType)i, -(peopleClaiming[i].Count));
		return r;
	}
	public ResourceAmount MaxStorage()
	{
		return resourceStorageMax;
	}

	public bool AcceptsType(FreeResourceType t)
	{
		return t == FreeResourceType.Wheat || t == FreeResourceType.Charcoal;
	}
	public bool StoresTypePublic(FreeResourceType t)
	{
		return t == FreeResourceType.Wheat || t == FreeResourceType.Charcoal;
	}
	public Vector3 DropOffLocation(FreeResourceType type)
	{
		return dropOff.position;
	}
	public bool HasResources(ResourceAmount amount)
	{
		for (int t = 0; t < (int)FreeResourceType.NumTypes; t++)
		{
			FreeResourceType type = (FreeResourceType)t;
			// Claimed units count as already gone, so a request passes only if the unclaimed stock
			// covers every type.
			if (resourcesStored.Get(type) - peopleClaiming[t].Count < amount.Get(type))
				return false;
		}
		return true;
	}
	public void RemoveResources(ResourceAmount amount)
	{
		resourcesStored.TrySubtract(amount);
	}

	bool IResourceProvider.ConsiderAsPrimary(FreeResourceType type)
	{
		return true;
	}

	int IResourceProvider.LandMass()
	{
		return b.GetCell().landMassIdx;
	}

	public Vector3 Position(FreeResourceType forType)
	{
		return dropOff.position;
	}

	public bool Available(FreeResourceType forType)
	{
		// True while at least one unit of the type is unclaimed.
		return resourcesStored.Get(forType) > peopleClaiming[(int)forType].Count;
	}

	public FreeResource ProvideResource(FreeResourceType type)
	{
		// Removes one stored unit without touching claims; the claimer's entry stays until
		// ReleaseClaim is called.
		resourcesStored -= ResourceAmount.Make(type, 1);
		stacks.UpdateAmounts(resourcesStored);
		return FreeResourceManager.inst.GetPrefabFor(type).CreateResource(Position(type), LandMass());
	}

	public bool ProvidesType(FreeResourceType t)
	{
		return t == FreeResourceType.Wheat || t == FreeResourceType.Charcoal;
	}

	public int MakeClaim(FreeResourceType forType, int count, Villager claimer)
	{
		// Grants no more than the unclaimed stock. For example, with 5 stored, 2 claimed and a
		// request for 4, the result is 3 and the claimer is added three times.
		int availableResources = resourcesStored.Get(forType) - peopleClaiming[(int)forType].Count;
		int min = Mathf.Min(availableResources, count);
		for (int i = 0; i < min; i++)
			peopleClaiming[(int)forType].Add(claimer);
		return min;
	}

	public void ReleaseClaim(FreeResourceType forType, Villager claimer)
	{
		// The i-- after RemoveAt keeps the index on the entry that shifted down, so adjacent
		// entries of the same claimer are all removed.
		for (int i = 0; i < peopleClaiming[(int)forType].Count; i++)
		{
			if (peopleClaiming[(int)forType][i] == claimer)
			{
				peopleClaiming[(int)forType].RemoveAt(i);
				i--;
			}
		}
	}

	[System.Serializable]
	public class MarketSaveData : SaveClass<Market, MarketSaveData>
	{
		ResourceAmount stored;

		/// <summary>
		/// Only the stored amounts are packed; claim lists and job filters are not part of this
		/// data.
		/// </summary>
		public override MarketSaveData Pack(Market obj)
		{
			stored = obj.resourcesStored;
			return this;
		}
		public override Market Unpack(Market obj)
		{
			obj.resourcesStored = stored;
			// The resource stacks are refreshed so they match the restored amounts.
			obj.stacks.UpdateAmounts(obj.resourcesStored);

			return obj;
		}
	}
}
