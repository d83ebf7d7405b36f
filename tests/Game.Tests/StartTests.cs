using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartEndsOnQuit()
    {
        var input = new System.IO.StringReader("quit\n");
        System.Console.SetIn(input);
        Program.Main(new string[0]);
    }

    // The splash shows for its minimum load time (3 s), then SceneSwitcher lets the main scene in, finding its world, and
    // goes: the main menu is shown, and nothing of the splash, the game's panel or the new map's screen.
    [Fact]
    public void MainMenuFollowsSplash()
    {
        Program.Start();
        Assert.True(Time.time - Time.timeSinceLevelLoad >= 3f);
        Assert.Same(World.inst, Assets.SceneSwitcher.world);
        Assert.Null(Object.FindObjectOfType<Assets.SceneSwitcher>());
        Assert.Null(Object.FindObjectOfType<SplashScreen>());
        string[] screen = Program.Screen();
        Assert.Contains("MainMenuMode.mainMenuUI", screen);
        Assert.DoesNotContain(screen, s => s.Contains("SpeedControlUI") || s.Contains("PopulationUI") || s.Contains("MapSettingsUI") || s.Contains("SeedButtonUI"));
    }
}
