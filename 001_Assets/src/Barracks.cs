/*
 * Trains villagers into army squads. A queued request opens seventeen conscription jobs, and each
 * recruit who reaches the building is taken off the map. Tick then pays one soldier's gold and
 * armament and trains that recruit, one at a time. Two armament gatherer jobs fill a store the
 * barracks keeps to itself (AcceptsType and StoresTypePublic report false). When seventeen are
 * trained, an army is spawned and ordered to the nearest open cell found by a breadth-first
 * search. LateUpdate draws finished soldiers standing in a grid, and a nested save class carries
 * the training state and trainee jobs across loads.
 */
using Assets;
using Assets.Code;
using Assets.Code.Jobs;
using System;
using System.Collections.Generic;
using UnityEngine;

public class Barracks : Tickable, IEmployer, IOutputInfo, Assets.Interface.IResourceStorage
{
    //people needed for one squad
    public const int SquadSize = 17;

    //amounts of people to train
    [HideInInspector]
    public int pendingTrainings;
    [HideInInspector]
    public bool training;
    /// <summary>
    /// Progress of the soldier now in training, from 0 to 1; Tick turns it into one more
    /// peopleTrained when it reaches 1.
    /// </summary>
    [HideInInspector]
    public float trainPercent;
    /// <summary>
    /// Soldiers finished for the current squad, up to SquadSize; LateUpdate shows this many figures
    /// in formation.
    /// </summary>
    [HideInInspector]
    public int peopleTrained = 0;
    /// <summary>
    /// Recruits who arrived and were removed from the map but are not yet trained; when the
    /// barracks is idle with nothing queued, Tick turns each back into a villager.
    /// </summary>
    [HideInInspector]
    public int peopleInBarracks = 0;

    /// <summary>
    /// Per-soldier costs, paid once for each trainee before its progress starts.
    /// </summary>
    public int unitArmamentCost;
    public int unitGoldCost;
    /// <summary>
    /// Whole-squad cost set in Awake, e.g. a gold cost of 10 per soldier gives 170; the UI tooltip
    /// reads it.
    /// </summary>
    [HideInInspector]
    public ResourceAmount footmanCost;

    /// <summary>
    /// Capacity used by SpaceAvailable and GetExplanation.
    /// </summary>
    public ResourceAmount resourceStorageMax;
    public ResourceAmount resourcesStored;
    /// <summary>
    /// People owed back by ReclaimSoldiers; during training Tick moves them straight into
    /// peopleTrained, so they need no recruit.
    /// </summary>
    public int peopleCredits;
    

    /// <summary>
    /// Corners of the rectangle the formation grid spans, read in the local space of the first
    /// child.
    /// </summary>
    public Transform trainRectMin;
    public Transform trainRectMax;

    /// <summary>
    /// The army spawns at spawnPoint, is placed at spawnWalk, then ordered to the nearest open cell
    /// around spawnWalk.
    /// </summary>
    public Transform spawnPoint;
    public Transform spawnWalk;

    /// <summary>
    /// Seconds per soldier at full staffing; Tick scales the rate by worker percent.
    /// </summary>
    public float TimeToTrainSolider = 5;

    Building b;
    /// <summary>
    /// Where figures not yet trained are parked and where released recruits reappear as villagers.
    /// </summary>
    public Transform hiddenTrainingPoint;
    /// <summary>
    /// Sixteen drawn figure slots in four rows; it is also the number of units added to each new
    /// army.
    /// </summary>
    int maxHoused = 16;
    int rows = 4;
    public Mesh soldierMesh;
    public Material soldierMaterial;
    /// <summary>
    /// Grid target spots, current drawn positions and the matrices passed to the draw calls, all
    /// indexed by figure slot.
    /// </summary>
    public Vector3[] formationVectors;
    public Vector3[] positionVectors;
    public Matrix4x4[] positionMatrixs;
    ResourceAmount compositeResourceAmount = new ResourceAmount();
    /// <summary>
    /// The seventeen conscription jobs; those with ManualAssignment cleared are the ones Tick
    /// counts as still wanting a recruit.
    /// </summary>
    ArrayExt<ConscriptedJob> NewTrainees = new ArrayExt<ConscriptedJob>(SquadSize);
    List<ConscriptedJob> scratchDelete = new List<ConscriptedJob>(5);
    /// <summary>
    /// Gold and armament paid during the current squad, refunded by CancelTraining and cleared when
    /// a squad completes.
    /// </summary>
    ResourceAmount resourcesSpent = new ResourceAmount();

