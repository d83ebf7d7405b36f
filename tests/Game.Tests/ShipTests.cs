using System;
using System.Linq;
using Assets.Code;
using UnityEngine;
using Xunit;
using static Play;

// The merchant ship comes to a dock at the shore and trades through its window; piers and a transport ship
// stand on water, and the ship carries goods from the home dock to a dock on another landmass; a troop ship takes an
// army aboard from the shore.
public class ShipTests
{
    // A new game on the map of seed 1234 with its keep built and wood and stone to build with; the shore is a few cells
    // west of the keep.
    static void Keep()
    {
        NewGame();
        Building keep = KeepBuilt();
        Run("call Assets.TimeManager.SetPlay3");
        keep.GetComponent<Keep>().woodStack.Add(100);
        keep.GetComponent<Keep>().stoneStack.Add(40);
        Run("frames 2");
    }

    // Picks a building from the build menu, clicks the cell x, z, then stops placing (right click); the building placed,
    // or null, and what the placing tooltip read.
    static (Building, string[]) PlaceAt(string name, int x, int z, string tab = "Maritime")
    {
        Run("call GameUI.OnShowBuildTabClicked " + tab, "call BuildUI.OnItemClicked " + name);
        int before = Player.inst.Buildings.Count;
        Point(World.inst.GetCellData(x, z).Center);
        Run("click");
        string[] screen = Program.Screen();
        Run("click 1");
        return (Player.inst.Buildings.Count > before ? Player.inst.Buildings[Player.inst.Buildings.Count - 1] : null, screen);
    }

    static ResourceAmount Stock(Building dock) => ((Assets.Interface.IResourceStorage)dock.GetComponent<Stockpile>()).StoredPublicResources();

    [Fact]
    public void MerchantComesToTheDockAndTrades()
    {
        Keep();
        Building dock = PlaceAt("dock", 67, 68).Item1; // on the shore
        RunUntil(dock.IsBuilt, 150);
        // The dock's order form (its rows: wood, stone, …) asks for 20 wood and 10 stone: its workers bring them from the keep.
        Point(dock.Center());
        Run("click", "set Child1 20", "set Child1#2 10");
        // Each checked every frame: the dock's loaders each take what it holds beyond the order back out (together at times
        // more than that), so its stock moves about the order and may not stand at both amounts in the same frame.
        (bool wood20, bool stone10) = (false, false);
        for (int f = 0; f < 9000 && !(wood20 && stone10); f++)
        {
            Run("frames 1");
            (wood20, stone10) = (wood20 || Stock(dock).Get(FreeResourceType.Tree) == 20, stone10 || Stock(dock).Get(FreeResourceType.Stone) == 10);
        }
        Assert.True(wood20 && stone10);
        Run("call TownNameUI.SetTownName cheat", "key M"); // the merchant's cheat key
        // The one coming to the dock or waiting there (one that came by itself meanwhile may be leaving).
        MerchantShip merchant = UnityEngine.Object.FindObjectsOfType<MerchantShip>().Single(m => m.GetShipData().status is MerchantShip.Status.SailingToDock or MerchantShip.Status.Waiting);
        RunUntil(merchant.ValidToSelect, 80); // waiting at the dock
        Run("key Space"); // traded paused: no villager moves the dock's wood, nothing else moves the gold meanwhile
        // Paused, the dock's loaders still claim (each within 30 frames) what it holds beyond the order, which the dock then
        // no longer offers; what it offers once they have is what the trade starts from.
        Run("frames 30");
        int wood = Stock(dock).Get(FreeResourceType.Tree);
        Point(merchant.GetComponentInChildren<InWorldExclamation>().transform.position);
        Run("click", "frames 1"); // the mark over the ship opens its window
        Assert.True(GameUI.inst.merchantUI.gameObject.activeSelf);
        Assert.DoesNotContain(Program.Screen(), t => t.StartsWith("MerchantUI.progressText")); // docked: the trade, not the way

        LandmassOwner owner = Player.inst.PlayerLandmassOwner;
        (owner.MaxGoldStorage, owner.Gold) = (100, 50); // the gold a treasury would hold
        MerchantShip.ShipData ship = merchant.GetShipData();
        FreeResourceType kind = Enumerable.Range(0, 9).Select(i => (FreeResourceType)i).Single(t => ship.hold.Get(t) > 0);
        int held = ship.hold.Get(kind), sold = 50 + 10 * ship.sellToPrice.Get(FreeResourceType.Tree);
        // 10 of the dock's wood sold (the sell tab's rows: wheat, then wood, …).
        Run("press Sell", "set ResourceLineItemUI.orderAmt#2 10", "press CompleteTransaction");
        Assert.Equal(sold, owner.Gold);
        Assert.Equal(wood - 10, Stock(dock).Get(FreeResourceType.Tree));
        // The buy tab's rows: the wood, then the ship's own goods. Each row is cut to what the gold buys, but 5 wood and
        // as many of its goods as the gold buys are more than the gold together: the purchase is refused.
        Run("press Buy", "set ResourceLineItemUI.orderAmt 5", "set ResourceLineItemUI.orderAmt#2 99", "press CompleteTransaction");
        Assert.Equal(sold, owner.Gold);
        Assert.Equal((10, held), (merchant.GetShipData().hold.Get(FreeResourceType.Tree), merchant.GetShipData().hold.Get(kind)));
        // The 5 wood alone: they go from the hold into the dock.
        Run("set ResourceLineItemUI.orderAmt#2 0", "press CompleteTransaction");
        Assert.Equal(sold - 5 * ship.buyFromPrice.Get(FreeResourceType.Tree), owner.Gold);
        Assert.Equal((5, wood - 5), (merchant.GetShipData().hold.Get(FreeResourceType.Tree), Stock(dock).Get(FreeResourceType.Tree)));
    }

