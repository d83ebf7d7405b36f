/*
 * A pooled villager that walks grid paths, carries free resources, and tracks hunger, sickness,
 * thoughts and learned skills, with a nested class that packs it for saving. Init reseeds its
 * state with fresh random values, and Shutdown undoes the grid and outline registrations.
 * UpdateMind advances the villager by dt: it applies any finished threaded path, walks and
 * animates, moves the villager between villager-grid cells, and after each 0.5 s of accumulated
 * time runs FixedTick for speed, thoughts and skills. Movement goes either through MoveToDeferred,
 * whose request the threaded pather fills and ConsumePath applies later, or through the
 * synchronous MoveTo; ignoreDeferred lets a newer request discard a pending result. TeleportTo and
 * AddToLandMassGrid keep landmass and grid registration consistent, which VillagerSaveData.Unpack
 * relies on before it recreates carried resources.
 */
using Assets.Interface;
using I2.Loc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using UnityEngine;

public class Villager : PooledObject, IResourceCarrier, ICamTrackable, IProjectileHitable
{
    /// <summary>
    /// Display name, drawn from Assets.NameList in Init and written to the save.
    /// </summary>
    public string name = string.Empty;
    public Guid guid;
    public string textThought = string.Empty;
    /// <summary>
    /// Backing field for Residence; assign through that property so houseStorage follows it.
    /// </summary>
    private IResidence home;
    internal Job job;
    /// <summary>
    /// Init seeds this with a random value between 0 and Player.inst.SecondsPerEat.
    /// </summary>
    public float hunger;
    /// <summary>
    /// While set, UpdateMind and UpdatePlacement return at once and the thought bubble is hidden.
    /// </summary>
    internal bool paralyzed;
    /// <summary>
    /// UpdateMind adds dt to timeAlive and subtracts it from life; AddToLandMassGrid sets life to
    /// -1 when no landmass can be found.
    /// </summary>
    internal float timeAlive;
    internal float life;
    /// <summary>
    /// Walking speed in world units per second, rebuilt by UpdateSpeed on each fixed tick and read
    /// by WalkPath.
    /// </summary>
    private float activeSpeed = 1f;
    /// <summary>
    /// World-space waypoints; index 0 is the current target and WalkPath removes each one on
    /// arrival. An empty list means standing still, as IsTraveling reports.
    /// </summary>
    private List<Vector3> travelPath = new List<Vector3>();
    /// <summary>
    /// Stored by SetWorkPosition and round-tripped by VillagerSaveData.
    /// </summary>
    private Vector3 workPosition;
    public GameObject Item;
    public GameObject Hose;
    public GameObject Hammer;
    public GameObject Axe;
    public GameObject Pick;
    public GameObject Hoe;
    public GameObject DoctorOutfit;
    public GameObject FarmerOutfit;
    public GameObject ShoulderMount;
    public GameObject DeadBodyCarryMount;
    /// <summary>
    /// Facing vector on the XZ plane, turned into a Y angle in WalkPath; stoppedDirection keeps the
    /// heading of the last path segment, set by SetDirectionFromPath.
    /// </summary>
    private Vector3 desiredDirection;
    private Vector3 stoppedDirection;

    /// <summary>
    /// Skill gain per second of accumulated fixed time; skills decay at twice this rate, as
    /// UpdateSkills shows.
    /// </summary>
    private float learnRate = 0.001f;
    private const float defaultSpeed = 0.9f;
    /// <summary>
    /// Backing field for ArmyUnit.
    /// </summary>
    private UnitSystem.Unit armyUnit;

    public bool debugDrawPath;
    public ThoughtBubble thought;
    public List<MeshRenderer> meshesForOutline = new List<MeshRenderer>();

    /// <summary>
    /// Built in Awake with the shared static counter passed by reference; its Trigger gates how
    /// often a new text thought is chosen.
    /// </summary>
    private FrameUpdater thoughtUpdater;
    private static int thoughtIdx = 0;

    public Transform body;
    public Transform head;
    public Transform legs;

    public Assets.ObjectHighlighter highlighter;

    /// <summary>
    /// Multiplies the default carry capacity in GetCarryCapacity; speedBonusMultiplier scales the
    /// final speed in UpdateSpeed.
    /// </summary>
    internal int bonusMultiplier = 1;
    internal float speedBonusMultiplier = 1f;
    private Transform xform;
    private Transform animRootXform;
    /// <summary>
    /// Storage component of the current residence, kept in step by the Residence setter; null while
    /// homeless.
    /// </summary>
    internal IResourceStorage houseStorage;
    /// <summary>
    /// Landmass index recorded by AddToLandMassGrid when the villager is registered with World.
    /// </summary>
    public int landMass;
    /// <summary>
    /// Seconds left before UpdateTextThoughts may pick a new text thought.
    /// </summary>
    private float textThoughtTime;

    /// <summary>
    /// Per-type base carry amounts, set in the inspector through SerializeField.
    /// </summary>
    [SerializeField] private Assets.Code.ResourceAmount _defaultCarryCapacity;
    /// <summary>
    /// Carried resources, one unit per entry, stacked on a carry mount in pickup order.
    /// </summary>
    private List<Assets.FreeResource> HeldResources = new List<Assets.FreeResource>();
    /// <summary>
    /// Seconds left before a Satisfied bubble is hidden; counted down in UpdateThoughtBubble.
    /// </summary>
    private float happyThought;
    /// <summary>
    /// Accumulates dt in UpdateMind until it passes 0.5 and a fixed tick runs.
    /// </summary>
    private float fixedTime;

    /// <summary>
    /// bounceSpeed sets how fast the walk bounce phase advances and bounceMagnitude its height,
    /// both used in UpdateAnim.
    /// </summary>
    public float bounceSpeed = 3f;
    public float bounceMagnitude = 0.5f;
    /// <summary>
    /// Current facing angle in degrees, turned toward the path direction by at most 360 degrees per
    /// second.
    /// </summary>
    private float currAngle;

