using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using Assets.Code;

/// <summary>
/// The map: a GridWidth x GridHeight grid of cells generated from a seed, the buildings placed on
/// them, the landmasses and their owners, the villagers by cell and by landmass, and the paths.
/// Its LateUpdate drives the per-frame simulation (ticks, villagers' minds, pathing, thought bubbles).
/// </summary>
public class World : MonoBehaviour
{
    public static World inst;

    public delegate void EvaluateCell(int x, int z, Cell cell);

    /// <summary>Dropdown order of MapSettingsUI.</summary>
    public enum MapSize { Small, Medium, Large }
    public enum MapBias { Island, Land }

    /// <summary>Hashes of UniqueName (or CategoryName), compared with Building.uniqueNameHash/categoryHash.</summary>
    public static int keepHash = "keep".GetHashCode();
    public static int outpostHash = "outpost".GetHashCode();
    public static int pathHash = "path".GetHashCode();
    public static int roadHash = "road".GetHashCode();
    public static int aqueductHash = "aqueduct".GetHashCode();
    public static int castleblockHash = "castleblock".GetHashCode();
    public static int woodcastleblockHash = "woodcastleblock".GetHashCode();
    public static int castlestairsHash = "castlestairs".GetHashCode();
    public static int gateHash = "gate".GetHashCode();
    public static int cemeteryHash = "cemetery".GetHashCode();
    public static int churchHash = "church".GetHashCode();
    public static int clinicHash = "clinic".GetHashCode();
    public static int tavernHash = "tavern".GetHashCode();
    public static int farmHash = "farm".GetHashCode();
    public static int rubbleHash = "rubble".GetHashCode();
    public static int throneRoomHash = "throneroom".GetHashCode();
    static int dockHash = "dock".GetHashCode();
    static int stoneRoadHash = "stoneroad".GetHashCode();
    static int drawbridgeHash = "drawbridge".GetHashCode();
    static int[] bridgeHashes = { "bridge".GetHashCode(), "stonebridge".GetHashCode(), drawbridgeHash };
    static int quarryHash = "quarry".GetHashCode();
    static int ironmineHash = "ironmine".GetHashCode();
    static int orchardHash = "orchard".GetHashCode();

    /// <summary>Landmass owners (player and AI kingdoms), kept up to date by LandmassOwner.</summary>
    public static List<LandmassOwner> LandMassOwners = new List<LandmassOwner>();
    public static Dictionary<int, LandmassOwner> LandMassOwnerLookup = new Dictionary<int, LandmassOwner>();

    public MapSize mapSize = MapSize.Medium;
    public MapBias mapBias = MapBias.Island;
    public int seed;
    public int GridWidth;
    public int GridHeight;
    public int NumLandMasses;

    public MapGenTest mapGen;
    public Villager personModel;
    /// <summary>Villagers pick their clothes and skin from these (one slot each until the scene fills them).</summary>
    public Material[] villagerColors = new Material[1];
    public Material[] villagerSkin = new Material[1];
    public Material villagerLegs;
    /// <summary>Building material for landmasses without an owner.</summary>
    public Material uniMaterial;
    public EmptyCave emptyCavePrefab;
    public WolfDen wolfDenPrefab;
    public WitchHut witchHutPrefab;
    public GameObject stonePrefab;
    public GameObject ironPrefab;
    public GameObject unusableStonePrefab;
    public TimelapseGif gifMakerTimelapse;
    public int ScreenshotWidth = 400;
    public int ScreenshotHeight = 300;
    public List<Texture2D> screenshotTextures = new List<Texture2D>();
    /// <summary>A shot of the town for the timelapse every 30 s of game time.</summary>
    Timer timelapseTimer = new Timer(30f);

    public ThreadedPathing threadedPather = new ThreadedPathing();
    /// <summary>Pathfinder for one-off searches on the main thread.</summary>
    public Pathfinder pather = new Pathfinder();
    /// <summary>Cells whose path costs are recomputed at the end of the frame (filled by Building.CompleteBuild).</summary>
    public List<Cell> rebakeCells = new List<Cell>();
    public float timeLastPlaced = float.NegativeInfinity;

    Cell[] cellsData;
    CellInfluence[] influence;
    VillagerGrid[] villagerGrid;
    ArrayExt<Villager>[] villagersPerLandMass = new ArrayExt<Villager>[0];
    bool[] validStartLandMass = new bool[0];
    List<EmptyCave> caves = new List<EmptyCave>();
    List<WitchHut> witchHuts = new List<WitchHut>();
    static readonly int[] sizes = { 96, 128, 160 };

    void Awake()
    {
        inst = this;
        if (!mapGen)
            mapGen = gameObject.AddComponent<MapGenTest>();
    }

    /// <summary>
    /// After every Update: the tickables (buildings, jobs, AI...) and the villagers' minds advance
    /// by the game's time, the path workers get the frame's requests, then the thought bubbles.
    /// </summary>
    void LateUpdate()
    {
        if (cellsData == null)
            return;
        float dt = Time.deltaTime * Player.inst.timeScale;
        Tickable.TickAll(dt);
        for (int i = 0; i < Player.inst.Workers.Count; i++)
            Player.inst.Workers.data[i].UpdateMind(dt);
        for (int i = 0; i < rebakeCells.Count; i++)
            UpdatePathCost(rebakeCells[i]);
        rebakeCells.Clear();
        threadedPather.WaitForThread();
        ThoughtBubble.TickThoughts(dt);
        if (GameState.inst.CurrMode == GameState.inst.playingMode && timelapseTimer.Update(dt))
            AddTimelapseShot();
    }

    void OnDestroy()
    {
        threadedPather.Shutdown();
    }

    #region Generation

    public bool ReadyToBeSeen()
    {
        return cellsData != null;
    }

    public bool HasSeed()
    {
        return seed != 0;
    }

    /// <summary>The seed with its map settings, e.g. "IL123" (Island bias, Large, seed 123), as SeedButtonUI parses it.</summary>
    public string GetTextSeed()
    {
        return mapBias.ToString().Substring(0, 1) + mapSize.ToString().Substring(0, 1) + seed;
    }

