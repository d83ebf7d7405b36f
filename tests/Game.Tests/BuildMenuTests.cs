using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// The build menu; a building picked from it is refused over water, with its reason shown.
public class BuildMenuTests
{
    [Fact]
    public void KeepOverWaterIsRefusedWithItsReason()
    {
        NewGame();
        Run("call GameUI.OnShowBuildTabClicked Town", "call BuildUI.OnItemClicked keep");
        World w = World.inst;
        Cell water = Enumerable.Range(0, w.GridWidth * w.GridHeight).Select(i => w.GetCellData(i % w.GridWidth, i / w.GridWidth))
            .First(c => Enumerable.Range(-3, 7).All(d => Enumerable.Range(-3, 7).All(e => w.GetCellDataClamped(c.x + d, c.z + e).Type == ResourceType.Water)));
        Point(water.Center);
        Run("click");
        Assert.Empty(Player.inst.Buildings);
        Assert.Contains("BuildInfoUI.ruleTextUI: Cannot build on water.", Program.Screen());
    }

    // A card the keep's landmass cannot pay for yet: its cost shows what lacks in red and picking it holds nothing to place.
    [Fact]
    public void UnaffordableBuildingIsNotTakenFromTheMenu()
    {
        NewGame();
        Assert.NotNull(Place("Town", "keep"));
        Run("call GameUI.OnShowBuildTabClicked Town", "call BuildUI.OnItemHovered smallhouse");
        Assert.Contains("BuildInfoFloating.costText: <color=red><sprite name=icon_wood> 10 </color>", Program.Screen());
        Assert.Null(Place("Town", "smallhouse"));
    }
}
