/*
 * Keeps the player's saved state as JSON-shaped dictionaries that are loaded from named files
 * under the persistent data path when the singleton is first built, and written back by the Save
 * and Sync methods. The state is split across several stores: general user details, "crucial"
 * balances and chef data, achievements, per-level scores, session minutes with DDA offsets,
 * per-level play data, and special-event copies that many methods use instead whenever
 * RYSpecialEventManager reports the special event screen. Many setters only change the in-memory
 * dictionaries, so the change survives a restart only after a later SaveUpdatedUserData,
 * SaveSessionData or SaveLevelProgress call with writeToFile set. The class also scores the player
 * for churn, skill, addiction, spending and booster hoarding, and applyDDA turns the
 * highest-priority result into per-level max-attempt offsets that getDDAOffsetForMaxAttempts hands
 * back later.
 */
using UnityEngine;
using Remy;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Remy.UserInterface;
using MiniJSON;
using UnityEngine.Purchasing;
using System.Linq;

public class RYUserConfigManager
{
	/// <summary>
	/// Keys under which values are stored in the persisted dictionaries. Changing a string here
	/// leaves data already saved on devices under the old key, where no method of this class reads
	/// it any more.
	/// </summary>
	private const string kChefUpgradeKey = "chef_upgrades";
	private const string kChefPurchaseKey = "chef_purchase";
	private const string kUserCreditBalanceKey = "credit_balance";
	private const string kUserVirtualItemBalanceKey = "virtual_item_balance";
	private const string kAchivementProgress = "achievement_progress";
	private const string kUserVirtualItemUsedKey = "virtual_item_used";
	private const string kUserTutorialProgressKey = "tutorial_progress";

	/// <summary>
	/// Field names inside a single level's entry, both in level progress ("level_N" → {score,
	/// replay_count, badgeCount, skill}) and in the LEVELS map of user details ("level_N" →
	/// {failed, near-failed, balancing attempts, cat, tutorial_complete}).
	/// </summary>
	private const string kReplayCount = "replay_count";
	private const string kFailedAttempts = "level_failed_attempts";
	private const string kNearFailedAttempts = "level_near_failed_attempts";
	private const string kFailedAttemptsBalancing = "level_failed_attempts_for_balancing";
	private const string kSkillCardTutLeo = "skill_cards_tut_leo";
	private const string kSkillCardTutBob = "skill_cards_tut_bob";
	private const string kSpecialEventTimeCount = "special_event_time_count";

	private const string kScore = "score";
	private const string kBadgeCount = "badgeCount";
	/// <summary>
	/// kLevels is the user-details key of the per-level attempt map, and kLevelNo plus a level
	/// number (for example "level_7") matches the "level_{0}" format the level progress methods
	/// build with string.Format, so both stores share the same level keys.
	/// </summary>
	private const string kLevels = "LEVELS";
	private const string kLevelNo = "level_";

	private const string kChefLaunchDisplay = "chef_launch";
	private const string kSpinWheelState = "spin_wheel_state";
	private const string kSpinCount = "spin_count";
	/// <summary>
	/// Public, so code outside this class can read or write the same entries through the
	/// UserDetails dictionary.
	/// </summary>
	public const string kFirstPurchaseID = "first_purchase_id";
	public const string kLevelNumberWithFirstRank = "level_number_with_first_rank";
	private const string kStopButtonTapCount="stop_button_count";
	private const string kFreeSpinCount="free_spin_count";
	private const string kGoldStopButtonTapCount = "stop_gold_button_count";
	private const string kTotalSpinCount = "total_spin_count";
	private const string kTotalWinStreak = "total_win_streak";
	private const string kFirstTappedDate = "first_tap_dates";
	private const string kJackpotFlag = "jackpot_Flag";
	private const string kNoOfDays = "no_Of_days";
	private const string kTimeCount = "time_count";
	private const string kItemNumber = "item_number";
	private const string kButtonTap = "button_Tap";
	private const string kSessionDetails = "session_details";
	private const string kDDAAttemptsDetails = "dda_attempts";
	private const string kCreditedGoldThroughLogicKey = "gold_credit_balance";
	private const string kCreditedStarThroughLogicKey = "star_credit_balance";
	private const string kChefJournalDay = "chef_journal_day";
	private const string kChefJournalStar = "chef_journal_star";
	private const string kChefJournalOpen = "chef_journal_open";
	private const string kSessionEndTime = "session_end_time";
	private const string kNoMoreLivesPurchased = "no_more_lives_purchased_count";
	private const string kPayerStatus = "payer_status";
	private const string kIAPCostStatus = "iap_cost_status";
	private const string kIAPCountStatus = "iap_count_status";
	private const string kMagicWandTutShown = "magicwand_tut_status";
	private const string kSubscriptionInfoDetail = "subscription_info_detail";
	private const string kSubscriptionPackIdsCount = "subscription_packid_count";
	private const string kSubscriptionAndroidRecipt = "subscription_android_recipt";
	private const string kSocialActivity = "social_activity";
	private const string kGoldSinkLocation = "gold_sink_location";
	private const string kRalvevioChefPurchase = "ralvevio_chef_purchase";
	private const string kUserAttributionStatus = "attribution_status";
	private const string kSpecialEventOverdctn = "special_event_over_dctn";
	private const string kHeartCounts = "heart_counts";
	private const string kRequestedUserList = "gift_requested_list";
	private const string kChefDisplayList = "chef_display_list";
	private const string kABTesting = "abtest_config";
	// The set of saved progresses that contains the least size
    private Dictionary<string, object> mLevelProgress;
	/// <summary>
	/// Holds chef upgrades, chef purchases, currency balances and virtual item balances. It is
	/// written to "crucial_user_progress" by SaveUpdatedCrucialUserProgress and replaced wholesale
	/// by SyncCrucialUserProgress.
	/// </summary>
	private Dictionary<string, object> mCrucialUserProgress;
	/// <summary>
	/// Written to and read from "achievement_progresss" (with three s); the constructor and both
	/// save paths must keep using that exact spelling.
	/// </summary>
	private Dictionary<string, object> mAchievementProgress;
	/// <summary>
	/// Per-level play statistics (attempts, purchased move packs, in-game booster use). The
	/// constructor does not replace a null load result here, so writeUserPlayDataToFile and
	/// GetSpendingsOfLevel check for null before use.
	/// </summary>
	private Dictionary < string, object > mUserPlayData = new Dictionary < string, object > ();
    // User Session Data
    private Dictionary<string, object> mUserSessionData;
    // The Singleton Reference
    private static RYUserConfigManager mGlobalRef = null;

	/// <summary>
	/// Main general-purpose store, written to "user_details" by SaveUpdatedUserData. SyncUserData
	/// swaps in a new dictionary, so callers must not cache the old reference.
	/// </summary>
	private Dictionary<string, object> mUserDetails;
	/// <summary>
	/// Special event counterpart of mLevelProgress with the same "level_N" entry layout; it is used
	/// whenever the special event screen is active.
	/// </summary>
	private Dictionary<string, object> m_specialEventLevelProgress;
	/// <summary>
	/// Special event counterpart of mUserDetails for attempt counts, chef upgrades and the event
	/// timer; written to "special_event_user_details".
	/// </summary>
	private Dictionary<string, object> m_SpecialEventUserDetails;
	private Dictionary<string, object> m_simpleUIVrsnUpgradeDctn;
	private bool m_versionUpgradeDisplayed;
	private bool m_versionUpgradeSucess;
	/// <summary>
	/// Counts AddGamePlayThrough calls during this run only; it is not saved, so the limit of 100
	/// starts again on each launch.
	/// </summary>
	private int m_actionCounts;
	/// <summary>
	/// Together with mLevelAffectedCount this marks the window of levels the last applied DDA
	/// strategy covers, starting at this level. Both zero means no window is open;
	/// CheckDDAFactorConsidered resets them when the window ends.
	/// </summary>
	private int mLevelDDAEffectStart;
	private int mLevelAffectedCount;
	/// <summary>
	/// Read by GetInAppPurchaseEquivalentDDAFactor; CheckDDAFactorConsidered clears it when a
	/// window driven by the in-app purchase factor ends.
	/// </summary>
	private bool mInAppPurchaseEffect;
	private Remy.ChurnType mPlayerChurnType;
	/// <summary>
	/// When set, GetChurningEquivalentDDAFactor reports no churn factor. CheckDDAFactorConsidered
	/// sets it after a churn-driven window ends.
	/// </summary>
	private bool mIsIgnoreChurning;
	private Remy.PlayerSkillLevel mPlayerSkillLevel;
	private Remy.AddictionType mPlayerAddictionType;
	/// <summary>
	/// When set, GetAddictionEquivalentDDAFactor reports no addiction factor. GetAddictionType and
	/// CheckDDAFactorConsidered set it.
	/// </summary>
	private bool mIsIgnoreAddiction;
	private Remy.SpendingType mPlayerSpendingType;
	private Remy.BoosterAccumulatorType mPlayerBoosterAccumulatorType;
	/// <summary>
	/// Factor chosen by the most recent applyDDA. applyDDA compares the next candidate with it by
	/// enum value to decide whether an open window is kept.
	/// </summary>
	private Remy.DDAFactors mPlayerDDAFactor;
	private TimeSpan m_freeChefBoxRemainingTime;
	private DateTime m_freeChefBoxOpeningTime;

#region Methods
	// Private Constructor using this....
	private RYUserConfigManager ()
	{
		// Each store is read from its own file and cast with as, so an unreadable file, or JSON
		// whose root is not an object, leaves the field null. The null checks further down replace
		// null with an empty dictionary for every store except the play data.
		m_specialEventLevelProgress = new Dictionary<string, object>();
		m_specialEventLevelProgress = Json.Deserialize(RYUtilities.LoadFromFile("special_event_level_progress")) as Dictionary <string, object> ;
		mUserSessionData = new Dictionary<string, object>();
		mUserSessionData = Json.Deserialize(RYUtilities.LoadFromFile("user_session_data")) as Dictionary <string, object> ;
		mUserPlayData = new Dictionary<string, object>();
		mUserPlayData = Json.Deserialize(RYUtilities.LoadFromFile("userPlayData")) as Dictionary <string, object> ;

		// Fills m_SpecialEventUserDetails only if it is still null, falling back to an empty
		// dictionary, so later special-event lookups can call ContainsKey directly.
		LoadSpecialEventUserDetail ();

		mCrucialUserProgress = MiniJSON.Json.Deserialize(RYUtilities.LoadFromFile("crucial_user_progress")) as Dictionary<string,object>;
		if (mCrucialUserProgress == null) {
			mCrucialUserProgress = new Dictionary<string, object>();
		}
        mUserDetails = Json.Deserialize(RYUtilities.LoadFromFile("user_details")) as Dictionary <string, object> ;
		if (mUserDetails == null) {
			mUserDetails = new Dictionary<string,object>();
		}

		mAchievementProgress = MiniJSON.Json.Deserialize(RYUtilities.LoadFromFile("achievement_progresss")) as Dictionary <string, object> ;
		if (mAchievementProgress == null) {
			mAchievementProgress = new Dictionary<string, object>();
		}

		// Must run after user details, crucial progress and achievements are loaded. It moves
		// legacy entries out of user details into crucial progress, then lifts any achievement
		// entry out of crucial progress into mAchievementProgress.
		PerformDataSplitInUserDetailForOldUsers ();

		mLevelProgress = new Dictionary<string, object>();
		// current_level in PlayerPrefs mirrors how many level entries are saved. For example,
		// entries level_1 through level_12 give 12. SaveLevelProgress and SyncLevelData refresh it
		// the same way.
		mLevelProgress = Json.Deserialize(RYUtilities.LoadFromFile("level_progress")) as Dictionary <string, object>;
		if (mLevelProgress != null) {
			PlayerPrefs.SetInt ("current_level", mLevelProgress.Count);
		}
		if (mLevelProgress == null) {
			mLevelProgress = new Dictionary<string, object>();
		}
		if (m_specialEventLevelProgress == null) {
			m_specialEventLevelProgress = new Dictionary<string, object>();
		}
        if (mUserSessionData == null)
        {
            mUserSessionData = new Dictionary<string, object>();
        }
        // Seeding these keys with null makes ContainsKey succeed later, so readers go straight to
        // an as-cast that yields null, and then substitute an empty dictionary.
        // GetChefPurchasedChefData returns that null as it is when no purchase has been recorded
        // yet.
        if (!mCrucialUserProgress.ContainsKey(kChefUpgradeKey))
        {
            mCrucialUserProgress.Add(kChefUpgradeKey, null);
        }
		if (!mCrucialUserProgress.ContainsKey(kChefPurchaseKey))
		{
			mCrucialUserProgress.Add(kChefPurchaseKey, null);
		}
		if (!mCrucialUserProgress.ContainsKey(kUserCreditBalanceKey))
		{
			mCrucialUserProgress.Add(kUserCreditBalanceKey, null);
		}
		if (!mUserDetails.ContainsKey(kUserVirtualItemUsedKey))
		{
			mUserDetails.Add(kUserVirtualItemUsedKey, null);
		}
		// The skill card tutorial flags start at 0; CanShowChefBox and CanShowChefBoxLevelMap only
		// open once the relevant flag has been saved as 1.
		if (!mUserDetails.ContainsKey(kSkillCardTutLeo))
		{
			mUserDetails.Add(kSkillCardTutLeo, 0);
		}
		if (!mUserDetails.ContainsKey(kSkillCardTutBob))
		{
			mUserDetails.Add(kSkillCardTutBob, 0);
		}
		if (!mUserDetails.ContainsKey("annoucement_info")) {
			mUserDetails.Add("annoucement_info", null);
		}
        if (!mUserDetails.ContainsKey("inGameBoosterBalance"))
        {
            mUserDetails.Add("inGameBoosterBalance", null);
        }
        // isPayGateUnlocked and saveUnlockedPayGate expect a list here, so both a missing key and
        // a stored null are turned into an empty list.
        if (!mUserDetails.ContainsKey("paygates"))
        {
            mUserDetails.Add("paygates", new List<object>());
        }
        else if(mUserDetails["paygates"] == null)
        {
            mUserDetails["paygates"] = new List<object>();
        }
	}

	// Returns the singleton Reference
	public static RYUserConfigManager SharedInstance ()
	{
		// Built lazily on the first call. That call runs the constructor and so reads every save
		// file; every later call returns the same instance.
		if (mGlobalRef == null) {
			mGlobalRef = new RYUserConfigManager ();
		}
		
		return mGlobalRef;
	}
	
	// Toggle a in-app purchase is used
	public bool IN_APP_PURCHASE 
	{ 
		// Enables the in-app purchase DDA factor when the DDA config also allows it;
		// CheckDDAFactorConsidered turns it off again.
		get { return mInAppPurchaseEffect; }
		set { mInAppPurchaseEffect = value; }
	} 

	public Remy.ChurnType USER_CHURN_TYPE 
	{
		// The profile properties below hold whatever applyDDA last computed, or each enum's
		// default value before the first applyDDA call.
		get { return mPlayerChurnType; }
	}

	public Remy.PlayerSkillLevel USER_SKILL_LEVEL 
	{
		get { return mPlayerSkillLevel; }
	}

	public Remy.AddictionType USER_ADDICTION_TYPE 
	{
		get { return mPlayerAddictionType; }
		set { mPlayerAddictionType = value; }
	}

	public Remy.SpendingType USER_SPENDING_TYPE 
	{
		get { return mPlayerSpendingType; }
	}

	public Remy.BoosterAccumulatorType USER_BOOSTER_ACCUMULATOR_TYPE 
	{
		get { return mPlayerBoosterAccumulatorType; }
	}

	public Remy.DDAFactors USER_DDA_FACTOR 
	{
		get { return mPlayerDDAFactor; }
	}

	public Dictionary < string, object > UserDetails
	{
		// Returns the live dictionary, so edits made through it go straight into the store that
		// SaveUpdatedUserData writes.
		get { return mUserDetails; }
	}

	public bool IS_VERSION_UPGRADED
	{
		get { return m_versionUpgradeSucess; }
		set { m_versionUpgradeSucess = value; }
	}

	public bool SHOULD_DISPLAY_VERSION_UPGRADE 
	{
		get { return m_versionUpgradeDisplayed; }
		set { m_versionUpgradeDisplayed = value; }
	}

	public Dictionary < string, object > VERSION_UPGRADE_SIMPLE_UI_DETAIL
	{
		get { return m_simpleUIVrsnUpgradeDctn; }
		set { m_simpleUIVrsnUpgradeDctn = value; }
	}

	/// <summary>
	/// Reads LEVELS → "level_N" → level_failed_attempts from the special event details on the
	/// special event screen and from user details otherwise. A level with no saved entry yields 0.
	/// updateFailedAttemptsCountForLevel writes the same path.
	/// </summary>
	public int getFailedAttemptCountForLevel (int inLevel)
	{
		int attemptCount = 0;
		Dictionary<string, object> levelInfo = null;

		if(RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN)
		{
			if (m_SpecialEventUserDetails.ContainsKey (kLevels)) {
				levelInfo = m_SpecialEventUserDetails [kLevels] as Dictionary<string, object>;
				if (levelInfo.ContainsKey (kLevelNo + inLevel.ToString ())) {
					Dictionary<string, object> thisLevel = levelInfo [kLevelNo + inLevel.ToString ()] as Dictionary<string, object>;
					if (thisLevel.ContainsKey (kFailedAttempts)) {
						attemptCount = Convert.ToInt32 (thisLevel [kFailedAttempts]);
					}
				}
			}
		}
		else
		{
			if (mUserDetails.ContainsKey (kLevels)) {
				levelInfo = mUserDetails [kLevels] as Dictionary<string, object>;
				if (levelInfo.ContainsKey (kLevelNo + inLevel.ToString ())) {
					Dictionary<string, object> thisLevel = levelInfo [kLevelNo + inLevel.ToString ()] as Dictionary<string, object>;
					if (thisLevel.ContainsKey (kFailedAttempts)) {
						attemptCount = Convert.ToInt32 (thisLevel [kFailedAttempts]);
					}
				}
			}
		}
		return attemptCount;
	}

	/// <summary>
	/// Falls back to the casual category when nothing is saved. The category is stored as its int
	/// value under "cat" by updateFailedAttemptsCountForLevel.
	/// </summary>
	public Remy.PlayerCategoryType getSavedPlayerCategoryTypeForLevel (int inLevel)
	{
		Remy.PlayerCategoryType userCatType = Remy.PlayerCategoryType.eCasualPlayer;
		Dictionary<string, object> levelInfo = null;

		if(RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN)
		{
			if (m_SpecialEventUserDetails.ContainsKey (kLevels)) {
				levelInfo = m_SpecialEventUserDetails [kLevels] as Dictionary<string, object>;
				if (levelInfo.ContainsKey (kLevelNo + inLevel.ToString ())) {
					Dictionary<string, object> thisLevel = levelInfo [kLevelNo + inLevel.ToString ()] as Dictionary<string, object>;
					if (thisLevel.ContainsKey ("cat")) {
						userCatType = (Remy.PlayerCategoryType)Convert.ToInt32 (thisLevel ["cat"]);
					}
				}
			}
		}
		else
		{
			if (mUserDetails.ContainsKey (kLevels)) {
				levelInfo = mUserDetails [kLevels] as Dictionary<string, object>;
				if (levelInfo.ContainsKey (kLevelNo + inLevel.ToString ())) {
					Dictionary<string, object> thisLevel = levelInfo [kLevelNo + inLevel.ToString ()] as Dictionary<string, object>;
					if (thisLevel.ContainsKey ("cat")) {
						userCatType = (Remy.PlayerCategoryType)Convert.ToInt32 (thisLevel ["cat"]);
					}
				}
			}
		}

		return userCatType;
	}

	/*
	 * Duck You Value is the statistics value which project 
	 * total level failed factor with an near failed factor
	 */
	public float DuckYouFactorForLevel (int level)
	{
		// Example: 6 failed attempts and 0 near misses give a divisor of 1, so the factor is 6.0;
		// with 3 near misses it is 2.0.
		float duckYouFactor = 0;

		// How many attempts they have made till now....
		int attempt = getFailedAttemptCountForLevel (level);
		// near attempts user has made
		int nearAttempt = getNearFailedAttemptCountForLevel (level);
		// Check fo 0 division.....
		nearAttempt = nearAttempt == 0 ? 1 : nearAttempt;

		duckYouFactor = (float)attempt / (float)nearAttempt;
		return duckYouFactor;
	}

	/// <summary>
	/// Expresses near misses as a percentage of failed attempts; for example, 4 failed attempts and
	/// 1 near miss give 25. updateFailedAttemptsCountForLevel raises the failed count on every
	/// call, so near misses do not exceed it, and 101 for zero failures lies above any percentage
	/// that path can produce.
	/// </summary>
	public float DuckYouPercentage (int level)
	{
		float duckYouFactor = 0;
		
		// How many attempts they have made till now....
		int attempt = getFailedAttemptCountForLevel (level);
		// near attempts user has made
		int nearAttempt = getNearFailedAttemptCountForLevel (level);

		if (attempt == 0)
		{
			duckYouFactor = 101f;
		}
		else
		{
			duckYouFactor = 100f * ((float)nearAttempt / (float)attempt);
		}

		return duckYouFactor;
	}

	/// <summary>
	/// Same store selection and lookup as getFailedAttemptCountForLevel, but reads
	/// level_near_failed_attempts; a missing level or field yields 0.
	/// </summary>
	public int getNearFailedAttemptCountForLevel (int inLevel)
	{
		int attemptCount = 0;
		Dictionary<string, object> levelInfo = null;

		if (RYSpecialEventManager.SharedInstance ().IS_SPECIAL_EVENT_SCREEN) {
			if (m_SpecialEventUserDetails.ContainsKey (kLevels)) {
				levelInfo = m_SpecialEventUserDetails [kLevels] as Dictionary<string, object>;
				if (levelInfo.ContainsKey (kLevelNo + inLevel.ToString ())) {
					Dictionary<string, object> thisLevel = levelInfo [kLevelNo + inLevel.ToString ()] as Dictionary<string, object>;
					if (thisLevel.ContainsKey (kNearFailedAttempts)) {
						attemptCount = Convert.ToInt32 (thisLevel [kNearFailedAttempts]);
					}
				}
			}
		} else {
			if (mUserDetails.ContainsKey (kLevels)) {
				levelInfo = mUserDetails [kLevels] as Dictionary<string, object>;
				if (levelInfo.ContainsKey (kLevelNo + inLevel.ToString ())) {
					Dictionary<string, object> thisLevel = levelInfo [kLevelNo + inLevel.ToString ()] as Dictionary<string, object>;
					if (thisLevel.ContainsKey (kNearFailedAttempts)) {
						attemptCount = Convert.ToInt32 (thisLevel [kNearFailedAttempts]);
					}
				}
			}
		}
		return attemptCount;
	}

	public void SetSpinWheelState(int goldValue)
	{
			if (mUserDetails.ContainsKey (kSpinWheelState)) {
				mUserDetails [kSpinWheelState] = goldValue;
			} else {
				mUserDetails.Add (kSpinWheelState, 0);
			}

	}

	/// <summary>
	/// The daily login setters write straight into user details and are persisted by the next
	/// SaveUpdatedUserData.
	/// </summary>
	public void SetCurrentDailyLoginIndex (int inIndex)
	{
		mUserDetails ["cur_login_index"] = inIndex;
	}

	public void SetPrevDailyLoginIndex (int inIndex)
	{
		mUserDetails ["sav_login_index"] = inIndex;
	}

	public void SetDailyLoginClaimedForToday (bool isClaimed)
	{
		mUserDetails ["login_claimed"] = isClaimed;
	}

	public void SetDailyLoginSavedDate (string inSavedDate)
	{
		mUserDetails ["saved_date"] = inSavedDate;
	}

	/// <summary>
	/// claim_info is a list with one int status per login day, zero-filled to RYDailyLoginConfig's
	/// maximum day count when created. For example, with 7 days, setting day 2 gives
	/// [0,0,s,0,0,0,0], where s is the status as an int.
	/// </summary>
	public void SetLoginRewardClaimStatusForDay (int inDayIndex, RewardClaimStatus inClaimStatus)
	{
		int claimStatus = (int)inClaimStatus;
		if (mUserDetails.ContainsKey("claim_info"))
		{
			List<object> claimStatuses = mUserDetails["claim_info"] as List<object>;
			if (claimStatuses == null)
			{
				claimStatuses = new List<object> ();
				for (int i = 0; i < RYDailyLoginConfig.SharedInstance ().GetMaxNumberOfDays (); i++)
				{
					claimStatuses.Add (0);
				}
			}
			// An index outside the existing list is ignored rather than growing the list.
			if ((inDayIndex < claimStatuses.Count) && (inDayIndex >= 0))
			{
				claimStatuses[inDayIndex] = claimStatus;
			}
			mUserDetails["claim_info"] = claimStatuses;
		}
		else
		{
			List<object> allDays = new List<object>();
			for (int i = 0; i < RYDailyLoginConfig.SharedInstance().GetMaxNumberOfDays(); i++)
			{
				allDays.Add(0);
			}
			allDays[inDayIndex] = claimStatus;
			mUserDetails.Add("claim_info", allDays);
		}
	}

	/// <summary>
	/// Returns eCannotClaimYet when no list is saved or the index is outside it; stored ints are
	/// converted back to the enum.
	/// </summary>
	public RewardClaimStatus GetLoginRewardClaimStatusForDay (int inDayIndex)
	{
		RewardClaimStatus claimStatus = RewardClaimStatus.eCannotClaimYet;

		if (mUserDetails.ContainsKey ("claim_info")) {
			List<object> claimStatuses = mUserDetails["claim_info"] as List<object>;
			if ((inDayIndex< claimStatuses.Count)&&(inDayIndex>=0))
			{
				claimStatus = (RewardClaimStatus)(Convert.ToInt32(claimStatuses[inDayIndex]));
			}
		}

		return claimStatus;
	}

	/// <summary>
	/// -1 means no current day index has been saved. The previous index defaults to 0 and the cycle
	/// to 1, so callers must treat these defaults differently.
	/// </summary>
	public int GetCurrentDailyLoginIndex ()
	{
		int currentDayIndex = -1;

		if (mUserDetails.ContainsKey ("cur_login_index")) {
			currentDayIndex = Convert.ToInt32 (mUserDetails ["cur_login_index"]);
		}

		return currentDayIndex;
	}

	public int GetPrevDailyLoginIndex ()
	{
		int prevDayIndex = 0;
		
		if (mUserDetails.ContainsKey ("sav_login_index")) {
			prevDayIndex = Convert.ToInt32 (mUserDetails ["sav_login_index"]);
		}
		
		return prevDayIndex;
	}

	public bool IsDailyLoginClaimedForToday ()
	{
		bool isClaimed = false;
		
		if (mUserDetails.ContainsKey ("login_claimed")) {
			isClaimed = Convert.ToBoolean (mUserDetails ["login_claimed"]);
		}
		return isClaimed;
	}

