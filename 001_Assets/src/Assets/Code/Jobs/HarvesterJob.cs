/*
 * Runs a seasonal field worker. In summer it shuffles about its work spot (Planting). After
 * Harvest is called, it collects the configured free resource from the closest provider near its
 * work spot, waits for a storage building with room and delivers the load. It repeats this until
 * nothing is found, then walks back to the field and waits for summer. Cargo still undelivered
 * when summer comes is destroyed. Saving keeps the resource type and, while delivering, the target
 * building's guid.
 */
using Assets.Interface;
using UnityEngine;

namespace Assets.Code.Jobs
{
    public class HarvesterJob : Job
    {
        private FrameUpdater pathUpdate;
        /// <summary>
        /// Static, so one counter is passed by ref to the FrameUpdater of every HarvesterJob.
        /// </summary>
        private static int updateID;
        private IResourceStorage targetDropoff;
        /// <summary>
        /// Drives the Planting glide; it starts at a random value up to 1000 and is reset to 0
        /// whenever a new work spot is chosen.
        /// </summary>
        private float totalTime;
        private int claimed;
        /// <summary>
        /// Public, so it is set from outside; Unpack also restores it.
        /// </summary>
        public FreeResourceType freeResourceType;
        private Assets.Code.Interface.IResourceProvider resourceProvider;
        private bool forcePathUpdate;
        private UnityEngine.Vector3 workPos;
        private UnityEngine.Vector3 oldPos;
        /// <summary>
        /// A job that was never assigned starts by looking for a provider.
        /// </summary>
        private HarvesterJob.Status status = HarvesterJob.Status.PickingUpHay;
        /// <summary>
        /// In Planting, fires to choose a new spot near the field, and its Duration is re-rolled to
        /// 0.5–4 s each time; ForceExpire makes it fire on the next Planting tick.
        /// </summary>
        private Timer posUpdate = new Timer(1f);
        /// <summary>
        /// Paces storage searches while waiting; after each failed try its duration is re-rolled
        /// between the two limits below.
        /// </summary>
        private Timer lookForStorageTimer = new Timer(1f);
        private float lookForStorageWaitMin = 0.5f;
        private float lookForStorageWaitMax = 1.5f;

        public HarvesterJob(IEmployer e)
          : base(e)
        {
            this.pathUpdate = new FrameUpdater(ref HarvesterJob.updateID, 45);
            this.totalTime = SRand.value * 1000f;
        }

        public override void OnEmployeeAssigned()
        {
            this.status = HarvesterJob.Status.PickingUpHay;
        }

