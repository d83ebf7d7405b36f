/*
 * Runs a villager job that fetches loose resources from providers and carries them into the
 * employer's storage, cycling through Searching, GoingToResource and TakingToDropoff inside
 * UpdateWithEmployee. Searching calls SearchForResource, which reads free space from
 * GetEmployerStorage and picks a random type that has a reachable provider, then claims up to the
 * space or the villager's remaining capacity. Claims stay on the provider until pickup, a switch
 * to a closer provider, or OnEmployeeQuit releases them. Active jobs register in the static
 * transporters list between assignment and quit. The nested save class keeps only whether the
 * villager was carrying, plus type, consume flag and carry bonus.
 */
namespace Assets.Code.Jobs
{
	using Assets;
	using Assets.Code.Interface;
	using Assets.Interface;
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;
	using UnityEngine;
	using UnityEngine.Analytics;
	
	internal class FreeResourceGathererJob : Job
	{
		private static int updateID = 0;
		
		private static int searchUpdateID = 0;
		
		/// <summary>
		/// Registry of jobs that currently have an employee: added in OnEmployeeAssigned, removed
		/// in OnEmployeeQuit, emptied by Reset.
		/// </summary>
		public static ArrayExt<FreeResourceGathererJob> transporters = new ArrayExt<FreeResourceGathererJob>(50);
		
		private FreeResourceType seekingType;
		
		private IResourceProvider resourceProvider;
		
		/// <summary>
		/// Number of units reserved on resourceProvider; zero whenever no claim is held.
		/// </summary>
		private int claimed;
		
		private IResourceStorage dropoffTarget;
		
		private Vector3 dropoffPosition;
		
		private FrameUpdater pathUpdate;
		
		private FrameUpdater searchUpdate;
		
		private FreeResourceGathererJob.Status status;
		
		private bool forceSearchUpdate;
		
		private bool consumeOnPickup;
		
		private List<IResourceStorage> scratchStorageList = new List<IResourceStorage>(5);
		
		private List<IResourceProvider> scratchProviders = new List<IResourceProvider>();
		
		private List<FreeResourceType> scratchTypes = new List<FreeResourceType>();
		
		/// <summary>
		/// Gates the one-off "is there a closer provider" recheck during a trip; it is disabled
		/// after firing and re-armed after each pickup.
		/// </summary>
		private Timer checkClosestResourceTimer = new Timer(6f);
		
		public FreeResourceManager.providerFilter filterPrimary;
		
		public FreeResourceManager.providerFilter filterAlternate;
		
		/// <summary>
		/// Type limit used when the villager carries nothing; None lets any type be chosen.
		/// </summary>
		internal FreeResourceType initialConstraintType = FreeResourceType.None;
		
		private bool forceUpdatePath;
		
		/// <summary>
		/// Copied onto the villager's bonusMultiplier on each search pass, and reset to 1 when the
		/// employee quits.
		/// </summary>
		public int bonusCarryCapacity = 1;
		
		public FreeResourceGathererJob(IEmployer e, bool _consumeOnPickup = false) : base(e)
		{
			this.consumeOnPickup = _consumeOnPickup;
			this.filterPrimary = new FreeResourceManager.providerFilter(this.defaultFilter);
			// Both updaters take a static counter by reference that all instances of this job
			// share, with arguments 45 and 90.
			this.pathUpdate = new FrameUpdater(ref updateID, 0x2d);
			this.searchUpdate = new FrameUpdater(ref searchUpdateID, 90);
		}
		
		public FreeResourceType ClaimedType
		{
			get
			{
				return this.seekingType;
			}
		}
		
		public int Claimed
		{
			get
			{
				return this.claimed;
			}
		}
		
		public void Configure(FreeResourceType t, FreeResourceManager.providerFilter f)
		{
			this.initialConstraintType = t;
			this.filterPrimary = f;
		}
		
		public override void OnEmployeeAssigned()
		{
			this.status = FreeResourceGathererJob.Status.Searching;
			FreeResourceGathererJob.transporters.Add(this);
			this.checkClosestResourceTimer.Reset();
			this.checkClosestResourceTimer.Enabled = true;
		}
		
		public bool ConsumeOnPickup
		{
			get
			{
				return this.consumeOnPickup;
			}
		}
		
		/// <summary>
		/// Default provider filter: rejects any stockpile whose space for the type is zero or more,
		/// so only stockpiles reporting negative space pass; any other provider passes unless its
		/// exact runtime type is Keep or Market.
		/// </summary>
		private bool defaultFilter(IResourceProvider x, FreeResourceType type)
		{
			Stockpile stockpile = x as Stockpile;
			if (stockpile && stockpile.SpaceAvailable().Get(type) >= 0)
			{
				return false;
			}
			System.Type type2 = x.GetType();
			return type2 != typeof(Keep) && type2 != typeof(Market);
		}
		
