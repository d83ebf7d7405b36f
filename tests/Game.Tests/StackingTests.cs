using System.Linq;
using Xunit;
using static Play;

// Castle pieces stacked on a cell stand each on top of the ones below (StackHeight, a quarter unit each).
public class StackingTests
{
    [Fact]
    public void BlocksStackOneOnAnotherAndAnArcherTowerStandsOnTop()
    {
        NewCreativeGame();
        Building keep = Place("Town", "keep");
        for (int i = 0; i < 60 && !keep.IsBuilt(); i++) Run("frames 30");
        Run("key Backspace", "frames 30", "call CreativeModeOptions.SetBrushModeStone"); // the camera home; a pile of stone beside the keep
        Point(keep.GetCell().Center + new UnityEngine.Vector3(3, 0, 0));
        Run("click", "frames 30", "click 1");
        Building first = Place("Castle", "castleblock");
        Run("click", "click", "call GameUI.OnShowBuildTabClicked Castle", "call BuildUI.OnItemClicked archer", "frames 10", "click"); // the cursor on that cell
        Building[] column = first.GetCell().OccupyingStructure.ToArray();
        Assert.Equal(new[] { "castleblock", "castleblock", "castleblock", "archer" }, column.Select(b => b.UniqueName));
        Assert.Equal(new[] { 0f, 0.5f, 1f, 1.5f }, column.Select(b => b.transform.position.y));
    }
}