        public override void UpdateWithEmployee(float dt)
        {
            base.UpdateWithEmployee(dt);
            Villager employee = this.Employee;
            this.pathUpdate.Update();
            this.totalTime += dt;
            float distSqrd;
            switch (this.status)
            {
                case HarvesterJob.Status.Planting:
                    if (this.posUpdate.Update(dt))
                    {

                        this.posUpdate.Duration = SRand.Range(0.5f, 4f);
                        this.workPos = this.employer.GetPositionForPerson(employee);
                        this.workPos += new UnityEngine.Vector3(SRand.Range(-0.2f, 0.2f), 0.0f, SRand.Range(-0.2f, 0.2f));
                        this.totalTime = 0.0f;
                        this.oldPos = employee.pos;
                    }
                    // totalTime * 0.66 reaches 1 after about 1.5 s, so each move to a new spot
                    // eases in and out over about 1.5 s and then holds until posUpdate fires
                    // again.
                    float t = UnityEngine.Mathf.Clamp01(this.totalTime * 0.66f);
                    employee.pos = UnityEngine.Vector3.Lerp(this.oldPos, this.workPos, UnityEngine.Mathf.SmoothStep(0.0f, 1f, t));
                    // Position is written directly to the transform, without pathing.
                    employee.transform.position = employee.pos;
                    break;
                case HarvesterJob.Status.PickingUpHay:
                    this.resourceProvider = null;
                    float closestDistSqrd = float.MaxValue;
                    UnityEngine.Vector3 positionForPerson = this.employer.GetPositionForPerson(employee);
                    // Searches from the work spot rather than the worker and accepts the closest
                    // provider only within 5 units in XZ (25 squared). A provider 4 away is taken;
                    // one 6 away sends the worker back to the field.
                    Assets.Code.Interface.IResourceProvider resourceProvider = FreeResourceManager.inst.FindClosestResourceProviderFor(this.freeResourceType, positionForPerson, employee.landMass, new FreeResourceManager.providerFilter(this.JobFilterPrimary), false);
                    if (resourceProvider != null && (distSqrd = Mathff.DistSqrdXZ(resourceProvider.Position(this.freeResourceType), positionForPerson)) < 25f && distSqrd < closestDistSqrd)
                    {
                        closestDistSqrd = distSqrd;
                        this.resourceProvider = resourceProvider;
                    }
                    if (this.resourceProvider != null)
                    {
                        // Claims up to full carry capacity; a zero claim leaves the status
                        // unchanged, so the search repeats on the next tick.
                        this.claimed = this.resourceProvider.MakeClaim(this.freeResourceType, employee.GetCarryCapacity(this.freeResourceType), employee);
                        if (this.claimed > 0)
                        {
                            employee.MoveToDeferred(this.resourceProvider.Position(this.freeResourceType));
                            this.status = HarvesterJob.Status.GoingToResource;
                            this.forcePathUpdate = true;
                            break;
                        }
                        break;
                    }
                    employee.MoveToDeferred(this.employer.GetPositionForPerson(employee));
                    this.status = HarvesterJob.Status.BackToField;
                    break;
                case HarvesterJob.Status.GoingToResource:
                    // A destroyed provider sends the worker back to searching.
                    if (this.resourceProvider == null || this.resourceProvider.Equals(null))
                    {
                        this.status = HarvesterJob.Status.PickingUpHay;
                        break;
                    }
                    // Arrival is within 0.1 in XZ.
                    if (Mathff.DistSqrdXZ(employee.pos, this.resourceProvider.Position(this.freeResourceType)) < 0.010000001f)
                    {
                        // The claim is released before taking anything; if the provider has
                        // nothing available, nothing is picked up and the worker returns to the
                        // field.
                        this.resourceProvider.ReleaseClaim(this.freeResourceType, employee);
                        if (this.resourceProvider.Available(this.freeResourceType))
                        {
                            for (int index = 0; index < this.claimed; ++index)
                                employee.PickupResource(this.resourceProvider.ProvideResource(this.freeResourceType), index == 0);
                        }
                        if (employee.GetCarriedResourceAmount().Get(this.freeResourceType) > 0)
                        {
                            this.WaitForStorageToOpen();
                        }
                        else
                        {
                            employee.MoveToDeferred(this.employer.GetPositionForPerson(employee));
                            this.status = HarvesterJob.Status.BackToField;
                        }
                        // Forces posUpdate so that Planting picks a spot on its first tick.
                        this.posUpdate.ForceExpire();
                        break;
                    }
                    if (this.pathUpdate.Trigger() || this.forcePathUpdate)
                    {
                        this.forcePathUpdate = false;
                        employee.MoveToDeferred(this.resourceProvider.Position(this.freeResourceType));
                        break;
                    }
                    break;
                case HarvesterJob.Status.WaitForStorageToOpen:
                    // The first search fires at once because the timer was forced to expire on
                    // entry; later retries come every 0.5–1.5 s.
                    if (this.lookForStorageTimer.Update(UnityEngine.Time.deltaTime))
                    {
                        // Passes the claimed count and the work spot, and asks for the closest
                        // building that accepts the resource.
                        IResourceStorage storageClosest = FreeResourceManager.inst.FindClosestBuilidngAccepting(this.freeResourceType, this.claimed, employee, this.employer.GetPositionForPerson(employee));
                        if (storageClosest != null)
                        {
                            this.targetDropoff = storageClosest;
                            employee.MoveToDeferred(this.targetDropoff.DropOffLocation(this.freeResourceType));
                            this.status = HarvesterJob.Status.BringToStorage;
                            break;
                        }
                        this.lookForStorageTimer.Duration = SRand.Range(this.lookForStorageWaitMin, this.lookForStorageWaitMax);
                    }
                    // Once summer comes, a worker still waiting for storage loses its load and
                    // returns to the field.
                    if (Weather.inst.season == Weather.Season.Summer)
                    {
                        employee.DestroyResources();
                        employee.MoveToDeferred(this.employer.GetPositionForPerson(employee));
                        this.status = HarvesterJob.Status.BackToField;
                        break;
                    }
                    break;
                case HarvesterJob.Status.BringToStorage:
                    // Storage that is gone, or lacks room for the claimed amount, sends the worker
                    // back to waiting, which searches again at once.
                    if (this.targetDropoff == null || this.targetDropoff.Equals(null) || this.targetDropoff.SpaceAvailable(this.freeResourceType) < this.claimed)
                    {
                        this.WaitForStorageToOpen();
                        break;
                    }
                    UnityEngine.Vector3 dropoffLocation = this.targetDropoff.DropOffLocation(this.freeResourceType);
                    UnityEngine.Vector3 pos = employee.pos;
                    // Arrival here uses full 3D distance under 0.1.
                    if (UnityEngine.Vector3.Distance(dropoffLocation, pos) < 0.1f)
                    {
                        ResourceAmount carriedResourceAmount = employee.GetCarriedResourceAmount();
                        this.targetDropoff.Deposit(ref carriedResourceAmount);
                        employee.DestroyHeldResources();
                        this.targetDropoff = null;
                        employee.MoveToDeferred(this.employer.GetPositionForPerson(employee));
                        // After depositing, goes back to PickingUpHay to fetch more from providers
                        // near the field.
                        this.status = HarvesterJob.Status.PickingUpHay;
                        break;
                    }
                    // While delivering, the load is destroyed only when SeasonTime is below 85% of
                    // SummerTime in summer.
                    if (Weather.inst.season == Weather.Season.Summer && Weather.inst.SeasonTime < Weather.inst.SummerTime * 0.85f)
                    {
                        employee.DestroyResources();
                        employee.MoveToDeferred(this.employer.GetPositionForPerson(employee));
                        this.status = HarvesterJob.Status.BackToField;
                        break;
                    }
                    break;
                case HarvesterJob.Status.BackToField:
                    if (UnityEngine.Vector3.Distance(this.employer.GetPositionForPerson(employee), employee.pos) < 0.1f)
                    {
                        // posUpdate is forced so that the first Planting tick picks a spot.
                        this.status = HarvesterJob.Status.WaitForSummer;
                        this.posUpdate.ForceExpire();
                        break;
                    }
                    break;
                case HarvesterJob.Status.WaitForSummer:
                    if (Weather.inst.season == Weather.Season.Summer)
                        this.status = HarvesterJob.Status.Planting;
                    break;
            }
        }

