/*
 * Building component that gives happiness only while it has water, reports water-connection
 * errors, and keeps the rotation of adjacent aqueducts current. Start hands this object and
 * GetHappiness to the RadiusBonus on the same GameObject, so the bonus reads its info and
 * happiness from here. Enabling, disabling, placement and completion each re-orient the aqueducts
 * around its cell, and completion also asks the player's irrigation to update. OnAddJobs fills the
 * building with BathJob entries up to its full-yield worker count.
 */
using System;
using UnityEngine;

public class Bathhouse : Tickable, IOutputInfo, IWaterSystemUser
{
    public int Happiness = 10;
    
    public string GetTitle()
    {
        return string.Format(I2.Loc.ScriptLocalization.TavernTitle, GetHappiness());
    }

    string IOutputInfo.GetUnit()
    {
        return String.Empty;
    }

    public string GetNum()
    {
        return String.Empty;
    }

    public string GetExplanation(Assets.OutputTileUI tileOutput)
    {
        return String.Empty;
    }

    /// <summary>
    /// Not being connected is checked first; a connected building without water gets the second
    /// message, and null means neither problem applies.
    /// </summary>
    string IOutputInfo.GetError()
    {
        if (!IsConnected)
        {
            return I2.Loc.ScriptLocalization.WaterAccessNotConnected;
        }
        if (IsConnected && !HasWater)
        {
            return I2.Loc.ScriptLocalization.WaterAccessConnectedNotClose;
        }

        return null;
    }
    
    public bool ShowStaffDeficiencyMessage()
    {
        return true;
    }

    public GameObject water;
    bool shouldIrrigate;

    void Start()
    {
        RadiusBonus bonus = GetComponent<RadiusBonus>();
        bonus.delegateOutputInfo = this;
        bonus.happinessFunc = GetHappiness;
    }

    /// <summary>
    /// The setter shows or hides the water object in step with the flag, so water must be assigned
    /// before HasWater is set.
    /// </summary>
    public bool HasWater
    {
        get
        {
            return shouldIrrigate;
        }
        set
        {
            shouldIrrigate = value;
            water.SetActive(value);
        }
    }

    public bool IsConnected { get; set; }

    public bool IsVisited { get; set; }

    /// <summary>
    /// Scans the 3x3 block of tiles centred on this building's cell, its own cell included, and
    /// re-orients any aqueduct found. It returns early when the building has no cell yet.
    /// </summary>
    void RefreshSurroundingRotation()
    {
        Building b = GetComponent<Building>();
        Cell c = b.GetCell();

        if (c == null)
        {
            return;
        }

        
        World.inst.ToGridCoord(c.Center, out int gx, out int gy);
        World.inst.ForEachTile(gx - 1, gy - 1, gx + 1, gy + 1, (int tx, int tz, Cell tile) =>
        {
            Building structure = tile.TopMostStructure;

            if (structure != null && structure.UniqueName == "aqueduct")
            {
                structure.GetComponent<Aqueduct>().UpdateRotation();
            }
        });
    }

    public override void OnEnableInternal()
    {
        base.OnEnableInternal();
        RefreshSurroundingRotation();
    }

    public override void OnDisableInternal()
    {
        base.OnDisableInternal();
        RefreshSurroundingRotation();
    }

    void OnBuildingPlacement()
    {
        RefreshSurroundingRotation();
        // The water material follows the landmass the building sits on.
        water.GetComponent<MeshRenderer>().material = World.GetUniMaterialFor(GetComponent<Building>().LandMass());
    }

    void OnBuilt()
    {
        Player.inst.irrigation.UpdateIrrigation();
        RefreshSurroundingRotation();
    }

    /// <summary>
    /// With Happiness at 10, this gives 10 while watered and 0 otherwise.
    /// </summary>
    public int GetHappiness()
    {
        return HasWater ? Happiness : 0;
    }

    static World.EvaluateCell df;
    public Transform[] waitingPositions;

    /// <summary>
    /// Adds jobs until the count reaches WorkersForFullYield. For example, 3 workers and 1 existing
    /// job adds 2 jobs. A building already at or above that count gets no new jobs.
    /// </summary>
    void OnAddJobs(Building b)
    {
        while (b.WorkersForFullYield > b.jobs.Count)
        {
            BathJob job = new BathJob(b);
            JobSystem.inst.AddNewJob(job);
            b.jobs.Add(job);
        }
    }
}
