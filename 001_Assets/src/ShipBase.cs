/*
 * Runs a ship unit that follows paths from a threaded pather, bobs on the water, takes projectile
 * damage and sinks when its life runs out. Tick drives nearly everything. While the ship is
 * sailing and has not arrived, Tick re-requests a path when pathUpdater triggers or MoveTo forces
 * it, takes the finished path out of deferredPath, and steers dynamics toward points from
 * GetTargetPos. The position lives in three places: pos, the transform and dynamics.Pos.
 * SetFromShipData and SetPos write all three, and Tick reads pos back from dynamics. Awake creates
 * xform and dynamics, so it must run before either setter.
 */
using Assets;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Runtime.Serialization;

public class ShipBase : Tickable, ICamTrackable, IProjectileHitable
{
    /// <summary>
    /// Serializable snapshot used by GetData and SetFromShipData. A life of -1 means no life was
    /// saved, and SetFromShipData turns it into maxLife.
    /// </summary>
    [Serializable]
    public class ShipData
    {
        public ShipType type;
        public SerializableVector3 pos;
        public SerializableQuaternion rot;
        [OptionalField(VersionAdded =2)]
        public int teamId = 0;
        public bool arrived = true;

        [OptionalField(VersionAdded = 2)]
        public Guid guid = Guid.NewGuid();

        [OptionalField(VersionAdded = 2)]
        public float life = -1;

        /// <summary>
        /// Fields marked OptionalField may be missing from older streams. Values set here before
        /// reading survive only for the fields the stream does not contain.
        /// </summary>
        [OnDeserializing]
        void SetDefaults(StreamingContext sc)
        {
            life = -1;
            teamId = 0;
            guid = Guid.NewGuid();
        }
    }

    /// <summary>
    /// Team 0 is treated apart: only its ships show a path marker, and hazard pay multiplies damage
    /// only for other teams.
    /// </summary>
    internal int teamID = 0;

    public enum ShipType
    {
        Transport,
        Merchant,
        Fishing,
        TroopTransport,
        VikingTroopTransport,
        OgreTroopTransport
    }

    public enum State
    {
        Sailing,
        Sinking
    }

    public InWorldExclamation issueButtonPrefab;
    internal InWorldExclamation issueButton;

    public Transform wake;
    public Transform prowfx;
    Transform xform;

    internal System.Guid guid = System.Guid.NewGuid();

    /// <summary>
    /// Built with a ref to the static frameID shared by every ship; when it triggers, Tick
    /// re-requests the path.
    /// </summary>
    FrameUpdater pathUpdater;
    static int frameID = 0;
    public Collider collider;
    public Assets.ObjectHighlighter highlighter;

    public HealthBar healthBar;
    internal float life = 50;
    public float maxLife = 50;

    internal ShipBase.State state = State.Sailing;

    public ShipType type;
    Vector3 pos;
    Quaternion rot;
    public bool arrived = true;
    public bool pathFailed = false;

    /// <summary>
    /// Waypoints being followed; pathIdx is the waypoint currently steered toward.
    /// </summary>
    internal List<Vector3> path = new List<Vector3>();
    int pathIdx = 0;
    Vector3 steerDir = Vector3.zero;
    Vector3 lastPathPos = Vector3.zero;
    bool forceUpdatePath = false;
    internal IMoveTarget moveTarget;
    bool showPath = false;

    internal ShipDynamicData dynamics;

    public bool debugDraw = false;
    float dirSpeedMod = 1f;

    public float offsetY = -0.05f;

    SfxHandle sailingSound = new SfxHandle();

    public ShipData GetData()
    {
        return new ShipData() { type = type, pos = pos, rot = rot, arrived = arrived, guid =guid, teamId = teamID, life = life };
    }

    public void SetFromShipData(ShipData data)
    {

        // A NaN position becomes the centre of a water cell. The loop has no break, so the last
        // water cell in the array wins. If the grid has no water, the position stays NaN.
        if (Mathff.IsNaN(data.pos))
        {
            //move position on land to a valid starting position
            Cell[] cells = World.inst.GetCellsData();
            for (int i = 0; i < cells.Length; i++)
            {
                if (cells[i].Type == ResourceType.Water)
                {
                    data.pos = cells[i].Center;
                }
            }
        }
        // Transform, cached pos and dynamics are set together so they agree before the next Tick.
        xform.position = pos = dynamics.Pos = data.pos;
        xform.rotation = rot = data.rot;
        arrived = data.arrived;
        type = data.type;
        teamID = data.teamId;
        guid = data.guid;
        life = data.life;
        // For example, loading a ship saved without life gives it the full maxLife of 50.
        if (life == -1)
        {
            life = maxLife;
        }
        // A ship saved at zero life or below starts sinking at once, which plays the sink sound
        // and reports the unit killed.
        if (life <= 0)
        {
            SetState(State.Sinking);
        }
    }

