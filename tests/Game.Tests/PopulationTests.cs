using System;
using System.Linq;
using Xunit;
using static Play;

// Issues 23 and 28: people come at a year's turn while homes are free; the cemetery keeper buries the dead; crops left
// in the field rot at the season's turn, and a rival whose food rots orders a granary.
public class PopulationTests
{
    static void RunUntil(Func<bool> done) { for (int i = 0; i < 60 && !done(); i++) Run("frames 30"); }

    // The last weeks of winter run out: spring, a new year.
    static void YearTurns()
    {
        Weather.inst.SetSeason(Weather.Season.Winter);
        Weather.inst.SeasonTime = Weather.inst.WinterTimeEasy - 0.1f;
        Run("frames 5");
    }

    // The kingdom log's rows.
    static string Log() => string.Join("\n", KingdomLog.inst.Content.GetComponentsInChildren<TMPro.TextMeshProUGUI>().Select(t => t.text));

    // A new game with its keep built and the camera brought home to it (its landmass in focus).
    static Building Keep()
    {
        NewGame();
        Building keep = Place("Town", "keep");
        RunUntil(keep.IsBuilt);
        Run("key Backspace", "frames 30");
        return keep;
    }

    [Fact]
    public void TheCemeteryKeeperBuriesTheDead()
    {
        Keep k = Keep().GetComponent<Keep>();
        k.woodStack.Add(20); // the stock for a keeper and a cemetery
        k.stoneStack.Add(20);
        Building keeper = Place("Town", "cemeterykeeper"), cemetery = Place("Town", "cemetery");
        RunUntil(() => keeper.IsBuilt() && cemetery.IsBuilt());
        Cemetery graves = cemetery.GetComponent<Cemetery>();
        int open = graves.OpenGraves();
        Player.inst.Homeless[0].BecomeSick(1); // dead of the plague within a minute
        RunUntil(() => graves.OpenGraves() < open);
        Assert.Equal(open - 1, graves.OpenGraves());
    }

    [Fact]
    public void PeopleComeAtTheYearsTurnWhileHomesAreFree()
    {
        Keep();
        Building house = Place("Town", "smallhouse");
        RunUntil(house.IsBuilt);
        Run("frames 30");
        Player p = Player.inst;
        Home home = house.GetComponent<Home>();
        Assert.Equal(home.MaxResidents, home.Residents.Count);
        // The homeless and two residents leave the kingdom: two homes are free.
        foreach (Villager v in p.Homeless.Concat(home.Residents.Take(2)).ToList())
            p.DestroyPerson(v);
        Assert.Equal(home.MaxResidents - 2, p.TotalWorkers());
        YearTurns();
        Assert.Equal(home.MaxResidents, p.TotalWorkers());
        Assert.Equal(home.MaxResidents, home.Residents.Count);
        Assert.Contains("New people found homes.", Log());
        YearTurns();
        Assert.Equal(home.MaxResidents, p.TotalWorkers());
        Assert.Contains("People want to come, but there are not enough homes.", Log());
    }
}
