using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using UnityEngine;
using UnityEngine.Serialization;


/// <summary>
/// One map tile at integer coordinates x and z. OccupyingStructure lists the visible stack from
/// bottom (index 0) to top, and SubStructure lists buildings beneath it in the same order.
/// </summary>
public class Cell : IEmployer, IMoveTarget {
    [Serializable]
    public class CellSaveData {
        public ResourceType type;
        public int amount;
        public int fertile;
        /// <summary>
        /// Fields added in later save versions are optional, so older saves without them still load
        /// and leave them at false.
        /// </summary>
        [OptionalField(VersionAdded = 2)]
        public bool saltWater;
        [OptionalField(VersionAdded = 3)]
        public bool deepWater;

        public CellSaveData(Cell cell) {
            // Stores originalType, the type kept by StorePostGenerationType, not the current Type.
            type = cell.originalType;
            amount = cell.TreeAmount;
            fertile = cell.fertile;
            saltWater = cell.saltWater;
            deepWater = cell.deepWater;
        }
    }

    public enum StructureType { SubStructure, SurfaceStructure, Both }

    public List<GameObject> Models;
    internal object busyObj;
    public ResourceType Type;
    ResourceType originalType;
    public int x;
    public int z;
    public List<Building> OccupyingStructure = new List<Building>();
    public List<Building> SubStructure = new List<Building>();
    public int TreeAmount;
    public int RoadCoverage;
    public int RoadConnectCoverage; //the raw number of road connect effect sources that are near this tile

    /// <summary>
    /// A tile holds at most four trees; -1 marks an empty slot, and TreeAmount counts the filled
    /// slots.
    /// </summary>
    public int[] TreeIds = new int[4];
    public int fertile = 1;
    public int IrrigationCoverage;
    public int landMassIdx = -1;

    public int ogreFootPathCost;
    public int wolfFootPathPenalty;
    public int wolfVikingFootPathPenalty;

    public bool isStairs;

    public bool waterPathBlocked;

    public bool blocksPathOgres;

    public bool isPathCell;

    public bool wolfTerritory;

    public bool buildingAccess;

    public bool partOfOcean;
    public bool saltWater;
    public bool deepWater;

    /// <summary>
    /// Six entries per cost and blocked array; what the index selects is not shown here.
    /// </summary>
    public int[] villagerFootPathCost = new int[6];
    public int[] waterPathCost = new int[6];
    public   bool[] pathBlockedForArmies = new bool[6];

    /// <summary>
    /// Starts as true for every new cell.
    /// </summary>
    public bool isUpperGridBlocked = true;

    public Cell(int _x, int _z) {
        x = _x;
        z = _z;
        buildingAccess = false;
        partOfOcean = false;
        for (int i = 0; i < 4; i++) {
            TreeIds[i] = -1;
        }
    }

    Vector3 IMoveTarget.GetPos() {
        return Center;
    }

    int IMoveTarget.TeamID() {
        return -1;
    }

    /// <summary>
    /// As an employer a cell is always open, places workers at its centre and reports no skill or
    /// job category.
    /// </summary>
    Vector3 IEmployer.GetPositionForPerson(Villager p) {
        return Center;
    }

    bool IEmployer.IsOpen() {
        return true;
    }

    void IEmployer.OnAssigned(Villager p) {

    }

    void IEmployer.OnUnAssigned() {

    }

    string IEmployer.GetUsedSkill() {
        return string.Empty;
    }

    int IEmployer.LandMass() {
        return landMassIdx;
    }

    JobCategory IEmployer.GetJobCategory() {
        return JobCategory.Undefined;
    }

    /// <summary>
    /// Setters ignore the assigned value; Position is the tile's corner and Center is offset by
    /// half a tile, so cell (3, 5) has centre (3.5, 0, 5.5).
    /// </summary>
    public Vector3 Position {
        get { return new Vector3(x, 0, z); }
        set {
        }
    }

    public Vector3 Center {
        get { return new Vector3(x + 0.5f, 0, z + 0.5f); }
        set {
        }
    }

    /// <summary>
    /// Fills only the first empty slot; when all four are taken the id is dropped and TreeAmount
    /// stays the same.
    /// </summary>
    public void AddTreeId(int idx) {
        for (int i = 0; i < TreeIds.Length; i++) {
            if (TreeIds[i] == -1) {
                TreeAmount++;
                TreeIds[i] = idx;
                break;
            }
        }
    }

