/*
 * Two base classes for buildings that produce resources and hold them for villagers to collect.
 * ProducerBase keeps its output in a single ResourceStack of one type. ProducerBasePlural keeps
 * per-type counts in a ResourceAmountClaimable and mirrors them onto ResourceStacks visuals. Each
 * Tick, both halt their building's yield when storage is full, and post an advisor message if the
 * halt continues. Yields are doubled for certain types under streamer flags, clamped to free space
 * and added to the land mass's production totals. Villagers reserve units with MakeClaim before
 * ProvideResource removes them, and leftover stock is dropped as free stacks on demolition.
 */
using System.Collections.Generic;
using Assets;
using Assets.Code;
using UnityEngine;

public abstract class ProducerBase : Tickable, Assets.Code.Interface.IResourceProvider, Assets.Interface.IResourceStorage
{
    /// <summary>
    /// Single-type storage. Its StackType decides what this producer provides and publicly stores,
    /// and its capacity decides when production halts.
    /// </summary>
    public ResourceStack resourceStack;

    /// <summary>
    /// True after a check found the stack full. It gates the advisor message and is reset to false
    /// when the building is built.
    /// </summary>
    protected bool halted;

    protected Building b;

    /// <summary>
    /// Advisor text shown while production stays blocked. If it is left empty, no message is
    /// posted.
    /// </summary>
    public string productionPipelineBlockedMsg = string.Empty;

    public abstract void Deposit(ref ResourceAmount resources);

    public abstract int SpaceAvailable(FreeResourceType t);

    public abstract ResourceAmount SpaceAvailable();

    public abstract ResourceAmount StoredPublicResources();

    /// <summary>
    /// Caches the Building and empties the stack before the subclass's Init runs, so b is set
    /// before anything reads the cell or centre.
    /// </summary>
    void OnInit()
    {
        b = GetComponent<Building>();
        resourceStack.Clear();
        Init();
    }

    public virtual void Init()
    {
    }

    public int LandMass()
    {
        return b.GetCell().landMassIdx;
    }

    public Vector3 Position(FreeResourceType type)
    {
        return resourceStack.Position(type);
    }

    public bool Available(FreeResourceType type)
    {
        return resourceStack.Available(type);
    }

    bool Assets.Code.Interface.IResourceProvider.ConsiderAsPrimary(FreeResourceType type)
    {
        return true;
    }

    public bool ProvidesType(FreeResourceType t)
    {
        return t == resourceStack.StackType;
    }

    public int MakeClaim(FreeResourceType forType, int count, Villager claimer)
    {
        return resourceStack.MakeClaim(forType, count, claimer);
    }

    public void ReleaseClaim(FreeResourceType forType, Villager claimer)
    {
        resourceStack.ReleaseClaim(forType, claimer);
    }

    public FreeResource ProvideResource(FreeResourceType type)
    {
        FreeResource result = resourceStack.ProvideResource(type);
        return result;
    }

    /// <summary>
    /// Only None is accepted, so no real resource type is deposited here. Output enters only
    /// through OnYieldResources.
    /// </summary>
    public bool AcceptsType(FreeResourceType t)
    {
        return t == FreeResourceType.None;
    }

    public bool StoresTypePublic(FreeResourceType t)
    {
        return t == resourceStack.StackType;
    }

    public Vector3 DropOffLocation(FreeResourceType type)
    {
        return b.Center();
    }

    /// <summary>
    /// Always false, so this producer never reports holding a requested amount.
    /// </summary>
    public bool HasResources(ResourceAmount amount)
    {
        return false;
    }

    /// <summary>
    /// Only the part of amount that matches the stack's type is removed. Other types in amount are
    /// ignored.
    /// </summary>
    public void RemoveResources(ResourceAmount amount)
    {
        resourceStack.Remove(amount.Get(resourceStack.StackType));
    }

    /// <summary>
    /// Clears any halt left from before, so the next pipeline check starts fresh.
    /// </summary>
    void OnBuilt()
    {
        halted = false;
        Built();
    }

    public virtual void Built()
    {
    }

    public override void Tick(float dt)
    {
        base.Tick(dt);
        CheckProductionPipeline();
    }

