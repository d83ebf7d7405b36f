/*
 * An aqueduct tile that chooses a straight, elbow, three-way or four-way mesh, and a rotation,
 * from which of its four grid neighbours connect. A neighbour connects if it holds a water-system
 * user or passes the placement mode's test. Whenever an aqueduct is placed, built, enabled or
 * disabled, RefreshSurroundingRotation makes every aqueduct in the surrounding 3x3 block
 * re-evaluate, itself included. HasWater and IsConnected are plain settable flags: Tick mirrors
 * HasWater onto the water cube, and GetError turns the two flags into a status message.
 */
using UnityEngine;
using I2.Loc;


public class Aqueduct : Tickable, IOutputInfo, IWaterSystemUser
{
	

	public GameObject waterCube;
	public float affectedRadius;

	public Transform AqueductStraight;
	public Transform AqueductElbow;
	public Transform AqueductIntersection3;
	public Transform AqueductIntersection4;

	public Transform WaterStraight;
	public Transform WaterElbow;
	public Transform WaterIntersection3;
	public Transform WaterIntersection4;

	public MeshCollider aqueductMeshCollider;
	public MeshFilter aqueductMeshFilter;
	public MeshFilter waterMeshFilter;	

	Transform curAqueductTransform;
	Transform curWaterTransform;

	/// <summary>
	/// Chosen once in OnInit; when set, a straight piece with a single connection is mirrored on x.
	/// </summary>
	private bool doRandom180;

    /// <summary>
    /// aqueductHash is used to find aqueducts in neighbouring cells.
    /// </summary>
    static int aqueductHash = "aqueduct".GetHashCode();
    static int noriaHash = "noria".GetHashCode();
    static int reservoirHash = "reservoir".GetHashCode();
    static int bathhouseHash = "bathhouse".GetHashCode();

	void OnInit()
	{
		TrySetAqueductMesh(AqueductStraight);
		TrySetWaterMesh(WaterStraight);
		curAqueductTransform = AqueductStraight;
		curWaterTransform = WaterStraight;
		doRandom180 = SRand.Range(0, 100) > 50;
		// The water cube uses the shared material for this building's land mass.
		waterCube.GetComponent<MeshRenderer>().material = World.GetUniMaterialFor(GetComponent<Building>().LandMass());
	}

	public override void OnEnableInternal()
	{
		base.OnEnableInternal();
		// Neighbours re-pick their shape when this aqueduct is enabled or disabled.
		RefreshSurroundingRotation();
	}

	public override void OnDisableInternal()
	{
		base.OnDisableInternal();
		RefreshSurroundingRotation();
	}

	private bool shouldIrrigate;
	/// <summary>
	/// Backed by shouldIrrigate, which Tick copies onto the water cube's active state.
	/// </summary>
	public bool HasWater { get { return shouldIrrigate; } set { shouldIrrigate = value; } }
	public bool IsConnected { get; set; }
	public bool IsVisited { get; set; }


	Building _b;

	/// <summary>
	/// Fetches the Building component on first access and caches it.
	/// </summary>
	Building b
	{
		get
		{
			return _b ?? (_b = GetComponent<Building>());
		}
	}

	void OnBuildingPlacement()
	{
		RefreshSurroundingRotation();
	}

	void OnBuilt()
	{
		// Completion re-runs the player's irrigation, then refreshes the shapes in the 3x3 block.
		Player.inst.irrigation.UpdateIrrigation();

		RefreshSurroundingRotation();
	}

	
		
	void Start()
	{
		// Water stays hidden until Tick sees HasWater set.
		waterCube.SetActive(false);
	}

	public override void Tick(float dt)
	{
		base.Tick(dt);
		// The cube is toggled only when its state differs, not on every tick.
		if (waterCube.activeSelf != shouldIrrigate)
		{
			waterCube.SetActive(shouldIrrigate);
		}
	}

	void RefreshSurroundingRotation()
	{
		Building b = GetComponent<Building>();

		Cell c = b.GetCell();

		// Without a cell there is no grid position to refresh around.
		if (c == null)
		{
			return;
		}

		int gx;
		int gz;
		World.inst.ToGridCoord(c.Center, out gx, out gz);
		// Covers the 3x3 block centred on this tile.
		World.inst.ForEachTile(gx-1, gz-1, gx+1, gz+1, delegate(int tx, int tz, Cell cx)
		{
			Building bldg = cx.StructureFind(aqueductHash);
			if (bldg != null)
			{
				bldg.GetComponent<Aqueduct>().UpdateRotation();
			}
		});
	}
		
	void TrySetAqueductMesh(Transform prefab)
	{
		// Meshes are swapped only on change, and the collider gets the same mesh as the visible
		// aqueduct.
		if (curAqueductTransform != prefab)
		{
			curAqueductTransform = prefab;
			aqueductMeshFilter.mesh = prefab.GetComponent<MeshFilter>().sharedMesh;
            aqueductMeshCollider.sharedMesh=prefab.GetComponent<MeshFilter>().sharedMesh;
		}
	}

	void TrySetWaterMesh(Transform prefab)
	{
		if (curWaterTransform != prefab)
		{
			curWaterTransform = prefab;
			waterMeshFilter.mesh = prefab.GetComponent<MeshFilter>().sharedMesh;
		}
	}
	
	public void UpdateRotation()
	{
		UpdateRotationForAqueduct();
		GetComponent<Building>().UpdateShaderHeight();

	}

