using System;
using System.Collections.Generic;
using Assets.Code;
using Assets.Interface;
using UnityEngine;

/// <summary>
/// A house: up to MaxResidents villagers live here, pay taxes once a year and want charcoal each
/// winter. Happiness is the bonuses around the house plus food, warmth, less the tax rate.
/// </summary>
public class Home : Tickable, IResidence
{
    [Serializable]
    public class HomeSaveData : SaveClass<Home, HomeSaveData>
    {
        List<Guid> residents = new List<Guid>();
        bool warm;
        float taxTime;

        public override HomeSaveData Pack(Home h)
        {
            foreach (Villager v in h.Residents)
                residents.Add(v.guid);
            warm = h.warm;
            taxTime = h.taxTime;
            return this;
        }

        /// <summary>Villagers carry no link to their home in their own save, so it is made here.</summary>
        public override Home Unpack(Home h)
        {
            h.warm = warm;
            h.taxTime = taxTime;
            foreach (Guid g in residents)
            {
                Villager v = Player.inst.GetWorker(g);
                if (v != null && v.Residence == null)
                    v.SetHome(h);
            }
            return h;
        }
    }

    public int MaxResidents = 5;
    public List<Villager> Residents = new List<Villager>();
    public float taxPerResident = 1f;
    public int baseHappiness = 50, foodHappiness = 15, warmHappiness = 10, taxHappiness = 10;
    public int charcoalPerWinter = 1;

    Building b;
    bool warm = true;
    float taxTime;
    Weather.Season lastSeason;

    void Awake()
    {
        b = GetComponent<Building>();
    }

    public Vector3 GetPositionForPerson(Villager p)
    {
        return b.GetPositionForPerson(p);
    }

    public bool Open()
    {
        return b.IsOpen();
    }

    public int GetAvailableResidentialSlots()
    {
        return b.IsBuilt() && b.IsOpen() ? Mathf.Max(MaxResidents - Residents.Count, 0) : 0;
    }

    public int GetTotalResidentialSlots()
    {
        return MaxResidents;
    }

    public void AddResident(Villager person)
    {
        if (!Residents.Contains(person))
            Residents.Add(person);
    }

    public void RemoveResident(Villager person)
    {
        Residents.Remove(person);
    }

    public List<Villager> GetResidents()
    {
        return Residents;
    }

    public int LandMass()
    {
        return b.LandMass();
    }

    /// <summary>0..100: what the neighbourhood gives, fed or hungry, warm or cold, less the tax rate.</summary>
    public int GetHappiness()
    {
        Cell c = b.GetCell();
        int lm = LandMass();
        bool anyInfluence;
        bool fed = lm < Player.inst.resourcesPerLandmass.Length && Player.inst.resourcesPerLandmass[lm].Get(FreeResourceType.Wheat) > 0;
        int h = baseHappiness + RadiusBonus.GetHappinessAt(c.x, c.z, out anyInfluence)
            + (fed ? foodHappiness : -foodHappiness) + (warm ? warmHappiness : -warmHappiness)
            - Mathf.RoundToInt(Player.inst.GetTaxRate(lm) * taxHappiness);
        return Mathf.Clamp(h, 0, 100);
    }

    /// <summary>A year's taxes from the residents at the landmass's rate, c being the collectors' effectiveness.</summary>
    public float GetEstimatedTaxYield(float c)
    {
        return Residents.Count * taxPerResident * Player.inst.GetTaxRate(LandMass()) * c;
    }

    void OnBuilt()
    {
        lastSeason = Weather.inst.season;
        taxTime = 0f;
    }

    void OnFinishedLoad()
    {
        lastSeason = Weather.inst.season;
    }

    /// <summary>Taxes go to the landmass's owner once a year; at the start of winter the house takes its charcoal.</summary>
    public override void Tick(float dt)
    {
        base.Tick(dt);
        if (!b.IsBuilt())
            return;
        int lm = LandMass();
        taxTime += dt;
        if (taxTime >= Weather.inst.TimeInYear())
        {
            taxTime = 0f;
            LandmassOwner owner = World.GetLandmassOwner(lm);
            if (owner != null)
                owner.Gold += Mathf.RoundToInt(GetEstimatedTaxYield(Player.inst.GetTaxCollectorsEffectiveness(lm)));
        }
        if (Weather.inst.season != lastSeason)
        {
            lastSeason = Weather.inst.season;
            if (lastSeason == Weather.Season.Winter)
                warm = Residents.Count == 0 || TakeCharcoal(lm);
        }
    }

    bool TakeCharcoal(int lm)
    {
        ResourceAmount need = ResourceAmount.Make(FreeResourceType.Charcoal, charcoalPerWinter);
        ArrayExt<IResourceStorage> all = FreeResourceManager.inst.GetResourceStorageListFor(FreeResourceType.Charcoal, lm);
        for (int i = 0; i < all.Count; i++)
            if (all.data[i].HasResources(need))
            {
                all.data[i].RemoveResources(need);
                Player.inst.GetCurrConsumption(lm).charcoalHomes += charcoalPerWinter;
                return true;
            }
        return false;
    }
}
