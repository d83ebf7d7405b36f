/*
 * Picks the mesh and rotation of a road tile from its four grid neighbours and keeps nearby tiles
 * in step. A tile links toward a neighbour cell holding a path, gate or town square, or one the
 * current placement mode reports as connecting. The number of links selects a straight, elbow, T
 * or cross mesh. RefreshSurroundingRotation re-runs this for roads, gardens and cemeteries in the
 * 3x3 block around a building. It runs on placement, on being built and on being disabled, and
 * whenever a building is added or removed on a connecting cell.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Road : MonoBehaviour, IWorkerUIDisplay
{
  public Transform Straight;
  public Transform Elbow;
  public Transform Intersection3;
  public Transform Intersection4;

  public bool isBridge;

  /// <summary>
  /// Holds the mesh prefab currently shown, so TrySetMesh can skip reassigning an unchanged mesh.
  /// </summary>
  Transform curr;

  static int pathHash = "path".GetHashCode();
  static int drawbridgeHash = "drawbridge".GetHashCode();
  static int gateHash = "gate".GetHashCode();
  static int townsquareHash = "townsquare".GetHashCode();

  /// <summary>
  /// Of the worker UI buttons only demolish is offered; the custom button hooks are empty.
  /// </summary>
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

  void Start()
  {
    curr = Straight;
    doRandom180 = SRand.Range(0, 100) > 50;
  }

  public bool IsBridge()
  {
    return isBridge;
  }

  void OnInit()
  {
    Util.SetMesh(transform, Straight);
    curr = Straight;
    // The handler is kept so OnDisable can unsubscribe the same delegate.
    listenEventHandler = Player.inst.ListenForBuildingAddRemoveAny(BuildingAddRemove);
  }

  public static void RefreshSurroundingRotation(Building b)
  {
    Cell cell = b.GetCell();
    if (cell == null)
      return;
    int x, z;
    World.inst.ToGridCoord(cell.Center, out x, out z);
    World.inst.ForEachTile(x - 1, z - 1, x + 1, z + 1, (int tx, int tz, Cell c) =>
    {
      // On path cells each road or garden is updated, but cells holding a drawbridge are skipped.
      if (c.StructureCompareCategoryNameAll(pathHash) && !c.StructureCompareUniqueNameAll(drawbridgeHash))//"path"
      {
        for (int i = 0; i < c.OccupyingStructure.Count; i++)
        {
          Road r = c.OccupyingStructure[i].GetComponent<Road>();
          if (r)
            r.UpdateRotation();
          else
          {
            Garden garden = c.OccupyingStructure[i].GetComponent<Garden>();
            if (garden)
              garden.UpdateRotation();
          }
        }
      }

      if (c.StructureCompareCategoryNameAll(World.cemeteryHash))//"cemetery"
      {
        for (int i = 0; i < c.OccupyingStructure.Count; i++)
        {
          Cemetery cemetery = c.OccupyingStructure[i].GetComponent<Cemetery>();
          if (cemetery)
            cemetery.UpdateRotation();
        }
      }
    });
  }

  void OnBuilt()
  {
    Building x = GetComponent<Building>();
    RefreshSurroundingRotation(x);
    // A built road is taken out of the tick list; OnFinishedLoad does the same for roads that load
    // already built.
    x.RemoveFromTickablesDeferred();
  }

  void OnFinishedLoad()
  {
    Building x = GetComponent<Building>();
    if (x.IsBuilt())
    {
      x.RemoveFromTickablesDeferred();
    }
  }

  void OnBuildingPlacement()
  {
    RefreshSurroundingRotation(GetComponent<Building>());
  }

  System.EventHandler<Player.OnBuildingAddRemove> listenEventHandler;
  void BuildingAddRemove(object sender, Player.OnBuildingAddRemove obj)
  {
    // Only changes on a cell that would connect to a road trigger a refresh around this road.
    if (ShouldConnect(obj.targetBuilding.GetCell()))
    {
      RefreshSurroundingRotation(GetComponent<Building>());
    }
  }

  void OnDisable()
  {
    // Refreshes the neighbours as this road is disabled, then unsubscribes the handler stored in
    // OnInit.
    RefreshSurroundingRotation(GetComponent<Building>());
    Player.inst.UnlistenForBuildingAddRemoveAny(listenEventHandler);
  }

  public static bool ConnectsToRoad(Building b)
  {
    return b.categoryHash == pathHash ||
    b.categoryHash == gateHash ||
    b.uniqueNameHash == townsquareHash;
  }

  public static bool ShouldConnect(Cell c)
  {
    if (c != null)
    {
      for (int i = 0; i < c.OccupyingStructure.Count; i++)
      {
        if (ConnectsToRoad(c.OccupyingStructure[i]))
          return true;
      }
      // Besides the occupying structures, the current placement mode's TestRoadConnection can also
      // mark the cell as connecting.
      if (GameUI.inst.CurrPlacementMode.TestRoadConnection(c))
        return true;
    }
    return false;
  }

  void TrySetMesh(Transform prefab)
  {
    if (curr != prefab)
    {
      curr = prefab;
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
    // Neighbour names follow the grid axes: north and south are x+1 and x-1, east and west are z+1
    // and z-1.
    World.inst.ToGridCoord(transform.position, out x, out z);
    north = ShouldConnect(World.inst.GetCellDataClamped(x + 1, z));
    south = ShouldConnect(World.inst.GetCellDataClamped(x - 1, z));
    east = ShouldConnect(World.inst.GetCellDataClamped(x, z + 1));
    west = ShouldConnect(World.inst.GetCellDataClamped(x, z - 1));
    count = 0;
    if (north)
      ++count;
    if (south)
      ++count;
    if (east)
      ++count;
    if (west)
      ++count;
  }
  private void UpdateRotationForRoad()
  {
    int count;
    bool north, south, east, west;
    GetAdjacencyInfo(out north, out south, out east, out west, out count);

    // Scale is reset first so the mirror from an earlier one-link update does not carry over.
    transform.GetChild(0).localScale = Vector3.one;
    if (count == 0)
    {
      TrySetMesh(Straight);
    }
    else if (count == 1)
    {
      TrySetMesh(Straight);
      // A dead end lies along its single link: a north or south neighbour turns it 90 degrees, and
      // doRandom180 mirrors it on x.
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
      if ((north && south) || (east && west))
      {
        TrySetMesh(Straight);
        transform.GetChild(0).rotation = Quaternion.Euler(0, (north && south) ? 90 : 0, 0);
      }
      else
      {
        //elbows
        TrySetMesh(Elbow);
        // Two links that are not opposite form one of four corners, so exactly one branch below
        // matches.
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
      //intersection3
      TrySetMesh(Intersection3);
      // With exactly three links only one of these tests can hold; the missing side decides the
      // angle, so no west gives 90.
      if (north && east && south)
      {
        transform.GetChild(0).rotation = Quaternion.Euler(0, 90, 0);
      }
      if (east && south && west)
      {
        transform.GetChild(0).rotation = Quaternion.Euler(0, 0, 0);
      }
      if (south && west && north)
      {
        transform.GetChild(0).rotation = Quaternion.Euler(0, 270, 0);
      }
      if (west && north && east)
      {
        transform.GetChild(0).rotation = Quaternion.Euler(0, 180, 0);
      }
    }
    else
    {
      //intersection4
      TrySetMesh(Intersection4);
    }
    // The child mesh is offset half a cell on x and z, and sunk by a depth that differs for
    // bridges, stone roads and other roads.
    if (isBridge)
      transform.GetChild(0).localPosition = new Vector3(.5f, -.45f, .5f);
    else if (GetComponent<Building>().UniqueName == "stoneroad")
      transform.GetChild(0).localPosition = new Vector3(.5f, -.08f, .5f);
    else
      transform.GetChild(0).localPosition = new Vector3(.5f, -.075f, .5f);
  }

  /// <summary>
  /// Chosen once in Start, so a road keeps the same mirroring across later rotation updates.
  /// </summary>
  bool doRandom180;


}