	/// <summary>
	/// Returns the stored string as it is, or an empty string when none was saved.
	/// </summary>
	public string GetDailyLoginSavedDate ()
	{
		string loginSavedDate = string.Empty;

		if (mUserDetails.ContainsKey ("saved_date")) {
			loginSavedDate = mUserDetails["saved_date"].ToString();
		}

		return loginSavedDate;
	}

	public bool IsDailyLoginIntroDone ()
	{
		bool isIntroDone = false;

		if (mUserDetails.ContainsKey ("login_intro")) {
			isIntroDone = Convert.ToBoolean (mUserDetails["login_intro"]);
		}

		return isIntroDone;
	}

	public void SetDailyLoginIntroDone (bool isDone)
	{
		mUserDetails ["login_intro"] = isDone;
	}

	public int GetDailyLoginCycle()
	{
		int currentCycle = 1;
		
		if (mUserDetails.ContainsKey ("login_cycle")) {
			currentCycle = Convert.ToInt32 (mUserDetails ["login_cycle"]);
		}
		
		return currentCycle;
	}
	
	public void SetDailyLoginCycle(int currentCycle)
	{
		mUserDetails ["login_cycle"] = currentCycle;
	}

	public void SetDayCompleteType(Remy.DailyLoginDayCompleteType inType)
	{
		mUserDetails ["day_complt_typ"] = (int)inType;
	}

	/// <summary>
	/// Returns Normal when nothing is stored; ClearDayCompleteType removes the key so that the next
	/// read falls back to Normal.
	/// </summary>
	public Remy.DailyLoginDayCompleteType GetDayCompleteType()
	{
		Remy.DailyLoginDayCompleteType completeType = Remy.DailyLoginDayCompleteType.Normal;

		if (mUserDetails.ContainsKey ("day_complt_typ")) {
			completeType = (Remy.DailyLoginDayCompleteType)Convert.ToInt32 (mUserDetails ["day_complt_typ"]);
		}

		return completeType;
	}

	public void ClearDayCompleteType()
	{
		if (mUserDetails.ContainsKey ("day_complt_typ")) {
			mUserDetails.Remove("day_complt_typ");
		}
	}

	/// <summary>
	/// A read that finds no entry also adds one with 0, so a later SaveUpdatedUserData persists the
	/// default. Several getters below, such as the stop, free spin, jackpot and target time
	/// counters, share this side effect.
	/// </summary>
	public int GetSpinWheelState()
	{
		int goldValue = 0;
		if (mUserDetails.ContainsKey (kSpinWheelState))
		{
			goldValue = Convert.ToInt32(mUserDetails[kSpinWheelState]);	
		}
		else
		{
			mUserDetails.Add(kSpinWheelState,0);
		}
		
		return goldValue;
	}

	public void SetSpinButtonCount(int SpinCount)
	{
		if (mUserDetails.ContainsKey (kSpinCount))
		{
			mUserDetails [kSpinCount] = SpinCount;
		}
		else
		{
			mUserDetails.Add (kSpinCount, 0);
		}
	}

	public int GetSpinButtonCount()
	{
		int SpinCount = 0;
		if (mUserDetails.ContainsKey (kSpinCount))
		{
			SpinCount = Convert.ToInt32(mUserDetails[kSpinCount]);
		}
		else
		{
			mUserDetails.Add (kSpinCount, 0);
		}

		return SpinCount;
	}

	/// <summary>
	/// Only the presence of the id as a key in the first_purchase_id map matters; the stored value
	/// is not read.
	/// </summary>
	public bool IsIAPIDPresent(string iapID)
	{
		bool isPresent = false;

		if (mUserDetails.ContainsKey(kFirstPurchaseID)) {
			Dictionary < string, object > levelInfo = mUserDetails [kFirstPurchaseID] as Dictionary<string, object>;
			if (levelInfo.ContainsKey (iapID)) {
				isPresent = true;
			}
		}

		return isPresent;
	}

	/// <summary>
	/// Creates the map on first use and records each id once; saving an id that is already present
	/// changes nothing.
	/// </summary>
	public void SavePurchasedId(string iapID)
	{
		if (!mUserDetails.ContainsKey (kFirstPurchaseID)) 
		{
			Dictionary<string, object> levelInfo = new Dictionary<string, object> ();
			mUserDetails [kFirstPurchaseID] = levelInfo;
		}

		Dictionary < string, object > purchasedIds = mUserDetails [kFirstPurchaseID] as Dictionary<string, object>;

		if (!purchasedIds.ContainsKey (iapID)) {
			purchasedIds.Add(iapID, true);
			mUserDetails [kFirstPurchaseID] = purchasedIds;
		}
	}

	public void SetUsersLevelCountInRankOne(List<int> UsersLevelCountInRankOne)
	{
		if (mUserDetails.ContainsKey (kLevelNumberWithFirstRank)) 
		{
			mUserDetails [kLevelNumberWithFirstRank] = UsersLevelCountInRankOne;
		}
		else
		{
			mUserDetails.Add(kLevelNumberWithFirstRank, UsersLevelCountInRankOne);
		}
	}

	/// <summary>
	/// A list stored this session is still a List&lt;int&gt;, while one loaded from JSON arrives as
	/// a List&lt;object&gt; of numbers, which is converted item by item. Any other stored value
	/// returns a new empty list.
	/// </summary>
	public List<int> GetUsersLevelCountInRankOne()
	{
		List<int> UsersLevelCountInRankOne = new List<int>();
		if (mUserDetails.ContainsKey (kLevelNumberWithFirstRank)) {
			object storedLevels = mUserDetails [kLevelNumberWithFirstRank];
			if (storedLevels is List<int>) {
				UsersLevelCountInRankOne = (List<int>)storedLevels;
			} else if (storedLevels is List<object>) {
				UsersLevelCountInRankOne = ((List<object>)storedLevels).Select (x => Convert.ToInt32 (x)).ToList ();
			}
		} else {
			mUserDetails.Add (kLevelNumberWithFirstRank, 0);
		}
		return UsersLevelCountInRankOne;
	}

	public void SetStopButtonCount(int SpinCount)
	{
		if (mUserDetails.ContainsKey (kStopButtonTapCount))
		{
			mUserDetails [kStopButtonTapCount] = SpinCount;
		}
		else
		{
			mUserDetails.Add (kStopButtonTapCount, 0);
		}
	}

	public void SetGoldStopButtonCount(int SpinCount)
	{
		if (mUserDetails.ContainsKey (kGoldStopButtonTapCount))
		{
			mUserDetails [kGoldStopButtonTapCount] = SpinCount;
		}
		else
		{
			mUserDetails.Add (kGoldStopButtonTapCount, 0);
		}
	}

	public void SetUserAttributionStatus(string inStatus)
	{
		mUserDetails [kUserAttributionStatus] = inStatus;
	}

	/// <summary>
	/// Returns null both when the key is missing and when null is stored under it.
	/// </summary>
	public string GetUserAttributionStatus()
	{
		string status = null;
		if (mUserDetails.ContainsKey (kUserAttributionStatus)) {
			status = mUserDetails[kUserAttributionStatus] != null ? mUserDetails [kUserAttributionStatus].ToString () : null;
		}
		return status;
	}

	public int GetGoldStopButtonCount()
	{
		int SpinCount = 0;
		if (mUserDetails.ContainsKey (kGoldStopButtonTapCount))
		{
			SpinCount = Convert.ToInt32(mUserDetails[kGoldStopButtonTapCount]);
		}
		else
		{
			mUserDetails.Add (kGoldStopButtonTapCount, 0);
		}

		return SpinCount;
	}

	public int GetStopButtonCount()
	{
		int SpinCount = 0;
		if (mUserDetails.ContainsKey (kStopButtonTapCount))
		{
			SpinCount = Convert.ToInt32(mUserDetails[kStopButtonTapCount]);
		}
		else
		{
			mUserDetails.Add (kStopButtonTapCount, 0);
		}
		
		return SpinCount;
	}

	public void SetFreeSpinCount(int SpinCount)
	{
		if (mUserDetails.ContainsKey (kFreeSpinCount))
		{
			mUserDetails [kFreeSpinCount] = SpinCount;
		}
		else
		{
			mUserDetails.Add (kFreeSpinCount, 0);
		}
	}
	
	public int GetFreeSpinCount()
	{
		int SpinCount = 0;
		if (mUserDetails.ContainsKey (kFreeSpinCount))
		{
			SpinCount = Convert.ToInt32(mUserDetails[kFreeSpinCount]);
		}
		else
		{
			mUserDetails.Add (kFreeSpinCount, 0);
		}
		
		return SpinCount;
	}

    /// <summary>
    /// ing_turn is set as given; GetIgnoreBoosterPileTillTurn returns 0 without adding a key when
    /// it is missing.
    /// </summary>
    public void SetIgnoreBoosterPileTillTurn(int i)
    {
        if (mUserDetails.ContainsKey("ing_turn"))
        {
            mUserDetails["ing_turn"] = i;
        }
        else
        {
            mUserDetails.Add("ing_turn", i);
        }
    }

    public int GetIgnoreBoosterPileTillTurn()
    {
        int data = 0;
        if (mUserDetails.ContainsKey("ing_turn"))
        {
            data = Convert.ToInt32(mUserDetails["ing_turn"]);
        }
        
        return data;
    }
	public void SetTotalSpinButtonCount(int SpinCount)
	{
		if (mUserDetails.ContainsKey (kTotalSpinCount))
		{
			mUserDetails [kTotalSpinCount] = SpinCount;
		}
		else
		{
			mUserDetails.Add (kTotalSpinCount, 1);
		}
	}
	
	public int GetTotalSpinButtonCount()
	{
		int SpinCount = 0;
		if (mUserDetails.ContainsKey (kTotalSpinCount))
		{
			SpinCount = Convert.ToInt32(mUserDetails[kTotalSpinCount]);
		}
		else
		{
			mUserDetails.Add (kTotalSpinCount, 1);
		}
		
		return SpinCount;
	}

	
	/// <summary>
	/// Stores the streak as given; GetWinStreakCount returns 0 and seeds the key when it is
	/// missing.
	/// </summary>
	public void SetWinStreakCount(int WinStreakCount)
	{
		if (mUserDetails.ContainsKey (kTotalWinStreak))
		{
			mUserDetails [kTotalWinStreak] = WinStreakCount;
		}
		else
		{
			mUserDetails.Add (kTotalWinStreak, WinStreakCount);
		}
	}
	
	public int GetWinStreakCount()
	{
		int WinStreakCount = 0;
		if (mUserDetails.ContainsKey (kTotalWinStreak))
		{
			WinStreakCount = Convert.ToInt32(mUserDetails[kTotalWinStreak]);
		}
		else
		{
			mUserDetails.Add (kTotalWinStreak, 0);
		}
		
		return WinStreakCount;
	}
	
	public void SetJackpotFlag(bool flag)
	{
		if (mUserDetails.ContainsKey (kJackpotFlag))
		{
			mUserDetails [kJackpotFlag] = flag;
		}
		else
		{
			mUserDetails.Add (kJackpotFlag, false);
		}
	}
	
	public bool GetJackpotFlag()
	{
		bool flag = false;
		if (mUserDetails.ContainsKey (kJackpotFlag))
		{
			flag = Convert.ToBoolean(mUserDetails[kJackpotFlag]);
		}
		else
		{
			mUserDetails.Add (kJackpotFlag, false);
		}
		
		return flag;
	}

	/// <summary>
	/// Stores the long exactly as passed; the getter reads it back with Convert.ToInt64, since JSON
	/// loading may hand back a different numeric type.
	/// </summary>
	public void SetFirstTappedDate(long TapDate)
	{
		if (mUserDetails.ContainsKey (kFirstTappedDate))
		{
			mUserDetails [kFirstTappedDate] = TapDate;
		}
		else
		{
			mUserDetails.Add (kFirstTappedDate, TapDate);
		}
	}	

	public long GetFirstTappedDate()
	{
		long TapDate = 0;
		if (mUserDetails.ContainsKey (kFirstTappedDate))
		{
			TapDate = Convert.ToInt64(mUserDetails[kFirstTappedDate]);
		}
		else
		{
			mUserDetails.Add (kFirstTappedDate, 0);
		}
		
		return TapDate;
	}	

	public void SetTargetTime(long TimeSpend)
	{
		if (mUserDetails.ContainsKey (kTimeCount))
		{
			mUserDetails [kTimeCount] = TimeSpend;
		}
		else
		{
			mUserDetails.Add (kTimeCount, 0);
		}
	}
	
	/// <summary>
	/// Writes into the special event details regardless of the current screen, then saves that file
	/// at once through SaveAndDeleteSpecialEventUserDetail.
	/// </summary>
	public void SetTargetTimeForSpecialEvent(long TimeSpend)
	{
		if (m_SpecialEventUserDetails.ContainsKey (kSpecialEventTimeCount))
		{
			m_SpecialEventUserDetails [kSpecialEventTimeCount] = TimeSpend;
		}
		else
		{
			m_SpecialEventUserDetails.Add (kSpecialEventTimeCount, TimeSpend);
		}

		RYUserConfigManager.SharedInstance ().SaveAndDeleteSpecialEventUserDetail ();
	}

	/// <summary>
	/// Returns 0 when no event time has been saved; unlike GetTargetTime, it adds no key.
	/// </summary>
	public long GetTargetTimeForSpecialEvent()
	{
		long TimeSpend = 0;
		if (m_SpecialEventUserDetails.ContainsKey (kSpecialEventTimeCount))
		{
			TimeSpend = Convert.ToInt64(m_SpecialEventUserDetails[kSpecialEventTimeCount]);
		}
		
		return TimeSpend;
	}

	/// <summary>
	/// Only the presence of the id counts; the bool stored with it is not read.
	/// </summary>
	public bool IsSpecialEventOverForID(string id)
	{
		bool status = false;

		if (mUserDetails.ContainsKey (kSpecialEventOverdctn)) {
			Dictionary < string, object > overDctn = mUserDetails [kSpecialEventOverdctn] as Dictionary<string, object>;
			if (overDctn.ContainsKey (id)) {
				status = true;
			}
		}

		return status;
	}

	/// <summary>
	/// The first status stored for an id is kept; later calls for the same id leave it unchanged.
	/// </summary>
	public void SpecialEventOverForID(string id, bool status)
	{
		if (!mUserDetails.ContainsKey (kSpecialEventOverdctn)) {
			Dictionary < string, object > overDctn = new Dictionary<string, object > ();
			overDctn.Add (id, status);
			mUserDetails.Add (kSpecialEventOverdctn, overDctn);
		} else {
			Dictionary < string, object > overDctn = mUserDetails [kSpecialEventOverdctn] as Dictionary<string, object>;
			if (!overDctn.ContainsKey (id)) {
				overDctn.Add (id, status);
				mUserDetails [kSpecialEventOverdctn] = overDctn;
			}
		}
	}

	public long GetTargetTime()
	{
		long TimeSpend = 0;
		if (mUserDetails.ContainsKey (kTimeCount))
		{
			TimeSpend = Convert.ToInt64(mUserDetails[kTimeCount]);
		}
		else
		{
			mUserDetails.Add (kTimeCount, 0);
		}
		
		return TimeSpend;
	}	

	public void SetPreviousItemValue(int ItemValue)
	{
		if (mUserDetails.ContainsKey (kButtonTap))
		{
			mUserDetails [kButtonTap] = ItemValue;
		}
		else
		{
			mUserDetails.Add (kButtonTap, 0);
		}
	}	

	/// <summary>
	/// Maps each spin reward to its own user-details key. Any other reward gives an empty key,
	/// which the set and get methods treat as "do nothing" and "0".
	/// </summary>
	private string getKeyForSpinRewards(Remy.SpinRewards reward)
	{
		string key = string.Empty;
		switch (reward)
		{
			case Remy.SpinRewards.eBoosterPile : key = "spr_bp";
				break;
			case Remy.SpinRewards.eColorBlaster : key = "spr_cb";
				break;
			case Remy.SpinRewards.eGiftBoxCombo : key = "spr_gb";
					break;
			case Remy.SpinRewards.eGold : key = "spr_gold";
					break;
			case Remy.SpinRewards.eJackpot : key = "spr_jack";
					break;
			case Remy.SpinRewards.eSwapper : key = "spr_swap";
					break;
			case Remy.SpinRewards.eStar : key = "spr_str";
					break;
			case Remy.SpinRewards.ePicker : key = "spr_pick";
					break;
			case Remy.SpinRewards.eUnlimitedLivesTime : key = "spr_unlt";
					break;
			case Remy.SpinRewards.eMagicBowl : key = "spr_mb";
					break;
			case Remy.SpinRewards.eLifeIndicator : key = "spr_li";
					break;
			default: key = string.Empty;
					break;
		}

		return key;
	}

	/// <summary>
	/// Stores count as the new total for that reward; it is not added to the previous value, so
	/// callers pass the running total.
	/// </summary>
	public void SetTotalItemsCollectedSoFarFromSpinWheel(Remy.SpinRewards reward, int count)
	{
		string key = getKeyForSpinRewards (reward);
		if (key != string.Empty)
		{
			if (mUserDetails.ContainsKey (key))
			{
				mUserDetails [key] = count;
			}
			else
			{
				mUserDetails.Add (key, count);
			}
		}
	}

	public int GetTotalItemsCollectedSoFarFromSpinWheel( Remy.SpinRewards reward )
	{
		int data = 0;
		string key = getKeyForSpinRewards (reward);
		if (key != string.Empty && mUserDetails.ContainsKey (key))
		{
			data = Convert.ToInt32 (mUserDetails [key]);
		}
		
		return data;
	}	

	public int GetPreviousItemValue()
	{
		int ItemValue = 0;
		if (mUserDetails.ContainsKey (kButtonTap))
		{
			ItemValue = Convert.ToInt32(mUserDetails[kButtonTap]);
		}
		else
		{
			mUserDetails.Add (kButtonTap, 0);
		}
		
		return ItemValue;
	}	

	public void SetButtonTapCount(int ItemValue)
	{
		if (mUserDetails.ContainsKey (kItemNumber))
		{
			mUserDetails [kItemNumber] = ItemValue;
		}
		else
		{
			mUserDetails.Add (kItemNumber, -2);
		}
	}

	public int GetButtonTapCount()
	{
		int ItemValue = 0;
		if (mUserDetails.ContainsKey (kItemNumber))
		{
			ItemValue = Convert.ToInt32(mUserDetails[kItemNumber]);
		}
		else
		{
			mUserDetails.Add (kItemNumber, -2);
		}
		
		return ItemValue;
	}

	/// <summary>
	/// This balancing counter is separate from the failed-attempt counter. Only
	/// setBalancingFailedAttemptsCountForLevel changes it, and updateFailedAttemptsCountForLevel
	/// leaves it alone.
	/// </summary>
	public int getFailedAttemptCountForLevelOnReplay (int inLevel)
	{
		int attemptCount = 0;
		Dictionary<string, object> levelInfo = null;

		if(RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN)
		{
			if (m_SpecialEventUserDetails.ContainsKey (kLevels)) {
				levelInfo = m_SpecialEventUserDetails [kLevels] as Dictionary<string, object>;
				if (levelInfo.ContainsKey (kLevelNo + inLevel.ToString ())) {
					Dictionary<string, object> thisLevel = levelInfo [kLevelNo + inLevel.ToString ()] as Dictionary<string, object>;
					if (thisLevel.ContainsKey (kFailedAttemptsBalancing)) {
						attemptCount = Convert.ToInt32 (thisLevel [kFailedAttemptsBalancing]);
					}
				}
			}
		}
		else
		{
			if (mUserDetails.ContainsKey (kLevels)) {
				levelInfo = mUserDetails [kLevels] as Dictionary<string, object>;
				if (levelInfo.ContainsKey (kLevelNo + inLevel.ToString ())) {
					Dictionary<string, object> thisLevel = levelInfo [kLevelNo + inLevel.ToString ()] as Dictionary<string, object>;
					if (thisLevel.ContainsKey (kFailedAttemptsBalancing)) {
						attemptCount = Convert.ToInt32 (thisLevel [kFailedAttemptsBalancing]);
					}
				}
			}
		}
		return attemptCount;
	}

	/// <summary>
	/// Any failure while reading or converting the stored value is swallowed, and 0 is returned.
	/// </summary>
	public int getUsersExtraHearts ()
	{
		int extraHearts = 0;
		
		try {
			if (mUserDetails != null)
				if (mUserDetails.ContainsKey ("extra_user_hearts") && mUserDetails ["extra_user_hearts"] != null) {
					extraHearts = Convert.ToInt32 (mUserDetails ["extra_user_hearts"]);
				}
		} catch (Exception e) {}
		
		return extraHearts;
	}
	
	/// <summary>
	/// When an entry exists, count is added to the current value, so 2 followed by a call with 3
	/// stores 5; otherwise count is stored as the first value.
	/// </summary>
	public void setUsersExtraHearts (int count, bool writeImmediate = true)
	{
		if (mUserDetails.ContainsKey ("extra_user_hearts")) {
			mUserDetails ["extra_user_hearts"] = getUsersExtraHearts () + count;
		} else {
			mUserDetails.Add ("extra_user_hearts", count);
		}
	}
	
	public void setTotalSpendByUser (float val)
	{
		if(mUserDetails != null)
		{
			if (mUserDetails.ContainsKey ("iap_count")) {
				mUserDetails ["iap_count"] = val;
			} else {
				mUserDetails.Add ("iap_count", val);
			}
		}
	}
	
	/// <summary>
	/// Reads through Convert.ToDecimal so that a float set this session and a double or long loaded
	/// from JSON both convert.
	/// </summary>
	public float getTotalSpendByUser ()
	{
		float spendCount = 0;
		if (mUserDetails != null && mUserDetails.ContainsKey ("iap_count") ) {
			spendCount = (float)Convert.ToDecimal (mUserDetails ["iap_count"]);
		}
		
		return spendCount;
	}

	/// <summary>
	/// Creates the LEVELS map and the "level_N" entry when they are missing and only replaces the
	/// balancing field, leaving the other fields of the level as they were.
	/// </summary>
	public void setBalancingFailedAttemptsCountForLevel(int inLevel, int attemptsCount)
	{
		if (RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN)
		{
			if (m_SpecialEventUserDetails.ContainsKey (kLevels)) {
				Dictionary<string, object> levelInfo = m_SpecialEventUserDetails [kLevels] as Dictionary<string, object>;
				if (levelInfo.ContainsKey (kLevelNo + inLevel.ToString ())) {
					Dictionary<string, object> thisLevel = levelInfo [kLevelNo + inLevel.ToString ()] as Dictionary<string, object>;

					if (thisLevel.ContainsKey (kFailedAttemptsBalancing)) {
						thisLevel [kFailedAttemptsBalancing] = attemptsCount;
					} else {
						thisLevel.Add (kFailedAttemptsBalancing, attemptsCount);
					}
					
				} else {
					Dictionary<string, object> newAttempt = new Dictionary<string, object> ();
					newAttempt.Add (kFailedAttemptsBalancing, attemptsCount);
					levelInfo.Add (kLevelNo + inLevel.ToString (), newAttempt);
				}
			} else {
				Dictionary<string, object> newAttempt = new Dictionary<string, object> ();
				Dictionary<string, object> newLevel = new Dictionary<string, object> ();
				newAttempt.Add (kFailedAttemptsBalancing, attemptsCount);
				newLevel.Add (kLevelNo + inLevel.ToString (), newAttempt);
				m_SpecialEventUserDetails.Add (kLevels, newLevel);
			}
			
		}
		else
		{

			if (mUserDetails.ContainsKey (kLevels)) {



				Dictionary<string, object> levelInfo = mUserDetails [kLevels] as Dictionary<string, object>;
				if (levelInfo.ContainsKey (kLevelNo + inLevel.ToString ())) {
					Dictionary<string, object> thisLevel = levelInfo [kLevelNo + inLevel.ToString ()] as Dictionary<string, object>;

					if (thisLevel.ContainsKey (kFailedAttemptsBalancing)) {
						thisLevel [kFailedAttemptsBalancing] = attemptsCount;
					} else {
						thisLevel.Add (kFailedAttemptsBalancing, attemptsCount);
					}
					
				} else {
					Dictionary<string, object> newAttempt = new Dictionary<string, object> ();
					newAttempt.Add (kFailedAttemptsBalancing, attemptsCount);
					levelInfo.Add (kLevelNo + inLevel.ToString (), newAttempt);
				}

			} else {
				Dictionary<string, object> newAttempt = new Dictionary<string, object> ();
				Dictionary<string, object> newLevel = new Dictionary<string, object> ();
				newAttempt.Add (kFailedAttemptsBalancing, attemptsCount);
				newLevel.Add (kLevelNo + inLevel.ToString (), newAttempt);
				mUserDetails.Add (kLevels, newLevel);
			}
		}
	}
	
