/*
 * Plans an AI kingdom's town on a grid that mirrors the world. Rectangular stamps of building
 * slots are placed near a point, ringed with planned road cells, and later filled with real
 * buildings. Setup sizes the grid and indexes which stamp types offer each slot name and block
 * type; PlaceNewBlock* use those indexes and FindLocationForLayoutBlock, and PlaceBlock writes the
 * stamp into the cells. BuildNew and PositionBuilding fit buildings into free slots, and
 * BuildOutRoad links them to existing roads through road-tile intentions. The save data keeps
 * blocks and road flags and rebuilds cell references on load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AILayout
{
	private int width;
	private int height;
	public Vector3 KingdomStart;

	public int LandMass;
	/// <summary>
	/// Row-major grid of width*height cells; the cell at (x, z) is at index x + z * width.
	/// </summary>
	public AICell[] cells;

	private List<AILayoutBlock> layoutBlocks;

	public AIIntentionManager IntentionManager;

	public AILayout() { }

	/// <summary>
	/// Maps a slot's uniqueName to the stamp types that contain it, while the next field maps a
	/// block type to stamp types; both are filled only during Setup.
	/// </summary>
	private Dictionary<string, List<Type>> uniqueBuildingLookup = new Dictionary<string, List<Type>>();
	private Dictionary<AIBuildingBlockType, List<Type>> blockTypeLookup = new Dictionary<AIBuildingBlockType, List<Type>>();
	/// <summary>
	/// Reused buffer for four neighbours in PlaceInitialThings; its entries may be null.
	/// </summary>
	private Cell[] scratchCells = new Cell[4];

	public void Setup(int width, int height, int landmass, Vector3 kingdomStart,
		AIIntentionManager intentionManager)
	{
		LandMass = landmass;
		KingdomStart = kingdomStart;
		this.IntentionManager = intentionManager;
		// Dictionary.Add throws if this landmass already has a kingdom registered.
		AIKingdom.aiOnLandmass.Add(landmass, this.IntentionManager.Kingdom);
		layoutBlocks = new List<AILayoutBlock>();
		this.width = width; this.height = height;
		cells = new AICell[width * height];
		for (int z = 0; z < height; z++)
		{
			for (int X = 0; X < width; X++)
			{
				cells[X + z * width] = new AICell
				{
					x = X,
					z = z,
					Road = false,

				};
			}
		}

		// Only the stamps processed here can be chosen by name or type; other stamp classes, such
		// as the quarry and iron mine, are placed directly.
		ProcessBlockData(new AL_ResidentialStamp3x3());
		ProcessBlockData(new AL_ResidentialStamp2x4());
		ProcessBlockData(new AL_ResidentialStamp4x2());
		{
			ProcessBlockData(new AL_FoodStamp3x3());
			ProcessBlockData(new AL_FoodStamp3x6());
			ProcessBlockData(new AL_FoodStamp6x3());
		}
		{ 
			ProcessBlockData(new AL_CivicBlock3x3());
			ProcessBlockData(new AL_CivicBlock3x6());
			ProcessBlockData(new AL_CivicBlock6x3());
		}
		ProcessBlockData(new AL_KeepStamp1());
		ProcessBlockData(new AL_ForesterStamp());
	}

	/// <summary>
	/// Registers the block's type once per slot name and once per slot type; e.g. AL_KeepStamp1
	/// adds its type under "keep" and under None, since named slots get type None.
	/// </summary>
	private void ProcessBlockData(AILayoutBlock block)
	{
		for (int i = 0; i < block.buildingTransforms.Count; i++)
		{
			string test = block.buildingTransforms[i].uniqueName;
			if (!uniqueBuildingLookup.ContainsKey(test))
			{
				uniqueBuildingLookup.Add(test, new List<Type>());
			}
			if (!uniqueBuildingLookup[test].Contains(block.GetType()))
			{
				uniqueBuildingLookup[test].Add(block.GetType());
			}

			AIBuildingBlockType type = block.buildingTransforms[i].type;
			if (!blockTypeLookup.ContainsKey(type))
			{
				blockTypeLookup.Add(type, new List<Type>());
			}
			if (!blockTypeLookup[type].Contains(block.GetType()))
			{
				blockTypeLookup[type].Add(block.GetType());
			}
		}
	}

	/// <summary>
	/// Returns null for any coordinate outside the grid, which callers use to skip edge cells.
	/// </summary>
	public AICell GetCell(int x, int z)
	{
		if (x >= 0 && x < width && z >= 0 && z < height)
		{
			return cells[x + z * width];
		}
		return null;
	}
	public AICell GetCell(Cell cell)
	{
		return GetCell(cell.x, cell.z);
	}

	public void PlaceNewBlockContainingUniqueName(string uniqueName)
	{
		PlaceNewBlockContainingUniqueName(uniqueName, KingdomStart);
	}

	public void PlaceNewBlockContainingUniqueName(string uniqueName, Vector3 pos)
	{
		// An unknown name logs an error and places nothing; a known name picks one of its stamp
		// types at random and creates it with its parameterless constructor.
		if (!uniqueBuildingLookup.ContainsKey(uniqueName))
		{
			Debug.LogError("PlaceNewBlock: Doesn't have building type " + uniqueName);
			return;
		}
		Type buildingType = uniqueBuildingLookup[uniqueName][Extensions.Random0toN(uniqueBuildingLookup[uniqueName].Count)];
		AILayoutBlock block = (AILayoutBlock)Activator.CreateInstance(buildingType);

		// Whether placement succeeded is not returned; BuildNew finds out by searching for a free
		// slot again.
		PlaceNewBlock(block, pos);
	}

	public bool PlaceNewBlockOfType(AIBuildingBlockType type, Vector3 pos, out AILayoutBlock placedBlock)
	{
		// Any is resolved to Civic, Residential or Food before the lookup, because no stamp
		// registers slots of type Any.
		if (type == AIBuildingBlockType.Any)
		{
			switch (SRand.Range(0, 3))
			{
				case 0:
					type = AIBuildingBlockType.Civic;
					break;
				case 1:
					type = AIBuildingBlockType.Residential;
					break;
				case 2:
					type = AIBuildingBlockType.Food;
					break;
			}
		}
		// placedBlock is assigned even if PlaceNewBlock then finds no location.
		Type buildingType = blockTypeLookup[type][Extensions.Random0toN(blockTypeLookup[type].Count)];
		placedBlock = (AILayoutBlock)Activator.CreateInstance(buildingType);
		return PlaceNewBlock(placedBlock, pos);
	}

	public bool PlaceNewBlock(AILayoutBlock block, Vector3 pos)
	{
		int locationX = 0;
		int locationZ = 0;
		// The float position is cast to int, which truncates toward zero.
		if(FindLocationForLayoutBlock(block, (int) pos.x, (int)pos.z, out locationX, out locationZ))
		{
			PlaceBlock(locationX, locationZ, block);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Does not test for overlap; callers normally get X and Z from FindLocationForLayoutBlock.
	/// Every slot cell must lie inside the grid, because those lookups are not checked for null.
	/// </summary>
	public void PlaceBlock(int X, int Z, AILayoutBlock layoutBlock, bool outlineInRoads = true)
	{
		layoutBlock.posX = X;
		layoutBlock.posZ = Z;

		for (int i = 0; i < layoutBlock.buildingTransforms.Count; i++)
		{
			AIBuildingMeta meta = layoutBlock.buildingTransforms[i];
			meta.parentPosX = X;
			meta.parentPosZ = Z;
			for (int z = 0; z < meta.sizeZ; z++)
			{
				for (int x = 0; x < meta.sizeX; x++)
				{
					AICell cell = GetCell(X + x + meta.offsetX, Z + z + meta.offsetZ);
					// Slot cells lose any planned road, and the last block written over a cell
					// owns it.
					cell.Road = false;
					cell.blockReference = layoutBlock;
					cell.buildingMeta = meta;
				}
			}
		}

		layoutBlocks.Add(layoutBlock);


		// Marks the one-cell border around the block as road wherever no slot sits there; a 3x3
		// block at (10,10) gets the 16 border cells from (9,9) to (13,13).
		if(outlineInRoads)
		{
			for (int z = -1; z < layoutBlock.sizeZ + 1; z++)
			{
				for (int x = -1; x < layoutBlock.sizeX + 1; x++)
				{
					AICell cell = GetCell(X + x, Z + z);
					if (cell == null)
					{
						continue;
					}
					if (x == -1 || z == -1 || 
						x == layoutBlock.sizeX  || z == layoutBlock.sizeZ)
					{
						cell.Road = (cell.buildingMeta == null ? true : false);
					}
				}
			}
		}
	}

	public int GetLandMass()
	{
		return LandMass;
	}

	public void PlaceInitialThings()
	{
		// The keep is built first and its ring roads are queued by PlaceAllRoads; the quarry and
		// mine stamps placed afterwards mark their road rings in the grid without queuing them
		// here.
		Building keepBuilding = BuildNew("keep", KingdomStart);
		Player.inst.SetupInitialWorkers(keepBuilding.GetComponent<Keep>());
		PlaceAllRoads();
		World.inst.ForEachTile(0, 0, width, height,

			(int x, int z, Cell cell) =>
			{
				if (cell.landMassIdx != LandMass)
				{
					return;
				}
				// Each stone or iron tile stamps a 1x1 slot on up to two of its orthogonal
				// neighbours that hold no resource.
				if (cell.Type == ResourceType.Stone)
				{
					World.inst.GetNeighborCells(cell, ref scratchCells);
					int stoneRequestRemaining = 2;
					for (int i = 0; i < 4; i++)
					{
						if (scratchCells[i] != null && scratchCells[i].Type == ResourceType.None && stoneRequestRemaining > 0)
						{
							PlaceBlock(scratchCells[i].x, scratchCells[i].z, new AL_QuarryStamp());
							stoneRequestRemaining--;
						}
					}
				}
				if (cell.Type == ResourceType.IronDeposit) {
					World.inst.GetNeighborCells(cell, ref scratchCells);
					int ironRequestRemaining = 2;
					for (int i = 0; i < 4; i++)
					{
						if (scratchCells[i] != null && scratchCells[i].Type == ResourceType.None && ironRequestRemaining > 0)
						{
							PlaceBlock(scratchCells[i].x, scratchCells[i].z, new AL_IronmineStamp());
							ironRequestRemaining--;
						}
					}
				}
			} );
	}
	

	public Building BuildNew(string uniqueName)
	{
		return BuildNew(uniqueName, KingdomStart);
	}

	public Building BuildNew(string uniqueName, Vector3 tryPos)
	{
		// Reuses the first free slot with this name in block order, and places a new block near
		// tryPos only if none exists.
		AIBuildingMeta location = FindMetaBuildingOfUniqueName(uniqueName);
		if (location == null)
		{
			PlaceNewBlockContainingUniqueName(uniqueName, tryPos);

			location = FindMetaBuildingOfUniqueName(uniqueName);
			if (location == null)
			{
				return null;
			}
		}

		Building building = null;
		Cell placedCell = PlaceBuilding(location, uniqueName, out building);

		// The slot is marked constructed only when the building was positioned and placed;
		// otherwise null is returned and the slot stays free.
		if (placedCell != null)
		{
			location.constructed = true;
			return building;
		}
		return null;
	}
	
	/// <summary>
	/// Unlike the name searches, this skips only constructed slots, so slots in development or
	/// marked invalid can still be returned.
	/// </summary>
	public AIBuildingMeta FindMetaBuildingOfType(AIBuildingBlockType type)
	{
		for(int i = 0; i < layoutBlocks.Count; i++)
		{
			for(int j = 0; j < layoutBlocks[i].buildingTransforms.Count; j++)
			{
				AIBuildingMeta buildingCandidate = layoutBlocks[i].buildingTransforms[j];

				if(buildingCandidate.constructed == false && buildingCandidate.type == type)
				{
					return buildingCandidate;
				}
			}
		}
		return null;
	}

	public AIBuildingMeta FindMetaBuildingOfUniqueNameClosest(string uniqueName, Vector3 position)
	{
		AIBuildingMeta closestMeta = null;
		float distMin = float.MaxValue;
		for (int i = 0; i < layoutBlocks.Count; i++)
		{
			for (int j = 0; j < layoutBlocks[i].buildingTransforms.Count; j++)
			{
				AIBuildingMeta buildingCandidate = layoutBlocks[i].buildingTransforms[j];
				if ((buildingCandidate.constructed == false && buildingCandidate.inDevelopment==false && buildingCandidate.invalid==false) && buildingCandidate.uniqueName == uniqueName)
				{
					// Distance is measured to the slot's lower corner at height zero, and ties
					// keep the earlier slot.
					float dist = Vector3.Distance(position, new Vector3(buildingCandidate.PosX, 0, buildingCandidate.PosZ));
					if(dist < distMin)
					{
						distMin = dist;
						closestMeta = buildingCandidate;
					}
				}
			}
		}
		return closestMeta;
	}

	public AIBuildingMeta FindMetaBuildingOfUniqueName(string uniqueName)
	{
		for (int i = 0; i < layoutBlocks.Count; i++)
		{
			for (int j = 0; j < layoutBlocks[i].buildingTransforms.Count; j++)
			{
				AIBuildingMeta buildingCandidate = layoutBlocks[i].buildingTransforms[j];
				if ((buildingCandidate.constructed == false && buildingCandidate.inDevelopment==false && buildingCandidate.invalid==false) && buildingCandidate.uniqueName == uniqueName)
				{
					return buildingCandidate;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Queues a road-tile intention for each road cell whose world cell has no resource and no
	/// trees; other road cells are left unqueued.
	/// </summary>
	public void PlaceAllRoads()
	{
		for (int i = 0; i < width * height; i++)
		{
			AICell cell = GetCell(i % width, i / width);
			Cell worldCell = cell.GetWorldCell();
			if (cell.Road && worldCell.Type == ResourceType.None && worldCell.TreeAmount == 0)
			{
				Intention_BuildRoadTile road = IntentionManager.AddIntention<Intention_BuildRoadTile>("build road tile");
				road.Init(worldCell);
				cell.Road = true;
			}
		}
	}

	public void DrawBoxThing(float x, float z, float sizeX, float sizeZ, Color color)
	{
		DebugEx.DrawBoxInfinite(new Vector3(x, drawHeight, z), new Vector3(x + sizeX, drawHeight, z + sizeZ), color);
	}

	/// <summary>
	/// Debug boxes rise by drawIncrement after each candidate so that overlapping outlines stay
	/// visible.
	/// </summary>
	float drawHeight = 0.1f;
	float drawIncrement = 0.001f;

	public bool FindLocationForLayoutBlock(AILayoutBlock block, int startX, int startZ, out int x, out int z)
	{
		bool drawDebug = false;
		drawHeight = 0.8f;
		drawIncrement = 0.01f;
		x = 0;
		z = 0;
		// Searches square rings around the start from radius 0 to 100, visiting only each ring's
		// border; radius 1 around (50,50) tries the 8 origins from (49,49) to (51,51) except the
		// centre.
		for (int offset = 0; offset <= 100; offset++)
		{
			int minX = startX - offset;
			int minZ = startZ - offset;
			int maxX = startX + offset;
			int maxZ = startZ + offset;
			for(int Z = minZ; Z <= maxZ; Z++)
			{
				for(int X = minX; X <= maxX; X++)
				{
					if(X != minX && Z != minZ && X != maxX && Z != maxZ)
					{
						continue;
					}
					bool containsValid = true;
					if (drawDebug)
					{
						DrawBoxThing(X, Z, block.sizeX, block.sizeZ, Color.blue);
					}
					// The candidate is the block's lower corner, and every covered cell must be in
					// the grid, not a planned road, unclaimed by a block, and not deep water.
					for (int Y = 0; Y < block.sizeZ; Y++)
					{
						for (int X2 = 0; X2 < block.sizeX; X2++)
						{
							AICell cell = GetCell(X + X2, Z + Y);

							if (cell == null || cell.Road || cell.blockReference != null || 
								cell.GetWorldCell() == null || cell.GetWorldCell().deepWater)
							{
								containsValid = false;
								if (drawDebug)
								{
									if (cell.Road == true)
									{
										DrawBoxThing(X + X2, Z + Y, 1, 1, Color.cyan);
									}
									if (cell.blockReference != null)
									{
										DrawBoxThing(X + X2, Z + Y, 1, 1, Color.red);
									}
									if (cell.GetWorldCell() == null || cell.GetWorldCell().deepWater)
									{
										DrawBoxThing(X + X2, Z + Y, 1, 1, Color.green);
									}
								}
								break;
							}
						}
						if(!containsValid)
						{
							break;
						}
					}
					drawHeight += drawIncrement;
					if (containsValid)
					{
						// The stamp's own test runs last, and the first candidate passing it wins,
						// so nearer rings are tried first.
						if(block.BlockValidityTest(X, Z))
						{
							x = X; z = Z;
							return true;
						}
					}
				}
			}
			
		}
		if (drawDebug)
		{
			drawHeight++;
		}
		return false;
	}

	private Cell PlaceBuilding(AIBuildingMeta bm, string uniqueName, out Building building)
	{
		// The instance is destroyed if no position fits; on success, the road is built out before
		// Init and World.Place run.
		building = UnityEngine.Object.Instantiate<Building>(GameState.inst.GetPlaceableByUniqueName(uniqueName));
		Cell pos = PositionBuilding(bm, ref building);
		if (pos != null)
		{
			BuildOutRoad(building);
			building.Init();
			World.inst.Place(building);
		}
		else
		{
			UnityEngine.Object.Destroy(building.gameObject);
		}
		return pos;
	}

	private Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Quaternion angles)
	{
		Vector3 dir = point - pivot; // get point direction relative to pivot
		dir = angles * dir; // rotate it
		point = dir + pivot; // calculate rotated point
		return point; // return it
	}

	public Cell PositionBuilding(AIBuildingMeta bm, ref Building b)
	{
		// Tries each slot cell as the building's position, skipping those past the grid's upper
		// edges, with up to four rotations per cell.
		for (int z = 0; z < bm.sizeZ; z++)
		{
			for (int x = 0; x < bm.sizeX; x++)
			{
				b.transform.position = new Vector3(bm.PosX + x, 0, bm.PosZ + z);
				if (b.transform.position.x >= width || b.transform.position.z >= height)
				{
					continue;
				}
				GameUI.inst.CurrPlacementMode.RotateBuildingObjAuto(b, b.transform.position);

				for (int az = 0; az < 4; az++)
				{
					if (World.inst.CanPlace(b, true, true) == CellTest.Valid)
					{
						bool contained = true;
						// Accepts a pose only if CanPlace passes and every tile of the building
						// lies inside the slot; e.g. a 2x2 slot at (5,7) admits tiles with x from
						// 5 to 6 and z from 7 to 8.
						b.ForEachTileInBounds((int X, int Z, Cell cell) =>
						{
							bool containsInMeta = false;
							for (int iz = 0; iz < bm.sizeZ; iz++)
							{
								for (int ix = 0; ix < bm.sizeX; ix++)
								{
									containsInMeta |= (X == ix + bm.PosX && Z == iz + bm.PosZ);
								}
							}
							if (!containsInMeta)
							{
								contained = false;
							}
						});
						if (contained == true)
						{
							return World.inst.GetCellData(bm.PosX + x, bm.PosZ + z);
						}
					}
					GameUI.inst.RotateBuilding(b, true);
				}
			}
		}
		return null;
	}

	public void BuildOutRoad(Building building, AIIntention parent = null)
	{
		float closestRoadDist = float.MaxValue;
		bool isRoadMatch = false;
		Cell endCell = null;
		// The path starts at a world cell holding a road surface structure, found by searching
		// around the building's cell.
		Cell startCell = World.inst.FindMatchingSurroundingCell(building.GetCell(), false, 100, c =>
		{
			return c.StructureMatch(true, Cell.StructureType.SurfaceStructure, new int[] { World.roadHash });
		});
		if (startCell != null)
		{
			// The end is chosen among cells in the 7x7 square around any building tile that hold
			// no resource or hold trees. A planned road cell replaces any non-road choice
			// regardless of distance. After that, only road cells closer to the start can replace
			// it; before that, the closest cell wins.
			building.ForEachTileInBounds((int X, int Z, Cell cell) =>
			{
			for (int zO = -3; zO <= 3; zO++)
				{
					for (int xO = -3; xO <= 3; xO++)
					{
						AICell aiCell = GetCell(cell.x + xO, cell.z + zO);
						if (aiCell == null)
						{
							continue;
						}
						if (aiCell.GetWorldCell().Type == ResourceType.None || aiCell.GetWorldCell().TreeAmount > 0)
						{
							float dist = Vector3.Distance(startCell.Position, new Vector3(aiCell.x, 0, aiCell.z));
							if (!aiCell.Road && isRoadMatch)
							{
								continue;
							}
							if (dist < closestRoadDist || (aiCell.Road && !isRoadMatch))
							{
								closestRoadDist = dist;
								endCell = aiCell.GetWorldCell();
								isRoadMatch |= aiCell.Road;
							}
						}
					}
				}
			});
		} else
		{
			Debug.LogWarning($"Couldn't find road start for building '{building.name}'");
		}

		if (endCell == null)
		{
			Debug.LogWarning($"Couldn't find road end for building '{building.name}'");
		}
		if (startCell != null && endCell != null)
		{
			// Each path cell not already occupied gets a road-tile intention, as a sub-intention
			// when a parent is given, and is marked as road.
			FindRoadPath(startCell, endCell, ref scratch);
			for (int i = 0; i < scratch.Count; i++)
			{
				Cell road = World.inst.GetCellData(scratch[i]);
				if (road.OccupyingStructure.Count == 0)
				{
					if (parent != null)
					{
						Intention_BuildRoadTile roadType = parent.AddSubIntention<Intention_BuildRoadTile>("build road tile");
						roadType.Init(road);
					}else
					{
						Intention_BuildRoadTile roadType = IntentionManager.AddIntention<Intention_BuildRoadTile>("build road tile");
						roadType.Init(road);
					}

					GetCell(road).Road = true;
				}
			}
		}
	}

	public void RemoveBuilding(Building b, bool reclaimResources)
	{
		// Clears the slot flags under every tile of the building so the slot can be chosen again,
		// then demolishes the building.
		b.ForEachTileInBounds((int X, int Z, Cell cell) =>
		{
			GetCell(X, Z).buildingMeta.constructed = false;
			GetCell(X, Z).buildingMeta.inDevelopment = false;
			GetCell(X, Z).buildingMeta.invalid = false;
		});
		World.inst.DemolishBuilding(b, reclaimResources);
	}
	public void FindRoadPath(Cell startCell, Cell endCell, ref List<Vector3> path)
	{
		World.inst.FindPath(startCell, endCell, ref path, RoadBlocksPathTest, RoadBlocksPathTest, applyExtraCost, 2, false, false);
	}

	/// <summary>
	/// Blocks cells that hold a slot or any resource, so roads route around planned buildings.
	/// </summary>
	public bool RoadBlocksPathTest(Cell c, int teamId)
	{
		return GetCell(c).buildingMeta != null || c.Type != ResourceType.None;
	}

	public int applyExtraCost(Cell c, int teamId)
	{
		// As a step cost this favours cells already planned as road, by 1 against 30.
		return GetCell(c).Road ? 1 : 30;
	}

	public void DrawDebug()
	{
		for (int i = 0; i < width * height; i++)
		{
			AICell cell = GetCell(i % width, i / width);
			bool draw = false;
			Color color = Color.white;
			if (cell.Road)
			{
				color = Color.yellow;
				draw = true;
			}
			// Roads show yellow unless a slot is present, in which case the slot's type picks the
			// colour.
			if (cell.buildingMeta != null)
			{
				if (cell.buildingMeta.type == AIBuildingBlockType.Civic)
				{
					color = Color.blue;
				}
				if (cell.buildingMeta.type == AIBuildingBlockType.Food)
				{
					color = Color.green;
				}
				if (cell.buildingMeta.type == AIBuildingBlockType.Residential)
				{
					color = Color.red;
				}
				if (cell.buildingMeta.type == AIBuildingBlockType.Any)
				{
					color = Color.black;
				}
				draw = true;
			}
			if (draw)
			{
				DebugEx.DrawBox(new Vector3(cell.x + .05f, 0.25f, cell.z + .05f), new Vector3(cell.x+.95f, 0.25f, cell.z + .95f), color);
			}
		}
		for(int i = 0; i < layoutBlocks.Count; i++)
		{
			AILayoutBlock block = layoutBlocks[i];
			DebugEx.DrawBox(new Vector3(block.posX, 0, block.posZ), new Vector3(block.posX + block.sizeX, 0, block.posZ + block.sizeZ), Color.white);
		}
	}


	internal bool PositionBuilding(Building pendingBuilding, AIBuildingBlockType blockType, Vector3 idealPosition)
	{
		bool isSquare = pendingBuilding.size.x == pendingBuilding.size.z;
		// Walks diamond rings of Manhattan radius 1 to 100 around the ideal point; radius 1 visits
		// (1,0), (0,1), (-1,0) and (0,-1) in that order, so the ideal cell itself is never tried.
		for (int radius = 1; radius <= 100; radius++)
		{
			int offsetX = 0;
			int offsetZ = -radius;
			do
			{
				bool isAtRight = offsetX >= 0 && !(offsetX == 0 && offsetZ > 0);
				bool isAtBottom = offsetZ < 0 || (offsetZ == 0 && offsetX < 0);
				offsetX += isAtBottom ? 1 : -1;
				offsetZ += isAtRight ? 1 : -1;

				Cell potential = World.inst.GetCellData(idealPosition + new Vector3(offsetX, 0, offsetZ));
				// Cells off the map or on another landmass are skipped.
				if (potential == null || potential.landMassIdx != LandMass)
				{
					continue;
				}
				if (FitBuildingIntoBlocktype(pendingBuilding, blockType, potential, isSquare))
				{
					return true;
				}

			} while (offsetX != 0 || offsetZ != -radius);
		}

		AILayoutBlock placedBlock;
		// When no existing slot fits, a new block of the type is placed near the ideal point and
		// each of its cells is tried.
		if (PlaceNewBlockOfType(blockType, idealPosition, out placedBlock))
		{
			for (int i = 0; i < placedBlock.sizeZ; i++)
			{
				for (int j = 0; j < placedBlock.sizeX; j++)
				{
					Cell potential = World.inst.GetCellData(j + placedBlock.posX, i + placedBlock.posZ);
					if (potential == null)
					{
						continue;
					}
					if (FitBuildingIntoBlocktype(pendingBuilding, blockType, potential, isSquare))
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	internal bool FitBuildingIntoBlocktype(Building pendingBuilding, AIBuildingBlockType blockType, Cell c, bool isSquare)
	{
		float angle = 0;
		int currBlockSizeX = Mathf.RoundToInt(pendingBuilding.size.x);
		int currBlockSizeZ = Mathf.RoundToInt(pendingBuilding.size.z);
		for (int k = 0; k < (isSquare ? 1 : 4); k++)
		{
			bool isValid = true;
			// Footprint ranges run from 0 to size-1 for positive sizes and from size+1 to 0 for
			// negative ones; a 2x3 building covers X 0..1 and Z 0..2, then after one turn X 0..2
			// and Z -1..0.
			for (int Z = Mathf.Min(currBlockSizeZ + 1, 0); Z <= Mathf.Max(currBlockSizeZ - 1, 0); Z++)
			{
				for (int X = Mathf.Min(currBlockSizeX + 1, 0); X <= Mathf.Max(currBlockSizeX - 1, 0); X++)
				{
					Cell potentialSpot = World.inst.GetCellData(X + (int)c.Position.x, Z + (int)c.Position.z);
					if (potentialSpot == null)
					{
						// Off-map cells are skipped rather than failing the fit.
						continue;
					}
					AICell cell = GetCell(potentialSpot);

					// Every footprint cell must be a free, valid slot of the wanted type, or of
					// any type when Any is asked.
					if (cell.buildingMeta == null || (blockType != AIBuildingBlockType.Any && cell.buildingMeta.type != blockType) || cell.buildingMeta.constructed || cell.buildingMeta.inDevelopment || cell.buildingMeta.invalid)
					{
						isValid = false;
					}
				}
			}
			if (isValid)
			{
				pendingBuilding.transform.position = c.Position;
				GameUI.inst.RotateBuilding(pendingBuilding, angle);
				GameUI.inst.CurrPlacementMode.RotateBuildingObjAuto(pendingBuilding, c.Position);
				if (World.inst.CanPlace(pendingBuilding, true, true) != CellTest.Valid)
				{
					isValid = false;
				}
			}
			if (isValid)
			{
				return true;
			}
			// Each turn swaps the sizes and negates the new Z extent while the angle advances by
			// 90 degrees; square buildings try only one angle.
			if (!isSquare)
			{
				int tmp = currBlockSizeX;
				currBlockSizeX = currBlockSizeZ;
				currBlockSizeZ = -tmp;
				angle = Mathf.Repeat(angle + 90, 360);
			}
		}
		return false;
	}

	private List<Vector3> scratch = new List<Vector3>();

	[Serializable]
	public class AILayoutSaveData : SaveClass<AILayout, AILayoutSaveData>
	{
		public SerializableVector3 kingdomStart;
		public int landmass;
		public int width, height;
		public AILayoutBlock.SaveData[] layoutBlockData;
		public AICell.SaveData[] cellSaveData;

		public override AILayoutSaveData Pack(AILayout v)
		{
			kingdomStart = (SerializableVector3)v.KingdomStart;
			landmass = v.LandMass;
			width = v.width;
			height = v.height;
			layoutBlockData = new AILayoutBlock.SaveData[v.layoutBlocks.Count];
			for (int i = 0; i < v.layoutBlocks.Count; i++)
			{
				layoutBlockData[i] = new AILayoutBlock.SaveData().Pack(v.layoutBlocks[i]);
			}
			cellSaveData = new AICell.SaveData[v.cells.Length];
			for (int i = 0; i < v.cells.Length; i++)
			{
				cellSaveData[i] = new AICell.SaveData().Pack(v.cells[i]);
			}

			return this;
		}

		/// <summary>
		/// Setup runs first, so this also registers the kingdom in aiOnLandmass and recreates empty
		/// cells and lookups.
		/// </summary>
		public AILayout Unpack(AILayout v, AIKingdom kingdom)
		{
			v.Setup(width, height, landmass, (Vector3)kingdomStart, kingdom.IntentionManager);
			for (int i = 0; i < layoutBlockData.Length; i++)
			{
				// Blocks come back as plain AILayoutBlock objects, so stamp-specific validity
				// tests are not restored.
				v.layoutBlocks.Add(layoutBlockData[i].Unpack(new AILayoutBlock()));
			}
			for (int i = 0; i < v.cells.Length; i++)
			{
				AICell cell = v.cells[i];
				cellSaveData[i].Unpack(cell);
				// Rebuilds each cell's block and slot references by rectangle containment; where
				// rectangles overlap, the later block or slot in the list wins.
				for (int j = 0; j < v.layoutBlocks.Count; j++)
				{
					AILayoutBlock layoutBlock = v.layoutBlocks[j];
					if(cell.x >= layoutBlock.posX && cell.z >= layoutBlock.posZ &&
						cell.x < layoutBlock.posX + layoutBlock.sizeX && cell.z < layoutBlock.posZ + layoutBlock.sizeZ)
					{
						cell.blockReference = layoutBlock;
					}
					for (int k = 0; k < v.layoutBlocks[j].buildingTransforms.Count; k++)
					{
						AIBuildingMeta buildingMeta = v.layoutBlocks[j].buildingTransforms[k];
						if(cell.x >= buildingMeta.PosX && cell.z >= buildingMeta.PosZ &&
							cell.x < buildingMeta.PosX + buildingMeta.sizeX && cell.z < buildingMeta.PosZ + buildingMeta.sizeZ)
						{
							cell.buildingMeta = buildingMeta;
						}
					}
				}
			}
			return v;
		}

		/// <summary>
		/// Loading needs the kingdom's intention manager, so only the two-argument Unpack is
		/// supported.
		/// </summary>
		public override AILayout Unpack(AILayout obj)
		{
			throw new NotSupportedException("Unpack requires the owning kingdom");
		}
	}
}