    /// <summary>Builds a new map. Seed 0 picks a random seed; the same seed and settings give the same map.</summary>
    public void Generate(int newSeed = 0)
    {
        seed = newSeed != 0 ? newSeed : new System.Random().Next(1, int.MaxValue);
        SRand.SetSeed(seed);
        int size = sizes[(int)mapSize];
        SetupGrid(size, size);

        bool[] water = new bool[size * size];
        int[] landmass = new int[size * size];
        // The generator's tuning is inspector data; unset, it gets these.
        if (mapGen.riverRadiusPunch == null || mapGen.riverRadiusPunch.Max <= 0) mapGen.riverRadiusPunch = new MinMax(1, 3);
        if (mapGen.edgeHoleRadius == null || mapGen.edgeHoleRadius.Max <= 0) mapGen.edgeHoleRadius = new MinMax(3, 7);
        bool island = mapBias == MapBias.Island;
        // Island bias asks for more, smaller islands (more on bigger maps); land bias for one or two big ones.
        int islands = island ? 3 + 2 * (int)mapSize : SRand.Range(1, 3);
        mapGen.GenerateNewMap(size, size, ref water, ref landmass, (int)(size * size * (island ? 0.6f : 1f)), islands);

        float ox = SRand.Range(0f, 100f), oz = SRand.Range(0f, 100f);
        for (int i = 0; i < cellsData.Length; i++)
        {
            Cell c = cellsData[i];
            if (water[i])
            {
                SetWater(c, true);
            }
            else
            {
                // Fertility from noise: barren, fertile or very fertile patches.
                float p = Mathf.PerlinNoise(ox + c.x * 0.08f, oz + c.z * 0.08f);
                SetLand(c, p > 0.62f ? 2 : p > 0.38f ? 1 : 0);
                c.landMassIdx = landmass[i];
            }
        }
        Water.inst.SetupSaltwater();
        Water.inst.SetupShallowWater();
        GenerateLandMassIds(true);
        PlaceFeatures();
        TreeGrowth.inst.GenerateTrees();
        for (int i = 0; i < cellsData.Length; i++)
            cellsData[i].StorePostGenerationType();
        FindValidStartLandmasses();
        UpscaleFeatures();
    }

    void SetWater(Cell c, bool deep)
    {
        c.Type = ResourceType.Water;
        c.fertile = 0;
        c.deepWater = deep;
        c.landMassIdx = -1;
        TerrainGen.inst.SetWaterTile(c.x, c.z);
        TerrainGen.inst.SetTileHeight(c, deep ? TerrainGen.waterHeightDeep : TerrainGen.waterHeightShallow);
    }

    void SetLand(Cell c, int fertility)
    {
        c.Type = ResourceType.None;
        c.fertile = fertility;
        TerrainGen.inst.SetLandTile(c.x, c.z);
        TerrainGen.inst.SetFertileTile(c.x, c.z, fertility);
        TerrainGen.inst.AddNoise(c);
    }

    /// <summary>A fresh grid of empty cells, with the per-cell villager and influence data, the pathers and the terrain mesh sized to it.</summary>
    void SetupGrid(int w, int h)
    {
        ClearFeatures();
        GridWidth = w;
        GridHeight = h;
        cellsData = new Cell[w * h];
        influence = new CellInfluence[w * h];
        villagerGrid = new VillagerGrid[w * h];
        for (int z = 0; z < h; z++)
        {
            for (int x = 0; x < w; x++)
            {
                int i = z * w + x;
                cellsData[i] = new Cell(x, z);
                influence[i] = new CellInfluence { radiusBonuses = new List<RadiusBonus>() };
                villagerGrid[i] = new VillagerGrid();
            }
        }
        TreeSystem.inst.Reset();
        threadedPather.Reset(w, h);
        pather.InitGrid(w, h);
        OrdersManager.inst.Init(w, h);
    }

    /// <summary>Removes the caves, dens, witch huts and rock models of the previous map.</summary>
    void ClearFeatures()
    {
        foreach (EmptyCave c in caves)
            if (c) Destroy(c.gameObject);
        foreach (WitchHut w in witchHuts)
            if (w) Destroy(w.gameObject);
        foreach (WolfDen d in WolfDen.wolfDens)
            Destroy(d.gameObject);
        caves.Clear();
        witchHuts.Clear();
        if (cellsData != null)
            foreach (Cell c in cellsData)
                ClearModels(c);
    }

    /// <summary>Stone, iron and unusable rock in clumps, an empty cave on each sizeable landmass and one witch hut.</summary>
    void PlaceFeatures()
    {
        List<Cell>[] land = new List<Cell>[NumLandMasses];
        for (int i = 0; i < land.Length; i++)
            land[i] = new List<Cell>();
        foreach (Cell c in cellsData)
        {
            if (c.Type == ResourceType.None && c.landMassIdx >= 0 && c.x > 2 && c.z > 2 && c.x < GridWidth - 3 && c.z < GridHeight - 3)
                land[c.landMassIdx].Add(c);
        }
        int witchLandMass = NumLandMasses > 0 ? SRand.Range(0, NumLandMasses) : -1;
        for (int i = 0; i < land.Length; i++)
        {
            List<Cell> cells = land[i];
            if (cells.Count < 30)
                continue;
            PlaceClumps(cells, ResourceType.Stone, 1 + cells.Count / 400);
            PlaceClumps(cells, ResourceType.IronDeposit, 1 + cells.Count / 800);
            PlaceClumps(cells, ResourceType.UnusableStone, cells.Count / 300);
            if (cells.Count >= 150)
            {
                Cell c = FreeLandCell(cells);
                if (c != null)
                    AddEmptyCave(c.x, c.z).replaceOnKeepPlacement = true;
            }
            if (i == witchLandMass && cells.Count >= 200)
            {
                Cell c = FreeLandCell(cells);
                if (c != null)
                    AddWitchHut(c.x, c.z);
            }
        }
    }

    Cell FreeLandCell(List<Cell> cells)
    {
        for (int tries = 0; tries < 20; tries++)
        {
            Cell c = cells[SRand.Range(0, cells.Count)];
            if (c.Type == ResourceType.None)
                return c;
        }
        return null;
    }

    void PlaceClumps(List<Cell> cells, ResourceType type, int count)
    {
        for (int n = 0; n < count; n++)
        {
            Cell c = FreeLandCell(cells);
            // A short random walk from a free cell makes a clump of 2 to 6 rocks.
            for (int k = SRand.Range(2, 7); c != null && k > 0; k--)
            {
                if (c.Type == ResourceType.None && c.landMassIdx >= 0)
                    PlaceStone(c.x, c.z, type);
                c = GetCellData(c.x + SRand.Range(-1, 2), c.z + SRand.Range(-1, 2));
            }
        }
    }

    /// <summary>
    /// Numbers the landmasses 0..NumLandMasses-1: 4-connected land and shallow water, where two
    /// cells that already carry different landmass ids stay apart (Water keeps close islands'
    /// shallows separate). Cells outside any landmass get -1. With reset, owners and per-landmass
    /// villager lists start over.
    /// </summary>
    public void GenerateLandMassIds(bool reset)
    {
        int[] old = new int[cellsData.Length];
        int[] ids = new int[cellsData.Length];
        for (int i = 0; i < cellsData.Length; i++)
        {
            old[i] = cellsData[i].landMassIdx;
            ids[i] = -1;
        }
        int num = 0;
        Stack<int> open = new Stack<int>();
        for (int i = 0; i < cellsData.Length; i++)
        {
            if (ids[i] != -1 || !IsLandMassCell(cellsData[i]))
                continue;
            ids[i] = num;
            open.Push(i);
            while (open.Count > 0)
            {
                int cur = open.Pop();
                int cx = cur % GridWidth, cz = cur / GridWidth;
                for (int d = 0; d < 4; d++)
                {
                    int nx = cx + dx4[d], nz = cz + dz4[d];
                    if (nx < 0 || nz < 0 || nx >= GridWidth || nz >= GridHeight)
                        continue;
                    int ni = nz * GridWidth + nx;
                    if (ids[ni] != -1 || !IsLandMassCell(cellsData[ni]))
                        continue;
                    if (old[cur] != -1 && old[ni] != -1 && old[cur] != old[ni])
                        continue;
                    ids[ni] = num;
                    open.Push(ni);
                }
            }
            num++;
        }
        for (int i = 0; i < cellsData.Length; i++)
            cellsData[i].landMassIdx = ids[i];
        NumLandMasses = num;
        if (reset || villagersPerLandMass.Length != num)
        {
            villagersPerLandMass = new ArrayExt<Villager>[num];
            for (int i = 0; i < num; i++)
                villagersPerLandMass[i] = new ArrayExt<Villager>(32);
            Cemetery.ResetCemeteries();
        }
        if (reset)
            LandMassOwnerLookup.Clear();
    }

