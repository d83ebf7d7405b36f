using System;
using System.Linq;
using Assets.Code;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

// Issue 30: the merchant ship comes to a dock at the shore and trades through its window; piers and a transport ship
// stand on water, and the ship carries goods from the home dock to a dock on another landmass.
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

    // The player's click on a tab's button (the scene names it by its place in the window only).
    static void Complete(Transform tab) => tab.Find("CompleteTransaction").GetComponent<Button>().onClick.Invoke();

    [Fact]
    public void MerchantComesToTheDockAndTrades()
    {
        Keep();
        Building dock = PlaceAt("dock", 67, 68).Item1; // on the shore
        dock.CompleteBuild();
        Run("call TownNameUI.SetTownName cheat", "key M"); // the merchant's cheat key
        MerchantShip merchant = UnityEngine.Object.FindObjectsOfType<MerchantShip>().Single();
        RunUntil(merchant.ValidToSelect, 80); // waiting at the dock
        Point(merchant.GetComponentInChildren<InWorldExclamation>().transform.position);
        Run("click"); // the mark over the ship opens its window
        MerchantUI ui = GameUI.inst.merchantUI;
        Assert.True(ui.gameObject.activeSelf);

        LandmassOwner owner = Player.inst.PlayerLandmassOwner;
        owner.MaxGoldStorage = owner.Gold = 20; // the gold a treasury would hold
        MerchantShip.ShipData ship = merchant.GetShipData();
        FreeResourceType kind = Enumerable.Range(0, 9).Select(i => (FreeResourceType)i).Single(t => ship.hold.Get(t) > 0);
        int price = ship.buyFromPrice.Get(kind), held = ship.hold.Get(kind), bought = 20 / price;
        Transform buy = ui.transactionRoot.Find("buyTab");
        ResourceLineItemUI row = ui.buyContent.GetComponentsInChildren<ResourceLineItemUI>().Single();
        // 5 at 5 to 9 gold each is more than 20 gold: pressed at once, before the row cuts it, the purchase is refused.
        row.orderAmt.text = "5";
        Complete(buy);
        Assert.Equal(20, owner.Gold);
        Assert.Equal(held, merchant.GetShipData().hold.Get(kind));
        // A frame later the row has cut the order to what 20 gold buys; the goods go from the hold into the dock.
        Run("frames 1");
        Assert.Equal(bought.ToString(), row.orderAmt.text);
        Complete(buy);
        Assert.Equal(20 - bought * price, owner.Gold);
        Assert.Equal(held - bought, merchant.GetShipData().hold.Get(kind));
        Assert.Equal(bought, Stock(dock).Get(kind));

        // Two of them sold back from the dock's stock.
        ui.transactionRoot.Find("TabButtons").Find("Sell").GetComponent<Toggle>().isOn = true;
        Run("frames 1");
        ResourceLineItemUI sellRow = ui.sellContent.GetComponentsInChildren<ResourceLineItemUI>().Single(r => r.availableUI.text == bought.ToString());
        sellRow.orderAmt.text = "2";
        Complete(ui.transactionRoot.Find("sellTab"));
        Assert.Equal(20 - bought * price + 2 * ship.sellToPrice.Get(kind), owner.Gold);
        Assert.Equal(bought - 2, Stock(dock).Get(kind));
        Assert.Equal(held - bought + 2, merchant.GetShipData().hold.Get(kind));
    }

    // A destination added in the ship's window: the dock picked, a row of goods added, wood picked, load (0) or unload
    // (1), and 10 typed.
    static void Order(Building dock, int unload)
    {
        Run("call ShipUI.OnClickedAddDestination");
        ShipDestinationUI destination = GameUI.inst.shipUI.destinationsContainer.GetComponentsInChildren<ShipDestinationUI>().Last();
        destination.destinationDrop.value = Player.inst.GetBuildingList("dock").data.ToList().IndexOf(dock);
        destination.AddResourceEntry();
        ResourceEntryUI goods = destination.GetComponentInChildren<ResourceEntryUI>();
        goods.resourceDrop.value = (int)FreeResourceType.Tree;
        goods.loadUnloadDrop.value = unload;
        goods.valueTxt.text = "10";
        Run("frames 1");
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
        home.CompleteBuild();
        PlaceAt("outpost", 18, 62, "Town").Item1.CompleteBuild();
        Building far = PlaceAt("dock", 24, 68).Item1;
        far.CompleteBuild();
        Assert.NotEqual(home.LandMass(), far.LandMass());
        ResourceAmount wood = ResourceAmount.Make(FreeResourceType.Tree, 10);
        home.GetComponent<Stockpile>().Deposit(ref wood);
        // The mark over the ship opens its window: load 10 wood at home, unload them at the far dock.
        Point(ship.GetComponentInChildren<InWorldExclamation>().transform.position);
        Run("click");
        Assert.True(GameUI.inst.shipUI.gameObject.activeSelf);
        Order(home, 0);
        Order(far, 1);
        RunUntil(() => Stock(far).Get(FreeResourceType.Tree) > 0, 40);
        Assert.Equal(10, Stock(far).Get(FreeResourceType.Tree));
        Assert.Equal(0, Stock(home).Get(FreeResourceType.Tree));
        Assert.InRange(ship.transform.position.x, 24, 30);
    }
}
