/*
 * Drives a tournament screen that shows the local player's standing in their crew, the countdown
 * until the tournament ends, and the flow for claiming end-of-tournament rewards. On entry,
 * OnDialogueEntryAnimationStarted starts the Initialize coroutine. Initialize waits for
 * RYIndividualTournamentManager to be Ready, reads the current tournament and leaderboard, and
 * picks the intro panel or the leaderboard panel. UpdateTimer then ticks the countdown and
 * restarts Initialize when the time runs out. A claim goes from OnClickFinishedClaim, which
 * credits the configured rewards, to TestMethod, which animates the first reward in, and then to
 * OnClickTapToSkip, which plays the collect animation.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using Remy;
using Remy.UserInterface;
using UnityEngine.UI;
using UnityEngine;
using ZaldaLia.ClanSystem;
using DG.Tweening;

public class RYIndividualCrewTournamentUI : Remy.UserInterface.RYUserInterface
{
    [Header("Localization")]
    [SerializeField]
     private TMPro.TextMeshProUGUI mHeaderText = null;
    [SerializeField]
    private TMPro.TextMeshProUGUI mHeaderTextShadow = null;
    [SerializeField]
    private TMPro.TextMeshProUGUI mDescriptionText = null;
    [SerializeField]
    private TMPro.TextMeshProUGUI mIntroDescTopPanel = null;
    [SerializeField]
    private TMPro.TextMeshProUGUI mTournamentDescTopPanel = null;
    [SerializeField]
    private TMPro.TextMeshProUGUI mIntroPanelTimerText = null;
    [SerializeField]
    private TMPro.TextMeshProUGUI mTournamentPanelTimerText = null;
    [SerializeField]
    private TMPro.TextMeshProUGUI mCrewRankTopPanel = null;
    [SerializeField]
    private TMPro.TextMeshProUGUI mYourRewardTopPanel = null;
    [SerializeField]
    private TMPro.TextMeshProUGUI m_Tap_To_Skip_Text = null;
    [SerializeField]
    private TMPro.TextMeshProUGUI m_Congrats_Text = null;
    [SerializeField]
    private TMPro.TextMeshProUGUI m_gold_count_text = null;
    [SerializeField]
    private TMPro.TextMeshProUGUI mClaimText = null;
    [SerializeField]
    private TMPro.TextMeshProUGUI mContinueText = null;
    [SerializeField]
    private TMPro.TextMeshProUGUI mNoNetworkText = null;

    [Header("---------")]
    [SerializeField]
    private GameObject m_GoldBarObj = null;
    [SerializeField]
    private GameObject mIntroPanel = null;
    [SerializeField]
    private GameObject mTournamentPanel = null;
    [SerializeField]
    private GameObject mNoNetworkPanel = null;
    [SerializeField]
    private GameObject mLoadingObj = null;
    [SerializeField]
    private GameObject mFinishedClaimButton = null;
    [SerializeField]
    private GameObject mFinishedContinueButton = null;
    [SerializeField]
    private RYUIScreenTournamentPlayerPreafb mLeaderboardItem = null;
    [SerializeField]
    private Transform mPlayerLeaderboardParent = null;
    [SerializeField]
    private Transform mCrewLeaderboardParent = null;
    [SerializeField]
    private GameObject mCrewsLeaderboard = null;
    [SerializeField]
    private GameObject mPlayerLeaderboard = null;
    [SerializeField]
    private TMPro.TextMeshProUGUI mRewardCountTopPanel = null;
    [SerializeField]
    private Image mRewardImageTop = null;
    /// <summary>
    /// Rank badges: indexes 0 to 2 go to list positions 1 to 3, and the last entry goes to every
    /// lower position, so at least three sprites are needed.
    /// </summary>
    [SerializeField]
    private List<Sprite> mRankSprites = new List<Sprite>();
    [SerializeField]
    private GameObject mNonParticipantItem = null;
    [SerializeField]
    private GameObject mTopBG = null;
    [SerializeField]
    private Mask mTopPanelMask = null;
    /// <summary>
    /// Images tinted by SetRaysColor; any whose GameObject name contains "Ray" are also deactivated
    /// when rays are turned off.
    /// </summary>
    [SerializeField]
    private List<Image> mRayObjects = null;
    [SerializeField]
    private RYSpineParticleSystem mStartEffectLeft = null;
    [SerializeField]
    private RYSpineParticleSystem mStartEffectRight = null;
    [SerializeField]
    private Material mGreyMaterial = null;
    [SerializeField]
    private GameObject mRewardCountBG = null;

    [Header("Reward animation")]
    [SerializeField]
    private TMPro.TextMeshProUGUI m_goldBarCount = null;
    [SerializeField]
    private TMPro.TextMeshProUGUI m_GoldRewardCount = null;
    [SerializeField]
    private Image m_RewardImage = null;
    [SerializeField]
    private GameObject m_RewardImagePos = null;
    [SerializeField]
    private GameObject m_RewardScreen = null;
    [SerializeField]
    private Button m_TapToSkip = null;
    /// <summary>
    /// Gold bar pieces moved by OnClickTapToSkip; indexes 0 to 9 are used directly, so the list
    /// needs at least ten entries.
    /// </summary>
    [SerializeField]
    private List<GameObject> m_GoldBar = null;
    /// <summary>
    /// Target slots for m_GoldBar, matched by index; entries 1 to 9 are read, so this list also
    /// needs at least ten entries.
    /// </summary>
    [SerializeField]
    private List<GameObject> m_GoldBarPos = null;
    [SerializeField]
    private GameObject m_GoldBarPosition = null;
    [SerializeField]
    private GameObject m_currencyIcon = null;
    [SerializeField]
    private ParticleSystem m_purchaseEffect = null;
    [SerializeField]
    private ParticleSystem confitti = null;
    /// <summary>
    /// Reward icons indexed 0 to 7 by GetRewardSpriteForType, so at least eight sprites are needed,
    /// in that order.
    /// </summary>
    [SerializeField]
    private Sprite[] m_rewardSprites = null;
    [SerializeField]
    private Sprite m_no_rewardSprites = null;
    [SerializeField]
    private RYSpineLevelMapGiftBoxUI m_goldSpine = null;
    [SerializeField]
    private GameObject m_GiftItemPosition_1 = null;
    [SerializeField]
    private RYSpineLevelMapGiftBoxUI m_IndividualTournamentSpine = null;

    /// <summary>
    /// Rewards for the local player's rank, filled on a successful claim; TestMethod and
    /// OnClickTapToSkip animate only element 0.
    /// </summary>
    private TournamentReward[] mMyRewards = null;

    /// <summary>
    /// Gold balance read before the claim credits anything; it is the start value of the gold
    /// counter tween.
    /// </summary>
    private long mOldGoldBalance = 0;

    private long mCurrentPlayerScore = 0; // Local Player
    private long mCurrentCrewScore = 0; //Local crew

    /// <summary>
    /// Local player's position in the crew leaderboard, as list index plus one, set in Initialize;
    /// it stays -1 when no leaderboard was returned.
    /// </summary>
    private int mCurrentCrewRank = -1;
    /// <summary>
    /// Rank used in texts; Initialize sets it equal to mCurrentCrewRank. A value of -1 makes the
    /// rank text show "-" with "#" removed.
    /// </summary>
    private int mCurrentCrewRankToDisplay = -1;

    /// <summary>
    /// Set by OnClickPlayerLeaderboard from the config's HasReward for the local player's tie-aware
    /// rank. SetUpDescriptionAndClaimButtons reads it, so the leaderboard must be built first.
    /// </summary>
    private bool mCurrentClanHasReward = false;

    TimeSpan mRemainingTime;

    ServerResponseTournamentDetails mCurrentTournament = null;

    /// <summary>
    /// Set from the flag passed back by the name-entry screen; when true, this screen closes at
    /// once after the level map checks.
    /// </summary>
    private bool m_shouldCallLevelMapPrePointer = false;

    bool mRewardClaimed = false;
    /// <summary>
    /// Last panel given to SetActivePanel; EnableLoading(false) applies it again.
    /// </summary>
    ActivePanel mActivePanel;

    /// <summary>
    /// One-shot guard: it starts true and is cleared on the first tap, so later taps do nothing.
    /// </summary>
    bool TapToClaimTapped = true;

    private enum ActivePanel
    {
        eNone,
        eIntro,
        eTournament
    }

    /// <summary>
    /// Orders entries by score from high to low, then by level from high to low. For example,
    /// {score 50, level 3} and {score 50, level 7} put the level-7 entry first. Entries equal on
    /// both compare as 0, and List.Sort is not stable, so their relative order is unspecified.
    /// </summary>
    private class GeneralLeaderboardSorter : IComparer<GeneralLeaderboard>
    {
        public int Compare(GeneralLeaderboard g1, GeneralLeaderboard g2)
        {
            if (g1.Score < g2.Score)
                return 1;
            if (g1.Score > g2.Score)
                return -1;
            if (g1.Level < g2.Level)
                return 1;
            if (g1.Level > g2.Level)
                return -1;
            return 0;   // Equality after going through all sorting factors
        }
    }

    /// <summary>
    /// Runs when the entry animation begins. It starts Initialize by name so UpdateTimer and the
    /// claim callback can stop and restart it by the same name. It also sets the fixed localized
    /// texts and resets the reward overlay; tap-to-skip stays non-interactable until a reward
    /// fly-in completes in TestMethod.
    /// </summary>
    public override void OnDialogueEntryAnimationStarted()
    {
        StartCoroutine("Initialize");
        m_IndividualTournamentSpine.AssignGiftLevelMapProperties();
        m_IndividualTournamentSpine.PlaySpineAnimation("Idle1", true);
        mIntroDescTopPanel.text = (RYLocalizationManager.SharedInstance().getLocalizedString("desc_sub_indivi_intro"));
        m_Congrats_Text.text = RYLocalizationManager.SharedInstance().getLocalizedString("generic_congrats");
        m_Tap_To_Skip_Text.text = RYLocalizationManager.SharedInstance().getLocalizedString("tap_to_claim_reward");
        mClaimText.text = RYLocalizationManager.SharedInstance().getLocalizedString("tour_indivi_claim");
        mContinueText.text = RYLocalizationManager.SharedInstance().getLocalizedString("tour_indivi_continue");
        mNoNetworkText.text = RYLocalizationManager.SharedInstance().getLocalizedString("no_network_desc");
        // Confetti starts hidden and stopped, so it appears only when a reward fly-in completes.
        confitti.gameObject.SetActive(false);
        confitti.Stop();
        m_RewardScreen.SetActive(false);
        m_TapToSkip.interactable = false;
    }

   
    /// <summary>
    /// Handles data sent back from another screen. It acts only on a UserInterfaceCommunicationData
    /// from UICrewEnterNameIndividual whose mOtherData converts to true; any other input is
    /// ignored.
    /// </summary>
    public override void UpdateDetails(System.Object dataPassed)
    {
        if (dataPassed != null)
        {
            RYUserInterface.UserInterfaceCommunicationData communicationData = dataPassed as RYUserInterface.UserInterfaceCommunicationData;
            if (communicationData != null)
            {
                switch (communicationData.mSourceState)
                {
                    case Remy.UserInterface.UserInterfaceStates.UICrewEnterNameIndividual:
                        if (communicationData.mOtherData != null)
                        {
                            m_shouldCallLevelMapPrePointer = Convert.ToBoolean(communicationData.mOtherData);
                            if (m_shouldCallLevelMapPrePointer)
                            {
                                // The exit animation is turned off so the screen closes
                                // immediately once the level map checks have run.
                                ChangeUIExitAnimation(Remy.UserInterface.UserInterfaceExitAnimation.NoAnimation);
                                RYLevelMapScreen levelmapScreen = null;

                                // If the lookup or the component fetch throws, the exception is
                                // swallowed and levelmapScreen stays null. PrePointerChecks is
                                // then skipped, but the screen still closes.
                                try
                                {
                                    levelmapScreen = RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(Remy.UserInterface.UserInterfaceStates.LevelMap).gameObject.GetComponent<RYLevelMapScreen>();
                                }
                                catch
                                {

                                }
                                if (levelmapScreen != null)
                                {
                                    levelmapScreen.PrePointerChecks();
                                }

                                OnBackButtonClick();

                            }


                        }
                        break;
                    default:
                        break;
                }
            }

        }
    }

    #region Initialization

    /// <summary>
    /// Loads tournament state and chooses a panel, in this order: stop the timer, show the spinner,
    /// wait, let any fetch in progress finish, request fresh details, wait for Ready again, hide
    /// the spinner, then read the data. A missing tournament or detail closes the screen. Otherwise
    /// the timer starts, the local rank and headers are set, and an expired tournament goes to the
    /// leaderboard with claim buttons while a running one goes to DisplayTournamentDetails.
    /// </summary>
    IEnumerator Initialize()
    {
        // Stopping the timer first means only the one started further down runs after a reload.
        StopCoroutine("UpdateTimer");
        EnableLoading(true);
        yield return RYConstants.kPointFourSeconds;

        // When a request is already Processing, this waits for it to finish before issuing a new
        // fetch.
        if (RYIndividualTournamentManager.Instance.Processing)
        {
            while (!RYIndividualTournamentManager.Instance.Ready)
            {
                yield return RYConstants.kPointOneSeconds;
            }
        }

        RYIndividualTournamentManager.Instance.FetchUpdatedTournamentDetails();

        // Polls Ready at the RYConstants.kPointOneSeconds interval with no timeout, so the spinner
        // stays up until the manager reports Ready.
        while (!RYIndividualTournamentManager.Instance.Ready)
        {
            yield return RYConstants.kPointOneSeconds;
        }
        
        // EnableLoading(true) had stored eNone in mActivePanel, so this leaves both panels hidden
        // until a Display method below picks one.
        EnableLoading(false);

        

        mCurrentTournament = RYIndividualTournamentManager.Instance.CurrentIndividualCrewTournament;
        if (mCurrentTournament == null || mCurrentTournament.TournamentDetail == null)
        {
            // A null tournament or detail closes the screen without starting the timer.
            DisplayNoTournamentDialog();
            yield break;
        }

        // The timer starts only once a tournament exists, because it reads that tournament's
        // template ID.
        StartCoroutine("UpdateTimer");

        List<GeneralLeaderboard> currentCrewLeaderBoard = RYIndividualTournamentManager.Instance.GetCurrentCrewLeaderBoard(mCurrentTournament.TournamentDetail.TournamentID);
        if (currentCrewLeaderBoard != null)
        {
            // The rank is the list position: FindIndex is zero-based, so the third entry yields 3,
            // and a missing UID gives -1 + 1 = 0. Unlike GetRankById, equal scores are not merged
            // here.
            int crewRank = currentCrewLeaderBoard.FindIndex(lb => lb.ID == RYIndividualTournamentManager.Instance.GetUID()) + 1;

            mCurrentCrewRank = crewRank;
            mCurrentCrewRankToDisplay = mCurrentCrewRank;

            RYGamePlayer.SharedInstance().individualLeaderboardPrevRank = mCurrentCrewRank;
       }

        // Finds the tournament config entry by template ID; when none matches, the header and
        // description keep their current text.
        RYTournament currtent_tournament = Array.Find(RYConfigManager.SharedInstance().TournamentsConfig.Tournaments, x => x.TemplateId == mCurrentTournament.TournamentDetail.TournamentTemplateID);
        if (null != currtent_tournament)
        {
            mHeaderText.text = RYLocalizationManager.SharedInstance().getLocalizedString(currtent_tournament.Title);
            mHeaderTextShadow.text = RYLocalizationManager.SharedInstance().getLocalizedString(currtent_tournament.Title);
            mDescriptionText.text = RYLocalizationManager.SharedInstance().getLocalizedString(currtent_tournament.Description);
        }

        if (mCurrentTournament.TournamentDetail.Expired == false)
        {
            DisplayTournamentDetails();

        }
        else
        {
            DisplayTournamentLeaderboardDialog1();
        }
    }

    /// <summary>
    /// Countdown loop. It waits for Ready, then re-reads the remaining time at the
    /// RYConstants.kPointOneSeconds interval and writes it to whichever panel is active. When the
    /// time reaches zero, it restarts Initialize so the screen reloads, shows "tour_finished" and
    /// ends.
    /// </summary>
    IEnumerator UpdateTimer()
    {
        yield return RYConstants.kPointOneSeconds;

        while (!RYIndividualTournamentManager.Instance.Ready)
        {
            yield return RYConstants.kPointOneSeconds;
        }

        mRemainingTime = RYIndividualTournamentManager.Instance.GetRemainingTime(mCurrentTournament.TournamentDetail.TournamentTemplateID);

        while (mRemainingTime.TotalSeconds > 0)
        {
            yield return RYConstants.kPointOneSeconds;
            // A detail cleared while counting ends the loop early instead of reading its template
            // ID.
            if (mCurrentTournament.TournamentDetail == null)
            {
                break;
            }
            mRemainingTime = RYIndividualTournamentManager.Instance.GetRemainingTime(mCurrentTournament.TournamentDetail.TournamentTemplateID);

            if (mRemainingTime.TotalSeconds <= 0)
            {
                // Stopping Initialize before starting it again cancels a run still in progress, so
                // only one reload runs at a time.
                StopCoroutine("Initialize");
                StartCoroutine("Initialize");

                mIntroPanelTimerText.text = RYLocalizationManager.SharedInstance().getLocalizedString("tour_finished");
                mTournamentPanelTimerText.text = RYLocalizationManager.SharedInstance().getLocalizedString("tour_finished");
                break;
            }
            else
            {
                // Only the visible panel's timer text is refreshed; a hidden panel keeps its last
                // text.
                if (mIntroPanel.activeSelf)
                {
                    mIntroPanelTimerText.text = (RYUtilities.timeDisplayWithDHMS(mRemainingTime,true));
                }

                if (mTournamentPanel.activeSelf)
                {
                    mTournamentPanelTimerText.text = (RYUtilities.timeDisplayWithDHMS(mRemainingTime,true));
                }
            }


        }

        // Every way out of the loop reaches this point, including a remaining time already at zero
        // when the coroutine started, so the finished text is always written.
        mIntroPanelTimerText.text = RYLocalizationManager.SharedInstance().getLocalizedString("tour_finished");
        mTournamentPanelTimerText.text = RYLocalizationManager.SharedInstance().getLocalizedString("tour_finished");
        yield return null;

    }

    #endregion

    #region ClickHandlers

    #endregion

    #region View Methods

    /// <summary>
    /// Shows the intro panel when the local player's tournament score is not positive, and the
    /// leaderboard panel otherwise. For example, a score of 0 gives the intro panel with the
    /// non-white tint, and a score of 12 gives DisplayTournamentLeaderboardDialog1.
    /// </summary>
    private void DisplayTournamentDetails()
    {
        GeneralLeaderboard soloLeaderboard = RYIndividualTournamentManager.Instance.CurrentPlayerEntryInLeaderboard(mCurrentTournament.TournamentDetail.TournamentID);
        long currentPlayerScore = RYIndividualTournamentManager.Instance.GetTournamentScore(mCurrentTournament.TournamentDetail.TournamentID);

        if (currentPlayerScore <= 0)//Player is not part of leaderboard
        {
            // A non-white tint makes SetRaysColor hide the mask graphic and the top background.
            SetRaysColor(new Color(0.8784314f, 0.57254905f, 0.8901961f));
            mIntroDescTopPanel.text = (RYLocalizationManager.SharedInstance().getLocalizedString("crew_indivi_desc_intro"));

            SetActivePanel(ActivePanel.eIntro);
        }
        else
        {
            DisplayTournamentLeaderboardDialog1();
        }
    }

    /// <summary>
    /// Tints every image in mRayObjects. Only exact Color.white shows the mask graphic and top
    /// background; any other color hides both. With showRays false, images whose name contains
    /// "Ray" are deactivated, and this method never turns them back on.
    /// </summary>
    private void SetRaysColor(Color inColor, bool showRays = true)
    {
        bool isWhite = inColor == Color.white;
        mTopPanelMask.showMaskGraphic = isWhite;
        mTopBG.SetActive(isWhite);
        for (int i = 0; i < mRayObjects.Count; i++)
        {
            mRayObjects[i].color = inColor;
            if (mRayObjects[i].name.Contains("Ray") && !showRays)
            {
                mRayObjects[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same as DisplayTournamentLeaderboardDialog1 but without the description and claim button
    /// setup.
    /// </summary>
    private void DisplayTournamentLeaderboardDialog()
    {
        ShowStarEffect();
        SetRaysColor(Color.white);

        SetActivePanel(ActivePanel.eTournament);
        OnClickPlayerLeaderboard();
    }

    /// <summary>
    /// Full leaderboard view: star effects, white tint, tournament panel, rebuilt leaderboard, then
    /// descriptions and buttons. The leaderboard is built first because it sets
    /// mCurrentClanHasReward, which SetUpDescriptionAndClaimButtons reads.
    /// </summary>
    private void DisplayTournamentLeaderboardDialog1()
    {
        ShowStarEffect();
        SetRaysColor(Color.white);

        SetActivePanel(ActivePanel.eTournament);
        OnClickPlayerLeaderboard();
        SetUpDescriptionAndClaimButtons();
    }

    /// <summary>
    /// Destroys every child, walking from the last index down so removal never shifts an index
    /// still to be visited. Unity defers Destroy to the end of the frame, so the destroyed children
    /// still count until then.
    /// </summary>
    private void ClearChildren(Transform parent)
    {
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            GameObject.Destroy(parent.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Maps a reward type to a sprite index. ePicker and ePickerLast share index 0, and a type not
    /// listed also falls back to 0. For example, eGold gives m_rewardSprites[5].
    /// </summary>
    private Sprite GetRewardSpriteForType(AppleWatchRewardType rewardType)
    {
        int rewardSpriteIndex = 0;

        switch (rewardType)
        {
            case AppleWatchRewardType.ePicker:
            case AppleWatchRewardType.ePickerLast:
                rewardSpriteIndex = 0;
                break;
            case AppleWatchRewardType.eColorBomb:
                rewardSpriteIndex = 1;
                break;
            case AppleWatchRewardType.eSwaper:
                rewardSpriteIndex = 2;
                break;
            case AppleWatchRewardType.eHeart:
                rewardSpriteIndex = 3;
                break;
            case AppleWatchRewardType.eUnlimitedHeart:
                rewardSpriteIndex = 4;
                break;
            case AppleWatchRewardType.eGold:
                rewardSpriteIndex = 5;
                break;
            case AppleWatchRewardType.eStars:
                rewardSpriteIndex = 6;
                break;
            case AppleWatchRewardType.eMagicWand:
                rewardSpriteIndex = 7;
                break;
        }
        return m_rewardSprites[rewardSpriteIndex];
    }

    /// <summary>
    /// Rebuilds the leaderboard cells from the manager's current data and skips entries with a
    /// score of 0 or less. For each shown entry, it looks up the config rewards for that entry's
    /// tie-aware rank and passes the first reward's count and icon to the cell. For the local
    /// player, it also sets the top reward icon, count and spine animation, and records whether
    /// that rank earns a reward. A null leaderboard leaves the existing cells and texts as they
    /// are.
    /// </summary>
    public void OnClickPlayerLeaderboard()
    {
        List<GeneralLeaderboard> currentCrewLeaderBoard = RYIndividualTournamentManager.Instance.GetCurrentCrewLeaderBoard(mCurrentTournament.TournamentDetail.TournamentID);
        if (currentCrewLeaderBoard != null)
        {
            ClearChildren(mPlayerLeaderboardParent);

            RYUIScreenTournamentPlayerPreafb playerLeaderboardinView = null;
            Sprite rewardIconTopPanel = null;
            Sprite rewardIconCell = null;

            for (int i = 0; i < currentCrewLeaderBoard.Count; i++)
            {
                if (currentCrewLeaderBoard[i].Score > 0)
                {
                    int rewardCount = 0;
                    TournamentReward[] rewards = null;
                    int rank = GetRankById(currentCrewLeaderBoard[i].ID, currentCrewLeaderBoard);
                    rewards = RYConfigManager.SharedInstance().TournamentsConfig.GetTournamentReward(rank, mCurrentTournament.TournamentDetail.TournamentTemplateID);

                    // Only the first configured reward is shown; a null array leaves rewardCount
                    // at 0.
                    if (rewards != null)
                    {
                        rewardCount = rewards[0].Count;
                        rewardIconTopPanel = GetRewardSpriteForType(rewards[0].RewardType);
                        rewardIconCell = rewardIconTopPanel;
                    }

                    if (currentCrewLeaderBoard[i].ID.Equals(RYIndividualTournamentManager.Instance.GetUID()))
                    {
                        // idle4 plays when the local rank has a reward icon, and idle3 plays when
                        // it has none.
                        if (rewardIconCell != null && rewards != null)
                        {
                            mRewardImageTop.sprite = rewardIconCell;
                            m_IndividualTournamentSpine.PlaySpineAnimation("idle4", true);
                        }
                        else
                        {
                            mRewardImageTop.sprite = m_no_rewardSprites;
                            m_IndividualTournamentSpine.PlaySpineAnimation("idle3", true);
                        }

                        if (rewards != null)
                        {
                            mRewardCountTopPanel.gameObject.SetActive(true);
                            mRewardCountTopPanel.text = "x " + rewards[0].Count.ToString();
                        }
                        else
                        {
                            mRewardCountTopPanel.gameObject.SetActive(false);
                        }
                    }

                    // Rebuilt with the same value on every iteration. For example, rank 4 fills
                    // the localized format with "4", while -1 fills it with "-" and then the "#"
                    // characters are stripped.
                    string seasonRankString = (mCurrentCrewRankToDisplay == -1) ? "-" : mCurrentCrewRankToDisplay.ToString();
                    mCrewRankTopPanel.text = (string.Format(RYLocalizationManager.SharedInstance().getLocalizedString("indivi_player_rank"), seasonRankString));

                    if (mCurrentCrewRankToDisplay == -1)
                    {
                        mCrewRankTopPanel.text = mCrewRankTopPanel.text.Replace("#", string.Empty);
                    }

                    playerLeaderboardinView = Instantiate(mLeaderboardItem);
                    playerLeaderboardinView.gameObject.SetActive(true);
                    playerLeaderboardinView.transform.SetParent(mPlayerLeaderboardParent, false);
                    // The shown position is i + 1, the list index, while rewards use the tie-aware
                    // rank. Indexes 0 to 2 get their own badge, and all later indexes get the last
                    // badge.
                    playerLeaderboardinView.InitializIndiviCell(currentCrewLeaderBoard[i].ID, currentCrewLeaderBoard[i].Name, null, currentCrewLeaderBoard[i].Score, i + 1, (i < 3) ? mRankSprites[i] : mRankSprites[mRankSprites.Count - 1], rewardCount, rewardIconTopPanel);

                    if (currentCrewLeaderBoard[i].ID.Equals(RYIndividualTournamentManager.Instance.GetUID()))
                    {
                        int ownRank = GetRankById(currentCrewLeaderBoard[i].ID, currentCrewLeaderBoard);
                        // Uses the same tie-aware rank as the reward lookup above, so tied players
                        // share the same reward status.
                        mCurrentClanHasReward = RYConfigManager.SharedInstance().TournamentsConfig.HasReward(ownRank, mCurrentTournament.TournamentDetail.TournamentTemplateID);
                    }

                }
            }

        }
    }

    

    /// <summary>
    /// Returns a copy of the crew leaderboard sorted by GeneralLeaderboardSorter; a null
    /// leaderboard gives an empty list. Only the copy is reordered, not the manager's list.
    /// </summary>
    private List<GeneralLeaderboard> GetIntraCrewLeaderboard()
    {
        List<GeneralLeaderboard> currentCrewLeaderBoard = RYIndividualTournamentManager.Instance.GetCurrentCrewLeaderBoard(mCurrentTournament.TournamentDetail.TournamentID);

        List<GeneralLeaderboard> outLeaderBoard = new List<GeneralLeaderboard>();

        if (currentCrewLeaderBoard != null)
        {
            for (int i = 0; i < currentCrewLeaderBoard.Count; i++)
            {
                outLeaderBoard.Add(currentCrewLeaderBoard[i]);
            }
        }

        outLeaderBoard.Sort(new GeneralLeaderboardSorter());

        return outLeaderBoard;
    }

    /// <summary>
    /// Dense rank of inId. It walks the list in the order given, adds one each time an entry's
    /// score differs from the previous entry's, and stops at the match. With scores A 100, B 100, C
    /// 80, A and B get rank 1 and C gets rank 2. Only neighbours are compared, so the list should
    /// already be in score order. An ID not in the list gives the number of distinct score runs,
    /// and an empty list gives 1.
    /// </summary>
    public  int GetRankById(string inId , List<GeneralLeaderboard> leaderboard )
    {
       
        int tempRank = 0;
        for (int i = 0; i < leaderboard.Count; i++)
        {
            GeneralLeaderboard currCrew = leaderboard[i];
            GeneralLeaderboard prevCrew = null;

            if (i - 1 >= 0)
            {
                prevCrew = leaderboard[i - 1];
            }

            // A score equal to the previous entry's keeps the same rank.
            if (prevCrew != null && prevCrew.Score == currCrew.Score)
            {
                //Do not increment rank
            }
            else
            {
                // The first entry has no previous entry, so the count stays 0 and becomes rank 1
                // after the final increment.
                if (prevCrew != null)
                {
                    tempRank++;
                }
            }


            if (leaderboard[i].ID == inId)
            {
                break;
            }
        }

        tempRank++;

        return tempRank;
    }

    /// <summary>
    /// Sets the top panel texts and the claim or continue buttons. The first block fills in the
    /// reward texts, or greys the icon and applies the tint when there is no reward. The expiry
    /// check runs afterwards and decides the buttons: a running tournament always shows continue,
    /// an expired one with a reward shows claim until it is claimed, and an expired one with no
    /// reward also hides the rays and star effect.
    /// </summary>
    private void SetUpDescriptionAndClaimButtons()
    {
        if (mCurrentClanHasReward == true)
        {
            // This lookup uses mCurrentCrewRank from Initialize; if the config returns null,
            // nothing in this block changes.
            TournamentReward[] rewards = RYConfigManager.SharedInstance().TournamentsConfig.GetTournamentReward(mCurrentCrewRank, mCurrentTournament.TournamentDetail.TournamentTemplateID);
            if (rewards != null)
            {
                mRewardImageTop.material = null;
                mYourRewardTopPanel.text = ((RYLocalizationManager.SharedInstance().getLocalizedString("indivi_your_reward")));
                mRewardCountBG.SetActive(true);
                // The localized reward text is formatted with the display rank.
                mTournamentDescTopPanel.text = (string.Format(RYLocalizationManager.SharedInstance().getLocalizedString("crew_indivi_reward_scored"), mCurrentCrewRankToDisplay));
                mFinishedClaimButton.SetActive(true);
                mFinishedContinueButton.SetActive(false);
                mRewardClaimed = true;
            }

        }
        else
        {
            SetRaysColor( new Color(0.8784314f, 0.57254905f, 0.8901961f));
            mRewardImageTop.material = mGreyMaterial;
            mYourRewardTopPanel.text = ((RYLocalizationManager.SharedInstance().getLocalizedString("indivi_no_reward")));
            mRewardCountBG.SetActive(false);
            mTournamentDescTopPanel.text = (RYLocalizationManager.SharedInstance().getLocalizedString("crew_indivi_no_reward"));
            mFinishedClaimButton.SetActive(false);
            mFinishedContinueButton.SetActive(true);
        }


        // Overrides the description and buttons set above, so a running tournament shows the
        // running description and only the continue button even when a reward would be due.
        if (!mCurrentTournament.TournamentDetail.Expired)
        {
            mTournamentDescTopPanel.text = (RYLocalizationManager.SharedInstance().getLocalizedString("crew_indivi_desc_running"));
            mFinishedClaimButton.SetActive(false);
            mFinishedContinueButton.SetActive(true);
        }
        else
        {
            if (mCurrentClanHasReward)
            {
                bool alreadyClaimed = RYIndividualTournamentManager.Instance.IsRewardClaimed(mCurrentTournament.TournamentDetail.TournamentTemplateID);

                // Exactly one of the two buttons is shown: claim until IsRewardClaimed reports
                // true, continue afterwards.
                mFinishedClaimButton.SetActive(!alreadyClaimed);
                mFinishedContinueButton.SetActive(alreadyClaimed);

                if (alreadyClaimed)
                {
                    mTournamentDescTopPanel.text = (string.Format(RYLocalizationManager.SharedInstance().getLocalizedString("crew_indivi_reward_claimed"), mCurrentCrewRankToDisplay));
                }
            }
            else
            {
                // With showRays false, the "Ray" images are deactivated, and nothing in this file
                // turns them back on.
                SetRaysColor(new Color(0.8784314f, 0.57254905f, 0.8901961f),false);
                ShowStarEffect(false);
                mFinishedClaimButton.SetActive(false);
                mFinishedContinueButton.SetActive(true);
            }

        }
    }

    /// <summary>
    /// Turning each object off and on again re-runs its enable logic before
    /// AssignParticleSystemProperties and the looping "star_02" animation, so repeated calls
    /// restart the effect. With isShow false, both objects are simply hidden.
    /// </summary>
    private void ShowStarEffect(bool isShow = true)
    {
        if (isShow)
        {
            mStartEffectLeft.gameObject.SetActive(false);
            mStartEffectLeft.gameObject.SetActive(true);
            mStartEffectLeft.AssignParticleSystemProperties();
            mStartEffectLeft.PlaySpineAnimation("star_02",true);

            mStartEffectRight.gameObject.SetActive(false);
            mStartEffectRight.gameObject.SetActive(true);
            mStartEffectRight.AssignParticleSystemProperties();
            mStartEffectRight.PlaySpineAnimation("star_02", true);
        }
        else
        {
            mStartEffectLeft.gameObject.SetActive(false);
            mStartEffectRight.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Closes the screen when there is no tournament to show.
    /// </summary>
    private void DisplayNoTournamentDialog()
    {
        OnBackButtonClick();
    }

    /// <summary>
    /// Stores the panel as well as showing it; eNone hides both panels.
    /// </summary>
    private void SetActivePanel(ActivePanel inPanel)
    {
        mActivePanel = inPanel;

        mTournamentPanel.SetActive(inPanel == ActivePanel.eTournament);
        mIntroPanel.SetActive(inPanel == ActivePanel.eIntro);
    }

    /// <summary>
    /// Shows or hides the spinner and the panels. Enabling switches to eNone, which also overwrites
    /// mActivePanel, so disabling applies eNone again. DOKill stops any earlier spin so repeated
    /// enables never stack tweens. The spin turns -360 degrees relative each second and loops
    /// forever (-1).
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

        mLoadingObj.transform.DOKill();

        if (enable)
        {
            mLoadingObj.transform.DORotate(new Vector3(0, 0, -360), 1.0f, RotateMode.Fast).SetRelative().
                SetLoops(-1);
        }
    }

    public void OnClickCloseButton()
    {
        OnBackButtonClick();
    }

    public void OnClickContinueButton()
    {
        OnBackButtonClick();
    }

    /// <summary>
    /// Sends the claim request for the current tournament ID and handles the reply in the callback.
    /// A success status with a null or non-Ok response restarts Initialize to reload state. A
    /// failed status shows the no-network panel, and any other status changes nothing. On a good
    /// reply, it records the gold balance, credits the rewards for the local player's tie-aware
    /// rank, logs analytics and starts the reward animation.
    /// </summary>
    public void OnClickFinishedClaim()
    {
        RYIndividualTournamentManager.Instance.ClaimReward((RequestStatus status, ServerBasicData response) =>
        {

            if (status == RequestStatus.eSuccess)
            {

                // Returning here also means the response is non-null by the time the next check
                // reads its Status.
                if (response == null || response.Status != ServerStatusCode.eOk)
                {
                    StopCoroutine("Initialize");
                    StartCoroutine("Initialize");
                    return;
                }
            }


            if (status == RequestStatus.eSuccess && response.Status == ServerStatusCode.eOk)
            {
                // Read before any reward is added, so the gold counter can count up from the old
                // balance to the new one.
                mOldGoldBalance = RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars);
                List<GeneralLeaderboard> currentLeaderBoard = RYIndividualTournamentManager.Instance.GetCurrentCrewLeaderBoard(mCurrentTournament.TournamentDetail.TournamentID);
                if (currentLeaderBoard != null)
                {
                    // The rewards come from the local config for the computed rank, not from the
                    // server response.
                    for (int i = 0; i < currentLeaderBoard.Count; i++)
                    {
                        if (currentLeaderBoard[i].ID.Equals(RYIndividualTournamentManager.Instance.GetUID()))
                        {
                            int rank = GetRankById(currentLeaderBoard[i].ID, currentLeaderBoard);
                            mMyRewards = RYConfigManager.SharedInstance().TournamentsConfig.GetTournamentReward(rank, mCurrentTournament.TournamentDetail.TournamentTemplateID);
                            if (mMyRewards != null)
                            {
                                for(int j = 0; j < mMyRewards.Length; j ++)
                                {
                                    int rewardAmount = mMyRewards[j].Count;
                                    RYAnalyticsEventManager.SharedInstance().IndividualTournamentForClaimReward(mMyRewards[j].RewardType, rewardAmount,mCurrentCrewRankToDisplay,RYIndividualTournamentManager.Instance.GetUID());
                                    // Each type updates its own balance or booster count and
                                    // records an analytics source. ePickerLast, and any type
                                    // without a case, is logged by the call above but credited
                                    // nothing here.
                                    switch (mMyRewards[j].RewardType)
                                    {
                                        case AppleWatchRewardType.eGold:
                                            RYUserConfigManager.SharedInstance().SetUserBalance(CurrencyType.eGoldBars, RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars) + rewardAmount, true);
                                            RYAnalyticsEventManager.SharedInstance().GoldSourceByLevel(rewardAmount, "tournament_reward");
                                            break;

                                        case AppleWatchRewardType.eStars:
                                            RYUserConfigManager.SharedInstance().SetUserBalance(CurrencyType.eStars, RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eStars) + rewardAmount, true);
                                            // Builds the level name from the LevelProgress count
                                            // plus one, padded to three digits: a count of 41
                                            // gives "Level_042".
                                            string levelName = "Level_" + (RYUserConfigManager.SharedInstance().LevelProgress.Count + 1).ToString("D3"); 
                                            RYAnalyticsEventManager.SharedInstance().StarsSourceByLevel(rewardAmount,"tournament_reward", levelName);
                                            break;

                                        case AppleWatchRewardType.ePicker:
                                            int currentCount_1 = RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(VirtualPurchaseItems.eSmasher);
                                            RYUserConfigManager.SharedInstance().SetUserInGameBoosterCount(VirtualPurchaseItems.eSmasher, currentCount_1 + rewardAmount, true);
                                            RYAnalyticsEventManager.SharedInstance().BoosterSources("tournament_reward", new System.Collections.Generic.Dictionary<VirtualPurchaseItems, int> { { VirtualPurchaseItems.eSmasher, rewardAmount } });
                                            break;

                                        case AppleWatchRewardType.eColorBomb:
                                            int currentCount_2 = RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(VirtualPurchaseItems.eColorBomb);
                                            RYUserConfigManager.SharedInstance().SetUserInGameBoosterCount(VirtualPurchaseItems.eColorBomb, currentCount_2 + rewardAmount, true);
                                            RYAnalyticsEventManager.SharedInstance().BoosterSources("tournament_reward", new System.Collections.Generic.Dictionary<VirtualPurchaseItems, int> { { VirtualPurchaseItems.eColorBomb, rewardAmount } });
                                            break;

                                        case AppleWatchRewardType.eSwaper:
                                            int currentCount_3 = RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(VirtualPurchaseItems.eSwapper);
                                            RYUserConfigManager.SharedInstance().SetUserInGameBoosterCount(VirtualPurchaseItems.eSwapper, currentCount_3 + rewardAmount, true);
                                            RYAnalyticsEventManager.SharedInstance().BoosterSources("tournament_reward", new System.Collections.Generic.Dictionary<VirtualPurchaseItems, int> { { VirtualPurchaseItems.eSwapper, rewardAmount } });
                                            break;

                                        case AppleWatchRewardType.eHeart:
                                            RYEnergyController.SharedInstance().CreditEnergy(rewardAmount, NewInboxItemSourceEnum.eTournamentReward);
                                            RYAnalyticsEventManager.SharedInstance().LivesSourceByLevel(rewardAmount, "tournament_reward");
                                            break;

                                        case AppleWatchRewardType.eUnlimitedHeart:
                                            RYUnlimitedLivesManager.SharedInstance().AddUnlimitedLives(rewardAmount, false);
                                            break;

                                        case AppleWatchRewardType.eMagicWand:
                                            int currentCount_4 = RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(VirtualPurchaseItems.eMagicWand);
                                            RYUserConfigManager.SharedInstance().SetUserInGameBoosterCount(VirtualPurchaseItems.eMagicWand, currentCount_4 + rewardAmount, true);
                                            RYAnalyticsEventManager.SharedInstance().BoosterSources("tournament_reward", new System.Collections.Generic.Dictionary<VirtualPurchaseItems, int> { { VirtualPurchaseItems.eMagicWand, rewardAmount } });
                                            break;

                                        default:
                                            break;
                                    }
                                }
                               
                            }

                        }
                    }
                }

                // The animation runs only when a reward was found for the player's rank.
                if (mMyRewards != null)
                {
                    TestMethod();
                }
            }
            else if (status == RequestStatus.eFailed)
            {
                // On eFailed, only the no-network panel is shown; nothing is credited or animated.
                mNoNetworkPanel.SetActive(true);
            }


        }, mCurrentTournament.TournamentDetail.TournamentID);
    }

    /// <summary>
    /// Shows the reward overlay for the first reward only. A gold reward shows the gold bar counter
    /// and moves the gold spine to m_GiftItemPosition_1. Other rewards move m_RewardImage to
    /// m_RewardImagePos, grow it to 1.5, then bob it 40 units down and back without end. Each
    /// fly-in takes 1 second and hides the claim button at its start; on completion it plays
    /// confetti, enables tap-to-skip and shows the continue button.
    /// </summary>
    public void TestMethod()
    {
        if (mMyRewards[0] != null)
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

        // The counter shows the old balance and the gold bars stay hidden until OnClickTapToSkip,
        // which counts up to the new balance.
        m_goldBarCount.text = mOldGoldBalance.ToString();
        for (int i = 0; i < m_GoldBar.Count; i++)
        {
            m_GoldBar[i].SetActive(false);
        }
        long reward = (mMyRewards == null) ? 5 : mMyRewards[0].Count;
        // Gold amounts are written to m_gold_count_text, and all other amounts to
        // m_GoldRewardCount.
        if (mMyRewards[0].RewardType != AppleWatchRewardType.eGold)
        {
            m_GoldRewardCount.text = reward.ToString();

        }
        else
        {
            m_gold_count_text.text = reward.ToString();
        }

        m_RewardScreen.SetActive(true);
        // Fades the overlay image to full alpha over one second.
        m_RewardScreen.GetComponent<Image>().DOFade(1, 1f);
        m_RewardImage.sprite = GetRewardSpriteForType((mMyRewards == null) ? AppleWatchRewardType.eGold : mMyRewards[0].RewardType);

        if (mMyRewards[0].RewardType != AppleWatchRewardType.eGold)
        {
            m_goldSpine.gameObject.SetActive(false);
            m_RewardImage.gameObject.SetActive(true);
            m_RewardImage.gameObject.transform.DOMove(m_RewardImagePos.transform.position, 1f, false).OnStart(() =>
            {
                mFinishedClaimButton.SetActive(false);
                RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_goal_panel_sliding_in_01, false);
                m_RewardImage.gameObject.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 1f).SetEase(Ease.OutExpo);
            }).
            OnComplete(() =>
            {
                confitti.gameObject.SetActive(true);
                confitti.Play();
                // With -1 loops and Yoyo, the image moves 40 units down and back up repeatedly.
                m_RewardImage.gameObject.transform.DOLocalMoveY(m_RewardImage.transform.localPosition.y - 40, 1f, false).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
                RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_level_complete_dancing, false);
                m_TapToSkip.interactable = true;
                mFinishedContinueButton.SetActive(true);
            });
        }
        else
        {
            m_RewardImage.gameObject.SetActive(false);
            m_goldSpine.gameObject.SetActive(true);
            m_goldSpine.gameObject.transform.DOMove(m_GiftItemPosition_1.transform.position, 1f, false).OnStart(() =>
            {
                mFinishedClaimButton.SetActive(false);
                RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_goal_panel_sliding_in_01, false);
                m_RewardImage.gameObject.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 1f).SetEase(Ease.OutExpo);
            }).
            OnComplete(() =>
            {
                confitti.gameObject.SetActive(true);
                confitti.Play();
                RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_level_complete_dancing, false);
                m_TapToSkip.interactable = true;
                mFinishedContinueButton.SetActive(true);
            });
        }
    }

    /// <summary>
    /// Collects the reward, on the first tap only. A non-gold reward shrinks to zero in 0.5
    /// seconds, then the overlay hides. For gold, the spine is hidden at once, bars 1 to 9 spread
    /// to their slots, and then they gather into m_GoldBarPosition in staggered pairs while the
    /// counter counts up. The overlay hides when the last bar lands.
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
                RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01, false);
                // A duration of 0 makes the scale to zero happen immediately.
                m_goldSpine.gameObject.transform.DOScale(Vector3.zero, 0f).SetEase(Ease.OutExpo);
                for (int i = 0; i < m_GoldBar.Count; i++)
                {
                    m_GoldBar[i].SetActive(true);
                }
                RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_level_complete_stars_01, false);
                m_GoldBar[1].transform.DOMove(m_GoldBarPos[1].transform.position, 1f, false).SetEase(Ease.OutExpo);
                m_GoldBar[2].transform.DOMove(m_GoldBarPos[2].transform.position, 1f, false).SetEase(Ease.OutExpo);
                m_GoldBar[3].transform.DOMove(m_GoldBarPos[3].transform.position, 1f, false).SetEase(Ease.OutExpo);
                m_GoldBar[4].transform.DOMove(m_GoldBarPos[4].transform.position, 1f, false).SetEase(Ease.OutExpo);
                m_GoldBar[5].transform.DOMove(m_GoldBarPos[5].transform.position, 1f, false).SetEase(Ease.OutExpo);
                m_GoldBar[6].transform.DOMove(m_GoldBarPos[6].transform.position, 1f, false).SetEase(Ease.OutExpo);
                m_GoldBar[7].transform.DOMove(m_GoldBarPos[7].transform.position, 1f, false).SetEase(Ease.OutExpo);
                m_GoldBar[8].transform.DOMove(m_GoldBarPos[8].transform.position, 1f, false).SetEase(Ease.OutExpo);
                // Bar 0 is activated with the others and then hidden, so only bars 1 to 9 take
                // part.
                m_GoldBar[0].SetActive(false);

                // Bar 9 reaching its slot starts the gather phase. The delays pair bars 4 and 5,
                // then 3 and 6, then 7 and 2, then 8 and 1, each pair about 0.1 seconds after the
                // one before, with bar 9 last at 0.6 seconds.
                m_GoldBar[9].transform.DOMove(m_GoldBarPos[9].transform.position, 1f, false).SetEase(Ease.OutExpo).OnComplete(() =>
                {
                    if (m_currencyIcon != null)
                    {
                        // Punches the currency icon only when one is assigned; the gather goes
                        // ahead either way.
                        m_currencyIcon.transform.DOPunchScale(new Vector3(0.3f, 0.3f, 0.3f), 1f, 10, 1);
                    }
                    m_GoldBar[4].transform.DOMove(m_GoldBarPosition.transform.position, 1f, false).
                        SetDelay(0.2f).SetEase(Ease.OutExpo).
                        OnStart(() =>
                        {
                            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_collectible_generic_01, false);
                        });

                    m_GoldBar[5].transform.DOMove(m_GoldBarPosition.transform.position, 1f, false).
                        SetDelay(0.23f).SetEase(Ease.OutExpo)
                        .OnStart(() =>
                        {
                            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_collectible_generic_01, false);
                        });
                    m_GoldBar[4].transform.DOScale(Vector3.one, 1f);
                    m_GoldBar[5].transform.DOScale(Vector3.one, 1f);

                    m_GoldBar[3].transform.DOMove(m_GoldBarPosition.transform.position, 1f, false).
                        SetDelay(0.3f).SetEase(Ease.OutExpo)
                        .OnStart(() =>
                        {
                            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_collectible_generic_01, false);
                        });
                    m_GoldBar[6].transform.DOMove(m_GoldBarPosition.transform.position, 1f, false).
                        SetDelay(0.33f).SetEase(Ease.OutExpo)
                        .OnStart(() =>
                        {
                            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_collectible_generic_01, false);
                        });
                    m_GoldBar[3].transform.DOScale(Vector3.one, 1f);
                    m_GoldBar[6].transform.DOScale(Vector3.one, 1f);

                    m_GoldBar[7].transform.DOMove(m_GoldBarPosition.transform.position, 1f, false).
                        SetDelay(0.4f).SetEase(Ease.OutExpo)
                        .OnStart(() =>
                        {
                            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_collectible_generic_01, false);
                        });
                    m_GoldBar[2].transform.DOMove(m_GoldBarPosition.transform.position, 1f, false).
                        SetDelay(0.43f).SetEase(Ease.OutExpo)
                        .OnStart(() =>
                        {
                            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_collectible_generic_01, false);
                        });
                    m_GoldBar[7].transform.DOScale(Vector3.one, 1f);
                    m_GoldBar[2].transform.DOScale(Vector3.one, 1f);


                    m_GoldBar[8].transform.DOMove(m_GoldBarPosition.transform.position, 1f, false).
                        SetDelay(0.5f).SetEase(Ease.OutExpo)
                        .OnStart(() =>
                        {
                            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_collectible_generic_01, false);
                        });
                    m_GoldBar[1].transform.DOMove(m_GoldBarPosition.transform.position, 1f, false).
                        SetDelay(0.53f).SetEase(Ease.OutExpo)
                        .OnStart(() =>
                        {
                            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_collectible_generic_01, false);
                        });
                    m_GoldBar[8].transform.DOScale(Vector3.one, 1f);
                    m_GoldBar[1].transform.DOScale(Vector3.one, 1f);

                    // Bar 9 starts after 0.6 s and takes 1 s, so the overlay hides at 1.6 s, the
                    // same moment the 1 s gold counter started here ends. For example, an old
                    // balance of 120 and a reward of 50 count from 120 to 170.
                    m_GoldBar[9].transform.DOMove(m_GoldBarPosition.transform.position, 1f, false).
                        SetDelay(0.6f).SetEase(Ease.OutExpo).
                        OnStart(() =>
                    {
                        m_GoldBar[9].transform.DOScale(Vector3.one, 1f);
                        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_collectible_generic_01, false);
                        if (m_purchaseEffect != null)
                        {
                            m_purchaseEffect.Play();
                        }

                        // Counts the shown gold from the old balance to the current one over 1
                        // second, then UpdateGoldCurrency writes the exact balance.
                        DOVirtual.Float(mOldGoldBalance, RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars), 1, TweenGoldText).OnComplete(UpdateGoldCurrency);
                    }).
                        OnComplete(() =>
                    {
                        m_RewardScreen.SetActive(false);
                    });
                });
            }
        }
    }

    /// <summary>
    /// Final write after the counter tween, so the text ends on the stored balance rather than a
    /// truncated float.
    /// </summary>
    private void UpdateGoldCurrency()
    {
        m_goldBarCount.text = RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars).ToString();
    }

    /// <summary>
    /// Called on each tween update; the float is truncated, so 145.7 shows as 145.
    /// </summary>
    private void TweenGoldText(float val)
    {
        m_goldBarCount.text = ((int)val).ToString();
    }

    #endregion

}