    bool IsLandMassCell(Cell c)
    {
        return c.Type != ResourceType.Water || (!c.deepWater && c.landMassIdx != -1);
    }

    static readonly int[] dx4 = { 0, 1, 0, -1 };
    static readonly int[] dz4 = { 1, 0, -1, 0 };

    /// <summary>
    /// A landmass can hold a starting keep when it has room to build (at least 100 free land
    /// cells, some fertile), stone and trees on it.
    /// </summary>
    public void FindValidStartLandmasses()
    {
        int[] free = new int[NumLandMasses], fertile = new int[NumLandMasses], stone = new int[NumLandMasses], trees = new int[NumLandMasses];
        foreach (Cell c in cellsData)
        {
            int lm = c.landMassIdx;
            if (lm < 0)
                continue;
            if (c.Type == ResourceType.None)
            {
                free[lm]++;
                if (c.fertile > 0) fertile[lm]++;
                if (c.TreeAmount > 0) trees[lm]++;
            }
            if (c.Type == ResourceType.Stone) stone[lm]++;
        }
        validStartLandMass = new bool[NumLandMasses];
        int biggest = 0;
        for (int i = 0; i < NumLandMasses; i++)
        {
            validStartLandMass[i] = free[i] >= 100 && fertile[i] > 0 && stone[i] > 0 && trees[i] > 0;
            if (free[i] > free[biggest])
                biggest = i;
        }
        // A map always has somewhere to start: failing that, the biggest landmass.
        if (NumLandMasses > 0 && Array.IndexOf(validStartLandMass, true) < 0)
            validStartLandMass[biggest] = true;
    }

    /// <summary>Puts rock of the given kind (stone, iron, unusable stone) on a cell, clearing its trees.</summary>
    public void PlaceStone(int x, int z, ResourceType type)
    {
        Cell c = GetCellData(x, z);
        TreeSystem.inst.DeleteTreesAt(c);
        ClearModels(c);
        c.Type = type;
        AddRockModel(c);
    }

    void AddRockModel(Cell c)
    {
        GameObject prefab = c.Type == ResourceType.Stone ? stonePrefab : c.Type == ResourceType.IronDeposit ? ironPrefab : c.Type == ResourceType.UnusableStone ? unusableStonePrefab : null;
        if (prefab == null)
            return;
        if (c.Models == null)
            c.Models = new List<GameObject>();
        GameObject m = Instantiate(prefab);
        m.transform.position = c.Position;
        m.transform.rotation = Quaternion.Euler(0, ((c.x + c.z) % 4) * 90f, 0);
        m.transform.SetParent(transform, true);
        c.Models.Add(m);
    }

    void ClearModels(Cell c)
    {
        if (c.Models == null)
            return;
        foreach (GameObject m in c.Models)
            Destroy(m);
        c.Models.Clear();
    }

    /// <summary>Brings the rock models in line with the cells: every rock cell gets one model, other cells none.</summary>
    public void CombineStone()
    {
        foreach (Cell c in cellsData)
        {
            bool rock = c.Type == ResourceType.Stone || c.Type == ResourceType.IronDeposit || c.Type == ResourceType.UnusableStone;
            if (!rock)
                ClearModels(c);
            else if (c.Models == null || c.Models.Count == 0)
                AddRockModel(c);
        }
    }

    /// <summary>The map editor's brush clears rocks, caves, dens and witch huts off a cell before painting it.</summary>
    public void ClearRocksDuringEdit(Cell c)
    {
        ClearModels(c);
        for (int i = caves.Count - 1; i >= 0; i--)
        {
            if (caves[i] && OnCell(caves[i].transform, c))
            {
                Destroy(caves[i].gameObject);
                caves.RemoveAt(i);
            }
        }
        for (int i = witchHuts.Count - 1; i >= 0; i--)
        {
            if (witchHuts[i] && OnCell(witchHuts[i].transform, c))
            {
                Destroy(witchHuts[i].gameObject);
                witchHuts.RemoveAt(i);
            }
        }
        foreach (WolfDen d in WolfDen.wolfDens)
            if (OnCell(d.transform, c))
                Destroy(d.gameObject);
        if (c.Type != ResourceType.Water)
            c.Type = ResourceType.None;
    }

    static bool OnCell(Transform t, Cell c)
    {
        return (int)t.position.x == c.x && (int)t.position.z == c.z;
    }

    /// <summary>An empty cave object: its EmptyCave may turn it into a wolf den, its Cave is what the editor sets.</summary>
    public Cave AddEmptyCave(int x, int z)
    {
        Cell c = GetCellData(x, z);
        TreeSystem.inst.DeleteTreesAt(c);
        c.Type = ResourceType.EmptyCave;
        EmptyCave cave = Spawn(emptyCavePrefab, c);
        caves.Add(cave);
        return cave.GetComponent<Cave>() ?? cave.gameObject.AddComponent<Cave>();
    }

    public WolfDen AddWolfDen(int x, int z)
    {
        Cell c = GetCellData(x, z);
        TreeSystem.inst.DeleteTreesAt(c);
        c.Type = ResourceType.WolfDen;
        return Spawn(wolfDenPrefab, c);
    }

    public void AddWitchHut(int x, int z)
    {
        Cell c = GetCellData(x, z);
        TreeSystem.inst.DeleteTreesAt(c);
        c.Type = ResourceType.WitchHut;
        witchHuts.Add(Spawn(witchHutPrefab, c));
    }

    static T Spawn<T>(T prefab, Cell c) where T : Component
    {
        T o = Instantiate(prefab);
        o.transform.position = c.Position;
        return o;
    }

    public WitchHut GetWitchHutAt(Cell c)
    {
        foreach (WitchHut w in witchHuts)
            if (w && OnCell(w.transform, c))
                return w;
        return null;
    }

