/*
 * Tracks which landmasses one team owns and how much gold it holds, and packs both into save data.
 * Ownership is kept in two places that TakeOwnership updates together: this owner's
 * ownedLandMasses list and the shared World.LandMassOwnerLookup from landmass to owner. Gold
 * storage is recomputed from throne rooms on the owned landmasses, and Gold is clamped to it every
 * frame.
 */
using UnityEngine;

public class LandmassOwner : MonoBehaviour
{
    [System.Serializable]
    public class LandmassOwnerSaveData : SaveClass<LandmassOwner, LandmassOwnerSaveData>
    {
        public int gold;
        public int maxGold;
        public int[] ownedLandMasses;
        public int teamId;

        public override LandmassOwnerSaveData Pack(LandmassOwner v) {
            teamId = v.teamId;
            gold = v.Gold;
            maxGold = v.MaxGoldStorage;
            // Only the first Count entries of the backing data array are live, so the copy stops
            // there.
            ownedLandMasses = new int[v.ownedLandMasses.Count];
            for (int i = 0; i < v.ownedLandMasses.Count; i++) {
                ownedLandMasses[i] = v.ownedLandMasses.data[i];
            }
            return this;
        }

        public override LandmassOwner Unpack(LandmassOwner v) {
            v.teamId = teamId;
            v.Gold = gold;
            v.MaxGoldStorage = maxGold;
            // Rebuilds the list through TakeOwnership rather than copying it, so the shared lookup
            // is filled again and any other owner recorded for the same landmass loses it.
            v.ownedLandMasses = new ArrayExt<int>(ownedLandMasses.Length);
            for (int i = 0; i < ownedLandMasses.Length; i++) {
                v.TakeOwnership(ownedLandMasses[i]);
            }
            return v;
        }
    }

    public Material BuildingMaterial;

    [HideInInspector]
    public int Gold;

    [HideInInspector]
    public int MaxGoldStorage;

    public ArrayExt<int> ownedLandMasses = new ArrayExt<int>(5);

    public int teamId;

    /// <summary>
    /// Grants 1000 storage for each throne room on each owned landmass, so two landmasses with one
    /// throne room each give 2000.
    /// </summary>
    public void CalcMaxResources() {
        MaxGoldStorage = 0;
        for (int i = 0; i < ownedLandMasses.Count; i++) {
            ArrayExt<Building> buildingListForLandMass =
                Player.inst.GetBuildingListForLandMass(ownedLandMasses.data[i], World.throneRoomHash);
            for (int j = 0, jMax = buildingListForLandMass.Count; j < jMax; j++) {
                MaxGoldStorage += 1000;
            }
        }
    }

    public bool OwnsLandMass(int landmass) {
        for (int i = 0; i < ownedLandMasses.Count; i++) {
            if (ownedLandMasses.data[i] == landmass) {
                return true;
            }
        }

        return false;
    }

    public void TakeOwnership(int landmass) {
        // A landmass this owner already holds is removed and then added back, so it never appears
        // twice in the list.
        if (World.LandMassOwnerLookup.ContainsKey(landmass)) {
            World.LandMassOwnerLookup[landmass].ownedLandMasses.Remove(landmass);
            World.LandMassOwnerLookup.Remove(landmass);
        }

        ownedLandMasses.Add(landmass);

        World.LandMassOwnerLookup[landmass] = this;
    }

    public void ReleaseOwnership() {
        ownedLandMasses.Clear();
    }

    private void OnEnable() {
        World.LandMassOwners.Add(this);
    }

    private void OnDisable() {
        World.LandMassOwners.Remove(this);
    }

    private void Update() {
        // Runs each frame, so gold above the storage limit, for example after storage shrinks, is
        // cut back down.
        Gold = Mathff.Min(Gold, MaxGoldStorage);
    }
}
