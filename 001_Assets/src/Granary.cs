/*
 * Keeps a plain count, stored, which is changed only through Add. Add clamps it to 0 to capacity
 * and resizes the foodStack pile in proportion. The claims list holds one entry per claimed unit,
 * and stored minus the claims is what the granary offers publicly. The desired amount caps intake
 * through MaxStorage and SpaceAvailable. With nonSurplusPrivate on, that same amount is also held
 * back from Available.
 */
using System;
using System.Collections.Generic;
using Assets;
using Assets.Code;
using Assets.Code.Interface;
using Assets.Code.Jobs;
using Assets.Interface;
using UnityEngine;

/// <summary>
/// A food store: holds up to capacity wheat, shown by the pile foodStack. Its workers bring food
/// in until the desired amount is reached; villagers draw on it like any storage.
/// </summary>
public class Granary : MonoBehaviour, IResourceStorage, IResourceProvider, IResourceOrderable
{
    [Serializable]
    public class GranarySaveData : SaveClass<Granary, GranarySaveData>
    {
        int stored;
        ResourceAmount desired;
        bool nonSurplusPrivate;

        public override GranarySaveData Pack(Granary g)
        {
            stored = g.stored;
            desired = g.desired;
            nonSurplusPrivate = g.nonSurplusPrivate;
            return this;
        }

        public override Granary Unpack(Granary g)
        {
            // Zeroing first and then calling Add makes the loaded value go through the clamp and
            // redraws the pile.
            g.stored = 0;
            g.Add(stored);
            g.desired = desired;
            g.nonSurplusPrivate = nonSurplusPrivate;
            return g;
        }
    }

    public int capacity = 100;
    public Stack foodStack;

    Building b;
    int stored;
    ResourceAmount desired;
    bool nonSurplusPrivate;
    List<Villager> claims = new List<Villager>();

    void Awake()
    {
        b = GetComponent<Building>();
    }

    void OnInit()
    {
        stored = 0;
        // Add(0) only redraws the pile for the empty store.
        Add(0);
        claims.Clear();
        // By default the desired amount is the full capacity.
        desired = ResourceAmount.Make(FreeResourceType.Wheat, capacity);
    }

    void OnAddJobs(Building b)
    {
        while (b.WorkersForFullYield > b.jobs.Count)
        {
            FreeResourceGathererJob job = new FreeResourceGathererJob(b, false);
            job.Configure(FreeResourceType.Wheat, JobFilter);
            JobSystem.inst.AddNewJob(job);
            b.jobs.Add(job);
        }
    }

    /// <summary>Filters are not saved: the carriers get theirs again.</summary>
    void OnFinishedLoad()
    {
        foreach (Job j in b.jobs)
            if (j is FreeResourceGathererJob)
                (j as FreeResourceGathererJob).Configure(FreeResourceType.Wheat, JobFilter);
    }

    /// <summary>Food is brought in from fields and loose piles, never from other stores or bakers.</summary>
    bool JobFilter(IResourceProvider x, FreeResourceType type)
    {
        return !(x is Granary) && !(x is Keep) && !(x is Stockpile) && !(x is Market) && !(x is Baker);
    }

    void OnDemolished()
    {
        if (stored > 0)
            FreeResourceManager.inst.GetAutoStackFor(FreeResourceType.Wheat, stored).transform.position = b.Center();
    }

    void Add(int n)
    {
        // Adding 10 with capacity 100 and stored 95 gives 100; taking 5 from a store of 3 gives 0.
        stored = Mathf.Clamp(stored + n, 0, capacity);
        if (foodStack)
            foodStack.Set(foodStack.MaxCapacity() * stored / Mathf.Max(capacity, 1));
    }

    int Unclaimed()
    {
        // A villager that claimed 3 units appears three times in claims.
        return stored - claims.Count;
    }

    public int LandMass()
    {
        return b.LandMass();
    }

    public void Deposit(ref ResourceAmount resources)
    {
        // Takes only up to the room left in capacity, not up to the desired amount, and leaves the
        // rest in resources: with stored 90, a delivery of 15 puts in 10 and leaves 5.
        int n = Mathf.Min(resources.Get(FreeResourceType.Wheat), capacity - stored);
        Add(n);
        resources.Add(FreeResourceType.Wheat, -n);
    }

