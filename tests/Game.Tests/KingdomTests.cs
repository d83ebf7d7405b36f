using System.Collections.Generic;
using System.Linq;
using Assets.Code;
using Xunit;
using static Play;

// The kingdom's registry. The keep brings the starting stock onto its landmass; a home the player places,
// sees built and demolishes reaches the listeners and the per-landmass lists, and its residents end homeless.
public class KingdomTests
{
    [Fact]
    public void KeepBringsTheStartingStockAndAHomePlacedThenDemolishedReachesTheListenersAndLists()
    {
        NewGame();
        Building keep = Place("Town", "keep");
        Run("frames 1"); // the ledgers count once a frame
        int lm = keep.LandMass();
        Player p = Player.inst;
        ResourceAmount stock = p.resourcesPerLandmass[lm];
        Assert.Equal(p.StartingResources.Get(FreeResourceType.Wheat), stock.Get(FreeResourceType.Wheat) + (int)p.GetCurrConsumption(lm).foodPeople);
        Assert.Equal(12, stock.Get(FreeResourceType.Tree));
        Assert.Equal(stock.Get(FreeResourceType.Tree), p.TotalPlayerResources().Get(FreeResourceType.Tree));

        var heard = new List<(Building, bool)>();
        p.ListenForBuildingAddRemoveAny((s, e) => heard.Add((e.targetBuilding, e.added)));
        Run("call Assets.TimeManager.SetPlay3", "key Backspace", "frames 30"); // the camera home to the keep: its landmass in focus
        Building house = Place("Town", "smallhouse");
        Run("frames 1"); // the registry takes it in the frame after its placement
        Assert.Equal(new[] { (house, true) }, heard);
        Assert.True(p.GetBuildingListForLandMass(lm).Contains(house));
        Assert.True(p.GetBuildingListForLandMass(lm, "smallhouse".GetHashCode()).Contains(house));
        Assert.True(p.DoesAnyBuildingHaveUniqueNameOnPlayerLandMass("smallhouse"));
        for (int i = 0; i < 60 && !house.IsBuilt(); i++) Run("frames 30");
        Home home = house.GetComponent<Home>();
        List<Villager> residents = home.Residents.ToList();
        Assert.NotEmpty(residents);

        Run("call GameUI.SetCursorModeDemolish");
        Point(house.Center());
        Run("click", "frames 1");
        Assert.Equal(new[] { (house, true), (house, false) }, heard);
        Assert.DoesNotContain(house, p.Buildings);
        Assert.False(p.GetBuildingListForLandMass(lm).Contains(house));
        Assert.False(p.DoesAnyBuildingHaveUniqueNameOnPlayerLandMass("smallhouse"));
        Assert.True(p.GetBuildingListForLandMass(lm).Contains(keep));
        Assert.DoesNotContain(home, p.Residentials);
        Assert.All(residents, v => { Assert.Null(v.Residence); Assert.Contains(v, p.Homeless); });
        // The wood it was built of lies in a pile where it stood, back in the landmass's stock once the keep's gatherers
        // have carried what they claimed of it home.
        for (int i = 0; i < 20 && p.resourcesPerLandmass[lm].Get(FreeResourceType.Tree) != 12; i++) Run("frames 30");
        Assert.Equal(12, p.resourcesPerLandmass[lm].Get(FreeResourceType.Tree));
    }

    // Back to the main menu without saving and a new game: the kingdom starts afresh, with one keep, its first villagers and stock.
    [Fact]
    public void ANewGameAfterAGameStartsTheKingdomAfresh()
    {
        NewGame();
        Place("Town", "keep");
        Run("frames 30", "call PlayingMode.OnClickedMenu", "call MainMenuMode.OnClickedReturnToMainMenu");
        GameState.inst.mainMenuMode.QuitConfirmation.noButton.onClick.Invoke(); // back without saving
        NewGameFromMenu();
        Player p = Player.inst;
        Assert.Empty(p.Buildings);
        Assert.Equal(0, p.Workers.Count);
        Building keep = Place("Town", "keep");
        Run("frames 1");
        Assert.Equal(new[] { keep }, p.Buildings);
        Assert.Equal(p.StartingWorkers, p.Workers.Count);
        Assert.Equal(12, p.resourcesPerLandmass[keep.LandMass()].Get(FreeResourceType.Tree));
        Assert.Equal(12, p.TotalPlayerResources().Get(FreeResourceType.Tree));
    }
}