    /// <summary>
    /// Phase of the walk bounce curve, rising from 0 until it passes 1 and then snapping back to 0.
    /// </summary>
    private float totalTime;
    /// <summary>
    /// Read by both thought updates: 1 means hungry, 2 or more means starving.
    /// </summary>
    internal int missedMeal;

    /// <summary>
    /// Shared scratch rotation reused by every villager when writing the transform in WalkPath.
    /// </summary>
    private static Quaternion scratchQuat;
    /// <summary>
    /// sicknessStrength and sickTime are set by BecomeSick; sickTime is compared with
    /// Player.inst.infectionJumpTime to choose the critical plague icon.
    /// </summary>
    public int sicknessStrength;
    public bool sick;
    public float sickTime;

    /// <summary>
    /// String hashes compared with categoryHash or uniqueNameHash of structures on a cell, as in
    /// the path and dock check in UpdateAnim.
    /// </summary>
    private int pathHash = "path".GetHashCode();
    private int stoneRoadHash = "stoneroad".GetHashCode();
    private int stonebridgeHash = "stonebridge".GetHashCode();
    private int roadHash = "road".GetHashCode();
    private int gardenHash = "garden".GetHashCode();

    /// <summary>
    /// Learned skills, starting with room for 5; entries are edited through skills.data[i] so
    /// changes land in the backing storage.
    /// </summary>
    public ArrayExt<Skill> skills = new ArrayExt<Skill>(5);
    /// <summary>
    /// cell is the grid cell under pos; lastCell is the cell from the previous UpdateMind, used to
    /// move the villager between villager-grid cells.
    /// </summary>
    internal Cell cell;
    internal Cell lastCell;
    /// <summary>
    /// Logical position; the transform is written from it in WalkPath, Init and TeleportTo.
    /// </summary>
    public Vector3 pos;
    /// <summary>
    /// Local offset of the first child transform, lowered on water and bobbed while walking.
    /// </summary>
    private Vector3 animRoot;
    private static int drawbridgeHash = "drawbridge".GetHashCode();
    private static int stockpileHash = "stockpile".GetHashCode();
    private int dockHash = "dock".GetHashCode();
    /// <summary>
    /// When true, the next completed deferredPath is discarded instead of replacing travelPath.
    /// </summary>
    private bool ignoreDeferred;
    /// <summary>
    /// Request object handed to the threaded pather by MoveToDeferred and read back in ConsumePath.
    /// </summary>
    private GamePath deferredPath = new GamePath();

    public Villager()
    {
    }

    /// <summary>
    /// Awake runs once per component instance, so the thought throttle is not rebuilt by Init.
    /// </summary>
    private void Awake()
    {
        thoughtUpdater = new FrameUpdater(ref thoughtIdx);
        disableBuiltInTickable = true;
    }

    /// <summary>
    /// Takes an instance from the pool at the origin; the as cast yields null if the object
    /// returned is not a Villager.
    /// </summary>
    public Villager CreateVillager()
    {
        return Alloc(Vector3.zero) as Villager;
    }

    public override void Init()
    {
        transform.position = pos = Vector3.zero;
        cell = null;
        lastCell = null;
        deferredPath = new GamePath();
		
        // Ages are multiples of Weather.inst.TimeInYear(): the villager starts 15 to 30 of those
        // units old with 40 to 70 units of life left.
        float yearFraction = Weather.inst.TimeInYear();
        timeAlive = yearFraction * SRand.Range(15, 30);
        life = yearFraction * SRand.Range(40, 70);
        // The first child is the animation root that UpdateAnim raises and lowers.
        animRootXform = transform.GetChild(0);

        xform = transform;
        name = Assets.NameList.GetRandomName();
        totalTime = SRand.Range(0f, 10f);

        hunger = SRand.Range(0f, Player.inst.SecondsPerEat);
        guid = Guid.NewGuid();

        home = null;
        job = null;
        workPosition = Vector3.zero;

        // Picks a random body material from World.inst.villagerColors and a random head material
        // from villagerSkin.
        body.GetComponent<MeshRenderer>().material = World.inst.villagerColors[SRand.Range(0, World.inst.villagerColors.Length)];
        head.GetComponent<MeshRenderer>().material = World.inst.villagerSkin[SRand.Range(0, World.inst.villagerSkin.Length)];

        // The bubble is created once and kept on later Init calls; only its state is reset below.
        if (!thought)
        {
            thought = Instantiate(Player.inst.thoughtPrefab);
            thought.anchorObj = transform;
        }
        thought.scaleMod = 0.7f;
        thought.SetVisible(false, true);
        textThought = string.Empty;

        missedMeal = 0;
        sick = false;
        sickTime = 0f;
        happyThought = 0f;

        paralyzed = false;

        travelPath.Clear();

        // The outlines set up here are released again in Shutdown.
        highlighter = Assets.ObjectHighlighter.SetupOutlines(gameObject, meshesForOutline);
        // Leaves skills empty, which VillagerSaveData.Unpack relies on when it appends loaded
        // skills by index.
        skills.Clear();
    }

    /// <summary>
    /// Undoes Init's registrations: releases the highlighter, hides the bubble and removes the
    /// villager from the grid cell recorded last, all before the base class shuts down.
    /// </summary>
    public override void Shutdown()
    {
        highlighter.Release();
        thought.gameObject.SetActive(false);
        World.inst.RemoveFromVillagerGrid(this, lastCell);
        base.Shutdown();
    }

    /// <summary>
    /// Setting the residence also caches its IResourceStorage component; the value is cast to
    /// MonoBehaviour, so a non-null residence must be a component or GetComponent throws.
    /// </summary>
    public IResidence Residence
    {
        get
        {
            return home;
        }
        set
        {
            home = value;
            if (home != null)
            {
                houseStorage = (home as MonoBehaviour).GetComponent<IResourceStorage>();
            }
            else
            {
                houseStorage = null;
            }
        }
    }