    public ResourceAmount MaxStorage()
    {
        return ResourceAmount.Make(FreeResourceType.Wheat, Mathf.Min(capacity, desired.Get(FreeResourceType.Wheat)));
    }

    public ResourceAmount SpaceAvailable()
    {
        return ResourceAmount.Make(FreeResourceType.Wheat, SpaceAvailable(FreeResourceType.Wheat));
    }

    /// <summary>Room left, but no more than brings the store up to the desired amount.</summary>
    public int SpaceAvailable(FreeResourceType t)
    {
        // The result goes below zero when stored is above the desired amount, as with desired 60
        // and stored 80.
        return t == FreeResourceType.Wheat ? Mathf.Min(capacity, desired.Get(t)) - stored : 0;
    }

    public ResourceAmount StoredPublicResources()
    {
        return ResourceAmount.Make(FreeResourceType.Wheat, Unclaimed());
    }

    public bool AcceptsType(FreeResourceType t)
    {
        return t == FreeResourceType.Wheat;
    }

    public bool StoresTypePublic(FreeResourceType t)
    {
        return t == FreeResourceType.Wheat;
    }

    public Vector3 DropOffLocation(FreeResourceType type)
    {
        return b.Center();
    }

    public Vector3 Position(FreeResourceType type)
    {
        return b.Center();
    }

    public bool HasResources(ResourceAmount amount)
    {
        for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
            if (amount.Get((FreeResourceType)i) > (i == (int)FreeResourceType.Wheat ? Unclaimed() : 0))
                return false;
        return true;
    }

    public void RemoveResources(ResourceAmount amount)
    {
        Add(-amount.Get(FreeResourceType.Wheat));
    }

    /// <summary>With non-surplus kept private, only food above the desired amount is handed out.</summary>
    public bool Available(FreeResourceType type)
    {
        // With desired 60, stored 80 and 5 claimed, 75 - 60 = 15, so food is available; with 55
        // unclaimed, none is.
        return type == FreeResourceType.Wheat && Unclaimed() - (nonSurplusPrivate ? desired.Get(type) : 0) > 0;
    }

    public FreeResource ProvideResource(FreeResourceType type)
    {
        // Takes one unit from stored and creates a wheat resource at the building's center; the
        // claims list is not changed here.
        Add(-1);
        return FreeResourceManager.inst.GetPrefabFor(type).CreateResource(Position(type), LandMass());
    }

    public bool ProvidesType(FreeResourceType type)
    {
        return type == FreeResourceType.Wheat;
    }

    public bool ConsiderAsPrimary(FreeResourceType type)
    {
        return true;
    }

    public int MakeClaim(FreeResourceType forType, int count, Villager claimer)
    {
        // Grants up to the unclaimed count: asking for 5 with 2 unclaimed adds 2 entries and
        // returns 2.
        int n = forType == FreeResourceType.Wheat ? Mathf.Min(Unclaimed(), count) : 0;
        for (int i = 0; i < n; i++)
            claims.Add(claimer);
        return n;
    }

    public void ReleaseClaim(FreeResourceType forType, Villager claimer)
    {
        // Drops every unit the claimer holds at once, whatever type is passed.
        claims.RemoveAll(v => v == claimer);
    }

    public ResourceAmount DesiredResources
    {
        get { return desired; }
        // The setter stores the value as given, without clamping it to capacity.
        set { desired = value; }
    }

    public bool IsOrderable(FreeResourceType type)
    {
        return type == FreeResourceType.Wheat;
    }

    public bool ShowOrderUI()
    {
        return true;
    }

    public bool ShowLockNonSurplus()
    {
        return true;
    }

    public void SetNonSurplusPrivate(FreeResourceType i, bool val)
    {
        if (i == FreeResourceType.Wheat)
            nonSurplusPrivate = val;
    }

    public bool GetNonSurplusPrivate(FreeResourceType i)
    {
        return i == FreeResourceType.Wheat && nonSurplusPrivate;
    }
}