    /// <summary>
    /// The advisor message fires only when the stack was already full at the previous check and
    /// still is, so the first full tick pauses yield silently. PauseYield and halted are then both
    /// set to the current fullness, so yield resumes as soon as a unit is taken.
    /// </summary>
    public void CheckProductionPipeline()
    {
        bool full = resourceStack.Count() >= resourceStack.MaxCapacity();
        if (full && halted && Player.inst.keep != null && productionPipelineBlockedMsg.Length > 0)
        {
            Player.inst.keep.SetAdvisorMessage(productionPipelineBlockedMsg);
        }
        b.PauseYield = (halted = full);
    }

    void OnShutdown()
    {
    }

    public virtual bool ConsumePrereqs()
    {
        return true;
    }

    /// <summary>
    /// Walks type indices 0 to 8. ResourceAmount.Get returns 0 for indices it does not know, so
    /// those add nothing. All types share one capacity because there is a single stack. Example:
    /// with capacity 10 and count 7, a yield of 2 stone with the quarry flag doubles to 4. It is
    /// clamped to 3, and 3 is shown, counted as quarry production and added.
    /// </summary>
    void OnYieldResources(ResourceAmount Yield)
    {
        // If prerequisites can't be consumed, the whole yield is dropped.
        if (!ConsumePrereqs())
        {
            return;
        }
        int typeCount = 9;
        for (int i = 0; i < typeCount; i++)
        {
            FreeResourceType freeResourceType = (FreeResourceType)i;
            int amount = Yield.Get(freeResourceType);
            if (amount > 0 && amount > 0 && resourceStack.Count() < resourceStack.MaxCapacity())
            {
                if (freeResourceType == FreeResourceType.Stone && StreamerEffects.Flag_BetterQuarry)
                {
                    amount *= 2;
                }
                if (freeResourceType == FreeResourceType.IronOre && StreamerEffects.Flag_BetterMines)
                {
                    amount *= 2;
                }
                // Clamping after doubling keeps the boosted amount within the stack's free space.
                amount = System.Math.Min(amount, resourceStack.MaxCapacity() - resourceStack.Count());
                ResourceTextStackManager.inst.ShowResourceAmount(this, b.Center(), freeResourceType, amount);
                if (freeResourceType == FreeResourceType.Stone)
                {
                    Player.inst.GetCurrProduction(LandMass()).stoneQuarry += amount;
                }
                if (freeResourceType == FreeResourceType.IronOre)
                {
                    Player.inst.GetCurrProduction(LandMass()).ironMine += amount;
                }
                resourceStack.Add(amount);
            }
        }
    }

    /// <summary>
    /// Remaining stock is kept: an automatic free stack of the same type and count is placed at the
    /// stack's position.
    /// </summary>
    void OnDemolished()
    {
        if (resourceStack.Count() > 0)
        {
            FreeResourceManager.inst.GetAutoStackFor(resourceStack.StackType, resourceStack.Count()).transform.position = ((Component)resourceStack).transform.position;
        }
    }

    public ResourceAmount MaxStorage()
    {
        return ResourceAmount.Make(resourceStack.StackType, resourceStack.MaxCapacity());
    }
}
/// <summary>
/// Multi-type producer. Its ProvidesType answers true only for armament and tools.
/// </summary>
public abstract class ProducerBasePlural : Tickable, Assets.Code.Interface.IResourceProvider
{
    /// <summary>
    /// Current, claimed and capacity counts per type. It is recreated from Capacity on Awake and
    /// again on init, which discards any earlier amounts.
    /// </summary>
    public Assets.Code.ResourceAmountClaimable Resources;

    public ResourceAmount Capacity;

    /// <summary>
    /// Visual stacks, refreshed after each yield and each provided resource.
    /// </summary>
    public ResourceStacks VisualStacks;

    protected bool halted;

    protected Building b;

    public string productionPipelineBlockedMsg = string.Empty;

    public abstract Vector3 Position(FreeResourceType type);

    void Awake()
    {
        b = GetComponent<Building>();
        Resources = new Assets.Code.ResourceAmountClaimable(Capacity);
    }

    void OnInit()
    {
        Resources = new Assets.Code.ResourceAmountClaimable(Capacity);
        Init();
    }

    public virtual void Init()
    {
    }

    int Assets.Code.Interface.IResourceProvider.LandMass()
    {
        return b.GetCell().landMassIdx;
    }

    bool Assets.Code.Interface.IResourceProvider.ConsiderAsPrimary(FreeResourceType type)
    {
        return true;
    }

    public bool Available(FreeResourceType type)
    {
        return Resources.Available(type);
    }

    public bool ProvidesType(FreeResourceType t)
    {
        return t == FreeResourceType.Armament || t == FreeResourceType.Tools;
    }

