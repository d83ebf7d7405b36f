using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// Villagers move into a built home, which shows them on its panel; a worked field yields food into storage. Trees marked with the
// chop cursor are felled into the keep's wood; a forester plants trees.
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
        // Selected, the house shows its residents on its panel.
        Point(house.Center());
        Run("click", "frames 5");
        Assert.Contains($"WorkerUI.personDesc: Residents: {home.Residents.Count} / {home.MaxResidents}", Program.Screen());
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
        Weather.inst.SetSeason(Weather.Season.Winter); // fall's end: the crop lies on in the field till summer
        Run("frames 1");
        Assert.Equal(0, Player.inst.GetCurrConsumption(lm).foodRot);
        float before = Food(lm);
        RunUntil(() => Food(lm) == before + crop);
        Assert.Equal(before + crop, Food(lm));
        Assert.Equal(0, field.cropStack.Count());
    }

    // A bare cell takes no chop job; a cell of trees is felled and its logs carried to the keep, shown in the wood count on
    // the top bar. A forester then plants trees on bare cells around it.
    [Fact]
    public void TreesMarkedWithTheChopCursorAreFelledIntoTheKeepAndAForesterPlants()
    {
        NewGame();
        Building keep = KeepBuilt();
        int lm = keep.LandMass();
        World w = World.inst;
        Cell Nearest(Func<Cell, bool> where) => w.GetCellsData().Where(c => c.landMassIdx == lm && !c.Busy && where(c))
            .OrderBy(c => (c.Center - keep.Center()).sqrMagnitude).First();
        Cell trees = Nearest(c => c.TreeAmount > 0), bare = Nearest(c => c.Type == ResourceType.None && c.TreeAmount == 0 && c.OccupyingStructure.Count == 0);
        var cutting = JobSystem.inst.jobs.data[lm].data[(int)JobCategory.WoodCutting];
        int wood = Player.inst.FocusedResources.Get(FreeResourceType.Tree);
        Run("key Alpha3", "call GameUI.SetCursorModeChop"); // the fastest speed
        Point(bare.Center);
        Run("click");
        Assert.Empty(cutting);
        Point(trees.Center);
        Run("click");
        Assert.Single(cutting);
        RunUntil(() => trees.TreeAmount == 0);
        int felled = (int)Player.inst.GetCurrProduction(lm).woodClearCutting;
        Assert.NotEqual(0, felled);
        RunUntil(() => Player.inst.FocusedResources.Get(FreeResourceType.Tree) == wood + felled);
        Assert.Equal(wood + felled, Player.inst.FocusedResources.Get(FreeResourceType.Tree));

        Run("key Escape"); // the chop cursor put away
        Building forester = Place("Industry", "forester");
        Run("click 1");
        RunUntil(forester.IsBuilt);
        Cell[] around = w.GetCellsData().Where(c => Mathff.DistXZ(c.Center, forester.Center()) < forester.GetComponent<Forester>().Radius
            && c.TreeAmount == 0 && TreeGrowth.IsValidForTreePlanting(c)).ToArray();
        RunUntil(() => around.Any(c => c.TreeAmount > 0), 20);
        Assert.Contains(around, c => c.TreeAmount > 0);
    }

    // The food in the landmass's storages, with what was eaten or rotted from them.
    static float Food(int lm)
    {
        Player.Consumption c = Player.inst.GetCurrConsumption(lm);
        return Player.inst.CountResources(lm).Get(FreeResourceType.Wheat) + c.foodPeople + c.foodRot;
    }
}