	public void updateFailedAttemptsCountForLevel (int inLevel, bool isNearMiss, Remy.PlayerCategoryType catType)
	{
		// Both counts are read through the getters, which use the same store selection as the
		// writes below, so the increments apply to the store being updated. Example: 2 failed and
		// 1 near miss, followed by a near-miss failure, store 3 and 2.
		int attemptCount = getFailedAttemptCountForLevel (inLevel);
		attemptCount++;
		
		int nearAttemptCount = getNearFailedAttemptCountForLevel (inLevel);
		if (isNearMiss) {
			nearAttemptCount++;
		}
		
		if (RYSpecialEventManager.SharedInstance ().IS_SPECIAL_EVENT_SCREEN) {
			if (m_SpecialEventUserDetails.ContainsKey (kLevels)) {
				Dictionary<string, object> levelInfo = m_SpecialEventUserDetails [kLevels] as Dictionary<string, object>;
				if (levelInfo.ContainsKey (kLevelNo + inLevel.ToString ())) {
					Dictionary<string, object> thisLevel = levelInfo [kLevelNo + inLevel.ToString ()] as Dictionary<string, object>;
					
					if (thisLevel.ContainsKey (kFailedAttempts)) {
						thisLevel [kFailedAttempts] = attemptCount;
					} else {
						thisLevel.Add (kFailedAttempts, attemptCount);
					}
					
					// The category is overwritten on each failure, so it reflects the most recent
					// call rather than the first.
					if (thisLevel.ContainsKey ("cat")) {
						thisLevel ["cat"] = (int)catType;
					} else {
						thisLevel.Add ("cat", (int)catType);
					}
					
					if (thisLevel.ContainsKey (kNearFailedAttempts)) {
						thisLevel [kNearFailedAttempts] = nearAttemptCount;
					} else {
						thisLevel.Add (kNearFailedAttempts, nearAttemptCount);
					}
				} else {
					Dictionary<string, object> newAttempt = new Dictionary<string, object> ();
					
					newAttempt.Add (kFailedAttempts, attemptCount);
					newAttempt.Add ("cat", (int)catType);
					newAttempt.Add (kNearFailedAttempts, nearAttemptCount);
					levelInfo.Add (kLevelNo + inLevel.ToString (), (object)newAttempt);
				}
			} else {
				Dictionary<string, object> newAttempt = new Dictionary<string, object> ();
				Dictionary<string, object> level = new Dictionary<string, object> ();
				newAttempt.Add (kFailedAttempts, attemptCount);
				newAttempt.Add ("cat", (int)catType);
				newAttempt.Add (kNearFailedAttempts, nearAttemptCount);
				level.Add (kLevelNo + inLevel.ToString (), (object)newAttempt);
				m_SpecialEventUserDetails.Add (kLevels, level);
			}
		} else {
			if (mUserDetails.ContainsKey (kLevels)) {
				Dictionary<string, object> levelInfo = mUserDetails [kLevels] as Dictionary<string, object>;
				if (levelInfo.ContainsKey (kLevelNo + inLevel.ToString ())) {
					Dictionary<string, object> thisLevel = levelInfo [kLevelNo + inLevel.ToString ()] as Dictionary<string, object>;
					
					if (thisLevel.ContainsKey (kFailedAttempts)) {
						thisLevel [kFailedAttempts] = attemptCount;
					} else {
						thisLevel.Add (kFailedAttempts, attemptCount);
					}
					
					if (thisLevel.ContainsKey ("cat")) {
						thisLevel ["cat"] = (int)catType;
					} else {
						thisLevel.Add ("cat", (int)catType);
					}
					
					if (thisLevel.ContainsKey (kNearFailedAttempts)) {
						thisLevel [kNearFailedAttempts] = nearAttemptCount;
					} else {
						thisLevel.Add (kNearFailedAttempts, nearAttemptCount);
					}
				} else {
					Dictionary<string, object> newAttempt = new Dictionary<string, object> ();
					
					newAttempt.Add (kFailedAttempts, attemptCount);
					newAttempt.Add ("cat", (int)catType);
					newAttempt.Add (kNearFailedAttempts, nearAttemptCount);
					levelInfo.Add (kLevelNo + inLevel.ToString (), (object)newAttempt);
				}
			} else {
				Dictionary<string, object> newAttempt = new Dictionary<string, object> ();
				Dictionary<string, object> level = new Dictionary<string, object> ();
				newAttempt.Add (kFailedAttempts, attemptCount);
				newAttempt.Add ("cat", (int)catType);
				newAttempt.Add (kNearFailedAttempts, nearAttemptCount);
				level.Add (kLevelNo + inLevel.ToString (), (object)newAttempt);
				mUserDetails.Add (kLevels, level);
			}
		}
	}
	
	/// <summary>
	/// Checks only the normal store. The saved value is cast directly to bool, which matches what
	/// updateTutorialCompletionForLevel stores.
	/// </summary>
	public bool IsTutorialCompletedForLevel (int inLevel)
	{
		bool isCompleted = false;
		string kTutorialComplete = "tutorial_complete";

		if (mUserDetails.ContainsKey (kLevels)) {
			Dictionary<string, object> levelInfo = mUserDetails [kLevels] as Dictionary<string, object>;
			if (levelInfo.ContainsKey (kLevelNo + inLevel.ToString ())) {
				Dictionary<string, object> thisLevel = levelInfo [kLevelNo + inLevel.ToString ()] as Dictionary<string, object>;
				if (thisLevel.ContainsKey (kTutorialComplete)) {
					isCompleted = (bool)thisLevel [kTutorialComplete];
				}
			}
		}

		return isCompleted;
	}

	void updateTutorialCompletionForLevel (int inLevel, bool val)
	{
		// On the special event screen nothing is recorded; otherwise the LEVELS path is created as
		// needed.
		if (RYSpecialEventManager.SharedInstance ().IS_SPECIAL_EVENT_SCREEN) {

		} else {
			string kTutorialComplete = "tutorial_complete";
			
			if (mUserDetails.ContainsKey (kLevels)) {
				Dictionary<string, object> levelInfo = mUserDetails [kLevels] as Dictionary<string, object>;
				if (levelInfo.ContainsKey (kLevelNo + inLevel.ToString ())) {
					Dictionary<string, object> thisLevel = levelInfo [kLevelNo + inLevel.ToString ()] as Dictionary<string, object>;
					if (thisLevel.ContainsKey (kTutorialComplete)) {
						thisLevel [kTutorialComplete] = val;
					} else {
						thisLevel.Add (kTutorialComplete, val);
					}
				} else {
					Dictionary<string, object> newAttempt = new Dictionary<string, object> ();
					
					newAttempt.Add (kTutorialComplete, val);
					levelInfo.Add (kLevelNo + inLevel.ToString (), newAttempt);
				}
			} else {
				Dictionary<string, object> newAttempt = new Dictionary<string, object> ();
				Dictionary<string, object> newLevel = new Dictionary<string, object> ();
				
				newAttempt.Add (kTutorialComplete, val);
				newLevel.Add (kLevelNo + inLevel.ToString (), newAttempt);
				mUserDetails.Add (kLevels, newLevel);
			}
		}
	}

	/// <summary>
	/// A chef with no recorded purchase falls back to its unlock level from RYChefDetailManager.
	/// </summary>
	public int GetChefPurchasedLevel (int inChefId)
	{
		int level = 0;

		if ((mCrucialUserProgress != null) && (mCrucialUserProgress.ContainsKey(kChefPurchaseKey)))
		{
			Dictionary < string, object > chefDctn = mCrucialUserProgress [kChefPurchaseKey] as Dictionary <string, object>;
			if ((chefDctn != null) && (chefDctn.ContainsKey (inChefId.ToString ())))
			{
				level = System.Convert.ToInt32(chefDctn[inChefId.ToString ()]);
			}
			else
			{
				level = System.Convert.ToInt32(RYChefDetailManager.SharedInstance().GetChefDataFromParam(inChefId, ChefParam.eChefUnlockLevel));
			}
		} else {
			level = System.Convert.ToInt32(RYChefDetailManager.SharedInstance().GetChefDataFromParam(inChefId, ChefParam.eChefUnlockLevel));
		}
		
		return level;
	}

	/// <summary>
	/// Returns the live purchase map. It can be null when only the constructor's null placeholder
	/// is stored, and an empty new dictionary when the key is missing.
	/// </summary>
	public Dictionary < string, object > GetChefPurchasedChefData ()
	{
		Dictionary < string, object > chefDctn = new Dictionary<string, object>();
		
		if ((mCrucialUserProgress != null) && (mCrucialUserProgress.ContainsKey(kChefPurchaseKey)))
		{
			chefDctn = mCrucialUserProgress [kChefPurchaseKey] as Dictionary <string, object>;
		}

		return chefDctn;
	}

	/// <summary>
	/// Counts the chefs recorded in the purchase map; GetSpendingType weighs this count with the
	/// special chef multiplier.
	/// </summary>
	public int GetChefPurchasedCount ()
	{
		int countChef = 0;
		
		Dictionary < string, object > chefDctn = new Dictionary<string, object>();
		
		if ((mCrucialUserProgress != null) && (mCrucialUserProgress.ContainsKey(kChefPurchaseKey)))
		{
			chefDctn = mCrucialUserProgress [kChefPurchaseKey] as Dictionary <string, object>;

			if(chefDctn != null)
			{
				countChef = chefDctn.Count;
			}
		}
		
		return countChef;
	}

	public void SaveChefPurchasedLevel(int inChefId, int inLevel, string isFromLocation, Remy.SpecialChefPurchaseLocation purchaseLocation, bool sendDataToAnalytics = true)
	{
		// Nothing is recorded on the special event screen, but SaveUpdatedUserData still runs at
		// the end in every case.
		if(RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN)
		{
			
		}
		else
		{
			// Check Whether the CHEF IS SPECIAL---
			Remy.ChefSpecialType chefType = (Remy.ChefSpecialType)System.Convert.ToInt32(RYChefDetailManager.SharedInstance().GetChefDataFromParam(inChefId, ChefParam.eChefSpecialType));
			
			// Only chefs flagged as special in the chef details are stored. For any other chef the
			// call records nothing and sends no analytics.
			if ((mCrucialUserProgress != null) && (mCrucialUserProgress.ContainsKey(kChefPurchaseKey)) && (chefType == Remy.ChefSpecialType.eSpecial))
			{
				Dictionary < string, object > chefDctn = mCrucialUserProgress [kChefPurchaseKey] as Dictionary <string, object>;
				chefDctn = (chefDctn != null) ? chefDctn : new Dictionary<string, object>();
				if (chefDctn != null)
				{
					chefDctn [inChefId.ToString ()] = inLevel;
				}
				mCrucialUserProgress [kChefPurchaseKey] = chefDctn;

                // Data for Analytics
				if(sendDataToAnalytics)
				{
					RYAnalyticsEventManager.SharedInstance().ChefUnlocked(inChefId, isFromLocation);
				    
					// Subscription purchases skip the custom user detail. Purchases through the
					// eRalvevioOffer location are also added to the list counted by
					// GetChefPurchaseFromRalvevioCount, and the new count is sent on.
					if(purchaseLocation != Remy.SpecialChefPurchaseLocation.eSubscription)
					{
						RYRalveVioEventManager.SharedInstance().SendCustomUserDetail("chef_unlock_" + inChefId, purchaseLocation.ToString());
					}

					if(purchaseLocation == Remy.SpecialChefPurchaseLocation.eRalvevioOffer)
					{
						SetChefPurchaseFromRalvevio(inChefId);
						RYRalveVioEventManager.SharedInstance().SendCustomUserDetail("chef_purchase_ralvevio", GetChefPurchaseFromRalvevioCount());
					}
				}

			}
		}
		
		SaveUpdatedUserData ();
	}

    public void RemoveSubscriptionChef(int inChefId)
    {
        // Removes the chef from the purchase map in memory only; a later
        // SaveUpdatedCrucialUserProgress or SaveUpdatedUserData persists the change.
        if( (mUserDetails != null) && mCrucialUserProgress.ContainsKey(kChefPurchaseKey))
        {
            Dictionary < string, object > chefDctn = mCrucialUserProgress [kChefPurchaseKey] as Dictionary <string, object>;
            chefDctn = (chefDctn != null) ? chefDctn : new Dictionary<string, object>();
            if (chefDctn != null)
            {
                if(chefDctn.ContainsKey(inChefId.ToString()))
                {
                    chefDctn.Remove(inChefId.ToString());
                }
            }
            mCrucialUserProgress [kChefPurchaseKey] = chefDctn;                
        }
    }

	/// <summary>
	/// A chef that is not flagged as special is never reported as purchased, even if an entry
	/// exists for it.
	/// </summary>
	public bool IsChefPurchased (int inChefId)
	{
		bool isPurchased = false;
		
		// Check Whether the CHEF IS SPECIAL---
		Remy.ChefSpecialType chefType = (Remy.ChefSpecialType)System.Convert.ToInt32(RYChefDetailManager.SharedInstance().GetChefDataFromParam(inChefId, ChefParam.eChefSpecialType));
		
		if ((mCrucialUserProgress != null) && (mCrucialUserProgress.ContainsKey(kChefPurchaseKey)) && (chefType == Remy.ChefSpecialType.eSpecial))
		{
			Dictionary < string, object > chefDctn = mCrucialUserProgress [kChefPurchaseKey] as Dictionary <string, object>;
			chefDctn = (chefDctn != null) ? chefDctn : new Dictionary<string, object>();
			if ((chefDctn != null) && (chefDctn.ContainsKey (inChefId.ToString ())))
			{
				isPurchased = true;
			}
		}
		
		return isPurchased;
	}
	
	public int getUserBadgeCountForLevel (int inLevel)
	{
		// On the special event screen the badge count comes from the special event level progress,
		// otherwise from normal level progress. A missing level, or a missing or unreadable
		// badgeCount, yields 0.
		int score = 0;
		string kLevelNo = "level_{0}";
		kLevelNo = string.Format (kLevelNo, inLevel);
		
		if (RYSpecialEventManager.SharedInstance ().IS_SPECIAL_EVENT_SCREEN) {
			if (m_specialEventLevelProgress.ContainsKey (kLevelNo)) {
				Dictionary<string, object> levelInfo = m_specialEventLevelProgress [kLevelNo] as Dictionary<string, object>;
				if (levelInfo != null) {
					try {
						score = Convert.ToInt32 (levelInfo [kBadgeCount]);
					} catch (Exception e) {
					}
				}
			}
		} else {
			if (mLevelProgress.ContainsKey (kLevelNo)) {
				Dictionary<string, object> levelInfo = mLevelProgress [kLevelNo] as Dictionary<string, object>;
				if (levelInfo != null) {
					try {
						score = Convert.ToInt32 (levelInfo [kBadgeCount]);
					} catch (Exception e) {
					}
				}
			}
		}
		
		return score;
	}
	
	
	/// <summary>
	/// Returns the share of levels 1 through CURRENT_LEVEL saved under each skill level, as
	/// percentages. Example: 4 levels with one high and three optimal give high 25, low 0 and
	/// optimal 75. Levels without a saved skill count as optimal.
	/// </summary>
	public void LifeTimeValueOfSkillLevel (out float optimal, out float highSkill, out float lowSkill)
	{
		highSkill = 0f;
		optimal = 0f;
		lowSkill = 0f;
		
		int levelCount = 0;
		for (int i = 1; i <= RYGamePlayer.SharedInstance().CURRENT_LEVEL; i++) {
			levelCount ++;
			Remy.PlayerSkillLevel skillLevel =  getSavedUserSkillLevelForLevel(i);
					
			switch (skillLevel) {
			case Remy.PlayerSkillLevel.eHighSkilledPlayer:
				highSkill ++;
				break;
			case Remy.PlayerSkillLevel.eLowSkilledPlayer:
				lowSkill ++;
				break;
			case Remy.PlayerSkillLevel.eOptimalSkilledPlayer:
				optimal ++;
				break;
			}
		}
		
		if (levelCount != 0) {
			highSkill = (highSkill / levelCount) * 100;
			lowSkill = (lowSkill / levelCount) * 100;
			optimal = (optimal / levelCount) * 100;
		}
		
	}
	
	/// <summary>
	/// The special event screen always yields optimal. Otherwise the value is the int stored under
	/// "skill" by SavePlayerSkillLevel, and read failures keep the optimal default.
	/// </summary>
	public Remy.PlayerSkillLevel getSavedUserSkillLevelForLevel (int inLevel)
	{
		// Incase ther is no skill found....guve them an Optimal Level Category...
		Remy.PlayerSkillLevel skillLvl = Remy.PlayerSkillLevel.eOptimalSkilledPlayer;
		string kLevelNo = "level_{0}";
		kLevelNo = string.Format (kLevelNo, inLevel);

		if (RYSpecialEventManager.SharedInstance ().IS_SPECIAL_EVENT_SCREEN) {
			return Remy.PlayerSkillLevel.eOptimalSkilledPlayer;
		} else {
			if (mLevelProgress.ContainsKey (kLevelNo)) {
				Dictionary<string, object> levelInfo = mLevelProgress [kLevelNo] as Dictionary<string, object>;
				if (levelInfo != null) {
					try {
						skillLvl = (Remy.PlayerSkillLevel)Convert.ToInt32 (levelInfo ["skill"]);
					} catch (Exception e) {
					}
				}
			}
		}
		
		return skillLvl;
	}

	public void SaveLevelProgress (int inLevel, int replayCount, double inScore, int badgeCount, bool writeToFile, bool isFromProgressEdit = false)
	{
		// The ForceQuit_GamePlay flag in PlayerPrefs is reset to 0 on every level save, whichever
		// store the save goes to.
		PlayerPrefs.SetInt ("ForceQuit_GamePlay", 0);

		// Load the level's related score, Enum value and Replay count....
		string kLevelNo = "level_{0}";
		kLevelNo = string.Format (kLevelNo, inLevel);
		//Update if score is greater than the last one ...
		if (RYSpecialEventManager.SharedInstance ().IS_SPECIAL_EVENT_SCREEN) {
			// The special event path also resets SpecialEvent_EnergyReducedOnPause before saving.
			PlayerPrefs.SetInt ("SpecialEvent_EnergyReducedOnPause", 0);
			if (m_specialEventLevelProgress.ContainsKey (kLevelNo)) {
				Dictionary<string, object> levelInfo = null;
				try {
					levelInfo = m_specialEventLevelProgress [kLevelNo] as Dictionary<string, object>;
				} catch (Exception e) {
				}

				if (levelInfo != null) {
					// Starting from inScore means that an unreadable stored score collapses the
					// maximum taken below to the new score.
					double prevScore = inScore;
					try {
						prevScore = (double)Convert.ToDecimal (levelInfo [kScore]);
					} catch (Exception e) {
					}
					
					int prevBadgeCount = badgeCount;
					try {
						prevBadgeCount = Convert.ToInt32 (levelInfo [kBadgeCount]);
					} catch (Exception e) {
					}

					// Badge count and score only ever rise, while the replay count is overwritten.
					// Example: stored score 1200 with 2 badges, saved again with 900 and 3 badges,
					// gives 1200 and 3.
					if (badgeCount > prevBadgeCount)
					{
						prevBadgeCount = badgeCount;
					}

					if (!levelInfo.ContainsKey(kBadgeCount)) {
						levelInfo.Add (kBadgeCount, prevBadgeCount);
					}
					else {
						levelInfo [kBadgeCount] = prevBadgeCount;
					}
					
					prevScore = inScore > prevScore ? inScore : prevScore;
					
					levelInfo [kScore] = prevScore;
					levelInfo [kReplayCount] = replayCount;
				} else {
					// An entry that is not a dictionary is replaced by a fresh one holding only
					// the three fields.
					levelInfo = new Dictionary<string, object> ();
					levelInfo.Add (kScore, inScore);
					levelInfo.Add (kReplayCount, replayCount);
					levelInfo.Add (kBadgeCount, badgeCount);
				}
				
				m_specialEventLevelProgress [kLevelNo] = levelInfo;
			} else {
				
				Dictionary<string, object> levelInfo = new Dictionary<string, object> ();
				levelInfo.Add (kScore, inScore);
				levelInfo.Add (kReplayCount, replayCount);
				levelInfo.Add (kBadgeCount, badgeCount);
				m_specialEventLevelProgress.Add (kLevelNo, levelInfo);
			}
		}
		else
		{
			// The existing dictionary is updated in place, so other fields such as "skill" stored
			// by SavePlayerSkillLevel survive.
			if (mLevelProgress.ContainsKey (kLevelNo)) {
				Dictionary<string, object> levelInfo = null;
				try {
					levelInfo = mLevelProgress [kLevelNo] as Dictionary<string, object>;
				} catch (Exception e) {
				}
				
				if (levelInfo != null) {
					double prevScore = inScore;
					try {
						prevScore = (double)Convert.ToDecimal (levelInfo [kScore]);
					} catch (Exception e) {
					}
					
					int prevBadgeCount = badgeCount;
					try {
						prevBadgeCount = Convert.ToInt32 (levelInfo [kBadgeCount]);
					} catch (Exception e) {
					}
					
					if (badgeCount > prevBadgeCount)
					{
						prevBadgeCount = badgeCount;
					}

					if (!levelInfo.ContainsKey(kBadgeCount)) {
						levelInfo.Add (kBadgeCount, prevBadgeCount);
					}
					else {
						levelInfo [kBadgeCount] = prevBadgeCount;
					}

					prevScore = inScore > prevScore ? inScore : prevScore;
					
					levelInfo [kScore] = prevScore;
					levelInfo [kReplayCount] = replayCount;
				}
				else {
					levelInfo = new Dictionary<string, object> ();
					levelInfo.Add (kScore, inScore);
					levelInfo.Add (kReplayCount, replayCount);
					levelInfo.Add (kBadgeCount, badgeCount);
				}
				
				mLevelProgress [kLevelNo] = levelInfo;
			} else {
				
				Dictionary<string, object> levelInfo = new Dictionary<string, object> ();
				levelInfo.Add (kScore, inScore);
				levelInfo.Add (kReplayCount, replayCount);
				levelInfo.Add (kBadgeCount, badgeCount);
				mLevelProgress.Add (kLevelNo, levelInfo);
			}
		}

		// Now write to the file ....
		if (writeToFile) {
			if(RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN)
			{
				byte[] bytes = RYUtilities.GetUTF8EncodedBytes(MiniJSON.Json.Serialize(m_specialEventLevelProgress));
				RYUtilities.SaveToFile("special_event_level_progress", bytes, Application.persistentDataPath, true); 
			}
			else
			{
				string strGameData = MiniJSON.Json.Serialize (mLevelProgress);
				byte[] bytes = null;
				
				try {
					string someString = strGameData;
					bytes = RYUtilities.GetUTF8EncodedBytes (someString);
					RYUtilities.SaveToFile ("level_progress", bytes, Application.persistentDataPath, true);
				} catch (System.Exception e) {
					
				}
			}
		}

		// On the special event screen only the event leaderboard is refreshed, when the config
		// requires it. Otherwise level data goes to the server and the user leaderboard unless the
		// call comes from a progress edit.
		if (RYSpecialEventManager.SharedInstance ().IS_SPECIAL_EVENT_SCREEN) {
			bool isLeaderBoardRequired = RYConfigManager.SharedInstance ().checkIfLeaderBoardButtonRequired ();
			if (isLeaderBoardRequired) {
				RYSocialItemManager.SharedInstance ().SetSpeccialEventLeaderboard ();
			}
		} 
		else 
		{
			if (!isFromProgressEdit) 
			{
				GameSyncManager.SharedInstance().SaveLevelDataToServer ();
				RYSocialItemManager.SharedInstance().SetUserLeaderboard();
			}
		}

		// Updated from the normal level progress even after a special event save, keeping
		// current_level equal to the number of normal level entries.
		if (mLevelProgress != null) {
			PlayerPrefs.SetInt ("current_level", mLevelProgress.Count);
		}
	}

	/// <summary>
	/// A level without an entry gets one holding only "skill". That new entry counts toward
	/// mLevelProgress.Count, which drives current_level, booster unlocks and pay gates. Nothing is
	/// written to disk here.
	/// </summary>
	public void SavePlayerSkillLevel (int inLevel, Remy.PlayerSkillLevel skillLevel)
	{
		string kLevelNo = "level_{0}";
		kLevelNo = string.Format (kLevelNo, inLevel);

		if (RYSpecialEventManager.SharedInstance ().IS_SPECIAL_EVENT_SCREEN) {
			
		} else {
			if (mLevelProgress.ContainsKey (kLevelNo)) {
				Dictionary<string, object> levelInfo = null;
				try {
					levelInfo = mLevelProgress [kLevelNo] as Dictionary<string, object>;
				} catch (Exception e) {
				}
				
				if (levelInfo != null) {
					if (!levelInfo.ContainsKey ("skill")) {
						levelInfo.Add ("skill", System.Convert.ToInt32(skillLevel));
					} else {
						levelInfo ["skill"] = System.Convert.ToInt32(skillLevel);
					}
				} else {
					levelInfo = new Dictionary<string, object> ();
					levelInfo.Add ("skill", System.Convert.ToInt32(skillLevel));
				}
				
				mLevelProgress [kLevelNo] = levelInfo;
			} else {
				
				Dictionary<string, object> levelInfo = new Dictionary<string, object> ();
				levelInfo.Add ("skill", System.Convert.ToInt32(skillLevel));
				mLevelProgress.Add (kLevelNo, levelInfo);
			}
		}
	}

	// Saving the User session time.....
	public void SetUserSessionData (string key, double minutes)
	{
        // Adds minutes to the running total under key inside session_details and saves the session
        // file at once. Example: 12.5 and then 7.5 under the same date key store 20. The churn and
        // lookup methods build their keys with DateTime.ToShortDateString, so key must use that
        // format.
        if(mUserSessionData == null)
        {
            mUserSessionData = new Dictionary<string, object>();
        }
		if (!mUserSessionData.ContainsKey(kSessionDetails))
		{
			mUserSessionData.Add(kSessionDetails, null);
		}

        Dictionary< string, object > sessionDictn =  mUserSessionData[kSessionDetails] as Dictionary< string, object >;

        if (sessionDictn == null)
        {
            sessionDictn = new Dictionary<string, object>();
        }

        if (sessionDictn.ContainsKey(key))
        {
            double usageMinutes = Convert.ToDouble(sessionDictn[key]);
            usageMinutes = usageMinutes + minutes;

            sessionDictn[key] = usageMinutes;
        }
        else
        {
            sessionDictn.Add(key, minutes);
        }

        mUserSessionData[kSessionDetails] = sessionDictn;

		SaveSessionData ();
	}

	public System.DateTime GetOldestDateTimeEntryForSessionData ()
	{
		// Starts from today at midnight, which is also the result when no sessions are stored or
		// none are older than today.
		DateTime currentDate = DateTime.Now;
		currentDate = new DateTime (currentDate.Year, currentDate.Month, currentDate.Day);
		
		if (mUserSessionData == null)
		{
			mUserSessionData = new Dictionary<string, object>();
		}
		if (!mUserSessionData.ContainsKey(kSessionDetails))
		{
			mUserSessionData.Add(kSessionDetails, null);
		}
		
		Dictionary< string, object > sessionDictn =  mUserSessionData[kSessionDetails] as Dictionary< string, object >;

		if (sessionDictn != null) {

			List<string> sessionKeys = new List<string>(sessionDictn.Keys);

			int currentIndex = 0;
			int maxDaysToConsiderForChurning = RYConfigManager.SharedInstance().previousDaysToConsiderForChurning();
			// Only the last previousDaysToConsiderForChurning keys, in the order the dictionary
			// enumerates them, are considered. Example: 10 keys and a window of 7 give index 3,
			// the fourth key, as the oldest date.
			currentIndex = sessionKeys.Count - maxDaysToConsiderForChurning;
			if(currentIndex < 0)
			{
				currentIndex = 0;
			}

			// The key is parsed with the current culture, matching the ToShortDateString format
			// used to build it.
			DateTime oldestDate = DateTime.Parse (sessionKeys [currentIndex]).Date;

			TimeSpan difference = oldestDate - currentDate;
			if (difference.TotalMinutes < 0)
			{
				currentDate = oldestDate;
			}
		}

		return currentDate;
	}

	public double GetUserSessionTimeForDate (DateTime date)
	{
		// The key is the date's short string, so time of day is ignored. The method returns 0 when
		// there is no entry, and it adds a null placeholder for session_details if that key is
		// missing.
		string key = date.ToShortDateString ();
		
		double value = 0f;
		if(mUserSessionData == null)
		{
			mUserSessionData = new Dictionary<string, object>();
		}
		if (!mUserSessionData.ContainsKey(kSessionDetails))
		{
			mUserSessionData.Add(kSessionDetails, null);
		}

		Dictionary< string, object > sessionDictn =  mUserSessionData[kSessionDetails] as Dictionary< string, object >;

		if (sessionDictn == null)
		{
			sessionDictn = new Dictionary<string, object>();
		}
		if (sessionDictn.ContainsKey (key))
		{
			value = Convert.ToDouble(sessionDictn[key]);
		}
		
		return value;
	}

