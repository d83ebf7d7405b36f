using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// Issue 7: a year of game time turns the seasons; a villager's foot path goes around water. Issue 33: loose goods stay
// goods through an autosave.
public class SystemsTests
{
    // The game's autosave is set to every season.
    [Fact]
    public void AYearOfGameTimeTurnsTheSeasonsAndAutosavesEachSeason()
    {
        NewGame();
        Weather w = Weather.inst;
        w.SetSeason(Weather.Season.Summer);
        var seen = new List<Weather.Season>();
        w.OnSeasonChange += (s, e) => seen.Add(e.season);
        Run("call Assets.TimeManager.SetPlay3"); // the fastest play speed
        System.DateTime begun = System.DateTime.Now;
        Run("frames " + (int)(w.TimeInYear() / Time.timeScale * 30f + 30));
        Assert.Equal(new[] { Weather.Season.Fall, Weather.Season.Winter, Weather.Season.Spring, Weather.Season.Summer }, seen);
        Assert.Equal(Weather.Season.Summer, w.season);
        Assert.True(System.IO.File.GetLastWriteTime(LoadSave.GetSaveDir() + "/" + LoadSave.autosaveBaseId + "/summary") >= begun);
    }

    // Issue 33: logs of trees chopped by the keep lie loose through a season's autosave and are still logs, not bodies.
    [Fact]
    public void ASeasonsAutosaveLeavesLooseGoodsGoods()
    {
        NewGame();
        Building keep = KeepBuilt();
        World w = World.inst;
        Run("call GameUI.SetCursorModeChop");
        foreach (Cell c in Enumerable.Range(0, w.GridWidth * w.GridHeight).Select(i => w.GetCellData(i % w.GridWidth, i / w.GridWidth))
            .Where(c => c.TreeAmount > 0).OrderBy(c => (c.Center - keep.transform.position).sqrMagnitude).Take(4))
        {
            Point(c.Center);
            Run("click");
        }
        RunUntil(() => Loose().Length > 2);
        Weather.inst.SetSeason(Weather.Season.Summer);
        Weather.inst.SeasonTime = Weather.inst.SummerTime - 0.1f; // the last of summer runs out: fall, and its autosave
        Run("frames 5");
        Assert.Equal(Weather.Season.Fall, Weather.inst.season);
        Assert.NotEmpty(Loose());
        Assert.Empty(Object.FindObjectsOfType<DeadVillager>());
    }
    static Assets.FreeResource[] Loose() => Object.FindObjectsOfType<Assets.FreeResource>().Where(f => f.type == FreeResourceType.Tree && f.Holder == null).ToArray();

    // Two land cells of one landmass with only water on the straight line between them, across the narrowest water.
    [Fact]
    public void AFootPathGoesAroundWaterOnTheMainThreadAndOnThePathWorkers()
    {
        NewGame();
        World w = World.inst;
        var pairs = from z in Enumerable.Range(0, w.GridHeight) from x in Enumerable.Range(0, w.GridWidth)
                    from len in Enumerable.Range(1, 6)
                    let a = w.GetCellData(x, z) let b = w.GetCellDataClamped(x + len + 1, z)
                    where a.Type == ResourceType.None && b.Type == ResourceType.None && a.landMassIdx == b.landMassIdx
                        && Enumerable.Range(1, len).All(i => w.GetCellData(x + i, z).Type == ResourceType.Water)
                    select (a, b, len);
        var (from, to, _) = pairs.OrderBy(p => p.len).First();
        var path = new List<Vector3>();
        w.FindFootPath(from.Center, to.Center, ref path);
        Assert.NotEmpty(path);
        Assert.Equal(new Vector2(to.Center.x, to.Center.z), new Vector2(path[path.Count - 1].x, path[path.Count - 1].z));
        Cell prev = from;
        foreach (Vector3 p in path)
        {
            Cell c = w.GetCellData(p);
            Assert.True(Mathf.Abs(c.x - prev.x) <= 1 && Mathf.Abs(c.z - prev.z) <= 1 && c != prev);
            Assert.NotEqual(ResourceType.Water, c.Type);
            prev = c;
        }
        // The same walk asked of the path workers: queued, dealt out at the frame's end, taken when complete.
        var request = new GamePath { start = from.Center, end = to.Center };
        Assert.True(w.threadedPather.RequestPath(request));
        Assert.False(w.threadedPather.RequestPath(request));
        var got = new List<Vector3>();
        Run("frames 2");
        Assert.True(request.TryConsume(ref got));
        Assert.Equal(path, got);
        Assert.False(request.TryConsume(ref got));
    }
}
