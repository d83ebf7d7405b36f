using System;
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;

/// <summary>
/// Viking raids. Each spring counts a year down; when none are left a raid is set up on one of the
/// player's landmasses: troop ships sail from the map's edge to a landing on its coast and put
/// raider armies (and later ogres) ashore, who go for the nearest buildings. The raid lasts while
/// any raider is alive; then the next one is rolled. The camera can cycle through the raiders.
/// </summary>
public class RaiderSystem : MonoBehaviour, ICamTrackable
{
    public static RaiderSystem inst;

    public GameObject raiderTransportShipPrefab;
    public GameObject ogreTransportShipPrefab;
    public GameObject ogrePrefab;

    public int yearsUntilNextAttack = 4;
    public int totalYearsUntilNextAttack = 4;
    public int totalRaids;
    public int startSpawningPopulationThreshold = 40;
    public int minAttackYearSpan = 4;
    public int maxAttackYearSpan = 7;
    /// <summary>Raids from this one on bring ogres.</summary>
    public int ogreRaidStart = 5;

    List<IMoveableUnit> raiders = new List<IMoveableUnit>();
    List<IMoveableUnit> boats = new List<IMoveableUnit>();
    List<IMoveableUnit> leaving = new List<IMoveableUnit>();
    RaiderBoatLanding landing;
    Vector3 edge;
    int trackIdx;
    Timer orderTimer = new Timer(1f);

    void Awake()
    {
        inst = this;
    }

    void Start()
    {
        Weather.inst.OnSeasonChange += OnSeasonChange;
        OrdersManager om = FindObjectOfType<OrdersManager>();
        om.OnUnitKilled += OnUnitGone;
        om.OnUnitDestroyed += OnUnitGone;
    }

    public bool AllowSpawningVikings()
    {
        return Player.inst.Workers.Count > startSpawningPopulationThreshold && Player.inst.IsCreativeModeOptionOn(Player.CreativeOptions.VikingAttacks);
    }

    public bool IsRaidInProgress()
    {
        return raiders.Count > 0;
    }

    void OnSeasonChange(object sender, Weather.SeasonChangeArgs e)
    {
        GameUI.inst.nextVikingUI.RefreshVisibility();
        if (e.season != Weather.Season.Spring || IsRaidInProgress() || !AllowSpawningVikings() || Player.inst.difficulty == Player.Difficulty.Peaceful)
            return;
        if (yearsUntilNextAttack <= 0)
            SetupRaid();
        else
            yearsUntilNextAttack--;
    }

    /// <summary>
    /// Lands a raid near a random player building: 1 army more every second raid (one more on
    /// Hard), 8 soldiers an army growing by 2 a raid up to 16, three armies a ship, and from
    /// ogreRaidStart on an ogre ship too. Ships take the landing's crew cell and its two sides in turn.
    /// </summary>
    public void SetupRaid()
    {
        List<Building> b = Player.inst.Buildings;
        if (b.Count == 0)
            return;
        Building target = b[SRand.Range(0, b.Count)];
        landing = FindLanding(target.LandMass());
        if (landing == null)
            return;
        totalRaids++;
        edge = EdgeWater(landing.BoatLanding);
        Vector3[] dests = { landing.CrewLanding, landing.Side1, landing.Side2 };
        int armies = 1 + totalRaids / 2 + (Player.inst.difficulty == Player.Difficulty.Hard ? 1 : 0);
        int size = Mathff.Clamp(6 + totalRaids * 2, 8, UnitSystem.MaxUnits);
        int ship = 0;
        while (armies > 0)
        {
            TroopTransportShip t = Ship(raiderTransportShipPrefab, ship);
            for (int i = 0; i < t.maxUnitsCarryable && armies > 0; i++, armies--)
                t.TryForceLoad(SpawnArmy(edge, size, UnitSystem.ArmyType.Default, true));
            OrdersManager.inst.MoveTo(t, World.inst.GetCellDataClamped(dests[ship++ % 3]));
        }
        if (totalRaids >= ogreRaidStart)
        {
            TroopTransportShip t = Ship(ogreTransportShipPrefab, ship);
            for (int i = 0; i < 1 + (totalRaids - ogreRaidStart) / 4 && i < t.maxUnitsCarryable; i++)
                t.TryForceLoad(SpawnOgre(edge, true));
            OrdersManager.inst.MoveTo(t, World.inst.GetCellDataClamped(dests[ship % 3]));
        }
        KingdomLog.TryLog("vikingraid", ScriptLocalization.ActualVikingInvading, KingdomLog.LogStatus.Warning, 5f, (Vector3)landing.CrewLanding);
    }

    TroopTransportShip Ship(GameObject prefab, int i)
    {
        return (SpawnBoatRaw(edge + new Vector3(i % 2 * 1.5f, 0f, i / 2 * 1.5f), prefab) as MonoBehaviour).GetComponent<TroopTransportShip>();
    }

