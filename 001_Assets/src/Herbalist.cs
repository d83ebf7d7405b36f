using Assets.Code.Jobs;
using UnityEngine;

/// <summary>
/// A clinic: its herbalists (HealerJob) seek out and cure the sick. They are its own employees,
/// so Villager.BecomeSick can tell them apart: herbalists never fall sick. The rest is the
/// building's.
/// </summary>
public class Herbalist : MonoBehaviour, IEmployer
{
    Building b;

    void Awake()
    {
        b = GetComponent<Building>();
    }

    void OnAddJobs(Building b)
    {
        while (b.WorkersForFullYield > b.jobs.Count)
        {
            Job job = new HealerJob(this);
            JobSystem.inst.AddNewJob(job);
            b.jobs.Add(job);
        }
    }

    /// <summary>Loaded healers come back employed by the building: they are taken over here.</summary>
    void OnFinishedLoad()
    {
        for (int i = 0; i < b.jobs.Count; i++)
            b.jobs[i].employer = this;
    }

    public Vector3 GetPositionForPerson(Villager p)
    {
        return b.GetPositionForPerson(p);
    }

    public bool IsOpen()
    {
        return b.IsOpen();
    }

    public void OnAssigned(Villager p)
    {
        b.OnAssigned(p);
    }

    public void OnUnAssigned()
    {
        b.OnUnAssigned();
    }

    public string GetUsedSkill()
    {
        return ((IEmployer)b).GetUsedSkill();
    }

    public int LandMass()
    {
        return b.LandMass();
    }

    public JobCategory GetJobCategory()
    {
        return b.GetJobCategory();
    }
}
