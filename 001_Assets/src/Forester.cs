/*
 * Exposes the wood pile in two ways: as a provider of wood only, and as a storage whose only room
 * is for a single set of tools. The job slots are laid out as slot 0 for the tool carrier, slots 1
 * to planters for the planters, and the rest for woodcutters. OnFinishedLoad restores that layout
 * after a load. Depositing tools sets toolUsage to toolUsesBeforeBreaking. The save data keeps the
 * pile count and toolUsage.
 */
using System;
using Assets.Code;
using Assets.Code.Jobs;
using UnityEngine;

/// <summary>
/// A forester's lodge: its woodcutters fell trees within Radius onto the wood pile, its planters
/// grow new ones there. Delivered tools speed both up (toolUsesBeforeBreaking trips). Work halts
/// while the wood pile is full.
/// </summary>
public class Forester : Tickable, Assets.Code.Interface.IResourceProvider, Assets.Interface.IResourceStorage
{
    [Serializable]
    public class ForesterSaveData : SaveClass<Forester, ForesterSaveData>
    {
        int wood;
        int toolUsage;

        public override ForesterSaveData Pack(Forester f)
        {
            wood = f.woodStack.Count();
            toolUsage = f.toolUsage;
            return this;
        }

        public override Forester Unpack(Forester f)
        {
            // Clearing before adding makes the loaded count replace the pile's contents rather
            // than add to them.
            f.woodStack.Clear();
            f.woodStack.Add(wood);
            f.toolUsage = toolUsage;
            return f;
        }
    }

    public static int toolUsesBeforeBreaking = 20;

    public float Radius = 5f;
    public int planters = 1;
    public ResourceStack woodStack;
    internal int toolUsage;

    Building b;

    void Awake()
    {
        b = GetComponent<Building>();
    }

    void OnInit()
    {
        woodStack.Clear();
        toolUsage = 0;
    }

    public bool IsHalted()
    {
        // A closed lodge counts as halted too; the >= test also keeps a pile at or over capacity
        // halted.
        return !b.IsOpen() || woodStack.Count() >= woodStack.MaxCapacity();
    }

    public void AddToWoodPile(int amount)
    {
        woodStack.Add(amount);
    }

    /// <summary>A tool carrier, then the planters, the rest cut wood.</summary>
    void OnAddJobs(Building b)
    {
        FreeResourceGathererJob tools = new FreeResourceGathererJob(b, true);
        // The filter accepts every provider.
        tools.Configure(FreeResourceType.Tools, (x, t) => true);
        Add(b, tools);
        for (int i = 0; i < planters; i++)
            Add(b, new TreePlanterJob(b));
        // Woodcutters fill the slots left up to WorkersForFullYield: with 5 and one planter there
        // are 1 carrier, 1 planter and 3 woodcutters. If WorkersForFullYield is below 1 +
        // planters, no woodcutter is added and no job is removed.
        while (b.WorkersForFullYield > b.jobs.Count)
            Add(b, new WoodCutterJob(b));
    }

    static void Add(Building b, Job job)
    {
        JobSystem.inst.AddNewJob(job);
        b.jobs.Add(job);
    }

    /// <summary>Planters are saved as plain jobs: they are put back in their slots here.</summary>
    void OnFinishedLoad()
    {
        if (!b.IsBuilt())
            return;
        FreeResourceGathererJob tools = b.VerifyJobIs<FreeResourceGathererJob>(0) ? b.jobs[0] as FreeResourceGathererJob : null;
        if (tools == null)
            b.SetAndAddJob(0, tools = new FreeResourceGathererJob(b, true));
        // Configure runs whether the carrier was found or rebuilt, so after a load it always has
        // its Tools target and filter.
        tools.Configure(FreeResourceType.Tools, (x, t) => true);
        // Planters sit in slots 1 to planters, matching the order OnAddJobs adds them in.
        for (int i = 1; i <= planters; i++)
            if (!b.VerifyJobIs<TreePlanterJob>(i))
                b.SetAndAddJob(i, new TreePlanterJob(b));
    }

    void OnDemolished()
    {
        if (woodStack.Count() > 0)
            FreeResourceManager.inst.GetAutoStackFor(FreeResourceType.Tree, woodStack.Count()).transform.position = woodStack.transform.position;
    }

    public int LandMass()
    {
        return b.LandMass();
    }

    public Vector3 Position(FreeResourceType type)
    {
        return woodStack.Position(type);
    }

    public bool Available(FreeResourceType type)
    {
        return woodStack.Available(type);
    }

    public Assets.FreeResource ProvideResource(FreeResourceType type)
    {
        return woodStack.ProvideResource(type);
    }

    public bool ProvidesType(FreeResourceType type)
    {
        return type == FreeResourceType.Tree;
    }

    public bool ConsiderAsPrimary(FreeResourceType type)
    {
        return true;
    }

    public int MakeClaim(FreeResourceType forType, int count, Villager claimer)
    {
        return woodStack.MakeClaim(forType, count, claimer);
    }

    public void ReleaseClaim(FreeResourceType forType, Villager claimer)
    {
        woodStack.ReleaseClaim(forType, claimer);
    }

    /// <summary>Takes only tools: one set, once the last is used up and foresters may use tools.</summary>
    public void Deposit(ref ResourceAmount resources)
    {
        int n = resources.Get(FreeResourceType.Tools);
        if (n <= 0)
            return;
        // The whole delivery is removed from resources and counted as consumed, while toolUsage is
        // set to toolUsesBeforeBreaking, not added to.
        Player.inst.GetCurrConsumption(LandMass()).toolsForester += n;
        toolUsage = toolUsesBeforeBreaking;
        resources.Add(FreeResourceType.Tools, -n);
    }

    public ResourceAmount MaxStorage()
    {
        return ResourceAmount.Make(FreeResourceType.Tools, 1);
    }

    public ResourceAmount SpaceAvailable()
    {
        return ResourceAmount.Make(FreeResourceType.Tools, SpaceAvailable(FreeResourceType.Tools));
    }

    public int SpaceAvailable(FreeResourceType t)
    {
        // There is room for one tool only when toolUsage is at or below zero and the player lets
        // foresters use tools; otherwise the result is 0.
        return t == FreeResourceType.Tools && toolUsage <= 0 && Player.inst.forestersCanUseTools ? 1 : 0;
    }

    public ResourceAmount StoredPublicResources()
    {
        return woodStack.AvailableAmount();
    }

    public bool AcceptsType(FreeResourceType t)
    {
        // No real resource type is reported as accepted here; room for tools shows up only through
        // SpaceAvailable.
        return t == FreeResourceType.None;
    }

    public bool StoresTypePublic(FreeResourceType t)
    {
        return t == FreeResourceType.Tree;
    }

    public Vector3 DropOffLocation(FreeResourceType type)
    {
        return b.Center();
    }

    public bool HasResources(ResourceAmount amount)
    {
        return false;
    }

    public void RemoveResources(ResourceAmount amount)
    {
        // Only the Tree part of the amount is taken off the pile; other types are ignored.
        woodStack.Remove(amount.Get(FreeResourceType.Tree));
    }
}