    /// <summary>
    /// Clears every slot holding the id and lowers TreeAmount once per match; an id that is absent
    /// changes nothing.
    /// </summary>
    public void RemoveTreeId(int idx) {
        for (int i = 0; i < TreeIds.Length; i++) {
            if (TreeIds[i] == idx) {
                TreeIds[i] = -1;
                TreeAmount--;
            }
        }
    }

    public void ReplaceTreeIdx(int old, int newId) {
        for (int i = 0; i < TreeIds.Length; i++) {
            if (TreeIds[i] == old) {
                TreeIds[i] = newId;
            }
        }
    }

    public int FirstTree() {
        for (int i = 0; i < TreeIds.Length; i++) {
            if (TreeIds[i] != -1) {
                return TreeIds[i];
            }
        }

        return -1;
    }

    
    public bool Busy {
        get { return busyObj != null; }
    }

    /// <summary>
    /// Clears the busy marker whatever object is passed.
    /// </summary>
    public void RemoveBusy(object o) {
        busyObj = null;
    }

    /// <summary>
    /// A new busy marker replaces any earlier holder.
    /// </summary>
    public void AddBusy(object o) {
        busyObj = o;
    }



    /// <summary>
    /// The structure below all other structures.  This could be between land and a building,
    /// like a lord's castle tile or fish trap.  Or if to structures back to back, or if on the ground it's null.
    /// </summary>
    public Building BottomStructure {
        get { return OccupyingStructure.Count > 0 ? OccupyingStructure[0] : null; }
    }

    /// <summary>
    /// The top structure in the "visual stack", which could be a sky granary (not subsructure),
    /// or on top of land, which would be the only structure
    /// </summary>
    public Building TopStructure {
        get { return OccupyingStructure.Count > 0 ? OccupyingStructure.Last() : null; }
    }

    /// <summary>
    /// Sub structures are *below* the "visual stack" (below land, or starting positon of the visual stack).  
    /// They would "replace" the stack if were to be demo'd
    /// </summary>
    public Building BottomSubStructure {
        get { return SubStructure.Count > 0 ? SubStructure[0] : null; }
    }

    public Building TopSubStructure {
        get { return SubStructure.Count > 0 ? SubStructure.Last() : null; }
    }

    /// <summary>
    /// The top of the surface stack wins; substructures count only when the surface stack is empty.
    /// </summary>
    public Building TopMostStructure {
        get {
            if (OccupyingStructure.Count > 0)
                return OccupyingStructure[OccupyingStructure.Count - 1];
            if (SubStructure.Count > 0)
                return SubStructure[SubStructure.Count - 1];

            return null;
        }
    }

