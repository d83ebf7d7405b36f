/*
 * The main menu's top-level UI is listed on the screen until a new game starts. Then the keep is
 * placed and awaited for up to 60 runs of 30 frames, and the starting workers must all be on its
 * landmass.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// From the main menu to a new game, the keep placed, the first villagers arrive.
public class PlayTests
{
    [Fact]
    public void NewGamePlacesTheKeepAndTheFirstVillagersArrive()
    {
        Program.Start();
        Assert.Contains("MainMenuMode.topLevelUI", Program.Screen());
        NewGameFromMenu();
        Assert.DoesNotContain("MainMenuMode.topLevelUI", Program.Screen());
        Building keep = Place("Town", "keep");
        Assert.NotNull(keep);
        // Player.inst.keep must be the placed keep's Keep.
        Assert.Same(keep.GetComponent<Keep>(), Player.inst.keep);
        for (int i = 0; i < 60 && !keep.IsBuilt(); i++) Run("frames 30");
        Assert.True(keep.IsBuilt());
        Assert.Equal(Player.inst.StartingWorkers, Player.inst.Workers.Count);
        Assert.All(Enumerable.Range(0, Player.inst.Workers.Count), i => Assert.Equal(keep.LandMass(), Player.inst.Workers.data[i].landMass));
        Assert.Contains(Program.Screen(), t => t.StartsWith("TownNameUI.citySizeLabel: ") && t != "TownNameUI.citySizeLabel: Unpopulated Land");
    }
}
