using System;
using UnityEngine;
using Xunit;
using static Play;

// Each inspector field its own placeholder (a dialog's two buttons, a panel's texts); villagers can be clicked.
public class WiringTests
{
    // The creative new map cleared to deep water fails MapEdit.Validate: No on the confirmation stays, Yes goes on.
    [Fact]
    public void BadMapConfirmationNoStaysYesGoesOn()
    {
        Program.Start();
        Run("call MainMenuMode.OnClickedNew", "call MainMenuMode.OnClickedCreativeMode");
        MainMenuMode menu = GameState.inst.mainMenuMode;
        menu.mapEditUI.GetComponent<MapEdit>(); // the editor on its panel
        Run("call MapEdit.ClearMap", "call MainMenuMode.OnClickedStartMap");
        Assert.Contains("press Confirmation.noButton", Program.Screen());
        Run("press Confirmation.noButton");
        Assert.Contains("MainMenuMode.newMapUI", Program.Screen());
        Assert.DoesNotContain("MainMenuMode.nameBannerUI", Program.Screen());
        Run("call MainMenuMode.OnClickedStartMap", "press Confirmation.yesButton");
        Assert.Contains("MainMenuMode.nameBannerUI", Program.Screen());
    }

    // A click on the built keep opens its panel with its own texts; a click on a villager (the game paused) shows that villager.
    [Fact]
    public void KeepAndVillagerAreInspected()
    {
        NewGame();
        Building keep = Place("Town", "keep");
        for (int i = 0; i < 40 && !keep.IsBuilt(); i++) Run("frames 30");
        Point(keep.Center());
        Run("click", "frames 1");
        string[] screen = Program.Screen();
        Assert.Contains("WorkerUI.desc: " + keep.Description, screen);
        Assert.Contains("WorkerUI.customButtonTitle: Advisors", screen);
        Run("call Assets.TimeManager.SetPaused");
        Villager v = Player.inst.Workers.data[0];
        Point(v.pos + new Vector3(0f, 0.166f, 0f));
        Run("click", "frames 1");
        screen = Program.Screen();
        Assert.Contains("PersonUI.nameText: " + v.name, screen);
        Assert.Contains(screen, s => s.StartsWith("PersonUI.ageText: ") && s.EndsWith(" years old"));
    }

    // A click on a building under construction opens its construction panel; one on a built stockpile its order
    // form, with its stock and room, and no longer the construction panel; the resource bar shows the stock.
    [Fact]
    public void ConstructionSiteAndStockpileOpenTheirPanels()
    {
        NewGame();
        Building keep = Place("Town", "keep");
        Point(keep.Center());
        Run("click", "frames 1");
        Assert.Contains("ConstructUI.buildingTitle: Keep", Program.Screen());
        RunUntil(keep.IsBuilt);
        Run("key Backspace", "frames 30");
        Building pile = Place("Town", "smallstockpile");
        RunUntil(pile.IsBuilt);
        Point(pile.Center());
        Run("click", "frames 30");
        string[] screen = Program.Screen();
        Assert.DoesNotContain(screen, s => s.StartsWith("ConstructUI."));
        Assert.Contains("ResourceOrderFormUI.currTxt: 0", screen);
        Assert.Contains("ResourceOrderFormUI.maxTxt: 10", screen); // four slots less three, ten each
        Assert.Contains("ResourceUI.woodTextUI: " + Player.inst.FocusedResources.Get(FreeResourceType.Tree), screen);
    }
}