    /// <summary>
    /// Finds the highest occupying structure with the given category hash.   Useful for polish updates
    /// like signage and stairs
    /// </summary>
    public Building FindHighestOccupyingStructureOfCategory(int category) {
        for (int i = OccupyingStructure.Count - 1; i >= 0; i--) {
            if (OccupyingStructure[i].categoryHash == category) {
                return OccupyingStructure[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Find the lowest structure that is under construction.   Useful for ensure the correct worker builds first
    /// </summary>
    public Building LowestConstructingStructure {
        // Substructures are checked before surface structures, and each list from the bottom up,
        // so the lowest unfinished building is returned first.
        get {
            for (int i = 0; i < SubStructure.Count; i++) {
                if (!SubStructure[i].IsBuilt()) {
                    return SubStructure[i];
                }
            }

            for (int i = 0; i < OccupyingStructure.Count; i++) {
                if (!OccupyingStructure[i].IsBuilt()) {
                    return OccupyingStructure[i];
                }
            }

            return null;
        }
    }

    /// <summary>
    /// Returns the lowest buildings in the stack (either occupying or substructures) that match the unique hash.
    /// Useful for checking if already existing prereqs (such as a keep) that a later structure being built can be dependent on
    /// </summary>
    public Building LowestStructureWithUniqueHash(int hash) {
        for (int i = 0; i < SubStructure.Count; i++) {
            if (SubStructure[i].uniqueNameHash == hash) {
                return SubStructure[i];
            }
        }

        for (int i = 0; i < OccupyingStructure.Count; i++) {
            if (OccupyingStructure[i].uniqueNameHash == hash) {
                return OccupyingStructure[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Used for burning;  looks for the top-most building in the stack that can actually be burned
    /// </summary>
    public Building FindHighestNotFireImmune() {
        for (int i = OccupyingStructure.Count - 1; i >= 0; i--) {
            if (OccupyingStructure[i] != null && !World.IsImmuneToFire(OccupyingStructure[i])) {
                return OccupyingStructure[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Returns null when b is at the top of the stack or not on this cell.
    /// </summary>
    public Building GetBuildingAbove(Building b) {
        bool foundB = false;

        for (int i = 0; i < OccupyingStructure.Count; i++) {
            if (foundB)
                return OccupyingStructure[i];
            if (OccupyingStructure[i] == b)
                foundB = true;
        }

        return null;
    }

    /// <summary>
    /// Returns null when b is at the bottom of the stack or not on this cell.
    /// </summary>
    public Building GetBuildingBelow(Building b) {
        bool foundB = false;

        for (int i = OccupyingStructure.Count - 1; i >= 0; i--) {
            if (foundB)
                return OccupyingStructure[i];
            if (OccupyingStructure[i] == b)
                foundB = true;
        }

        return null;
    }

    /// <summary>
    /// Returns the first building with the given component
    /// </summary>
    public Building StructureFind<T>() {
        for (int i = 0; i < SubStructure.Count; i++) {
            if (SubStructure[i].GetComponent<T>() != null)
                return SubStructure[i];
        }

        for (int i = 0; i < OccupyingStructure.Count; i++) {
            if (OccupyingStructure[i].GetComponent<T>() != null)
                return OccupyingStructure[i];
        }

        return null;
    }

    /// <summary>
    /// Returns the first structure with the given unique name
    /// </summary>
    public Building StructureFind(int hash) {
        for (int i = 0; i < SubStructure.Count; i++) {
            if (SubStructure[i].uniqueNameHash == hash)
                return SubStructure[i];
        }

        for (int i = 0; i < OccupyingStructure.Count; i++) {
            if (OccupyingStructure[i].uniqueNameHash == hash)
                return OccupyingStructure[i];
        }

        return null;
    }

    /// <summary>
    /// Returns the first structure it finds with the given category hash
    /// </summary>
    /// <param name="categoryHash">Category hash.</param>
    public Building StructureFindByCategory(int categoryHash) {
        for (int i = 0; i < SubStructure.Count; i++) {
            if (SubStructure[i].categoryHash == categoryHash) {
                return SubStructure[i];
            }
        }

        for (int i = 0; i < OccupyingStructure.Count; i++) {
            if (OccupyingStructure[i].categoryHash == categoryHash) {
                return OccupyingStructure[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Sums the stack heights of the stackable occupying structures.  Sometimes this is useful for polish changes to the buildings
    /// </summary>
    public int CurrentStackHeight() {
        int height = 0;
        for (int i = 0, c = OccupyingStructure.Count; i < c; i++) {
            Building b = OccupyingStructure[i];
            // Non-stackable buildings add nothing, so the height can be less than the number of
            // structures.
            if (!b.Stackable)
                continue;

            height += b.StackHeight;
        }

        return height;
    }

    #region Is Structure Helpers

    /// <summary>
    /// Is the lowest building on the cell of the given type
    /// </summary>
    public bool BottomStructureIs<T>() {
        return OccupyingStructure.Count > 0 && OccupyingStructure[0].GetComponent<T>() != null;
    }

    /// <summary>
    /// Is the lowest building on the cell of the given type
    /// </summary>
    public bool BottomStructureIs(int uniqueNameHash) {
        return OccupyingStructure.Count > 0 && OccupyingStructure[0].uniqueNameHash == uniqueNameHash;
    }

    /// <summary>
    /// Is the lowest building on the cell of the given type
    /// </summary>
    public bool BottomStructureIsCategory(int categoryNameHash) {
        return OccupyingStructure.Count > 0 && OccupyingStructure[0].categoryHash == categoryNameHash;
    }


    /// <summary>
    /// Is the highest building onthe cell of the given type
    /// </summary>
    public bool TopStructureIs<T>() {
        return OccupyingStructure.Count > 0 && OccupyingStructure.Last().GetComponent<T>() != null;
    }

    /// <summary>
    /// Is the highest building on the cell of the given type
    /// </summary>
    public bool TopStructureIs(int uniqueNameHash) {
        return OccupyingStructure.Count > 0 && OccupyingStructure.Last().uniqueNameHash == uniqueNameHash;
    }

    public bool TopStructureCategoryIs(int categoryHash) {
        return OccupyingStructure.Count > 0 && OccupyingStructure.Last().categoryHash == categoryHash;
    }

    /// <summary>
    /// Is highest building in list of names
    /// </summary>
    public bool TopStructureIs(int[] uniqueNames) {
        if (OccupyingStructure.Count <= 0 || OccupyingStructure[OccupyingStructure.Count - 1] == null) {
            return false;
        }

        Building b = OccupyingStructure[OccupyingStructure.Count - 1];
        for (int i = 0; i < uniqueNames.Length; i++) {
            if (uniqueNames[i] == b.uniqueNameHash) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Is highest sub structure building in list of names
    /// </summary>
    public bool TopSubStructureIs(int[] uniqueNames) {
        if (SubStructure.Count <= 0 || SubStructure[SubStructure.Count - 1] == null) {
            return false;
        }

        Building b = SubStructure[SubStructure.Count - 1];
        for (int i = 0; i < uniqueNames.Length; i++) {
            if (uniqueNames[i] == b.uniqueNameHash) {
                return true;
            }
        }

        return false;
    }

    public bool TopMostStructureIs(int[] uniqueNames) {
        return TopStructureIs(uniqueNames) || TopSubStructureIs(uniqueNames);
    }

    public int StructureGetUniqueNameHash() {
        return OccupyingStructure.Count > 0 ? OccupyingStructure[0].uniqueNameHash : -1;
    }

    public int StructureGetCategoryHash() {
        return OccupyingStructure.Count > 0 ? OccupyingStructure[0].categoryHash : -1;
    }

    public bool StructureCompareUniqueName(string uniqueName) {
        return OccupyingStructure.Count > 0 && OccupyingStructure[0].UniqueName == uniqueName;
    }

    /// <summary>
    /// Matches the hashes as a prefix: ascending starts from the bottom of the chosen list,
    /// descending from the top. Both lists substructures before surface structures.
    /// </summary>
    public bool StructureMatch(bool acsending, StructureType type, params int[] uniqueNameHashes) {
        int length = 0;
        IEnumerable<Building> concat;

        switch (type) {
        case StructureType.SubStructure:
            concat = SubStructure;
            length = SubStructure.Count;
            break;
        case StructureType.SurfaceStructure:
            concat = OccupyingStructure;
            length = OccupyingStructure.Count;
            break;
        // Any unknown type value falls back to searching both lists.
        default:
        case StructureType.Both:
            concat = SubStructure.Concat(OccupyingStructure);
            length = SubStructure.Count + OccupyingStructure.Count;
            break;
        }

        if (acsending) {
            return StructureMatchImpl(concat, length, uniqueNameHashes);
        } else {
            return StructureMatchImpl(concat.Reverse(), length, uniqueNameHashes);
        }
    }

    private bool StructureMatchImpl(IEnumerable<Building> buildings, int count, int[] uniqueNameHashes) {
        // More hashes than buildings can never match, so this returns early before enumerating.
        if (uniqueNameHashes.Length > count) {
            return false;
        }

        using (IEnumerator<Building> pieces = buildings.GetEnumerator()) {
            for (int i = 0; i < uniqueNameHashes.Length; i++) {
                if (pieces.MoveNext()) {
                    // Is there a piece to compare?
                    if (pieces.Current.uniqueNameHash != uniqueNameHashes[i]) {
                        return false;
                    }
                } else {
                    // More hashes than structures
                    return false;
                }
            }
        }

        // An empty hash list always matches.
        return true;
    }

    public bool StructureCompareUniqueNameAll(int uniqueNameHash) {
        for (int i = 0; i < OccupyingStructure.Count; i++) {
            if (OccupyingStructure[i].uniqueNameHash == uniqueNameHash) {
                return true;
            }
        }

        return false;
    }

    public bool StructureCompareCategoryNameAll(int categoryNameHash) {
        for (int i = 0; i < OccupyingStructure.Count; i++) {
            if (OccupyingStructure[i].categoryHash == categoryNameHash) {
                return true;
            }
        }

        return false;
    }

    public bool StructureCompareCategory(string categoryName) {
        return OccupyingStructure.Count > 0 && OccupyingStructure[0].CategoryName == categoryName;
    }

    #endregion

    public void StorePostGenerationType() {
        originalType = Type;
    }

    /// <summary>
    /// Return's the cell's fertility bonus
    /// </summary>
    public int GetEffectiveFertility() {
        // Irrigation adds one point of fertility, capped to 0 to 3: fertile 2 with irrigation
        // gives 3, and fertile 3 stays at 3.
        return Mathf.Clamp(fertile + (IrrigationCoverage > 0 ? 1 : 0), 0, 3);
    }

    /// <summary>
    /// Return's whether the cell has irrigation bonus
    /// </summary>
    public bool HasIrrigationCoverage() {
        return IrrigationCoverage > 0;
    }
}