    /// <summary>Rock models, textures, waves and path costs from the cells and buildings, once a map is generated or loaded.</summary>
    public void UpscaleFeatures()
    {
        SetupInitialPathCosts();
        CombineStone();
        TerrainGen.inst.UpdateTextures();
        Water.inst.UpdateWaterTexture();
        WavePlacer.inst.PlaceWaves();
    }

    #endregion

    #region Cells

    public Cell[] GetCellsData()
    {
        return cellsData;
    }

    /// <summary>Null outside the grid.</summary>
    public Cell GetCellData(int x, int z)
    {
        if (x < 0 || z < 0 || x >= GridWidth || z >= GridHeight)
            return null;
        return cellsData[z * GridWidth + x];
    }

    public Cell GetCellData(Vector3 pos)
    {
        return GetCellData(Mathf.FloorToInt(pos.x), Mathf.FloorToInt(pos.z));
    }

    public Cell GetCellDataClamped(int x, int z)
    {
        return cellsData[Mathf.Clamp(z, 0, GridHeight - 1) * GridWidth + Mathf.Clamp(x, 0, GridWidth - 1)];
    }

    public Cell GetCellDataClamped(Vector3 pos)
    {
        return GetCellDataClamped(Mathf.FloorToInt(pos.x), Mathf.FloorToInt(pos.z));
    }

    /// <summary>No bounds check: the caller keeps the coordinates on the grid.</summary>
    public Cell GetCellDataUnsafe(int x, int z)
    {
        return cellsData[z * GridWidth + x];
    }

    public Cell GetCellDataUnsafe(int idx)
    {
        return cellsData[idx];
    }

    public Cell GetCellDataUnsafe(Vector3 pos)
    {
        return cellsData[(int)pos.z * GridWidth + (int)pos.x];
    }

    public CellInfluence GetCellInfluenceDataClamped(int x, int z)
    {
        return influence[Mathf.Clamp(z, 0, GridHeight - 1) * GridWidth + Mathf.Clamp(x, 0, GridWidth - 1)];
    }

    public void ToGridCoord(Vector3 pos, out int x, out int z)
    {
        x = Mathf.FloorToInt(pos.x);
        z = Mathf.FloorToInt(pos.z);
    }

    /// <summary>The cell corner below pos, on the ground.</summary>
    public Vector3 SnapToGrid2D(Vector3 pos)
    {
        return new Vector3(Mathf.Floor(pos.x), 0f, Mathf.Floor(pos.z));
    }

    /// <summary>The nearest cell corner to pos, on the ground.</summary>
    public Vector3 SnapToGrid2DR(Vector3 pos)
    {
        return new Vector3(Mathf.Round(pos.x), 0f, Mathf.Round(pos.z));
    }

    public Vector3 GridCenter()
    {
        return new Vector3(GridWidth * 0.5f, 0f, GridHeight * 0.5f);
    }

    /// <summary>The cell's centre raised to the top of its stack of stackable structures (0.25 a stack unit).</summary>
    public static Vector3 GetCellHeightPos(Cell c)
    {
        return c.Center + new Vector3(0f, c.CurrentStackHeight() * 0.25f, 0f);
    }

    /// <summary>The four cardinal neighbours (north, east, south, west); null off the grid.</summary>
    public void GetNeighborCells(Cell c, ref Cell[] result)
    {
        for (int d = 0; d < 4; d++)
            result[d] = GetCellData(c.x + dx4[d], c.z + dz4[d]);
    }

    public Cell[] GetNeighborCells(Cell c)
    {
        Cell[] result = new Cell[4];
        GetNeighborCells(c, ref result);
        return result;
    }

    public Cell[] GetNeighborCells(Vector3 pos)
    {
        return GetNeighborCells(GetCellDataClamped(pos));
    }

    /// <summary>The eight surrounding cells, cardinal ones first; null off the grid.</summary>
    public void GetNeighborCellsExtended(Cell c, ref Cell[] result)
    {
        for (int d = 0; d < 4; d++)
        {
            result[d] = GetCellData(c.x + dx4[d], c.z + dz4[d]);
            result[d + 4] = GetCellData(c.x + dx4[d] + dx4[(d + 1) % 4], c.z + dz4[d] + dz4[(d + 1) % 4]);
        }
    }

    public Cell GetCardinalAdjacentResource(int x, int z, ResourceType type)
    {
        for (int d = 0; d < 4; d++)
        {
            Cell n = GetCellData(x + dx4[d], z + dz4[d]);
            if (n != null && n.Type == type)
                return n;
        }
        return null;
    }

    /// <summary>Runs func on every grid cell from (minX,minZ) to (maxX,maxZ) inclusive.</summary>
    public void ForEachTile(int minX, int minZ, int maxX, int maxZ, Action<int, int, Cell> func)
    {
        minX = Mathf.Max(minX, 0);
        minZ = Mathf.Max(minZ, 0);
        maxX = Mathf.Min(maxX, GridWidth - 1);
        maxZ = Mathf.Min(maxZ, GridHeight - 1);
        for (int z = minZ; z <= maxZ; z++)
            for (int x = minX; x <= maxX; x++)
                func(x, z, cellsData[z * GridWidth + x]);
    }

    /// <summary>Cells whose centre lies within radius cells of cell (x, z).</summary>
    public void ForEachTileInRadius(int x, int z, int radius, Action<int, int, Cell> func)
    {
        ForEachTile(x - radius, z - radius, x + radius, z + radius, (tx, tz, c) =>
        {
            if ((tx - x) * (tx - x) + (tz - z) * (tz - z) <= radius * radius)
                func(tx, tz, c);
        });
    }

    /// <summary>Cells whose square touches the circle of the given radius around pos.</summary>
    public void ForEachTileTouchingRadius(Vector3 pos, float radius, Action<int, int, Cell> func)
    {
        float r2 = radius * radius;
        ForEachTile(Mathf.FloorToInt(pos.x - radius), Mathf.FloorToInt(pos.z - radius), Mathf.FloorToInt(pos.x + radius), Mathf.FloorToInt(pos.z + radius), (x, z, c) =>
        {
            float dx = pos.x - Mathf.Clamp(pos.x, x, x + 1), dz = pos.z - Mathf.Clamp(pos.z, z, z + 1);
            if (dx * dx + dz * dz <= r2)
                func(x, z, c);
        });
    }

    /// <summary>The nearest cell, ring by ring out to radius, that passes the test.</summary>
    public Cell FindMatchingSurroundingCell(Cell start, bool includeSelf, int radius, Func<Cell, bool> test)
    {
        if (includeSelf && test(start))
            return start;
        for (int r = 1; r <= radius; r++)
        {
            for (int z = start.z - r; z <= start.z + r; z++)
            {
                for (int x = start.x - r; x <= start.x + r; x++)
                {
                    if (Mathf.Abs(x - start.x) != r && Mathf.Abs(z - start.z) != r)
                        continue;
                    Cell c = GetCellData(x, z);
                    if (c != null && test(c))
                        return c;
                }
            }
        }
        return null;
    }