    /// <summary>
    /// Every barracks that has been set up; added in SetupBarracks and removed in OnShutdown.
    /// </summary>
    public static List<Barracks> barracks = new List<Barracks>();
    public UnitSystem.ArmyType typeToMake;

    private float timer;
    private int count;
    private bool percentageIncreasedLastFrame;
    /// <summary>
    /// Starts true so the first Tick of a training run pays for a soldier before any progress.
    /// </summary>
    private bool waitingForTrainingResources = true;

    /// <summary>
    /// Save form of the barracks; fields marked OptionalField load as their defaults (null, 0,
    /// false) from saves written without them.
    /// </summary>
    [System.Serializable]
    new public class BarracksSaveData : SaveClass<Barracks, BarracksSaveData>
    {
        public int pendingTrainings;
        public bool training;
        public float trainPercent;
        public ResourceAmount resourcesStored;
        [System.Runtime.Serialization.OptionalField(VersionAdded = 3)]
        public List<ConscriptedJob.ConscriptedJobSaveData> NewTrainees;
        [System.Runtime.Serialization.OptionalField(VersionAdded = 4)]
        public int peopleCredits;
        [System.Runtime.Serialization.OptionalField(VersionAdded = 4)]
        public int peopleTrained;
        [System.Runtime.Serialization.OptionalField(VersionAdded = 4)]
        public int peopleInBarracks;
        public ConscriptedJob.ConscriptedJobSaveData CurrentTrainee;
        [System.Runtime.Serialization.OptionalField(VersionAdded = 2)]
        public bool waitingForTrainingResources;

        public List<ConscriptedJob.ConscriptedJobSaveData> ConscriptedJobs = new List<ConscriptedJob.ConscriptedJobSaveData>();

        public override BarracksSaveData Pack(Barracks obj)
        {
            pendingTrainings = obj.pendingTrainings;
            training = obj.training;
            trainPercent = obj.trainPercent;
            resourcesStored = obj.resourcesStored;
            waitingForTrainingResources = obj.waitingForTrainingResources;
            peopleInBarracks = obj.peopleInBarracks;
            peopleCredits = obj.peopleCredits;
            peopleTrained = obj.peopleTrained;
            // Trainee jobs are stored one by one so Unpack can rebuild and re-register them.
            NewTrainees = new List<ConscriptedJob.ConscriptedJobSaveData>(obj.NewTrainees.Count);
            for (int i = 0; i < obj.NewTrainees.Count; i++)
            {
                NewTrainees.Add(new ConscriptedJob.ConscriptedJobSaveData().Pack(obj.NewTrainees.data[i]));
            }
          
            return this;
        }

        public override Barracks Unpack(Barracks obj)
        {
            obj.pendingTrainings = pendingTrainings;
            obj.training = training;
            obj.trainPercent = trainPercent;
            obj.resourcesStored = resourcesStored;
            obj.waitingForTrainingResources = waitingForTrainingResources;
            obj.peopleInBarracks = peopleInBarracks;
            obj.peopleCredits = peopleCredits;
            obj.peopleTrained = peopleTrained;

            // A null list means the save had no trainee jobs; the barracks keeps its current jobs,
            // and OnFinishedLoad makes new ones if it has none.
            if(NewTrainees!=null)
            {
                obj.NewTrainees = new ArrayExt<ConscriptedJob>(SquadSize);
                for (int i = 0; i < NewTrainees.Count; i++)
                {
                    ConscriptedJob j = new ConscriptedJob(obj.GetComponent<Building>());
                    NewTrainees[i].Unpack(j);
                    // Restored jobs are registered with JobSystem again under Infantry, as new
                    // ones are in OnAddJobs.
                    JobSystem.inst.AddNewJob(j, JobCategory.Infantry);
                    obj.NewTrainees.Add(j);
                }
            }            
            return obj;
        }
    }

