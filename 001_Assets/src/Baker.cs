/*
 * Runs a bakery that turns stored wheat and charcoal into loaves, shown as the active children of
 * breadStack. Gathering jobs bring in the inputs. Each yield spends breadCost and turns on more
 * loaves, up to the stack's child count. The loaves are then offered to villagers as Wheat through
 * IResourceProvider, with a list of per-loaf claims. The yield pauses while the stack is full, and
 * breadCount, the visible children and resourceClaims must stay in step.
 */
using System.Collections.Generic;
using Assets;
using Assets.Interface;
using I2.Loc;
using UnityEngine;
using Assets.Code;
using Assets.Code.Jobs;
using System;
using Assets.Code.Interface;

public class Baker : Tickable, IResourceStorage, IOutputInfo, IResourceProvider {
	[System.Serializable]
	public class BakerSaveData : SaveClass<Baker,BakerSaveData> {
		int internalCharcoal = 0;
		int internalWheat = 0;
		int stackCount = 0;
		public override BakerSaveData Pack (Baker obj) {
			internalWheat = obj.resourcesStored.Get(FreeResourceType.Wheat);
			internalCharcoal = obj.resourcesStored.Get(FreeResourceType.Charcoal);
			stackCount = obj.breadCount;
			return this;
		}
		public override Baker Unpack (Baker obj) {
			obj.resourcesStored.Set(FreeResourceType.Wheat,internalWheat);
			obj.resourcesStored.Set(FreeResourceType.Charcoal,internalCharcoal);
			// Turns on the first stackCount loaves so the visible stack matches breadCount. OnInit
			// hides them all beforehand. GetChild throws if stackCount exceeds
			// breadStack.childCount.
			for (int i = 0; i < stackCount; i++) {
				obj.breadStack.GetChild(i).gameObject.SetActive(true);
			}
			obj.breadCount = stackCount;
			return obj;
		}
	}

	public FreeResource breadPrefab = null;
	ResourceAmount resourcesStored;
	public ResourceAmount resourceStorageMax;
	public Transform breadStack = null;
	int breadCount = 0;
	float skillBonus = 0f;
	Building b = null;
	float timeWithNoPrereqs = 0f;
	public ParticleSystem fire = null;
	public ParticleSystem fire2 = null;
	public ParticleSystem fire3 = null;
	public ResourceAmount breadCost = new ResourceAmount();
	bool halted = false;
	/// <summary>
	/// Holds one entry per claimed loaf, so one villager may appear several times.
	/// </summary>
	List<Villager> resourceClaims = new List<Villager>();

	public int LandMass() {
		return b.GetCell().landMassIdx;
	}

	#region Interface implementation IResourceProvider

	/// <summary>
	/// Pickups come from the topmost visible loaf. With no bread, they come from the building
	/// center.
	/// </summary>
	Vector3 IResourceProvider.Position(FreeResourceType type) {
		if (breadCount > 0) {
			return breadStack.GetChild(breadCount - 1).position;
		} else {
			return b.Center();
		}
	}

	bool IResourceProvider.Available(FreeResourceType type) {
		if (type == FreeResourceType.Wheat) {
			// A loaf is available only if some loaf is not yet claimed.
			return breadCount > resourceClaims.Count;
		}
		return false;
	}

	bool IResourceProvider.ProvidesType(FreeResourceType t) {
		return (t == FreeResourceType.Wheat);
	}

	int IResourceProvider.MakeClaim(FreeResourceType forType, int count, Villager claimer) {
		// For example, with 5 loaves, 3 existing claims and a request for 4, the limit is 2, so 2
		// entries are added and 2 is returned.
		int limit = Mathf.Min(breadCount - resourceClaims.Count, count);
		for (int i = 0; i < limit; i++) {
			resourceClaims.Add(claimer);
		}
		return limit;
	}

	/// <summary>
	/// Removes every entry for this claimer's guid. The i-- keeps the index on the element that
	/// moved into the freed slot.
	/// </summary>
	void IResourceProvider.ReleaseClaim(FreeResourceType forType, Villager claimer) {
		// Shouldn't need to check the type
		for (int i = 0; i < resourceClaims.Count; i++) {
			if (resourceClaims[i].guid == claimer.guid) {
				resourceClaims.RemoveAt(i);
				i--;
			}
		}
	}

	bool IResourceProvider.ConsiderAsPrimary(FreeResourceType type) {
		return true;
	}

	FreeResource IResourceProvider.ProvideResource(FreeResourceType type) {
		// Remove it from our stock
		var pickupPoint = (this as IResourceProvider).Position(type);
		(this as IResourceStorage).RemoveResources(ResourceAmount.Make(FreeResourceType.Wheat, 1));
		return breadPrefab.CreateResource(pickupPoint, LandMass());
	}