    public Cell FindMatchingSurroundingCell(Vector3 pos, bool includeSelf, int radius, Func<Cell, bool> test)
    {
        return FindMatchingSurroundingCell(GetCellDataClamped(pos), includeSelf, radius, test);
    }

    /// <summary>Cells within radius of pos that nobody is working on.</summary>
    public void GetNonBusyCellInRadius(Vector3 pos, float radius, ref List<Cell> result)
    {
        GetCellsInRadius(pos, radius, result, c => !c.Busy);
    }

    /// <summary>Cells within radius of pos that hold trees and that nobody is working on.</summary>
    public void GetNonBusyTreeCellInRadius(Vector3 pos, float radius, ref List<Cell> result)
    {
        GetCellsInRadius(pos, radius, result, c => !c.Busy && c.TreeAmount > 0);
    }

    void GetCellsInRadius(Vector3 pos, float radius, List<Cell> result, Func<Cell, bool> test)
    {
        result.Clear();
        ForEachTile(Mathf.FloorToInt(pos.x - radius), Mathf.FloorToInt(pos.z - radius), Mathf.FloorToInt(pos.x + radius), Mathf.FloorToInt(pos.z + radius), (x, z, c) =>
        {
            if (Mathff.DistSqrdXZ(c.Center, pos) <= radius * radius && test(c))
                result.Add(c);
        });
    }

    /// <summary>Roads speed walkers up: stone road by half, other paths by a quarter. False when the cell has none.</summary>
    public bool GetCellSpeedInfo(Cell c, ref float speedMod)
    {
        if (c == null)
            return false;
        Building road = c.StructureFindByCategory(pathHash);
        if (road == null || !road.IsBuilt())
            return false;
        speedMod = road.uniqueNameHash == stoneRoadHash ? 1.5f : 1.25f;
        return true;
    }

    /// <summary>Debug drawing of a circle in the colour of a landmass.</summary>
    public void DrawLandmassCircleAt(Vector3 pos, int landMass, float radius, int segments)
    {
        Color color = new Color((landMass * 0.37f) % 1f, (landMass * 0.61f) % 1f, (landMass * 0.83f) % 1f);
        DebugEx.DrawCircleXZ(pos, radius, color, segments);
    }

    #endregion

    #region Landmasses and villagers

    public static LandmassOwner GetLandmassOwner(int landMass)
    {
        LandmassOwner owner;
        LandMassOwnerLookup.TryGetValue(landMass, out owner);
        return owner;
    }

    public static LandmassOwner GetLandmassOwnerByTeamId(int teamId)
    {
        foreach (LandmassOwner o in LandMassOwners)
            if (o.teamId == teamId)
                return o;
        return null;
    }

    /// <summary>True for a landmass owned by someone other than the player.</summary>
    public static bool IsAILandmass(int landMass)
    {
        LandmassOwner owner = GetLandmassOwner(landMass);
        return owner != null && owner != Player.inst.PlayerLandmassOwner;
    }

    /// <summary>The building material of the landmass's owner (its colours).</summary>
    public static Material GetUniMaterialFor(int landMass)
    {
        LandmassOwner owner = GetLandmassOwner(landMass);
        return owner != null && owner.BuildingMaterial ? owner.BuildingMaterial : inst.uniMaterial;
    }

    public ArrayExt<Villager> GetVillagersForLandMass(int landMass)
    {
        return landMass >= 0 && landMass < villagersPerLandMass.Length ? villagersPerLandMass[landMass] : null;
    }

    public void AddVillagerToLandmass(int landMass, Villager v)
    {
        if (landMass >= 0 && landMass < villagersPerLandMass.Length)
            villagersPerLandMass[landMass].Add(v);
    }

    public void RemoveVillagerFromLandmass(Villager v)
    {
        foreach (ArrayExt<Villager> list in villagersPerLandMass)
            list.Remove(v);
    }

    /// <summary>Villagers on the landmass without a job.</summary>
    public int AvailableWorkersOnLandMass(int landMass)
    {
        ArrayExt<Villager> list = GetVillagersForLandMass(landMass);
        int n = 0;
        for (int i = 0; list != null && i < list.Count; i++)
            if (list.data[i].job == null)
                n++;
        return n;
    }

    public ArrayExt<Villager> GetVillagersAt(int x, int z)
    {
        return villagerGrid[z * GridWidth + x].villagers;
    }

    /// <summary>Files the villager under the cell it stands on.</summary>
    public void AddToVillagerGrid(Villager v)
    {
        Cell c = v.cell ?? GetCellDataClamped(v.pos);
        villagerGrid[c.z * GridWidth + c.x].villagers.Add(v);
    }

    public void RemoveFromVillagerGrid(Villager v, Cell c)
    {
        if (c != null)
            villagerGrid[c.z * GridWidth + c.x].villagers.Remove(v);
    }

    #endregion

    #region Placement

    public static bool IsLandRoad(Building b)
    {
        return b.categoryHash == pathHash && Array.IndexOf(bridgeHashes, b.uniqueNameHash) < 0;
    }

    /// <summary>Stone structures, rubble and buildings that never catch fire.</summary>
    public static bool IsImmuneToFire(Building b)
    {
        return b.fireChance <= 0f || b.categoryHash == castleblockHash || b.uniqueNameHash == rubbleHash;
    }

    /// <summary>
    /// Whether b can stand where its transform puts it: every cell of its footprint must be on
    /// the grid, on the right ground (land; shallow water for bridges; water beside a dock; water for piers and ships), free
    /// of rock and caves, stack only where stacking is allowed, and on one landmass. Unless
    /// ignoreTerritory, the landmass must be the player's (a keep or outpost: a free one, a keep
    /// also a valid start unless ignoreStartArea).
    /// </summary>
    public PlacementValidationResult CanPlace(Building b, bool ignoreTerritory, bool ignoreStartArea)
    {
        b.SetUpHashes();
        PlacementValidationResult result = PlacementValidationResult.Valid;
        int count = 0, waterCells = 0, landMass = -1;
        bool bridge = Array.IndexOf(bridgeHashes, b.uniqueNameHash) >= 0;
        bool dock = b.GetComponent<Dock>() != null;
        // Piers and ships stand on water, and only there.
        PlacementValidationResult onWater = b.GetComponent<Assets.Pier>() ? PlacementValidationResult.PierNotInWater : b.GetComponent<TransportShipLaunch>() ? PlacementValidationResult.ShipNotInWater : PlacementValidationResult.Valid;
        b.ForEachTileInBounds((x, z, c) =>
        {
            count++;
            if (result != PlacementValidationResult.Valid)
                return;
            if (c.Type == ResourceType.Water)
                waterCells++;
            if (c.landMassIdx != -1)
            {
                if (landMass != -1 && landMass != c.landMassIdx)
                    result = PlacementValidationResult.MustBeOnCorrectLandMass;
                landMass = c.landMassIdx;
            }
            if (result == PlacementValidationResult.Valid)
                result = TestCell(b, c, bridge, dock, onWater);
        });
        if (result != PlacementValidationResult.Valid)
            return result;
        if (count < Mathf.RoundToInt(b.size.x) * Mathf.RoundToInt(b.size.z))
            return PlacementValidationResult.OutsideOfTerritory;
        if (dock && waterCells == 0)
            return PlacementValidationResult.DockNearWater;
        if (b.uniqueNameHash == quarryHash && !FootprintTouches(b, ResourceType.Stone))
            return PlacementValidationResult.QuarryMustBeAdjacentToStone;
        if (b.uniqueNameHash == ironmineHash && !FootprintTouches(b, ResourceType.IronDeposit))
            return PlacementValidationResult.IronMineMustBeAdjacentToIron;
        if (ignoreTerritory)
            return result;
        LandmassOwner owner = GetLandmassOwner(landMass);
        if (b.uniqueNameHash == keepHash || b.uniqueNameHash == outpostHash)
        {
            if (owner != null)
                return b.uniqueNameHash == keepHash ? PlacementValidationResult.CannotBuildOnOthersIsland : owner == Player.inst.PlayerLandmassOwner ? PlacementValidationResult.OneOutpostPerLandmass : PlacementValidationResult.BuildAnOutpostOnUnclaimedLand;
            if (b.uniqueNameHash == keepHash && !ignoreStartArea && (landMass < 0 || landMass >= validStartLandMass.Length || !validStartLandMass[landMass]))
                return PlacementValidationResult.BadStartingArea;
            return result;
        }
        if (owner == null)
            return PlacementValidationResult.OutsideOfTerritory;
        if (owner != Player.inst.PlayerLandmassOwner)
            return PlacementValidationResult.CannotBuildOnOthersIsland;
        return result;
    }