		/// <summary>
		/// Returns the first IResourceStorage component on the employer, skipping stockpiles that
		/// have acceptsFreeResourceGatherers off; null when the employer is not a MonoBehaviour or
		/// no component qualifies.
		/// </summary>
		private IResourceStorage GetEmployerStorage()
		{
			if (this.employer != null)
			{
				IResourceStorage result = null;
				MonoBehaviour monoBehaviour = this.employer as MonoBehaviour;
				if (!ReferenceEquals(monoBehaviour, null))
				{
					this.scratchStorageList.Clear();
					monoBehaviour.GetComponents<IResourceStorage>(this.scratchStorageList);
					for (int i = 0; i < this.scratchStorageList.Count; i++)
					{
						Stockpile stockpile = this.scratchStorageList[i] as Stockpile;
						if (stockpile && !stockpile.acceptsFreeResourceGatherers)
						{
							continue;
						}
						result = this.scratchStorageList[i];
						break;
					}
				}
				return result;
			}
			return null;
		}
		
		/// <summary>
		/// Gathers one closest provider per allowed type, trying filterAlternate only when
		/// filterPrimary finds none, then picks one at random. count receives the employer's free
		/// space for the chosen type; it is left unchanged when nothing is found.
		/// </summary>
		public IResourceProvider SearchForResource(FreeResourceType constraint, ref FreeResourceType typeFound, ref int count)
		{
			IResourceStorage employerStorage = this.GetEmployerStorage();
			ResourceAmount resourceAmount = employerStorage.SpaceAvailable();
			this.scratchProviders.Clear();
			this.scratchTypes.Clear();
			for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
			{
				FreeResourceType freeResourceType = (FreeResourceType)i;
				if (constraint == FreeResourceType.None || freeResourceType == constraint)
				{
					// Type value 0 skips the landmass stock check; other types need stock on this
					// landmass only when consumeOnPickup is set.
					if (freeResourceType == default(FreeResourceType) || !this.consumeOnPickup || Player.inst.resourcesPerLandmass[this.Employee.landMass].Get(freeResourceType) > 0)
					{
						if (resourceAmount.Get(freeResourceType) > 0)
						{
							IResourceProvider resourceProvider = FreeResourceManager.inst.FindClosestResourceProviderFor(freeResourceType, this.Employee.pos, this.Employee.landMass, this.filterPrimary, false);
							if (resourceProvider == null && this.filterAlternate != null)
							{
								resourceProvider = FreeResourceManager.inst.FindClosestResourceProviderFor(freeResourceType, this.Employee.pos, this.Employee.landMass, this.filterAlternate, false);
							}
							if (resourceProvider != null)
							{
								this.scratchProviders.Add(resourceProvider);
								this.scratchTypes.Add(freeResourceType);
							}
						}
					}
				}
			}
			typeFound = FreeResourceType.None;
			IResourceProvider result = null;
			int index = -1;
			if (this.scratchProviders.Count > 0)
			{
				index = SRand.Range(0, this.scratchProviders.Count);
			}
			if (index != -1)
			{
				result = this.scratchProviders[index];
				typeFound = this.scratchTypes[index];
				count = resourceAmount.Get(typeFound);
			}
			return result;
		}
		
		public void DropOff()
		{
			this.status = FreeResourceGathererJob.Status.TakingToDropoff;
			this.forceUpdatePath = true;
		}
		
