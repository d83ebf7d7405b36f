using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A well guards the cells within radius against spreading fire: fully at the well, less with
/// distance. On a fire house (JobCategory FireFighterProfessional) it also keeps its
/// professional fire fighters.
/// </summary>
public class Well : MonoBehaviour
{
    static List<Well> wells = new List<Well>();

    public float radius = 5f;

    Building b;

    void Awake()
    {
        b = GetComponent<Building>();
    }

    void OnBuilt()
    {
        if (!wells.Contains(this))
            wells.Add(this);
    }

    void OnFinishedLoad()
    {
        if (b.IsBuilt())
            OnBuilt();
    }

    void OnShutdown()
    {
        wells.Remove(this);
    }

    void OnDestroy()
    {
        wells.Remove(this);
    }

    /// <summary>0..1, the best cover any open well gives the cell.</summary>
    public static float GetProtectionPercentageOfCell(Cell c)
    {
        float best = 0f;
        for (int i = 0; i < wells.Count; i++)
            if (wells[i].b.IsOpen())
                best = Mathf.Max(best, 1f - Mathff.DistXZ(wells[i].b.Center(), c.Center) / wells[i].radius);
        return best;
    }

    void OnAddJobs(Building b)
    {
        while (b.JobCategory == JobCategory.FireFighterProfessional && b.WorkersForFullYield > b.jobs.Count)
        {
            FireFighterPro job = new FireFighterPro(b);
            JobSystem.inst.AddNewJob(job);
            b.jobs.Add(job);
        }
    }
}
