using System;
using System.Linq;
using Xunit;
using static Play;

// People come at a year's turn while homes are free; the cemetery keeper buries the dead; crops left
// in the field rot at the season's turn, and a rival whose food rots orders a granary.
public class PopulationTests
{
    // The kingdom log's rows.
    static string Log() => string.Join("\n", KingdomLog.inst.Content.GetComponentsInChildren<TMPro.TextMeshProUGUI>().Select(t => t.text));

    [Fact]
    public void TheCemeteryKeeperBuriesTheDead()
    {
        NewGame();
        Keep k = KeepBuilt().GetComponent<Keep>();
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
        NewGame();
        KeepBuilt();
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

    // A rival's own food intention sets out farms once its first year's food ran short; their crop, more than its keep
    // holds, rots in the fields when summer comes, and at the year's turn the rival orders a granary.
    [Fact]
    public void CropLeftInAFieldRotsAndTheRivalWhoseFoodRottedOrdersAGranary()
    {
        AIKingdom ai = NewMapWithARival();
        Assert.NotNull(Place("Town", "keep")); // the player's keep: the years turn
        int lm = ai.Layout.LandMass;
        bool Ordered() => ai.enoughFoodIntention.subIntentions.Any(i => i.name == "build new granary");
        Run("call Assets.TimeManager.SetPlay3", "frames 300");
        YearTurns(); // the rest of the first year runs out: its food eaten and none grown
        // Winters, when nothing grows, run out at once.
        RunUntil(() => { if (Weather.inst.season == Weather.Season.Winter) YearTurns(); return Ordered(); }, 500);
        Assert.True(Ordered());
        Assert.Contains(Player.inst.Buildings, b => b.UniqueName == "farm" && b.LandMass() == lm && b.IsBuilt());
        Assert.True(Player.inst.GetLastConsumption(lm).foodRot > 0);
    }
}
