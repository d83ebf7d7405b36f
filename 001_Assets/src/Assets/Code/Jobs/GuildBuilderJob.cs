/*
 * A job that is also an IEmployer whose members return fixed values: zero position, empty skill,
 * closed, land mass -1 and an undefined category. Assigning a villager through OnAssigned forwards
 * to the held BuilderJob's OnEmployeeAssigned, and the Job overrides only call the base class.
 */
using UnityEngine;

namespace Assets.Code.Jobs
{
    class GuildBuilderJob : Job, IEmployer
    {
        ResourceAmount originalCapacity;
        BuilderJob subJob;
        public GuildBuilderJob(IEmployer owner) : base(owner)
        {
        }

        public Vector3 GetPositionForPerson(Villager p)
        {
            return Vector3.zero;
        }

        public string GetUsedSkill()
        {
            return string.Empty;
        }

        public bool IsOpen()
        {
            return false;
        }

        public void OnAssigned(Villager p)
        {
            subJob.OnEmployeeAssigned();
        }

        public void OnUnAssigned()
        {
        }

        public int LandMass()
        {
            return -1;
        }

        public JobCategory GetJobCategory()
        {
            return JobCategory.Undefined;
        }

        public override void OnEmployeeAssigned()
        {
            base.OnEmployeeAssigned();
            
        }

        public override void OnEmployeeQuit()
        {
            base.OnEmployeeQuit();
        }
    }
}