    // Use this for initialization
    public void Awake()
    {
        b = GetComponent<Building>();

        footmanCost.Set(FreeResourceType.Gold, unitGoldCost * SquadSize);
        footmanCost.Set(FreeResourceType.Armament, unitArmamentCost * SquadSize);
    }

    void Start()
    {
        // Sized to maxHoused so the instanced draw gets exactly sixteen matrices.
        positionMatrixs = new Matrix4x4[maxHoused];
    }

    void OnBuilt()
    {
        SetupBarracks();
    }

    void SetupBarracks()
    {
        // Runs from OnBuilt, or from OnFinishedLoad for a barracks that is already built.
        RegisterBarracks(this);
        // With 16 housed and 4 rows, cols is 4, so the grid has 16 cells.
        int cols = Mathf.CeilToInt((float)maxHoused / rows);
        //setup the men in their positions
        formationVectors = new Vector3[rows * cols];
        positionVectors = new Vector3[rows * cols];

        //uses matrix math to explicitly move the points in the hierarchy
        Transform p = transform.GetChild(0);
        Vector3 m = p.InverseTransformPoint(trainRectMin.position);
        Vector3 M = p.InverseTransformPoint(trainRectMax.position);
        Vector3 delta = M - m;

        for (int i = 0; i < rows; i++)
        {
            for (int j = 0; j < cols; j++)
            {
                // Slot (i, j) sits at fraction i/rows along x and j/cols along z of the rectangle,
                // e.g. (2, 1) gives half of delta.x and a quarter of delta.z; fraction 1 is never
                // reached, so the far edges stay empty.
                Vector3 ij = new Vector3((float)i / (float)rows * delta.x, 0, (float)j / (float)cols * delta.z);
                // The child's rotation and position turn the local point into a world point.
                formationVectors[i * rows + j] = p.rotation * (m + ij) + p.position;

                // Slots below trainPercent times 17 start in formation; the rest start at the
                // hidden point.
                positionVectors[i * rows + j] = (i * rows + j < (int)(trainPercent * SquadSize)) ? formationVectors[i * rows + j] : hiddenTrainingPoint.position;
            }
        }
    }

    /// <summary>
    /// Two armament gatherers supply the store, and JobFilter accepts any provider.
    /// </summary>
    void OnAddJobs(Building b)
    {
        //add jobs
        for (int i = 0; i < 2; i++)
        {
            var job = new FreeResourceGathererJob(b, true);
            job.Configure(FreeResourceType.Armament, JobFilter);
            JobSystem.inst.AddNewJob(job);
            b.jobs.Add(job);
        }

        //Make all the army conscription jobs
        for (int i = 0; i < SquadSize; i++)
        {
            // Trainee jobs start with ManualAssignment set; only StartTraining clears it.
            var job = new ConscriptedJob(this);
            JobSystem.inst.AddNewJob(job, JobCategory.Infantry);
            NewTrainees.Add(job);
            job.ManualAssignment = true;
        }
    }

    private bool JobFilter(Assets.Code.Interface.IResourceProvider x, FreeResourceType type)
    {
        return true;
    }

    public void AddTraining()
    {
        // Queues one squad; Tick starts it once no squad is in training.
        pendingTrainings++;
    }

    public void CancelTraining()
    {
        // Only a running squad is refunded: gold goes back to the landmass owner and armament back
        // into the store. The queue is emptied, but peopleTrained and peopleInBarracks are kept,
        // and the next idle Tick releases those recruits as villagers.
        if(training)
        {
            World.GetLandmassOwner(LandMass()).Gold += resourcesSpent.Get(FreeResourceType.Gold);
            resourcesStored.Add(FreeResourceType.Armament, resourcesSpent.Get(FreeResourceType.Armament));
            pendingTrainings = 0;
            ResetTrainingVariables();        
        }
    }

