/*
 * Runs a dialog for a crew-versus-crew tournament. On entry it subscribes to network notices and
 * starts the Initialize coroutine, which waits for the tournament manager, fetches fresh details
 * and then shows either an intro panel (no score yet) or the leaderboard panel. The leaderboard
 * path builds the crew ranking first, which stores the crew's rank and reward flag, then the
 * member ranking, then the description and claim or continue buttons that read those fields.
 * UpdateTimer ticks the countdown each second and restarts Initialize at zero. Claiming credits
 * each reward's per-player share and plays a reward screen whose tap handler animates gold bars
 * when the first reward is gold.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Remy;
using Remy.UserInterface;
using ZaldaLia.ClanSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RYInterCrewTournamentUI : RYUserInterface
{
    /// <summary>
    /// These labels are filled from localization keys in OnDialogueEntryAnimationStarted,
    /// Initialize and the display methods, not from serialized text.
    /// </summary>
    [Header("Localization")]
    [SerializeField]
    private TextMeshProUGUI mHeaderText;
    [SerializeField]
    private TextMeshProUGUI mHeaderTextShadow;
    [SerializeField]
    private TextMeshProUGUI mDescriptionText;
    [SerializeField]
    private TextMeshProUGUI mIntroDescTopPanel;
    [SerializeField]
    private TextMeshProUGUI mTournamentDescTopPanel;
    [SerializeField]
    private TextMeshProUGUI mIntroPanelTimerText;
    [SerializeField]
    private TextMeshProUGUI mTournamentPanelTimerText;
    [SerializeField]
    private TextMeshProUGUI mCrewRankTopPanel;
    [SerializeField]
    private TextMeshProUGUI mYourRewardTopPanel;
    [SerializeField]
    private TextMeshProUGUI m_Tap_To_Skip_Text;
    [SerializeField]
    private TextMeshProUGUI m_Congrats_Text;
    [SerializeField]
    private TextMeshProUGUI m_gold_count_text;
    [SerializeField]
    private TextMeshProUGUI mClaimText;
    [SerializeField]
    private TextMeshProUGUI mContinueText;
    [SerializeField]
    private TextMeshProUGUI mNoNetworkText;

    [Header("---------")]
    [SerializeField]
    private GameObject m_GoldBarObj;
    [SerializeField]
    private GameObject mIntroPanel;
    [SerializeField]
    private GameObject mTournamentPanel;
    [SerializeField]
    private GameObject mNoNetworkPanel;
    [SerializeField]
    private GameObject mLoadingObj;
    [SerializeField]
    private GameObject mFinishedClaimButton;
    [SerializeField]
    private GameObject mFinishedContinueButton;
    /// <summary>
    /// Template cloned once per row for both the crew and the member lists; each clone is activated
    /// explicitly and parented without keeping its world position.
    /// </summary>
    [SerializeField]
    private RYUIScreenTournamentPlayerPreafb mLeaderboardItem;
    [SerializeField]
    private Transform mPlayerLeaderboardParent;
    [SerializeField]
    private Transform mCrewLeaderboardParent;
    [SerializeField]
    private GameObject mCrewsLeaderboard;
    [SerializeField]
    private GameObject mPlayerLeaderboard;
    [SerializeField]
    private TextMeshProUGUI mRewardCountTopPanel;
    [SerializeField]
    private Image mRewardImageTop;
    [SerializeField]
    private GameObject mNonParticipantItem;
    [SerializeField]
    private GameObject mTopBG;
    [SerializeField]
    private Mask mTopPanelMask;
    /// <summary>
    /// SetRaysColor tints every entry, and hides those whose GameObject name contains "Ray" when
    /// rays are turned off.
    /// </summary>
    [SerializeField]
    private List<Image> mRayObjects;
    /// <summary>
    /// Rows 1 to 3 take the sprites at indices 0 to 2, and every lower row reuses the last sprite.
    /// With three or more rows the list must hold at least three sprites.
    /// </summary>
    [SerializeField]
    private List<Sprite> mRankSprites = new List<Sprite>();
    [SerializeField]
    private RYSpineParticleSystem mStartEffectLeft;
    [SerializeField]
    private RYSpineParticleSystem mStartEffectRight;
    /// <summary>
    /// SetIcon matches entries by m_iconId against the current clan's IconId.
    /// </summary>
    [SerializeField]
    private ChefCrewIcon[] mChefCrewIconSet;
    [SerializeField]
    private Image mCurrentIconBase;
    [SerializeField]
    private Image mCurrentIconInner;
    [SerializeField]
    private GameObject mIconCrown;

    /// <summary>
    /// Greys out the top reward image when the crew has no reward.
    /// </summary>
    [SerializeField]
    private Material mGreyMaterial;

    [SerializeField]
    private GameObject mRewardCountBG;
    [Header("Reward animation")]
    [SerializeField]
    private TextMeshProUGUI m_goldBarCount;
    [SerializeField]
    private TextMeshProUGUI m_GoldRewardCount;
    [SerializeField]
    private Image m_RewardImage;
    [SerializeField]
    private GameObject m_RewardImagePos;
    [SerializeField]
    private GameObject m_RewardScreen;
    [SerializeField]
    private Button m_TapToSkip;
    /// <summary>
    /// OnClickTapToSkip indexes bars 0 through 9 directly and m_GoldBarPos 1 through 9, so both
    /// lists need at least ten entries.
    /// </summary>
    [SerializeField]
    private List<GameObject> m_GoldBar;
    [SerializeField]
    private List<GameObject> m_GoldBarPos;
    [SerializeField]
    private GameObject m_GoldBarPosition;
    [SerializeField]
    private GameObject m_currencyIcon;
    [SerializeField]
    private ParticleSystem m_purchaseEffect;
    [SerializeField]
    private ParticleSystem confitti;
    /// <summary>
    /// GetRewardSpriteForType picks indices 0 to 7 from this array, so it needs eight sprites in
    /// that order.
    /// </summary>
    [SerializeField]
    private Sprite[] m_rewardSprites;
    [SerializeField]
    private RYSpineLevelMapGiftBoxUI m_goldSpine;
    [SerializeField]
    private GameObject m_GiftItemPosition_1;
    [SerializeField]
    private Sprite m_no_rewardSprites;
    /// <summary>
    /// Gold-bar balance captured before a claim credits anything. TestMethod shows it, and the tap
    /// animation counts up from it to the new balance.
    /// </summary>
    long mOldGoldBalance;

    /// <summary>
    /// Divisor that turns a crew-wide reward count into one player's share by integer division, so
    /// 100 / 30 gives 3. It is read from config on entry, and a zero value makes those divisions
    /// throw.
    /// </summary>
    private int mMaxCrewCapacity;
    private long mCurrentPlayerScore;
    /// <summary>
    /// Tie-aware rank from GetRankById, used for every reward lookup. It stays -1 until
    /// OnClickCrewsLeaderboard finds the current crew.
    /// </summary>
    private int mCurrentCrewRank = -1;
    /// <summary>
    /// Row position (index + 1) shown in text. It can differ from mCurrentCrewRank when scores tie,
    /// and -1 means the crew is not listed.
    /// </summary>
    private int mCurrentCrewRankToDisplay = -1;
    private long mCurrentCrewScore;
    /// <summary>
    /// Set at the end of OnClickCrewsLeaderboard and read by SetUpDescriptionAndClaimButtons, so
    /// the crew list must be built first.
    /// </summary>
    private bool mCurrentClanHasReward;
    /// <summary>
    /// Filled only after a successful claim. TestMethod and OnClickTapToSkip read its first
    /// element.
    /// </summary>
    private TournamentReward[] mMyRewards;
    private TimeSpan mRemainingTime;
    /// <summary>
    /// Last panel passed to SetActivePanel. Because EnableLoading(true) records eNone here,
    /// EnableLoading(false) reapplies eNone, and a display method must pick the panel afterwards.
    /// </summary>
    private ActivePanel mActivePanel;
    private ServerResponseTournamentDetails mCurrentTournament;
    /// <summary>
    /// Starts true and is cleared on the first tap, so the skip animation runs once per instance.
    /// Nothing shown sets it back.
    /// </summary>
    private bool TapToClaimTapped = true;

    /// <summary>
    /// eNone hides both panels and is used while loading.
    /// </summary>
    private enum ActivePanel
    {
        eNone,
        eIntro,
        eTournament
    }

    /// <summary>
    /// Countdown coroutine started by Initialize once a tournament exists. It waits one second and
    /// then until the manager is ready, reads the remaining time for the template, and refreshes
    /// the visible timer every second. When time runs out it reloads the dialog and ends.
    /// </summary>
    private IEnumerator UpdateTimer()
    {
        yield return RYConstants.kOneSeconds;

        while (!RYTournmentManager.Instance.Ready)
        {
            yield return RYConstants.kPointOneSeconds;
        }

        mRemainingTime =
            RYTournmentManager.Instance.GetRemainingTime(mCurrentTournament.TournamentDetail.TournamentTemplateID);
        while (mRemainingTime.TotalSeconds > 0)
        {
            yield return RYConstants.kOneSeconds;

            // The detail can vanish between ticks, for example after a reload. The loop then exits
            // to the finished text below instead of dereferencing it.
            if (mCurrentTournament.TournamentDetail == null)
            {
                break;
            }

            mRemainingTime =
                RYTournmentManager.Instance.GetRemainingTime(mCurrentTournament.TournamentDetail.TournamentTemplateID);

            if (mRemainingTime.TotalSeconds <= 0)
            {
                // Stopping by name before starting keeps a single Initialize running; the reload
                // switches the dialog to its ended state.
                StopCoroutine("Initialize");
                StartCoroutine("Initialize");
                mIntroPanelTimerText.text = RYLocalizationManager.SharedInstance().getLocalizedString("tour_finished");
                mTournamentPanelTimerText.text =
                    RYLocalizationManager.SharedInstance().getLocalizedString("tour_finished");
                break;
            }

            // Only the shown panel's timer is refreshed. A hidden panel keeps its last text until
            // a later tick after it becomes active.
            if (mIntroPanel.activeSelf)
            {
                mIntroPanelTimerText.text = RYUtilities.timeDisplayWithDHMS(mRemainingTime,showhour: true);
            }

            if (mTournamentPanel.activeSelf)
            {
                mTournamentPanelTimerText.text = RYUtilities.timeDisplayWithDHMS(mRemainingTime, showhour: true);
            }
        }

        // The tournament is over now - display the appropriate content
        mIntroPanelTimerText.text = RYLocalizationManager.SharedInstance().getLocalizedString("tour_finished");
        mTournamentPanelTimerText.text = RYLocalizationManager.SharedInstance().getLocalizedString("tour_finished");
        yield return null;
    }

    /// <summary>
    /// Handler for the server interface's network notices. Going offline shows the blocking panel
    /// and deletes the stored "ntwrk_status" preference, and going online only hides the panel.
    /// </summary>
    private void NetworkConnectionStatus(bool isOnline)
    {
        mNoNetworkPanel.SetActive(!isOnline);
        if (!isOnline)
        {
            PlayerPrefs.DeleteKey("ntwrk_status");
        }
    }

    /// <summary>
    /// Both panels are keyed to one value, so at most one is visible, and eNone hides both.
    /// </summary>
    private void SetActivePanel(ActivePanel inPanel)
    {
        mActivePanel = inPanel;
        mTournamentPanel.SetActive(inPanel == ActivePanel.eTournament);
        mIntroPanel.SetActive(inPanel == ActivePanel.eIntro);
    }

    /// <summary>
    /// The first entry whose id matches the clan's icon wins. With no clan or no match, both
    /// sprites keep whatever they had.
    /// </summary>
    private void SetIcon()
    {
        for (int i = 0; i < mChefCrewIconSet.Length; i++)
        {
            if (ClanManager.Instance.CurrentClan != null && mChefCrewIconSet[i].m_iconId == ClanManager.Instance.CurrentClan.IconId)
            {
                mCurrentIconBase.sprite = mChefCrewIconSet[i].m_iconImageBase;
                mCurrentIconInner.sprite = mChefCrewIconSet[i].m_iconImageInner;
                break;
            }
        }
    }

    public override void OnDialogueEntryAnimationStarted()
    {
        // Removing before adding keeps exactly one subscription even if entry runs again without
        // an exit in between.
        RYServerInterface.SharedInstance().OnNetworkNotifier -= NetworkConnectionStatus;
        RYServerInterface.SharedInstance().OnNetworkNotifier += NetworkConnectionStatus;
        SetIcon();
        mMaxCrewCapacity = RYConfigManager.SharedInstance().ChefCrewConfig.MaxCrewCapacity;
        // Started by name so later StopCoroutine("Initialize") calls can find it. It runs
        // synchronously up to its first yield, which already shows the loading spinner.
        StartCoroutine("Initialize");
        m_RewardScreen.SetActive(false);
        confitti.gameObject.SetActive(false);
        confitti.Stop();
        // Tap-to-skip stays disabled until a reward entry animation completes in TestMethod.
        m_TapToSkip.interactable = false;
        mIntroDescTopPanel.text = RYLocalizationManager.SharedInstance().getLocalizedString("desc_sub_inter_intro");
        m_Congrats_Text.text = RYLocalizationManager.SharedInstance().getLocalizedString("generic_congrats");
        m_Tap_To_Skip_Text.text = RYLocalizationManager.SharedInstance().getLocalizedString("tap_to_claim_reward");
        mClaimText.text = RYLocalizationManager.SharedInstance().getLocalizedString("tour_intra_claim");
        mContinueText.text = RYLocalizationManager.SharedInstance().getLocalizedString("tour_intra_continue");
        mNoNetworkText.text = RYLocalizationManager.SharedInstance().getLocalizedString("no_network_desc");
        base.OnDialogueEntryAnimationStarted();
    }

    public override void OnDialogueExitAnimationCompleted()
    {
        base.OnDialogueExitAnimationCompleted();
    }

    public override void OnDialogueExitAnimationStarted()
    {
        // Unsubscribes so network notices no longer touch this dialog after it starts closing.
        RYServerInterface.SharedInstance().OnNetworkNotifier -= NetworkConnectionStatus;
        base.OnDialogueExitAnimationStarted();
    }

    /// <summary>
    /// No separate dialog is shown; without an inter-crew tournament the screen simply closes
    /// through the back-button path.
    /// </summary>
    private void DisplayNoTournamentDialog()
    {
        OnBackButtonClick();
    }

    /// <summary>
    /// Sets the top panel in two passes. The first pass follows reward eligibility; the second
    /// overrides it by tournament state: a running tournament shows continue, an ended one with a
    /// reward shows claim unless already claimed, and an ended one without a reward hides rays and
    /// stars. It reads mCurrentCrewRank and mCurrentClanHasReward, so OnClickCrewsLeaderboard must
    /// run first.
    /// </summary>
    private void SetUpDescriptionAndClaimButtons()
    {
        if (mCurrentClanHasReward)
        {
            // The lookup uses the tie-aware rank, so two crews tied on score get the same reward
            // row.
            var rewards = RYConfigManager.SharedInstance().TournamentsConfig.GetTournamentReward((int)mCurrentCrewRank, mCurrentTournament.TournamentDetail.TournamentTemplateID,true);
            mRewardImageTop.material = null;
            mYourRewardTopPanel.text = RYLocalizationManager.SharedInstance().getLocalizedString("inter_your_reward");
            mRewardCountBG.SetActive(true);
            // Shows the per-player share with integer division, so a crew reward of 120 with
            // capacity 30 displays "x 4".
            mRewardCountTopPanel.text = "x " + (rewards[0].Count/mMaxCrewCapacity);
            mTournamentDescTopPanel.text =
                string.Format(RYLocalizationManager.SharedInstance().getLocalizedString("crew_inter_reward_scored"),
                    mCurrentCrewRankToDisplay);
            mFinishedClaimButton.SetActive(true);
            mFinishedContinueButton.SetActive(false);
        }
        else
        {
            mIconCrown.SetActive(false);
            // Any non-white tint makes SetRaysColor hide the mask graphic and the top background
            // as well.
            SetRaysColor(new Color(224f / 255f, 146f / 255f, 227f / 255f, 255f / 255f));
            mRewardImageTop.material = mGreyMaterial;
            mYourRewardTopPanel.text = RYLocalizationManager.SharedInstance().getLocalizedString("inter_no_reward");
            mRewardCountBG.SetActive(false);
            mTournamentDescTopPanel.text =
                RYLocalizationManager.SharedInstance().getLocalizedString("crew_inter_no_reward");
            mFinishedClaimButton.SetActive(false);
            mFinishedContinueButton.SetActive(true);
        }

        // While the tournament runs, claiming is never offered, whatever the reward flag says.
        if (!mCurrentTournament.TournamentDetail.Expired)
        {
            mTournamentDescTopPanel.text =
                RYLocalizationManager.SharedInstance().getLocalizedString("crew_inter_desc_running");
            mFinishedClaimButton.SetActive(false);
            mFinishedContinueButton.SetActive(true);
        }
        else if (mCurrentClanHasReward)
        {
            // Check if the reward is already claimed or not
            bool isClaimed = RYTournmentManager.Instance.IsRewardClaimed(
                mCurrentTournament.TournamentDetail.TournamentTemplateID);
            // Exactly one of claim or continue is visible, depending on whether this template's
            // reward was already claimed.
            mFinishedClaimButton.SetActive(!isClaimed);
            mFinishedContinueButton.SetActive(isClaimed);

            if (isClaimed)
            {
                mTournamentDescTopPanel.text =
                    string.Format(
                        RYLocalizationManager.SharedInstance().getLocalizedString("crew_inter_reward_claimed"),
                        mCurrentCrewRankToDisplay);
            }
        }
        else
        {
            // The false flag deactivates the "Ray" objects. SetRaysColor never reactivates them,
            // so they stay hidden until something else enables them.
            SetRaysColor(new Color(224f / 255f, 146f / 255f, 227f / 255f, 255f / 255f), false);
            ShowStarEffect(false);
            mFinishedClaimButton.SetActive(false);
            mFinishedContinueButton.SetActive(true);
        }
    }

    /// <summary>
    /// Starts with a white tint, which shows the top background and stars, then builds both lists
    /// before the button setup. The crew list must come first because it sets the rank and reward
    /// flag that SetUpDescriptionAndClaimButtons reads.
    /// </summary>
    private void DisplayTournamentLeaderboardDialog()
    {
        ShowStarEffect();
        SetRaysColor(Color.white);
        SetActivePanel(ActivePanel.eTournament);

        OnClickCrewsLeaderboard();
        OnClickPlayerLeaderboard();
        SetUpDescriptionAndClaimButtons();
        // The crew tab is the default view after both lists are built.
        mCrewsLeaderboard.SetActive(true);
        mPlayerLeaderboard.SetActive(false);
    }

    /// <summary>
    /// Merges the server's member leaderboard with the clan roster. It copies the server entries,
    /// drops those not in the roster or tagged with another clan, adds roster members missing from
    /// the server with their roster score, then sorts. For example, server A(50) and X(30, left the
    /// crew) plus roster A and B(10) give A 50, then B 10.
    /// </summary>
    private List<GeneralLeaderboard> GetIntraCrewLeaderboard()
    {
        List<GeneralLeaderboard> leaderboardData =
            RYTournmentManager.Instance.GetCurrentCrewLeaderBoard(
                mCurrentTournament.TournamentDetail.TournamentID,
                LeaderBoardType.eIntraClanLeaderBoard);

        ClanInfoAdvanced myClan = ClanManager.Instance.CurrentClan;
        List<GeneralLeaderboard> leaderboardToDisplay = new List<GeneralLeaderboard>();
        if (leaderboardData != null)
        {
            for (int i = 0; i < leaderboardData.Count; i++)
            {
                leaderboardToDisplay.Add(leaderboardData[i]);
            }
        }

        // Without a clan or roster, the server entries pass through unfiltered and are only
        // sorted.
        if (myClan != null && myClan.MemberList != null)
        {
            List<MemberInfo> tempMemberInfo = myClan.MemberList.ToList<MemberInfo>();
            // Iterates backwards so RemoveAt does not shift entries that are still to be checked.
            for (int i = leaderboardToDisplay.Count - 1; i >= 0; i--)
            {
                MemberInfo memberInfo = tempMemberInfo.Find(mem => mem.ID == leaderboardToDisplay[i].ID);
                if (memberInfo == null || leaderboardToDisplay[i].ClanID != ClanManager.Instance.ClanID)
                {
                    leaderboardToDisplay.RemoveAt(i);
                }
            }

            for (int i = 0; i < tempMemberInfo.Count; i++)
            {
                string memId = tempMemberInfo[i].ID;
                GeneralLeaderboard exisitingEntry = leaderboardToDisplay.Find(entry => entry.ID == memId);
                if (exisitingEntry == null)
                {
                    // Roster members with no server entry still get a row, using their roster
                    // score narrowed to int.
                    GeneralLeaderboard generalLeaderboard = new GeneralLeaderboard(memId, tempMemberInfo[i].Name,
                        ClanManager.Instance.ClanID, myClan.IconId, 0, (int) tempMemberInfo[i].Score);
                    leaderboardToDisplay.Add(generalLeaderboard);
                }
            }
        }

        leaderboardToDisplay.Sort(new GeneralLeaderboardSorter());
        return leaderboardToDisplay;
    }

    /// <summary>
    /// A tournament score of zero or less means the player has not taken part yet and gets the
    /// intro panel. Any positive score goes straight to the leaderboard panel.
    /// </summary>
    private void DisplayTournamentDetails()
    {
        GeneralLeaderboard currentPlayerEntry =
            RYTournmentManager.Instance.CurrentPlayerEntryInLeaderboard(
                mCurrentTournament.TournamentDetail.TournamentID);
        long tournamentScore =
            RYTournmentManager.Instance.GetTournamentScore(mCurrentTournament.TournamentDetail.TournamentID);

        if (tournamentScore <= 0)
        {
            // Display the Intro dialog
            SetRaysColor(new Color(224f / 255f, 146f / 255f, 227f / 255f, 255f / 255f));
            mIntroDescTopPanel.text = RYLocalizationManager.SharedInstance().getLocalizedString("crew_inter_desc_intro");
            SetActivePanel(ActivePanel.eIntro);
        }
        else
        {
            DisplayTournamentLeaderboardDialog();
        }
    }

    /// <summary>
    /// Reload routine used on entry, on resume, at timer expiry and after a rejected claim. It
    /// stops the timer, shows loading, waits for any request in flight, fetches fresh details and
    /// polls until ready. It then either closes the dialog or restarts the timer and picks the
    /// panel.
    /// </summary>
    IEnumerator Initialize()
    {
        // The timer reads mCurrentTournament, which is replaced below, so it must not tick during
        // the reload.
        StopCoroutine("UpdateTimer");
        EnableLoading(true);
        yield return RYConstants.kPointFourSeconds;

        // If a request is already in flight, its completion is awaited first so the fetch below is
        // not issued on top of it.
        if (RYTournmentManager.Instance.Processing)
        {
            while (!RYTournmentManager.Instance.Ready)
            {
                yield return RYConstants.kPointOneSeconds;
            }
        }

        // There is no timeout: loading stays visible until the manager reports ready again.
        RYTournmentManager.Instance.FetchUpdatedTournamentDetails();
        while (!RYTournmentManager.Instance.Ready)
        {
            yield return RYConstants.kPointOneSeconds;
        }

        EnableLoading(false);

        mCurrentTournament = RYTournmentManager.Instance.CurrentInterCrewTournament;
        // Without an inter-crew tournament or its detail, the dialog closes and nothing below
        // runs.
        if (mCurrentTournament == null || mCurrentTournament.TournamentDetail == null)
        {
            DisplayNoTournamentDialog();
            yield break;
        }


        // The timer starts before any panel is chosen; its first tick comes at least one second
        // later.
        StartCoroutine("UpdateTimer");

        var currenCrewlLeaderboard = RYTournmentManager.Instance.GetCurrentCrewLeaderBoard(
            mCurrentTournament.TournamentDetail.TournamentID,
            LeaderBoardType.eInterClanLeaderBoard);

        //players previos crew rank used for analytics
        if (currenCrewlLeaderboard != null)
        {
            // FindIndex returns -1 when the crew is absent, so this stores 0 for unranked and
            // index 2 becomes rank 3. This is the row position, not the tie-aware rank.
            var currentPosition =
                currenCrewlLeaderboard.FindIndex(lb => lb.ClanID == ClanManager.Instance.ClanID) + 1;

            RYGamePlayer.SharedInstance().InterCrewLeaderboardPrevRank = currentPosition;
        }

        // Title and description come from the config entry with the same template id. If none
        // matches, the header keeps its previous text.
        RYTournament tournament = Array.Find(RYConfigManager.SharedInstance().TournamentsConfig.Tournaments,
            x => x.TemplateId == mCurrentTournament.TournamentDetail.TournamentTemplateID);

        if (tournament != null)
        {
            mHeaderText.text = RYLocalizationManager.SharedInstance().getLocalizedString(tournament.Title);
            mHeaderTextShadow.text = RYLocalizationManager.SharedInstance().getLocalizedString(tournament.Title);
            mDescriptionText.text = RYLocalizationManager.SharedInstance().getLocalizedString(tournament.Description);
        }

        // A running tournament shows intro or leaderboard by score, while an ended one always
        // shows the leaderboard so results can be claimed.
        if (!mCurrentTournament.TournamentDetail.Expired)
        {
            // Display this tournament content
            DisplayTournamentDetails();
        }
        else
        {
            // Display the tournament ended dialog - display the leaderboard
            DisplayTournamentLeaderboardDialog();
        }
    }

    /// <summary>
    /// Spinner plus panel visibility. Enabling hides both panels, and disabling reapplies the
    /// recorded panel, which is eNone at that point.
    /// </summary>
    private void EnableLoading(bool enable)
    {
        if (enable)
        {
            SetActivePanel(ActivePanel.eNone);
        }
        else
        {
            SetActivePanel(mActivePanel);
        }

        mLoadingObj.SetActive(enable);
        // Killing earlier tweens first stops repeated calls from stacking rotations on the
        // spinner.
        mLoadingObj.transform.DOKill();
        if (enable)
        {
            // A relative -360° turn per second, looped forever, until the next call kills it.
            mLoadingObj.transform.DORotate(new Vector3(0, 0, -360), 1f, RotateMode.Fast).SetRelative().SetLoops(-1);
        }
    }

    public void OnClickIntroContinue()
    {
        OnBackButtonClick();
    }

    public void OnClickFinishedContinue()
    {
        OnBackButtonClick();
    }

    /// <summary>
    /// Sends the claim for the current tournament. On success it credits every reward's per-player
    /// share, logs analytics and opens the reward screen. A successful request with a non-OK server
    /// status reloads the dialog instead, and a failed request shows the no-network panel.
    /// </summary>
    public void OnClickFinishedClaim()
    {
        RYTournmentManager.Instance.ClaimReward(
            (status, response) =>
            {
                if (status == RequestStatus.eSuccess)
                {
                    // The request went through, but the server refused or returned nothing, so the
                    // data is reloaded rather than granting anything locally.
                    if (response == null || response.Status != ServerStatusCode.eOk)
                    {
                        StopCoroutine("Initialize");
                        StartCoroutine("Initialize");
                        return;
                    }
                }

                if (status == RequestStatus.eSuccess &&
                    response.Status == ServerStatusCode.eOk)
                {

                    // Taken before any crediting so the reward screen can count up from the old
                    // balance.
                    mOldGoldBalance = RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars);

                    // Re-read by tie-aware rank, like the leaderboard, so tied crews receive the
                    // same rewards.
                    mMyRewards = RYConfigManager.SharedInstance().TournamentsConfig.GetTournamentReward(mCurrentCrewRank,
                        mCurrentTournament.TournamentDetail.TournamentTemplateID,true);

                    if (mMyRewards != null)
                    {
                        for (int i = 0; i < mMyRewards.Length; i++)
                        {
                            //this should be the final reward precalculated to per player
                            var rewardCount = mMyRewards[i].Count / mMaxCrewCapacity;

                         RYAnalyticsEventManager.SharedInstance().InterTournamentForClaimReward(
                             mMyRewards[i].RewardType,
                             rewardCount,
                             mCurrentCrewRankToDisplay);

                            // Each case adds the share to the stored balance or booster count.
                            // Types without a case are still reported by the analytics call above
                            // but credit nothing.
                            switch (mMyRewards[i].RewardType)
                            {
                                case AppleWatchRewardType.eGold:
                                    RYUserConfigManager.SharedInstance()
                                        .SetUserBalance(CurrencyType.eGoldBars,
                                            rewardCount +
                                            RYUserConfigManager.SharedInstance().GetUserBalance(
                                                CurrencyType.eGoldBars), true);
                                    RYAnalyticsEventManager.SharedInstance().GoldSourceByLevel(rewardCount,
                                        "tournament_reward");
                                    break;
                                case AppleWatchRewardType.eStars:
                                    RYUserConfigManager.SharedInstance()
                                        .SetUserBalance(CurrencyType.eStars,
                                            rewardCount +
                                            RYUserConfigManager.SharedInstance().GetUserBalance(
                                                CurrencyType.eStars), true);
                                    // Names the level after the current progress, zero-padded to
                                    // three digits: 11 progress entries give "Level_012".
                                    string levelName = "Level_" +
                                                       (RYUserConfigManager.SharedInstance()
                                                           .LevelProgress.Count + 1).ToString("D3");
                                    RYAnalyticsEventManager.SharedInstance()
                                        .StarsSourceByLevel(rewardCount, "tournament_reward", levelName);
                                    break;
                                case AppleWatchRewardType.ePicker: // hammer
                                    int hammerCount = RYUserConfigManager.SharedInstance()
                                        .GetUserInGameBoosterCount(VirtualPurchaseItems.eSmasher);
                                    RYUserConfigManager.SharedInstance()
                                        .SetUserInGameBoosterCount(VirtualPurchaseItems.eSmasher,
                                            hammerCount + rewardCount, true);
                                    RYAnalyticsEventManager.SharedInstance().BoosterSources("tournament_reward",
                                        new Dictionary<VirtualPurchaseItems, int>()
                                        {
                                            {VirtualPurchaseItems.eSmasher, rewardCount}
                                        });
                                    break;
                                case AppleWatchRewardType.eColorBomb: // color bombs
                                    int colorBombCount = RYUserConfigManager.SharedInstance()
                                        .GetUserInGameBoosterCount(VirtualPurchaseItems.eColorBomb);
                                    RYUserConfigManager.SharedInstance()
                                        .SetUserInGameBoosterCount(VirtualPurchaseItems.eColorBomb,
                                            colorBombCount + rewardCount, true);
                                    RYAnalyticsEventManager.SharedInstance().BoosterSources("tournament_reward",
                                        new Dictionary<VirtualPurchaseItems, int>()
                                        {
                                            {VirtualPurchaseItems.eColorBomb, rewardCount}
                                        });
                                    break;

                                case AppleWatchRewardType.eSwaper: // swappers
                                    int swapperCount = RYUserConfigManager.SharedInstance()
                                        .GetUserInGameBoosterCount(VirtualPurchaseItems.eSwapper);
                                    RYUserConfigManager.SharedInstance()
                                        .SetUserInGameBoosterCount(VirtualPurchaseItems.eSwapper,
                                            swapperCount + rewardCount, true);
                                    RYAnalyticsEventManager.SharedInstance().BoosterSources("tournament_reward",
                                        new Dictionary<VirtualPurchaseItems, int>()
                                        {
                                            {VirtualPurchaseItems.eSwapper, rewardCount}
                                        });
                                    break;

                                case AppleWatchRewardType.eHeart: // energy
                                    // Energy goes through the energy controller as an int, tagged
                                    // as a tournament reward source.
                                    RYEnergyController.SharedInstance()
                                        .CreditEnergy((int) rewardCount,
                                            NewInboxItemSourceEnum.eTournamentReward);
                                    RYAnalyticsEventManager.SharedInstance()
                                        .LivesSourceByLevel(rewardCount, "tournament_reward");
                                    break;

                                case AppleWatchRewardType.eUnlimitedHeart: //unlimitedenergy
                                    // Unlimited lives are passed as a float amount, and this case
                                    // logs no source analytics.
                                    RYUnlimitedLivesManager.SharedInstance()
                                        .AddUnlimitedLives((float) rewardCount, false);
                                    break;
                                case AppleWatchRewardType.eMagicWand: // magic wand
                                    int magicWandCount = RYUserConfigManager.SharedInstance()
                                        .GetUserInGameBoosterCount(VirtualPurchaseItems.eMagicWand);
                                    RYUserConfigManager.SharedInstance()
                                        .SetUserInGameBoosterCount(VirtualPurchaseItems.eMagicWand,
                                            magicWandCount + rewardCount, true);
                                    RYAnalyticsEventManager.SharedInstance().BoosterSources("tournament_reward",
                                        new Dictionary<VirtualPurchaseItems, int>()
                                        {
                                            {VirtualPurchaseItems.eMagicWand, rewardCount}
                                        });
                                    break;
                            }
                        }
                    }

                    // Opens the reward screen only after all balances have been updated.
                    TestMethod();
                }
                else if (status == RequestStatus.eFailed)
                {
                    // Only a failed request shows the network panel; other statuses fall through
                    // without any change.
                    mNoNetworkPanel.SetActive(true);
                }
            }, mCurrentTournament.TournamentDetail.TournamentID);
    }

    /// <summary>
    /// Rebuilds the member rows from GetIntraCrewLeaderboard and records the local player's score.
    /// Row ranks here are plain positions (j + 1), so tied members show different numbers.
    /// </summary>
    public void OnClickPlayerLeaderboard()
    {
        List<GeneralLeaderboard> leaderboardToDisplay = GetIntraCrewLeaderboard();
        if (leaderboardToDisplay != null)
        {
            ClearChildren(mPlayerLeaderboardParent);
            for (int j = 0; j < leaderboardToDisplay.Count; j++)
            {
                if (leaderboardToDisplay[j].ID.Equals(ClanManager.Instance.PlayerID))
                {
                    mCurrentPlayerScore = leaderboardToDisplay[j].Score;
                }

                RYUIScreenTournamentPlayerPreafb leaderboardItem =
                    Instantiate(mLeaderboardItem) as RYUIScreenTournamentPlayerPreafb;
                leaderboardItem.gameObject.SetActive(true);
                leaderboardItem.transform.SetParent(mPlayerLeaderboardParent, false);
                leaderboardItem.InitializeMember(leaderboardToDisplay[j].ID, leaderboardToDisplay[j].Name,
                    leaderboardToDisplay[j].Score, j + 1, j < 3 ? mRankSprites[j] : mRankSprites[mRankSprites.Count - 1]);
            }
        }
    }

    /// <summary>
    /// Dense rank in a list sorted by score, highest first: the rank grows only when a score
    /// differs from the one before. Scores 100, 100, 80, 70 rank 1, 1, 2, 3. For the id at index 2,
    /// the loop increments once at index 2 and breaks, and the final ++ returns 2. An unknown id
    /// returns the last entry's rank, and an empty list returns 1.
    /// </summary>
    public int GetRankById(string inId, List<GeneralLeaderboard> leaderboard)
    {
        int rank = 0;
        for (int i = 0; i < leaderboard.Count; i++)
        {
            var entry = leaderboard[i];
            GeneralLeaderboard prevItem = null;
            if (i - 1 >= 0)
            {
                prevItem = leaderboard[i - 1];
            }

            // An equal score keeps the previous rank, which is how ties share a place.
            if (prevItem != null && prevItem.Score == entry.Score)
            {
            }
            else if (prevItem != null)
            {
                rank++;
            }

            if (leaderboard[i].ID == inId)
            {
                break;
            }
        }

        rank++;
        return rank;
    }

    /// <summary>
    /// Rebuilds the crew rows from the inter-clan leaderboard, leaving out crews with zero score.
    /// Each row shows the first reward for its tie-aware rank, as the crew-wide count. The current
    /// crew's row also sets the stored ranks, score and top reward image, and the method ends by
    /// setting the reward flag. If the server list is null, nothing is rebuilt and all of these
    /// keep their earlier values.
    /// </summary>
    public void OnClickCrewsLeaderboard()
    {
        List<GeneralLeaderboard> leaderboardData =
            RYTournmentManager.Instance.GetCurrentCrewLeaderBoard(
                mCurrentTournament.TournamentDetail.TournamentID,
                LeaderBoardType.eInterClanLeaderBoard);
        List<GeneralLeaderboard> leaderboardToDisplay = new List<GeneralLeaderboard>();

        if (leaderboardData != null)
        {
            for (int i = 0; i < leaderboardData.Count; i++)
            {
                if (leaderboardData[i].Score > 0)
                {
                    leaderboardToDisplay.Add(leaderboardData[i]);
                }
            }

            Sprite currentCrewRewardSprite = null;
            Sprite rewardSprite = null;
            leaderboardToDisplay.Sort(new GeneralLeaderboardSorter());
            // Let's clear out the previously entered items.
            ClearChildren(mCrewLeaderboardParent);
            for (int i = 0; i < leaderboardToDisplay.Count; i++)
            {
                // Entries without an ID get no row, but the index still advances for the rows
                // after them.
                if (string.IsNullOrEmpty(leaderboardToDisplay[i].ID))
                {
                    continue;
                }

                int rewardsCount = 0;
                int perPlayerRank = GetRankById(leaderboardToDisplay[i].ID, leaderboardToDisplay);
                var rewardsList =
                    RYConfigManager.SharedInstance().TournamentsConfig.GetTournamentReward(perPlayerRank,
                        mCurrentTournament.TournamentDetail.TournamentTemplateID,true);
                if (rewardsList != null)
                {
                    // The crew-wide count is shown here; only the top panel and the claim divide
                    // it per player.
                    rewardsCount = rewardsList[0].Count;
                    rewardSprite = GetRewardSpriteForType(rewardsList[0].RewardType);
                }

                if (leaderboardToDisplay[i].ID.Equals(ClanManager.Instance.ClanID))
                {
                    // Stores the tie-aware rank for reward lookups and the row position for
                    // display, since the two differ when scores tie.
                    mCurrentCrewRank = GetRankById(ClanManager.Instance.ClanID, leaderboardToDisplay);
                    mCurrentCrewRankToDisplay = i + 1;
                    mCurrentCrewScore = leaderboardToDisplay[i].Score;
                    currentCrewRewardSprite = rewardSprite;
                    if (currentCrewRewardSprite!=null && rewardsList != null)
                    {
                        mRewardCountTopPanel.gameObject.SetActive(true);
                        mRewardImageTop.sprite = currentCrewRewardSprite;
                    }
                    else
                    {
                        mRewardImageTop.sprite = m_no_rewardSprites;
                        mRewardCountTopPanel.gameObject.SetActive(false);
                    }
                }

                RYUIScreenTournamentPlayerPreafb leaderboardItem =
                    Instantiate(mLeaderboardItem) as RYUIScreenTournamentPlayerPreafb;
                leaderboardItem.gameObject.SetActive(true);
                leaderboardItem.transform.SetParent(mCrewLeaderboardParent, false);
                leaderboardItem.InitializeCrew(leaderboardToDisplay[i].ID, leaderboardToDisplay[i].Name,
                    leaderboardToDisplay[i].Score, i + 1, i < 3 ? mRankSprites[i] : mRankSprites[mRankSprites.Count - 1],
                    rewardsCount, rewardSprite);
            }

            // -1 means the crew was not found, so a dash is shown and any "#" characters are
            // removed from the formatted text.
            string crewRankString = mCurrentCrewRankToDisplay == -1 ? "-" : mCurrentCrewRankToDisplay.ToString();
            mCrewRankTopPanel.text = string.Format(RYLocalizationManager.SharedInstance().getLocalizedString("inter_crew_rank"),crewRankString  );

            if (mCurrentCrewRankToDisplay == -1)
            {
                mCrewRankTopPanel.text = mCrewRankTopPanel.text.Replace("#", string.Empty);
            }

            // Runs after the loop, so an absent crew is checked with rank -1.
            mCurrentClanHasReward =
                RYConfigManager.SharedInstance().TournamentsConfig.HasReward((int)mCurrentCrewRank,
                    mCurrentTournament.TournamentDetail.TournamentTemplateID);
        }
    }

    /// <summary>
    /// Walks the children in reverse while destroying them. Destroy takes effect at the end of the
    /// frame, so the old rows linger until then.
    /// </summary>
    private void ClearChildren(Transform parent)
    {
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            Destroy(parent.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Maps a reward type to its slot in m_rewardSprites. Types not listed fall back to slot 0, the
    /// same as the picker.
    /// </summary>
    private Sprite GetRewardSpriteForType(AppleWatchRewardType rewardType)
    {
        int spriteIndex = 0;
        switch (rewardType)
        {
            case AppleWatchRewardType.ePicker:
            case AppleWatchRewardType.ePickerLast:
                spriteIndex = 0;
                break;
            case AppleWatchRewardType.eColorBomb:
                spriteIndex = 1;
                break;
            case AppleWatchRewardType.eSwaper:
                spriteIndex = 2;
                break;
            case AppleWatchRewardType.eHeart:
                spriteIndex = 3;
                break;
            case AppleWatchRewardType.eUnlimitedHeart:
                spriteIndex = 4;
                break;
            case AppleWatchRewardType.eGold:
                spriteIndex = 5;
                break;
            case AppleWatchRewardType.eStars:
                spriteIndex = 6;
                break;
            case AppleWatchRewardType.eMagicWand:
                spriteIndex = 7;
                break;
        }

        return m_rewardSprites[spriteIndex];
    }
    
    
    // Reward Description
     public void TestMethod()
    {
        
        // Opens the reward screen after a claim using the first reward only. Gold shows the bar
        // counter and a spine object; any other type shows its sprite. When the move-in finishes,
        // confetti plays, and tap-to-skip and continue become available.
        if (mMyRewards[0]!= null)
        {
             if (mMyRewards[0].RewardType != AppleWatchRewardType.eGold)
             {
                m_GoldBarObj.SetActive(false);
             }
             else
             {
                m_GoldBarObj.SetActive(true);
             }
        }
        // gold bar count before rewarding gold coins
        m_goldBarCount.text = mOldGoldBalance.ToString();
        // disabling pieces of gold bar for reward animation
        for(int i = 0; i < m_GoldBar.Count; i++)
        {  
            m_GoldBar[i].SetActive(false);
        }
        // for rewarding gold count if gold reward or to show in text if other reward 
        long rewardCount = mMyRewards == null ? 5 : (mMyRewards[0].Count/mMaxCrewCapacity);
        // The per-player share goes to the item label for non-gold rewards and to the gold label
        // for gold.
        if (mMyRewards[0].RewardType != AppleWatchRewardType.eGold)
        {
            m_GoldRewardCount.text = rewardCount.ToString();
        }
        else
        {
            m_gold_count_text.text = rewardCount.ToString();
        }
        m_RewardScreen.SetActive(true);
        // The backdrop Image fades to full opacity over one second.
        m_RewardScreen.GetComponent<Image>().DOFade(1,1);
        m_RewardImage.sprite = GetRewardSpriteForType(mMyRewards == null ? AppleWatchRewardType.eGold : mMyRewards[0].RewardType);
        
        
        // Non-gold path: the sprite flies to its anchor while growing to 1.5×, then bobs 40 units
        // down and back indefinitely.
        if (mMyRewards[0].RewardType != AppleWatchRewardType.eGold)
        {
            m_goldSpine.gameObject.SetActive(false);
            m_RewardImage.gameObject.SetActive(true);
            m_RewardImage.gameObject.transform.DOMove(m_RewardImagePos.transform.position, 1f).OnStart(() =>
            {
                // Hiding claim as soon as the tween starts keeps a second press from starting
                // another claim.
                mFinishedClaimButton.SetActive(false);
               RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_goal_panel_sliding_in_01);
               m_RewardImage.gameObject.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 1).SetEase(Ease.OutExpo); 
            }).OnComplete(()=>
            {
               confitti.gameObject.SetActive(true);
               confitti.Play();
               m_RewardImage.gameObject.transform.DOLocalMoveY((m_RewardImage.transform.localPosition.y) - 40f, 1f).SetEase(Ease.Linear).SetLoops(-1,LoopType.Yoyo);
               RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_level_complete_dancing);
               // The skip tap works only after the entry animation has finished.
               m_TapToSkip.interactable = true;
               mFinishedContinueButton.SetActive(true);               
            });
        }
        else
        {
            m_RewardImage.gameObject.SetActive(false);
            m_goldSpine.gameObject.SetActive(true);
            // Gold path: the spine object flies to the gift anchor instead of the sprite.
            m_goldSpine.gameObject.transform.DOMove(m_GiftItemPosition_1.transform.position , 1f).OnStart(()=>
            {
                mFinishedClaimButton.SetActive(false);
                RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_goal_panel_sliding_in_01);
                m_RewardImage.gameObject.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 1).SetEase(Ease.OutExpo);
            }).OnComplete(()=>
            {
                confitti.gameObject.SetActive(true);
                confitti.Play();
                RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_level_complete_dancing);
                m_TapToSkip.interactable = true;
                mFinishedContinueButton.SetActive(true);
            });
        }
        
       

    }

    /// <summary>
    /// Guarded by TapToClaimTapped, so it runs only once. A non-gold reward shrinks its sprite and
    /// then hides the screen. For gold, bars 1 to 9 burst to their spread positions; when bar 9
    /// lands, the currency icon punches and the bars fly pairwise into the counter with staggered
    /// delays. The counter then ticks up to the new balance, and the screen hides after bar 9
    /// arrives.
    /// </summary>
    public void OnClickTapToSkip()
    {
        if (TapToClaimTapped)
        {
            TapToClaimTapped = false;
            if (mMyRewards[0].RewardType != AppleWatchRewardType.eGold)
            {
                m_goldSpine.gameObject.SetActive(false);
                m_RewardImage.gameObject.SetActive(true);
                m_RewardImage.gameObject.transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.OutExpo).OnComplete(() =>
                {
                  
                   m_RewardScreen.SetActive(false);
                });
            }
            else
            {
                m_goldSpine.gameObject.SetActive(true);
                m_RewardImage.gameObject.SetActive(false);
                RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01);
                // Zero duration hides the spine immediately by scaling it to nothing.
                m_goldSpine.gameObject.transform.DOScale(Vector3.zero, 0f).SetEase(Ease.OutExpo);
                for(int i = 0; i < m_GoldBar.Count; i++)
                {
                    m_GoldBar[i].SetActive(true);
                }
          
                RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_level_complete_stars_01);
                m_GoldBar[1].transform.DOMove(m_GoldBarPos[1].transform.position,1f).SetEase(Ease.OutExpo);
                m_GoldBar[2].transform.DOMove(m_GoldBarPos[2].transform.position,1f).SetEase(Ease.OutExpo);
                m_GoldBar[3].transform.DOMove(m_GoldBarPos[3].transform.position,1f).SetEase(Ease.OutExpo);
                m_GoldBar[4].transform.DOMove(m_GoldBarPos[4].transform.position,1f).SetEase(Ease.OutExpo);
                m_GoldBar[5].transform.DOMove(m_GoldBarPos[5].transform.position,1f).SetEase(Ease.OutExpo);
                m_GoldBar[6].transform.DOMove(m_GoldBarPos[6].transform.position,1f).SetEase(Ease.OutExpo);
                m_GoldBar[7].transform.DOMove(m_GoldBarPos[7].transform.position,1f).SetEase(Ease.OutExpo);
                m_GoldBar[8].transform.DOMove(m_GoldBarPos[8].transform.position,1f).SetEase(Ease.OutExpo);
                // Bar 0 is hidden rather than animated, so only bars 1 to 9 fly.
                m_GoldBar[0].SetActive(false);
                m_GoldBar[9].transform.DOMove(m_GoldBarPos[9].transform.position,1f).SetEase(Ease.OutExpo).OnComplete(() =>
                {
                    if (m_currencyIcon != null)
                        m_currencyIcon.transform.DOPunchScale(new Vector3(0.3f, 0.3f, 0.3f), 1f, 10, 1);
                   
                    // Pairs leave from the middle outward: (4,5) at 0.2/0.23 s, (3,6) at 0.3/0.33
                    // s, (7,2) at 0.4/0.43 s, (8,1) at 0.5/0.53 s, and bar 9 last at 0.6 s.
                    m_GoldBar[4].transform.DOMove(m_GoldBarPosition.transform.position, 1f).SetDelay(0.2f).SetEase(Ease.OutExpo).OnStart(()=>
                    {
                        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_collectible_generic_01);
                    });   
                    m_GoldBar[5].transform.DOMove(m_GoldBarPosition.transform.position, 1f).SetDelay(0.23f).SetEase(Ease.OutExpo).OnStart(()=>
                    {
                        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_collectible_generic_01);
                    });
                    m_GoldBar[4].transform.DOScale( Vector3.one, 1); 
                    m_GoldBar[5].transform.DOScale( Vector3.one, 1); 
                    
                    m_GoldBar[3].transform.DOMove(m_GoldBarPosition.transform.position,1f).SetDelay(0.3f).SetEase(Ease.OutExpo).OnStart(()=>
                    {
                        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_collectible_generic_01);   
                    });
                    m_GoldBar[6].transform.DOMove(m_GoldBarPosition.transform.position,1f).SetDelay(0.33f).SetEase(Ease.OutExpo).OnStart(()=>
                    {                       
                        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_collectible_generic_01);
                    });
                    m_GoldBar[3].transform.DOScale( Vector3.one, 1);
                    m_GoldBar[6].transform.DOScale( Vector3.one, 1);
                    
                    m_GoldBar[7].transform.DOMove(m_GoldBarPosition.transform.position,1f).SetDelay(0.4f).SetEase(Ease.OutExpo).OnStart(()=>                     
                    {
                        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_collectible_generic_01);
                    });
                    m_GoldBar[2].transform.DOMove(m_GoldBarPosition.transform.position,1f).SetDelay(0.43f).SetEase(Ease.OutExpo).OnStart(()=>
                    {                        
                        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_collectible_generic_01);
                    });
                    m_GoldBar[7].transform.DOScale( Vector3.one, 1);
                    m_GoldBar[2].transform.DOScale( Vector3.one, 1);
                    
                    m_GoldBar[8].transform.DOMove(m_GoldBarPosition.transform.position,1f).SetDelay(0.5f).SetEase(Ease.OutExpo).OnStart(()=>
                    {                      
                        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_collectible_generic_01);
                    });
                    m_GoldBar[1].transform.DOMove(m_GoldBarPosition.transform.position,1f).SetDelay(0.53f).SetEase(Ease.OutExpo).OnStart(()=>
                    {                        
                         RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_collectible_generic_01);
                    });
                    m_GoldBar[8].transform.DOScale( Vector3.one, 1);
                    m_GoldBar[1].transform.DOScale( Vector3.one, 1);
     
                    m_GoldBar[9].transform.DOMove(m_GoldBarPosition.transform.position,1f).SetDelay(0.6f).SetEase(Ease.OutExpo).OnStart(()=>
                    {
                        m_GoldBar[9].transform.DOScale( Vector3.one, 1);
                        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_collectible_generic_01);                        
                        if (m_purchaseEffect != null)
                        {
                            m_purchaseEffect.Play();
                        }
                        
                        // Counts from the pre-claim balance to the credited one over one second.
                        // For example, 200 to 260 shows truncated steps, and the completion
                        // handler writes the exact final balance.
                        DOVirtual.Float(mOldGoldBalance,
                           RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars), 1f, TweenGoldText)
                            .OnComplete(UpdateGoldCurrency);


                    }).OnComplete(()=>
                    {
                       // The screen closes when the last bar reaches the counter; the count-up
                       // tween keeps running on its own.
                       m_RewardScreen.SetActive(false);
                    });
                });
            }
        }
    }

    /// <summary>
    /// Writes the exact stored balance so the text does not stay on a truncated tween value.
    /// </summary>
    private void UpdateGoldCurrency()
    {
        m_goldBarCount.text =
            RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars).ToString();
    }

    /// <summary>
    /// Truncates each tween step, so 259.7 shows as "259".
    /// </summary>
    void TweenGoldText(float val)
    {
        m_goldBarCount.text = ((int) val).ToString();
    }
    
    
    /// <summary>
    /// Turning each effect off and on restarts its object through the disable and enable callbacks
    /// before the "star_02" animation is replayed. Passing false only hides both effects.
    /// </summary>
    private void ShowStarEffect(bool isShow = true)
    {
        if (isShow)
        {
            mStartEffectLeft.gameObject.SetActive(false);
            mStartEffectLeft.gameObject.SetActive(true);
            mStartEffectLeft.AssignParticleSystemProperties();
            mStartEffectLeft.PlaySpineAnimation("star_02");

            mStartEffectRight.gameObject.SetActive(false);
            mStartEffectRight.gameObject.SetActive(true);
            mStartEffectRight.AssignParticleSystemProperties();
            mStartEffectRight.PlaySpineAnimation("star_02");
        }
        else
        {
            mStartEffectLeft.gameObject.SetActive(false);
            mStartEffectRight.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// White doubles as the "show stars" signal: only white shows the mask graphic and the top
    /// background. showRays false hides the "Ray" objects, and true does not show them again.
    /// </summary>
    private void SetRaysColor(Color inColor, bool showRays = true)
    {
        bool showStars = inColor == Color.white;
        mTopPanelMask.showMaskGraphic = showStars;
        mTopBG.SetActive(showStars);
        for (int i = 0; i < mRayObjects.Count; i++)
        {
            mRayObjects[i].color = inColor;
            if (mRayObjects[i].name.Contains("Ray") && !showRays)
            {
                mRayObjects[i].gameObject.SetActive(false);
            }
        }
    }

    private void OnApplicationPause(bool isPause)
    {
        // Reloads when the app resumes, so the data and the timer are read from the manager again.
        if (!isPause)
        {
            StopCoroutine("Initialize");
            StartCoroutine("Initialize");
        }
    }

    /// <summary>
    /// Orders by score, highest first, then by Level, highest first; a full tie returns 0. A(100,
    /// L5) and B(100, L8) sort as B, then A. List.Sort is unstable, so fully tied entries have no
    /// fixed order.
    /// </summary>
    class GeneralLeaderboardSorter : IComparer<GeneralLeaderboard>
    {
        public int Compare(GeneralLeaderboard g1, GeneralLeaderboard g2)
        {
            //sorting by descending
            if (g1.Score < g2.Score)
            {
                return 1;
            }
            else if (g1.Score > g2.Score)
            {
                return -1;
            }
            else
            {
                //sorting by descending
                if (g1.Level < g2.Level)
                {
                    return 1;
                }
                else if (g1.Level > g2.Level)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
        }
    }
}