    public int MakeClaim(FreeResourceType forType, int count, Villager claimer)
    {
        return Resources.MakeClaim(forType, count, claimer);
    }

    public void ReleaseClaim(FreeResourceType forType, Villager claimer)
    {
        Resources.ReleaseClaim(forType, claimer);
    }

    /// <summary>
    /// Removes one unit and refreshes the visuals. It then moves the spawned resource from the
    /// origin, where ResourceAmountClaimable creates it, to the subclass's Position.
    /// </summary>
    public virtual FreeResource ProvideResource(FreeResourceType type)
    {
        FreeResource result = Resources.ProvideResource(type, b.LandMass());
        VisualStacks.UpdateAmounts(Resources.Amount);
        result.transform.position = Position(type);
        return result;
    }

    public virtual void Built()
    {
    }

    protected abstract void StartYield();

    public override void Tick(float dt)
    {
        base.Tick(dt);
        CheckProductionPipeline();
    }

    public void CheckProductionPipeline()
    {
        // The >= operator requires every type to reach its capacity; types with zero capacity and
        // zero amount pass. Example: with capacity 5 tools and 5 armament, holding 5 and 2 is not
        // full, so production continues.
        bool full = Resources.Amount >= Capacity;
        if (full && halted && Player.inst.keep != null && productionPipelineBlockedMsg.Length > 0)
        {
            Player.inst.keep.SetAdvisorMessage(productionPipelineBlockedMsg);
        }
        b.PauseYield = (halted = full);
    }

    public virtual bool ConsumePrereqs()
    {
        return true;
    }

    /// <summary>
    /// Same pattern as the single-stack producer, but with per-type capacity: a type is skipped
    /// only when its own count has reached its own limit. Armament and tools are doubled under the
    /// blacksmith flag before clamping. Visuals are updated once, after all types.
    /// </summary>
    protected virtual void DoYield(ResourceAmount Yield)
    {
        int typeCount = 9;
        for (int i = 0; i < typeCount; i++)
        {
            FreeResourceType freeResourceType = (FreeResourceType)i;
            int amount = Yield.Get(freeResourceType);
            if (amount > 0 && amount > 0 && Resources.Amount.Get(freeResourceType) < Capacity.Get(freeResourceType))
            {
                if (freeResourceType == FreeResourceType.Armament && StreamerEffects.Flag_BetterBlacksmiths)
                {
                    amount *= 2;
                }
                if (freeResourceType == FreeResourceType.Tools && StreamerEffects.Flag_BetterBlacksmiths)
                {
                    amount *= 2;
                }
                amount = System.Math.Min(amount, Capacity.Get(freeResourceType) - Resources.Amount.Get(freeResourceType));
                ResourceTextStackManager.inst.ShowResourceAmount(this, b.Center(), freeResourceType, amount);
                Resources.Amount.Add(freeResourceType, amount);
                if (freeResourceType == FreeResourceType.Armament)
                {
                    Player.inst.GetCurrProduction(b.LandMass()).armamentBlacksmith += amount;
                }
                if (freeResourceType == FreeResourceType.Tools)
                {
                    Player.inst.GetCurrProduction(b.LandMass()).toolsBlacksmith += amount;
                }
            }
        }
        VisualStacks.UpdateAmounts(Resources.Amount);
    }

    /// <summary>
    /// Drops one automatic stack per non-empty type on a grid four wide with 0.25 spacing from the
    /// cell position. The first lands at the cell position and the fifth at offset (0, 0, 0.25).
    /// </summary>
    protected virtual void DoDemolished()
    {
        int dropped = 0;
        for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
        {
            if (Resources.Amount.Get((FreeResourceType)i) > 0)
            {
                FreeResourceManager.inst.GetAutoStackFor((FreeResourceType)i, Resources.Amount.Get((FreeResourceType)i)).transform.position = b.GetCell().Position + new Vector3((float)(dropped % 4) * 0.25f, 0f, (float)(dropped / 4) * 0.25f);
                dropped++;
            }
        }
    }

    void OnBuilt()
    {
        halted = false;
        Built();
    }

    /// <summary>
    /// The Yield argument is not passed on; the subclass's StartYield decides what is produced.
    /// </summary>
    void OnYieldResources(ResourceAmount Yield)
    {
        StartYield();
    }

    void OnShutdown()
    {
    }

    void OnDemolished()
    {
        DoDemolished();
    }
}
