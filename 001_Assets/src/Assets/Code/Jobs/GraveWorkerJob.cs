/*
 * Drives a villager through a loop: search for a dead villager, walk to it and pick it up, then
 * carry it to an open grave in the nearest reachable cemetery and bury it. UpdateWithEmployee runs
 * this as a three-state machine. Searches and path requests wait for two FrameUpdater triggers
 * unless a force flag is set. SearchForResource chooses the cemetery through GetEmployerStorage
 * and scores corpses by distance weighted by danger. It also gives a corpse up when another
 * searching worker stands closer to it, using the static list that every constructed job joins.
 * Saving keeps only whether a body was being carried, the carry bonus and the pickup mode.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Code.Jobs
{
    class GraveWorkerJob : Job
    {
        /// <summary>
        /// Every constructed job until its OnJobRemoved runs; SearchForResource scans it so that
        /// two searching workers do not head for the same corpse. The 20 is only the initial
        /// capacity.
        /// </summary>
        public static List<GraveWorkerJob> ActiveGraveWorkerJobs = new List<GraveWorkerJob>(20);
        private Assets.Code.Interface.IResourceProvider resourceProvider;
        /// <summary>
        /// Number of units reserved on resourceProvider through MakeClaim; the pickup loop runs
        /// this many times, and it is zeroed whenever the claim is dropped.
        /// </summary>
        private int claimed;
        private List<UnityEngine.Vector3> pathScratch = new List<UnityEngine.Vector3>();
        private FrameUpdater pathUpdate;
        private FrameUpdater searchUpdate;
        /// <summary>
        /// Defaults to Searching, the first enum member, on a new job.
        /// </summary>
        private GraveWorkerJob.Status status;
        /// <summary>
        /// Makes the next Searching tick search at once instead of waiting for searchUpdate to
        /// trigger; set on every entry into Searching.
        /// </summary>
        private bool forceSearchUpdate;
        /// <summary>
        /// Copied into the employee's bonusMultiplier on each search and set back to 1 on quit;
        /// loading a save clamps it to at least 1.
        /// </summary>
        public int bonusCarryCapacity = 1;
        List<Cemetery> scratchStorageList = new List<Cemetery>(5);
        /// <summary>
        /// Grave the worker is walking to while TakingToDropoff; null means none is chosen yet, and
        /// the next path tick picks one.
        /// </summary>
        private Cemetery dropoffTarget;
        private Vector3 dropoffPosition;
        static int updateID = 0;
        static int searchUpdateID = 0;
        private bool consumeOnPickup;
        public FreeResourceManager.providerFilter filterPrimary;
        public FreeResourceManager.providerFilter filterAlternate;
        /// <summary>
        /// Cemetery returned by the latest GetEmployerStorage call; SearchForResource sets it and
        /// the drop-off state reuses it as the source of graves.
        /// </summary>
        private Cemetery tempEmployer;
        /// <summary>
        /// While GoingToResource, fires after 6 seconds to rerun the search for a closer corpse; it
        /// is disabled after firing and re-armed only on assignment or after a pickup.
        /// </summary>
        private Timer checkClosestResourceTimer = new Timer(6.0f);
        /// <summary>
        /// Best corpse from the previous search, taken before the yield check; when the new best is
        /// the same object the yield scan is skipped.
        /// </summary>
        private Assets.Code.Interface.IResourceProvider lastProvider;
        private bool forceUpdatePath;

        /// <summary>
        /// consumeOnPickup is only stored, exposed and saved in this class. The default primary
        /// filter accepts every provider.
        /// </summary>
        public GraveWorkerJob(IEmployer e, bool _consumeOnPickup) : base(e)
        {
            consumeOnPickup = _consumeOnPickup;
            filterPrimary = new FreeResourceManager.providerFilter(defaultFilter);
            pathUpdate = new FrameUpdater(ref updateID, 30);
            searchUpdate = new FrameUpdater(ref searchUpdateID, 60);
            GraveWorkerJob.ActiveGraveWorkerJobs.Add(this);
        }

        public int Claimed { get { return claimed; } }

        /// <summary>
        /// Clearing lastProvider makes the next search run the yield check against other workers
        /// again.
        /// </summary>
        private void TransitionToSearching()
        {
            status = Status.Searching;
            forceSearchUpdate = true;
            lastProvider = null;
        }

        /// <summary>
        /// The 1.5 speed bonus is put back to 1.0 in OnEmployeeQuit.
        /// </summary>
        public override void OnEmployeeAssigned()
        {
            TransitionToSearching();
            Employee.speedBonusMultiplier = 1.5f;
            checkClosestResourceTimer.Reset();
            checkClosestResourceTimer.Enabled = true;
        }

        public override void OnJobRemoved()
        {
            GraveWorkerJob.ActiveGraveWorkerJobs.Remove(this);
        }

        public bool ConsumeOnPickup { get { return consumeOnPickup; } }

        bool defaultFilter(Assets.Code.Interface.IResourceProvider x, FreeResourceType type)
        {
            return true;
        }

        /// <summary>
        /// Returns the open cemetery on the employer's land mass whose path distance, as known to
        /// the building's CemeteryKeeper, is shortest and under 60. For example, paths of 45 and 70
        /// give the 45 one, and paths of 65 and 80 give null. It also returns null when there is no
        /// open cemetery, and it needs the employer to be a Building with a CemeteryKeeper.
        /// </summary>
        private Cemetery GetEmployerStorage()
        {
            if (Cemetery.OpenCemeteriesForLandMass(employer.LandMass()).Count > 0)
            {
                Building building = employer as Building;
                Vector3 employerPosition = building.Center();
                CemeteryKeeper keeper = building.GetComponent<CemeteryKeeper>();
                Cemetery bestCemetery = null;
                float bestDistance = int.MaxValue;
                ArrayExt<Cemetery> cemteries = Cemetery.OpenCemeteriesForLandMass(employer.LandMass());

                for (int i = 0; i < cemteries.Count; i++)
                {
                    float pathDist = 0f;
                    // Cemeteries for which the keeper has no distance are skipped.
                    if (keeper.TryGetCemeteryDistance(cemteries.data[i].B, out pathDist))
                    {
                        // 20 * 3 = 60; a distance of 60 or more is rejected.
                        const float maxDistance = 20 * 3;
                        bool inRange = pathDist < maxDistance;
                        bool closer = pathDist < bestDistance;
                        if (inRange && closer)
                        {
                            bestCemetery = cemteries.data[i];
                            // The stored best is truncated, so after 45.7 is kept as 45, a later
                            // 45.3 does not count as closer.
                            bestDistance = (int)pathDist;
                        }
                    }
                }

                return bestCemetery;
            }

            return null;
        }

        /// <summary>
        /// Returns the corpse to fetch, or null, and writes the chosen cemetery's available grave
        /// count into count. When no cemetery is found, it returns early and leaves count as the
        /// caller passed it. With no available graves, no corpse is searched for and count receives
        /// that grave count.
        /// </summary>
        public Assets.Code.Interface.IResourceProvider SearchForResource(ref int count)
        {
            tempEmployer = GetEmployerStorage();
            if (tempEmployer == null) return null;

            Assets.Code.Interface.IResourceProvider provider = null;
            int fromStorageCount = tempEmployer.GravesAvailable();

            if (fromStorageCount > 0)
            {
                provider = FreeResourceManager.inst.FindResourceProviderCustomScore
                (
                    FreeResourceType.DeadVillager,
                    Employee,
                    filterPrimary,
                    (prov, type, e) =>
                    {
                        // Score is the squared XZ distance to the worker times (1 - danger
                        // factor); a corpse 10 away with danger 0.5 scores 100 * 0.5 = 50. The
                        // cast needs every provider to be a MonoBehaviour carrying a DeadVillager.
                        var dv = (prov as MonoBehaviour).GetComponent<DeadVillager>();
                        float resourceDistSqrd = Mathff.DistSqrdXZ(prov.Position(type), e.pos);
                        float dangerFactor = dv.GetDangerFactor();

                        return resourceDistSqrd * (1 - dangerFactor);
                    }
               );

                // If there is a provider, and it has the same address as the last provider,
                // the path found is the same as it was last time. Skip the last expensive resource search.
                var tmp = provider;
                if (provider != null && lastProvider != provider)
                {
                    DeadVillager dvController = (provider as MonoBehaviour).GetComponent<DeadVillager>();
                    Vector3 corpseLocation = dvController.transform.position;

                    float distSqrd = Mathff.DistSqrdXZ(dvController.transform.position, Employee.pos);
                    // Yields to any other employed worker that is also Searching and stands
                    // strictly closer to the corpse in XZ; on a tie this worker keeps the corpse.
                    for (int i = 0; i < ActiveGraveWorkerJobs.Count; i++)
                    {
                        if (ActiveGraveWorkerJobs[i] != this &&
                            ActiveGraveWorkerJobs[i].HasEmployee() &&
                            ActiveGraveWorkerJobs[i].status == Status.Searching)
                        {
                            float otherSqrd = Mathff.DistSqrdXZ(corpseLocation, ActiveGraveWorkerJobs[i].Employee.pos);
                            if (otherSqrd < distSqrd) {
                                // There is a valid provider, and another worker is closer to the corpse than I am. 
                                provider = null;
                                break;
                            }
                        }
                    }
                }

                // Remembers the best candidate even when this worker gave it up.
                lastProvider = tmp;
            }

            count = fromStorageCount;
            return provider;
        }

        /// <summary>
        /// forceUpdatePath makes the next TakingToDropoff tick choose a grave and path at once
        /// instead of waiting for pathUpdate.
        /// </summary>
        public void DropOff()
        {
            status = Status.TakingToDropoff;
            forceUpdatePath = true;
        }

        void TransitionToGoingToProvider(Assets.Code.Interface.IResourceProvider provider)
        {
            status = Status.GoingToResource;
            resourceProvider = provider;
        }

        public override void UpdateWithEmployee(float dt)
        {
            base.UpdateWithEmployee(dt);

            Villager employee = Employee;
            // Anything held on the shoulder mount is dropped and the search restarts, whatever the
            // current state.
            if (employee.ShoulderMount.transform.childCount > 0)
            {
                employee.DropResources();
                TransitionToSearching();
            }

            // Both updaters advance every tick, before any state reads Trigger.
            searchUpdate.Update();
            pathUpdate.Update();

            switch (status)
            {
                case Status.Searching:
                    if (searchUpdate.Trigger() || forceSearchUpdate)
                    {
                        employee.bonusMultiplier = bonusCarryCapacity;
                        forceSearchUpdate = false;
                        int count = 0;
                        Assets.Code.Interface.IResourceProvider provider;
                        if (employee.CarryingCount() > 0)
                        {
                            provider = SearchForResource(ref count);
                        }
                        else
                        {
                            provider = SearchForResource(ref count);
                        }

                        // && binds tighter than ||, so this drops off when carrying with nothing
                        // found, or when the load already covers the graves available. Carrying 2
                        // with 2 graves drops off; carrying 1 with 3 graves keeps fetching.
                        if (provider == null && employee.CarryingCount() > 0 || (provider != null && employee.CarryingCount() >= count))
                        {
                            DropOff();
                        }
                        else if (provider != null)
                        {
                            // While already carrying, a corpse farther away than the employer's
                            // work spot sends the worker to bury what it has instead.
                            if (employee.CarryingCount() > 0)
                            {
                                if (UnityEngine.Vector3.Distance(employee.pos, provider.Position(FreeResourceType.DeadVillager)) >
                                    UnityEngine.Vector3.Distance(employee.pos, employer.GetPositionForPerson(employee)))
                                {
                                    DropOff();
                                    break;
                                }
                            }

                            // Claims no more than the grave count and the remaining carry
                            // capacity; 3 graves with capacity 2 asks for 2. A zero claim stays in
                            // Searching and retries at the next search trigger.
                            claimed = provider.MakeClaim(FreeResourceType.DeadVillager, Mathf.Min(count, employee.GetRemainingCapacity(FreeResourceType.DeadVillager)), employee);
                            if (claimed > 0)
                            {
                                TransitionToGoingToProvider(provider);
                            }
                            else
                            {
                                this.resourceProvider = null;
                            }
                        }
                    }
                    return;
                case Status.GoingToResource:
                    // Invalid when the reference is null, compares equal to null (a destroyed
                    // Unity object), or its GameObject is inactive.
                    bool invalidate = resourceProvider == null || resourceProvider.Equals(null) || (resourceProvider is MonoBehaviour && !(resourceProvider as MonoBehaviour).gameObject.activeSelf);
                    if (invalidate)
                    {
                        // It was destroyed.
                        TransitionToSearching();
                        claimed = 0;
                    }
                    else
                    {
                        // This search also overwrites tempEmployer and lastProvider. The timer
                        // stays disabled after it fires, so there is at most one recheck per
                        // pickup.
                        if (checkClosestResourceTimer.Update(dt))
                        {
                            checkClosestResourceTimer.Enabled = false;
                            int closeCount = 0;
                            var closestResourceProvider = SearchForResource(ref closeCount);
                            // Switches only if the search's grave count is at least the current
                            // claim and the new corpse is more than 2 units closer. With the
                            // current corpse 10 away, one at 7.5 wins and one at 8.5 does not. The
                            // old claim is released first.
                            if (closestResourceProvider != null && closeCount >= claimed)
                            {
                                float distFromCurrent = Vector3.Distance(employee.pos, resourceProvider.Position(FreeResourceType.DeadVillager));
                                float distFromClosest = Vector3.Distance(employee.pos, closestResourceProvider.Position(FreeResourceType.DeadVillager));
                                if (distFromClosest < distFromCurrent - 2f)
                                {
                                    TransitionToSearching();
                                    resourceProvider.ReleaseClaim(FreeResourceType.DeadVillager, employee);
                                    resourceProvider = null;
                                    claimed = 0;
                                    break;
                                }
                            }
                        }

                        // Arrival is within 0.1 in full 3D distance, compared squared against
                        // 0.01.
                        float distSqrd = Mathff.DistSqrd(employee.pos, resourceProvider.Position(FreeResourceType.DeadVillager));

                        const float gatherBuffer = 0.1f;
                        if (distSqrd < gatherBuffer * gatherBuffer)
                        {
                            // One resource is taken per claimed unit, and only the first
                            // PickupDead call gets true.
                            for (int i = 0; i < claimed; i++)
                            {
                                FreeResource resource = resourceProvider.ProvideResource(FreeResourceType.DeadVillager);
                                employee.PickupDead(resource, i == 0);
                            }
                            resourceProvider.ReleaseClaim(FreeResourceType.DeadVillager, employee);
                            resourceProvider = null;
                            claimed = 0;
                            // Re-arms the closer-corpse check for the next trip.
                            checkClosestResourceTimer.Reset();
                            checkClosestResourceTimer.Enabled = true;
                            DropOff();
                            return;
                        }

                        if (pathUpdate.Trigger() || forceUpdatePath)
                        {
                            forceUpdatePath = false;
                            Vector3 resourceLocation = resourceProvider.Position(FreeResourceType.DeadVillager);
                            employee.MoveToDeferred(resourceLocation);
                        }
                    }
                    return;
                case Status.TakingToDropoff:
                    // The carried corpse has disappeared: the worker drops whatever is left and
                    // walks back to the work spot to search again.
                    if (employee.DeadBodyCarryMount.transform.childCount == 0)
                    {
                        Debug.LogError("Carry body is gone");
                        employee.DropResources();
                        dropoffTarget = null;
                        employee.MoveToDeferred(employer.GetPositionForPerson(employee));
                        status = Status.Searching;
                        forceSearchUpdate = true;
                        return;
                    }

                    if (dropoffTarget != null)
                    {
                        float arrived = Mathff.DistSqrd(employee.pos, dropoffPosition);
                        // 0.010000001 is about 0.1 squared, the same arrival radius as the pickup.
                        if (arrived < 0.010000001f)
                        {
                            if (dropoffTarget.OpenGraves() > 0)
                            {
                                // Every body carried is buried while graves are open; BuryPerson refuses
                                // the rest.
                                Transform carryMount = employee.DeadBodyCarryMount.transform;
                                for (int i = 0; i < carryMount.childCount; i++)
                                {
                                    DeadVillager dv = carryMount.GetChild(i).GetComponent<DeadVillager>();
                                    dropoffTarget.BuryPerson(dv);
                                }
                                employee.DestroyHeldResources();
                                TransitionToSearching();
                                dropoffTarget = null;
                                employee.MoveToDeferred(employer.GetPositionForPerson(employee));
                            }
                            else
                            {
                                // The grave filled while walking: with the target cleared, the
                                // path step below chooses a grave again at the next trigger.
                                dropoffTarget = null;
                                tempEmployer = GetEmployerStorage();
                                if (tempEmployer == null)
                                {
                                    // No cemetery is in range: the bodies are dropped where the
                                    // worker stands, and the player is told that cemeteries are
                                    // full.
                                    employee.DropResources();
                                    TransitionToSearching();
                                    employee.MoveToDeferred(employer.GetPositionForPerson(employee));
                                    Player.inst.ReportCemeteriesFull((employer as MonoBehaviour).GetComponent<Building>());
                                }
                            }
                        }
                    }

                    if (pathUpdate.Trigger() || forceUpdatePath)
                    {
                        forceUpdatePath = false;
                        if (dropoffTarget == null)
                        {
                            // Reuses the last chosen cemetery if it still has an open grave.
                            // Otherwise it asks GetEmployerStorage again, and a cemetery found
                            // there is targeted at the following path trigger.
                            if (tempEmployer != null && tempEmployer.OpenGraves() > 0)
                            {
                                dropoffTarget = tempEmployer;
                                dropoffPosition = dropoffTarget.FirstOpenGravePosition();
                                employee.MoveToDeferred(dropoffPosition);
                            }
                            else
                            {
                                tempEmployer = GetEmployerStorage();
                                if (tempEmployer == null)
                                {
                                    employee.DropResources();
                                    TransitionToSearching();
                                    employee.MoveToDeferred(employer.GetPositionForPerson(employee));
                                    Player.inst.ReportCemeteriesFull((employer as MonoBehaviour).GetComponent<Building>());
                                }
                            }
                        }
                        else
                        {
                            // The path to the chosen grave is reissued on each trigger.
                            employee.MoveToDeferred(dropoffPosition);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Undoes both bonuses, drops carried bodies and releases any outstanding claim so the
        /// corpse can be claimed again.
        /// </summary>
        public override void OnEmployeeQuit()
        {
            base.OnEmployeeQuit();
            Employee.speedBonusMultiplier = 1.0f;
            Employee.bonusMultiplier = 1;
            Employee.DropResources();
            if (resourceProvider != null)
            {
                resourceProvider.ReleaseClaim(FreeResourceType.DeadVillager, Employee);
                resourceProvider = null;
            }
            claimed = 0;
        }

        enum Status
        {
            Searching,
            GoingToResource,
            TakingToDropoff
        }

        static string testName = string.Empty;

        [System.Serializable]
        public class GraveWorkerJobSaveData : JobSaveData<GraveWorkerJob, GraveWorkerJobSaveData>
        {
            bool hasResource;
            FreeResourceType claimedType;
            FreeResourceType constraint;
            float bonusCarryCapacity = 1f;
            bool consumeOnPickup;

            public GraveWorkerJobSaveData() { }

            public override GraveWorkerJobSaveData Pack(GraveWorkerJob j)
            {
                // True only while carrying to a grave; claims, targets and providers are not
                // saved.
                hasResource = j.status == Status.TakingToDropoff;
                consumeOnPickup = j.consumeOnPickup;
                bonusCarryCapacity = j.bonusCarryCapacity;
                return base.Pack(j);
            }

            public override GraveWorkerJob Unpack(GraveWorkerJob j)
            {
                base.Unpack(j);

                // The float is truncated and clamped to at least 1: 2.7 loads as 2 and 0 loads as
                // 1.
                j.bonusCarryCapacity = (int)bonusCarryCapacity;
                if (j.bonusCarryCapacity < 1)
                {
                    j.bonusCarryCapacity = 1;
                }

                if (hasResource)
                {
                    // Resumes the drop-off and makes the first tick pick a grave at once.
                    j.forceUpdatePath = true;
                    j.status = Status.TakingToDropoff;
                }

                j.consumeOnPickup = consumeOnPickup;

                return j;
            }
        }
    }
}