    /// <summary>A raider army of count soldiers; addToRaid makes it count for the raid in progress.</summary>
    public UnitSystem.Army SpawnArmy(Vector3 pos, int count, UnitSystem.ArmyType type, bool addToRaid)
    {
        UnitSystem.Army a = UnitSystem.inst.MakeArmy(pos, 1, type == UnitSystem.ArmyType.Archer ? 2 : 1, type);
        for (int i = 0; i < count; i++)
            UnitSystem.inst.AddUnit(a);
        if (addToRaid)
            raiders.Add(a);
        return a;
    }

    /// <summary>A raider ship (team 1) on the water at pos; once emptied on the shore it sails off.</summary>
    public IMoveableUnit SpawnBoatRaw(Vector3 pos, GameObject prefab)
    {
        GameObject go = Instantiate(prefab);
        ShipBase sb = go.GetComponent<ShipBase>();
        sb.teamID = 1;
        sb.SetPos(pos);
        IMoveableUnit boat = go.GetComponent<TroopTransportShip>();
        boats.Add(boat);
        return boat;
    }

    public IMoveableUnit SpawnOgre(Vector3 pos, bool addToRaid)
    {
        GameObject go = Instantiate(ogrePrefab);
        go.transform.position = pos;
        SiegeMonster m = go.GetComponent<SiegeMonster>();
        if (addToRaid)
            raiders.Add(m);
        return m;
    }

    /// <summary>An ogre that reached a spot with nothing to smash is sent to the nearest building.</summary>
    public void OnOgreArrived(SiegeMonster ogre)
    {
        Building b = ogre.GetMoveTarget() as Building;
        if (b == null || b.IsDestroyed())
            SendToNearestBuilding(ogre);
    }

    void SendToNearestBuilding(IMoveableUnit u)
    {
        Vector3 pos = u.GetPos();
        ArrayExt<Building> list = Player.inst.GetBuildingListForLandMass(World.inst.GetCellDataClamped(pos).landMassIdx);
        Building best = null;
        for (int i = 0; i < list.Count; i++)
        {
            Building b = list.data[i];
            if (!SiegeMonster.ShouldIgnore(b) && (best == null || Mathff.DistSqrdXZ(b.Center(), pos) < Mathff.DistSqrdXZ(best.Center(), pos)))
                best = b;
        }
        if (best != null)
            OrdersManager.inst.MoveTo(u, best);
    }

    void OnUnitGone(IMoveableUnit u)
    {
        raiders.Remove(u);
        boats.Remove(u);
        leaving.Remove(u);
    }

    void Update()
    {
        if (!orderTimer.Update(Time.deltaTime * Player.inst.timeScale))
            return;
        // Raiders ashore not yet bound for a building, or with nothing left to fight or smash, pick the nearest building.
        for (int i = 0; i < raiders.Count; i++)
        {
            IMoveableUnit u = raiders[i];
            if (u.IsBeingCarried() || !u.Arrived() && u.GetMoveTarget() is Building)
                continue;
            UnitSystem.Army a = u as UnitSystem.Army;
            Building b = u.GetMoveTarget() as Building;
            if ((a == null || a.foe == null) && (b == null || b.IsDestroyed()))
                SendToNearestBuilding(u);
        }
        // Emptied ships sail back to the edge and are gone once there.
        for (int i = boats.Count - 1; i >= 0; i--)
        {
            IMoveableUnit s = boats[i];
            // A ship stops up to 0.75 short of its landing's water cell, maybe out of its crew's reach of the shore, and
            // lands one unit a try: it is set on the cell and tries again.
            if (s.Arrived() && s.CarryCount() > 0)
            {
                (s as MonoBehaviour).GetComponent<ShipBase>().SetPos(World.inst.GetCellDataClamped(s.GetDestPos()).Center);
                s.TryUnload();
            }
            if (!s.Arrived() || s.CarryCount() > 0 || s.IsPendingLoadTargets())
                continue;
            if (leaving.Contains(s))
            {
                OrdersManager.inst.DestroyUnit(s);
            }
            else
            {
                leaving.Add(s);
                OrdersManager.inst.MoveTo(s, World.inst.GetCellDataClamped(EdgeWater(s.GetPos())));
            }
        }
        if (landing != null && raiders.Count == 0)
            EndRaid();
    }

    /// <summary>The next raid comes min to max years later, half again on Easy.</summary>
    void EndRaid()
    {
        landing = null;
        yearsUntilNextAttack = SRand.Range(minAttackYearSpan, maxAttackYearSpan + 1);
        if (Player.inst.difficulty == Player.Difficulty.Easy)
            yearsUntilNextAttack += yearsUntilNextAttack / 2;
        totalYearsUntilNextAttack = yearsUntilNextAttack;
        GameUI.inst.nextVikingUI.RefreshVisibility();
    }

