using System;
using UnityEngine;
using Xunit;
using static Play;

// Issue 8: villagers move into a built home; a worked field yields food into storage.
public class HomesAndFarmsTests
{
    static void RunUntil(Func<bool> done) { for (int i = 0; i < 60 && !done(); i++) Run("frames 30"); }

    // A new game with its keep built and the camera brought home to it (its landmass in focus).
    static Building Keep()
    {
        NewGame();
        Building keep = Place("Town", "keep");
        RunUntil(keep.IsBuilt);
        Run("key Backspace", "frames 30");
        return keep;
    }

    [Fact]
    public void HomelessVillagersMoveIntoABuiltHome()
    {
        Keep();
        int homeless = Player.inst.Homeless.Count;
        Assert.NotEqual(0, homeless);
        Building house = Place("Town", "smallhouse");
        RunUntil(house.IsBuilt);
        Home home = house.GetComponent<Home>();
        Assert.Contains(home, Player.inst.Residentials);
        Assert.Equal(Math.Min(home.MaxResidents, homeless), home.Residents.Count);
        Assert.All(home.Residents, v => Assert.Same(home, v.Residence));
        Assert.Equal(homeless - home.Residents.Count, Player.inst.Homeless.Count);
    }
}
