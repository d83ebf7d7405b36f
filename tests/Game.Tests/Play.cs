using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A player's hands: the start's typed commands on the start's own scene.
public static class Play
{
    // The tests' saves and settings go to a folder of their own.
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void DataFolder() => System.Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH",
        System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests-" + System.Environment.ProcessId));

    public static void Run(params string[] commands) { foreach (string c in commands) Program.Execute(c); }
    // Runs frames, 30 at a time, until done, at most n times.
    public static void RunUntil(System.Func<bool> done, int n = 60) { for (int i = 0; i < n && !done(); i++) Run("frames 30"); }

    // A new game from the start's main menu: standard mode, easy, the map of seed 1234, the name and banner.
    public static void NewGame()
    {
        Program.Start();
        NewGameFromMenu();
    }
    // A new creative game on the map of seed 1234.
    public static void NewCreativeGame()
    {
        Program.Start();
        Run("call MainMenuMode.OnClickedNew", "call MainMenuMode.OnClickedCreativeMode", "call MainMenuMode.OnClickedRegenSeed 1234",
            "call MainMenuMode.OnClickedStartMap", "call MainMenuMode.OnClickedAcceptNameBanner", "frames 90");
    }
    // The keep placed in the game begun and built, the camera brought home to it (its landmass in focus).
    public static Building KeepBuilt()
    {
        Building keep = Place("Town", "keep");
        RunUntil(keep.IsBuilt);
        Run("key Backspace", "frames 30");
        return keep;
    }
    // A new map of seed 1234 with one rival added on the new-map screen (then the given commands there); the rival.
    public static AIKingdom NewMapWithARival(params string[] onNewMap)
    {
        Program.Start();
        Run("call MainMenuMode.OnClickedNew", "call MainMenuMode.OnClickedStandardMode", "call MainMenuMode.OnClickedEasyMode",
            "call MainMenuMode.OnClickedRegenSeed 1234", "press RivalKingdomSettingsUI.addRivalButton");
        Run(onNewMap);
        Run("call MainMenuMode.OnClickedStartMap", "call MainMenuMode.OnClickedAcceptNameBanner", "frames 90");
        return Assert.Single(AIBrainsContainer.inst.AIs);
    }
    // The last moments of the season, of that length, run out: the next season begins.
    public static void SeasonEnds(Weather.Season season, float length)
    {
        Weather.inst.SetSeason(season);
        Weather.inst.SeasonTime = length - 0.1f;
        Run("frames 5");
    }
    // The last weeks of winter run out: spring, a new year.
    public static void YearTurns() => SeasonEnds(Weather.Season.Winter, Weather.inst.WinterTimeEasy);
    public static void NewGameFromMenu()
    {
        Run("call MainMenuMode.OnClickedNew", "call MainMenuMode.OnClickedStandardMode", "call MainMenuMode.OnClickedEasyMode",
            "call MainMenuMode.OnClickedRegenSeed 1234", "call MainMenuMode.OnClickedStartMap",
            "call MainMenuMode.OnClickedAcceptNameBanner", "frames 90");
    }

    // Points the mouse at a world position, as the player moves it there.
    public static void Point(Vector3 world)
    {
        Vector3 s = Camera.main.WorldToScreenPoint(world);
        Run($"mouse {s.x} {s.y}", "frames 10");
    }

    // Picks a building from the build menu and clicks land cells from the middle of the map outwards until one takes
    // it; the building placed, or null.
    public static Building Place(string tab, string uniqueName)
    {
        Run("call GameUI.OnShowBuildTabClicked " + tab, "call BuildUI.OnItemClicked " + uniqueName);
        World w = World.inst;
        int before = Player.inst.Buildings.Count;
        var cells = Enumerable.Range(0, w.GridWidth * w.GridHeight).Select(i => w.GetCellData(i % w.GridWidth, i / w.GridWidth))
            .Where(c => c.x % 4 == 0 && c.z % 4 == 0 && Enumerable.Range(-2, 5).All(d => Enumerable.Range(-2, 5)
                .All(e => w.GetCellDataClamped(c.x + d, c.z + e).Type == ResourceType.None)))
            .OrderBy(c => (c.x - w.GridWidth / 2) * (c.x - w.GridWidth / 2) + (c.z - w.GridHeight / 2) * (c.z - w.GridHeight / 2));
        foreach (Cell c in cells.Take(40))
        {
            Point(c.Center);
            Run("click");
            if (Player.inst.Buildings.Count > before) return Player.inst.Buildings[Player.inst.Buildings.Count - 1];
        }
        return null;
    }
}