    /// <summary>
    /// A random empty shore cell of the landmass with open water beside it: the boat lands on the
    /// water, the crew on the shore, and the cells on either side along the coast take more ships.
    /// </summary>
    RaiderBoatLanding FindLanding(int landMass)
    {
        List<RaiderBoatLanding> found = new List<RaiderBoatLanding>();
        Cell[] cells = World.inst.GetCellsData();
        for (int i = 0; i < cells.Length; i++)
        {
            Cell c = cells[i];
            if (Shore(c, landMass) == null)
                continue;
            Cell[] n = World.inst.GetNeighborCells(c);
            for (int k = 0; k < 4; k++)
            {
                if (n[k] != null && n[k].Type == ResourceType.Water && !World.GetBlocksWaterPath(n[k], 1))
                {
                    found.Add(new RaiderBoatLanding(n[k], c, Shore(n[(k + 1) % 4], landMass) ?? c, Shore(n[(k + 3) % 4], landMass) ?? c));
                    break;
                }
            }
        }
        return found.Count > 0 ? found[SRand.Range(0, found.Count)] : null;
    }

    /// <summary>The cell when it is empty land of the landmass, where a crew can step ashore; else null.</summary>
    static Cell Shore(Cell c, int landMass)
    {
        return c != null && c.landMassIdx == landMass && c.Type != ResourceType.Water && c.OccupyingStructure.Count == 0 ? c : null;
    }

    /// <summary>The open water cell on the map's edge nearest pos, or pos when there is none.</summary>
    Vector3 EdgeWater(Vector3 pos)
    {
        Vector3 best = pos;
        float bestDist = float.MaxValue;
        int w = World.inst.GridWidth, h = World.inst.GridHeight;
        for (int i = 0; i < 2 * (w + h); i++)
        {
            Cell c = i < w ? World.inst.GetCellData(i, 0) : i < 2 * w ? World.inst.GetCellData(i - w, h - 1)
                : i < 2 * w + h ? World.inst.GetCellData(0, i - 2 * w) : World.inst.GetCellData(w - 1, i - 2 * w - h);
            if (c.Type == ResourceType.Water && !World.GetBlocksWaterPath(c, 1) && Mathff.DistSqrdXZ(c.Center, pos) < bestDist)
            {
                bestDist = Mathff.DistSqrdXZ(c.Center, pos);
                best = c.Center;
            }
        }
        return best;
    }

    public void TrackNext()
    {
        if (raiders.Count > 0) trackIdx = (trackIdx + 1) % raiders.Count;
    }

    public void TrackPrev()
    {
        if (raiders.Count > 0) trackIdx = (trackIdx + raiders.Count - 1) % raiders.Count;
    }

    /// <summary>The tracked raider, else the landing, else the keep.</summary>
    public Vector3 GetDesiredTrackingPos()
    {
        if (raiders.Count > 0)
            return raiders[Mathff.Clamp(trackIdx, 0, raiders.Count - 1)].GetPos();
        if (landing != null)
            return landing.CrewLanding;
        return Player.inst.keep.transform.position;
    }

    [Serializable]
    public class RaiderSystemSaveData2 : SaveClass<RaiderSystem, RaiderSystemSaveData2>
    {
        public int yearsUntilNextAttack;
        public int totalYearsUntilNextAttack;
        public int totalRaids;
        public RaiderBoatLanding landing;
        public SerializableVector3 edge;
        public List<Guid> raiders = new List<Guid>();
        public List<Guid> boats = new List<Guid>();
        public List<Guid> leaving = new List<Guid>();

        public override RaiderSystemSaveData2 Pack(RaiderSystem obj)
        {
            yearsUntilNextAttack = obj.yearsUntilNextAttack;
            totalYearsUntilNextAttack = obj.totalYearsUntilNextAttack;
            totalRaids = obj.totalRaids;
            landing = obj.landing;
            edge = obj.edge;
            obj.raiders.ForEach(u => raiders.Add(u.GetGuid()));
            obj.boats.ForEach(u => boats.Add(u.GetGuid()));
            obj.leaving.ForEach(u => leaving.Add(u.GetGuid()));
            return this;
        }

        /// <summary>Raiders and ships are found again by guid once armies, ogres and ships are loaded.</summary>
        public override RaiderSystem Unpack(RaiderSystem obj)
        {
            obj.yearsUntilNextAttack = yearsUntilNextAttack;
            obj.totalYearsUntilNextAttack = totalYearsUntilNextAttack;
            obj.totalRaids = totalRaids;
            obj.landing = landing;
            obj.edge = edge;
            Find(raiders, obj.raiders);
            Find(boats, obj.boats);
            Find(leaving, obj.leaving);
            GameUI.inst.nextVikingUI.RefreshVisibility();
            return obj;
        }

        static void Find(List<Guid> guids, List<IMoveableUnit> into)
        {
            into.Clear();
            for (int i = 0; i < guids.Count; i++)
            {
                IMoveableUnit u = OrdersManager.inst.FindArmyByGuid(guids[i]);
                if (u != null) into.Add(u);
            }
        }
    }
}
