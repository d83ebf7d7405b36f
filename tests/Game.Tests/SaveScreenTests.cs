using System.Linq;
using Xunit;
using static Play;

// Towns saved through the pause menu's save screen are its rows, newest first; a row loads its town, another is deleted.
public class SaveScreenTests
{
    static void SaveAs(string town)
    {
        NewGame();
        Run("call TownNameUI.SetTownName " + town, "call PlayingMode.OnClickedMenu", "call MainMenuMode.OnClickedSave", "press Make a new save", "frames 30");
    }
    // The rows of these towns the screen shows, in order (other tests' saves and autosaves may be there too).
    static string[] Rows() => Program.Screen().Where(t => t == "SaveLoadOption.title: Ashford" || t == "SaveLoadOption.title: Brookvale").ToArray();

    [Fact]
    public void TwoTownsSavedThroughTheScreenAreItsRowsNewestFirstOneLoadsAndOneIsDeleted()
    {
        SaveAs("Ashford");
        SaveAs("Brookvale");
        Program.Start();
        Run("call MainMenuMode.OnClickedLoad");
        Assert.Equal(new[] { "SaveLoadOption.title: Brookvale", "SaveLoadOption.title: Ashford" }, Rows());
        Run("press Ashford", "frames 30");
        Assert.DoesNotContain("MainMenuMode.mainMenuUI", Program.Screen()); // playing the loaded town
        Assert.Equal("Ashford", TownNameUI.inst.townName);
        Run("call PlayingMode.OnClickedMenu", "call MainMenuMode.OnClickedLoad", "press SaveLoadOption.deleteButton", "press Confirmation.yesButton");
        Assert.Equal(new[] { "SaveLoadOption.title: Ashford" }, Rows());
        // Its world file cut short, Ashford no longer loads: the dialog asks whether to send the save; no goes back to the title.
        string world = LoadSave.LastLoadDirectory + "/world";
        System.IO.File.WriteAllBytes(world, System.IO.File.ReadAllBytes(world)[..100]);
        Program.Start();
        Run("call MainMenuMode.OnClickedLoad", "press Ashford");
        Assert.Contains("press Confirmation.noButton", Program.Screen());
        Run("press Confirmation.noButton");
        Assert.Contains("MainMenuMode.topLevelUI", Program.Screen());
        Assert.DoesNotContain("press Confirmation.noButton", Program.Screen());
    }
}