    internal void SetPos(Vector3 p)
    {
        xform.position = pos = dynamics.Pos = p;
    }

    private void Awake()
    {
        pathUpdater = new FrameUpdater(ref frameID, 30);
        xform = transform;
        // Only direct children are scanned, so renderers nested deeper get no outline.
        List<MeshRenderer> rends = new List<MeshRenderer>();
        for (int i = 0; i < transform.childCount; i++)
        {
            MeshRenderer rend = transform.GetChild(i).GetComponent<MeshRenderer>();
            if(rend)
            {
                rends.Add(rend);
            }
        }
        highlighter = Assets.ObjectHighlighter.SetupOutlines(gameObject, rends);
        // The health bar is a separate object, not a child, which is why OnDestroy destroys it
        // explicitly.
        healthBar = Instantiate(Player.inst.healthBarPrefab);
        life = maxLife;

        dynamics = new ShipDynamicData(transform);
    }

    private void OnDestroy()
    {
        Destroy(healthBar.gameObject);
        dynamics.Release();
        dynamics = null;
    }

    internal Vector3 GetPos()
    {
        return pos;
    }

    internal Quaternion GetRot()
    {
        return rot;
    }

    /// <summary>
    /// The path is requested here straight away, but the result is only picked up later in Tick
    /// through deferredPath.
    /// </summary>
    public void MoveTo(IMoveTarget target, bool displayPath = true)
    {
        moveTarget = target;
        forceUpdatePath = true;
        arrived = false;
        pathFailed = false;
        showPath = displayPath;
        UpdatePathing();
    }

    /// <summary>
    /// One request object is reused for every path; Tick polls TryConsume to copy a finished result
    /// into path.
    /// </summary>
    internal GamePath deferredPath = new GamePath();

    void UpdatePathing()
    {
        if(moveTarget != null)
        {
            Vector3 startPos = pos;
            Vector3 endPos = moveTarget.GetPos();
            // Targets inside the grid go through the pather. Targets outside it get a one-point
            // path straight to the target.
            if (endPos.x >= 0 && endPos.x < World.inst.GridWidth &&
                endPos.z >= 0 && endPos.z < World.inst.GridHeight)
            {
                // The start is clamped so a ship slightly off the grid can still request a path;
                // an x of -3 becomes 0.
                startPos.x = Mathff.Clamp(startPos.x, 0, World.inst.GridWidth - 1);
                startPos.z = Mathff.Clamp(startPos.z, 0, World.inst.GridHeight - 1);

                IMoveableUnit mu = GetComponent<IMoveableUnit>();
                if(mu != null)
                {
                    // Units that are IMoveableUnit have their destination replaced with one
                    // OrdersManager reports as unoccupied for this team.
                    endPos = OrdersManager.inst.GetUnoccupiedDestination(endPos, mu, World.GetBlocksWaterPath, teamID, true);
                }

                // No request is made when dynamics is already at the destination; the ship is
                // simply marked arrived.
                if (!dynamics.ArrivedAt(endPos))
                {
                    deferredPath.start = startPos;
                    deferredPath.teamId = teamID;
                    deferredPath.end = endPos;
                    deferredPath.pathType = GamePath.PathType.BoatPathPostBlock;
                    World.inst.threadedPather.RequestPath(deferredPath);
                }
                else
                {
                    arrived = true;
                }
            }
            else
            {
                pathIdx = 0;
                path.Clear();
                path.Add(endPos);
            }
        }
    }

    /// <summary>
    /// Registering with ShipSystem puts this ship into the occupancy check in GetDockCell. The
    /// issue button starts hidden 2.5 units above the ship, and a click sends OnClickedButton to
    /// this object's components.
    /// </summary>
    public override void OnEnableInternal()
    {
        base.OnEnableInternal();
        ShipSystem.inst.Add(this);
        issueButton = Instantiate(issueButtonPrefab);
        issueButton.transform.SetParent(transform);
        issueButton.transform.localPosition = new Vector3(0, 2.5f, 0);
        issueButton.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        issueButton.transform.SetSiblingIndex(0);
        issueButton.onClick = () =>
        {
            SendMessage("OnClickedButton", SendMessageOptions.DontRequireReceiver);
        };
        issueButton.gameObject.SetActive(false);
    }