	public bool UserSessionTimeExistsForDate (DateTime date)
	{
		// Read-only check. Unlike the getter above, it adds no placeholder when data is missing.
		string key = date.ToShortDateString ();
		
		bool isFound = false;
		if(mUserSessionData != null)
		{
			if (mUserSessionData.ContainsKey(kSessionDetails))
			{
				Dictionary< string, object > sessionDictn =  mUserSessionData[kSessionDetails] as Dictionary< string, object >;
				
				if (sessionDictn != null)
				{
					if (sessionDictn.ContainsKey(key))
					{
						isFound = true;
					}
				}
			}
		}
		
		return isFound;
	}

	// Run DDA with when ever an level is failed....
	public void setDDAOffsetForMaxAttempts (int level, int offset, bool overWrite = false)
	{
		// Offsets are keyed "level_N" under dda_attempts in the session data, so they are
		// persisted by SaveSessionData rather than SaveUpdatedUserData.
		string kLevelName = string.Format ("level_{0}", level);

		if(mUserSessionData == null)
		{
			mUserSessionData = new Dictionary<string, object>();
		}
		if (!mUserSessionData.ContainsKey(kDDAAttemptsDetails))
		{
			mUserSessionData.Add(kDDAAttemptsDetails, null);
		}

		Dictionary < string, object > ddaLevelData = null;
		
		try {
			ddaLevelData = mUserSessionData [kDDAAttemptsDetails] as Dictionary<string, object>;
		} catch (Exception e) {
		}

		if (ddaLevelData == null) {
			ddaLevelData = new Dictionary<string, object> ();
		}

		// Without overWrite the first offset saved for a level is kept. applyDDA always passes
		// true, so its latest decision wins.
		if (!ddaLevelData.ContainsKey (kLevelName)) {
			ddaLevelData.Add (kLevelName,offset);
		}
		else if (overWrite) {
			ddaLevelData [kLevelName] = offset;
		}

        mUserSessionData [kDDAAttemptsDetails] = ddaLevelData;
	}

	// Run DDA with when ever an level is failed....
	public int getDDAOffsetForMaxAttempts (int level)
	{
		int offset = 0;

		// With DDA disabled in config, every level reports 0 whatever offsets are saved.
		if (RYConfigManager.SharedInstance().IsEnableDDA()) {
			
			string kLevelName = string.Format ("level_{0}", level);

			if(mUserSessionData == null)
			{
				mUserSessionData = new Dictionary<string, object>();
			}
			if (!mUserSessionData.ContainsKey(kDDAAttemptsDetails))
			{
				mUserSessionData.Add(kDDAAttemptsDetails, null);
			}

			Dictionary < string, object > ddaLevelData = null;
			
			try {
				ddaLevelData = mUserSessionData [kDDAAttemptsDetails] as Dictionary<string, object>;
			} catch (Exception e) {
			}

			if (ddaLevelData == null) {
				ddaLevelData = new Dictionary<string, object> ();
			}
			
			if (ddaLevelData.ContainsKey (kLevelName)) {
				offset = Convert.ToInt32 (ddaLevelData [kLevelName]);
			}
		}

		return offset;
	}

	/// <summary>
	/// On the special event screen the count comes from the special event progress, otherwise from
	/// normal progress. A missing level or missing field yields 0.
	/// </summary>
	public int getReplayCount (int inLevel)
	{
		int replayCount = 0;
		string kLevelNo = "level_{0}";
		kLevelNo = string.Format (kLevelNo, inLevel);

		if (RYSpecialEventManager.SharedInstance ().IS_SPECIAL_EVENT_SCREEN) {
			if (m_specialEventLevelProgress != null && m_specialEventLevelProgress.ContainsKey (kLevelNo)) {
				Dictionary<string, object> levelInfo = m_specialEventLevelProgress [kLevelNo] as Dictionary<string, object>;
				try {
					replayCount = Convert.ToInt32 (levelInfo [kReplayCount]);
				} catch (Exception e) {
				}
			}
		} else {
			if (mLevelProgress != null && mLevelProgress.ContainsKey (kLevelNo)) {
				Dictionary<string, object> levelInfo = mLevelProgress [kLevelNo] as Dictionary<string, object>;
				try {
					replayCount = Convert.ToInt32 (levelInfo [kReplayCount]);
				} catch (Exception e) {
				}
			}
		}
		
		return replayCount;
	}

	/// <summary>
	/// Reads the special event progress whichever screen is active.
	/// </summary>
	public int getReplayCountForSpecialEvent (int inLevel)
	{
		int replayCount = 0;
		string kLevelNo = "level_{0}";
		kLevelNo = string.Format (kLevelNo, inLevel);

		if (m_specialEventLevelProgress != null && m_specialEventLevelProgress.ContainsKey (kLevelNo)) {
			Dictionary<string, object> levelInfo = m_specialEventLevelProgress [kLevelNo] as Dictionary<string, object>;
			try {
				replayCount = Convert.ToInt32 (levelInfo [kReplayCount]);
			} catch (Exception e) {
			}
		}
		
		return replayCount;
	}

	/// <summary>
	/// Only eIncreaseCapacity has a storage key. For every other item the key is empty, so
	/// incrementUpgradeStepForItem changes nothing and getUpgradeStepForItem returns 0.
	/// </summary>
	string getSavedKeyForItem (Remy.VirtualPurchaseItems item)
	{
		string purchaseKey = string.Empty;
		switch (item) {
			case Remy.VirtualPurchaseItems.eIncreaseCapacity : 
						purchaseKey = "refill_purchase_count"; 
						break;
			default : 
						purchaseKey = string.Empty;
						break;
		}
		
		return purchaseKey;
	}
	
	/// <summary>
	/// Adds val to the current step. Example: 2 plus 1 stores 3.
	/// </summary>
	public void incrementUpgradeStepForItem (Remy.VirtualPurchaseItems item, int val)
	{
		string purchaseKey = getSavedKeyForItem (item);
		int count = getUpgradeStepForItem (item);
		if (purchaseKey != string.Empty) {
			
			if (mUserDetails.ContainsKey (purchaseKey)) {
				mUserDetails [purchaseKey] = count + val;
			} else {
				mUserDetails.Add (purchaseKey, count + val);
			}
		}
	}
	
	public int getUpgradeStepForItem (Remy.VirtualPurchaseItems item)
	{
		int count = 0;
		
		string purchaseKey = getSavedKeyForItem (item);
		if (purchaseKey == string.Empty) {
			return 0;
		}
		
		// A missing key throws inside the try and the method returns 0.
		try {
			count = Convert.ToInt32 (mUserDetails [purchaseKey]);
		} catch {
		}
		
		return count;
	}
	
	/// <summary>
	/// A level counts as played once it has any progress entry in the store for the current screen,
	/// including an entry created only by SavePlayerSkillLevel.
	/// </summary>
	public bool hasAlreadyPlayedLevel (int inLevel)
	{
		bool isPlayed = false;
		
		string kLevelNo = "level_{0}";
		if (RYSpecialEventManager.SharedInstance ().IS_SPECIAL_EVENT_SCREEN) {
			if (m_specialEventLevelProgress != null && m_specialEventLevelProgress.ContainsKey (string.Format (kLevelNo, inLevel))) {
				isPlayed = true;
			}
		} else {
			if (mLevelProgress != null && mLevelProgress.ContainsKey (string.Format (kLevelNo, inLevel))) {
				isPlayed = true;
			}
		}
		
		return isPlayed;
	}

	public void writeUserPlayDataToFile (int level, bool levelCompleted = false)
	{
		int replayCount = getReplayCount (level);

		// Play data is recorded only while the level's saved replay count is at most 1; later
		// replays leave both the file and the server untouched.
		if (replayCount <= 1)
		{
			string kLevelNo = "level_{0}";
			kLevelNo = string.Format (kLevelNo, level);

			Dictionary < string, object > levelData = getCurrentUserPlayPreference (level, levelCompleted);

			if (mUserPlayData != null) 
			{
				if (!mUserPlayData.ContainsKey (kLevelNo)) 
				{
					mUserPlayData.Add (kLevelNo, levelData);
				} 
				else 
				{
					// A repeat record for the same level is merged by adding the previous counts
					// into the new record before it replaces the old one.
					Dictionary < string, object > previousLevelData = mUserPlayData [kLevelNo] as Dictionary < string, object >;
					
					string key = "total_5moves";
					string ingameBooster = "ingame_booster_used";
					
					if (previousLevelData.ContainsKey (key)) 
					{
						// Example: previous total_5moves 2 and current 1 store 3.
						levelData [key] = Convert.ToInt32 (levelData [key]) + Convert.ToInt32 (previousLevelData [key]);
					}					

					if (previousLevelData.ContainsKey (ingameBooster)) 
					{
						// Booster counts are merged per booster key. Example: previous {"3":1} and
						// current {"3":2,"5":1} give {"3":3,"5":1}.
						Dictionary <string, object> previousCounts = previousLevelData [ingameBooster] as Dictionary<string, object>;
						Dictionary <string, object> presentCounts = levelData [ingameBooster] as Dictionary<string, object>;
						if(presentCounts == null)
						{
							presentCounts = new Dictionary<string, object>();
						}
						if (previousCounts.Count > 0) 
						{
							foreach( KeyValuePair <string, object> keyValue in previousCounts )
							{
								string key1 = keyValue.Key;
								
								if( presentCounts.ContainsKey( key1 ) )
								{
									presentCounts[key1] = (Convert.ToInt32(presentCounts[key1]) + Convert.ToInt32(keyValue.Value));
								}
								else
								{
									presentCounts.Add( key1, Convert.ToInt32(keyValue.Value) );
								}
							}
							
							levelData [ingameBooster] = presentCounts;
						}
					}
					
					mUserPlayData [kLevelNo] = levelData;
				}
			} 
			else 
			{
				mUserPlayData = new Dictionary < string, object > ();
				mUserPlayData.Add (kLevelNo, levelData);
			}

			// The whole play data map is written to "userPlayData", but only this level's record
			// is sent to the server. The response only logs success or failure.
			byte[] bytes = RYUtilities.GetUTF8EncodedBytes(MiniJSON.Json.Serialize (mUserPlayData));
			RYUtilities.SaveToFile ("userPlayData", bytes, Application.persistentDataPath, true);	
			
			Dictionary < string, object > dictn = new Dictionary<string, object>();
			dictn.Add (kLevelNo, levelData);
			RYServerInterface.SharedInstance().dumpUserPlayDataToServer(dictn, (RYServerResponse obj)=>{
				if(obj.m_status == Remy.eResponseStatus.Success)
				{
					RYUtilities.LogText("play data saved in server");
				}
				else
				{
					RYUtilities.LogText("play data NOT saved in server");
				}
			});
		}
	
	}
	
	Dictionary < string, object > getCurrentUserPlayPreference (int level, bool levelCompleted)
	{
		
		// total_attempt counts this play as one more than the failures recorded so far. The move
		// purchase count and booster usage are read from RYGamePlayer at call time.
		Dictionary < string, object > data = new Dictionary<string, object> () {
			{ "total_attempt", (getFailedAttemptCountForLevel (level) + 1)},
			{ "total_5moves", RYGamePlayer.SharedInstance().MOVES_PURCHASE_COUNT},
			{ "ingame_booster_used", RYGamePlayer.SharedInstance().INGAME_USAGE}
		};
		return data;
	}

	public void LoadSpecialEventUserDetail()
	{
		// Loads only while the field is null, so repeated calls keep any unsaved changes in
		// memory.
		if (m_SpecialEventUserDetails == null) {
			m_SpecialEventUserDetails = Json.Deserialize (RYUtilities.LoadFromFile ("special_event_user_details")) as Dictionary<string, object>;
			if (m_SpecialEventUserDetails == null) {
				m_SpecialEventUserDetails = new Dictionary<string, object> ();
			}
		}
	}
	
	public void SaveAndDeleteSpecialEventUserDetail()
	{
		// Writes a shallow copy of the special event details to "special_event_user_details"; the
		// in-memory dictionary is kept.
		if (m_SpecialEventUserDetails != null) {
			string filePath = Application.persistentDataPath;
			Dictionary<string, object> dictn = new Dictionary<string, object> (m_SpecialEventUserDetails);
			byte[] bytes = RYUtilities.GetUTF8EncodedBytes (MiniJSON.Json.Serialize (dictn)); 
			RYUtilities.SaveToFile ("special_event_user_details", bytes, filePath, true); 
		}
	}

	// Returns the level progress for either normal dataset or for Special Event Dataset...
	public Dictionary < string, object> LevelProgress 
	{
		get { 
			// Chooses the special event progress or the normal progress at each access, so a
			// cached reference becomes stale if the screen changes.
			if (RYSpecialEventManager.SharedInstance ().IS_SPECIAL_EVENT_SCREEN) {
				return m_specialEventLevelProgress;
			} else {
				return mLevelProgress;
			}
		}
	}

	public Dictionary < string, object > NormalLevelProgress 
	{
		get { 
			return mLevelProgress;
		}
	}
	
	public Dictionary < string, object > SpecialEventLevelProgress 
	{
		get { return m_specialEventLevelProgress; }
	}

	public Dictionary < string, object > RandomDirectProgress 
	{
		// Always null; callers must handle a null dictionary.
		get { return null; }
	}

	public Dictionary < string, object > AchievementProgress 
	{
		get { 
			// Never returns null; a missing dictionary is replaced with an empty one, which
			// becomes the stored field.
			if (mAchievementProgress == null) {
				mAchievementProgress = new Dictionary<string, object>();
			}

			return mAchievementProgress; 
		}
	}

	public Dictionary < string, object > UserProgress 
    {
      get { 
			// Same screen-based choice as LevelProgress, but between the two user-detail stores.
			if (RYSpecialEventManager.SharedInstance ().IS_SPECIAL_EVENT_SCREEN) {
				return m_SpecialEventUserDetails;
			} else {
				return mUserDetails; 
			}
		}
	}

	public Dictionary < string, object > CrucialUserProgress 
	{
		get {return mCrucialUserProgress; }
	}

	public Dictionary < string, object > SpecialEventUserProgress 
	{
		get { return m_SpecialEventUserDetails; }
	}

	public Dictionary < string, object > UpgradeCardProgress 
	{
		// Always null, like RandomDirectProgress.
		get { return null; }
	}

	public void ResetChefUpgrade(Remy.ChefType inChef)
	{
		RYUtilities.LogText("Removing Chef Upgrade:" + ((int)inChef));
		string chefId = ((int)inChef).ToString();

		// Only a chef that already has an upgrade entry is reset, to evolve 1 and upgrade 0; no
		// entry is created for other chefs. The special event screen resets the special event copy
		// instead of the crucial store.
		if (RYSpecialEventManager.SharedInstance ().IS_SPECIAL_EVENT_SCREEN) {			
			Dictionary < string,object > chefDctn = m_SpecialEventUserDetails.ContainsKey (kChefUpgradeKey) ? m_SpecialEventUserDetails [kChefUpgradeKey] as Dictionary < string,object > : null;
			chefDctn = (chefDctn == null) ? new Dictionary < string,object > () : chefDctn;
			
			if(chefDctn.ContainsKey(chefId))
			{
				Dictionary < string,object > newLvlData = new Dictionary < string,object >();
				newLvlData.Add("evolve_level", 1);
				newLvlData.Add("upgrade_level", 0);
				chefDctn[chefId] = newLvlData;
			}
			
			m_SpecialEventUserDetails[kChefUpgradeKey] = chefDctn;
		}
		else
		{
			Dictionary < string,object > chefDctn = mCrucialUserProgress.ContainsKey (kChefUpgradeKey) ? mCrucialUserProgress [kChefUpgradeKey] as Dictionary < string,object > : null;
			chefDctn = (chefDctn == null) ? new Dictionary < string,object > () : chefDctn;
			
			if(chefDctn.ContainsKey(chefId))
			{
				Dictionary < string,object > newLvlData = new Dictionary < string,object >();
				newLvlData.Add("evolve_level", 1);
				newLvlData.Add("upgrade_level", 0);
				chefDctn[chefId] = newLvlData;
			}
			
			mCrucialUserProgress[kChefUpgradeKey] = chefDctn;
		}
	}

	public bool isUserLikedAnnoucementId(ushort id)
	{
		bool isLiked = false;
		string idStr = id.ToString();

		// Looks up annoucement_info (spelled as stored) → id string → "liked"; anything missing
		// reads as false.
		if (mUserDetails != null && mUserDetails.ContainsKey("annoucement_info")) {
			Dictionary<string, object> info = mUserDetails ["annoucement_info"] as Dictionary<string, object>;

			if (info != null && info.ContainsKey (idStr)) {

				Dictionary<string, object> reaction = info [idStr] as Dictionary<string, object>;
				if(reaction != null && reaction.ContainsKey("liked"))
				{
					isLiked = Convert.ToBoolean(reaction["liked"]);
				}
			}
		}

		return isLiked;
	}

	/// <summary>
	/// Collects ids that are liked and not yet marked server_updated. AnnoucementIdsUpdatedInServer
	/// then marks them, so the same ids are not returned twice.
	/// </summary>
	public List<ushort> GetAnnoucementIdsToSendToServer ()
	{
		List<ushort> ids = new List<ushort> ();

		if (mUserDetails != null && mUserDetails.ContainsKey ("annoucement_info")) {
			Dictionary<string, object> info = mUserDetails ["annoucement_info"] as Dictionary<string, object>;

			if (info != null && (info.Count > 0)) {
				List<string> keys = new List<string>(info.Keys);
				
				for(int i=0; i<keys.Count; i++)
				{
					Dictionary<string, object>reaction = info [keys[i]] as Dictionary<string, object>;
					if(reaction != null)
					{
						if(reaction.ContainsKey("server_updated"))
						{
							bool isUpdated = Convert.ToBoolean(reaction["server_updated"]);

							// The key is converted to ushort, so keys must be numeric strings
							// within the ushort range, matching how
							// SetUserReactionForAnnoucementId builds them.
							if(!isUpdated && (isUserLikedAnnoucementId(Convert.ToUInt16(keys[i]))))
							{
								ids.Add(Convert.ToUInt16(keys[i]));
							}
						}
						else if((isUserLikedAnnoucementId(Convert.ToUInt16(keys[i]))))
						{
							ids.Add(Convert.ToUInt16(keys[i]));
						}
					}
				}
			}
		}
		
		return ids;
	}

	public void AnnoucementIdsUpdatedInServer ()
	{
		// Marks every stored reaction as sent, liked or not, so only reactions changed afterwards
		// can be returned again.
		if (mUserDetails != null && mUserDetails.ContainsKey ("annoucement_info")) {
			Dictionary<string, object> info = mUserDetails ["annoucement_info"] as Dictionary<string, object>;
			
			if (info != null) {
				List<string> keys = new List<string>(info.Keys);
				
				for(int i=0; i<keys.Count; i++)
				{
					string key = keys[i];
					Dictionary<string, object>reaction = info [key] as Dictionary<string, object>;
					if(reaction != null)
					{
					    reaction["server_updated"] = true;
					}
                    else
                    {
                    }
					info[key] = reaction;
				}
			}
			
			mUserDetails ["annoucement_info"] = info;
		}
	}

	/// <summary>
	/// Values loaded from JSON are numbers boxed as objects, so each is converted to ushort.
	/// </summary>
	public List<ushort> GetListOfViewedAnnouncementIds()
	{
		List<ushort> ids = new List<ushort>();

		if (mUserDetails != null && mUserDetails.ContainsKey("view_anc_ids")) {
			List<object> viewedAncIds = mUserDetails["view_anc_ids"] as List<object>;

			if(viewedAncIds != null)
			{
				for(int i=0; i<viewedAncIds.Count; i++)
				{
					ushort id = Convert.ToUInt16(viewedAncIds[i]);
					ids.Add(id);
				}
			}
		}

		return ids;
	}

	/// <summary>
	/// Merges ids into view_anc_ids without duplicates; the inner loop compares each new id against
	/// every stored one.
	/// </summary>
	public void AddViewedAnnouncementIds (List<ushort> ids)
	{
		if (ids != null) {
			if (mUserDetails != null && mUserDetails.ContainsKey ("view_anc_ids")) {
				List<object> viewedAncIds = mUserDetails ["view_anc_ids"] as List<object>;
				if (viewedAncIds == null) {
					viewedAncIds = new List<object> ();
					for (int i = 0; i < ids.Count; i++) {
						viewedAncIds.Add (ids [i]);
					}
				}
				
				for (int i = 0; i < ids.Count; i++) {
					ushort id = ids [i];
					bool isIdAlreadyPresent = false;
					for (int j = 0; j < viewedAncIds.Count; j++) {
						ushort previousId = Convert.ToUInt16 (viewedAncIds [j]);
						if (previousId == id) {
							isIdAlreadyPresent = true;
							break;
						}
					}
					if (!isIdAlreadyPresent) {
						viewedAncIds.Add (id);
					}
				}
				mUserDetails ["view_anc_ids"] = viewedAncIds;
			} else {
				List<object> viewedAncIds = new List<object> ();
				for (int i = 0; i < ids.Count; i++) {
					viewedAncIds.Add (ids [i]);
				}
				mUserDetails.Add ("view_anc_ids", viewedAncIds);
			}
		}
	}

	/// <summary>
	/// Returns true when a new reaction record had to be created and false when an existing one was
	/// updated. Nothing happens unless user details hold annoucement_info, which the constructor
	/// adds but data replaced by SyncUserData may lack.
	/// </summary>
	public bool SetUserReactionForAnnoucementId (ushort id, bool like)
	{
		bool isNewReq = false;
		string idStr = id.ToString();
		if (mUserDetails != null && mUserDetails.ContainsKey("annoucement_info")) {
			Dictionary<string, object> info = mUserDetails ["annoucement_info"] as Dictionary<string, object>;
			if (info != null && info.ContainsKey (idStr)) {
				Dictionary<string, object> reaction = info [idStr] as Dictionary<string, object>;
				if(reaction != null)
				{
					reaction["liked"] = like;
				}
				else
				{
					reaction = new Dictionary<string, object>();
					reaction.Add("liked", like);
					isNewReq = true;
				}
				info[idStr] = reaction;
			}
			else if(info == null)
			{
				info = new Dictionary<string, object>();
				Dictionary<string, object> reaction = new Dictionary<string, object>();
				reaction.Add("liked", like);
				info.Add(idStr, reaction);
				isNewReq = true;
			}
			else if(!info.ContainsKey(idStr))
			{
				Dictionary<string, object> reaction = new Dictionary<string, object>();
				reaction.Add("liked", like);
				info.Add(idStr, reaction);
				isNewReq = true;
			}
			mUserDetails ["annoucement_info"] = info;
		}

		return isNewReq;
	}

	public void SaveChefUpgradeLevel(Remy.ChefType inChef, int inUpgradeLevel, int inEvolveLevel, bool fromProgressUI = false)
	{
		RYUtilities.LogText("Upgrading Chef :" + ((int)inChef));

		string chefId = ((int)inChef).ToString();

		// Nothing is stored on the special event screen.
		if (RYSpecialEventManager.SharedInstance ().IS_SPECIAL_EVENT_SCREEN) {
		}
		else
		{
			Dictionary < string,object > chefDctn = mCrucialUserProgress.ContainsKey (kChefUpgradeKey) ? mCrucialUserProgress [kChefUpgradeKey] as Dictionary < string,object > : null;
			chefDctn = (chefDctn == null) ? new Dictionary < string,object > () : chefDctn;
			
			if(chefDctn.ContainsKey(chefId))
			{
				Dictionary < string,object > prevLevel = chefDctn[chefId] as Dictionary < string,object >;
				int prevEvolveLvl = 1;
				if(prevLevel.ContainsKey("evolve_level")) { prevEvolveLvl = Convert.ToInt32(prevLevel["evolve_level"]); }
				int prevUpgradeLvl = 0;
				if(prevLevel.ContainsKey("upgrade_level")) { prevUpgradeLvl = Convert.ToInt32(prevLevel["upgrade_level"]); }
				// Normal calls keep progress from going backwards. Example: stored (evolve 2,
				// upgrade 3) and a call with evolve 3 store (3, 0); a call with evolve 2 and
				// upgrade 2 keeps upgrade 3.
				if (!fromProgressUI) {
					if (inEvolveLevel > prevEvolveLvl) {
						prevUpgradeLvl = 0;
					} else {
						prevUpgradeLvl = inUpgradeLevel > prevUpgradeLvl ? inUpgradeLevel : prevUpgradeLvl;
					}
					prevEvolveLvl = (inEvolveLevel >= prevEvolveLvl) ? inEvolveLevel : prevEvolveLvl;
				} else {
					// Progress UI calls overwrite both values: an upgrade below 0 becomes 0 and an
					// evolve level below 1 becomes 1.
					prevUpgradeLvl = (inUpgradeLevel) > -1 ? inUpgradeLevel : 0;
					prevEvolveLvl = inEvolveLevel > 0 ? inEvolveLevel : 1;
				}
				prevLevel["upgrade_level"] = prevUpgradeLvl;
				prevLevel["evolve_level"] = prevEvolveLvl;
				chefDctn[chefId] = prevLevel;
			}
			else
			{
				// A chef without an entry gets the given levels as they are, without these clamps.
				Dictionary < string,object > newLvlData = new Dictionary < string,object >();
				newLvlData.Add("evolve_level", inEvolveLevel);
				newLvlData.Add("upgrade_level", inUpgradeLevel);
				chefDctn[chefId] = newLvlData;
			}
			
			// Stored in memory only; persisted by the next crucial or full user-data save.
			mCrucialUserProgress[kChefUpgradeKey] = chefDctn;
		}

	}

	public int GetChefUpgradeLevel(Remy.ChefType inChef)
	{
		int level = 0;

		string chefId = ((int)inChef).ToString();
		
		// Upgrade levels are not tracked for the special event, so they read as 0 there.
		if (RYSpecialEventManager.SharedInstance ().IS_SPECIAL_EVENT_SCREEN) {
			level = 0;
		} else {

			Dictionary < string,object > chefDctn = mCrucialUserProgress.ContainsKey (kChefUpgradeKey) ? mCrucialUserProgress [kChefUpgradeKey] as Dictionary < string,object > : null;
			chefDctn = (chefDctn == null) ? new Dictionary < string,object > () : chefDctn;
			
			if(chefDctn.ContainsKey(chefId))
			{
				Dictionary < string,object > lvlData = chefDctn[chefId] as Dictionary < string,object >;
				int lvl = Convert.ToInt32(lvlData["upgrade_level"]);
				level = lvl;
			}
		}

		return level;
	}

