/*
 * Mines iron next to an iron deposit, taking tools through a gathering job set to fetch tools.
 * Deposit counts the tools as consumed and resets toolUsage. Each production cycle passes through
 * ConsumePrereqs, which needs the deposit and uses up one tool use. Tick turns the remaining uses
 * and the skill bonus into the yield interval modifier. The save keeps the held ore count and the
 * remaining tool uses.
 */
using System;
using Assets.Code;
using Assets.Code.Jobs;
using UnityEngine;

/// <summary>
/// Iron producer that must stand next to an iron deposit. Delivered tools halve its yield interval for
/// toolUsesBeforeBreaking cycles, master miners shorten it by a fifth.
/// </summary>
public class IronMine : ProducerBase
{
    [Serializable]
    public class IronMineSaveData : SaveClass<IronMine, IronMineSaveData>
    {
        int iron;
        int toolUsage;

        public override IronMineSaveData Pack(IronMine m)
        {
            iron = m.resourceStack.Count();
            toolUsage = m.toolUsage;
            return this;
        }

        public override IronMine Unpack(IronMine m)
        {
            // Clearing first makes the loaded count replace the stack rather than add to it.
            m.resourceStack.Clear();
            m.resourceStack.Add(iron);
            m.toolUsage = toolUsage;
            return m;
        }
    }

    public static int toolUsesBeforeBreaking = 20;

    int toolUsage;

    public override void Deposit(ref ResourceAmount resources)
    {
        int n = resources.Get(FreeResourceType.Tools);
        Player.inst.GetCurrConsumption(LandMass()).toolsIronMine += n;
        // Any positive delivery resets to the full toolUsesBeforeBreaking; five tools give no more
        // uses than one.
        if (n > 0)
            toolUsage = toolUsesBeforeBreaking;
    }

    /// <summary>One tool once the last set is used up; iron is never taken in.</summary>
    public override ResourceAmount SpaceAvailable()
    {
        ResourceAmount r = default(ResourceAmount);
        // Asks for one tool only when the uses are spent and minesCanUseTools is set; ore space is
        // the negated amount held, e.g. 3 ore gives -3.
        r.Set(FreeResourceType.Tools, toolUsage <= 0 && Player.inst.minesCanUseTools ? 1 : 0);
        r.Set(FreeResourceType.IronOre, -resourceStack.AvailableAmount().Get(FreeResourceType.IronOre));
        return r;
    }

    public override int SpaceAvailable(FreeResourceType t)
    {
        return SpaceAvailable().Get(t);
    }

    public override ResourceAmount StoredPublicResources()
    {
        return resourceStack.AvailableAmount();
    }

    public override bool ConsumePrereqs()
    {
        if (!NextToDeposit())
            return false;
        // The use is counted before the base check, even if that check fails; toolUsage can drop
        // below zero, which still reads as no tools.
        toolUsage--;
        return base.ConsumePrereqs();
    }

    bool NextToDeposit()
    {
        Cell c = b.GetCell();
        // Only the four cardinal neighbours of the building's cell count.
        return World.inst.GetCardinalAdjacentResource(c.x, c.z, ResourceType.IronDeposit) != null;
    }

    void OnAddJobs(Building b)
    {
        FreeResourceGathererJob job = new FreeResourceGathererJob(b, true);
        job.Configure(FreeResourceType.Tools, (x, t) => true);
        JobSystem.inst.AddNewJob(job);
        b.jobs.Add(job);
    }

    void OnFinishedLoad()
    {
        if (b.IsBuilt() && b.VerifyJobIs<FreeResourceGathererJob>(0))
            (b.jobs[0] as FreeResourceGathererJob).Configure(FreeResourceType.Tools, (x, t) => true);
    }

    public override void Tick(float dt)
    {
        base.Tick(dt);
        // Skill and tools give 0.8 × 0.5 = 0.4; tools alone give 0.5, skill alone 0.8, and neither
        // 1.
        float mod = b.DoSkillBonus() ? 0.8f : 1f;
        b.YieldIntervalMod = toolUsage > 0 ? mod * 0.5f : mod;
    }
}
