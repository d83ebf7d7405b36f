/*
 * Handles a garden tile that joins up with neighbouring road-like cells the way a road piece does,
 * and turns its surroundings into a happiness value. Start gives RadiusBonus this object's output
 * info and the GetHappiness delegate. OnInit subscribes to reservoir irrigation updates, and
 * OnDestroy unsubscribes. Being built, finishing a load or an irrigation change all run
 * RefreshBonuses, which reads irrigation first and then calls UpdateRotationForRoad. That method
 * picks the mesh, its rotation and the flower overlay, and recounts the adjacent-garden bonus.
 * Placement, disabling and building also ask Road to refresh the rotation of surrounding cells.
 */
using I2.Loc;
using Priority_Queue;
using System;
using UnityEngine;

public class Garden : Tickable, IWorkerUIDisplay, IOutputInfo
{
    /// <summary>
    /// Hash that IsGarden matches against a cell structure's unique name.
    /// </summary>
    private static int gardenHash = "garden".GetHashCode();


    public Transform Straight;
    public Transform Elbow;
    public Transform Intersection3;
    public Transform Intersection4;
    public Transform Intersection4_Special;

    public Mesh Straight_flowers;
    public Mesh Elbow_flowers;
    public Mesh Intersection3_flowers;
    public Mesh Intersection4_flowers;
    public Mesh Intersection4Special_flowers;
    /// <summary>
    /// Prefab whose mesh is shown at the moment; TrySetMesh compares against it to skip
    /// reassigning, and the flower mesh is chosen from it.
    /// </summary>
    Transform curr;

    public MeshFilter flowers;

    public int baseHappiness = 3;
    /// <summary>
    /// Counts gardens directly north, south, east or west, so it runs from 0 to 4, and it is only
    /// recomputed inside UpdateRotationForRoad.
    /// </summary>
    int adjacencyHappinessBonus;
    /// <summary>
    /// Either 0 or 1, because RefreshBonuses clamps the cell's irrigation coverage into that range.
    /// </summary>
    int irrigationBonus;

    public bool ShowCustomButton()
    {
        return false;
    }

    public bool ShowOpenClose()
    {
        return false;
    }

    public bool ShowDemolish()
    {
        return true;
    }

    public string CustomButtonTitle()
    {
        return string.Empty;
    }

    public string CustomButtonText()
    {
        return string.Empty;
    }

    public Sprite CustomButtonImage()
    {
        return null;
    }

    public void CustomButtonClicked()
    {

    }

    string IOutputInfo.GetError()
    {
        return null;
    }

    string IOutputInfo.GetUnit()
    {
        return string.Empty;
    }

    string IOutputInfo.GetTitle()
    {
        return string.Format(ScriptLocalization.ChurchTitle, GetHappiness());
    }

    string IOutputInfo.GetNum()
    {
        return string.Empty;
    }

    string IOutputInfo.GetExplanation(Assets.OutputTileUI tileOutput)
    {
        Building b = GetComponent<Building>();

        // The breakdown adds up to GetHappiness; for example, base 3, irrigated (+1) and two
        // neighbouring gardens (+2 / 4) give a title value of 6.
        string result = string.Format(I2.Loc.ScriptLocalization.TavernBaseHappiness, baseHappiness);
        result += Environment.NewLine;
        result += "<color=#AAAAFF>" + ScriptLocalization.TileInfoIrrigated + "</color> " + "+" + irrigationBonus.ToString() + Environment.NewLine;
        result += ScriptLocalization.GardenAdjacencyBonus + " " + "+" + adjacencyHappinessBonus + " / 4" + "\n";
        return result;
    }

    public bool ShowStaffDeficiencyMessage()
    {
        return false;
    }


    void Start()
    {
        curr = Straight;
        RadiusBonus rb = GetComponent<RadiusBonus>();
        rb.delegateOutputInfo = this;
        // RadiusBonus holds a delegate rather than a value, so it always sees the current bonus
        // fields.
        rb.happinessFunc = GetHappiness;
    }