	public int GetChefEvolveLevel(Remy.ChefType inChef)
	{
		int level = 1;

		string chefId = ((int)inChef).ToString();
		
		// On the special event screen, event chefs take their level from
		// RYSpecialEventDetailManager and the other chefs from the normal crucial store. Outside
		// the event a chef without an entry reads evolve level 1.
		if (RYSpecialEventManager.SharedInstance ().IS_SPECIAL_EVENT_SCREEN) {
			if (RYSpecialEventDetailManager.SharedInstance ().IsSpecialEventChef (inChef)) {
				level = RYSpecialEventDetailManager.SharedInstance ().GetChefLevel (inChef);
			}
			else
			{
				level = GetEvolveLevelForSpecialEventTeamSelection (inChef);
			}
			return level;
		} else {

			Dictionary < string,object > chefDctn = mCrucialUserProgress.ContainsKey (kChefUpgradeKey) ? mCrucialUserProgress [kChefUpgradeKey] as Dictionary < string,object > : null;
			chefDctn = (chefDctn == null) ? new Dictionary < string, object > () : chefDctn;
			
			if(chefDctn.ContainsKey(chefId))
			{
				Dictionary < string,object > lvlData = chefDctn[chefId] as Dictionary < string,object >;
				int lvl = Convert.ToInt32(lvlData["evolve_level"]);
				level = lvl;
			}
		}

		return level;
	}

	/// <summary>
	/// Reads the normal evolve level whichever screen is active; a chef without an entry reads 1.
	/// </summary>
	public int GetEvolveLevelForSpecialEventTeamSelection(Remy.ChefType inChef)
	{
		int level = 1;
		
		string chefId = ((int)inChef).ToString();
		
		Dictionary < string,object > chefDctn = mCrucialUserProgress.ContainsKey (kChefUpgradeKey) ? mCrucialUserProgress [kChefUpgradeKey] as Dictionary < string,object > : null;
		chefDctn = (chefDctn == null) ? new Dictionary < string, object > () : chefDctn;
		
		if(chefDctn.ContainsKey(chefId))
		{
			Dictionary < string,object > lvlData = chefDctn[chefId] as Dictionary < string,object >;
			int lvl = Convert.ToInt32(lvlData["evolve_level"]);
			level = lvl;
		}
		
		return level;
	}

	public List<int> GetChefNextUpgradeLevel(Remy.ChefType inType)
	{
		List<int> levels = new List<int> ();

		int evolveLevel = GetChefEvolveLevel (inType);
		int upgradeLevel = GetChefUpgradeLevel (inType);
		// Steps one upgrade forward and rolls over to the next evolve level at the configured
		// maximum. Example: a maximum of 4 at evolve 2 turns (2,4) into (3,0) and (2,1) into
		// (2,2). An evolve level that would pass 5 stays at 5 with upgrade 0.
		int maxUpgradeLvl = RYConfigManager.SharedInstance().GetMaxUpgradeLevelByEvolveLevel(evolveLevel);
		if (upgradeLevel >= maxUpgradeLvl) {
			upgradeLevel = 0;
			evolveLevel++;
			if(evolveLevel > 5)
			{
				evolveLevel--;
			}
		} else {
			upgradeLevel++;
		}

		levels.Add (evolveLevel);
		levels.Add (upgradeLevel);

		return levels;
	}

	public List<int> GetChefOnePlusdNextUpgradeLevel(Remy.ChefType inType)
	{
		List<int> levels = new List<int> ();
		
		// Applies the same single step a second time to the result of GetChefNextUpgradeLevel, so
		// it yields the level two steps ahead.
		List<int> newLevel = GetChefNextUpgradeLevel (inType);

		int evolveLevel = newLevel[0];
		int upgradeLevel = newLevel[1];
		int maxUpgradeLvl = RYConfigManager.SharedInstance().GetMaxUpgradeLevelByEvolveLevel(evolveLevel);
		if (upgradeLevel >= maxUpgradeLvl) {
			upgradeLevel = 0;
			evolveLevel++;
			if(evolveLevel > 5)
			{
				evolveLevel--;
			}
		} else {
			upgradeLevel++;
		}
		
		levels.Add (evolveLevel);
		levels.Add (upgradeLevel);
		
		return levels;
	}

	public void SetUserVirtualItemBalance(Remy.VirtualPurchaseItems inType, long inAmount)
	{
		string virtualItem =  ((int)inType).ToString();
		
		// Balances are keyed by the item's enum int as a string, inside virtual_item_balance in
		// crucial progress. An item without an entry is seeded with the config default instead of
		// inAmount, which is how GetUserBalance initialises it.
		Dictionary < string,object > virtualItems = mCrucialUserProgress.ContainsKey (kUserVirtualItemBalanceKey) ? mCrucialUserProgress [kUserVirtualItemBalanceKey] as Dictionary < string,object > : null;
		virtualItems = (virtualItems == null) ? new Dictionary < string,object > () : virtualItems;
		
		if( virtualItems.ContainsKey(virtualItem) )
		{
			virtualItems[virtualItem] = inAmount;
		}
		else
		{
			//Upgrade From Old save.....
			virtualItems[virtualItem] = RYConfigManager.SharedInstance().GetDefaultVirtualItem(inType);
		}
		
		mCrucialUserProgress[kUserVirtualItemBalanceKey] = virtualItems;
	}

	public void SetUserVirtualItemUsed(Remy.VirtualPurchaseItems inType, long inAmount)
	{
		string virtualItem =  ((int)inType).ToString();
		
		// The used counts live in user details, not in crucial progress with the balances.
		Dictionary < string,object > virtualItems = mUserDetails.ContainsKey (kUserVirtualItemUsedKey) ? mUserDetails [kUserVirtualItemUsedKey] as Dictionary < string,object > : null;
		virtualItems = (virtualItems == null) ? new Dictionary < string,object > () : virtualItems;
		
		if( virtualItems.ContainsKey(virtualItem) )
		{
			virtualItems[virtualItem] = Convert.ToInt64(virtualItems[virtualItem]) - inAmount;
		}
		else
		{
			virtualItems[virtualItem] = inAmount;
		}
		
		mUserDetails[kUserVirtualItemUsedKey] = virtualItems;
	}

	public long GetUserBalance(Remy.VirtualPurchaseItems inType)
	{
		long virtualItem = 0;
		string virtualItemKey =  ((int)inType).ToString();
		
		Dictionary < string,object > virtualItems = mCrucialUserProgress.ContainsKey (kUserVirtualItemBalanceKey) ? mCrucialUserProgress [kUserVirtualItemBalanceKey] as Dictionary < string,object > : null;
		virtualItems = (virtualItems == null) ? new Dictionary < string,object > () : virtualItems;
		
		if( virtualItems.ContainsKey(virtualItemKey) )
		{
			virtualItem = Convert.ToInt64(virtualItems[virtualItemKey]);
		}
		else
		{
			// A first read seeds the config default into the crucial store, then returns it.
			virtualItem = (long)RYConfigManager.SharedInstance().GetDefaultVirtualItem(inType);
			SetUserVirtualItemBalance(inType, virtualItem);
		}
		return virtualItem;
	}

	public long GetUserVirtualItemUsed(Remy.VirtualPurchaseItems inType)
	{
		long virtualItem = 0;
		string virtualItemKey =  ((int)inType).ToString();
		
		Dictionary < string,object > virtualItems = mUserDetails.ContainsKey (kUserVirtualItemUsedKey) ? mUserDetails [kUserVirtualItemUsedKey] as Dictionary < string,object > : null;
		virtualItems = (virtualItems == null) ? new Dictionary < string,object > () : virtualItems;
		
		if( virtualItems.ContainsKey(virtualItemKey) )
		{
			virtualItem = Convert.ToInt64(virtualItems[virtualItemKey]);
		}
		else
		{
			// Upgrade from old save
			virtualItem = 0;
			SetUserVirtualItemUsed(inType, virtualItem);
		}
		
		return virtualItem;
	}

  public void resetFreeButtonCountForScbscriptions()
  {
	// Caps the saved free spin count at the configured free trial count. Example: 5 saved and 3
	// allowed store 3; 2 saved stays 2.
	int freeSpins = System.Convert.ToInt32(RYConfigManager.SharedInstance().GetIngredientsForSpinWheel(Remy.SpinWheelConfig.eFreeTrails));
	int currentCount = RYUserConfigManager.SharedInstance().GetFreeSpinCount() ;

	int diff = currentCount - freeSpins;
	  
	if(diff > 0)
	{		
		Debug.Log("" + freeSpins + "SetFreeSpinCount value");
		RYUserConfigManager.SharedInstance().SetFreeSpinCount(freeSpins);
	}
	else if (diff <= 0)
	{
		Debug.Log("" + currentCount + "SetFreeSpinCount");

		RYUserConfigManager.SharedInstance().SetFreeSpinCount(currentCount);
	}
   }
	
	// In Game Boosters are item 
	public int GetUserInGameBoosterCount(Remy.VirtualPurchaseItems item)
	{
		int ingameBoosterCount = 0;
		string virtualItemKey =  ((int)item).ToString();
		
		Dictionary < string,object > virtualItemBalance = null;

		// The try covers a missing key; the constructor seeds the key with null, which gives an
		// empty map and so a count of 0.
		try {
			virtualItemBalance = mUserDetails["inGameBoosterBalance"] as Dictionary < string,object >;
		} catch {
			virtualItemBalance = null;
		}

		virtualItemBalance = (virtualItemBalance == null) ? new Dictionary < string,object > () : virtualItemBalance;
		
		if( virtualItemBalance.ContainsKey(virtualItemKey) )
		{
			ingameBoosterCount = Convert.ToInt32(virtualItemBalance[virtualItemKey]);
		}
		return ingameBoosterCount;
	}
	
  public int GetTotalBoosterCount()
  {
    int total = 0;

    // Sums only these four boosters.
    total += GetUserInGameBoosterCount(Remy.VirtualPurchaseItems.eSmasher);
    total += GetUserInGameBoosterCount(Remy.VirtualPurchaseItems.eSwapper);
    total += GetUserInGameBoosterCount(Remy.VirtualPurchaseItems.eColorBomb);
    total += GetUserInGameBoosterCount(Remy.VirtualPurchaseItems.eMagicWand);

    return total;
  }

	
	public void SetUserInGameBoosterCount(Remy.VirtualPurchaseItems inType, int inAmount, bool writeImmediate = true)
	{
		List<Remy.VirtualPurchaseItems> inGameBoosters = new List<Remy.VirtualPurchaseItems> ();
		inGameBoosters.Add (Remy.VirtualPurchaseItems.eColorBomb);
		inGameBoosters.Add (Remy.VirtualPurchaseItems.eSmasher);
		inGameBoosters.Add (Remy.VirtualPurchaseItems.eSwapper);
		inGameBoosters.Add (Remy.VirtualPurchaseItems.eMagicWand);
		// Only these four booster types are stored; any other type is ignored without error.
		if (inGameBoosters.Contains(inType))
		{
			string virtualItem =  ((int)inType).ToString();
			Dictionary < string,object > virtualItems = mUserDetails.ContainsKey ("inGameBoosterBalance") ? mUserDetails ["inGameBoosterBalance"] as Dictionary < string,object > : null;
			virtualItems = (virtualItems == null) ? new Dictionary < string,object > () : virtualItems;
			if( virtualItems.ContainsKey(virtualItem) )
			{
				virtualItems[virtualItem] = inAmount;
			}
			else
			{
				//Upgrade From Old save.....
				virtualItems.Add(virtualItem, inAmount);
			}
			mUserDetails["inGameBoosterBalance"] = virtualItems;
			// With writeImmediate set, everything is persisted through SaveUpdatedUserData, not
			// only this map.
			if (writeImmediate) SaveUpdatedUserData ();
		}
	}
	
	public void SetUserBalance(Remy.CurrencyType inType, long inAmount, bool writeImmediate = true)
	{
		string virtualCurrency =  ((int)inType).ToString();
		
		Dictionary < string,object > virtualCurrencies = mCrucialUserProgress.ContainsKey (kUserCreditBalanceKey) ? mCrucialUserProgress [kUserCreditBalanceKey] as Dictionary < string,object > : null;
		virtualCurrencies = (virtualCurrencies == null) ? new Dictionary < string,object > () : virtualCurrencies;

		// A currency without an entry is seeded with its config default instead of inAmount.
		// GetUserBalance uses this path for first-time reads.
		if( virtualCurrencies.ContainsKey(virtualCurrency) )
		{
			virtualCurrencies[virtualCurrency] = inAmount;
		}
		else
		{
			//Upgrade From Old save.....
			virtualCurrencies[virtualCurrency] = RYConfigManager.SharedInstance().GetCurrencyDefault(inType);
		}
		
		mCrucialUserProgress[kUserCreditBalanceKey] = virtualCurrencies;
		if (writeImmediate) SaveUpdatedCrucialUserProgress ();
			
		// The events and analytics run whether or not the value was saved. For stars, falling
		// below the common chef box cost logs out-of-stars; for gold, a zero balance logs
		// out-of-gold bars. Each also appends a code through AddGamePlayThrough.
		switch(inType)
		{
			case Remy.CurrencyType.eStars:

                GameEventManager.Instance.onUpdateStarsCurrency(inAmount);

				// The entry has just been written above, so this GetUserBalance call finds it and
				// does not call back into SetUserBalance.
				if (GetUserBalance (Remy.CurrencyType.eStars) < RYConfigManager.SharedInstance ().GetChefboxCost (Remy.ChefBoxes.eCommonChefBox)) {
					RYAnalyticsEventManager.SharedInstance ().OutOfStars ();
					RYUserConfigManager.SharedInstance ().AddGamePlayThrough ("29");
				}
				break;
				
			case Remy.CurrencyType.eGoldBars:

                GameEventManager.Instance.onUpdateGoldCurrency(inAmount);

                if (GetUserBalance (Remy.CurrencyType.eGoldBars) == 0) {
					RYAnalyticsEventManager.SharedInstance ().OutOfGoldBars ();
					RYUserConfigManager.SharedInstance ().AddGamePlayThrough ("30");
				}
				break;
		}
	}

	public void SetUserCreditThroughLogic(Remy.CurrencyType inType, int inAmount, bool writeImmediate = true)
	{
		// Any currency type other than stars uses the gold key. Amounts are added to the running
		// total, not stored as given.
		string kKey = kCreditedGoldThroughLogicKey;
		switch(inType)
		{
			case Remy.CurrencyType.eGoldBars:
			kKey = kCreditedGoldThroughLogicKey;
					break;
			case Remy.CurrencyType.eStars:
					kKey = kCreditedStarThroughLogicKey;
					break;
		}
		
		if(mUserDetails.ContainsKey(kKey))
		{
		    int value = Convert.ToInt32(mUserDetails[kKey]);
			value += inAmount;   
			mUserDetails[kKey] = value;
		}
		else
		{
			mUserDetails.Add(kKey, inAmount);
		}
	}

	public int getUserCreditThroughLogic(Remy.CurrencyType inType)
	{
		int balance = 0;
		string kKey = kCreditedGoldThroughLogicKey;
		switch(inType)
		{
			case Remy.CurrencyType.eGoldBars:
					kKey = kCreditedGoldThroughLogicKey;
					break;
			case Remy.CurrencyType.eStars:
					kKey = kCreditedStarThroughLogicKey;
					break;
		}
		
		if(mUserDetails.ContainsKey(kKey))
		{
			balance = Convert.ToInt32(mUserDetails[kKey]);
		}
		
		return balance;
	}

	public void SetTutorialProgress (int inTutId, bool status = true)
	{
		// Each tutorial id maps to a bool under tutorial_progress.
		Dictionary < string, object > tutorialInfo = mUserDetails.ContainsKey (kUserTutorialProgressKey) ? mUserDetails [kUserTutorialProgressKey] as Dictionary < string,object > : null;
		tutorialInfo = (tutorialInfo == null) ? new Dictionary < string, object > () : tutorialInfo;
		
		string tutorial = inTutId.ToString();
		if (tutorialInfo.ContainsKey (tutorial)) {
			tutorialInfo [tutorial] = status;
		} else {
			tutorialInfo [tutorial] = status;
		}
		
		mUserDetails [kUserTutorialProgressKey] = tutorialInfo;

		// Once every UI state's last tutorial for the current level is complete, the level is also
		// marked tutorial_complete in the LEVELS map.
		if (HasCompletedAllTutorialsForLevelInAllUI ()) {
			updateTutorialCompletionForLevel (RYGamePlayer.SharedInstance().CURRENT_LEVEL, true);
		}
	
	}

	/// <summary>
	/// Returns true only if at least one UI state has a last tutorial id (-1 means none) and every
	/// such tutorial is complete; the first incomplete one ends the loop with false.
	/// </summary>
	bool HasCompletedAllTutorialsForLevelInAllUI ()
	{
		bool isCompleted = false;
		
		Array values = Enum.GetValues (typeof(Remy.UserInterface.UserInterfaceStates));
		
		foreach (Remy.UserInterface.UserInterfaceStates uiPages in values) {
			int lastSavedTutId = RYTutorialDetailsManager.SharedInstance ().GetLastTutorialIdForLevel (RYGamePlayer.SharedInstance().CURRENT_LEVEL, uiPages);
			
			if (lastSavedTutId != -1) {
				if (HasCompletedTutorial (lastSavedTutId)) {
					isCompleted = true;
				} else {
					isCompleted = false;
					break;
				}
			}
		}
		
		return isCompleted;
	}

	public bool isBoosterUnlocked (Remy.VirtualPurchaseItems item)
	{
		bool isUnlocked = false;
		int unlockLvl = Convert.ToInt32 (RYVirtualItemDetailManager.SharedInstance().getVirtualCurrencyParam (item, VirtualItemsParam.eUnlockLevel));
		// Unlocked once the saved level count reaches one below the unlock level. Example: unlock
		// level 5 is reached with 4 levels saved.
		isUnlocked = mLevelProgress.Count >= unlockLvl - 1;
		return isUnlocked;
	}

	public int GetBoosterUnLockLevel (Remy.VirtualPurchaseItems item)
	{
		return Convert.ToInt32 (RYVirtualItemDetailManager.SharedInstance().getVirtualCurrencyParam (item, VirtualItemsParam.eUnlockLevel));

	}

	public bool HasCompletedTutorial (int inTutId)
	{
		bool isCompleted = false;
		
		Dictionary < string, object > tutorialInfo = mUserDetails.ContainsKey (kUserTutorialProgressKey) ? mUserDetails [kUserTutorialProgressKey] as Dictionary < string,object > : null;
		tutorialInfo = (tutorialInfo == null) ? new Dictionary < string,object > () : tutorialInfo;
		
		string tutorial = inTutId.ToString();
		if (tutorialInfo != null && tutorialInfo.ContainsKey (tutorial)) {
			// A missing id reads as false. A stored value is cast directly to bool, matching what
			// SetTutorialProgress stores.
			isCompleted = (bool)tutorialInfo [tutorial];
		} else {
			isCompleted = false;
		}
		
		return isCompleted;
	}
	
	public long GetUserBalance(Remy.CurrencyType inType)
	{
		long virtualCurrency = 0;
		// Currency balances are keyed by the currency enum int as a string under credit_balance in
		// crucial progress.
		string virtualCurrencyKey =  ((int)inType).ToString();

		Dictionary < string,object > currencyBalance = mCrucialUserProgress.ContainsKey (kUserCreditBalanceKey) ? mCrucialUserProgress [kUserCreditBalanceKey] as Dictionary < string,object > : null;
		currencyBalance = (currencyBalance == null) ? new Dictionary < string,object > () : currencyBalance;
		
		if( currencyBalance.ContainsKey(virtualCurrencyKey) )
		{
			virtualCurrency = Convert.ToInt64(currencyBalance[virtualCurrencyKey]);
		}
		else
		{
			// Upgrade from old save
			virtualCurrency = (long)RYConfigManager.SharedInstance().GetCurrencyDefault(inType);
			// A first read seeds the config default and saves the crucial store immediately.
			SetUserBalance(inType, virtualCurrency, true);
		}
		return virtualCurrency;
	}

	
	public int getChefBoxOpenedCount (Remy.ChefBoxes boxId)
	{
		int count = 0;
		
		// Reads chef_boxes_count → box id → "count"; a box with no entry reads 0.
		string boxGIFTID = Convert.ToInt32 (boxId).ToString ();
		if (mUserDetails.ContainsKey ("chef_boxes_count")) 
		{
			Dictionary<string, object> info = mUserDetails ["chef_boxes_count"] as Dictionary<string, object>;
			if (info.ContainsKey (boxGIFTID)) 
			{
				Dictionary<string, object> thisBox = info [boxGIFTID] as Dictionary<string, object>;
				count = System.Convert.ToInt32(thisBox["count"]);
			}
			else
			{
			}
		}
		else
		{
		}
		
		return count;
	}

	public bool isPayGateUnlocked(int level)
	{
		bool isUnlocked = false;

        // A level counts as unlocked if it is in the saved pay gate list.
        if(mUserDetails.ContainsKey("paygates"))
        {
            List<object> payGateObjList = mUserDetails["paygates"] as List<object>;
            if(payGateObjList != null)
            {
                for (int i = 0; i < payGateObjList.Count; i++ )
                {
                    int payGateLevel = Convert.ToInt32(payGateObjList[i]);
                    if (payGateLevel == level)
                    {
                        isUnlocked = true;
                        break;
                    }
                }

            }
        }

        // Reaching the gate by progress also unlocks it, and the level is added to the saved list.
        // Example: a gate at 20 with 20 levels saved returns true and records 20.
        if(!isUnlocked && mLevelProgress.Count >= level)
        {
            saveUnlockedPayGate(level);
            isUnlocked = true;
        }
				
		return isUnlocked;
	}
    public void saveUnlockedPayGate(int level)
    {
        if (mUserDetails.ContainsKey("paygates"))
        {
            List<object> payGateObjList = mUserDetails["paygates"] as List<object>;
            if (payGateObjList == null)
            {
                payGateObjList = new List<object>();
            }
            // Adds the level only if no stored entry converts to the same int, so the list holds
            // each gate once.
            bool IsFoundGate = payGateObjList.Exists((payGate) => {
                int value = Convert.ToInt32(payGate);
                if (value == level)
                {
                    return true;
                }
                else
                {
                    return false;
                }   
            });
            if(!IsFoundGate)
            {
                payGateObjList.Add(level);
            }
            mUserDetails["paygates"] = payGateObjList;
        }
        else
        {
            List<object> payGateObjList = new List<object>();
            payGateObjList.Add(level);
            mUserDetails.Add("paygates", payGateObjList);
        }
    }
	/// <summary>
	/// Keep the achievement progress in memory
	/// </summary>
	public void SaveAchievementProgress (Dictionary < string, object> inAchivementProgress)
	{
		// Replaces the in-memory achievement map; SaveUpdatedAchievementProgress writes it.
		mAchievementProgress = inAchivementProgress;
	}

	/// <summary>
	/// Save the achievement progress onto a file
	/// </summary>
	public void SaveUpdatedAchievementProgress ()
	{
		try
		{
			string filePath = Application.persistentDataPath;
			// A copy is serialized. Copying a null map throws ArgumentNullException, which the
			// outer catch turns into a log line, while the inner catch swallows write failures
			// silently.
			Dictionary < string, object > dictn = new Dictionary<string, object>(mAchievementProgress);
			string strGameData = MiniJSON.Json.Serialize (dictn);
			byte[] bytes = null;
			
			try {
				string someString = strGameData;
				bytes = RYUtilities.GetUTF8EncodedBytes (someString);
				RYUtilities.SaveToFile ("achievement_progresss", bytes, filePath, true); 
			} catch (System.Exception e) {

			}
		}
		catch
		{
			RYUtilities.LogText("Remy : Unity Reporting : RYUserConfigManager : SaveUpdatedUserData : ArgumentNullException");
		}
	}

	public void SaveUpdatedCrucialUserProgress ()
	{
		try
		{
			string filePath = Application.persistentDataPath;			
			// Same structure as the achievement save, for "crucial_user_progress".
			Dictionary < string, object > dictn = new Dictionary <string, object> (mCrucialUserProgress);			
			string strGameData = MiniJSON.Json.Serialize (dictn);
			byte[] bytes = null;

			try {
				string someString = strGameData;
				bytes = RYUtilities.GetUTF8EncodedBytes (someString);
				RYUtilities.SaveToFile ("crucial_user_progress", bytes, filePath, true); 
			} catch (System.Exception e) {
						
			}
		}
		catch
		{
			RYUtilities.LogText("Remy : Unity Reporting : RYUserConfigManager : SaveUpdatedUserData : ArgumentNullException");
		}
	}

	public void SaveUpdatedUserData ()
	{
		// Writes crucial progress, then achievements, then user details, and on the special event
		// screen also the special event details. Each step has its own error handling, so a
		// failure in one does not stop the others.
		SaveUpdatedCrucialUserProgress ();

		SaveUpdatedAchievementProgress ();

		try
		{
			string filePath = Application.persistentDataPath;
			
			Dictionary < string, object > dictn = new Dictionary<string, object>(mUserDetails);
			
			string strGameData = MiniJSON.Json.Serialize (dictn);
			byte[] bytes = null;
			
			try {
				string someString = strGameData;
				bytes = RYUtilities.GetUTF8EncodedBytes (someString);
				RYUtilities.SaveToFile ("user_details", bytes, filePath, true); 
			} catch (System.Exception e) {
				
			}

			if(RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN && (m_SpecialEventUserDetails != null))
			{
				dictn = new Dictionary<string, object>(m_SpecialEventUserDetails);
				bytes = RYUtilities.GetUTF8EncodedBytes (MiniJSON.Json.Serialize (dictn));
				RYUtilities.SaveToFile ("special_event_user_details", bytes, filePath, true); 
			}
		}
		catch
		{
			RYUtilities.LogText("Remy : Unity Reporting : RYUserConfigManager : SaveUpdatedUserData : ArgumentNullException");
		}
	
	}

	/// <summary>
	/// Save the session data onto a file
	/// </summary>
	public void SaveSessionData ()
	{
		// Unlike the other saves, this write has no try block, so any exception reaches the
		// caller.
		string filePath = Application.persistentDataPath;
		byte[] bytes = RYUtilities.GetUTF8EncodedBytes (MiniJSON.Json.Serialize (mUserSessionData));
		RYUtilities.SaveToFile ("user_session_data", bytes, filePath, true); 
	}
	
	public void AddGamePlayThrough (string actionNumber)
	{
		
		// Appends each action code to one PlayerPrefs string. Example: "29" then "30" append
		// "2930". After 100 calls in a run, further codes are dropped.
		string previousSavedString = PlayerPrefs.GetString ("Apsalar_GamePlayThrough", string.Empty);
		m_actionCounts++;
		
		if (m_actionCounts > 100) {
			return;
		}
		
		previousSavedString += actionNumber;
		PlayerPrefs.SetString ("Apsalar_GamePlayThrough", previousSavedString);
	}
	
	private bool m_animateCell = false;


	public bool animateLevelCell ()
	{
		return m_animateCell;
	}

	public void setAnimateLevelCell (bool val)
	{
		m_animateCell = val;
	}

	public void SaveSkillcardTutorialCompleted(Remy.ChefType inType, int status = 1)
	{
		if (mUserDetails != null) {
			// Only eLeo and eBob have flags. Any other chef stores nothing, but the full save
			// still runs.
			switch (inType) {
			case Remy.ChefType.eLeo:
				mUserDetails[kSkillCardTutLeo] = status;
				break;
			case Remy.ChefType.eBob:
				mUserDetails[kSkillCardTutBob] = status;
				break;
			}
		}
		
		SaveUpdatedUserData ();
	}