    PlacementValidationResult TestCell(Building b, Cell c, bool bridge, bool dock, PlacementValidationResult onWater)
    {
        if (c.wolfTerritory)
            return PlacementValidationResult.TooCloseToWolves;
        if (c.Type == ResourceType.Water)
        {
            if (bridge)
            {
                if (c.deepWater)
                    return PlacementValidationResult.MustBeOnShallowWater;
            }
            else if (!dock && onWater == PlacementValidationResult.Valid)
                return IsLandRoad(b) ? PlacementValidationResult.RoadNotOnLand : PlacementValidationResult.CannotBuildOnWater;
        }
        else if (onWater != PlacementValidationResult.Valid)
            return onWater;
        else if (c.Type != ResourceType.None)
            return PlacementValidationResult.MustBeOnWaterOrClearLand;
        else if (bridge)
            return PlacementValidationResult.BridgeNotInWater;
        if ((b.uniqueNameHash == farmHash || b.uniqueNameHash == orchardHash) && c.fertile <= 0)
            return PlacementValidationResult.MustBeOnFertileLand;
        if (b.SubStructure)
            return c.SubStructure.Count > 0 ? PlacementValidationResult.ExistingStructure : PlacementValidationResult.Valid;
        Building top = c.TopStructure;
        if (top == null)
            return PlacementValidationResult.Valid;
        if (b.categoryHash == castleblockHash)
        {
            if (top.categoryHash == castleblockHash)
                return top.uniqueNameHash == b.uniqueNameHash ? PlacementValidationResult.Valid : PlacementValidationResult.CastleBlocksNotLikeType;
            if (top.uniqueNameHash == aqueductHash && b.allowOverAndUnderAqueducts)
                return PlacementValidationResult.Valid;
            return PlacementValidationResult.OnlyStackOnCastleBlocks;
        }
        // Roads run through gates, under aqueducts and onto castle stairs.
        if (IsLandRoad(b) && !c.StructureCompareCategoryNameAll(pathHash) && (c.StructureCompareCategoryNameAll(gateHash) || c.StructureCompareUniqueNameAll(aqueductHash) || c.StructureCompareUniqueNameAll(castlestairsHash)))
            return PlacementValidationResult.Valid;
        if (b.uniqueNameHash == aqueductHash && top.categoryHash == castleblockHash)
            return PlacementValidationResult.Valid;
        // Other stackable pieces go on top of castle blocks.
        if (b.Stackable && top.Stackable && top.categoryHash == castleblockHash)
            return PlacementValidationResult.Valid;
        return PlacementValidationResult.ExistingStructure;
    }

    bool FootprintTouches(Building b, ResourceType type)
    {
        bool found = false;
        b.ForEachTileInBounds((x, z, c) => found |= GetCardinalAdjacentResource(x, z, type) != null);
        return found;
    }

    /// <summary>Puts b on the cells of its footprint and starts it (OnPlacement). Returns its cell.</summary>
    public Cell Place(Building b)
    {
        b.ForEachTileInBounds((x, z, c) =>
        {
            if (b.SubStructure)
                c.SubStructure.Add(b);
            else
                c.OccupyingStructure.Add(b);
            UpdatePathCost(c);
        });
        Player.inst.Buildings.Add(b);
        timeLastPlaced = Time.time;
        b.OnPlacement();
        return b.GetCell();
    }

    /// <summary>Keeps cannot be torn down, nor a building with another stacked on top of it.</summary>
    public bool CanDemoBuilding(Building b)
    {
        if (b == null || b.uniqueNameHash == keepHash)
            return false;
        bool covered = false;
        b.ForEachTileInBounds((x, z, c) => covered |= c.GetBuildingAbove(b) != null);
        return !covered;
    }

    public void DemolishSelectedBuildingByPlayer()
    {
        Building b = GameUI.inst.GetBuildingSelected();
        if (b != null)
            DemolishBuildingByPlayer(b);
    }

    public void DemolishBuildingByPlayer(Building b)
    {
        if (CanDemoBuilding(b))
            DemolishBuilding(b, true);
    }

    /// <summary>
    /// Tears b down (OnDemolished). With reclaimResources, the materials delivered for its
    /// construction are left in piles where it stood, and the gold for an unfinished building goes
    /// back to the landmass's owner.
    /// </summary>
    public void DemolishBuilding(Building b, bool reclaimResources)
    {
        if (reclaimResources)
        {
            for (int t = 0; t < (int)FreeResourceType.NumTypes; t++)
            {
                int amt = b.CollectedForBuild.Get((FreeResourceType)t);
                if (amt > 0 && t != (int)FreeResourceType.Gold)
                    FreeResourceManager.inst.GetAutoStackFor((FreeResourceType)t, amt).transform.position = b.Center();
            }
            LandmassOwner owner = GetLandmassOwner(b.LandMass());
            if (owner != null && !b.IsBuilt())
                owner.Gold += b.GetCost().Get(FreeResourceType.Gold);
        }
        b.SendMessage("OnDemolished", SendMessageOptions.DontRequireReceiver);
        RemoveBuilding(b);
    }

    /// <summary>Removes b without a trace or message (rubble cleared by a rebuild, paths under a collapsing stack).</summary>
    public void VanishBuilding(Building b)
    {
        RemoveBuilding(b);
    }

