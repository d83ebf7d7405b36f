/*
 * Drives an enemy ogre unit that walks a threaded path toward a move target, attacks the
 * structures next to it once it arrives, takes damage, and plays out its death before removal.
 * While the ogre is Seeking or Attacking, each Update may request a new path through deferredPath.
 * It then consumes the finished path into the waypoint list, advances pathIdx along it, and on
 * arrival calls TryTransitionToAttacking, which picks the building that Hit damages. The static
 * monsters list holds each ogre from Start until death or destruction, and the static queries,
 * ResetOgres and save packing all read it. OrdersManager registers the unit on enable, removes it
 * on disable and on death, and drives moving and carrying through the IMoveableUnit members.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class SiegeMonster : MonoBehaviour, IProjectileHitable, ISelectable, IMoveTarget, IMoveableUnit
{

    public Assets.ObjectHighlighter highlighter;
    public float maxLife = 400.0f;
    private HealthBar healthBar;

    public ogreanimcontroller animController;
    private float deathTimer = 5.0f;
    private float damageFlashTime = 0.0f;

    /// <summary>
    /// Current hit points. Start sets this to maxLife only while it is still 0, so a value written
    /// by Unpack before Start survives a load. Update reads it as life / maxLife for the health
    /// bar.
    /// </summary>
    internal float life = 0.0f;

    /// <summary>
    /// Lifecycle state that gates Update. Only Seeking and Attacking make path requests, only
    /// Seeking moves along the path, Dying counts down deathTimer, and BeingCarried skips the
    /// terrain and cell checks.
    /// </summary>
    private enum Status
    {
        Seeking,
        Attacking,
        BeingCarried,
        Dying,
        Dead
    }

    private Status status = Status.Seeking;

    /// <summary>
    /// Every ogre added by Start and not yet killed or destroyed. ClosestMonster, AnyAliveNearby,
    /// AddHighlights, ResetOgres and save packing all walk this list.
    /// </summary>
    public static List<SiegeMonster> monsters = new List<SiegeMonster>();

    public bool IsInvalid()
    {
        // True for dying, dead or carried ogres, and ClosestMonster skips these.
        return IsDead() || status == Status.BeingCarried;
    }

    float IProjectileHitable.GetRadius()
    {
        return 1.0f;
    }

    Vector3 IProjectileHitable.GetPosition()
    {
        return transform.position;
    }

    Vector3 IProjectileHitable.GetPredictedPosition(float time)
    {
        // Ignores time and returns the current position, so no movement is extrapolated.
        return transform.position;
    }

    Vector3 IProjectileHitable.GetVelocity()
    {
        // This velocity is measured at the end of the previous Update from that frame's change in
        // position.
        return lastVel;
    }

    void IProjectileHitable.TakeProjectileDamage(float dmg, Vector3 sourcePos, Vector3 incomingVel)
    {
        TakeDamage(dmg);
    }

    public bool debugDrawPath = false;

    internal Vector3 lastPos;
    private Vector3 lastVel;

    public ParticleSystem wake;
    private Cell lastCell;

    private IMoveTarget moveTarget;
    private FrameUpdater pathUpdater;

    private bool arrived = false;
    private bool forceUpdatePath = false;


    void Start() {
        // Passes the static frameID, which all ogres share. Update ticks this updater, and either
        // its Trigger or forceUpdatePath decides when a new path is requested.
        pathUpdater = new FrameUpdater(ref frameID, 30);

        List<SkinnedMeshRenderer> customRenders = new List<SkinnedMeshRenderer>();
        // The outline uses the SkinnedMeshRenderer on grandchild 1 of child 0 when one exists;
        // otherwise the custom list stays empty.
        SkinnedMeshRenderer smr = transform.GetChild(0).GetChild(1).GetComponent<SkinnedMeshRenderer>();
        if (smr)
        {
            customRenders.Add(smr);
        }
        highlighter = Assets.ObjectHighlighter.SetupOutlines(gameObject, null, customRenders);

        healthBar = Instantiate<HealthBar>(Player.inst.healthBarPrefab);
        // A value of 0 means Unpack restored no life, so the ogre starts at full health.
        if (life == 0.0f)
        {
            life = maxLife;
        }
        monsters.Add(this);
    }

    internal bool IsDead()
    {
        return status == Status.Dying || status == Status.Dead;
    }

    public void TakeDamage(float D) {
        // TeamID always returns 1, so both team checks pass and only the two flags decide the
        // damage. Example: D = 10 with StrongerEnemies set halves to 5, and hazard pay then
        // multiplies 5 by hazardPayMult.
        if (Assets.StreamerEffects.Flag_StrongerEnemies)
        {
            if (TeamID() != 0)
            {
                D /= 2.0f;
            }
        }

        if (Player.inst.hazardPay && TeamID() != 0) {
            D *= Player.inst.hazardPayMult;
        }

        // Bigger hits flash longer, and the time is scaled by the speed-up percent. For example, D
        // = 5 gives 0.03 + 0.05 = 0.08 before scaling.
        damageFlashTime = (0.03f + D * 0.01f) * Assets.TimeManager.inst.GetSpeedUpPercent();

        life -= D;
        // At zero or below, the ogre leaves the monsters list and OrdersManager at once and enters
        // Dying. The GameObject is only handed to OrdersManager.DestroyUnit once deathTimer runs
        // out in Update.
        if (life <= 0.0f) {
            Assets.Achievements.inst.AchieveFirstOgreKill();

            animController.TransitionToDying();
            status = Status.Dying;
            monsters.Remove(this);
            OrdersManager.inst.UnitKilled(this);
            OrdersManager.inst.RemoveUnit(this);

            SfxSystem.inst.PlayFromBank("OgreDeath", transform.position, null);
        }
        else {
            SfxSystem.inst.PlayFromBank("OgreHitByArrow", transform.position, null);
        }
    }

    /// <summary>
    /// Destroys every tracked ogre and empties the list. Unity defers Destroy, so the Remove in
    /// OnDestroy later finds nothing left to remove.
    /// </summary>
    public static void ResetOgres()
    {
        for (int i = 0; i < monsters.Count; i++)
        {
            Destroy( monsters[i].gameObject );
        }
        monsters.Clear();
    }

    /// <summary>
    /// These name hashes are compared with Building.categoryHash and uniqueNameHash in ShouldIgnore
    /// and GetTopMostCastlePiece.
    /// </summary>
    static int rubbleHash = "rubble".GetHashCode();
    static int keepHash = "keep".GetHashCode();
    static int pathHash = "path".GetHashCode();
    static int ballistaHash = "ballista".GetHashCode();
    static int dockHash = "dock".GetHashCode();
    static int outpostHash = "outpost".GetHashCode();
    static int cemeteryHash = "cemetery".GetHashCode();
    static int farmHash = "farm".GetHashCode();
    static int orchardHash = "orchard".GetHashCode();
    static readonly int castleblockHash = "castleblock".GetHashCode();
    static readonly int gateHash = "gate".GetHashCode();

    GamePath deferredPath = new GamePath();
    List<Vector3> path = new List<Vector3>();

    static int frameID = 0;

    public float Speed = 0.5f;
    public float targetSyncDist = 1.5f;

    private void OnEnable()
    {
        OrdersManager.inst.AddUnit(this);
    }

    private void OnDisable()
    {
        OrdersManager.inst.RemoveUnit(this);
    }

    /// <summary>
    /// Also destroys the health bar, which Start instantiated on its own rather than as a child of
    /// the ogre.
    /// </summary>
    public void OnDestroy()
    {
        monsters.Remove(this);
        Destroy(healthBar.gameObject);
    }

    public static bool ShouldIgnore(Building b)
    {
        // Lists the structures never chosen as a fallback attack target. Rubble, paths and
        // cemeteries are excluded by category; keep, dock, outpost, farm and orchard by unique
        // name; substructures and destroyed buildings are excluded too.
        return b.categoryHash == rubbleHash ||
               b.uniqueNameHash == keepHash ||
               b.categoryHash == pathHash ||
               b.categoryHash == cemeteryHash||
               b.uniqueNameHash == dockHash ||
               b.uniqueNameHash == outpostHash ||
               b.uniqueNameHash == farmHash ||
               b.uniqueNameHash == orchardHash ||
               b.SubStructure ||
               b.IsDestroyed();
    }

    bool MoveTargetInvalid()
    {
        // A destroyed Unity object behind an interface reference is not null to C#, but
        // UnityEngine.Object's Equals override reports it equal to null, so both checks are made.
        return moveTarget == null || moveTarget.Equals(null);
    }

    void Update()
    {
        Vector3 pos = transform.position;

        // updating move target ordering
        if ((status == Status.Seeking || status == Status.Attacking))
        {
            // Path requests happen only while Seeking or Attacking, so a carried or dying ogre
            // keeps its old path untouched.
            pathUpdater.Update();

            if (pathUpdater.Trigger() || forceUpdatePath) {
                forceUpdatePath = false;

                if (moveTarget != null) {
                    Vector3 start = transform.position;
                    deferredPath.start = start;
                    deferredPath.teamId = TeamID();

                    Vector3 targetPoint = moveTarget.GetPos();
                    // Shifts the goal to a spot no other unit has taken. Blocked destinations are
                    // allowed here, unlike the second pass made after the path arrives.
                    targetPoint = OrdersManager.inst.GetUnoccupiedDestination(targetPoint, this, World.GetBlocksFootPathForOgres, 1, true /* allowBlockedDest */ );
                    deferredPath.end = targetPoint;

                    deferredPath.pathType = GamePath.PathType.OgrePathPostBlock;

                    // 0.25 is a squared XZ distance, so no request is made when start and end lie
                    // within 0.5 units.
                    if (Mathff.DistSqrdXZ( deferredPath.start, deferredPath.end ) > 0.25f)
                    {
                        World.inst.threadedPather.RequestPath(deferredPath);
                    }
                }
            }

            // TryConsume yields the path once the threaded pather has finished. Cells blocked for
            // ogres are trimmed and pathIdx restarts at the first waypoint. A final unoccupied
            // point, this time refusing blocked cells, is appended when it differs from the
            // trimmed end.
            if (deferredPath.TryConsume(ref path)) {
                World.inst.TrimPathForBlockedCells(ref path, World.GetBlocksFootPathForOgres, TeamID());
                pathIdx = 0;
                if (path.Count > 0) {
                    Vector3 targetPoint = OrdersManager.inst.GetUnoccupiedDestination(path[path.Count - 1], this, World.GetBlocksFootPathForArmies, 1, false /* allowBlockedDest */ );
                    if (targetPoint != path[path.Count - 1]) {
                        path.Add(targetPoint);
                    }
                    arrived = false;
                    // A non-empty new path sends an attacking ogre back to walking.
                    TransitionToSeeking();
                }
            }

            // Arrival needs a completed request and an XZ distance to GetDestPos under 0.25 units
            // (0.0625 squared). With an empty path, or when not Seeking, GetDestPos is the ogre's
            // own position, so a completed request counts as arrival at once.
            if ((deferredPath.status == GamePath.Status.Complete && Mathff.DistSqrdXZ(pos, GetDestPos()) < 0.25f * 0.25f))
            {
                // OnOgreArrived fires only when arrived changes from false to true.
                // TransitionToSeeking and consuming a new path both reset arrived to false.
                if (!arrived)
                {
                    // first time arriving at dest.. do stuff
                    RaiderSystem.inst.OnOgreArrived(this);
                }

                arrived = true;
            }

            if (arrived)
            {
                // transtion anim to idle
                animController.fwdVel -= Time.deltaTime * 1.25f;
                // fwdVel falls by 1.25 per second and stops at 0, so a walking value of 0.5 eases
                // to idle in 0.4 s. The attack target search is retried every frame while the ogre
                // has arrived.
                animController.fwdVel = Mathf.Max(animController.fwdVel, 0.0f);

                TryTransitionToAttacking();
            }
        }

        if (debugDrawPath) {
            for (int i = 0; i < path.Count; ++i) {
                DebugEx.DrawCircle( path[i], 0.25f, Color.red, new Vector3( 0, 1, 0 ), new Vector3( 1, 0, 0 ), 6, 0.1f );
            }
        }

        float dt = Time.deltaTime;

        if (status == Status.Seeking)
        {
            // update position
            if (!arrived && path.Count > 0 && pathIdx < path.Count) {

                Vector3 dstPoint = path[pathIdx];
                // speedMul is 0.75 on mud and 1 elsewhere, as set near the end of the previous
                // Update.
                float moveAmount = Speed * dt * speedMul;

                animController.fwdVel = Speed * speedMul;

                Vector3 posToDest = dstPoint - pos;
                float lengthPosToDest = posToDest.magnitude;

                // Leftover movement carries into the next segment. With Speed 0.5, speedMul 1 and
                // dt 0.1, moveAmount is 0.05: a waypoint 0.02 away is reached, and pos spends the
                // remaining 0.03 toward the next one. Reaching the last waypoint sets arrived,
                // which ends this branch.
                if (lengthPosToDest <= moveAmount || lengthPosToDest == 0.0f)
                {
                    // Done
                    pos = dstPoint;
                    ++pathIdx;

                    if (pathIdx == path.Count)
                    {
                        arrived = true;
                    }
                    else if (pathIdx < path.Count)
                    {
                        pos = Vector3.MoveTowards(pos, path[pathIdx], moveAmount - lengthPosToDest);
                    }
                }
                else
                {
                    // Intermediate waypoint
                    pos += (posToDest / lengthPosToDest) * moveAmount;
                }

                // Rotate towards new position
                Vector3 delta = (pos - transform.position).xz().normalized;
                // delta is the flat XZ direction from the transform's position to the computed
                // pos, and the ogre turns toward it by at most 240 degrees per second.
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(delta), 240 * Time.deltaTime);
            }
        }
        else if (status == Status.Attacking)
        {
            // A destroyed building GameObject compares equal to null in Unity, so losing the
            // target sends the ogre back to Seeking.
            if (attackTarget == null)
            {
                TransitionToSeeking();
            }
        }
        else if (status == Status.Dying)
        {
            // Counts down the 5 second deathTimer, then hands the unit to
            // OrdersManager.DestroyUnit.
            deathTimer -= Time.deltaTime;

            if (deathTimer <= 0.0f)
            {
                OrdersManager.inst.DestroyUnit(this);
            }
        }

        float groundLevel = 0;
        if (!IsDead() && status != Status.BeingCarried)
        {
            Cell cellData = World.inst.GetCellData( transform.localPosition );
            // Water cells count as mud unless a path structure sits on them. Mud drops speed to
            // 75%, starts the wake particles and sinks the model by 0.2, or by 0.4 in deep water.
            bool isMud = cellData != null && cellData.Type == ResourceType.Water && !cellData.StructureCompareCategory("path");
            if (isMud) {
                speedMul = 0.75f;
                if (wake.isStopped) {
                    wake.Play();
                }

                if (cellData.deepWater)
                {
                    groundLevel = -0.4f;
                }
                else
                {
                    groundLevel = -0.2f;
                }
            } else {
                speedMul = 1.0f;
                if (!wake.isStopped) {
                    wake.Stop();
                }
            }
        }

        Vector3 curModelLoc = transform.GetChild(0).transform.localPosition;
        // Eases the model child toward groundLevel at rate dt*10 instead of snapping. Dying or
        // carried ogres keep groundLevel 0 and so rise back to it.
        curModelLoc.y = Mathf.Lerp( curModelLoc.y, groundLevel, dt * 10 );
        transform.GetChild(0).transform.localPosition = curModelLoc;

        // _DamageAlpha stays at 1 while the flash timer runs and is set to 0 on the frame it
        // expires. No writes happen once the timer is at 0 or below.
        if (damageFlashTime > 0)
        {
            damageFlashTime -= dt;
            if (damageFlashTime <= 0) {
                mesh.material.SetFloat("_DamageAlpha", 0f);
            }
            else
            {
                mesh.material.SetFloat("_DamageAlpha", 1f);
            }
        }

        healthBar.life = life / maxLife;
        healthBar.SetPos(transform.position + new Vector3(0, 2, 0));

        // Entering a new cell fells every tree in it. Carried ogres skip this, and lastCell keeps
        // its old value until they are set down.
        if (status != Status.BeingCarried)
        {
            Cell cell = World.inst.GetCellDataClamped(transform.position);
            if (cell != lastCell && cell != null)
            {
                TreeSystem.inst.FellAllTrees(cell);
            }
            lastCell = cell;
        }

        // Feeds GetVelocity, while lastPos backs GetPos and ClosestMonster. Example: moving 0.05
        // in dt 0.1 gives a speed of 0.5.
        lastVel = (transform.position - lastPos) / dt;
        lastPos = transform.position;
    }

    internal static SiegeMonster ClosestMonster(Vector3 pos)
    {
        SiegeMonster closestMonster = null;
        float closestDistSq = float.MaxValue;

        // Compares the XZ distance from each valid ogre's lastPos. It returns null when the list
        // is empty or every ogre is invalid, and on a tie the earlier ogre wins because the test
        // is strict.
        for (int i = 0, iend = monsters.Count; i < iend; ++i)
        {
            if (monsters[i].IsInvalid())
            {
                continue;
            }

            float distSq = Mathff.DistSqrdXZ( monsters[i].lastPos, pos );

            if (distSq < closestDistSq)
            {
                closestDistSq = distSq;
                closestMonster = monsters[i];
            }
        }

        return closestMonster;
    }

    private void Hit() {
        Vector3 handPos = handBone.transform.position;

        if (attackTarget != null) {
            GameObject targ = attackTarget;
            if (targ != null)
            {
                // The hit marker sits halfway between the ogre and the building's center, at hand
                // height. The building takes 1 damage, and the result it returns picks the wood or
                // stone strike sound, with no sound for any other result.
                Vector3 hitMarker = Vector3.Lerp(transform.position, attackTarget.GetComponent<Building>().Center(), 0.5f);
                hitMarker.y = handPos.y;

                Building.HitSfxResult result = attackTarget.GetComponent<Building>().TakeDamage(1.0f, hitMarker, I2.Loc.ScriptLocalization.SiegeMonsterOgre);
                if (result == Building.HitSfxResult.Wood)
                {
                    SfxSystem.inst.PlayFromBank("OgreStrikeWood", transform.position, null);
                }
                else if (result == Building.HitSfxResult.Stone)
                {
                    SfxSystem.inst.PlayFromBank("OgreStrikeStone", transform.position, null);
                }

                // The wall hit effect spawns at the hand and faces opposite the ogre's forward
                // direction.
                OneOffEffect effect = EffectsMan.inst.WallHitEffect.Create(handPos);

                effect.transform.rotation = Quaternion.LookRotation(-transform.forward);
                effect.Play();
            }
        }
    }

    /// <summary>
    /// Index of the next waypoint in path, reset to 0 each time a new path is consumed.
    /// </summary>
    int pathIdx = 0;

    public SkinnedMeshRenderer mesh;
    public Transform handBone;
    public Transform leftFoot;
    public Transform rightFoot;

    /// <summary>
    /// Building GameObject chosen by TryTransitionToAttacking and cleared by TransitionToSeeking.
    /// </summary>
    private GameObject attackTarget;

    private Timer attackTimer = new Timer(1f);

    private float speedMul = 1.0f;

    void TransitionToSeeking()
    {
        if (status == Status.Seeking)
        {
            return;
        }

        // Leaving another state clears arrival and the attack target, so the next arrival fires
        // RaiderSystem again and reruns the target search.
        arrived = false;
        attackTarget = null;
        status = Status.Seeking;

        animController.TransitionToWalking();
    }

    void TransitionToBeingCarried()
    {
        status = Status.BeingCarried;

        animController.TransitionToWalking();
        animController.fwdVel = 0.0f;
    }

    GameObject GetTopMostCastlePiece(Cell cell)
    {
        // Searches OccupyingStructure from the end and returns the last castleblock or gate entry,
        // or null when the cell has none.
        for (int i = cell.OccupyingStructure.Count - 1; i >= 0; --i)
        {
            Building building = cell.OccupyingStructure[i];
            if (building.categoryHash == castleblockHash || building.categoryHash == gateHash)
            {
                return cell.OccupyingStructure[i].gameObject;
            }
        }

        return null;
    }

    void TryTransitionToAttacking()
    {
        if (status == Status.Attacking)
        {
            return;
        }

        attackTarget = null;

        // Filled with up to four neighbor cells of the current cell; entries left null are
        // skipped.
        Cell[] neighbors = new Cell[4];
        World.inst.GetNeighborCells(World.inst.GetCellDataClamped(transform.position), ref neighbors);

        // First choice is a castle block or gate in a neighbor. The loop never stops early, so
        // when several neighbors hold one, the last neighbor in array order wins.
        for (int i = 0; i < neighbors.Length; ++i)
        {
            if (neighbors[i] != null)
            {
                GameObject castleObj = GetTopMostCastlePiece(neighbors[i]);
                if (castleObj)
                {
                    attackTarget = castleObj;
                }
            }
        }

        // Second choice is any neighbor structure not excluded by ShouldIgnore. The break leaves
        // only the inner loop, so the first such structure in the last qualifying neighbor wins.
        if (attackTarget == null) {
            for (int i = 0; i < neighbors.Length; ++i)
            {
                if (neighbors[i] != null) {
                    Cell cell = neighbors[i];
                    for (int j = 0; j < cell.OccupyingStructure.Count; ++j)
                    {
                        if (ShouldIgnore(cell.OccupyingStructure[j]))
                        {
                            continue;
                        }
                        attackTarget = neighbors[i].OccupyingStructure[j].gameObject;
                        break;
                    }
                }
            }
        }

        // The third and fourth choices look at the ogre's own cell: a castle piece first, then the
        // first structure not excluded by ShouldIgnore.
        if (attackTarget == null)
        {
            var curCell = World.inst.GetCellDataClamped(transform.position);
            GameObject castleObj = GetTopMostCastlePiece(curCell);
            if (castleObj)
            {
                attackTarget = castleObj;
            }
        }

        if (attackTarget == null)
        {
            Cell curCell = World.inst.GetCellDataClamped(transform.position);
            for (int i = 0; i < curCell.OccupyingStructure.Count; ++i)
            {
                if (ShouldIgnore(curCell.OccupyingStructure[i]))
                {
                    continue;
                }
                attackTarget = curCell.OccupyingStructure[i].gameObject;
                break;
            }
        }

        if (attackTarget)
        {
            // The offset from target to ogre is snapped to its main XZ axis, and the ogre faces
            // the opposite way, toward the target, while attacking from its cell center. If no
            // target is found, status stays Seeking and Update retries next frame.
            Vector3 toTarget = transform.position - attackTarget.transform.position;
            toTarget = Mathff.GetPrimaryAxis(toTarget.xz());

            status = Status.Attacking;
            animController.TransitionToAttacking( World.inst.GetCellDataClamped(transform.position).Center, Quaternion.LookRotation(-toTarget), 0.5f );
        }
    }

    void Step()
    {
        // The ground impact appears at whichever foot is higher, and the footstep sound plays at
        // the body position.
        Vector3 footPos = rightFoot.position.y > leftFoot.position.y ? rightFoot.position : leftFoot.position;

        EffectsMan.inst.GroundImpactEffect.CreateAndPlay(footPos);

        SfxSystem.inst.PlayFromBank("OgreFootstep", transform.position, null);
    }


    internal static bool AnyAliveNearby(float Radius, Vector3 pos)
    {
        for (int i = 0; i < monsters.Count; ++i)
        {
            float distSq = (monsters[i].transform.position - pos).sqrMagnitude;
            // Only Seeking or Attacking ogres count; carried, dying and dead ones are ignored.
            // Distance here is full 3D, unlike the XZ test in ClosestMonster.
            if ( monsters[i].status == Status.Attacking || monsters[i].status == Status.Seeking )
            {
                if (distSq < Radius * Radius)
                {
                    return true;
                }
            }
        }

        return false;
    }

    internal static void AddHighlights(Ray ray, ref List<ISelectable> highlightedObjs)
    {
        float selectionRadius = 0.9f;

        for (int i = 0; i < monsters.Count; ++i)
        {
            // Tests a sphere of radius 0.9 centered 0.36 above the ogre's origin. At most one ogre
            // is added: the first hit in list order, not necessarily the nearest.
            if (Mathff.RaySphereIntersect( ray, monsters[i].transform.position + new Vector3( 0, selectionRadius * 0.4f, 0 ), selectionRadius ))
            {
                highlightedObjs.Add( monsters[i] );
                break;
            }
        }
    }

    #region ISelectable
    public void SetHighlightImmediate(int colorIdx)
    {
        highlighter.SetOutlineImmediate(colorIdx);
    }

    public void OnSelected()
    {
    }

    /// <summary>
    /// Ogres never join box selections and are never selected exclusively.
    /// </summary>
    public bool InsideSelectionBounds(int minx, int minz, int maxx, int maxz)
    {
        return false;
    }

    public bool ExclusiveSelect()
    {
        return false;
    }

    public bool ValidToSelect()
    {
        return status != Status.Dead && status != Status.Dying;
    }
    #endregion

    #region IMoveableUnit
    public int TeamID()
    {
        // Always team 1; the team checks in TakeDamage and the team passed with path requests both
        // use this value.
        return 1;
    }

    public Vector3 GetPos()
    {
        return lastPos;
    }

    public MoveType GetMoveType()
    {
        return MoveType.Land;
    }

    public void MoveTo(IMoveTarget target)
    {
        moveTarget = target;
        // The forced request waits for the next Update in which the ogre is Seeking or Attacking,
        // so a carried ogre keeps the flag pending.
        forceUpdatePath = true;
    }

    public IMoveTarget GetMoveTarget()
    {
        return moveTarget;
    }

    public void SetPos(Vector3 pos)
    {
        transform.position = pos;
    }

    public Vector3 GetDestPos()
    {
        // Returns the last waypoint while Seeking with a path; in every other case it returns the
        // current position.
        if (status == Status.Seeking && path.Count > 0)
        {
            return path[path.Count - 1];
        }

        else
        {
            return transform.position;
        }
    }

    public void OnUnitTargetsUs(IMoveableUnit u)
    {
    }

    public void OnUnitStoppedTargetingUs(IMoveableUnit u)
    {
    }

    public bool CanCarry()
    {
        return false;
    }

    public bool CanBeCarried()
    {
        return true;
    }

    public bool TryBeCarried()
    {
        // Dying and dead ogres refuse to be carried. Otherwise the ogre plays the walk animation
        // at zero speed, and Update stops moving, pathing and terrain checks until
        // StopBeingCarried returns it to Seeking.
        if (!IsDead())
        {
            TransitionToBeingCarried();
            return true;
        }
        return false;
    }

    public void StopBeingCarried()
    {
        TransitionToSeeking();
    }

    public int CarryCount()
    {
        return 0;
    }

    public IMoveableUnit GetCarried(int i)
    {
        return null;
    }

    public int GetRemainingCapacity()
    {
        return 0;
    }

    public bool IsBeingCarried()
    {
        return status == Status.BeingCarried;
    }

    public bool PendingCarry(IMoveableUnit u)
    {
        return false;
    }

    public bool IsFullCapacity()
    {
        return false;
    }

    public bool IsPendingFullCapacity()
    {
        return false;
    }
    public bool IsPendingLoadTargets()
    {
        return false;
    }

    public void TryUnload()
    {
    }

    public bool Arrived() {
        return arrived;
    }

    public void NotifyOtherUnitDeath(IMoveableUnit u)
    {
        // Dropping the target stops further path requests, because Update requests only while
        // moveTarget is set; the current path stays in use.
        if (moveTarget == u)
        {
            moveTarget = null;
        }
    }

    public void DestroyUnit()
    {
        Destroy( gameObject );
    }

    /// <summary>
    /// Each instance gets a fresh identifier. Unpack overwrites it with the saved value, so a
    /// loaded ogre keeps its identity.
    /// </summary>
    Guid guid = Guid.NewGuid();
    public Guid GetGuid()
    {
        return guid;
    }

    public int FormationIdx()
    {
        return 0;
    }

    #endregion

    #region Saving
    [System.Serializable]
    public class SiegeMonsterSaveData : SaveClass<SiegeMonster, SiegeMonsterSaveData>
    {
        [System.Serializable]
        struct OgreData
        {
            public float life;
            public SerializableVector3 position;
            public Guid guid;
        };

        List<OgreData> savedMonsters = new List<OgreData>();

        /// <summary>
        /// Ignores obj and appends the life, guid and position of every ogre in the static list to
        /// savedMonsters.
        /// </summary>
        public override SiegeMonsterSaveData Pack(SiegeMonster obj)
        {
            for (int i = 0; i < monsters.Count; ++i)
            {
                OgreData od;
                od = new OgreData();

                od.life = monsters[i].life;
                od.guid = monsters[i].GetGuid();
                od.position = monsters[i].transform.position;

                savedMonsters.Add( od );
            }

            return this;
        }

        public override SiegeMonster Unpack(SiegeMonster obj)
        {
            for (int i = 0; i < savedMonsters.Count; ++i)
            {
                // Spawns one ogre prefab per saved record. Life and guid are set right after
                // Instantiate, before the new instance's Start runs, so Start keeps the saved life
                // instead of resetting it to maxLife. The new ogres join the monsters list in
                // their own Start.
                GameObject siegeMonster = Instantiate<GameObject>( RaiderSystem.inst.ogrePrefab );
                siegeMonster.transform.position = savedMonsters[i].position;

                siegeMonster.GetComponent<SiegeMonster>().life = savedMonsters[i].life;
                siegeMonster.GetComponent<SiegeMonster>().guid = savedMonsters[i].guid;
            }

            return null;
        }
    }
    #endregion
}
