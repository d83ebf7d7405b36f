using System;
using UnityEngine;
using Xunit;
using static Play;

// A happiness building cheers the homes in its radius while it stands; taxes are set with TaxRateUI's buttons.
public class HappinessTests
{
    [Fact]
    public void AHomeBesideAGardenIsHappierUntilTheGardenIsDemolished()
    {
        NewGame();
        Building keep = KeepBuilt();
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
        Point(garden.Center());
        Run("click"); // selected, the garden's overlay tints the cells it reaches
        Assert.True(TerrainGen.inst.GetOverlayPixelColor(house.GetCell().x, house.GetCell().z).a > 0f);
        Run("call GameUI.SetCursorModeDemolish");
        Point(garden.Center());
        Run("click", "frames 1");
        Assert.Equal(alone, home.GetHappiness());
    }

    // The rate's buttons work once the focused landmass has a throne room; the gold panel opens on examine.
    [Fact]
    public void TaxRateUIsButtonsRaiseAndLowerTheRateAndGoldInfoShowsTheGold()
    {
        NewCreativeGame();
        Building keep = Place("Town", "keep");
        RunUntil(keep.IsBuilt);
        int lm = keep.LandMass();
        Run("key Backspace", "frames 30");
        foreach (string brush in new[] { "Wood", "Stone", "Stone" }) // a pile of 100 a click, beside the keep
        {
            Run("call CreativeModeOptions.SetBrushMode" + brush);
            Point(keep.Center() + new Vector3(0f, 0f, -3f));
            Run("click");
        }
        Run("call CreativeModeOptions.HideOptions", "frames 30");
        Assert.NotNull(Place("Castle", "throneroom"));
        Run("frames 2", "press TaxRateUI.increase");
        Assert.Equal(1.5f, Player.inst.GetTaxRate(lm));
        Assert.Contains("TaxRateUI.taxRateTxt: 15%", Program.Screen());
        Run("press TaxRateUI.decrease", "press TaxRateUI.decrease");
        Assert.Equal(0.5f, Player.inst.GetTaxRate(lm));
        Run("hover GoldInfo", "press GoldInfo.ExamineButton");
        Assert.Contains(Program.Screen(), t => t.StartsWith("GoldInfo.Text: ") && t.Contains("Taxes: 0"));
    }
}
