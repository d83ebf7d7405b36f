using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// A year of game time turns the seasons; a villager's foot path goes around water. The speed keys and
// toggles set the game's pace, paused it stands still; the water system waters a bathhouse; villagers put out a fire.
// Loose goods stay goods through an autosave.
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

    // How far the season's time goes in a second of frames after the command.
    static float Pace(string command)
    {
        Run(command);
        float t = Weather.inst.SeasonTime;
        Run("frames 30");
        return Weather.inst.SeasonTime - t;
    }

    [Fact]
    public void SpeedKeysAndTogglesSetThePaceAndPausedOrInThePauseMenuTheSeasonStandsStill()
    {
        NewGame();
        Assert.Equal(1.1f, Pace("key Alpha2"), 3);
        Assert.Equal(2f, Pace("key Alpha3"), 3);
        Assert.Equal(0.75f, Pace("key Alpha1"), 3);
        Assert.Equal(0f, Pace("key Space"));
        Assert.Contains("press SpeedControlUI.pauseButton (on)", Program.Screen());
        Assert.Equal(0.75f, Pace("key Space"), 3); // back to the speed before the pause
        Assert.Equal(2f, Pace("press SpeedControlUI.playButton3"), 3);
        Assert.Equal(0f, Pace("press SpeedControlUI.pauseButton"));
        Assert.Equal(2f, Pace("press SpeedControlUI.playButton3"), 3); // one speed on at a time: the pause turned it off
        Assert.Equal(1.1f, Pace("press SpeedControlUI.playButton2"), 3);
        Assert.Equal(0f, Pace("key Escape"));
        Assert.Contains("MainMenuMode.pauseMenuUI", Program.Screen());
        Assert.Equal(0.75f, Pace("call MainMenuMode.OnClickedReturnToGame"), 3);
    }

    // Logs of trees chopped by the keep lie loose through a season's autosave and are still logs, not bodies.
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
        SeasonEnds(Weather.Season.Summer, Weather.inst.SummerTime); // fall, and its autosave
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

    // Creative mode, built for free beside the keep. A fire lit with the fire brush on a forester beside a well: villagers come
    // to it and put it out, and the forester stands. Then a noria, two aqueducts and a reservoir in a line, a bathhouse at its
    // end and one a cell off it: only the one on the line gets water (shown in its pool) and the happiness it gives.
    [Fact]
    public void TheWaterLineWatersTheBathhouseOnItAndVillagersPutOutAFire()
    {
        NewCreativeGame();
        Run("call CreativeModeOptions.OnToggleOptions", "press Build for free", "call CreativeModeOptions.HideOptions");
        Building keep = KeepBuilt();
        World w = World.inst;
        bool Free(Cell n) => n != null && n.landMassIdx == keep.LandMass() && n.Type == ResourceType.None && n.TreeAmount == 0 && n.OccupyingStructure.Count == 0;
        Cell Nearest(System.Func<Cell, bool> free) => w.GetCellsData().Where(free).OrderBy(c => (c.Center - keep.Center()).sqrMagnitude).First();
        // The building held by its first cell (its lowest x and z) over the cell, placed there.
        Building At(string tab, string name, Cell c)
        {
            Run("call GameUI.OnShowBuildTabClicked " + tab, "call BuildUI.OnItemClicked " + name);
            Point(c.Center);
            Run("click", "click 1");
            return Player.inst.Buildings[Player.inst.Buildings.Count - 1];
        }
        Cell site = Nearest(c => Free(c) && Free(w.GetCellData(c.x, c.z + 1)));
        Building forester = At("Industry", "forester", site);
        At("Town", "well", w.GetCellData(site.x, site.z + 1));
        Run("call Weather.TrySetClearWeather"); // the clear-weather cheat: no rain to help put the fire out
        Run("call CreativeModeOptions.OnToggleOptions", "call CreativeModeOptions.SetBrushModeFire");
        Point(forester.Center());
        Run("click", "call CreativeModeOptions.HideOptions");
        Fire fire = Object.FindObjectsOfType<Fire>().Single();
        bool helped = false;
        for (int i = 0; i < 60 && !fire.Dying; i++)
        {
            Run("frames 10");
            helped |= Player.inst.Workers.data.Take(Player.inst.Workers.Count).Any(v => Mathff.DistXZ(v.pos, fire.transform.position) < 1.5f);
        }
        Assert.True(fire.Dying);
        Assert.True(helped);
        Assert.True(forester);
        Assert.Contains(forester, Player.inst.Buildings);
        Cell o = Nearest(c => Enumerable.Range(0, 11).All(d => Enumerable.Range(0, 7).All(e => Free(w.GetCellData(c.x + d, c.z + e)))));
        Cell O(int dx, int dz) => w.GetCellData(o.x + dx, o.z + dz);
        At("Town", "noria", O(0, 0));
        At("Town", "aqueduct", O(2, 0));
        At("Town", "aqueduct", O(3, 0));
        At("Town", "reservoir", O(4, 0));
        Bathhouse on = At("Town", "bathhouse", O(7, 0)).GetComponent<Bathhouse>(), off = At("Town", "bathhouse", O(7, 4)).GetComponent<Bathhouse>();
        Run("frames 60"); // the noria's workers come; the line is traced once a second
        Assert.True(on.water.activeSelf);
        Assert.Equal("Happiness +10", on.GetTitle());
        Assert.False(off.water.activeSelf);
        Assert.Equal("Happiness +0", off.GetTitle());
    }
}
