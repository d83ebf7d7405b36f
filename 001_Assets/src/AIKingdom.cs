/*
 * Runs one AI rival kingdom on a landmass. SetupBase takes ownership, finds the landmass centre
 * and builds the AILayout. BeginBase places the keep and roads and sets job priorities, and the
 * base intentions start two seconds later. Each frame, Update refreshes the landmass resources,
 * clears the per-frame request totals and ticks the intention manager; during that tick,
 * intentions ask for resources through ResourcesTryCapture. The static aiOnLandmass dictionary
 * maps a landmass index to its kingdom and is filled by AILayout.Setup. Loading from save data
 * restores the layout and restarts the base intentions at once.
 */
using System.Collections.Generic;
using Assets.Code;
using UnityEngine;

#pragma warning disable 0414
#pragma warning disable 0219
#pragma warning disable 0649
[RequireComponent(typeof(AIIntentionManager))]
[RequireComponent(typeof(LandmassOwner))]
public class AIKingdom : MonoBehaviour
{
    /// <summary>
    /// Created lazily by SetupReferences, which must therefore run before AILayout.Setup adds to
    /// it.
    /// </summary>
    public static Dictionary<int, AIKingdom> aiOnLandmass;
    
    public int rivalKingdomBioCode;
    
    private AIPersonality personality;
    
    public ResourceAmount CurrentResources;

    public Intention_BuildBuilding constructAKeep;
    public Intention_EnoughFood enoughFoodIntention;
    public Intention_EnoughResidential enoughFoodResidential;
    public Intention_CollectWood collectWoodIntention;
    public Intention_CollectStone collectStoneIntention;
    public Intention_GenerateGold generateGoldIntention;

    public LandmassOwner LandmassOwner;
    public AIIntentionManager IntentionManager;
    public AILayout Layout;

    /// <summary>
    /// A permutation of 0 to 31, one entry per job role, handed to SetJobPriorityOrder in BeginBase
    /// with all 32 roles enabled.
    /// </summary>
    private int[] defaultAIPriorityOrder = new int[]
    {
        21, 0, 9, 31, 30, 1, 2, 3, 4, 5, 8, 7, 6, 10, 12, 13,
        14, 15, 16, 17, 18, 19, 20, 22, 23, 24, 25, 26, 27, 28, 29, 11
    };
    
    /// <summary>
    /// Sum of every amount requested through ResourcesTryCapture since Update last cleared it,
    /// whether or not each request was granted.
    /// </summary>
    public ResourceAmount frameRequestedResources = new ResourceAmount();
    
    /// <summary>
    /// Try to spend or reserve the kingdom's resources
    /// </summary>
    public ResourceAmount ResourcesTryCapture(ResourceAmount amount)
    {
        ResourceAmount result;
        result = new ResourceAmount();
        // Resources still free this frame are current stock minus what earlier calls already
        // claimed, with negatives clamped to zero; e.g. 10 stone with 14 requested gives -4, which
        // is stored as 0.
        var frameCompare = CurrentResources - frameRequestedResources;
        for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
        {
            if (frameCompare.Get((FreeResourceType)i) < 0)
                frameCompare.Set(i, 0);
        }
        // The whole amount is granted or none of it; on refusal the result stays an empty
        // ResourceAmount.
        if (frameCompare >= amount)
        {
            result = amount;
        }
        // The request is recorded even when refused, so the collect goals below track total
        // demand; e.g. requests of 5 and then 6 stone in one frame set the stone goal to 5 and
        // then 11.
        frameRequestedResources.Add(amount);
        for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
        {
            FreeResourceType type = (FreeResourceType)i;
            if (amount.Get(type) == 0)
                continue;
            switch (type)
            {
                // The wood goal is updated only when a wood intention is already set, whereas
                // stone and gold intentions are created on first demand and then reused.
                case FreeResourceType.Tree:
                    if(collectWoodIntention)
                        collectWoodIntention.SetNewGoalAmount(frameRequestedResources.Get(type));
                    break;
                case FreeResourceType.Stone:
                    if (collectStoneIntention == null)
                    {
                        collectStoneIntention = IntentionManager.AddIntention<Intention_CollectStone>("always collect stone");
                        collectStoneIntention.Init();
                    }
                    collectStoneIntention.SetNewGoalAmount(frameRequestedResources.Get(type));
                    break;
                case FreeResourceType.Gold:
                    if (generateGoldIntention == null)
                    {
                        generateGoldIntention = IntentionManager.AddIntention<Intention_GenerateGold>("always generate gold");
                        generateGoldIntention.Init();
                    }
                    generateGoldIntention.SetNewGoalAmount(frameRequestedResources.Get(type));
                    break;
            }                       
            
        }
        return result;   
    }
    
    /// <summary>
    /// Runs its body only while IntentionManager is unset, so the calls from both SetupBase and
    /// Unpack do not initialise the manager twice.
    /// </summary>
    private void SetupReferences()
    {
        if (IntentionManager == null)
        {
            IntentionManager = GetComponent<AIIntentionManager>();
            LandmassOwner = GetComponent<LandmassOwner>();
            IntentionManager.Init(this);
            if (aiOnLandmass == null)
            {
                aiOnLandmass = new Dictionary<int, AIKingdom>();
            }
        }
    }