	public int GetSkillcardTutorialProgress(Remy.ChefType inType)
	{
		int progress = 0;
		// A chef type other than eLeo or eBob reads the eLeo flag.
		string chefID = kSkillCardTutLeo;
		switch (inType)
		{
		case Remy.ChefType.eLeo:
			chefID = kSkillCardTutLeo;
			break;
		case Remy.ChefType.eBob:
			chefID = kSkillCardTutBob;
			break;
		}
		
		if((mUserDetails != null) && mUserDetails.ContainsKey(chefID) )
		{
			progress = Convert.ToInt32(mUserDetails[chefID]);
		} 

		return progress;
	}

	public bool CanShowChefBox ()
	{
		bool canShow = false;
		
		// Both flags must equal exactly 1; CanShowChefBoxLevelMap below needs only the eBob flag.
		if ((GetSkillcardTutorialProgress (Remy.ChefType.eLeo) == 1) && (GetSkillcardTutorialProgress (Remy.ChefType.eBob) == 1)) {
			canShow  = true;
		}
		
		return canShow;
	}
	
	public bool CanShowChefBoxLevelMap ()
	{
		bool canShow = false;
		
		if (GetSkillcardTutorialProgress (Remy.ChefType.eBob) == 1) {
			canShow  = true;
		}
		
		return canShow;
	}
	
	public bool IsLevelMapFlowUIShowed ()
	{
		bool val = false;
		
		// Always returns true.
		val = true;
		return val;
	}

	public void SaveRequestedUserId(List<string> inData, bool shouldClear = false)
	{
		// Ids are copied into a List<object> so that the in-memory list has the same type as one
		// loaded from JSON.
		List<object> data = new List<object>();
		if (inData != null)
		{
			for (int i = 0; i < inData.Count; i++)
			{
				data.Add(inData[i]);
			}
		}

		if (!shouldClear)
		{
			if (mUserDetails.ContainsKey(kRequestedUserList))
			{
				List<object> previousData = mUserDetails[kRequestedUserList] as List<object>;
				// Appends to the saved list when it has entries; otherwise the new list replaces
				// it. shouldClear stores null, and HasRequestedForToday reads null as no requests.
				if (data != null && previousData != null && previousData.Count > 0)
				{
					previousData.AddRange(data);
				}
				else
				{
					previousData = data;
				}
				mUserDetails[kRequestedUserList] = previousData;
			}
			else
			{
				mUserDetails[kRequestedUserList] = data;
			}
		}
		else
		{
			mUserDetails[kRequestedUserList] = null;
		}
		SaveUpdatedUserData();
	}

	/// <summary>
	/// Linear search that compares each stored entry's string form with inId.
	/// </summary>
	public bool HasRequestedForToday(string inId)
	{
		bool isSentReq = false;
		if (mUserDetails.ContainsKey(kRequestedUserList))
		{
			object dta = mUserDetails[kRequestedUserList];
			List<object> request = dta as List<object>;

			if (request != null && request.Count > 0)
			{
				for (int i = 0; i < request.Count; i++)
				{
					string value = request[i].ToString();
					if (value.Equals(inId))
					{
						isSentReq = true;
						break;
					}
				}
			}
		}
		else
		{
			isSentReq = false;
		}

		return isSentReq;

	}

	/// <summary>
	/// True when the chef id is in the display list; a missing key or an empty list reads false.
	/// </summary>
	public bool GetChefDisplayForOneTime(int chefId)
	{
		bool value = false;
		if (mUserDetails.ContainsKey (kChefDisplayList)) {
			List<object> timedchefids = mUserDetails [kChefDisplayList] as List<object>;
			if (timedchefids != null && timedchefids.Count > 0) {
				for (int i = 0; i < timedchefids.Count; i++) {
					int id = Convert.ToInt32 (timedchefids [i]);
					if (chefId == id) {
						value = true;
						break;
					}
				}
			} else {
				value = false;
			}
		} else {
			value = false;
		}

		return value;
	}

	public void SetChefDisplayForOneTime(int chefId)
	{
		// The chef offered by the active subscription is not added to the display list.
		if (RYSubscriptionManager.SharedInstance().IS_SUBCRIPTION_ACTIVE && 
		    (RYSubscriptionManager.SharedInstance().CURRENT_SBCPTN_INFO != null) &&
		    ((int)RYSubscriptionManager.SharedInstance().CURRENT_SBCPTN_INFO.CHEF_AVAILABLE_TYPE == chefId)) {
			return;
		}
		if (mUserDetails.ContainsKey (kChefDisplayList)) {
			List<object> timedchefids = mUserDetails [kChefDisplayList] as List<object>;
			// Adds the chef once, and creates a new list when the stored one is missing, null or
			// empty.
			if (timedchefids != null && timedchefids.Count > 0) {
				bool value = false;
				for (int i = 0; i < timedchefids.Count; i++) {
					int id = Convert.ToInt32 (timedchefids [i]);
					if (chefId == id) {
						value = true;
						break;
					}
				}

				if (!value) {
					timedchefids.Add (chefId);
					mUserDetails [kChefDisplayList] = timedchefids;
				}
			} else {
				List<object> newids = new List<object> ();
				newids.Add (chefId);
				mUserDetails [kChefDisplayList] = newids;
			}
		} else {
			List<object> newids = new List<object> ();
			newids.Add (chefId);
			mUserDetails.Add (kChefDisplayList, newids);
		}

	}

	/// <summary>
	/// May return null when nothing has been saved.
	/// </summary>
	public List<object> GetChefForLaunchDisplay()
	{
		List<object> value = null;
		if ((mUserDetails != null) && mUserDetails.ContainsKey (kChefLaunchDisplay)) {
			value = mUserDetails [kChefLaunchDisplay] as List<object>;
		}

		return value;
	}

	public void SaveChefForLaunchDisplay(int chefId, bool toDelete)
	{
		List<object> value = new List<object>();
		if ((mUserDetails != null) && mUserDetails.ContainsKey (kChefLaunchDisplay)) {
			value = mUserDetails [kChefLaunchDisplay] as List<object>;
			if (value != null) {
				if (value.Count > 0) {
					if (toDelete) {
						for (int i=0; i<value.Count; i++) {
							int savedChefId = Convert.ToInt32 (value [i]);
							if (savedChefId == chefId) {
								value.Remove (value [i]);
							}
						}
					} else {
						// Adding does not check for an id already present, so the same chef can
						// appear more than once.
						value.Add(chefId);
					}
				} else if(!toDelete) {
					value.Add(chefId);
				}
			}
		} else if (!toDelete) {
			value.Add(chefId);
		}

		mUserDetails[kChefLaunchDisplay] = value;
	}

	public void SetABTestingConfig(int inConfig)
	{
		// -1 is skipped because GetABTestingConfig uses it to mean "no config"; a valid value is
		// also reported to analytics.
		if((mUserDetails != null) && (inConfig != -1))
		{
			mUserDetails[kABTesting] = inConfig;
			RYAnalyticsEventManager.SharedInstance().SetCustomDimenstionConfig(inConfig);
		}
	}

	/// <summary>
	/// Only the first install time is kept, stored as ticks; later calls leave it unchanged.
	/// </summary>
	public void SaveInstallTime(DateTime d)
	{
		if ((mUserDetails != null)) {
			if(!mUserDetails.ContainsKey("dl_install_time"))
			{
				mUserDetails.Add("dl_install_time", d.Ticks);
			}
		}
	}

	public DateTime GetInstallTime(out bool IsSet)
	{
		// When no time is saved, IsSet is false and the current time is returned as a placeholder.
		DateTime value = DateTime.Now;
		if ((mUserDetails != null)) {
			if(!mUserDetails.ContainsKey("dl_install_time"))
			{
				IsSet = false;
			}
			else
			{
				IsSet = true;
				value = new DateTime (Convert.ToInt64 (mUserDetails ["dl_install_time"]));
			}
		} else {
			IsSet = false;
		}
		return value;
	}

	public int GetABTestingConfig()
	{
		int config = -1;
		
		if ((mUserDetails != null) && mUserDetails.ContainsKey(kABTesting)) {
			config =  Convert.ToInt32 (mUserDetails [kABTesting]);
		}

		return config;
	}

	public void SyncUserData(Dictionary<string, object> inData)
	{
		// Takes the caller's dictionary as the new store, so keys the constructor seeds, such as
		// paygates, are present only if inData contains them.
		mUserDetails = inData;

		PerformDataSplitInUserDetailForOldUsers ();

		// Reading each balance seeds any missing currency with its default; writing it back saves
		// crucial progress and fires the currency events.
		SetUserBalance (Remy.CurrencyType.eStars, GetUserBalance (Remy.CurrencyType.eStars), true);
		SetUserBalance (Remy.CurrencyType.eGoldBars, GetUserBalance (Remy.CurrencyType.eGoldBars), true);
		
		SaveUpdatedUserData ();
		// Subscription setup after sync runs only when no subscription is already active, and
		// energy is resynced last.
		if(!RYSubscriptionManager.SharedInstance ().IS_SUBCRIPTION_ACTIVE)
		{
			RYSubscriptionManager.SharedInstance().InitializeSubscriptionAfterSync();
		}

		RYEnergyController.SharedInstance ().SyncCurrentEnergy ();
	}

	public void SyncLevelData(Dictionary<string, object> inData)
	{
		// Replaces normal level progress, writes it to "level_progress" and refreshes
		// current_level. LEVELMAP_LEVEL is set to -1 on the game player.
		mLevelProgress = inData;
		
		byte[] bytes = RYUtilities.GetUTF8EncodedBytes (MiniJSON.Json.Serialize (mLevelProgress));
		RYUtilities.SaveToFile ("level_progress", bytes, Application.persistentDataPath, true);
		if (mLevelProgress != null) {
			PlayerPrefs.SetInt ("current_level", mLevelProgress.Count);
		}

		RYGamePlayer.SharedInstance ().LEVELMAP_LEVEL = -1;

	}

	public void SyncCrucialUserProgress(Dictionary < string, object > inData)
	{
		// The split runs before writing so that any achievement entry inside the synced data moves
		// to mAchievementProgress instead of being saved into the crucial file.
		mCrucialUserProgress = inData;
		
		PerformDataSplitInUserDetailForOldUsers ();

		// Saves whatever achievement map the split left and tells RYAchievementManager to reload.
		SyncAchievementProgress (mAchievementProgress);

		byte[] bytes = RYUtilities.GetUTF8EncodedBytes (MiniJSON.Json.Serialize (mCrucialUserProgress));
		RYUtilities.SaveToFile ("crucial_user_progress", bytes, Application.persistentDataPath, true);
	}

	public void SyncAchievementProgress(Dictionary < string, object > inData)
	{
		mAchievementProgress = inData;

		byte[] bytes = RYUtilities.GetUTF8EncodedBytes (MiniJSON.Json.Serialize (mAchievementProgress));
		RYUtilities.SaveToFile ("achievement_progresss", bytes, Application.persistentDataPath, true);

		RYAchievementManager.SharedInstance().UpdateAchievementData();
	
	}
	
	public bool isGiftClaimedForLevel (Remy.GiftType type, int level)
	{
		bool isClaimed = false;
		
		// Timed gifts use their own list, so one level can have a normal claim and a timed claim
		// recorded separately.
		string key = "normal_gift_claimed";
		if (type == Remy.GiftType.eTimedGift) {
			key = "timed_gift_claimed";
		}
		
		if (mUserDetails.ContainsKey (key)) {
			List<object> levels = mUserDetails [key] as List<object>;
			if (levels != null) {
				for (int i = 0; i < levels.Count; i++) {
					int value = Convert.ToInt32 (levels [i]);
					if (value == level) {
						isClaimed = true;
						break;
					}
				}
			}
		}
		
		return isClaimed;
	}

	/// <summary>
	/// Adds the level once per gift type and saves all user data whenever the list changes.
	/// </summary>
	public void setGiftClaimedForLevel (Remy.GiftType type, int level)
	{
		string kKey = "normal_gift_claimed";
		
		if (type == Remy.GiftType.eTimedGift) {
			kKey = "timed_gift_claimed";
		}
		
		if (mUserDetails.ContainsKey (kKey)) {
			List<object> levels = mUserDetails [kKey] as List<object>;
			
			if (levels != null) {
				bool hasClaimed = false;
				for (int i = 0; i < levels.Count; i++) {
					int value = Convert.ToInt32 (levels [i]);
					if (value == level) {
						hasClaimed = true;
						break;
					}
				}
				
				if (!hasClaimed) {
					levels.Add (level);
					mUserDetails [kKey] = levels;
					
					SaveUpdatedUserData ();
				}
			} else {
				levels = new List<object> ();
				levels.Add (level);
				mUserDetails [kKey] = levels;

				SaveUpdatedUserData ();
			}
		} else {
			List<object> claimedByThisLevel = new List<object>();
			claimedByThisLevel.Add (level);
			mUserDetails.Add (kKey, claimedByThisLevel);

			SaveUpdatedUserData ();
		}
	}

	/// <summary>
	/// A chef falls short when its evolve level is below the expected one, or equal with a lower
	/// upgrade level. Example: expected (3,2) fails against (3,1) but passes against (4,0). A null
	/// list passes, and the first shortfall stops the loop.
	/// </summary>
	public bool AreChefsUpgradeAsExpected (List<int> chefIds, int level)
	{
		bool correct = true;
		if (chefIds != null) {
			for (int k=0; k<chefIds.Count; k++) {
				int chefId = chefIds [k];
				int evolveLevel = RYChefDetailManager.SharedInstance ().GetExpectedEvolveLevelForChefAtLevel (chefId, level);
				int upgradeLevel = RYChefDetailManager.SharedInstance ().GetExpectedUpgradeLevelForChefAtLevel (chefId, level);
				
				int presentEvolveLevel = GetChefEvolveLevel ((Remy.ChefType)chefId);
				int presentUpgradeLevel = GetChefUpgradeLevel ((Remy.ChefType)chefId);
				
				if (evolveLevel > presentEvolveLevel || (evolveLevel == presentEvolveLevel && upgradeLevel > presentUpgradeLevel)) {
					correct = false;
					break;
				}
			}
		}
		return correct;
	}
	
	/// <summary>
	/// Single-chef version of the same comparison.
	/// </summary>
	public bool ISChefUpgradeAsExpected (int chefid, int level)
	{
		bool correct = true;
		
		int evolveLevel = RYChefDetailManager.SharedInstance ().GetExpectedEvolveLevelForChefAtLevel (chefid, level);
		int upgradeLevel = RYChefDetailManager.SharedInstance ().GetExpectedUpgradeLevelForChefAtLevel (chefid, level);
			
		int presentEvolveLevel = GetChefEvolveLevel ((Remy.ChefType)chefid);
		int presentUpgradeLevel = GetChefUpgradeLevel ((Remy.ChefType)chefid);
			
		if (evolveLevel > presentEvolveLevel || (evolveLevel == presentEvolveLevel && upgradeLevel > presentUpgradeLevel)) {
			correct = false;
		}
		
		return correct;
	}
	public void SetChefJournalDay(int inDay)
	{
		if (mUserDetails.ContainsKey(kChefJournalDay)) {
			mUserDetails [kChefJournalDay] = inDay;
		} else {
			mUserDetails.Add(kChefJournalDay, inDay);
		}
	}

	public int GetChefJournalDay()
	{
		int value = 0;

		// A missing day is seeded with 1.
		if (!mUserDetails.ContainsKey (kChefJournalDay)) {
			mUserDetails.Add (kChefJournalDay, 1);
		}

		value = Convert.ToInt32 (mUserDetails [kChefJournalDay]);

		// A stored 0 is replaced by the journal day configured for the current level count from
		// LevelProgress, which follows the special event screen choice; it stays 0 while that
		// count is 0.
		if (value == 0) {
			int level = SharedInstance().LevelProgress.Count;
			if (level > 0)
			{
				value = RYJournalConfigManager.SharedInstance().GetJournalDayForLevel(level);
				SetChefJournalDay(value);
			}
		}

		return value;
	}

	public void SetChefJournalStar(int inStar)
	{
		if (mUserDetails.ContainsKey(kChefJournalStar)) {
			mUserDetails [kChefJournalStar] = inStar;
		} else {
			mUserDetails.Add(kChefJournalStar, inStar);
		}
	}
	
	public int GetChefJournalStar()
	{
		int value = 0;
		
		if (!mUserDetails.ContainsKey (kChefJournalStar)) {
			mUserDetails.Add (kChefJournalStar, 0);
		}
		
		value = Convert.ToInt32 (mUserDetails [kChefJournalStar]);
		
		return value;
	}

	/// <summary>
	/// True only on the first call ever, because the first call stores a marker that is persisted
	/// with the next user-details save.
	/// </summary>
	public bool ChefJournalOpenFirstTime()
	{
		bool shouldPlayAnimation = false;
		
		if (!mUserDetails.ContainsKey (kChefJournalOpen)) {
			mUserDetails.Add (kChefJournalOpen, "chef_journal_opened");
			shouldPlayAnimation = true;
		} else {
			shouldPlayAnimation = false;
		}

		return shouldPlayAnimation;
	}

	public void SetSessionEndTime(string inDate)
	{
		if (mUserDetails.ContainsKey(kSessionEndTime)) {
			mUserDetails [kSessionEndTime] = inDate;
		} else {
			mUserDetails.Add(kSessionEndTime, inDate);
		}
	}

	/// <summary>
	/// The stored string is later parsed with Convert.ToDateTime by GetAddictionType, so it must
	/// use a format the current culture can read.
	/// </summary>
	public string GetSessionEndTime()
	{
		string value = null;
		
		if (mUserDetails.ContainsKey (kSessionEndTime)) {
			value = mUserDetails [kSessionEndTime] as string;
		}
		
		return value;
	}

	public void SetNoMoreLivesPurchasedCount(int inPurchaseCount)
	{
		if (mUserDetails.ContainsKey(kNoMoreLivesPurchased)) {
			mUserDetails [kNoMoreLivesPurchased] = inPurchaseCount;
		} else {
			mUserDetails.Add(kNoMoreLivesPurchased, inPurchaseCount);
		}
	}

	public int GetNoMoreLivesPurchasedCount()
	{
		int purchaseCount = 0;
		
		if (mUserDetails.ContainsKey (kNoMoreLivesPurchased)) {
			purchaseCount = Convert.ToInt32 (mUserDetails [kNoMoreLivesPurchased]);
		}
		
		return purchaseCount;
	}

	/// <summary>
	/// Compares daily session minutes over recent days. Example: with the oldest session 6 days
	/// before today, the days from yesterday back to the day after the oldest (5 days) are checked;
	/// if 4 of them count as churn days, 4 ≥ 2.5 and the probability is 80, giving eHighChurning.
	/// </summary>
	public Remy.ChurnType GetUserChurType (bool isForced = false)
	{
		Remy.ChurnType type = Remy.ChurnType.eNonChurning;
		if (RYConfigManager.SharedInstance().IsEnableChurning() || isForced) {

			if (mUserSessionData != null && mUserSessionData.ContainsKey (kSessionDetails)) {
				Dictionary < string, object > allSessions = mUserSessionData [kSessionDetails] as Dictionary < string, object >;
				if (allSessions != null) {
					DateTime oldestDate = GetOldestDateTimeEntryForSessionData ();
					
					DateTime currentDate = DateTime.Now;
					currentDate = new DateTime (currentDate.Year, currentDate.Month, currentDate.Day);
					
					TimeSpan difference = currentDate - oldestDate;
					
					DateTime todaysDate = currentDate.AddDays (-1);				
					
					if (difference.TotalMinutes > 0) { 
						
						TimeSpan difference1 = todaysDate - oldestDate;
						// Needs at least minimumDaysToConsiderForChurning days of history up to
						// yesterday; otherwise the type stays non-churning.
						if ((difference1.TotalDays + 1) >= RYConfigManager.SharedInstance ().minimumDaysToConsiderForChurning ()) {
							TimeSpan difference2 = todaysDate - oldestDate;
							
							int noChurningDays = 0;
							
							do {
								DateTime previousDate = todaysDate.AddDays (-1);
								
								// A day counts toward churn when it has no session, or when it has
								// fewer minutes than the day before; a day whose previous day has
								// no session is skipped. The oldest day itself is only used as a
								// previous day.
								if (!allSessions.ContainsKey (todaysDate.ToShortDateString ())) {
									noChurningDays ++;
									todaysDate = todaysDate.AddDays (-1);
								} else if (!allSessions.ContainsKey (previousDate.ToShortDateString ())) {
									todaysDate = todaysDate.AddDays (-1);
								} else if (allSessions.ContainsKey (todaysDate.ToShortDateString ()) && allSessions.ContainsKey (previousDate.ToShortDateString ())) {
									double todaysTime = Convert.ToDouble (allSessions [todaysDate.ToShortDateString ()]);
									double previousTime = Convert.ToDouble (allSessions [previousDate.ToShortDateString ()]);
									
									if (todaysTime < previousTime) {
										noChurningDays ++;
									}
									
									todaysDate = todaysDate.AddDays (-1);
								} else {
									todaysDate = todaysDate.AddDays (-1);
								}
								
								difference2 = todaysDate - oldestDate;
								
							} while (difference2.TotalMinutes > 0);
							
							// Below half of the span no type is assigned, and the thresholds 100,
							// 80, 65 and 50 then choose the churn type.
							if (noChurningDays >= (difference1.TotalDays / 2)) {
								
								float churningProbability = (noChurningDays / ((float)difference1.TotalDays)) * 100;
								
								if (churningProbability >= 100) {
									type = Remy.ChurnType.eChurned;
								} else if (churningProbability >= 80) {
									type = Remy.ChurnType.eHighChurning;
								} else if (churningProbability >= 65) {
									type = Remy.ChurnType.eModerateChurning;
								} else if (churningProbability >= 50) {
									type = Remy.ChurnType.eLowChurning;
								}
							}
						}
					}
				}
			}
		}

		return type;

	}

	/// <summary>
	/// Compares recorded failures with configured max attempts over up to
	/// LevelsToConsiderForPlayerSkill levels before inLevel, counting only levels with DDA impact.
	/// Example: 20 allowed and 26 failed is a 30% loss, which gives low skill if the low threshold
	/// is at most 30.
	/// </summary>
	public Remy.PlayerSkillLevel GetPlayerSkillLevel (int inLevel, bool isForced = false)
	{	
		Remy.PlayerSkillLevel skillType = Remy.PlayerSkillLevel.eOptimalSkilledPlayer;
		
		if (RYConfigManager.SharedInstance().IsEnablePlayerSkill() || isForced) {
			int actualAttempts = 0;
			int playedAttempts = 0;

			int maxLevelsToBeConsidered = RYConfigManager.SharedInstance().LevelsToConsiderForPlayerSkill();
			int startLevel = inLevel - maxLevelsToBeConsidered;
			if(startLevel <= 0)
			{
				startLevel = 1;
			}

			for (int i=startLevel; i<inLevel; i++) {

				if (RYConfigManager.SharedInstance().IsEnableDDAImpact(i)) {
					actualAttempts += RYConfigManager.SharedInstance ().getMaxAttemptsForLevel (i, true);
					playedAttempts += getFailedAttemptCountForLevel (i);
				}

			}
			
			// Equal totals, including none at all, count as optimal, and a difference under the
			// configured threshold also leaves the player optimal.
			if (playedAttempts == actualAttempts) {
				skillType = Remy.PlayerSkillLevel.eOptimalSkilledPlayer;
			} else if (playedAttempts > actualAttempts) {
				float lowSkillPercentage = RYConfigManager.SharedInstance ().getPerformancePercentageLow ();
				int totalAttemptsMissed = playedAttempts - actualAttempts;
				float playerLossPerct = (100f * totalAttemptsMissed) / actualAttempts;
				if (playerLossPerct >= lowSkillPercentage) {
					skillType = Remy.PlayerSkillLevel.eLowSkilledPlayer;
				}
			} else if (playedAttempts < actualAttempts) {
				float highSkillPercentage = RYConfigManager.SharedInstance ().getPerformancePercentageHigh ();
				int totalAttemptsSaved = actualAttempts - playedAttempts;
				float playerLossPerct = (100f * totalAttemptsSaved) / actualAttempts;
				if (playerLossPerct >= highSkillPercentage) {
					skillType = Remy.PlayerSkillLevel.eHighSkilledPlayer;
				}
			}
		}

		return skillType;
	}

	/// <summary>
	/// Measures the gap between the saved session end time and the ticks in PlayerPrefs
	/// current_time_new. Example: with a minimum return time of 5, a heavy threshold of 60 and a
	/// fairly threshold of 240, a gap of 30 is heavy, 120 fairly and 300 less; 3 is heavy and sets
	/// the ignore flag.
	/// </summary>
	public Remy.AddictionType GetAddictionType (bool isForced = false)
	{
		Remy.AddictionType type = Remy.AddictionType.eLessAddicted; 
		
		if (RYConfigManager.SharedInstance().IsEnableAddiction() || isForced) {
			
			if (PlayerPrefs.HasKey ("current_time_new")) {
				
				string lastSessionTime = SharedInstance().GetSessionEndTime();

				if (lastSessionTime != null)
				{
					DateTime savedTime = Convert.ToDateTime (lastSessionTime);
					DateTime currentTime = new DateTime (Convert.ToInt64 (PlayerPrefs.GetString ("current_time_new")));
					
					TimeSpan diff =  currentTime - savedTime;
					
					int diffInMinutes = (int)diff.TotalMinutes;
					
					int minimumReturnTimeInMinutes = RYConfigManager.SharedInstance().MinimumReturnTime();
					
					if(diffInMinutes > minimumReturnTimeInMinutes)
					{	
						int heavyAddictionInMin = RYConfigManager.SharedInstance().ThresholdForHeavilyAddicted();
						int fairlyAddictionInMin = RYConfigManager.SharedInstance().ThresholdForFairlyAddicted();
						
						if (diffInMinutes <= heavyAddictionInMin) {
							type = Remy.AddictionType.eHeavilyAddicted;
						} else if (diffInMinutes <= fairlyAddictionInMin) {
							type = Remy.AddictionType.eFairlyAddicted;
						} else {
							type = Remy.AddictionType.eLessAddicted;
						}
					}
					else
					{
						// Incase user comes back within minimum return time to Home Screen, then maintain the status quo ...
						type = Remy.AddictionType.eHeavilyAddicted;
						mIsIgnoreAddiction = true;
					}
				}
				else
				{
					// Missing timing data also sets mIsIgnoreAddiction, which stops the addiction
					// factor in GetAddictionEquivalentDDAFactor.
					mIsIgnoreAddiction = true;
				}
			}
			else
			{
				mIsIgnoreAddiction = true;
			}
		}

		return type; 
	}

