using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// World's map from the main menu's seed; its placement rule (CanPlace, Place) and the player's demolition.
public class WorldTests
{
    static string Map() => string.Join(",", World.inst.GetCellsData().Select(c => $"{c.Type} {c.TreeAmount} {c.fertile} {c.landMassIdx}"));

    [Fact]
    public void TheMainMenusSeedGivesItsMapOfLandWaterAndTrees()
    {
        Program.Start();
        Run("call MainMenuMode.OnClickedNew", "call MainMenuMode.OnClickedRegenSeed 77");
        World w = World.inst;
        Cell[] cells = w.GetCellsData();
        Assert.Contains(cells, c => c.Type == ResourceType.Water && c.landMassIdx == -1);
        Assert.Contains(cells, c => c.Type == ResourceType.None && c.landMassIdx >= 0);
        Assert.Contains(cells, c => c.TreeAmount > 0);
        // Land cells side by side are one landmass.
        Assert.DoesNotContain(cells, c => c.Type != ResourceType.Water && (c.landMassIdx < 0 || new[] { w.GetCellDataClamped(c.x + 1, c.z),
            w.GetCellDataClamped(c.x, c.z + 1) }.Any(n => n.Type != ResourceType.Water && n.landMassIdx != c.landMassIdx)));
        string map = Map();
        Run("call MainMenuMode.OnClickedRegenSeed 78");
        Assert.NotEqual(map, Map());
        Run("call MainMenuMode.OnClickedRegenSeed 77");
        Assert.Equal(map, Map());
    }

    // After the keep is built, a house held over open water, over the keep or on another island is refused; on free
    // land it is placed on its cells; the player's demolish clears them again and leaves the keep.
    [Fact]
    public void AHouseIsPlacedWhereCanPlaceAllowsItAndDemolishedByThePlayer()
    {
        NewGame();
        World w = World.inst;
        Building keep = Place("Town", "keep");
        for (int i = 0; i < 60 && !keep.IsBuilt(); i++) Run("frames 30"); // its stock pays for the house
        Run("key Backspace", "frames 30"); // the camera home: the keep's landmass in focus
        Run("call GameUI.OnShowBuildTabClicked Town", "call BuildUI.OnItemClicked smallhouse");
        Building held = Object.FindObjectsOfType<Building>().Single(b => !b.IsPlaced());
        Cell Open(System.Func<Cell, bool> all) => w.GetCellsData().First(c => Enumerable.Range(-3, 7).All(d => Enumerable.Range(-3, 7)
            .All(e => all(w.GetCellDataClamped(c.x + d, c.z + e)))));
        foreach (var (at, refused) in new[] { (Open(c => c.Type == ResourceType.Water).Center, PlacementValidationResult.CannotBuildOnWater),
            (keep.Center(), PlacementValidationResult.ExistingStructure), (Open(c => c.Type == ResourceType.None && c.landMassIdx >= 0
            && c.landMassIdx != keep.LandMass()).Center, PlacementValidationResult.OutsideOfTerritory) })
        {
            Point(at);
            Run("click");
            Assert.Equal(refused, w.CanPlace(held, false, false));
        }
        Assert.Equal(new[] { keep }, Player.inst.Buildings.ToArray());

        Building house = Place("Town", "smallhouse");
        Assert.Equal("smallhouse", house.UniqueName);
        Cell[] under = w.GetCellsData().Where(c => c.OccupyingStructure.Contains(house)).ToArray();
        Assert.Equal(4, under.Length);
        Run("click 1", "call GameUI.SetCursorModeDemolish"); // a right click stops placing houses
        Point(keep.Center());
        Run("click");
        Point(house.Center());
        Run("click", "frames 2");
        Assert.Equal(new[] { keep }, Player.inst.Buildings.ToArray());
        Assert.All(under, c => Assert.Empty(c.OccupyingStructure));
    }
}
