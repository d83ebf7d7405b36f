using System;
using UnityEngine;
using Xunit;
using static Play;

// Issue 8: villagers move into a built home; a worked field yields food into storage.
public class HomesAndFarmsTests
{
    [Fact]
    public void HomelessVillagersMoveIntoABuiltHome()
    {
        NewGame();
        KeepBuilt();
        int homeless = Player.inst.Homeless.Count;
        Assert.NotEqual(0, homeless);
        Building house = Place("Town", "smallhouse");
        Home home = house.GetComponent<Home>();
        Run("frames 60");
        Assert.Empty(home.Residents); // nobody moves into a building site
        RunUntil(house.IsBuilt);
        Assert.Contains(home, Player.inst.Residentials);
        Assert.Equal(Math.Min(home.MaxResidents, homeless), home.Residents.Count);
        Assert.All(home.Residents, v => Assert.Same(home, v.Residence));
        Assert.Equal(homeless - home.Residents.Count, Player.inst.Homeless.Count);
    }

    [Fact]
    public void AWorkedFieldYieldsItsCropIntoStorage()
    {
        NewGame();
        int lm = KeepBuilt().LandMass();
        Building farm = Place("Food", "farm"), pile = Place("Town", "smallstockpile");
        RunUntil(() => farm.IsBuilt() && pile.IsBuilt());
        Weather.inst.SetSeason(Weather.Season.Summer);
        Run("frames 900"); // the farmers work the field through 30 s of summer
        Weather.inst.SetSeason(Weather.Season.Fall);
        Run("frames 1");
        Field field = farm.GetComponent<Field>();
        int crop = field.cropStack.Count();
        Assert.NotEqual(0, crop);
        Assert.Equal(crop, Player.inst.GetCurrProduction(lm).foodFarm);
        float before = Food(lm);
        RunUntil(() => Food(lm) == before + crop);
        Assert.Equal(before + crop, Food(lm));
        Assert.Equal(0, field.cropStack.Count());
    }

    // The food in the landmass's storages, with what was eaten or rotted from them.
    static float Food(int lm)
    {
        Player.Consumption c = Player.inst.GetCurrConsumption(lm);
        return Player.inst.CountResources(lm).Get(FreeResourceType.Wheat) + c.foodPeople + c.foodRot;
    }
}
