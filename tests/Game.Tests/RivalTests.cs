using System.Linq;
using Xunit;
using static Play;

// Rival AI kingdoms. A rival added on the new-map screen (made aggressive there) takes a landmass of its
// own, places its keep there and then grows its town on it. Newcomers settle in a rival's free homes at the year's turn; its keep's carriers
// keep working beside its farms.
public class RivalTests
{
    [Fact]
    public void ARivalAddedOnTheNewMapScreenPlacesItsKeepThenMoreBuildingsOnItsOwnLandmass()
    {
        AIKingdom ai = NewMapWithARival("set RivalItemUI.personalityDropdown Aggressive");
        Assert.Equal(AIPersonality.Aggressive, typeof(AIKingdom).GetField("personality", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(ai));
        int lm = ai.Layout.LandMass;
        Assert.Same(ai.LandmassOwner, World.GetLandmassOwner(lm));
        Assert.Equal(RivalKingdomSettingsUI.inst.allRivalNames[RivalKingdomSettingsUI.inst.rivalItems[0].rivalCode], Player.inst.LandMassNames[lm]);
        Assert.Equal("keep", Player.inst.Buildings[0].UniqueName); // the keep first, then its roads and a house
        RunUntil(() => Houses().Any(b => b.IsBuilt()));
        Assert.Contains(Houses(), b => b.IsBuilt());
        Assert.All(Player.inst.Buildings, b => Assert.Equal(lm, b.LandMass()));
    }

    // A quarry goes in the one-cell slot its layout keeps beside rock (here through the kingdom's own key for it).
    [Fact]
    public void ARivalsQuarryTakesItsSlotBesideRock()
    {
        AIKingdom ai = NewMapWithARival();
        Run("key Comma");
        Building quarry = Assert.Single(Player.inst.Buildings, b => b.UniqueName == "quarry");
        Assert.Equal(ai.Layout.LandMass, quarry.LandMass());
        Assert.True(quarry.GetComponent<Quarry>().FacingRock());
    }

    // As on the player's land, newcomers settle in a rival's free homes at the year's turn.
    [Fact]
    public void PeopleComeToARivalsFreeHomesAtTheYearsTurn()
    {
        AIKingdom ai = NewMapWithARival();
        int lm = ai.Layout.LandMass;
        Assert.NotNull(Place("Town", "keep")); // the player's keep: the years turn
        Run("call Assets.TimeManager.SetPlay3");
        RunUntil(() => Houses().Any(b => b.IsBuilt()));
        Player p = Player.inst;
        Home home = Houses().First(b => b.IsBuilt()).GetComponent<Home>();
        foreach (Villager v in home.Residents.Take(2).ToList()) // two of its homes are free
            p.DestroyPerson(v);
        int before = p.TotalWorkersForLandMass(lm);
        YearTurns();
        Assert.True(p.TotalWorkersForLandMass(lm) > before);
        Assert.Equal(home.MaxResidents, home.Residents.Count);
    }

    // A rival's keep carriers are its only ones: they keep their hands when its farms want more hands than it has.
    [Fact]
    public void ARivalsKeepCarriersKeepTheirHandsWhenItsFarmsWantMoreThanItHas()
    {
        AIKingdom ai = NewMapWithARival();
        int lm = ai.Layout.LandMass;
        Building keep = Player.inst.Buildings[0];
        RunUntil(keep.IsBuilt);
        keep.GetComponent<Keep>().woodStack.Add(40);
        int Farms() => Player.inst.Buildings.Count(b => b.UniqueName == "farm" && b.IsBuilt());
        Run("call Assets.TimeManager.SetPlay3");
        for (int n = 0; n < 10 && Farms() < 6; n++) // its food intention sets out farms, as many as it finds room for
        {
            ai.enoughFoodIntention.AddSubIntention<Intention_BuildBuilding>("build new farm").Init("farm", AIBuildingBlockType.Food, ai.Layout.KingdomStart);
            RunUntil(() => ai.enoughFoodIntention.subIntentions.All(i => i.Done));
        }
        Run("frames 300");
        Assert.True(JobSystem.inst.jobs.data[lm].data[(int)JobCategory.Farms].Count > Player.inst.TotalWorkersForLandMass(lm));
        var carriers = Enumerable.Range(0, (int)JobCategory.NumCategories).SelectMany(c => JobSystem.inst.jobs.data[lm].data[c])
            .Where(j => j.employer == (IEmployer)keep).ToList();
        Assert.Equal(2, carriers.Count);
        Assert.All(carriers, j => Assert.True(j.HasEmployee()));
    }

    static Building[] Houses() => Player.inst.Buildings.Where(b => b.CategoryName == "house").ToArray();
    static void RunUntil(System.Func<bool> done) { for (int i = 0; i < 60 && !done(); i++) Run("frames 90"); }
}