    public override void OnDisableInternal()
    {
        base.OnDisableInternal();
        ShipSystem.inst.Remove(this);
        highlighter.Release();
    }

    private void SetState(State newState)
    {
        // The sound and UnitKilled fire only on the switch into Sinking. Tick calls this every
        // frame while life is zero or less, yet they fire once.
        if (newState == State.Sinking && state != State.Sinking)
        {
            SfxSystem.inst.PlayFromBank("VikingShipSink", transform.position);
            IMoveableUnit iim = GetComponent<IMoveableUnit>();
            if(iim != null)
            {
                OrdersManager.inst.UnitKilled(iim);
            }
        }
        state = newState;
    }

    public override void Tick(float dt)
    {
        base.Tick(dt);

        healthBar.life = life / maxLife;
        healthBar.SetPos(transform.position + new Vector3(0, 2, 0));

        dynamics.teamId = teamID;
        // Sinking ships repel others over a third of the sailing distance: 0.33 instead of 1.0.
        float scaler = state == State.Sailing ? 1.0f : 0.33f;
        dynamics.repelDist = 1.0f * scaler;

        // Damage from TakeProjectileDamage only lowers life; the switch to sinking happens here on
        // the next Tick.
        if (life <= 0)
        {
            SetState(State.Sinking);
        }

        switch(state)
        {
            case State.Sinking:
                // Sinking moves the transform directly, without dynamics, at 0.6 units per second.
                // Starting from y 0, it passes -2 after about 3.3 seconds.
                Vector3 sinkPos = xform.position;
                sinkPos.y -= dt * 0.6f;
                xform.position = sinkPos;


                if (sinkPos.y < -2)
                {
                    BroadcastMessage("OnSunk", SendMessageOptions.DontRequireReceiver);
                    IMoveableUnit iim = GetComponent<IMoveableUnit>();
                    if(iim != null)
                    {
                        OrdersManager.inst.DestroyUnit(iim);
                    }
                    // Returning here skips the position caching, bobbing, effects and sound below.
                    return;
                }
                break;
            case State.Sailing:
                pos.y = 0;
                if (!arrived)
                {

                    pathUpdater.Update();
                    // forceUpdatePath is set by MoveTo; without it, re-pathing happens only on the
                    // periodic trigger.
                    if (pathUpdater.Trigger() || forceUpdatePath)
                    {
                        forceUpdatePath = false;
                        UpdatePathing();
                    }

                    // An empty result marks pathFailed. A non-empty result is trimmed of blocked
                    // water cells, and if nothing is left the ship counts as arrived.
                    if(deferredPath.TryConsume(ref path))
                    {
                        if (path.Count == 0)
                        {
                            pathFailed = true;
                        }
                        else
                        {
                            pathFailed = false;
                            World.inst.TrimPathForBlockedCells(ref path, World.GetBlocksWaterPath, teamID);
                            if(path.Count == 0)
                            {
                                arrived = true;
                            }
                            if (debugDraw && path.Count > 0)
                            {
                                Debug.DrawLine(pos, path[path.Count - 1], Color.cyan);
                                DebugEx.DrawSphere(path[path.Count - 1], 0.45f, Color.cyan, 8);
                            }
                        }
                        // Each new path restarts at its first waypoint. showPath is cleared, so
                        // the marker appears at most once per MoveTo.
                        pathIdx = 0;
                        if(path.Count > 0)
                        {
                            if(showPath && teamID == 0)
                            {
                                CommandPathMarker cpm = EffectsMan.inst.PathMarker.Create(Vector3.zero) as CommandPathMarker;
                                cpm.ShowPath(path);
                                cpm.Play();
                            }
                            showPath = false;
                        }
                    }
                }

                if (path.Count > 0 && !arrived)
                {
                    Vector3 targetPt = GetTargetPos(0);
                    // MoveUpdate returning true advances to the next waypoint. Reaching the path's
                    // length ends the trip.
                    if (dynamics.MoveUpdate(dt, targetPt))
                    {
                        ++pathIdx;
                    }
                    if (pathIdx == path.Count)
                    {
                        arrived = true;
                    }
                }
                break;
        }

        // Cached after movement so GetPos, GetPosition and GetData report this frame's result.
        rot = xform.rotation;
        pos = dynamics.Pos;

        if(state != State.Sinking)
        {
            
            Vector3 terrainPos = xform.position;
            // The sine term spans 0 to 2, so the hull bobs between the water level plus offsetY
            // and 0.09 below that, with a period of about 2.1 seconds.
            terrainPos.y = Weather.inst.Water.position.y - (Mathf.Sin(Time.time * 3) + 1) * 0.045f + offsetY;
            xform.position = terrainPos;
        }

        // The wake and prow effects stay 0.001 above the water even while the hull sinks.
        Vector3 wakePos = wake.position;
        wakePos.y = Weather.inst.Water.position.y + 0.001f;
        wake.position = wakePos;

        Vector3 prowPos = prowfx.position;
        prowPos.y = Weather.inst.Water.position.y + 0.001f;
        prowfx.position = prowPos;

        // The sailing loop restarts whenever it is inactive. Once the ship is sinking, the loop
        // fades by one unit of volume per second and then stops.
        if(state == State.Sailing)
        {
            if(!sailingSound.Active)
            {
                sailingSound = SfxSystem.inst.PlayFromBank("VikingShipSail_LP", transform.position);
            }
            sailingSound.Position = transform.position;
        }
        else
        {
            if(sailingSound.Active)
            {
                sailingSound.Volume -= Time.deltaTime;
                if(sailingSound.Volume <= 0)
                {
                    sailingSound.Stop();
                }
            }
        }
    }

