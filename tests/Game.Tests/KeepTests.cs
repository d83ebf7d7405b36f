/*
 * A creative game started from the menu with banner 2 and free building places the keep and the
 * town square, checks that both cloths show banner 2's texture, then places three rooms in turn
 * and reads the keep's level after each, before adding gold.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// The keep rises a level for each great room, in any order; it and the town square fly the picked banner; a throne room holds gold.
public class KeepTests
{
    [Fact]
    public void EachGreatRoomRaisesTheKeepALevelAndAThroneRoomBuiltForFreeHoldsGold()
    {
        Program.Start();
        Run("call MainMenuMode.OnClickedNew", "call MainMenuMode.OnClickedCreativeMode", "call MainMenuMode.OnClickedRegenSeed 1234",
            "call MainMenuMode.OnClickedStartMap", "call PickNameUI.OnPickBanner 2", "call MainMenuMode.OnClickedAcceptNameBanner", "frames 90",
            "call CreativeModeOptions.OnToggleOptions", "press Build for free", "call CreativeModeOptions.OnToggleOptions");
        Upgradeable keep = Place("Town", "keep").GetComponent<Upgradeable>();
        Building square = Place("Town", "townsquare");
        // A right click ends placing.
        Run("click 1", "frames 2");
        Assert.All(new[] { keep.GetComponentInChildren<Cloth>().GetComponent<SkinnedMeshRenderer>(), square.GetComponentInChildren<SkinnedMeshRenderer>() },
            r => Assert.Same(Player.inst.banners[2], r.sharedMaterial.GetTexture("_MainTex")));
        // Select runs lazily, so the enumeration inside Assert.Equal places each room and reads
        // keep.level right after it: greathall gives 1, chamberofwar 2 and throneroom 3.
        Assert.Equal(new[] { 1, 2, 3 }, new[] { ("Town", "greathall"), ("Castle", "chamberofwar"), ("Castle", "throneroom") }
            .Select(r => { Place(r.Item1, r.Item2); Run("click 1", "frames 2"); return keep.level; }));
        Run("call CreativeModeOptions.AddGold", "frames 30");
        Assert.Equal(250, Player.inst.PlayerLandmassOwner.Gold);
    }
}
