/*
 * Runs a stone quarry building: stone sits in a resource stack for a delivery job to carry off, a
 * gathering job brings tools, and production speeds up while tools last. Each Tick checks that the
 * cell in front still holds stone, sets the yield interval from skill and tools, and drives the
 * mining animation from yield progress. Tool deposits reset a use counter that each production
 * cycle spends, and the save data stores that counter and the stone count.
 */
using System;
using Assets.Code;
using Assets.Code.Interface;
using Assets.Code.Jobs;
using I2.Loc;
using UnityEngine;

public class Quarry : ProducerBase, IOutputInfo
{
    private float BaseYearly()
    {
        Building component = base.GetComponent<Building>();
        // This is stone per cycle times cycles per year, so 2 stone at 6 cycles gives 12.
        return component.Yield.Get(FreeResourceType.Stone) * (float)component.CyclesPerYear();
    }

    public string GetTitle()
    {
        Building component = base.GetComponent<Building>();
        // The title shows staffed output against full output; half staffing of a base of 12 shows
        // 6 of 12.
        float f = component.GetWorkerPercent() * this.BaseYearly();
        return string.Format(ScriptLocalization.QuarryTitle, f, this.BaseYearly());
    }

    string IOutputInfo.GetUnit()
    {
        return string.Empty;
    }

    public string GetNum()
    {
        return string.Empty;
    }

    public string GetExplanation(Assets.OutputTileUI tileOutput)
    {
        int num = (int)this.BaseYearly();
        string text = string.Format(ScriptLocalization.BaseOutput, num) + Environment.NewLine;
        Building component = base.GetComponent<Building>();
        if (component.DoSkillBonus())
        {
            text += ScriptLocalization.QuaryMasters + Environment.NewLine;
        }
        if (this.toolUsage > 0)
        {
            text += ScriptLocalization.QuarryTools + Environment.NewLine;
        }
        return text;
    }

    string IOutputInfo.GetError()
    {
        if (this.noResource)
        {
            return ScriptLocalization.QuarryResourceRemoved;
        }
        if (this.halted)
        {
            return ScriptLocalization.QuarryProductionHalted;
        }
        return null;
    }

    public bool ShowStaffDeficiencyMessage()
    {
        return true;
    }

    public override void Deposit(ref ResourceAmount resources)
    {
        Player.inst.currConsumption[this.LandMass()].toolsQuarry += resources.Get(FreeResourceType.Tools);
        // Any tool delivery resets uses to toolUsesBeforeBreaking, so a second delivery refills
        // rather than stacks.
        if (resources.Get(FreeResourceType.Tools) > 0)
        {
            this.toolUsage = Quarry.toolUsesBeforeBreaking;
        }
    }

    public override ResourceAmount SpaceAvailable()
    {
        ResourceAmount result = default(ResourceAmount);
        // Tool space is 1 only when uses have run out and tools are allowed, and 0 otherwise.
        result.Set(FreeResourceType.Tools, (this.toolUsage <= 0 && Player.inst.quarriesCanUseTools) ? 1 : 0);
        // Stone space is the negated stored stone, so 5 stored stone gives -5.
        result.Set(FreeResourceType.Stone, -this.resourceStack.AvailableAmount().Get(FreeResourceType.Stone));
        return result;
    }

    public override int SpaceAvailable(FreeResourceType t)
    {
        return this.SpaceAvailable().Get(t);
    }

    public override ResourceAmount StoredPublicResources()
    {
        return this.resourceStack.AvailableAmount();
    }

    public override bool ConsumePrereqs()
    {
        // A quarry with no rock facing it stops producing before spending a tool use.
        if (this.noResource)
        {
            return false;
        }
        // Each cycle spends one use even without tools, so the counter can drop below zero; any
        // value at or below zero counts as no tools.
        this.toolUsage--;
        return base.ConsumePrereqs();
    }

    public override void Init()
    {
        // The stone mesh stays hidden until SetupAnim runs on build or load.
        this.Stone.enabled = false;
        base.Init();
    }

    private void SetupAnim()
    {
        this.Stone.enabled = true;
        Animation component = base.GetComponent<Animation>();
        component.Play("MineStone");
        // Speed 0 freezes the clip so Tick can set its time directly from yield progress.
        component["MineStone"].speed = 0f;
        component.wrapMode = WrapMode.Once;
    }

