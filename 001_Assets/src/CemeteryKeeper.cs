/*
 * Gives a cemetery keeper building three grave worker jobs, runs its torch and chimney particle
 * effects, and caches villager-path distances from the keeper to each cemetery on its land mass.
 * The path data is rebuilt from scratch on enable and on every building add/remove event from
 * Player. Each path is requested from the threaded pather, and its length is summed lazily once
 * the path completes. TryGetCemeteryDistance reports false until the path to that cemetery is
 * known and finished.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using TMPro;

using DG.Tweening;
using UnityEngine.AI;
using Assets.Code.Jobs;

public class CemeteryKeeper : Tickable
{
    public ParticleSystem torch;
    public ParticleSystem chimney;

    private Building b;
    public Building B
    {
        get
        {
            if (b == null)
            {
                b = GetComponent<Building>();
            }
            return b;
        }
    }

    /// <summary>
    /// Wraps one pending path request; its length is computed once, on the first check after the
    /// path completes.
    /// </summary>
    public class PathToCemetery
    {
        public GamePath path;
        public bool distanceCalculated;
        public float distance;

        public void CheckPaths()
        {
            if (!distanceCalculated)
            {
                if (path.status == GamePath.Status.Complete)
                {
                    distanceCalculated = true;
                    distance = 0;
                    // Sums Mathff.Dist over consecutive points, so a path of n points adds n-1
                    // segments and a single-point path gives 0.
                    for (int i = 0, iend = path.result.Count; i < iend - 1; i++)
                    {
                        distance += Mathff.Dist(path.result[i], path.result[i + 1]);
                    }
                }
            }
        }
        public bool Ready()
        {
            if (!distanceCalculated)
            {
                CheckPaths();
            }

            return distanceCalculated;
        }

        public float Distance()
        {
            return distance;
        }
    }

    Dictionary<Building, PathToCemetery> pathsToCemeteries = new Dictionary<Building, PathToCemetery>();

    /// <summary>
    /// Reused between rebuilds so each rebuild fills the same container; it holds one list of
    /// buildings per entry.
    /// </summary>
    ArrayExt<ArrayExt<Building>> scratchArray = new ArrayExt<ArrayExt<Building>>(10);

    void Start()
    {
        
    }

    System.EventHandler<Player.OnBuildingAddRemove> listener;
    /// <summary>
    /// Keeps the handler so OnDisableInternal can unsubscribe the same delegate.
    /// </summary>
    public override void OnEnableInternal()
    {
        listener = Player.inst.ListenForBuildingAddRemoveAny(Listener);
        RebuildPathData();
    }

    void Listener(object sender, Player.OnBuildingAddRemove data)
    {
        RebuildPathData();
    }

    /// <summary>
    /// Discards all cached paths and requests a new villager path from this building's center to
    /// each cemetery's center. Dictionary.Add throws if one building appears in two of the lists.
    /// </summary>
    public void RebuildPathData()
    {
        pathsToCemeteries.Clear();
        Player.inst.GetBuildingListsByCategoryForLandMass(B.LandMass(), World.cemeteryHash, ref scratchArray);
        for (int i = 0; i < scratchArray.Count; ++i)
        {
            var armies = scratchArray.data[i];
            for (int j = 0; j < armies.Count; ++j)
            {
                var path = new GamePath();
                path.start = B.Center();
                path.end = armies.data[j].Center();
                path.pathType = GamePath.PathType.VillagerPath;
                World.inst.threadedPather.RequestPath(path);
                pathsToCemeteries.Add(armies.data[j], new PathToCemetery() { path = path });
            }
        }
    }

    public override void OnDisableInternal()
    {
        Player.inst.UnlistenForBuildingAddRemoveAny(listener);
    }

    /// <summary>
    /// Returns false with distance 0 for a cemetery it has no path to; for a known cemetery,
    /// distance stays 0 and the result is false until its path is complete.
    /// </summary>
    public bool TryGetCemeteryDistance(Building cemetery, out float distance)
    {
        distance = 0;
        if (!pathsToCemeteries.ContainsKey(cemetery))
        {
            return false;
        }
        var path = pathsToCemeteries[cemetery];
        bool ready = path.Ready();
        distance = path.distance;


        return ready;
    }

    void OnBuildingPlacement()
    {
        transform.GetChild(0).localPosition = new Vector3(0.5f, 0, 0.5f);
        transform.GetChild(0).GetChild(0).localPosition = Vector3.zero;
    }

    /// <summary>
    /// Registers three identical grave worker jobs for this building, each with JobSystem and in
    /// the building's job list.
    /// </summary>
    void OnAddJobs(Building b)
    {
        var job = new GraveWorkerJob(B, true);
        JobSystem.inst.AddNewJob(job);
        b.jobs.Add(job);

        job = new GraveWorkerJob(B, true);
        JobSystem.inst.AddNewJob(job);
        b.jobs.Add(job);

        job = new GraveWorkerJob(B, true);
        JobSystem.inst.AddNewJob(job);
        b.jobs.Add(job);
    }

    public override void Tick(float dt)
    {
        base.Tick(dt);
        UpdateChimney();
    }

    public void OnBuilt()
    {
        torch.Play();
    }

    /// <summary>
    /// Buildings that load already built restart their torch and set the chimney from their current
    /// staffing.
    /// </summary>
    public void OnFinishedLoad()
    {
        if (B.IsBuilt())
        {
            UpdateChimney();
            torch.Play();
        }
    }

    /// <summary>
    /// Called every Tick: the chimney runs while the building is built and has any workers, and the
    /// isPlaying checks avoid restarting or re-stopping the effect.
    /// </summary>
    public void UpdateChimney()
    {
        if (B.IsBuilt() && B.GetWorkerPercent() > 0)
        {
            if (!chimney.isPlaying)
            {
                chimney.Play();
            }
        }
        else
        {
            if (chimney.isPlaying)
            {
                chimney.Stop();
            }
        }
    }
}
