using System;
using System.Linq;
using Xunit;
using static Play;

// Issues 23 and 28: people come at a year's turn while homes are free; the cemetery keeper buries the dead; crops left
// in the field rot at the season's turn, and a rival whose food rots orders a granary.
public class PopulationTests
{
    // The last weeks of winter run out: spring, a new year.
    static void YearTurns()
    {
        Weather.inst.SetSeason(Weather.Season.Winter);
        Weather.inst.SeasonTime = Weather.inst.WinterTimeEasy - 0.1f;
        Run("frames 5");
    }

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

    // A crop put on a rival's field late in the fall, where its farmers cannot carry it all off before winter.
    [Fact]
    public void CropLeftInAFieldRotsAndTheRivalWhoseFoodRottedOrdersAGranary()
    {
        Program.Start();
        Run("call MainMenuMode.OnClickedNew", "call MainMenuMode.OnClickedStandardMode", "call MainMenuMode.OnClickedEasyMode",
            "call MainMenuMode.OnClickedRegenSeed 1234");
        RivalKingdomSettingsUI.inst.addRivalButton.onClick.Invoke();
        Run("call MainMenuMode.OnClickedStartMap", "call MainMenuMode.OnClickedAcceptNameBanner", "frames 90");
        AIKingdom ai = Assert.Single(AIBrainsContainer.inst.AIs);
        Assert.NotNull(Place("Town", "keep")); // the player's keep: the years turn
        int lm = ai.Layout.LandMass;
        // The rival sets out a farm as its food intention does.
        ai.enoughFoodIntention.AddSubIntention<Intention_BuildBuilding>("build new farm").Init("farm", AIBuildingBlockType.Food, ai.Layout.KingdomStart);
        Building Farm() => Player.inst.Buildings.FirstOrDefault(b => b.UniqueName == "farm" && b.IsBuilt());
        Run("call Assets.TimeManager.SetPlay3");
        RunUntil(() => Farm() != null);
        Building farm = Farm();
        Assert.Equal(lm, farm.LandMass());
        Weather.inst.SetSeason(Weather.Season.Fall);
        Run("frames 1");
        Field field = farm.GetComponent<Field>();
        field.cropStack.Add(40);
        Weather.inst.SeasonTime = Weather.inst.FallTime - 0.1f;
        Run("frames 5");
        float rot = Player.inst.GetCurrConsumption(lm).foodRot;
        Assert.InRange(rot, 1, 40);
        Assert.Equal(0, field.cropStack.AvailableAmount().Get(FreeResourceType.Wheat));
        YearTurns();
        Assert.Equal(rot, Player.inst.GetLastConsumption(lm).foodRot);
        Assert.Contains(ai.enoughFoodIntention.subIntentions, i => i.name == "build new granary" && !i.Done);
    }
}
