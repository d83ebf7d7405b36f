using System.Linq;
using Xunit;
using static Play;

// The buttons and cards of the screens, pressed and dragged through the start's commands.
public class PressTests
{
    // A card of the job-priority screen by its category, named as the screen shows it ("Builders 3/3").
    static string Card(string category)
    {
        string line = Program.Screen().Single(s => s.StartsWith("drag " + category + " "));
        return line.Substring(5, line.LastIndexOf(" (") - 5);
    }

    // The job-priority screen (key J): a card dragged to the top of the list of the jobs worked puts its jobs first; one
    // dragged onto the list of those switched off makes its jobs unlawful. Dragged back and the screen closed, a house's
    // building jobs are taken without a fault, and the screen opened again counts them.
    [Fact]
    public void DraggingJobCardsReordersThePrioritiesAndSwitchesAJobKindOff()
    {
        NewGame();
        Building keep = Place("Town", "keep");
        Run("frames 30", "key Backspace", "frames 30", "key J", "frames 10");
        int lm = keep.LandMass();
        Player p = Player.inst;
        Run($"drag {Card("Stockpiles")} 710 1025");
        Assert.Equal(new[] { (int)JobCategory.Stockpiles, (int)JobCategory.Builders, (int)JobCategory.Farms }, p.GetJobPriorityOrder(lm).Take(3));
        Job builder = JobSystem.inst.jobs.data[lm].data[(int)JobCategory.Builders][0];
        Assert.True(p.IsJobLegalInTheNameOfTheKing(builder));

        Run($"drag {Card("Builders")} 1210 1000", "frames 1");
        Assert.Equal((int)JobCategory.Builders, p.GetJobPriorityOrder(lm).Last());
        Assert.Equal(p.GetJobPriorityOrder(lm).Length - 1, p.GetJobEnabledFlags(lm).Count(on => on));
        Assert.False(p.IsJobLegalInTheNameOfTheKing(builder));
        Assert.StartsWith("drag Builders", Program.Screen().Single(s => s.EndsWith("(1210 1015)")));

        Run($"drag {Card("Builders")} 710 1025", "key J");
        Place("Town", "smallhouse"); // its builders' jobs come with the screen closed
        var faults = new System.IO.StringWriter(); // a frame's fault goes to standard error
        System.IO.TextWriter err = System.Console.Error;
        System.Console.SetError(faults);
        try { Run("frames 300"); }
        finally { System.Console.SetError(err); }
        Assert.Equal("", faults.ToString());
        Run("key J", "frames 10");
        int builders = JobSystem.inst.jobs.data[lm].data[(int)JobCategory.Builders].Count;
        Assert.Equal($"Builders {builders}/{builders}", Card("Builders"));
    }

    // A great library's research (ResearchUI): pressing a research's row buys it for its cost in gold, once the gold is there.
    [Fact]
    public void PressingAResearchRowBuysIt()
    {
        Program.Start();
        Run("call MainMenuMode.OnClickedNew", "call MainMenuMode.OnClickedCreativeMode", "call MainMenuMode.OnClickedRegenSeed 1234",
            "call MainMenuMode.OnClickedStartMap", "call MainMenuMode.OnClickedAcceptNameBanner", "frames 90",
            "call CreativeModeOptions.OnToggleOptions", "press Build for free", "call CreativeModeOptions.OnToggleOptions");
        Place("Town", "keep");
        Place("Castle", "throneroom"); // where the gold is kept
        Building library = Place("Town", "greatlibrary");
        Point(library.Center());
        Run("click", "call ResearchUI.Show", "call CreativeModeOptions.AddGold");
        GreatLibrary research = library.GetComponent<GreatLibrary>();
        Assert.Contains("press Buy", Program.Screen());
        Run("press Buy"); // Better Bread Ovens: 250 gold is short of its cost
        Assert.Equal(Player.UpgradeType.None, research.research);
        Run("call CreativeModeOptions.AddGold", "press Buy");
        Assert.Equal(Player.UpgradeType.BetterBreadOvens, research.research);
        Assert.Equal(500 - research.GetCost(Player.UpgradeType.BetterBreadOvens), Player.inst.PlayerLandmassOwner.Gold);
    }

    // The pointer resting on the gold panel shows its examine button, and leaving it for the map hides it; a build card is
    // pressed by its label, though it reads "Keep " when building is free.
    [Fact]
    public void HoveringShowsTheGoldPanelsButtonAndACardPressedByItsLabelPicksItsBuilding()
    {
        NewCreativeGame();
        Run("call CreativeModeOptions.OnToggleOptions", "press Build for free", "call CreativeModeOptions.OnToggleOptions", "hover GoldInfo");
        Assert.Contains("press GoldInfo.ExamineButton", Program.Screen());
        Run("call GameUI.OnShowBuildTabClicked Town", "press Keep");
        Point(World.inst.GetCellData(72, 68).Center);
        Assert.DoesNotContain("press GoldInfo.ExamineButton", Program.Screen());
        Run("click");
        Assert.Equal("keep", Player.inst.Buildings.Single().UniqueName);
    }
}
