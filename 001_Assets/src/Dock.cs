/*
 * Runs a water-side building that loads goods into its own stockpile and warns when no boat can
 * reach it. On placement it records the bordering water cells and sets the stockpile to want 50 of
 * each resource except dead villagers. Job setup gives it three delivery jobs into that stockpile
 * plus gatherers that never draw from docks, and load repairs those jobs. Each built tick it
 * counts reachable positions, feeding both GetError and a warning bubble; OnEnableInternal must
 * run first to create the bubble and find the Building.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Assets.Code.Jobs;

public class Dock : Tickable, IOutputInfo
{
    /// <summary>
    /// Stockpile the delivery jobs use as both provider and storage; its desired amounts are set at
    /// placement.
    /// </summary>
    public Stockpile loadingStorageComponent;
    internal bool disallowForeignMerchants;

    public ThoughtBubble thoughtPrefab;
    private ThoughtBubble thought;
    internal Building bi;

    /// <summary>
    /// Set each built tick when no dock position has an open water path; read by GetError.
    /// </summary>
    private bool noValidPositions;

    public List<Cell> dockPositions = new List<Cell>();
    public List<int> dockPositionPenalties = new List<int>();

    public string GetTitle()
    {
        return string.Empty;
    }

    public string GetNum()
    {
        return string.Empty;
    }

    public string GetExplanation(Assets.OutputTileUI outputTile)
    {
        return string.Empty;
    }

    public string GetUnit()
    {
        return string.Empty;
    }

    public string GetError()
    {
        if (noValidPositions)
        {
            return I2.Loc.ScriptLocalization.DockNoPositionsError;
        }
        return string.Empty;
    }

    public bool ShowStaffDeficiencyMessage()
    {
        return bi.WorkersAllocated <= bi.WorkersForFullYield;
    }

    void Start()
    {
        
    }

    bool jobFilter(Assets.Code.Interface.IResourceProvider x, FreeResourceType type)
    {
        // Rejects any provider carrying a Dock component, this dock or another, so gatherers never
        // pull from a dock's stockpile.
        var mono = x as MonoBehaviour;
        if (mono != null && mono.GetComponent<Dock>())
        {
            return false; // cannot collect from self
        }

        return true;
    }

    void OnAddJobs(Building b)
    {
        // we want at least 3 storage loaders
        //	loaders should deliver from provider to storage
        for (int i = 0; i < 3; ++i)
        {
            var job = new DeliveryJob(b, loadingStorageComponent, loadingStorageComponent);
            JobSystem.inst.AddNewJob(job);
            b.jobs.Add(job);
        }

        // fill the rest of the slots jobs with worker-collector jobs to allows for yields
        while (b.WorkersForFullYield > b.jobs.Count)
        {
            // Runs until b.jobs.Count reaches WorkersForFullYield, counting jobs already present;
            // with an empty list and 5 for full yield this adds two gatherers after the three
            // delivery jobs, and 3 or fewer adds none.
            var job = new FreeResourceGathererJob(b, false);
            job.filterPrimary = jobFilter;

            JobSystem.inst.AddNewJob(job);
            b.jobs.Add(job);
        }
    }

    bool ShouldAddDockPosition(Cell c)
    {
        return c.Type == ResourceType.Water;
    }

    void OnBuilt()
    {
        var bld = GetComponent<Building>();
        bld.customName = bld.FriendlyName + " " + Assets.NameList.LastNames[SRand.Range(0, Assets.NameList.LastNames.Length)];
    }

    void OnBuildingPlacement()
    {
        var bld = GetComponent<Building>();
        int minX, minY, maxX, maxY;
        bld.GetBoundingFootprint(out minX, out minY, out maxX, out maxY);

        // Checks the row just below and just above the footprint, then the columns just left and
        // right; diagonal corners are never checked. A 2x2 footprint on x,y 0..1 tests eight cells
        // such as (0,-1) and (2,1).
        for (int x = minX; x <= maxX; ++x)
        {
            var cell = World.inst.GetCellData(x, minY - 1);
            if (ShouldAddDockPosition(cell))
            {
                dockPositions.Add(cell);
            }
            cell = World.inst.GetCellData(x, maxY + 1);
            if (ShouldAddDockPosition(cell))
            {
                dockPositions.Add(cell);
            }
        }

        for (int y = minY; y <= maxY; ++y)
        {
            var cell = World.inst.GetCellData(minX - 1, y);
            if (ShouldAddDockPosition(cell))
            {
                dockPositions.Add(cell);
            }
            cell = World.inst.GetCellData(maxX + 1, y);
            if (ShouldAddDockPosition(cell))
            {
                dockPositions.Add(cell);
            }
        }

        var ra = new Assets.Code.ResourceAmount();
        for (int i = 0; i < (int)FreeResourceType.NumTypes; ++i)
        {
            ra.Set(i, 50);
        }
        // Dead villagers are zeroed so the stockpile never requests them.
        ra.Set(FreeResourceType.DeadVillager, 0);
        loadingStorageComponent.DesiredResources = ra;
    }

    void OnFinishedLoad()
    {
        var b = GetComponent<Building>();
        if (b.IsBuilt())
        {
            // Slots 0 to 2 must hold delivery jobs: any other job there is replaced, and existing
            // ones are repointed at the loading stockpile.
            for (int i = 0; i < 3; ++i)
            {
                if (!b.VerifyJobIs<DeliveryJob>(i))
                {
                    b.SetAndAddJob(i, new DeliveryJob(b, loadingStorageComponent, loadingStorageComponent));
                }
                var j = b.jobs[i] as DeliveryJob;
                j.provider = loadingStorageComponent;
                j.storage = loadingStorageComponent;
            }

            // Gatherers from slot 3 onward get the dock filter again so loaded jobs skip docks
            // like newly added ones.
            for (int i = 3; i < b.jobs.Count; ++i)
            {
                var j = b.jobs[i];
                if (j is FreeResourceGathererJob)
                {
                    (j as FreeResourceGathererJob).filterPrimary = jobFilter;
                }
            }
        }
    }

    public override void OnEnableInternal()
    {
        if (thought == null)
        {
            // Uses the prefab on Player.inst and keeps an existing bubble; OnDisableInternal
            // destroys it, so each re-enable makes a fresh one.
            thought = Instantiate(Player.inst.thoughtPrefab);
            thought.anchorObj = transform;
        }
        thought.SetVisible(false, true);

        bi = GetComponent<Building>();
        thought.scaleMod = 1.1f;
        base.OnEnableInternal();
    }

    public override void OnDisableInternal()
    {
        if (thought != null)
        {
            Destroy(thought.gameObject);
            thought = null;
        }
        base.OnDisableInternal();
    }

    /// <summary>
    /// Only the foreign-merchant flag is packed and unpacked.
    /// </summary>
    [System.Serializable]
    public new class DockSaveData : SaveClass<Dock, DockSaveData>
    {
        bool disallowForeignMerchants;

        public DockSaveData()
        {
        }

        public override DockSaveData Pack(Dock s)
        {
            disallowForeignMerchants = s.disallowForeignMerchants;
            return this;
        }

        public override Dock Unpack(Dock s)
        {
            s.disallowForeignMerchants = disallowForeignMerchants;
            return s;
        }
    }

    public override void Tick(float dt)
    {
        base.Tick(dt);

        // Unbuilt docks hide the bubble and skip the check, leaving noValidPositions as it was.
        if (!bi.IsBuilt())
        {
            thought.SetVisible(false, false);
            return;
        }

        int posCount = 0;
        for (int i = 0; i < dockPositions.Count; ++i)
        {
            if (!World.GetBlocksWaterPath(dockPositions[i], 0))
            {
                ++posCount;
            }
        }

        noValidPositions = posCount <= 0;

        if (posCount <= 0)
        {
            // Centres the bubble over the footprint, half a unit up, before showing the general
            // error image.
            thought.offset.x = bi.size.x * 0.5f;
            thought.offset.z = bi.size.z * 0.5f;
            thought.offset.y = 0.5f;
            thought.SetImage(ThoughtBubble.ThoughtImage.GeneralError);
            thought.SetVisible(true, false);
        }
        else
        {
            thought.SetVisible(false, false);
        }
    }
}
