/*
 * Pays a building's workers in gold from its landmass owner on a repeating timer, and shows a
 * thought bubble when that owner cannot pay. OnEnableInternal creates the bubble and starts the
 * timer at a random point. Each Tick either pays or counts a missed wage, and fires all employees
 * after three misses in a row. It also marks every job with whether the wage can be afforded.
 */
using Assets.Code;
using UnityEngine;

// ATTACH TO THE BUILDING
public class WagePayer : Tickable
{
    private int missedWage;
    public ThoughtBubble thoughtPrefab;
    private ThoughtBubble thought;
    public bool useHazardPay = false;
    private Timer wageTimer = new Timer(50);

    /// <summary>
    /// A year of 500 against a timer duration of 50 gives 10 paydays.
    /// </summary>
    internal float PaydaysPerYear()
    {
        return Weather.inst.TimeInYear() / wageTimer.Duration;
    }

    internal Building bi;
    public ResourceAmount wage;
    public override void OnEnableInternal()
    {
        if (!thought)
        {
            thought = Instantiate<ThoughtBubble>(Player.inst.thoughtPrefab);
            thought.anchorObj = this.transform;
        }
        thought.SetVisible(false, true);
        bi = GetComponent<Building>();
        thought.scaleMod = 1.1f;

        // Random starting phase, so buildings enabled together do not all pay on the same tick.
        wageTimer.CurrTime = SRand.Range(0, wageTimer.Duration);
        base.OnEnableInternal();
    }

    public override void OnDisableInternal()
    {
        if (thought)
        {
            Destroy(thought.gameObject);
            thought = null;
        }

        base.OnDisableInternal();
    }

    public int GetGoldWage()
    {
        // Hazard pay multiplies the gold wage only when this building opts in and the player has
        // it on. For example, a wage of 2 with a multiplier of 3 costs 6.
        return useHazardPay && Player.inst.hazardPay ? wage.Get(FreeResourceType.Gold)*Player.inst.hazardPayMult : wage.Get(FreeResourceType.Gold);
    }

    public bool CanPayWage()
    {
        return World.GetLandmassOwner(bi.LandMass()).Gold >= GetGoldWage();
    }

    public override void Tick(float dt)
    {
        if(!bi.IsBuilt())
        {
            thought.SetVisible(false);
        }
        else
        {
            var isOpenWithWorkers = bi.IsOpen() && bi.jobs != null && bi.jobs.Count > 0 && Player.inst.IsJobLegalInTheNameOfTheKing(bi.jobs[0]);
            var canPayWage = CanPayWage();

            // If yo don't want to pay, don't set the building to open
            if(wageTimer.Update(dt) || ( (missedWage > 0 || bi.WorkersAllocated <= 0) && canPayWage) )
            {
                if(isOpenWithWorkers && bi.WorkersAllocated > 0)
                {
                    if(World.GetLandmassOwner(bi.LandMass()).Gold < GetGoldWage())
                    {
                        missedWage++;
                        // The third missed payment in a row makes every employee quit and restarts
                        // the count.
                        if(missedWage >= 3)
                        {
                            for(int i = 0; i < bi.jobs.Count; i++)
                            {
                                if(bi.jobs[i].Employee != null)
                                {
                                    bi.jobs[i].Employee.QuitJob(true);
                                }
                            }
                            missedWage = 0;
                        }
                    }
                    else
                    {
                        World.GetLandmassOwner(bi.LandMass()).Gold -= GetGoldWage();
                        missedWage = 0;
                    }
                }

                for(int i = 0; i < bi.jobs.Count; i++)
                {
                    // Uses canPayWage from before this payment, so a deduction above does not
                    // change this tick's flag.
                    bi.jobs[i].passesWageReq = canPayWage;
                }
            }

            // Only show the bubble when paying wages is imminent
            if(!canPayWage && isOpenWithWorkers)
            {
                thought.SetVisible(true);
                thought.SetImage(ThoughtBubble.ThoughtImage.Wage);
                // Critical when more than one wage is owed or the building has no workers.
                if(missedWage > 1 || bi.GetWorkerPercent() <= 0)
                    thought.SetImage(ThoughtBubble.ThoughtImage.WageCritical);
                thought.offset.x = bi.size.x * 0.5f;
                thought.offset.z = bi.size.z * 0.5f;
                thought.offset.y = 0.5f;
            }
            else
            {
                thought.SetVisible(false);
            }
        }
        base.Tick(dt);
    }
}
