/*
 * Drives the streamer voting panel. It lists every votable effect, checks a channel name against
 * the Twitch API, offers a few random effects for chat to vote on, and picks a winner when the
 * countdown ends. Chat lines come from the TwitchIRC component on the same object and are parsed
 * into option numbers that move each user's vote between the active ActiveVoteUI rows. NewVoteSet
 * builds the options, Update runs the name lookup and the countdown, and OnVotingEnd passes the
 * winner to EffectBanner or rerolls when nobody voted. Going online, going offline or choosing a
 * winner clears the active rows.
 */
using I2.Loc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StreamerUI : MonoBehaviour
{
    public static StreamerUI inst;
    private Regex voteStringMatcher;
    private TMP_InputField twitchHandleInputField;
    public TextMeshProUGUI voteTimerText;
    public Transform voteItemContainerContent;
    public EventTrigger scrollableRegion;
    public TMP_InputField input;
    public GameObject VoteOptionPrefab;
    public GameObject VoteHeadingPrefab;
    public Transform activeVoteContainer;
    public GameObject activeVotePrefab;
    public Animator ThisAnimator;
    public Image check;
    public Image checkSmall;
    public Localize statusConnectionText;
    public TMP_Dropdown intervalDropdown;
    public TMP_Dropdown voteCountDropdown;

    /// <summary>
    /// True only after a successful channel lookup; OnVotingEnd settles votes only while it is set.
    /// </summary>
    private bool twitchMode;
    /// <summary>
    /// Lowercased name from SetUsername; OnEnable uses it to repeat the lookup, and Visible skips
    /// focusing the field once a name exists.
    /// </summary>
    private string pendingUsername;
    /// <summary>
    /// In-flight lookup request; Update polls it and sets it back to null once the response is
    /// handled.
    /// </summary>
    private WWW usernameLookup;
    private bool visible;

    /// <summary>
    /// Options per set, from 2 to 6, chosen through SetVoteCountOption.
    /// </summary>
    private int voteCount = 3;
    public List<ActiveVoteUI> activelyVotableUI = new List<ActiveVoteUI>(3);
    public Color onlineColor = Color.green;
    public Color offlineColor = Color.red;
    public Color pendingColor = Color.yellow;

    private Timer voteOptionsUpdate = new Timer(1f);
    /// <summary>
    /// Voting countdown. Its Duration comes from SetIntervalOption, and Update advances it only
    /// while the active container is shown.
    /// </summary>
    public Timer voteTimer = new Timer(120f);
    /// <summary>
    /// Delay before a lookup: SetUsername resets and arms it, and Update sends the request once it
    /// reports elapsed.
    /// </summary>
    private Timer pendingUsernameLookupTimer = new Timer(1f);

    /// <summary>
    /// Scratch list of row indices tied for the most votes, reused by GetWinningVote.
    /// </summary>
    private List<int> topIndexs = new List<int>(6);
    /// <summary>
    /// Double-buffered sets. lastVoteSet holds the options now on offer and is excluded from the
    /// next draw; thisVoteSet is the buffer being filled, and the two are swapped at the end of
    /// NewVoteSet.
    /// </summary>
    private List<Votable> lastVoteSet = new List<Votable>(6);
    private List<Votable> thisVoteSet = new List<Votable>(6);

    /// <summary>
    /// Next number shown on an option row; it cycles from 1 to 9 across sets.
    /// </summary>
    private int voteIndex = 1;

    private void Awake()
    {
        // Captures digits at the start of any line, after an optional run of '#' and spaces. For
        // example, '#2 go' yields 2, but 'vote 2' fails because the digits must begin the line.
        voteStringMatcher = new Regex(@"^#*\s*([0-9]+)", RegexOptions.Multiline | RegexOptions.IgnoreCase);
        inst = this;
        // Walks the layout in order, so headings and rows appear in the scroll list as authored;
        // Votable entries are also appended to the static VotablesOnly list that NewVoteSet draws
        // from.
        foreach (object entry in TwitchBonus.UIVotableLayout)
        {
            var vote = entry as Votable;
            if (vote != null)
            {
                TwitchBonus.VotablesOnly.Add(vote);
                var voteOptionUI = GameObject.Instantiate(VoteOptionPrefab).GetComponent<VotableUI>();
                voteOptionUI.SetVotable(vote);
                voteOptionUI.transform.SetParent(voteItemContainerContent, false);
                voteOptionUI.gameObject.SetActive(true);
            }
            var heading = entry as VoteListHeading;
            if (heading != null)
            {
                var voteHeadingUI = GameObject.Instantiate(VoteHeadingPrefab).GetComponent<VoteHeadingUI>();
                voteHeadingUI.SetTerm(heading.GetTitleTerm());
                voteHeadingUI.transform.SetParent(voteItemContainerContent, false);
                voteHeadingUI.gameObject.SetActive(true);
            }
        }
        // Dropdown indices 3 and 1 give 120 seconds and 3 votes in SetIntervalOption and
        // SetVoteCountOption, matching the field initialisers.
        intervalDropdown.value = 3;
        voteCountDropdown.value = 1;
        this.voteCount = 3;

        // While the pointer is over the scroll region, middle-mouse zoom is off so that scrolling
        // the list does not zoom the camera; OnDisable turns it back on in case the pointer never
        // exits.
        var entry0 = new EventTrigger.Entry()
        {
            eventID = EventTriggerType.PointerEnter
        };
        entry0.callback.AddListener((data) => { OnEnter((PointerEventData)data); });
        scrollableRegion.triggers.Add(entry0);

        var entry1 = new EventTrigger.Entry()
        {
            eventID = EventTriggerType.PointerExit
        };
        entry1.callback.AddListener((data) => { OnExit((PointerEventData)data); });
        scrollableRegion.triggers.Add(entry1);
    }

    private void OnEnter(PointerEventData data)
    {
        Cam.inst.MiddleMouseZoomEnabled(false);
    }
    private void OnExit(PointerEventData data)
    {
        Cam.inst.MiddleMouseZoomEnabled(true);
    }

    public void OnScroll(Vector2 data)
    {
        DecreeUI.inst.ForceItemPositions();
    }

    /// <summary>
    /// Maps a dropdown index to seconds, for example 4 gives 180; indices outside 0 to 7 leave the
    /// duration unchanged.
    /// </summary>
    public void SetIntervalOption(int option)
    {
        switch (option)
        {
            case 0: this.voteTimer.Duration = 30f; break;
            case 1: this.voteTimer.Duration = 60f; break;
            case 2: this.voteTimer.Duration = 90f; break;
            case 3: this.voteTimer.Duration = 120f; break;
            case 4: this.voteTimer.Duration = 180f; break;
            case 5: this.voteTimer.Duration = 240; break;
            case 6: this.voteTimer.Duration = 300f; break;
            case 7: this.voteTimer.Duration = 600f; break;
        }
    }

    /// <summary>
    /// The option count is the index plus 2, for example 4 gives 6; any other index changes
    /// nothing.
    /// </summary>
    public void SetVoteCountOption(int option)
    {
        switch (option)
        {
            case 0: this.voteCount = 2; break;
            case 1: this.voteCount = 3; break;
            case 2: this.voteCount = 4; break;
            case 3: this.voteCount = 5; break;
            case 4: this.voteCount = 6; break;
        }
    }

    private void OnEnable()
    {
        twitchHandleInputField = GetComponentInChildren<TMP_InputField>();
        // Letter and digit hotkeys are off while the field is being edited, so typing a channel
        // name does not trigger them.
        twitchHandleInputField.onSelect.AddListener((val) => { GameState.inst.AlphaNumericHotkeysEnabled = false; });
        twitchHandleInputField.onEndEdit.AddListener((val) => { GameState.inst.AlphaNumericHotkeysEnabled = true; });

        // Chat messages arrive through TwitchIRC's event; OnDisable removes this listener again.
        GetComponent<TwitchIRC>().messageRecievedEvent.AddListener(ChatProcessor);
        this.visible = false;
        // Enabling always starts offline with no active options; a name kept from before is then
        // looked up again.
        this.SetOnline(false);
        if (!string.IsNullOrEmpty(this.pendingUsername))
        {
            SetUsername(pendingUsername);
        }
    }

    private void OnDisable()
    {
        GetComponent<TwitchIRC>().messageRecievedEvent.RemoveListener(ChatProcessor);
        // RemoveAllListeners clears every listener on these events, not only the two that OnEnable
        // added.
        twitchHandleInputField.onSelect.RemoveAllListeners();
        twitchHandleInputField.onEndEdit.RemoveAllListeners();
        Cam.inst.MiddleMouseZoomEnabled(true);
    }

    public bool TwitchMode
    {
        get { return twitchMode; }
    }

    public void ToggleVisible() { this.Visible(!visible); }
    public void Visible(bool visible)
    {
        this.visible = visible;
        // Plays the show or hide animator state by name; focus moves to the name field only while
        // no name has been entered.
        ThisAnimator.Play(visible ? "VoterSettingsAnimationShow" : "VoterSettingsAnimationHide");
        if (visible && string.IsNullOrEmpty(this.pendingUsername))
        {
            this.SelectInputField();
        }
    }

    private void SelectInputField()
    {
        // Deferred through Invoke rather than activating the field inside this call.
        Invoke("SelectInputFieldInvoke", 0f);
    }
    private void SelectInputFieldInvoke()
    {
        twitchHandleInputField.ActivateInputField();
        twitchHandleInputField.Select();
    }

    private void Update()
    {
        // Once the delay elapses, the timer is disabled so that each SetUsername sends one
        // request.
        if (pendingUsernameLookupTimer.Update(Time.unscaledDeltaTime))
        {
            pendingUsernameLookupTimer.Enabled = false;
            // Requests the channel record for the pending name from the Twitch API.
            usernameLookup = new WWW("https://api.twitch.tv/kraken/channels/" + pendingUsername + "?client_id=YOUR_TWITCH_CLIENT_ID");
        }
        // Polled each frame. A response whose text contains 'error' counts as a failed lookup and
        // leaves the panel offline.
        if (usernameLookup != null && usernameLookup.isDone)
        {
            var txt = System.Text.Encoding.UTF8.GetString(usernameLookup.bytes);
            if (!txt.Contains("error"))
            {
                SfxSystem.inst.PlayFromBank("StreamerUIConnect", Vector3.zero);
                this.SetOnline(true);
                // On success, the first vote set is built and the IRC connection switches to that
                // channel.
                this.NewVoteSet();
                this.GetComponent<TwitchIRC>().SwitchUsername(pendingUsername);
            }
            else
            {
                this.SetOnline(false);
            }
            // Cleared so the finished response is handled only once.
            usernameLookup = null;
        }
        // The container counts as holding options only when it has more than two children.
        // RemoveLastVoteOptions keeps the 'Title' child and inactive children, and Destroy takes
        // effect at frame end, so removed rows can still count for the rest of this frame.
        this.activeVoteContainer.gameObject.SetActive(this.activeVoteContainer.childCount > 2);
        // Whole seconds left before this frame's tick, compared with newTimeInt below.
        var timeInt = (int)(voteTimer.Duration - voteTimer.CurrTime);
        // The && skips the timer update while no options are shown, so the countdown pauses then.
        if (this.activeVoteContainer.gameObject.activeSelf && voteTimer.Update(Time.unscaledDeltaTime))
        {
            this.OnVotingEnd();
        }
        else
        {
            // Shows the remaining time as mm:ss, for example 90.4 seconds gives 01:30.
            var voteTime = TimeSpan.FromSeconds(voteTimer.Duration - voteTimer.CurrTime);
            voteTimerText.text = string.Format("{0:00}:{1:00}", voteTime.Minutes, voteTime.Seconds);
        }
        var newTimeInt = (int)(voteTimer.Duration - voteTimer.CurrTime);
        // Ticks when the whole seconds left change below 3. For example, going from 2.01 to 1.99
        // seconds gives 2 then 1, so a tick plays.
        if (newTimeInt < 3 && newTimeInt != timeInt)
        {
            SfxSystem.inst.PlayFromBank("StreamerUITick", Vector3.zero);
        }
    }

    private void SetOnline(bool show)
    {
        // Both indicators and the status text follow the state; in either state the active options
        // are cleared.
        this.check.color = show ? this.onlineColor : this.offlineColor;
        this.checkSmall.color = show ? this.onlineColor : this.offlineColor;
        this.statusConnectionText.Term = show ? "VoterStatusConnected" : "VoterStatusNotConnected";
        this.RemoveLastVoteOptions();
        this.twitchMode = show;
    }

    public void SetUsername(string username)
    {
        // The name is lowercased, so the lookup and the IRC switch both use the lowercased form.
        username = username.ToLowerInvariant();
        this.check.color = this.pendingColor;
        this.checkSmall.color = this.pendingColor;
        this.statusConnectionText.Term = "VoterStatusPending";
        this.pendingUsername = username;
        // Restarting the delay means only the last of several quick calls leads to a lookup.
        this.pendingUsernameLookupTimer.Reset();
        this.pendingUsernameLookupTimer.Enabled = true;
    }

    private void ChatProcessor(TwitchChatMessage msg)
    {
        this.ChatProcessor(msg.message, msg.username);
    }

    public void ChatProcessor(string message, string username)
    {
        if (message.Length > 0)
        {
            var match = voteStringMatcher.Match(message);
            if (match.Success)
            {
                var newVote = 0;
                // The last group holds the captured digits. TryParse rejects values too large for
                // int, and such messages are ignored.
                if (int.TryParse(match.Groups[match.Groups.Count - 1].Captures[0].Value, out newVote))
                {
                    // The user is added to the row whose number matches and removed from every
                    // other row, so a new number moves their vote. A number shown on no row
                    // withdraws it: '7' with rows 1 to 3 leaves the user on none.
                    for (int i = 0; i < this.activelyVotableUI.Count; i++)
                    {
                        var vote = this.activelyVotableUI[i];
                        if (vote.GetIndex() == newVote)
                        {
                            vote.AddVoter(username);
                        }
                        else 
                        {
                            vote.RemoveVoter(username);
                        }
                    }
                }
            }
        }
    }

    public Votable GetWinningVote(out string randomVoterName)
    {
        int maxIndex = -1;
        // Needs at least one active row, because Max throws on an empty sequence. Every row tied
        // at the top count goes into topIndexs.
        int maxVotes = this.activelyVotableUI.Max((x) => x.Votes.Count);
        this.topIndexs.Clear();
        for (int i = 0; i < this.activelyVotableUI.Count; i++)
        {
            if (this.activelyVotableUI[i].Votes.Count == maxVotes) this.topIndexs.Add(i);
        }
        randomVoterName = string.Empty;
        // With no votes at all, returns null and leaves the current rows in place.
        if (maxVotes == 0) return null;
        // A tie is broken by a random pick among topIndexs; for example, rows with 4, 4 and 1
        // votes give a choice between the first two.
        maxIndex = this.topIndexs[(SRand.Range(0, this.topIndexs.Count))];
        var votable = this.activelyVotableUI[maxIndex].GetVotable();
        // The reported name is the first entry in the winning row's Votes.
        randomVoterName = this.activelyVotableUI[maxIndex].Votes[0];
        // Rows are cleared only after the winner and the name have been read from them.
        this.RemoveLastVoteOptions();
        return votable;
    }

    public void RemoveLastVoteOptions()
    {
        // Removes shown option rows but keeps the 'Title' child and any inactive children.
        foreach (Transform child in activeVoteContainer.transform)
        {
            if (child.gameObject.activeSelf && child.gameObject.name != "Title")
            {
                Destroy(child.gameObject);
            }
        }
        this.activelyVotableUI.Clear();
    }

    public void NewVoteSet()
    {
        this.RemoveLastVoteOptions();
        List<Votable> optionsRemaining = new List<Votable>();
        for (int i = 0, c = TwitchBonus.VotablesOnly.Count; i < c; i++)
        {
            var vote = TwitchBonus.VotablesOnly[i];
            // Each Implementation type must have a static parameterless PrereqSatisfied returning
            // bool, found by reflection including inherited statics; if GetMethod finds none,
            // calling Invoke on the null result throws.
            var prereqFunc = vote.Implementation.GetMethod("PrereqSatisfied", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.FlattenHierarchy);
            var prereq = (bool)prereqFunc.Invoke(null, null);
            // Candidates must be player-enabled, have their prerequisite currently met and not be
            // in the set now on offer, so consecutive sets do not repeat while enough other
            // options exist.
            if (vote.playerEnabled && prereq && !this.lastVoteSet.Contains(vote))
            {
                optionsRemaining.Add(TwitchBonus.VotablesOnly[i]);
            }
        }
        // Draws up to voteCount candidates at random, without replacement.
        for (int i = 0; i < this.voteCount && optionsRemaining.Count > 0; i++)
        {
            var index = SRand.Range(0, optionsRemaining.Count);
            var option = optionsRemaining[index];
            optionsRemaining.RemoveAt(index);
            this.AddActiveVotable(option);
            this.thisVoteSet.Add(option);
        }
        // When there are too few fresh candidates, the shortfall is filled from the previous set
        // in its stored order, rechecking enable and prerequisite. Only the first 'needed' entries
        // are examined: voteCount 4 with 2 fresh draws checks lastVoteSet[0] and [1] and adds
        // whichever still qualify.
        if (this.thisVoteSet.Count < voteCount)
        {
            var needed = this.voteCount - this.thisVoteSet.Count;
            for (int i = 0; i < needed && i < lastVoteSet.Count; i++)
            {
                var vote = lastVoteSet[i];
                var prereqFunc = vote.Implementation.GetMethod("PrereqSatisfied", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.FlattenHierarchy);
                var prereq = (bool)prereqFunc.Invoke(null, null);
                if (vote.playerEnabled && prereq)
                {
                    this.AddActiveVotable(vote);
                    this.thisVoteSet.Add(vote);
                }
            }
        }
        // Swaps the buffers, so the new set becomes lastVoteSet for the next exclusion and the old
        // list is reused, emptied, as thisVoteSet.
        var temp = this.lastVoteSet;
        this.lastVoteSet = this.thisVoteSet;
        this.thisVoteSet = temp;
        this.thisVoteSet.Clear();
        // The countdown runs only if at least one option was offered.
        this.voteTimer.Enabled = this.lastVoteSet.Count > 0;
        this.voteTimer.Reset();
    }

    public void ResumeCountdown()
    {
        // Re-enables the countdown without resetting it, again only if options are on offer.
        this.voteTimer.Enabled = this.lastVoteSet.Count > 0;
    }

    public void AddActiveVotable(Votable votable)
    {
        var activeVote = GameObject.Instantiate(activeVotePrefab).GetComponent<ActiveVoteUI>();
        activeVote.gameObject.SetActive(true);
        activeVote.transform.SetParent(activeVoteContainer, false);
        // Rows are numbered from voteIndex, which continues across sets and wraps from 9 back to
        // 1, so chat numbers stay single digits; after rows 8 and 9, the next row is 1.
        activeVote.SetVotable(voteIndex, votable);
        this.activelyVotableUI.Add(activeVote);
        voteIndex++;
        if (voteIndex > 9) voteIndex -= 9;
    }

    public void OnVotingEnd()
    {
        // Votes are settled only in Twitch mode. With no votes cast, a fresh set is drawn; a
        // winner goes to EffectBanner, and no new set is drawn here.
        if (this.TwitchMode)
        {
            var winnersName = string.Empty;
            var votable = this.GetWinningVote(out winnersName);
            if (votable != null)
            {
                EffectBanner.inst.ShowBannerVoteSystem(votable, winnersName);
            }
            else
            {
                this.NewVoteSet();
            }
        }
    }
}