    private void Update()
    {
        if(Layout != null)
        {
            // Stock and gold are re-read every frame before any intention runs, so
            // ResourcesTryCapture compares against current values.
            CurrentResources = Player.inst.resourcesPerLandmass[Layout.LandMass];
            CurrentResources.Set(FreeResourceType.Gold, LandmassOwner.Gold);
        }

        frameRequestedResources.Clear();
        // Uses GetKey rather than GetKeyDown, so a test intention is added every frame the key is
        // held.
        if(Input.GetKey(KeyCode.End))
        {
            var t = IntentionManager.AddIntention<Intention_Test>("tottally test things");
            t.Init();
        }
        IntentionManager.Tick(Time.deltaTime);

        Debug();
    }

    void Debug()
    {
        // Comma builds a quarry, M an iron mine and Shift+M a forester, each through BuildNew at
        // the kingdom start.
        if(Input.GetKeyDown(KeyCode.Comma) && Layout != null)
        {
            Layout.BuildNew("quarry");
        }
        if(Input.GetKeyDown(KeyCode.M) && !Input.GetKey(KeyCode.LeftShift) && Layout != null)
        {
            Layout.BuildNew("ironmine");
        }
        if(Input.GetKeyDown(KeyCode.M) && Input.GetKey(KeyCode.LeftShift) && Layout != null)
        {
            Layout.BuildNew("forester");
        }

        if(Layout != null)
            Layout.DrawDebug();
    }

    void StartBaseIntentions()
    {
        var clearRubble = IntentionManager.AddIntention<Intention_KeepCleanOfRubble>("keep clean of rubble");
        clearRubble.Init();
        var suppressFire = IntentionManager.AddIntention<Intention_SuppressFires>("suppress fires");
        suppressFire.Init();
        var keepHealthy = IntentionManager.AddIntention<Intention_KeepPeopleHealthy>("keep healthy");
        keepHealthy.Init();
        var keepHappy = IntentionManager.AddIntention<Intention_KeepPeopleHappy>("keep happy");
        keepHappy.Init();
    }

    public void SetupBase(int landMass, int rivalKingdomBioCode, AIPersonality personality)
    {
        SetupReferences();
        this.rivalKingdomBioCode = rivalKingdomBioCode;
        this.personality = personality;

        GetComponent<LandmassOwner>().TakeOwnership(landMass);
        
        Layout = new AILayout();
        
        // The kingdom start is the mean position of every cell on this landmass; e.g. cells at x
        // 0, 2 and 4 average to x 2.
        Cell[] locals = World.inst.GetCellsData();
        Vector3 kingdomAverage = Vector3.zero;
        int landMassCellCount = 0;
        for (int i = 0; i < locals.Length; i++)
        {
            if (locals[i].landMassIdx == landMass)
            {
                kingdomAverage += locals[i].Position;
                landMassCellCount++;
            }
        }

        kingdomAverage /= (float)landMassCellCount;
        
        Layout.Setup(World.inst.GridWidth, World.inst.GridHeight, landMass, kingdomAverage, IntentionManager);
    }

    public Color GetColor()
    {
        return RivalKingdomSettingsUI.inst.allRivalMapColors[rivalKingdomBioCode];
    }

    public Texture GetTexture()
    {
        return RivalKingdomSettingsUI.inst.allRivalBanners[rivalKingdomBioCode];
    }
    
    public void BeginBase()
    {
        Player.inst.LandMassNames[Layout.LandMass] = RivalKingdomSettingsUI.inst.allRivalNames[rivalKingdomBioCode];
        Layout.PlaceInitialThings();

        // Invoke calls the method by name after two seconds of game time, so the base intentions
        // begin after the keep and its roads are queued.
        Invoke("StartBaseIntentions", 2f);

        var jobRoles = new bool[32];

        for (int i = 0; i < jobRoles.Length; i++)
        {
            jobRoles[i] = true;
        }

        Player.inst.SetJobPriorityOrder(Layout.LandMass, defaultAIPriorityOrder, jobRoles);
    }

    [System.Serializable]
    public class AIKingdomSaveData : SaveClass<AIKingdom, AIKingdomSaveData>
    {
        private AIPersonality personality;
        private int rivalCode;

        private LandmassOwner.LandmassOwnerSaveData landmassOwnerSaveData = new LandmassOwner.LandmassOwnerSaveData();

        private AILayout.AILayoutSaveData layoutData = new AILayout.AILayoutSaveData();
        
        public override AIKingdomSaveData Pack(AIKingdom v)
        {
            personality = v.personality;
            rivalCode = v.rivalKingdomBioCode;
            landmassOwnerSaveData.Pack(v.LandmassOwner);
            layoutData.Pack(v.Layout);
            return this;
        }

        public override AIKingdom Unpack(AIKingdom v)
        {
            v.rivalKingdomBioCode = rivalCode;
            v.personality = personality;
            // Order matters here: SetupReferences creates the manager and dictionary that
            // layoutData.Unpack needs, and the base intentions start immediately rather than after
            // the delay BeginBase uses.
            v.SetupReferences();
            v.Layout = new AILayout();
            landmassOwnerSaveData.Unpack(v.LandmassOwner);
            layoutData.Unpack(v.Layout, v);
            v.StartBaseIntentions();
            
            return v;
        }
    }
}
