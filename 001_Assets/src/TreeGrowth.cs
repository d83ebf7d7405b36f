/*
 * Seeds the starting forest and then spreads trees over the map in small slices during play.
 * Update walks the grid cell by cell from a saved cursor, within a per-frame budget, and only
 * while the weather is not clear. Each valid cell rolls a chance that rises with its own trees or
 * with its full neighbours, and falls as the map nears MaxTreesOnMap. GenerateTrees places a
 * Perlin-noise forest and then runs one full growth pass.
 */
using UnityEngine;

public class TreeGrowth : MonoBehaviour 
{
	internal static int MaxTreesPerTile = 4;
	public static TreeGrowth inst;

	public float updateInterval = 1;
	public int MaxTreesOnMap = 1200; // 12 trees per tile on board of 100

	[UnityEngine.Tooltip("% to grow a tree in a cell with trees, from min-max (0-max trees)")]
	public MinMax FillTileChance = new MinMax(0.4f, 0.8f);

	[UnityEngine.Tooltip("% to grow a tree in a new cell, from min-max (0-4 neighboring cells with trees)")]
	public MinMax GrowToNewTileChance = new MinMax(0, 0.2f);

	/// <summary>
	/// While this is false, a successful roll places a tree instead of growing one. GenerateTrees
	/// clears it for its own pass.
	/// </summary>
	bool growTrees = false;
	float updateTimer = 0;

	int tickX = 0;
	int tickZ = 0;

	float cellsPerTick = 0;
    Cell[] neighbors = new Cell[4];

	void Start()
	{
		inst = this;
		growTrees = true;
	}

	public static bool IsValidForTreePlanting(Cell cell)
	{
		if (cell.IsNull())
			return false;
		if (cell.Busy || cell.OccupyingStructure.Count > 0 || cell.SubStructure.Count > 0 || (cell.Type != ResourceType.None && cell.Type != ResourceType.Wood))
			return false;
		return true;
	}

	void TickGrowthForCell(int x, int z)
	{
		Cell cell = World.inst.GetCellData(x, z);
		if (IsValidForTreePlanting (cell))
		{
			float growTreeChance = 0;

			// Fill in partial tiles
			if (cell.TreeAmount > 0 && cell.TreeAmount < MaxTreesPerTile)
			{
				// The fill fraction is TreeAmount / 4, so 2 trees pass 0.5 to FillTileChance.
				growTreeChance += FillTileChance.Lerp(cell.TreeAmount / 4f);
			}
			else if (cell.TreeAmount == 0)
			{
                // Generate new grasslands / plant trees
                int n = 0;
                World.inst.GetNeighborCells(cell, ref neighbors);
                for (int i = 0; i < neighbors.Length; ++i)
                {
                    if (IsValidForTreePlanting(neighbors[i]) && neighbors[i].TreeAmount > 0)
                    {
                        // Only neighbours already at MaxTreesPerTile are counted, so n runs from 0
                        // to 4 over the four neighbours.
                        if (neighbors[i].TreeAmount == MaxTreesPerTile)
                        {
                            n += 1;
                        }
                    }
                }
				growTreeChance += GrowToNewTileChance.Lerp(n / 4f);
			}

			// Dampen grow chance based on current trees over max
			float p = (float)TreeSystem.inst.GetTreeCount() / (float)MaxTreesOnMap;
			// At 600 of 1200 trees the chance halves, and at 1200 it reaches zero.
			growTreeChance *= (1f - p);

			// Make trees!
			float roll = SRand.value;
			if (roll < growTreeChance)
			{
				if (growTrees)
				{
					TreeSystem.inst.GrowTree(cell);
				}
				else
				{
					TreeSystem.inst.PlaceTree(cell);
				}
			}
		}
	}

	void TickGrowth()
	{
		for (int x = 0; x < World.inst.GridWidth; ++x)
		{
			for (int z = 0; z < World.inst.GridHeight; ++z)
			{
				TickGrowthForCell(x, z);
			}
		}
	}

	void Update () 
	{
		if(GameState.inst.CurrMode != GameState.inst.playingMode)
		{
			return;
		}

		float deltaTime = Time.deltaTime * Player.inst.timeScale;

		updateTimer += deltaTime;
		float num = World.inst.GridWidth * World.inst.GridHeight;
		// Adds this frame's cells to the budget, clamped to between 1 and 50. For example, a 100
		// by 100 grid with an interval of 1 and a frame of 0.016 s gives 160, which is capped at
		// 50.
		cellsPerTick += Mathff.Clamp(num / updateInterval * deltaTime, 1f, 50f);
		// Clamping keeps the cursor inside the grid if the grid is now smaller than the cursor
		// position.
		tickX = Mathf.Clamp(tickX, 0, World.inst.GridWidth - 1);
		tickZ = Mathf.Clamp(tickZ, 0, World.inst.GridHeight - 1);

		// Trees only spread when the weather is not clear; during clear weather the budget is
		// dropped.
		if (Weather.inst.currentWeather != Weather.WeatherType.Clear)
		{
			// The loop runs while the budget is above zero, so a budget of 1.3 processes two cells
			// and carries -0.7 into the next frame.
			while (cellsPerTick > 0)
			{
				TickGrowthForCell(tickX, tickZ);
				cellsPerTick -= 1;
				tickZ++;
				if (tickZ >= World.inst.GridHeight)
				{
					tickX++;
					tickZ = 0;
				}
				if (tickX >= World.inst.GridWidth)
				{
					tickX = 0;
					tickZ = 0;
				}
			}
		}
		else
		{
			cellsPerTick = 0;
		}
	}

	public void GenerateTrees()
	{
		growTrees = false;
		float offset = SRand.value;
		// Initial seeding stops 200 trees short of MaxTreesOnMap, leaving room for later growth.
		int buffer = 200;

		for (int i = 0; i < World.inst.GridWidth; ++i)
		{
			for (int j = 0; j < World.inst.GridHeight; ++j)
			{
				Cell cell = World.inst.GetCellData(i, j);
				if (IsValidForTreePlanting(cell) == false)
					continue;
				if (TreeSystem.inst.GetTreeCount() >= MaxTreesOnMap - buffer)
					continue;

				float scale = SRand.Range(4, 6);
				float perlin = Mathf.PerlinNoise(offset + ((float)i / World.inst.GridWidth) * scale, offset + ((float)j / World.inst.GridHeight) * scale);
				float perlin2 = Mathf.PerlinNoise(offset + ((float)i / World.inst.GridWidth) * scale / 2, offset + ((float)j / World.inst.GridHeight) * scale / 2);
				// Where the coarser noise is high the cell gets no trees, which cuts clearings
				// into the forest.
				if (perlin2 > 0.55f)
				{
					perlin = 0f;
				}
				if (perlin > 0.5f)
				{
					int trees = SRand.Range(1, MaxTreesPerTile);
					if (perlin > 0.65f)
					{
						trees = MaxTreesPerTile;
					}
					for (int i2 = 0; i2 < trees; i2++)
					{
						TreeSystem.inst.PlaceTree(cell);
					}
				}
			}
		}

		// Runs while growTrees is still false, so this pass places trees rather than growing them.
		TickGrowth();
		growTrees = true;
	}
}
