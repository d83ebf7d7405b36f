using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// A great library's research screen, opened by its worker panel's button.
public class ResearchTests
{
    // The library's Research button opens the screen, a row for each upgrade with its cost; the upgrade bought is shown with
    // its years while it runs, and once done its row shows done, with no buy button left to buy it again.
    [Fact]
    public void TheLibrarysButtonOpensItsResearchAndAnUpgradeDoneCannotBeBoughtAgain()
    {
        NewCreativeGame();
        Run("call CreativeModeOptions.OnToggleOptions", "press Build for free", "call CreativeModeOptions.OnToggleOptions");
        Place("Town", "keep");
        Place("Castle", "throneroom"); // where the gold is kept
        Building library = Place("Town", "greatlibrary");
        Run("click 1", "frames 5", "call CreativeModeOptions.AddGold", "call CreativeModeOptions.AddGold");
        Point(library.Center());
        Run("click", "frames 1", "press Research");
        Transform[] rows = Enumerable.Range(0, 5).Select(i => ResearchUI.inst.optionContainer.GetChild(i + 1)).ToArray();
        Assert.Equal(new[] { "Better Bread Ovens 300", "Improved Construction 400", "Stronger Sails 300", "Armor Piercing Arrows 500", "Armor Piercing Ballistas 500" },
            rows.Select(r => r.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text + " " + r.GetChild(2).GetComponent<TMPro.TextMeshProUGUI>().text.Split('<')[0]));
        Run("press Buy#2");
        GreatLibrary research = library.GetComponent<GreatLibrary>();
        Assert.Equal(Player.UpgradeType.ImprovedConstruction, research.research);
        Assert.Equal(100, Player.inst.PlayerLandmassOwner.Gold);
        Assert.Contains("ResearchUI.currResearchName: Improved Construction", Program.Screen());
        Assert.Contains("ResearchUI.yearsRemain: 3 years remain", Program.Screen());
        Run("call Assets.TimeManager.SetSuperSpeed");
        RunUntil(() => Player.inst.HasUpgrade(Player.UpgradeType.ImprovedConstruction));
        string[] screen = Program.Screen();
        Assert.DoesNotContain(screen, s => s.StartsWith("ResearchUI.currResearchName"));
        Assert.Equal(4, screen.Count(s => s.StartsWith("press Buy")));
        Assert.True(rows[1].GetChild(3).gameObject.activeSelf); // done
    }
}
