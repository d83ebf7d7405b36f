/*
 * Sends a villager to walk to sick villagers on its land mass and cure them one at a time, wearing
 * the doctor outfit while it works. A static list of all healer jobs lets each healer see which
 * patient the others are after. A healer may take a patient from another healer that is farther
 * away, clearing that healer's target. UpdateWithEmployee cycles through FindSicko, Travel and a
 * 0.25 s Wait.
 */
using UnityEngine;
using Assets.Interface;
using System.Collections.Generic;
using System;
using Assets.Code.Jobs;
using Assets.Code.Interface;

namespace Assets.Code.Jobs
{
    class HealerJob : Job
    {
        /// <summary>
        /// Joined in the constructor and left in OnJobRemoved; AlreadyTargeted scans it.
        /// </summary>
        static List<HealerJob> healers = new List<HealerJob>();
        Timer targetRepick = new Timer(1f);
        HealerJob.Status status;
        FrameUpdater posUpdate;
        static int frameID = 0;
        Villager sicko;
        float waitTime;
        public HealerJob(IEmployer e) : base(e)
        {
            healers.Add(this);
            posUpdate = new FrameUpdater(ref frameID, 30);
        }

        public override void OnJobRemoved()
        {
            healers.Remove(this);
            base.OnJobRemoved();
        }

        /// <summary>
        /// Returns the first other healer whose target is v, or null.
        /// </summary>
        HealerJob AlreadyTargeted(Villager v)
        {
            for (int i = 0; i < healers.Count; i++)
            {
                if (healers[i].sicko == v && healers[i] != this)
                    return healers[i];
            }

            return null;
        }

        public override void OnEmployeeQuit()
        {
            sicko = null;
            Employee.DoctorOutfit.SetActive(false);
            base.OnEmployeeQuit();
        }

        /// <summary>
        /// Picks the nearest sick villager by squared XZ distance, skipping any that is paralyzed
        /// or in an army unit. A patient that already has a healer is taken only when that healer
        /// has an employee and is farther away. For example, a patient 3 from me and 2 from its
        /// healer compares 9 against 4 and is skipped.
        /// </summary>
        void RefreshSickTarget()
        {
            Villager bestTarget = null;
            HealerJob job = null;
            ArrayExt<Villager> allVillagers = World.inst.GetVillagersForLandMass(Employee.landMass);
            float smallestDistance = float.MaxValue;
            for (int i = 0, cnt = allVillagers.Count; i < cnt; ++i)
            {
                Villager v = allVillagers.data[i];
                if (v.sick == false) continue;
                if (v.paralyzed) continue;
                if (v.ArmyUnit != null) continue;
                var current = AlreadyTargeted(v);
                float distFromMe = Mathff.DistSqrdXZ(Employee.pos, v.pos);
                bool decentCandidate = distFromMe < smallestDistance;
                if (decentCandidate)
                {
                    bool nobodyGoingThere = current == null || (current.Employee && Mathff.DistSqrdXZ(current.Employee.pos, v.pos) > distFromMe);
                    if (nobodyGoingThere)
                    {
                        smallestDistance = distFromMe;
                        bestTarget = v;
                        job = current;
                    }
                }
            }
            if (bestTarget != null)
            {
                // The displaced healer sees its target as null on its next Travel tick and goes
                // back to searching.
                if (job != null)
                    job.sicko = null;

                sicko = bestTarget;
            }
        }

        public override void UpdateWithEmployee(float dt)
        {
            base.UpdateWithEmployee(dt);
            Villager villager = Employee;

            posUpdate.Update();

            villager.DoctorOutfit.SetActive(true);

            switch (status)
            {
                case Status.FindSicko:
                    // Searches every tick until a patient is found.
                    RefreshSickTarget();
                    if (sicko != null)
                    {
                        status = Status.Travel;
                        villager.MoveToDeferred(sicko.pos);
                    }
                    return;
                case Status.Travel:

                    // The patient is dropped if another healer took it, or it was disabled,
                    // paralyzed or already healed.
                    bool targetInvalid = sicko == null || !sicko.gameObject.activeSelf || sicko.paralyzed || !sicko.sick;
                    if (targetInvalid)
                    {
                        TransitionToFindSick();
                        return;
                    }

                    if (posUpdate.Trigger())
                    {
                        villager.MoveToDeferred(sicko.pos);
                    }

                    // Heals within about 0.22 units (0.05 squared).
                    if (Mathff.DistSqrdXZ(villager.pos, sicko.pos) < 0.05f)
                    {
                        sicko.HealSickness();
                        TransitionToWait();
                        sicko = null;
                    }

                    return;
                case Status.Wait:

                    waitTime -= dt;
                    if (waitTime < 0)
                    {
                        TransitionToFindSick();
                    }
                    return;

            }
        }

        void TransitionToWait()
        {
            status = Status.Wait;
            waitTime = 0.25f;
        }

        /// <summary>
        /// Clears the target and walks back to the employer's spot while searching.
        /// </summary>
        void TransitionToFindSick()
        {
            sicko = null;
            status = Status.FindSicko;
            Employee.MoveToDeferred(employer.GetPositionForPerson(Employee));

        }

        [System.Serializable]
        public class HealerJobSaveData : SaveClass<Jobs.HealerJob, HealerJobSaveData>
        {
            /// <summary>
            /// Nothing is saved, so a loaded healer starts from its default state.
            /// </summary>
            public override HealerJobSaveData Pack(HealerJob obj)
            {
                return this;
            }

            public override HealerJob Unpack(HealerJob obj)
            {
                return obj;
            }

        }
        enum Status
        {
            FindSicko,
            Travel,
            Heal,
            Wait
        }
    }
}