    private void OnAddJobs(Building b)
    {
        FreeResourceGathererJob freeResourceGathererJob = new FreeResourceGathererJob(b, true);
        freeResourceGathererJob.Configure(FreeResourceType.Tools, new FreeResourceManager.providerFilter(this.JobFilter));
        JobSystem.inst.AddNewJob(freeResourceGathererJob);
        b.jobs.Add(freeResourceGathererJob);
        DeliveryJob deliveryJob = new DeliveryJob(base.GetComponent<Building>(), this, this);
        deliveryJob.bonusMultiplier = 1;
        JobSystem.inst.AddNewJob(deliveryJob);
        b.jobs.Add(deliveryJob);
    }

    private void OnFinishedLoad()
    {
        this.SetupAnim();
        if (this.b.IsBuilt())
        {
            (this.b.jobs[0] as FreeResourceGathererJob).Configure(FreeResourceType.Tools, new FreeResourceManager.providerFilter(this.JobFilter));
            // Slot 1 must hold a DeliveryJob; otherwise a new one replaces it. Either way, its
            // provider and storage then point at this quarry.
            if (!this.b.VerifyJobIs<DeliveryJob>(1))
            {
                DeliveryJob job = new DeliveryJob(base.GetComponent<Building>(), this, this)
                {
                    bonusMultiplier = 1
                };
                this.b.SetAndAddJob(1, job);
            }
            (this.b.jobs[1] as DeliveryJob).provider = this;
            (this.b.jobs[1] as DeliveryJob).storage = this;
        }
    }

    private bool JobFilter(IResourceProvider x, FreeResourceType type)
    {
        return true;
    }

    public override void Built()
    {
        base.Built();
        this.SetupAnim();
    }

    public override void Tick(float dt)
    {
        base.Tick(dt);
        Animation component = base.GetComponent<Animation>();
        // Once built, losing the rock in front sets noResource, and nothing here clears it again.
        if (this.b.IsBuilt() && !this.FacingRock())
        {
            this.noResource = true;
        }
        // The interval factor starts at 1, drops by 0.2 with the skill bonus and is halved with
        // tools, so both together give 0.8 * 0.5 = 0.4.
        float num = 1f;
        if (this.b.DoSkillBonus())
        {
            num -= 0.2f;
        }
        if (this.toolUsage > 0)
        {
            num *= 0.5f;
        }
        this.b.YieldIntervalMod = num;
        if (this.b.GetWorkerPercent() > 0f && !this.noResource)
        {
            component["MineStone"].time = this.b.GetYieldProgress();
        }
        else
        {
            component["MineStone"].time = 0f;
        }
        // Workers show their hammer only while tool uses remain.
        for (int i = 0; i < this.b.jobs.Count; i++)
        {
            if (this.b.jobs[i].HasEmployee())
            {
                this.b.jobs[i].Employee.Hammer.SetActive(this.toolUsage > 0);
            }
        }
    }

    public bool FacingRock()
    {
        // Checks the cell one unit along the first child's right axis from that child's position.
        Cell cellData = World.inst.GetCellData(base.transform.GetChild(0).position + base.transform.GetChild(0).right);
        return cellData != null && cellData.Type == ResourceType.Stone;
    }

    public static int toolUsesBeforeBreaking = 20;

    private bool noResource;

    public MeshRenderer Stone;

    private int toolUsage;

    [Serializable]
    public class QuarrySaveData : SaveClass<Quarry, Quarry.QuarrySaveData>
    {
        public override Quarry.QuarrySaveData Pack(Quarry obj)
        {
            this.toolUsage = obj.toolUsage;
            // Only the stone count and tool uses are saved; noResource starts false after loading
            // and is set again by Tick.
            this.stone = obj.resourceStack.Count();
            return this;
        }

        public override Quarry Unpack(Quarry obj)
        {
            obj.toolUsage = this.toolUsage;
            obj.resourceStack.Clear();
            obj.resourceStack.Add(this.stone);
            return obj;
        }

        private int stone;

        private int toolUsage;
    }
}
