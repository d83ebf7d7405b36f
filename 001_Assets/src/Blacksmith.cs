/*
 * Holds iron ore and charcoal that two carrier jobs bring in through Deposit, each capped at
 * maxIron and maxCharcoal. Each StartYield spends one of each to forge whichever good the filter
 * allows and has room for. The forged goods sit in Resources and VisualStacks until
 * RemoveResources takes tools and armament away. BlacksmithSaveData copies the inputs, the turn
 * flag, the filter and the forged stock, and OnFinishedLoad re-applies the carrier setup to the
 * first two jobs.
 */
using System;
using Assets.Code;
using Assets.Code.Interface;
using Assets.Code.Jobs;
using Assets.Interface;
using UnityEngine;

/// <summary>
/// Forges tools and armament, each from one iron and one charcoal that its carriers bring in.
/// ResourceFilter picks what it makes; with both chosen it takes turns.
/// </summary>
public class Blacksmith : ProducerBasePlural, IResourceStorage, IResourceFilterable
{
    [Serializable]
    public class BlacksmithSaveData : SaveClass<Blacksmith, BlacksmithSaveData>
    {
        int iron, charcoal;
        bool armamentNext;
        ResourceAmount filter, made;

        public override BlacksmithSaveData Pack(Blacksmith s)
        {
            iron = s.iron;
            charcoal = s.charcoal;
            armamentNext = s.armamentNext;
            filter = s.filter;
            made = s.Resources.Amount;
            return this;
        }

        public override Blacksmith Unpack(Blacksmith s)
        {
            s.iron = iron;
            s.charcoal = charcoal;
            s.armamentNext = armamentNext;
            s.filter = filter;
            s.Resources.Amount = made;
            // Brings the shown stacks in line with the loaded amount, which is set directly and
            // not through a yield.
            s.VisualStacks.UpdateAmounts(made);
            return s;
        }
    }

    public int maxIron = 4, maxCharcoal = 4;

    int iron, charcoal;
    bool armamentNext;
    /// <summary>
    /// Both goods start at 1, so a new smith takes turns; Makes only checks whether a good's filter
    /// entry is above zero.
    /// </summary>
    ResourceAmount filter = ResourceAmount.Make(FreeResourceType.Tools, 1) + ResourceAmount.Make(FreeResourceType.Armament, 1);

    public ResourceAmount ResourceFilter
    {
        get { return filter; }
        set { filter = value; }
    }

    public override void Init()
    {
        iron = charcoal = 0;
    }

    /// <summary>
    /// Gives the first visual stack of that type, or the building's center when no stack holds it.
    /// </summary>
    public override Vector3 Position(FreeResourceType type)
    {
        foreach (StackTypeBinding s in VisualStacks.Stacks)
            if (s.Type == type)
                return s.Stack.transform.position;
        return b.Center();
    }

    bool Makes(FreeResourceType t)
    {
        // The good must be chosen and its stock below Capacity; with a tools Capacity of 5 and 5
        // tools stored, tools are not made.
        return filter.Get(t) > 0 && Resources.Amount.Get(t) < Capacity.Get(t);
    }

    /// <summary>A staffed smith with iron and charcoal forges the chosen good that has room.</summary>
    protected override void StartYield()
    {
        if (b.WorkersAllocated <= 0 || iron <= 0 || charcoal <= 0)
            return;
        // Tries the good whose turn it is, then the other one. With armamentNext false and tools
        // full, armament is made, and armamentNext becomes false so tools are tried first next
        // time.
        FreeResourceType t = armamentNext ? FreeResourceType.Armament : FreeResourceType.Tools;
        if (!Makes(t))
            t = t == FreeResourceType.Tools ? FreeResourceType.Armament : FreeResourceType.Tools;
        if (!Makes(t))
            return;
        armamentNext = t == FreeResourceType.Tools;
        iron--;
        charcoal--;
        Player.inst.GetCurrConsumption(b.LandMass()).charcoalBlacksmiths++;
        // Yields the building's Yield of that good, at least 1.
        DoYield(ResourceAmount.Make(t, Mathf.Max(b.Yield.Get(t), 1)));
    }

    void OnAddJobs(Building b)
    {
        AddCarrier(b, FreeResourceType.IronOre);
        AddCarrier(b, FreeResourceType.Charcoal);
    }

    static void AddCarrier(Building b, FreeResourceType t)
    {
        FreeResourceGathererJob job = new FreeResourceGathererJob(b, true);
        job.Configure(t, (x, type) => true);
        JobSystem.inst.AddNewJob(job);
        b.jobs.Add(job);
    }

    void OnFinishedLoad()
    {
        // Runs only on a built smith; job 0 carries iron ore and job 1 charcoal, the order
        // OnAddJobs adds them in, and the predicate accepts any source.
        for (int i = 0; i < 2 && b.IsBuilt(); i++)
            if (b.VerifyJobIs<FreeResourceGathererJob>(i))
                (b.jobs[i] as FreeResourceGathererJob).Configure(i == 0 ? FreeResourceType.IronOre : FreeResourceType.Charcoal, (x, type) => true);
    }

    public int LandMass()
    {
        return b.LandMass();
    }

    public void Deposit(ref ResourceAmount resources)
    {
        // Takes only what fits and leaves the rest in resources for the caller; with 3 iron stored
        // and maxIron 4, a delivery of 3 ore takes 1 and leaves 2.
        int i = Mathf.Min(resources.Get(FreeResourceType.IronOre), maxIron - iron);
        int c = Mathf.Min(resources.Get(FreeResourceType.Charcoal), maxCharcoal - charcoal);
        iron += i;
        charcoal += c;
        resources.Add(FreeResourceType.IronOre, -i);
        resources.Add(FreeResourceType.Charcoal, -c);
    }

    public ResourceAmount MaxStorage()
    {
        return ResourceAmount.Make(FreeResourceType.IronOre, maxIron) + ResourceAmount.Make(FreeResourceType.Charcoal, maxCharcoal);
    }

    public ResourceAmount SpaceAvailable()
    {
        return ResourceAmount.Make(FreeResourceType.IronOre, maxIron - iron) + ResourceAmount.Make(FreeResourceType.Charcoal, maxCharcoal - charcoal);
    }

    public int SpaceAvailable(FreeResourceType t)
    {
        return SpaceAvailable().Get(t);
    }

    public ResourceAmount StoredPublicResources()
    {
        return Resources.UnclaimedResources();
    }

    public bool AcceptsType(FreeResourceType t)
    {
        return t == FreeResourceType.None;
    }

    public bool StoresTypePublic(FreeResourceType t)
    {
        return ProvidesType(t);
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
        // Only tools and armament are taken off; other types in amount are ignored.
        Resources.Amount.Add(FreeResourceType.Tools, -amount.Get(FreeResourceType.Tools));
        Resources.Amount.Add(FreeResourceType.Armament, -amount.Get(FreeResourceType.Armament));
        VisualStacks.UpdateAmounts(Resources.Amount);
    }
}
