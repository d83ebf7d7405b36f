/*
 * Runs a building's life cycle on the tick loop: placed but unbuilt buildings advance
 * construction, and built ones with workers build up yield. Both phases are gated by the state
 * flags built, placed and open. Saved state goes through the nested save class in two stages.
 * Unpack restores the transform and scalar fields. UnpackStage2 then restores each attached
 * component, recreates and registers jobs, and trims or tops up the job list to
 * WorkersForFullYield. Each renderer that uses the building shader gets its own material instance,
 * held in the parallel lists renderersWithBuildingShader and fullMaterial. When a building is
 * open, built, undamaged and allowed to, those instances are swapped for a shared material per
 * land mass. Damage, repair and collapse spread to other castleblock buildings on the same cell.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Assets;
using Assets.Code;
using Assets.Code.Interface;
using Assets.Code.Jobs;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The IEmployer skill query is implemented explicitly and simply returns skillUsed.
/// </summary>
public class Building : Tickable, IEmployer, IMoveTarget
{
	/// <summary>
	/// Callback for ForEachTileInBounds, called with the grid x and z of each footprint tile that
	/// exists on the map, and its cell.
	/// </summary>
	public delegate void EvaluateCell(int x, int z, Cell cell);

	public enum DragPlacementMode
	{
		None,
		Path,
		Rectangle
	}

	/// <summary>
	/// Returned by TakeDamage: Stone for a fixed set of UniqueName values, Wood for all others.
	/// </summary>
	public enum HitSfxResult
	{
		None,
		Wood,
		Stone
	}

	/// <summary>
	/// Serializable snapshot of a building. The components and jobs lists are typed as object
	/// because they hold save records of many unrelated types; the order of entries matters for
	/// stockpiles.
	/// </summary>
	[Serializable]
	public class BuildingSaveData : SaveClass<Building, BuildingSaveData>
	{
		public Guid guid;

		public string uniqueName;

		public SerializableVector3 globalPosition;

		public SerializableVector3 localPosition;

		public SerializableQuaternion rotation;

		public ResourceAmount CollectForBuild;

		public bool built;

		public bool placed;

		public bool open;

		public bool constructionPaused;

		public float constructionProgress;

		public float actualYieldPercentage;

		public float yieldTimer;

		public float life;

		public float ModifiedMaxLife;

		/// <summary>
		/// Marked optional so that serialized data without this field still deserializes, leaving
		/// customName null.
		/// </summary>
		[OptionalField(VersionAdded = 2)]
		public string customName;

		public bool doBuildAnimation = true;

		public List<object> components = new List<object>();

		public List<object> jobs = new List<object>();

		/// <summary>
		/// Each optional component is tested on its own and, when present, its packed record is
		/// appended. Stockpile is the only component that may be packed several times, in
		/// GetComponents order, and UnpackStage2 restores them by walking that same order.
		/// </summary>
		public override BuildingSaveData Pack(Building b)
		{
			customName = b.customName;
			// The bool cast is Unity's object test, false when the component is absent or
			// destroyed.
			if ((bool)b.GetComponent<Home>())
			{
				components.Add(new Home.HomeSaveData().Pack(b.GetComponent<Home>()));
			}
			if ((bool)b.GetComponent<Dock>())
			{
				components.Add(new Dock.DockSaveData().Pack(b.GetComponent<Dock>()));
			}
			if ((bool)b.GetComponent<Field>())
			{
				components.Add(new Field.FieldSaveData().Pack(b.GetComponent<Field>()));
			}
			if ((bool)b.GetComponent<Upgradeable>())
			{
				components.Add(new Upgradeable.UpgradeableSaveData().Pack(b.GetComponent<Upgradeable>()));
			}
			if ((bool)b.GetComponent<Orchard>())
			{
				components.Add(new Orchard.OrchardSaveData().Pack(b.GetComponent<Orchard>()));
			}
			if ((bool)b.GetComponent<Quarry>())
			{
				components.Add(new Quarry.QuarrySaveData().Pack(b.GetComponent<Quarry>()));
			}
			if ((bool)b.GetComponent<IronMine>())
			{
				components.Add(new IronMine.IronMineSaveData().Pack(b.GetComponent<IronMine>()));
			}
			if ((bool)b.GetComponent<Forester>())
			{
				components.Add(new Forester.ForesterSaveData().Pack(b.GetComponent<Forester>()));
			}
			if ((bool)b.GetComponent<GreatLibrary>())
			{
				components.Add(new GreatLibrary.GreatLibrarySaveData().Pack(b.GetComponent<GreatLibrary>()));
			}
			Stockpile[] stockpiles = b.GetComponents<Stockpile>();
			for (int i = 0; i < stockpiles.Length; i++)
			{
				components.Add(new Stockpile.StockpileSaveData().Pack(stockpiles[i]));
			}
			if ((bool)b.GetComponent<Keep>())
			{
				components.Add(new Keep.KeepSaveData().Pack(b.GetComponent<Keep>()));
			}
			if ((bool)b.GetComponent<Pier>())
			{
				components.Add(new Pier.PierSaveData().Pack(b.GetComponent<Pier>()));
			}
			if ((bool)b.GetComponent<Granary>())
			{
				components.Add(new Granary.GranarySaveData().Pack(b.GetComponent<Granary>()));
			}
			if ((bool)b.GetComponent<CharcoalMaker>())
			{
				components.Add(new CharcoalMaker.CharcoalMakerSaveData().Pack(b.GetComponent<CharcoalMaker>()));
			}
			if ((bool)b.GetComponent<Moat>())
			{
				components.Add(new Moat.MoatSaveData().Pack(b.GetComponent<Moat>()));
			}
			if ((bool)b.GetComponent<Baker>())
			{
				components.Add(new Baker.BakerSaveData().Pack(b.GetComponent<Baker>()));
			}
			if ((bool)b.GetComponent<Blacksmith>())
			{
				components.Add(new Blacksmith.BlacksmithSaveData().Pack(b.GetComponent<Blacksmith>()));
			}
			if ((bool)b.GetComponent<Market>())
			{
				components.Add(new Market.MarketSaveData().Pack(b.GetComponent<Market>()));
			}
			if ((bool)b.GetComponent<Library>())
			{
				components.Add(new Library.LibrarySaveData().Pack(b.GetComponent<Library>()));
			}
			if ((bool)b.GetComponent<DestructionCrew>())
			{
				components.Add(new DestructionCrew.DestructionCrewSaveData().Pack(b.GetComponent<DestructionCrew>()));
			}
			if ((bool)b.GetComponent<Barracks>())
			{
				components.Add(new Barracks.BarracksSaveData().Pack(b.GetComponent<Barracks>()));
			}
			if ((bool)b.GetComponent<ChamberOfWar>())
			{
				components.Add(new ChamberOfWar.ChamberOfWarSaveData().Pack(b.GetComponent<ChamberOfWar>()));
			}
			if ((bool)b.GetComponent<Rubble>())
			{
				components.Add(new Rubble.RubbleSaveData().Pack(b.GetComponent<Rubble>()));
			}
			if ((bool)b.GetComponent<Church>())
			{
				components.Add(new Church.ChurchSaveData().Pack(b.GetComponent<Church>()));
			}
			if ((bool)b.GetComponent<Cemetery>())
			{
				components.Add(new Cemetery.CemeterySaveData().Pack(b.GetComponent<Cemetery>()));
			}
			// Jobs are matched by an else-if chain, so the first type test that succeeds wins; a
			// job matching none of the listed classes is saved as a generic job record.
			for (int j = 0; j < b.jobs.Count; j++)
			{
				Job job = b.jobs[j];
				if (job is HarvesterJob)
				{
					jobs.Add(new HarvesterJob.HarvesterJobSaveData().Pack(job as HarvesterJob));
				}
				else if (job is BuilderJob)
				{
					jobs.Add(new BuilderJob.BuilderJobSaveData().Pack(job as BuilderJob));
				}
				else if (job is FreeResourceGathererJob)
				{
					jobs.Add(new FreeResourceGathererJob.FreeResourceGathererJobSaveData().Pack(job as FreeResourceGathererJob));
				}
				else if (job is DeliveryJob)
				{
					jobs.Add(new DeliveryJob.DeliveryJobSaveData().Pack(job as DeliveryJob));
				}
				else if (job is WoodCutterJob)
				{
					jobs.Add(new WoodCutterJob.WoodCutterJobSaveData().Pack(job as WoodCutterJob));
				}
				else if (job is HealerJob)
				{
					jobs.Add(new HealerJob.HealerJobSaveData().Pack(job as HealerJob));
				}
				else if (job is GraveWorkerJob)
				{
					jobs.Add(new GraveWorkerJob.GraveWorkerJobSaveData().Pack(job as GraveWorkerJob));
				}
				else if (job is FireFighterPro)
				{
					jobs.Add(new FireFighterPro.FireFighterProJobSaveData().Pack(job as FireFighterPro));
				}
				else
				{
					jobs.Add(new Job.GenericJobSaveData().Pack(job));
				}
			}
			guid = b.guid;
			uniqueName = b.UniqueName;
			// Rotation and local offset are read from the first child (the model), while the world
			// position comes from the root, so the building must have at least one child.
			rotation = b.transform.GetChild(0).rotation;
			globalPosition = b.transform.position;
			localPosition = b.transform.GetChild(0).localPosition;
			built = b.built;
			placed = b.placed;
			open = b.open;
			doBuildAnimation = b.doBuildAnimation;
			constructionPaused = b.constructionPaused;
			constructionProgress = b.constructionProgress;
			actualYieldPercentage = b.actualYieldPercentage;
			yieldTimer = b.YieldTimer;
			life = b.Life;
			ModifiedMaxLife = b.ModifiedMaxLife;
			CollectForBuild = b.CollectedForBuild;
			return this;
		}

		/// <summary>
		/// First load stage. The transform is restored before RefreshCachedValues so that cachedPos
		/// and cachedCell describe the loaded location. built is assigned before Open, so the
		/// material refresh inside the Open setter already sees the loaded built state. Open goes
		/// through the property: a saved closed state, differing from the true that Init sets,
		/// fires BroadcastBuildingClose and sets _Disabled. resourceProgress is not saved;
		/// AddBuildResource recomputes it from the collected amount against GetCost.
		/// </summary>
		public override Building Unpack(Building b)
		{
			b.customName = customName;
			b.guid = guid;
			b.transform.position = globalPosition;
			b.transform.GetChild(0).rotation = rotation;
			b.transform.GetChild(0).localPosition = localPosition;
			b.RefreshCachedValues();
			b.built = built;
			b.placed = placed;
			b.Open = open;
			b.doBuildAnimation = doBuildAnimation;
			b.constructionPaused = constructionPaused;
			b.constructionProgress = constructionProgress;
			b.actualYieldPercentage = actualYieldPercentage;
			b.YieldTimer = yieldTimer;
			b.Life = life;
			b.ModifiedMaxLife = ModifiedMaxLife;
			b.AddBuildResource(CollectForBuild);
			return b;
		}

		/// <summary>
		/// Keeps JobSystem registration and the building's own job list in step; the overload takes
		/// a category for builder jobs.
		/// </summary>
		private void AddJob(Building b, Job j) {
			JobSystem.inst.AddNewJob(j);
			b.jobs.Add(j);
		}

		private void AddJob(Building b, Job j, JobCategory category) {
			JobSystem.inst.AddNewJob(j, category);
			b.jobs.Add(j);
		}

		/// <summary>
		/// Second load stage, run after Unpack. Component records are routed to the matching
		/// component by type. Stockpile records are handed out in saved order through stockpileIdx,
		/// so the building must carry at least as many Stockpile components as were packed. Each
		/// job is constructed and registered before its saved state is applied.
		/// </summary>
		public Building UnpackStage2(Building b) {
			int stockpileIdx = 0;
			for (int i = 0; i < components.Count; i++) {
				if (components[i] is Dock.DockSaveData) {
					(components[i] as Dock.DockSaveData).Unpack(b.GetComponent<Dock>());
				}
				if (components[i] is Home.HomeSaveData) {
					(components[i] as Home.HomeSaveData).Unpack(b.GetComponent<Home>());
				} else if (components[i] is Field.FieldSaveData) {
					(components[i] as Field.FieldSaveData).Unpack(b.GetComponent<Field>());
				} else if (components[i] is Upgradeable.UpgradeableSaveData) {
					(components[i] as Upgradeable.UpgradeableSaveData).Unpack(b.GetComponent<Upgradeable>());
				} else if (components[i] is Orchard.OrchardSaveData) {
					(components[i] as Orchard.OrchardSaveData).Unpack(b.GetComponent<Orchard>());
				} else if (components[i] is Quarry.QuarrySaveData) {
					(components[i] as Quarry.QuarrySaveData).Unpack(b.GetComponent<Quarry>());
				} else if (components[i] is IronMine.IronMineSaveData) {
					(components[i] as IronMine.IronMineSaveData).Unpack(b.GetComponent<IronMine>());
				} else if (components[i] is Forester.ForesterSaveData) {
					(components[i] as Forester.ForesterSaveData).Unpack(b.GetComponent<Forester>());
				} else if (components[i] is Stockpile.StockpileSaveData) {
					(components[i] as Stockpile.StockpileSaveData).Unpack(b.GetComponents<Stockpile>()[stockpileIdx++]);
				} else if (components[i] is Keep.KeepSaveData) {
					(components[i] as Keep.KeepSaveData).Unpack(b.GetComponent<Keep>());
				} else if (components[i] is Pier.PierSaveData) {
					(components[i] as Pier.PierSaveData).Unpack(b.GetComponent<Pier>());
				} else if (components[i] is Granary.GranarySaveData) {
					(components[i] as Granary.GranarySaveData).Unpack(b.GetComponent<Granary>());
				} else if (components[i] is CharcoalMaker.CharcoalMakerSaveData) {
					(components[i] as CharcoalMaker.CharcoalMakerSaveData).Unpack(b.GetComponent<CharcoalMaker>());
				} else if (components[i] is Moat.MoatSaveData) {
					(components[i] as Moat.MoatSaveData).Unpack(b.GetComponent<Moat>());
				} else if (components[i] is Baker.BakerSaveData) {
					(components[i] as Baker.BakerSaveData).Unpack(b.GetComponent<Baker>());
				} else if (components[i] is Blacksmith.BlacksmithSaveData) {
					(components[i] as Blacksmith.BlacksmithSaveData).Unpack(b.GetComponent<Blacksmith>());
				} else if (components[i] is Market.MarketSaveData) {
					(components[i] as Market.MarketSaveData).Unpack(b.GetComponent<Market>());
				} else if (components[i] is Library.LibrarySaveData) {
					(components[i] as Library.LibrarySaveData).Unpack(b.GetComponent<Library>());
				} else if (components[i] is DestructionCrew.DestructionCrewSaveData) {
					(components[i] as DestructionCrew.DestructionCrewSaveData).Unpack(b.GetComponent<DestructionCrew>());
				} else if (components[i] is Barracks.BarracksSaveData) {
					(components[i] as Barracks.BarracksSaveData).Unpack(b.GetComponent<Barracks>());
				} else if (components[i] is ChamberOfWar.ChamberOfWarSaveData) {
					(components[i] as ChamberOfWar.ChamberOfWarSaveData).Unpack(b.GetComponent<ChamberOfWar>());
				} else if (components[i] is GreatLibrary.GreatLibrarySaveData) {
					(components[i] as GreatLibrary.GreatLibrarySaveData).Unpack(b.GetComponent<GreatLibrary>());
				} else if (components[i] is Rubble.RubbleSaveData) {
					(components[i] as Rubble.RubbleSaveData).Unpack(b.GetComponent<Rubble>());
				} else if (components[i] is Church.ChurchSaveData) {
					(components[i] as Church.ChurchSaveData).Unpack(b.GetComponent<Church>());
				} else if (components[i] is Cemetery.CemeterySaveData) {
					(components[i] as Cemetery.CemeterySaveData).Unpack(b.GetComponent<Cemetery>());
				}
			}
			// Gatherer and grave worker jobs are rebuilt with _consumeOnPickup false, and delivery
			// jobs with null endpoints; the unpacked record supplies the rest.
			foreach (object job in jobs) {
				Job job2 = null;
				if (job is HarvesterJob.HarvesterJobSaveData) {
					job2 = new HarvesterJob(b);
					AddJob(b, job2);
					(job as HarvesterJob.HarvesterJobSaveData).Unpack(job2 as HarvesterJob);
				} else if (job is BuilderJob.BuilderJobSaveData) {
					job2 = new BuilderJob(b);
					AddJob(b, job2, JobCategory.Builders);
					(job as BuilderJob.BuilderJobSaveData).Unpack(job2 as BuilderJob);
				} else if (job is FreeResourceGathererJob.FreeResourceGathererJobSaveData) {
					job2 = new FreeResourceGathererJob(b, _consumeOnPickup: false);
					AddJob(b, job2);
					(job as FreeResourceGathererJob.FreeResourceGathererJobSaveData).Unpack(job2 as FreeResourceGathererJob);
				} else if (job is WoodCutterJob.WoodCutterJobSaveData) {
					job2 = new WoodCutterJob(b);
					AddJob(b, job2);
					(job as WoodCutterJob.WoodCutterJobSaveData).Unpack(job2 as WoodCutterJob);
				} else if (job is HealerJob.HealerJobSaveData) {
					job2 = new HealerJob(b);
					AddJob(b, job2);
					(job as HealerJob.HealerJobSaveData).Unpack(job2 as HealerJob);
				} else if (job is GraveWorkerJob.GraveWorkerJobSaveData) {
					job2 = new GraveWorkerJob(b, _consumeOnPickup: false);
					AddJob(b, job2);
					(job as GraveWorkerJob.GraveWorkerJobSaveData).Unpack(job2 as GraveWorkerJob);
				} else if (job is DeliveryJob.DeliveryJobSaveData) {
					job2 = new DeliveryJob(b, null, null);
					AddJob(b, job2);
					(job as DeliveryJob.DeliveryJobSaveData).Unpack(job2 as DeliveryJob);
				} else if (job is FireFighterPro.FireFighterProJobSaveData) {
					job2 = new FireFighterPro(b);
					AddJob(b, job2);
					(job as FireFighterPro.FireFighterProJobSaveData).Unpack(job2 as FireFighterPro);
				} else if (job is Job.GenericJobSaveData) {
					job2 = new Job(b);
					AddJob(b, job2);
					(job as Job.GenericJobSaveData).Unpack(job2);
				}
			}
			// For a built building, leftover effects are cleared and resource providers
			// re-registered (skipping any already present). Components may adjust jobs through
			// OnValidateJobs, and surplus jobs are then removed from the front. Example:
			// WorkersForFullYield 2 with 4 loaded jobs removes jobs[0] twice, keeping the last
			// two.
			if (built) {
				b.KillEffects();
				b.AddAllResourceProviders();
				if (b.WorkersForFullYield != b.jobs.Count) {
					b.SendMessage("OnValidateJobs", b, SendMessageOptions.DontRequireReceiver);
				}
				while (b.WorkersForFullYield < b.jobs.Count) {
					JobSystem.inst.RemoveJob(b.jobs[0]);
					b.jobs.RemoveAt(0);
				}
			}
			// Every building gets OnFinishedLoad. After it, a built building is topped up to
			// WorkersForFullYield: 1 loaded job with a target of 3 adds 2 generic jobs. Materials
			// are refreshed last, since built, open and Life are only now final.
			b.SendMessage("OnFinishedLoad", SendMessageOptions.DontRequireReceiver);
			if (built) {
				b.TryAddJobs();
			}
			b.UpdateMaterialSelection();
			return b;
		}
	}

	/// <summary>
	/// Set to a new value by Init and overwritten from the save on load.
	/// </summary>
	public Guid guid;

	public string[] placementSounds;

	public string[] SelectionSounds;

	/// <summary>
	/// Cleared on every yield tick and set only by DoYield, so it is true just for the tick in
	/// which a yield fired.
	/// </summary>
	[HideInInspector]
	public bool StartedNewYieldThisFrame = true;

	public JobCategory JobCategory = JobCategory.Undefined;

	public string UniqueName = "<INSERT UNIQUE NAME>";

	/// <summary>
	/// These hashes are filled by SetUpHashes from the strings and are not saved; Init recomputes
	/// them.
	/// </summary>
	internal int uniqueNameHash;

	/// <summary>
	/// Null until OnPlacement fills it with FriendlyName, or until a save restores it.
	/// </summary>
	internal string customName;

	public string CategoryName = "<INSERT CATEGORY, IF ANY>";

	internal int categoryHash;

	/// <summary>
	/// Localization keys are built from UniqueName by GenerateLocalizationKeys in Awake; the
	/// getters rebuild them if they are empty.
	/// </summary>
	private string buildingFriendlyNameLocalizationKey;

	/// <summary>
	/// When non-empty, this text replaces the localized description.
	/// </summary>
	private string descOverride;

	private string buildingDescriptionLocalizationKey;

	private string buildingThoughtOnBuiltLocalizationKey;

	public GameObject DisplayModel;

	public bool SubStructure;

	public string skillUsed = string.Empty;

	internal int skillUsedHash;

	/// <summary>
	/// Base cost. Most callers read it through GetCost, which applies modes and upgrades;
	/// OnPlacement's cheat and free-building paths add this raw value instead.
	/// </summary>
	[SerializeField]
	private ResourceAmount Cost;

	/// <summary>
	/// One entry per promise, with its villager. TotalPromisedBuildResources is kept equal to their
	/// sum by PromiseResources and EndPromise.
	/// </summary>
	private List<PromisedBuildResource> PromisedBuildResources = new List<PromisedBuildResource>();

	public Vector3 size = new Vector3(1f, 1f, 1f);

	public ResourceAmount CollectedForBuild;

	public ResourceAmount TotalPromisedBuildResources;

	public bool Stackable;

	public int StackHeight;

	public float BuildShaderMinYAdjustment;

	public float BuildShaderMaxYAdjustment;

	public Assets.ObjectHighlighter highlight;

	/// <summary>
	/// True when Yield has any positive amount. It is computed in Init and must be true for yield
	/// to accumulate.
	/// </summary>
	private bool hasYield;

	public Transform[] personPositions;

	private bool built;

	private bool placed;

	public DragPlacementMode dragPlacementMode;

	public bool ignoreRoadCoverageForPlacement;

	public bool useSharedMaterialIfPossible;

	public bool showHappinessOverlay;

	/// <summary>
	/// Filled by RefreshCachedValues at placement and on load. GetCell and GetPositionForPerson
	/// fall back to a world lookup while the cell is null.
	/// </summary>
	internal Cell cachedCell;

	internal Vector3 cachedPos;

	internal bool constructionPaused;

	public bool BuildersRequiredOnLocation;

	public ResourceAmount Yield;

	/// <summary>
	/// Fraction of one full yield earned so far in the current interval, weighted by worker
	/// percent; DoYield and ResetYield set it back to 0.
	/// </summary>
	internal float actualYieldPercentage;

	/// <summary>
	/// Incremented by OnAssigned and decremented by OnUnAssigned; it can differ from the number of
	/// jobs.
	/// </summary>
	internal int WorkersAllocated;

	private float YieldTimer;

	/// <summary>
	/// Mean fraction of the non-gold cost collected so far. Construction progress only moves toward
	/// this value, so building stalls until materials arrive.
	/// </summary>
	private float resourceProgress;

	/// <summary>
	/// Runs from 0 to 1; reaching 1 finishes construction.
	/// </summary>
	[HideInInspector]
	public float constructionProgress;

	public bool allowOverAndUnderAqueducts;

	public bool PauseYield;

	public List<MeshRenderer> meshesRequiringOutline = new List<MeshRenderer>();

	public List<SkinnedMeshRenderer> skinnedMeshesRequiringOutline = new List<SkinnedMeshRenderer>();

	/// <summary>
	/// When false, Shutdown still clears the local job list but does not remove the jobs from
	/// JobSystem.
	/// </summary>
	internal bool destroyedWhileInPlay = true;

	/// <summary>
	/// Set to Time.time when the building is placed, not when construction finishes.
	/// </summary>
	public float builtTime = float.NegativeInfinity;

	private float maxDamageRadius = 1.5f;

	/// <summary>
	/// Parallel list with fullMaterial: index i of one belongs to index i of the other, and both
	/// are filled together in Init.
	/// </summary>
	internal List<Renderer> renderersWithBuildingShader = new List<Renderer>();

	internal List<Material> fullMaterial = new List<Material>();

	private bool open = true;

	/// <summary>
	/// Holds the last value passed to SetValid, so material writes happen only when it changes.
	/// </summary>
	private bool valid_material = true;

	public bool doBuildAnimation = true;

	/// <summary>
	/// The footprint stays at -1 until BakeBoundingFootprint runs during OnPlacement.
	/// </summary>
	private int footprintMinX = -1;

	private int footprintMaxX = -1;

	private int footprintMinZ = -1;

	private int footprintMaxZ = -1;

	private List<OneOffEffect> buildEffects = new List<OneOffEffect>(10);

	public float fireChance = 0.5f;

	/// <summary>
	/// Seconds a full crew of BuildAllowedWorkers takes to build. A negative value makes
	/// UpdateConstruction finish the building at once.
	/// </summary>
	public float BuildTimeAtMax = 5f;

	public int BuildAllowedWorkers = 5;

	public float YieldInterval = 5f;

	public int WorkersForFullYield = 1;

	public float YieldIntervalMod = 1f;

	internal List<Job> jobs = new List<Job>();

	private SfxHandle buildSound = new SfxHandle();

	/// <summary>
	/// Compared against categoryHash to recognise castle blocks, gates and projectile toppers.
	/// </summary>
	private int castleblockHash = "castleblock".GetHashCode();

	private int projectiletopperHash = "projectiletopper".GetHashCode();

	private int gateHash = "gate".GetHashCode();

	private List<OneOffEffect> upgradeFX = new List<OneOffEffect>();

	public float Life = 1f;

	public float ModifiedMaxLife = 1f;

	public float MaxLife = 1f;

	/// <summary>
	/// xyz hold the first hit position and w grows with hits and shrinks with repairs; the vector
	/// is tweened into the shader's _BreakPoint.
	/// </summary>
	private Vector4 firstHit = Vector4.zero;

	/// <summary>
	/// Counts employed workers whose squared distance to cachedPos is below 2 (a distance under
	/// about 1.41) and returns true as soon as the count reaches num. If no one is that close it
	/// returns false, even when num is 0.
	/// </summary>
	internal bool AreWorkersNear(int num) {
		float num2 = 2f;
		int num3 = 0;
		for (int i = 0; i < jobs.Count; i++) {
			if (jobs[i].HasEmployee()) {
				float num4 = Mathff.DistSqrd(jobs[i].Employee.pos, cachedPos);
				if (num4 < num2) {
					num3++;
					if (num3 >= num) {
						return true;
					}
				}
			}
		}
		return false;
	}

	[HideInInspector]
	public string FriendlyName
	{
		get
		{
			if (string.IsNullOrEmpty(buildingFriendlyNameLocalizationKey))
			{
				GenerateLocalizationKeys();
			}
			return I2.Loc.LocalizationManager.GetTranslation(buildingFriendlyNameLocalizationKey);
		}
	}

	[HideInInspector]
	public string Description
	{
		get
		{
			if (string.IsNullOrEmpty(buildingDescriptionLocalizationKey))
			{
				GenerateLocalizationKeys();
			}
			// A non-empty override takes precedence over the localized description.
			return (!string.IsNullOrEmpty(descOverride)) ? descOverride : I2.Loc.LocalizationManager.GetTranslation(buildingDescriptionLocalizationKey);
		}
		set
		{
			descOverride = value;
		}
	}

	[HideInInspector]
	public string ThoughtOnBuilt
	{
		get
		{
			if (string.IsNullOrEmpty(buildingThoughtOnBuiltLocalizationKey))
			{
				GenerateLocalizationKeys();
			}
			return I2.Loc.LocalizationManager.GetTranslation(buildingThoughtOnBuiltLocalizationKey);
		}
	}

	public Building()
	{
	}

	/// <summary>
	/// Both the free-building flag and creative BuildForFree return an empty amount. With
	/// ImprovedConstruction, truncated reductions of 10% of tree and 5% of stone are taken, each at
	/// least 1, and any type that cost something stays at least 1. Example: Tree 25 loses 2, giving
	/// 23; Stone 10 loses 1, giving 9; Tree 1 drops to 0 and is raised back to 1. The reduced-cost
	/// flag halves whatever result the earlier steps produced.
	/// </summary>
	public ResourceAmount GetCost()
	{
		if (StreamerEffects.Flag_FreeBuilding)
		{
			return default(ResourceAmount);
		}
		if (Player.inst.IsCreativeModeOptionOn(Player.CreativeOptions.BuildForFree))
		{
			return default(ResourceAmount);
		}
		ResourceAmount result;
		if (Player.inst.HasUpgrade(Player.UpgradeType.ImprovedConstruction))
		{
			ResourceAmount cost = Cost;
			float num = (Cost.Get(FreeResourceType.Tree) <= 0) ? 0f : Mathff.Max(1f, (float)Cost.Get(FreeResourceType.Tree) * 0.1f);
			float num2 = (Cost.Get(FreeResourceType.Stone) <= 0) ? 0f : Mathff.Max(1f, (float)Cost.Get(FreeResourceType.Stone) * 0.05f);
			cost.Set(FreeResourceType.Tree, Cost.Get(FreeResourceType.Tree) - (int)num);
			cost.Set(FreeResourceType.Stone, Cost.Get(FreeResourceType.Stone) - (int)num2);
			if (Cost.Get(FreeResourceType.Stone) > 0)
			{
				cost.Set(FreeResourceType.Stone, (int)Mathff.Max(1f, cost.Get(FreeResourceType.Stone)));
			}
			if (Cost.Get(FreeResourceType.Tree) > 0)
			{
				cost.Set(FreeResourceType.Tree, (int)Mathff.Max(1f, cost.Get(FreeResourceType.Tree)));
			}
			result = cost;
		}
		else
		{
			result = Cost;
		}
		if (StreamerEffects.Flag_BuildingCostsReduced)
		{
			result *= 0.5f;
		}
		return result;
	}

	public void SetUpHashes()
	{
		uniqueNameHash = UniqueName.GetHashCode();
		categoryHash = CategoryName.GetHashCode();
		skillUsedHash = skillUsed.GetHashCode();
	}

	public void Awake()
	{
		GenerateLocalizationKeys();
	}

	private void GenerateLocalizationKeys()
	{
		buildingFriendlyNameLocalizationKey = string.Format("Building {0} FriendlyName", UniqueName);
		buildingDescriptionLocalizationKey = string.Format("Building {0} Description", UniqueName);
		buildingThoughtOnBuiltLocalizationKey = string.Format("Building {0} ThoughtOnBuilt", UniqueName);
	}

	/// <summary>
	/// Resets a building to a fresh unplaced state. Renderer and outline discovery are guarded by
	/// empty-list checks, so they run only the first time for each instance. Later calls reuse the
	/// collected renderers and material instances without resetting their shader values.
	/// </summary>
	public void Init()
	{
		SetUpHashes();
		guid = Guid.NewGuid();
		Life = (ModifiedMaxLife = MaxLife);
		showHappinessOverlay = false;
		built = false;
		placed = false;
		open = true;
		constructionPaused = false;
		constructionProgress = 0f;
		resourceProgress = 0f;
		firstHit = Vector4.zero;
		jobs.Clear();
		CollectedForBuild = default(ResourceAmount);
		TotalPromisedBuildResources = default(ResourceAmount);
		PromisedBuildResources.Clear();
		if (renderersWithBuildingShader.Count <= 0)
		{
			Renderer[] componentsInChildren = base.transform.GetComponentsInChildren<Renderer>(includeInactive: true);
			foreach (Renderer renderer in componentsInChildren)
			{
				// The shader is checked on sharedMaterial so that only matching renderers get a
				// per-renderer instance through .material. These instances are destroyed in
				// OnDestroy.
				if (renderer.sharedMaterial.shader.name == "Custom/Building")
				{
					Material material = renderer.material;
					material.SetFloat("_Disabled", 0f);
					material.SetFloat("_Invalid", 0f);
					material.SetFloat("_WallProgress", 1f);
					material.SetFloat("_MinHeight", float.MinValue);
					material.SetFloat("_MaxHeight", float.MaxValue);
					material.SetVector("_BreakPoint", Vector4.zero);
					material.SetVector("_BreakOffset", Vector4.zero);
					material.SetFloat("_MinYAdjustment", BuildShaderMinYAdjustment);
					material.SetFloat("_MaxYAdjustment", BuildShaderMaxYAdjustment);
					renderersWithBuildingShader.Add(renderer);
					fullMaterial.Add(material);
				}
			}
		}
		UpdateMaterialSelection();
		SendMessage("OnInit", SendMessageOptions.DontRequireReceiver);
		// Colliders stay off until OnPlacement switches them on.
		BroadcastMessage("EnableColliders", false, SendMessageOptions.DontRequireReceiver);
		// Only direct children of the model are scanned. Skinned meshes that carry a Cloth
		// component are left out of outlining.
		if (meshesRequiringOutline.Count <= 0)
		{
			Transform child = base.transform.GetChild(0);
			for (int j = 0; j < child.childCount; j++)
			{
				MeshRenderer component = child.GetChild(j).GetComponent<MeshRenderer>();
				if ((bool)component)
				{
					meshesRequiringOutline.Add(component);
				}
				SkinnedMeshRenderer component2 = child.GetChild(j).GetComponent<SkinnedMeshRenderer>();
				Cloth component3 = child.GetChild(j).GetComponent<Cloth>();
				if ((bool)component2 && component3 == null)
				{
					skinnedMeshesRequiringOutline.Add(component2);
				}
			}
		}
		highlight = Assets.ObjectHighlighter.SetupOutlines(base.gameObject, meshesRequiringOutline, skinnedMeshesRequiringOutline);
		hasYield = false;
		for (int k = 0; k < (int)FreeResourceType.NumTypes; k++)
		{
			if (Yield.Get((FreeResourceType)k) > 0)
			{
				hasYield = true;
				break;
			}
		}
	}

	/// <summary>
	/// Colliders are disabled and per-building registrations released before the base disable logic
	/// runs.
	/// </summary>
	public override void OnDisableInternal()
	{
		BroadcastMessage("EnableColliders", false, SendMessageOptions.DontRequireReceiver);
		Shutdown();
		base.OnDisableInternal();
	}

	/// <summary>
	/// Resource providers are removed only when the building is built, matching
	/// AddAllResourceProviders, which runs only on completion or on load of a built building.
	/// </summary>
	private void Shutdown()
	{
		if (highlight != null)
		{
			highlight.Release();
		}
		Player.inst.buildingDamageAnimator.CleanUp(base.transform.GetChild(0));
		SendMessage("OnShutdown", SendMessageOptions.DontRequireReceiver);
		IResourceProvider[] components = GetComponents<IResourceProvider>();
		if (built)
		{
			for (int i = 0; i < components.Length; i++)
			{
				FreeResourceManager.inst.RemoveResourceProvider(components[i]);
			}
		}
		if (destroyedWhileInPlay)
		{
			for (int j = 0; j < jobs.Count; j++)
			{
				JobSystem.inst.RemoveJob(jobs[j]);
			}
		}
		jobs.Clear();
		KillEffects();
	}

	/// <summary>
	/// The per-renderer material instances made in Init are destroyed here. The true argument
	/// allows asset destruction.
	/// </summary>
	private void OnDestroy()
	{
		KillEffects();
		for (int i = 0; i < fullMaterial.Count; i++)
		{
			DestroyImmediate(fullMaterial[i], true);
		}
		fullMaterial.Clear();
	}

	/// <summary>
	/// The result is truncated: with 100 seconds of summer plus easy winter and a 7.5 second total
	/// interval, 13.33 becomes 13 cycles.
	/// </summary>
	public int CyclesPerYear()
	{
		return (int)((Weather.inst.SummerTime + Weather.inst.WinterTimeEasy) / GetTotalYieldInterval());
	}

	/// <summary>
	/// The slot is chosen by the index of the person's job. A person with no job here gets index
	/// -1, which clamps to slot 0. With no slot, or a null slot, the cell centre at terrain height
	/// is used. A result on a cell with landMassIdx -1 is moved to the centre of a surrounding
	/// cell, searched out to 5, that has a land mass.
	/// </summary>
	public Vector3 GetPositionForPerson(Villager person)
	{
		int num = -1;
		for (int i = 0; i < jobs.Count; i++) {
			if (jobs[i].HasEmployee() && jobs[i].Employee.guid == person.guid) {
				num = i;
				break;
			}
		}
		Cell cell = (!(cachedCell != null)) ? World.inst.GetCellData(base.transform.position) : cachedCell;
		Vector3 position = cell.Center;
		bool flag = true;
		if (personPositions.Length > 0)
		{
			Transform transform = personPositions[Mathf.Clamp(num, 0, personPositions.Length - 1)];
			if (transform != null)
			{
				flag = false;
				position = transform.position;
			}
		}
		if (flag)
		{
			position.y = World.GetCellHeightPos(cell).y;
		}
		Cell cellDataClamped = World.inst.GetCellDataClamped(position);
		if (cellDataClamped.landMassIdx == -1)
		{
			cellDataClamped = World.inst.FindMatchingSurroundingCell(cellDataClamped, includeSelf: false, 5, (Cell c) => c.landMassIdx != -1);
			position = cellDataClamped.Center;
		}
		return position;
	}

	/// <summary>
	/// Returns false for an index past the end, not an exception.
	/// </summary>
	internal bool VerifyJobIs<T>(int v) {
		if (v < jobs.Count) {
			return jobs[v] is T;
		}
		return false;
	}

	/// <summary>
	/// Replacing an existing slot unregisters the old job, registers the new one and moves its
	/// employee across. An index at or past Count appends to the end instead of placing the job at
	/// that index.
	/// </summary>
	internal void SetAndAddJob(int idx, Job job) {
		if (idx < jobs.Count) {
			Villager employee = jobs[idx].Employee;
			JobSystem.inst.RemoveJob(jobs[idx]);
			jobs[idx] = job;
			JobSystem.inst.AddNewJob(jobs[idx]);
			if (employee != null) {
				jobs[idx].AssignEmployee(employee);
			}
		} else {
			jobs.Add(job);
			JobSystem.inst.AddNewJob(job);
		}
	}

	string IEmployer.GetUsedSkill()
	{
		return skillUsed;
	}

	public bool IsBuilt()
	{
		return built;
	}

	public bool IsPlaced()
	{
		return placed;
	}

	/// <summary>
	/// Setting the current value does nothing. A change broadcasts, updates _Disabled on every
	/// instance material and reselects materials.
	/// </summary>
	public bool Open
	{
		get
		{
			return open;
		}
		set
		{
			if (value != open)
			{
				// The broadcast is chosen by the new value, before the change is applied.
				if (value)
				{
					Player.inst.BroadcastBuildingOpen(this);
				}
				else
				{
					Player.inst.BroadcastBuildingClose(this);
				}
				open = value;
				for (int i = 0; i < fullMaterial.Count; i++)
				{
					fullMaterial[i].SetFloat("_Disabled", (!open) ? 1 : 0);
				}
				UpdateMaterialSelection();
			}
		}
	}

	/// <summary>
	/// Each shader renderer gets the shared material for its land mass when CanUseUniMaterial
	/// allows it, and otherwise its own instance from the parallel list.
	/// </summary>
	public void UpdateMaterialSelection()
	{
		for (int i = 0; i < renderersWithBuildingShader.Count; i++)
		{
			if (CanUseUniMaterial())
			{
				renderersWithBuildingShader[i].material = World.GetUniMaterialFor(LandMass());
			}
			else
			{
				renderersWithBuildingShader[i].material = fullMaterial[i];
			}
		}
	}

	/// <summary>
	/// Any closure, damage, happiness overlay or unfinished construction forces the instance
	/// materials, because those states are shown through per-building shader values.
	/// </summary>
	private bool CanUseUniMaterial()
	{
		return open && built && Life >= ModifiedMaxLife && !showHappinessOverlay && useSharedMaterialIfPossible;
	}

	public bool IsOpen()
	{
		return open;
	}

	/// <summary>
	/// The worker is sent to the position its job index maps to in personPositions.
	/// </summary>
	public void OnAssigned(Villager p)
	{
		WorkersAllocated++;
		p.SetWorkPosition(GetPositionForPerson(p));
	}

	public void OnUnAssigned()
	{
		WorkersAllocated--;
	}

	public int LandMass()
	{
		return GetCell().landMassIdx;
	}

	public JobCategory GetJobCategory()
	{
		return JobCategory;
	}

	/// <summary>
	/// Feeds the renderers' current world-space vertical bounds to the shader's height range.
	/// </summary>
	public void UpdateShaderHeight()
	{
		for (int i = 0; i < renderersWithBuildingShader.Count; i++)
		{
			fullMaterial[i].SetFloat("_MinHeight", renderersWithBuildingShader[i].bounds.min.y);
			fullMaterial[i].SetFloat("_MaxHeight", renderersWithBuildingShader[i].bounds.max.y);
		}
	}

	public void SetScaffoldOverride(bool on)
	{
		for (int i = 0; i < fullMaterial.Count; i++)
		{
			fullMaterial[i].SetFloat("_ScaffoldMaxOverride", (!on) ? 0 : 1);
		}
	}

	public void SetValid(bool valid)
	{
		if (valid_material != valid)
		{
			valid_material = valid;
			for (int i = 0; i < fullMaterial.Count; i++)
			{
				fullMaterial[i].SetFloat("_Invalid", (!valid) ? 1 : 0);
			}
		}
	}

	/// <summary>
	/// Uses a 0.001 tolerance, so float sizes that match after rounding still count as square.
	/// </summary>
	public bool IsSquare()
	{
		return Mathf.Abs(size.x - size.z) < 0.001f;
	}

	/// <summary>
	/// Offsets run over size.x by size.z cells from the snapped root position. Non-square
	/// footprints rotate the offsets by the model rotation; square ones always extend along +x and
	/// +z. Example: a 2x3 footprint turned 90 degrees about Y maps offset (0,0,2) to (2,0,0) and
	/// (1,0,0) to (0,0,-1). It covers x 0..2 and z -1..0 around the root. Cells off the map are
	/// skipped.
	/// </summary>
	public void ForEachTileInBounds(EvaluateCell Func)
	{
		Vector3 vector = World.inst.SnapToGrid2DR(base.transform.position);
		Transform child = base.transform.GetChild(0);
		int num = Mathf.RoundToInt(size.x);
		int num2 = Mathf.RoundToInt(size.z);
		for (int i = 0; i < num; i++)
		{
			for (int j = 0; j < num2; j++)
			{
				Vector3 vector2 = new Vector3(i, 0f, j);
				if (!IsSquare())
				{
					vector2 = child.transform.rotation * vector2;
				}
				int num3 = Mathf.RoundToInt(vector.x + vector2.x);
				int num4 = Mathf.RoundToInt(vector.z + vector2.z);
				Cell cellData = World.inst.GetCellData(num3, num4);
				if (cellData != null)
				{
					Func(num3, num4, cellData);
				}
			}
		}
	}

	/// <summary>
	/// The absolute values give axis-aligned extents: size (2,1,3) turned 90 degrees gives (3,1,2).
	/// </summary>
	public Vector3 GetBounds()
	{
		Vector3 vector = base.transform.GetChild(0).transform.rotation * size;
		return new Vector3(Mathf.Abs(vector.x), Mathf.Abs(vector.y), Mathf.Abs(vector.z));
	}

	/// <summary>
	/// Returns the values baked at placement, or -1 for each value if BakeBoundingFootprint has not
	/// run.
	/// </summary>
	public void GetBoundingFootprint(out int minX, out int minZ, out int maxX, out int maxZ)
	{
		minX = footprintMinX;
		maxX = footprintMaxX;
		minZ = footprintMinZ;
		maxZ = footprintMaxZ;
	}

	/// <summary>
	/// The far corner is the root grid cell plus the (size-1) vector, rotated for non-square sizes.
	/// The two corners are sorted into min and max and then clamped to the grid. Example: root
	/// (10,10), size 2x3 turned 90 degrees, gives corner (12,9), min (10,9) and max (12,10).
	/// </summary>
	public void CalculateBoundingFootprint(out int minX, out int minZ, out int maxX, out int maxZ)
	{
		Vector3 vector = (!IsSquare()) ? (base.transform.GetChild(0).transform.rotation * new Vector3(size.x - 1f, 0f, size.z - 1f)) : new Vector3(size.x - 1f, 0f, size.z - 1f);
		World.inst.ToGridCoord(base.transform.position, out int x, out int z);
		int num = x + Mathf.RoundToInt(vector.x);
		int num2 = z + Mathf.RoundToInt(vector.z);
		minX = ((x <= num) ? x : num);
		minZ = ((z <= num2) ? z : num2);
		maxX = ((x >= num) ? x : num);
		maxZ = ((z >= num2) ? z : num2);
		minX = Mathf.Max(minX, 0);
		minZ = Mathf.Max(minZ, 0);
		maxX = Mathf.Min(maxX, World.inst.GridWidth - 1);
		maxZ = Mathf.Min(maxZ, World.inst.GridHeight - 1);
	}

	public void BakeBoundingFootprint()
	{
		CalculateBoundingFootprint(out footprintMinX, out footprintMinZ, out footprintMaxX, out footprintMaxZ);
	}

	internal void RefreshCachedValues() {
		cachedPos = base.transform.position;
		cachedCell = World.inst.GetCellData(cachedPos);
	}

	/// <summary>
	/// Marks placement, bakes the footprint and enables colliders. Build effects are spawned only
	/// when no progress exists yet, which excludes a resumed build. A cost with no stone or tree
	/// sets resourceProgress to 1, so construction needs no deliveries. The shift cheat and the
	/// free-building flag add the raw Cost, and the reduced-cost flag adds half of it. Without the
	/// build animation the building completes at once.
	/// </summary>
	public void OnPlacement()
	{
		if (customName == null)
		{
			customName = FriendlyName;
		}
		RefreshCachedValues();
		placed = true;
		builtTime = Time.time;
		BakeBoundingFootprint();
		SendMessage("OnBuildingPlacement", SendMessageOptions.DontRequireReceiver);
		BroadcastMessage("EnableColliders", true, SendMessageOptions.DontRequireReceiver);
		for (int i = 0; i < renderersWithBuildingShader.Count; i++)
		{
			fullMaterial[i].SetFloat("_WallProgress", constructionProgress);
			fullMaterial[i].SetFloat("_MinHeight", renderersWithBuildingShader[i].bounds.min.y);
			fullMaterial[i].SetFloat("_MaxHeight", renderersWithBuildingShader[i].bounds.max.y);
		}
		if (constructionProgress <= 0f) {
			ForEachTileInBounds((x, z, cell) => {
				OneOffEffect oneOffEffect = EffectsMan.inst.BuildEffect.CreateAndPlay(new Vector3(x, base.transform.position.y, z));
				oneOffEffect.AllowRelease = true;
				buildEffects.Add(oneOffEffect);
			});
		}
		if (GetCost().Get(FreeResourceType.Stone) == 0 && GetCost().Get(FreeResourceType.Tree) == 0)
		{
			resourceProgress = 1f;
		}
		if ((KeyboardControl.inst.CheatsEnabled || Application.isEditor) && (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift)))
		{
			AddBuildResource(Cost);
		}
		if (StreamerEffects.Flag_FreeBuilding)
		{
			AddBuildResource(Cost);
		}
		if (StreamerEffects.Flag_BuildingCostsReduced)
		{
			AddBuildResource(Cost * 0.5f);
		}
		if (!doBuildAnimation)
		{
			for (int j = 0; j < fullMaterial.Count; j++)
			{
				fullMaterial[j].SetFloat("_WallProgress", 1f);
			}
			CompleteBuild();
			KillEffects();
		}
		else
		{
			GameUI.inst.UpdateVisibilityForSelectedCellUI();
		}
	}

	public Cell GetCell()
	{
		return (cachedCell != null) ? cachedCell : World.inst.GetCellData(base.transform.position);
	}

	/// <summary>
	/// Returns the highest well protection over the building's own cell and every cell in the baked
	/// footprint.
	/// </summary>
	public float GetMaxWellProtection()
	{
		GetBoundingFootprint(out int minX, out int minZ, out int maxX, out int maxZ);
		minX = Mathff.Clamp(minX, 0, World.inst.GridWidth - 1);
		minZ = Mathff.Clamp(minZ, 0, World.inst.GridWidth - 1);
		maxX = Mathff.Clamp(maxX, 0, World.inst.GridHeight - 1);
		maxZ = Mathff.Clamp(maxZ, 0, World.inst.GridHeight - 1);
		float num = Well.GetProtectionPercentageOfCell(GetCell());
		for (int i = minZ; i <= maxZ; i++)
		{
			for (int j = minX; j <= maxX; j++)
			{
				float protectionPercentageOfCell = Well.GetProtectionPercentageOfCell(World.inst.GetCellData(j, i));
				if (protectionPercentageOfCell > num)
				{
					num = protectionPercentageOfCell;
				}
			}
		}
		return num;
	}

	public float GetTotalYieldInterval()
	{
		return YieldInterval * YieldIntervalMod;
	}

	/// <summary>
	/// With no required workers the result is 1; otherwise it is allocated over required (1 of 3
	/// gives 0.333) and can exceed 1.
	/// </summary>
	public float GetWorkerPercent()
	{
		return (WorkersForFullYield != 0) ? ((float)WorkersAllocated / (float)WorkersForFullYield) : 1f;
	}

	/// <summary>
	/// Averages the skill of employed workers only; with no employees it returns 0.
	/// </summary>
	public float GetAvgSkill()
	{
		float num = 0f;
		int num2 = 0;
		for (int i = 0; i < jobs.Count; i++)
		{
			if (jobs[i].HasEmployee())
			{
				num += jobs[i].Employee.FindSkill(skillUsedHash);
				num2++;
			}
		}
		return (num2 > 0) ? (num / (float)num2) : 0f;
	}

	public bool DoSkillBonus()
	{
		return GetAvgSkill() > 0.5f;
	}

	/// <summary>
	/// Each non-gold type with a positive cost adds collected over cost, and the sum is divided by
	/// the number of such types. Ratios are not capped. Example: cost Tree 20 and Stone 10, with
	/// Tree 10 and Stone 10 collected, gives (0.5 + 1) / 2 = 0.75. A cost with no counted types
	/// gives 1.
	/// </summary>
	public void AddBuildResource(ResourceAmount amount)
	{
		CollectedForBuild.Add(amount);
		ResourceAmount cost = GetCost();
		ResourceAmount collectedForBuild = CollectedForBuild;
		int num = 0;
		resourceProgress = 0f;
		for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
		{
			FreeResourceType freeResourceType = (FreeResourceType)i;
			if (cost.Get(freeResourceType) > 0 && freeResourceType != FreeResourceType.Gold)
			{
				resourceProgress += (float)collectedForBuild.Get(freeResourceType) / (float)cost.Get(freeResourceType);
				num++;
			}
		}
		if (num > 0)
		{
			resourceProgress /= (float)num;
		}
		else
		{
			resourceProgress = 1f;
		}
	}

	public bool HasEnoughToBuild()
	{
		return CollectedForBuild >= GetCost();
	}

	public void PromiseResources(FreeResourceType type, int num, Villager villager)
	{
		ResourceAmount amount = ResourceAmount.Make(type, num);
		PromisedBuildResources.Add(new PromisedBuildResource
		{
			amount = amount,
			promiser = villager
		});
		TotalPromisedBuildResources.Add(amount);
	}

	/// <summary>
	/// All of the villager's promises are summed and subtracted together from the total, then
	/// removed from the list.
	/// </summary>
	public void EndPromise(Villager villager)
	{
		List<PromisedBuildResource> list = PromisedBuildResources.Where((PromisedBuildResource x) => x.promiser == villager).ToList();
		TotalPromisedBuildResources.TrySubtract(list.Aggregate(default(ResourceAmount), delegate(ResourceAmount sum, PromisedBuildResource next) {
			sum.Add(next.amount);
			return sum;
		}));
		foreach (PromisedBuildResource item in list)
		{
			PromisedBuildResources.Remove(item);
		}
	}

	/// <summary>
	/// Subtracts collected and promised amounts from the modified cost and always zeroes gold, so
	/// gold never counts as needed for construction.
	/// </summary>
	public ResourceAmount ResourcesNeededToFinishConstruction()
	{
		ResourceAmount resourceAmount = default(ResourceAmount);
		resourceAmount = new ResourceAmount();
		resourceAmount.Add(TotalPromisedBuildResources);
		resourceAmount.Add(CollectedForBuild);
		ResourceAmount cost = GetCost();
		ResourceAmount result = cost - resourceAmount;
		result.Set(FreeResourceType.Gold, 0);
		return result;
	}

	public ResourceAmount ResourcesNotCollected()
	{
		return GetCost() - CollectedForBuild;
	}

	/// <summary>
	/// Values at or above 1 mean the interval has passed; DoYield runs once YieldTimer exceeds the
	/// interval.
	/// </summary>
	public float GetYieldProgress()
	{
		return YieldTimer / GetTotalYieldInterval();
	}

	public void ResetYieldTimer()
	{
		YieldTimer = 0f;
	}

	/// <summary>
	/// Construction and yield are exclusive branches. Snow is written only while instance materials
	/// are in use, because the shared material is not per building.
	/// </summary>
	public override void Tick(float dt)
	{
		base.Tick(dt);
		if (placed && !built)
		{
			UpdateConstruction(dt);
		}
		else if (built && WorkersForFullYield > 0)
		{
			UpdateYieldAndWorkers(dt);
		}
		if (!CanUseUniMaterial())
		{
			for (int i = 0; i < renderersWithBuildingShader.Count; i++)
			{
				fullMaterial[i].SetFloat("_Snow", TerrainGen.inst.GetSnowFade());
			}
		}
	}

	/// <summary>
	/// Walks the cell's structures in list order. It returns true when it reaches this building
	/// before any unbuilt castle block or gate, and false when such a block comes first. An empty
	/// cell gives true; a list that does not contain this building gives false.
	/// </summary>
	private bool IsCastleBelowToFinished() {
		Cell cell = GetCell();
		if (cell.OccupyingStructure.Count == 0) {
			return true;
		}
		for (int i = 0; i < cell.OccupyingStructure.Count; i++) {
			Building building = cell.OccupyingStructure[i];
			if (building == this) {
				return true;
			}
			if (building.categoryHash != castleblockHash && building.categoryHash != gateHash) {
				continue;
			}
			if (!building.IsBuilt()) {
				return false;
			}
		}
		return false;
	}

	/// <summary>
	/// Castle blocks and projectile toppers get builders only once the blocks listed before them on
	/// the cell are built. Each time jobs fall below BuildAllowedWorkers, a full set of
	/// BuildAllowedWorkers jobs is added, not the shortfall. Without on-site builders at least one
	/// worker is assumed. Example: BuildTimeAtMax 5, 5 allowed, 2 workers and dt 0.1 give a step of
	/// 0.1/5*0.4 = 0.008, which is 12.5 seconds for a full build. Progress never passes
	/// resourceProgress.
	/// </summary>
	private void UpdateConstruction(float dt)
	{
		if (BuildTimeAtMax < 0f)
		{
			CompleteBuild();
			PlayBuildingSound();
			KillEffects();
			return;
		}
		if (jobs.Count < BuildAllowedWorkers)
		{
			bool flag = categoryHash == castleblockHash || categoryHash == projectiletopperHash;
			if (!flag || (flag && IsCastleBelowToFinished()))
			{
				for (int i = 0; i < BuildAllowedWorkers; i++)
				{
					BuilderJob builderJob = new BuilderJob(this);
					JobSystem.inst.AddNewJob(builderJob, JobCategory.Builders);
					jobs.Add(builderJob);
				}
			}
		}
		float num = 0f;
		if (BuildersRequiredOnLocation)
		{
			foreach (Job job in jobs)
			{
				if (job.HasEmployee() && Vector3.Distance(job.Employee.pos, GetPositionForPerson(job.Employee)) < 0.25f)
				{
					num += 1f;
				}
			}
		}
		else
		{
			num = Mathf.Max(WorkersAllocated, 1);
		}
		float num2 = dt / BuildTimeAtMax * (num / (float)BuildAllowedWorkers);
		if (Player.inst.IsCreativeModeOptionOn(Player.CreativeOptions.BuildForFree))
		{
			num2 = 1f;
		}
		// While paused, progress is frozen but the shader and effect positions are still updated.
		if (!constructionPaused)
		{
			constructionProgress = Mathf.MoveTowards(constructionProgress, resourceProgress, num2);
		}
		if (doBuildAnimation) {
			for (int j = 0; j < renderersWithBuildingShader.Count; j++) {
				// The 0.2 floor keeps part of the walls visible from the start.
				fullMaterial[j].SetFloat("_WallProgress", Mathf.Clamp(constructionProgress, 0.2f, 1f));
			}
			MeshRenderer componentInChildren = GetComponentInChildren<MeshRenderer>();
			for (int k = 0; k < buildEffects.Count; k++) {
				Vector3 position = buildEffects[k].transform.position;
				// Effects rise from the bottom to the top of the first child MeshRenderer's bounds
				// as progress grows.
				position.y = Mathf.Lerp(componentInChildren.bounds.min.y, componentInChildren.bounds.max.y, constructionProgress);
				buildEffects[k].transform.position = position;
			}
		}
		if (constructionProgress < 1f)
		{
			return;
		}
		for (int l = 0; l < renderersWithBuildingShader.Count; l++)
		{
			fullMaterial[l].SetFloat("_WallProgress", 1f);
		}
		KillEffects();
		// Builder jobs are removed before CompleteBuild, so TryAddJobs there starts from an empty
		// list.
		for (int m = 0; m < jobs.Count; m++)
		{
			JobSystem.inst.RemoveJob(jobs[m]);
		}
		jobs.Clear();
		PlayBuildingSound();
		CompleteBuild();
		ForEachTileInBounds(delegate(int x, int z, Cell c) {
			EffectsMan.inst.BuildPuff.CreateAndPlay(c.Center);
		});
		Player.inst.BroadcastBuildingBuilt(this);
		if (GetCell() == GameUI.inst.GetCellSelected()) {
			GameUI.inst.UpdateVisibilityForSelectedCellUI();
			GameUI.inst.UpdateForNewSelection(GetCell());
		}
	}

	private void AddAllResourceProviders() {
		IResourceProvider[] components = GetComponents<IResourceProvider>();
		for (int i = 0; i < components.Length; i++) {
			if (!FreeResourceManager.inst.Contains(components[i])) {
				FreeResourceManager.inst.AddResourceProvider(components[i]);
			}
		}
	}

	/// <summary>
	/// After built is set, components are notified, resource providers registered, resource caps
	/// recalculated and worker jobs added. The footprint cells are then queued for rebaking through
	/// a clamped cell lookup.
	/// </summary>
	public void CompleteBuild() {
		built = true;
		UpdateMaterialSelection();
		SendMessage("OnBuilt", SendMessageOptions.DontRequireReceiver);
		UnitSystem.inst.OnAnyBuildingBuilt(this);
		AddAllResourceProviders();
		Player.inst.CalcMaxResources();
		TryAddJobs();
		GetBoundingFootprint(out int minX, out int minZ, out int maxX, out int maxZ);
		for (int i = minZ; i <= maxZ; i++) {
			for (int j = minX; j <= maxX; j++) {
				World.inst.rebakeCells.Add(World.inst.GetCellDataClamped(j, i));
			}
		}
	}

	public void PlayBuildingSound()
	{
		if (SelectionSounds != null && SelectionSounds.Length > 0)
		{
			// One sound is picked at random from SelectionSounds; an empty or null array plays
			// nothing.
			int num = SRand.Range(0, SelectionSounds.Length);
			string name = SelectionSounds[num];
			SfxSystem.inst.PlayFromBank(name, Center(), 0f, null, SfxSystem.inst.louderNoisesTemplate);
		}
	}

	/// <summary>
	/// Hides the given object, stops and clears any upgrade effects, then yields a single frame.
	/// </summary>
	public IEnumerator AnimateUpgrade(float time, GameObject ObjToDisable)
	{
		ObjToDisable.SetActive(value: false);
		for (int i = 0; i < upgradeFX.Count; i++)
		{
			upgradeFX[i].Stop();
		}
		upgradeFX.Clear();
		yield return null;
	}

	public int GetDesiredWorkerCount()
	{
		return WorkersForFullYield;
	}

	/// <summary>
	/// Components get OnAddJobs first, so they can add their own jobs. Generic jobs then fill the
	/// list up to WorkersForFullYield.
	/// </summary>
	private void TryAddJobs()
	{
		if (WorkersForFullYield > jobs.Count)
		{
			SendMessage("OnAddJobs", this, SendMessageOptions.DontRequireReceiver);
			while (WorkersForFullYield > jobs.Count)
			{
				jobs.Add(JobSystem.inst.AddNewJob(this));
			}
		}
	}

	/// <summary>
	/// Example: a 5 second interval at worker percent 0.5 has built up 0.5 by the time the timer
	/// passes 5, so that yield delivers half of Yield.
	/// </summary>
	private void UpdateYieldAndWorkers(float dt)
	{
		StartedNewYieldThisFrame = false;
		if (!PauseYield && open && hasYield)
		{
			actualYieldPercentage += dt / GetTotalYieldInterval() * GetWorkerPercent();
			YieldTimer += dt;
			if (YieldTimer > GetTotalYieldInterval())
			{
				DoYield();
			}
		}
	}

	private void UpgradeTo()
	{
		ForEachTileInBounds(delegate(int x, int z, Cell c)
		{
			OneOffEffect oneOffEffect = EffectsMan.inst.BuildEffect.CreateAndPlay(c.Position);
			oneOffEffect.AllowRelease = true;
			upgradeFX.Add(oneOffEffect);
		});
	}

	public void DoYield()
	{
		StartedNewYieldThisFrame = true;
		// Components receive Yield scaled by the earned fraction. Both counters restart
		// afterwards.
		SendMessage("OnYieldResources", Yield * actualYieldPercentage, SendMessageOptions.DontRequireReceiver);
		YieldTimer = 0f;
		actualYieldPercentage = 0f;
	}

	public void ResetYield()
	{
		YieldTimer = 0f;
		actualYieldPercentage = 0f;
	}

	private void KillEffects()
	{
		for (int i = 0; i < buildEffects.Count; i++)
		{
			// Build effects that were already destroyed are skipped by the bool test; the lists
			// are cleared either way.
			if ((bool)buildEffects[i])
			{
				buildEffects[i].StopImmediately();
			}
		}
		buildEffects.Clear();
		for (int j = 0; j < upgradeFX.Count; j++)
		{
			upgradeFX[j].StopImmediately();
		}
		upgradeFX.Clear();
	}

	public Vector3 Center()
	{
		return base.transform.GetChild(0).position;
	}

	public Vector3 LocalCenter()
	{
		return base.transform.rotation * base.transform.GetChild(0).localPosition;
	}

	public bool IsDestroyed()
	{
		return Life <= 0f;
	}

	public float GetDamage()
	{
		return ModifiedMaxLife - Life;
	}

	/// <summary>
	/// Life is clamped to 0..ModifiedMaxLife and the break point shrinks by 0.25 per repair; it
	/// resets fully once Life reaches the maximum.
	/// </summary>
	private void RepairInternal(float amount)
	{
		Life += amount;
		Life = Mathf.Clamp(Life, 0f, ModifiedMaxLife);
		firstHit.w -= 0.25f;
		for (int i = 0; i < fullMaterial.Count; i++)
		{
			fullMaterial[i].DOVector(firstHit, "_BreakPoint", 0.2f);
		}
		if (Life == ModifiedMaxLife)
		{
			firstHit = Vector4.zero;
		}
		UpdateMaterialSelection();
	}

	/// <summary>
	/// Castle blocks on the same cell are repaired by the same amount, but without their own health
	/// effect.
	/// </summary>
	public void Repair(float amount)
	{
		RepairInternal(amount);
		EffectsMan.inst.HealthEffect.CreateAndPlay(Center());
		List<Building> occupyingStructure = GetCell().OccupyingStructure;
		for (int i = 0; i < occupyingStructure.Count; i++)
		{
			Building building = occupyingStructure[i];
			if (building != this && building.CategoryName == "castleblock")
			{
				building.RepairInternal(amount);
			}
		}
	}

	public HitSfxResult TakeDamage(float dmg, Vector3 pos, string attackerName)
	{
		TakeDamageInternal(dmg, pos, updateBrothers: true, attackerName);
		if (UniqueName == "castleblock" || UniqueName == "church" || UniqueName == "throneroom" || UniqueName == "chamberofwar" || UniqueName == "greathall" || UniqueName == "hospital" || UniqueName == "library" || UniqueName == "clinic")
		{
			return HitSfxResult.Stone;
		}
		if (UniqueName == "well" || UniqueName == "woodcastleblock")
		{
			return HitSfxResult.Wood;
		}
		return HitSfxResult.Wood;
	}

	/// <summary>
	/// A building with Life at or below 0 ignores further damage. w grows by 0.25 once for each
	/// material per hit. The flash is three on/off pairs, 0.3 seconds in all. A shake starts only
	/// while the building survives and is not already shaking. Other castle blocks on the cell are
	/// hit with updateBrothers false, so they do not recurse. Only the building hit directly logs,
	/// collapses and kills fallers when its Life runs out.
	/// </summary>
	private void TakeDamageInternal(float dmg, Vector3 damagePos, bool updateBrothers, string attackerName) {
		if (!(Life <= 0f)) {
			Life -= dmg;
			UpdateMaterialSelection();
			for (int i = 0; i < fullMaterial.Count; i++) {
				if (firstHit == Vector4.zero) {
					firstHit = damagePos;
				}
				firstHit.w += 0.25f;
				fullMaterial[i].DOVector(firstHit, "_BreakPoint", 0.2f);
				Sequence sequence = DOTween.Sequence();
				for (int j = 0; j < 3; j++) {
					sequence.Append(fullMaterial[i].DOFloat(1f, "_DamageFlash", 0.05f));
					sequence.Append(fullMaterial[i].DOFloat(0f, "_DamageFlash", 0.05f));
				}
				Transform child = base.transform.GetChild(0);
				if (Life > 0f && !Player.inst.buildingDamageAnimator.IsAnimating(child)) {
					// Pushes the model 0.3 units horizontally, away from the point of impact.
					Vector3 vector = (child.position - damagePos).normalized * 0.3f;
					vector.y = 0f;
					Player.inst.buildingDamageAnimator.AddAnimation(child, vector, damagePos, fullMaterial);
				}
			}
			if (updateBrothers) {
				List<Building> occupyingStructure = GetCell().OccupyingStructure;
				for (int k = 0; k < occupyingStructure.Count; k++) {
					Building building = occupyingStructure[k];
					if (building != this && building.CategoryName == "castleblock") {
						building.TakeDamageInternal(dmg, damagePos, updateBrothers: false, attackerName);
					}
				}
				if (Life <= 0f) {
					KingdomLog.TryLog("buildingbreak", string.Format(I2.Loc.ScriptLocalization.LogBuildingBreak, GetCell().TopMostStructure.FriendlyName, attackerName), KingdomLog.LogStatus.Warning, 0f, Center().xz());
					BuildingStackCollapse buildingStackCollapse = base.gameObject.AddComponent<BuildingStackCollapse>();
					buildingStackCollapse.Collapse(GetCell());
					UnitSystem.inst.FallDeathAt(GetCell());
				}
			}
		}
	}

	/// <summary>
	/// Employees within 1.5 units of the root, measured on the horizontal plane, are killed.
	/// </summary>
	public void GruesomeVillagerDeath()
	{
		for (int i = 0; i < jobs.Count; i++)
		{
			if (jobs[i].HasEmployee())
			{
				float num = Vector3.Distance(base.transform.position.xz(), jobs[i].Employee.pos.xz());
				if (num < 1.5f)
				{
					Player.inst.DestroyPerson(jobs[i].Employee, gruesomeDeath: true);
				}
			}
		}
	}

	public Vector3 GetPos()
	{
		return Center();
	}

	public int TeamID()
	{
		return 0;
	}
}
