/*
 * Runs a villager job that moves surplus resources out of one storage: it claims units from a
 * fixed provider, picks them up, and delivers them to the closest building accepting that type.
 * The job cycles through Searching, GoingToResource and TakingToDropoff inside UpdateWithEmployee,
 * and every path and search step is paced by FrameUpdater triggers. A drop-off building must exist
 * before a claim is kept and again before pickup, and the carrying step rechecks its target before
 * each move, dropping the load if none is left. Active jobs sit in the static deliverers list, and
 * the save class restores only an in-progress delivery.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Assets.Interface;
using Assets.Code.Jobs;
using Assets.Code.Interface;

public class DeliveryJob : Job
{
    /// <summary>
    /// Registry of jobs that currently have an employee; removed on quit or on job removal, emptied
    /// by Reset.
    /// </summary>
    public static ArrayExt<DeliveryJob> deliverers = new ArrayExt<DeliveryJob>(10);
    private Status status = Status.Searching;

    public IResourceStorage storage;
    public Assets.Code.Interface.IResourceProvider provider;
    internal int claimed = 0;
    private IResourceStorage dropOffTarget;
    /// <summary>
    /// Type currently being moved out; set when a claim is kept and cleared to None after a
    /// deposit.
    /// </summary>
    internal FreeResourceType typeToRemove = FreeResourceType.None;

    private static int updateID = 0;
    private static int searchUpdateID = 0;

    private FrameUpdater pathUpdate;
    private FrameUpdater searchUpdate;

    /// <summary>
    /// Applied to the villager's bonusMultiplier while searching and reset to 1 when the employee
    /// quits.
    /// </summary>
    public int bonusMultiplier = 2;

    public DeliveryJob(IEmployer e, IResourceStorage _storage, Assets.Code.Interface.IResourceProvider _provider) : base(e)
    {
        pathUpdate = new FrameUpdater(ref updateID, 30);
        searchUpdate = new FrameUpdater(ref searchUpdateID, 30);
        provider = _provider;
        storage = _storage;
    }

    public override void OnEmployeeAssigned()
    {
        deliverers.Add(this);

        base.OnEmployeeAssigned();
    }

    public override void OnEmployeeQuit()
    {
        deliverers.Remove(this);
        Employee.DropResources();
        Employee.bonusMultiplier = 1;
        base.OnEmployeeQuit();
    }

    public override void OnJobRemoved()
    {
        deliverers.Remove(this);

        base.OnJobRemoved();
    }

    public static void Reset()
    {
        deliverers.Clear();
    }

    /// <summary>
    /// Starts true so the first trip issues a move without waiting for the path updater.
    /// </summary>
    bool forceUpdatePath = true;

    public override void UpdateWithEmployee(float dt)
    {
        base.UpdateWithEmployee(dt);

        pathUpdate.Update();
        searchUpdate.Update();

        switch (status)
        {
            case Status.Searching:
                Employee.bonusMultiplier = bonusMultiplier;
                if(searchUpdate.Trigger())
                {
                    // A negative space entry is read as a surplus to remove, and its size is the
                    // amount wanted; the loop stops at the first such type, whether or not its
                    // claim succeeds.
                    Assets.Code.ResourceAmount spaces = storage.SpaceAvailable();
                    for(int i=0;i<9;i++)
                    {
                        FreeResourceType type = (FreeResourceType)i;
                        int res = spaces.Get(type);
                        if (res < 0)
                        {
                            // Request is the surplus capped by carry capacity: space -5 with
                            // capacity 3 requests 3.
                            int needed = Mathff.Min(-res, Employee.GetCarryCapacity(type));
                            claimed = provider.MakeClaim(type, needed, Employee);
                            if (claimed > 0)
                            {
                                IResourceStorage dropOff = FreeResourceManager.inst.FindClosestBuilidngAccepting(type, claimed, Employee, provider.Position(typeToRemove));
                                // A claim is kept only if some building can take it; otherwise it
                                // is released at once so the units stay available.
                                if (dropOff != null && !dropOff.Equals(null) == true)
                                {
                                    typeToRemove = type;
                                    status = Status.GoingToResource;
                                    forceUpdatePath = true;
                                }
                                else
                                {
                                    provider.ReleaseClaim(type, Employee);
                                    claimed = 0;
                                }
                            }
                            break;
                        }
                    }
                }
                break;
            case Status.GoingToResource:
                float sDist = Mathff.DistSqrdXZ(Employee.pos, provider.Position(typeToRemove));
                const float mag = 0.1f;

                // Arrival is a squared XZ distance under 0.01, that is within 0.1 units
                // horizontally.
                if(sDist < (mag*mag))
                {
                    //we are there
                    dropOffTarget = FreeResourceManager.inst.FindClosestBuilidngAccepting(typeToRemove, claimed, Employee, Employee.pos);
                    // The drop-off building is looked up again from the pickup point; if none
                    // accepts now, nothing is picked up and the job searches again.
                    if (dropOffTarget != null && !dropOffTarget.Equals(null) == true)
                    {
                        status = Status.TakingToDropoff;
                        forceUpdatePath = true;

                        for(int i=0;i<claimed;i++)
                        {
                            Assets.FreeResource frpick = provider.ProvideResource(typeToRemove);
                            Employee.PickupResource(frpick, i == 0);
                        }
                    }
                    else
                    {
                        status = Status.Searching;
                    }
                    // The claim is released on both branches, since the units are either in hand
                    // or left unclaimed.
                    provider.ReleaseClaim(typeToRemove, Employee);
                    claimed = 0;
                }
                else
                {
                    if(pathUpdate.Trigger() || forceUpdatePath)
                    {
                        forceUpdatePath = false;
                        Employee.MoveToDeferred(provider.Position(typeToRemove));
                    }
                }
                break;
            case Status.TakingToDropoff:
                //now we are taking it to someone
                if(dropOffTarget == null || dropOffTarget.Equals(null) == true)
                {
                    //then search for a new dropoff target
                    dropOffTarget = FreeResourceManager.inst.FindClosestBuilidngAccepting(typeToRemove, claimed, Employee, Employee.pos);
                    if(dropOffTarget == null || dropOffTarget.Equals(null) == true)
                    {
                        Employee.DropResources();
                        status = Status.Searching;
                        break;
                    }
                }

                float tDist = Mathff.DistSqrdXZ(Employee.pos, dropOffTarget.DropOffLocation(typeToRemove));
                const float mag2 = 0.1f;
                // Deposits the full carried amount, destroys the held items, and sends the
                // villager back to the employer.
                if (tDist < (mag2 * mag2))
                {
                    Assets.Code.ResourceAmount rec = Employee.GetCarriedResourceAmount();

                    dropOffTarget.Deposit(ref rec);

                    //deposit these resources
                    Employee.DestroyHeldResources();

                    status = Status.Searching;
                    typeToRemove = FreeResourceType.None;

                    Employee.MoveToDeferred(employer.GetPositionForPerson(Employee));
                }
                else
                {
                    if (pathUpdate.Trigger() || forceUpdatePath)
                    {
                        forceUpdatePath = false;
                        Employee.MoveToDeferred(dropOffTarget.DropOffLocation(typeToRemove));
                    }
                }
                break;
        }
    }

    private enum Status
    {
        Searching,
        GoingToResource,
        TakingToDropoff
    }

    [Serializable]
    public class DeliveryJobSaveData : Job.JobSaveData<DeliveryJob, DeliveryJobSaveData>
    {
        public DeliveryJobSaveData() { }

        bool hasResource = false;
        FreeResourceType typeToRemove = FreeResourceType.None;
        FreeResourceType constraint = FreeResourceType.None;

        public override DeliveryJobSaveData Pack(DeliveryJob j)
        {
            // Only an in-progress delivery is saved; every other state resumes as Searching.
            hasResource = j.status == Status.TakingToDropoff;
            typeToRemove = j.typeToRemove;
            return base.Pack(j);
        }

        public override DeliveryJob Unpack(DeliveryJob j)
        {
            base.Unpack(j);

            // The restored job has no drop-off target, so the TakingToDropoff branch looks one up
            // on its first update.
            if (hasResource)
            {
                j.forceUpdatePath = true;
                j.status = Status.TakingToDropoff;
                j.typeToRemove = typeToRemove;
            }

            return j;
        }
    }
}
