/*
 * Implements the concrete streamer effects and the helpers they share. Timed effects set a static
 * flag on StreamerEffects in OnStart, give their Timer a Duration, and clear the same flag in
 * OnEnd, so the flag stays set only between those two calls. One-off effects do all their work in
 * OnStart and leave OnEnd empty. StreamerEffectActions gathers the kingdom-level operations
 * several effects reuse: gifts, plague, picking a random building and dragon arrival. Each effect
 * returns a name segment from GetTermSegment, and some also expose a static PrereqSatisfied that
 * tells whether the effect can currently act.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
using Assets.Code;

namespace Assets {
    /// <summary>
    /// What the one-off effects do to the player's kingdom. An effect whose Timer keeps its
    /// Duration of 0 acts once in OnStart and is gone on its first Update.
    /// </summary>
    static class StreamerEffectActions {
        /// <summary>
        /// Requires the player's keep, which must carry a Building. Gifts, stone clearing and ogre
        /// spawning all aim at this one landmass.
        /// </summary>
        public static int KeepLandMass() {
            return Player.inst.keep.GetComponent<Building>().LandMass();
        }

        /// <summary>
        /// Fills the free space of the storages on the keep's landmass that take the type, one
        /// after the other; what finds no room is lost.
        /// </summary>
        public static void Gift(FreeResourceType type, int amount) {
            // Only storages on the keep's landmass receive the gift, even when the player owns
            // other landmasses.
            var stores = FreeResourceManager.inst.GetResourceStorageListFor(type, KeepLandMass());
            for (int i = 0; i < stores.Count && amount > 0; i++) {
                // Each store gets the smaller of what is left and its free room. For example, 100
                // wood across stores with 30 and 120 free deposits 30, then 70. A store with no
                // room yields 0 and is skipped, and the loop stops once nothing is left.
                var put = ResourceAmount.Make(type, Mathf.Min(amount, stores.data[i].SpaceAvailable(type)));
                if (put.Get(type) > 0) {
                    // The remainder is reduced by the planned quantity before Deposit is called,
                    // not by anything Deposit reports.
                    amount -= put.Get(type);
                    stores.data[i].Deposit(ref put);
                }
            }
        }

        /// <summary>
        /// A random built building on the player's landmasses that passes the test, or null.
        /// </summary>
        public static Building RandomPlayerBuilding(Func<Building, bool> test) {
            var found = new List<Building>();
            // A building counts only if it is built, stands on a landmass the player still owns,
            // and passes the caller's test.
            foreach (var b in Player.inst.Buildings) {
                if (b.IsBuilt() && Player.inst.PlayerLandmassOwner.OwnsLandMass(b.LandMass()) && test(b))
                    found.Add(b);
            }
            return found.Count > 0 ? found[SRand.Range(0, found.Count)] : null;
        }

        /// <summary>
        /// count villagers picked at random fall sick; one picked twice or already sick counts.
        /// </summary>
        public static void Plague(int count, int strength) {
            var workers = Player.inst.Workers;
            // Villagers are picked with replacement from the live worker list, so count is an
            // upper bound on new infections. The loop ends early only when there are no workers at
            // all.
            for (int i = 0; i < count && workers.Count > 0; i++) {
                workers.data[SRand.Range(0, workers.Count)].BecomeSick(strength);
            }
        }

        /// <summary>
        /// The dragons of one attack come in together from one entry point.
        /// </summary>
        public static void DragonAttack(int babies) {
            // Every dragon of one attack shares this entry point. Each is scattered around it by
            // random x and z offsets from SRand.Range(-4, 4).
            Vector3 entry = DragonController.NewEntryExitPoint();
            for (int i = 0; i < babies; i++) {
                DragonSpawn.inst.SpawnBabyDragon(entry + new Vector3(SRand.Range(-4, 4), 0, SRand.Range(-4, 4)));
            }
        }
    }

    /// <summary>
    /// The timed effects that follow all share this shape, differing only in icon, Duration and
    /// flag: 60 here, 45 for slow villagers, 60 for carry-more, faster attack and cheaper
    /// buildings, and 30 for free building.
    /// </summary>
    public class StreamerEffect_FastVillagers : StreamerEffect {
        public override void OnStart() {
            Icon.sprite = Resources.Load<Sprite>("StreamerEffectIcons\\fastvillagers");
            Timer.Duration = 60;
            StreamerEffects.Flag_FastVillagers = true;
        }

        public override void OnEnd() {
            StreamerEffects.Flag_FastVillagers = false;
        }
        public static string GetTermSegment() { return "FastVillagers"; }
    }

    public class StreamerEffect_SlowVillagers : StreamerEffect {
        public override void OnStart() {
            Icon.sprite = Resources.Load<Sprite>("StreamerEffectIcons\\slowvillagers");
            Timer.Duration = 45;
            StreamerEffects.Flag_SlowVillagers = true;
        }

        public override void OnEnd() {
            StreamerEffects.Flag_SlowVillagers = false;
        }
        public static string GetTermSegment() { return "SlowVillagers"; }
    }

    public class StreamerEffect_VillagersCarryMore : StreamerEffect {
        public override void OnStart() {
            Icon.sprite = Resources.Load<Sprite>("StreamerEffectIcons\\carrymore");
            Timer.Duration = 60;
            StreamerEffects.Flag_VillagersCarryMore = true;
        }

        public override void OnEnd() {
            StreamerEffects.Flag_VillagersCarryMore = false;
        }
        public static string GetTermSegment() { return "VillagersCarryMore"; }
    }

    public class StreamerEffect_FasterAttackSpeed : StreamerEffect {
        public override void OnStart() {
            Icon.sprite = Resources.Load<Sprite>("StreamerEffectIcons\\fasterattack");
            Timer.Duration = 60;
            StreamerEffects.Flag_FasterAttackSpeed = true;
        }

        public override void OnEnd() {
            StreamerEffects.Flag_FasterAttackSpeed = false;
        }
        public static string GetTermSegment() { return "FasterAttackSpeed"; }
    }

    public class StreamerEffect_BuildingCostsReduced : StreamerEffect {
        public override void OnStart() {
            Icon.sprite = Resources.Load<Sprite>("StreamerEffectIcons\\cheaperbuildings");
            Timer.Duration = 60;
            StreamerEffects.Flag_BuildingCostsReduced = true;
        }

        public override void OnEnd() {
            StreamerEffects.Flag_BuildingCostsReduced = false;
        }
        public static string GetTermSegment() { return "BuildingCostsReduced"; }
    }

    public class StreamerEffect_FreeBuilding : StreamerEffect {
        public override void OnStart() {
            Icon.sprite = Resources.Load<Sprite>("StreamerEffectIcons\\freebuilding");
            Timer.Duration = 30;
            StreamerEffects.Flag_FreeBuilding = true;
        }

        public override void OnEnd() {
            StreamerEffects.Flag_FreeBuilding = false;
        }
        public static string GetTermSegment() { return "FreeBuilding"; }
    }

    /// <summary>
    /// Stormy weather, and every few seconds of game time a bolt strikes one of the player's
    /// buildings and sets it alight.
    /// </summary>
    public class StreamerEffect_LightningStorm : StreamerEffect {
        /// <summary>
        /// Paces the bolts independently of the effect's own Timer. OnUpdate advances it by
        /// Time.deltaTime, and a strike happens each time its Update returns true.
        /// </summary>
        Timer strikeTimer = new Timer(3);

        public override void OnStart() {
            Icon.sprite = Resources.Load<Sprite>("StreamerEffectIcons\\lightningstorm");
            Timer.Duration = 30;
            StreamerEffects.Flag_LightningStorm = true;
            Weather.inst.TrySetStormyWeather();
        }

        public override void OnUpdate() {
            if (strikeTimer.Update(Time.deltaTime)) {
                // Any built building of the player's can be hit. If there is none, that tick
                // passes without a strike.
                var b = StreamerEffectActions.RandomPlayerBuilding(x => true);
                if (b != null) {
                    Weather.inst.LightningStrike(b.Center(), false, false);
                    // The fire is started separately on the building's cell, after the bolt is
                    // shown at its centre.
                    FireManager.inst.StartFireAt(b.GetCell());
                }
            }
        }

        public override void OnEnd() {
            StreamerEffects.Flag_LightningStorm = false;
        }
        public static string GetTermSegment() { return "LightningStorm"; }
    }

    public class StreamerEffect_FeedEveryoneInstantly : StreamerEffect {
        public override void OnStart() {
            var workers = Player.inst.Workers;
            for (int i = 0; i < workers.Count; i++) {
                // Resetting both hunger and missedMeal counts every villager as just fed. No food
                // is taken from any store.
                workers.data[i].hunger = 0;
                workers.data[i].missedMeal = 0;
            }
        }

        public override void OnEnd() { }
        public static string GetTermSegment() { return "FeedEveryoneInstantly"; }
    }

    public class StreamerEffect_PlagueCure : StreamerEffect {
        public override void OnStart() {
            var workers = Player.inst.Workers;
            for (int i = 0; i < workers.Count; i++) {
                // Only villagers already flagged sick are healed, so HealSickness never runs on a
                // healthy one.
                if (workers.data[i].sick)
                    workers.data[i].HealSickness();
            }
        }

        public override void OnEnd() { }
        public static string GetTermSegment() { return "PlagueCure"; }
    }

    /// <summary>
    /// One villager in twenty falls sick, at least one.
    /// </summary>
    public class StreamerEffect_NormalPlague : StreamerEffect {
        public override void OnStart() {
            // The count uses integer division. For example, 130 workers give 130 / 20 = 6 picks,
            // while 10 workers give 0, which Max raises to 1. Because Plague picks with
            // replacement, fewer villagers may actually fall ill.
            StreamerEffectActions.Plague(Mathf.Max(1, Player.inst.Workers.Count / 20), 1);
        }

        public override void OnEnd() { }
        public static string GetTermSegment() { return "NormalPlague"; }
    }

    /// <summary>
    /// One villager in five falls sick, at least three, with a stronger infection.
    /// </summary>
    public class StreamerEffect_SuperPlague : StreamerEffect {
        public override void OnStart() {
            // For example, 12 workers give 12 / 5 = 2, which Max raises to 3, while 50 workers
            // give 10. The strength of 2 is double that of the normal plague.
            StreamerEffectActions.Plague(Mathf.Max(3, Player.inst.Workers.Count / 5), 2);
        }

        public override void OnEnd() { }
        public static string GetTermSegment() { return "SuperPlague"; }
    }

    /// <summary>
    /// Rats eat a quarter of the public food in every store on the player's landmasses.
    /// </summary>
    public class StreamerEffect_RatsEatFood : StreamerEffect {
        public override void OnStart() {
            var owned = Player.inst.PlayerLandmassOwner.ownedLandMasses;
            // Walks every landmass the player owns and every wheat store on each one. No other
            // food type is touched.
            for (int i = 0; i < owned.Count; i++) {
                var stores = FreeResourceManager.inst.GetResourceStorageListFor(FreeResourceType.Wheat, owned.data[i]);
                for (int j = 0; j < stores.Count; j++) {
                    // Only public stock counts toward the quarter, and integer division rounds
                    // down. For example, 10 wheat loses 2, while 3 wheat gives 0 and is left
                    // alone.
                    int eaten = stores.data[j].StoredPublicResources().Get(FreeResourceType.Wheat) / 4;
                    if (eaten > 0)
                        stores.data[j].RemoveResources(ResourceAmount.Make(FreeResourceType.Wheat, eaten));
                }
            }
        }

        public override void OnEnd() { }
        public static string GetTermSegment() { return "RatsEatFood"; }
    }

    public class StreamerEffect_CharcoalAccident : StreamerEffect {
        public override void OnStart() {
            // RandomPlayerBuilding also requires the building to be built, so OnStart keeps its
            // own null check and does nothing when no charcoal maker qualifies.
            var b = StreamerEffectActions.RandomPlayerBuilding(x => x.UniqueName == "charcoalmaker");
            if (b != null)
                FireManager.inst.StartFireAt(b.GetCell());
        }

        public override void OnEnd() { }

        public static bool PrereqSatisfied() {
            return Player.inst.DoesAnyBuildingHaveUniqueNameOnPlayerLandMass("charcoalmaker");
        }
        public static string GetTermSegment() { return "CharcoalAccident"; }
    }

    /// <summary>
    /// Clears the unusable stone nearest the keep on the keep's landmass, leaving open ground.
    /// </summary>
    public class StreamerEffect_DestroyAnUnusableStone : StreamerEffect {
        /// <summary>
        /// Scans every cell of the world on each call, and both PrereqSatisfied and OnStart call
        /// it. Distance is squared and measured in the XZ plane, so height is ignored. Only a
        /// strictly closer cell replaces best, so on a tie the first cell found wins.
        /// </summary>
        static Cell Nearest() {
            Cell best = null;
            int landMass = StreamerEffectActions.KeepLandMass();
            Vector3 keep = Player.inst.keep.transform.position;
            foreach (var c in World.inst.GetCellsData()) {
                if (c.Type == ResourceType.UnusableStone && c.landMassIdx == landMass &&
                    (best == null || Mathff.DistSqrdXZ(c.Center, keep) < Mathff.DistSqrdXZ(best.Center, keep)))
                    best = c;
            }
            return best;
        }

        public override void OnStart() {
            var c = Nearest();
            if (c != null) {
                World.inst.ClearRocksDuringEdit(c);
                // The cleared cell is added to World's rebakeCells list along with the other cells
                // waiting there.
                World.inst.rebakeCells.Add(c);
            }
        }

        public override void OnEnd() { }

        public static bool PrereqSatisfied() {
            // The keep check must come first: Nearest calls KeepLandMass, which needs a keep, and
            // && skips Nearest when there is none.
            return Player.inst.keep != null && Nearest() != null;
        }
        public static string GetTermSegment() { return "DestroyAnUnusableStone"; }
    }

    /// <summary>
    /// The next viking raid and dragon attack each come a year later.
    /// </summary>
    public class StreamerEffect_TimeOfPeace : StreamerEffect {
        public override void OnStart() {
            // Both counters move even if only one kind of attack is allowed, since PrereqSatisfied
            // asks for either one. The two countdown panels are refreshed afterwards to show the
            // new values.
            RaiderSystem.inst.yearsUntilNextAttack++;
            DragonSpawn.inst.yearsUntilNextAttack++;
            GameUI.inst.nextVikingUI.RefreshVisibility();
            GameUI.inst.nextDragonUI.RefreshVisibility();
        }

        public override void OnEnd() { }

        public static bool PrereqSatisfied() {
            return DragonSpawn.inst.AllowSpawning() || RaiderSystem.inst.AllowSpawningVikings();
        }
        public static string GetTermSegment() { return "TimeOfPeace"; }
    }

    /// <summary>
    /// Each gift adds its resource to the storages on the keep's landmass.
    /// </summary>
    public class StreamerEffect_ResourceGiftWood : StreamerEffect {
        /// <summary>
        /// Gift sizes: 100 wood or stone, 50 charcoal or iron ore, 25 tools or armament. Whatever
        /// exceeds the free room on the keep's landmass is lost in Gift.
        /// </summary>
        public override void OnStart() { StreamerEffectActions.Gift(FreeResourceType.Tree, 100); }
        public override void OnEnd() { }
        public static string GetTermSegment() { return "ResourceGiftWood"; }
    }

    public class StreamerEffect_ResourceGiftStone : StreamerEffect {
        public override void OnStart() { StreamerEffectActions.Gift(FreeResourceType.Stone, 100); }
        public override void OnEnd() { }
        public static string GetTermSegment() { return "ResourceGiftStone"; }
    }

    public class StreamerEffect_ResourceGiftCharcoal : StreamerEffect {
        public override void OnStart() { StreamerEffectActions.Gift(FreeResourceType.Charcoal, 50); }
        public override void OnEnd() { }
        public static string GetTermSegment() { return "ResourceGiftCharcoal"; }
    }

    public class StreamerEffect_ResourceGiftIron : StreamerEffect {
        public override void OnStart() { StreamerEffectActions.Gift(FreeResourceType.IronOre, 50); }
        public override void OnEnd() { }
        public static string GetTermSegment() { return "ResourceGiftIron"; }
    }

    public class StreamerEffect_ResourceGiftTools : StreamerEffect {
        public override void OnStart() { StreamerEffectActions.Gift(FreeResourceType.Tools, 25); }
        public override void OnEnd() { }
        public static string GetTermSegment() { return "ResourceGiftTools"; }
    }

    public class StreamerEffect_ResourceGiftArmament : StreamerEffect {
        public override void OnStart() { StreamerEffectActions.Gift(FreeResourceType.Armament, 25); }
        public override void OnEnd() { }
        public static string GetTermSegment() { return "ResourceGiftArmament"; }
    }

    /// <summary>
    /// Ten newcomers arrive at the keep; homeless at first, they move into homes with room.
    /// </summary>
    public class StreamerEffect_PopulationBoost : StreamerEffect {
        public override void OnStart() {
            // Needs the keep. Newcomers are placed on a ring around its centre at random angles.
            // The radius is half the keep's size.x plus 1, so a keep 3 wide gives 1.5 + 1 = 2.5.
            var b = Player.inst.keep.GetComponent<Building>();
            for (int i = 0; i < 10; i++) {
                float a = SRand.Range(0f, Mathf.PI * 2f);
                Player.inst.AddVillager(b.Center() + new Vector3(Mathf.Cos(a), 0f, Mathf.Sin(a)) * (b.size.x * 0.5f + 1f));
            }
        }

        public override void OnEnd() { }
        public static string GetTermSegment() { return "PopulationBoost"; }
    }

    /// <summary>
    /// Every landmass of the player's is happier for two minutes of game time.
    /// </summary>
    public class StreamerEffect_GrandFestival : StreamerEffect {
        public override void OnStart() {
            var owned = Player.inst.PlayerLandmassOwner.ownedLandMasses;
            for (int i = 0; i < owned.Count; i++) {
                // Adds one modifier per owned landmass, all under the id grandfestival. The shown
                // title comes from the localized VotableGrandFestivalTitle term.
                Player.inst.AddHappinessMod("grandfestival", 120, 20, LocalizationManager.GetTranslation("VotableGrandFestivalTitle"), owned.data[i], false);
            }
        }

        public override void OnEnd() { }
        public static string GetTermSegment() { return "GrandFestival"; }
    }

    public class StreamerEffect_InstantVikingAttack : StreamerEffect {
        public override void OnStart() {
            RaiderSystem.inst.SetupRaid();
        }

        public override void OnEnd() { }

        public static bool PrereqSatisfied() {
            // Refuses while a raid is already in progress, so SetupRaid is never asked to start a
            // second one.
            return RaiderSystem.inst.AllowSpawningVikings() && !RaiderSystem.inst.IsRaidInProgress();
        }
        public static string GetTermSegment() { return "InstantVikingAttack"; }
    }

    /// <summary>
    /// Three ogres appear on open ground of the keep's landmass and go for the nearest building.
    /// </summary>
    public class StreamerEffect_OgreBlitz : StreamerEffect {
        public override void OnStart() {
            int landMass = StreamerEffectActions.KeepLandMass();
            var open = new List<Cell>();
            foreach (var c in World.inst.GetCellsData()) {
                // Open ground means a cell on the keep's landmass with no resource type and no
                // occupying structure. With no such cell the effect ends without spawning
                // anything.
                if (c.landMassIdx == landMass && c.Type == ResourceType.None && c.OccupyingStructure.Count == 0)
                    open.Add(c);
            }
            if (open.Count == 0)
                return;
            Vector3 pos = open[SRand.Range(0, open.Count)].Center;
            // All three ogres come from one random open cell, offset along x by 0, 0.5 and 1, so
            // the later two can stand just beyond that cell.
            for (int i = 0; i < 3; i++) {
                var p = pos + new Vector3(i * 0.5f, 0, 0);
                var ogre = (SiegeMonster)RaiderSystem.inst.SpawnOgre(p, true);
                // GetPos reads lastPos, which the ogre's own Update sets only from its first frame.
                ogre.lastPos = p;
                // Each ogre is passed to RaiderSystem's OnOgreArrived as soon as it is spawned.
                RaiderSystem.inst.OnOgreArrived(ogre);
            }
        }

        public override void OnEnd() { }

        public static bool PrereqSatisfied() {
            // Ogres depend on the same permission as viking spawning.
            return RaiderSystem.inst.AllowSpawningVikings();
        }
        public static string GetTermSegment() { return "OgreBlitz"; }
    }

    public class StreamerEffect_InstantDragonAttack : StreamerEffect {
        public override void OnStart() {
            // One baby dragon, while DragonStorm sends three from a single entry point. Both
            // effects need DragonSpawn to allow spawning.
            StreamerEffectActions.DragonAttack(1);
        }

        public override void OnEnd() { }

        public static bool PrereqSatisfied() {
            return DragonSpawn.inst.AllowSpawning();
        }
        public static string GetTermSegment() { return "InstantDragonAttack"; }
    }

    public class StreamerEffect_DragonStorm : StreamerEffect {
        public override void OnStart() {
            StreamerEffectActions.DragonAttack(3);
        }

        public override void OnEnd() { }

        public static bool PrereqSatisfied() {
            return DragonSpawn.inst.AllowSpawning();
        }
        public static string GetTermSegment() { return "DragonStorm"; }
    }

    /// <summary>
    /// A bolt strikes every dragon, for damage no dragon survives.
    /// </summary>
    public class StreamerEffect_DragonSmite : StreamerEffect {
        public override void OnStart() {
            // Each dragon in currentDragons gets a bolt at its position and then 9999 damage
            // through its dragon component.
            foreach (var d in DragonSpawn.inst.currentDragons) {
                Weather.inst.LightningStrike(d.transform.position, false, true);
                d.dragon.TakeDamage(9999);
            }
        }

        public override void OnEnd() { }
        public static string GetTermSegment() { return "DragonSmite"; }
    }

    /// <summary>
    /// A bolt strikes every raider army: its soldiers and general fall, as under the cathedral.
    /// </summary>
    public class StreamerEffect_VikingSmite : StreamerEffect {
        public override void OnStart() {
            for (int i = 0; i < UnitSystem.inst.ArmyCount(); i++) {
                var army = UnitSystem.inst.GetAmry(i);
                // Only armies with teamId 0, the player's, are spared. Every other army is struck.
                if (army.teamId == 0)
                    continue;
                Weather.inst.LightningStrike(army.group.generalPos, false, true);
                for (int j = 0; j < army.group.units.Count; j++) {
                    // Lives are set straight to 0 for every unit and then for the general, without
                    // going through any damage call.
                    army.group.units.data[j].life = 0;
                }
                army.generalLife = 0;
            }
        }

        public override void OnEnd() { }
        public static string GetTermSegment() { return "VikingSmite"; }
    }
}