    /// <summary>Burnt or smashed: b becomes rubble that remembers it, so it can be rebuilt. Paths and aqueducts just vanish.</summary>
    public void WreckBuilding(Building b)
    {
        if (b.categoryHash == pathHash || b.uniqueNameHash == aqueductHash || b.uniqueNameHash == rubbleHash)
        {
            VanishBuilding(b);
            return;
        }
        List<Cell> cells = new List<Cell>();
        b.ForEachTileInBounds((x, z, c) => cells.Add(c));
        List<Rubble.BuildingState> states = new List<Rubble.BuildingState> { Rubble.MakeBuildingState(b) };
        b.SendMessage("OnWrecked", SendMessageOptions.DontRequireReceiver);
        RemoveBuilding(b);
        PlaceRubble(cells, states);
    }

    /// <summary>A collapsed stack: everything on the cell is wrecked and one rubble holds the whole stack.</summary>
    public void WreckColumn(Cell c, List<Rubble.BuildingState> states)
    {
        while (c.OccupyingStructure.Count > 0)
        {
            Building b = c.OccupyingStructure[c.OccupyingStructure.Count - 1];
            b.SendMessage("OnWrecked", SendMessageOptions.DontRequireReceiver);
            RemoveBuilding(b);
        }
        PlaceRubble(new List<Cell> { c }, states);
    }

    void PlaceRubble(List<Cell> cells, List<Rubble.BuildingState> states)
    {
        Building prefab = GameState.inst.GetPlaceableByUniqueName("rubble");
        foreach (Cell c in cells)
        {
            if (c.Type != ResourceType.None)
                continue;
            Building r = Instantiate(prefab);
            r.transform.position = new Vector3(c.x, GetCellHeightPos(c).y, c.z);
            r.Init();
            r.doBuildAnimation = false;
            Place(r);
            r.GetComponent<Rubble>().SetData(cells, states, true);
        }
    }

    /// <summary>Rubble is rebuilt when its owner can pay the gold of what stood there.</summary>
    public void AttemptRebuild(Building b)
    {
        Rubble r = b.GetComponent<Rubble>();
        LandmassOwner owner = GetLandmassOwner(b.LandMass());
        if (r != null && r.CanRebuild && r.HasReplacementData() && owner != null && owner.Gold >= r.ReplacementCost().Get(FreeResourceType.Gold))
            r.Rebuild();
    }

    void RemoveBuilding(Building b)
    {
        b.ForEachTileInBounds((x, z, c) =>
        {
            c.OccupyingStructure.Remove(b);
            c.SubStructure.Remove(b);
            UpdatePathCost(c);
        });
        Player.inst.Buildings.Remove(b);
        Destroy(b.gameObject);
    }

    #endregion

    #region Paths

    /// <summary>Path costs and blocks of every cell, from its ground and structures.</summary>
    public void SetupInitialPathCosts()
    {
        foreach (Cell c in cellsData)
            UpdatePathCost(c);
    }

    /// <summary>
    /// Caches what the path workers read: paths and docks are walkable (also over water), rock and
    /// water block feet, walls block every team but the gate's owner, water is for boats unless
    /// built over, and ogres pay to go through buildings.
    /// </summary>
    void UpdatePathCost(Cell c)
    {
        c.isPathCell = c.StructureCompareCategoryNameAll(pathHash) || c.StructureCompareUniqueNameAll(dockHash);
        c.isStairs = c.StructureCompareUniqueNameAll(castlestairsHash);
        bool wall = c.StructureCompareCategoryNameAll(castleblockHash);
        c.isUpperGridBlocked = !(wall || c.isStairs);
        Building gate = c.StructureFindByCategory(gateHash);
        LandmassOwner gateOwner = gate != null ? GetLandmassOwner(c.landMassIdx) : null;
        bool walkable = c.Type == ResourceType.None || c.isPathCell;
        for (int t = 0; t < c.pathBlockedForArmies.Length; t++)
        {
            bool ownGate = gate != null && (gateOwner == null ? t == 0 : gateOwner.teamId == t);
            c.pathBlockedForArmies[t] = !walkable || (wall && !c.isStairs && !ownGate);
            c.villagerFootPathCost[t] = c.isPathCell ? 0 : 3;
            c.waterPathCost[t] = c.deepWater ? 0 : 4;
        }
        c.blocksPathOgres = !walkable;
        c.ogreFootPathCost = (wall ? 40 : 0) + c.OccupyingStructure.Count * 5;
        c.waterPathBlocked = c.Type != ResourceType.Water || (c.OccupyingStructure.Count > 0 && !c.StructureCompareUniqueNameAll(drawbridgeHash));
        c.wolfFootPathPenalty = 30;
        c.wolfVikingFootPathPenalty = 5;
    }

    static int Team(int teamId)
    {
        return Mathf.Clamp(teamId, 0, 5);
    }

    public static bool NoBlock(Cell c, int teamId)
    {
        return false;
    }

    public static bool GetBlocksFootPath(Cell c, int teamId)
    {
        return c.pathBlockedForArmies[Team(teamId)];
    }

    public static bool GetBlocksFootPathForArmies(Cell c, int teamId)
    {
        return c.pathBlockedForArmies[Team(teamId)];
    }

    public static bool GetBlocksFootPathForOgres(Cell c, int teamId)
    {
        return c.blocksPathOgres;
    }

    public static bool GetBlocksWaterPath(Cell c, int teamId)
    {
        return c.waterPathBlocked;
    }

    public static int GetFootPathCost(Cell c, int teamId)
    {
        return c.villagerFootPathCost[Team(teamId)] + (c.wolfTerritory ? c.wolfFootPathPenalty : 0);
    }

    public static int GetMilitaryFootPathCost(Cell c, int teamId)
    {
        return c.villagerFootPathCost[Team(teamId)] + (c.wolfTerritory ? c.wolfVikingFootPathPenalty : 0);
    }

    public static int GetOgreFootPathCost(Cell c, int teamId)
    {
        return c.ogreFootPathCost;
    }

    public static int GetBoatPathCost(Cell c, int teamId)
    {
        return c.waterPathCost[Team(teamId)];
    }

    /// <summary>A search between two cells with the caller's block and cost tests, on the main thread.</summary>
    public void FindPath(Cell start, Cell end, ref List<Vector3> path, Func<Cell, int, bool> blocksStart, Func<Cell, int, bool> blocks, Func<Cell, int, int> cost, int teamId, bool useDiagonals, bool passBlocked)
    {
        pather.FindPath(start.Center, false, end.Center, false, ref path, (c, t) => blocksStart(c, t), (c, t) => blocks(c, t), (c, t) => cost(c, t), teamId, useDiagonals, passBlocked, false);
    }

    /// <summary>A villager's walk, searched at once on the main thread.</summary>
    public void FindFootPath(Vector3 start, Vector3 end, ref List<Vector3> path)
    {
        pather.FindPath(start, false, end, false, ref path, GetBlocksFootPath, GetBlocksFootPath, GetFootPathCost, 0, true, false, false);
    }