    /// <summary>
    /// The target slides toward the following waypoint once the ship is within one XZ unit of the
    /// current one. At 0.25 units away, lerpAmt is 0.75, so the target is 75% of the way to
    /// path[idx+1]. The last waypoint is returned as is, and an empty path returns the current
    /// position.
    /// </summary>
    internal Vector3 GetTargetPos(int pathDelta)
    {
        int idx = Mathff.Clamp(pathIdx + pathDelta, 0, path.Count - 1);
        if(path.Count > 0)
        {
            float distFromCurPt = Mathff.DistXZ(path[idx], xform.position);
            float lerpAmt = Mathff.Clamp01(1.0f - distFromCurPt);
            Vector3 targetPt = path[idx];
            if (path.Count >= 2 && idx + 1 < path.Count)
            {
                targetPt = Vector3.Lerp(path[idx], path[idx + 1], lerpAmt);
            }
            return targetPt;
        }
        else
        {
            return xform.position;
        }
    }

    /// <summary>
    /// Chooses the dock cell with the lowest score. The score is XZ distance plus that cell's
    /// penalty, doubled once for each other ship within 2 units. Cells holding a structure other
    /// than a drawbridge, or topped by a Pier, are skipped. Returns null for a null dock or when
    /// every cell is skipped.
    /// </summary>
    public static Cell GetDockCell(ShipBase ship, Dock dock, Cell prevCell = null)
    {
        Cell bestPos = null;
        float closestDist = float.MaxValue;

        if (dock)
        {
            // Penalties are padded with zeros so their indices line up with dockPositions.
            while(dock.dockPositionPenalties.Count < dock.dockPositions.Count)
            {
                dock.dockPositionPenalties.Add(0);
            }

            for (int j = 0; j < dock.dockPositions.Count; ++j)
            {
                Vector3 testPos = dock.dockPositions[j].Center;
                if(dock.dockPositions[j] == prevCell)
                {
                    // The previously used cell gets 16 added to its score. Because penalties
                    // persist on the dock, this carries into later calls.
                    dock.dockPositionPenalties[j] += 16;
                }

                if (dock.dockPositions[j].OccupyingStructure.Count > 0 && dock.dockPositions[j].OccupyingStructure[0].UniqueName != "drawbridge")
                {
                    continue;
                }
                if(dock.dockPositions[j].TopStructureIs<Assets.Pier>())
                {
                    continue;
                }

                float d = Mathff.DistXZ(ship.xform.position, testPos);
                d += dock.dockPositionPenalties[j];

                //increase distances for docks which have a ship occupying them already
                for (int index = 0; index < ShipSystem.inst.ships.Count; ++index)
                {
                    if (ShipSystem.inst.ships.data[index] != ship)
                    {
                        float shipDist = Mathff.DistSqrdXZ(ShipSystem.inst.ships.data[index].pos, testPos);
                        // Compares squared distance with 4, which means within 2 units. A cell at
                        // distance 3 with penalty 16 scores 19, or 38 with one ship nearby.
                        if (shipDist < 2 * 2)
                        {
                            d *= 2;
                        }
                    }
                }


                if (d < closestDist)
                {
                    bestPos = dock.dockPositions[j];
                    closestDist = d;
                }
            }

            // Every penalty drops by one after each call, so the extra 16 on a rejected cell fades
            // over later calls.
            for (int i = 0; i < dock.dockPositionPenalties.Count; ++i)
            {
                --dock.dockPositionPenalties[i];
            }
        }
        return bestPos;
    }