    // A destination added in the ship's window (its Nth row): the dock picked, a row of goods added, stone picked, Load or
    // Unload, and 5 typed.
    static void Order(Building dock, int n, string loadUnload)
    {
        Run("call ShipUI.OnClickedAddDestination", $"set ShipDestinationUI.destinationDrop#{n} {Player.inst.GetBuildingList("dock").data.ToList().IndexOf(dock)}",
            $"press +#{n}", $"set ResourceEntryUI.resourceDrop#{n} Stone", $"set ResourceEntryUI.loadUnloadDrop#{n} {loadUnload}", $"set ResourceEntryUI.valueTxt#{n} 5");
    }

    [Fact]
    public void TransportShipBuiltOnWaterCarriesGoodsToAnotherLandmass()
    {
        Keep();
        var (onLand, screen) = PlaceAt("pier", 70, 68);
        Assert.Null(onLand);
        Assert.Contains("BuildInfoUI.ruleTextUI: Piers must be built in water.", screen);
        // Two piers out from the shore (each stands on water and is walked on once built), the ship beside the second.
        Building pier = PlaceAt("pier", 66, 69).Item1, pier2 = PlaceAt("pier", 65, 69).Item1;
        RunUntil(() => pier.IsBuilt() && pier2.IsBuilt());
        Assert.True(pier2.IsBuilt());
        (onLand, screen) = PlaceAt("transportship", 70, 68);
        Assert.Null(onLand);
        Assert.Contains("BuildInfoUI.ruleTextUI: Ships must be placed in water.", screen);
        Building launch = PlaceAt("transportship", 65, 70).Item1;
        launch.CompleteBuild();
        Run("frames 2"); // the ship is launched where it was built, and the building goes
        Ship ship = UnityEngine.Object.FindObjectsOfType<Ship>().Single();
        Assert.False(launch);
        Assert.Equal(new Vector2(66, 71), new Vector2(ship.transform.position.x, ship.transform.position.z));

        // A dock at home, an outpost and a dock on the island to the west.
        Building home = PlaceAt("dock", 67, 68).Item1;
        PlaceAt("outpost", 18, 62, "Town").Item1.CompleteBuild();
        Building far = PlaceAt("dock", 24, 68).Item1;
        far.CompleteBuild();
        Assert.NotEqual(home.LandMass(), far.LandMass());
        // The home dock, built, takes in the keep's stone by its workers.
        RunUntil(() => Stock(home).Get(FreeResourceType.Stone) >= 5, 250);
        // The mark over the ship opens its window: load 5 stone at home, unload them at the far dock.
        Point(ship.GetComponentInChildren<InWorldExclamation>().transform.position);
        Run("click");
        Assert.True(GameUI.inst.shipUI.gameObject.activeSelf);
        Order(home, 1, "Load");
        Order(far, 2, "Unload");
        RunUntil(() => Stock(far).Get(FreeResourceType.Stone) > 0, 40);
        Assert.Equal(5, Stock(far).Get(FreeResourceType.Stone));
        Assert.InRange(ship.transform.position.x, 24, 30);
    }

    // A troop ship launched off the shore, selected and sent (a right click) to an army on the shore, takes it aboard and
    // keeps it there.
    [Fact]
    public void TroopShipTakesAnArmyAboardFromTheShore()
    {
        Keep();
        PlaceAt("trooptransportship", 65, 70).Item1.CompleteBuild();
        Run("frames 2");
        TroopTransportShip ship = UnityEngine.Object.FindObjectsOfType<TroopTransportShip>().Single();
        UnitSystem.Army army = UnitSystem.inst.MakeArmy(World.inst.GetCellData(67, 69).Center, 0, 0, UnitSystem.ArmyType.Default);
        for (int i = 0; i < UnitSystem.MaxUnits; i++) UnitSystem.inst.AddUnit(army);
        Run("frames 30");
        Point(ship.transform.position);
        Run("click");
        Vector3 at = Camera.main.WorldToScreenPoint(army.GetPos());
        Run($"mouse {at.x} {at.y}", "click 1");
        RunUntil(() => ship.Arrived() && ship.CarryCount() > 0, 20);
        Run("frames 30");
        Assert.True(army.IsBeingCarried());
        Assert.Equal(1, ship.CarryCount());
    }
}
