using UnityEngine;
using Xunit;
using static Play;

// Issue 27: entering VR with the stand-in headset converts the game, and it goes on running in VR.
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
            // The tab's VR build items; the VR pointer uses the keep's, which goes onto the cursor.
            BuildItemVR[] items = Object.FindObjectsOfType<BuildItemVR>();
            Assert.Contains("BuildItemVR.titleText: " + items[0].prefab.FriendlyName, Program.Screen());
            System.Array.Find(items, i => i.prefab.UniqueName == "keep").interactObject.StartUsing();
            Run("frames 10");
            Assert.False(BuildUI.inst.VRMenuActive());
            Assert.Contains(Object.FindObjectsOfType<Building>(), b => b.UniqueName == "keep");
            Assert.Equal("", faults.ToString());
        }
        finally { VR.inVR = false; VR.OnVRMode = null; System.Console.SetError(err); }
    }
}