    public void StartTraining()
    {
        // Clearing ManualAssignment on every trainee job makes Tick count them all as wanting a
        // recruit.
        trainPercent = 0;
        training = true;
        waitingForTrainingResources = true;
        for (int i = 0; i < NewTrainees.Count; i++)
        {
            NewTrainees.data[i].ManualAssignment = false;
        }
    }

    public float SquadPercent()
    {
        // Squad progress for the UI bar, e.g. 8 trained and the ninth halfway gives 8.5 / 17 =
        // 0.5.
        return (peopleTrained + trainPercent) / SquadSize;
    }

    public string GetStoredResources()
    {       
        // Only armament is reported, copied into a reused amount so no new one is allocated.
        compositeResourceAmount.Set(FreeResourceType.Armament, resourcesStored.Get(FreeResourceType.Armament));

        return compositeResourceAmount.ToString(" ");
    }

    public override void Tick(float dt)
    {
        base.Tick(dt);

        // Training alternates between paying for one soldier and progressing it; when idle, a
        // queued squad starts, and otherwise held recruits are released.
        if (training)
        {
            if (waitingForTrainingResources)
            {
                // Costs are taken per soldier; if either is short, nothing is paid and the status
                // shows no progress.
                if (World.GetLandmassOwner(LandMass()).Gold >= unitGoldCost &&
                    resourcesStored.Get(FreeResourceType.Armament) >= unitArmamentCost)
                {
                    World.GetLandmassOwner(LandMass()).Gold -= unitGoldCost;

                    resourcesStored.Add(FreeResourceType.Armament, -unitArmamentCost);

                    // The armament also counts toward the player's consumption for this landmass.
                    Player.inst.GetCurrConsumption(LandMass()).armamentBarracks += unitArmamentCost;
                    resourcesSpent.Add(FreeResourceType.Armament, unitArmamentCost);
                    resourcesSpent.Add(FreeResourceType.Gold, unitGoldCost);

                    waitingForTrainingResources = false;
                }
                else
                {
                    percentageIncreasedLastFrame = false;
                }
            }
            else
            {
                for (int i = 0; i < NewTrainees.Count; i++)
                {
                    // A recruit within 2 units of the barracks is taken off the map and counted in
                    // peopleInBarracks, and its job is set back so it gets no new recruit.
                    if(NewTrainees.data[i].Employee!=null)
                    if (Vector3.Distance(NewTrainees.data[i].Employee.pos, transform.position) < 2.0f)
                    {
                        peopleInBarracks++;
                        Player.inst.DestroyPerson(NewTrainees.data[i].Employee, false);
                        NewTrainees.data[i].ManualAssignment = true;
                    }                        
                }

                // Credits from returned soldiers count as trained people, capped by what the squad
                // still needs, e.g. 5 trained and 20 credits moves 12, leaving 17 trained and 8
                // credits.
                int credits = SquadSize - peopleTrained;
                int moving = Mathf.Min(peopleCredits, credits);
                peopleTrained += moving;
                peopleCredits -= moving;

                // Only as many jobs may seek recruits as soldiers are missing. Once the count of
                // jobs with ManualAssignment cleared passes that need, that job and every later
                // one is set back and its recruit quits, e.g. with 3 missing, the fourth such job
                // onward is set back.
                credits = SquadSize - peopleTrained;
                int placementCount=0;
                for (int i = 0; i < NewTrainees.Count; i++)
                {
                    if (!NewTrainees.data[i].ManualAssignment)
                    {
                        placementCount++;
                    }

                    if (placementCount > credits)
                    {                        
                        if (NewTrainees.data[i].Employee != null)
                        {
                            NewTrainees.data[i].Employee.QuitJob(true);
                        }
                        NewTrainees.data[i].ManualAssignment = true;
                    }
                }

                float previousPercent = trainPercent;
                // Progress needs a recruit in the building and scales with staffing: at full staff
                // a soldier takes 5 seconds, at half staff 10, and half as long with the streamer
                // flag on; the step uses Time.deltaTime, not dt.
                if (peopleInBarracks > 0)
                    trainPercent = Mathf.MoveTowards(trainPercent, 1, (Time.deltaTime / TimeToTrainSolider) * b.GetWorkerPercent() * (Assets.StreamerEffects.Flag_BetterBarracksTraining?2:1));
                // Any change above a tiny threshold marks this frame as progressing, which
                // GetStatus reports as Training.
                percentageIncreasedLastFrame = (Math.Abs(trainPercent - previousPercent) > 0.000001f);

                // Each finished soldier uses up one held recruit, and the next soldier must be
                // paid for again.
                if (trainPercent >= 1)
                {
                    peopleTrained++;
                    peopleInBarracks--;
                    waitingForTrainingResources = true;
                    trainPercent = 0;
                }

                // A full squad becomes an army with maxHoused added units (the Archer type also
                // passes 2 to MakeArmy), and training resets so the next queued squad can start.
                if(peopleTrained>= SquadSize)
                {
                    int archerCount = 0;
                    if(typeToMake == UnitSystem.ArmyType.Archer)
                    {
                        archerCount = 2;
                    }
                    //Make new troops
                    UnitSystem.Army army = UnitSystem.inst.MakeArmy(spawnPoint.position, 0, archerCount,typeToMake);
                    for (int i = 0; i < maxHoused ; i++)
                    {
                        UnitSystem.inst.AddUnit(army);
                    }
                    army.SetPos(spawnWalk.position);
                    peopleTrained -= SquadSize;
                    ResetTrainingVariables();
                    SfxSystem.inst.PlayFromBank("Soldier_Training_Complete", b.cachedPos);
                    resourcesSpent.Clear();
                    // The army is sent to the nearest free cell around spawnWalk, clamped to the
                    // map.
                    OrdersManager.inst.MoveTo(army, World.inst.GetCellDataClamped(FindOpenSpace(spawnWalk.transform.position)));
                }
            }
        }
        else if (pendingTrainings > 0)
        {
            // Starting a queued squad takes one tick; the first soldier is paid on the next.
            pendingTrainings--;
            StartTraining();
        }
        else
        {
            // Idle with nothing queued, any recruits still held, e.g. after a cancel, come back as
            // villagers at the hidden point.
            for (int i = 0; i < peopleInBarracks; i++)
            {
                Player.inst.AddVillager(hiddenTrainingPoint.position);
            }
            peopleInBarracks = 0;
        }


        if(b==null)
        {
            b = GetComponent<Building>();
        }

        // The staff count is rebuilt every tick from the building's jobs that have an employee.
        b.WorkersAllocated = 0;
        for (int i = 0; i < b.jobs.Count; i++)
        {
            if(b.jobs[i]!=null && b.jobs[i].Employee!=null)
            {
                b.WorkersAllocated++;
            }
        }
    }

