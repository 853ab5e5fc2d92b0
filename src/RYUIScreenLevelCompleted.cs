/*
 * Runs the level-completed popup: it fills in localized text and the level title, credits stars
 * and badges to the player's balances, achievements, badge chest, clans and tournaments, and then
 * plays a timed sequence of tweens, medal drops and particles. The UI manager drives it through
 * the dialogue callbacks: entry start calls InitializeScreen, which does the crediting and starts
 * AnimatePopUp; entry completion starts the rocket effect and, if allowed, the friends
 * leaderboard. The leaderboard is fetched asynchronously, merged with the player's current score,
 * turned into cell instances and crowned after a short Invoke delay. Continue leaves for the level
 * map, the special event screen or a new-chef screen, depending on replay count and unlocks.
 * Several flags shared across these methods gate input while loading or animating.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Remy;
using Remy.UserInterface;
using TMPro;

/// <summary>
/// Serialized references are wired in the scene or prefab; most methods dereference them without
/// null checks, so every slot must be assigned.
/// </summary>
public class RYUIScreenLevelCompleted : RYUserInterface
{
	[SerializeField]
	private RectTransform	m_medalPanel;
	[SerializeField]
	private RectTransform	m_buttonContinue;
	/// <summary>
	/// Indexed by medal number; the code reads indices 0..2 and up to the medal count, so at least
	/// three entries are expected.
	/// </summary>
	[SerializeField]
	private Image[]			m_medalSprite;
	[SerializeField]
	private TextMeshProUGUI	m_rewardCount;
	[SerializeField]
	private TextMeshProUGUI	m_scoreCount;
	[SerializeField]
	private ParticleSystem	m_levelUpStarsEffect;
	/// <summary>
	/// One particle system per medal slot, played as each medal lands and stopped on continue;
	/// StopParticleSyatem touches exactly indices 0..2.
	/// </summary>
	[SerializeField]
	private ParticleSystem[] m_medalStarsParticals;
	[SerializeField]
	private GameObject		m_mainStar;
	[SerializeField]
	private GameObject      m_loginButton;
	[SerializeField]
	private GameObject		m_inviteButton;
	[SerializeField]
	private RYUIScreenHighScoreCell m_highScoreCellPrefab;
	[SerializeField]
	private RectTransform	m_highScoreCellParentPanel;
	[SerializeField]
	private RectTransform	m_highScoreCellMainParent;
	[SerializeField]
	private ScrollRect		m_scrollRect;
	[SerializeField]
	private RYSpineUISocialGift	m_spineUISocialGift;
	[SerializeField]
	private GameObject		m_loadingObjOuter;
	[SerializeField]
	private GameObject		m_loadingObjInner;
	[SerializeField]
	private GameObject		m_inviteButtonContentHolder;
	[SerializeField]
	private GameObject		m_inviteContentOuter;
	[SerializeField]
	private GameObject		m_inviteContentInner;
    [SerializeField]
    private GameObject      m_continueButton;
    [SerializeField]
    private GameObject      m_shareButton;
    [SerializeField]
    private GameObject      m_shareButtonContents;
    [SerializeField]
    private GameObject      m_shareButtonLoading;
    [SerializeField]
    private RYSpineUISocialGift m_spineUIShare;
    [SerializeField]
    private HorizontalLayoutGroup   m_horizontalLayoutGroup;
    [SerializeField]
    private RectTransform   m_border;
    [SerializeField]
    private GameObject		m_socialMainObject;
    [SerializeField]
    private ParticleSystem	m_rocketEffect;
    [SerializeField]
    private RectTransform[] m_medalShineImage;
    [SerializeField]
    private Image[]			m_medalCropedImage;
    [SerializeField]
    private RectTransform	m_goldenCrown;
    [SerializeField]
    private RectTransform	m_crownHolder;

    [SerializeField]
    private Image           m_titlePanelImage;
    [SerializeField]
    private Image           m_BGPanelImage;
    [SerializeField]
    private Image           m_medalPanelImage;

    [SerializeField]
    private RYTaskContextSpine  m_taskContextSpine;

    [Header("Localization_Text")]
    [SerializeField]
    private TextMeshProUGUI     m_titleText;
    [SerializeField]
    private TextMeshProUGUI     m_titleText1;
    [SerializeField]
    private TextMeshProUGUI     m_levelCompletedText;
    [SerializeField]
    private TextMeshProUGUI     m_scoreText;
    [SerializeField]
    private TextMeshProUGUI     m_continueText;
    [SerializeField]
    private TextMeshProUGUI     m_highScoreText;
    [SerializeField]
    private TextMeshProUGUI     m_connectText;
    [SerializeField]
    private TextMeshProUGUI     m_inviteTextOuter;
    [SerializeField]
    private TextMeshProUGUI     m_inviteTextInner;
    [SerializeField]
    private TextMeshProUGUI     m_shareText;
    [SerializeField]
    private TextMeshProUGUI     m_beatFreindsText;

    [SerializeField]
    private RectTransform       mSocialBG;
    [SerializeField]
    private RectTransform       mHighScoreBG;
    [SerializeField]
    private RectTransform       mGreenBorder;
    [SerializeField]
    private RectTransform       mHighScoreBorder;

    [SerializeField]
    private UnityEngine.UI.Image mPanelTint;

    [SerializeField]
    private RectTransform       mFriendsBeatenTextObject;
    [SerializeField]
    private RectTransform       mConnectButtonObject;

	[SerializeField]
    private RYRecipeSpine       mRecipeSpine;
    [SerializeField]
    private UnityEngine.UI.Image m_highScoreloading;

    /// <summary>
    /// Stars credited for this completion, captured in AnimatePopUp and then counted up on screen
    /// by AnimateRewardCount.
    /// </summary>
    int				m_starRewardCount;
	long			m_score = 0;
	/// <summary>
	/// Number of medals earned this run, read from the player's badge count, or forced to 3 when
	/// the "from_skip_level" preference is non-zero; it bounds the medal loops and is the base of
	/// badge crediting.
	/// </summary>
	int				m_medalcount;
    /// <summary>
    /// Shared busy flag set by both EnableLoading and EnableShareLoading; while true, continue,
    /// Facebook login and invite clicks are ignored.
    /// </summary>
    bool m_isLoadingEnabled;
	/// <summary>
	/// Cached result of the config check for the current level; decides whether the social panel is
	/// shown and whether the leaderboard loads on entry completion.
	/// </summary>
	bool			m_canShowLeaderBoard;
	/// <summary>
	/// Cells currently under the high score panel, in rank order; index 0 is the top rank and
	/// receives the crown. ClearAllFriendsCell destroys and empties it.
	/// </summary>
	List<RYUIScreenHighScoreCell>		m_highScoreCellList = new List<RYUIScreenHighScoreCell>();
	/// <summary>
	/// Ids of friends exactly one level behind the player, rebuilt in the friends-level callback
	/// and sent a push notification.
	/// </summary>
	List<string>	FriendList = new List<string>();
	/// <summary>
	/// Levels in which the player has held rank one, loaded from and saved back to user config so
	/// each level counts toward the achievement once.
	/// </summary>
	List<int>		LevelWithRankOne = new List<int>();
    private CanvasGroup mCanvasGroup;
    private Image       mEventBlockerBg;

	public RYUIScreenLevelCompleted()
	{
		
	}

	/// <summary>
	/// Applies layout offsets for iPhone X devices, hides the shared event blocker and makes the
	/// panel tint fully transparent at once (zero-duration fade) before the base class handles the
	/// data; the tint is later faded to half alpha when the entry animation completes.
	/// </summary>
	public override void UpdateDetails(object data)
    {
        if (RYUtilities.IsDeviceIPhoneX())
        {
            mSocialBG.offsetMax = new Vector2(490, -585);
            mSocialBG.offsetMin = new Vector2(-490, -910);

            mHighScoreBG.offsetMax = new Vector2(311, -500);
            mHighScoreBG.offsetMin = new Vector2(-311, -570);

            mGreenBorder.offsetMax = new Vector2(0, 310);
            mGreenBorder.offsetMin = new Vector2(0, 290);

            mHighScoreBorder.offsetMax = new Vector2(0, 20);
            mHighScoreBorder.offsetMin = new Vector2(0, 50);

            mFriendsBeatenTextObject.offsetMax = new Vector2(0, 22);
            mFriendsBeatenTextObject.offsetMin = new Vector2(0, 22);

            mConnectButtonObject.offsetMax = new Vector2(0, 0);
            mConnectButtonObject.offsetMin = new Vector2(0, 45);

        }

        mEventBlockerBg = RYUserInterfaceManager.SharedInstance().EVENT_BLOCKER_IMAGE;
        mEventBlockerBg.gameObject.SetActive(false);
        mPanelTint.DOFade(0f, 0f);
        base.UpdateDetails(data);
	}
	/// <summary>
	/// Resets every visual element and runs the crediting side effects for a completed level. The
	/// order matters: m_medalcount must be set before updateMedals, AnimatePopUp and the badge and
	/// tournament actions all read it, and the panels must be scaled to zero before AnimatePopUp
	/// tweens them back to full size.
	/// </summary>
	private void InitializeScreen()
    {
		m_mainStar.SetActive (false);
		m_levelUpStarsEffect.gameObject.SetActive (false);

        RYLocalizationManager.SharedInstance().SetTextMat(m_titleText, FontMatType.eTitleMat);
        RYLocalizationManager.SharedInstance().SetTextMat(m_rewardCount, FontMatType.eBlackBorder);
        m_titlePanelImage.sprite = RYCellDisplayManager.SharedInstance().GetUITitlePanlelSprite();
        m_BGPanelImage.sprite = RYCellDisplayManager.SharedInstance().GetUIBGPanelSprite();
        m_medalPanelImage.sprite = RYCellDisplayManager.SharedInstance().GetDescriptionPanelSprite();
        // Marks the grid busy so gameplay input stays locked while the popup is up.
        GameSceneManager.SharedInstance().mGridManager.GRID_BUSY = true;

        m_goldenCrown.transform.localScale = Vector3.zero;
        m_goldenCrown.gameObject.SetActive (false);

		mCanvasGroup = GetComponent<CanvasGroup>();
		mCanvasGroup.alpha = 1;
		// Special event levels are stored offset by 10000 and, past the first stage, also shifted
		// back by the levels of earlier stages. Example: CURRENT_LEVEL 10025, stage index 1, 30
		// levels through the current stage and 10 in it gives 10025 - (30 - 10) = 10005, shown as
		// "Level 5".
		if (RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN)
        {
			int currentLevel = RYGamePlayer.SharedInstance().CURRENT_LEVEL;
			if (RYSpecialEventManager.SharedInstance().SELECTED_STAGE_INDEX > 0) {
				currentLevel = RYGamePlayer.SharedInstance().CURRENT_LEVEL - (RYSpecialEventDetailManager.SharedInstance().GetTotalLevelCountTillCurrentStage() - RYSpecialEventDetailManager.SharedInstance().GetTotalLevelCountInStage(RYSpecialEventManager.SharedInstance().SELECTED_STAGE_INDEX));
			}
            m_titleText.text = RYLocalizationManager.SharedInstance().getLocalizedString("level") + " " + (currentLevel - 10000).ToString();
            m_titleText1.text = RYLocalizationManager.SharedInstance().getLocalizedString("level") + " " + (currentLevel - 10000).ToString();
        }
        else
        {
            m_titleText.text = RYLocalizationManager.SharedInstance().getLocalizedString("level") + " " + RYGamePlayer.SharedInstance().CURRENT_LEVEL.ToString();
            m_titleText1.text = RYLocalizationManager.SharedInstance().getLocalizedString("level") + " " + RYGamePlayer.SharedInstance().CURRENT_LEVEL.ToString();
        }
        m_levelCompletedText.text = RYLocalizationManager.SharedInstance().getLocalizedString("level_completed");
        m_scoreText.text = RYLocalizationManager.SharedInstance().getLocalizedString("score") + ":";
        m_continueText.text = RYLocalizationManager.SharedInstance().getLocalizedString("continue");
        m_highScoreText.text = RYLocalizationManager.SharedInstance().getLocalizedString("high_scores");
        m_connectText.text = RYLocalizationManager.SharedInstance().getLocalizedString("lets_find_out");
        m_inviteTextOuter.text = RYLocalizationManager.SharedInstance().getLocalizedString("invite");
        m_inviteTextInner.text = RYLocalizationManager.SharedInstance().getLocalizedString("invite");
        m_shareText.text = RYLocalizationManager.SharedInstance().getLocalizedString("share");
        m_beatFreindsText.text = RYLocalizationManager.SharedInstance().getLocalizedString("did_u_beat_ur_friends");

        // Counters start empty and are filled by the tweens in AnimateRewardCount and
        // AnimateScoreTweenCount.
        m_rewardCount.text = string.Empty;
		m_scoreCount.text = string.Empty;

		InnerInviteHideShow (false);

		m_spineUISocialGift.gameObject.SetActive (false);
        m_spineUIShare.gameObject.SetActive(false);

		// Both loaders are turned off here, which also clears the shared m_isLoadingEnabled flag
		// left from a previous showing.
		EnableLoading (false);
        EnableShareLoading(false);
        m_horizontalLayoutGroup.spacing = 0;

        mEventBlockerBg = RYUserInterfaceManager.SharedInstance().EVENT_BLOCKER_IMAGE;
        mEventBlockerBg.gameObject.SetActive(false);
        m_canShowLeaderBoard = RYConfigManager.SharedInstance ().canShowLeaderBoard (RYGamePlayer.SharedInstance ().CURRENT_LEVEL);
		if (m_canShowLeaderBoard)
			m_socialMainObject.SetActive (true);
		else
			m_socialMainObject.SetActive (false);

        AssignGoalContextSpine();

        m_continueButton.SetActive (true);
        m_shareButton.SetActive (false);

		// A non-zero "from_skip_level" preference awards the full three medals instead of the
		// player's earned badge count.
		if(PlayerPrefs.GetInt("from_skip_level", 0) == 0)
			m_medalcount = RYGamePlayer.SharedInstance().BADGE_COUNT;
		else
			m_medalcount = 3;

		RYSoundManager.SharedInstance().PlayBGMusic(AudioClips.mx_levelcomplete_a, true, 0, 0.6f);

		m_loginButton.SetActive (false);
        m_beatFreindsText.gameObject.SetActive(false);
		m_inviteButton.SetActive (false);
		// Social widgets start hidden; InitializeHighScore later shows either the leaderboard or
		// the login prompt.
		m_scrollRect.gameObject.SetActive (false);

		// Must run before updateMedals: this zeroes every medal's scale and the cropped images'
		// alpha, then updateMedals re-scales the first three medals to 10 with zero alpha so they
		// appear to drop in.
		ScaleItemsToZero ();

		updateMedals ();

		AnimatePopUp ();

		// Clan, tournament and badge chest updates run every time this screen opens, using the
		// medal count fixed above.
		ClanRelatedActions ();
		TournamentRelatedActions ();
		BadgeChestRelatedActions ();
	}

	/// <summary>
	/// Adds this run's new badges to the badge chest when the feature is on and the player's
	/// progress (completed levels plus this one) has reached the configured level. Badges already
	/// counted for tournaments are subtracted first. Progress is capped at the target: progress 8,
	/// 3 new badges, target 10 gives 11, stored as 10.
	/// </summary>
	private void BadgeChestRelatedActions(){
		if(RYConfigManager.SharedInstance().BadgeChestConfig.IsBadgeChestEnabled
		   && (RYUserConfigManager.SharedInstance().UserProgress.Count + 1) >= RYConfigManager.SharedInstance().BadgeChestConfig.Level)
		{
            int badges = m_medalcount - RYRemyExtraDataHolderManager.SharedInstance().m_tournamentBadgeCount;

			if(badges > 0){
				int newProgress = RYUserConfigManager.SharedInstance().GetBadgeChestProgress() + badges;
				int target = RYConfigManager.SharedInstance().BadgeChestConfig.Target;
				if(newProgress > target)
				{
					newProgress = target;
				}
				RYAnalyticsEventManager.SharedInstance().BadgeChestScoreUpdate(badges, newProgress, target);
				RYUserConfigManager.SharedInstance().SetBadgeChestProgress(newProgress);
			}
		}
	}

	/// <summary>
	/// Reports new badges to up to three tournament kinds (intra, inter-crew and individual), only
	/// outside special events. Each is updated only if it exists, its template id matches a
	/// configured tournament and that tournament's goal type is badges; the new badge count is the
	/// medal count minus badges already counted for tournaments.
	/// </summary>
	private void TournamentRelatedActions(){
		if(!RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN)
		{
			IntraTournamentInfo _intraTournamentInfo = RYTournamentManagerIntra.SharedInstance().CURRENT_INTRA_TOURNAMENT_INFO;
			if(_intraTournamentInfo != null && !_intraTournamentInfo.SERVER_TOURNAMENT_DETAILS.Expired){
				// The server template id is converted to an int to match the configured
				// TemplateId; Convert.ToInt32 throws if it is not numeric.
				int tournamentTemplateId = Convert.ToInt32(_intraTournamentInfo.SERVER_TOURNAMENT_DETAILS.TournamentTemplateID);
				RYTournament _tourCurrent = Array.Find(RYConfigManager.SharedInstance().TournamentsConfig.Tournaments, t=>(t.TemplateId == tournamentTemplateId));
				if(_tourCurrent != null){
					switch (_tourCurrent.GoalType) {
						case TournamentGoalType.eBadges:
							int badges = m_medalcount - RYRemyExtraDataHolderManager.SharedInstance().m_tournamentBadgeCount;
							if(badges > 0){
								RYTournamentManagerIntra.SharedInstance ().UpdateScore (badges);
							}
							break;
						default:
							break;
					}
				}
            }

            // Computed again because the first badge count is scoped to the intra-tournament case;
            // zero or negative counts send nothing.
            int badges2 = m_medalcount - RYRemyExtraDataHolderManager.SharedInstance().m_tournamentBadgeCount;
            if (badges2 > 0)
            {
                if (RYTournmentManager.Instance.CurrentInterCrewTournament != null && RYTournmentManager.Instance.CurrentInterCrewTournament.TournamentDetail != null)
                {

                    RYTournament _tourCurrent = Array.Find(RYConfigManager.SharedInstance().TournamentsConfig.Tournaments, t => (t.TemplateId == RYTournmentManager.Instance.CurrentInterCrewTournament.TournamentDetail.TournamentTemplateID));
                    if (_tourCurrent != null)
                    {
                        switch (_tourCurrent.GoalType)
                        {
                            case TournamentGoalType.eBadges:
                                {
                                    RYAnalyticsEventManager.SharedInstance().InterTournamentUpdateScore(badges2);
                                    RYTournmentManager.Instance.UpdateScore(badges2, TournamentGoalType.eBadges);
                                    break;
                                }
                            default:
                                break;
                        }
                    }

                }

                if (RYIndividualTournamentManager.Instance.CurrentIndividualCrewTournament != null && RYIndividualTournamentManager.Instance.CurrentIndividualCrewTournament.TournamentDetail != null)
                {

                    RYTournament _tourCurrent = Array.Find(RYConfigManager.SharedInstance().TournamentsConfig.Tournaments, t => (t.TemplateId == RYIndividualTournamentManager.Instance.CurrentIndividualCrewTournament.TournamentDetail.TournamentTemplateID));
                    if (_tourCurrent != null)
                    {
                        switch (_tourCurrent.GoalType)
                        {
                            case TournamentGoalType.eBadges: {
                                    RYIndividualTournamentManager.Instance.UpdateScore(badges2, TournamentGoalType.eBadges);
                                    break;
                                }
                            default:
                                break;
                        }
                    }

                }
            }
        }
	}

	/// <summary>
	/// Brings the player's clan score in line with level progress. The difference between
	/// (completed levels + 1) and the stored member score is sent as a delta: 14 completed levels
	/// and a score of 12 gives 3, and the new total 15 must not exceed the game's total level
	/// count, otherwise a zero delta is sent instead.
	/// </summary>
	private void ClanRelatedActions(){
		ZaldaLia.ClanSystem.MemberInfo memberInfo = ZaldaLia.ClanSystem.ClanManager.Instance.GetMemberInfoById(ZaldaLia.ClanSystem.ClanManager.Instance.PlayerID);
		if(!RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN
		   && ZaldaLia.ClanSystem.ClanManager.Instance.IsMemberOfClan && memberInfo != null)
		{
			long memberScore = memberInfo.Score;
			long nStars = (RYUserConfigManager.SharedInstance().LevelProgress.Count + 1) - memberScore;
			if(nStars > 0) {
				long newScore = memberScore + nStars;
				if (newScore <= RYConfigManager.SharedInstance().getTotalLevelCount())
					ZaldaLia.ClanSystem.ClanManager.Instance.UpdatePlayerDetails((status, response) =>{}, nStars, 0, null);
				else
					ZaldaLia.ClanSystem.ClanManager.Instance.UpdatePlayerDetails((status, response) =>{}, 0, 0, null);
			}
		}
	}

	/// <summary>
	/// Logged-in players get the friends leaderboard; others see the login button, the
	/// beat-your-friends text and the social gift animation.
	/// </summary>
	private void InitializeHighScore()
    {
		if (RYFacebookManager.SharedInstance ().IS_FB_LOGGEDIN) {
            m_beatFreindsText.gameObject.SetActive(false);
            DisplayLeaderBoard();
		} else {
			m_scrollRect.gameObject.SetActive(false);
			m_inviteButton.SetActive(false);
            m_loginButton.SetActive(true);
            m_beatFreindsText.gameObject.SetActive(true);
            m_spineUISocialGift.gameObject.SetActive(true);
            m_spineUISocialGift.AssignSocialGiftUIProperties();
            m_spineUISocialGift.PlayJumpAnimation(null);
        }
    }

    /// <summary>
    /// Places the rocket effect at a random spot and replays it, then starts a new copy of itself
    /// after 0.85-0.95 seconds, so it repeats until the coroutines on this object stop; Update
    /// hides the effect whenever this screen is not the current UI.
    /// </summary>
    private IEnumerator StartRocketBlast()
    {
        m_rocketEffect.gameObject.SetActive(true);
        m_rocketEffect.Stop();
        Vector3 pos = GetPostionForRocketBlast();
        m_rocketEffect.transform.localPosition = pos;
        m_rocketEffect.Play();
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.85f, 0.95f));
        StartCoroutine(StartRocketBlast());
    }

    /// <summary>
    /// Random local position with x in [-300, 300] and y in [700, 900], the upper area of the
    /// popup.
    /// </summary>
    private Vector3 GetPostionForRocketBlast()
    {
        return new Vector3(UnityEngine.Random.Range(-300f, 300f), UnityEngine.Random.Range(700f, 900f), 0);
    }
    
	private void InnerInviteHideShow(bool isShow)
    {
		m_inviteButtonContentHolder.SetActive (isShow);
	}

	/// <summary>
	/// Clears old cells and re-subscribes the profile picture handler; removing before adding keeps
	/// exactly one subscription across repeated calls. A spinner shows until the network check and
	/// the leaderboard request finish. No network, a failed request or an empty friend list all
	/// fall back to a single cell for the player.
	/// </summary>
	private void DisplayLeaderBoard()
    {
		ClearAllFriendsCell();
		RYFacebookManager.SharedInstance().OnProfilePicReceivedDelegate -= AssignProfilePics;
		RYFacebookManager.SharedInstance().OnProfilePicReceivedDelegate += AssignProfilePics;

        EnableHighScoreLoading(true);
        StartCoroutine(RYServerInterface.SharedInstance().CheckForInternet((isNetworkAvailable) =>
		{
			if(isNetworkAvailable)
				{
					RYSocialItemManager.SharedInstance ().GetUserLeaderboard ((response, friendInfo) =>
					{
                        EnableHighScoreLoading(false);
						if(!response)
							AddUserCell();
						else{
							m_horizontalLayoutGroup.spacing = 0; 
							// A non-empty list is merged with the player's score and ranked in
							// CreateCells.
							if(friendInfo.Count > 0)
							{
								m_scrollRect.gameObject.SetActive(true);
								m_inviteButton.SetActive(false);
								CreateCells(friendInfo);
							}
							else
							{
								AddUserCell();
							}
						}
					});
				}
				else
				{
                    EnableHighScoreLoading(false);
                    AddUserCell();
				}
		}));
	}

	/// <summary>
	/// Shows only the logged-in player as rank 1 with the current run's score; nothing is added
	/// when not logged in or when there is no current user. The crown is placed 0.2 seconds later,
	/// after layout.
	/// </summary>
	private void AddUserCell(){
		if(RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN && RYFacebookManager.SharedInstance().CurrentUser != null){
			RYUIScreenHighScoreCell _cell = Instantiate(m_highScoreCellPrefab);
			_cell.transform.position = m_highScoreCellParentPanel.position;
			_cell.transform.SetParent (m_highScoreCellParentPanel);
			_cell.transform.localScale = Vector3.one;
			m_highScoreCellList.Add(_cell);
			_cell.InitializeCell(new RYLeaderboardFriendInfo(RYFacebookManager.SharedInstance().CurrentUser.mFbID, RYFacebookManager.SharedInstance().CurrentUser.mFirstName, RYGamePlayer.SharedInstance().SCORE), 1);
			m_scrollRect.enabled = true;
			m_scrollRect.gameObject.SetActive(true);
			Invoke("SetInviteButtonPosition", 0.2f);
		}
	}

	/// <summary>
	/// Keeps the first entry for each Facebook id and drops later repeats, preserving order. Lists
	/// with one entry or none are returned as the same instance, not a copy.
	/// </summary>
	private List<RYLeaderboardFriendInfo> RemoveDuplicates(List<RYLeaderboardFriendInfo> leaderbordFriendInfo)
	{
		List<RYLeaderboardFriendInfo> leaderbordFriendInfoTemp = new List<RYLeaderboardFriendInfo>();
		if (leaderbordFriendInfo.Count > 1) {
			for (int i = 0; i < leaderbordFriendInfo.Count; i++) {
				if (!leaderbordFriendInfoTemp.Exists (a => a.GetFbId == leaderbordFriendInfo [i].GetFbId)) {
                    leaderbordFriendInfoTemp.Add (leaderbordFriendInfo [i]);
				}
			}
		} else {
			if (leaderbordFriendInfo != null)
				leaderbordFriendInfoTemp = leaderbordFriendInfo;
		}
		return leaderbordFriendInfoTemp;
	}

	/// <summary>
	/// Merges the current run's score into the friends list and builds one cell per entry with rank
	/// = position + 1. If the player's listed score is lower than this run's, that entry is moved
	/// to sit before the first lower score; if the player is missing, the new entry goes before the
	/// first lower score or at the end; if the listed score is equal or higher, the list is left as
	/// is.
	/// </summary>
	private void CreateCells(List<RYLeaderboardFriendInfo> leaderbordFriendInfo){
		leaderbordFriendInfo = RemoveDuplicates (leaderbordFriendInfo);

		ClearAllFriendsCell();
		m_scrollRect.enabled = false;
		string _lUID = RYFacebookManager.SharedInstance().CurrentUser.mFbID;
		m_highScoreCellMainParent.localPosition = Vector3.zero;
		int _highScoreCount = leaderbordFriendInfo.Count;
		int _removeIndex = -1;
		bool _isUserAdded = false;
		int _prevIndex = RYGamePlayer.SharedInstance().USER_PREV_INDEX;
		int _currentIndex = -1;
		for (int i = 0; i < _highScoreCount; i++) {
			
			// Finds the player's existing entry and marks it for replacement only when this run
			// beat it.
			if (leaderbordFriendInfo [i].GetFbId == _lUID) {
				if (leaderbordFriendInfo [i].GetScore < RYGamePlayer.SharedInstance ().SCORE) {
					_removeIndex = i;
				}
				_isUserAdded = true;
				break;
			}
		}
		RYLeaderboardFriendInfo _lEntery = new RYLeaderboardFriendInfo (_lUID, RYFacebookManager.SharedInstance ().CurrentUser.mFirstName, RYGamePlayer.SharedInstance ().SCORE);
		// Example: [A 500, Me 300, B 200] with SCORE 450. Me is at index 1, and index 1 is also
		// the first score below 450, so Me is removed and the new entry inserted there, giving [A
		// 500, Me 450, B 200]. Insertion before the first lower score keeps descending order when
		// the input is already descending.
		if (_removeIndex != -1) {
			for (int i = 0; i < _highScoreCount; i++) {

				if (leaderbordFriendInfo [i].GetScore < RYGamePlayer.SharedInstance ().SCORE) {
					leaderbordFriendInfo.RemoveAt (_removeIndex);
					if (leaderbordFriendInfo.Count > 0) {
						leaderbordFriendInfo.Insert (i, _lEntery);
					} else {
						leaderbordFriendInfo.Add (_lEntery);
					}
					break;
				}
			}
		} else {
			if (!_isUserAdded) {
				for (int i = 0; i < _highScoreCount; i++) {

					if (leaderbordFriendInfo [i].GetScore < RYGamePlayer.SharedInstance ().SCORE) {
						if (leaderbordFriendInfo.Count > 0) {
							leaderbordFriendInfo.Insert (i, _lEntery);
						} else {
							leaderbordFriendInfo.Add (_lEntery);
						}
						_isUserAdded = true;
						break;
					}
				}
				if (!_isUserAdded) {
					leaderbordFriendInfo.Add (_lEntery);
				}
			}
		}

		// The count is re-read because the player's entry may have been added; every entry becomes
		// a cell.
		_highScoreCount = leaderbordFriendInfo.Count;

        for (int i = 0; i < _highScoreCount; i++)
        {
            RYUIScreenHighScoreCell _cell = Instantiate(m_highScoreCellPrefab);
            _cell.transform.position = m_highScoreCellParentPanel.position;
            _cell.transform.SetParent(m_highScoreCellParentPanel);
            _cell.transform.localScale = Vector3.one;
            m_highScoreCellList.Add(_cell);
            _cell.InitializeCell(leaderbordFriendInfo[i], i + 1);
        }

        // After the merge the player's entry is always in the list, so the index found here is
        // valid.
        for (int i = 0; i < leaderbordFriendInfo.Count; i++) {
			if (leaderbordFriendInfo [i].GetFbId == _lUID) {
				_currentIndex = i;
				break;
			}
		}

		// When the player moved up from the stored previous index, the entry just below (index +
		// 1, the friend just overtaken) and the player's own entry are saved on the player object,
		// unless the player is last. Example: previous 2, now 0 gives the friend at index 1 with
		// rank 1.
		if (_currentIndex < _prevIndex) {
			if(_currentIndex != leaderbordFriendInfo.Count-1)
			{
				RYGamePlayer.SharedInstance().FRIEND_HIGHER_SCORE = leaderbordFriendInfo [_currentIndex + 1];
				RYGamePlayer.SharedInstance().FRIEND_HIGHER_SCORE_RANK = _currentIndex + 1;
				RYGamePlayer.SharedInstance ().USER_HIGHER_SCORE = new RYLeaderboardFriendInfo (_lUID, RYFacebookManager.SharedInstance ().CurrentUser.mFirstName, RYGamePlayer.SharedInstance ().SCORE);
            }
        }
		
		// Must run after the cells exist, since it checks whether the player's cell is first.
		CheckRankOneAchievement ();
		m_scrollRect.enabled = true;
		// Any pending crown placement from AddUserCell is cancelled so it runs only once, 0.2
		// seconds after the final cells.
		CancelInvoke ("SetInviteButtonPosition");
		Invoke("SetInviteButtonPosition", 0.2f);
	}

	/// <summary>
	/// Counts one more level for the highest-score achievement when the player's cell is ranked
	/// first, skipping special events, logged-out players and levels already recorded in
	/// LevelWithRankOne; the current level is then saved so it is not counted again.
	/// </summary>
	private void CheckRankOneAchievement(){
		if (RYSpecialEventManager.SharedInstance ().IS_SPECIAL_EVENT_SCREEN || !RYFacebookManager.SharedInstance ().IS_FB_LOGGEDIN)
			return;
		LevelWithRankOne = RYUserConfigManager.SharedInstance().GetUsersLevelCountInRankOne();
		if (LevelWithRankOne == null || LevelWithRankOne.Contains (RYGamePlayer.SharedInstance ().CURRENT_LEVEL))
			return;
		if (m_highScoreCellList.FindIndex (a => a.FB_ID == RYFacebookManager.SharedInstance ().CurrentUser.mFbID) == 0) {
			int achievementProgressValue = RYAchievementManager.SharedInstance().GetAchievementCurrentProgress(AchievementId.eHighest_Score_In_Level_x);
			achievementProgressValue++;
			RYAchievementManager.SharedInstance().AchievementCheckForHighestScoreInLevels(achievementProgressValue);
			LevelWithRankOne.Add (RYGamePlayer.SharedInstance ().CURRENT_LEVEL);
			RYUserConfigManager.SharedInstance().SetUsersLevelCountInRankOne(LevelWithRankOne);
		}
	}

	/// <summary>
	/// Sets the layout spacing so the invite button sits after the cells, then shows it and crowns
	/// the first cell. With a 900-wide border and 600 of cells the spacing is 900 - 600 - 50 = 250;
	/// cells as wide as the border or wider give a fixed 350 - 50 = 300.
	/// </summary>
	private void SetInviteButtonPosition(){
		m_horizontalLayoutGroup.spacing = 0;
		float _inviteButtonMinWidth = 350;
		float _borderSize = m_border.rect.width;
		float _highscoreCellSize = m_highScoreCellMainParent.rect.width;
		if (_highscoreCellSize >= _borderSize) {
			m_horizontalLayoutGroup.spacing = (_inviteButtonMinWidth - 50); 
		} else {
			m_horizontalLayoutGroup.spacing = (_borderSize - _highscoreCellSize - 50); 
		}

		InnerInviteHideShow (true);
		if (m_highScoreCellList != null && m_highScoreCellList.Count > 0) {
			// The crown is re-parented onto the top cell so it moves with the scroll;
			// ClearAllFriendsCell returns it to its holder before cells are destroyed.
			m_goldenCrown.SetParent (m_highScoreCellList [0].gameObject.transform);
            m_goldenCrown.anchoredPosition = new Vector2(100, 0);
            m_goldenCrown.gameObject.SetActive (true);
            m_goldenCrown.transform.DOScale (Vector3.one, 0.5f).SetEase (Ease.OutBack);
		}
	}

	/// <summary>
	/// Handler for profile pictures arriving asynchronously; every cell with the matching Facebook
	/// id receives the texture, and null ids or destroyed cells are skipped.
	/// </summary>
	private void AssignProfilePics(string inFbId, Texture2D inPic){
		if (m_highScoreCellList != null && m_highScoreCellList.Count > 0) {
			for (int i = 0; i < m_highScoreCellList.Count; i++) {
				RYUIScreenHighScoreCell _it = m_highScoreCellList [i];
				if (_it != null) {
					if (inFbId != null && inFbId.Equals (_it.FB_ID)) {
						_it.OnProfilePictureArrived (inPic);
					}
				}
			}
		}
	}

	/// <summary>
	/// The crown is moved back under its holder first, otherwise destroying the top cell would
	/// destroy the crown with it. Cells are destroyed immediately, back to front, so the list can
	/// be refilled in the same frame.
	/// </summary>
	private void ClearAllFriendsCell(){
		m_scrollRect.enabled = false;
		m_highScoreCellMainParent.localPosition = Vector3.zero;
		m_goldenCrown.SetParent (m_crownHolder);
		if (m_highScoreCellList != null && m_highScoreCellList.Count > 0) {
			for (int i = m_highScoreCellList.Count - 1; i >= 0; i--) {
				DestroyImmediate(m_highScoreCellList[i].gameObject);
			}
			m_highScoreCellList.Clear ();
		}
	}

	/// <summary>
	/// Variant that shows fixed 9999 values and opens both panels without any crediting; the
	/// 0.6-second DOMove to the current position acts only as a timer for the completion callback.
	/// </summary>
	void AnimatePopUp (bool test)
    {
        m_score = 9999;
        m_starRewardCount = 9999;
		m_medalPanel.DOScale(Vector3.one,0.2f).SetDelay(0.3f).SetEase(Ease.OutBack);
		m_buttonContinue.DOScale(Vector3.one,0.2f).SetDelay(0.4f).SetEase(Ease.OutBack);
        transform.DOMove(transform.position, 0.6f).OnComplete(PopUpAnimationComplete);
    }

	/// <summary>
	/// Captures score and star reward, credits them, updates first-completion achievements,
	/// analytics and friend notifications, then opens the medal panel. Special events give no
	/// stars. Stars go to the chef journal on a first play (replay count 1 or less) while the
	/// journal is shown, otherwise to the star balance.
	/// </summary>
	void AnimatePopUp()
    {
		m_score = RYGamePlayer.SharedInstance().SCORE;
        if (RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN)
        {
			m_starRewardCount = 0;
        }
		else
        {
			int replayCount = RYUserConfigManager.SharedInstance().getReplayCount(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
			// The reward depends on the level and replay count, plus any star credit collected
			// during the level.
			m_starRewardCount = RYRewardManager.SharedInstance().getStarToCreditOnLevelComplete(RYGamePlayer.SharedInstance().CURRENT_LEVEL, replayCount);
            m_starRewardCount += RYGamePlayer.SharedInstance().STAR_CREDIT;

			if (RYConfigManager.SharedInstance().IsJournalEnabled() && RYJournalManager.SharedInstance().CanShowJournal() && replayCount <= 1) {
				RYUserConfigManager.SharedInstance().SetChefJournalStar (RYUserConfigManager.SharedInstance ().GetChefJournalStar () + m_starRewardCount);
        	} else {
				RYUserConfigManager.SharedInstance().SetUserBalance(CurrencyType.eStars, RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eStars) + m_starRewardCount);
				//analytics
				string levelCat = "Level_"+ RYGamePlayer.SharedInstance().CURRENT_LEVEL.ToString("D3");
                RYAnalyticsEventManager.SharedInstance().StarsSourceByLevel(m_starRewardCount,"Level Over",levelCat);
			}

			// First-play effects: a cleaning achievement step when the kitchen was cleaned, and
			// the win streak grows by one and is reported as the new achievement progress.
			if (replayCount <= 1) {
				if (RYGamePlayer.SharedInstance().isKitchenCleanedInLevel())
				{
					int achievementProgressValue = RYAchievementManager.SharedInstance().GetAchievementCurrentProgress(AchievementId.eCleaning_Days_Complete_x);
					achievementProgressValue++;
					RYAchievementManager.SharedInstance().AchievementCheckForCleaningDayComplete(achievementProgressValue);
				}

				RYUserConfigManager.SharedInstance().SetWinStreakCount(RYUserConfigManager.SharedInstance().GetWinStreakCount() + 1);
				int achievementProgressValue1 = RYAchievementManager.SharedInstance().GetAchievementCurrentProgress(AchievementId.eWinStreak);
				achievementProgressValue1 = RYUserConfigManager.SharedInstance().GetWinStreakCount();
				RYAchievementManager.SharedInstance().AchievementCheckForWinStreak(achievementProgressValue1);
			}

			// Same rank-one check as CheckRankOneAchievement, applied against whatever cells exist
			// when the popup opens.
			bool m_isReachedFirstRank = false;
			LevelWithRankOne = RYUserConfigManager.SharedInstance().GetUsersLevelCountInRankOne();
			if (LevelWithRankOne != null) {

				for (int i = 0; i < LevelWithRankOne.Count; i++) {
					if(LevelWithRankOne[i] == RYGamePlayer.SharedInstance().CURRENT_LEVEL)
					{
						m_isReachedFirstRank = true;
						break;
					}
				}

				if (RYFacebookManager.SharedInstance ().IS_FB_LOGGEDIN) {
					if (!m_isReachedFirstRank && m_highScoreCellList.FindIndex (a => a.FB_ID == RYFacebookManager.SharedInstance ().CurrentUser.mFbID) == 0) {
						int achievementProgressValue = RYAchievementManager.SharedInstance().GetAchievementCurrentProgress(AchievementId.eHighest_Score_In_Level_x);
						achievementProgressValue++;
						RYAchievementManager.SharedInstance().AchievementCheckForHighestScoreInLevels(achievementProgressValue);
						LevelWithRankOne.Add (RYGamePlayer.SharedInstance ().CURRENT_LEVEL);
						RYUserConfigManager.SharedInstance().SetUsersLevelCountInRankOne(LevelWithRankOne);
					}
				}
			}
        }
			
		RYAnalyticsEventManager.SharedInstance().LevelOverEvents(RYGamePlayer.SharedInstance().CURRENT_LEVEL, true, "Level_Completed", false);
        
		RYRemyExtraDataHolderManager.SharedInstance().CAN_EXECUTE_NEWWORLDUNLOCK = false;
		// A replay count of exactly 1 marks the first completion of this level; only then are
		// skill level, level-up events, new world unlock and friend notifications handled, and the
		// special event auto-open flags are set or cleared accordingly.
		if (RYUserConfigManager.SharedInstance().getReplayCount(RYGamePlayer.SharedInstance().CURRENT_LEVEL) == 1)
        {
			RYSpecialEventManager.SharedInstance().CAN_AUTO_OPEN = true;
			RYSpecialEventManager.SharedInstance().ANIMATE_LAST_UNLOCKED_APPIANCE = true;

			PlayerSkillLevel playerSkillLevel = RYUserConfigManager.SharedInstance().GetPlayerSkillLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL, true);
			RYUserConfigManager.SharedInstance().SavePlayerSkillLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL, playerSkillLevel);
			RYRalveVioEventManager.SharedInstance().SendUserSkillUserEvent();

			RYAnalyticsEventManager.SharedInstance().LevelCompleteOnceEvent(m_score);
			RYRalveVioEventManager.SharedInstance().SendLevelUpEvent();
			RYRalveVioEventManager.SharedInstance().SendCustomUserDetail("user_skill_level", RYAnalyticsEventManager.SharedInstance ().GetUserSkillLevel (playerSkillLevel));
			RYRemyExtraDataHolderManager.SharedInstance().CAN_EXECUTE_NEWWORLDUNLOCK = true;
			RYSocialItemManager.SharedInstance ().GetFriendsLevels ((status, resp1) =>
			{
				if(status)
				{
					FriendList.Clear();
					for(int i = 0; i < resp1.Count; i++){
						if (RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN && RYFacebookManager.SharedInstance().CurrentUser != null) {
							// Picks friends exactly one level behind: with 15 completed levels a
							// friend at level 14 is included.
							bool _val = (RYUserConfigManager.SharedInstance().LevelProgress.Count - resp1[i].GetLevel) == 1;
							if (_val) {
								FriendList.Add(resp1[i].GetFriendId);
							}
						}
					}

					if(FriendList != null && FriendList.Count > 0){
						RYServerInterface.SharedInstance().SendPushNotificationMessage (MessageID.eFriendSurpassedLevel, FriendList, null, null, resp =>
						{
							if(resp.m_status == eResponseStatus.Success)
							{
								RYUtilities.LogText ("RYSocialItemManager: Special event LeaderBoard Sent");
							}
							else
							{
								RYUtilities.LogText ("RYSocialItemManager: Special event Set LeaderBoard failed");
							}
						});
					}
				}
			});
		}
		else
        {
			RYSpecialEventManager.SharedInstance().CAN_AUTO_OPEN = false;
			RYSpecialEventManager.SharedInstance().ANIMATE_LAST_UNLOCKED_APPIANCE = false;
		}
        // If starting the tweens throws, the panel is set to full size and the completion step
        // runs directly, so the medal sequence still plays.
        try{
			m_medalPanel.DOScale(Vector3.one,0.2f).SetDelay(0.3f).SetEase(Ease.OutBack);
			transform.DOMove(transform.position, 0.6f).OnComplete(PopUpAnimationComplete);
		}
		catch{
            m_medalPanel.localScale = Vector3.one;
            PopUpAnimationComplete();
        }
	}

    void PopUpAnimationComplete()
    {
        StartCoroutine (MedalFallAnimation ());
    }

	/// <summary>
	/// Lays out the score row, starts the counters and drops the medals one by one. In special
	/// events or when the journal is shown, the score row is centered vertically and no star reward
	/// is counted; otherwise it sits 66 units higher with star particles and the reward counter.
	/// Waits accumulate: 0, 0.2, 0.4 seconds before medals 1, 2 and 3, so drops land 0, 0.2 and 0.6
	/// seconds after the start.
	/// </summary>
	IEnumerator MedalFallAnimation()
    {
		if(RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN || (RYConfigManager.SharedInstance().IsJournalEnabled() && RYJournalManager.SharedInstance().CanShowJournal()))
		{
			m_scoreText.transform.localPosition = new Vector3 (-95.3f, 0, 0);
			m_scoreCount.transform.localPosition = new Vector3 (110.7f, 0, 0);
			AnimateScoreTweenCount ();
		}
        else
        {
			m_scoreText.transform.localPosition = new Vector3 (-95.3f, 66, 0);
			m_scoreCount.transform.localPosition = new Vector3 (110.7f, 66, 0);
			PlayParticleSyatem ();
			AnimateRewardCount ();
        }

        float delayTime = 0;
		for(int i = 0; i < m_medalcount; i++)
        {
            yield return new WaitForSeconds(delayTime);

            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_badgedrop);

            m_medalSprite [i].transform.DOScale (Vector3.one, 0.2f);
			m_medalCropedImage [i].DOFade (1, 0.2f);
			// Only the last medal's fade triggers the shine cycle; with zero medals no shine runs.
			if (i == (m_medalcount - 1)) {
				m_medalSprite [i].DOFade (1, 0.2f).OnComplete(LastFadeCompleate);
			} else {
				m_medalSprite [i].DOFade (1, 0.2f);
			}
            delayTime += 0.2f;
			// After continue is pressed the per-medal star particles are not restarted by drops
			// still in progress.
			if (!continueClicked) {
				m_medalStarsParticals [i].gameObject.SetActive (true);
				m_medalStarsParticals [i].Play ();
			}
        }

        // Runs after the loop ends, so the continue button appears only once all medals have
        // dropped.
        m_buttonContinue.DOScale(Vector3.one, 0.2f).SetDelay(0.4f).SetEase(Ease.OutBack);
    }

	void LastFadeCompleate()
	{
		StartCoroutine (WaitForMedalAnim ());
	}

	/// <summary>
	/// Waits 4 seconds before each shine sweep; PlayMedalShineAnimation calls back into
	/// LastFadeCompleate, so the sweep repeats every cycle while the screen runs coroutines.
	/// </summary>
	IEnumerator WaitForMedalAnim()
	{
		yield return new WaitForSeconds (4f);
		PlayMedalShineAnimation ();
	}

	/// <summary>
	/// Sweeps each shine strip from x -120 to 150 over one second; the delay grows by a whole
	/// second per medal (0.1, 1.1, 2.1). Existing tweens are killed first so repeated cycles do not
	/// stack.
	/// </summary>
	void PlayMedalShineAnimation()
	{
		float _delay = 0.1f;
		if (m_medalShineImage != null)
		{
			for(int i = 0; i < m_medalcount; i++)
			{
				m_medalShineImage[i].DOKill(false);
				m_medalShineImage [i].localPosition = new Vector3 (-120, 0, 0);
				m_medalShineImage[i].DOLocalMove (new Vector3 (150, 0, 0), 1f).SetDelay(_delay);
				_delay++;
				if (i == (m_medalcount - 1))
				{
					LastFadeCompleate ();
				}
			}	
		}
	}

	void AnimateRewardCount()
    {
         // Counts the star reward up from 0 over 0.7 seconds, then starts the score counter at the
         // same time.
         DOVirtual.Float (0, (float)m_starRewardCount, 0.7f, RewardTweenUpdate);
		AnimateScoreTweenCount ();
    }

	/// <summary>
	/// Truncates the tweened value and formats with group separators, e.g. 1234.6 shows as "+1,234"
	/// in cultures that use commas.
	/// </summary>
	void RewardTweenUpdate(float val) {
        int displayVal = (int)val;
        m_rewardCount.text = "+" + displayVal.ToString("n0");
    }

	void AnimateScoreTweenCount()
    {
		DOVirtual.Float (0, (float)m_score, 0.7f, ScoreTweenUpdate);
    }

	void ScoreTweenUpdate(float val) {
		int displayVal = (int)val;
        m_scoreCount.text = displayVal.ToString("n0");
    }

	/// <summary>
	/// Shows medals only up to the earned count; earned ones start at alpha 0 and scale 10 so
	/// MedalFallAnimation can shrink them to 1 while fading them in.
	/// </summary>
	void updateMedals(){
		for(int i = 0; i < 3; i++){
			m_medalSprite [i].gameObject.SetActive ((i < m_medalcount) ? true : false);
			m_medalSprite [i].color = new Color (1,1,1,0);
			m_medalSprite [i].transform.localScale = new Vector3 (10, 10, 10);
		}
	}

	void ScaleItemsToZero()
    {
        for (int i = 0; i < m_medalSprite.Length; i++)
        {
            m_medalSprite[i].transform.localScale = Vector3.zero;
            m_medalCropedImage[i].color = new Color(1, 1, 1, 0);
        }
        m_medalPanel.localScale = Vector3.zero;
        m_buttonContinue.localScale = Vector3.zero;
    }

	void PlayParticleSyatem()
    {
		m_mainStar.SetActive (true);
		StartMainStarAnimation ();
		m_levelUpStarsEffect.gameObject.SetActive (true);
        m_levelUpStarsEffect.Play();
    }

	/// <summary>
	/// Kills running scale tweens first so restarting does not stack loops; the star then pulses
	/// between scale 70 (over 1 second) and 75 (over 0.5 seconds) indefinitely through paired
	/// OnComplete callbacks.
	/// </summary>
	void StartMainStarAnimation()
	{
		m_mainStar.transform.DOKill (false);
		DecreaseMainStarSize ();
	}

	void IncreaseMainStarSize()
	{
		m_mainStar.transform.DOScale(75,0.5f).OnComplete(DecreaseMainStarSize);
	}

	void DecreaseMainStarSize()
	{
		m_mainStar.transform.DOScale(70,1f).OnComplete(IncreaseMainStarSize);
	}

    void StopParticleSyatem()
    {
		m_mainStar.SetActive (false);
        m_levelUpStarsEffect.Stop();
        m_levelUpStarsEffect.gameObject.SetActive (false);

        for (int i = 0; i < 3; i++)
        {
            m_medalStarsParticals[i].Stop();
            m_medalStarsParticals[i].gameObject.SetActive(false);
        }
    }

	/// <summary>
	/// Resets the click flags so continue stays blocked until the entry animation completes, clears
	/// this level's balancing failed-attempt count, records it as the last completed level and then
	/// initializes the screen before the base entry handling.
	/// </summary>
	public override void OnDialogueEntryAnimationStarted ()
	{
        EnableHighScoreLoading(false);
        continueClicked = false;
        m_isSafeToClickContinue = false;
        RYAdsManager.SharedInstance ().ResetPerDayLimits ();
        RYAdsManager.SharedInstance ().loadInterestitialAds ();
        RYUserInterfaceManager.SharedInstance().mTutorials.CloseTutorials ();
        RYUserConfigManager.SharedInstance().setBalancingFailedAttemptsCountForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL, 0);
        RYRemyExtraDataHolderManager.SharedInstance().LAST_LEVEL_COMPLETED = RYGamePlayer.SharedInstance().CURRENT_LEVEL;
        InitializeScreen ();
		base.OnDialogueEntryAnimationStarted ();
    }

	/// <summary>
	/// Low-end devices skip the rocket effect. The tint fades to 127/255, about half alpha, and
	/// continue becomes clickable only after the base handler runs.
	/// </summary>
	public override void OnDialogueEntryAnimationCompleted()
	{
        m_rocketEffect.gameObject.SetActive(true);
        if (RYUtilities.IS_LOW_END)
        {
            m_rocketEffect.gameObject.SetActive(false);
        }
        else
        {
            StartCoroutine(StartRocketBlast());
        }
		if(m_canShowLeaderBoard)
			InitializeHighScore ();

        mPanelTint.DOFade(127.0f/255, 0.2f);
		base.OnDialogueEntryAnimationCompleted();
        m_isSafeToClickContinue = true;
    }

	public override void OnDialogueExitAnimationStarted()
    {
        mRecipeSpine.gameObject.SetActive(false);
        m_rocketEffect.gameObject.SetActive(false);
        base.OnDialogueExitAnimationStarted();
    }

	/// <summary>
	/// Cells are destroyed on exit so the next showing starts from an empty list.
	/// </summary>
	public override void OnDialogueExitAnimationCompleted()
    {
        m_rocketEffect.gameObject.SetActive(false);
        ClearAllFriendsCell();
		base.OnDialogueExitAnimationCompleted();
	}

    bool continueClicked;
    bool m_isSafeToClickContinue;

    /// <summary>
    /// Ignored while a loader is active or before the entry animation completes; the flag is
    /// cleared right away so repeated taps do nothing. Leaves in one of three ways: back to the
    /// level map through a splash (already played next level, a replay, or unlocked chef id 202),
    /// the new-chef screen for any other unlocked chef, or directly to the special event screen or
    /// level map.
    /// </summary>
    public void OnClickContinue()
    {
        if (!m_isLoadingEnabled && m_isSafeToClickContinue)
        {
            mRecipeSpine.gameObject.SetActive(false);
            m_rocketEffect.gameObject.SetActive(false);
            continueClicked = true;
            m_isSafeToClickContinue = false;
            m_rocketEffect.gameObject.SetActive(false);
            for (int i = 0; i < m_medalStarsParticals.Length; i++)
            {
                m_medalStarsParticals[i].gameObject.SetActive(false);
            }
            mEventBlockerBg.gameObject.SetActive(true);
            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01);
            StopParticleSyatem ();
            int newProgress = 0;
            // Special event progress is compared in the same 10000-offset numbering as
            // CURRENT_LEVEL.
            if (RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN)
            {
                newProgress = 10000 + RYUserConfigManager.SharedInstance().LevelProgress.Count;
            }
            else
            {
                newProgress = RYUserConfigManager.SharedInstance().LevelProgress.Count;
            }

            // True only when the just-finished level is the latest progressed level and was
            // completed for the first time; then the level cell animates and chefs available at
            // this level are saved for display. The seasonal chef, if any, overwrites the
            // "chef_special_unlocked" value written in the loop.
            if (RYGamePlayer.SharedInstance().CURRENT_LEVEL == newProgress && RYUserConfigManager.SharedInstance().getReplayCount(RYGamePlayer.SharedInstance().CURRENT_LEVEL) == 1)
            {
                if (!RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN)
                {
                    RYUserConfigManager.SharedInstance().setAnimateLevelCell(true);
                    RYRemyExtraDataHolderManager.SharedInstance().NEW_BOOSTER_CLAIM = true;
                }

                List<int> chefsID = RYChefDetailManager.SharedInstance().GetChefAvailableForPurchaseByLevel(newProgress);
                for (int i = 0; i < chefsID.Count; i++)
                {
                    RYUserConfigManager.SharedInstance().SaveChefForLaunchDisplay(chefsID[i], false);
                    PlayerPrefs.SetInt("chef_special_unlocked", chefsID[i]);
                }

                int chef = RYChefDetailManager.SharedInstance().GetSeasonalChefAvailableForPurchaseByLevel(newProgress);
                if (chef != -1)
                {
                    PlayerPrefs.SetInt("chef_special_unlocked", chef);
                }
            }
            else
            {
                RYUserConfigManager.SharedInstance().setAnimateLevelCell(false);
            }
            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01);
            
            // A new chef is looked up only on a first completion whose next level has not been
            // played yet.
            bool isLevelAlreadyPlayed = RYUserConfigManager.SharedInstance().hasAlreadyPlayedLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL + 1);
            int replayCountOld = RYUserConfigManager.SharedInstance().getReplayCount(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
            int newChefUnLocked = -1;

            if (!isLevelAlreadyPlayed && replayCountOld == 1)
            {
                newChefUnLocked = RYChefDetailManager.SharedInstance().GetUnlcokedChefUnlockedAtLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
            }

            if (isLevelAlreadyPlayed || replayCountOld != 1 || newChefUnLocked == 202)
            {
                RYGamePlayer.SharedInstance().SetShowLoadingPrecentage(false);
                RYUserInterfaceManager.SharedInstance().SetCommonSplashActive(true);
                // The 0.2-second Z move to the current position is only a timer; when it ends, the
                // popup is hidden and scaled to zero, the game scene reset, and the switch to the
                // level map begins.
                transform.DOLocalMoveZ(transform.position.z, 0.2f)
                            .OnComplete(() =>
                {
                    mCanvasGroup.alpha = 0;
                    GameSceneManager.SharedInstance().ResetGameScene(false);
                    RYUserInterfaceManager.SharedInstance().SetCommonSplashActive(true);
                    this.transform.localScale = Vector3.zero;
                    StartCoroutine(SwitchToLevelMap());
                });
            }
            else if (newChefUnLocked != -1)
            {
                GameSceneManager.SharedInstance().ResetGameScene(false);

                RYRemyExtraDataHolderManager.SharedInstance().CONTINUE_BUTTON_NOT_REQUIRED = false;
                RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.NewChefOpenScreen, newChefUnLocked);
                RYAnalyticsEventManager.SharedInstance().ChefUnlocked(newChefUnLocked, "normal");
            }
            else
            {
                RYGamePlayer.SharedInstance().SetShowLoadingPrecentage(false);
                RYUserInterfaceManager.SharedInstance().SetCommonSplashActive(true);
                GameSceneManager.SharedInstance().ResetGameScene(false);

                if (RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN)
                {
                    RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.SpecialEventScreen);
                }
                else
                {
                    StartCoroutine(SwitchToLevelMap());
                }
            }
        }
        // Runs on every call, including ignored ones, so any tap here clears queued sound effects.
        RYSoundManager.SharedInstance().CleareAllSFX();
    }
	
	/// <summary>
	/// Every 20th level unlocks a new world: 40 gives true, 41 false.
	/// </summary>
	private bool isNewWorldUnlockLevel()
    {
		bool isNewWorldUnlock = false;
		int reminder = RYGamePlayer.SharedInstance().CURRENT_LEVEL % 20;
		if (reminder == 0) {
			isNewWorldUnlock = true;
		}
		return isNewWorldUnlock;
	}

	/// <summary>
	/// Returns null unless the level cell should animate; otherwise the map gets a "newWorldUnlock"
	/// flag on every 20th level or an "Ads_Display" flag on other levels.
	/// </summary>
	private object SetLevelMapData()
    {
        object _dataToReturn = null;
		if(RYUserConfigManager.SharedInstance().animateLevelCell()){
			if (isNewWorldUnlockLevel()) {
				Dictionary<string, object> _newUnLockedWorldLevel = new Dictionary<string, object>();
				_newUnLockedWorldLevel["newWorldUnlock"] = 1;
				UserInterfaceCommunicationData _newWorldUnLockedDataToSend = new UserInterfaceCommunicationData(UI_STATE, AlertStatus.eNuetral, _newUnLockedWorldLevel);
                _dataToReturn = _newWorldUnLockedDataToSend;
			}
			else{
				Dictionary<string, object> _whatIsNewData = new Dictionary<string, object>();
				_whatIsNewData["Ads_Display"] = 1;
				UserInterfaceCommunicationData _dataToSend = new UserInterfaceCommunicationData(UI_STATE, AlertStatus.eNuetral, _whatIsNewData);
                _dataToReturn = _dataToSend;
            }
		}
        return _dataToReturn;
    }

	/// <summary>
	/// Waits a frame, and for the level map also the end of that frame, before building the map
	/// data and switching screens.
	/// </summary>
	private IEnumerator SwitchToLevelMap(){
		yield return null;
		
		if (RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN) 
        {
			RYUserInterfaceManager.SharedInstance().DisplayUserInterface (UserInterfaceStates.SpecialEventScreen);
		}
        else
        {
            yield return new WaitForEndOfFrame();
            object _dataToSend = SetLevelMapData();
            RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.LevelMap, _dataToSend);
        }
        yield return null;
	}

	/// <summary>
	/// Starts the loader, which blocks other clicks, and opens the Facebook login screen;
	/// OnPopUpClosed turns the loader off again.
	/// </summary>
	public void OnClickFacebookLogin()
    {
		if (!m_isLoadingEnabled) {
			EnableLoading (true);
			RYUserInterfaceManager.SharedInstance ().DisplayUserInterface (UserInterfaceStates.FBLoginLevelMap, 1);
		}
	}

	/// <summary>
	/// A "fbLoginClose" value of 1 means login finished, so the login button is hidden and the
	/// leaderboard loaded. Any loader left on is cleared whatever the popup returned.
	/// </summary>
	public override void OnPopUpClosed(UserInterfaceCommunicationData inData)
    {
		base.OnPopUpClosed (inData);
		if (inData != null && inData.mOtherData != null) {
			Dictionary<string, object> _data = inData.mOtherData as Dictionary<string, object>;
			if(_data.ContainsKey("fbLoginClose"))
			{
				int _val = Convert.ToInt32 (_data ["fbLoginClose"]);
				if(_val == 1){
					m_loginButton.SetActive (false);
					InitializeHighScore ();
				}
			}
		}
        if (m_isLoadingEnabled)
        {
            EnableLoading(false);
        }
	}

	/// <summary>
	/// Checks connectivity before opening the Facebook invite flow; the loader stays on until the
	/// invite result or the no-network dialogue, and only a successful invite is logged.
	/// </summary>
	public void OnClickFBInviteButton()
    {
		if (!m_isLoadingEnabled) {
			EnableLoading (true);
			StartCoroutine (RYServerInterface.SharedInstance ().CheckForInternet ((isNetworkAvailable) =>
				{
					if(isNetworkAvailable)
					{
						RYFacebookManager.SharedInstance().InviteFriends((responce, invite_count) =>
							{
								EnableLoading (false);
								if(responce)
								{
									RYAnalyticsEventManager.SharedInstance().FacebookInvite();
								}
							});
					}
					else
					{
						EnableLoading (false);
						displayNoNetworkDialogue ();
					}
				}));
		}
	}

	/// <summary>
	/// Swaps the invite button contents for spinning loaders and sets the shared busy flag. Tweens
	/// are killed before any new spin starts, so repeated calls never stack rotations; each spin
	/// turns -360 degrees relative per second, looping forever.
	/// </summary>
	private void EnableLoading(bool enable){
		m_isLoadingEnabled = enable;
		m_loadingObjOuter.SetActive (enable);
		m_loadingObjInner.SetActive (enable);
		m_inviteContentOuter.SetActive (!enable);
		m_inviteContentInner.SetActive (!enable);
		m_loadingObjOuter.transform.DOKill (false);
		m_loadingObjInner.transform.DOKill (false);
		if (enable) {
			m_loadingObjOuter.transform.DORotate (new Vector3 (0f, 0f, -360), 1f).SetRelative().SetLoops(-1);
			m_loadingObjInner.transform.DORotate (new Vector3 (0f, 0f, -360), 1f).SetRelative().SetLoops(-1);
		}
	}

	/// <summary>
	/// Same pattern for the share button, but it does nothing, including leaving the busy flag
	/// untouched, when either share object is not assigned.
	/// </summary>
	private void EnableShareLoading(bool enable){
        if (m_shareButtonContents != null && m_shareButtonLoading != null)
        {
            m_isLoadingEnabled = enable;
            m_shareButtonLoading.SetActive(enable);
            m_shareButtonContents.SetActive(!enable);
            m_shareButtonLoading.transform.DOKill(false);
            if (enable)
            {
                m_shareButtonLoading.transform.DORotate(new Vector3(0f, 0f, -360), 1f).SetRelative().SetLoops(-1);
            }
        }
	}

    /// <summary>
    /// The back button behaves exactly like continue, with the same gating.
    /// </summary>
    public override void OnBackButtonClick()
    {
        OnClickContinue();
    }

	/// <summary>
	/// The title and description values are localization keys for the simple dialogue.
	/// </summary>
	private void displayNoNetworkDialogue(){
		Dictionary<string, object> _noNetworkDialogue = new Dictionary<string, object>();
		_noNetworkDialogue ["alert_type"] = SimpleAlertTypes.eNoNetwork;
		_noNetworkDialogue ["title"] = "no_network_title";
		_noNetworkDialogue ["desc"] = "no_network_desc";
		RYUserInterfaceManager.SharedInstance().mSimpleDialogue.DisplaySimpleDialogue(_noNetworkDialogue);
	}

    /// <summary>
    /// Decides whether the goal character animation shows. It is hidden on low-end or
    /// small-resolution devices. A hidden-object goal makes it slide across the top on a repeating
    /// 10-second pass with "animation"; otherwise a cookie context goal shows it enlarged at the
    /// center top with "cookie_collected". Any other case hides it.
    /// </summary>
    private void AssignGoalContextSpine()
    {
        mRecipeSpine.gameObject.SetActive(false);
        bool isHiddenObjecGoal = false;
        bool isFirstTime = false;
        bool animateNewRecipe = false;
        bool isOnGrid = !RYUtilities.IS_LOW_END && RYUtilities.DEVICE_RESOLUTION == DeviceResolution.eSmallResolution;

        if (RYUtilities.IS_LOW_END || isOnGrid)
        {
            m_taskContextSpine.gameObject.SetActive(false);
        }
        else
        {
            string animName = null;
            List<GoalDetail> _targetGoals = RYGamePlayer.SharedInstance().TARGET_GOALS;
            if (_targetGoals != null)
            {
                for (int i = 0; i < _targetGoals.Count; i++)
                {
                    if (_targetGoals[i].GOAL_TYPE == GoalType.eHiddenObject)
                    {
                        isHiddenObjecGoal = true;
                        isFirstTime = false;
                        animateNewRecipe = false;
                        animName = "animation";
                        break;
                    }
                    else if (_targetGoals[i].GOAL_TYPE == GoalType.eRecipe && RYConfigManager.SharedInstance().IsJournalEnabled() && RYJournalManager.SharedInstance().CanShowJournal())
                    {
                        animateNewRecipe = RYJournalManager.SharedInstance().NEW_DISH_AVAILABLE;
                    }
                }
            }
						
			// Reset after the loop, so later steps always run with the new-recipe option off.
			animateNewRecipe = false;

			if(!isHiddenObjecGoal)
			{
                ContextGoalType _contextGoalType = RYGridConfigManger.Instance().GetContextGoalType();
                if (_contextGoalType == ContextGoalType.eCookies)
                {
                    isHiddenObjecGoal = true;
                    isFirstTime = true;
                    animName = "cookie_collected";
                }
            }

            if (isHiddenObjecGoal)
            {
                if (!isFirstTime)
                {
					m_taskContextSpine.transform.DOKill (false);
					m_taskContextSpine.transform.localPosition = new Vector3(-750,560,0);
					m_taskContextSpine.transform.DOLocalMoveX(1000,10).OnComplete(OnTaskContextMoveCompleted);
					m_taskContextSpine.transform.localScale = new Vector3(1,1,1);
                }
				else if(animateNewRecipe)
				{
					m_taskContextSpine.transform.localScale = new Vector3(0.45f, 0.45f, 0.45f);
					m_taskContextSpine.transform.localPosition = new Vector3(-229, 561, 0);
				}
                else
                {
                    m_taskContextSpine.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    m_taskContextSpine.transform.localPosition = new Vector3(0, 561, 0);
                }
                // Activated before assigning properties, then disabled and re-enabled so the
                // object's enable handling runs again with the new properties in place.
                m_taskContextSpine.gameObject.SetActive(true);
                m_taskContextSpine.AssignContextGoalUIProperties(isFirstTime, animateNewRecipe);
                m_taskContextSpine.gameObject.SetActive(false);
                m_taskContextSpine.gameObject.SetActive(true);

                UpdateRecipe(animateNewRecipe);

                if (animName != null)
                {
                    m_taskContextSpine.PlayAnimation(animName);
                }
            }
            else
            {
                m_taskContextSpine.gameObject.SetActive(false);
            }
        }
    }

    private void OnTaskContextMoveCompleted()
    {
        StartCoroutine(StartTaskMoveWithDelay());
    }

    /// <summary>
    /// Waits the shared 1.5-second delay, then restarts the slide from x -750 toward 1000 over 10
    /// seconds; OnTaskContextMoveCompleted chains the next pass, making it repeat.
    /// </summary>
    private IEnumerator StartTaskMoveWithDelay()
    {
        yield return RYConstants.kOnePointFiveSeconds;
        m_taskContextSpine.transform.DOKill(false);
        m_taskContextSpine.transform.localPosition = new Vector3(-750, 560, 0);
        m_taskContextSpine.transform.DOLocalMoveX(1000, 10).OnComplete(OnTaskContextMoveCompleted);
        m_taskContextSpine.transform.localScale = new Vector3(1, 1, 1);
    }

	/// <summary>
	/// Shows the recipe animation only when requested and a new recipe id is set; -1 means none, so
	/// the recipe object is hidden.
	/// </summary>
	private void UpdateRecipe(bool vl)
    {
        if (vl)
        {
            if (RYGamePlayer.SharedInstance().NEW_RECIPE_ID != -1)
            {
                mRecipeSpine.gameObject.SetActive(true);
                RecipeType recipeType = (RecipeType)Convert.ToInt32(RYRecipeDetailManager.SharedInstance().GetRecipeDataFromParam(RYGamePlayer.SharedInstance().NEW_RECIPE_ID, RecipeParam.eRecipeType));
                string recipeSkinName = RYRecipeDetailManager.SharedInstance().GetRecipeDataFromParam(RYGamePlayer.SharedInstance().NEW_RECIPE_ID, RecipeParam.eRecipeSkinName).ToString();
                mRecipeSpine.AssignRecipeProperties(recipeType, RYGamePlayer.SharedInstance().NEW_RECIPE_ID);
                mRecipeSpine.ChangeRecipeSkin(recipeSkinName);
                mRecipeSpine.PlayRecipeAnimation(RecipeAnimationStatus.eRecipeIdle, true, 1, true);
            }
            else
            {
                mRecipeSpine.gameObject.SetActive(false);
            }
        }
        else
        {
            mRecipeSpine.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Each frame, hides the rocket effect while another screen is current or no screen is, since
    /// the rocket coroutine keeps re-enabling it.
    /// </summary>
    private void Update()
    {
        if (gameObject.activeSelf && RYUserInterfaceManager.SharedInstance() != null)
        {
            if (RYUserInterfaceManager.SharedInstance().CURRENT_UI != null)
            {
                if (RYUserInterfaceManager.SharedInstance().CURRENT_UI.UI_STATE != UserInterfaceStates.LevelComplete)
                {
                    m_rocketEffect.gameObject.SetActive(false);
                }
                else
                {
                }
            }
            else
            {
                m_rocketEffect.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows or hides the leaderboard spinner; tweens are killed first so turning it on twice does
    /// not double the rotation speed.
    /// </summary>
    private void EnableHighScoreLoading(bool isEnable)
    {
        m_highScoreloading.gameObject.SetActive(isEnable);
        m_highScoreloading.transform.DOKill(false);
        if (isEnable)
        {
            m_highScoreloading.transform.DORotate(new Vector3(0f, 0f, -360), 1f).SetRelative().SetLoops(-1);
        }
    }
}
