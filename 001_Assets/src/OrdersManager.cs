/*
 * Tracks every registered moveable unit and the move order each unit is following, and saves and
 * restores those orders. MoveTo replaces a unit's previous order, tells the unit to move, and
 * notifies target units when they gain or lose a pursuer. When a building is removed or a unit
 * dies, orders aimed at it are dropped; units that were heading to a removed building are
 * redirected to that building's cell. Each Update sorts units into grid buckets by the cell of
 * their destination, which FindUnitDestinedFor reads. GetUnoccupiedDestination uses those buckets
 * in a breadth-first flood to pick the nearest free cell, and Init must run first because it
 * allocates the visited buffer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OrdersManager : MonoBehaviour
{
    public static OrdersManager inst;

    [System.Serializable]
    public class OrdersManagerSaveData : SaveClass<OrdersManager, OrdersManagerSaveData>
    {
        /// <summary>
        /// Pack appends to this list and Unpack reads it back.
        /// </summary>
        List<MoveOrderData> moveOrders = new List<MoveOrderData>();

        [Serializable]
        class MoveOrderData
        {
            public System.Guid unitGuid;
            public System.Guid guidTarget;     //target either moveable unit or building guid, cell is used if its empty
            /// <summary>
            /// -1 means no cell was recorded; Pack sets these only when the target is a Cell.
            /// </summary>
            public int cellTargetX = -1;
            public int cellTargetZ = -1;
        }

        /// <summary>
        /// Saves each live order as the unit's guid plus either a target guid or cell coordinates.
        /// The three type checks are independent ifs, so a target matching none keeps an empty guid
        /// and -1 coordinates.
        /// </summary>
        public override OrdersManagerSaveData Pack(OrdersManager obj)
        {
            for (int i = 0; i < obj.moveOrders.Count; i++)
            {
                MoveOrderData moveOrderData = new MoveOrderData();
                moveOrderData.unitGuid = obj.moveOrders[i].unit.GetGuid();

                if (obj.moveOrders[i].target is IMoveableUnit)
                {
                    moveOrderData.guidTarget = (obj.moveOrders[i].target as IMoveableUnit).GetGuid();
                }

                if (obj.moveOrders[i].target is Building)
                {
                    moveOrderData.guidTarget = (obj.moveOrders[i].target as Building).guid;
                }

                if (obj.moveOrders[i].target is Cell)
                {
                    moveOrderData.cellTargetX = (obj.moveOrders[i].target as Cell).x;
                    moveOrderData.cellTargetZ = (obj.moveOrders[i].target as Cell).z;
                }

                moveOrders.Add(moveOrderData);
            }

            return this;
        }

        /// <summary>
        /// Replays orders through MoveTo so target units are notified again. Units must already be
        /// registered, because they are looked up by guid in the live units list. Orders whose unit
        /// or target cannot be found are skipped. An empty guid means a cell target; otherwise
        /// units are searched before the player's buildings.
        /// </summary>
        public override OrdersManager Unpack(OrdersManager obj)
        {
            for (int i = 0; i < moveOrders.Count; i++)
            {
                IMoveTarget target = null;
                IMoveableUnit unit = obj.FindArmyByGuid(moveOrders[i].unitGuid);
                if (unit != null)
                {
                    if (moveOrders[i].guidTarget == System.Guid.Empty)
                    {
                        target = World.inst.GetCellData(moveOrders[i].cellTargetX, moveOrders[i].cellTargetZ);
                    }
                    else
                    {
                        // The as-cast yields null for a unit that is not a move target, which
                        // falls through to the building lookup.
                        target = obj.FindArmyByGuid(moveOrders[i].guidTarget) as IMoveTarget;
                        if (target == null)
                        {
                            target = Player.inst.GetBuilding(moveOrders[i].guidTarget);
                        }
                    }

                    if (target != null)
                    {
                        obj.MoveTo(unit, target);
                    }
                }
            }

            return obj;
        }
    }

    System.EventHandler<Player.OnBuildingAddRemove> addRemoveListenEventHandler;

    /// <summary>
    /// Indices of the unitGrid buckets filled last frame, so Update empties only those buckets
    /// rather than walking the whole grid.
    /// </summary>
    ArrayExt<int> clearIdx = new ArrayExt<int>(100);
    List<IMoveableUnit> units = new List<IMoveableUnit>();
    List<MoveOrder> moveOrders = new List<MoveOrder>();

    /// <summary>
    /// One bucket per world cell, indexed z * width + x, holding units whose destination lies in
    /// that cell. It is allocated lazily in Update, and Reset nulls it so it is rebuilt at the
    /// current world size.
    /// </summary>
    ArrayExt<IMoveableUnit>[] unitGrid;

    Cell[] scratchNeighbors = new Cell[8];
    List<Cell> potentialCells = new List<Cell>();
    List<Cell> openSet = new List<Cell>();
    /// <summary>
    /// Sized by Init to gridWidth * gridHeight; marks cells the flood has already examined.
    /// </summary>
    bool[] scratchVisited;
    int gridWidth;
    int gridHeight;

    internal void Reset()
    {
        moveOrders.Clear();
        units.Clear();
        clearIdx.Clear();
        unitGrid = null;
    }

    internal void InitListeners()
    {
        addRemoveListenEventHandler = Player.inst.ListenForBuildingAddRemoveAny(BuildingAddRemove);
    }

    private void Start()
    {
        inst = this; //Awake can happen at strange times (when world is created but unloaded etc) so do it here instead
    }

    void BuildingAddRemove(object sender, Player.OnBuildingAddRemove obj)
    {
        //not adding the building back just removing it from any move orders
        if (!obj.added)
        {
            RemoveMoveOrderForTarget(obj.targetBuilding);
        }
    }

    /// <summary>
    /// Reissues are collected first and applied after the loop because MoveTo removes from and
    /// appends to moveOrders. Only building targets cause a redirect; orders aimed at anything else
    /// are simply dropped.
    /// </summary>
    void RemoveMoveOrderForTarget(IMoveTarget target)
    {
        //if building with units trying to get to it then we need to redirect those units
        List<MoveOrderReissue> reissues = new List<MoveOrderReissue>();

        for (int i = 0; i < moveOrders.Count; i++)
        {
            if (moveOrders[i].target == target)
            {
                if (target is Building)
                {
                    // The unit is sent to the clamped cell at the building's position, so it still
                    // walks to where the building stood.
                    reissues.Add(new MoveOrderReissue() { unit = moveOrders[i].unit, target = World.inst.GetCellDataClamped(target.GetPos()) });
                }
                moveOrders.RemoveAt(i);
                // Steps back because RemoveAt shifted the next order into slot i.
                i--;
            }
        }

        for (int i = 0; i < reissues.Count; i++)
        {
            inst.MoveTo(reissues[i].unit, reissues[i].target);
        }
    }

    /// <summary>
    /// Empties last frame's buckets, then rebuckets every unit by its destination. Example: width
    /// 64 and destination (3.7, 0, 5.2) give x=3, z=5, idx=5*64+3=323. Only the flat index is
    /// range-checked.
    /// </summary>
    private void Update()
    {
        if (unitGrid == null)
        {
            unitGrid = new ArrayExt<IMoveableUnit>[World.inst.GridWidth * World.inst.GridHeight];
            for (int i = 0; i < unitGrid.Length; i++)
            {
                unitGrid[i] = new ArrayExt<IMoveableUnit>(10);
            }
        }

        int width = World.inst.GridWidth;
        for (int i = 0; i < clearIdx.Count; i++)
        {
            unitGrid[clearIdx.data[i]].ClearFast();
        }
        clearIdx.Clear();

        for (int i = 0; i < units.Count; i++)
        {
            Vector3 dest = units[i].GetDestPos();
            int x = (int)dest.x;
            int z = (int)dest.z;

            int idx = z * width + x;

            if (idx >= 0 && idx < unitGrid.Length)
            {
                unitGrid[idx].Add(units[i]);
                clearIdx.Add(idx);
            }
        }
    }

    //check all units and if one is at location return it
    internal IMoveableUnit FindUnitAt(int x, int z)
    {
        // Linear scan that returns the first unit whose truncated position matches.
        for (int i = 0; i < units.Count; i++)
        {
            Vector3 pos = units[i].GetPos();
            if (x == (int)pos.x && z == (int)pos.z)
            {
                return units[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Compares squared XZ distances against radius squared to avoid square roots. Example: radius
    /// 3 gives rad2 9, so a unit at squared distance exactly 9 is excluded. Returns null if no
    /// other-team unit is strictly inside.
    /// </summary>
    internal IMoveableUnit ClosestEnemyUnit(Vector3 pos, float radius, int teamId)
    {
        float closestDist = float.MaxValue;
        IMoveableUnit closestUnit = null;
        float rad2 = radius * radius;

        for (int i = 0; i < units.Count; i++)
        {
            if (units[i].TeamID() != teamId)
            {
                float dist = Mathff.DistSqrdXZ(units[i].GetPos(), pos);
                if (dist < rad2 && dist < closestDist)
                {
                    closestDist = dist;
                    closestUnit = units[i];
                }
            }
        }
        return closestUnit;
    }

    //find if any unit is currently going to this cell
    internal IMoveableUnit FindUnitDestinedFor(int x, int z, float maxRadSqrd, IMoveableUnit owner)
    {
        IMoveableUnit closest = null;
        float closestDist = float.MaxValue;

        // Before the first Update, unitGrid is null and the result is always null. The cell index
        // is not range-checked, so x and z must lie inside the grid.
        if (unitGrid != null)
        {
            ArrayExt<IMoveableUnit> arr = unitGrid[z * World.inst.GridWidth + x];
            for (int i = 0; i < arr.Count; i++)
            {
                if (arr.data[i].GetMoveType() == owner.GetMoveType() && arr.data[i] != owner)
                {
                    // This is the candidate's remaining distance to its own destination, not its
                    // distance to owner. Because the caller passes owner's squared distance to the
                    // cell as maxRadSqrd, a match is a same-move-type unit that is nearer to
                    // finishing its trip there.
                    float dist = Mathff.DistSqrdXZ(arr.data[i].GetDestPos(), arr.data[i].GetPos());
                    if (dist < closestDist && dist < maxRadSqrd)
                    {
                        closest = arr.data[i];
                        closestDist = dist;
                    }
                }
            }
        }
        return closest;
    }

    /// <summary>
    /// Removes only the first order for u; MoveTo keeps at most one order per unit.
    /// </summary>
    MoveOrder RemoveMoveOrder(IMoveableUnit u)
    {
        for (int i = 0; i < moveOrders.Count; i++)
        {
            if (moveOrders[i].unit == u)
            {
                MoveOrder order = moveOrders[i];
                moveOrders.RemoveAt(i);
                return order;
            }
        }
        return null;
    }

    class MoveOrder
    {
        public IMoveableUnit unit;
        public IMoveTarget target;
    }

    ///Ask a unit to move somewhere
    internal void MoveTo(IMoveableUnit moveableUnit, IMoveTarget moveTarget)
    {
        MoveOrder prevOrder = RemoveMoveOrder(moveableUnit);

        if (prevOrder != null)
        {
            IMoveableUnit prevTargetUnit = prevOrder.target as IMoveableUnit;
            if (prevTargetUnit != null)
            {
                prevTargetUnit.OnUnitStoppedTargetingUs(moveableUnit);
            }
        }

        moveableUnit.MoveTo(moveTarget);

        if (moveTarget is IMoveableUnit)
        {
            IMoveableUnit targetUnit = moveTarget as IMoveableUnit;
            targetUnit.OnUnitTargetsUs(moveableUnit);
        }

        moveOrders.Add(new MoveOrder() { unit = moveableUnit, target = moveTarget });
    }

    public delegate void notifyDelegate(IMoveableUnit u);
    /// <summary>
    /// Raised by DestroyUnit; OnUnitKilled is raised by UnitKilled.
    /// </summary>
    public event notifyDelegate OnUnitDestroyed;
    public event notifyDelegate OnUnitKilled;

    //clean up unit from world (current unit did this to itself which is not around to notify others and not decoupled so make a function here)
    internal void DestroyUnit(IMoveableUnit unit)
    {
        NotifyUnitDeath(unit);

        OnUnitDestroyed(unit);
        unit.DestroyUnit();

        RemoveUnit(unit);
    }

    void NotifyUnitDeath(IMoveableUnit unit)
    {
        for (int i = 0; i < units.Count; i++)
        {
            if (units[i] != unit)
            {
                units[i].NotifyOtherUnitDeath(unit);
            }
        }

        if (unit is IMoveTarget) RemoveMoveOrderForTarget(unit as IMoveTarget);
    }


    /// <summary>
    /// Unlike DestroyUnit, this neither destroys the unit nor removes it from the units list.
    /// </summary>
    internal void UnitKilled(IMoveableUnit unit)
    {
        NotifyUnitDeath(unit);
        OnUnitKilled(unit);
    }

    public void Init(int w, int h)
    {
        gridWidth = w;
        gridHeight = h;
        units.Clear();

        scratchVisited = new bool[gridWidth * gridHeight];

    }

    /// <summary>
    /// Breadth-first flood from the cell under pos, using openSet as a FIFO queue through
    /// RemoveAt(0). A cell is rejected if blockFunc blocks it for teamId, or if a same-team unit is
    /// closer to reaching it than owner is. Only rejected cells spread to their four neighbours.
    /// The first acceptable cell's height position is returned; if the flood runs out, owner stays
    /// where it is.
    /// </summary>
    internal Vector3 GetUnoccupiedDestination(Vector3 pos, IMoveableUnit owner, Pathfinder.blocksPathTest blockFunc, int teamId, bool ignoreWallConnectivity = false)
    {

        potentialCells.Clear();

        Cell start = World.inst.GetCellDataClamped(pos);

        openSet.Clear();
        openSet.Add(start);

        // Visited flags are shared scratch state, so each call starts by clearing them.
        System.Array.Clear(scratchVisited, 0, scratchVisited.Length);

        while (openSet.Count > 0)
        {
            Cell c = openSet[0];
            openSet.RemoveAt(0);

            int idx = c.z * gridWidth + c.x;

            if (!scratchVisited[idx])
            {
                float dist = Mathff.DistSqrdXZ(owner.GetPos(), c.Center);

                IMoveableUnit unit = FindUnitDestinedFor(c.x, c.z, dist, owner);
                bool sameTeamWaitingThere = (unit != null && unit.TeamID() == owner.TeamID());
                
                if (sameTeamWaitingThere || blockFunc(c, teamId))
                {
                    AddForUnoccupiedFlood(c, c.x, c.z + 1, ignoreWallConnectivity);
                    AddForUnoccupiedFlood(c, c.x, c.z - 1, ignoreWallConnectivity);
                    AddForUnoccupiedFlood(c, c.x + 1, c.z, ignoreWallConnectivity);
                    AddForUnoccupiedFlood(c, c.x - 1, c.z, ignoreWallConnectivity);
                }
                else
                {
                    return World.GetCellHeightPos(c);
                }
            }
            // Marked after examination; duplicate queue entries for the same cell are then skipped
            // by the check above.
            scratchVisited[idx] = true;
        }

        return owner.GetPos(); //there is nowhere to go, so stay? Cant actually happen unless lots of blocked territory
    }

    /// <summary>
    /// Queues the neighbour only if it exists and is connected to currCell. Two cells count as
    /// connected when they share the same upper-grid-blocked state, when either one is stairs, or
    /// when ignoreWallConnectivity is set.
    /// </summary>
    void AddForUnoccupiedFlood(Cell currCell, int x, int z, bool ignoreWallConnectivity)
    {
        Cell c = World.inst.GetCellData(x, z);
        if (c != null)
        {
            if (currCell.isUpperGridBlocked == c.isUpperGridBlocked || c.isStairs || currCell.isStairs || ignoreWallConnectivity)
            {
                openSet.Add(c);
            }
        }
    }

    internal void AddUnit(IMoveableUnit moveableUnit)
    {
        units.Add(moveableUnit);
    }

    internal void RemoveUnit(IMoveableUnit moveableUnit)
    {
        units.Remove(moveableUnit);
        RemoveMoveOrder(moveableUnit);
    }

    /// <summary>
    /// Linear scan returning the first unit with a matching guid, or null.
    /// </summary>
    internal IMoveableUnit FindArmyByGuid(Guid guid)
    {
        for (int i = 0; i < units.Count; i++)
        {
            if (units[i].GetGuid() == guid)
            {
                return units[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Pending redirect collected by RemoveMoveOrderForTarget and applied after its removal loop.
    /// </summary>
    struct MoveOrderReissue
    {
        public IMoveableUnit unit;
        public Cell target;
    }

}