    /// <summary>
    /// Only clears the flag; sicknessStrength and sickTime keep their values until the next
    /// BecomeSick.
    /// </summary>
    public void HealSickness()
    {
        sick = false;
    }

    /// <summary>
    /// Herbalist employees never get sick, and an already sick villager keeps its first strength
    /// and timer; sickTime starts at a random value from 0 to 5.
    /// </summary>
    public void BecomeSick(int infectionStrength)
    {
        if (job != null && job.employer is Herbalist)
            return;
        if (!sick)
        {
            sicknessStrength = infectionStrength;
            sick = true;
            sickTime = SRand.Range(0f, 5f);
        }
    }

    /// <summary>
    /// Joining an army unit hides the villager's GameObject; setting it back to null shows the
    /// villager again.
    /// </summary>
    public UnitSystem.Unit ArmyUnit
    {
        get { return armyUnit; }
        set
        {
            armyUnit = value;
            gameObject.SetActive(armyUnit == null);
        }
    }

    /// <summary>
    /// Always drops carried resources and hides the axe and hammer, even without a job. With a job,
    /// the employer and job are notified before the links are cleared, then the villager is
    /// re-placed unless updateplacement is false.
    /// </summary>
    public void QuitJob(bool updateplacement = true)
    {
        DropResources();
        Axe.SetActive(false);
        Hammer.SetActive(false);
        if (job != null)
        {
            job.employer.OnUnAssigned();
            job.OnEmployeeQuit();

            job.Employee = null;

            job = null;

            if (updateplacement)
            {
                UpdatePlacement();
            }
        }
    }

    /// <summary>
    /// The residence registers the villager before the Residence setter caches its storage.
    /// </summary>
    public void SetHome(IResidence home)
    {
        home.AddResident(this);
        Residence = home;
    }

    public void LeaveHome()
    {
        if (home != null)
        {
            home.RemoveResident(this);
        }
        Residence = null;
    }

    /// <summary>
    /// Only moves unemployed villagers: to the spot the home chooses or, when homeless, to a
    /// non-busy empty or road cell within 5 cells, falling back to the keep's cell. Employed
    /// villagers are not moved here.
    /// </summary>
    public void UpdatePlacement()
    {
        if (paralyzed)
        {
            return;
        }

        if (job == null && home != null)
        {
            var goalPos = home.GetPositionForPerson(this);
            MoveToDeferred(goalPos);
        }
        else if (job == null && home == null)
        {
            // A random point on the diagonal from (0,0,0) to (1,0,1); with SRand.value 0.5 the
            // goal becomes goalCell.Position plus (0.5, 0, 0.5), so villagers sent to one cell get
            // different offsets.
            Vector3 dir = Vector3.Lerp(Vector3.zero, new Vector3(1, 0, 1), SRand.value);

            var goalCell = World.inst.FindMatchingSurroundingCell(pos, true, 5,
                    (Cell cell) =>
                    {
                        return (cell.OccupyingStructure.Count == 0 || cell.BottomStructureIs<Road>()) && !cell.Busy;
                    });

            if (goalCell == null)
            {
                goalCell = World.inst.GetCellData(Player.inst.keep.transform.position);
            }

            if (goalCell != null)
            {
                MoveToDeferred(goalCell.Position + dir);
            }
        }
    }

    #region Thoughts

    /// <summary>
    /// time is the number of seconds before UpdateTextThoughts may replace this text.
    /// </summary>
    private void SetTextThought(string t, float time)
    {
        textThoughtTime = time;
        textThought = t;
    }

