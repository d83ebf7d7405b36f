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
        try
        {
            Run("call VR.EnableVR", "frames 30");
            Assert.True(VR.inVR);
            Assert.Equal(20f, VR.eyeSize.Scale); // the main menu's eye scale, reached by the play area
            Assert.Equal(20f, VR.eyeSize.transform.localScale.x);
            Assert.IsType<VRController>(PointingSystem.GetPointer());
            NewGameFromMenu();
            Run("frames 300", "call LeftVRControllerHelper.ShowCastleBuildMenu", "frames 30");
            Assert.True(BuildUI.inst.VRMenuActive());
            Assert.Contains("BuildUI.tabTitle: Castle", Program.Screen());
        }
        finally { VR.inVR = false; VR.OnVRMode = null; }
    }
}
