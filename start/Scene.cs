// The scene of the game's start: what the engine's scene file held, made in code (shared/design.md "The scene").
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>Builds the main scene: the root objects with their components, the building prefabs, then the
    /// engine stand-in wires the inspector fields and wakes everything.</summary>
    public static void Build()
    {
        Assets.FreeResource.freeResources.Clear(); // goods on the ground are the scene's: a fresh scene starts without the last one's
        Host.LoadScene(() =>
        {
            var state = new GameObject("GameState", typeof(GameState), typeof(PlayingMode), typeof(MainMenuMode));
            var cam = new GameObject("Cam", typeof(Camera), typeof(Cam), typeof(DebugCam), typeof(cakeslice.OutlineEffect)) { tag = "MainCamera" };
            // Every other singleton the game reaches through its static inst field, each a root object of its own.
            // The map and the kingdom first, the screens last: the screens read them as they wake.
            foreach (Type t in typeof(GameState).Assembly.GetTypes().Where(IsSceneSingleton).OrderBy(t => Array.IndexOf(First, t.Name) is int i && i >= 0 ? i : t.Name.EndsWith("UI") ? 99 : 50).ThenBy(t => t.Name))
                if (!state.GetComponent(t) && !cam.GetComponent(t)) new GameObject(t.Name, t);
            Get<World>().gameObject.name = "WorldLogic"; // where SceneSwitcher finds the world
            state.GetComponent<GameState>().internalPrefabs = Prefabs.Make();
            // Values the scene set on its objects that the code relies on.
            Canvas canvas = new GameObject("MainCanvas").AddComponent<Canvas>();
            canvas.worldCamera = cam.GetComponent<Camera>();
            GameUI ui = Get<GameUI>();
            Decrees(canvas.transform);
            ui.MainCanvas = canvas;
            ui.CellHighlighterPrefab = SelectorPrefab();
            ui.CellSelectorPrefab = SelectorPrefab();
            var thought = Host.MakeAsset(new GameObject("ThoughtBubble", typeof(ThoughtBubble))).GetComponent<ThoughtBubble>();
            thought.Images = new Texture[Enum.GetValues(typeof(ThoughtBubble.ThoughtImage)).Length]; // one image a thought
            Get<Player>().thoughtPrefab = thought;
            new GameObject("BuildInfoUI", typeof(BuildInfoUI)).transform.SetParent(canvas.transform, false); // the placing building's tooltip
            WitchAndBarracksPanels(ui, canvas);
            Get<FreeResourceManager>().prefabs = Enum.GetValues(typeof(FreeResourceType)).Cast<FreeResourceType>().Where(t => t < FreeResourceType.NumTypes).Select(t =>
            { // the loose goods villagers carry: a free resource prefab a kind, a dead villager's the only one with a body
                var r = Host.MakeBlank(Host.MakeAsset(new GameObject(t.ToString(), t == FreeResourceType.DeadVillager ? new[] { typeof(Assets.FreeResource), typeof(DeadVillager) } : new[] { typeof(Assets.FreeResource) }))).GetComponent<Assets.FreeResource>();
                r.type = t;
                return new FreeResourceManager.ResourceToPrefab { type = t, prefab = r };
            }).ToArray();
            StreamerUI streamer = Get<StreamerUI>(); // the voting panel, shown in streamer mode only
            ui.VotingFeature = streamer.gameObject;
            streamer.activeVoteContainer = List(streamer, "ActiveVotes", out streamer.activeVotePrefab);
            // Its channel field (the input field the code finds under it), whose end of edit calls SetUsername; its interval and
            // vote-count dropdowns, each option the index SetIntervalOption or SetVoteCountOption reads.
            Part<TMPro.TMP_InputField>(streamer.transform, "twitchHandleInputField").onEndEdit.AddPersistentListener(streamer, nameof(StreamerUI.SetUsername));
            foreach (var (drop, names, call) in new[] { (streamer.intervalDropdown = Part<TMPro.TMP_Dropdown>(streamer.transform, "intervalDropdown"), new[] { "00:30", "01:00", "01:30", "02:00", "03:00", "04:00", "05:00", "10:00" }, nameof(StreamerUI.SetIntervalOption)),
                (streamer.voteCountDropdown = Part<TMPro.TMP_Dropdown>(streamer.transform, "voteCountDropdown"), new[] { "2", "3", "4", "5", "6" }, nameof(StreamerUI.SetVoteCountOption)) })
            {
                drop.AddOptions(names.ToList());
                drop.onValueChanged.AddPersistentListener(streamer, call);
            }
            StatusEffectsManager effects = Get<StatusEffectsManager>();
            effects.activeEffectContainer = List(effects, "ActiveEffects", out effects.activeEffectPrefab);
            Get<Player>().buildingContainer = new GameObject("buildingContainer"); // a scene object: buildings under it live
            Get<MusicSystem>().Layer = Enumerable.Range(0, 4).Select(i => new GameObject("Layer" + i).AddComponent<AudioSource>()).ToArray();
            UnitSystem units = Get<UnitSystem>(); // the generals' prefabs: knight, raider, archer (with his arrow hail)
            units.generalPrefabs = new[] { new[] { typeof(General) }, new Type[0], new[] { typeof(General), typeof(ArcherGeneral) } }.Select((ts, i) => Host.MakeAsset(new GameObject("General" + i, ts.Append(typeof(ArmyHealthBarContainer)).ToArray())).transform).ToArray();
            units.generalPrefabs[2].GetComponent<ArcherGeneral>().arrowHail = Children(units.generalPrefabs[2].gameObject, 1)[0].AddComponent<ArrowHailEffect>();
            RaiderSystem raids = Get<RaiderSystem>();
            Ships(state.GetComponent<GameState>());
            MerchantWindow(ui);
            ShipWindow(ui);
            raids.raiderTransportShipPrefab = TroopShip(ShipBase.ShipType.VikingTroopTransport);
            raids.ogreTransportShipPrefab = TroopShip(ShipBase.ShipType.OgreTroopTransport);
            var ogre = Host.MakeAsset(new GameObject("Ogre", typeof(SiegeMonster))).GetComponent<SiegeMonster>(); // its model: an animator, a skinned mesh
            GameObject model = Children(ogre.gameObject, 1)[0];
            ogre.mesh = Children(model, 2)[1].AddComponent<SkinnedMeshRenderer>();
            (ogre.animController = model.AddComponent<ogreanimcontroller>()).animator = model.AddComponent<Animator>();
            raids.ogrePrefab = ogre.gameObject;
            RivalKingdomSettingsUI rivals = Get<RivalKingdomSettingsUI>(); // the new map's rivals: four entries to fill from five kingdoms
            rivals.allRivalNames = new[] { "Northmarch", "Eastwold", "Southfen", "Westreach", "Highcrag" };
            rivals.allRivalFlavorTexts = rivals.allRivalNames.Select(n => "The kingdom of " + n).ToArray();
            rivals.allRivalMapColors = new[] { Color.red, Color.blue, Color.yellow, Color.magenta, Color.cyan };
            rivals.allRivalBanners = rivals.allRivalNames.Select(n => (Texture)new Texture2D(1, 1)).ToArray();
            Transform layout = new GameObject("Rival Loadout Layout").transform; layout.SetParent(rivals.transform, false);
            rivals.rivalItems = Enumerable.Range(0, 4).Select(i =>
            { // each with its personality's dropdown: the AIPersonality names, at Normal
                var g = new GameObject("Rival" + i, typeof(RivalItemUI)); g.transform.SetParent(layout, false); g.SetActive(false);
                RivalItemUI item = g.GetComponent<RivalItemUI>();
                var drop = item.personalityDropdown = Part<TMPro.TMP_Dropdown>(g.transform, "personalityDropdown");
                drop.AddOptions(Enum.GetNames(typeof(AIPersonality)).ToList());
                drop.value = (int)AIPersonality.Normal;
                return item;
            }).ToArray();
            (rivals.addRivalUI = new GameObject("Add")).transform.SetParent(layout, false); // holds the add button, hidden at four rivals
            MenuScreens(state.GetComponent<MainMenuMode>(), ui);
            VRRig();
            Inspecting(canvas);
            TaxAndGold(state.GetComponent<PlayingMode>(), canvas.transform);
            BuildingPanels(ui, canvas.transform, state.GetComponent<PlayingMode>().GameUIParent.transform);
            SaveScreens(state.GetComponent<MainMenuMode>(), canvas.transform);
            GameParts(ui);
            Research();
            // What else the missing scene held on these objects stands in blank (see Host.MakeBlank).
            foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>()) Host.MakeBlank(t.gameObject);
        });
        // The windows and the level-up banner start hidden until the game shows them.
        foreach (UIWindowBase w in UnityEngine.Object.FindObjectsOfType<UIWindowBase>()) w.SetVisible(false);
        Get<LevelUpUI>().gameObject.SetActive(false);
        VRFloatingPanels();
        SpeedControlUI speed = SpeedControlUI.inst; // the speed buttons report their changes, one of them on at a time
        ToggleGroup speeds = speed.gameObject.AddComponent<ToggleGroup>();
        foreach (Toggle t in new[] { speed.pauseButton, speed.playButton1, speed.playButton2, speed.playButton3 }) { t.onValueChanged.AddListener(_ => speed.OnControlChanged(t)); t.group = speeds; }
        TownNameUI.inst.cityNameInput.interactable = false; // the town's name is edited once its edit button is pressed
        World.inst.personModel.thought = null; // a villager's prefab holds no bubble: each makes its own from Player.thoughtPrefab
        var carry = new Assets.Code.ResourceAmount(); // a villager carries one of any goods but gold, which is never carried
        foreach (FreeResourceType r in Enum.GetValues(typeof(FreeResourceType))) if (r != FreeResourceType.Gold) carry.Add(Assets.Code.ResourceAmount.Make(r, 1));
        foreach (var s in Get<GameState>().internalPrefabs.SelectMany(b => b.GetComponentsInChildren<Assets.Code.ResourceStack>(true))) s.prefab = null; // no stack overrides its kind's free resource
        typeof(Villager).GetField("_defaultCarryCapacity", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(World.inst.personModel, carry);
        Type auto = typeof(GameState).Assembly.GetType("Assets.Code.ResourceStackAutoManager"); // the piles goods are left in on the ground: one a kind, gone once emptied
        FreeResourceManager goods = Get<FreeResourceManager>();
        goods.autoStackPrefabs = goods.prefabs.Select(k =>
        {
            var g = Host.MakeBlank(Host.MakeAsset(new GameObject(k.type + "Pile", typeof(Stack), typeof(Assets.Code.ResourceStack), auto)));
            var s = g.GetComponent<Assets.Code.ResourceStack>();
            s.StackType = k.type; s.GraphicalStack = g.GetComponent<Stack>();
            auto.GetField("DeleteOnEmpty").SetValue(g.GetComponent(auto), true);
            return new FreeResourceManager.ResourceToStackPrefab { type = k.type, prefab = g };
        }).ToArray();
    }

    /// <summary>The splash scene, the game's first: its canvas, hidden until SplashScreen shows it, and SceneSwitcher with
    /// the fade's image under it. SceneSwitcher's static state starts as a fresh run's: no switch pending, no world found.</summary>
    public static void Splash()
    {
        foreach (FieldInfo f in typeof(Assets.SceneSwitcher).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) f.SetValue(null, null);
        Host.LoadScene(() =>
        {
            new GameObject("SplashCanvas", typeof(Canvas), typeof(SplashScreen)).GetComponent<Canvas>().enabled = false;
            new GameObject("Fade", typeof(Image)).transform.SetParent(new GameObject("SceneSwitcher", typeof(Assets.SceneSwitcher)).transform, false);
        });
    }

    // The witch's panel, with a spell entry a spell (its button; its name, cost and cooldown texts), and the witch hut
    // with its missions (Resources/WitchMissions.txt); the barracks' and the archer school's panels; the banner's
    // voter colour and dismiss button.
    static void WitchAndBarracksPanels(GameUI ui, Canvas canvas)
    {
        ui.witchUI = Panel(canvas, "WitchUI", typeof(WitchUI)).GetComponent<WitchUI>();
        ui.witchUI.spellContainer = new GameObject("Spells");
        ui.witchUI.spellContainer.transform.SetParent(ui.witchUI.transform, false);
        ui.witchUI.spellList = new GameObject("SpellList");
        ui.witchUI.spellList.transform.SetParent(ui.witchUI.spellContainer.transform, false);
        foreach (GameObject spell in Children(ui.witchUI.spellList, (int)WitchHut.Spells.NumSpells))
        {
            spell.AddComponent<Button>();
            foreach (GameObject text in Children(spell, 3)) text.AddComponent<TMPro.TextMeshProUGUI>();
            spell.transform.GetChild(0).gameObject.AddComponent<I2.Loc.Localize>();
        }
        ui.witchUI.settleFirstContainer = new GameObject("SettleFirst", typeof(TMPro.TextMeshProUGUI), typeof(I2.Loc.Localize));
        ui.witchUI.settleFirstContainer.transform.SetParent(ui.witchUI.transform, false);
        ui.witchUI.settleFirstContainer.GetComponent<I2.Loc.Localize>().mTerm = I2.Loc.ScriptTerms.WitchSettleLandFirst;
        WitchHut hut = Host.MakeBlank(Host.MakeAsset(new GameObject("WitchHut", typeof(WitchHut)))).GetComponent<WitchHut>();
        foreach (string[] m in Resources.Load<TextAsset>("WitchMissions").text.Split('\n').Select(l => l.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries)).Where(m => m.Length == 4))
            hut.missions.Add(new WitchHut.Mission { description = m[0], resources = Assets.Code.ResourceAmount.Make(Enum.Parse<FreeResourceType>(m[1]), int.Parse(m[2])), yearReq = int.Parse(m[3]) });
        Get<World>().witchHutPrefab = hut;
        (ui.barracksUI = Panel(canvas, "BarracksUI", typeof(BarracksUI)).GetComponent<BarracksUI>()).activatingBuildingUniqueName = "barracks";
        (ui.archerUI = Panel(canvas, "ArcherUI", typeof(BarracksUI)).GetComponent<BarracksUI>()).activatingBuildingUniqueName = "archerschool";
        EffectBanner banner = Get<EffectBanner>();
        banner.bannerVoterColor = Color.white;
        (banner.dismissButton = Part<Button>(banner.transform, "dismissButton")).interactable = false; // until a banner shows
    }

    // The screens without a static inst, on the panels the game shows (inactive until shown), and the one creative options panel.
    static void MenuScreens(MainMenuMode menu, GameUI ui)
    {
        menu.settingsUI = Panel(menu, "settingsUI", typeof(SettingsMenuUI), typeof(ResolutionManager)); // its ResolutionManager: the scene's one
        menu.topLevelUI = Panel(menu, "topLevelUI", typeof(ChangeLanguage)); // the title screen, with the language buttons
        menu.topLevelUI.SetActive(true); // shown from the start: the first frame sets up its buttons
        Languages(menu.topLevelUI.GetComponent<ChangeLanguage>());
        (menu.newMapUI = new GameObject("newMapUI")).transform.SetParent(ui.MainCanvas.transform, false); // the new map's seed, rivals and map settings (hidden by the menu as it opens)
        foreach (Component c in new Component[] { Get<SeedButtonUI>(), Get<RivalKingdomSettingsUI>(), Get<MapSettingsUI>() }) c.transform.SetParent(menu.newMapUI.transform, false);
        MapSettingsUI map = Get<MapSettingsUI>(); // its dropdowns: the map's size and bias, in their enums' order, on the world's; each read by the one handler
        World world = Get<World>();
        foreach (var (drop, names, value) in new[] { (map.mapSizeDropdown = Part<TMPro.TMP_Dropdown>(map.transform, "mapSizeDropdown"), Enum.GetNames(typeof(World.MapSize)), (int)world.mapSize),
            (map.mapBiasDropdown = Part<TMPro.TMP_Dropdown>(map.transform, "mapBiasDropdown"), Enum.GetNames(typeof(World.MapBias)), (int)world.mapBias) })
        {
            drop.AddOptions(names.ToList());
            drop.value = value;
            drop.onValueChanged.AddListener(_ => map.OnMapSizeChanged());
        }
        // The credits the menu loads from Resources: CrowdinCredits with its prefabs, its content built once by Rebuild as the editor did.
        var credits = Resources.Load<GameObject>("CreditsUI-5_22_2018").AddComponent<CrowdinCredits>();
        credits.layoutGroup = credits.gameObject.AddComponent<VerticalLayoutGroup>();
        credits.contentSizeFitter = credits.gameObject.AddComponent<ContentSizeFitter>();
        credits.creditsContainer = Children(credits.gameObject, 1)[0].transform;
        credits.titlePrefab = Host.MakeAsset(new GameObject("Title", typeof(TMPro.TextMeshProUGUI), typeof(I2.Loc.Localize))).GetComponent<TMPro.TextMeshProUGUI>();
        credits.layoutPrefab = Host.MakeAsset(new GameObject("Names"));
        credits.creditPrefab = Host.MakeAsset(new GameObject("Name", typeof(TMPro.TextMeshProUGUI))).GetComponent<TMPro.TextMeshProUGUI>();
        var font = new TMPro.TMP_FontAsset { name = "Font" }; // a font with every character of the basic plane
        for (int c = 0; c < 0x10000; c++) font.characterDictionary[c] = new TMPro.TMP_Glyph();
        credits.fontsToPickFrom = new[] { font };
        credits.Rebuild();
        PickNameUI pick = (menu.nameBannerUI = Panel(menu, "nameBannerUI", typeof(PickNameUI), typeof(CustomBannerUI))).GetComponent<PickNameUI>();
        pick.bannerTex = Enumerable.Range(0, 4).Select(i => new Sprite { texture = new Texture2D(1, 1) }).ToArray(); // the stock banners
        Get<Player>().banners = pick.bannerTex.Select(b => (Texture)b.texture).ToArray();
        menu.mapEditUI = Panel(menu, "mapEditUI", typeof(MapEdit));
        CreativeModeOptions creative = Get<CreativeModeOptions>();
        ui.creativeModeOptions = creative.gameObject;
        creative.optionRoot = Panel(creative, "optionRoot").transform; // closed: the Player's defaults stand until it is opened
        (creative.optionContainer = new GameObject("optionContainer").transform).SetParent(creative.optionRoot, false);
        (creative.difficultChangeDrop = Part<TMPro.TMP_Dropdown>(creative.optionRoot, "difficultChangeDrop")).onValueChanged.AddListener(creative.OnDifficultyChanged);
    }
    // The title screen's language button, labelled with the language chosen, and the list it opens (closed): the link, the
    // catcher behind the list and a button a language, each labelled with its language's own name.
    static void Languages(ChangeLanguage lang)
    {
        lang.languageButton = Part<Button>(lang.transform, "languageButton");
        lang.languageButtonText = Part<TMPro.TextMeshProUGUI>(lang.languageButton.transform, "Text");
        lang.dropdownList = Panel(lang, "dropdownList");
        (lang.linkButton, lang.clickCatcher) = (Part<Button>(lang.dropdownList.transform, "linkButton"), Part<Button>(lang.dropdownList.transform, "clickCatcher"));
        foreach (var (field, name) in new[] { ("english", "English"), ("german", "Deutsch"), ("french", "Français"), ("sChinese", "简体中文"), ("tChinese", "繁體中文"),
            ("dutch", "Nederlands"), ("japenese", "日本語"), ("romanian", "Română"), ("brazilianPortuguese", "Português (Brasil)"), ("spanish", "Español"),
            ("korean", "한국어"), ("italian", "Italiano"), ("polish", "Polski"), ("russian", "Русский"), ("norwegian", "Norsk"), ("ukrainian", "Українська"),
            ("swedish", "Svenska"), ("turkish", "Türkçe") })
        {
            Button b = Part<Button>(lang.dropdownList.transform, field + "Button");
            typeof(ChangeLanguage).GetField(field + "Button").SetValue(lang, b);
            var text = Part<TMPro.TextMeshProUGUI>(b.transform, "Text");
            text.text = name;
            typeof(ChangeLanguage).GetField(field + "Name").SetValue(lang, text);
        }
    }
    static GameObject Panel(Component owner, string name, params Type[] screens)
    {
        var g = Host.MakeBlank(new GameObject(name, screens));
        g.transform.SetParent(owner.transform, false);
        g.SetActive(false);
        return g;
    }

    // VRTK's SDK manager with its one setup, SteamSDK, loaded when the game enters VR: the play area (its scale the
    // player's eye size) holding the headset and the two controllers with their helpers.
    static void VRRig()
    {
        var sdk = new GameObject("[VRTK_SDKManager]").AddComponent<VRTK.VRTK_SDKManager>();
        var setup = new GameObject("SteamSDK").AddComponent<VRTK.VRTK_SDKSetup>();
        setup.transform.SetParent(sdk.transform, false);
        setup.gameObject.SetActive(false);
        setup.actualBoundaries = new GameObject("[CameraRig]", typeof(VREyeSize));
        setup.actualBoundaries.transform.SetParent(setup.transform, false);
        GameObject[] parts = Children(setup.actualBoundaries, 3);
        (setup.actualHeadset, setup.actualLeftController, setup.actualRightController) = (parts[0], parts[1], parts[2]);
        (parts[0].name, parts[1].name, parts[2].name) = ("Headset", "LeftController", "RightController");
        // The controllers' helpers; the right one points from where it is held, off until VR turns it on. The right
        // controller's one events component serves its pointer, its helper and the VR pointer.
        setup.actualLeftController.AddComponent<LeftVRControllerHelper>();
        RightVRContollerHelper right = setup.actualRightController.AddComponent<RightVRContollerHelper>();
        var events = setup.actualRightController.AddComponent<VRTK.VRTK_ControllerEvents>();
        var pointer = setup.actualRightController.AddComponent<VRTK.VRTK_Pointer>();
        (pointer.customOrigin, pointer.controller) = (setup.actualRightController.transform, events);
        VRController vrController = setup.actualRightController.AddComponent<VRController>();
        (vrController.pointer, vrController.controllerEvents, vrController.enabled) = (pointer, events, false);
        (right.vrController, right.controllerEvents) = (vrController, events);
        // The touchpad's accept and cancel regions: the thumb on one arms that button of the VR pointer.
        GameObject[] pad = Children(Children(setup.actualRightController, 1)[0], 2);
        Region(pad[0], "Accept", right.StartAcceptHover, right.EndAcceptHover);
        Region(pad[1], "Cancel", right.StartCancelHover, right.EndCancelHover);
        sdk.setups = new[] { setup };
        VRBuildMenu(setup.actualLeftController.transform);
    }
    static void Region(GameObject g, string text, Action enter, Action exit)
    {
        g.AddComponent<TMPro.TextMeshPro>().text = g.name = text;
        var trigger = g.AddComponent<UnityEngine.EventSystems.EventTrigger>();
        foreach (var (id, a) in new[] { (UnityEngine.EventSystems.EventTriggerType.PointerEnter, enter), (UnityEngine.EventSystems.EventTriggerType.PointerExit, exit) })
        {
            var e = new UnityEngine.EventSystems.EventTrigger.Entry { eventID = id };
            e.callback.AddListener(_ => a());
            trigger.triggers.Add(e);
        }
    }

    // The build menu floats in VR on the left hand: the child of its GenericUIVR canvas mounted on the left controller, off
    // until VR converts it. Its cards stand in a column, each a box the right pointer can hit and use.
    static void VRBuildMenu(Transform hand)
    {
        var vr = new GameObject("BuildUIVR", typeof(Canvas)).AddComponent<GenericUIVR>();
        BuildUI build = Get<BuildUI>();
        (vr.canvas, vr.childRect, vr.mountPoint, vr.enabled) = (vr.GetComponent<Canvas>(), build.GetComponent<RectTransform>(), hand, false);
        build.transform.SetParent(vr.transform, false);
        build.itemContainer = Children(build.gameObject, 1)[0].transform;
        build.itemContainer.gameObject.AddComponent<VerticalLayoutGroup>();
        var card = Host.MakeAsset(new GameObject("BuildItemVR", typeof(BuildItemVR), typeof(BoxCollider), typeof(VRTK.VRTK_InteractableObject)));
        card.GetComponent<RectTransform>().sizeDelta = new Vector2(20, 20);
        card.GetComponent<BoxCollider>().size = new Vector3(20, 20, 1);
        build.vrItemPrefab = card.GetComponent<BuildItemVR>();
        build.vrItemPrefab.interactObject = card.GetComponent<VRTK.VRTK_InteractableObject>();
    }

    // The tile panel and the building's worker panel float in VR (VRUtil.FloatUI): each the child of its GenericUIVR canvas,
    // off until VR converts it, with no mount point (it floats toward the cell or building shown).
    static void VRFloatingPanels()
    {
        foreach (Component panel in new Component[] { TileInfoUI.inst, GameUI.inst.workerUI })
        {
            var vr = new GameObject(panel.GetType().Name + "VR", typeof(Canvas)).AddComponent<GenericUIVR>();
            (vr.canvas, vr.childRect, vr.enabled) = (vr.GetComponent<Canvas>(), panel.GetComponent<RectTransform>(), false);
            panel.transform.SetParent(vr.transform, false);
        }
    }

    // The main menu's two confirmation dialogs, hidden; the panels a click on a building or a villager opens; the villager
    // prefab with the collider that click hits: the sphere GameUI.WillSelectPerson tests, one radius above the feet. Its
    // model stands in blank, not the villager itself, so that the click finds on it a villager only.
    static void Inspecting(Canvas canvas)
    {
        MainMenuMode menu = Get<MainMenuMode>();
        menu.confirm = Panel(menu, "Confirm", typeof(Assets.Code.UI.Confirmation)).GetComponent<Assets.Code.UI.Confirmation>();
        menu.QuitConfirmation = Panel(menu, "QuitConfirmation", typeof(Assets.Code.UI.Confirmation)).GetComponent<Assets.Code.UI.Confirmation>();
        Get<SeedButtonUI>().confirm = menu.confirm; // the seed buttons ask the menu's dialog
        foreach (Type t in new[] { typeof(WorkerUI), typeof(PersonUI) }) new GameObject(t.Name, t).transform.SetParent(canvas.transform, false);
        WorkerUI worker = Get<WorkerUI>(); // its row of actions holds the building's own button, with its title, text and image
        (worker.generalInteraction = new GameObject("generalInteraction")).transform.SetParent(worker.transform, false);
        Button custom = Part<Button>(worker.generalInteraction.transform, "customButton");
        worker.customButton = custom.gameObject;
        (worker.customButtonTitle, worker.customButtonText) = (Part<TMPro.TextMeshProUGUI>(custom.transform, "Title"), Part<TMPro.TextMeshProUGUI>(custom.transform, "Text"));
        worker.customButtonImage = Part<Image>(custom.transform, "Image");
        (worker.titleText = Part<TMPro.TMP_InputField>(worker.transform, "titleText")).interactable = false; // the building's title: edited once its edit button is pressed
        var villager = Host.MakeAsset(new GameObject("Villager", typeof(Villager), typeof(SphereCollider)));
        Host.MakeBlank(Children(villager, 1)[0]);
        SphereCollider hit = villager.GetComponent<SphereCollider>();
        hit.radius = 0.166f;
        hit.center = new Vector3(0f, hit.radius, 0f);
        Get<World>().personModel = villager.GetComponent<Villager>();
    }

    // The job-priority screen (DecreeUI, key J) on the canvas at the screen's middle: the list of the jobs worked and the list
    // of those switched off side by side, each the content of a scroll view, a card a row under the one before; the windows
    // grow to full size as they open.
    static void Decrees(Transform canvas)
    {
        Get<GameUI>().scaleInCurve = AnimationCurve.Linear(0, 0, 1, 1);
        DecreeUI decrees = Get<DecreeUI>();
        decrees.transform.SetParent(canvas, false);
        decrees.transform.localPosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        RectTransform List(string name, float x)
        {
            var view = new GameObject(name);
            view.transform.SetParent(decrees.transform, false);
            view.transform.localPosition = new Vector3(x, 0, 0);
            var viewport = new GameObject("Viewport");
            viewport.transform.SetParent(view.transform, false);
            var content = new GameObject("Content", typeof(VerticalLayoutGroup), typeof(ContentSizeFitter)).GetComponent<RectTransform>();
            content.SetParent(viewport.transform, false);
            content.sizeDelta = new Vector2(300, 980);
            return content;
        }
        decrees.enabledList = List("Enabled", -250);
        decrees.disabledList = List("Disabled", 250);
        decrees.itemPrefab = Host.MakeAsset(new GameObject("DecreeItem", typeof(DragableDecreeItem), typeof(UnityEngine.EventSystems.EventTrigger))).GetComponent<DragableDecreeItem>();
        decrees.itemPrefab.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 30);
    }

    // The tax rate's panel (its up and down buttons, the rate) and the gold panel: screens with no static inst, in the
    // game's panel that PlayingMode shows while playing and hides in the menus (from the first frame on), with the speed
    // buttons, the tools' panel and the town's name. The gold panel shows its examine button while the pointer is over it;
    // the button opens the details.
    static void TaxAndGold(PlayingMode play, Transform canvas)
    {
        (play.GameUIParent = new GameObject("GameUIParent")).transform.SetParent(canvas, false);
        new GameObject("TaxRateUI", typeof(TaxRateUI), typeof(StaticTooltipHook)).transform.SetParent(play.GameUIParent.transform, false);
        GoldInfo gold = Part<GoldInfo>(play.GameUIParent.transform, "GoldInfo");
        gold.ExamineButton = Part<Button>(gold.transform, "ExamineButton");
        gold.ExamineButton.onClick.AddListener(gold.OnClickedExamine);
        (gold.info = new GameObject("info")).transform.SetParent(gold.transform, false);
        gold.Text = Part<TMPro.TextMeshProUGUI>(gold.info.transform, "Text");
        var hover = gold.gameObject.AddComponent<UnityEngine.EventSystems.EventTrigger>();
        foreach (var (id, call) in new (UnityEngine.EventSystems.EventTriggerType, UnityEngine.Events.UnityAction)[] { (UnityEngine.EventSystems.EventTriggerType.PointerEnter, gold.OnPointerEnter), (UnityEngine.EventSystems.EventTriggerType.PointerExit, gold.OnPointerExit) })
        {
            var entry = new UnityEngine.EventSystems.EventTrigger.Entry { eventID = id };
            entry.callback.AddListener(_ => call());
            hover.triggers.Add(entry);
        }
        foreach (Component c in new Component[] { Get<SpeedControlUI>(), Get<ToolInfo>(), Get<TownNameUI>(), Get<PopulationUI>(), Get<KingdomLog>() }) c.transform.SetParent(play.GameUIParent.transform, false);
    }
    // The panels a click on a building opens beside the worker panel, on the canvas (GameUI hides them as it starts and shows
    // those the building selected has): its construction; its output, with a tile a category; a store's filter (a toggle a
    // kind of goods) and order form (a row a kind: icon, amount wanted, amount stored, -, lock); the destruction crew's; the
    // dock's; the blacksmith's filter; the chamber of war's hazard pay; an army's; a rubble's. The resource bar in the game's
    // panel, the dragon's and the raiders' countdowns under it. The share screen, whose upload button sends the timelapse, and
    // the record screen with its status and record texts, hidden.
    static void BuildingPanels(GameUI ui, Transform canvas, Transform game)
    {
        ui.constructUI = Part<ConstructUI>(canvas, "ConstructUI");
        ui.outputUI = Part<OutputUI>(canvas, "OutputUI");
        Assets.OutputTileUI tiles = ui.outputUI.OutputTileUi = Part<Assets.OutputTileUI>(ui.outputUI.transform, "OutputTileUi");
        tiles.Tiles = Children(tiles.gameObject, (int)Assets.OutputTileUI.InfoTileUiCategory.NumTiles).Select(t => { t.AddComponent<TooltipHook>(); return t.AddComponent<OnOffElement>().gameObject; }).ToArray();
        Toggles(ui.resourceFilterUI = Part<ResourceFilterUI>(canvas, "ResourceFilterUI"), "Wood", "Stone", "Charcoal", "Iron", "Tools", "Armament");
        ui.resourceOrderFormUI = Part<ResourceOrderFormUI>(canvas, "ResourceOrderFormUI");
        GameObject[] line = Children(Host.MakeAsset(new GameObject("OrderLine")), 5);
        foreach (var (i, t) in new[] { (0, typeof(Image)), (1, typeof(TMPro.TMP_InputField)), (2, typeof(TMPro.TextMeshProUGUI)), (4, typeof(Toggle)) }) line[i].AddComponent(t);
        ui.resourceOrderFormUI.orderLinePrefab = line[0].transform.parent;
        ui.destructionCrewUI = Part<DestructionCrewUI>(canvas, "DestructionCrewUI");
        ui.dockUI = Part<DockUI>(canvas, "DockUI");
        Toggles(ui.blacksmithUI = Part<BlacksmithFilterUI>(canvas, "BlacksmithFilterUI"), "Tools", "Armament");
        ChamberOfWarUI war = ui.chamberOfWarUI = Part<ChamberOfWarUI>(canvas, "ChamberOfWarUI");
        war.batchMaterial = (war.hazardPayToggle = Part<Toggle>(war.transform, "hazardPayToggle")).gameObject.AddComponent<BatchMaterial>();
        ui.generalLargeUI = Part<GeneralUILarge>(canvas, "GeneralUILarge");
        ui.rubbleUI = Part<RubbleUI>(canvas, "RubbleUI");
        ui.resourceUI = Part<ResourceUI>(game, "ResourceUI");
        ui.nextDragonUI = Part<NextDragonProgressUI>(ui.resourceUI.transform, "NextDragonProgressUI");
        ui.nextVikingUI = Part<NextVikingProgressUI>(ui.resourceUI.transform, "NextVikingProgressUI");
        AnimatedTimeline share = Part<AnimatedTimeline>(canvas, "ShareUI");
        (ui.ShareUI = share.gameObject).SetActive(false);
        share.buttonText = Part<Text>((share.submitButton = Part<Button>(share.transform, "submitButton")).transform, "Text");
        share.submitButton.onClick.AddListener(share.StartExport);
        (ui.RecordUI = new GameObject("RecordUI")).transform.SetParent(canvas, false);
        foreach (string text in new[] { "status", "record" }) Part<Text>(ui.RecordUI.transform, text);
        ui.RecordUI.SetActive(false);
    }
    // A ResourceToggleButton a kind of goods, the field KindToggleButton of panel, its button labelled with the kind.
    static void Toggles(Component panel, params string[] kinds)
    {
        foreach (string kind in kinds)
        {
            var toggle = Part<ResourceToggleButton>(panel.transform, kind);
            Part<TMPro.TextMeshProUGUI>((toggle.button = Part<Button>(toggle.transform, "button")).transform, "Text").text = kind;
            panel.GetType().GetField(kind + "ToggleButton").SetValue(panel, toggle);
        }
    }
    // The save and load list with its row prefab (the row itself the button that loads or saves) and its three
    // confirmations, the screen that sends a save with a row of its own, and the dialog a save that fails to load opens (send
    // it?): screens with no static inst, in the menus' panel, hidden until shown.
    static void SaveScreens(MainMenuMode menu, Transform canvas)
    {
        (menu.mainMenuUI = new GameObject("mainMenuUI")).transform.SetParent(canvas, false); // the menus' panel
        menu.pauseMenuUI = Panel(menu.mainMenuUI.transform, "pauseMenuUI"); // hidden with the menus as the game plays again
        var list = new GameObject("SaveLoadUI", typeof(Assets.Code.UI.SaveLoadUI)).GetComponent<Assets.Code.UI.SaveLoadUI>();
        list.transform.SetParent(menu.mainMenuUI.transform, false);
        var row = Host.MakeAsset(new GameObject("SaveLoadOption", typeof(Button), typeof(Assets.Code.UI.SaveLoadOption))).GetComponent<Assets.Code.UI.SaveLoadOption>();
        row.clickable = row.GetComponent<Button>();
        (row.deleteButton = new GameObject("deleteButton", typeof(Button)).GetComponent<Button>()).transform.SetParent(row.transform, false);
        row.deleteButton.gameObject.SetActive(false); // shown on the rows of saves (OnDelete)
        list.saveLoadOptionPrefab = row;
        Assets.Code.UI.Confirmation[] asks = new[] { "Load", "Save", "Delete" }.Select(n => Panel(list, "Confirm" + n, typeof(Assets.Code.UI.Confirmation)).GetComponent<Assets.Code.UI.Confirmation>()).ToArray();
        (list.loadConfirmation, list.saveConfirmation, list.deleteConfirmation) = (asks[0], asks[1], asks[2]);
        (menu.saveLoadUI = list).gameObject.SetActive(false);
        var send = new GameObject("SendSaveUI", typeof(SendSave)).GetComponent<SendSave>();
        send.transform.SetParent(menu.mainMenuUI.transform, false);
        (send.option = UnityEngine.Object.Instantiate(row)).transform.SetParent(send.transform, false); // a row as the list's
        (menu.SendSaveUI = send).gameObject.SetActive(false);
        menu.LoadErrorSendSave = Panel(menu.mainMenuUI.transform, "LoadErrorSendSave", typeof(Assets.Code.UI.Confirmation)).GetComponent<Assets.Code.UI.Confirmation>();
    }
    // The great library's research screen: its list with the row it copies for each upgrade (the upgrade's name, its buy
    // button, its cost, its done mark), and the current research (its name, years, progress and cancel) in its own container.
    static void Research()
    {
        ResearchUI research = Get<ResearchUI>();
        research.optionContainer = Part<RectTransform>(research.transform, "optionContainer");
        Transform row = research.upgradeOptionPrefab = Part<RectTransform>(research.optionContainer, "upgradeOption");
        Part<TMPro.TextMeshProUGUI>(row, "Name"); Part<Button>(row, "Buy"); Part<TMPro.TextMeshProUGUI>(row, "Cost"); Part<Image>(row, "Done");
        Transform current = research.currentResearchContainer = Part<RectTransform>(research.transform, "currentResearchContainer");
        (research.currResearchName, research.yearsRemain) = (Part<TMPro.TextMeshProUGUI>(current, "currResearchName"), Part<TMPro.TextMeshProUGUI>(current, "yearsRemain"));
        (research.researchProgress, research.cancelCurrentResearchButton) = (Part<Slider>(current, "researchProgress"), Part<Button>(current, "cancelCurrentResearchButton"));
    }
    // The cell highlighter: a Selector with its four bottom and four top corner pieces.
    static GameObject SelectorPrefab()
    {
        var g = Host.MakeAsset(new GameObject("Selector", typeof(Selector)));
        Selector s = g.GetComponent<Selector>();
        s.bottomCorners = Children(g, 4);
        s.topCorners = Children(g, 4);
        return Host.MakeBlank(g);
    }
    // A troop ship: a slot a soldier (16), a general and an ogre (3 each).
    static GameObject TroopShip(ShipBase.ShipType type)
    {
        var ship = Host.MakeAsset(new GameObject(type.ToString(), typeof(ShipBase), typeof(TroopTransportShip))).GetComponent<TroopTransportShip>();
        ship.GetComponent<ShipBase>().type = type;
        ship.smallSlots = Children(ship.gameObject, 1)[0].transform;
        Children(ship.smallSlots.gameObject, UnitSystem.MaxUnits);
        ship.primarySlot = Children(ship.gameObject, 3).Select(g => g.transform).ToArray();
        ship.bigSlots = Children(ship.gameObject, 3).Select(g => g.transform).ToArray();
        return ship.gameObject;
    }
    // The player's ships and the merchant's: a transport ship and a merchant ship, each with its hold, and a troop
    // transport; the ship buildings launch theirs once built.
    static void Ships(GameState state)
    {
        ShipSystem ships = Get<ShipSystem>();
        ships.merchantShipPrefab = HoldShip(typeof(MerchantShip));
        ships.transportShipPrefab = HoldShip(typeof(Ship));
        ships.troopTransportShipPrefab = TroopShip(ShipBase.ShipType.TroopTransport).transform;
        Get<EffectsMan>().PathMarker = Host.MakeAsset(new GameObject("PathMarker", typeof(CommandPathMarker))).GetComponent<CommandPathMarker>(); // the course a ship is sent on
        foreach (Building b in state.internalPrefabs)
            if (b.GetComponent<TransportShipLaunch>() is TransportShipLaunch launch)
                launch.actualTransformShipPrefab = b.UniqueName == "transportship" ? ships.transportShipPrefab : ships.troopTransportShipPrefab;
    }
    // The merchant's window, on the canvas; its tabs are the transaction panel's, where its buttons are looked up, and hold
    // their rows.
    static void MerchantWindow(GameUI ui)
    {
        MerchantUI merchant = ui.merchantUI = new GameObject("MerchantUI", typeof(MerchantUI)).GetComponent<MerchantUI>();
        merchant.transform.SetParent(ui.MainCanvas.transform, false);
        merchant.transactionRoot = new GameObject("transactionRoot").transform;
        merchant.transactionRoot.SetParent(merchant.transform, false);
        Transform[] tabs = Children(merchant.transactionRoot.gameObject, 3).Select(g => g.transform).ToArray();
        (merchant.buyTab = tabs[0]).name = "buyTab";
        (merchant.sellTab = tabs[1]).name = "sellTab";
        (merchant.specialTab = tabs[2]).name = "specialTab";
        merchant.buyContent = Children(tabs[0].gameObject, 1)[0].transform; // each tab's rows, shown with their tab
        merchant.sellContent = Children(tabs[1].gameObject, 1)[0].transform;
        // The tabs' buttons, one on at a time: at first the buy tab's, and only its tab shown.
        var buttons = new GameObject("TabButtons", typeof(ToggleGroup));
        buttons.transform.SetParent(merchant.transactionRoot, false);
        foreach (string name in new[] { "Buy", "Sell", "Special" })
        {
            var tab = new GameObject(name, typeof(Toggle));
            tab.transform.SetParent(buttons.transform, false);
            tab.GetComponent<Toggle>().group = buttons.GetComponent<ToggleGroup>();
        }
        buttons.transform.Find("Buy").GetComponent<Toggle>().isOn = true;
        tabs[1].gameObject.SetActive(false);
        tabs[2].gameObject.SetActive(false);
        // The ship's progress, shown instead of the trade while it is under way: its text and the error's background.
        (merchant.progressRoot = new GameObject("progressRoot").transform).SetParent(merchant.transform, false);
        merchant.progressText = Part<TMPro.TextMeshProUGUI>(merchant.progressRoot, "progressText");
        merchant.errorbg = new GameObject("errorbg").transform;
        merchant.errorbg.SetParent(merchant.progressRoot, false);
    }
    // The transport ship's window, on the canvas, and its rows: a destination (its dock to pick, then the goods to load or
    // unload, then the button that adds goods, last) and an entry of goods (which, load or unload, how many). Goods are
    // picked by their images: one a kind, blank.
    static void ShipWindow(GameUI ui)
    {
        ShipUI window = ui.shipUI = new GameObject("ShipUI", typeof(ShipUI)).GetComponent<ShipUI>();
        window.transform.SetParent(ui.MainCanvas.transform, false);
        var destination = Host.MakeAsset(new GameObject("Destination", typeof(ShipDestinationUI))).GetComponent<ShipDestinationUI>();
        GameObject[] rows = Children(destination.gameObject, 3);
        GameObject[] header = Children(rows[0], 4);
        (destination.deleteButton, destination.moveUpButton, destination.moveDownButton) = (header[0].AddComponent<Button>(), header[1].AddComponent<Button>(), header[2].AddComponent<Button>());
        destination.destinationDrop = header[3].AddComponent<TMPro.TMP_Dropdown>();
        Part<TMPro.TextMeshProUGUI>(rows[2].AddComponent<Button>().transform, "Text").text = "+";
        rows[2].GetComponent<Button>().onClick.AddPersistentListener(destination, nameof(ShipDestinationUI.AddResourceEntry));
        window.destinationPrefab = destination.transform;
        var entry = Host.MakeBlank(Host.MakeAsset(new GameObject("ResourceEntry", typeof(ResourceEntryUI)))).GetComponent<ResourceEntryUI>();
        entry.loadUnloadDrop = Children(entry.gameObject, 1)[0].AddComponent<TMPro.TMP_Dropdown>();
        entry.loadUnloadDrop.AddOptions(new System.Collections.Generic.List<string> { "Load", "Unload" });
        window.resourceEntryPrefab = entry.transform;
        Get<Player>().resourceTextures = Enumerable.Range(0, (int)FreeResourceType.NumTypes).Select(i => new Sprite { name = ((FreeResourceType)i).ToString() }).ToList();
    }
    // A ship whose hold is a stockpile of nine slots, each a pile of up to 25 of one kind of goods.
    static Transform HoldShip(Type kind)
    {
        var ship = Host.MakeAsset(new GameObject(kind.Name, typeof(ShipBase), kind, typeof(Stockpile)));
        Stockpile hold = ship.GetComponent<Stockpile>();
        hold.StackPositions = Children(ship, 1)[0].transform;
        Children(hold.StackPositions.gameObject, 9);
        Stack pile = Host.MakeAsset(new GameObject("Pile", typeof(Stack))).GetComponent<Stack>();
        pile.maxStackCount = 25;
        hold.stackPrefabs = Enumerable.Repeat(pile, 9).ToArray();
        kind.GetField("stockpile").SetValue(ship.GetComponent(kind), hold);
        return ship.transform;
    }
    // A list the code shows once it holds more than its title and the inactive entry it copies for each item.
    static Transform List(Component owner, string name, out GameObject entry)
    {
        Transform list = new GameObject(name).transform;
        list.SetParent(owner.transform, false);
        new GameObject("Title").transform.SetParent(list, false);
        (entry = new GameObject(name + "Entry")).transform.SetParent(list, false);
        entry.SetActive(false);
        return list;
    }
    // A part of a panel: a child named name holding a T.
    static T Part<T>(Transform parent, string name) where T : Component
    {
        var g = new GameObject(name, typeof(T));
        g.transform.SetParent(parent, false);
        return g.GetComponent<T>();
    }
    // The game's components the code looks for on the scene's objects and prefabs (a blank placeholder holds none of the
    // game's): the waves, the voting panel's chat client and its rows, the population panel's and the log's slide, the log's
    // resize handle and row, the witch hut's notice, the merchant's row, the dragons.
    static void GameParts(GameUI ui)
    {
        WavePlacer waves = Get<WavePlacer>();
        (waves.wavePrefabX, waves.wavePrefabZ) = (Prefab<Wave>("WaveX").transform, Prefab<Wave>("WaveZ").transform);
        StreamerUI streamer = Get<StreamerUI>();
        streamer.gameObject.AddComponent<TwitchIRC>();
        streamer.VoteOptionPrefab = Prefab<VotableUI>("VoteOption").gameObject;
        streamer.VoteOptionPrefab.AddComponent<Toggle>().isOn = true; // on, as each option starts enabled
        streamer.VoteHeadingPrefab = Prefab<VoteHeadingUI>("VoteHeading").gameObject;
        streamer.activeVotePrefab.AddComponent<ActiveVoteUI>();
        Get<PopulationUI>().gameObject.AddComponent<SlideAnim>();
        KingdomLog log = Get<KingdomLog>();
        log.gameObject.AddComponent<SlideAnim>();
        log.NewEntryPrefab = Prefab<KingdomLogEntry>("LogEntry").gameObject;
        Children(log.gameObject, 1)[0].AddComponent<DragResizeHandle>().name = "ResizeHandle";
        Get<World>().witchHutPrefab.issueButtonPrefab = Prefab<InWorldExclamation>("IssueButton").gameObject;
        ui.merchantUI.lineItemPrefab = Prefab<ResourceLineItemUI>("LineItem").transform;
        DragonSpawn dragons = Get<DragonSpawn>();
        (dragons.dragonLevel1Prefab, dragons.dragonLevel2Prefab) = (Prefab<DragonController>("Dragon1").gameObject, Prefab<DragonController>("Dragon2").gameObject);
        foreach (GameObject d in new[] { dragons.dragonLevel1Prefab, dragons.dragonLevel2Prefab }) d.AddComponent<Dragon>();
    }
    static T Prefab<T>(string name) where T : Component => Host.MakeBlank(Host.MakeAsset(new GameObject(name, typeof(T)))).GetComponent<T>();
    static GameObject[] Children(GameObject g, int n) => Enumerable.Range(0, n).Select(i => { var c = new GameObject("Child" + i); c.transform.SetParent(g.transform, false); return c; }).ToArray();

    static T Get<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    static bool IsSceneSingleton(Type t) => typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericType
        && t.GetField("inst", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)?.FieldType == t;

    static readonly string[] First = { "World", "Player", "TerrainGen", "Weather" };
}