	/// <summary>
	/// A null cell, such as one off the grid, never connects. Otherwise a cell connects if any
	/// structure on it is a water-system user, or if the current placement mode's
	/// TestAqueductConnection accepts it.
	/// </summary>
	public static bool ShouldConnect(Cell c)
	{
		if (c != null)
		{
			if (c.StructureFind<IWaterSystemUser>() != null)
			{
				return true;
			}

			if (GameUI.inst.CurrPlacementMode.TestAqueductConnection(c))
			{
				return true;
			}
		}
		return false;
	}

	void GetAdjacencyInfo(out bool north, out bool south, out bool east, out bool west, out int count)
	{
		int gx, gz;
		World.inst.ToGridCoord(transform.position, out gx, out gz);
		// The names map +x to north and -x to south, +z to east and -z to west; the angles in
		// UpdateRotationForAqueduct follow this mapping.
		north = ShouldConnect(World.inst.GetCellData(gx + 1, gz));
		south = ShouldConnect(World.inst.GetCellData(gx - 1, gz));
		east = ShouldConnect(World.inst.GetCellData(gx, gz + 1));
		west = ShouldConnect(World.inst.GetCellData(gx, gz - 1));
		count = 0;
		if (north) count++;
		if (south) count++;
		if (east) count++;
		if (west) count++;
  }

	void UpdateRotationForAqueduct()
	{
        int count;
		bool north, south, east, west;
		GetAdjacencyInfo(out north, out south, out east, out west, out count);
		
		// Clears any earlier mirroring before the new shape is chosen.
		transform.GetChild(0).localScale = Vector3.one;

		if (count == 0)
		{
			TrySetAqueductMesh(AqueductStraight);
			TrySetWaterMesh(WaterStraight);
		}
		else if (count == 1)
		{
			TrySetAqueductMesh(AqueductStraight);
			TrySetWaterMesh(WaterStraight);
			// A lone neighbour on the x axis (north or south) turns the straight piece 90 degrees;
			// a neighbour on z leaves it at 0.
			transform.GetChild(0).rotation = Quaternion.Euler(0, (north || south) ? 90 : 0, 0);

			if (doRandom180)
			{
				Vector3 scale = transform.GetChild(0).localScale;
				scale.x = -1;
				transform.GetChild(0).localScale = scale;
			}
		}
		else if (count == 2)
		{
			// An opposite pair keeps a straight piece, e.g. north and south gives 90 degrees.
			if ((north && south)
			    || (east && west))
			{
				TrySetAqueductMesh(AqueductStraight);
				TrySetWaterMesh(WaterStraight);
				transform.GetChild(0).rotation = Quaternion.Euler(0, (north && south) ? 90 : 0, 0);
			}
			else
			{
				// Any other pair is a corner, and each of the four corners has its own quarter
				// turn.
				TrySetAqueductMesh(AqueductElbow);
				TrySetWaterMesh(WaterElbow);
				if (north && east)
				{
					transform.GetChild(0).rotation = Quaternion.Euler(0, 90, 0);
				}
				else if (east && south)
				{
					transform.GetChild(0).rotation = Quaternion.Euler(0, 0, 0);
				}
				else if (south && west)
				{
					transform.GetChild(0).rotation = Quaternion.Euler(0, 270, 0);
				}
				else if (west && north)
				{
					transform.GetChild(0).rotation = Quaternion.Euler(0, 180, 0);
				}
			}
		}
		else if (count == 3)
		{
			// With three neighbours, exactly one test below matches, and the missing side sets the
			// angle, e.g. west missing gives 90.
			TrySetAqueductMesh(AqueductIntersection3);
			TrySetWaterMesh(WaterIntersection3);
			if (north && east && south)
			{transform.GetChild(0).rotation = Quaternion.Euler(0, 90, 0);}
			if (east && south && west)
			{transform.GetChild(0).rotation = Quaternion.Euler(0, 0, 0);}
			if (south && west && north)
			{transform.GetChild(0).rotation = Quaternion.Euler(0, 270, 0);}
			if (west && north && east)
			{transform.GetChild(0).rotation = Quaternion.Euler(0, 180, 0);}
		}
		else
		{
			// With four neighbours, rotation is left unchanged.
			TrySetAqueductMesh(AqueductIntersection4);
			TrySetWaterMesh(WaterIntersection4);
		}

		// The child is placed at a (0.5, 0, 0.5) offset within the tile.
		transform.GetChild(0).localPosition = new Vector3(0.5f, 0, 0.5f);
	}

	/// <summary>
	/// Only GetError produces text; the other output fields are empty.
	/// </summary>
	public string GetTitle()
	{
		return string.Empty;
	}
	public string GetNum()
	{
		return string.Empty;
	}
	public string GetExplanation(Assets.OutputTileUI outputTile)
	{
		return string.Empty;
	}

	public string GetUnit()
	{
		return string.Empty;
	}

	/// <summary>
	/// Not being connected takes priority; connected without water gives the second message;
	/// otherwise the result is empty.
	/// </summary>
	public  string GetError()
	{
		if (!IsConnected)
		{
			return ScriptLocalization.WaterAccessNotConnected;
		}
		if (IsConnected && !HasWater)
		{
			return ScriptLocalization.WaterAccessConnectedNotClose;
		}
		
		return string.Empty;
	}

	public bool ShowStaffDeficiencyMessage()
	{
		return false;
	}
}
