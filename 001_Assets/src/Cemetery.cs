/*
 * Tracks a fixed set of grave slots on a cemetery building, one per offset transform, each holding
 * burial data and a rendered gravestone. BuryPerson fills the first free slot, and Tick ages every
 * slot on a 30-unit timer, freeing graves that have stood six in-game years. A static
 * per-land-mass list holds the cemeteries that still have a free slot; UpdateOpenSlotStatus keeps
 * it current after each change, and disabling the building removes the cemetery from it. The
 * building also picks a closed, U, straight, elbow, T or cross mesh and rotation from which grid
 * neighbours are cemeteries. A nested save class packs slot data and gravestone transforms and
 * restores them onto the slots that SetupGraves has already created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

using TMPro;

using DG.Tweening;
using UnityEngine.AI;
using System.Runtime.Serialization;


public class Cemetery : Tickable, IWorkerUIDisplay, IOutputInfo
{
    public Building b;
    /// <summary>
    /// Looks up the Building component on first access and caches it in the public field; if that
    /// field is already set, no lookup happens.
    /// </summary>
    public Building B
    {
        get
        {
            if (b == null)
            {
                b = GetComponent<Building>();
            }
            return b;
        }
    }

    const int GraveAgeCrackYear = 8;
    /// <summary>
    /// A grave is freed once its standing time, measured in in-game years, reaches this value.
    /// </summary>
    const int GraveAgeMaxYear = 6;

    /// <summary>
    /// Building panel settings: no custom button and no open/close control, only demolish; the
    /// output info methods below all return empty text and no error.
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
        return string.Empty;
    }

    string IOutputInfo.GetNum()
    {
        return string.Empty;
    }
    string IOutputInfo.GetExplanation(Assets.OutputTileUI tileOutput)
    {
        var b = GetComponent<Building>();

        return string.Empty;
    }
    public bool ShowStaffDeficiencyMessage()
    {
        return false;
    }

    /// <summary>
    /// Runs SetupGraves so the slot arrays exist before Tick, LateUpdate or a save Unpack use them;
    /// curr is set to Closed after the mesh swap, so a later TrySetMesh(Closed) does nothing.
    /// </summary>
    void OnInit()
    {
        Util.SetMesh(transform, Closed);
        curr = Closed;
        updateInterval = new Timer(30);
        // Starts the 30-unit timer at a random point, so separate cemeteries don't age their
        // graves on the same tick.
        updateInterval.CurrTime = Extensions.Random0toN(30);
        SetupGraves();
    }

    /// <summary>
    /// When construction finishes, picks the mesh from the neighbouring cemeteries and adds this
    /// cemetery to the open list if any slot is free.
    /// </summary>
    void OnBuilt()
    {
        var building = this.GetComponent<Building>();
        Road.RefreshSurroundingRotation(building);

        RefreshBonuses();
        UpdateOpenSlotStatus();
    }

    public override void Tick(float dt)
    {
        base.Tick(dt);
        if (updateInterval != null)
        {
            if (updateInterval.Update(dt))
            {
                for (int i = 0; i < gravesData.Length; i++)
                {
                    // Each firing adds the whole interval to every slot, occupied or not, and
                    // BuryPerson resets it to 0. Example: if TimeInYear() is 600, a grave reaches
                    // 3600 after 120 firings of 30, which is 6 years, and is freed.
                    gravesData[i].timeStanding += updateInterval.Duration;
                    float percentYears = gravesData[i].timeStanding / Weather.inst.TimeInYear();
                    if (percentYears >= GraveAgeMaxYear)
                    {
                        //if max time passed, hide gravestone
                        gravesRenderInstance[i].Visible = false;
                        gravesData[i].occupied = false;
                        // A freed slot may need to put this cemetery back into the open list.
                        UpdateOpenSlotStatus();
                    }

                }

            }
        }
    }

    /// <summary>
    /// Keeps this cemetery in its land mass's open list exactly while OpenGraves() is above zero;
    /// the Contains checks prevent duplicate entries. The land mass index must lie within the
    /// arrays created by ResetCemeteries.
    /// </summary>
    public void UpdateOpenSlotStatus()
    {
        if (OpenGraves() == 0)
        {
            if (OpenCemeteriesForLandMass(B.LandMass()).Contains(this))
                OpenCemeteriesForLandMass(B.LandMass()).Remove(this);
        }
        else
        {
            if (!OpenCemeteriesForLandMass(B.LandMass()).Contains(this))
                OpenCemeteriesForLandMass(B.LandMass()).Add(this);
        }
    }

    public void LateUpdate()
    {
        //make sure the owned graves are visible on prefab.
        //offset graves to position
        if (!B.IsPlaced())
        {
            // Until placement, every slot is shown at its offset so the grave preview travels with
            // the building.
            for (int i = 0; i < graveOffsets.Length; i++)
            {
                gravesRenderInstance[i].UpdateTRS(graveOffsets[i].position, graveOffsets[i].rotation, Vector3.one);
                gravesRenderInstance[i].Visible = true;
            }
        }
    }
    /// <summary>
    /// On placement, the graves snap to their final offsets and stay hidden until someone is buried
    /// in them.
    /// </summary>
    void OnBuildingPlacement()
    {
        for (int i = 0; i < graveOffsets.Length; i++)
        {
            gravesRenderInstance[i].UpdateTRS(graveOffsets[i].position, graveOffsets[i].rotation, Vector3.one);
            gravesRenderInstance[i].Visible = false;
        }
        Road.RefreshSurroundingRotation(GetComponent<Building>());
    }
    /// <summary>
    /// Creates one slot per offset transform, each with a gravestone mesh picked at random; every
    /// slot starts unoccupied and hidden.
    /// </summary>
    void SetupGraves()
    {
        gravesRenderInstance = new RenderInstance[graveOffsets.Length];
        gravesData = new GraveData[graveOffsets.Length];
        for (int i = 0; i < graveOffsets.Length; i++)
        {
            gravesData[i] = new GraveData() { occupied = false };
            gravesRenderInstance[i] = new RenderInstance(GraveMeshes[Extensions.Random0toN(GraveMeshes.Length)], GraveMaterial);
            gravesRenderInstance[i].UpdateTRS(graveOffsets[i].position, graveOffsets[i].rotation, Vector3.one);
            gravesRenderInstance[i].Visible = false;
        }
    }

    /// <summary>
    /// Hides all gravestones and removes the cemetery from the open list; a land mass of -1 is
    /// skipped because it cannot index OpenCemeteries.
    /// </summary>
    public override void OnDisableInternal()
    {
        Road.RefreshSurroundingRotation(GetComponent<Building>());
        if (gravesRenderInstance != null)
            for (int i = 0; i < gravesRenderInstance.Length; i++)
            {
                gravesRenderInstance[i].Visible = false;
            }

        var lm = B.LandMass();
        if (lm != -1)
        {
            if (OpenCemeteriesForLandMass(lm).Contains(this))
                OpenCemeteriesForLandMass(lm).Remove(this);
        }

    }

    public Material GraveMaterial;
    public Mesh[] GraveMeshes;
    public Transform[] graveOffsets;
    private RenderInstance[] gravesRenderInstance;
    private GraveData[] gravesData;
    private Timer updateInterval;

    [Serializable]
    public class GraveDataSave
    {
        public bool occupied;
        public float timeStanding;
        public GraveData.QualityState qualityState;
        public string personName;
        public float personAge;
    }

    [Serializable]
    public class CemeterySaveData : SaveClass<Cemetery, CemeterySaveData>
    {
        
        private GraveDataSave[] savedGraveData;

        /// <summary>
        /// Fields marked OptionalField stay null when reading data saved before they existed, which
        /// is why Unpack checks gravePoss for null.
        /// </summary>
        [OptionalField(VersionAdded = 2)]
        public SerializableVector3[] gravePoss;
        [OptionalField(VersionAdded = 2)]
        public SerializableQuaternion[] graveRots;

        /// <summary>
        /// Copies each slot's burial data, then reads position and rotation back from each
        /// gravestone's render matrix, so the saved transform is the placement at save time.
        /// </summary>
        public override CemeterySaveData Pack(Cemetery obj)
        {
            savedGraveData = new GraveDataSave[obj.gravesData.Length];
            for (int i = 0; i < obj.gravesData.Length; i++)
            {
                savedGraveData[i] = new GraveDataSave()
                {
                    occupied = obj.gravesData[i].occupied,
                    timeStanding = obj.gravesData[i].timeStanding,
                    qualityState = obj.gravesData[i].qualityState,
                    personName = obj.gravesData[i].personName,
                    personAge = obj.gravesData[i].personAge
                };
               
            }
            gravePoss = new SerializableVector3[obj.gravesRenderInstance.Length];
            graveRots = new SerializableQuaternion[obj.gravesRenderInstance.Length];
            for (int i = 0; i < obj.gravesRenderInstance.Length; i++)
            {
                gravePoss[i] = obj.gravesRenderInstance[i].GetMatrix().GetPosition();
                graveRots[i] = obj.gravesRenderInstance[i].GetMatrix().GetRotation();
            }
            return this;
        }

        public override Cemetery Unpack(Cemetery obj)
        {
            // Restores only the slots present in both the save and the current building; each
            // gravestone is shown exactly when its slot is occupied.
            for (int i = 0; i < savedGraveData.Length && i < obj.gravesData.Length; i++)
            {
                obj.gravesData[i].occupied = savedGraveData[i].occupied;
                obj.gravesData[i].qualityState = savedGraveData[i].qualityState;
                obj.gravesData[i].timeStanding = savedGraveData[i].timeStanding;
                obj.gravesData[i].personName = savedGraveData[i].personName;
                obj.gravesData[i].personAge = savedGraveData[i].personAge;

                obj.gravesRenderInstance[i].Visible = obj.gravesData[i].occupied;
            }
            if(gravePoss != null)
            {
                for (int i = 0; i < obj.gravesRenderInstance.Length && i < gravePoss.Length; i++)
                {
                    // Applies only the overlap of saved transforms and current slots; extra slots
                    // keep their set-up transforms.
                    obj.gravesRenderInstance[i].UpdateTRS(gravePoss[i], graveRots[i], new Vector3(1,1,1));
                }
            }
            return obj;
        }
    }
    #region Rotation



    public Transform Closed;
    public Transform Straight;
    public Transform Ushape;
    public Transform Elbow;
    public Transform Intersection3;
    public Transform Intersection4;
    private Transform curr;


    /// <summary>
    /// Swaps the child MeshFilter's mesh to the prefab's shared mesh only when the chosen piece
    /// changes, so repeated refreshes with the same layout cost nothing.
    /// </summary>
    private void TrySetMesh(Transform prefab)
    {
        if (curr != prefab)
        {
            curr = prefab;
            transform.GetComponentInChildren<MeshFilter>().mesh = (prefab).GetComponent<MeshFilter>().sharedMesh;
        }
    }

    //When placing a house automatially face the correct dircation
    public void UpdateRotation()
    {
        // Picks the mesh again for the current neighbours, then updates the building's shader
        // height.
        UpdateRotationForRoad();

        GetComponent<Building>().UpdateShaderHeight();
    }


    /// <summary>
    /// Checks the four grid neighbours for a cemetery structure: north is x-1, south x+1, east z+1,
    /// west z-1. count runs from 0 to 4.
    /// </summary>
    void GetAdjacencyInfo(out bool north, out bool south, out bool east, out bool west, out int count)
    {
        int x, z;
        World.inst.ToGridCoord(transform.position, out x, out z);
        north = IsCemetery(x - 1, z);
        south = IsCemetery(x + 1, z);
        east = IsCemetery(x, z + 1);
        west = IsCemetery(x, z - 1);

        count = 0;
        if (north) count++;
        if (south) count++;
        if (east) count++;
        if (west) count++;
    }

    /// <summary>
    /// After loading, recomputes the mesh and registers open slots again, because the save class
    /// does not store the static open list.
    /// </summary>
    void OnFinishedLoad()
    {
        RefreshBonuses();
        UpdateOpenSlotStatus();
    }

    private void RefreshBonuses()
    {
        var b = GetComponent<Building>();
        Cell c = b.GetCell();

        UpdateRotationForRoad();
    }

    /// <summary>
    /// Picks the mesh from the neighbour count and the rotation from which sides they are on.
    /// Example: one neighbour to the east gives the U piece at 270 degrees.
    /// </summary>
    private void UpdateRotationForRoad()
    {
        int x, z;
        World.inst.ToGridCoord(transform.position, out x, out z);
        bool north, south, east, west;
        int count;
        GetAdjacencyInfo(out north, out south, out east, out west, out count);
        // Resets scale, and the last line resets the position, so every layout starts from the
        // same child transform.
        transform.GetChild(0).localScale = Vector3.one;
        if (count == 0)
        {
            TrySetMesh(Closed);
        }
        else if (count == 1)
        {
            TrySetMesh(Ushape);
            if (north) transform.GetChild(0).rotation = Quaternion.Euler(0, 180, 0);  //up
            if (east) transform.GetChild(0).rotation = Quaternion.Euler(0, 270, 0);  //right
            if (west) transform.GetChild(0).rotation = Quaternion.Euler(0, 90, 0);  //left
            if (south) transform.GetChild(0).rotation = Quaternion.Euler(0, 0, 0);
        }
        else if (count == 2)
        {
            // Opposite neighbours use the straight piece, at 90 degrees for north-south and 0 for
            // east-west; any other pair uses the elbow with one of four rotations.
            if (north && south || east && west)
            {
                TrySetMesh(Straight);
                transform.GetChild(0).rotation = Quaternion.Euler(0, north && south ? 90 : 0, 0);
            }
            else
            {
                TrySetMesh(Elbow);
                if (south && east) transform.GetChild(0).rotation = Quaternion.Euler(0, 0, 0);
                else if (east && north) transform.GetChild(0).rotation = Quaternion.Euler(0, 270, 0);
                else if (north && west) transform.GetChild(0).rotation = Quaternion.Euler(0, 180, 0);
                else if (west && south) transform.GetChild(0).rotation = Quaternion.Euler(0, 90, 0);
            }
        }
        else if (count == 3)
        {
            TrySetMesh(Intersection3);
            // Each check matches one three-sided layout; for example, neighbours north, east and
            // south with none to the west give 270 degrees.
            if (north && east && south) transform.GetChild(0).rotation = Quaternion.Euler(0, 270, 0);
            if (east && north && west) transform.GetChild(0).rotation = Quaternion.Euler(0, 180, 0);
            if (south && west && north) transform.GetChild(0).rotation = Quaternion.Euler(0, 90, 0);
            if (west && south && east) transform.GetChild(0).rotation = Quaternion.Euler(0, 0, 0);
        }
        else
        {
            // With four neighbours, the cross piece is used and the rotation is left unchanged.
            TrySetMesh(Intersection4);
        }
        // Centres the child within the grid cell.
        transform.GetChild(0).localPosition = new Vector3(0.5f, -0, 0.5f);
    }
    #endregion

    /// <summary>
    /// Counts the unoccupied slots; 0 means the cemetery is full and leaves the open list.
    /// </summary>
    public int OpenGraves()
    {
        int g = 0;
        for (int i = 0; i < gravesData.Length; i++)
        {
            if (!gravesData[i].occupied)
            {
                g++;
            }
        }
        return g;
    }

    /// <summary>
    /// Fills the first free slot, resets its age and shows its gravestone; returns false without
    /// changes when every slot is occupied.
    /// </summary>
    public bool BuryPerson(DeadVillager person)
    {
        for (int i = 0; i < gravesData.Length; i++)
        {
            if (!gravesData[i].occupied)
            {
                gravesData[i].occupied = true;
                gravesData[i].timeStanding = 0;
                gravesData[i].personName = person.name;
                gravesData[i].personAge = person.timeAlive;
                gravesData[i].qualityState = GraveData.QualityState.Good;
                gravesRenderInstance[i].Visible = true;

                UpdateOpenSlotStatus();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// One open-cemetery list per land mass, indexed by land mass number.
    /// </summary>
    private static ArrayExt<Cemetery>[] OpenCemeteries;
    public static ArrayExt<Cemetery> OpenCemeteriesForLandMass(int landMass)
    {
        return OpenCemeteries[landMass];
    }

    /// <summary>
    /// Must run before any call to OpenCemeteriesForLandMass; replacing the arrays drops every
    /// existing registration. Each list starts with a capacity of 10.
    /// </summary>
    public static void ResetCemeteries()
    {
        OpenCemeteries = new ArrayExt<Cemetery>[World.inst.NumLandMasses];
        for (int i = 0; i < OpenCemeteries.Length; i++)
        {
            OpenCemeteries[i] = new ArrayExt<Cemetery>(10);
        }
    }

    #region useful functions
    /// <summary>
    /// True when the cell at these grid coordinates holds a structure in the cemetery category.
    /// </summary>
    public static bool IsCemetery(int x, int z)
    {
        var result = World.inst.GetCellData(x, z).StructureFindByCategory(World.cemeteryHash);
        return result != null;
    }



    public int GravesAvailable()
    {
        return OpenGraves();
    }

    /// <summary>
    /// Returns the world position of the first free slot's offset, or Vector3.zero when every slot
    /// is occupied.
    /// </summary>
    public Vector3 FirstOpenGravePosition()
    {
        int g = 0;
        for (int i = 0; i < gravesData.Length; i++)
        {
            if (!gravesData[i].occupied)
            {
                return graveOffsets[i].position;
            }
        }
        return Vector3.zero;
    }
    #endregion
}