    /// <summary>
    /// Breadth-first search from the start cell. The first cell reached that is empty or holds a
    /// path structure, has no resource and has no army on it is returned. Castleblock cells are
    /// never entered, and start is returned if no cell qualifies.
    /// </summary>
    Vector3 FindOpenSpace(Vector3 start)
    {
        List<Cell> NPCAllies = new List<Cell>();
        // Cells of every army's position, so a new army is not sent onto another one.
        for (int i = 0; i < UnitSystem.inst.ArmyCount(); i++)
        {
            NPCAllies.Add(World.inst.GetCellData(UnitSystem.inst.GetAmry(i).GetPos()));
        }

        //used to prevent repeat searching of the same cell by flagging it in this dictionary
        Dictionary<Cell, bool> cellFlaggedForSearch = new Dictionary<Cell, bool>();

        List<Cell> cellToSearch = new List<Cell>(100);
        cellToSearch.Add(World.inst.GetCellData(start));
        
        cellFlaggedForSearch.Add(World.inst.GetCellData(start), true);
        
        while (cellToSearch.Count > 0)
        {
            //pop out one cell to search            
            Cell c = cellToSearch[0];
            // Taking from the front keeps the search in order of step distance from the start.
            cellToSearch.RemoveAt(0);
            //is valid?
            if (c.OccupyingStructure.Count==0 || c.StructureFindByCategory(World.pathHash))
            {
                if (c.Type == ResourceType.None && !NPCAllies.Contains(c))
                {
                    return c.Center;
                }
            }

            //accumulate  
            Cell[] neighbors = World.inst.GetNeighborCells(c);
            for (int i = 0; i < neighbors.Length; i++)
            {
                if (neighbors[i] == null) continue;
                // Cells are marked when queued, so none is queued twice.
                if (cellFlaggedForSearch.ContainsKey(neighbors[i])) continue;
                if (neighbors[i].StructureFind(World.castleblockHash) != null)
                    continue;
                
                
                if (!cellFlaggedForSearch.ContainsKey(neighbors[i]))
                {
                    cellFlaggedForSearch.Add(neighbors[i], true);
                }

                cellToSearch.Add(neighbors[i]);
            }
        }
        return start;
    }

