using UnityEngine;
using Xunit;
using static Play;

// Entering VR with the stand-in headset converts the game, and it goes on running in VR; the right
// controller's hand uses the build menu's cards and the touchpad places or drops the building held.
public class VRTests
{
    [Fact]
    public void EnteringVRConvertsTheGameAndItRunsOn()
    {
        VR.OnVRMode = null; // as in a fresh process: every scene built in this one added its VR again
        Program.Start();
        var faults = new System.IO.StringWriter(); // a frame's fault goes to standard error
        System.IO.TextWriter err = System.Console.Error;
        System.Console.SetError(faults);
        try
        {
            Run("call VR.EnableVR", "frames 30");
            Assert.True(VR.inVR);
            Assert.Equal(20f, VR.eyeSize.Scale); // the main menu's eye scale, reached by the play area
            Assert.Equal(20f, VR.eyeSize.transform.localScale.x);
            Assert.IsType<VRController>(PointingSystem.GetPointer());
            NewGameFromMenu();
            Run("frames 300", "call LeftVRControllerHelper.ShowTownBuildMenu", "frames 30");
            Assert.True(BuildUI.inst.VRMenuActive());
            Assert.Contains("BuildUI.tabTitle: Town", Program.Screen());
            // The tab's VR build items; the right controller aimed at the keep's uses it, which goes onto the cursor.
            BuildItemVR[] items = Object.FindObjectsOfType<BuildItemVR>();
            Assert.Contains("BuildItemVR.titleText: " + items[0].prefab.FriendlyName, Program.Screen());
            Use("Keep");
            Assert.False(BuildUI.inst.VRMenuActive());
            Assert.Contains(Object.FindObjectsOfType<Building>(), b => b.UniqueName == "keep");
            // Aimed at land, the touchpad's accept places it, and the first villagers build it.
            Run("mouse 254 307", "frames 10", "press Accept");
            Building keep = Assert.Single(Player.inst.Buildings);
            Assert.Equal("keep", keep.UniqueName);
            RunUntil(keep.IsBuilt);
            Assert.True(keep.IsBuilt());
            // A card the town cannot pay for is refused; the touchpad's cancel drops a building held.
            Run("call LeftVRControllerHelper.ShowTownBuildMenu", "frames 10");
            BuildItemVR cathedral = System.Array.Find(Object.FindObjectsOfType<BuildItemVR>(), i => i.prefab.UniqueName == "cathedral");
            bool used = false;
            cathedral.interactObject.InteractableObjectUsed += (o, e) => used = true;
            Use("Cathedral");
            Assert.True(used && !cathedral.IsEnabled() && BuildUI.inst.VRMenuActive());
            Assert.Equal(new[] { keep }, Object.FindObjectsOfType<Building>());
            Use("Road");
            Assert.Contains(Object.FindObjectsOfType<Building>(), b => b.UniqueName == "road");
            Run("press Cancel", "frames 10");
            Assert.Equal(new[] { keep }, Object.FindObjectsOfType<Building>());
            Assert.Equal("", faults.ToString());
        }
        finally { VR.inVR = false; VR.OnVRMode = null; System.Console.SetError(err); }
    }

    // The right controller aimed at the shown card NAME (where the screen shows it) and its trigger pulled.
    static void Use(string name)
    {
        string[] at = System.Array.Find(Program.Screen(), l => l.StartsWith("use " + name + " (")).Split('(', ' ', ')');
        Run($"mouse {at[^3]} {at[^2]}", "click", "frames 10");
    }
}