    /// <summary>
    /// Once the timer runs out and the throttle fires, picks a thought by priority: sick, hungry or
    /// starving, homeless, then a dragon, recent-building or generic thought. Problem thoughts last
    /// only 0.1 s so they are checked again soon; ordinary thoughts last 15 to 30 s.
    /// </summary>
    private void UpdateTextThoughts(float dt)
    {
        textThoughtTime -= dt;
        if (textThoughtTime < 0f)
        {
            if (thoughtUpdater.Trigger())
            {
                if (sick)
                {
                    SetTextThought(I2.Loc.ScriptLocalization.VillagerSick, 0.1f);
                }
                else if (missedMeal > 0)
                {
                    if (missedMeal == 1)
                    {
                        SetTextThought(I2.Loc.ScriptLocalization.VillagerHungry, 0.1f);
                    }
                    else
                    {
                        SetTextThought(I2.Loc.ScriptLocalization.VillagerStarving, 0.1f);
                    }
                }
                else if (Residence == null)
                {
                    SetTextThought(I2.Loc.ScriptLocalization.VillagerHomeless, 0.1f);
                }
                else
                {
                    // This local string shadows the ThoughtBubble field of the same name inside
                    // this block.
                    string thought = string.Empty;
                    if (DragonSpawn.inst.currentDragons.Count > 0)
                    {
                        // Keys are built from a prefix and a 1-based index up to
                        // dragonThoughtCount, for example "VillagerThoughtDragon2".
                        thought = LocalizationManager.GetTranslation("VillagerThoughtDragon" + SRand.Range(1, Player.inst.dragonThoughtCount + 1));
                    }

                    // For 30 seconds after the world's last placement, about half of these picks
                    // use the newest building's ThoughtOnBuilt text.
                    if (thought == string.Empty && (Time.time - World.inst.timeLastPlaced) < 30f)
                    {
                        int rand = SRand.Range(0, 100);

                        if (rand > 50)
                        {
                            thought = Player.inst.Buildings[Player.inst.Buildings.Count - 1].ThoughtOnBuilt;
                        }
                    }

                    if (thought == string.Empty)
                    {
                        thought = LocalizationManager.GetTranslation("VillagerThoughtNormal" + SRand.Range(1, Player.inst.villagerThoughtCount + 1));
                    }

                    SetTextThought(thought, SRand.Range(15, 30));
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Releases carried resources without any sound, unlike DestroyHeldResources.
    /// </summary>
    internal void DestroyResources()
    {
        for (int i = 0; i < HeldResources.Count; i++)
        {
            HeldResources[i].Release();
        }
        HeldResources.Clear();
    }

    /// <summary>
    /// Runs once per 0.5 s of accumulated time with dt fixed at 0.5; speed is refreshed before
    /// thoughts and skills.
    /// </summary>
    private void FixedTick(float dt)
    {
        UpdateSpeed();
        UpdateTextThoughts(dt);
        UpdateThoughtBubble(dt);

        UpdateSkills();
    }

    /// <summary>
    /// Uses the same priority as the text thoughts. The plague icon turns critical once sickTime is
    /// within 5 s of Player.inst.infectionJumpTime.
    /// </summary>
    private void UpdateThoughtBubble(float dt)
    {
        if (paralyzed)
        {
            thought.SetVisible(false);
        }
        else if (sick)
        {
            if (sickTime > Player.inst.infectionJumpTime - 5f)
            {
                thought.SetImage(ThoughtBubble.ThoughtImage.PlagueCritical);
            }
            else
            {
                thought.SetImage(ThoughtBubble.ThoughtImage.Plague);
            }

            thought.SetVisible(true);
        }
        else if (missedMeal > 0)
        {
            if (missedMeal == 1)
            {
                thought.SetImage(ThoughtBubble.ThoughtImage.Food);
                thought.SetVisible(true);
            }
            else
            {
                thought.SetImage(ThoughtBubble.ThoughtImage.FoodCritical);
                thought.SetVisible(true);
            }
        }
        else if (Residence == null)
        {
            thought.SetImage(ThoughtBubble.ThoughtImage.House);
            thought.SetVisible(true);
        }
        else if (thought.gameObject.activeSelf && thought.GetImage() != ThoughtBubble.ThoughtImage.Satisfied)
        {
            // When nothing is wrong and a problem icon still shows, it switches to Satisfied and
            // starts a 2 s timer. With dt 0.5 the timer reads 1.5 after this tick, then 1.0, 0.5
            // and 0, hiding the bubble on the fourth tick.
            thought.SetImage(ThoughtBubble.ThoughtImage.Satisfied);
            happyThought = 2f;
        }

        if (happyThought > 0f)
        {
            happyThought -= dt;
            if (happyThought <= 0f)
            {
                thought.SetVisible(false, false);
            }
        }
    }

    /// <summary>
    /// fixedTime still holds the full accumulated time here, e.g. 0.52, because UpdateMind calls
    /// this before its modulo. Decay is then 0.52 * 0.001 * 2 = 0.00104; the used skill gains
    /// 0.00052 + 0.00104, so after the decay loop it nets 0.00052, while every other skill drops by
    /// 0.00104.
    /// </summary>
    private void UpdateSkills()
    {
        float decaySpeed = fixedTime * learnRate * 2f;

        if (job != null)
        {
            // The employer names the trained skill; an empty name means the job trains nothing.
            string usedSkill = job.employer.GetUsedSkill();
            int strHash = usedSkill.GetHashCode();
            if (usedSkill.Length > 0)
            {
                bool found = false;
                float val = fixedTime * learnRate + decaySpeed;
                for (int i = 0, cnt = skills.Count; i < cnt; i++)
                {
                    if (skills.data[i].nameHash == strHash)
                    {
                        skills.data[i].value += val;

                        // Clamped to 1 before decay, so an actively used skill settles just under
                        // 1.
                        if (skills.data[i].value > 1f)
                            skills.data[i].value = 1f;

                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    // A new skill starts with the same increment, so after its first decay it
                    // holds just the plain gain.
                    Skill skill = new Skill();
                    skill.name = usedSkill;
                    skill.nameHash = usedSkill.GetHashCode();
                    skill.value = val;
                    skills.Add(skill);
                }
            }
        }

        // Skills below zero or with empty names are removed, and s steps back so the element
        // shifted into slot s is checked too. An unused skill at 1 takes roughly 500 s of fixed
        // time to vanish.
        for (int s = 0; s < skills.Count; s++)
        {
            skills.data[s].value -= decaySpeed;
            if (skills.data[s].value < 0f || skills.data[s].name.Length == 0)
            {
                skills.RemoveAt(s);
                s--;
            }
        }
    }

    /// <summary>
    /// Example: a default of 2 with bonusMultiplier 2 gives 4, and the carry-more streamer flag
    /// makes it 5; types with zero capacity stay at zero.
    /// </summary>
    public int GetCarryCapacity(FreeResourceType type)
    {
        int ret = _defaultCarryCapacity.Get(type) * bonusMultiplier;
        if (Assets.StreamerEffects.Flag_VillagersCarryMore && ret > 0)
        {
            ret++;
        }
        return ret;
    }

    /// <summary>
    /// Counts held entries of this type only; other carried types don't reduce it.
    /// </summary>
    public int GetRemainingCapacity(FreeResourceType type)
    {
        int amount = 0;
        for (int i = 0; i < HeldResources.Count; i++)
        {
            if (HeldResources[i].type == type)
                amount++;
        }
        return GetCarryCapacity(type) - amount;
    }

    public int CarryingCount()
    {
        return HeldResources.Count;
    }

    /// <summary>
    /// Each held entry adds one unit of its type.
    /// </summary>
    public Assets.Code.ResourceAmount GetCarriedResourceAmount()
    {
        Assets.Code.ResourceAmount amnt = new Assets.Code.ResourceAmount();
        for (int i = 0; i < HeldResources.Count; i++)
        {
            amnt.Add(HeldResources[i].type, 1);
        }
        return amnt;
    }

    public void PickupResource(Assets.FreeResource resource, bool playSfx = true)
    {
        PickupResource(resource, ShoulderMount, playSfx);
    }

    /// <summary>
    /// Same as PickupResource but stacks the resource on the dead-body mount.
    /// </summary>
    public void PickupDead(Assets.FreeResource resource, bool playSfx = true)
    {
        PickupResource(resource, DeadBodyCarryMount, playSfx);
    }


    /// <summary>
    /// Stacks the resource on those already held: its local height is the sum of their
    /// boundsHeight, e.g. items of 0.3 and 0.2 put the third at 0.5. No capacity check is made
    /// here. The pickup sound plays only within 50 units of the camera (squared distance under
    /// 2500).
    /// </summary>
    public void PickupResource(Assets.FreeResource resource, GameObject carryMount, bool playSfx = true)
    {
        float maxheight = 0f;
        for (int i = 0; i < HeldResources.Count; i++)
        {
            maxheight += HeldResources[i].boundsHeight;
        }
        resource.transform.SetParent(carryMount.transform);
        resource.transform.localPosition = new Vector3(0f, maxheight, 0f);
        resource.transform.localRotation = Quaternion.identity;

        resource.Holder = this;

        if (playSfx)
        {
            float volume = Mathff.DistSqrd(pos, Cam.inst.CamPos);
            if (volume < 2500f)
            {
                switch (resource.type)
                {
                    case FreeResourceType.Tree:
                        {
                            SfxSystem.inst.PlayFromBank("woodcollect", pos);
                            break;
                        }
                    case FreeResourceType.Stone:
                        {
                            SfxSystem.inst.PlayFromBank("stonecollect", pos);
                            break;
                        }
                    case FreeResourceType.Wheat:
                        {
                            SfxSystem.inst.PlayFromBank("wheatcollect", pos);
                            break;
                        }
                }
            }
        }

        HeldResources.Add(resource);
    }

    /// <summary>
    /// Releases every held resource, playing the delivery sound for the first item only, and only
    /// within 50 units of the camera while no save is loading.
    /// </summary>
    public void DestroyHeldResources()
    {
        for (int i = 0; i < HeldResources.Count; i++)
        {
            if (i == 0)
            {
                float volume = Mathff.DistSqrd(pos, Cam.inst.CamPos);
                if (volume < 2500 && !LoadSave.Loading)
                {
                    switch (HeldResources[i].type)
                    {
                        case FreeResourceType.Tree:
                            {
                                SfxSystem.inst.PlayFromBank("wooddeliver", pos);
                                break;
                            }
                        case FreeResourceType.Stone:
                            {
                                SfxSystem.inst.PlayFromBank("stonedeliver", pos);
                                break;
                            }
                        case FreeResourceType.Wheat:
                            {
                                SfxSystem.inst.PlayFromBank("wheatdeliver", pos);
                                break;
                            }
                    }
                }
            }

            HeldResources[i].Release();
        }
        HeldResources.Clear();
    }

    /// <summary>
    /// Puts held resources on the ground at the villager's position, or at the keep when that
    /// position has no grid cell, stacking them from y 0 by each mesh's rendered height. Null
    /// entries are skipped, and the first item's delivery sound plays without a distance or loading
    /// check.
    /// </summary>
    public void DropResources()
    {
        float heightoffset = 0f;

        Vector3 desiredPos = pos;

        Cell cellData = World.inst.GetCellData(desiredPos);
        if (cellData == null)
        {
            desiredPos = Player.inst.keep.transform.position;
        }

        for (int i = 0; i < HeldResources.Count; i++)
        {
            if (HeldResources[i] == null)
                continue;

            Assets.FreeResource res = HeldResources[i];
            res.transform.SetParent(null);
            desiredPos.y = heightoffset;
            res.transform.position = desiredPos;

            res.Holder = null;

            heightoffset += res.GetComponentInChildren<MeshRenderer>().bounds.size.y;
            if (i == 0)
            {
                switch (res.type)
                {
                    case FreeResourceType.Tree:
                        {
                            SfxSystem.inst.PlayFromBank("wooddeliver", pos);
                            break;
                        }
                    case FreeResourceType.Stone:
                        {
                            SfxSystem.inst.PlayFromBank("stonedeliver", pos);
                            break;
                        }
                    case FreeResourceType.Wheat:
                        {
                            SfxSystem.inst.PlayFromBank("wheatdeliver", pos);
                            break;
                        }
                }
            }
        }
        HeldResources.Clear();
    }

    /// <summary>
    /// Applies a threaded path once it is complete. If a newer MoveTo or MoveToDeferred asked to
    /// ignore it, the request is reset instead; either way ignoreDeferred is cleared so the next
    /// request is honored.
    /// </summary>
    private void ConsumePath()
    {
        if (deferredPath.status == GamePath.Status.Complete)
        {
            if (!ignoreDeferred)
            {
                if (deferredPath.TryConsume(ref travelPath))
                {
                    // Since pathing is on a grid, the paths will go directly through the center of cells,
                    // making for "crispy" corners. This adds a small bit of noise to the direct line positions to make any corner appear rounder,
                    for (int i = 0; i < travelPath.Count - 2; i++) // account for index out of range with -2
                    {
                        // insideUnitSphere.xz() / 4 shifts a point by up to 0.25 units on the
                        // ground plane; the last two points stay exact.
                        travelPath[i] += SRand.insideUnitSphere.xz() / 4f;
                    }
                    // Appends the exact goal after the smoothed points and aims the villager at
                    // the first waypoint.
                    SetDirectionFromPath(deferredPath.end);
                }
            }
            else
            {
                deferredPath.Reset();
            }
            ignoreDeferred = false;
        }
    }

    /// <summary>
    /// Spends a distance budget of speed times dt across as many waypoints as it covers. Slow
    /// streamer mode divides by 4 and fast mode doubles, so both together halve speed. A speed of
    /// 0, as before an opening drawbridge, skips the loop and nothing moves.
    /// </summary>
    private void WalkPath(float dt)
    {
        float speed = activeSpeed;
        if (Assets.StreamerEffects.Flag_SlowVillagers)
        {
            speed /= 4f;
        }
        if (Assets.StreamerEffects.Flag_FastVillagers)
        {
            speed *= 2f;
        }
        float distToPosition = speed * dt;
        float currAngleSpeed = 360f * dt;
        while (travelPath.Count > 0 && distToPosition > 0f)
        {
            float distTravelled;
            Vector3 prevPosition;
            // MoveTowards reports arrival with true, the step length in distTravelled and the new
            // point in prevPosition.
            if (Mathff.MoveTowards(pos, travelPath[0], distToPosition, out distTravelled, out prevPosition))
            {
                travelPath.RemoveAt(0);
                if (travelPath.Count == 0)
                {
                    desiredDirection = stoppedDirection;
                }
            }
            desiredDirection.x = prevPosition.x - pos.x;
            desiredDirection.y = 0;
            desiredDirection.z = prevPosition.z - pos.z;
            pos = prevPosition;

            distToPosition -= distTravelled;

            // Rotation, cell and transform are written only once the budget is used up. -Atan2
            // turns the XZ direction into a Y angle, e.g. (0,0,1) gives -90 degrees.
            if (distToPosition <= 0f)
            {
                float rot = -Mathf.Atan2(desiredDirection.z, desiredDirection.x) * Mathf.Rad2Deg;
                currAngle = Mathf.MoveTowardsAngle(currAngle, rot, currAngleSpeed);

                cell = World.inst.GetCellDataClamped(pos);
                Mathff.SetRotationY(ref scratchQuat, currAngle * Mathf.Deg2Rad);
                xform.SetPositionAndRotation(pos, scratchQuat);
            }
        }
    }

    /// <summary>
    /// Needs a non-null cell, which UpdateMind ensures before calling. On water without a built
    /// path-category structure or dock, the body sinks by 0.3 and bounces at 0.35 height and half
    /// speed; the bounce applies only while travelPath is non-empty.
    /// </summary>
    private void UpdateAnim(float dt)
    {
        float target = 0f;
        float targetScale = 1f;
        float targetSpeed = 1f;

        if (cell.Type == ResourceType.Water)
        {
            bool isOnPath = false;

            if (cell.OccupyingStructure.Count > 0)
            {
                var bld = cell.OccupyingStructure[0];
                isOnPath = (bld.categoryHash == pathHash || bld.uniqueNameHash == dockHash) && bld.IsBuilt();
            }

            if (!isOnPath)
            {
                target = -0.3f;
                targetScale = 0.35f;
                targetSpeed = 0.5f;
            }
        }

        totalTime += dt * bounceSpeed * targetSpeed;
        if (totalTime > 1f)
            totalTime = 0f;

        if (travelPath.Count > 0)
        {
            target += Player.inst.walkBounce.Evaluate(totalTime) * bounceMagnitude * targetScale;
        }

        // Eases toward the target: at dt 1/60 the factor is 0.5, and any dt of 1/30 or more snaps
        // straight to it.
        animRoot.y = Mathff.Lerp(animRoot.y, target, Mathf.Min(dt * 30f, 1f));
        animRootXform.localPosition = animRoot;
    }

    /// <summary>
    /// Order matters: a finished threaded path is consumed before walking so it is used in the same
    /// call, and cell must be set before UpdateAnim and the grid update. Paralysis freezes aging as
    /// well as movement.
    /// </summary>
    public void UpdateMind(float dt)
    {
        if (paralyzed)
            return;

        life -= dt;
        timeAlive += dt;

        if (debugDrawPath && travelPath.Count > 0)
        {
            Debug.DrawLine(travelPath[0], pos, Color.red);
            for (int i = 1; i < travelPath.Count; i++)
            {
                Debug.DrawLine(travelPath[i], travelPath[i - 1], Color.red);
            }
        }

        ConsumePath();
        WalkPath(dt);

        if (cell == null)
        {
            cell = World.inst.GetCellDataClamped(pos);
        }

        // fix up ground spot & anim
        UpdateAnim(dt);

        // On the first call lastCell is null, so only lastCell is recorded; grid registration then
        // comes from AddToLandMassGrid.
        if (lastCell != cell && lastCell != null)
        {
            World world = World.inst;
            world.RemoveFromVillagerGrid(this, lastCell);
            world.AddToVillagerGrid(this);
        }
        lastCell = cell;

        if (cell.OccupyingStructure.Count > 0)
        {
            // Lifts the bubble over the structure: height 3 clamps to 1.5, height 1 gives 0.5.
            // Only y is set here, and x and z keep their values.
            thought.offset.y = Mathff.Clamp(cell.OccupyingStructure[0].size.y - 0.5f, 0f, 1.5f);
        }
        else
        {
            thought.offset.x = 0;
            thought.offset.y = 0;
            thought.offset.z = 0;
        }
        thoughtUpdater.Update();

        // At most one fixed tick per call, with the remainder kept: 0.45 plus dt 0.1 gives 0.55,
        // so FixedTick(0.5) runs and 0.05 carries over.
        float fixedDt = 0.5f;
        fixedTime += dt;
        if (fixedTime > fixedDt)
        {
            FixedTick(fixedDt);
            fixedTime %= fixedDt;
        }
    }

    /// <summary>
    /// Returns 0 for skills never learned or already decayed away.
    /// </summary>
    public float FindSkill(int hash)
    {
        for (int i = 0, cnt = skills.Count; i < cnt; i++)
        {
            if (skills.data[i].nameHash == hash)
            {
                return skills.data[i].value;
            }
        }
        return 0f;
    }

    /// <summary>
    /// Base speed is 0.9 times the cell's modifier from GetCellSpeedInfo, then scaled by
    /// speedBonusMultiplier and cut to 5% when sick, so 0.9 becomes 0.045.
    /// </summary>
    public void UpdateSpeed()
    {
        float speedMod = 1f;
        if (World.inst.GetCellSpeedInfo(cell, ref speedMod))
        {
        }
        activeSpeed = defaultSpeed * speedMod;

        // When standing on a structure with at least two waypoints, the cell of the second
        // waypoint is checked; a drawbridge there with openTime above 0 sets speed to 0.
        if (cell != null && cell.OccupyingStructure.Count > 0 && travelPath.Count >= 2)
        {
            Cell nextCellData = World.inst.GetCellDataUnsafe(travelPath[1]);
            if (nextCellData.OccupyingStructure.Count > 0 && nextCellData.OccupyingStructure[0].uniqueNameHash == drawbridgeHash)
            {
                DrawBridge db = nextCellData.OccupyingStructure[0].GetComponent<DrawBridge>();
                if (db.openTime > 0f) // bridge is going to open
                {
                    activeSpeed = 0;
                }
            }
        }
        activeSpeed *= speedBonusMultiplier;
        if (sick)
        {
            activeSpeed *= 0.05f;
        }
    }

    public bool IsTraveling()
    {
        return travelPath.Count > 0;
    }

    /// <summary>
    /// Places the villager at newPos, then registers it on a landmass. If newPos lies on no
    /// landmass, the villager moves to the centre of the nearest valid cell within 10 cells and is
    /// re-added to the villager grid there. Carried resources take the new landmass index, and the
    /// current path is dropped.
    /// </summary>
    public void TeleportTo(Vector3 newPos)
    {
        transform.position = pos = newPos;

        Cell cell = World.inst.GetCellDataClamped(newPos);
        Cell validCell = null;
        bool spawned = AddToLandMassGrid(cell, ref validCell);

        if (validCell != null)
        {
            if (spawned)
            {
                World.inst.RemoveFromVillagerGrid(this, this.cell ?? cell);
                transform.position = pos = validCell.Center;
                World.inst.AddToVillagerGrid(this);
            }

            if (landMass != validCell.landMassIdx)
            {
                Player.inst.Homeless.Add(this);
                LeaveHome();
                QuitJob();
            }

            // update held resources if any
            for (int i = 0; i < HeldResources.Count; i++)
            {
                HeldResources[i].landMassIdx = validCell.landMassIdx;
            }
        }

        travelPath.Clear();
    }

    /// <summary>
    /// A cell with landMassIdx -1 belongs to no landmass, so the nearest cell within 10 that has
    /// one is used; if none exists an error is logged and life is set to -1. The return value tells
    /// whether that search ran, even when it failed. On success the villager moves from its old
    /// landmass and grid cell into the new ones, and newCell receives the cell.
    /// </summary>
    public bool AddToLandMassGrid(Cell cell, ref Cell newCell)
    {
        bool spawned = false;
        if (cell.landMassIdx == -1)
        {
            spawned = true;
            cell = World.inst.FindMatchingSurroundingCell(cell, false, 10, (Cell c) =>
            {
                return !(c.landMassIdx == -1);
            });

            if (cell == null)
            {
                Debug.LogError("could not find matching landmass");
                life = -1f;
            }
        }

        if (cell != null)
        {
            World.inst.RemoveVillagerFromLandmass(this);
            landMass = cell.landMassIdx;
            World.inst.AddVillagerToLandmass(cell.landMassIdx, this);

            newCell = cell;
            if (lastCell != null)
            {
                World.inst.RemoveFromVillagerGrid(this, lastCell);
            }

            World.inst.AddToVillagerGrid(this);
        }

        return spawned;
    }

    /// <summary>
    /// Asks the threaded pather for a route, and travelPath keeps its old contents until
    /// ConsumePath swaps in the result. Vector3.Equals compares components exactly here. A goal at
    /// the current position or in the current cell is handled at once and marks any pending result
    /// to be ignored.
    /// </summary>
    public void MoveToDeferred(Vector3 newPos)
    {
        if (Vector3.Equals(newPos, pos))
        {
            travelPath.Clear();
            ignoreDeferred = true;
            return;
        }

        Cell goalCell = World.inst.GetCellData(newPos);
        Cell currCell = World.inst.GetCellData(pos);

        if (goalCell == currCell)
        {
            ignoreDeferred = true;
            travelPath.Clear();
            travelPath.Add(newPos);
            return;
        }
        else
        {
            ignoreDeferred = false;
            deferredPath.start = pos;
            deferredPath.end = newPos;

            World.inst.threadedPather.RequestPath(deferredPath);

            // intentionally not setting the direction here since it'll be updated in the next consume anyway
        }
    }

    /// <summary>
    /// Does nothing for an empty path. Otherwise it appends the exact goal, records the last
    /// segment's XZ heading as stoppedDirection when it has length, and points desiredDirection at
    /// the first waypoint.
    /// </summary>
    private void SetDirectionFromPath(Vector3 newPos)
    {
        if (travelPath.Count == 0)
        {
            return;
        }

        Vector3 prevPos = travelPath.Last();
        travelPath.Add(newPos);

        if ((newPos - prevPos).sqrMagnitude > 0)
        {
            var attempt = (newPos - prevPos).xz().normalized;
            stoppedDirection = attempt;
        }

        Vector3 targetPos = travelPath[0];
        Vector3 desired = new Vector3(targetPos.x - pos.x, 0, targetPos.z - pos.z);
        desiredDirection = desired;
    }

    /// <summary>
    /// Finds a path synchronously with World.inst.FindFootPath and marks any pending threaded
    /// result to be ignored. Returns false only when no path was found; after SetDirectionFromPath
    /// the list has at least one point, so the last check yields true.
    /// </summary>
    public bool MoveTo(Vector3 newPos)
    {
        if (deferredPath.status != GamePath.Status.Uninitialized)
        {
            ignoreDeferred = true;
        }

        if (Vector3.Equals(newPos, pos))
        {
            travelPath.Clear();
            return true;
        }
        Cell goalCell = World.inst.GetCellData(newPos);
        Cell currCell = World.inst.GetCellData(pos);

        if (goalCell == currCell)
        {
            travelPath.Clear();
            travelPath.Add(newPos);
            return true;
        }
        else
        {
            World.inst.FindFootPath(pos, newPos, ref travelPath);
        }

        if (travelPath.Count == 0)
        {
            return false;
        }
        SetDirectionFromPath(newPos);
        return travelPath.Count == 0 ? false : true;
    }

    #region Path making/validation

    /// <summary>
    /// Steps from start along the points in 0.05 increments, removing each one on arrival and
    /// looking up the clamped cell at every step. The list passed in is empty on return.
    /// </summary>
    public static void ValidatePath(Vector3 start, List<Vector3> path)
    {
        var startPos = start;
        float moveSpeed = 0.05f;
        while (path.Count > 0)
        {
            float percentMoved;
            Vector3 prevPosition;
            if (Mathff.MoveTowards(startPos, path[0], moveSpeed, out percentMoved, out prevPosition))
            {
                path.RemoveAt(0);
            }
            startPos = prevPosition;
            Cell c = World.inst.GetCellDataClamped(startPos);
        }
    }
    #endregion

    public void SetWorkPosition(Vector3 newWorkPosition)
    {
        workPosition = newWorkPosition;
    }

    /// <summary>
    /// Camera tracking and projectile aiming see the villager as a point of radius 0.25 at pos with
    /// zero velocity, so predictions return the current position.
    /// </summary>
    public Vector3 GetDesiredTrackingPos()
    {
        return pos;
    }

    public float GetRadius()
    {
        return 0.25f;
    }

    public Vector3 GetPosition()
    {
        return pos;
    }

    public Vector3 GetVelocity()
    {
        return Vector3.zero;
    }

    public Vector3 GetPredictedPosition(float time)
    {
        return pos;
    }

    public void TakeProjectileDamage(float dmg, Vector3 pos, Vector3 incomingVel)
    {
    }

    public bool IsInvalid()
    {
        return false;
    }

    /// <summary>
    /// Serializable snapshot: Pack copies a villager's fields in and Unpack writes them back onto a
    /// villager. Fields marked OptionalField came in later save versions and may be missing from
    /// older files.
    /// </summary>
    [Serializable]
    public class VillagerSaveData : SaveClass<Villager, VillagerSaveData>
    {
        public string name = string.Empty;
        public float hunger;
        public Guid guid;
        public float age;
        public SerializableVector3 pos;
        public SerializableVector3 workPos;
        public bool sick;
        public float sickTime;
        public List<Skill> skills;
        public int carryCount;
        public FreeResourceType carryType;
        [OptionalField(VersionAdded = 2)]
        public float life;
        [OptionalField(VersionAdded = 2)]
        public float timeAlive;
        [OptionalField(VersionAdded = 3)]
        public int sicknessStrength;

        public VillagerSaveData() : base() { }

        public override VillagerSaveData Pack(Villager v)
        {
            hunger = v.hunger;
            guid = v.guid;
            pos = v.pos;
            workPos = v.workPosition;
            sick = v.sick;
            sickTime = v.sickTime;
            sicknessStrength = v.sicknessStrength;
            skills = new List<Skill>();
            for (int i = 0; i < v.skills.Count; i++)
            {
                skills.Add(v.skills.data[i]);
            }
            name = v.name;
            // Only the count and the first item's type are stored, so on load every carried item
            // is recreated as that type.
            carryCount = v.HeldResources.Count;
            if (carryCount > 0)
            {
                carryType = v.HeldResources[0].type;
            }
            life = v.life;
            timeAlive = v.timeAlive;
            return this;
        }

        public override Villager Unpack(Villager v)
        {
            v.hunger = hunger;
            v.guid = guid;
            // Teleporting first registers the landmass, which CreateResource below reads through
            // v.landMass.
            v.TeleportTo(pos);
            v.workPosition = workPos;
            v.sick = sick;
            v.sickTime = sickTime;
            v.sicknessStrength = sicknessStrength;
            // Indexing data[i] relies on v.skills being empty, as Init leaves it. nameHash is
            // recomputed from the name because string hash codes are not guaranteed to match
            // between runs.
            for (int i = 0; i < skills.Count; i++)
            {
                v.skills.Add(skills[i]);
                v.skills.data[i].nameHash = v.skills.data[i].name.GetHashCode();
            }
            v.name = name;
            for (int i = 0; i < carryCount; i++)
            {
                if (carryType == FreeResourceType.DeadVillager)
                {
                    // Resources are recreated without sound, and dead villagers go on the
                    // dead-body mount.
                    v.PickupDead(FreeResourceManager.inst.GetPrefabFor(carryType).CreateResource(v.pos, v.landMass), false);
                }
                else
                {
                    v.PickupResource(FreeResourceManager.inst.GetPrefabFor(carryType).CreateResource(v.pos, v.landMass), false);
                }
            }
            v.life = life;
            v.timeAlive = timeAlive;
            return v;
        }

        /// <summary>
        /// Runs before fields are read, so saves without life or timeAlive keep these random values
        /// while newer saves overwrite them.
        /// </summary>
        [OnDeserializing]
        private void SetDefaults(StreamingContext sc)
        {
            float yearFraction = Weather.inst.TimeInYear();
            life = yearFraction * SRand.Range(2, 60);
            timeAlive = yearFraction * SRand.Range(15, 30);
        }
    }
}
