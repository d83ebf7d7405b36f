/*
 * Drives one dragon's visit as a state machine: Init or the save-data Unpack fills the timers and
 * an ordered list of actions, and Update advances the current state each frame. ChangeToState runs
 * a state's one-time setup (choosing targets, starting moves, the death sequence), and the
 * per-state Update methods advance it until ChooseNextAction pops the next queued action or sends
 * the dragon to Leaving. Exit, retreat and death checks in Update can interrupt any action.
 * Burning picks a building on a landmass chosen in proportion to its villager count and then
 * lights fires in a plus shape around a cell. Once the dragon escapes, retreats or finishes
 * sinking, complete is set and Update stops doing anything.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Code;
using DG.Tweening;
using Ionic.Zlib;
using System.IO;
using System;

/// <summary>
/// This is responsible for deciding what the next action of the dragon is.
/// Ideally actions alternate between aggressive and nonaggressive, so as to
/// not punish the player too much, and so that when the player has to move
/// it doesn't feel like the dragon just lost interest.
/// </summary>
public class DragonController : MonoBehaviour
{
    /// <summary>
    /// Serializable snapshot of a controller; the OptionalField members are left at their defaults
    /// when an older save that lacks them is deserialized.
    /// </summary>
    [System.Serializable]
    public class DragonControllerSaveData : SaveClass<DragonController, DragonControllerSaveData>
    {
        public DragonController.DragonType type;
        Dragon.DragonSaveData dragonSaveDate;
        DragonState state;
        int targetsToBurn;
        int targetsBurnt;
        float normalFlySpeed;
        float retreatFlySpeed;
        Timer timelyExitInsuranceTimer;
        Timer lookTimer;
        Timer hoverTimer;
        Timer roarTimer;
        [System.Runtime.Serialization.OptionalField(VersionAdded = 2)]
        public BurnType burnType;
        [System.Runtime.Serialization.OptionalField(VersionAdded = 3)]
        public bool justVisiting;
        [System.Runtime.Serialization.OptionalField(VersionAdded = 3)]
        public List<DragonState> actions;
        
        /// <summary>
        /// Copies controller fields into this object and returns it; actions and the timers are
        /// assigned by reference, so this object holds the controller's own list and Timer objects
        /// rather than copies.
        /// </summary>
        public override DragonControllerSaveData Pack(DragonController d)
        {
            this.dragonSaveDate = new Dragon.DragonSaveData().Pack(d.dragon);
            this.state = d.state;
            this.actions = d.actions;
            this.normalFlySpeed = d.normalFlySpeed;
            this.retreatFlySpeed = d.retreatFlySpeed;
            this.timelyExitInsuranceTimer = d.timelyExitInsuranceTimer;
            this.lookTimer = d.lookTimer;
            this.hoverTimer = d.hoverTimer;
            this.roarTimer = d.roarTimer;
            this.type = d.dragonType;
            this.justVisiting = d.justVisiting;
            return this;
        }

        /// <summary>
        /// Restores saved fields, then re-enters the saved state through ChangeToState, so that
        /// state's setup (target search, new move destination) runs again instead of resuming
        /// mid-move; deathTimer is not saved and starts fresh.
        /// </summary>
        public override DragonController Unpack(DragonController d)
        {
            d.dragonType = type;
            dragonSaveDate.Unpack(d.dragon);
            d.normalFlySpeed = normalFlySpeed;
            d.retreatFlySpeed = retreatFlySpeed;
            d.timelyExitInsuranceTimer = timelyExitInsuranceTimer;
            d.lookTimer = lookTimer;
            d.hoverTimer = hoverTimer;
            d.roarTimer = roarTimer;
            d.deathTimer = new Timer(0);
            
            // grabActionState is not part of the save data, so a dragon saved mid-grab resumes as
            // a harmless move instead.
            if (state == DragonState.GrabPersonAction)
            {
                state = DragonState.HarmlessMoveAction;
            }
            d.justVisiting = justVisiting;
            d.actions = actions;
            d.ChangeToState(state);
            return d;
        }
    }

    void Awake()
    {
        dragon = GetComponent<Dragon>();
    }

    /// <summary>
    /// Sets up a new dragon and starts the first queued action; actions must hold at least one
    /// entry because actions[0] is read directly, and the list is kept by reference, so
    /// ChooseNextAction's removals change the caller's list too.
    /// </summary>
    public void Init(Vector3 start, float hp, List<DragonState> actions, float timeTillLeave, float flySpeed, float retreatSpeed, float strengthScaler)
    {
        dragon.Create(hp, strengthScaler);
        this.actions = actions;
        this.normalFlySpeed = flySpeed;
        this.retreatFlySpeed = retreatSpeed;
        this.complete = false;
        this.timelyExitInsuranceTimer = new Timer(timeTillLeave);
        this.lookTimer = new Timer(0);
        this.hoverTimer = new Timer(0);
        this.roarTimer = new Timer(0);
        this.deathTimer = new Timer(0);

        this.transform.position = start;
        dragon.SetFlySpeed(flySpeed);
        ChangeToState(actions[0]);

        // A visit counts as just visiting only if no queued action burns or grabs; for example
        // [CircleStatue, HarmlessMoveAction] stays true, so leaving shows a warning and escaping
        // is not reported to the player.
        justVisiting = true;
        for (int i = 0; i < actions.Count; i++)
        {
            if (actions[i] == DragonState.BurnMoveAction ||
                actions[i] == DragonState.BurnLineAction ||
                actions[i] == DragonState.GrabPersonAction)
            {
                justVisiting = false;
            }
        }
    }

    /// <summary>
    /// Static, so every controller shares it; FindSomethingToBurn clears it before each use.
    /// </summary>
    private static List<Building> scratch = new List<Building>();

    /// <summary>
    /// Queue of upcoming actions; the head is the current action and ChooseNextAction removes it
    /// when moving on.
    /// </summary>
    private List<DragonState> actions = new List<DragonState>();

   

    /// <summary>
    /// Cannot transition from the dead state, doesn't know what to be like in other states.
    /// </summary>
    public enum DragonState
    {
        Uninitialized,
        CircleStatue,
        HarmlessMoveAction,
        BurnMoveAction,
        BurnLineAction,
        GrabPersonAction,
        Retreating,
        Leaving,
        Dead,
    }

    public enum GrabPersonActionState
    {
        GettingReady,
        SwoopManeuver,
    }

    public enum DeadActionState
    {
        Waiting,
        Sinking,
    }

    public enum DragonType
    {
        Dragon,
        BigDragon,
    }

    public enum BurnType
    {
        SingleTarget,
        LeftCenterRight,
    }


    public DragonType dragonType;

    
    /// <summary>
    /// When true, TestDrive takes over input and the per-state updates below are skipped.
    /// </summary>
    private bool testDrive = false; // for making changes to dragon behavior
    internal Dragon dragon;
    private DragonState state;
    private GrabPersonActionState grabActionState;
    private DeadActionState deadActionState;
    private bool complete;

    // how much health it has to be above to return back where it came from,
    // if it goes below this, it runs home.
    private const float retreatPercent = 0.2f;

    /// <summary>
    /// Seconds to wait after arriving before a harmless move chooses its next action.
    /// </summary>
    private const float harmlessHoverDuration = 1;
    /// <summary>
    /// Height at which all destinations are placed, including the static entry/exit points.
    /// </summary>
    public static float dragonFlyHeight = 3;
    private float normalFlySpeed;
    private float retreatFlySpeed;
    private Timer timelyExitInsuranceTimer;
    private Timer lookTimer;
    private Timer hoverTimer;
    private Timer roarTimer;
    private Timer deathTimer;
    private MonoBehaviour targetOfInterest;

    /// <summary>
    /// Also used as the divisor for the sinking speed in UpdateDeadAction.
    /// </summary>
    private const float circleDuration = 10;
    private float deathSinkTime = 5;
    private const float burnHoverDuration = 1;
    private const float grabActionHoverDuration = 1;
    private const float deathPreSinkWait = 5;
    private bool justVisiting;
    private Cell lastCell;
    private float explodeDelayTime;

    /// <summary>
    /// Per-frame order: editor damage key, completion check, forced transitions, optional test
    /// control, then the per-state update.
    /// </summary>
    void Update()
    {
        // Editor-only shortcut: holding H deals 9999 damage, which the HP check below turns into
        // death.
        if( Application.isEditor && Input.GetKey( KeyCode.H ) )
		{
			dragon.TakeDamage( 9999 );
		}

        if (complete)
        {
            return;
        }

        // check transition to other states if not dead.
        if (state != DragonState.Dead)
        {
            // Once the exit timer fires it is disabled and the state changes through
            // ChangeToState, so Leaving's setup (breath off, warning, exit point) runs on this path.
            if (state != DragonState.Leaving && timelyExitInsuranceTimer.Update(Time.deltaTime))
            {
                // Disabled after firing so the exit timer cannot trigger Leaving a second time.
                timelyExitInsuranceTimer.Enabled = false;
                ChangeToState(DragonState.Leaving);
            }

            // Checked after the exit timer, so a low-health dragon that just switched to Leaving
            // is moved on to Retreating in the same frame; for example HP 19 of 100 gives 0.19 <
            // 0.2.
            if (state != DragonState.Retreating && dragon.HP()/dragon.MaxHP() < retreatPercent)
            {
                ChangeToState(DragonState.Retreating);
            }
        }

        // Death is checked last and overrides any leaving or retreating chosen above in the same
        // frame.
        if (dragon.HP() <= 0 && state != DragonState.Dead)
        {
            ChangeToState(DragonState.Dead);
        }

        if (TestDrive())
        {
            return;
        }

        // Only the dead sequence uses the player's time scale; the other states advance on
        // unscaled Time.deltaTime.
        float dt = Time.deltaTime * Player.inst.timeScale;

        switch (state)
        {
            case DragonState.BurnLineAction:
                UpdateBurnLineAction();
                break;

            case DragonState.BurnMoveAction:
                UpdateBurnMoveAction();
                break;

            case DragonState.CircleStatue:
                UpdateCircle();
                break;

            case DragonState.HarmlessMoveAction:
                UpdateHarmlessMoveAction();
                break;

            case DragonState.GrabPersonAction:
                UpdateGrabPersonAction();
                break;

            case DragonState.Leaving:
                UpdateLeaving();
                break;

            case DragonState.Retreating:
                UpdateRetreating();
                break;

            case DragonState.Dead:
                UpdateDeadAction(dt);
                break;
        }
    }

    /// <summary>
    /// Enters newState and runs its one-time setup; the matching Update methods then drive it frame
    /// by frame.
    /// </summary>
    private void ChangeToState(DragonState newState)
    {
        // The state is set before the switch. If a case chains into another state
        // (CircleStatue to the next action, a burn with no target to Leaving), that later
        // state is kept.
        this.state = newState;

        switch (newState)
        {
            case DragonState.CircleStatue:
                {
                    // With no statue to circle, the action is skipped and the next queued one is
                    // entered right away.
                    var statues = Player.inst.GetBuildingList("statue_sam");
                    if (statues.Count > 0)
                    {
                        hoverTimer.Duration = circleDuration;
                        targetOfInterest = statues.RandomElement();
                        dragon.MoveInCircleAround(((Building)targetOfInterest).Center(), 2);
                    }
                    else
                    {
                        ChooseNextAction();
                    }
                }
                break;

            case DragonState.HarmlessMoveAction:
                hoverTimer.Duration = harmlessHoverDuration;
                dragon.MoveTo(NewWorldPoint());
                break;

            // explodeDelayTime restarts at zero so each burn line waits 0.4 s of in-range time
            // before it lights cells.
            case DragonState.BurnLineAction:
                explodeDelayTime = 0;

                targetOfInterest = FindSomethingToBurn(newState);
                if (targetOfInterest)
                {
                    dragon.MoveTo((targetOfInterest as Building).Center());
                }
                else
                {
                    ChangeToState(DragonState.Leaving);
                }
                break;

            // A burn move that finds no target ends the visit by switching to Leaving rather than
            // trying the next queued action.
            case DragonState.BurnMoveAction:
                hoverTimer.Duration = burnHoverDuration;

                targetOfInterest = FindSomethingToBurn(newState);
                if (targetOfInterest)
                {
                    // Stops one unit short of the target on the side the dragon comes from; a
                    // target centred at (10,0,10) with the dragon at (20,3,10) gives offset
                    // (1,0,0) and a destination of (11,3,10).
                    Vector3 burnDest = (targetOfInterest as Building).Center();
                    burnDest.y = dragonFlyHeight;
                    Vector3 offset = (transform.position - burnDest);
                    offset.Normalize();
                    dragon.MoveTo(burnDest + offset*burnHoverDuration);
                }
                else
                {
                    ChangeToState(DragonState.Leaving);
                }
                break;

            case DragonState.GrabPersonAction:
                hoverTimer.Duration = grabActionHoverDuration;
                SetupGrabPersonAction();
                break;

            // Stops any breath in progress and heads to a fresh point on the ring around the map;
            // only a just-visiting dragon triggers the player's warning.
            case DragonState.Leaving:
                dragon.FireBreath(false);
                if (justVisiting) Player.inst.DragonWarning();
                dragon.MoveTo(NewEntryExitPoint());
                break;

            case DragonState.Retreating:
                dragon.FireBreath(false); // Might be in the middle of a burn maneuver
                dragon.MoveTo(NewEntryExitPoint());
                break;

            // Reports the kill, plays the death, then waits deathPreSinkWait seconds before
            // UpdateDeadAction starts sinking.
            case DragonState.Dead:
                Player.inst.DragonKill();
                dragon.Die();
                deadActionState = DeadActionState.Waiting;
                deathTimer.Duration = deathPreSinkWait;
                break;
        }
    }

    public DragonState GetState()
    {
        return state;
    }

    public bool IsCompleted()
    {
        return complete;
    }

    /// <summary>
    /// Pops the finished action and enters the next one, but never removes the last entry: with
    /// [HarmlessMoveAction, BurnMoveAction] the first call enters BurnMoveAction, and the next
    /// call, seeing one entry, switches to Leaving.
    /// </summary>
    private void ChooseNextAction()
    {
        if (actions != null && actions.Count > 1)
        {
            actions.RemoveAt(0);
            ChangeToState(actions[0]);
        }
        else
        {
            ChangeToState(DragonState.Leaving);
        }
    }

    /// <summary>
    /// Flies across the target while breathing, lighting each new cell that passes under a point
    /// three units ahead; the action ends when the dragon gets within two units of the target or
    /// stops moving.
    /// </summary>
    private void UpdateBurnLineAction()
    {
        if (dragon.IsMoving())
        {
            if (!ValidTargetOfInterest())
            {
                ChooseNextAction();
                dragon.FireBreath(false);
                return;
            }

            // The point three units ahead is dropped to ground level; it is both where the dragon
            // looks and the cell that gets set alight.
            Vector3 p = transform.position + transform.forward * 3;
            p.y = 0;
            dragon.SetLookTarget(p);

            Vector3 toP = p - transform.position;
            toP.y = 0;

            // Measures how far that ground point lies along the dragon's horizontal heading; below
            // 0.5 the dragon is pointing too steeply for the cell to be lit.
            float aligned = Vector3.Dot(toP, transform.forward.xz());
            Cell cell = World.inst.GetCellDataClamped(p);
            {
                // Squared XZ distance, so the bounds below mean between 2 and 9 units from the
                // target.
                float dist = Mathff.DistSqrdXZ(targetOfInterest.transform.position, transform.position);

                if (dist < 9 * 9 && dist >= 2 * 2 && cell.Type != ResourceType.Water && aligned > 0.5f)
                {
                    // Accumulates only while the dragon is in range, aligned and over land; the
                    // first frame opens the jaw and later frames may light cells.
                    explodeDelayTime += Time.deltaTime;
                    if (!dragon.JawOpen)
                    {
                        dragon.FireBreath(true);
                        Sequence seq = DOTween.Sequence();
                    }
                    else if (explodeDelayTime > 0.4f && cell != lastCell)
                    {
                        // lastCell stops the same cell from being lit again on consecutive frames
                        // while the ground point stays inside it.
                        StartFiresAtTarget(cell);
                        lastCell = cell;
                    }
                }
                else if (dist < (2 ) * (2 ))
                {
                    // Inside two units the pass is over, so breath stops and the next action
                    // begins.
                    dragon.FireBreath(false);
                    ChooseNextAction();
                }
            }
        }
        else
        {
            dragon.FireBreath(false);
            ChooseNextAction();
        }
    }

    /// <summary>
    /// Circles the chosen statue while facing it, roaring now and then; the action ends when the
    /// circling move stops.
    /// </summary>
    void UpdateCircle()
    {
        MaybeRoar();
        dragon.SetLookTarget(targetOfInterest);
        if (!dragon.IsMoving())
        {
            ChooseNextAction();
        }
    }

    /// <summary>
    /// While flying to the target the dragon roars and looks around; after landing in its hover
    /// spot it waits for hoverTimer, opens its jaw, and fires reach the target cell after
    /// burnHoverDuration more seconds.
    /// </summary>
    void UpdateBurnMoveAction()
    {
        if (dragon.IsMoving())
        {
            MaybeRoar();
            if (ChangeLook())
            {
                // Each look change picks, by the SRand roll, either the worker nearest to where
                // the dragon will be in three seconds or the burn target.
                if (SRand.Range(0,1) > 0.5) dragon.SetLookTarget(FindSomethingToLookAt(dragon.PredictPosition(3)));
                else dragon.SetLookTarget(targetOfInterest);
            }
        }
        else
        {
            // A cleared target reference ends the action early, with breath stopped.
            if (!ValidTargetOfInterest())
            {
                ChooseNextAction();
                dragon.FireBreath(false);
                return;
            }

            dragon.SetLookTarget(targetOfInterest);

            if (hoverTimer.Update(Time.deltaTime))
            {
                if (!dragon.JawOpen)
                {
                    dragon.FireBreath(true);
                    Sequence seq = DOTween.Sequence();
                    // The fire is delayed so it lands after the breath has started, and the target
                    // is checked again in case it was cleared meanwhile.
                    seq.AppendInterval(burnHoverDuration);
                    seq.AppendCallback(() =>
                    {
                        if (targetOfInterest != null)
                        {
                            StartFiresAtTarget(World.inst.GetCellDataClamped(
                                targetOfInterest.transform.position));
                        }
                    });
                }
                else
                {
                    // The next time hoverTimer reports true while the jaw is already open, the
                    // burn is over.
                    dragon.FireBreath(false);
                    ChooseNextAction();
                }
            }
        }
    }

    /// <summary>
    /// Wanders to the point picked on entry, glancing at nearby workers, then hovers for
    /// harmlessHoverDuration before moving on.
    /// </summary>
    void UpdateHarmlessMoveAction()
    {
        MaybeRoar();
        if (ChangeLook())
        {
            dragon.SetLookTarget(FindSomethingToLookAt(dragon.PredictPosition(3)));
        }

        if (!dragon.IsMoving())
        {
            if (hoverTimer.Update(Time.deltaTime))
            {
                ChooseNextAction();
            }
        }
    }

    /// <summary>
    /// Only resets the sub-state; the approach itself relies on hoverTimer set in ChangeToState.
    /// </summary>
    void SetupGrabPersonAction()
    {
        grabActionState = GrabPersonActionState.GettingReady;
    }

    /// <summary>
    /// After the dragon stops and the hover wait runs out, the sub-state becomes SwoopManeuver,
    /// which has no case here, so nothing further happens in this action.
    /// </summary>
    void UpdateGrabPersonAction()
    {
        switch (grabActionState)
        {
            case GrabPersonActionState.GettingReady:
                if (!dragon.IsMoving())
                {
                    if (hoverTimer.Update(Time.deltaTime))
                    {
                        grabActionState = GrabPersonActionState.SwoopManeuver;
                    }
                }
                break;

        }
    }

    /// <summary>
    /// Flies out at normal speed; only a dragon that came to attack reports its escape when it
    /// reaches the exit point.
    /// </summary>
    void UpdateLeaving()
    {
        MaybeRoar();
        dragon.SetFlySpeed(normalFlySpeed);
        if (dragon.NearEnd())
        {
            if (!justVisiting)
            {
                Player.inst.DragonEscape();
            }

            complete = true;
        }
    }

    /// <summary>
    /// Same as leaving but at retreat speed, and a dragon that came to attack reports a near-kill
    /// instead of an escape.
    /// </summary>
    void UpdateRetreating()
    {
        dragon.SetFlySpeed(retreatFlySpeed);

        if (dragon.NearEnd())
        {
            if (!justVisiting)
            {
                Player.inst.DragonAlmostKill();
            }
            complete = true;
        }
    }

    /// <summary>
    /// Two steps: wait for the pre-sink delay, then turn the body's meshes into meat resources and
    /// sink until deathTimer reports true again.
    /// </summary>
    void UpdateDeadAction(float dt)
    {
        switch (deadActionState)
        {
            case DeadActionState.Waiting:
                if (deathTimer.Update(dt))
                {
                    deadActionState = DeadActionState.Sinking;
                    deathTimer.Duration = deathSinkTime;

                    // spawn pieces of dragon
                    foreach (var mesh in GetComponentsInChildren<Transform>())
                    {
                        // Only child transforms with both a MeshFilter and a MeshRenderer, over
                        // land that belongs to a landmass, become meat.
                        Cell c = World.inst.GetCellData(mesh.transform.position);
                        if (c != null 
                            && c.landMassIdx != -1 
                            && c.Type != ResourceType.Water
                            && mesh.GetComponent<MeshFilter>() 
                            && mesh.GetComponent<MeshRenderer>())
                        {
                            // Each piece is created at the origin, released from any holder, then
                            // given the child's world pose, world scale, material and mesh so it
                            // looks like that piece of the body.
                            var res = DragonSpawn.inst.dragonMeat.CreateResource(Vector3.zero, c.landMassIdx);
                            res.Holder = null;
                            res.transform.position = mesh.transform.position;
                            res.transform.rotation = mesh.transform.rotation;
                            res.transform.localScale = mesh.transform.lossyScale;
                            res.transform.GetComponent<MeshRenderer>().material = mesh.GetComponent<MeshRenderer>().sharedMaterial;
                            res.transform.GetComponent<MeshFilter>().mesh = mesh.GetComponent<MeshFilter>().sharedMesh;
                        }
                    }
                }
                break;

            case DeadActionState.Sinking:
                // Sinks at dt divided by 10, so one tenth of a unit per scaled second.
                transform.position = (transform.position + Vector3.down * dt / (circleDuration));
                if (deathTimer.Update(dt))
                {
                    complete = true;
                }
                break;
        }
    }

    /// <summary>
    /// Reports true when lookTimer runs out and rerolls its duration from SRand.Range(3, 5), so
    /// callers change gaze only every few seconds.
    /// </summary>
    private bool ChangeLook()
    {
        if (lookTimer.Update(Time.deltaTime))
        {
            lookTimer.Duration = SRand.Range(3, 5);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Roars when roarTimer runs out and rerolls the next gap from SRand.Range(5, 9).
    /// </summary>
    private bool MaybeRoar()
    {
        if (roarTimer.Update(Time.deltaTime))
        {
            roarTimer.Duration = SRand.Range(5, 9);
            dragon.Roar();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Finds an object to look at that's nearby.
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    object FindSomethingToLookAt(Vector3 pos)
    {
        // Returns the nearest worker's GameObject, or null when there is none.
        var v = Player.inst.GetNearestWorker(pos);
        if (v)
        {
            return v.gameObject;
        }
        return null;
    }

    /// <summary>
    /// Appends every building from potentialTargets except those immune to fire and those whose
    /// cell is already busy with a Fire, so burning buildings are not picked again.
    /// </summary>
    private void TryAddPotentialTargets(List<Building> targets, ArrayExt<Building> potentialTargets)
    {
        for (int i = 0, n = potentialTargets.Count; i < n; i++)
        {
            var t = potentialTargets.data[i];
            if (World.IsImmuneToFire(t))
                continue;

            if(t.GetCell().busyObj != null && t.GetCell().busyObj is Fire)
                continue;

            targets.Add(t);
        }
    }

    /// <summary>
    /// Picks a random building to burn on a landmass chosen in proportion to its villagers; returns
    /// null when that landmass has no eligible building.
    /// </summary>
    private MonoBehaviour FindSomethingToBurn(DragonState newState)
    {
        scratch.Clear();

        // A random worker index is matched to cumulative per-landmass villager counts; with counts
        // 3 and 5, index 4 falls in the range 3 to 7 and selects landmass 1, and if no range
        // matches the index stays -1.
        int totalWorkers = Player.inst.Workers.Count;
        var randomWorkerIndex = SRand.Range(0, totalWorkers);
        var rangeCounter = 0;
        var randomLandmassIndex = -1;
 
        for( int i = 0; i < World.inst.NumLandMasses; ++i )
        {
            var workersAtIndex = World.inst.GetVillagersForLandMass( i ).Count;
            if( randomWorkerIndex >= rangeCounter && randomWorkerIndex < ( rangeCounter + workersAtIndex ) )
            {
                randomLandmassIndex = i;
            }
            rangeCounter += workersAtIndex;
        }

        // Homes, granaries, farms, orchards and windmills can be targets for both burn actions.
        TryAddPotentialTargets( scratch, Player.inst.GetBuildingListForLandMass( randomLandmassIndex, "smallhouse".GetHashCode() ));
        TryAddPotentialTargets( scratch, Player.inst.GetBuildingListForLandMass( randomLandmassIndex, "largehouse".GetHashCode() ));
        TryAddPotentialTargets( scratch, Player.inst.GetBuildingListForLandMass( randomLandmassIndex, "manorhouse".GetHashCode() ));
        TryAddPotentialTargets( scratch, Player.inst.GetBuildingListForLandMass( randomLandmassIndex, "largegranary".GetHashCode() ));
        TryAddPotentialTargets( scratch, Player.inst.GetBuildingListForLandMass( randomLandmassIndex, "smallgranary".GetHashCode() ));
        TryAddPotentialTargets( scratch, Player.inst.GetBuildingListForLandMass( randomLandmassIndex, "farm".GetHashCode() ));
        TryAddPotentialTargets( scratch, Player.inst.GetBuildingListForLandMass( randomLandmassIndex, "orchard".GetHashCode() ));
        TryAddPotentialTargets( scratch, Player.inst.GetBuildingListForLandMass( randomLandmassIndex, "windmill".GetHashCode() ));

        // Burn moves may also target archers and ballistae, burn lines may also target stockpiles.
        if (newState == DragonState.BurnMoveAction)
        {
            TryAddPotentialTargets(scratch, Player.inst.GetBuildingListForLandMass(randomLandmassIndex, "archer".GetHashCode()));
            TryAddPotentialTargets(scratch, Player.inst.GetBuildingListForLandMass(randomLandmassIndex, "ballista".GetHashCode()));
        }
        if (newState == DragonState.BurnLineAction)
        {
            TryAddPotentialTargets(scratch, Player.inst.GetBuildingListForLandMass(randomLandmassIndex, "smallstockpile".GetHashCode() ));
            TryAddPotentialTargets(scratch, Player.inst.GetBuildingListForLandMass(randomLandmassIndex, "largestockpile".GetHashCode() ));
        }

        if (scratch.Count > 0)
        {
            var target = scratch[SRand.Range(0, scratch.Count)];

            // When the first pick is an archer or ballista, a roll below 75 of 100 redraws once
            // from the whole list, which may still return a defensive building.
            if (target.UniqueName == "archer" || target.UniqueName == "ballista")
            {
                int ballistaChoice = SRand.Range(0, 100);
                if (ballistaChoice < 75) target = scratch[SRand.Range(0, scratch.Count)];
            }
            return target;
        }

        return null;
    }

    /// <summary>
    /// Get a new point somewhere in the world or near a building.
    /// </summary>
    /// <returns></returns>
    Vector3 NewWorldPoint()
    {
        // With any buildings, the point lies within 10 units on each axis of a random building's
        // centre at flying height; otherwise it is anywhere on the grid.
        if (Player.inst.Buildings.Count > 0)
        {
            // Get a random building, and then sample near there.
            Building building = Player.inst.Buildings[SRand.Range(0, Player.inst.Buildings.Count)];
            return building.Center().xz() + new Vector3(
                SRand.Range(-10f, 10f),
                dragonFlyHeight,
                SRand.Range(-10f, 10f));
        }
        else
        {
            return new Vector3(
                SRand.Range(0, World.inst.GridWidth),
                dragonFlyHeight,
                SRand.Range(0, World.inst.GridHeight));
        }
    }

    /// <summary>
    /// Picks a point on a circle of radius GridWidth around the grid centre; on a 100 by 100 grid,
    /// angle 0 gives (150, 3, 50).
    /// </summary>
    internal static Vector3 NewEntryExitPoint()
    {
        float ang = SRand.Range(0f, 2 * Mathf.PI);

        return new Vector3(
            Mathf.Cos( ang ) * World.inst.GridWidth + World.inst.GridWidth / 2,
            dragonFlyHeight,
            Mathf.Sin( ang ) * World.inst.GridWidth + World.inst.GridHeight / 2);
    }

    /// <summary>
    /// Only checks that a target reference is held.
    /// </summary>
    private bool ValidTargetOfInterest()
    {
        return targetOfInterest != null;
    }

    #region fire
    /// <summary>
    /// Reused buffer that holds villagers while they are destroyed.
    /// </summary>
    private List<Villager> scratchList = new List<Villager>();

    /// <summary>
    /// Copies the cell's villagers into scratchList first and destroys from that copy, so the loop
    /// does not walk the list returned by GetVillagersAt while people are removed; each death is
    /// also counted by DragonSpawn.
    /// </summary>
    void KillVillagersAt(Cell c)
    {
        // Dragon is killing villager
        var vs = World.inst.GetVillagersAt(c.x, c.z);
        for (int i = 0; i < vs.Count; i++)
        {
            scratchList.Add(vs.data[i]);
        }
        for (int i = 0; i < scratchList.Count; i++)
        {
            Player.inst.DestroyPerson(scratchList[i], true);
            DragonSpawn.inst.NotePeasantKilled();
        }
        scratchList.Clear();
    }

    /// <summary>
    /// Lights the hit cell and its four axis neighbours; only a newly started fire on the hit cell
    /// kills the villagers there, and the centre fire gets a 0.5 burnout modifier against 0.75 for
    /// the neighbours.
    /// </summary>
    void StartFiresAtTarget(Cell cell)
    {
        var f = Assets.Code.FireManager.inst.StartFireAt(cell);

        if (f != null)
        {
            KillVillagersAt(cell);
            f.PostModifyBurnout(0.5f);
        }

        // The explosion plays at the cell centre, or at the standing structure's position when
        // there is one.
        Vector3 fireCenter = cell.Center;
        if( cell.TopStructure != null)
        {
            if( cell.TopStructure.size.x <= 1 && cell.TopStructure.size.z <= 1 // do not instantly destroy a building larger then 1x1
                && cell.TopStructure.UniqueName != "archer" // do not instantly destroy Archers & Ballistae, allow them to have spin up animations or whatever
                && cell.TopStructure.UniqueName != "ballista" )
            {
                World.inst.WreckBuilding( cell.TopStructure );
            }
            fireCenter = cell.TopStructure.transform.position;
        }

        EffectsMan.inst.ExplodeEffect.CreateAndPlay( fireCenter );

        // Neighbours are looked up one unit away along X and Z; a neighbour fire modifies its
        // burnout only when StartFireAt returns one.
        Cell xright = World.inst.GetCellData(cell.Center + new Vector3(1,0,0));
        f = Assets.Code.FireManager.inst.StartFireAt(xright);
        if (f != null)
        {
            f.PostModifyBurnout(0.75f);
        }

        Cell xleft = World.inst.GetCellData(cell.Center - new Vector3(1, 0, 0));
        f = Assets.Code.FireManager.inst.StartFireAt(xleft);
        if (f != null)
        {
            f.PostModifyBurnout(0.75f);
        }

        Cell zright = World.inst.GetCellData(cell.Center + new Vector3(0, 0, 1));
        f = Assets.Code.FireManager.inst.StartFireAt(zright);
        if (f != null)
        {
            f.PostModifyBurnout(0.75f);
        }

        Cell zleft = World.inst.GetCellData(cell.Center - new Vector3(0, 0, 1));
        f = Assets.Code.FireManager.inst.StartFireAt(zleft);
        if (f != null)
        {
            f.PostModifyBurnout(0.75f);
        }
        }
    #endregion


    /// <summary>
    /// Lets a developer fly the dragon by hand when testDrive is set; returning true makes Update
    /// skip the state machine after the forced transitions have run.
    /// </summary>
    public bool TestDrive()
    {
        if (!testDrive) return false;

        // Alphanumeric hotkeys are off while F is held and come back when it is released.
        if (Input.GetKeyDown(KeyCode.F))
        {
            GameState.inst.AlphaNumericHotkeysEnabled = false;
        }
        else if (Input.GetKeyUp(KeyCode.F))
        {
            GameState.inst.AlphaNumericHotkeysEnabled = true;
        }

        // A left click moves the dragon above the point where the mouse ray meets the ground plane
        // y = 0.
        if (Input.GetMouseButtonDown(0))
        {
            Ray r = PointingSystem.GetRay();

			Plane plane1 = new Plane( new Vector3( 0f , 1f , 0f ) , new Vector3( 0f , 0f , 0f ) );
			float rayDist;
            plane1.Raycast( r , out rayDist );
            Vector3 worldPos = r.GetPoint(rayDist);
            dragon.MoveTo(worldPos.xz() + new Vector3(0, dragonFlyHeight, 0));
        }

        // A right click plays the death animation without changing state or HP.
        if (Input.GetMouseButtonDown(1))
        {
            dragon.Die();
        }

        // Breath follows the Space key every frame, and X cancels the current move.
        dragon.FireBreath(Input.GetKey(KeyCode.Space));
        if (Input.GetKeyDown(KeyCode.X))
        {
            dragon.CancelMove();
        }

        dragon.HeadWaggleIntensity(3);

        return true;
    }
}
