/*
 * Shows a banner announcing a chosen effect and pauses the game while it is up; dismissing it
 * starts that effect and restores the earlier speed. ShowBannerGeneric and ShowBannerVoteSystem
 * set the header image and term, then call ShowBanner, which stores pendingEffect, prevGameSpeed
 * and resetVotesOnDismiss for DismissBanner to read. DismissBanner is attached to the button only
 * while the component is enabled.
 */
using Assets;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class EffectBanner : MonoBehaviour
{
    public Button dismissButton;

    public Sprite twitchSprite;

    public Image bannerTitleImage;

    public Localize bannerSuperTitle;

    public TMPro.TextMeshProUGUI bannerTitle;
    public TMPro.TextMeshProUGUI bannerDescription;

    public TMPro.TextMeshProUGUI bannerVoterName;

    public Color bannerVoterColor;

    public Animator BannerAnimator;

    /// <summary>
    /// Set in Awake, so it points at whichever banner awoke most recently.
    /// </summary>
    public static EffectBanner inst;

    /// <summary>
    /// Cleared at the start of every ShowBanner, so a dismiss after a null votable starts no
    /// effect.
    /// </summary>
    Votable pendingEffect;

    bool resetVotesOnDismiss;

    /// <summary>
    /// Speed from before the pause, put back by DismissBanner or by the early return for a null
    /// votable.
    /// </summary>
    private int prevGameSpeed;

    private void Awake()
    {
        inst = this;
    }

    private void OnEnable()
    {
        dismissButton.onClick.AddListener(DismissBanner);
    }

    private void OnDisable()
    {
        dismissButton.onClick.RemoveListener(DismissBanner);
    }

    public void ShowBannerGeneric(Votable votable, string voterName, Sprite bannerImage, string bannerTitleTerm)
    {
        bannerTitleImage.sprite = bannerImage;
        bannerSuperTitle.Term = bannerTitleTerm;

        ShowBanner(votable, voterName, false);
    }

    public void ShowBannerVoteSystem(Votable votable, string voterName)
    {
        bannerTitleImage.sprite = twitchSprite;
        bannerSuperTitle.Term = "Twitch Viewer Results";

        ShowBanner(votable, voterName, true);
    }

    public bool Showing()
    {
        // True only while the current state on animator layer 0 is the show state.
        return BannerAnimator.GetCurrentAnimatorStateInfo(0).IsName("VoteResultBannerShow");
    }

    /// <summary>
    /// The speed is saved and the game paused before the null check; an empty banner shows nothing
    /// to dismiss, so it puts the saved speed back at once.
    /// </summary>
    void ShowBanner(Votable votable, string voterName, bool resetVotes)
    {
        resetVotesOnDismiss = resetVotes;
        dismissButton.interactable = true;
        pendingEffect = null;

        // Pause the game while the banner is up
        prevGameSpeed = TimeManager.inst.speedInUse;
		TimeManager.inst.SetPaused();

        // Old vote options are removed even when the votable then turns out to be null.
        if (resetVotes && StreamerUI.inst)
        {
            // Get rid of current options when starting a new vote
            StreamerUI.inst.RemoveLastVoteOptions();
        }


        if (votable == null)
        {
            // Something is wrong, don't show banner
            TimeManager.inst.SetSpeed(prevGameSpeed);
            return;
        }

        if (StreamerUI.inst)
        {
            StreamerUI.inst.Visible(false);
        }

        SfxSystem.inst.PlayFromBank("StreamerUIDing", Camera.main.transform.position);

        pendingEffect = votable;
        // The logged entry below reuses this text, so it includes the colour wrapping.
        bannerTitle.text = LocalizationManager.GetTranslation(votable.GetTitleTerm()).ColorTextWrap(votable.color);
		bannerDescription.text = LocalizationManager.GetTranslation(votable.GetDescriptionTerm());
        // The translated template receives the coloured voter name as its {0} argument.
        bannerVoterName.text =
            string.Format(LocalizationManager.GetTranslation("VoteBannerVoterName"), voterName.ColorTextWrap(bannerVoterColor));

        KingdomLog.TryLog("streamervote", bannerTitle.text, KingdomLog.LogStatus.Neutral);


		BannerAnimator.Play("VoteResultBannerShow");

		GameUI.inst.SelectCell(null);

		// The vote timer stays off until DismissBanner calls NewVoteSet or ResumeCountdown.
		if (StreamerUI.inst)
			StreamerUI.inst.voteTimer.Enabled = false;
	}

	public void DismissBanner()
    {
		// Disabled so that a second click before the hide animation cannot start the effect again;
		// pendingEffect is not cleared here.
		dismissButton.interactable = false;

		BannerAnimator.Play("VoteResultBannerHide");

        if (pendingEffect != null)
        {
            // The effect begins only on dismissal, not when the banner appears.
            StatusEffectsManager.inst.StartEffect(pendingEffect.Implementation);
        }

        // Resume TimeManager
        TimeManager.inst.SetSpeed(prevGameSpeed);

        if (StreamerUI.inst)
        {
            // True for the vote-system path, which starts a fresh vote; the generic path only
            // resumes the countdown.
            if (resetVotesOnDismiss)
            {
                StreamerUI.inst.NewVoteSet();
            }
            else
            {
                StreamerUI.inst.ResumeCountdown();
            }
        }

        SfxSystem.PlayUiSelect();
    }
}