	public Remy.SpendingType GetSpendingType (bool isForced = false)
	{
		Remy.SpendingType type = Remy.SpendingType.eNonSpender; 
		
		if (RYConfigManager.SharedInstance().IsEnableSpending() || isForced) {
			
			List<int> blockersList = new List<int>() {10, 4, 0};
			int lastIndex = blockersList.Count;

			int levels = RYUserConfigManager.SharedInstance().LevelProgress.Count;

			float[] spendings = new float[lastIndex];//blockers, buildup, simple

			if (levels > 0) 
			{

				int[] totalLevelSpendings = new int[lastIndex];
				int[] totalLevelsOfEachType = new int[lastIndex];

				// Each saved level goes into the first bucket whose threshold its max attempts
				// reach: 10 or more goes to the first, 4 to 9 to the second, and 0 to 3 to the
				// third.
				for (int i=1; i<=levels; i++)
				{
					int blockers = RYConfigManager.SharedInstance().getMaxAttemptsForLevel(i, true);

					for(int k=0; k<lastIndex; k++)
					{
						if(blockers >= blockersList[k])
						{
							totalLevelsOfEachType[k]++;
							totalLevelSpendings[k] += GetSpendingsOfLevel(i);
							break;
						}
					}
				}

				for (int i=0; i<lastIndex; i++)
				{
					if(totalLevelsOfEachType[i] > 0)
					{
						int level_multiplier = 0;
						if( i == 0 )
						{
							level_multiplier = RYConfigManager.SharedInstance().BlockerLevelMultiplier();
						}
						else if( i == 1 )
						{
							level_multiplier = RYConfigManager.SharedInstance().BuildUpLevelMultiplier();
						}
						else
						{
							level_multiplier = RYConfigManager.SharedInstance().SimpleLevelMultiplier();
						}
						// Each bucket contributes its average spend per level times its integer
						// multiplier; an empty bucket contributes 0.
						spendings[i] = (totalLevelSpendings[i] / ((float)totalLevelsOfEachType[i])) * level_multiplier;
					}

				}

				float totalMoveSpendings =  0;
				for (int i=0; i<lastIndex; i++)
				{
					totalMoveSpendings += spendings[i];
				}
				
				totalMoveSpendings += GetNoMoreLivesPurchasedCount() * RYConfigManager.SharedInstance().NoMoreLivesMultiplier();
				totalMoveSpendings += GetChefPurchasedCount() * RYConfigManager.SharedInstance().SpecialChefUnlockMultiplier();
				
				// Example: 10 levels and a weighted total of 15 give ((15 - 10) / 10) × 100 = 50,
				// which is then compared with the heavy, medium and low thresholds in that order.
				float spendingPercentage = ((totalMoveSpendings - levels) / levels) * 100;
				
				if (spendingPercentage >= RYConfigManager.SharedInstance().SpendingPercentageHeavy()) {
					type = Remy.SpendingType.eHeavySpender;
				} else if (spendingPercentage >= RYConfigManager.SharedInstance().SpendingPercentageMedium()) {
					type = Remy.SpendingType.eMediumSpender;
				} else if (spendingPercentage >= RYConfigManager.SharedInstance().SpendingPercentageLow()) {
					type = Remy.SpendingType.eLowSpender;
				} else {
					type = Remy.SpendingType.eNonSpender;
				}
			}
		}

		

		return type;
	}

	public Remy.BoosterAccumulatorType GetBoosterAccumulatorType (bool isForced = false)
	{
		Remy.BoosterAccumulatorType type = Remy.BoosterAccumulatorType.eNonBoosterAccumulator;
		if (RYConfigManager.SharedInstance().IsEnableBoosterAccumulator() || isForced) {
			// Reads the stored mPlayerSpendingType rather than computing it, so applyDDA sets the
			// spending type first. Only low or non spenders holding more of any one of these three
			// boosters than its threshold are flagged.
			if (mPlayerSpendingType == Remy.SpendingType.eLowSpender || mPlayerSpendingType == Remy.SpendingType.eNonSpender){
				
				List<Remy.VirtualPurchaseItems> inGameBoosters = new List<Remy.VirtualPurchaseItems> {	Remy.VirtualPurchaseItems.eSmasher, Remy.VirtualPurchaseItems.eColorBomb,  Remy.VirtualPurchaseItems.eSwapper };
				
				for (int i=0; i<inGameBoosters.Count; i++)
				{
					int threshold = RYConfigManager.SharedInstance().GetInGameBoosterThresholdCount(inGameBoosters[i]);
					
					int totalBoostersWithUser = RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(inGameBoosters[i]);
					if(totalBoostersWithUser > threshold)
					{
						type = Remy.BoosterAccumulatorType.eBoosterAccumulator;
						break;
					}
				}
			}
		}

		return type;
	}

	public int GetSpendingsOfLevel (int inLevel)
	{
		// Sums purchased move packs and all in-game booster uses saved for the level in play data;
		// a missing level gives 0.
		int spendings = 0;
		if (mUserPlayData != null) {
			string kLevelNo = "level_{0}";
			kLevelNo = string.Format (kLevelNo, inLevel);
			if (mUserPlayData.ContainsKey (kLevelNo)) {
				Dictionary<string, object> levelInfo = mUserPlayData [kLevelNo] as Dictionary<string, object>;
				string key1 = "total_5moves";
				string ingameBooster = "ingame_booster_used";
				
				if (levelInfo.ContainsKey (key1)) {
					spendings += Convert.ToInt32 (levelInfo [key1]);
				}
				
				if (levelInfo.ContainsKey (ingameBooster)) {
					Dictionary <string, object> previousCounts = levelInfo [ingameBooster] as Dictionary<string, object>;
					if (previousCounts != null && previousCounts.Count > 0) {
						foreach (KeyValuePair<string, object> keyValue in previousCounts) {
							spendings += Convert.ToInt32 (keyValue.Value);
						}
					}
				}
			}
		}

		return spendings;
	}

	// Applies to the next levels, when ever an user fails an level....
	public void applyDDA (int inLevel)
	{
		Remy.DDAFactors factor = Remy.DDAFactors.eNone;
		
		// The profile is refreshed on every call, even with DDA disabled, because the booster
		// accumulator check reads the spending type set just before it.
		mPlayerChurnType = GetUserChurType ();
		mPlayerSkillLevel = GetPlayerSkillLevel (inLevel);
		mPlayerSpendingType = GetSpendingType ();
		mPlayerBoosterAccumulatorType = GetBoosterAccumulatorType ();

		if (RYConfigManager.SharedInstance().IsEnableDDA()) {

			factor = GetPriorityDDAFactor (mPlayerChurnType, mPlayerSkillLevel, mPlayerAddictionType, mPlayerSpendingType, mPlayerBoosterAccumulatorType);

			if (factor != Remy.DDAFactors.eNone) {
				// If the next level priority is higher than the current one AND we have already ran the strategy then quit DDA
				if (factor <= mPlayerDDAFactor && mLevelAffectedCount != 0 && inLevel<(mLevelDDAEffectStart + mLevelAffectedCount)) {
					return;
				}

				#region Adaptive DDA
				// 0 , 1 , 2 , 4 , 6 , 8 , 10 , 13 , 16 , 20 , 24
				List<int> ddaDelta = new List<int>{ 0, 1, 2, 4, 6, 8, 10, 13, 16, 20, 24 };

				int levelCount = RYConfigManager.SharedInstance().LevelsToAffectDDA(factor);
				bool isEasy = RYConfigManager.SharedInstance().MakeLevelEasy(factor);

				
				
				// update the current level counter once all this pre requisites are satisfied...
				mLevelDDAEffectStart = inLevel;
				mLevelAffectedCount = levelCount;
				
				// Easy mode sets each affected level's offset to minus its max attempts when the
				// level has a difficulty step above 0. Levels without DDA impact, or with no step,
				// get 0.
				if (isEasy) {
					for (int i=inLevel; i<inLevel+levelCount; i++) {
						if (RYConfigManager.SharedInstance().IsEnableDDAImpact(i)) {
							int difficultyStep = (int)RYConfigManager.SharedInstance ().getDifficultyStepForLevelFromConfig (i);
							if (difficultyStep > 0)
							{
								int maxAttempts = RYConfigManager.SharedInstance().getMaxAttemptsForLevel(i, false);
								int offset = -maxAttempts;
								setDDAOffsetForMaxAttempts (i, offset, true);
							} 
							else
							{
								setDDAOffsetForMaxAttempts (i, 0, true);
							}
						} else {
							setDDAOffsetForMaxAttempts (i, 0, true);
						}
					}
				} else {
					int difficultyChangeSteps = RYConfigManager.SharedInstance ().GetDifficultyChangeSteps (factor);
					for (int i=inLevel; i<inLevel+levelCount; i++) {
						if (RYConfigManager.SharedInstance().IsEnableDDAImpact(i)) {
							if (difficultyChangeSteps != 0) {
								int inGameLevelDifficulty = (int)RYConfigManager.SharedInstance ().getDifficultyStepForLevelFromConfig (i);
								
								// A negative change only lowers levels at difficulty 3 or more and
								// never below 2. Example: difficulty 5 with -4 gives 1, raised to
								// 2; ddaDelta[2] = 2 minus 6 max attempts gives an offset of -4.
								if(difficultyChangeSteps < 0)
								{
									if(inGameLevelDifficulty >= 3)
									{
										int tempDiffStep = inGameLevelDifficulty + difficultyChangeSteps;
										int minimumDifficulty = 2;
										if(tempDiffStep < minimumDifficulty) tempDiffStep = minimumDifficulty;
										int blockers = RYConfigManager.SharedInstance ().getMaxAttemptsForLevel (i, false);
										int offset = ddaDelta [tempDiffStep] - blockers;
										setDDAOffsetForMaxAttempts (i, offset, true);
									} 
									else
									{
										setDDAOffsetForMaxAttempts (i, 0, true);
									}
								}
								else
								{
									// A positive change is capped at the last ddaDelta index.
									// Example: difficulty 9 with +3 gives 12, capped at 10, so
									// ddaDelta[10] = 24 minus the level's max attempts.
									int tempDiffStep = inGameLevelDifficulty + difficultyChangeSteps;
									if(tempDiffStep >= ddaDelta.Count)
									{
										tempDiffStep = ddaDelta.Count - 1;
									}
									int blockers = RYConfigManager.SharedInstance ().getMaxAttemptsForLevel (i, false);
									int offset = ddaDelta [tempDiffStep] - blockers;
									setDDAOffsetForMaxAttempts (i, offset, true);
								}
							} else {
								setDDAOffsetForMaxAttempts (i, 0, true);
							}
						} else {
							setDDAOffsetForMaxAttempts (i, 0, true);
						}
					}
				}
				#endregion
			} else {
				// When no DDA
				setDDAOffsetForMaxAttempts (inLevel, 0, true);
			}
		}
		
		mPlayerDDAFactor = factor;
	}

	public void CheckDDAFactorConsidered (int inLevel)
	{
		// Fires from the last level of the window onward. Example: start 10 with count 3 fires at
		// 12. With no window open (both zero) it fires for any level of -1 or more.
		if (inLevel >= mLevelDDAEffectStart + mLevelAffectedCount - 1) {

			if (RYConfigManager.SharedInstance ().IsEnableDDA ()) {
				// Ending a window disables the factor that drove it: addiction and churn through
				// their ignore flags, in-app purchase by clearing its flag.
				if (mPlayerDDAFactor == Remy.DDAFactors.eHeavilyAddicted || mPlayerDDAFactor == Remy.DDAFactors.eFairlyAddicted || mPlayerDDAFactor == Remy.DDAFactors.eLessAddicted) {
					mIsIgnoreAddiction = true;
				} else if (mPlayerDDAFactor == Remy.DDAFactors.eInAppPurchase) {
					mInAppPurchaseEffect = false;
				} else if (mPlayerDDAFactor == Remy.DDAFactors.eChurning || mPlayerDDAFactor == Remy.DDAFactors.eNonChurning) {
					mIsIgnoreChurning = true;
				}

				mLevelDDAEffectStart = 0;
				mLevelAffectedCount = 0;
			}
		}
	}

	public Remy.DDAFactors GetPriorityDDAFactor (Remy.ChurnType inChurn, Remy.PlayerSkillLevel inPlayerSkill, Remy.AddictionType inAddiction, Remy.SpendingType inSpending, Remy.BoosterAccumulatorType inAccumulator)
	{
		Remy.DDAFactors factor = Remy.DDAFactors.eNone;
		// Six parameters in a fixed slot order. Without a config priority list the highest enum
		// value wins; with a list, the factor found latest in the list wins. Example: churn at
		// list index 0 and skill at index 2 choose skill.
		int totalParameterCount = 6;
		
		List<int> ddaPriorityList = RYConfigManager.SharedInstance ().DDAPriorityList();

		int[] priorityIndex = new int[totalParameterCount];
		if (ddaPriorityList == null) {

			priorityIndex [0] = (int)GetInAppPurchaseEquivalentDDAFactor ();
			priorityIndex [1] = (int)GetChurningEquivalentDDAFactor (inChurn);
			priorityIndex [2] = (int)GetPlayerSkillEquivalentDDAFactor (inPlayerSkill);
			priorityIndex [3] = (int)GetAddictionEquivalentDDAFactor (inAddiction);
			priorityIndex [4] = (int)GetSpendingEquivalentDDAFactor (inSpending);
			priorityIndex [5] = (int)GetBoosterAccumulatorEquivalentDDAFactor (inAccumulator);
		} else {
			priorityIndex [0] = ddaPriorityList.IndexOf ((int)GetInAppPurchaseEquivalentDDAFactor ());
			priorityIndex [1] = ddaPriorityList.IndexOf ((int)GetChurningEquivalentDDAFactor (inChurn));
			priorityIndex [2] = ddaPriorityList.IndexOf ((int)GetPlayerSkillEquivalentDDAFactor (inPlayerSkill));
			priorityIndex [3] = ddaPriorityList.IndexOf ((int)GetAddictionEquivalentDDAFactor (inAddiction));
			priorityIndex [4] = ddaPriorityList.IndexOf ((int)GetSpendingEquivalentDDAFactor (inSpending));
			priorityIndex [5] = ddaPriorityList.IndexOf ((int)GetBoosterAccumulatorEquivalentDDAFactor (inAccumulator));
		}
		
		int maxIndex = priorityIndex [0];
		// Start from 1 cause 0 is being used as the start point
		for (int i=1; i<totalParameterCount; i++) {
			if (priorityIndex [i] > maxIndex) {
				maxIndex = priorityIndex [i];
			}
		}
		
		if (ddaPriorityList == null) {
			factor = (Remy.DDAFactors)(maxIndex);
		} else {
			factor = (Remy.DDAFactors)(ddaPriorityList [maxIndex]);
		}
		
		return factor;
	}

	public Remy.DDAFactors GetInAppPurchaseEquivalentDDAFactor ()
	{
		Remy.DDAFactors factor = Remy.DDAFactors.eNone;
		
		// Needs both the config switch and the in-app flag set through IN_APP_PURCHASE.
		if (RYConfigManager.SharedInstance().IsEnableInAppPurchaseEffect() && mInAppPurchaseEffect) {
			factor = Remy.DDAFactors.eInAppPurchase;
		}
		
		return factor;
	}
    
	public Remy.DDAFactors GetChurningEquivalentDDAFactor (Remy.ChurnType inChurn)
	{
		Remy.DDAFactors factor = Remy.DDAFactors.eNone;
		
		// Only applies when churning is enabled, not being ignored, and no session time is
		// recorded for today. eLowChurning maps to no factor, like any other unlisted value.
		if (RYConfigManager.SharedInstance().IsEnableChurning() && !mIsIgnoreChurning && !(SharedInstance().UserSessionTimeExistsForDate(DateTime.Now))) {
			switch (inChurn) {
			case Remy.ChurnType.eNonChurning : 
				factor = Remy.DDAFactors.eNonChurning;
				break;
			case Remy.ChurnType.eModerateChurning : 
			case Remy.ChurnType.eHighChurning : 
			case Remy.ChurnType.eChurned : 
				factor = Remy.DDAFactors.eChurning;
				break;
				
			default : factor = Remy.DDAFactors.eNone; 
				break;	
			}
		}
		
		return factor;
	}

	public Remy.DDAFactors GetPlayerSkillEquivalentDDAFactor (Remy.PlayerSkillLevel inPlayerSkill)
	{
		Remy.DDAFactors factor = Remy.DDAFactors.eNone;
		
		if (RYConfigManager.SharedInstance().IsEnablePlayerSkill()) {
			switch (inPlayerSkill) {
			case Remy.PlayerSkillLevel.eHighSkilledPlayer : factor = Remy.DDAFactors.eHighSkilled;
				break;
			case Remy.PlayerSkillLevel.eOptimalSkilledPlayer : factor = Remy.DDAFactors.eOptimalSkilled; 
				break;
			case Remy.PlayerSkillLevel.eLowSkilledPlayer : factor = Remy.DDAFactors.eLowSkilled; 
				break;
				
			default : factor = Remy.DDAFactors.eNone;
				break;	
			}
		}
		
		return factor;
	}

	public Remy.DDAFactors GetAddictionEquivalentDDAFactor (Remy.AddictionType inAddiction)
	{
		Remy.DDAFactors factor = Remy.DDAFactors.eNone;
		
		if (RYConfigManager.SharedInstance().IsEnableAddiction() && !mIsIgnoreAddiction) {
			switch (inAddiction) {
			case Remy.AddictionType.eHeavilyAddicted : 
				factor = Remy.DDAFactors.eHeavilyAddicted; 
				break;
			case Remy.AddictionType.eFairlyAddicted : 
				factor = Remy.DDAFactors.eFairlyAddicted;
				break;
			case Remy.AddictionType.eLessAddicted : 
				factor = Remy.DDAFactors.eLessAddicted; 
				break;
				
			default : factor = Remy.DDAFactors.eNone; 
				break;	
			}
		}
		return factor;
	}

	public Remy.DDAFactors GetSpendingEquivalentDDAFactor (Remy.SpendingType inSpending)
	{
		Remy.DDAFactors factor = Remy.DDAFactors.eNone;
		
		if (RYConfigManager.SharedInstance().IsEnableSpending()) {
			switch (inSpending) {
			case Remy.SpendingType.eHeavySpender : 
				factor = Remy.DDAFactors.eHeavySpender; 
				break;
			case Remy.SpendingType.eMediumSpender : 
				factor = Remy.DDAFactors.eMediumSpender; 
				break;
			case Remy.SpendingType.eLowSpender : 
				factor = Remy.DDAFactors.eLowSpender;
				break;
			case Remy.SpendingType.eNonSpender : 
				factor = Remy.DDAFactors.eNonSpender; 
				break;
				
			default : factor = Remy.DDAFactors.eNone; 
				break;	
			}
		}
		return factor;
	}

	public Remy.DDAFactors GetBoosterAccumulatorEquivalentDDAFactor (Remy.BoosterAccumulatorType inAccumulator)
	{
		Remy.DDAFactors factor = Remy.DDAFactors.eNone;
		
		if (RYConfigManager.SharedInstance().IsEnableBoosterAccumulator()) {
			switch (inAccumulator) {
			case Remy.BoosterAccumulatorType.eBoosterAccumulator : 
				factor = Remy.DDAFactors.eBoosterAccumulator; 
				break;
			case Remy.BoosterAccumulatorType.eNonBoosterAccumulator : 
				factor = Remy.DDAFactors.eNonBoosterAccumulator; 
				break;
				
			default : factor = Remy.DDAFactors.eNone; 
				break;	
			}
		}
		
		return factor;
	}

	public string GetPayerStatus ()
	{
		// A missing status is seeded as "Non_Payer", and that default is also returned.
		string value = "Non_Payer";
		
		if (mUserDetails.ContainsKey (kPayerStatus)) {
			value = mUserDetails [kPayerStatus].ToString ();
		} else {
			mUserDetails.Add (kPayerStatus, value);
		}
		
		return value;
	}
	
	public void SetPayerStatus (string payerStatus)
	{
		if (mUserDetails.ContainsKey (kPayerStatus)) {
			mUserDetails [kPayerStatus] = payerStatus;
		} else {
			mUserDetails.Add (kPayerStatus, payerStatus);
		}
	}
	
	public float GetIAPCostStatus ()
	{
		float value = 0f;
		
		if (mUserDetails.ContainsKey (kIAPCostStatus)) {
			// Missing cost and count entries are seeded with 0 on first read.
			value = Convert.ToSingle (mUserDetails [kIAPCostStatus]);
		} else {
			mUserDetails.Add (kIAPCostStatus, value);
		}
		
		return value;
	}
	
	public void SetIAPCostStatus (float iapCost)
	{
		if (mUserDetails.ContainsKey (kIAPCostStatus)) {
			mUserDetails [kIAPCostStatus] = iapCost;
		} else {
			mUserDetails.Add (kIAPCostStatus, iapCost);
		}
	}

	public int GetIAPCount ()
	{
		int value = 0;
		
		if (mUserDetails.ContainsKey (kIAPCountStatus)) {
			value = Convert.ToInt32 (mUserDetails [kIAPCountStatus]);
		} else {
			mUserDetails.Add (kIAPCountStatus, value);
		}

		return value;
	}
	
	public void SetIAPCount (int iapCount)
	{
		if (mUserDetails.ContainsKey (kIAPCountStatus)) {
			mUserDetails [kIAPCountStatus] = iapCount;
		} else {
			mUserDetails.Add (kIAPCountStatus, iapCount);
		}
	}

	public bool IsMagicWandTutorialShown ()
	{
		bool value = false;

		if (mUserDetails.ContainsKey (kMagicWandTutShown)) {
			value = Convert.ToBoolean (mUserDetails [kMagicWandTutShown]);
		}

		return value;
	}

	public void SetMagicWandTutorialShown ()
	{
		if (mUserDetails.ContainsKey (kMagicWandTutShown)) {
			mUserDetails [kMagicWandTutShown] = true;
		} else {
			mUserDetails.Add (kMagicWandTutShown, true);
		}
	}

	public void SetSocialActivitiesCount (Remy.SocialActivities activityType, int count = 1)
	{
		// Counts are kept per activity enum int as a string and increase by count. For shares the
		// new total is passed to the share-with-friends achievement check.
		string key = (((int)activityType).ToString ());
		int newCount = count;
		
		Dictionary<string, object> values = mUserDetails.ContainsKey (kSocialActivity) ? mUserDetails [kSocialActivity] as Dictionary<string, object> : null;
		values = (values == null) ? new Dictionary<string, object> () : values;
		
		if (values.ContainsKey (key)) {
			newCount = Convert.ToInt32 (values [key]) + count;
			values [key] = newCount;
		} else {
			values [key] = newCount;
		}
		
		mUserDetails [kSocialActivity] = values;

		if (activityType == Remy.SocialActivities.eShares) {
			RYAchievementManager.SharedInstance ().AchievementCheckForShareWithFriends (newCount);
		}
	}
	
	public int GetSocialActivityCount (Remy.SocialActivities activityType)
	{
		int count = 0;
		string key = (((int)activityType).ToString ());
		
		Dictionary<string, object> values = mUserDetails.ContainsKey (kSocialActivity) ? mUserDetails [kSocialActivity] as Dictionary<string, object> : null;
		values = (values == null) ? new Dictionary<string, object> () : values;
		
		if (values.ContainsKey (key)) {
			count = Convert.ToInt32 (values [key]);
		}
		return count;
	}

	public void SetGoldSinkTimesAtLocation (Remy.GoldSinkLocation sinkLocation)
	{
		// Each call adds one use at the location and sends the new total as a custom user detail
		// keyed by the location's name.
		string key = (((int)sinkLocation).ToString ());
		int newCount = 1;
		
		Dictionary<string, object> values = mUserDetails.ContainsKey (kGoldSinkLocation) ? mUserDetails [kGoldSinkLocation] as Dictionary<string, object> : null;
		values = (values == null) ? new Dictionary<string, object> () : values;
		
		if (values.ContainsKey (key)) {
			values [key] = Convert.ToInt64 (values [key]) + newCount;
		} else {
			values [key] = newCount;
		}
		
		mUserDetails [kGoldSinkLocation] = values;

		RYRalveVioEventManager.SharedInstance().SendCustomUserDetail("gold_sink_" + sinkLocation, GetGoldSinkTimesAtLocation(sinkLocation));
	}
	
	public int GetGoldSinkTimesAtLocation (Remy.GoldSinkLocation sinkLocation)
	{
		int count = 0;
		string key = (((int)sinkLocation).ToString ());
		
		Dictionary<string, object> values = mUserDetails.ContainsKey (kGoldSinkLocation) ? mUserDetails [kGoldSinkLocation] as Dictionary<string, object> : null;
		values = (values == null) ? new Dictionary<string, object> () : values;
		
		if (values.ContainsKey (key)) {
			count = Convert.ToInt32 (values [key]);
		}
		
		return count;
	}

	public void SetChefPurchaseFromRalvevio(int chefID)
	{
		List<object> values = mUserDetails.ContainsKey (kRalvevioChefPurchase) ? mUserDetails [kRalvevioChefPurchase] as List<object>: null;
		values = (values == null) ? new List<object> () : values;

		// Appends the chef id without checking for one already present, so the count is the number
		// of such purchases recorded.
		values.Add(chefID);

		mUserDetails [kRalvevioChefPurchase] = values;
	}

	public int GetChefPurchaseFromRalvevioCount()
	{
		int count = 0;

		List<object> values = mUserDetails.ContainsKey (kRalvevioChefPurchase) ? mUserDetails [kRalvevioChefPurchase] as List<object>: null;
		if (values != null)
		{
			count = values.Count;
		}

		return count;
	}

	/// <summary>
	/// Moves legacy chef, balance and achievement entries from user details into crucial progress,
	/// then moves the achievement entry from there into mAchievementProgress. It runs from the
	/// constructor and both sync methods.
	/// </summary>
	private void PerformDataSplitInUserDetailForOldUsers()
	{
		if (mUserDetails != null)
		{
			if (mCrucialUserProgress == null)
			{
				mCrucialUserProgress = new Dictionary<string, object>();
			}

			if(mUserDetails.ContainsKey(kChefUpgradeKey))
			{
				mCrucialUserProgress[kChefUpgradeKey] = mUserDetails[kChefUpgradeKey];
				mUserDetails.Remove(kChefUpgradeKey);
			}

			if(mUserDetails.ContainsKey(kChefPurchaseKey))
			{
				mCrucialUserProgress[kChefPurchaseKey] = mUserDetails[kChefPurchaseKey];
				mUserDetails.Remove(kChefPurchaseKey);
			}

			if(mUserDetails.ContainsKey(kUserCreditBalanceKey))
			{
				mCrucialUserProgress[kUserCreditBalanceKey] = mUserDetails[kUserCreditBalanceKey];
				mUserDetails.Remove(kUserCreditBalanceKey);
			}

			if(mUserDetails.ContainsKey(kAchivementProgress))
			{
				mCrucialUserProgress[kAchivementProgress] = mUserDetails[kAchivementProgress];
				mUserDetails.Remove(kAchivementProgress);
			}
		}

		if (mCrucialUserProgress != null)
		{
			if (mAchievementProgress == null)
			{
				mAchievementProgress = new Dictionary<string, object>();
			}
			
			if(mCrucialUserProgress.ContainsKey(kAchivementProgress))
			{
				// The as-cast leaves the achievement map null if the stored entry is not a
				// dictionary; the AchievementProgress getter replaces null with an empty map.
				mAchievementProgress = mCrucialUserProgress[kAchivementProgress] as Dictionary<string, object>;
				mCrucialUserProgress.Remove(kAchivementProgress);
			}
		}
	}

