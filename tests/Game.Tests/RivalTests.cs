using System.Linq;
using Xunit;
using static Play;

// Issue 10: rival AI kingdoms. A rival added on the new-map screen takes a landmass of its own, places its keep there and
// then grows its town on it.
public class RivalTests
{
    [Fact]
    public void ARivalAddedOnTheNewMapScreenPlacesItsKeepThenMoreBuildingsOnItsOwnLandmass()
    {
        Program.Start();
        Run("call MainMenuMode.OnClickedNew", "call MainMenuMode.OnClickedStandardMode", "call MainMenuMode.OnClickedEasyMode",
            "call MainMenuMode.OnClickedRegenSeed 1234");
        RivalKingdomSettingsUI.inst.addRivalButton.onClick.Invoke();
        Run("call MainMenuMode.OnClickedStartMap", "call MainMenuMode.OnClickedAcceptNameBanner", "frames 90");
        AIKingdom ai = Assert.Single(AIBrainsContainer.inst.AIs);
        int lm = ai.Layout.LandMass;
        Assert.Same(ai.LandmassOwner, World.GetLandmassOwner(lm));
        Assert.Equal(RivalKingdomSettingsUI.inst.allRivalNames[RivalKingdomSettingsUI.inst.rivalItems[0].rivalCode], Player.inst.LandMassNames[lm]);
        Assert.Equal("keep", Player.inst.Buildings[0].UniqueName); // the keep first, then its roads and a house
        for (int i = 0; i < 40 && !Player.inst.Buildings.Any(b => b.UniqueName == "smallhouse" && b.IsBuilt()); i++) Run("frames 60");
        Assert.Contains(Player.inst.Buildings, b => b.UniqueName == "smallhouse" && b.IsBuilt());
        Assert.All(Player.inst.Buildings, b => Assert.Equal(lm, b.LandMass()));
    }
}