    void OnInit()
    {
        Util.SetMesh(transform, Straight);
        curr = Straight;

        // Paired with the removal in OnDestroy; without it, the global irrigation event would keep
        // calling a destroyed garden.
        Player.inst.irrigation.OnReservoirIrrigationUpdated += Irrigation_OnIrrigationUpdated;
    }

    void OnBuilt()
    {
        Building b = GetComponent<Building>();
        // Neighbouring road pieces re-pick their shapes so that they now connect to this tile;
        // placement and OnDisable do the same so neighbours join up or let go.
        Road.RefreshSurroundingRotation(b);

        RefreshBonuses();
    }
    void OnBuildingPlacement()
    {
        Road.RefreshSurroundingRotation(GetComponent<Building>());
    }
    void OnDisable()
    {
        Road.RefreshSurroundingRotation(GetComponent<Building>());
    }

    void TrySetMesh(Transform prefab)
    {
        if (curr != prefab)
        {
            curr = prefab;
            // Copies the prefab's shared mesh into this object's first child MeshFilter instead of
            // swapping child objects.
            transform.GetComponentInChildren<MeshFilter>().mesh = prefab.GetComponent<MeshFilter>().sharedMesh;
        }
    }

    public void UpdateRotation()
    {
        UpdateRotationForRoad();
        GetComponent<Building>().UpdateShaderHeight();
    }

    void GetAdjacencyInfo(out bool north, out bool south, out bool east, out bool west, out int count)
    {
        int x, z;
        World.inst.ToGridCoord(transform.position, out x, out z);

        // North is +x and east is +z here, and lookups are clamped, so at the map edge the nearest
        // in-bounds cell is tested.
        north = Road.ShouldConnect(World.inst.GetCellDataClamped(x + 1, z));
        south = Road.ShouldConnect(World.inst.GetCellDataClamped(x - 1, z));
        east = Road.ShouldConnect(World.inst.GetCellDataClamped(x, z + 1));
        west = Road.ShouldConnect(World.inst.GetCellDataClamped(x, z - 1));

        count = 0;
        if (north)
            count += 1;
        if (south)
            count += 1;
        if (east)
            count += 1;
        if (west)
            count += 1;
    }

    void OnDestroy()
    {
        Player.inst.irrigation.OnReservoirIrrigationUpdated -= Irrigation_OnIrrigationUpdated;
    }

    void Irrigation_OnIrrigationUpdated()
    {
        RefreshBonuses();
    }

    void OnFinishedLoad()
    {
        RefreshBonuses();
    }

    private void RefreshBonuses()
    {
        Building b = GetComponent<Building>();
        Cell c = b.GetCell();
        // Any coverage above 1 still yields just +1; for example, coverage 3 clamps to 1.
        irrigationBonus = Mathff.Clamp(c.IrrigationCoverage, 0, 1);

        // Has to run after irrigationBonus is set, since this call also decides whether flowers
        // show and recounts the adjacency bonus.
        UpdateRotationForRoad();
    }

    int GetHappiness()
    {
        // With the default base of 3, the result ranges from 3 to 8 (3 + 4 adjacent + 1
        // irrigation).
        return baseHappiness + adjacencyHappinessBonus + irrigationBonus;
    }

