using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// Issue 11: the build menu; a building picked from it is refused over water, with its reason shown.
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
}
