using System;
using UnityEngine;
using Xunit;
using static Play;

// Issue 22: a happiness building cheers the homes in its radius while it stands; taxes are set with TaxRateUI's buttons.
public class HappinessTests
{
    static void RunUntil(Func<bool> done) { for (int i = 0; i < 60 && !done(); i++) Run("frames 30"); }

    [Fact]
    public void AHomeBesideAGardenIsHappierUntilTheGardenIsDemolished()
    {
        NewGame();
        Building keep = Place("Town", "keep");
        RunUntil(keep.IsBuilt);
        Run("key Backspace", "frames 30");
        Building house = Place("Town", "smallhouse");
        RunUntil(house.IsBuilt);
        Home home = house.GetComponent<Home>();
        int alone = home.GetHappiness();
        Run("call GameUI.OnShowBuildTabClicked Town", "call BuildUI.OnItemClicked garden");
        Point(house.GetCell().Center + new Vector3(-2f, 0f, 0f)); // two cells west of the house
        Run("click");
        Building garden = Player.inst.Buildings[Player.inst.Buildings.Count - 1];
        Assert.Equal("garden", garden.UniqueName);
        RunUntil(garden.IsBuilt);
        Assert.True(home.GetHappiness() > alone);
        Run("call GameUI.SetCursorModeDemolish");
        Point(garden.Center());
        Run("click", "frames 1");
        Assert.Equal(alone, home.GetHappiness());
    }
}