    void UpdateRotationForRoad()
    {
        int x, z;
        World.inst.ToGridCoord(transform.position, out x, out z);

        bool north;
        bool south;
        bool east;
        bool west;
        int c;
        GetAdjacencyInfo(out north, out south, out east, out west, out c);

        transform.GetChild(0).localScale = Vector3.one;
        // With no connections the straight mesh is kept, and the rotation left from earlier is not
        // reset.
        if (c == 0)
        {
            TrySetMesh(Straight);
        }
        else if (c == 1)
        {
            TrySetMesh(Straight);
            // A single north or south link turns the straight piece 90°, and a single east or west
            // link leaves it at 0°.
            transform.GetChild(0).rotation = Quaternion.Euler(0, (north || south) ? 90 : 0, 0);
        }
        else if (c == 2)
        {
            // Opposite pairs make a straight run, and any other pair is a corner whose rotation
            // depends on which two sides connect.
            if (north && south || east && west)
            {
                TrySetMesh(Straight);
                transform.GetChild(0).rotation = Quaternion.Euler(0, (north && south) ? 90 : 0, 0);
            }
            else
            {
                TrySetMesh(Elbow);
                if (north && east)
                {
                    transform.GetChild(0).rotation = Quaternion.Euler(0, -90, 0);
                }
                else if (east && south)
                {
                    transform.GetChild(0).rotation = Quaternion.Euler(0, 180, 0);
                }
                else if (south && west)
                {
                    transform.GetChild(0).rotation = Quaternion.Euler(0, 90, 0);
                }
                else if (west && north)
                {
                    transform.GetChild(0).rotation = Quaternion.Euler(0, 0, 0);
                }
            }
        }
        else if (c == 3)
        {
            // Exactly one of the four checks matches, since precisely three sides are set; the
            // rotation points the junction's missing side at the unconnected neighbour.
            TrySetMesh(Intersection3);

            if (north && east && south)
            {
                transform.GetChild(0).rotation = Quaternion.Euler(0, -90, 0);
            }
            if (east && south && west)
            {
                transform.GetChild(0).rotation = Quaternion.Euler(0, 180, 0);
            }
            if (south && west && north)
            {
                transform.GetChild(0).rotation = Quaternion.Euler(0, 90, 0);
            }
            if (west && north && east)
            {
                transform.GetChild(0).rotation = Quaternion.Euler(0, 0, 0);
            }
        }
        else
        {
            TrySetMesh(Intersection4);

            // With all four sides connected, the diagonals are counted too; c reaches 8 only when
            // all four diagonal cells connect as well, which selects the special crossing mesh.
            if (Road.ShouldConnect(World.inst.GetCellDataClamped(x + 1, z + 1)))
                ++c;
            if (Road.ShouldConnect(World.inst.GetCellDataClamped(x - 1, z + 1)))
                ++c;
            if (Road.ShouldConnect(World.inst.GetCellDataClamped(x + 1, z - 1)))
                ++c;
            if (Road.ShouldConnect(World.inst.GetCellDataClamped(x - 1, z - 1)))
                ++c;

            if (c == 8)
            {
                TrySetMesh(Intersection4_Special);
            }

        }

        // Gardens only count adjacent gardens. ( Not counting other road buildings. )
        adjacencyHappinessBonus = 0;
        // Uses IsGarden rather than Road.ShouldConnect, so other connecting structures raise the
        // mesh choice but not happiness.
        if (IsGarden(x + 1, z))
            adjacencyHappinessBonus++;
        if (IsGarden(x - 1, z))
            adjacencyHappinessBonus++;
        if (IsGarden(x, z + 1))
            adjacencyHappinessBonus++;
        if (IsGarden(x, z - 1))
            adjacencyHappinessBonus++;

        transform.GetChild(0).localPosition = new Vector3(0.5f, -0.1f, 0.5f);

        // assignt the correct flower mesh
        flowers.gameObject.SetActive(irrigationBonus > 0);
        // The flower overlay follows whichever road shape curr now holds, and it is only active
        // while the tile is irrigated.
        if(curr == Intersection4)
        {
            flowers.mesh = Intersection4_flowers;
        }
        else if (curr == Elbow)
        {
            flowers.mesh = Elbow_flowers;
        }
        else if (curr == Straight)
        {
            flowers.mesh = Straight_flowers;
        }
        else if (curr == Intersection3)
        {
            flowers.mesh = Intersection3_flowers;
        }
        else if (curr == Intersection4_Special)
        {
            flowers.mesh = Intersection4Special_flowers;
        }
    }

    public static bool IsGarden(int x, int z)
    {
        // An unclamped lookup, so a coordinate off the map gives null and counts as no garden.
        Cell cd = World.inst.GetCellData(x, z);
        if (cd != null)
        {
            return cd.StructureCompareUniqueNameAll(gardenHash);
        }
        return false;
    }
}
