using System;
using System.Collections.Generic;
using Assets;
using Assets.Code;
using Assets.Code.Interface;
using Assets.Code.Jobs;
using UnityEngine;

/// <summary>
/// A farm: while summer lasts its farmers work it and the crop grows (the building's yield, by
/// soil fertility, a staffed windmill nearby and master farmers). When summer ends the crop goes
/// on the field's pile and the farmers carry it to storage; what lies there when summer comes again
/// rots.
/// </summary>
public class Field : Tickable, IResourceProvider
{
    [Serializable]
    public class FieldSaveData : SaveClass<Field, FieldSaveData>
    {
        float growth;
        int crop;

        public override FieldSaveData Pack(Field f)
        {
            growth = f.growth;
            crop = f.cropStack.Count();
            return this;
        }

        public override Field Unpack(Field f)
        {
            f.growth = growth;
            f.cropStack.Clear();
            f.cropStack.Add(crop);
            return f;
        }
    }

    /// <summary>Yield factor by a cell's effective fertility, 0 (barren) to 3.</summary>
    static readonly float[] fertilityYield = { 0f, 0.6f, 1f, 1.3f };

    public ResourceStack cropStack;
    public float windmillBonus = 1.25f;
    public float skillBonus = 1.2f;

    protected Building b;
    protected float growth;
    float bonus = 1f;
    Weather.Season season;
    List<Windmill> mills = new List<Windmill>();

    void Awake()
    {
        b = GetComponent<Building>();
    }

    void OnInit()
    {
        cropStack.Clear();
        growth = 0f;
    }

    void OnBuilt()
    {
        RefreshBonuses();
        season = Weather.inst.season;
    }

    void OnFinishedLoad()
    {
        OnBuilt();
    }

    void OnAddJobs(Building b)
    {
        while (b.WorkersForFullYield > b.jobs.Count)
        {
            HarvesterJob job = new HarvesterJob(b);
            JobSystem.inst.AddNewJob(job);
            b.jobs.Add(job);
        }
    }

    /// <summary>Mean fertility factor of the footprint, raised when a staffed windmill reaches any of its cells.</summary>
    public void RefreshBonuses()
    {
        mills.Clear();
        ArrayExt<Building> list = Player.inst.GetBuildingListForLandMass(b.LandMass(), "windmill".GetHashCode());
        for (int i = 0; i < list.Count; i++)
            if (list.data[i].IsBuilt() && list.data[i].IsOpen() && list.data[i].WorkersAllocated > 0)
                mills.Add(list.data[i].GetComponent<Windmill>());
        float fert = 0f;
        int n = 0;
        bool milled = false;
        b.ForEachTileInBounds((x, z, c) =>
        {
            fert += fertilityYield[c.GetEffectiveFertility()];
            n++;
            milled |= mills.Exists(m => m.InZone(c));
        });
        bonus = (n > 0 ? fert / n : 0f) * (milled ? windmillBonus : 1f);
    }

    protected virtual bool CanGrow()
    {
        return true;
    }

    protected virtual void AddProduction(int amount)
    {
        Player.inst.GetCurrProduction(LandMass()).foodFarm += amount;
    }

    /// <summary>A fire burns the growing crop: growth and the yield timer start over.</summary>
    public virtual void timeReset()
    {
        growth = 0f;
        b.ResetYield();
    }

    public override void Tick(float dt)
    {
        base.Tick(dt);
        if (!b.IsBuilt())
            return;
        bool summer = Weather.inst.season == Weather.Season.Summer, wasSummer = season == Weather.Season.Summer;
        b.PauseYield = !summer || !CanGrow();
        season = Weather.inst.season;
        if (summer && !wasSummer)
        {
            Rot();
            RefreshBonuses();
        }
        else if (!summer && wasSummer)
            Harvest();
    }

    void OnYieldResources(ResourceAmount yield)
    {
        growth += yield.Get(FreeResourceType.Wheat) * bonus * (b.DoSkillBonus() ? skillBonus : 1f) * (StreamerEffects.Flag_BetterCropYield ? 2 : 1);
    }

    void Harvest()
    {
        int amount = cropStack.Add((int)growth);
        growth = 0f;
        if (amount > 0)
        {
            ResourceTextStackManager.inst.ShowResourceAmount(this, b.Center(), FreeResourceType.Wheat, amount);
            AddProduction(amount);
        }
        for (int i = 0; i < b.jobs.Count; i++)
            if (b.jobs[i] is HarvesterJob)
                (b.jobs[i] as HarvesterJob).Harvest();
    }

    /// <summary>When summer comes the crop nobody has claimed rots in the field; the player's food advisor tells of it.</summary>
    void Rot()
    {
        int rot = cropStack.AvailableAmount().Get(FreeResourceType.Wheat);
        cropStack.Remove(rot);
        Player.inst.GetCurrConsumption(LandMass()).foodRot += rot;
        if (rot > 0 && Player.inst.keep && Player.inst.PlayerLandmassOwner.OwnsLandMass(LandMass()))
            Player.inst.keep.SetAdvisorMessage("croprot");
    }

    void OnDemolished()
    {
        if (cropStack.Count() > 0)
            FreeResourceManager.inst.GetAutoStackFor(FreeResourceType.Wheat, cropStack.Count()).transform.position = cropStack.transform.position;
    }

    public int LandMass()
    {
        return b.LandMass();
    }

    public Vector3 Position(FreeResourceType type)
    {
        return cropStack.Position(type);
    }

    public bool Available(FreeResourceType type)
    {
        return cropStack.Available(type);
    }

    public FreeResource ProvideResource(FreeResourceType type)
    {
        return cropStack.ProvideResource(type);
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
        return cropStack.MakeClaim(forType, count, claimer);
    }

    public void ReleaseClaim(FreeResourceType forType, Villager claimer)
    {
        cropStack.ReleaseClaim(forType, claimer);
    }
}