		public override void UpdateWithEmployee(float dt)
		{
			base.UpdateWithEmployee(dt);
			Villager employee = this.Employee;
			this.searchUpdate.Update();
			this.pathUpdate.Update();
			switch (this.status)
			{
			case FreeResourceGathererJob.Status.Searching:
			{
				// Searching runs only when the search updater fires or a search was forced by a
				// pickup, deposit or provider switch.
				if (!this.searchUpdate.Trigger() && !this.forceSearchUpdate)
				{
					break;
				}
				this.Employee.bonusMultiplier = this.bonusCarryCapacity;
				this.forceSearchUpdate = false;
				FreeResourceType freeResourceType = FreeResourceType.None;
				int num2 = 0;
				IResourceProvider resourceProvider;
				if (employee.CarryingCount() > 0)
				{
					// While carrying, only the type already held is sought, so a load is never
					// mixed.
					resourceProvider = this.SearchForResource(this.seekingType, ref freeResourceType, ref num2);
				}
				else
				{
					resourceProvider = this.SearchForResource(this.initialConstraintType, ref freeResourceType, ref num2);
				}
				// Drop off when carrying and nothing is found, or when the load already fills the
				// free space: carrying 3 with 2 free gives 3 >= 2, so the villager goes to drop
				// off.
				if ((resourceProvider == null && employee.CarryingCount() > 0) || (resourceProvider != null && employee.CarryingCount() >= num2))
				{
					this.DropOff();
					break;
				}
				if (resourceProvider != null)
				{
					this.seekingType = freeResourceType;
					// A partly filled villager delivers first if the next provider is farther away
					// than the employer's person position.
					if (employee.CarryingCount() > 0 && Vector3.Distance(employee.pos, resourceProvider.Position(this.seekingType)) > Vector3.Distance(employee.pos, this.employer.GetPositionForPerson(employee)))
					{
						this.DropOff();
						break;
					}
					// Claim is capped by both free space and carry room: 5 free and 2 room claims
					// 2. The provider may grant fewer units, and zero leaves the job searching.
					this.claimed = resourceProvider.MakeClaim(this.seekingType, Mathf.Min(num2, employee.GetRemainingCapacity(this.seekingType)), employee);
					if (this.claimed > 0)
					{
						this.status = FreeResourceGathererJob.Status.GoingToResource;
						this.resourceProvider = resourceProvider;
						break;
					}
					this.resourceProvider = null;
				}
				break;
			}
			case FreeResourceGathererJob.Status.GoingToResource:
			{
				// Equals(null) also catches destroyed Unity objects that a plain null check
				// misses.
				if (this.resourceProvider == null || this.resourceProvider.Equals(null))
				{
					this.status = FreeResourceGathererJob.Status.Searching;
					break;
				}
				if (this.checkClosestResourceTimer.Update(dt))
				{
					this.checkClosestResourceTimer.Enabled = false;
					int num3 = 0;
					FreeResourceType freeResourceType2 = FreeResourceType.None;
					IResourceProvider resourceProvider2 = this.SearchForResource(this.seekingType, ref freeResourceType2, ref num3);
					// A provider counts as better only for the same type, with free space of at
					// least the claimed amount, and more than 2 units closer: current 10, new 7.5
					// gives 7.5 < 8, so the claim is released and the search is rerun at once.
					if (resourceProvider2 != null && num3 >= this.claimed && freeResourceType2 == this.seekingType)
					{
						float a = Vector3.Distance(employee.pos, this.resourceProvider.Position(this.seekingType));
						float b = Vector3.Distance(employee.pos, resourceProvider2.Position(this.seekingType));
						if (b < a - 2f)
						{
							this.status = FreeResourceGathererJob.Status.Searching;
							this.forceSearchUpdate = true;
							this.resourceProvider.ReleaseClaim(this.seekingType, employee);
							this.resourceProvider = null;
							this.claimed = 0;
							this.dropoffTarget = null;
							break;
						}
					}
				}
				float num4 = Mathff.DistSqrd(employee.pos, this.resourceProvider.Position(this.seekingType));
				// Squared distance under 0.01 means the villager is within 0.1 units of the
				// provider.
				if (num4 < 0.010000001f)
				{
					for (int i = 0; i < this.claimed; i++)
					{
						FreeResource resource = this.resourceProvider.ProvideResource(this.seekingType);
						// i == 0 marks the first unit of the pickup.
						employee.PickupResource(resource, i == 0);
					}
					this.resourceProvider.ReleaseClaim(this.seekingType, employee);
					this.resourceProvider = null;
					this.claimed = 0;
					this.dropoffTarget = null;
					this.checkClosestResourceTimer.Reset();
					this.checkClosestResourceTimer.Enabled = true;
					// With carry room left, search again at once for more of the same type before
					// delivering.
					if (employee.GetRemainingCapacity(this.seekingType) > 0)
					{
						this.status = FreeResourceGathererJob.Status.Searching;
						this.forceSearchUpdate = true;
						return;
					}
					this.DropOff();
					return;
				}
				else
				{
					if (!this.pathUpdate.Trigger() && !this.forceUpdatePath)
					{
						break;
					}
					this.forceUpdatePath = false;
					Vector3 position = this.resourceProvider.Position(this.seekingType);
					Cell cellData = World.inst.GetCellData((int)position.x, (int)position.z);
					// When the target position has no cell, records context about the employer and
					// world grid as an analytics event, then still issues the move.
					if (cellData == null)
					{
						Dictionary<string, object> dictionary = new Dictionary<string, object>();
						Building component = (this.employer as MonoBehaviour).GetComponent<Building>();
						if (component != null)
						{
							dictionary.Add("name", component.UniqueName);
						}
						else
						{
							dictionary.Add("name", this.employer.ToString());
						}
						dictionary.Add("resourcePos", position);
						if (World.inst)
						{
							dictionary.Add("wwidth", World.inst.GridWidth.ToString());
							dictionary.Add("wheight", World.inst.GridHeight.ToString());
							Cell[] cellsData = World.inst.GetCellsData();
							if (cellsData != null)
							{
								dictionary.Add("celldataLen", cellsData.Length.ToString());
							}
							else
							{
								dictionary.Add("celldataLen", "null");
							}
						}
						else
						{
							dictionary.Add("worldinst", "null");
						}
						Analytics.CustomEvent("bug_frgnullendcell2", dictionary);
					}
					employee.MoveToDeferred(position);
					break;
				}
			}
			case FreeResourceGathererJob.Status.TakingToDropoff:
				// Deposit needs a resolved target and arrival within 0.1 units; the villager's
				// whole carried amount is deposited, then held items are destroyed and the
				// villager heads back to the employer.
				if (this.dropoffTarget != null && Mathff.DistSqrd(employee.pos, this.dropoffPosition) < 0.010000001f)
				{
					ResourceAmount carriedResourceAmount = employee.GetCarriedResourceAmount();
					this.dropoffTarget.Deposit(ref carriedResourceAmount);
					employee.DestroyHeldResources();
					this.status = FreeResourceGathererJob.Status.Searching;
					this.forceSearchUpdate = true;
					employee.MoveToDeferred(this.employer.GetPositionForPerson(employee));
				}
				if (this.pathUpdate.Trigger() || this.forceUpdatePath)
				{
					this.forceUpdatePath = false;
					// The target is resolved lazily on the first path update, so a job restored
					// from a save, with no target, picks it up here.
					if (this.dropoffTarget == null)
					{
						this.dropoffTarget = this.GetEmployerStorage();
						this.dropoffPosition = this.dropoffTarget.DropOffLocation(this.seekingType);
					}
					employee.MoveToDeferred(this.dropoffPosition);
				}
				break;
			}
		}
		
