using System;
using System.Linq;
using Assets.Code;
using UnityEngine;
using Xunit;
using static Play;

// A barracks trains a squad into an army; viking raids land, fight the player's army and are counted.
// Dragons come on Hard with enough people; a wolf den keeps houses off; the cheat raid waits for a building.
public class ArmyTests
{
    static UnitSystem.Army Raider() => Enumerable.Range(0, UnitSystem.inst.ArmyCount()).Select(UnitSystem.inst.GetAmry).FirstOrDefault(a => a.teamId == 1);

    // A new game with its keep built and a barracks placed, paid from the keep's stock, and built by its builders.
    static Building Barracks()
    {
        NewGame();
        Building keep = KeepBuilt();
        keep.GetComponent<Keep>().woodStack.Add(40);
        keep.GetComponent<Keep>().stoneStack.Add(40);
        Run("frames 2");
        Building b = Place("Castle", "barracks");
        Run("click 1"); // done placing
        RunUntil(b.IsBuilt, 150);
        return b;
    }

    [Fact]
    public void BarracksTrainsAnArmyThatBeatsALandedRaid()
    {
        Building b = Barracks();
        LandmassOwner owner = World.GetLandmassOwner(b.LandMass());
        owner.MaxGoldStorage = owner.Gold = 100; // the gold a throne room would hold
        b.GetComponent<Barracks>().resourcesStored.Add(ResourceAmount.Make(FreeResourceType.Armament, global::Barracks.SquadSize));
        for (int i = 0; i < 20; i++) Player.inst.AddVillager(b.Center()); // the squad's conscripts, who walk in
        b.GetComponent<Barracks>().AddTraining();
        RunUntil(() => UnitSystem.inst.GetPlayerArmies() > 0, 150);
        UnitSystem.Army army = UnitSystem.inst.GetAmry(0);
        Assert.Equal(UnitSystem.MaxUnits, army.group.units.Count);
        Assert.Equal(100 - global::Barracks.SquadSize * 2, owner.Gold);

        Run("call RaiderSystem.SetupRaid", "frames 30");
        Assert.Equal(1, RaiderSystem.inst.totalRaids);
        Assert.True(Raider().IsBeingCarried());
        // The raiders land and come for the nearest building, the barracks.
        RunUntil(() => Raider() is UnitSystem.Army r && r.GetMoveTarget() == b && r.Arrived() && Vector3.Distance(r.GetPos(), b.Center()) < 4, 150);
        UnitSystem.Army raider = Raider();
        Assert.Equal(b.LandMass(), World.inst.GetCellDataClamped(raider.GetPos()).landMassIdx);
        // The player selects the army and sends it at them (left click on it, right click on them).
        Point(army.GetPos());
        Run("click");
        Vector3 at = Camera.main.WorldToScreenPoint(raider.GetPos()); // pointed at and clicked at once: raiders ashore move on
        Run($"mouse {at.x} {at.y}", "click 1");
        Assert.Same(raider, army.GetMoveTarget());
        RunUntil(() => !RaiderSystem.inst.IsRaidInProgress());
        Assert.False(UnitSystem.inst.IsAlive(raider));
        Assert.True(UnitSystem.inst.IsAlive(army));
        Assert.InRange(army.group.units.Count, 1, UnitSystem.MaxUnits - 1);
        Assert.Equal(1, RaiderSystem.inst.totalRaids);
        Assert.Equal(RaiderSystem.inst.totalYearsUntilNextAttack, RaiderSystem.inst.yearsUntilNextAttack);
        Assert.InRange(RaiderSystem.inst.yearsUntilNextAttack, RaiderSystem.inst.minAttackYearSpan, RaiderSystem.inst.maxAttackYearSpan * 3 / 2);
    }

    [Fact]
    public void OgreRaidLandsAnOgreThatWalksForABuilding()
    {
        Building b = Barracks();
        RaiderSystem.inst.totalRaids = RaiderSystem.inst.ogreRaidStart - 1;
        Run("call RaiderSystem.SetupRaid", "frames 30");
        SiegeMonster ogre = UnityEngine.Object.FindObjectsOfType<SiegeMonster>().Single();
        Assert.True(ogre.IsBeingCarried());
        // Ashore, it goes for the nearest building it may smash (not the keep), the barracks, and walks there.
        RunUntil(() => !ogre.IsBeingCarried(), 150);
        Run("frames 60");
        Assert.Same(b, ogre.GetMoveTarget());
        RunUntil(() => !b || b.Life < b.MaxLife, 150); // there it smashes at the barracks
        Assert.True(!b || b.Life < b.MaxLife);
        Assert.True(RaiderSystem.inst.IsRaidInProgress());
    }

    // A wrecked castle stack throws down the soldiers on it; raiders on the ground by a wrecked house live on.
    [Fact]
    public void ACollapsedStackKillsThoseOnItButNotThoseOnTheGround()
    {
        NewCreativeGame();
        Run("call CreativeModeOptions.OnToggleOptions", "press Build for free", "call CreativeModeOptions.OnToggleOptions");
        Place("Town", "keep");
        Building block = Place("Castle", "castleblock");
        Run("click 1");
        Building house = Place("Town", "smallhouse");
        Run("click 1", "frames 2");
        UnitSystem.Army onWall = UnitSystem.inst.MakeArmy(World.GetCellHeightPos(block.GetCell()), 0, 0, UnitSystem.ArmyType.Default);
        UnitSystem.Army raiders = UnitSystem.inst.MakeArmy(house.GetCell().Center, 1, 0, UnitSystem.ArmyType.Default);
        foreach (UnitSystem.Army a in new[] { onWall, raiders }) UnitSystem.inst.AddUnit(a);
        block.TakeDamage(1000f, block.Center(), "raiders");
        house.TakeDamage(1000f, house.Center(), "raiders");
        Assert.Equal((0f, 0f), (onWall.generalLife, onWall.group.units.data[0].life));
        Assert.Equal((UnitSystem.inst.generalMaxLife, UnitSystem.inst.unitMaxLife), (raiders.generalLife, raiders.group.units.data[0].life));
    }

