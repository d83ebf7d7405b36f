/*
 * Every test starts the program afresh, drives its menus through Play's typed commands, then reads
 * Settings, Screen, localized strings or the scene. Settings and language are changed and then
 * read back after a second Start, which must find what was saved in the tests' own data folder.
 * The settings test ends with the screen at 1920x1080 fullscreen, and the later tests rely on
 * that, since the tests run one at a time.
 */
using System.IO;
using System.Linq;
using Assets;
using UnityEngine;
using Xunit;

// The main menu's settings, language and credits, and a new game's name and banner, map editor and creative options.
public class MenuScreensTests
{
    [Fact]
    public void SettingsSavedComeBackOnAFreshStartAndRevertRestoresThem()
    {
        Program.Start();
        // Each press flips a toggle; after the restart, clouds and fullscreen both read false, so
        // both started out on.
        Play.Run("call MainMenuMode.OnClickedShowSettings", "press SettingsMenuUI.ShowClouds", "set SettingsMenuUI.MusicVolume 0.25",
            "set ResolutionManager.ResolutionDropdown 1680 x 1050 (16:10)", "press ResolutionManager.FullscreenToggle", "call SettingsMenuUI.SaveChanges");
        Program.Start();
        Assert.Equal((0.25f, false, 1680, 1050, false), (Settings.inst.MasterMusicVolume, Settings.inst.ShowClouds, Screen.width, Screen.height, Screen.fullScreen));
        // These changes are not saved: clouds flip back on, music goes to 0.5 and the screen to
        // 1920 x 1080 fullscreen, and they take effect at once.
        Play.Run("call MainMenuMode.OnClickedShowSettings", "press SettingsMenuUI.ShowClouds", "set SettingsMenuUI.MusicVolume 0.5",
            "set ResolutionManager.ResolutionDropdown 1920 x 1080 (16:9)", "press ResolutionManager.FullscreenToggle");
        Assert.Equal((true, 1920, true), (Settings.inst.ShowClouds, Screen.width, Screen.fullScreen));
        // RevertChanges returns to the saved values; the height is left unchecked.
        Play.Run("call SettingsMenuUI.RevertChanges");
        Assert.Equal((0.25f, false, 1680, false), (Settings.inst.MasterMusicVolume, Settings.inst.ShowClouds, Screen.width, Screen.fullScreen));
        // The screen the later tests start on: 1920x1080, fullscreen.
        Play.Run("call MainMenuMode.OnClickedShowSettings", "set ResolutionManager.ResolutionDropdown 1920 x 1080 (16:9)", "press ResolutionManager.FullscreenToggle");
    }

    [Fact]
    public void ALanguageButtonChangesTheLocalizedTextsAndTheLanguageComesBackOnAFreshStart()
    {
        Program.Start();
        Play.Run("press ChangeLanguage.languageButton", "press ChangeLanguage.germanButton");
        Program.Start();
        string german = I2.Loc.ScriptLocalization.Settings;
        // English is picked again before the assert, so the later tests start in English even when
        // this assert fails.
        Play.Run("press ChangeLanguage.languageButton", "press ChangeLanguage.englishButton");
        Assert.Equal(("Einstellungen", "Settings"), (german, I2.Loc.ScriptLocalization.Settings));
    }

    [Fact]
    public void TheCreditsShowTheirTranslators()
    {
        Program.Start();
        Play.Run("call MainMenuMode.OnClickedShowCredits");
        GameObject credits = Object.FindObjectOfType<MainMenuMode>().creditsUI;
        // Without includeInactive, GetComponentsInChildren finds only texts on active objects, so
        // the credits must be showing.
        string[] texts = credits.GetComponentsInChildren<TMPro.TMP_Text>().Select(t => t.text).ToArray();
        Assert.True(credits.activeSelf);
        Assert.Contains("German", texts);
        Assert.Contains("Translator DE1", texts);
    }

    [Fact]
    public void ANewGameGetsAPresetNameAndThePickedBanner()
    {
        Program.Start();
        Play.Run("call MainMenuMode.OnClickedNew", "call MainMenuMode.OnClickedStandardMode", "call MainMenuMode.OnClickedEasyMode",
            "call MainMenuMode.OnClickedStartMap", "call PickNameUI.OnPickBanner 2");
        Assert.NotEqual("", TownNameUI.inst.townName);
        // Picking a stock banner leaves usingCustomBanner false until a file is chosen from the
        // custom dropdown.
        Assert.Equal((2, false), (Player.inst.bannerIdx, Player.inst.usingCustomBanner));
        Play.Run("set CustomBannerUI.dropDown banner_reference.png"); // the reference banner the game writes in the banner folder
        Assert.True(Player.inst.usingCustomBanner && Player.inst.customBannerTexture2D != null);
    }

    [Fact]
    public void TheMapEditorsBrushesWorkAsSoonAsItsScreenOpens()
    {
        Program.Start();
        // The stone brush is chosen while the map editor is open, before any map is started; a
        // click on the grid's middle cell must then turn that cell to stone.
        Play.Run("call MainMenuMode.OnClickedNew", "call MainMenuMode.OnClickedCreativeMode", "call MapEdit.SetStone");
        Cell c = World.inst.GetCellData(World.inst.GridWidth / 2, World.inst.GridHeight / 2);
        Play.Point(c.Center);
        Play.Run("click");
        Assert.Equal(ResourceType.Stone, c.Type);
    }

    [Fact]
    public void CreativeOptionsStartAtThePlayersDefaultsAndABrushActsOnce()
    {
        Program.Start();
        Play.Run("call MainMenuMode.OnClickedNew", "call MainMenuMode.OnClickedCreativeMode", "call MainMenuMode.OnClickedRegenSeed 1234",
            "call MainMenuMode.OnClickedStartMap",
            "call MainMenuMode.OnClickedAcceptNameBanner", "frames 30");
        Assert.True(Player.inst.IsCreativeModeOptionOn(Player.CreativeOptions.VillagersEat));
        Assert.False(Player.inst.IsCreativeModeOptionOn(Player.CreativeOptions.BuildForFree));
        Play.Run("call CreativeModeOptions.OnToggleOptions", "press Build for free", "call CreativeModeOptions.OnToggleOptions");
        Assert.True(Player.inst.IsCreativeModeOptionOn(Player.CreativeOptions.BuildForFree));
        Assert.True(Play.Place("Town", "keep") != null); // the pointer stays on its land
        Play.Run("call CreativeModeOptions.SetBrushModeVillager");
        int before = Player.inst.Workers.Count;
        // The villager brush acts where the pointer was left, on the keep's cell; a single click
        // adds five workers, no more.
        Play.Run("click", "frames 5");
        Assert.Equal(before + 5, Player.inst.Workers.Count);
        // The panel GameUI shows and hides is the one that acts.
        Assert.Same(Resources.FindObjectsOfTypeAll<CreativeModeOptions>().Single(), GameUI.inst.creativeModeOptions.GetComponent<CreativeModeOptions>());
    }
}
