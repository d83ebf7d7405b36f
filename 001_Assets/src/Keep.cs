/*
 * Keeps the town's starting store of wheat, stone and wood in three ResourceStack fields and
 * exposes them to the rest of the game through the storage and provider interfaces, so gatherers
 * can deposit into it and villagers can claim from it. It also runs the advisor system. Update
 * advances a cooldown on every entry of a fixed message table, and every five seconds of scaled
 * game time it checks food, roads, housing and kingdom happiness to pick which tags to request.
 * SetAdvisorMessage only lets a message through once its cooldown has passed. Handlers such as
 * OnInit, OnPlayerPlacement, OnBuilt, OnAddJobs and OnFinishedLoad set the starting stock, name
 * the landmass and attach the job filter. Awake caches the Building that these handlers and the
 * interface methods read.
 */
using Assets;
using Assets.Code;
using Assets.Code.Interface;
using Assets.Code.Jobs;
using Assets.Interface;
using I2.Loc;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Keep : MonoBehaviour, IOutputInfo, IResourceStorage, IResourceProvider, IWorkerUIDisplay
{
    //saving data
    [Serializable]
    public class KeepSaveData : SaveClass<Keep, KeepSaveData>
    {
        /// <summary>
        /// Counts captured by Pack and written back by Unpack, one per stack.
        /// </summary>
        private int stone = 0;
        private int wood = 0;
        private int food = 0;

        public KeepSaveData()
        {

        }
        /// <summary>
        /// Records only each stack's Count(), so nothing else a stack holds is part of the save.
        /// </summary>
        public override KeepSaveData Pack(Keep k)
        {
            stone = k.stoneStack.Count();
            wood = k.woodStack.Count();
            food = k.foodStack.Count();

            return this;
        }

        /// <summary>
        /// Clears each stack and then adds the saved count, so the Keep ends up holding exactly the
        /// saved amounts. For example, stone 7, wood 0 and food 30 replace whatever the stacks held
        /// before, including the starting stock from OnInit.
        /// </summary>
        public override Keep Unpack(Keep k)
        {
            k.stoneStack.Clear();
            k.woodStack.Clear();
            k.foodStack.Clear();

            k.stoneStack.Add(stone);
            k.woodStack.Add(wood);
            k.foodStack.Add(food);

            return k;
        }
    }

    /* MENU advisor stuff */
    public InWorldExclamation issuePrefab;
    /// <summary>
    /// Created in Awake and kept hidden until SetAdvisorMessage shows it while the advisor panel is
    /// closed.
    /// </summary>
    internal InWorldExclamation issueButton;

    /// <summary>
    /// The building menu shows a custom advisor button for the Keep and hides its open/close and
    /// demolish controls.
    /// </summary>
    public bool ShowCustomButton()
    {
        return true; 
    }

    public bool ShowOpenClose()
    {
        return false; 
    }

    public bool ShowDemolish()
    {
        return false; 
    }

    public string CustomButtonTitle()
    {
        return I2.Loc.ScriptLocalization.KeepCustomButton;
    }

    public string CustomButtonText()
    {
        return string.Empty;
    }
    public Sprite advisorImage;

    public Sprite CustomButtonImage()
    {
        return advisorImage; 
    }

    public void CustomButtonClicked()
    {
        AdvisorUI.Show();
    }

    /*===========*/

    string IOutputInfo.GetTitle()
    {
        return ScriptLocalization.KeepTitle;
    }
    /// <summary>
    /// The output tile has no unit, number or error text for the Keep.
    /// </summary>
    string IOutputInfo.GetUnit() { return string.Empty; }
    string IOutputInfo.GetNum() { return string.Empty; }
    string IOutputInfo.GetError() { return null; }

    /// <summary>
    /// Starts from the base explanation and appends a new line and an unlock note for each upgrade
    /// the player owns. With both FineRugs and BeautifulTapestries the text gets two extra
    /// segments, in that order.
    /// </summary>
    string IOutputInfo.GetExplanation(OutputTileUI tileOutput)
    {
        string text = ScriptLocalization.KeepExplanation;
        if (Player.inst.HasUpgrade(Player.UpgradeType.FineRugs))
        {
            text += System.Environment.NewLine;
            text += ScriptLocalization.SU_FineRugsUnlocked;
        }
        if (Player.inst.HasUpgrade(Player.UpgradeType.BeautifulTapestries))
        {
            text += System.Environment.NewLine;
            text += ScriptLocalization.SU_BeautifulTapestriesUnlocked;
        }
        return text;
    }

    public bool ShowStaffDeficiencyMessage()
    {
        return true;
    }

    /// <summary>
    /// Set in Awake. GetPositionForPerson, LandMass, OnBuildingPlacement and OnPlayerPlacement all
    /// read it, so they depend on Awake having run first.
    /// </summary>
    private Building b;

    public void Awake()
    {
        b = GetComponent<Building>();

        // The exclamation is spawned as a child of the Keep at a fixed local offset, so it moves
        // with the building. It starts hidden.
        issueButton = Instantiate<InWorldExclamation>(issuePrefab);
        issueButton.transform.SetParent(transform);

        issueButton.transform.localPosition = new Vector3(1.5f, 2.5f, 1.5f);

        issueButton.gameObject.SetActive(false);
        // Clicking it selects the Keep's cell, opens the advisor, points the camera at the middle
        // of the footprint (position plus half the xz size) and hides the exclamation again.
        issueButton.onClick = new InWorldExclamation.OnClickDelegate(() =>
        {
            Building b = GetComponent<Building>();
            GameUI.inst.SelectCell(b.GetCell(), false, false);
            AdvisorUI.Show();
            Cam.inst.SetDesiredTrackingPos(b.transform.position + b.size.xz() * 0.5f);
            issueButton.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Every villager gets the first person position of the building.
    /// </summary>
    public Vector3 GetPositionForPerson(Villager p)
    {
        return b.personPositions[0].position;
    }

    public bool Open()
    {
        return true;
    }

    public int GetHappiness()
    {
        return 100;
    }

    /// <summary>
    /// One row of the advisor table. timeSinceLastHeard starts at 0 and is compared with a strict
    /// greater-than, so even an entry with a wait of 0 needs some scaled time to pass after
    /// creation before it can play.
    /// </summary>
    private class AdvisorMsg
    {
        public EAdvisor advisor;
        public string tag;
        public string sound;
        public float timeSinceLastHeard;
        public float timeToWaitFromLast;
        public AdvisorMsg(EAdvisor a, string _sound, string _tag, float _timeToWait)
        {
            advisor = a;
            tag = _tag;
            sound = _sound;
            timeSinceLastHeard = 0;
            timeToWaitFromLast = _timeToWait;
        }
    }

    /// <summary>
    /// The tag is both the lookup key for SetAdvisorMessage and the localization key, and sound is
    /// the dialogue passed to AdvisorUI. Waits are in scaled seconds, and sums such as 0+240 simply
    /// give 240. Lookups use the first row whose tag matches.
    /// </summary>
    private AdvisorMsg[] advisorMessages = new AdvisorMsg[] {
        new AdvisorMsg(EAdvisor.Food,   "AgricultureAdvisorThinking",       "farmneed0",            0),
        new AdvisorMsg(EAdvisor.Food,   "AgricultureAdvisorBad",            "croprot",              140),
        new AdvisorMsg(EAdvisor.Food,   "AgricultureAdvisorThinking",       "farmadvise1",          90),
        new AdvisorMsg(EAdvisor.Food,   "AgricultureAdvisorBad",            "farmadvise2",          70),
        new AdvisorMsg(EAdvisor.Food,   "AgricultureAdvisorBad",            "farmadvise3",          45),
        new AdvisorMsg(EAdvisor.Food,   "AgricultureAdvisorThinking",       "maxfood",              240),
        new AdvisorMsg(EAdvisor.Food,   "AgricultureAdvisorAcceptance",     "maxfood-construction", 120),

        new AdvisorMsg(EAdvisor.City,   "CityAdvisorAcceptance",            "houseneed0",           0),
        new AdvisorMsg(EAdvisor.City,   "CityAdvisorAcceptance",            "houseneed",            0),
        new AdvisorMsg(EAdvisor.City,   "CityAdvisorThinking",              "hopeneed",             0+240f),
        new AdvisorMsg(EAdvisor.City,   "CityAdvisorDispleased",            "happy1",               0+240),
        new AdvisorMsg(EAdvisor.City,   "CityAdvisorThinking",              "happy2",               0+240),
        new AdvisorMsg(EAdvisor.City,   "CityAdvisorThinking",              "happy3",               0+480),
        new AdvisorMsg(EAdvisor.City,   "CityAdvisorAcceptance",            "happy4",               0+480f),
        new AdvisorMsg(EAdvisor.City,   "CityAdvisorAcceptance",            "happy5",               0+540),
        new AdvisorMsg(EAdvisor.City,   "CityAdvisorPompous",               "happy6",               0+660),
        new AdvisorMsg(EAdvisor.City,   "CityAdvisorAcceptance",            "happy3-house",         0+480+0),
        new AdvisorMsg(EAdvisor.City,   "CityAdvisorAcceptance",            "happy3-tavern",        0+420),
        new AdvisorMsg(EAdvisor.City,   "CityAdvisorAcceptance",            "happy3-townsquare",    0+480+0),
        new AdvisorMsg(EAdvisor.City,   "CityAdvisorBad",                   "productionhalt-quarry",    0+240),
        new AdvisorMsg(EAdvisor.City,   "CityAdvisorBad",                   "productionhalt-forester",  0+240f),
        new AdvisorMsg(EAdvisor.City,   "CityAdvisorBad",                   "nobuilders", 60f),

        new AdvisorMsg(EAdvisor.Military,   "MilitaryAdvisorThinking",      "vikingwarning1",       0+300),
        new AdvisorMsg(EAdvisor.Military,   "MilitaryAdvisorThinking",      "vikingwarning2",       0+300),
        new AdvisorMsg(EAdvisor.Military,   "MilitaryAdvisorAccepance",     "dragonkill",           0+600),
        new AdvisorMsg(EAdvisor.Military,   "MilitaryAdvisorThinking",      "dragonnokill",         0+600),
        new AdvisorMsg(EAdvisor.Military,   "MilitaryAdvisorAccepance",     "dragonnokillretreat",  0+600),
        new AdvisorMsg(EAdvisor.Military,   "MilitaryAdvisorNo",            "dragonwarn",           0+600),

        };
    /// <summary>
    /// Cast to int as the advisor index for AdvisorUI. Food=0, City=1 and Military=2 match the
    /// order of the dialogue array in OnInit.
    /// </summary>
    private enum EAdvisor
    {
        Food, City, Military
    }

    /**********************/

    Timer updateLogTimer = new Timer(5f);

    /// <summary>
    /// Gives the first viking warning when no building named archer stands on the player's
    /// landmass, and the second otherwise.
    /// </summary>
    internal void AdviseVikings()
    {
        if (!Player.inst.DoesAnyBuildingHaveUniqueNameOnPlayerLandMass("archer"))
        {
            SetAdvisorMessage("vikingwarning1");
        }
        else
        {
            SetAdvisorMessage("vikingwarning2");
        }
    }

    /// <summary>
    /// Does nothing when notifications are off or the tag is not in the table. For a matching tag,
    /// the message plays only if its cooldown has been exceeded, which resets the cooldown to 0.
    /// The search stops at the first match even when the cooldown blocks it.
    /// </summary>
    internal void SetAdvisorMessage(string tag)
    {
        if (!Settings.inst.AdvisorNotifications)
        {
            return;
        }

        for (int i = 0; i < advisorMessages.Length; i++)
        {
            if (tag == advisorMessages[i].tag)
            {
                AdvisorMsg msg = advisorMessages[i];

                if (msg.timeSinceLastHeard > msg.timeToWaitFromLast)
                {
                    msg.timeSinceLastHeard = 0;
                    AdvisorUI.SetAdvisorMessage((int)msg.advisor, LocalizationManager.GetTranslation(tag), msg.sound);
                    if (!AdvisorUI.inst.gameObject.activeSelf)
                    {
                        // The exclamation is shown only when the advisor panel is not already
                        // open, so the player can open it later.
                        issueButton.gameObject.SetActive(true);
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// Both intro entries have a wait of 0. They still play only if some scaled time has already
    /// built up in their timers.
    /// </summary>
    private void OnBuilt()
    {
        SetAdvisorMessage("houseneed0");
        SetAdvisorMessage("farmneed0");
    }

    private void Update()
    {
        // The advisor panel is hidden whenever a different cell is selected. It is left alone
        // while nothing is selected.
        if (GameUI.inst.GetCellSelected() != null && GameUI.inst.GetCellSelected().BottomStructure != GetComponent<Building>())
        {
            AdvisorUI.Hide();
        }

        // Scaling by Player.timeScale makes the cooldowns and the five-second check follow game
        // speed rather than real time.
        double dS = Time.deltaTime * Player.inst.timeScale;

        for (int i = 0; i < advisorMessages.Length; i++)
        {
            // Every cooldown advances every frame, whether or not its message was requested.
            advisorMessages[i].timeSinceLastHeard += (float)dS;
        }

        if (updateLogTimer.Update((float)dS))
        {
            Player p = Player.inst;

            // These checks overlap by design. Food 10 requests farmadvise1, food 3 requests
            // farmadvise2, and food 0 requests both farmadvise2 and farmadvise3, each subject to
            // its own cooldown.
            int food = p.FocusedResources.Get(FreeResourceType.Wheat);
            if (food <= 15 && food > 5)
                SetAdvisorMessage("farmadvise1");

            if (food <= 5)
                SetAdvisorMessage("farmadvise2");

            if (food <= 0)
                SetAdvisorMessage("farmadvise3");

            // The scan keeps going after finding a granary under construction. Any unbuilt granary
            // switches the message to the construction variant.
            if (food >= p.MaxFoodStorage)
            {
                bool isGranaryConstruction = false;
                for (int i = 0; i < Player.inst.Buildings.Count; i++)
                {
                    Building b = Player.inst.Buildings[i];
                    if (b.CategoryName == "granary" && !b.IsBuilt())
                    {
                        isGranaryConstruction = true;
                    }
                }

                if (isGranaryConstruction)
                    SetAdvisorMessage("maxfood-construction");
                else
                   SetAdvisorMessage("maxfood");
            }

            // While any road exists, houseAdviseTime grows by the timer duration on each check.
            // With 5 seconds per check, 24 checks reach 120, which is not greater than 2*60, so
            // houseneed is first requested on the 25th check (125) if there is still no small or
            // large house.
            if (p.DoesAnyBuildingHaveUniqueNameOnPlayerLandMass("road") || p.DoesAnyBuildingHaveUniqueNameOnPlayerLandMass("stoneroad"))
            {
                houseAdviseTime += updateLogTimer.Duration;
                if (houseAdviseTime > 2 * 60 && !p.DoesAnyBuildingHaveUniqueNameOnPlayerLandMass("smallhouse") && !p.DoesAnyBuildingHaveUniqueNameOnPlayerLandMass("largehouse"))
                    SetAdvisorMessage("houseneed");
            }

            // Happiness in (0,35) gives happy1 and [35,50) gives happy2. [50,75) suggests the
            // first missing building among well, largehouse, townsquare and tavern, and says
            // nothing if all exist. Everything else, including 75 and above and values of 0 or
            // less, falls to the random branch.
            if (p.KingdomHappiness > 0 && p.KingdomHappiness < 35)
                SetAdvisorMessage("happy1");
            else if (p.KingdomHappiness >= 35 && p.KingdomHappiness < 50)
                SetAdvisorMessage("happy2");
            else if (p.KingdomHappiness >= 50 && p.KingdomHappiness < 75)
            {
                if (!p.DoesAnyBuildingHaveUniqueNameOnPlayerLandMass("well"))
                {
                    SetAdvisorMessage("happy3");
                }
                else if (!p.DoesAnyBuildingHaveUniqueNameOnPlayerLandMass("largehouse"))
                {
                    SetAdvisorMessage("happy3-house");
                }
                else if (!p.DoesAnyBuildingHaveUniqueNameOnPlayerLandMass("townsquare"))
                {
                    SetAdvisorMessage("happy3-townsquare");
                }
                else if (!p.DoesAnyBuildingHaveUniqueNameOnPlayerLandMass("tavern"))
                {
                    SetAdvisorMessage("happy3-tavern");
                }
            }
            else
            {
                // The value 0, 1 or 2 selects happy4, happy5 or happy6.
                int rand = SRand.Range(0,3);
                if (rand == 0)
                    SetAdvisorMessage("happy4");
                if (rand == 1)
                    SetAdvisorMessage("happy5");
                if (rand == 2)
                    SetAdvisorMessage("happy6");
            }
        }

        // Turning notifications off hides the exclamation on the very next frame.
        if (!Settings.inst.AdvisorNotifications)
            issueButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Seconds of roads existing, used by the houseneed check. Nothing in this class resets it.
    /// </summary>
    private float houseAdviseTime = 0;

    /// <summary>
    /// Adds gatherer jobs until the job count reaches WorkersForFullYield. Each job is registered
    /// with JobSystem and given JobFilter as its primary filter.
    /// </summary>
    private void OnAddJobs()
    {
        Building b = GetComponent<Building>();

        while (b.WorkersForFullYield > b.jobs.Count)
        {
            var job = new FreeResourceGathererJob(b, false);
            job.filterPrimary = new FreeResourceManager.providerFilter(JobFilter);
            JobSystem.inst.AddNewJob(job);
            b.jobs.Add(job);
        }
    }

    /// <summary>
    /// Gives every FreeResourceGathererJob on the building the JobFilter delegate again, so loaded
    /// jobs choose providers the same way as jobs created in OnAddJobs. It also names the landmass
    /// after the town if it has no name yet.
    /// </summary>
    void OnFinishedLoad()
    {
        var b = GetComponent<Building>();
        foreach (var job in b.jobs)
        {
            if (job is FreeResourceGathererJob)
            {
                ((job as FreeResourceGathererJob)).filterPrimary = new FreeResourceManager.providerFilter(JobFilter);
            }
        }

        if (string.IsNullOrEmpty(Player.inst.LandMassNames[b.LandMass()]))
        {
            Player.inst.LandMassNames[b.LandMass()] = TownNameUI.inst.townName;
        }
    }

    /// <summary>
    /// Rejects providers whose exact runtime type is Stockpile, Keep, Market or Baker, so gatherers
    /// don't take from storage buildings. Subclasses of those types pass because of the exact
    /// comparison, and the resource type is ignored.
    /// </summary>
    bool JobFilter(IResourceProvider x, FreeResourceType type)
    {
        return x.GetType() != typeof(Stockpile) &&
               x.GetType() != typeof(Keep) &&
               x.GetType() != typeof(Market) &&
               x.GetType() != typeof(Baker) ;
    }

    /// <summary>
    /// Read from the Upgradeable component on every access.
    /// </summary>
    public int level
    {
        get
        {
            return GetComponent<Upgradeable>().level;
        }
    }

    /// <summary>
    /// Indexes upgrades by the current level, so upgrades needs an entry for every level the Keep
    /// can reach.
    /// </summary>
    internal int foodStorage()
    {
        return upgrades[level].foodStorage;
    }

    /// <summary>
    /// Does nothing while a save is loading. targetLevel counts the distinct names among
    /// chamberofwar, throneroom and greathall in the player's Buildings, from 0 to 3, and
    /// duplicates count once. Each call tries a single upgrade, so a Keep at level 0 with all three
    /// buildings needs three calls to reach level 3.
    /// </summary>
    public void TryLevelUp()
    {
        if (LoadSave.Loading)
            return;

        Upgradeable upgradeable = GetComponent<Upgradeable>();
        int targetLevel = 0;
        bool hasChamberOfWar = false;
        bool hasThroneRoom = false;
        bool hasGreatHall = false;
        for (int i = 0; i < Player.inst.Buildings.Count; i++)
        {
            Building building = Player.inst.Buildings[i];
            if (building.UniqueName == "chamberofwar" && !hasChamberOfWar)
            {
                hasChamberOfWar = true;
                targetLevel++;
            }
            if (building.UniqueName == "throneroom" && !hasThroneRoom)
            {
                hasThroneRoom = true;
                targetLevel++;
            }
            if (building.UniqueName == "greathall" && !hasGreatHall)
            {
                hasGreatHall = true;
                targetLevel++;
            }
        }

        if (upgradeable.level < targetLevel)
            upgradeable.TryUpgrade();
    }

    /// <summary>
    /// Registers the building's full cost as resources to be delivered for construction.
    /// </summary>
    private void OnBuildingPlacement()
    {
        b.AddBuildResource(b.GetCost());
    }

    /// <summary>
    /// Placing the Keep names its landmass, starts year 1, logs the year as a title entry with
    /// interval 0 so it cannot be blocked, and then sets up the starting workers.
    /// </summary>
    private void OnPlayerPlacement()
    {
        Player.inst.LandMassNames[b.LandMass()] = TownNameUI.inst.townName;
        Player.inst.CurrYear = 1;

        KingdomLog.TryLog("year", string.Format(I2.Loc.ScriptLocalization.LogGameUIYear, Player.inst.CurrYear), KingdomLog.LogStatus.Neutral, 0f, null, true);
        Player.inst.SetupInitialWorkers(this);
    }

    /// <summary>
    /// Sets the starting stock to 12 wood, no stone and the starting wheat amount. It also greets
    /// the player from each advisor index with that advisor's dialogue and puts the player's banner
    /// material on every Cloth in the Keep's hierarchy.
    /// </summary>
    private void OnInit()
    {
        woodStack.Clear();
        woodStack.Add(12);

        stoneStack.Clear();

        foodStack.Clear();
        foodStack.Add(Player.inst.StartingResources.Get(FreeResourceType.Wheat));

        string[] dialogue = { "AgricultureAdvisorAcceptance", "CityAdvisorAcceptance", "MilitaryAdvisorAccepance" };

        for (int i = 0; i < 3; i++)
        {
            AdvisorUI.SetAdvisorMessage(i, ScriptLocalization.AdvisorGoodDaySire, dialogue[i]);
        }

        IEnumerable<Cloth> cloth = Util.ComponentsInNodeAndAllDescendants<Cloth>(gameObject);
        foreach (var c in cloth)
        {
            c.GetComponent<SkinnedMeshRenderer>().material = Player.inst.GetBannerMaterial();
        }
    }

    public float test;

    /// <summary>
    /// Each stack holds one resource type. Tree is the type stored as wood.
    /// </summary>
    public ResourceStack woodStack;
    public ResourceStack stoneStack;
    public ResourceStack foodStack;

    public bool AcceptsType(FreeResourceType t)
    {
        return t == FreeResourceType.Wheat || t == FreeResourceType.Stone || t == FreeResourceType.Tree;
    }

    public bool StoresTypePublic(FreeResourceType t)
    {
        return AcceptsType(t);
    }

    /// <summary>
    /// Adds each positive wheat, stone and tree amount to its stack and leaves resources unchanged.
    /// Other types are ignored.
    /// </summary>
    public void Deposit(ref ResourceAmount resources)
    {
        if (resources.Get(FreeResourceType.Wheat) > 0)
        {
            foodStack.Add((int)(resources.Get(FreeResourceType.Wheat)));
        }

        if (resources.Get(FreeResourceType.Stone) > 0)
        {
            stoneStack.Add((int)(resources.Get(FreeResourceType.Stone)));
        }

        if (resources.Get(FreeResourceType.Tree) > 0)
        {
            woodStack.Add((int)(resources.Get(FreeResourceType.Tree)));
        }
    }

    /// <summary>
    /// Besides rejecting other types, the request must fit within each stack's available amount.
    /// For example, asking for 5 stone and 2 wheat with 10 stone and 1 wheat returns false.
    /// </summary>
    bool IResourceStorage.HasResources(ResourceAmount amount)
    {
        // Any request for a type other than these three fails.
        for(int i = 0; i < (int)FreeResourceType.NumTypes; i++)
        {
            FreeResourceType t = (FreeResourceType)i;
            if (t == FreeResourceType.Stone || t == FreeResourceType.Tree || t == FreeResourceType.Wheat)
                continue;

            if (amount.Get(t) > 0)
                return false;
        }

        if (stoneStack.AvailableAmount().Get(FreeResourceType.Stone) >= amount.Get(FreeResourceType.Stone))
        {
            if (woodStack.AvailableAmount().Get(FreeResourceType.Tree) >= amount.Get(FreeResourceType.Tree))
            {
                if (foodStack.AvailableAmount().Get(FreeResourceType.Wheat) >= amount.Get(FreeResourceType.Wheat))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Takes each of the three amounts straight from its stack. Other types in amount are ignored.
    /// </summary>
    void IResourceStorage.RemoveResources(ResourceAmount amount)
    {
        foodStack.Remove(amount.Get(FreeResourceType.Wheat));
        stoneStack.Remove(amount.Get(FreeResourceType.Stone));
        woodStack.Remove(amount.Get(FreeResourceType.Tree));
    }

    /// <summary>
    /// Capacity per type, as reported by each stack.
    /// </summary>
    ResourceAmount IResourceStorage.MaxStorage()
    {
        var res = new ResourceAmount();

        res.Set(FreeResourceType.Wheat, foodStack.MaxCapacity());
        res.Set(FreeResourceType.Stone, stoneStack.MaxCapacity());
        res.Set(FreeResourceType.Tree,  woodStack.MaxCapacity());

        return res;
    }

    /// <summary>
    /// Free space is capacity minus Count; for example, capacity 100 with 37 stored gives 63.
    /// Unsupported types get 0.
    /// </summary>
    public int SpaceAvailable(FreeResourceType t)
    {
        switch (t)
        {
            case FreeResourceType.Wheat:
                    return foodStack.MaxCapacity() - foodStack.Count();
            case FreeResourceType.Stone:
                    return stoneStack.MaxCapacity() - stoneStack.Count();
            case FreeResourceType.Tree:
                    return woodStack.MaxCapacity() - woodStack.Count();
        }
        return 0;
    }

    public ResourceAmount SpaceAvailable()
    {
        var space = new ResourceAmount();

        space.Set(FreeResourceType.Wheat, foodStack.MaxCapacity() - foodStack.Count());
        space.Set(FreeResourceType.Stone, stoneStack.MaxCapacity() - stoneStack.Count());
        space.Set(FreeResourceType.Tree, woodStack.MaxCapacity() - woodStack.Count());

        return space;
    }

    /// <summary>
    /// Uses AvailableAmount rather than Count, matching the figures HasResources checks against.
    /// </summary>
    ResourceAmount IResourceStorage.StoredPublicResources()
    {
        ResourceAmount publicAmount = new ResourceAmount();

        publicAmount.Set(FreeResourceType.Wheat, foodStack.AvailableAmount().Get(FreeResourceType.Wheat));
        publicAmount.Set(FreeResourceType.Stone, stoneStack.AvailableAmount().Get(FreeResourceType.Stone));
        publicAmount.Set(FreeResourceType.Tree, woodStack.AvailableAmount().Get(FreeResourceType.Tree));

        return publicAmount;
    }

    /// <summary>
    /// Stone and wood use their stack's position. Wheat uses the resourceDropoff object under the
    /// first child, None uses the Keep's own position, and any other type gets the world origin.
    /// </summary>
    public Vector3 DropOffLocation(FreeResourceType type)
    {
        switch (type)
        {
            case FreeResourceType.Stone:
                return stoneStack.Position(type);
            case FreeResourceType.Tree:
                return woodStack.Position(type);
            case FreeResourceType.Wheat:
                return transform.GetChild(0).Find("resourceDropoff").transform.position;
            case FreeResourceType.None:
                return transform.position;
        }

        return Vector3.zero;
    }

    public int LandMass()
    {
        return b.GetCell().landMassIdx;
    }

    /// <summary>
    /// Providers and storage share one location per type.
    /// </summary>
    Vector3 IResourceProvider.Position(FreeResourceType type)
    {
        return DropOffLocation(type);
    }

    bool IResourceProvider.ConsiderAsPrimary(FreeResourceType type)
    {
        return true;
    }

    /// <summary>
    /// Stone, wood and wheat ask their stack. Every other type is reported unavailable.
    /// </summary>
    bool IResourceProvider.Available(FreeResourceType type)
    {
        switch (type)
        {
            case FreeResourceType.Stone:
                return stoneStack.Available(type);
            case FreeResourceType.Tree:
                return woodStack.Available(type);
            case FreeResourceType.Wheat:
                return foodStack.Available(type);
        }
        return false;
    }

    bool IResourceProvider.ProvidesType(FreeResourceType type)
    {
        return (type == FreeResourceType.Stone || type == FreeResourceType.Tree || type == FreeResourceType.Wheat);
    }

    /// <summary>
    /// Returns whatever the stack grants for the claim, or 0 for unsupported types.
    /// </summary>
    int IResourceProvider.MakeClaim(FreeResourceType type, int count, Villager claimer)
    {
        switch (type)
        {
            case FreeResourceType.Stone:
                return stoneStack.MakeClaim(type, count, claimer);
            case FreeResourceType.Tree:
                return woodStack.MakeClaim(type, count, claimer);
            case FreeResourceType.Wheat:
                return foodStack.MakeClaim(type, count, claimer);
        }
        return 0;
    }

    /// <summary>
    /// Unsupported types are ignored.
    /// </summary>
    void IResourceProvider.ReleaseClaim(FreeResourceType type, Villager claimer)
    {
        switch (type)
        {
            case FreeResourceType.Stone:
                 stoneStack.ReleaseClaim(type, claimer);
                 break;
            case FreeResourceType.Tree:
                woodStack.ReleaseClaim(type, claimer);
                break;
            case FreeResourceType.Wheat:
                foodStack.ReleaseClaim(type, claimer);
                break;
        }
    }

    /// <summary>
    /// Returns null for types the Keep does not provide.
    /// </summary>
    FreeResource IResourceProvider.ProvideResource(FreeResourceType type)
    {
        switch (type)
        {
            case FreeResourceType.Stone:
                return stoneStack.ProvideResource(type);
            case FreeResourceType.Tree:
               return woodStack.ProvideResource(type);
            case FreeResourceType.Wheat:
                return foodStack.ProvideResource(type);
        }
        return null;
    }

    /// <summary>
    /// Indexed by Keep level in foodStorage.
    /// </summary>
    public KeepUpgrade[] upgrades;
}
