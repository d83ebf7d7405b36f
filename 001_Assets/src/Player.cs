/*
 * Keeps the scene's one kingdom registry, reached through inst, and runs its bookkeeping each
 * frame. Update first syncs the building index with Buildings, then recounts stored resources per
 * landmass, reruns irrigation and housing about once a second, ages happiness mods, and drives
 * eating, plague and death. The spring season change closes each year's ledgers, may send unhappy
 * villagers away and brings newcomers. The per-landmass tables are arrays indexed by landmass and
 * sized by InitLandMassData, which Reset and the save data's Unpack call. The save class brings
 * villagers back before buildings, so that jobs can find their employees.
 */
using System;
using System.Collections.Generic;
using Assets;
using Assets.Code;
using Assets.Interface;
using I2.Loc;
using UnityEngine;

/// <summary>
/// The kingdom's registry: every placed building and villager on every landmass (the player's and
/// the rivals'), the resources their storages hold, production and consumption ledgers, taxes,
/// happiness, job priorities, upgrades, creative options and the banner. Gold stays with each
/// LandmassOwner; the player's is PlayerLandmassOwner.
/// </summary>
public class Player : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; other code reaches the registry through it.
    /// </summary>
    public static Player inst;
    public static string BannerPath = "/banners/";

    public enum Difficulty { Peaceful, Easy, Hard }

    /// <summary>BuildForFree..DragonAttacks must stay contiguous: CreativeModeOptions walks the range.</summary>
    public enum CreativeOptions { BuildForFree, MustBuildInTerritory, VillagersDieOfStarvation, VillagersEat, VillagersLeaveIfUnhappy, RandomFires, Plagues, VikingAttacks, DragonAttacks }

    /// <summary>Merchants offer 0..6; the last one comes only from a library.</summary>
    public enum UpgradeType { None, FineRugs, BeautifulTapestries, StrongerSails, BetterBreadOvens, ImprovedConstruction, ArmorPiercingArrows, ArmorPiercingBallistas }

    /// <summary>
    /// Sent to the add/remove listeners; added is false when the building leaves the index.
    /// </summary>
    public class OnBuildingAddRemove : EventArgs
    {
        public Building targetBuilding;
        public bool added;
    }

    /// <summary>One year's output on a landmass, by source.</summary>
    [Serializable]
    public class Production
    {
        public ResourceAmount amtByShip;
        public float foodFarm, foodOrchard, foodBakery, woodForester, woodClearCutting, stoneQuarry, ironMine, charcoalCharcoalMaker, toolsBlacksmith, armamentBlacksmith;
    }

    /// <summary>One year's use on a landmass, by consumer.</summary>
    [Serializable]
    public class Consumption
    {
        public ResourceAmount amtByShip;
        public float foodPeople, foodTaverns, foodRot, woodCharcoalMakers, stoneMasons, charcoalHomes, charcoalBakers, charcoalBlacksmiths, toolsForester, toolsQuarry, toolsIronMine, armamentBarracks;
    }

    /// <summary>
    /// The aqueduct network: water users joined through neighbouring cells are connected when a
    /// noria is among them, and have water while that noria is built, open and staffed. Reservoirs
    /// flag their coverage changes, which are passed on once a frame.
    /// </summary>
    public class Irrigation
    {
        /// <summary>
        /// Raised from Tick, at most once a frame, after a reservoir has set
        /// wasReservoirIrrigationUpdated.
        /// </summary>
        public event Action OnReservoirIrrigationUpdated;
        public bool wasReservoirIrrigationUpdated;
        /// <summary>
        /// Compared with each building's uniqueNameHash to tell the norias apart from other
        /// buildings.
        /// </summary>
        static int noriaHash = "noria".GetHashCode();

        /// <summary>
        /// Every water user's flags are cleared first, so a user that is no longer reached loses
        /// its connection and water. Then a breadth-first walk starts from each built noria. Each
        /// network spreads to built neighbours that are norias or water users, and every user
        /// reached is marked visited and connected. A user gets water only when the noria its
        /// network started from is open and has workers.
        /// </summary>
        public void UpdateIrrigation()
        {
            List<Building> all = inst.Buildings;
            foreach (Building b in all)
            {
                IWaterSystemUser u = b.GetComponent<IWaterSystemUser>();
                if (u != null) { u.IsVisited = false; u.IsConnected = false; u.HasWater = false; }
            }
            // Compares buildings by reference rather than through UnityEngine.Object's Equals. A
            // building enters the set once, so no building is walked by two networks.
            HashSet<Building> seen = new HashSet<Building>(ReferenceEqualityComparer.Instance);
            foreach (Building src in all)
            {
                // Only built norias start a network, and a noria already reached by an earlier
                // network starts none of its own.
                if (src.uniqueNameHash != noriaHash || !src.IsBuilt() || seen.Contains(src))
                    continue;
                // One network per noria not yet reached; a later working noria also waters it.
                bool water = src.IsOpen() && src.GetWorkerPercent() > 0f;
                Queue<Building> open = new Queue<Building>();
                open.Enqueue(src);
                seen.Add(src);
                while (open.Count > 0)
                {
                    Building b = open.Dequeue();
                    IWaterSystemUser u = b.GetComponent<IWaterSystemUser>();
                    if (u != null) { u.IsVisited = true; u.IsConnected = true; u.HasWater |= water; }
                    // ForEachTileInBounds hands over each cell the building covers. That cell's
                    // four side neighbours are checked, and each built, qualifying occupant not
                    // yet seen joins the queue.
                    b.ForEachTileInBounds((x, z, c) =>
                    {
                        for (int d = 0; d < 4; d++)
                        {
                            Cell n = World.inst.GetCellData(x + (d == 0 ? 1 : d == 1 ? -1 : 0), z + (d == 2 ? 1 : d == 3 ? -1 : 0));
                            if (n == null) continue;
                            foreach (Building o in n.OccupyingStructure)
                                if (o.IsBuilt() && !seen.Contains(o) && (o.uniqueNameHash == noriaHash || o.GetComponent<IWaterSystemUser>() != null))
                                {
                                    seen.Add(o);
                                    open.Enqueue(o);
                                }
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Called every frame from Update. It raises the event once, however many reservoir changes
        /// came in since the last frame. The flag is cleared before invoking, so a handler that
        /// sets it again is picked up on the next frame.
        /// </summary>
        internal void Tick()
        {
            if (!wasReservoirIrrigationUpdated) return;
            wasReservoirIrrigationUpdated = false;
            OnReservoirIrrigationUpdated?.Invoke();
        }
    }

    /// <summary>
    /// A timed happiness change: Update counts timeLeft down with scaled time and drops the mod at
    /// zero or below.
    /// </summary>
    class HappinessMod
    {
        public string id, description;
        public int amount, landMass;
        public float timeLeft;
    }

    /// <summary>What was taken from a building when it was added, so it can be undone once the
    /// building is gone.</summary>
    class Entry
    {
        /// <summary>
        /// The landmass as it was when the building was added; removal uses this value, not what
        /// the building reports later.
        /// </summary>
        public int landMass;
        public IResourceStorage[] storages;
        public WagePayer wagePayer;
        public IResidence residence;
    }

    /// <summary>
    /// The per-landmass half of the building index: every building on the landmass, plus lists
    /// keyed by uniqueNameHash.
    /// </summary>
    class LandMassBuildings
    {
        public ArrayExt<Building> all = new ArrayExt<Building>(50);
        public Dictionary<int, ArrayExt<Building>> byName = new Dictionary<int, ArrayExt<Building>>();
    }

    // Scene and prefab references.
    public ThoughtBubble thoughtPrefab;
    public HealthBar healthBarPrefab;
    public GameObject buildingContainer;
    public Material bannerMaterial;
    public Texture[] banners = new Texture[0];
    public Texture2D referenceBanner;
    public List<Sprite> resourceTextures = new List<Sprite>(new Sprite[(int)FreeResourceType.NumTypes]);
    /// <summary>
    /// Rises from 0 to 1 and back over a 0..1 parameter.
    /// </summary>
    public AnimationCurve walkBounce = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));
    public Color FullHappinessInfluence = new Color(0.2f, 1f, 0.2f, 0.5f);
    public Color NoHappinessInfluence = new Color(1f, 0.2f, 0.2f, 0.5f);

    // Tuning.
    public ResourceAmount StartingResources = ResourceAmount.Make(FreeResourceType.Wheat, 100);
    /// <summary>
    /// How many villagers SetupInitialWorkers places in a ring round the keep.
    /// </summary>
    public int StartingWorkers = 10;
    /// <summary>
    /// Seconds of scaled time between meals: whenever a villager's hunger passes this, a meal is
    /// tried.
    /// </summary>
    public float SecondsPerEat = 60f;
    /// <summary>
    /// Seconds of scaled time a sick villager lives; it may pass the plague on just before it dies.
    /// </summary>
    public float infectionJumpTime = 30f;
    public int villagerThoughtCount = 14;
    public int dragonThoughtCount = 25;
    public int hazardPayMult = 2;
    /// <summary>
    /// Starvation death comes on the miss that takes the count past this, e.g. with 3 on the fourth
    /// missed meal in a row, and only while that creative option is on.
    /// </summary>
    public int maxMissedMeals = 3;
    /// <summary>
    /// Happiness from 1 up to one below this counts as unhappy. 0 is not counted, since HappinessOf
    /// also gives 0 when nobody lives on a landmass.
    /// </summary>
    public int UnhappyBelow = 35;

    // Game state.
    public float timeScale = 1f;
    public int CurrYear;
    public Difficulty difficulty = Difficulty.Easy;
    public bool creativeMode;
    public bool hazardPay;
    /// <summary>
    /// The warm-up before hazard pay starts; Update switches hazardPay on when it runs out.
    /// </summary>
    public Timer hazardPayWarmup = new Timer(30f) { Enabled = false };
    public bool forestersCanUseTools = true, quarriesCanUseTools = true, minesCanUseTools = true;
    public int bannerIdx;
    public bool usingCustomBanner;
    public Texture2D customBannerTexture2D;
    public string[] LandMassNames = new string[0];
    /// <summary>
    /// The landmass under the camera's tracking point, -1 when there is none; the Focused getters
    /// and the landmass name read it.
    /// </summary>
    public int FocusedLandMass = -1;
    /// <summary>
    /// The player's keep; OnSeasonChange does nothing while it is null.
    /// </summary>
    [NonSerialized] public Keep keep;
    [NonSerialized] public LandmassOwner PlayerLandmassOwner;
    public BuildingDamageAnimator buildingDamageAnimator = new BuildingDamageAnimator();
    public Irrigation irrigation = new Irrigation();

    /// <summary>
    /// Buildings World.Place put in. Some may not be indexed yet, since SyncBuildings picks them up
    /// on the next Update.
    /// </summary>
    public List<Building> Buildings = new List<Building>();
    /// <summary>
    /// Every living villager of every owner. Loops that may remove villagers walk it from the end.
    /// </summary>
    public ArrayExt<Villager> Workers = new ArrayExt<Villager>(200);
    /// <summary>
    /// Villagers without a home. UpdateHousing drops any entry that is destroyed, already housed or
    /// no longer in Workers.
    /// </summary>
    public List<Villager> Homeless = new List<Villager>();
    public List<IResidence> Residentials = new List<IResidence>();
    public ArrayExt<WagePayer> WagePayers = new ArrayExt<WagePayer>(50);

    /// <summary>
    /// Indexed by landmass and refreshed every frame by UpdateResources.
    /// </summary>
    public ResourceAmount[] resourcesPerLandmass = new ResourceAmount[0];
    /// <summary>Everything stored on the player's landmasses; gold is with PlayerLandmassOwner.</summary>
    public ResourceAmount resourcesTotal;
    public Consumption[] currConsumption = new Consumption[0];
    Consumption[] lastConsumption = new Consumption[0];
    Production[] currProduction = new Production[0], lastProduction = new Production[0];
    int[] maxFoodPerLandmass = new int[0];

    /// <summary>
    /// Per landmass, the job category numbers in priority order; jobEnabled is indexed by rank in
    /// this order, not by category.
    /// </summary>
    public int[][] JobPriorityOrder;
    bool[][] jobEnabled;
    float[] taxRates = new float[0];
    /// <summary>
    /// One flag per UpgradeType value, None included: 8 in all.
    /// </summary>
    bool[] upgrades = new bool[8];
    /// <summary>
    /// One flag per CreativeOptions value: 9 in all.
    /// </summary>
    bool[] creativeOptions = new bool[9];
    bool usedCheats;
    List<HappinessMod> happinessMods = new List<HappinessMod>();

    /// <summary>
    /// Building to what AddBuilding registered for it; a key here means the building is in the
    /// index. Keys are compared by reference, not through UnityEngine.Object's Equals.
    /// </summary>
    Dictionary<Building, Entry> entries = new Dictionary<Building, Entry>(ReferenceEqualityComparer.Instance);
    /// <summary>
    /// The indexed buildings. SyncBuildings walks this list to find ones that were destroyed,
    /// hidden or unplaced.
    /// </summary>
    List<Building> tracked = new List<Building>();
    List<LandMassBuildings> landMassBuildings = new List<LandMassBuildings>();
    Dictionary<int, ArrayExt<Building>> buildingsByName = new Dictionary<int, ArrayExt<Building>>();
    /// <summary>
    /// Shared empty results for unknown names and landmasses. Adding to one would show up in every
    /// later empty lookup.
    /// </summary>
    static readonly ArrayExt<Building> noBuildings = new ArrayExt<Building>(0);
    static readonly LandMassBuildings noLandMass = new LandMassBuildings();
    event EventHandler<OnBuildingAddRemove> buildingAddRemove;
    /// <summary>
    /// Seconds since the last housing and irrigation passes. Setting housingTime to 1 makes the
    /// next Update with running time do the housing pass.
    /// </summary>
    float housingTime, irrigationTime;

    /// <summary>
    /// Tax runs from 0 to 3 in steps of 0.5 and starts at 1, e.g. raising 2.5 gives 3 and raising 3
    /// stays at 3.
    /// </summary>
    const float MinTaxRate = 0f, MaxTaxRate = 3f, TaxRateStep = 0.5f, DefaultTaxRate = 1f;

    /// <summary>
    /// Runs before any Start: sets inst, finds or adds the player's LandmassOwner, and sets the
    /// default creative options.
    /// </summary>
    void Awake()
    {
        inst = this;
        // The player's own owner (team 0) sits beside it in the scene.
        PlayerLandmassOwner = GetComponent<LandmassOwner>();
        if (!PlayerLandmassOwner)
            PlayerLandmassOwner = gameObject.AddComponent<LandmassOwner>();
        SetDefaultCreativeOptions();
    }

    void Start()
    {
        // The year's turn hangs on season changes.
        Weather.inst.OnSeasonChange += OnSeasonChange;
        FindObjectOfType<OrdersManager>().InitListeners();
    }

    void OnSeasonChange(object sender, Weather.SeasonChangeArgs e)
    {
        // A year runs from spring to spring: its ledgers become last year's report.
        if (e.season != Weather.Season.Spring || !keep)
            return;
        // Unhappy villagers leave before NewPeopleArrive, so the newcomer counts use the reduced
        // numbers; the ledgers roll over last.
        CurrYear++;
        if (IsCreativeModeOptionOn(CreativeOptions.VillagersLeaveIfUnhappy))
            UnhappyLeave();
        KingdomLog.TryLog("year", string.Format(ScriptLocalization.LogGameUIYear, CurrYear), KingdomLog.LogStatus.Neutral, 0f, null, true);
        NewPeopleArrive();
        // Last year's entries take this year's objects by reference, and fresh ones start the new
        // year, landmass by landmass.
        for (int i = 0; i < currProduction.Length; i++)
        {
            lastProduction[i] = currProduction[i];
            currProduction[i] = new Production();
            lastConsumption[i] = currConsumption[i];
            currConsumption[i] = new Consumption();
        }
    }

    /// <summary>
    /// Runs one frame of the kingdom. The index is synced first, so everything after it sees this
    /// frame's buildings; the focus and resource counts come next, then the timers and the
    /// villagers. Every timer uses dt scaled by timeScale.
    /// </summary>
    void Update()
    {
        float dt = Time.deltaTime * timeScale;
        SyncBuildings();
        // With no camera, or no cell under its tracking point, there is no focus and
        // FocusedLandMass is -1.
        Cell focus = Cam.inst ? World.inst.GetCellData(Cam.inst.TrackingPos) : null;
        FocusedLandMass = focus != null ? focus.landMassIdx : -1;
        UpdateResources();
        buildingDamageAnimator.Tick(dt);
        // Irrigation is rebuilt about once a second of scaled time, while Tick still runs every
        // frame so reservoir events go out promptly.
        if ((irrigationTime += dt) > 1f)
        {
            irrigationTime = 0f;
            irrigation.UpdateIrrigation();
        }
        irrigation.Tick();
        // Walking from the end lets expired mods be removed in place.
        for (int i = happinessMods.Count - 1; i >= 0; i--)
            if ((happinessMods[i].timeLeft -= dt) <= 0f)
                happinessMods.RemoveAt(i);
        // When Update reports the warm-up done, the timer is switched off, so hazard pay is
        // switched on only once.
        if (hazardPayWarmup.Update(dt))
        {
            hazardPayWarmup.Enabled = false;
            hazardPay = true;
        }
        if ((housingTime += dt) > 1f)
        {
            housingTime = 0f;
            UpdateHousing();
        }
        UpdateVillagers(dt);
    }

    #region Buildings

    /// <summary>
    /// World.Place puts each placed building into Buildings and demolition destroys it, so the
    /// lists follow: a building counts from the frame after its placement until it is destroyed.
    /// </summary>
    void SyncBuildings()
    {
        // Walked from the end so RemoveBuilding's removals from tracked do not skip entries. A
        // destroyed building fails Unity's null test and is removed.
        for (int i = tracked.Count - 1; i >= 0; i--)
        {
            Building b = tracked[i];
            if (!b || !b.gameObject.activeInHierarchy || !b.IsPlaced())
                RemoveBuilding(b);
        }
        // Newly placed buildings are indexed here. AddBuilding only appends to Buildings when a
        // building is missing, so this loop's list does not grow under it.
        for (int i = 0; i < Buildings.Count; i++)
            if (Buildings[i].IsPlaced() && !entries.ContainsKey(Buildings[i]))
                AddBuilding(Buildings[i]);
    }

    /// <summary>
    /// The landmass's lists, or the shared empty set for -1 or for an index never filled.
    /// </summary>
    LandMassBuildings L(int landMass)
    {
        return landMass >= 0 && landMass < landMassBuildings.Count ? landMassBuildings[landMass] : noLandMass;
    }

    /// <summary>
    /// With create false, an unknown hash gives the shared empty list, so lookups never add keys.
    /// </summary>
    static ArrayExt<Building> ListFor(Dictionary<int, ArrayExt<Building>> d, int hash, bool create)
    {
        ArrayExt<Building> l;
        if (!d.TryGetValue(hash, out l))
        {
            if (!create) return noBuildings;
            d[hash] = l = new ArrayExt<Building>(10);
        }
        return l;
    }

    /// <summary>Adds a placed building to the lists, registers its storages, residence and wages,
    /// works the caps out again (a throne room may be built already), then tells the listeners. A
    /// building already listed is left as it is.</summary>
    void AddBuilding(Building b)
    {
        if (entries.ContainsKey(b))
            return;
        // Taken now, so RemoveBuilding undoes exactly what was added here, whatever the building
        // reports later.
        Entry e = new Entry { landMass = b.LandMass(), storages = b.GetComponents<IResourceStorage>(), wagePayer = b.GetComponent<WagePayer>(), residence = b.GetComponent<IResidence>() };
        entries[b] = e;
        tracked.Add(b);
        if (!Buildings.Contains(b))
            Buildings.Add(b);
        ListFor(buildingsByName, b.uniqueNameHash, true).Add(b);
        // A building on no landmass (-1) is listed by name only: it is not in any per-landmass
        // list and its storages are not registered.
        if (e.landMass >= 0)
        {
            // The per-landmass list grows on demand up to the building's landmass index.
            while (landMassBuildings.Count <= e.landMass)
                landMassBuildings.Add(new LandMassBuildings());
            landMassBuildings[e.landMass].all.Add(b);
            ListFor(landMassBuildings[e.landMass].byName, b.uniqueNameHash, true).Add(b);
            // Storages the resource manager already lists for the landmass are not added twice.
            foreach (IResourceStorage s in e.storages)
                if (!FreeResourceManager.inst.GetResourceStorageListFor(e.landMass).Contains(s))
                    FreeResourceManager.inst.AddResourceStorage(s);
        }
        if (e.wagePayer) WagePayers.Add(e.wagePayer);
        if (e.residence != null) Residentials.Add(e.residence);
        CalcMaxResources();
        buildingAddRemove?.Invoke(this, new OnBuildingAddRemove { targetBuilding = b, added = true });
    }

    /// <summary>Undoes AddBuilding; residents of a removed home become homeless.</summary>
    void RemoveBuilding(Building b)
    {
        Entry e;
        if (!entries.TryGetValue(b, out e))
            return;
        // The entry goes first, so a second RemoveBuilding for the same building returns at once.
        entries.Remove(b);
        // Reference matching also finds a destroyed building, which Unity's == would take for
        // null.
        tracked.RemoveAll(x => ReferenceEquals(x, b));
        Buildings.RemoveAll(x => ReferenceEquals(x, b));
        ListFor(buildingsByName, b.uniqueNameHash, false).Remove(b);
        L(e.landMass).all.Remove(b);
        ListFor(L(e.landMass).byName, b.uniqueNameHash, false).Remove(b);
        // Storages are removed only where AddBuilding registered them, on a landmass of 0 or more.
        if (e.landMass >= 0)
            foreach (IResourceStorage s in e.storages)
                FreeResourceManager.inst.RemoveResourceStorage(s);
        if (e.wagePayer != null) WagePayers.Remove(e.wagePayer);
        if (e.residence != null)
        {
            Residentials.Remove(e.residence);
            // The residents are copied, so LeaveHome may change the home's own list without
            // breaking the loop.
            foreach (Villager v in new List<Villager>(e.residence.GetResidents()))
            {
                v.LeaveHome();
                Homeless.Add(v);
            }
        }
        // Caps are worked out again before the listeners hear of the change.
        CalcMaxResources();
        buildingAddRemove?.Invoke(this, new OnBuildingAddRemove { targetBuilding = b, added = false });
    }

    /// <summary>
    /// Returns the handler so the caller can keep it for UnlistenForBuildingAddRemoveAny.
    /// </summary>
    public EventHandler<OnBuildingAddRemove> ListenForBuildingAddRemoveAny(EventHandler<OnBuildingAddRemove> handler)
    {
        buildingAddRemove += handler;
        return handler;
    }

    public void UnlistenForBuildingAddRemoveAny(EventHandler<OnBuildingAddRemove> handler)
    {
        buildingAddRemove -= handler;
    }

    /// <summary>A finished house takes in homeless villagers at once.</summary>
    public void BroadcastBuildingBuilt(Building b)
    {
        // Indexes the building now instead of on the next SyncBuildings; AddBuilding ignores a
        // building that is already indexed.
        AddBuilding(b);
        if (b.GetComponent<IResidence>() != null)
            UpdateHousing();
    }

    /// <summary>Opening or closing changes who may live or work there: housing is settled again.</summary>
    public void BroadcastBuildingOpen(Building b)
    {
        // Does not house anyone here: it makes the next Update run the housing pass.
        housingTime = 1f;
    }

    public void BroadcastBuildingClose(Building b)
    {
        housingTime = 1f;
    }

    public ArrayExt<Building> GetBuildingList(string uniqueName)
    {
        // Hashed with GetHashCode to match the uniqueNameHash keys; an unknown name gives the
        // shared empty list.
        return GetBuildingList(uniqueName.GetHashCode());
    }

    public ArrayExt<Building> GetBuildingList(int uniqueNameHash)
    {
        return ListFor(buildingsByName, uniqueNameHash, false);
    }

    public ArrayExt<Building> GetBuildingListForLandMass(int landMass)
    {
        return L(landMass).all;
    }

    public ArrayExt<Building> GetBuildingListForLandMass(int landMass, int uniqueNameHash)
    {
        return ListFor(L(landMass).byName, uniqueNameHash, false);
    }

    /// <summary>Fills result with the per-name lists on the landmass whose buildings are of the category.</summary>
    public void GetBuildingListsByCategoryForLandMass(int landMass, int categoryHash, ref ArrayExt<ArrayExt<Building>> result)
    {
        result.Clear();
        // The first building's category stands for its whole name list; empty lists, left behind
        // by removals, are skipped.
        foreach (ArrayExt<Building> l in L(landMass).byName.Values)
            if (l.Count > 0 && l.data[0].categoryHash == categoryHash)
                result.Add(l);
    }

    /// <summary>
    /// Linear search over Buildings; null when no building has the guid.
    /// </summary>
    public Building GetBuilding(Guid guid)
    {
        foreach (Building b in Buildings)
            if (b.guid == guid)
                return b;
        return null;
    }

    public bool AnyBuildingsOnLandMass(int landMass)
    {
        return L(landMass).all.Count > 0;
    }

    public bool DoesAnyBuildingHaveUniqueNameOnPlayerLandMass(string uniqueName)
    {
        // Looks only at the landmasses the player owns, through their per-name lists.
        int hash = uniqueName.GetHashCode();
        ArrayExt<int> owned = PlayerLandmassOwner.ownedLandMasses;
        for (int i = 0; i < owned.Count; i++)
            if (GetBuildingListForLandMass(owned.data[i], hash).Count > 0)
                return true;
        return false;
    }

    /// <summary>Builders are wanted when the category is switched on and, if there is building work, someone does it.</summary>
    public bool BuildersJobSatisfied(int landMass)
    {
        // A landmass without job lists counts as satisfied.
        if (landMass < 0 || landMass >= JobSystem.inst.jobs.Count)
            return true;
        if (!IsCategoryEnabled(landMass, JobCategory.Builders))
            return false;
        List<Job> jobs = JobSystem.inst.jobs.data[landMass].data[(int)JobCategory.Builders];
        // No builder jobs means nothing is waiting to be built, so the check passes even with
        // nobody employed.
        if (jobs.Count == 0)
            return true;
        foreach (Job j in jobs)
            if (j.HasEmployee())
                return true;
        return false;
    }

    #endregion

    #region Villagers

    /// <summary>A new homeless villager at pos.</summary>
    public Villager AddVillager(Vector3 pos)
    {
        // The villager starts out homeless; the next housing pass may give it a home.
        Villager v = World.inst.personModel.CreateVillager();
        Workers.Add(v);
        Homeless.Add(v);
        v.TeleportTo(pos);
        return v;
    }

    /// <summary>The keep's first villagers gather around it; the keep's stacks already hold the starting stock.</summary>
    public void SetupInitialWorkers(Keep k)
    {
        // The keep is indexed at once, so its storages count from this frame on.
        Building b = k.GetComponent<Building>();
        AddBuilding(b);
        // Villagers stand on a circle round the centre of the keep's footprint, at half its width
        // plus 1. E.g. with size.x 4 and 10 workers the radius is 3, with one villager every 36
        // degrees.
        Vector3 c = b.transform.position + new Vector3(b.size.x, 0f, b.size.z) * 0.5f;
        for (int i = 0; i < StartingWorkers; i++)
        {
            float a = i * Mathf.PI * 2f / StartingWorkers;
            AddVillager(c + new Vector3(Mathf.Cos(a), 0f, Mathf.Sin(a)) * (b.size.x * 0.5f + 1f));
        }
        // Housing runs at once, so the starting villagers move in if there are homes.
        UpdateHousing();
    }

    /// <summary>Takes a villager out of the kingdom. A gruesome death leaves gibs.</summary>
    public void DestroyPerson(Villager v, bool gruesomeDeath = false)
    {
        // The villager is taken off the lists and out of its home and job before it is released.
        Workers.Remove(v);
        Homeless.RemoveAll(h => ReferenceEquals(h, v));
        v.LeaveHome();
        v.QuitJob(false);
        World.inst.RemoveVillagerFromLandmass(v);
        if (gruesomeDeath)
            EffectsMan.inst.GibsEffect.CreateAndPlay(v.pos);
        v.Release();
    }

    /// <summary>A natural death leaves a body that must be buried.</summary>
    void Die(Villager v, string logTerm)
    {
        // No body is left when there is no prefab for dead villagers; the villager is removed
        // either way.
        Assets.FreeResource prefab = FreeResourceManager.inst.GetPrefabFor(FreeResourceType.DeadVillager);
        if (prefab)
        {
            Assets.FreeResource body = prefab.CreateResource(v.pos, v.landMass);
            body.Holder = null; // lying loose, for the cemetery keeper's workers to find
            body.GetComponent<DeadVillager>().CopyDataFromPerson(v);
        }
        // Only deaths on the player's landmasses are logged. A null term skips the log, because
        // old-age deaths are summed by the caller.
        if (logTerm != null && IsOnPlayerLandMass(v.landMass))
            KingdomLog.TryLog(logTerm, string.Format(LocalizationManager.GetTranslation(logTerm), v.name), KingdomLog.LogStatus.Warning, 20f, v.pos);
        DestroyPerson(v);
    }

    /// <summary>
    /// Newcomers settle on the landmass while homes there have room; count is raised for each one
    /// that stays, and anySettled tells whether anyone did.
    /// </summary>
    public void TrySettlePeople(int landMass, int attempts, ref int count, ref bool anySettled)
    {
        // Each attempt puts one newcomer into the first open home with room on the landmass. The
        // loop stops at the first failure, so count may grow by less than attempts.
        for (int i = 0; i < attempts; i++)
        {
            IResidence home = FindHome(landMass);
            if (home == null)
                return;
            // AddVillager lists every newcomer as homeless, so the entry is taken off again since
            // this one gets a home at once.
            Villager v = AddVillager(((MonoBehaviour)home).transform.position);
            Homeless.RemoveAll(h => ReferenceEquals(h, v));
            v.SetHome(home);
            v.UpdatePlacement();
            count++;
            anySettled = true;
        }
    }

    /// <summary>
    /// The first open home with a free slot on the landmass, in Residentials order; null when there
    /// is none.
    /// </summary>
    IResidence FindHome(int landMass)
    {
        foreach (IResidence r in Residentials)
            if (r.LandMass() == landMass && r.Open() && r.GetAvailableResidentialSlots() > 0)
                return r;
        return null;
    }

    /// <summary>Homeless villagers move into open homes on their landmass; residents of closed homes move out.</summary>
    void UpdateHousing()
    {
        // Closed homes are emptied first, so their residents can be housed again in the same pass.
        foreach (IResidence r in Residentials)
            if (!r.Open())
                foreach (Villager v in new List<Villager>(r.GetResidents()))
                {
                    v.LeaveHome();
                    Homeless.Add(v);
                }
        // Walked from the end so RemoveAt leaves the entries still to visit in place.
        for (int i = Homeless.Count - 1; i >= 0; i--)
        {
            Villager v = Homeless[i];
            if (!v || v.Residence != null || Workers.IndexOf(v) < 0)
            {
                Homeless.RemoveAt(i);
                continue;
            }
            IResidence home = FindHome(v.landMass);
            // A villager with no home found stays in Homeless for the next pass.
            if (home == null)
                continue;
            Homeless.RemoveAt(i);
            v.SetHome(home);
            v.UpdatePlacement();
        }
    }

    /// <summary>Eating, starvation, plague and old age.</summary>
    void UpdateVillagers(float dt)
    {
        bool eat = IsCreativeModeOptionOn(CreativeOptions.VillagersEat);
        int oldAge = 0;
        // Walked from the end, because Die takes the villager out of Workers during the loop.
        for (int i = Workers.Count - 1; i >= 0; i--)
        {
            Villager v = Workers.data[i];
            // Hunger grows only while eating is on. Each time it passes SecondsPerEat it resets
            // and a meal is tried, and a meal eaten clears the missed count.
            if (eat && (v.hunger += dt) > SecondsPerEat)
            {
                v.hunger = 0f;
                if (TryEat(v))
                    v.missedMeal = 0;
                else if (++v.missedMeal > maxMissedMeals && IsCreativeModeOptionOn(CreativeOptions.VillagersDieOfStarvation))
                {
                    Die(v, ScriptTerms.LogPlayerStarvedToDeath);
                    // Skips the rest of the checks for a villager that has just been released.
                    continue;
                }
            }
            // Sickness kills once sickTime passes infectionJumpTime whether plagues are on or not;
            // only the spreading needs the option.
            if (v.sick && (v.sickTime += dt) > infectionJumpTime)
            {
                // Before dying the sick pass the plague to someone close by.
                if (IsCreativeModeOptionOn(CreativeOptions.Plagues))
                    InfectNear(v.pos, v.landMass, v.sicknessStrength, 2f, 1);
                Die(v, ScriptTerms.LogPlayerPlagueDeath);
                continue;
            }
            // Old-age deaths on the player's landmasses are counted for one log line after the
            // loop.
            if (v.life <= 0f)
            {
                if (IsOnPlayerLandMass(v.landMass)) oldAge++;
                Die(v, null);
            }
        }
        // One log line covers all of the frame's old-age deaths, with the singular or plural term.
        if (oldAge > 0)
            KingdomLog.TryLog("oldagedeath", LocalizationManager.GetTranslation(oldAge == 1 ? ScriptTerms.LogPlayerOldAgeDeath : ScriptTerms.LogPlayerOldAgeDeathMultiple), KingdomLog.LogStatus.Neutral, 20f);
    }

    /// <summary>
    /// A meal is one wheat. It comes from the villager's house storage if that holds one, else from
    /// the first wheat storage on the landmass that does. Each meal eaten adds to this year's
    /// foodPeople.
    /// </summary>
    bool TryEat(Villager v)
    {
        ResourceAmount meal = ResourceAmount.Make(FreeResourceType.Wheat, 1);
        IResourceStorage s = v.houseStorage;
        if (s == null || !s.HasResources(meal))
        {
            s = null;
            ArrayExt<IResourceStorage> all = FreeResourceManager.inst.GetResourceStorageListFor(FreeResourceType.Wheat, v.landMass);
            for (int i = 0; i < all.Count && s == null; i++)
                if (all.data[i].HasResources(meal))
                    s = all.data[i];
        }
        if (s == null)
            return false;
        s.RemoveResources(meal);
        // A villager on landmass -1, or beyond the tables, still eats, but the meal is not
        // recorded.
        if (v.landMass >= 0 && v.landMass < currConsumption.Length)
            currConsumption[v.landMass].foodPeople += 1f;
        return true;
    }

    /// <summary>
    /// Makes at most max healthy villagers within radius of pos sick, at the given strength, taken
    /// in the landmass list's order.
    /// </summary>
    void InfectNear(Vector3 pos, int landMass, int strength, float radius, int max)
    {
        ArrayExt<Villager> near = World.inst.GetVillagersForLandMass(landMass);
        for (int i = 0; near != null && i < near.Count && max > 0; i++)
        {
            Villager o = near.data[i];
            if (!o.sick && Vector3.Distance(o.pos, pos) < radius)
            {
                o.BecomeSick(strength);
                max--;
            }
        }
    }

    public Villager GetWorker(Guid guid)
    {
        for (int i = 0; i < Workers.Count; i++)
            if (Workers.data[i].guid == guid)
                return Workers.data[i];
        return null;
    }

    /// <summary>
    /// Squared distances are enough to find the nearest; null when there are no workers.
    /// </summary>
    public Villager GetNearestWorker(Vector3 pos)
    {
        Villager best = null;
        float bestDist = float.MaxValue;
        for (int i = 0; i < Workers.Count; i++)
        {
            float d = (Workers.data[i].pos - pos).sqrMagnitude;
            if (d < bestDist)
            {
                bestDist = d;
                best = Workers.data[i];
            }
        }
        return best;
    }

    public int TotalWorkers()
    {
        return Workers.Count;
    }

    public int TotalWorkersForLandMass(int landMass)
    {
        int n = 0;
        for (int i = 0; i < Workers.Count; i++)
            if (Workers.data[i].landMass == landMass)
                n++;
        return n;
    }

    public float TotalWorkersOnFocusedLandMass()
    {
        // With no focus (-1), this counts the villagers whose landMass is -1.
        return TotalWorkersForLandMass(FocusedLandMass);
    }

    public int PlayerOwnerWorkersCount()
    {
        int n = 0;
        for (int i = 0; i < Workers.Count; i++)
            if (IsOnPlayerLandMass(Workers.data[i].landMass))
                n++;
        return n;
    }

    public int TotalResidentialSlotsOnLandMass(int landMass)
    {
        int n = 0;
        foreach (IResidence r in Residentials)
            if (r.LandMass() == landMass)
                n += r.GetTotalResidentialSlots();
        return n;
    }

    bool IsOnPlayerLandMass(int landMass)
    {
        return PlayerLandmassOwner.OwnsLandMass(landMass);
    }

    #endregion

    #region Resources

    /// <summary>What the storages on the landmass hold for public use.</summary>
    public ResourceAmount CountResources(int landMass)
    {
        // Sums StoredPublicResources over the storages registered for the landmass.
        ResourceAmount r = new ResourceAmount();
        ArrayExt<IResourceStorage> s = FreeResourceManager.inst.GetResourceStorageListFor(landMass);
        for (int i = 0; i < s.Count; i++)
            r.Add(s.data[i].StoredPublicResources());
        return r;
    }

    /// <summary>
    /// Recounts every landmass each frame. The food cap is the sum of MaxStorage wheat over the
    /// storages listed for wheat. resourcesTotal only adds the landmasses the player owns.
    /// </summary>
    void UpdateResources()
    {
        resourcesTotal = new ResourceAmount();
        for (int lm = 0; lm < resourcesPerLandmass.Length; lm++)
        {
            resourcesPerLandmass[lm] = CountResources(lm);
            int food = 0;
            ArrayExt<IResourceStorage> s = FreeResourceManager.inst.GetResourceStorageListFor(FreeResourceType.Wheat, lm);
            for (int i = 0; i < s.Count; i++)
                food += s.data[i].MaxStorage().Get(FreeResourceType.Wheat);
            maxFoodPerLandmass[lm] = food;
            if (IsOnPlayerLandMass(lm))
                resourcesTotal.Add(resourcesPerLandmass[lm]);
        }
    }

    public ResourceAmount FocusedResources
    {
        // An empty amount when nothing is focused or the focus lies beyond the table.
        get { return FocusedLandMass >= 0 && FocusedLandMass < resourcesPerLandmass.Length ? resourcesPerLandmass[FocusedLandMass] : new ResourceAmount(); }
    }

    public int MaxFoodStorage
    {
        get { return FocusedLandMass >= 0 && FocusedLandMass < maxFoodPerLandmass.Length ? maxFoodPerLandmass[FocusedLandMass] : 0; }
    }

    /// <summary>The player's stored resources with the player's gold.</summary>
    public ResourceAmount TotalPlayerResources()
    {
        ResourceAmount r = resourcesTotal;
        r.Set(FreeResourceType.Gold, PlayerLandmassOwner.Gold);
        return r;
    }

    /// <summary>Gold caps of every owner follow their throne rooms; the food caps follow the storages each frame.</summary>
    public void CalcMaxResources()
    {
        // Every owner's caps are worked out again, the rivals' as well as the player's.
        foreach (LandmassOwner o in World.LandMassOwners)
            o.CalcMaxResources();
        UpdateResources();
    }

    /// <summary>
    /// landMass must lie within 0..NumLandMasses-1; these four getters do no range check.
    /// </summary>
    public Production GetCurrProduction(int landMass) { return currProduction[landMass]; }
    public Production GetLastProduction(int landMass) { return lastProduction[landMass]; }
    public Consumption GetCurrConsumption(int landMass) { return currConsumption[landMass]; }
    public Consumption GetLastConsumption(int landMass) { return lastConsumption[landMass]; }

    /// <summary>
    /// Resizes while keeping the existing entries, and calls make only for the new slots, e.g.
    /// going from length 2 to 4 calls it twice. Shrinking cuts the end off.
    /// </summary>
    static T[] Grow<T>(T[] a, int n, Func<T> make)
    {
        int old = a.Length;
        Array.Resize(ref a, n);
        for (int i = old; i < n; i++)
            a[i] = make();
        return a;
    }

    /// <summary>Sizes every per-landmass table to the world's landmasses, keeping what is there.</summary>
    void InitLandMassData()
    {
        int n = World.inst.NumLandMasses;
        // Skips the work when the sizes already match and the job tables exist. Reset sets
        // JobPriorityOrder to null, so after a reset the tables are always rebuilt.
        if (resourcesPerLandmass.Length == n && JobPriorityOrder != null)
            return;
        resourcesPerLandmass = Grow(resourcesPerLandmass, n, () => new ResourceAmount());
        maxFoodPerLandmass = Grow(maxFoodPerLandmass, n, () => 0);
        currProduction = Grow(currProduction, n, () => new Production());
        lastProduction = Grow(lastProduction, n, () => new Production());
        currConsumption = Grow(currConsumption, n, () => new Consumption());
        lastConsumption = Grow(lastConsumption, n, () => new Consumption());
        LandMassNames = Grow(LandMassNames, n, () => string.Empty);
        taxRates = Grow(taxRates, n, () => DefaultTaxRate);
        // Each new landmass gets the categories in enum order, all switched on.
        JobPriorityOrder = Grow(JobPriorityOrder ?? new int[0][], n, DefaultJobOrder);
        jobEnabled = Grow(jobEnabled ?? new bool[0][], n, () => Grow(new bool[0], (int)JobCategory.NumCategories, () => true));
    }

    static int[] DefaultJobOrder()
    {
        int[] order = new int[(int)JobCategory.NumCategories];
        for (int i = 0; i < order.Length; i++)
            order[i] = i;
        return order;
    }

    #endregion

    #region Economy and people

    /// <summary>
    /// taxRates is indexed by landmass with no range check.
    /// </summary>
    public float GetTaxRate(int landMass) { return taxRates[landMass]; }

    public void IncreaseTaxRate(int landMass) { taxRates[landMass] = Mathf.Min(taxRates[landMass] + TaxRateStep, MaxTaxRate); }

    public void DecreaseTaxRate(int landMass) { taxRates[landMass] = Mathf.Max(taxRates[landMass] - TaxRateStep, MinTaxRate); }

    /// <summary>
    /// The throne rooms' staff collect the taxes: their mean staffing, or full collection while a
    /// landmass has no throne room and the keep collects.
    /// </summary>
    public float GetTaxCollectorsEffectiveness(int landMass)
    {
        // Throne rooms are found by the hash of their unique name on this landmass.
        ArrayExt<Building> rooms = GetBuildingListForLandMass(landMass, "throneroom".GetHashCode());
        float sum = 0f;
        int n = 0;
        for (int i = 0; i < rooms.Count; i++)
            if (rooms.data[i].IsBuilt())
            {
                // A closed room counts as 0 but still counts toward the mean; unbuilt rooms are
                // left out. E.g. one open room at 0.8 and one closed gives (0.8+0)/2 = 0.4.
                sum += rooms.data[i].IsOpen() ? rooms.data[i].GetWorkerPercent() : 0f;
                n++;
            }
        return n == 0 ? 1f : sum / n;
    }

    /// <summary>Switching on with warmup starts the warmup timer and pay rises when it runs out; switching off is at once.</summary>
    public void ChangeHazardPayActive(bool active, bool warmup)
    {
        // Any pending warm-up is cancelled first, so switching off also stops one in progress.
        hazardPayWarmup.Enabled = false;
        if (active && warmup)
        {
            hazardPayWarmup.Reset();
            hazardPayWarmup.Enabled = true;
            return;
        }
        hazardPay = active;
    }

    /// <summary>
    /// A timed happiness change on a landmass. Without stacking, a mod with the same id on that
    /// landmass is replaced.
    /// </summary>
    public void AddHappinessMod(string id, float duration, int amount, string description, int landMass, bool stack = true)
    {
        // A mod is replaced only when both the id and the landmass match; the same id on other
        // landmasses is kept.
        if (!stack)
            happinessMods.RemoveAll(m => m.id == id && m.landMass == landMass);
        happinessMods.Add(new HappinessMod { id = id, timeLeft = duration, amount = amount, description = description, landMass = landMass });
    }

    /// <summary>
    /// One non-stacking mod per owned landmass, so a repeated event renews its mod instead of
    /// piling them up.
    /// </summary>
    void AddPlayerHappinessMod(string id, float duration, int amount, string description)
    {
        ArrayExt<int> owned = PlayerLandmassOwner.ownedLandMasses;
        for (int i = 0; i < owned.Count; i++)
            AddHappinessMod(id, duration, amount, description, owned.data[i], false);
    }

    /// <summary>The residents' mean home happiness on the matching landmasses with the mods there, 0..100; 0 while nobody lives there.</summary>
    int HappinessOf(Predicate<int> onLandMass)
    {
        // Weighted by residents. E.g. a home at 60 with 2 people and one at 30 with 1 person give
        // (120+30)/3 = 50, before the mods are added and the sum is clamped.
        float sum = 0f;
        int people = 0, mods = 0;
        foreach (IResidence r in Residentials)
            if (onLandMass(r.LandMass()))
            {
                int n = r.GetResidents().Count;
                sum += r.GetHappiness() * n;
                people += n;
            }
        // With no residents the result is 0 and the mods are not added.
        if (people == 0)
            return 0;
        foreach (HappinessMod m in happinessMods)
            if (onLandMass(m.landMass))
                mods += m.amount;
        return Mathf.Clamp(Mathf.RoundToInt(sum / people) + mods, 0, 100);
    }

    public int KingdomHappiness
    {
        get { return HappinessOf(IsOnPlayerLandMass); }
    }

    /// <summary>Once a year a tenth of the villagers of an unhappy landmass of the player's leave it.</summary>
    void UnhappyLeave()
    {
        ArrayExt<int> owned = PlayerLandmassOwner.ownedLandMasses;
        for (int o = 0; o < owned.Count; o++)
        {
            int lm = owned.data[o], h = HappinessOf(x => x == lm);
            // 0 is skipped because it also stands for no residents, so only happiness from 1 to
            // UnhappyBelow-1 sends people away.
            if (h <= 0 || h >= UnhappyBelow)
                continue;
            // A tenth, rounded up: 25 villagers give (25+9)/10 = 3 leaving.
            int leave = (TotalWorkersForLandMass(lm) + 9) / 10;
            // Villagers are taken from the highest index down until enough have left.
            for (int i = Workers.Count - 1; i >= 0 && leave > 0; i--)
                if (Workers.data[i].landMass == lm)
                {
                    DestroyPerson(Workers.data[i]);
                    leave--;
                }
        }
    }

    /// <summary>
    /// At the year's turn visitors come to each owned landmass, the player's and the rivals': none
    /// while it is too unhappy, else as many stay as its happiness draws, while free homes last.
    /// </summary>
    void NewPeopleArrive()
    {
        foreach (LandmassOwner owner in World.LandMassOwners)
        for (int o = 0; o < owner.ownedLandMasses.Count; o++)
        {
            // Visitors are 5 plus a fifth of the landmass's villagers. E.g. 40 villagers give 13
            // visitors, and at happiness 60, ceil(13*0.6) = 8 try to stay; a happiness of 0 counts
            // as 100 here.
            int lm = owner.ownedLandMasses.data[o], h = HappinessOf(x => x == lm), visitors = 5 + TotalWorkersForLandMass(lm) / 5, count = 0;
            int stay = Mathf.CeilToInt(visitors * (h > 0 ? h : 100) / 100f);
            bool any = false;
            // The term stays at too unhappy when happiness lies between 1 and UnhappyBelow-1, and
            // then nobody settles.
            string term = ScriptTerms.LogPlayerPersonAddTooUnhappy;
            if (h <= 0 || h >= UnhappyBelow)
            {
                TrySettlePeople(lm, stay, ref count, ref any);
                // The terms in order: nobody found a home; fewer settled than wanted to stay;
                // fewer than half the visitors wanted to stay; some stayed; all stayed.
                term = !any ? ScriptTerms.LogPlayerPersonAddNeedMoreHomes : count < stay ? ScriptTerms.LogPlayerPersonAddFoundHomes
                    : stay < visitors / 2 ? ScriptTerms.LogPlayerPersonAddLow : stay < visitors ? ScriptTerms.LogPlayerPersonAddVisitedSomeStayed
                    : ScriptTerms.LogPlayerPersonAddLifeIsGood;
            }
            // Rival landmasses take in people too, but only the player's are logged.
            if (owner == PlayerLandmassOwner)
                KingdomLog.TryLog("personadd", LocalizationManager.GetTranslation(term), any ? KingdomLog.LogStatus.Neutral : KingdomLog.LogStatus.Warning, 0f);
        }
    }

    public int[] GetJobPriorityOrder(int landMass) { return JobPriorityOrder[landMass]; }

    /// <summary>Indexed by rank in the priority order, like the order itself.</summary>
    public bool[] GetJobEnabledFlags(int landMass) { return jobEnabled[landMass]; }

    /// <summary>
    /// Both arrays are kept as given, not copied, and enabled must follow the same rank order as
    /// order.
    /// </summary>
    public void SetJobPriorityOrder(int landMass, int[] order, bool[] enabled)
    {
        JobPriorityOrder[landMass] = order;
        jobEnabled[landMass] = enabled;
    }

    bool IsCategoryEnabled(int landMass, JobCategory category)
    {
        // Finds the category's rank in the order and reads that rank's flag. A category missing
        // from the order counts as off.
        int[] order = JobPriorityOrder[landMass];
        for (int i = 0; i < order.Length; i++)
            if (order[i] == (int)category)
                return jobEnabled[landMass][i];
        return false;
    }

    /// <summary>A job may be worked (and paid) only while its category is switched on for its landmass.</summary>
    public bool IsJobLegalInTheNameOfTheKing(Job job)
    {
        // Jobs on a landmass outside the job tables, -1 included, are never legal.
        int lm = job.employer.LandMass();
        return lm >= 0 && lm < JobPriorityOrder.Length && IsCategoryEnabled(lm, job.categoryTypeCache);
    }

    public void UsedCheats()
    {
        usedCheats = true;
    }

    public void DragonWarning()
    {
        // Each dragon event sets a non-stacking timed mod on every landmass the player owns and,
        // when there is a keep, shows an advisor message.
        AddPlayerHappinessMod("dragonworry", 120f, -5, ScriptLocalization.PlayerHappinessModWorriedDragons);
        if (keep) keep.SetAdvisorMessage("dragonwarn");
    }

    public void DragonKill()
    {
        AddPlayerHappinessMod("dragonkill", 180f, 10, ScriptLocalization.PlayerHappinessModDragonKill);
        if (keep) keep.SetAdvisorMessage("dragonkill");
    }

    public void DragonAlmostKill()
    {
        AddPlayerHappinessMod("dragondrivenaway", 120f, 5, ScriptLocalization.PlayerHappinessModDragonDrivenAway);
        if (keep) keep.SetAdvisorMessage("dragonnokillretreat");
    }

    public void DragonEscape()
    {
        AddPlayerHappinessMod("dragonattacked", 120f, -10, ScriptLocalization.PlayerHappinessModDragonAttacked);
        if (keep) keep.SetAdvisorMessage("dragonnokill");
    }

    public void ReportCemeteriesFull(Building cemeteryKeeper)
    {
        KingdomLog.TryLog("cemeteriesfull", LocalizationManager.GetTranslation(ScriptTerms.LogCemeteriesFull), KingdomLog.LogStatus.Warning, 60f, cemeteryKeeper.Center());
    }

    /// <summary>A body left unburied too long unsettles its landmass.</summary>
    public void ReportOldDeadVillager(DeadVillager dv)
    {
        // The body's landmass is read from the cell under it, clamped to the map. The mod does not
        // stack, so each old body renews it instead of adding more.
        int lm = World.inst.GetCellDataClamped(dv.transform.position).landMassIdx;
        AddHappinessMod("deadbodies", 120f, -5, LocalizationManager.GetTranslation(ScriptTerms.HappinessUIDeadBodiesPenalty), lm, false);
    }

    /// <summary>A body left longer still breeds plague among the villagers near it.</summary>
    public void ReportOldPlagueVillager(DeadVillager dv)
    {
        Vector3 pos = dv.transform.position;
        int lm = World.inst.GetCellDataClamped(pos).landMassIdx;
        // The sadness mod applies whether or not plagues are on; only the log and the infection
        // need the option. Up to 3 villagers within 5 units fall sick at strength 1.
        AddHappinessMod("plaguedeath", 180f, -10, ScriptLocalization.PlayerPlagueDeathSadness, lm, false);
        if (!IsCreativeModeOptionOn(CreativeOptions.Plagues))
            return;
        KingdomLog.TryLog("deadbodyplague", LocalizationManager.GetTranslation(ScriptTerms.LogDeadBodyPlague), KingdomLog.LogStatus.Warning, 20f, pos);
        InfectNear(pos, lm, 1, 5f, 3);
    }

    #endregion

    #region Options

    void SetDefaultCreativeOptions()
    {
        // The default is every option on except BuildForFree.
        for (int i = 0; i < creativeOptions.Length; i++)
            creativeOptions[i] = (CreativeOptions)i != CreativeOptions.BuildForFree;
    }

    /// <summary>Outside creative mode every option keeps its default: all on but building for free, and, Peaceful being a
    /// game without threats, dragon and viking attacks there.</summary>
    public bool IsCreativeModeOptionOn(CreativeOptions option)
    {
        // In creative mode the stored flags decide; outside it they are not read.
        if (creativeMode)
            return creativeOptions[(int)option];
        return option != CreativeOptions.BuildForFree && !(difficulty == Difficulty.Peaceful && (option == CreativeOptions.DragonAttacks || option == CreativeOptions.VikingAttacks));
    }

    /// <summary>Returns whether the option changed.</summary>
    public bool SetCreativeModeOption(CreativeOptions option, bool on)
    {
        // Setting an option to the value it already has changes nothing and returns false.
        if (creativeOptions[(int)option] == on)
            return false;
        creativeOptions[(int)option] = on;
        return true;
    }

    public bool HasUpgrade(UpgradeType upgrade)
    {
        return upgrades[(int)upgrade];
    }

    public void AddUpgrade(UpgradeType upgrade)
    {
        upgrades[(int)upgrade] = true;
    }

    public void SetCustomBannerTexture(Texture2D texture)
    {
        customBannerTexture2D = texture;
        // The result is ignored: the call only applies the texture to the shared material.
        GetBannerMaterial();
    }

    /// <summary>The banner material showing the chosen banner or the custom one.</summary>
    public Material GetBannerMaterial()
    {
        // The custom banner when chosen, else the indexed one. An index past the list, or no
        // texture, leaves the material's texture as it was.
        Texture t = usingCustomBanner ? customBannerTexture2D : bannerIdx < banners.Length ? banners[bannerIdx] : null;
        if (t) bannerMaterial.SetTexture("_MainTex", t);
        return bannerMaterial;
    }

    public string GetFocusedLandMassName()
    {
        return FocusedLandMass >= 0 && FocusedLandMass < LandMassNames.Length ? LandMassNames[FocusedLandMass] : string.Empty;
    }

    public void SetFocusedLandMassName(string name)
    {
        if (FocusedLandMass >= 0 && FocusedLandMass < LandMassNames.Length)
            LandMassNames[FocusedLandMass] = name;
    }

    /// <summary>
    /// Clears the kingdom for a new game or before a load: buildings and villagers go, jobs and
    /// loose resources are cleared, and every table starts afresh for the current map.
    /// </summary>
    public void Reset()
    {
        JobSystem.inst.ClearAllJobs();
        // Jobs are cleared above, so the buildings leave quietly; hidden now, gone at frame end.
        foreach (Building b in Buildings)
        {
            b.destroyedWhileInPlay = false;
            b.gameObject.SetActive(false);
            Destroy(b.gameObject);
        }
        // Each DestroyPerson takes the last worker out, so the loop ends when Workers is empty.
        while (Workers.Count > 0)
            DestroyPerson(Workers.data[Workers.Count - 1]);
        Buildings.Clear();
        tracked.Clear();
        entries.Clear();
        Homeless.Clear();
        Residentials.Clear();
        WagePayers.Clear();
        landMassBuildings.Clear();
        buildingsByName.Clear();
        JobSystem.inst.InitJobList();
        FreeResourceManager.inst.Reset();
        PlayerLandmassOwner.ReleaseOwnership();
        keep = null;
        CurrYear = 0;
        hazardPay = false;
        hazardPayWarmup.Enabled = false;
        usedCheats = false;
        happinessMods.Clear();
        upgrades = new bool[upgrades.Length];
        SetDefaultCreativeOptions();
        resourcesPerLandmass = new ResourceAmount[0];
        maxFoodPerLandmass = new int[0];
        // curr and last briefly share the same empty arrays, until InitLandMassData resizes each
        // into an array of its own once the map has landmasses.
        currProduction = lastProduction = new Production[0];
        currConsumption = lastConsumption = new Consumption[0];
        LandMassNames = new string[0];
        taxRates = new float[0];
        // Null takes InitLandMassData past its early return and rebuilds the job tables with their
        // defaults.
        JobPriorityOrder = null;
        jobEnabled = null;
        InitLandMassData();
    }

    #endregion

    [Serializable]
    public class PlayerSaveData : SaveClass<Player, PlayerSaveData>
    {
        public List<Villager.VillagerSaveData> workers = new List<Villager.VillagerSaveData>();
        public List<Building.BuildingSaveData> buildings = new List<Building.BuildingSaveData>();
        public LandmassOwner.LandmassOwnerSaveData owner;
        public int CurrYear, bannerIdx;
        public Difficulty difficulty;
        public bool creativeMode, hazardPay, usingCustomBanner, usedCheats, forestersCanUseTools, quarriesCanUseTools, minesCanUseTools;
        public bool[] creativeOptions, upgrades;
        public string[] LandMassNames;
        public int[][] jobOrder;
        public bool[][] jobEnabled;
        public float[] taxRates;
        public Production[] currProduction, lastProduction;
        public Consumption[] currConsumption, lastConsumption;

        /// <summary>
        /// The player's arrays go in by reference, not as copies, so the packed data shares them
        /// until it is written out.
        /// </summary>
        public override PlayerSaveData Pack(Player p)
        {
            // Every owner's villagers and buildings are packed, the rivals' included, but only the
            // player's LandmassOwner is.
            for (int i = 0; i < p.Workers.Count; i++)
                workers.Add(new Villager.VillagerSaveData().Pack(p.Workers.data[i]));
            foreach (Building b in p.Buildings)
                buildings.Add(new Building.BuildingSaveData().Pack(b));
            owner = new LandmassOwner.LandmassOwnerSaveData().Pack(p.PlayerLandmassOwner);
            CurrYear = p.CurrYear;
            bannerIdx = p.bannerIdx;
            difficulty = p.difficulty;
            creativeMode = p.creativeMode;
            hazardPay = p.hazardPay;
            usingCustomBanner = p.usingCustomBanner;
            usedCheats = p.usedCheats;
            forestersCanUseTools = p.forestersCanUseTools;
            quarriesCanUseTools = p.quarriesCanUseTools;
            minesCanUseTools = p.minesCanUseTools;
            creativeOptions = p.creativeOptions;
            upgrades = p.upgrades;
            LandMassNames = p.LandMassNames;
            jobOrder = p.JobPriorityOrder;
            jobEnabled = p.jobEnabled;
            taxRates = p.taxRates;
            currProduction = p.currProduction;
            lastProduction = p.lastProduction;
            currConsumption = p.currConsumption;
            lastConsumption = p.lastConsumption;
            return this;
        }

        /// <summary>
        /// Runs after the world is loaded: villagers come back first, so the buildings' jobs find
        /// their employees, then each building is placed and given its parts and jobs.
        /// </summary>
        public override Player Unpack(Player p)
        {
            JobSystem.inst.InitJobList();
            // Sizes the tables for the loaded map before the saved values are put in.
            p.InitLandMassData();
            owner.Unpack(p.PlayerLandmassOwner);
            p.CurrYear = CurrYear;
            p.bannerIdx = bannerIdx;
            p.difficulty = difficulty;
            p.creativeMode = creativeMode;
            p.hazardPay = hazardPay;
            p.usingCustomBanner = usingCustomBanner;
            p.usedCheats = usedCheats;
            p.forestersCanUseTools = forestersCanUseTools;
            p.quarriesCanUseTools = quarriesCanUseTools;
            p.minesCanUseTools = minesCanUseTools;
            p.creativeOptions = creativeOptions;
            p.upgrades = upgrades;
            p.LandMassNames = LandMassNames;
            p.JobPriorityOrder = jobOrder;
            p.jobEnabled = jobEnabled;
            p.taxRates = taxRates;
            p.currProduction = currProduction;
            p.lastProduction = lastProduction;
            p.currConsumption = currConsumption;
            p.lastConsumption = lastConsumption;
            p.InitLandMassData();
            foreach (Villager.VillagerSaveData vd in workers)
            {
                // Loaded villagers go into Workers directly, without AddVillager's homeless
                // listing; Homeless is rebuilt after the buildings.
                Villager v = World.inst.personModel.CreateVillager();
                vd.Unpack(v);
                p.Workers.Add(v);
            }
            foreach (Building.BuildingSaveData bd in buildings)
            {
                Building b = Instantiate(GameState.inst.GetPlaceableByUniqueName(bd.uniqueName));
                b.transform.parent = p.buildingContainer.transform;
                b.Init();
                bd.Unpack(b);
                World.inst.Place(b);
                p.AddBuilding(b);
                // The second stage runs after AddBuilding, so the building is already indexed,
                // with its storages registered, when it runs.
                bd.UnpackStage2(b);
                Keep k = b.GetComponent<Keep>();
                // A keep becomes the player's only on a landmass the owner unpacked above holds.
                if (k && p.PlayerLandmassOwner.OwnsLandMass(b.LandMass()))
                    p.keep = k;
            }
            // Homeless is rebuilt from Workers: everyone the building data gave no home.
            p.Homeless.Clear();
            for (int i = 0; i < p.Workers.Count; i++)
                if (p.Workers.data[i].Residence == null)
                    p.Homeless.Add(p.Workers.data[i]);
            // The caps are worked out once all the buildings are in.
            p.CalcMaxResources();
            return p;
        }
    }
}