    public Vector3 GetDesiredTrackingPos()
    {
        return xform.position;
    }

    public float GetRadius()
    {
        return 1.0f;
    }

    public Vector3 GetPosition()
    {
        return pos;
    }

    public Vector3 GetVelocity()
    {
        return dynamics.velocity;
    }

    /// <summary>
    /// Linear extrapolation from the cached position and current velocity.
    /// </summary>
    public Vector3 GetPredictedPosition(float time)
    {
        return pos + dynamics.velocity * time;
    }

    /// <summary>
    /// Listeners get the raw damage before the hazard pay multiplier. The hit effect plays only
    /// above 10 damage, and the ship's life is checked on the next Tick.
    /// </summary>
    public void TakeProjectileDamage(float dmg, Vector3 sourcePos, Vector3 incomingVel)
    {
        BroadcastMessage("OnTakeDamage", dmg, SendMessageOptions.DontRequireReceiver);
        if(dmg > 10)
        {
            OneOffEffect ef = EffectsMan.inst.WoodHitEffect.Create(sourcePos);
            ef.transform.rotation = Quaternion.LookRotation(-incomingVel);
            ef.Play();
        }

        if(Player.inst.hazardPay && teamID != 0)
        {
            dmg *= Player.inst.hazardPayMult;
        }

        life -= dmg;
    }

    /// <summary>
    /// Any state other than Sailing, so a sinking ship, reports itself invalid.
    /// </summary>
    public bool IsInvalid()
    {
        return state != State.Sailing;
    }

    /// <summary>
    /// Keeps the nearest water cell by squared XZ distance; null cells are ignored.
    /// </summary>
    void TestCellForWater(Cell cell, Cell testCell, ref Cell waterCell, ref float minDist)
    {
        if(testCell == null)
        {
            return;
        }
        if (testCell.Type == ResourceType.Water)
        {
            float dist = Mathff.DistSqrdXZ(testCell.Center, cell.Center);
            if (dist < minDist)
            {
                minDist = dist;
                waterCell = testCell;
            }
        }
    }

    /// <summary>
    /// Scans the square rings at radius 1 to 5 around the cell, without testing the cell itself.
    /// All five rings are always scanned, so the nearest water cell across them wins, not just the
    /// first ring that has one. Returns null if no water lies within 5 cells.
    /// </summary>
    Cell FindClosestWaterTile(Cell cell)
    {
        Cell waterCell = null;
        float minDist = float.MaxValue;
        int gotColPt = 0;
        for (int i = 1; i <= 5; ++i)
        {
            gotColPt = i;

            int min_x = cell.x - gotColPt;
            int min_z = cell.z - gotColPt;
            int max_x = cell.x + gotColPt;
            int max_z = cell.z + gotColPt;
            for (int x = min_x; x <= max_x; ++x)
            {
                Cell testCell = World.inst.GetCellData(x, min_z);
                TestCellForWater(cell, testCell, ref waterCell, ref minDist);
            }
            for (int x = min_x; x <= max_x; ++x)
            {
                Cell testCell = World.inst.GetCellData(x, max_z);
                TestCellForWater(cell, testCell, ref waterCell, ref minDist);
            }

            for (int z = min_z; z <= max_z; ++z)
            {
                Cell testCell = World.inst.GetCellData(min_x, z);
                TestCellForWater(cell, testCell, ref waterCell, ref minDist);
            }
            for (int z = min_z; z <= max_z; ++z)
            {
                Cell testCell = World.inst.GetCellData(max_x, z);
                TestCellForWater(cell, testCell, ref waterCell, ref minDist);
            }
        }
        return waterCell;
    }
}
