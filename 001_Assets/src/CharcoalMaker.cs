/*
 * Turns wood delivered by its own gatherer job into charcoal, and holds the charcoal in a
 * ResourceStack that villagers claim and collect from. Deposit adds wood to internalWood, and each
 * yield event spends one wood and adds charcoal to the stack, capped at the stack's free space.
 * CheckProductionPipeline runs every Tick and pauses the building's yield while the stack is full.
 * Tick also drives the fire effects and the no-wood timer behind the error text. The save data
 * keeps only the wood count and the stack's count.
 */
using Assets;
using Assets.Code;
using Assets.Code.Interface;
using Assets.Code.Jobs;
using Assets.Interface;
using I2.Loc;
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharcoalMaker : Tickable, IResourceProvider, IOutputInfo, IResourceStorage
{
    [Serializable]
    public class CharcoalMakerSaveData : SaveClass<CharcoalMaker, CharcoalMakerSaveData>
    {
        private int internalWood;
        private int stackCount;

        public CharcoalMakerSaveData()
        {
        }

        public override CharcoalMakerSaveData Pack(CharcoalMaker obj)
        {
            this.internalWood = obj.internalWood;
            this.stackCount = obj.charcoalStack.Count();
            return this;
        }

        public override CharcoalMaker Unpack(CharcoalMaker obj)
        {
            obj.internalWood = this.internalWood;
            // Adds the saved count to whatever the stack already holds instead of replacing it.
            obj.charcoalStack.Add(this.stackCount);
            return obj;
        }
    }

    private int internalWood;

    /// <summary>
    /// Wood cap reported through SpaceAvailable; Deposit itself doesn't check it.
    /// </summary>
    private int maxInternalWood = 6;

    public ResourceStack charcoalStack;

    private Building b;

    /// <summary>
    /// Accumulated dt while the building is built and has no wood; any tick with wood, or before it
    /// is built, resets it to 0.
    /// </summary>
    private float timeWithoutPrereqs;

    public ParticleSystem fire;

    public Light fireLight;
    private bool halted;


    /// <summary>
    /// The no-wood message needs both more than 120 of accumulated dt and an empty wood store;
    /// otherwise the halted message shows while the stack is full, and null means no error.
    /// </summary>
    string IOutputInfo.GetError()
    {
        if (this.timeWithoutPrereqs > 120f && this.internalWood <= 0)
        {
            return ScriptLocalization.CharcoalMakerNoWood;
        }
        return halted ? ScriptLocalization.CharcoalMakerProductionHalted : null;
    }

    /// <summary>
    /// The provider members below pass straight through to charcoalStack, which handles positions,
    /// availability and claims.
    /// </summary>
    public Vector3 Position(FreeResourceType type)
    {
        return charcoalStack.Position(type);
    }

    public bool Available(FreeResourceType type)
    {
        return charcoalStack.Available(type);
    }

    bool IResourceProvider.ConsiderAsPrimary(FreeResourceType type)
    {
        return true;
    }

    public bool ProvidesType(FreeResourceType t)
    {
        return t == FreeResourceType.Charcoal;
    }

    public int MakeClaim(FreeResourceType forType, int count, Villager claimer)
    {
        return charcoalStack.MakeClaim(forType, count, claimer);
    }

    public void ReleaseClaim(FreeResourceType forType, Villager claimer)
    {
        charcoalStack.ReleaseClaim(forType, claimer);
    }

    public FreeResource ProvideResource(FreeResourceType type)
    {
        FreeResource result = charcoalStack.ProvideResource(type);
        return result;
    }

    public int LandMass()
    {
        return this.b.GetCell().landMassIdx;
    }

    /// <summary>
    /// Only the Tree part of the amount is added; other types in it are dropped and the cap isn't
    /// enforced here.
    /// </summary>
    void IResourceStorage.Deposit(ref ResourceAmount resources)
    {
        this.internalWood += resources.Get(FreeResourceType.Tree);
    }

    ResourceAmount IResourceStorage.StoredPublicResources()
    {
        return this.charcoalStack.AvailableAmount();
    }

    int IResourceStorage.SpaceAvailable(FreeResourceType t)
    {
        // Example: with 4 wood stored, Tree space is 6 - 4 = 2; every other type reports 0.
        return (t != FreeResourceType.Tree) ? 0 : (this.maxInternalWood - this.internalWood);
    }

    ResourceAmount IResourceStorage.SpaceAvailable()
    {
        return ResourceAmount.Make(FreeResourceType.Tree, this.maxInternalWood - this.internalWood);
    }

    ResourceAmount IResourceStorage.MaxStorage()
    {
        return ResourceAmount.Make(FreeResourceType.Tree, 3);
    }

    bool IResourceStorage.AcceptsType(FreeResourceType t)
    {
        return t == FreeResourceType.None;
    }

    bool IResourceStorage.StoresTypePublic(FreeResourceType t)
    {
        return t == FreeResourceType.Charcoal;
    }

    Vector3 IResourceStorage.DropOffLocation(FreeResourceType type)
    {
        return transform.position;
    }

    /// <summary>
    /// Example: asking for 3 charcoal with 5 available passes; asking for 3 charcoal and 1 wood
    /// fails, because the wood in internalWood isn't counted here.
    /// </summary>
    bool IResourceStorage.HasResources(ResourceAmount amount)
    {
        // Holds only charcoal. Any request for another type with a positive amount fails.
        for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
        {
            FreeResourceType freeResourceType = (FreeResourceType)i;
            if (freeResourceType == FreeResourceType.Charcoal)
            {
                if (this.charcoalStack.AvailableAmount().Get(freeResourceType) < amount.Get(freeResourceType))
                {
                    return false;
                }
            }
            else if (amount.Get(freeResourceType) > 0)
            {
                return false;
            }
        }
        return true;
    }

    void IResourceStorage.RemoveResources(ResourceAmount amount)
    {
        // Only the charcoal part is removed; other types in the amount are left alone.
        this.charcoalStack.Remove(amount.Get(FreeResourceType.Charcoal));
    }


    string IOutputInfo.GetUnit()
    {
        return string.Empty;
    }

    public string GetTitle()
    {
        var b = GetComponent<Building>();
        // Scales the per-interval yield to a year: with a yield of 4, a year of 120 and an
        // interval of 30, the title shows 4 × 120 / 30 = 16.
        float yield = (float)b.Yield.Get(FreeResourceType.Charcoal) * (Weather.inst.TimeInYear() / b.GetTotalYieldInterval());
        // The estimate drops to 0 while halted or with no workers, while the second value keeps
        // the full rate.
        float estimatedYield = (halted || b.WorkersAllocated == 0) ? 0 : yield;
        return string.Format(ScriptLocalization.CharcoalMakerOutputTitle, estimatedYield, yield);
    }

    public string GetNum()
    {
        return string.Empty;
    }

    public string GetExplanation(OutputTileUI tileOutput)
    {
        string text = ScriptLocalization.CharcoalMakerExplanation + Environment.NewLine;
        text = text + string.Format(ScriptLocalization.CharcoalMakerTitle, this.b.Yield.Get(FreeResourceType.Charcoal), ResourceAmount.FriendlyName(FreeResourceType.Charcoal), ResourceAmount.FriendlyName(FreeResourceType.Tree)) + Environment.NewLine;
        text += ResourceAmount.ExplainAmounts(ResourceAmount.Make(FreeResourceType.Tree, this.internalWood), ResourceAmount.Make(FreeResourceType.Tree, this.maxInternalWood));
        return text;
    }

    public bool ShowStaffDeficiencyMessage()
    {
        return true;
    }

    /// <summary>
    /// Caches the Building used by LandMass, Tick, GetExplanation and the yield hooks, so it has to
    /// run before them.
    /// </summary>
    public void Awake()
    {
        this.b = base.GetComponent<Building>();
    }

    private void OnAddJobs(Building b)
    {
        // The gatherer job fetches wood for this building; JobFilter accepts every provider.
        FreeResourceGathererJob freeResourceGathererJob = new FreeResourceGathererJob(b, true);
        freeResourceGathererJob.Configure(FreeResourceType.Tree, new FreeResourceManager.providerFilter(this.JobFilter));
        JobSystem.inst.AddNewJob(freeResourceGathererJob);
        b.jobs.Add(freeResourceGathererJob);
    }

    private void OnFinishedLoad()
    {
        // Takes the first job to be the gatherer, as OnAddJobs adds it, and reattaches the filter
        // delegate.
        if (this.b.IsBuilt())
        {
            List<Job> jobs = base.GetComponent<Building>().jobs;
            (jobs[0] as FreeResourceGathererJob).Configure(FreeResourceType.Tree, new FreeResourceManager.providerFilter(this.JobFilter));
        }
    }

    private bool JobFilter(IResourceProvider x, FreeResourceType type)
    {
        return true;
    }

    private void OnInit()
    {
        // Empties the stack and resets the no-wood timer; internalWood isn't touched here.
        charcoalStack.Clear();
        timeWithoutPrereqs = 0;
    }

    private void OnDemolished()
    {
        // Leftover charcoal is respawned as a free stack at the stack's position, so it stays in
        // the world after the building goes.
        if (charcoalStack.Count() > 0)
        {
            FreeResourceManager.inst.GetAutoStackFor(FreeResourceType.Charcoal, charcoalStack.Count()).transform.position = charcoalStack.transform.position;
        }
    }

    public override void Tick(float dt)
    {
        base.Tick(dt);
        // The fire runs only when the building is built, open and fully staffed; the 0.999
        // threshold allows for float error, so 1 of 2 workers (0.5) leaves it off.
        if (!this.b.IsBuilt() || !this.b.IsOpen() || this.b.GetWorkerPercent() <= 0.999f)
        {
            if (!this.fire.isStopped)
            {
                this.fire.Stop(true);
            }
            this.fireLight.enabled = false;
        }
        else
        {
            if (!this.fire.isPlaying)
            {
                this.fire.Play(true);
            }
            this.fireLight.enabled = true;
        }

        if (this.b.IsBuilt() && internalWood <= 0)
        {
            this.timeWithoutPrereqs += dt;
        }
        else
        {
            this.timeWithoutPrereqs = 0;
        }
        // Re-evaluated every tick, so the pause lifts as soon as charcoal is taken out of a full
        // stack.
        CheckProductionPipeline();
    }

    private void OnYieldResources(ResourceAmount Yield)
    {
        // Without wood a yield produces nothing; each successful yield spends exactly one wood,
        // whatever the charcoal amount.
        if (this.internalWood > 0)
        {
            int num = Yield.Get(FreeResourceType.Charcoal);
            if (num > 0 && this.charcoalStack.Count() < this.charcoalStack.MaxCapacity())
            {
                this.internalWood--;
                // Example: a yield of 4 with 8 of 10 in the stack adds 2; when the stack is
                // already full the whole yield is skipped.
                num = Mathf.Min(num, this.charcoalStack.MaxCapacity() - this.charcoalStack.Count());

                // With the flag set, the amount added is doubled after the cap above.
                if (StreamerEffects.Flag_BetterCharcoalMakers)
                {
                    num *= 2;
                }

                ResourceTextStackManager.inst.ShowResourceAmount(this, this.b.Center(), FreeResourceType.Charcoal, num);
                // Wood consumption counts one per yield and charcoal production counts the amount
                // actually added, both on this building's land mass.
                Player.inst.GetCurrConsumption(LandMass()).woodCharcoalMakers++;
                this.charcoalStack.Add(num);

                Player.inst.GetCurrProduction(LandMass()).charcoalCharcoalMaker += num;
            }
        }
    }
    public void CheckProductionPipeline()
    {
        var full = charcoalStack.Count() >= charcoalStack.MaxCapacity();
        // halted and PauseYield always hold the same value.
        b.PauseYield = halted = full;
    }
}
