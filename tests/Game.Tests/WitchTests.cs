using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Play;

// The witch hut's panel casts her spells for gold; the crop-yield vote makes fields yield more.
public class WitchTests
{
    static WitchHut Hut() => UnityEngine.Object.FindObjectsOfType<WitchHut>().Single();
    static Cell HutCell() => World.inst.GetCellData(Hut().transform.position);
    static WitchUI Panel => GameUI.inst.witchUI;
    // The player pans to the hut and clicks it, then a spell's button, named by the spell's title on it.
    static void SelectHut() { Cam.inst.SetDesiredTrackingPos(HutCell().Center); Run("frames 60"); Point(HutCell().Center); Run("click", "frames 5"); }
    static void PressSpell(WitchHut.Spells s) => Run("press " + I2.Loc.LocalizationManager.GetTranslation(Hut().GetSpellData((int)s).locKey));

    [Fact]
    public void ASpellIsCastForItsGoldThenCoolsDown()
    {
        NewGame();
        // The keep on the witch's landmass: the free site nearest her hut that takes it.
        Cell hut = HutCell();
        Cam.inst.SetDesiredTrackingPos(hut.Center); // the player pans there
        Run("frames 60", "call GameUI.OnShowBuildTabClicked Town", "call BuildUI.OnItemClicked keep");
        World w = World.inst;
        foreach (Cell c in Enumerable.Range(0, w.GridWidth * w.GridHeight).Select(i => w.GetCellData(i % w.GridWidth, i / w.GridWidth))
            .Where(c => c.landMassIdx == hut.landMassIdx && Math.Abs(c.x - hut.x) + Math.Abs(c.z - hut.z) > 4 && Enumerable.Range(-2, 5)
                .All(d => Enumerable.Range(-2, 5).All(e => w.GetCellDataClamped(c.x + d, c.z + e).Type == ResourceType.None)))
            .OrderBy(c => Math.Abs(c.x - hut.x) + Math.Abs(c.z - hut.z)).Take(20))
        {
            Point(c.Center);
            Run("click");
            if (Player.inst.Buildings.Count > 0) break;
        }
        RunUntil(Player.inst.Buildings[0].IsBuilt);
        LandmassOwner owner = World.GetLandmassOwner(hut.landMassIdx);
        owner.MaxGoldStorage = 100;
        owner.Gold = 5;
        typeof(WitchHut).GetField("latestSpell", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Hut(), WitchHut.Spells.FeedEveryone); // a spell she has taught
        SelectHut();
        Assert.True(Panel.gameObject.activeSelf);
        Assert.False(Panel.settleFirstContainer.activeSelf);
        int cost = Hut().GetSpellCost(0);
        PressSpell(WitchHut.Spells.FeedEveryone); // too little gold: refused
        Assert.Equal(5, owner.Gold);
        Assert.True(Panel.gameObject.activeSelf);
        owner.Gold = 100;
        PressSpell(WitchHut.Spells.FeedEveryone);
        Assert.Equal(100 - cost, owner.Gold);
        Assert.False(Panel.gameObject.activeSelf);
        Assert.Contains("EffectBanner.bannerVoterName: Chosen by", string.Join("\n", Program.Screen()));
        Run("press EffectBanner.dismissButton", "frames 5");
        SelectHut();
        PressSpell(WitchHut.Spells.FeedEveryone); // cooling down: not cast again
        Assert.Equal(100 - cost, owner.Gold);
        Assert.True(Panel.gameObject.activeSelf);
    }

    // On a landmass nobody has settled, the panel says to settle first and a spell casts nothing.
    [Fact]
    public void OnUnsettledLandThePanelSaysToSettleFirst()
    {
        NewGame();
        Building keep = Place("Town", "keep");
        RunUntil(keep.IsBuilt);
        Assert.Null(World.GetLandmassOwner(HutCell().landMassIdx));
        typeof(WitchHut).GetField("latestSpell", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Hut(), WitchHut.Spells.FeedEveryone);
        SelectHut();
        Assert.True(Panel.gameObject.activeSelf);
        Assert.Equal("Settle some land first.", Panel.settleFirstContainer.GetComponent<TMPro.TMP_Text>().text);
        PressSpell(WitchHut.Spells.FeedEveryone);
        Assert.True(Panel.gameObject.activeSelf);
        Assert.Equal(0, Hut().GetSpellCooldown(0));
    }

    // A staffed field through the same span of summer, before and during the crop-yield vote's effect.
    [Fact]
    public void AFieldYieldsDoubleDuringTheCropVote()
    {
        NewGame();
        Building keep = KeepBuilt();
        Building farm = Place("Food", "farm");
        RunUntil(() => farm.IsBuilt() && farm.GetWorkerPercent() == 1);
        Field field = farm.GetComponent<Field>();
        int Summer() { Weather.inst.SetSeason(Weather.Season.Summer); Run("frames 600"); Weather.inst.SetSeason(Weather.Season.Fall); Run("frames 1"); return field.cropStack.Count(); }
        int crop = Summer();
        Assert.NotEqual(0, crop);
        EffectBanner.inst.ShowBannerVoteSystem(TwitchBonus.VotablesOnly.First(v => v.Implementation == typeof(Assets.StreamerEffect_BetterCropYield)), "ann");
        Run("press EffectBanner.dismissButton", "frames 1");
        Assert.True(Assets.StreamerEffects.Flag_BetterCropYield);
        field.cropStack.Clear();
        Assert.InRange(Summer(), 2 * crop - 1, 2 * crop + 1);
    }
}