		/// <summary>
		/// Leaves the registry, drops carried resources, and releases any open claim so the
		/// provider can serve other gatherers.
		/// </summary>
		public override void OnEmployeeQuit()
		{
			base.OnEmployeeQuit();
			FreeResourceGathererJob.transporters.Remove(this);
			this.Employee.bonusMultiplier = 1;
			this.Employee.DropResources();
			if (this.resourceProvider != null)
			{
				this.resourceProvider.ReleaseClaim(this.seekingType, this.Employee);
				this.resourceProvider = null;
			}
			this.claimed = 0;
		}
		
		public static void Reset()
		{
			FreeResourceGathererJob.transporters.Clear();
		}
		
		private enum Status
		{
			Searching,
			
			GoingToResource,
			
			TakingToDropoff
		}
		
		[Serializable]
		public class FreeResourceGathererJobSaveData : Job.JobSaveData<FreeResourceGathererJob, FreeResourceGathererJob.FreeResourceGathererJobSaveData>
		{
			private bool hasResource;
			
			private FreeResourceType claimedType;
			
			private FreeResourceType constraint;
			
			[OptionalField(VersionAdded = 2)]
			private bool consumeOnPickup;
			
			[OptionalField(VersionAdded = 3)]
			private float bonusCarryCapacity;
			
			public FreeResourceGathererJobSaveData()
			{
				this.bonusCarryCapacity = 1f;
			}
			
			public override FreeResourceGathererJob.FreeResourceGathererJobSaveData Pack(FreeResourceGathererJob j)
			{
				// Only the carrying state survives a save; a job that was searching or heading to
				// a provider resumes as Searching.
				this.hasResource = (j.status == FreeResourceGathererJob.Status.TakingToDropoff);
				this.claimedType = j.seekingType;
				this.consumeOnPickup = j.consumeOnPickup;
				this.bonusCarryCapacity = j.bonusCarryCapacity;
				return base.Pack(j);
			}
			
			public override FreeResourceGathererJob Unpack(FreeResourceGathererJob j)
			{
				base.Unpack(j);
				// The bonus is stored as a float and truncated to int, and values under 1 are
				// raised to 1, so a stored 0 becomes 1.
				j.bonusCarryCapacity = (int)this.bonusCarryCapacity;
				if (j.bonusCarryCapacity < 1f)
				{
					j.bonusCarryCapacity = 1;
				}
				if (this.hasResource)
				{
					// Forcing a path update makes the restored carrier resolve its drop-off target
					// and start moving on the first update.
					j.forceUpdatePath = true;
					j.status = FreeResourceGathererJob.Status.TakingToDropoff;
					j.seekingType = this.claimedType;
				}
				j.consumeOnPickup = this.consumeOnPickup;
				return j;
			}
		}
	}
}