    /// <summary>Cuts the path short at its first waypoint on a blocked cell.</summary>
    public void TrimPathForBlockedCells(ref List<Vector3> path, Func<Cell, int, bool> blocks, int teamId)
    {
        for (int i = 0; i < path.Count; i++)
        {
            if (blocks(GetCellDataClamped(path[i]), teamId))
            {
                path.RemoveRange(i, path.Count - i);
                return;
            }
        }
    }

    #endregion

    #region Screenshots and saving

    /// <summary>
    /// A w x h picture of the map from above: water by depth, land by fertility, trees, rock and
    /// buildings.
    /// </summary>
    public Texture2D CaptureCameraShot(int w, int h)
    {
        Texture2D shot = new Texture2D(w, h, TextureFormat.ARGB32, false);
        for (int y = 0; y < h; y++)
        {
            for (int x = 0; x < w; x++)
            {
                Cell c = cellsData[(y * GridHeight / h) * GridWidth + x * GridWidth / w];
                Color col = c.TopMostStructure != null ? new Color(0.6f, 0.45f, 0.3f)
                    : c.Type == ResourceType.Water ? (c.deepWater ? new Color(0.1f, 0.25f, 0.5f) : new Color(0.2f, 0.45f, 0.7f))
                    : c.Type == ResourceType.None ? (c.TreeAmount > 0 ? new Color(0.1f, 0.3f, 0.1f) : new Color(0.55f - c.fertile * 0.12f, 0.5f + c.fertile * 0.03f, 0.3f - c.fertile * 0.06f))
                    : new Color(0.5f, 0.5f, 0.5f);
                shot.SetPixel(x, y, col);
            }
        }
        shot.Apply();
        return shot;
    }

    /// <summary>Starts the town's timelapse afresh, as a game starts or loads: a new GIF, no shots yet.</summary>
    public void StartTimelapse()
    {
        screenshotTextures.Clear();
        timelapseTimer.Reset();
        gifMakerTimelapse.Create();
    }

    /// <summary>A shot of the town for the share screen, and as a frame of the GIF.</summary>
    void AddTimelapseShot()
    {
        Texture2D shot = CaptureCameraShot(ScreenshotWidth, ScreenshotHeight);
        screenshotTextures.Add(shot);
        gifMakerTimelapse.AddFrame(GifFrame(shot));
    }

    /// <summary>A shot as a GIF frame: packed RGB, 3 bytes a pixel, rows from the top of the texture down (its y runs from the bottom).</summary>
    public static ImageData GifFrame(Texture2D shot)
    {
        ImageData data = new ImageData { width = shot.width, height = shot.height, pixelData = new byte[3 * shot.width * shot.height] };
        int index = 0;
        for (int y = data.height - 1; y >= 0; y--)
        {
            for (int x = 0; x < data.width; x++)
            {
                Color pixel = shot.GetPixel(x, y);
                data.pixelData[index++] = (byte)(pixel.r * 255);
                data.pixelData[index++] = (byte)(pixel.g * 255);
                data.pixelData[index++] = (byte)(pixel.b * 255);
            }
        }
        return data;
    }

    /// <summary>On the next frame, writes the picture of the map as a PNG to path (the save's cover) and then calls onComplete.</summary>
    public void TakeScreenshot(string path, UnityAction onComplete)
    {
        StartCoroutine(Screenshot(path, onComplete));
    }

    IEnumerator Screenshot(string path, UnityAction onComplete)
    {
        yield return null;
        Texture2D shot = CaptureCameraShot(ScreenshotWidth, ScreenshotHeight);
        File.WriteAllBytes(path, shot.EncodeToPNG());
        screenshotTextures.Add(shot);
        if (onComplete != null)
            onComplete();
    }

    /// <summary>The map: its size and seed, every cell, and the caves, wolf dens and witch huts on it.</summary>
    [Serializable]
    public class WorldSaveData
    {
        public int gridWidth;
        public int gridHeight;
        public int seed;
        public MapSize mapSize;
        public MapBias mapBias;
        public Cell.CellSaveData[] cells;
        public int[] landMassIds;
        public int[] caveX;
        public int[] caveZ;
        public bool[] caveReplaceOnKeep;
        public WolfDen.WolfDenSaveData[] wolfDens;
        public WitchHut.WitchHutSaveData[] witchHuts;

        public WorldSaveData Pack(World w)
        {
            gridWidth = w.GridWidth;
            gridHeight = w.GridHeight;
            seed = w.seed;
            mapSize = w.mapSize;
            mapBias = w.mapBias;
            cells = new Cell.CellSaveData[w.cellsData.Length];
            landMassIds = new int[w.cellsData.Length];
            for (int i = 0; i < cells.Length; i++)
            {
                cells[i] = new Cell.CellSaveData(w.cellsData[i]);
                landMassIds[i] = w.cellsData[i].landMassIdx;
            }
            w.caves.RemoveAll(c => !c);
            w.witchHuts.RemoveAll(h => !h);
            caveX = w.caves.ConvertAll(c => (int)c.transform.position.x).ToArray();
            caveZ = w.caves.ConvertAll(c => (int)c.transform.position.z).ToArray();
            caveReplaceOnKeep = w.caves.ConvertAll(c => c.replaceOnKeepPlacement).ToArray();
            wolfDens = WolfDen.wolfDens.ConvertAll(d => new WolfDen.WolfDenSaveData().Pack(d)).ToArray();
            witchHuts = w.witchHuts.ConvertAll(h => new WitchHut.WitchHutSaveData().Pack(h)).ToArray();
            return this;
        }

        public void Unpack(World w)
        {
            w.seed = seed;
            w.mapSize = mapSize;
            w.mapBias = mapBias;
            w.SetupGrid(gridWidth, gridHeight);
            for (int i = 0; i < cells.Length; i++)
            {
                Cell c = w.cellsData[i];
                Cell.CellSaveData s = cells[i];
                if (s.type == ResourceType.Water)
                    w.SetWater(c, s.deepWater);
                else
                    w.SetLand(c, s.fertile);
                c.Type = s.type;
                c.saltWater = s.saltWater;
                c.landMassIdx = landMassIds[i];
                c.StorePostGenerationType();
                for (int t = 0; t < s.amount; t++)
                    TreeSystem.inst.PlaceTree(c);
            }
            w.GenerateLandMassIds(true);
            w.FindValidStartLandmasses();
            for (int i = 0; i < caveX.Length; i++)
                w.AddEmptyCave(caveX[i], caveZ[i]).replaceOnKeepPlacement = caveReplaceOnKeep[i];
            foreach (WolfDen.WolfDenSaveData d in wolfDens)
                d.Unpack(w.AddWolfDen(d.x, d.z));
            foreach (WitchHut.WitchHutSaveData h in witchHuts)
            {
                w.AddWitchHut(h.x, h.z);
                h.Unpack(w.witchHuts[w.witchHuts.Count - 1]);
            }
            w.StartTimelapse();
        }
    }

    #endregion
}
