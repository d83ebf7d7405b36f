/*
 * Drives the panel for the witch hut on the selected cell. UpdateForNewSelection binds the hut
 * from the selected cell and runs RefreshUI, which first applies any year-end state change.
 * RefreshUI then redraws mission text, relationship, spell visibility and which of the send or
 * mission-end containers is shown. Button handlers call into the hut (WakeUp, TryCompleteMission,
 * RefuseMission, TryActivate) and then redraw the parts they affect, while Update redraws spell
 * costs, cooldowns and mission cost every frame. Spell buttons are the children of spellList, and
 * each child's index is used directly as its WitchHut.Spells value.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class WitchUI : MonoBehaviour
{
    public GameObject settleFirstContainer;
    public GameObject sleepingContainer;
    public GameObject sendContainer;
    public GameObject missionEndContainer;
    public GameObject spellContainer;
    public GameObject spellList;
    public I2.Loc.Localize relationshipLoc;
    public TextMeshProUGUI sendResourceDesc;
    public I2.Loc.Localize missionDesc;
    public TextMeshProUGUI timeRemaining;
    public I2.Loc.Localize missionEndDesc;
    public I2.Loc.Localize returnDesc;
    public Sprite witchSpr;

    /// <summary>
    /// Hut currently shown; null until a selected cell holds a hut, and set back to null when the
    /// selected cell has none. Only Update checks for null, so the other refresh and click methods
    /// assume a hut has been bound.
    /// </summary>
    WitchHut witch;

    /// <summary>
    /// Registers the click handler for spell button i; the lambda captures i, so each button
    /// activates the spell whose enum value equals its child index. On an Ok result the spell is
    /// shown as a banner and the panel closes; any other result only plays the cancel sound.
    /// </summary>
    void AddClickSpell( Button button, int i )
    {
        button.onClick.AddListener( () =>
        {
            WitchHut.SpellData data = null;
            int status = witch.TryActivate( (WitchHut.Spells)i, out data );

            if (status == WitchHut.TryActivateResult.Ok)
            {
                Votable opt = new Votable()
                {
                    Implementation = data.spellImpl,
                    color = data.color
                };
                EffectBanner.inst.ShowBannerGeneric( opt, I2.Loc.ScriptLocalization.TheWitch, witchSpr, data.locKey );
                gameObject.SetActive( false );
                SfxSystem.PlayUiSelect();
            }
            else
            {
                SfxSystem.PlayUiCancel();
            }
        } );
    }

    void Start()
    {
        // Runs once, so the child order of spellList at start fixes which spell each button casts.
        for (int i = 0; i < spellList.transform.childCount; i++)
        {
            Transform t = spellList.transform.GetChild(i);
            AddClickSpell( t.GetComponent<Button>(), i ); 
        }
    }

    void OnEnable()
    {
        // Subscribed on enable and removed on disable, so season events only reach the panel while
        // it is visible.
        Weather.inst.OnSeasonChange += Inst_OnSeasonChange;
    }

    void OnDisable()
    {
        Weather.inst.OnSeasonChange -= Inst_OnSeasonChange;
    }

    void Inst_OnSeasonChange( object sender, Weather.SeasonChangeArgs e )
    {
        // Only the change into winter triggers a full redraw, and only while the panel is active.
        if (e.season == Weather.Season.Winter && gameObject.activeSelf)
        {
            // RefreshUI because the season changed while we're open
            RefreshUI();
        }
    }



    /// <summary>
    /// Child 0 of each button holds its localized name, child 1 its gold cost and child 2 the years
    /// of cooldown left, cleared when the cooldown is 0 or less. A button is clickable when the hut
    /// reports that spell ready.
    /// </summary>
    public void RefreshSpellStatus()
    {
        for (int i = 0; i < spellList.transform.childCount; i++)
        {
            Transform t = spellList.transform.GetChild(i);
            t.GetChild( 1 ).GetComponent<TextMeshProUGUI>().SetText( "{0} <sprite name=icon_gold>", witch.GetSpellCost( i ) );

            int cooldown = witch.GetSpellCooldown( i );
            if (cooldown > 0)
            {
                t.GetChild( 2 ).GetComponent<TextMeshProUGUI>().SetText( I2.Loc.ScriptLocalization.YearsUntilReady, cooldown );
            }
            else
            {
                t.GetChild( 2 ).GetComponent<TextMeshProUGUI>().text = string.Empty;
            }
           
            t.GetComponent<Button>().interactable = witch.IsSpellReady( (WitchHut.Spells)i );

            WitchHut.SpellData data = witch.GetSpellData( i );
            t.GetChild( 0 ).GetComponent<I2.Loc.Localize>().Term = data.locKey;
        }

        // The fifth and fourth buttons get an extra condition on top of readiness, which can only
        // turn them off: the fifth needs at least one current dragon, the fourth needs a raid in
        // progress. This requires spellList to have at least five children.
        Transform blight = spellList.transform.GetChild( 4 );
        if (blight.GetComponent<Button>().interactable)
        {
            blight.GetComponent<Button>().interactable = DragonSpawn.inst.currentDragons.Count > 0;
        }

        Transform raid = spellList.transform.GetChild( 3 );
        if (raid.GetComponent<Button>().interactable)
        {
            raid.GetComponent<Button>().interactable = RaiderSystem.inst.IsRaidInProgress();
        }
    }

    /// <summary>
    /// Child i is shown when i is at most the value of latestSpell; for example, a latestSpell with
    /// value 2 shows the first three buttons and hides the rest, so the enum order must match the
    /// child order.
    /// </summary>
    public void RefreshAvailableSpells()
    {
        // Enable container if the witch has at least learned 1 spell
        spellContainer.gameObject.SetActive( witch.latestSpell != WitchHut.Spells.None );

        // Only show the spells the witch has taught you
        for (int i = 0; i < spellList.transform.childCount; i++)
        {
            Transform t = spellList.transform.GetChild( i );
            if (i <= (int)witch.latestSpell)
            {
                t.gameObject.SetActive( true );
            }
            else
            {
                t.gameObject.SetActive( false );
            }
        }
    }

    public void RefreshMissionDisplay()
    {
        // Resources come from the landmass under the hut; with index -1 an empty ResourceAmount is
        // used instead.
        int landMass = World.inst.GetCellData( witch.transform.position ).landMassIdx;
        var resourceStore = new Assets.Code.ResourceAmount();
        if (landMass != -1)
        {
            resourceStore = Player.inst.resourcesPerLandmass[landMass];
        }
        // Gold is taken from the landmass owner rather than the per-landmass store, and counts as
        // 0 when no owner is returned.
        resourceStore.Set( FreeResourceType.Gold, World.GetLandmassOwner( landMass )?.Gold ?? 0 );

        missionDesc.Term = witch.CurrMission().description;
        // NeedCost compares the mission cost with the gathered store and joins its parts with a
        // space.
        sendResourceDesc.text = witch.CurrMission().GetResourceCost().NeedCost( resourceStore, " " );
        timeRemaining.SetText( I2.Loc.ScriptLocalization.YearsRemain, witch.yearRemainingToCompleteMission );
    }

    /// <summary>
    /// Maps the relationship level to a localization term; a level not listed leaves the term
    /// empty. It also refreshes spell visibility, so every caller of this method updates which
    /// spell buttons show.
    /// </summary>
    public void RefreshRelationship()
    {
        string locKey = string.Empty;

        switch (witch.relationship)
        {
            case WitchHut.Relationship.Enemies:
                locKey = "RelationEnemies";
                break;
            case WitchHut.Relationship.HatesYou:
                locKey = "RelationHatesYou";
                break;
            case WitchHut.Relationship.ReallyDislikesYou:
                locKey = "RelationReallyDislikesYou";
                break;
            case WitchHut.Relationship.DislikesYou:
                locKey = "RelationDislikesYou";
                break;
            case WitchHut.Relationship.Neutral:
                locKey = "RelationNeutral";
                break;
            case WitchHut.Relationship.LikesYou:
                locKey = "RelationLikesYou";
                break;
            case WitchHut.Relationship.ReallyLIkesYou:
                locKey = "RelationReallyLikesYou";
                break;
            case WitchHut.Relationship.LovesYou:
                locKey = "RelationFriends";
                break;
            case WitchHut.Relationship.FriendsForever:
                locKey = "RelationFriendsForever";
                break;
        }

        relationshipLoc.Term = locKey;

        RefreshAvailableSpells();
    }

    /// <summary>
    /// Hides the sleeping overlay after waking the hut, then redraws the mission and containers so
    /// the send container can appear once the status allows it.
    /// </summary>
    public void OnClickedKnock()
    {
        witch.WakeUp();
        sleepingContainer.SetActive( false );
        RefreshMissionDisplay();
        RefreshVisibilityForStatus();
        SfxSystem.PlayUiSelect();
    }

    public void OnClickClose()
    {
        gameObject.SetActive( false );
        // The close sound is played at the main camera's position.
        SfxSystem.inst.PlayFromBank( "ui_Window_Close", Camera.main.transform.position );
    }


    /// <summary>
    /// Acts only once the mission timer has run out. After a cooldown, a relationship at either
    /// extreme ends the witch for good, while any other level opens a new mission. An active
    /// mission that was never answered expires and the refusal text is shown.
    /// </summary>
    public void RefreshVisibilityOnYearChange()
    {
        if (witch.yearRemainingToCompleteMission <= 0)
        {
            if (witch.status == WitchHut.Status.MissionCooldown)
            {
                if (witch.relationship == WitchHut.Relationship.Enemies || witch.relationship == WitchHut.Relationship.FriendsForever)
                {
                    witch.Finish();
                }
                else
                {
                    // Relationship is restored to start being able to send another mission
                    witch.SetMissionActive();
                }
            }
            else if (witch.status == WitchHut.Status.MissionActive)
            {
                // If you never responded, you automatically get a relationship setback
                witch.ExpireMission();
                ShowMissionRefuse();
            }
        }
    }

    public void RefreshUI()
    {
        // The year-end check runs first so the displays below reflect any status it changes.
        RefreshVisibilityOnYearChange();
        RefreshMissionDisplay();
        RefreshRelationship();
        RefreshVisibilityForStatus();
        // The mission-end text follows the result of the last mission.
        if (witch.lastMissionSuccess)
        {
            ShowMissionSuccess();
        }
        else
        {
            ShowMissionRefuse();
        }
    }

    public void UpdateForNewSelection()
    {
        // When the selected cell has no hut, witch becomes null and the method stops, leaving the
        // panel's contents as they were; Update then does nothing.
        Cell cell = GameUI.inst.GetCellSelected();
        this.witch = World.inst.GetWitchHutAt( cell );
        if (witch == null)
        {
            return;
        }

        int landMassId = cell.landMassIdx;
        bool anyPopsForBuilding = World.inst.GetVillagersForLandMass( landMassId ).Count > 0;
        // The settle-first notice is shown when the landmass has no villagers.
        settleFirstContainer.SetActive( !anyPopsForBuilding );

        sleepingContainer.SetActive( witch.status == WitchHut.Status.Sleeping );

        // Changes displayed text based on current state of witch
        RefreshUI();

        // For a finished witch, the two final relationships replace the end texts that RefreshUI
        // just set.
        if (witch.status == WitchHut.Status.Finished)
        {
            if (witch.relationship == WitchHut.Relationship.FriendsForever)
            {
                missionEndDesc.Term = "WitchNiceToSeeYou";
                returnDesc.Term = "WitchWantSpells";
            }
            else if (witch.relationship == WitchHut.Relationship.Enemies)
            {
                missionEndDesc.Term = "WitchNeverTalkToMeAgain";
                returnDesc.Term = "WitchMindOwnBusiness";
            }
        }
    }

    public void Update()
    {
        // Runs every frame, including before any hut has been selected, so a missing witch must
        // be tolerated.
        if (witch == null)
        {
            return;
        }
        RefreshSpellStatus();
        RefreshMissionDisplay();
    }

    /// <summary>
    /// Cooldown and finished show the mission-end container and an active mission shows the send
    /// container; any other status, such as sleeping, leaves both as they are.
    /// </summary>
    public void RefreshVisibilityForStatus()
    {
        if (witch.status == WitchHut.Status.MissionCooldown || witch.status == WitchHut.Status.Finished)
        {
            sendContainer.SetActive( false );
            missionEndContainer.SetActive( true );
        }
        else if (witch.status == WitchHut.Status.MissionActive)
        {
            sendContainer.SetActive( true );
            missionEndContainer.SetActive( false );
        }
    }

    public void ShowMissionSuccess()
    {
        // Enemies and FriendsForever have no case here, so the previous end text stays for them.
        switch (witch.relationship)
        {
            case WitchHut.Relationship.HatesYou:
                missionEndDesc.Term = "WitchSuccessReply0";
                break;
            case WitchHut.Relationship.ReallyDislikesYou:
                missionEndDesc.Term = "WitchSuccessReply1";
                break;
            case WitchHut.Relationship.DislikesYou:
                missionEndDesc.Term = "WitchSuccessReply2";
                break;
            case WitchHut.Relationship.Neutral:
                missionEndDesc.Term = "WitchSuccessReply3";
                break;
            case WitchHut.Relationship.LikesYou:
                missionEndDesc.Term = "WitchSuccessReply4";
                break;
            case WitchHut.Relationship.ReallyLIkesYou:
                missionEndDesc.Term = "WitchSuccessReply5";
                break;
            case WitchHut.Relationship.LovesYou:
                missionEndDesc.Term = "WitchSuccessReply6";
                break;
        }
        returnDesc.Term = I2.Loc.ScriptLocalization.WitchChatAgain;
        // The return text is filled with the years left on the mission timer.
        returnDesc.GetComponent<TextMeshProUGUI>().SetText( I2.Loc.ScriptLocalization.WitchChatAgain, witch.yearRemainingToCompleteMission );
    }

    public void ShowMissionRefuse()
    {
        missionEndDesc.Term = "WitchNotHappy";
        returnDesc.Term = "WitchDontReturnForAWhile";
    }

    public void OnClickedSend()
    {
        // State and text change only when the hut accepts the mission as completed; otherwise only
        // the cancel sound plays.
        if (witch.TryCompleteMission())
        {
            RefreshRelationship();
            RefreshVisibilityForStatus();
            ShowMissionSuccess();
            SfxSystem.PlayUiSelect();
        }
        else
        {
            SfxSystem.PlayUiCancel();
        }
    }

    public void OnClickedRefuse()
    {
        // Refusal has no failure path here; the panel then shows the refusal text and the updated
        // relationship.
        witch.RefuseMission();
        RefreshVisibilityForStatus();
        RefreshRelationship();
        ShowMissionRefuse();
        SfxSystem.PlayUiSelect();
    }
}