    static string Log() => string.Join("\n", KingdomLog.inst.Content.GetComponentsInChildren<TMPro.TextMeshProUGUI>().Select(t => t.text));

    // On Hard (no wolf dens on Easy) the town renamed "cheat" turns the cheat keys on. The raid key brings no raid before
    // there is a building; with the keep, a house held beside a wolf den is refused with the rule shown, and the key's raid comes.
    // The villager key over deep water brings the villager onto the nearest land.
    [Fact]
    public void AHouseBesideAWolfDenIsRefusedAndTheCheatRaidWaitsForABuilding()
    {
        Program.Start();
        Run("call MainMenuMode.OnClickedNew", "call MainMenuMode.OnClickedStandardMode", "call MainMenuMode.OnClickedHardMode",
            "call MainMenuMode.OnClickedRegenSeed 1234", "call MainMenuMode.OnClickedStartMap", "call MainMenuMode.OnClickedAcceptNameBanner", "frames 90");
        Run("call TownNameUI.SetTownName cheat", "key K", "frames 30");
        Assert.DoesNotContain("Vikings are invading!", Log());
        Building keep = Place("Town", "keep");
        WolfDen den = WolfDen.wolfDens.Where(d => World.inst.GetCellData(d.transform.position).landMassIdx == keep.LandMass())
            .OrderBy(d => (d.transform.position - keep.Center()).sqrMagnitude).First();
        Cam.inst.SetDesiredTrackingPos(den.transform.position); // the player pans there
        Run("frames 60", "call GameUI.OnShowBuildTabClicked Town", "call BuildUI.OnItemClicked smallhouse");
        Point(den.transform.position + new Vector3(2.5f, 0f, 0.5f)); // two cells east of the den
        Assert.Contains("BuildInfoUI.ruleTextUI: Too close to a wolf den.", Program.Screen());
        Run("click", "click 1");
        Assert.Equal(new[] { keep }, Player.inst.Buildings.ToArray());
        Run("key K", "frames 30");
        Assert.Contains("Vikings are invading!", Log());
        World w = World.inst;
        Cell water = Enumerable.Range(0, w.GridWidth * w.GridHeight).Select(i => w.GetCellData(i % w.GridWidth, i / w.GridWidth))
            .Where(c => c.landMassIdx == -1 && w.FindMatchingSurroundingCell(c, false, 4, n => n.landMassIdx != -1) != null)
            .OrderBy(c => (c.Center - keep.Center()).sqrMagnitude).First();
        Cam.inst.SetDesiredTrackingPos(water.Center);
        Run("frames 60");
        Point(water.Center);
        Run("key Minus");
        Assert.NotEqual(-1, w.GetCellData(Player.inst.Workers.data[Player.inst.Workers.Count - 1].pos).landMassIdx);
    }

    // A Peaceful game with 70 people brings no dragon at the season's turn. Creative mode (dragon attacks on) with 70 people,
    // 60 of them set down with the villager brush: the season turns without a dragon on Easy; on Hard, chosen in the creative
    // options, none while "Dragon attacks" is pressed off, and once it is pressed on again a dragon comes at the next season's turn.
    [Fact]
    public void OnHardWithEnoughPeopleADragonComesAtTheSeasonsTurnOnPeacefulEasyOrWithTheOptionOffNone()
    {
        Program.Start();
        Run("call MainMenuMode.OnClickedNew", "call MainMenuMode.OnClickedPeacefulMode", "call MainMenuMode.OnClickedRegenSeed 1234",
            "call MainMenuMode.OnClickedStartMap", "call MainMenuMode.OnClickedAcceptNameBanner", "frames 90");
        Building home = KeepBuilt();
        for (int i = 0; i < 60; i++) Player.inst.AddVillager(home.Center());
        SeasonEnds(Weather.Season.Summer, Weather.inst.SummerTime);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<DragonController>());

        NewCreativeGame();
        Building keep = KeepBuilt();
        Run("call CreativeModeOptions.OnToggleOptions", "call CreativeModeOptions.SetBrushModeVillager");
        Point(keep.Center() + new Vector3(0f, 0f, -3f));
        for (int i = 0; i < 12; i++) Run("click");
        Assert.Contains("PopulationUI.workerTextUI: 70", Program.Screen());
        SeasonEnds(Weather.Season.Summer, Weather.inst.SummerTime);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<DragonController>());
        Run("set CreativeModeOptions.difficultChangeDrop 2", "press Dragon attacks", "frames 1", "call CreativeModeOptions.HideOptions"); // Hard, in the options
        Assert.False(Player.inst.IsCreativeModeOptionOn(Player.CreativeOptions.DragonAttacks));
        SeasonEnds(Weather.Season.Summer, Weather.inst.SummerTime);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<DragonController>());
        Run("call CreativeModeOptions.OnToggleOptions", "press Dragon attacks", "frames 1", "call CreativeModeOptions.HideOptions");
        SeasonEnds(Weather.Season.Summer, Weather.inst.SummerTime);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<DragonController>());
    }
}
