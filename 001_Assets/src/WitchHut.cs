/*
 * Runs a witch who sells spells for gold and gives the player missions, driven by season-change
 * events. Awake builds the spell table and a hidden in-world button, and OnEnable subscribes to
 * Weather's season event. Each winter then counts down spell cooldowns, mission time and any
 * pending curse. Completing a mission raises the relationship, while refusing or letting one
 * expire lowers it and can schedule a curse; relationship changes also step latestSpell up or
 * down. WitchHutSaveData packs and restores this state.
 */
using Assets;
using I2.Loc;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;

public class WitchHut : MonoBehaviour
    {
    public GameObject issueButtonPrefab;
    InWorldExclamation issueButton;
    /// <summary>
    /// Peak stock of each resource type seen on the hut's landmass. A mission is offered only if
    /// every type it needs has been above zero here.
    /// </summary>
    Assets.Code.ResourceAmount maxResourcesEver;
    public Status status;

    /// <summary>
    /// Values 0 to 4 index spellData and currSpellCooldown; NumSpells is their length and None is
    /// latestSpell's floor.
    /// </summary>
    public enum Spells
        {
        None = -1,
        FeedEveryone,
        PlagueCure,
        DoubleTreeYield,
        VikingSmite,
        DriveAwayDragons,
        NumSpells
        }

    public class SpellData
        {
        public int cooldown;
        public int cost;
        public Type spellImpl;
        public Color color;
        public string locKey;
        }


    internal Spells latestSpell = Spells.None;

    /// <summary>
    /// Winters left per spell. Each winter lowers every entry, even ones already at zero, so values
    /// go negative; any value at or below zero counts as ready.
    /// </summary>
    int[] currSpellCooldown = new int[(int)Spells.NumSpells];


    SpellData[] spellData = new SpellData[(int)Spells.NumSpells];

    /// <summary>
    /// Winters until a pending curse fires; int.MaxValue means none is pending.
    /// </summary>
    public int curseYear = -1;

    /// <summary>
    /// Compared by number from Enemies (0) to FriendsForever (8), with Neutral at 4, so the order
    /// matters.
    /// </summary>
    public enum Relationship
        {
        Enemies,
        HatesYou,
        ReallyDislikesYou,
        DislikesYou,
        Neutral,
        LikesYou,
        ReallyLIkesYou,
        LovesYou,
        FriendsForever
        }

    internal Relationship relationship = Relationship.Neutral;
    public List<Mission> missions = new List<Mission>();

    [Serializable]
    public class Mission
        {
        public string description;
        public Assets.Code.ResourceAmount resources;
        public int yearReq;

        /// <summary>
        /// Each type the mission needs gains one unit per 20 workers, rounded down. With 70
        /// workers, 30 wood and 10 stone become 33 and 13.
        /// </summary>
        public Assets.Code.ResourceAmount GetResourceCost()
            {
            var cost = resources;
            for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
                if (resources.Get((FreeResourceType)i) > 0)
                    cost.Add((FreeResourceType)i, Player.inst.Workers.Count / 20);
            return cost;
            }
        }



    internal int yearRemainingToCompleteMission;
    int currMissionIdx;
    internal bool lastMissionSuccess = true;

    public bool IsSpellReady(Spells spell)
        {
        return currSpellCooldown[(int)spell] <= 0;
        }

    public SpellData GetSpellData(int i)
        {
        return spellData[i];
        }

    /// <summary>
    /// TryActivate returns 1 when the owner's gold is short, with a missing owner counting as 0
    /// gold, and 2 while the spell cools down.
    /// </summary>
    public static class TryActivateResult { public const int Ok = 0; }

    /// <summary>
    /// Gold is checked first, so an unaffordable spell reports 1 even during its cooldown. On
    /// success the owner pays, the cooldown restarts and the spell data goes out through outSpell;
    /// the effect itself isn't applied here. Each church or cathedral then adds -3 to a landmass
    /// happiness mod, capped at -15, so two churches and a cathedral give -9.
    /// </summary>
    public int TryActivate(Spells spell, out SpellData outSpell)
        {
        outSpell = null;
        var i = (int)spell;
        var landMass = World.inst.GetCellData(transform.position).landMassIdx;
        if ((World.GetLandmassOwner(landMass)?.Gold ?? 0) < GetSpellCost(i))
            return 1;

        if (currSpellCooldown[i] > 0)
            return 2;
        World.GetLandmassOwner(landMass).Gold -= GetSpellCost(i);
        currSpellCooldown[i] = spellData[i].cooldown;

        outSpell = spellData[i];

        int churches = Player.inst.GetBuildingList("cathedral").Count + Player.inst.GetBuildingList("church").Count;
        int hate = Mathff.Clamp(-3 * churches, -15, 0);
        if (hate < 0)
            {
            var loc = World.inst.GetCellDataClamped(transform.position).landMassIdx;
            Player.inst.AddHappinessMod("churchdislikewitch", 60, hate, ScriptLocalization.HappinessUIWitchChurch, loc, false);
            }

        return 0;
        }

    /// <summary>
    /// Adds 0.7 per worker and half of each worker over 225 (integer halving) to the base cost,
    /// multiplies by 1 + index/10 and truncates. DoubleTreeYield (index 2, base 75) with 250
    /// workers gives 75 + 175 + 12 = 262, times 1.2 is 314.4, so 314.
    /// </summary>
    public int GetSpellCost(int i)
        {
        var ret = spellData[i].cost + Player.inst.Workers.Count * 0.7f;
        if (Player.inst.Workers.Count > 225)
            ret += (Player.inst.Workers.Count-225) / 2;

        ret *= 1 + i / 10f;

        return (int)ret;
        }

    public int GetSpellCooldown(int i)
        {
        return currSpellCooldown[i];
        }

    void Awake()
        {
        // Each entry must sit at its Spells value, since the spell arrays are indexed by that
        // enum.
        spellData[0] = new SpellData()
            {
            cost = 10,
            cooldown = 20,
            spellImpl = typeof(StreamerEffect_FeedEveryoneInstantly),
            color = TwitchBonus.buffColor,
            locKey = "Votable" + StreamerEffect_FeedEveryoneInstantly.GetTermSegment() + "Title"
            };
        spellData[1] = new SpellData()
            {
            cost = 33,
            cooldown = 35,
            spellImpl = typeof(StreamerEffect_PlagueCure),
            color = TwitchBonus.buffColor,
            locKey = "Votable" + StreamerEffect_PlagueCure.GetTermSegment() + "Title"
            };
        spellData[2] = new SpellData()
            {
            cost = 75,
            cooldown = 15,
            spellImpl = typeof(StreamerEffect_TreeDoubleYield),
            color = TwitchBonus.buffColor,
            locKey = "Votable" + StreamerEffect_TreeDoubleYield.GetTermSegment() + "Title"
            };
        spellData[3] = new SpellData()
            {
            cost = 35,
            cooldown = 45,
            spellImpl = typeof(StreamerEffect_VikingSmite),
            color = TwitchBonus.buffColor,
            locKey = "Votable" + StreamerEffect_VikingSmite.GetTermSegment() + "Title"
            };
        spellData[4] = new SpellData()
            {
            cost = 35,
            cooldown = 45,
            spellImpl = typeof(StreamerEffect_DragonSmite),
            color = TwitchBonus.buffColor,
            locKey = "Votable" + StreamerEffect_DragonSmite.GetTermSegment() + "Title"
            };

        // Starts hidden. A click selects the hut's cell, moves the camera to it, pulls the camera
        // in to distance 15 if it is farther, and hides the button.
        issueButton = Instantiate<GameObject>(issueButtonPrefab).GetComponent<InWorldExclamation>();
        issueButton.onClick = () =>
            {
            GameUI.inst.SelectCell(World.inst.GetCellData(transform.position), false, false);
            Cam.inst.SetDesiredTrackingPos(transform.position);
            if (Cam.inst.desiredDist > 15)
                {
                Cam.inst.desiredDist = 15;
                }
            issueButton.gameObject.SetActive(false);
            };

        issueButton.transform.SetParent(transform);
        issueButton.transform.localPosition = new Vector3(0.5f, 1.5f, 0.5f);
        issueButton.gameObject.SetActive(false);
        }

    /// <summary>
    /// Only raises records: 40 wood becomes 55 when 55 are stored but stays 40 when 30 are. An
    /// out-of-range landmass index changes nothing.
    /// </summary>
    private void UpdateMaxResources()
        {
        var landMass = World.inst.GetCellDataClamped(transform.position).landMassIdx;
        if (Player.inst.resourcesPerLandmass.Length > landMass && landMass >= 0)
            {
            for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
                {
                int amt = Player.inst.resourcesPerLandmass[landMass].Get((FreeResourceType)i);
                if (amt > maxResourcesEver.Get((FreeResourceType)i))
                    maxResourcesEver.Set(i, amt);
                }
            }
        }

    void OnEnable()
        {
        Weather.inst.OnSeasonChange += Inst_OnSeasonChange;
        UpdateMaxResources();
        }

    void OnDisable()
        {
        Weather.inst.OnSeasonChange -= Inst_OnSeasonChange;
        }

    private void Inst_OnSeasonChange(object sender, Weather.SeasonChangeArgs e)
        {
        // Runs before the Finished check, so cooldowns keep falling after the hut is Finished
        // while everything below stops.
        if (e.season == Weather.Season.Winter)
            {
            for (int i = 0; i < currSpellCooldown.Length; i++)
                currSpellCooldown[i]--;
            }

        if (status == Status.Finished)
            return;

        UpdateMaxResources();
        if (e.season == Weather.Season.Winter)
            {
            yearRemainingToCompleteMission--;
            if (curseYear != int.MaxValue)
                {
                curseYear--;
                if (curseYear == 0)
                    {
                    // The curse fires only if the relationship is still DislikesYou or worse.
                    // numCurses, the upper bound of the strength roll, is 1 for DislikesYou, 2 for
                    // ReallyDislikesYou, 5 for HatesYou and 4 for Enemies.
                    if ((int)relationship <= (int)Relationship.DislikesYou)
                        {
                        int numCurses = (4 - (int)relationship);
                        if (relationship == Relationship.HatesYou)
                            numCurses = 5;
                        int strength = SRand.Range(0, numCurses);

                        switch (strength)
                            {
                            case 0:
                                EffectBanner.inst.ShowBannerGeneric(new Votable() { Implementation = typeof(StreamerEffect_SlowVillagers), color = TwitchBonus.trollColor }, ScriptLocalization.TheWitch, null, "Votable" + StreamerEffect_SlowVillagers.GetTermSegment() + "Title");
                                break;
                            case 1:
                                EffectBanner.inst.ShowBannerGeneric(new Votable() { Implementation = typeof(StreamerEffect_NormalPlague), color = TwitchBonus.trollColor }, ScriptLocalization.TheWitch, null, "Votable" + StreamerEffect_NormalPlague.GetTermSegment() + "Title");
                                break;
                            case 2:
                                EffectBanner.inst.ShowBannerGeneric(new Votable() { Implementation = typeof(StreamerEffect_RatsEatFood), color = TwitchBonus.trollColor }, ScriptLocalization.TheWitch, null, "Votable" + StreamerEffect_RatsEatFood.GetTermSegment() + "Title");
                                break;
                            case 3:
                                EffectBanner.inst.ShowBannerGeneric(new Votable() { Implementation = typeof(StreamerEffect_SuperPlague), color = TwitchBonus.trollColor }, ScriptLocalization.TheWitch, null, "Votable" + StreamerEffect_SuperPlague.GetTermSegment() + "Title");
                                break;
                            case 4:
                                EffectBanner.inst.ShowBannerGeneric(new Votable() { Implementation = typeof(StreamerEffect_LightningStorm), color = TwitchBonus.trollColor }, ScriptLocalization.TheWitch, null, "Votable" + StreamerEffect_LightningStorm.GetTermSegment() + "Title");
                                break;
                            }

                        GameUI.inst.witchUI.gameObject.SetActive(false);
                        }
                    // Cleared whether or not a curse was cast, so a countdown fires once.
                    curseYear = int.MaxValue;
                    }
                }

            if (yearRemainingToCompleteMission <= 0)
                {
                if (status == Status.MissionActive)
                    {
                    return;
                    }
                else if (status == Status.MissionCooldown && yearRemainingToCompleteMission == 0 && GameUI.inst.witchUI.gameObject.activeSelf == false)
                    {
                    KingdomLog.TryLog("witchtalk", ScriptLocalization.WitchNotify, KingdomLog.LogStatus.Important, 20, transform.position);
                    issueButton.gameObject.SetActive(true);
                    }
                }
            }
        }

    /// <summary>
    /// A mission is chosen only on entering MissionActive from another status. Status is set
    /// afterwards, so it replaces the MissionCooldown that ActivateNewMission sets when nothing
    /// qualifies.
    /// </summary>
    public void SetStatus(Status newStatus)
        {
        if (newStatus == Status.MissionActive && status != Status.MissionActive)
            ActivateNewMission();

        status = newStatus;
        }

    public void WakeUp()
        {
        SetStatus(Status.MissionActive);
        // Set after the pick. Draws start at 1, so mission 0 is otherwise never picked.
        currMissionIdx = 0;
        }

    /// <summary>
    /// Makes up to 50 random draws from index 1 and takes the first mission that differs from the
    /// current one, whose yearReq has been reached, and whose every needed type has a positive peak
    /// in maxResourcesEver. If every draw fails, the index stays and status becomes
    /// MissionCooldown. The time limit then comes from bounds of 2..3 winters on Hard and 4..5
    /// otherwise.
    /// </summary>
    private void ActivateNewMission()
        {
        UpdateMaxResources();
        int oldIdx = currMissionIdx;
        int iters = 50;
        do
            {
            var idx = SRand.Range(1, missions.Count);

            bool yearGoodEnough = missions[idx].yearReq <= Player.inst.CurrYear;

            bool foundAllResources = true;
            var resources = missions[idx].GetResourceCost();
            for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
                {
                var amt = resources.Get((FreeResourceType)i);
                if (amt > 0 && maxResourcesEver.Get((FreeResourceType)i) <= 0)
                    {
                    foundAllResources = false;
                    break;
                    }
                }

            if (yearGoodEnough && foundAllResources)
                {
                oldIdx = idx;
                }
            iters--;
            }
        while (currMissionIdx == oldIdx && iters > 0);
        
        if (oldIdx == currMissionIdx)
            {
            status = Status.MissionCooldown;
            }

        currMissionIdx = oldIdx;
        if (Player.inst.difficulty == Player.Difficulty.Hard)
            yearRemainingToCompleteMission = SRand.Range(2, 3);
        else
            yearRemainingToCompleteMission = SRand.Range(4, 5);
        }

    public Mission CurrMission()
        {
        return missions[currMissionIdx];
        }

    /// <summary>
    /// Also pays. Every needed type is checked against the landmass totals and gold against the
    /// owner, and only if all pass is each type removed from the landmass's storages in list order.
    /// Each storage gives the lesser of what is still owed and what it holds publicly, so owing 50
    /// stone to stores of 30 and 40 takes 30, then 20.
    /// </summary>
    public bool HasEnoughToCompleteMission()
        {
        var mission = CurrMission();

        var landMass = World.inst.GetCellData(transform.position).landMassIdx;
        var total = Player.inst.resourcesPerLandmass[landMass];
        var missionCost = CurrMission().GetResourceCost();

        bool found = true;
        for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
            {
            var type = (FreeResourceType)i;
            var amt = missionCost.Get(type);
            if (amt > 0)
                {
                var tot = total.Get(type);
                if (amt > tot)
                    {
                    found = false;
                    break;
                    }
                }
            }

        // Gold is checked before the other resources are removed, so a gold shortfall returns
        // false without spending anything.
        var gold = mission.GetResourceCost().Get(FreeResourceType.Gold);
        if (gold > World.GetLandmassOwner(landMass).Gold)
            found = false;

        if (found)
            {
            for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
                {
                var type = (FreeResourceType)i;
                var amt = missionCost.Get(type);
                if (amt > 0)
                    {
                    var stores = FreeResourceManager.inst.GetResourceStorageListFor(type, landMass);

                    for (int j = 0; j < stores.Count; j++)
                        {
                        var res = stores.data[j];

                        var tot = res.StoredPublicResources().Get(type);
                        int a = Mathff.Min(amt,tot);
                        res.RemoveResources(Assets.Code.ResourceAmount.Make(type, a));
                        amt -= a;

                        if (amt <= 0)
                            break;
                        }
                    }
                }

            World.GetLandmassOwner(landMass).Gold -= gold;
            }

        return found;
        }

    public void Finish()
        {
        status = Status.Finished;
        }

    /// <summary>
    /// On success the relationship rises and a cooldown starts that cancels a pending curse while
    /// the relationship is still low; on failure nothing changes.
    /// </summary>
    public bool TryCompleteMission()
        {
        var mission = CurrMission();
        bool found = HasEnoughToCompleteMission();
        if (found)
            {
            ModifyRelationship(1);
            lastMissionSuccess = true;

            SetMissionCooldown(false);
            }

        return found;
        }

    /// <summary>
    /// A raise from LikesYou or better first advances latestSpell, up to NumSpells, and at
    /// ReallyLIkesYou a raise is held until latestSpell reaches NumSpells. From LikesYou with None,
    /// one success gives ReallyLIkesYou and spell 0; the next five each advance latestSpell, and
    /// only the fifth moves the relationship to LovesYou. Results are clamped to
    /// Enemies..FriendsForever. A drop ending at ReallyDislikesYou or lower steps latestSpell back,
    /// but not below None.
    /// </summary>
    private void ModifyRelationship(int i)
        {
        if (i > 0 && (int)relationship >= (int)Relationship.LikesYou && latestSpell < Spells.NumSpells)
            latestSpell++;
        if(latestSpell == Spells.NumSpells || relationship != Relationship.ReallyLIkesYou || i <= 0)
            {
            relationship += i;
            }
        if ((int)relationship > (int)Relationship.FriendsForever)
            relationship = Relationship.FriendsForever;
        if ((int)relationship < 0)
            relationship = Relationship.Enemies;


        if (i < 0 && (int)relationship <= (int)Relationship.ReallyDislikesYou && (int)latestSpell > (int)Spells.None)
            {
            latestSpell--;
            }
        }

    public void RefuseMission()
        {
        // The relationship is lowered before the cooldown starts, so refusing at DislikesYou lands
        // on ReallyDislikesYou and schedules a curse.
        ModifyRelationship(-1);
        SetMissionCooldown(true);
        lastMissionSuccess = false;
        }

    public void ExpireMission()
        {
        ModifyRelationship(-1);
        SetMissionCooldown(true);
        lastMissionSuccess = false;
        }

    /// <summary>
    /// The cooldown comes from bounds of 6..9. The curse is touched only at ReallyDislikesYou or
    /// worse: with curse set, it fires after a quarter of the cooldown, at least 1 (6 gives 1, 9
    /// gives 2); without it, a pending curse is cancelled.
    /// </summary>
    private void SetMissionCooldown(bool curse)
        {
        status = Status.MissionCooldown;
        yearRemainingToCompleteMission = SRand.Range(6, 9);

        if ((int)relationship <= (int)Relationship.ReallyDislikesYou)
            {
            if (curse)
                {
                curseYear = Mathff.Max(1, yearRemainingToCompleteMission / 4);
                }
            else
                {
                curseYear = int.MaxValue;
                }
            }
        }

    /// <summary>
    /// Always picks a mission. Status is set first, so a MissionCooldown set by ActivateNewMission
    /// when nothing qualifies stands.
    /// </summary>
    public void SetMissionActive()
        {
        status = Status.MissionActive;
        ActivateNewMission();
        }

    public enum Status
        {
        Sleeping,
        MissionActive,
        MissionCooldown,
        Finished
        }


    /// <summary>
    /// Pack hands over the cooldown array itself, not a copy, so the hut and the save data share
    /// it.
    /// </summary>
    [Serializable]
    public class WitchHutSaveData : SaveClass<WitchHut, WitchHutSaveData>
        {
        public int x;
        public int z;
        public Status status;
        public Relationship relationship;
        public int yearsToComplete;
        public int missionIdx;
        public Assets.Code.ResourceAmount maxResourcesEver;
        public int curseYear;
        public bool lastMissionSuccess;
        public Spells latestSpell = Spells.None;
        /// <summary>
        /// Optional, so data lacking it still loads; Unpack then replaces a null array with a
        /// zeroed one, leaving every spell ready.
        /// </summary>
        [OptionalField(VersionAdded = 2)]
        public int[] currSpellCooldown = new int[(int)Spells.NumSpells];

        public override WitchHutSaveData Pack(WitchHut obj)
            {
            x = (int)obj.transform.position.x;
            z = (int)obj.transform.position.z;
            status = obj.status;
            relationship = obj.relationship;
            yearsToComplete = obj.yearRemainingToCompleteMission;
            missionIdx = obj.currMissionIdx;
            latestSpell = obj.latestSpell;
            maxResourcesEver = obj.maxResourcesEver;
            curseYear = obj.curseYear;
            lastMissionSuccess = obj.lastMissionSuccess;
            currSpellCooldown = obj.currSpellCooldown;
            return this;
            }

        public override WitchHut Unpack(WitchHut obj)
            {
            obj.status = status;
            obj.relationship = relationship;
            obj.yearRemainingToCompleteMission = yearsToComplete;
            obj.currMissionIdx = missionIdx;
            obj.latestSpell = latestSpell;
            obj.maxResourcesEver = maxResourcesEver;
            obj.curseYear = curseYear;
            obj.lastMissionSuccess = lastMissionSuccess;
            obj.currSpellCooldown = currSpellCooldown;
            if(obj.currSpellCooldown == null)
                {
                obj.currSpellCooldown = new int[(int)Spells.NumSpells];
                }
            return obj;
            }

        /// <summary>
        /// Runs before stored values apply, so latestSpell is None when the data holds no value for
        /// it.
        /// </summary>
        [OnDeserializing]
        void SetDefaults(StreamingContext sc)
            {
            latestSpell = Spells.None;
            }
        }
    }
