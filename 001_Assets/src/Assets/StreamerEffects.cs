/*
 * Timed gameplay effects, each a UI component that turns on one shared static flag while it lives
 * and turns it off when it goes away. When the component is enabled it looks up its IconImage,
 * Name and Timer children and then calls the subclass OnStart, which sets the icon, the duration
 * and the flag. Each frame Update advances the timer on unscaled time, shows the time left, and
 * destroys the object once the timer reports finished or Done was called. Destruction disables the
 * component, so OnDisable runs OnEnd and the flag is cleared. Each subclass can redeclare the
 * static methods that give its availability and its localization term.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using I2.Loc;
using System;
using Assets;

namespace Assets {
    /// <summary>
    /// Global switches that start false; an effect's OnStart sets one and the matching OnEnd sets
    /// it back to false.
    /// </summary>
    public static class StreamerEffects {
        public static bool Flag_ChopFaster = false;
        public static bool Flag_TreeDoubleYield = false;
        public static bool Flag_BetterCropYield = false;
        public static bool Flag_BetterQuarry = false;
        public static bool Flag_BetterCharcoalMakers = false;
        public static bool Flag_BetterMines = false;
        public static bool Flag_BetterBlacksmiths = false;
        public static bool Flag_BetterBarracksTraining = false;
        public static bool Flag_SuperSpeedTroll = false;
        public static bool Flag_VeryCloudySky = false;
        public static bool Flag_StrongerEnemies = false;
        public static bool Flag_StrongerArmies = false;
        public static bool Flag_FastVillagers = false;
        public static bool Flag_SlowVillagers = false;
        public static bool Flag_VillagersCarryMore = false;
        public static bool Flag_FasterAttackSpeed = false;
        public static bool Flag_BuildingCostsReduced = false;
        public static bool Flag_FreeBuilding = false;
        public static bool Flag_LightningStorm = false;
    }

    public abstract class StreamerEffect : MonoBehaviour {

        protected Image Icon;
        protected Localize NameText;
        protected TextMeshProUGUI TimerText;
        /// <summary>
        /// Created with 0. Each OnStart either assigns the real Duration or disables the timer, for
        /// effects that end through Done.
        /// </summary>
        protected Timer Timer = new Timer(0);

        public abstract void OnStart();
        public abstract void OnEnd();

        /// <summary>
        /// Set by Done and checked in Update beside the timer, so an effect can end before its
        /// countdown runs out, or without one.
        /// </summary>
        private bool manualDone = false;
        /// <summary>
        /// Each child lookup must succeed. If the IconImage, Name or Timer child is missing, Find
        /// gives null and the GetComponent call throws, and OnStart relies on Icon and TimerText
        /// being set.
        /// </summary>
        private void OnEnable() {
            var Icon_transform = transform.Find("IconImage");
            Icon = Icon_transform.GetComponent<Image>();

            var NameText_transform = transform.Find("Name");
            NameText = NameText_transform.GetComponent<Localize>();
            // Applies a term that SetTerm received before this component was enabled and NameText
            // existed.
            if (!string.IsNullOrEmpty(pendingTerm)) { NameText.Term = pendingTerm; }

            var TimerText_transform = transform.Find("Timer");
            TimerText = TimerText_transform.GetComponent<TextMeshProUGUI>();

            OnStart();
        }

        void OnDisable() {
            OnEnd();
        }

        void Update() {
            // Reads as (Timer present and Timer.Update true) or manualDone, so Timer.Update runs
            // only when a timer exists. Unscaled delta time keeps the countdown in real seconds
            // whatever Time.timeScale is.
            if (Timer != null && Timer.Update(Time.unscaledDeltaTime) || manualDone) {
                Destroy(gameObject);
            } else {
                if (Timer != null) {
                    // Time left as minutes and seconds. For example, Duration 60 and CurrTime 15.5
                    // give 44.5 s, shown as 00:44, and a full 60 s shows as 01:00.
                    TimeSpan t = TimeSpan.FromSeconds(Timer.Duration - Timer.CurrTime);
                    TimerText.text = string.Format("{0:00}:{1:00}", t.Minutes, t.Seconds);
                }
                OnUpdate();
            }
        }

        /// <summary>
        /// Only requests removal; Update destroys the object on the next frame, and that runs
        /// OnEnd.
        /// </summary>
        public void Done() {
            manualDone = true;
        }

        public float TimeRemaining() {
            return Timer.Duration - Timer.CurrTime;
        }

        /// <summary>
        /// This is static, so subclasses hide it rather than override it, and callers must go
        /// through the concrete effect type to get that effect's term segment.
        /// </summary>
        public static string GetTermSegment() { return string.Empty; }

        string pendingTerm;

        public virtual void OnUpdate() { }

        /// <summary>
        /// Same hiding pattern as GetTermSegment: the base treats an effect as always available,
        /// and subclasses with conditions declare their own version.
        /// </summary>
        public static bool PrereqSatisfied() { return true; }

        /// <summary>
        /// Before OnEnable has found NameText, the term is kept in pendingTerm and applied there;
        /// after that it is set directly.
        /// </summary>
        public void SetTerm(string term) {
            if (NameText == null) { pendingTerm = term; return; }
            NameText.Term = term;
        }
    }
    
    /// <summary>
    /// The common shape of an effect: an icon from Resources, a 60-second countdown, and a flag
    /// turned on at start and off at end.
    /// </summary>
    public class StreamerEffect_ChopFaster : StreamerEffect {
        public override void OnStart() {
            Icon.sprite = Resources.Load<Sprite>("StreamerEffectIcons\\fastchop");
            Timer.Duration = 60;
            StreamerEffects.Flag_ChopFaster = true;
        }

        public override void OnEnd() {
            StreamerEffects.Flag_ChopFaster = false;
        }
        public static string GetTermSegment() { return "FastChopping"; }
    }

    public class StreamerEffect_TreeDoubleYield : StreamerEffect {
        public override void OnStart() {
            Icon.sprite = Resources.Load<Sprite>("StreamerEffectIcons\\fastchop");
            Timer.Duration = 45;
            StreamerEffects.Flag_TreeDoubleYield = true;
        }

        public override void OnEnd() {
            StreamerEffects.Flag_TreeDoubleYield = false;
        }
        public static string GetTermSegment() { return "TreeDoubleYield"; }
    }

    public class StreamerEffect_BetterCropYield : StreamerEffect {
        public override void OnStart() {
            Icon.sprite = Resources.Load<Sprite>("StreamerEffectIcons\\cropyield");
            Timer.Duration = 60;
            StreamerEffects.Flag_BetterCropYield = true;
        }

        public override void OnEnd() {
            StreamerEffects.Flag_BetterCropYield = false;
        }
        public static string GetTermSegment() { return "BetterCropYield"; }
    }

    
    public class StreamerEffect_BetterQuarry : StreamerEffect {
        public override void OnStart() {
            Icon.sprite = Resources.Load<Sprite>("StreamerEffectIcons\\betterquarry");
            Timer.Duration = 60;
            StreamerEffects.Flag_BetterQuarry = true;
        }

        public override void OnEnd() {
            StreamerEffects.Flag_BetterQuarry = false;
        }

        /// <summary>
        /// Offered only when a building with unique name quarry stands on the player's land mass
        /// and total stone is under 500, so 499 stone qualifies and 500 does not.
        /// </summary>
        public static bool PrereqSatisfied() {
            return Player.inst.DoesAnyBuildingHaveUniqueNameOnPlayerLandMass("quarry") &&
                Player.inst.resourcesTotal.Get(FreeResourceType.Stone) < 500;
        }

        public static string GetTermSegment() { return "BetterQuarry"; }
    }
    public class StreamerEffect_BetterCharcoalMakers : StreamerEffect {
        public override void OnStart() {
            Icon.sprite = Resources.Load<Sprite>("StreamerEffectIcons\\bettercharcoal");
            Timer.Duration = 60;
            StreamerEffects.Flag_BetterCharcoalMakers = true;
        }

        public override void OnEnd() {
            StreamerEffects.Flag_BetterCharcoalMakers = false;
        }

        /// <summary>
        /// Same rule as the quarry effect, applied to charcoal makers and charcoal stock.
        /// </summary>
        public static bool PrereqSatisfied() {
            return Player.inst.DoesAnyBuildingHaveUniqueNameOnPlayerLandMass("charcoalmaker") &&
                Player.inst.resourcesTotal.Get(FreeResourceType.Charcoal)<500;
        }

        public static string GetTermSegment() { return "BetterCharcoalMakers"; }
    }

    public class StreamerEffect_BetterMines : StreamerEffect {
        public override void OnStart() {
            Icon.sprite = Resources.Load<Sprite>("StreamerEffectIcons\\betteriron");
            Timer.Duration = 60;
            StreamerEffects.Flag_BetterMines = true;
        }

        public override void OnEnd() {
            StreamerEffects.Flag_BetterMines = false;
        }

        /// <summary>
        /// Same rule again, applied to iron mines and iron ore stock.
        /// </summary>
        public static bool PrereqSatisfied() {
            return Player.inst.DoesAnyBuildingHaveUniqueNameOnPlayerLandMass("ironmine") &&
                Player.inst.resourcesTotal.Get(FreeResourceType.IronOre) < 500;
        }

        public static string GetTermSegment() { return "BetterMines"; }
    }

    public class StreamerEffect_BetterBlacksmiths : StreamerEffect {
        public override void OnStart() {
            Icon.sprite = Resources.Load<Sprite>("StreamerEffectIcons\\betterblacksmith");
            Timer.Duration = 60;
            StreamerEffects.Flag_BetterBlacksmiths = true;
        }

        public override void OnEnd() {
            StreamerEffects.Flag_BetterBlacksmiths = false;
        }

        public static bool PrereqSatisfied() {
            // Unlike the quarry, charcoal and mine effects there is no stock limit; a blacksmith
            // on the player's land mass is enough.
            return Player.inst.DoesAnyBuildingHaveUniqueNameOnPlayerLandMass("blacksmith");
        }

        public static string GetTermSegment() { return "BetterBlacksmiths"; }
    }

    public class StreamerEffect_BetterBarracksTraining : StreamerEffect {
        public override void OnStart() {
            Icon.sprite = Resources.Load<Sprite>("StreamerEffectIcons\\betterbarracks");
            Timer.Duration = 60;
            StreamerEffects.Flag_BetterBarracksTraining = true;
        }

        public override void OnEnd() {
            StreamerEffects.Flag_BetterBarracksTraining = false;
        }

        public static bool PrereqSatisfied() {
            return Player.inst.DoesAnyBuildingHaveUniqueNameOnPlayerLandMass("barracks");
        }

        public static string GetTermSegment() { return "BetterBarracksTraining"; }
    }

    public class StreamerEffect_SuperSpeedTroll : StreamerEffect {
        /// <summary>
        /// The speed in use before the effect, which OnEnd restores.
        /// </summary>
        int lastSpeed;
        public override void OnStart() {
            Icon.sprite = Resources.Load<Sprite>("StreamerEffectIcons\\superspeedtroll");
            Timer.Duration = 10;
            // Must be read before SetSuperSpeed changes it, or OnEnd would restore the super
            // speed.
            lastSpeed = TimeManager.inst.speedInUse;
            StreamerEffects.Flag_SuperSpeedTroll = true;
            // The speed buttons stay locked for the 10 seconds so the player cannot switch back
            // early; OnEnd unlocks them.
            SpeedControlUI.inst.ButtonsInteractable(false);
            SpeedControlUI.inst.SetSuperSpeed();
        }

        public override void OnEnd() {
            StreamerEffects.Flag_SuperSpeedTroll = false;
            SpeedControlUI.inst.ButtonsInteractable(true);
            SpeedControlUI.inst.SetSpeed(lastSpeed,false);
        }
        public static string GetTermSegment() { return "SuperSpeedTroll"; }
    }
   

    public class StreamerEffect_VeryCloudySky : StreamerEffect {
        public override void OnStart() {
            Icon.sprite = Resources.Load<Sprite>("StreamerEffectIcons\\verycloudysky");
            Timer.Duration = 45;
            StreamerEffects.Flag_VeryCloudySky = true;
        }

        public override void OnEnd() {
            StreamerEffects.Flag_VeryCloudySky = false;
        }
        public static string GetTermSegment() { return "VeryCloudySky"; }
    }

    public class StreamerEffect_StrongerEnemies : StreamerEffect {
        /// <summary>
        /// Built with false; OnUpdate feeds it the raid state every frame.
        /// </summary>
        EdgeTrigger edgeTrigger = new EdgeTrigger(false);

        public override void OnStart() {
            Icon.sprite = Resources.Load<Sprite>("StreamerEffectIcons\\strongerenemies");
            // The countdown is switched off and its text hidden, so this effect is ended from
            // OnUpdate through Done rather than by time.
            TimerText.enabled = false;
            Timer.Enabled = false;
            StreamerEffects.Flag_StrongerEnemies = true;
        }

        public override void OnUpdate() {
            // Done is called when CheckFalling returns true for the current raid state, which ties
            // the end of the effect to raids instead of a duration.
            if (edgeTrigger.CheckFalling((RaiderSystem.inst.IsRaidInProgress()))) {
                Done();
            }
        }

        public override void OnEnd() {
            StreamerEffects.Flag_StrongerEnemies = false;
        }

        public static bool PrereqSatisfied() {
            // Not allowed on Easy difficulty, and only when dragons or vikings may currently
            // spawn.
            return Player.inst.difficulty != Player.Difficulty.Easy && (DragonSpawn.inst.AllowSpawning() || RaiderSystem.inst.AllowSpawningVikings());
        }
        
        public static string GetTermSegment() { return "StrongerEnemies"; }
    }

    public class StreamerEffect_StrongerArmies : StreamerEffect {
        EdgeTrigger edgeTrigger = new EdgeTrigger(false);

        public override void OnStart() {
            Icon.sprite = Resources.Load<Sprite>("StreamerEffectIcons\\strongerarmies");
            // Ends through raids in the same way as StrongerEnemies.
            TimerText.enabled = false;
            Timer.Enabled = false;
            StreamerEffects.Flag_StrongerArmies = true;
        }

        public override void OnUpdate() {
            if (edgeTrigger.CheckFalling((RaiderSystem.inst.IsRaidInProgress()))) {
                Done();
            }
        }

        public override void OnEnd() {
            StreamerEffects.Flag_StrongerArmies = false;
        }

        public static bool PrereqSatisfied() {
            // Needs at least one player army.
            return UnitSystem.inst.GetPlayerArmies() > 0;
        }
        public static string GetTermSegment() { return "StrongerArmies"; }
    }
}