	/// <summary>
	/// Replaces the stored subscription info and saves all user data at once;
	/// DeleteSubscriptionInfo removes it in memory only.
	/// </summary>
	public void SaveSubscriptionInfo(Dictionary < string, object > info)
	{
		if (mUserDetails.ContainsKey(kSubscriptionInfoDetail))
		{
			mUserDetails[kSubscriptionInfoDetail] = info;
		}
		else
		{
			mUserDetails.Add(kSubscriptionInfoDetail, (object)info);
		}
        SaveUpdatedUserData();
	}

	public Dictionary < string, object > GetSubscriptionInfo()
	{
		Dictionary < string, object > info = null;
		
		if (mUserDetails.ContainsKey(kSubscriptionInfoDetail))
		{
			info = mUserDetails[kSubscriptionInfoDetail] as Dictionary<string, object>;
		}
		
		return info;
	}

    public void DeleteSubscriptionInfo()
	{
        if (mUserDetails.ContainsKey(kSubscriptionInfoDetail))
        {
            mUserDetails.Remove(kSubscriptionInfoDetail);
		}
	}

    /// <summary>
    /// Counts how many times each pack id has been used; IsPackUsedAlready is true as soon as any
    /// count is stored for the id.
    /// </summary>
    public void SaveForReusedPack(int packID)
    {
        string strPackID = packID.ToString();
        if (mUserDetails.ContainsKey(kSubscriptionPackIdsCount))
        {
            Dictionary<string, object> packIdCount = mUserDetails[kSubscriptionPackIdsCount] as Dictionary<string, object>;
            if (packIdCount == null)
            {
                packIdCount = new Dictionary<string, object>();
            }

            if (packIdCount.ContainsKey(strPackID))
            {
                int count = Convert.ToInt32(packIdCount[strPackID]);
                count += 1;

                packIdCount[strPackID] = count;
                mUserDetails[kSubscriptionPackIdsCount] = packIdCount;
            }
            else
            {
                packIdCount.Add(strPackID, 1);
                mUserDetails[kSubscriptionPackIdsCount] = packIdCount;
            }


        }
        else
        {
            Dictionary<string, object> newPackInfo = new Dictionary<string, object>();
            newPackInfo.Add(strPackID, 1);
            mUserDetails.Add(kSubscriptionPackIdsCount, newPackInfo);
        }
    }

    public bool IsPackUsedAlready(int packID)
    {
        bool isUsedAlready = false;
        string strPackID = packID.ToString();
        if (mUserDetails.ContainsKey(kSubscriptionPackIdsCount))
        {
            Dictionary<string, object> packIdCount = mUserDetails[kSubscriptionPackIdsCount] as Dictionary<string, object>;

            if ((packIdCount != null) && packIdCount.ContainsKey(strPackID))
            {
                isUsedAlready = true;
            }
        }
        return isUsedAlready;
    }

	public void SaveHeartCount(int heartCount)
	{
		if (mUserDetails.ContainsKey(kHeartCounts))
		{
			mUserDetails[kHeartCounts] = heartCount;
		}
		else
		{
			mUserDetails.Add(kHeartCounts, heartCount);
		}
	}
	
	/// <summary>
	/// -1 means no heart count has been saved, so 0 remains a real stored value.
	/// </summary>
	public int GetHeartCount()
	{
		int previousHeartCount = -1;
		
		if (mUserDetails.ContainsKey(kHeartCounts))
		{
			previousHeartCount = Convert.ToInt32(mUserDetails[kHeartCounts]);
		}
		
		return previousHeartCount;
	}

    /// <summary>
    /// Returns an empty string when no date has been saved.
    /// </summary>
    public string GetDisableDateForDDAChurn()
	{
		string value = string.Empty;
		
		if (mUserDetails.ContainsKey ("dda_disabled_date_churn")) {
			value = mUserDetails ["dda_disabled_date_churn"].ToString ();
		}
		
		return value;
	}

    public void SetDisableDateForDDAChurn(string inDate)
	{
        mUserDetails["dda_disabled_date_churn"] = inDate;
	}

    public void SetRalvevioChurnGiftDetails(Dictionary<string, object> giftDetalis)
    {
        mUserDetails["ralvevio_churn_gift_details"] = giftDetalis;
    }

    public Dictionary<string, object> GetRalvevioChurnGiftDetails()
    {
        Dictionary<string, object> dictn = null;
        if (mUserDetails.ContainsKey("ralvevio_churn_gift_details"))
        {
            dictn = mUserDetails["ralvevio_churn_gift_details"] as Dictionary<string, object>;
        }
            

        return dictn;
    }

    public void DeleteRalvevioGiftEntry()
    {
        if (mUserDetails.ContainsKey("ralvevio_churn_gift_details"))
        {
            mUserDetails.Remove("ralvevio_churn_gift_details");
        }
    }
	/// <summary>
	/// The promotional ids form a queue: this method appends, GetInAppIDOfPromotion reads the
	/// oldest without removing it, and RemoveInAppIDOfPromotion drops it.
	/// </summary>
	public void SaveInAppIDOfPromotion(string StoreID)
	{
		if (mUserDetails.ContainsKey("promotional_inapp_id")) {
			List<object> values = mUserDetails ["promotional_inapp_id"] as List<object>;
			if(values != null)
			{
				values.Add (StoreID);
			}
			else
			{
				values = new List<object> ();
				values.Add (StoreID);
			}
		} else {
			List<object> newids = new List<object> ();
			newids.Add (StoreID);
			mUserDetails ["promotional_inapp_id"] = newids;
		}
	}

	public string GetInAppIDOfPromotion()
	{
		string value = string.Empty;

		if (mUserDetails.ContainsKey ("promotional_inapp_id")) {
			List<object> idlist = mUserDetails ["promotional_inapp_id"] as List<object>;
			if(idlist != null && idlist.Count > 0)
			{
				value = idlist[0].ToString();
			}
		}
		
		return value;
	}

	public void RemoveInAppIDOfPromotion()
	{
		if (mUserDetails.ContainsKey ("promotional_inapp_id")) {
			List<object> idlist = mUserDetails ["promotional_inapp_id"] as List<object>;
			if(idlist != null && idlist.Count > 0)
			{
				idlist.RemoveAt(0);
			}
		}
	}
	/// <summary>
	/// Inbox entries are merged by source and type; the loop index equals the list length only when
	/// no match was found. Example: an entry with count 3 plus 2 becomes 5.
	/// </summary>
	public void AddInboxItemToList(int inCount, Remy.NewInboxItemSourceEnum inSource, Remy.NewInboxItemType inType)
	{
		if (mUserDetails.ContainsKey ("inbox_data")) {
			List<object> values = mUserDetails ["inbox_data"] as List<object>;
			int i = 0;
			for (; i < values.Count; i++)
			{
				Dictionary<string, object> data = values[i] as Dictionary<string, object>;
				Remy.NewInboxItemSourceEnum source = (Remy.NewInboxItemSourceEnum)Convert.ToInt32(data["source"]);
				Remy.NewInboxItemType type = (Remy.NewInboxItemType)Convert.ToInt32(data["type"]);
				if (source == inSource && type == inType)
				{
					data["count"] = (Convert.ToInt32(data["count"]) + inCount);
					break;
				}
			}
			if (i == values.Count)
			{
				Dictionary<string, object> newdata = new Dictionary<string, object>();
				newdata.Add("source", (int)inSource);
				newdata.Add("count", inCount);
				newdata.Add("type", (int)inType);
				values.Add(newdata);
				mUserDetails["inbox_data"] = values;
			}
		} else {
			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add("source", (int)inSource);
			data.Add("count", inCount);
			data.Add("type", (int)inType);
			List<object> values = new List<object>();
			values.Add (data);
			mUserDetails ["inbox_data"] = values;
		}
	}

	/// <summary>
	/// Subtracts from the matching entry and removes the entry when the result is 0 or less.
	/// Example: 5 minus 5 removes it.
	/// </summary>
	public void RemoveInboxItemFromList(int inCount, Remy.NewInboxItemSourceEnum inSource, Remy.NewInboxItemType inType)
	{
		int updateId = -1;
		if (mUserDetails.ContainsKey ("inbox_data")) {
			List<object> values = mUserDetails ["inbox_data"] as List<object>;
			for (int i = 0; i < values.Count; i++)
			{
				Dictionary<string, object> data = values[i] as Dictionary<string, object>;
				Remy.NewInboxItemSourceEnum source = (Remy.NewInboxItemSourceEnum)Convert.ToInt32(data["source"]);
				Remy.NewInboxItemType type = (Remy.NewInboxItemType)Convert.ToInt32(data["type"]);
				if (source == inSource && type == inType)
				{
					int newVal = Convert.ToInt32(data["count"]) - inCount;
					if (newVal > 0)
					{
						data["count"] = newVal;
					}
					else
					{
						updateId = i;
					}
					break;
				}
			}
			if (updateId >= 0)
			{
				values.RemoveAt(updateId);
			}
			mUserDetails ["inbox_data"] = values;
		}
	}

	public List<NewInboxData> GetInboxItem()
	{
		List<NewInboxData> newInboxData = new List <NewInboxData>();
		if (mUserDetails.ContainsKey ("inbox_data")) 
		{
			List<object> values = mUserDetails ["inbox_data"] as List<object>;
			
			for (int i = 0; i < values.Count; i++) 
			{
				Dictionary<string, object> data = values[i] as Dictionary<string, object>;

				int count = Convert.ToInt32 (data["count"]);
				Remy.NewInboxItemType dataType = (Remy.NewInboxItemType)Convert.ToInt32 (data["type"]);
				Remy.NewInboxItemSourceEnum source  = (Remy.NewInboxItemSourceEnum)Convert.ToInt32 (data["source"]);
				// Name and id fields are left empty; only count, source and type are stored.
				NewInboxData d = new NewInboxData(count,string.Empty,source,dataType,string.Empty);
				newInboxData.Add(d);
			}
		}
		
		return newInboxData;
	}

	/// <summary>
	/// Adds up the counts of every inbox entry of the given type, across all sources.
	/// </summary>
	public int GetTotalInboxItemCount(Remy.NewInboxItemType inType)
	{
		int count = 0;
		List<NewInboxData> data = GetInboxItem ();
		for (int i=0; i<data.Count; i++) {
			if(data[i].ITEM_TYPE == inType) {
				count += data[i].ITEM_COUNT;
			}
		}
		return count;
	}
	/// <summary>
	/// clan_data is a dictionary inside user details holding the crew username, current clan info,
	/// helped, liked and reported message ids, and the last request date.
	/// </summary>
	public void SaveUsernameForCrew(string inName)
	{
		if (mUserDetails.ContainsKey ("clan_data")) {
			Dictionary<string, object> clanData = mUserDetails ["clan_data"] as Dictionary<string, object>;
			if (clanData != null) {
				clanData ["username"] = inName;
				mUserDetails["clan_data"] = clanData;
			}
		} else {
			Dictionary<string, object> newData = new Dictionary<string, object>();
			newData.Add("username", inName);
			mUserDetails ["clan_data"] = newData;
		}
	}

	public string GetUsernameInCrew()
	{
		string value = string.Empty;
		
		if (mUserDetails.ContainsKey ("clan_data")) {
			Dictionary<string, object> clanData = mUserDetails ["clan_data"] as Dictionary<string, object>;
			
			if (clanData.ContainsKey ("username")) {
				value = clanData ["username"].ToString ();
			}
		}
		
		return value;
	}
	
	public void UpdateCustomDataFields(string inClanId, string inPlayerId)
	{
		// Only passes the clan id to the game player's volatile user data when that object exists;
		// nothing is stored in this class.
		if(RYGamePlayer.SharedInstance().VolatileUserData != null)
		{
			RYGamePlayer.SharedInstance().VolatileUserData.UpdateClanId(inClanId);
		}
	}

	/// <summary>
	/// Saves all user data immediately after storing the crew info string.
	/// </summary>
	public void SaveCrewData(string inData)
	{
		if (mUserDetails.ContainsKey ("clan_data")) {
			Dictionary<string, object> clanData = mUserDetails ["clan_data"] as Dictionary<string, object>;
			if (clanData != null) {
				clanData ["cur_clan_info"] = inData;
				mUserDetails["clan_data"] = clanData;
			}
		} else {
			Dictionary<string, object> newData = new Dictionary<string, object>();
			newData.Add("cur_clan_info", inData);
			mUserDetails ["clan_data"] = newData;
		}

		SaveUpdatedUserData ();
	}
	
	public string GetSavedCrewData()
	{
		string value = string.Empty;
		
		if (mUserDetails.ContainsKey ("clan_data")) {
			Dictionary<string, object> clanData = mUserDetails ["clan_data"] as Dictionary<string, object>;
			
			if (clanData.ContainsKey ("cur_clan_info")) {
				value = clanData ["cur_clan_info"].ToString ();
			}
		}
		
		return value;
	}

	public void AddToHelpedCrewRequests(string inMessageID)
	{
		if (mUserDetails.ContainsKey ("clan_data")) {
			Dictionary<string, object> clanData = mUserDetails ["clan_data"] as Dictionary<string, object>;
			if(clanData != null)
			{
			if (clanData.ContainsKey ("helped_req")) {
				// Serializing and deserializing the stored value gives a List<object> whether it
				// was kept as List<string> this session or loaded from JSON.
				List<object> previousData = MiniJSON.Json.Deserialize(MiniJSON.Json.Serialize(clanData["helped_req"])) as List<object>;
				if(previousData != null)
				{
					previousData.Add(inMessageID);
					clanData ["helped_req"] = previousData;
					mUserDetails["clan_data"] = clanData;
				}
				else
				{
					previousData = new List<object>();
					previousData.Add(inMessageID);
					clanData ["helped_req"] = previousData;
					mUserDetails["clan_data"] = clanData;
				}
			} else {
				List<object> data = new List<object>();
				data.Add(inMessageID);
				clanData["helped_req"] = data;
			}
			}
		} else {
			List<string> data = new List<string>();
			data.Add(inMessageID);
			Dictionary<string, object> newData = new Dictionary<string, object>();
			newData ["helped_req"] = data;
			mUserDetails ["clan_data"] = newData;
		}
	}

	/// <summary>
	/// Compares each stored id's string form with inMessageID after the same serialize and
	/// deserialize round trip.
	/// </summary>
	public bool isCrewRequestAlreadyHelped (string inMessageID)
	{
		bool val = false;
		
		if (mUserDetails.ContainsKey ("clan_data")) {
			Dictionary<string,object> data = mUserDetails["clan_data"] as Dictionary<string, object>;
			if(data.ContainsKey("helped_req"))
			{
				object previousData = data ["helped_req"];
				if(previousData != null)
				{
					List<object> previousOnes = MiniJSON.Json.Deserialize(MiniJSON.Json.Serialize(previousData)) as List<object>;
					for(int i=0; i<previousOnes.Count; i++)
					{
						object pdata = previousOnes[i];
						if(pdata != null && pdata.ToString().Equals(inMessageID))
						{
							val = true;
							break;
						}
					}
				}
			}
		}
		
		return val;
	}

	/// <summary>
	/// Keeps only ids that are still in the current message list and removes the key when none
	/// remain. Example: stored {a,b,c} and current {b,d} leave {b}.
	/// </summary>
	public void RemoveOtherHelpedCrewRequests(List<string> inCurrentMessageIDs)
	{
		if (mUserDetails.ContainsKey ("clan_data")) {
			Dictionary<string,object> data = mUserDetails["clan_data"] as Dictionary<string, object>;
			if(data.ContainsKey("helped_req"))
			{
				List<object> previousData = MiniJSON.Json.Deserialize(MiniJSON.Json.Serialize(data["helped_req"])) as List<object>;

				if(previousData != null)
				{
					List<string> previousActualData = new List<string>();
					for(int i=0; i<previousData.Count; i++)
					{
						if(previousData[i] != null)
						{
							previousActualData.Add(previousData[i].ToString());
						}
					}
					previousActualData = previousActualData.Intersect(inCurrentMessageIDs).ToList();

					if(previousActualData != null && previousActualData.Count > 0)
					{
						data["helped_req"] = previousActualData;
					}
					else
					{
						data.Remove("helped_req");
					}
					
					mUserDetails["clan_data"] = data;
				}
			}
		}
	}

	/// <summary>
	/// Same storage pattern as the helped requests, kept under liked_msgs.
	/// </summary>
	public void AddToLikedMessagesInCrew(string inMessageID)
	{
		if (mUserDetails.ContainsKey ("clan_data")) {
			Dictionary<string, object> clanData = mUserDetails ["clan_data"] as Dictionary<string, object>;
			if(clanData != null)
			{
			if (clanData.ContainsKey ("liked_msgs")) {
				List<object> previousData = MiniJSON.Json.Deserialize(MiniJSON.Json.Serialize(clanData["liked_msgs"])) as List<object>;
				if(previousData != null)
				{
					previousData.Add(inMessageID);
					clanData ["liked_msgs"] = previousData;
					mUserDetails["clan_data"] = clanData;
				}
				else
				{
					previousData = new List<object>();
					previousData.Add(inMessageID);
					clanData ["liked_msgs"] = previousData;
					mUserDetails["clan_data"] = clanData;
				}
			} else {
				List<string> data = new List<string>();
				data.Add(inMessageID);
				clanData ["liked_msgs"] = data;
			}
			}
		} else {
			List<string> data = new List<string>();
			data.Add(inMessageID);
			Dictionary<string, object> newData = new Dictionary<string, object>();
			newData ["liked_msgs"] = data;
			mUserDetails ["clan_data"] = newData;
		}
	}

	public bool IsMessageAlreadyLikedInCrew (string inMessageID)
	{
		bool val = false;
		
		if (mUserDetails.ContainsKey ("clan_data")) {
			Dictionary<string,object> data = mUserDetails["clan_data"] as Dictionary<string, object>;
			if(data.ContainsKey("liked_msgs"))
			{
				object previousData = data ["liked_msgs"];
				if(previousData != null)
				{
					List<object> previousOnes = MiniJSON.Json.Deserialize(MiniJSON.Json.Serialize(previousData)) as List<object>;
					for(int i=0; i<previousOnes.Count; i++)
					{
						object pdata = previousOnes[i];
						if(pdata != null && pdata.ToString().Equals(inMessageID))
						{
							val = true;
							break;
						}
					}
				}
			}
		}
		
		return val;
	}

	/// <summary>
	/// Same pruning as RemoveOtherHelpedCrewRequests, applied to liked messages.
	/// </summary>
	public void RemoveOtherLikedMessagesInCrew(List<string> inCurrentMessageIDs)
	{
		if (mUserDetails.ContainsKey ("clan_data")) {
			Dictionary<string,object> data = mUserDetails["clan_data"] as Dictionary<string, object>;
			if(data.ContainsKey("liked_msgs"))
			{
				List<object> previousData = MiniJSON.Json.Deserialize(MiniJSON.Json.Serialize(data["liked_msgs"])) as List<object>;
				
				if(previousData != null)
				{

					List<string> previousActualData = new List<string>();
					for(int i=0; i<previousData.Count; i++)
					{
						if(previousData[i] != null)
						{
							previousActualData.Add(previousData[i].ToString());
						}
					}
					previousActualData = previousActualData.Intersect(inCurrentMessageIDs).ToList();

					if(previousActualData != null && previousActualData.Count > 0)
					{
						data["liked_msgs"] = previousActualData;
					}
					else
					{
						data.Remove("liked_msgs");
					}

					mUserDetails["clan_data"] = data;
				}
			}
		}
	}

	/// <summary>
	/// Same storage pattern as the helped requests, kept under reported_msgs.
	/// </summary>
	public void AddToReportedMessagesInCrew(string inMessageID)
	{
		if (mUserDetails.ContainsKey ("clan_data")) {
			Dictionary<string, object> clanData = mUserDetails ["clan_data"] as Dictionary<string, object>;
			if(clanData != null)
			{
			if (clanData.ContainsKey ("reported_msgs")) {
				List<object> previousData = MiniJSON.Json.Deserialize(MiniJSON.Json.Serialize(clanData["reported_msgs"])) as List<object>;
				if(previousData != null)
				{
					previousData.Add(inMessageID);
					clanData ["reported_msgs"] = previousData;
					mUserDetails["clan_data"] = clanData;
				}
				else
				{
					List<string> data = new List<string>();
					data.Add(inMessageID);
					clanData ["reported_msgs"] = data;
					mUserDetails["clan_data"] = clanData;
				}
			} else {
				List<string> data = new List<string>();
				data.Add(inMessageID);
				clanData ["reported_msgs"] = data;
			}
			}
		} else {
			List<string> data = new List<string>();
			data.Add(inMessageID);
			Dictionary<string, object> newData = new Dictionary<string, object>();
			newData ["reported_msgs"] = data;
			mUserDetails ["clan_data"] = newData;
		}
	}

	public bool IsMessageAlreadyReportedInCrew (string inMessageID)
	{
		bool val = false;
		
		if (mUserDetails.ContainsKey ("clan_data")) {
			Dictionary<string,object> data = mUserDetails["clan_data"] as Dictionary<string, object>;
			if(data.ContainsKey("reported_msgs"))
			{
				object previousData = data ["reported_msgs"];
				if(previousData != null)
				{
					List<object> previousOnes = MiniJSON.Json.Deserialize(MiniJSON.Json.Serialize(previousData)) as List<object>;
					for(int i=0; i<previousOnes.Count; i++)
					{
						object pdata = previousOnes[i];
						if(pdata != null && pdata.ToString().Equals(inMessageID))
						{
							val = true;
							break;
						}
					}
				}
			}
		}
		
		return val;
	}

	/// <summary>
	/// Same pruning as RemoveOtherHelpedCrewRequests, applied to reported messages.
	/// </summary>
	public void RemoveOtherReportedMessagesInCrew(List<string> inCurrentMessageIDs)
	{
		if (mUserDetails.ContainsKey ("clan_data")) {
			Dictionary<string,object> data = mUserDetails["clan_data"] as Dictionary<string, object>;
			if(data.ContainsKey("reported_msgs"))
			{
				List<object> previousData = MiniJSON.Json.Deserialize(MiniJSON.Json.Serialize(data["reported_msgs"])) as List<object>;
				
				if(previousData != null)
				{
					List<string> previousActualData = new List<string>();
					for(int i=0; i<previousData.Count; i++)
					{
						if(previousData[i] != null)
						{
							previousActualData.Add(previousData[i].ToString());
						}
					}
					previousActualData = previousActualData.Intersect(inCurrentMessageIDs).ToList();
					
					if(previousActualData != null && previousActualData.Count > 0)
					{
						data["reported_msgs"] = previousActualData;
					}
					else
					{
						data.Remove("reported_msgs");
					}
					
					mUserDetails["clan_data"] = data;
				}
			}
		}
	}

	/// <summary>
	/// Returns the stored date string, or an empty string when none has been saved.
	/// </summary>
	public string GetLastResourceRequestDateInCrew ()
	{
		string val = string.Empty;
		
		if (mUserDetails.ContainsKey ("clan_data")) {
			Dictionary<string,object> data = mUserDetails["clan_data"] as Dictionary<string, object>;
			if(data.ContainsKey("request_date"))
			{
				val = data ["request_date"].ToString();
			}
		}
		
		return val;

	}
	public void SetLastResourceRequestDateInCrew (string inDate)
	{
		// A clan_data value that is not a dictionary is replaced by a new one holding only the
		// date.
		if (mUserDetails.ContainsKey ("clan_data")) {
			Dictionary<string, object> clanData = mUserDetails ["clan_data"] as Dictionary<string, object>;
			if (clanData != null) {
				clanData ["request_date"] = inDate;
			} else {
				Dictionary<string, object> newData = new Dictionary<string, object>();
				newData["request_date"] = inDate;
				mUserDetails ["clan_data"] = newData;
			}
		} else {
			Dictionary<string, object> newData = new Dictionary<string, object>();
			newData["request_date"] = inDate;
			mUserDetails ["clan_data"] = newData;
		}
	}

	public void ClaimCachedMessage(RYCrewHelpMessagePooling.CrewHelpedRequest inReqMessage)
	{
		// Removes the cached request that matches both clan id and message id, then stores the
		// list without saving to disk.
		RYCrewHelpMessagePooling.CachedMessageInfo inInfo = GetCachedCrewMessages ();
		if (inInfo != null && inInfo.mCachedRequests != null && inInfo.mCachedRequests.Count > 0)
		{
			RYCrewHelpMessagePooling.CrewHelpedRequest req = inInfo.mCachedRequests.Find(msg => msg.ClanId == inReqMessage.ClanId && msg.MessageId == inReqMessage.MessageId);

			if (req != null)
			{
				inInfo.mCachedRequests.Remove(req);
				SaveCachedCrewMessages(inInfo, false);
			}
		}
	}

	public RYCrewHelpMessagePooling.CachedMessageInfo GetCachedCrewMessages()
	{
		string kKey = "inbox_data_crew";
		if (mUserDetails.ContainsKey(kKey))
		{
			// Unlike the rest of user details, this entry is one JSON string written by
			// Newtonsoft.Json, which is why it is parsed with that library here.
			return Newtonsoft.Json.JsonConvert.DeserializeObject<RYCrewHelpMessagePooling.CachedMessageInfo>(mUserDetails[kKey].ToString());
		}
		return null;
	}

	public void SaveCachedCrewMessages(RYCrewHelpMessagePooling.CachedMessageInfo inInfo, bool immediateSave = true)
	{
		string kKey = "inbox_data_crew";
		// Serialized without indentation, and with null and default-valued fields left out to keep
		// the stored string short.
		mUserDetails[kKey] = Newtonsoft.Json.JsonConvert.SerializeObject(inInfo,
		                                                                                        Newtonsoft.Json.Formatting.None,
		                                                                                        new Newtonsoft.Json.JsonSerializerSettings()
		                                                                                        {
			DefaultValueHandling = Newtonsoft.Json.DefaultValueHandling.Ignore,
			NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore
		});
		if (immediateSave)
		{
			SaveUpdatedUserData();
		}
	}

	public void SetBadgeChestProgress(int inCount)
	{
		// Overwrites the badge chest progress; the getter returns 0 when nothing has been saved.
		mUserDetails ["badge_chest"] = inCount;
	}

	public int GetBadgeChestProgress()
	{
		int count = 0;

		if (mUserDetails.ContainsKey ("badge_chest")) {
			count = Convert.ToInt32(mUserDetails["badge_chest"]);
		}
		
		return count;
	}
#endregion
}
