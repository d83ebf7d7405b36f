/*
 * Runs the front-end menus as a state machine over the State enum, with one UI panel per state or
 * per pair of states. TransitionTo is the single path between states: it stops world music,
 * records the previous state, shows only the panels for the new state, and then runs that state's
 * setup, such as camera moves, cloud settings, confirmation callbacks or priority music. Button
 * handlers set player options such as creativeMode and difficulty before they call TransitionTo,
 * because the NewMap setup reads creativeMode. Init pauses the player's time scale and Shutdown
 * sets it back to 1. Starting a game from the name and banner screen switches GameState to its
 * playing mode and prepares the world in a fixed sequence.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using I2.Loc;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.Assertions;

using Rand = System.Random;
using Object = UnityEngine.Object;
using Debug = UnityEngine.Debug;

using Assets.Code;
using Assets.Code.UI;

public class MainMenuMode : GameMode
{
    /// <summary>
    /// Uninitialized has no panel. Save and Load share saveLoadUI, and QuitConfirm and ExitConfirm
    /// share QuitConfirmation.
    /// </summary>
    internal enum State
    {
        Uninitialized,
        Menu,
        ChooseMode,
        ChooseDifficulty,
        NewMap,
        NameAndBanner,
        PauseMenu,
        SettingsMenu,
        Save,
        Load,
        QuitConfirm,
        ExitConfirm,
        LoadError,
        SendSave,
        Credits,
        Failure
    }

    /// <summary>
    /// prevState is overwritten on every TransitionTo, so OnClickedClose goes back one step only;
    /// closing twice in a row moves back and forth between the same two states.
    /// </summary>
    State prevState;
    State state;
    
    // Courtesy cell highlighter for mouseover stuff.
    public GameObject CellHighlighterPrefab;
    Selector CellHighlighter;

    public GameObject mainMenuUI;

    public GameObject topLevelUI;
    public GameObject newMapUI;
    public GameObject nameBannerUI;
    public GameObject pauseMenuUI;
    public GameObject chooseDifficultyUI;
    public GameObject chooseModeUI;
    public GameObject settingsUI;
    public GameObject creditsUI;

    public SaveLoadUI saveLoadUI;
    public Confirmation QuitConfirmation;
    public Confirmation LoadErrorSendSave;
    public SendSave SendSaveUI;
    public GameObject failureUI;

    /// <summary>
    /// Ensures the credits prefab is loaded and swapped in only once, however many times Init runs.
    /// </summary>
    bool creditsInited = false;

    // Map-editing UIs
    public GameObject mapEditUI;

    // Confirm action based upon mode (such as Creative)
    public Confirmation confirm;

    static UnityEngine.Events.UnityAction fx;

    internal State GetState() { return state; }

    void Start()
    {
        creditsUI.SetActive(false);
    }

    void Update()
    {
    }

    public override void Init()
    {
        // Ensure our uis are on and the rest are off.
        mainMenuUI.SetActive(true);
        // Stops the player's simulation clock while a menu is up; Shutdown sets it back to 1.
        Player.inst.timeScale = 0f;

        // Only the first Init finds state Uninitialized, because TransitionTo never returns to it;
        // later Init calls keep whatever state was set, such as PauseMenu.
        if (state == State.Uninitialized)
        {
            // Move to play area of world.
            Vector3 pos = World.inst.GetCellData(World.inst.GridWidth / 2, World.inst.GridHeight / 2).Center;
            Cam.inst.SetTrackingPos(pos);
            Cam.inst.dist = 35;

            // Setup the initial ui screen.
            TransitionTo(MainMenuMode.State.Menu);
        }

        // Instantiate new credits
        if (GameState.inst.DoCredits() && !creditsInited)
        {
            // The loaded copy is parented beside the placeholder with worldPositionStays false so
            // it keeps its local layout; replacing the creditsUI reference makes TransitionTo
            // toggle the new panel rather than the destroyed one.
            var go = Instantiate<GameObject>(Resources.Load<GameObject>("CreditsUI-5_22_2018"));
            go.transform.SetParent(creditsUI.transform.parent, false);
            Destroy(creditsUI);
            creditsUI = go.gameObject;
            creditsUI.SetActive(false);
            creditsInited = true;
        }

        base.Init();
    }

    public override void Update(float dt)
    {
        // The camera orbits faster on the name and banner screen, slower on the other screens, and
        // not at all on the NewMap screen.
        if (state == State.NameAndBanner)
            Cam.inst.Rotate(dt * 4f, 0f);
        else if (state != State.NewMap)
            Cam.inst.Rotate(dt * 0.5f, 0f);

        base.Update(dt);
    }

    internal State PreviousState { get { return prevState; } }

    public override void Shutdown()
    {
        Assets.TimeManager.inst.ReturnToPlaySpeed();

        // Reset timescale in this mode just in case.
        Player.inst.timeScale = 1f;

        mainMenuUI.SetActive(false);

        base.Shutdown();
    }

    /// <summary>
    /// Every panel is switched off or on again on each call, so after it returns only the panels
    /// for newState are visible; mapEditUI is hidden first and turned back on only for NewMap in
    /// creative mode.
    /// </summary>
    internal void TransitionTo(State newState)
    {
        //  Stop music when UI state changes.
        MusicSystem.inst.StopWorldSpecificMusic();
        mapEditUI.SetActive(false);

        prevState = state;
        state = newState;

        topLevelUI.SetActive(state == State.Menu);
        newMapUI.SetActive(state == State.NewMap);
        nameBannerUI.SetActive(state == State.NameAndBanner);
        pauseMenuUI.SetActive(state == State.PauseMenu);
        chooseDifficultyUI.SetActive(state == State.ChooseDifficulty);
        chooseModeUI.SetActive(state == State.ChooseMode);
        settingsUI.SetActive(state == State.SettingsMenu);
        saveLoadUI.gameObject.SetActive(state == State.Save || state == State.Load);
        QuitConfirmation.gameObject.SetActive(state == State.QuitConfirm || state == State.ExitConfirm);
        LoadErrorSendSave.gameObject.SetActive(state == State.LoadError);
        SendSaveUI.gameObject.SetActive(state == State.SendSave);
        creditsUI.SetActive(state == State.Credits);
        failureUI.SetActive(state == State.Failure);

        if (state == State.Menu)
        {
            Vector3 pos = World.inst.GetCellData(World.inst.GridWidth / 2, World.inst.GridHeight / 2).Center;
            Cam.inst.SetDesiredTrackingPos(pos);
            Cam.inst.SetDist(35f);
            Cam.inst.SetPhi(40);
            SpeedControlUI.inst.SetSpeed(1, true);
        }
        else if (state == State.NewMap)
        {
            Cam.inst.desiredDist = 40;
            Cam.inst.desiredPhi = 45;
            // Sets cloud thresholds, cloud frequency and the summer season for the new-map
            // preview.
            CloudSystem.inst.threshold1 = 0.6f;
            CloudSystem.inst.threshold2 = 0.8f;
            CloudSystem.inst.BaseFreq = 4.5f;
            Weather.inst.SetSeason(Weather.Season.Summer);

            if (Player.inst.creativeMode) { mapEditUI.SetActive(true); }
        }
        else if (state == State.PauseMenu) { }
        else if (state == State.Save)
            saveLoadUI.SetupSaveUI();
        else if (state == State.Load)
            saveLoadUI.SetupLoadUI();
        else if (state == State.QuitConfirm)
            QuitConfirmation.ShowConfirmation(BackToMainMenuSave, BackToMainMenu);
        else if (state == State.ExitConfirm)
            QuitConfirmation.ShowConfirmation(ExitGameSave, ExitGame);
        else if (state == State.LoadError)
            LoadErrorSendSave.ShowConfirmation(OnClickedSendSaveToDev, BackToMainMenu);
        else if (state == State.SendSave)
            SendSaveUI.SetupSendSaveUI();
        else if (state == State.Credits)
            MusicSystem.inst.PlayPriorityTrack(SfxSystem.inst.PlayFromBank("CreditsMusic", Camera.main.transform.position), false);
        else if (state == State.Failure)
            MusicSystem.inst.PlayPriorityTrack(SfxSystem.inst.PlayFromBank("GameOver", Camera.main.transform.position), true);
    }

    public void OnClickedStandardMode()
    {
        TransitionTo(State.ChooseDifficulty);
        SfxSystem.PlayUiSelect();
    }

    public void OnClickedNew()
    {
        TransitionTo(State.ChooseMode);
        SfxSystem.PlayUiSelect();
    }

    public void OnClickedPeacefulMode()
    {
        // Each mode handler sets creativeMode and difficulty before the transition, because
        // TransitionTo reads creativeMode to decide whether to show mapEditUI; Creative mode uses
        // Easy difficulty.
        Player.inst.creativeMode = false;
        Player.inst.difficulty = Player.Difficulty.Peaceful;
        TransitionTo(State.NewMap);
        SfxSystem.PlayUiSelect();
    }

    public void OnClickedCreativeMode()
    {
        Player.inst.creativeMode = true;
        Player.inst.difficulty = Player.Difficulty.Easy;
        TransitionTo(State.NewMap);
        SfxSystem.PlayUiSelect();
    }

    public void OnClickedEasyMode()
    {
        Player.inst.creativeMode = false;
        Player.inst.difficulty = Player.Difficulty.Easy;
        TransitionTo(State.NewMap);
        SfxSystem.PlayUiSelect();
    }

    public void OnClickedHardMode()
    {
        Player.inst.creativeMode = false;
        Player.inst.difficulty = Player.Difficulty.Hard;
        TransitionTo(State.NewMap);
        SfxSystem.PlayUiSelect();
    }

    public void OnClickedAcceptNameBanner()
    {
        nameBannerUI.SetActive(false);
        // Switches GameState to its playing mode and then prepares the world in this order: land
        // mass ids, valid start landmasses, initial path costs, timelapse, player reset and AI
        // base building.
        GameState gs = GetComponent<GameState>();

        gs.SetNewMode(gs.playingMode);
        Assets.TimeManager.inst.ReturnToPlaySpeed();

        Cam.inst.desiredDist = 18f;
        Cam.inst.desiredTheta = 25f;

        MusicSystem.inst.PlayIntro();

        TownNameUI.inst.Reset();
        World.inst.GenerateLandMassIds(true);
        World.inst.FindValidStartLandmasses();
        World.inst.SetupInitialPathCosts();
        World.inst.StartTimelapse();
        Player.inst.Reset();

        AIBrainsContainer.inst.BeginBaseBuilding();
    }

    public void OnClickedStartMap()
    {
        SfxSystem.PlayUiSelect();

        // Validation runs only for a creative map that has been edited; other maps go straight to
        // the name and banner screen.
        if (Player.inst.creativeMode && mapEditUI.GetComponent<MapEdit>().dirty)
        {
            MapEdit.Validation val = mapEditUI.GetComponent<MapEdit>().Validate();

            if (val != MapEdit.Validation.NoError)
            {
                // Points the confirm dialog's localized text at the bad-map term through a fixed
                // child path, so this depends on the dialog's hierarchy. Accepting continues
                // despite the error, and cancelling stays on the map screen.
                confirm.transform.GetChild(1).GetChild(0).GetComponent<Localize>().Term = "Creative Mode Edit Bad Map";
                confirm.ShowConfirmation(() => { TransitionTo(State.NameAndBanner); SfxSystem.PlayUiSelect(); }, () => { });
            }
            else
                TransitionTo(State.NameAndBanner);
        }
        else
            TransitionTo(State.NameAndBanner);
    }

    public void OnClickedReturnToGame()
    {
        // Switches GameState back to its playing mode without calling TransitionTo, so state keeps
        // its last value.
        GameState gs = GetComponent<GameState>();
        gs.SetNewMode(gs.playingMode);
        Assets.TimeManager.inst.ReturnToPlaySpeed();
        SfxSystem.PlayUiCancel();
    }

    public void OnClickedReturnToMainMenu()
    {
        TransitionTo(State.QuitConfirm);
        SfxSystem.PlayUiCancel();
    }

    public void OnClickedReturnToMainMenuFromFailure()
    {
        TransitionTo(State.Menu);
        SfxSystem.PlayUiCancel();
        // Seed 0 is used here, in BackToMainMenu and in both load-error handlers to regenerate the
        // world.
        World.inst.Generate(0);
    }

    void ExitGameSave()
    {
        // Saves with an empty name and passes ExitGame as the callback, so quitting follows the
        // save instead of happening alongside it.
        LoadSave.Save(string.Empty, ExitGame);
    }

    void ExitGame()
    {
        Quit();
    }

    void BackToMainMenuSave()
    {
        LoadSave.Save(string.Empty, BackToMainMenu);
    }

    void BackToMainMenu()
    {
        TransitionTo(State.Menu);

        World.inst.Generate(0);
        // Regenerates the world with seed 0 and resets the player after showing the top-level
        // menu.
        Player.inst.Reset();
    }

    public void OnExitFromGame()
    {
        TransitionTo(State.ExitConfirm);
    }

    //  Called from ConfirmSendSave panel.
    public void OnLoadErrorSend(bool sendSave)
    {
        World.inst.Generate(0);
    }

    /// <summary>
    /// Same world reset as OnLoadErrorSend, but it also plays the cancel sound.
    /// </summary>
    public void OnLoadErrorDontSend(bool sendSave)
    {
        World.inst.Generate(0);
        SfxSystem.PlayUiCancel();
    }

    public void OnClickedSendSaveToDev()
    {
        TransitionTo(State.SendSave);

       SfxSystem.PlayUiSelect();
    }

    public void OnClickedBackToTopLevel()
    {
        TransitionTo(State.Menu);
        SfxSystem.PlayUiCancel();
    }

    public void OnClickedBackToModeSelect()
    {
        TransitionTo(State.ChooseMode);
        SfxSystem.PlayUiCancel();
    }

    public void OnClickedBackToDifficultySelect()
    {
        // Creative mode skips the difficulty screen, so going back from the map screen leads to
        // mode selection.
        if (Player.inst.creativeMode) { TransitionTo(State.ChooseMode); }
        else { TransitionTo(State.ChooseDifficulty); }
        SfxSystem.PlayUiCancel();
    }

    public void OnClickedBackToMapSelect()
    {
        TransitionTo(State.NewMap);
        SfxSystem.PlayUiCancel();
    }

    public void OnClickedShowSettings()
    {
        SfxSystem.PlayUiSelect();
        TransitionTo(State.SettingsMenu);
    }

    public void OnClickedShowCredits()
    {
        SfxSystem.PlayUiSelect();
        // When DoCredits is false only the select sound plays, and the state stays the same.
        if (GameState.inst.DoCredits())
            TransitionTo(State.Credits);
    }

    public void OnClickedClose()
    {
        TransitionTo(prevState);
    }

    public void OnClickedLoad()
    {
        TransitionTo(State.Load);
        SfxSystem.PlayUiSelect();
    }

    public void OnClickedSave()
    {
        TransitionTo(State.Save);
        SfxSystem.PlayUiSelect();
    }

    /// <summary>
    /// Each of these four handlers passes a fixed URL to Process.Start, which opens it with the
    /// system's default handler, and then plays the select sound.
    /// </summary>
    public void OnClickedMelsatix()
    {
        System.Diagnostics.Process.Start("http://twitter.com/example_dev_one");
        SfxSystem.PlayUiSelect();
    }

    public void OnClickedGarnono()
    {
        System.Diagnostics.Process.Start("https://twitter.com/example_dev_two");
        SfxSystem.PlayUiSelect();
    }

    public void OnClickedLorveza()
    {
        System.Diagnostics.Process.Start("https://twitter.com/example_dev_three");
        SfxSystem.PlayUiSelect();
    }

    public void OnClickedGartatia()
    {
        System.Diagnostics.Process.Start("https://twitter.com/example_dev_four");
        SfxSystem.PlayUiSelect();
    }

    public void OnClickedRegenSeed(int seed)
    {
        // Regenerates the world from the given seed and snaps the camera to the new grid center.
        World.inst.Generate(seed);
        Vector3 pos = World.inst.GetCellData(World.inst.GridWidth / 2, World.inst.GridHeight / 2).Center;
        Cam.inst.SetTrackingPos(pos);
        SfxSystem.PlayUiSelect();
    }

    public void OnClickedQuit()
    {
        Quit();
    }

    public void Quit()
    {
        // Application.Quit has no effect in the Unity editor, only in a built player.
        Application.Quit();
    }
}