        /// <summary>
        /// Sets PickingUpHay from any state and releases an outstanding claim; it does nothing more
        /// if the provider is gone or there is no employee.
        /// </summary>
        public void Harvest()
        {
            this.status = HarvesterJob.Status.PickingUpHay;
            if (this.resourceProvider == null || this.resourceProvider.Equals(null) || this.Employee == null)
                return;
            this.resourceProvider.ReleaseClaim(this.freeResourceType, this.Employee);
        }

        /// <summary>
        /// Markets (matched by exact type), keeps, granaries, bakers, outposts and stockpiles are
        /// never used as sources.
        /// </summary>
        private bool JobFilterPrimary(Assets.Code.Interface.IResourceProvider x, FreeResourceType type)
        {
            if (x.GetType() == typeof(Market))
                return false;
            return !(x is Keep) && !(x is Granary) && !(x is Baker) && !(x is Outpost) && !(x is Stockpile);
        }

        public override void OnEmployeeQuit()
        {
            base.OnEmployeeQuit();
            this.Employee.DropResources();
            // A claim is held only while GoingToResource, so only that state releases it.
            if (this.status != HarvesterJob.Status.GoingToResource)
                return;
            this.resourceProvider.ReleaseClaim(this.freeResourceType, this.Employee);
        }

        private void WaitForStorageToOpen()
        {
            this.status = HarvesterJob.Status.WaitForStorageToOpen;
            this.lookForStorageTimer.ForceExpire();
        }

        private static string testName = string.Empty;
        private static string testguid = "9bd49182-57c6-46da-ae38-b39a66ec4781";

        [System.Serializable]
        public class HarvesterJobSaveData : Job.JobSaveData<HarvesterJob, HarvesterJob.HarvesterJobSaveData>
        {
            private FreeResourceType type;
            private System.Guid dropOff = System.Guid.Empty;

            public HarvesterJobSaveData()
            {
            }

            /// <summary>
            /// The guid is recorded only while BringToStorage and only if the target has a Building
            /// component; otherwise it stays Guid.Empty.
            /// </summary>
            public override HarvesterJob.HarvesterJobSaveData Pack(HarvesterJob j)
            {
                this.type = j.freeResourceType;
                if (j.status == HarvesterJob.Status.BringToStorage)
                {
                    MonoBehaviour monoBehaviour = (MonoBehaviour)j.targetDropoff;
                    if (monoBehaviour != null && monoBehaviour.GetComponent<Building>() != null)
                        this.dropOff = monoBehaviour.GetComponent<Building>().guid;
                }
                return base.Pack(j);
            }

            public override HarvesterJob Unpack(HarvesterJob j)
            {
                base.Unpack(j);
                // Without an employee, the job keeps its defaults, including freeResourceType.
                if (j.Employee == null)
                    return j;
                j.freeResourceType = this.type;
                // A worker loaded with cargo resumes delivering. If the saved building cannot be
                // found, targetDropoff stays null and the first BringToStorage tick falls back to
                // waiting for storage.
                if (j.Employee.CarryingCount() > 0)
                {
                    j.status = HarvesterJob.Status.BringToStorage;
                    if (this.dropOff != System.Guid.Empty)
                    {
                        Building building = Player.inst.GetBuilding(this.dropOff);
                        if (building && building.GetComponent<Assets.Interface.IResourceStorage>() != null)
                        {
                            j.targetDropoff = building.GetComponent<Assets.Interface.IResourceStorage>();
                            j.Employee.MoveTo(j.targetDropoff.DropOffLocation(j.freeResourceType));
                        }
                    }
                }
                return j;
            }
        }

        private enum Status
        {
            Planting,
            PickingUpHay,
            BringToStorage,
            BackToField,
            WaitForSummer,
            GoingToResource,
            WaitForStorageToOpen,
        }
    }
}