    void LateUpdate()
    {
        // Drawing waits for construction, because SetupBarracks fills the position arrays only
        // once the barracks is built.
        if (!b.IsBuilt()) return;

        for (int i = 0; i < maxHoused; i++)
        {
            // The first peopleTrained slots walk toward their grid spot at 1.025 units per second;
            // the rest snap to the hidden point, so all 16 matrices are drawn every frame.
            if (i < peopleTrained)
            {
                    positionVectors[i] = Mathff.MoveTowards(positionVectors[i], formationVectors[i], Time.deltaTime * 1.025f);
                    Mathff.SetTR(ref positionMatrixs[i], positionVectors[i], Quaternion.identity);
            }
            else
            {
                positionVectors[i] = hiddenTrainingPoint.position;
                Mathff.SetTR(ref positionMatrixs[i], positionVectors[i], Quaternion.identity);
            }

        }

        // Instanced drawing uses one call for all slots; otherwise each slot is drawn separately.
        if (Settings.inst.supportsInstancing)
        {
            Graphics.DrawMeshInstanced(soldierMesh, 0, soldierMaterial, positionMatrixs);
        }
        else
        {
            for (int i = 0; i < positionMatrixs.Length; i++)
            {
                Graphics.DrawMesh(soldierMesh, positionMatrixs[i], soldierMaterial, 0);
            }
        }
    }

    /// <summary>
    /// Recruits still on their way quit, every trainee job is set back to ManualAssignment, and
    /// progress and spending are cleared; peopleTrained is left as is.
    /// </summary>
    void ResetTrainingVariables()
    {
        for (int i = 0; i < NewTrainees.Count; i++)
        {
            if(NewTrainees.data[i].Employee!=null)
            {
                NewTrainees.data[i].Employee.QuitJob(true);
            }
            
            NewTrainees.data[i].ManualAssignment = true;
        }

        resourcesSpent.Clear();
        training = false;
        trainPercent = 0;
    }

    public string GetStatus()
    {
        if(training)
        {
            // Checks in order: progress this frame, short gold, short armament, and otherwise
            // recruits still on their way.
            if (percentageIncreasedLastFrame)
                return I2.Loc.ScriptLocalization.Training;
            if (World.GetLandmassOwner(LandMass()).Gold < unitGoldCost)
                return I2.Loc.ScriptLocalization.BarracksLackingGold;
            if (resourcesStored.Get(FreeResourceType.Armament) < unitArmamentCost)
                return I2.Loc.ScriptLocalization.BarracksFindingTrainingSupplies;
            return I2.Loc.ScriptLocalization.BarracksWaitingForArrival;
        }

        return string.Empty;
    }

    public string GetTitle()
    {
        return null;
    }

    public string GetNum()
    {
        return null;
    }

    public string GetExplanation(OutputTileUI outputTile)
    {
        return ResourceAmount.ExplainAmounts(resourcesStored, resourceStorageMax);
    }

    public string GetUnit()
    {
        return null;
    }

    public string GetError()
    {
        // An unstaffed barracks makes no progress, since Tick scales progress by worker percent.
        if (b.GetWorkerPercent() <= 0.0f)
        {
            return I2.Loc.ScriptLocalization.BarracksNoStaff;
        }

        return null;
    }

    public bool ShowStaffDeficiencyMessage()
    {
        return true;
    }

    public Vector3 GetPositionForPerson(Villager p)
    {
        return b.GetPositionForPerson(p);
    }

