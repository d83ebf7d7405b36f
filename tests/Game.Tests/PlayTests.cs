using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game's jobs as a player reaches them: through the start's scene and its typed commands.
public class PlayTests
{
    static void Run(params string[] commands) { foreach (string c in commands) Program.Execute(c); }

    // A new game from the main menu: standard mode, easy, the map of seed 1234, the name and banner.
    static void NewGame()
    {
        Program.Start();
        Run("call MainMenuMode.OnClickedNew", "call MainMenuMode.OnClickedStandardMode", "call MainMenuMode.OnClickedEasyMode",
            "call MainMenuMode.OnClickedRegenSeed 1234", "call MainMenuMode.OnClickedStartMap", "call MainMenuMode.OnClickedAcceptNameBanner", "frames 90");
    }

    // Points the mouse at a world position, as the player moves it there.
    static void Point(Vector3 world)
    {
        Vector3 s = Camera.main.WorldToScreenPoint(world);
        Run($"mouse {s.x} {s.y}", "frames 10");
    }

    // The keep goes on free land: the player tries land cells from the middle of the map outwards until one takes it.
    static Keep PlaceKeep()
    {
        Run("call GameUI.OnShowBuildTabClicked Town", "call BuildUI.OnItemClicked keep");
        World w = World.inst;
        var cells = Enumerable.Range(0, w.GridWidth * w.GridHeight).Select(i => w.GetCellData(i % w.GridWidth, i / w.GridWidth))
            .Where(c => c.x % 4 == 0 && c.z % 4 == 0 && Enumerable.Range(-2, 5).All(d => Enumerable.Range(-2, 5)
                .All(e => w.GetCellDataClamped(c.x + d, c.z + e).Type == ResourceType.None)))
            .OrderBy(c => (c.x - w.GridWidth / 2) * (c.x - w.GridWidth / 2) + (c.z - w.GridHeight / 2) * (c.z - w.GridHeight / 2));
        foreach (Cell c in cells.Take(40))
        {
            Point(c.Center);
            Run("click");
            if (Player.inst.keep) return Player.inst.keep;
        }
        return null;
    }

    [Fact]
    public void NewGamePlacesTheKeepAndTheFirstVillagersArrive()
    {
        NewGame();
        Keep keep = PlaceKeep();
        Assert.NotNull(keep);
        for (int i = 0; i < 60 && !keep.GetComponent<Building>().IsBuilt(); i++) Run("frames 30");
        Assert.True(keep.GetComponent<Building>().IsBuilt());
        Assert.Equal(Player.inst.StartingWorkers, Player.inst.Workers.Count);
        int landMass = keep.GetComponent<Building>().LandMass();
        Assert.All(Enumerable.Range(0, Player.inst.Workers.Count), i => Assert.Equal(landMass, Player.inst.Workers.data[i].landMass));
        Assert.Contains(Program.Screen(), t => t.StartsWith("TownNameUI.citySizeLabel: ") && t != "TownNameUI.citySizeLabel: Unpopulated Land");
    }
}
