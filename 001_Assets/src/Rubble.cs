/*
 * Stores snapshots of buildings so that a rubble building can later put them back. Each
 * BuildingState records a unique name plus the root position and the first child's transform.
 * MakeBuildingStack collects these for a cell, and SetData stores them with the covered cells.
 * Rebuild then clears the rubble on those cells, re-creates every recorded building and charges
 * gold. RubbleSaveData converts the same data to serializable types and back, and the description
 * and selection overlay are derived from it.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Code;
using Assets.Code.Interface;
using I2.Loc;
using UnityEngine;

public class Rubble : MonoBehaviour, IOverlayUser
{
  public class BuildingState
  {
    public string uniqueName;
    public Quaternion rotation;
    public Vector3 globalPosition;
    public Vector3 localPosition;
  }
  /// <summary>
  /// The version markers flag members added to later saves, so older saves without them still
  /// deserialize.
  /// </summary>
  [System.Serializable]
  public class RubbleSaveData : SaveClass<Rubble, RubbleSaveData>
  {
    [System.Serializable]
    public class BuildingState
    {
      public string uniqueName;
      public SerializableQuaternion rotation;
      public SerializableVector3 globalPosition;
      public SerializableVector3 localPosition;
    }
    public List<SerializableVector3> buildingCells;
    [System.Runtime.Serialization.OptionalField(VersionAdded = 2)]
    public bool canRebuild;
    [System.Runtime.Serialization.OptionalField(VersionAdded = 3)]
    public BuildingState[] stateData;
    public SerializableVector3 globalPos;
    public SerializableVector3 localPos;
    public SerializableQuaternion rotation;
    public string uniqueName;
    /// <summary>
    /// Pack writes only stateData and never the single-building fields. Cells are saved by x and z,
    /// with y fixed at 0.
    /// </summary>
    public override RubbleSaveData Pack(Rubble obj)
    {
      if (obj.buildingStates != null)
      {
        stateData = new BuildingState[obj.buildingStates.Count];
        for (int i = 0; i < obj.buildingStates.Count; i++)
        {
          stateData[i] = new BuildingState()
          {
            uniqueName = obj.buildingStates[i].uniqueName,
            globalPosition = obj.buildingStates[i].globalPosition,
            localPosition = obj.buildingStates[i].localPosition,
            rotation = obj.buildingStates[i].rotation
          };
        }
      }

      canRebuild = obj.canRebuild;
      buildingCells = obj.otherRubbleCells.Select(cell => new SerializableVector3(cell.x, 0f, cell.z)).ToList();
      return this;
    }

    public override Rubble Unpack(Rubble obj)
    {
      // Rebuilds the list in order: first the single-building fields if uniqueName is set, then
      // every stateData entry. It then resolves the saved cells through the world.
      obj.buildingStates = new List<Rubble.BuildingState>();
      if (!string.IsNullOrEmpty(uniqueName))
      {
        obj.buildingStates.Add(new Rubble.BuildingState()
        {
          uniqueName = uniqueName,
          globalPosition = globalPos,
          localPosition = localPos,
          rotation = rotation
        }
        );
      }
      if (stateData != null)
      {
        for (int i = 0; i < stateData.Length; i++)
        {
          obj.buildingStates.Add(new Rubble.BuildingState()
          {
            uniqueName = stateData[i].uniqueName,
            globalPosition = stateData[i].globalPosition,
            localPosition = stateData[i].localPosition,
            rotation = stateData[i].rotation
          }
          );
        }
      }
      obj.otherRubbleCells = buildingCells.Select(x => World.inst.GetCellData(x)).ToList();
      obj.canRebuild = canRebuild;
      // The description is refreshed because it is derived from the restored states.
      obj.SetDescription();
      return obj;
    }
  }
  List<Cell> otherRubbleCells = new List<Cell>();
  private List<BuildingState> buildingStates;
  private bool canRebuild;
  private Color overlayColor = new Color(1f, 0f, 0f, 1f);

  public List<BuildingState> GetBuildingStates()
  {
    return buildingStates;
  }

  public bool CanRebuild { get { return canRebuild; } }

  void Start()
  {
    // Re-formats the description whenever the language changes; OnDestroy unsubscribes.
    LocalizationManager.OnLocalizeEvent += LocalizationManagerOnOnLocalizeEvent;
  }

  void OnDestroy()
  {
    LocalizationManager.OnLocalizeEvent -= LocalizationManagerOnOnLocalizeEvent;
  }

  void LocalizationManagerOnOnLocalizeEvent()
  {
    SetDescription();
  }

  /// <summary>
  /// The localPosition field holds the first child's world position, not its local one, and Rebuild
  /// writes it back the same way.
  /// </summary>
  public static BuildingState MakeBuildingState(Building b)
  {
    return new BuildingState()
    {
      uniqueName = b.UniqueName,
      globalPosition = b.transform.position,
      localPosition = b.transform.GetChild(0).position,
      rotation = b.transform.GetChild(0).rotation
    };
  }

  public static List<BuildingState> MakeBuildingStack(Cell c)
  {
    List<BuildingState> buildingStates = new List<BuildingState>();
    for (int i = 0; i < c.OccupyingStructure.Count; i++)
    {
      Building b = c.OccupyingStructure[i];
      // Rubble already on the cell contributes its stored states instead of itself, so rubble over
      // rubble keeps a flat list of the original buildings.
      if (b.uniqueNameHash == World.rubbleHash)
      {
        Rubble r = b.GetComponent<Rubble>();
        if (r.buildingStates != null)
          for (int j = 0; j < r.buildingStates.Count; j++)
            buildingStates.Add(r.buildingStates[j]);
      }
      else
      {
        buildingStates.Add(MakeBuildingState(b));
      }
    }

    return buildingStates;
  }

  public ResourceAmount ReplacementCost()
  {
    ResourceAmount ret = new ResourceAmount();
    if (buildingStates != null)
    {
      for (int i = 0; i < buildingStates.Count; i++)
        ret += GameState.inst.GetPlaceableByUniqueName(buildingStates[i].uniqueName).GetCost();
    }
    return ret;
  }

  public void SetData(List<Cell> cellCollection, List<BuildingState> states, bool _canRebuild)
  {
    otherRubbleCells = cellCollection;
    // Copies the states into a fresh list, so later changes to the caller's list do not affect
    // this rubble. The cell list is kept by reference.
    buildingStates = new List<BuildingState>();
    for (int i = 0; i < states.Count; i++)
      buildingStates.Add(states[i]);
    canRebuild = _canRebuild;
    SetDescription();
  }

  private void SetDescription()
  {
    if (HasReplacementData())
    {
      // The text names the last recorded building; with no states the description is left
      // unchanged.
      BuildingState buildingState = buildingStates[buildingStates.Count - 1];
      GameState.inst.GetPlaceableByUniqueName(buildingState.uniqueName);
      GetComponent<Building>().Description = string.Format(ScriptLocalization.WorldRubble, GameState.inst.GetPlaceableByUniqueName(buildingState.uniqueName).FriendlyName);
    }
  }

  public List<Cell> GetRubbleCells()
  {
    return otherRubbleCells;
  }

  public void Rebuild()
  {
    if (!HasReplacementData())
      return;

    for (int i = 0; i < otherRubbleCells.Count; i++)
    {
      //vanish the rubble
      Building vanishBuilding = otherRubbleCells[i].TopMostStructure; //should be rubble
      // Only a top structure whose unique name matches this rubble's is vanished, so other
      // buildings on those cells stay.
      if (vanishBuilding != null && vanishBuilding.UniqueName == GetComponent<Building>().UniqueName)
        World.inst.VanishBuilding(vanishBuilding);
    }

    for (int i = 0; i < buildingStates.Count; i++)
    {
      //replacement
      BuildingState replacementState = buildingStates[i];
      Building replacementBuilding = Instantiate(GameState.inst.GetPlaceableByUniqueName(replacementState.uniqueName));
      // The saved transforms are set before Init and again after it, so the placed building ends
      // up with them whatever Init changed.
      replacementBuilding.transform.position = replacementState.globalPosition;
      replacementBuilding.transform.GetChild(0).position = replacementState.localPosition;
      replacementBuilding.transform.GetChild(0).rotation = replacementState.rotation;
      replacementBuilding.Init();

      replacementBuilding.transform.position = replacementState.globalPosition;
      replacementBuilding.transform.GetChild(0).position = replacementState.localPosition;
      replacementBuilding.transform.GetChild(0).rotation = replacementState.rotation;

      World.inst.Place(replacementBuilding);

      // Each replacement deducts only its gold cost, from the owner of the rubble's landmass.
      World.GetLandmassOwner(GetComponent<Building>().LandMass()).Gold -= replacementBuilding.GetCost().Get(FreeResourceType.Gold);
    }
  }

  public bool HasReplacementData()
  {
    return buildingStates != null && buildingStates.Count > 0;
  }



  public bool OverlayWhenPlacing { get { return false; } }

  public bool OverlayWhenSelected { get { return true; } }


  public void DrawOverlay(Vector3 origin)
  {
    TerrainGen.inst.ClearOverlay(false);
    // With no states only the rubble's own cell is tinted red; otherwise every recorded cell is
    // tinted.
    if (!HasReplacementData())
    {
      Cell c = GetComponent<Building>().GetCell();
      TerrainGen.inst.SetOverlayPixelColor(c.x, c.z, overlayColor);
    }
    else
    {
      for (int index = 0; index < otherRubbleCells.Count; index++)
      {
        TerrainGen.inst.SetOverlayPixelColor(otherRubbleCells[index].x, otherRubbleCells[index].z, overlayColor);
      }
    }
    TerrainGen.inst.UpdateOverlayTextures();
    TerrainGen.inst.FadeOverlay(1);
  }
}