    bool IEmployer.IsOpen()
    {
        return b.IsOpen();
    }

    void IEmployer.OnAssigned(Villager p)
    {
    }

    public int LandMass()
    {
        // Landmass of the building's cell; gold and consumption are charged to this landmass.
        return b.GetCell().landMassIdx;
    }

    public JobCategory GetJobCategory()
    {
        return b.GetJobCategory();
    }

    public void OnUnAssigned()
    {

    }

    public string GetUsedSkill()
    {
        return string.Empty;
    }

    /// <summary>
    /// Deposits from the gatherer jobs land here, and Tick spends them per soldier.
    /// </summary>
    public void Deposit(ref ResourceAmount resources)
    {
        resourcesStored.Add(resources);
    }

    public ResourceAmount MaxStorage()
    {
        return resourceStorageMax;
    }

    public int SpaceAvailable(FreeResourceType t)
    {
        return resourceStorageMax.Get(t) - resourcesStored.Get(t);
    }

    public ResourceAmount SpaceAvailable()
    {
        return resourceStorageMax - resourcesStored;
    }

    public ResourceAmount StoredPublicResources()
    {
        return new ResourceAmount();
    }

    /// <summary>
    /// The store is not offered to others: it reports false for every type.
    /// </summary>
    public bool AcceptsType(FreeResourceType t)
    {
        return false;
    }

    public bool StoresTypePublic(FreeResourceType t)
    {
        return false;
    }

    public Vector3 DropOffLocation(FreeResourceType type)
    {
        return b.Center();
    }

    public bool HasResources(ResourceAmount amount)
    {
        return resourcesStored >= amount;
    }

    public void RemoveResources(ResourceAmount amount)
    {
        resourcesStored -= amount;
    }

    void OnDemolished()
    {
        ReleaseVillagers();
    }

    void OnWrecked()
    {
        ReleaseVillagers();
    }

    /// <summary>
    /// Recruits quit first; CancelTraining then refunds and resets only if a squad is in training.
    /// </summary>
    void ReleaseVillagers()
    {
        //clear all jobs
        if(NewTrainees != null)
        {
            for (int i = 0; i < NewTrainees.Count; i++)
            {
                if(NewTrainees.data[i].Employee!=null)
                    NewTrainees.data[i].Employee.QuitJob(true);
            }
        }
        CancelTraining();
    }

    static void RegisterBarracks(Barracks barrack)
    {
        barracks.Add(barrack);
    }

    static void DeregisterBarracks(Barracks barrack)
    {
        barracks.Remove(barrack);
    }

    void OnShutdown()
    {
        DeregisterBarracks(this);
    }

    void OnFinishedLoad()
    {
        // Reacquires the building and, if it is built, rebuilds the grid and the registration.
        b = GetComponent<Building>();

        if (b.IsBuilt())
        {
            SetupBarracks();

            List<Job> barracksBuildingJobs = GetComponent<Building>().jobs;
            // Expects jobs 0 and 1 to be the armament gatherers added by OnAddJobs, and sets their
            // filter again.
            for (int i = 0; i < 2; i++)
            {
                FreeResourceGathererJob job = barracksBuildingJobs[i] as FreeResourceGathererJob;
                job.Configure(FreeResourceType.Armament, JobFilter);
            }            

            // Saves without trainee jobs get a fresh set of seventeen, with ManualAssignment set
            // as in OnAddJobs.
            if (NewTrainees.Count == 0)
            {
                for (int i = 0; i < SquadSize; i++)
                {
                    var job = new ConscriptedJob(this);
                    JobSystem.inst.AddNewJob(job, JobCategory.Infantry);
                    NewTrainees.Add(job);
                    job.ManualAssignment = true;
                }
            }
        }
    }

    public void ReclaimSoldiers(UnitSystem.Army army)
    {
        // Each returning army gives units.Count + 1 credits and queues a squad. With no squad
        // under way, 16 units give 17 credits, and once the first soldier is paid those credits
        // complete the squad on the following tick.
        int returningSoldiers = (army.group.units.Count + 1);
        peopleCredits += returningSoldiers;
        
        pendingTrainings++;
    }
}
