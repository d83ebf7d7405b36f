using System;
using System.Linq;
using Assets.Code;
using UnityEngine;
using Xunit;
using static Play;

// A barracks, selected, shows its panel; its train button trains villagers into an army that takes orders.
public class BarracksTests
{
    [Fact]
    public void TheBarracksPanelTrainsAnArmyThatTakesAMoveOrder()
    {
        NewGame();
        Building keep = KeepBuilt();
        for (int i = 0; i < 20; i++) Player.inst.AddVillager(keep.Center()); // a town grown enough for a squad
        keep.GetComponent<Keep>().woodStack.Add(40);
        keep.GetComponent<Keep>().stoneStack.Add(40);
        Run("frames 2");
        Building b = Place("Castle", "barracks");
        Run("click 1", "key Alpha3"); // done placing; the fastest speed
        RunUntil(b.IsBuilt, 90);
        Barracks barracks = b.GetComponent<Barracks>();
        barracks.resourcesStored.Add(ResourceAmount.Make(FreeResourceType.Armament, Barracks.SquadSize)); // what its gatherers bring
        LandmassOwner owner = World.GetLandmassOwner(b.LandMass());
        owner.MaxGoldStorage = owner.Gold = 100; // the gold a throne room would hold
        Point(b.Center());
        Run("click", "frames 5");
        Assert.True(GameUI.inst.barracksUI.gameObject.activeSelf);
        Assert.False(GameUI.inst.archerUI.gameObject.activeSelf);
        int villagers = Player.inst.Workers.Count;
        Run("press BarracksUI.TrainButton");
        RunUntil(() => UnitSystem.inst.GetPlayerArmies() > 0, 90);
        // The conscripts walked in and came out a squad with its general.
        Assert.Equal(villagers - Barracks.SquadSize, Player.inst.Workers.Count);
        Assert.Equal(100 - Barracks.SquadSize * barracks.unitGoldCost, owner.Gold);
        UnitSystem.Army army = UnitSystem.inst.GetAmry(0);
        Assert.Equal(UnitSystem.MaxUnits, army.group.units.Count);
        Assert.NotNull(army.general);
        // Selected (a click on it) and sent (a right click on a cell further off), it goes there.
        RunUntil(() => !army.moving, 20);
        Point(army.GetPos());
        Run("click");
        Cell to = World.inst.GetCellData(army.GetPos() + new Vector3(4, 0, 0));
        Point(to.Center);
        Run("click 1");
        Assert.Same(to, army.GetMoveTarget());
        RunUntil(() => World.inst.GetCellData(army.GetPos()) == to, 20);
        Assert.Same(to, World.inst.GetCellData(army.GetPos()));
    }
}