	#endregion

	#region Interface implementation IResourceStorage

	void IResourceStorage.Deposit(ref ResourceAmount resources) {
		// Deposits go into the internal wheat and charcoal stock, not the bread stack.
		this.resourcesStored += resources;
	}

	int IResourceStorage.SpaceAvailable(FreeResourceType t) {
		return resourceStorageMax.Get(t) - resourcesStored.Get(t);
	}

	ResourceAmount IResourceStorage.SpaceAvailable() {
		return resourceStorageMax - resourcesStored;
	}

	ResourceAmount IResourceStorage.MaxStorage() {
		return resourceStorageMax;
	}

	ResourceAmount IResourceStorage.StoredPublicResources() {
		return new ResourceAmount();
	}

	bool IResourceStorage.AcceptsType(FreeResourceType t) {
		return t == FreeResourceType.None;
	}

	bool IResourceStorage.StoresTypePublic(FreeResourceType t) {
		return (this as IResourceStorage).AcceptsType(t);
	}

	Vector3 IResourceStorage.DropOffLocation(FreeResourceType type) {
		return b.Center();
	}

	/// <summary>
	/// Checks only the baked loaves (breadCount). Any request for another type fails.
	/// </summary>
	bool IResourceStorage.HasResources(ResourceAmount amount) {
		// Should only contain wheat
		for (int i = 0; i < (int)FreeResourceType.NumTypes; i++) {
			var t = (FreeResourceType)i;
			if (t == FreeResourceType.Wheat) {
				if (breadCount < amount.Get(t)) {
					return false;
				}
			} else {
				if (amount.Get(t) > 0) {
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Removes loaves from the top. It stops quietly at zero rather than going negative.
	/// </summary>
	void IResourceStorage.RemoveResources(ResourceAmount amount) {
		int count = amount.Get(FreeResourceType.Wheat);
		for (int i = 0; i < count; i++) {
			if (breadCount > 0) {
				breadStack.GetChild(breadCount - 1).gameObject.SetActive(false);
				breadCount--;
			}
		}
	}

	#endregion

	#region Interface impelmentation IOutputInfo

	string IOutputInfo.GetError() {
		// The input warning appears only after inputs have been missing for over 60 seconds of
		// ticks. Wheat is reported before charcoal.
		if (timeWithNoPrereqs > 60) {
			if (resourcesStored.Get(FreeResourceType.Wheat) <= 0) {
				return ScriptLocalization.BakerNoWheat;
			} else if (resourcesStored.Get(FreeResourceType.Charcoal) <= 0) {
				return ScriptLocalization.BakerNoCharcoal;
			}
		}
		if (b.GetWorkerPercent() < .99f) {
			return ScriptLocalization.BakerNoStaff;
		}
		return null;
	}

	string IOutputInfo.GetUnit() {
		return string.Empty;
	}

	public string GetTitle() {
		return string.Format(ScriptLocalization.BakerOutput, b.Yield.Get(FreeResourceType.Wheat), ResourceAmount.FriendlyName(FreeResourceType.Wheat), ResourceAmount.FriendlyName(FreeResourceType.Charcoal));
	}

	public string GetNum() {
		return string.Empty;
	}

	public string GetExplanation(OutputTileUI tileOutput) {
		string retStr = string.Format(ScriptLocalization.BakerExplaination, breadCount);
		retStr += Environment.NewLine;
		retStr += ResourceAmount.ExplainAmounts(resourcesStored, resourceStorageMax);

		if(Player.inst.HasUpgrade(Player.UpgradeType.BetterBreadOvens)) {
			retStr += Environment.NewLine;
			retStr += ScriptLocalization.SU_BetterBreadOvensUnlocked;
		}
		return retStr;
	}

	public bool ShowStaffDeficiencyMessage() {
		return true;
	}

	#endregion

	#region Jobs

	/// <summary>
	/// Primary gathering skips other bakeries (by exact type) and docks. The alternate filter below
	/// skips only bakeries, so docks remain a fallback source.
	/// </summary>
	bool JobFilterPrimary(IResourceProvider x, FreeResourceType type) {
		// Just remove bakeries, people can select their own shit
		if (x.GetType() == typeof(Baker)) {
			return false;
		}

		MonoBehaviour mono = x as MonoBehaviour;
		if (mono != null && mono.GetComponent<Dock>()) {
			// fish don't come to us pretty boys
			return false;
		}

		return true;
	}

	bool JobFilterAlternate(IResourceProvider x, FreeResourceType type) {
		// Just remove bakeries, people can select their own shit
		return x.GetType() != typeof(Baker);
	}

	private void InitJob(FreeResourceGathererJob j, FreeResourceType t) {
		j.Configure(t, JobFilterPrimary);
		j.filterAlternate = JobFilterAlternate;
	}

	/// <summary>
	/// The wheat job is added before the charcoal job. OnFinishedLoad depends on this order,
	/// because it reads jobs[0] and jobs[1].
	/// </summary>
	private void OnAddJobs(Building b) {
		var jobWheat = new FreeResourceGathererJob(b, _consumeOnPickup: true);
		InitJob(jobWheat, FreeResourceType.Wheat);
		JobSystem.inst.AddNewJob(jobWheat);
		b.jobs.Add(jobWheat);

		var jobCharcoal = new FreeResourceGathererJob(b, _consumeOnPickup: true);
		InitJob(jobCharcoal, FreeResourceType.Charcoal);
		JobSystem.inst.AddNewJob(jobCharcoal);
		b.jobs.Add(jobCharcoal);
	}

	#endregion

	/// <summary>
	/// Filter delegates are reattached after loading. This runs only for built buildings, since
	/// only they have jobs.
	/// </summary>
	void OnFinishedLoad() {
		// Restore the filter stuff
		if (b.IsBuilt()) {
			var l = GetComponent<Building>().jobs;
			InitJob(l[0] as FreeResourceGathererJob, FreeResourceType.Wheat);
			InitJob(l[1] as FreeResourceGathererJob, FreeResourceType.Charcoal);
		}
	}

	void OnInit() {
		b = GetComponent<Building>();
		breadCount = 0;
		// All loaves start hidden so the stack reflects breadCount = 0.
		for (int i = 0; i < breadStack.childCount; i++) {
			breadStack.GetChild(i).gameObject.SetActive(false);
		}
		timeWithNoPrereqs = 0f;
	}

	public override void Tick(float dt) {
		base.Tick(dt);
		// Should only spawn particles if we can have more bread stacked..
		if (!b.IsBuilt() || !b.IsOpen() || b.GetWorkerPercent() <= .999f || resourcesStored.Get(FreeResourceType.Charcoal) <= 0 || resourcesStored.Get(FreeResourceType.Wheat) <= 0) {
			if (!fire.isStopped) {
				fire.Stop(true);
				fire2.Stop(true);
				fire3.Stop(true);
			}
		} else {
			if (!fire.isPlaying) {
				fire.Play(true);
				fire2.Play(true);
				fire3.Play(true);
			}
		}
		// The timer that drives the missing-input error builds up only while the bakery is built,
		// and it resets as soon as both inputs are present.
		if(b.IsBuilt() && (resourcesStored.Get(FreeResourceType.Charcoal) <= 0 || resourcesStored.Get(FreeResourceType.Wheat) <= 0)) {
			timeWithNoPrereqs += dt;
		} else {
			timeWithNoPrereqs = 0f;
		}

		float timeMod = 1f;

		if(Player.inst.HasUpgrade(Player.UpgradeType.BetterBreadOvens)) {
			timeMod *= 0.75f;
		}

		// This is reapplied every tick, so the 0.75 multiplier disappears if the upgrade is lost.
		b.YieldIntervalMod = timeMod;

		CheckProductionPipeline();
	}


	private void OnYieldResources(ResourceAmount Yield) {
		// Only steal them if we have enough to yield the bread
		if (resourcesStored.TrySubtract(breadCost)) {
			Player.inst.GetCurrConsumption(LandMass()).charcoalBakers += breadCost.Get(FreeResourceType.Charcoal);
			var yieldWheat = Yield.Get(FreeResourceType.Wheat);
			// Check number of yielded the and capacity to hold them all
			int capacityBreads = breadStack.childCount;
			if (yieldWheat > 0 && breadCount < capacityBreads) {
				// Make this much extra bread
				// How many bread to bake
				yieldWheat = Mathf.Min(yieldWheat, capacityBreads - breadCount);
				for (int i = breadCount; i < breadCount + yieldWheat; i++) {
					breadStack.GetChild(i).gameObject.SetActive(true);
				}
				// Records net food, which is the loaves baked minus the wheat spent.
				Player.inst.GetCurrProduction(LandMass()).foodBakery += yieldWheat - breadCost.Get(FreeResourceType.Wheat);
				breadCount += yieldWheat;
			}
		}
		CheckProductionPipeline();
	}

	public void CheckProductionPipeline() {
		// Check if we want the whole building to halt (because of stacked bread) (should affect profits)
		b.PauseYield = halted = breadCount >= breadStack.childCount;
	}
}
