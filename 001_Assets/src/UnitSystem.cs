/*
 * Runs every army in the game: creating them, moving them, making them fight, killing them,
 * drawing them and saving them. MakeArmy builds an army around a general prefab and registers it
 * with OrdersManager, and AddUnit fills its soldier slots. Each frame Update passes every army to
 * UpdateArmy, which counts down dying soldiers and armies, asks the threaded pather for paths,
 * moves the group tile and picks a foe or siege building. It then walks soldiers to their slots
 * and lands melee hits once per hit timer tick. Incoming hits go through Damage, LateUpdate draws
 * the soldiers with one instanced call per army, and the save class rebuilds armies through Reset,
 * MakeArmy and AddUnit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every team's armies. An army is a general and up to 16 soldiers standing in a 4x4 formation on
/// the group's tile; it walks military paths to the target OrdersManager gives it, fights the
/// nearest enemy within its attack range (raiders also batter the building they were sent to),
/// loses a soldier at a time and dies with its general (a raider army with its last soldier).
/// </summary>
public class UnitSystem : MonoBehaviour
{
    /// <summary>
    /// Archer sets the longer attack range in MakeArmy, the second formation, the archer school as
    /// home in Recooperate, and skips the melee strike in UpdateArmy.
    /// </summary>
    public enum ArmyType { Default, Archer }

    /// <summary>
    /// Caps the soldiers per army and sizes the shared draw buffer; CalculateMinMaxHealth also
    /// takes it as the full army's size.
    /// </summary>
    public const int MaxUnits = 16;
    /// <summary>
    /// Set in Awake; Army methods such as SetPos, DestroyUnit and TakeProjectileDamage reach the
    /// system through it, so they need Awake to have run.
    /// </summary>
    public static UnitSystem inst;
    static int frameID;

    /// <summary>General prefabs by the index MakeArmy is given: 0 knight, 1 raider, 2 archer.</summary>
    public Transform[] generalPrefabs = new Transform[3];
    public Mesh unitMesh;
    public Material unitMaterial;
    public Material raiderMaterial;
    public float unitMaxLife = 10f;
    public float generalMaxLife = 20f;
    public float unitDps = 1f;
    /// <summary>
    /// Building damage per attacking soldier per second, applied by the melee strike when the army
    /// is besieging.
    /// </summary>
    public float unitBuildingDps = 0.05f;
    /// <summary>
    /// Speed of the group tile along its path; soldiers follow their slots at 1.5 times this speed.
    /// </summary>
    public float speed = 1f;
    public float meleeRange = 1.5f;
    public float archerRange = 4f;
    /// <summary>
    /// Distance between neighbouring slots in the 4x4 grid laid out by Slot.
    /// </summary>
    public float spacing = 0.2f;

    List<Army> armies = new List<Army>();
    /// <summary>
    /// Reused for every army in LateUpdate; it holds MaxUnits entries because no group holds more
    /// soldiers than that.
    /// </summary>
    Matrix4x4[] matrices = new Matrix4x4[MaxUnits];
    /// <summary>
    /// Building-list keys that Recooperate passes to Player to find barracks or archer schools.
    /// </summary>
    static int barracksHash = "barracks".GetHashCode();
    static int archerSchoolHash = "archerschool".GetHashCode();

    public class Unit
    {
        public enum UnitStatus { Idle, Move, Attack, Dying }

        public Vector3 pos;
        public Quaternion rot = Quaternion.identity;
        public float life;
        public UnitStatus status;
        /// <summary>
        /// Set to 2 seconds when the soldier starts dying; the soldier leaves the group once it
        /// runs out.
        /// </summary>
        internal float deathTime;
    }

    public class UnitGroup
    {
        public ArrayExt<Unit> units = new ArrayExt<Unit>(MaxUnits);
        /// <summary>
        /// generalPos sits 0.45 in front of tilePos along the facing; tilePos is the point that
        /// follows the path and anchors the slots.
        /// </summary>
        public Vector3 generalPos;
        public Vector3 tilePos;
    }

    public class Army : IMoveableUnit, IMoveTarget, IProjectileHitable, ISelectable
    {
        public enum GeneralStatus { Alive, Dying }

        public Guid guid = Guid.NewGuid();
        public int teamId;
        public ArmyType armyType;
        public int generalIdx;
        public string generalName = string.Empty;
        public Transform general;
        public float generalLife;
        public GeneralStatus generalStatus;
        public UnitGroup group = new UnitGroup();
        public float attackRange;
        public IMoveTarget moveTarget;
        public bool moving;
        /// <summary>
        /// While set, UpdateArmy still ages soldiers but stops moving and fighting, and GetPos
        /// reports generalPos instead of tilePos.
        /// </summary>
        internal bool carried;
        /// <summary>
        /// Set by MoveTo and cleared by RequestPath, so a new order asks for one path on the next
        /// update.
        /// </summary>
        internal bool forceUpdatePath;
        /// <summary>
        /// Filled by the threaded pather; UpdateArmy copies a finished result into path through
        /// TryConsume.
        /// </summary>
        internal GamePath deferredPath = new GamePath();
        internal List<Vector3> path = new List<Vector3>();
        internal int pathIdx;
        internal Quaternion facing = Quaternion.identity;
        internal Vector3 velocity;
        internal IProjectileHitable foe;
        /// <summary>
        /// One-second tick for melee strikes; the damage is multiplied by Duration, so the dps
        /// fields stay per second.
        /// </summary>
        internal Timer hitTimer = new Timer(1f);
        internal float deathTime;
        internal Barracks recooperate;
        internal FrameUpdater pathUpdater = new FrameUpdater(ref frameID, 30);
        internal Assets.ObjectHighlighter highlighter;

        public int TeamID() { return teamId; }
        public MoveType GetMoveType() { return MoveType.Land; }

        /// <summary>
        /// Clearing path stops the walk at once. Clearing recooperate means any new order cancels a
        /// walk home. The forced flag makes the next UpdateArmy request a path to the new target.
        /// </summary>
        public void MoveTo(IMoveTarget target)
        {
            moveTarget = target;
            recooperate = null;
            path.Clear();
            forceUpdatePath = true;
        }

        public IMoveTarget GetMoveTarget() { return moveTarget; }

        /// <summary>Teleports the group: tile, soldiers in their slots and the general.</summary>
        public void SetPos(Vector3 pos)
        {
            // Stops any walk and snaps soldiers into their slots instead of letting them walk
            // there; the general gets the same 0.45 offset UpdateArmy uses.
            group.tilePos = pos;
            path.Clear();
            moving = false;
            for (int i = 0; i < group.units.Count; i++)
                group.units.data[i].pos = inst.Slot(this, i);
            inst.SetGeneralPos(this, pos + facing * new Vector3(0f, 0f, 0.45f));
        }

        /// <summary>
        /// tilePos is frozen while the army is carried, so generalPos stands in as its position.
        /// </summary>
        public Vector3 GetPos() { return carried ? group.generalPos : group.tilePos; }

        /// <summary>
        /// Last waypoint while walking; otherwise the pending request's end; otherwise the current
        /// tile.
        /// </summary>
        public Vector3 GetDestPos()
        {
            if (path.Count > 0) return path[path.Count - 1];
            return deferredPath.status != GamePath.Status.Uninitialized ? deferredPath.end : group.tilePos;
        }

        /// <summary>Archers form up in the second formation, behind the melee armies.</summary>
        public int FormationIdx() { return armyType == ArmyType.Archer ? 1 : 0; }

        public void OnUnitTargetsUs(IMoveableUnit u) { }
        public void OnUnitStoppedTargetingUs(IMoveableUnit u) { }

        /// <summary>
        /// Drops references to a dead unit so RequestPath and FindFoe no longer use it.
        /// </summary>
        public void NotifyOtherUnitDeath(IMoveableUnit u)
        {
            if (moveTarget == u) moveTarget = null;
            if (foe == u) foe = null;
        }

        public void DestroyUnit() { inst.RemoveArmy(this); }
        public bool CanCarry() { return false; }
        public bool CanBeCarried() { return true; }

        public bool TryBeCarried()
        {
            if (generalStatus == GeneralStatus.Dying) return false;
            carried = true;
            moving = false;
            path.Clear();
            return true;
        }

        public void StopBeingCarried() { carried = false; }
        public bool IsBeingCarried() { return carried; }
        public bool IsFullCapacity() { return false; }
        public bool IsPendingFullCapacity() { return false; }
        public bool IsPendingLoadTargets() { return false; }
        public int GetRemainingCapacity() { return 0; }
        public int CarryCount() { return 0; }
        public IMoveableUnit GetCarried(int i) { return null; }
        public bool PendingCarry(IMoveableUnit toLoad) { return false; }
        public Guid GetGuid() { return guid; }
        /// <summary>
        /// True once the walk has used up its waypoints and no deferred request is in flight.
        /// </summary>
        public bool Arrived() { return path.Count == 0 && deferredPath.status == GamePath.Status.Uninitialized; }
        public void TryUnload() { }

        public float GetRadius() { return 0.5f; }
        public Vector3 GetPosition() { return GetPos(); }
        public Vector3 GetVelocity() { return velocity; }
        /// <summary>
        /// Linear guess from the velocity UpdateArmy measured on the last frame.
        /// </summary>
        public Vector3 GetPredictedPosition(float time) { return GetPos() + velocity * time; }
        public void TakeProjectileDamage(float dmg, Vector3 sourcePos, Vector3 incomingVel) { inst.Damage(this, dmg, sourcePos); }

        /// <summary>A dying or shipped army is no target and shows no health bar.</summary>
        public bool IsInvalid() { return generalStatus == GeneralStatus.Dying || carried; }

        public bool ExclusiveSelect() { return false; }
        public bool ValidToSelect() { return !IsInvalid(); }

        public void SetHighlightImmediate(int colorIdx)
        {
            if (highlighter != null) highlighter.SetOutlineImmediate(colorIdx);
        }

        public void OnSelected() { }

        /// <summary>
        /// Tile coordinates are truncated, e.g. tilePos (3.7, 0, 5.2) counts as cell (3, 5); both
        /// bounds are inclusive.
        /// </summary>
        public bool InsideSelectionBounds(int minx, int minz, int maxx, int maxz)
        {
            int x = (int)group.tilePos.x, z = (int)group.tilePos.z;
            return minx <= x && x <= maxx && minz <= z && z <= maxz;
        }

        /// <summary>
        /// Walks the army back to the nearest barracks (archer school for archers) on the
        /// general's landmass, where its soldiers are handed back as credits for a new squad.
        /// </summary>
        public void Recooperate()
        {
            // Looks on the general's landmass and keeps the building closest in squared XZ
            // distance; with none found, the army keeps its current orders.
            int landMass = World.inst.GetCellDataClamped(group.generalPos).landMassIdx;
            ArrayExt<Building> list = Player.inst.GetBuildingListForLandMass(landMass, armyType == ArmyType.Archer ? archerSchoolHash : barracksHash);
            Building best = null;
            for (int i = 0; i < list.Count; i++)
            {
                if (best == null || Mathff.DistSqrdXZ(list.data[i].Center(), GetPos()) < Mathff.DistSqrdXZ(best.Center(), GetPos()))
                    best = list.data[i];
            }
            if (best != null)
            {
                OrdersManager.inst.MoveTo(this, best);
                // UpdateArmy hands the soldiers over and releases the army once it arrives within
                // 3 units of this building.
                recooperate = best.GetComponent<Barracks>();
            }
        }
    }

    void Awake()
    {
        inst = this;
    }

    /// <summary>
    /// generalIdx indexes generalPrefabs. Only team 0 gets a hero name. The general's General,
    /// ArcherGeneral and health bar components are pointed back at the army. The group starts with
    /// no soldiers, which AddUnit adds afterwards.
    /// </summary>
    public Army MakeArmy(Vector3 pos, int teamId, int generalIdx, ArmyType type)
    {
        Army a = new Army { teamId = teamId, armyType = type, generalIdx = generalIdx, generalLife = generalMaxLife };
        a.attackRange = type == ArmyType.Archer ? archerRange : meleeRange;
        if (teamId == 0) a.generalName = Assets.NameList.GetHeroName();
        a.general = Instantiate(generalPrefabs[generalIdx]);
        General g = a.general.GetComponent<General>();
        if (g) g.army = a;
        ArcherGeneral ag = a.general.GetComponent<ArcherGeneral>();
        if (ag) ag.SetArmy(a);
        ArmyHealthBarContainer hb = a.general.GetComponent<ArmyHealthBarContainer>();
        if (hb) hb.army = a;
        a.highlighter = Assets.ObjectHighlighter.SetupOutlines(a.general.gameObject, new List<MeshRenderer>(a.general.GetComponentsInChildren<MeshRenderer>()));
        armies.Add(a);
        OrdersManager.inst.AddUnit(a);
        a.SetPos(pos);
        return a;
    }

    /// <summary>One more soldier at full life in the next formation slot; a full army takes none.</summary>
    public Unit AddUnit(Army a)
    {
        if (a.group.units.Count >= MaxUnits) return null;
        Unit u = new Unit { life = unitMaxLife, rot = a.facing };
        a.group.units.Add(u);
        // The slot index is the new count minus one, so the soldier stands in the next free grid
        // position.
        u.pos = Slot(a, a.group.units.Count - 1);
        return u;
    }

    public int ArmyCount() { return armies.Count; }
    public Army GetAmry(int i) { return armies[i]; }

    public int GetPlayerArmies()
    {
        int n = 0;
        for (int i = 0; i < armies.Count; i++)
            if (armies[i].teamId == 0) n++;
        return n;
    }

    /// <summary>
    /// A dying army is still in the list until its 3 seconds pass, so list membership alone does
    /// not mean alive.
    /// </summary>
    public bool IsAlive(Army a) { return armies.Contains(a) && a.generalStatus != Army.GeneralStatus.Dying; }

    /// <summary>Disbanded or retrained: the army leaves the world without dying.</summary>
    public void ReleaseArmy(Army a) { OrdersManager.inst.DestroyUnit(a); }

    /// <summary>
    /// Reached through Army.DestroyUnit; it drops the army from the update and draw lists and
    /// destroys its general object.
    /// </summary>
    internal void RemoveArmy(Army a)
    {
        armies.Remove(a);
        if (a.general) Destroy(a.general.gameObject);
    }

    /// <summary>Removes every army, as before a save is loaded.</summary>
    internal void Reset()
    {
        // Uses RemoveUnit on OrdersManager rather than DestroyUnit, and clears the list once after
        // the loop.
        for (int i = 0; i < armies.Count; i++)
        {
            OrdersManager.inst.RemoveUnit(armies[i]);
            if (armies[i].general) Destroy(armies[i].general.gameObject);
        }
        armies.Clear();
    }

    /// <summary>Health as the soldiers' life left out of a full army's, e.g. 12 soldiers at 10 of 16 give 120/160.</summary>
    public void CalculateMinMaxHealth(Army a, ref int curr, ref int max)
    {
        curr = 0;
        for (int i = 0; i < a.group.units.Count; i++)
            curr += Mathf.CeilToInt(Mathf.Max(a.group.units.data[i].life, 0f));
        max = Mathf.CeilToInt(MaxUnits * unitMaxLife);
    }

    public void SetGeneralPos(Army a, Vector3 pos)
    {
        a.group.generalPos = pos;
        if (a.general)
        {
            a.general.position = pos;
            a.general.rotation = a.facing;
        }
    }

    /// <summary>The unit is gone at once, with no dying time (converted or swallowed).</summary>
    public void QuickDeath(Unit u)
    {
        // Searches every army and removes the first match; an unknown unit is ignored. Soldiers
        // are placed by index each frame, so one that takes over a freed index walks to that slot.
        for (int i = 0; i < armies.Count; i++)
        {
            int idx = armies[i].group.units.IndexOf(u);
            if (idx >= 0)
            {
                armies[i].group.units.RemoveAt(idx);
                return;
            }
        }
    }

    /// <summary>Closest army of the team (any team for -1) within range that the filter accepts.</summary>
    public IProjectileHitable GetClosestDamageable(Vector3 pos, int teamId, float range, Func<IProjectileHitable, bool> filter)
    {
        IProjectileHitable best = null;
        // Starting at range squared with a strict comparison keeps targets at exactly the range
        // edge out.
        float bestDist = range * range;
        for (int i = 0; i < armies.Count; i++)
        {
            Army a = armies[i];
            if ((teamId >= 0 && a.teamId != teamId) || a.IsInvalid() || (filter != null && !filter(a)))
                continue;
            float d = Mathff.DistSqrdXZ(a.GetPos(), pos);
            if (d < bestDist)
            {
                bestDist = d;
                best = a;
            }
        }
        return best;
    }

    internal void AddHighlights(int minx, int minz, int maxx, int maxz, ref List<ISelectable> highlightedObjs)
    {
        // Rectangle selection by the army's tile cell, skipping armies already in the list.
        for (int i = 0; i < armies.Count; i++)
            if (armies[i].InsideSelectionBounds(minx, minz, maxx, maxz) && !highlightedObjs.Contains(armies[i]))
                highlightedObjs.Add(armies[i]);
    }

    internal void AddHighlights(Ray ray, ref List<ISelectable> highlightedObjs)
    {
        for (int i = 0; i < armies.Count; i++)
        {
            Army a = armies[i];
            // Hit-tests two spheres of radius 0.5, one over the general and one over the tile;
            // this overload does not check for duplicates.
            if (Mathff.RaySphereIntersect(ray, a.group.generalPos + Vector3.up * 0.3f, 0.5f) || Mathff.RaySphereIntersect(ray, a.group.tilePos + Vector3.up * 0.2f, 0.5f))
                highlightedObjs.Add(a);
        }
    }

    /// <summary>
    /// A new building on an army's tile lifts the army onto it when it can be stood on (walls),
    /// and otherwise pushes the army to the nearest free cell.
    /// </summary>
    public void OnAnyBuildingBuilt(Building b)
    {
        for (int i = 0; i < armies.Count; i++)
        {
            Army a = armies[i];
            Cell c = World.inst.GetCellDataClamped(a.group.tilePos);
            // Only armies whose tile cell now holds the new building are moved; carried armies are
            // left alone.
            if (a.carried || !c.OccupyingStructure.Contains(b))
                continue;
            // For the non-stackable case the filter also treats the new building's cells as
            // blocked, so the army is not placed back under it.
            a.SetPos(b.Stackable ? World.GetCellHeightPos(c)
                : OrdersManager.inst.GetUnoccupiedDestination(a.group.tilePos, a, (cell, t) => World.GetBlocksFootPathForArmies(cell, t) || cell.OccupyingStructure.Contains(b), a.teamId));
        }
    }

    /// <summary>A castle stack collapsed: everyone standing on it, above that cell's ground, falls to death.</summary>
    public void FallDeathAt(Cell c)
    {
        for (int i = 0; i < armies.Count; i++)
        {
            UnitGroup g = armies[i].group;
            for (int j = 0; j < g.units.Count; j++)
                if (World.inst.GetCellDataClamped(g.units.data[j].pos) == c && g.units.data[j].pos.y > c.Center.y)
                    g.units.data[j].life = 0f;
            if (World.inst.GetCellDataClamped(g.generalPos) == c && g.generalPos.y > c.Center.y)
                armies[i].generalLife = 0f;
        }
    }

    /// <summary>
    /// A hit lands on the soldier nearest its source, or on the general once the soldiers are
    /// gone. Enemies take half under the stronger-enemies effect and hazard pay scales it up;
    /// the player's armies take half under the stronger-armies effect.
    /// </summary>
    internal void Damage(Army a, float dmg, Vector3 source)
    {
        // Example: 4 damage on an enemy army with stronger enemies on and a hazard pay multiplier
        // of 1.5 becomes 4 / 2 * 1.5 = 3.
        if (a.teamId != 0)
        {
            if (Assets.StreamerEffects.Flag_StrongerEnemies) dmg /= 2f;
            if (Player.inst.hazardPay) dmg *= Player.inst.hazardPayMult;
        }
        else if (Assets.StreamerEffects.Flag_StrongerArmies)
        {
            dmg /= 2f;
        }
        // The nearest soldier with life above zero that is not dying takes the hit; on a tie the
        // earlier one keeps it. The general is hit only when no such soldier is left.
        Unit hit = null;
        for (int i = 0; i < a.group.units.Count; i++)
        {
            Unit u = a.group.units.data[i];
            if (u.status != Unit.UnitStatus.Dying && u.life > 0f && (hit == null || Mathff.DistSqrdXZ(u.pos, source) < Mathff.DistSqrdXZ(hit.pos, source)))
                hit = u;
        }
        if (hit != null) hit.life -= dmg;
        else a.generalLife -= dmg;
    }

    internal Vector3 Slot(Army a, int i)
    {
        // Column i % 4 and row i / 4 (integer division), centred on the tile and turned by the
        // facing. With spacing 0.2, slot 0 is (-0.3, 0.3), slot 5 is (-0.1, 0.1) and slot 15 is
        // (0.3, -0.3).
        return a.group.tilePos + a.facing * new Vector3((i % 4 - 1.5f) * spacing, 0f, (1.5f - i / 4) * spacing);
    }

    void Update()
    {
        // Game time: a time scale of zero freezes movement, dying and hits.
        float dt = Time.deltaTime * Player.inst.timeScale;
        // An update can take armies out of the list, e.g. through ReleaseArmy, so the loop runs
        // backwards and rechecks the index in case more than one went.
        for (int i = armies.Count - 1; i >= 0; i--)
        {
            if (i < armies.Count)
                UpdateArmy(armies[i], dt);
        }
    }

    void UpdateArmy(Army a, float dt)
    {
        // A dying army only counts down before OrdersManager destroys it; its soldiers are no
        // longer updated but are still drawn.
        if (a.generalStatus == Army.GeneralStatus.Dying)
        {
            a.deathTime -= dt;
            if (a.deathTime <= 0f) OrdersManager.inst.DestroyUnit(a);
            return;
        }
        ArrayExt<Unit> units = a.group.units;
        // Raiders have no general to fall back on: their army is done with its last soldier.
        if (a.generalLife <= 0f || (a.teamId != 0 && units.Count == 0 && !a.carried))
        {
            Kill(a);
            return;
        }
        // Backwards so RemoveAt does not skip a soldier. A soldier at zero life first turns Dying
        // with 2 seconds and leaves on a later frame.
        for (int j = units.Count - 1; j >= 0; j--)
        {
            Unit u = units.data[j];
            if (u.status == Unit.UnitStatus.Dying)
            {
                u.deathTime -= dt;
                if (u.deathTime <= 0f) units.RemoveAt(j);
            }
            else if (u.life <= 0f)
            {
                u.status = Unit.UnitStatus.Dying;
                u.deathTime = 2f;
            }
        }
        if (a.carried)
            return;

        // A unit target moves, so its path is refreshed every 30 frames; other targets once per order.
        a.pathUpdater.Update();
        if (a.moveTarget != null && (a.forceUpdatePath || (a.moveTarget is IMoveableUnit && a.pathUpdater.Trigger())))
            RequestPath(a);
        // A finished path is trimmed at cells blocked for this team, and walking restarts at its
        // first waypoint.
        if (a.deferredPath.TryConsume(ref a.path))
        {
            World.inst.TrimPathForBlockedCells(ref a.path, World.GetBlocksFootPathForArmies, a.teamId);
            a.pathIdx = 0;
        }
        Vector3 last = a.group.tilePos;
        a.moving = a.pathIdx < a.path.Count;
        if (a.moving)
        {
            Vector3 next = a.path[a.pathIdx];
            a.group.tilePos = Vector3.MoveTowards(last, next, speed * dt);
            Vector3 dir = next - last;
            dir.y = 0f;
            // The facing turns only when there is a real horizontal step, since LookRotation of a
            // zero vector is not usable.
            if (dir.sqrMagnitude > 1e-6f) a.facing = Quaternion.LookRotation(dir);
            // MoveTowards lands exactly on the waypoint once it is within a step, so the equality
            // test advances pathIdx. Clearing the path at the end makes Arrived true.
            if (a.group.tilePos == next && ++a.pathIdx >= a.path.Count) a.path.Clear();
        }
        // Measured velocity feeds GetPredictedPosition; it is zero when dt is zero, avoiding a
        // divide by zero.
        a.velocity = dt > 0f ? (a.group.tilePos - last) / dt : Vector3.zero;

        // A walking army never fights; it finds a foe only when it stands still.
        a.foe = a.moving ? null : FindFoe(a);
        // Only non-player armies besiege. The target building must be standing and within attack
        // range plus 1 of the army.
        Building siege = a.foe == null && !a.moving && a.teamId != 0 ? a.moveTarget as Building : null;
        if (siege != null && (siege.IsDestroyed() || Mathff.DistXZ(siege.Center(), a.GetPos()) > a.attackRange + 1f))
            siege = null;
        bool fighting = a.foe != null || siege != null;
        Vector3 aim = a.foe != null ? a.foe.GetPosition() : siege != null ? siege.Center() : Vector3.zero;
        int attackers = 0;
        for (int j = 0; j < units.Count; j++)
        {
            Unit u = units.data[j];
            if (u.status == Unit.UnitStatus.Dying)
                continue;
            Vector3 slot = Slot(a, j);
            u.pos = Vector3.MoveTowards(u.pos, slot, speed * 1.5f * dt);
            // A soldier counts as moving until it is within 0.01 of its slot (squared 1e-4), so
            // only settled soldiers attack.
            u.status = a.moving || (u.pos - slot).sqrMagnitude > 1e-4f ? Unit.UnitStatus.Move : fighting ? Unit.UnitStatus.Attack : Unit.UnitStatus.Idle;
            Vector3 look = aim - u.pos;
            look.y = 0f;
            // Fighting soldiers turn to the foe or building; others keep the army's facing.
            u.rot = fighting && look.sqrMagnitude > 1e-6f ? Quaternion.LookRotation(look) : a.facing;
            if (u.status == Unit.UnitStatus.Attack) attackers++;
        }
        SetGeneralPos(a, a.group.tilePos + a.facing * new Vector3(0f, 0f, 0.45f));

        // Archers shoot through their general's ArcherGeneral; the others strike once a second.
        if (fighting && a.armyType != ArmyType.Archer && a.hitTimer.Update(dt) && attackers > 0)
        {
            if (a.foe != null)
                a.foe.TakeProjectileDamage(attackers * unitDps * a.hitTimer.Duration, a.GetPos(), aim - a.GetPos());
            else
                siege.TakeDamage(attackers * unitBuildingDps * a.hitTimer.Duration, a.GetPos(), I2.Loc.ScriptLocalization.VotableInstantVikingAttackTitle);
        }

        // Squared distance under 9 means within 3 units of the barracks. Soldiers are reclaimed
        // before the army is released, while they still belong to it.
        if (a.recooperate && a.Arrived() && Mathff.DistSqrdXZ(a.GetPos(), a.recooperate.transform.position) < 9f)
        {
            a.recooperate.ReclaimSoldiers(a);
            ReleaseArmy(a);
        }
    }

    void RequestPath(Army a)
    {
        a.forceUpdatePath = false;
        // The target spot is moved to an unoccupied cell. If that spot is within 0.1 of the tile,
        // no request goes out and the army stays put.
        Vector3 end = OrdersManager.inst.GetUnoccupiedDestination(a.moveTarget.GetPos(), a, World.GetBlocksFootPathForArmies, a.teamId);
        if (Mathff.DistSqrdXZ(a.group.tilePos, end) > 0.01f)
        {
            a.deferredPath.start = a.group.tilePos;
            a.deferredPath.end = end;
            a.deferredPath.teamId = a.teamId;
            a.deferredPath.pathType = GamePath.PathType.MilitaryPathPostBlock;
            World.inst.threadedPather.RequestPath(a.deferredPath);
        }
    }

    /// <summary>
    /// The foe is the army's own target when it is an enemy in range, else the closest enemy unit
    /// in range; the player's armies also take on what the towers would (ships, ogres, wolves, dragons).
    /// </summary>
    IProjectileHitable FindFoe(Army a)
    {
        // Priority: the ordered target if it is a usable enemy within range, then the closest
        // enemy unit in range, then, for the player only, the towers' target.
        IProjectileHitable f = a.moveTarget as IProjectileHitable;
        if (f != null && a.moveTarget.TeamID() != a.teamId && Usable(f) && Mathff.DistSqrdXZ(f.GetPosition(), a.GetPos()) <= a.attackRange * a.attackRange)
            return f;
        f = OrdersManager.inst.ClosestEnemyUnit(a.GetPos(), a.attackRange, a.teamId) as IProjectileHitable;
        if (f != null && Usable(f))
            return f;
        return a.teamId == 0 ? ProjectileDefense.GetTarget(a.GetPos(), a.attackRange) : null;
    }

    static bool Usable(IProjectileHitable f)
    {
        // Equals(null) also catches destroyed Unity objects, which report themselves equal to
        // null.
        return !f.Equals(null) && !f.IsInvalid();
    }

    /// <summary>The general falls: every soldier dies with him and the army is gone after 3 s.</summary>
    void Kill(Army a)
    {
        // Soldiers are marked Dying without a death timer; the dying branch of UpdateArmy returns
        // before they would be counted down, and they are drawn until the army is destroyed after
        // 3 seconds.
        a.generalStatus = Army.GeneralStatus.Dying;
        a.deathTime = 3f;
        for (int j = 0; j < a.group.units.Count; j++)
        {
            a.group.units.data[j].life = 0f;
            a.group.units.data[j].status = Unit.UnitStatus.Dying;
        }
        OrdersManager.inst.UnitKilled(a);
    }

    void LateUpdate()
    {
        // One instanced draw per army, reusing the matrix buffer and picking the material by team;
        // dying soldiers are still drawn.
        for (int i = 0; i < armies.Count; i++)
        {
            ArrayExt<Unit> units = armies[i].group.units;
            for (int j = 0; j < units.Count; j++)
                Mathff.SetTR(ref matrices[j], units.data[j].pos, units.data[j].rot);
            Graphics.DrawMeshInstanced(unitMesh, 0, armies[i].teamId == 0 ? unitMaterial : raiderMaterial, matrices, units.Count);
        }
    }

    [Serializable]
    public class UnitSystemSaveData : SaveClass<UnitSystem, UnitSystemSaveData>
    {
        [Serializable]
        class ArmyData
        {
            public Guid guid;
            public int teamId;
            public int generalIdx;
            public ArmyType armyType;
            public string generalName;
            public float generalLife;
            /// <summary>
            /// Copied from and back to the general's General component, when the general has one.
            /// </summary>
            public int missedWage;
            public SerializableVector3 pos;
            /// <summary>
            /// Life of each soldier in slot order, so AddUnit puts them back in the same slots.
            /// </summary>
            public List<float> unitLife = new List<float>();
        }

        List<ArmyData> armies = new List<ArmyData>();

        /// <summary>Dying armies are left out; carried ones are loaded back by their ship.</summary>
        public override UnitSystemSaveData Pack(UnitSystem obj)
        {
            for (int i = 0; i < obj.armies.Count; i++)
            {
                Army a = obj.armies[i];
                if (a.generalStatus == Army.GeneralStatus.Dying)
                    continue;
                // pos comes from GetPos, i.e. the general's position while the army is carried;
                // the guid is kept so references can be restored.
                ArmyData d = new ArmyData { guid = a.guid, teamId = a.teamId, generalIdx = a.generalIdx, armyType = a.armyType, generalName = a.generalName, generalLife = a.generalLife, pos = a.GetPos() };
                General g = a.general.GetComponent<General>();
                if (g) d.missedWage = g.missedWage;
                // Dying soldiers are dropped, while soldiers at zero life not yet marked Dying are
                // saved with that life.
                for (int j = 0; j < a.group.units.Count; j++)
                    if (a.group.units.data[j].status != Unit.UnitStatus.Dying)
                        d.unitLife.Add(a.group.units.data[j].life);
                armies.Add(d);
            }
            return this;
        }

        public override UnitSystem Unpack(UnitSystem obj)
        {
            // Reset runs first, so loading replaces all armies. MakeArmy gives each army a fresh
            // guid and name, which the saved values then overwrite.
            obj.Reset();
            for (int i = 0; i < armies.Count; i++)
            {
                ArmyData d = armies[i];
                Army a = obj.MakeArmy(d.pos, d.teamId, d.generalIdx, d.armyType);
                a.guid = d.guid;
                a.generalName = d.generalName;
                a.generalLife = d.generalLife;
                for (int j = 0; j < d.unitLife.Count; j++)
                    obj.AddUnit(a).life = d.unitLife[j];
                General g = a.general.GetComponent<General>();
                if (g) g.missedWage = d.missedWage;
            }
            return obj;
        }
    }
}
