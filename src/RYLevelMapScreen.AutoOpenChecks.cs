/*
 * Runs the level map's chain of auto-open checks, where each coroutine tests one condition and
 * either opens its screen or dialogue after waiting on mWait02, or calls PrePointerChecks to move
 * on to the next check. Once a screen opens, the check does not call PrePointerChecks itself. For
 * dialogues that began inside the chain, OnSimpleDialogueClosed resumes it, using flags the checks
 * set such as m_isMoreLevelsIndication and m_fromSpecialEventAutoOpen. Three of the checks share a
 * once-a-day round robin built from PlayerPrefs keys, m_roundRobinShown and CheckScreenTurn. The
 * public Display methods build the same subscription payloads as CheckForSubscriptionInfo but open
 * them at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Remy;
using Remy.UserInterface;
using Remy.UserInterface.LevelMap;
using Remy.RemyConstants;
using Remy.RemyConstants.Ftues;
using Remy.Utilities;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SocialPlatforms;
using AssetBundles;
using Remy.Facebook;
using DG.Tweening;
using Remy.MyContainer;

public partial class RYLevelMapScreen : RYUserInterface {

  	/// <summary>
  	/// Shows the "more levels" slide-in panel when the player has finished every level the map can
  	/// display. It first reduces the configured level count to whole 20-level chunks, capped by the
  	/// number of cities in the display order.
  	/// </summary>
  	private IEnumerator CheckForMoreLevelsToCome()
	{
		float levelLimit = RYConfigManager.SharedInstance().getTotalLevelCount();
		// levelLimit is a float, so this division keeps fractions. For example, 65 levels gives
		// 3.25, which Ceil turns into 4 chunks.
		float levelLimitCount = (levelLimit/20);
		int chunkCount = Convert.ToInt32 (Mathf.Ceil (levelLimitCount));
		List<int> cityDisplayCount = RYConfigManager.SharedInstance ().getCitiesDisplayOrder ();
		// With 4 chunks but only 3 cities, the cap is 3 chunks, which is 60 levels. A level count
		// above what the cities can hold is cut back to the cities' capacity.
		int totalLevelsCount = Mathf.Min (chunkCount, cityDisplayCount.Count);
		totalLevelsCount = totalLevelsCount * 20;
		// The panel needs both conditions: exactly that many levels in progress, and the last
		// completed level equal to that same total.
		bool isMaxLevelPlayed = (totalLevelsCount == RYRemyExtraDataHolderManager.SharedInstance ().LAST_LEVEL_COMPLETED);
		if (RYUserConfigManager.SharedInstance ().LevelProgress.Count == totalLevelsCount && isMaxLevelPlayed)
		{
			yield return mWait02;
			// OnSimpleDialogueClosed reads this flag to resume PrePointerChecks when the slide-in
			// panel closes, instead of starting the camera and ad path.
			m_isMoreLevelsIndication = true;
			Dictionary<string, object> uiData = new Dictionary<string, object> ();
			uiData.Add ("alert_type", SimpleAlertTypes.eCommonSlideInPanel);
			uiData.Add ("title", "more_level_indication_title");
			uiData.Add ("desc", "more_level_indication_desc");
			uiData.Add ("bob_animation_name", "encouraging");
			RYUserInterfaceManager.SharedInstance ().mSimpleDialogue.DisplaySimpleDialogue (uiData);
			// Clearing the last completed level makes the equality above fail on later passes, so
			// the panel does not show again until that value is set once more.
			RYRemyExtraDataHolderManager.SharedInstance ().LAST_LEVEL_COMPLETED = 0;
		}
		else
		{
			PrePointerChecks();
		}
	}

	/// <summary>
	/// Checks three subscription states in a fixed priority: expired first, then free trial
	/// expired, then auto-renewed. Only the first one that matches opens the SubscriptionInfo
	/// screen.
	/// </summary>
	private IEnumerator CheckForSubscriptionInfo()
	{
		var otherdata = new Dictionary<string,object>();
		// The payload is marked as coming from the pre-pointer chain in every branch.
		otherdata.Add("from_prepointer",true);

		if (RYSubscriptionManager.SharedInstance().CanShowSubscriptionExpiredUI())
		{
			yield return mWait02;
			otherdata.Add("subscriptionPackType",RYSubscriptionManager.SharedInstance().CURRENT_SBCPTN_INFO.PACK_TYPE);

			// The localized pack name fills the {0} placeholder in both the title and the
			// description.
			var tempString2= RYLocalizationManager.SharedInstance().getLocalizedString(RYSubscriptionManager.SharedInstance().CURRENT_SBCPTN_INFO.PACK_NAME);		
			var tempString1= RYLocalizationManager.SharedInstance().getLocalizedString("subscription_header_timeexpire"); 
			otherdata.Add("localized_title",String.Format(tempString1,tempString2));

			tempString1 = RYLocalizationManager.SharedInstance().getLocalizedString("subscription_desc_timeexpire");
			otherdata.Add("localized_desc",String.Format(tempString1,tempString2));

			RYUserInterface.UserInterfaceCommunicationData dataToPass = new RYUserInterface.UserInterfaceCommunicationData
				(UI_STATE, Remy.UserInterface.AlertStatus.eNuetral, otherdata);
			RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.SubscriptionInfo, dataToPass);
		}
		else if (RYSubscriptionManager.SharedInstance().CanShowFreeTrialExpiredUI())
		{
			yield return mWait02;
			otherdata.Add("subscriptionPackType",RYSubscriptionManager.SharedInstance().CURRENT_SBCPTN_INFO.PACK_TYPE);

			var tempString2= RYLocalizationManager.SharedInstance().getLocalizedString(RYSubscriptionManager.SharedInstance().CURRENT_SBCPTN_INFO.PACK_NAME);
			var tempString1= RYLocalizationManager.SharedInstance().getLocalizedString("subscription_header_freetrialexpire");
			// Unlike the other two branches, the free-trial title is used unformatted, and only
			// the description gets the pack name.
			otherdata.Add("localized_title", tempString1);

			tempString1 = RYLocalizationManager.SharedInstance().getLocalizedString("subscription_desc_freetrialexpire");
			otherdata.Add("localized_desc",String.Format(tempString1,tempString2));

			RYUserInterface.UserInterfaceCommunicationData dataToPass = new RYUserInterface.UserInterfaceCommunicationData
				(UI_STATE, Remy.UserInterface.AlertStatus.eNuetral, otherdata);
			RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.SubscriptionInfo, dataToPass);
		}
		else if (RYSubscriptionManager.SharedInstance().CanShowSubscriptnAutoRenewUI())
		{
			yield return mWait02;
			otherdata.Add("subscriptionPackType",RYSubscriptionManager.SharedInstance().CURRENT_SBCPTN_INFO.PACK_TYPE);
			
			var tempString2= RYLocalizationManager.SharedInstance().getLocalizedString(RYSubscriptionManager.SharedInstance().CURRENT_SBCPTN_INFO.PACK_NAME);		
			var tempString1= RYLocalizationManager.SharedInstance().getLocalizedString("subscription_header_packrenewd"); 
			otherdata.Add("localized_title",String.Format(tempString1,tempString2));

			tempString1 = RYLocalizationManager.SharedInstance().getLocalizedString("subscription_desc_packrenewd");
			otherdata.Add("localized_desc",String.Format(tempString1,tempString2));
			
			RYUserInterface.UserInterfaceCommunicationData dataToPass = new RYUserInterface.UserInterfaceCommunicationData
				(UI_STATE, Remy.UserInterface.AlertStatus.eNuetral, otherdata);
			RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.SubscriptionInfo, dataToPass);
		}
		else {
			PrePointerChecks();
		}
	}

	/// <summary>
	/// Opens the same free-trial-expired screen as the second branch of CheckForSubscriptionInfo,
	/// but without the wait and without continuing the chain.
	/// </summary>
	public void DisplayFreeTrialOverUI()
	{
		var otherdata = new Dictionary<string,object>();
		otherdata.Add("from_prepointer",true);
		otherdata.Add("subscriptionPackType",RYSubscriptionManager.SharedInstance().CURRENT_SBCPTN_INFO.PACK_TYPE);

		var tempString2= RYLocalizationManager.SharedInstance().getLocalizedString(RYSubscriptionManager.SharedInstance().CURRENT_SBCPTN_INFO.PACK_NAME);
		var tempString1= RYLocalizationManager.SharedInstance().getLocalizedString("subscription_header_freetrialexpire");
		otherdata.Add("localized_title", tempString1);

		tempString1 = RYLocalizationManager.SharedInstance().getLocalizedString("subscription_desc_freetrialexpire");
		otherdata.Add("localized_desc",String.Format(tempString1,tempString2));

		RYUserInterface.UserInterfaceCommunicationData dataToPass = new RYUserInterface.UserInterfaceCommunicationData
			(UI_STATE, Remy.UserInterface.AlertStatus.eNuetral, otherdata);
		RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.SubscriptionInfo, dataToPass);
	}

	/// <summary>
	/// Builds the same payload as the expired branch of CheckForSubscriptionInfo, with the pack
	/// name in both the title and the description.
	/// </summary>
	public void DisplaySubExpiredUI()
	{
		var otherdata = new Dictionary<string,object>();
		otherdata.Add("from_prepointer",true);
		otherdata.Add("subscriptionPackType",RYSubscriptionManager.SharedInstance().CURRENT_SBCPTN_INFO.PACK_TYPE);

		var tempString2= RYLocalizationManager.SharedInstance().getLocalizedString(RYSubscriptionManager.SharedInstance().CURRENT_SBCPTN_INFO.PACK_NAME);		
		var tempString1= RYLocalizationManager.SharedInstance().getLocalizedString("subscription_header_timeexpire"); 
		otherdata.Add("localized_title",String.Format(tempString1,tempString2));

		tempString1 = RYLocalizationManager.SharedInstance().getLocalizedString("subscription_desc_timeexpire");
		otherdata.Add("localized_desc",String.Format(tempString1,tempString2));

		RYUserInterface.UserInterfaceCommunicationData dataToPass = new RYUserInterface.UserInterfaceCommunicationData
			(UI_STATE, Remy.UserInterface.AlertStatus.eNuetral, otherdata);
		RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.SubscriptionInfo, dataToPass);
	}

	/// <summary>
	/// Builds the same payload as the auto-renew branch of CheckForSubscriptionInfo.
	/// </summary>
	public void DisplayAutorenewdUI()
	{
		var otherdata = new Dictionary<string,object>();
		otherdata.Add("from_prepointer",true);
		otherdata.Add("subscriptionPackType",RYSubscriptionManager.SharedInstance().CURRENT_SBCPTN_INFO.PACK_TYPE);
		
		var tempString2= RYLocalizationManager.SharedInstance().getLocalizedString(RYSubscriptionManager.SharedInstance().CURRENT_SBCPTN_INFO.PACK_NAME);		
		var tempString1= RYLocalizationManager.SharedInstance().getLocalizedString("subscription_header_packrenewd"); 
		otherdata.Add("localized_title",String.Format(tempString1,tempString2));

		tempString1 = RYLocalizationManager.SharedInstance().getLocalizedString("subscription_desc_packrenewd");
		otherdata.Add("localized_desc",String.Format(tempString1,tempString2));

		RYUserInterface.UserInterfaceCommunicationData dataToPass = new RYUserInterface.UserInterfaceCommunicationData
			(UI_STATE, Remy.UserInterface.AlertStatus.eNuetral, otherdata);
		RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.SubscriptionInfo, dataToPass);
	}
		
	/// <summary>
	/// Opens the daily-login gold screen only when the subscription manager reports at least one
	/// gold award for the current day.
	/// </summary>
	private IEnumerator CheckForSubscriptionDialyLoginGold()
	{
		if (RYSubscriptionManager.SharedInstance().GoldAwardCountForCurrentDay() > 0)
		{
			yield return mWait02;
			ResetAnimation();
			RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.SubscriptionDialyLogin, null);
		}
		else {
			PrePointerChecks();
		}
	}

	/// <summary>
	/// Auto-opens the timed gift reward screen at most once. After it shows, the
	/// auto_open_reward_screen preference is 1, and every later pass goes straight to
	/// PrePointerChecks.
	/// </summary>
	public IEnumerator CheckForGiftTutorial()
	{
		if (PlayerPrefs.GetInt ("auto_open_reward_screen", 0) == 0) {
			if (RYGiftManager.SharedInstance ().IsTimedGiftBoxIsAvailableForPopUp ()) {
				Dictionary<string, object> dataToPass = new Dictionary<string, object> ();
				Dictionary<string,GiftType> datawithScreen = new Dictionary<string,GiftType>();
				yield return mWait02;
				// The reward screen receives two entries, keyed by the last gift level as a string
				// and by "auto_open", and both map to the timed gift type.
				datawithScreen.Add(RYGiftManager.SharedInstance().LAST_GIFT_LEVEL.ToString(), GiftType.eTimedGift);
				datawithScreen.Add("auto_open", GiftType.eTimedGift);
				PlayerPrefs.SetInt ("auto_open_reward_screen", 1);
				ResetAnimation ();
				dataToPass.Add ("server_config_data", datawithScreen);
				RYUserInterfaceManager.SharedInstance ().DisplayUserInterface (UserInterfaceStates.RewardLevelMapScreen, dataToPass);
			} else {
				PrePointerChecks();
			}
		} else {
			PrePointerChecks();
		}
	}

	public IEnumerator CheckForAppleWatchCredit ()
	{
		// The check compares the next level to play (progress count plus one) with the claim start
		// level.
		bool m_canAllow = (RYUserConfigManager.SharedInstance ().LevelProgress.Count + 1) >= RYConfigManager.SharedInstance ().AppleWatchRewardsClaimStartLevel ();
		if (m_canAllow) {
			// Any stored reward count above zero opens the credit screen. The yield break then
			// skips both the download and PrePointerChecks below.
			if (PlayerPrefs.GetInt("appleWatch_Picker") > 0 || PlayerPrefs.GetInt("appleWatch_Swaper") > 0 || PlayerPrefs.GetInt("appleWatch_ColorBomb") > 0 || PlayerPrefs.GetInt("appleWatch_Heart") > 0 || PlayerPrefs.GetInt("appleWatch_UnlimitedHeart") > 0 || PlayerPrefs.GetInt("appleWatch_Golds") > 0 || PlayerPrefs.GetInt("appleWatch_Stars") > 0) {
				yield return mWait02;
				RYUserInterfaceManager.SharedInstance ().DisplayUserInterface (UserInterfaceStates.AppleWatchRewardCredit, null);
				yield break;
			}
		}
		// This runs when the player is below the start level or no rewards are pending, and the
		// chain then continues.
		RYConfigUpdateManager.SharedInstance ().DownloadAppleWatchRewards ();
		PrePointerChecks();
	}

	/// <summary>
	/// Auto-opens the special event at most once. It also needs a saved current time, the required
	/// level, config permission, an event that is not over, and three PlayerPrefs flags still at
	/// zero.
	/// </summary>
	public IEnumerator CheckForSpecialEventAutoPopUp()
	{
		// This flag is cleared first so that a stale true from an earlier run cannot make
		// OnSimpleDialogueClosed resume the chain.
		m_fromSpecialEventAutoOpen = false;
		// Convert.ToInt16 throws OverflowException when the configured level falls outside the
		// 16-bit range.
		int SpecialEventRequiredLevel = Convert.ToInt16(RYConfigManager.SharedInstance().getSpecialEventButtonOnLevel());
		int currentLevel = RYUserConfigManager.SharedInstance().LevelProgress.Count + 1;
		if (PlayerPrefs.HasKey ("current_time_new") && currentLevel >= SpecialEventRequiredLevel && 
		   RYConfigManager.SharedInstance ().ShouldAutoDisplaySpecialEvent () && PlayerPrefs.GetInt ("specialEventInfoShownOnce", 0) == 0 && 
		   PlayerPrefs.GetInt ("specialEventAutoPopUpShownOnce", 0) == 0 && PlayerPrefs.GetInt ("SpecialEventTimer", 0) == 0 &&
		   !RYSpecialEventManager.SharedInstance ().EventOver ()) {
			// An event that has not started and has expired is not opened. The chain moves on
			// after CheckSpecialEvent, just as it does when the conditions fail.
			if(RYSpecialEventManager.SharedInstance ().IsEventNotStartedAndExipred())
			{
				CheckSpecialEvent();
				PrePointerChecks();
			}
			else
			{
				yield return mWait02;
				m_specialEventPrePointerMove = true;
				OnClickSpecialEventButton();
				// The flag is set after the button handler runs, so the later info dialogue close
				// can call PrePointerChecks.
				m_fromSpecialEventAutoOpen = true;
				PlayerPrefs.SetInt ("specialEventAutoPopUpShownOnce", 1);
			}
		}
		else {
			CheckSpecialEvent();
			PrePointerChecks();
		}
	}

	/// <summary>
	/// This is round-robin slot 0. It offers Facebook login when it is this slot's turn, the
	/// completed level count reaches the auto pop-up start level, and the player is not logged in.
	/// </summary>
	public IEnumerator CheckForFacebookLogin()
	{
		int currentLevel = RYUserConfigManager.SharedInstance().LevelProgress.Count;
		// CheckScreenTurn runs first and advances the stored turn as soon as it returns true, even
		// if the level or login test then fails.
		if (CheckScreenTurn (0) && currentLevel >= RYConfigManager.SharedInstance().getAutoPopUpstartLevel() && 
			!RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN) {
			yield return mWait02;
			RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.FBLoginLevelMap, 2);
			ResetAnimation ();
			string currentDay = DateTime.Now.Date.ToString();
			// Storing today's date makes SetRoundRobinStatus mark the round robin as shown for the
			// rest of the day.
			PlayerPrefs.SetString("RoundRobinDateString", currentDay);
			m_roundRobinShown = true;
		}
		else{
			PrePointerChecks();
		}
	}

	public IEnumerator CheckForSpecialSingleChefUnlock()
	{
		// A value of -1 means no pending chef, and it is written back after display so the chef
		// screen opens only once per saved id.
		int specialChefID = PlayerPrefs.GetInt ("chef_special_unlocked", -1);
		if (specialChefID != -1)
		{
			yield return mWait02;
			RYUserInterfaceManager.SharedInstance ().DisplayUserInterface (UserInterfaceStates.AutoLaunchChefScreen, specialChefID);
			ResetAnimation ();
			PlayerPrefs.SetInt ("chef_special_unlocked", -1);
		}
		else {
			PrePointerChecks();
		}
		yield return null;
	}

	/// <summary>
	/// This is round-robin slot 1. Refer-a-friend has priority: it needs an IAP cost status of zero
	/// or less, the configured level, and fewer than 11 gold bars. Otherwise the first locked chef
	/// from the launch list is offered.
	/// </summary>
	public IEnumerator CheckForSpecialChefUnlock()
	{
		if (CheckScreenTurn (1)) {
			if (RYUserConfigManager.SharedInstance().GetIAPCostStatus () <= 0 && 
				RYUserConfigManager.SharedInstance().LevelProgress.Count >= RYConfigManager.SharedInstance().ReferAfriendAutoPopUpLevel() && 
				RYUserConfigManager.SharedInstance().GetUserBalance (CurrencyType.eGoldBars) < 11) {
				yield return mWait02;
					RYUserInterfaceManager.SharedInstance ().DisplayUserInterface (UserInterfaceStates.ReferAFriend, UI_STATE);
				ResetAnimation();
				string currentDay = DateTime.Now.Date.ToString();
				PlayerPrefs.SetString("RoundRobinDateString", currentDay);
				m_roundRobinShown = true;
			} else {
				int specialChefID = SpecialChefAvailable ();
				if (specialChefID != -1) {
					yield return mWait02;
					// The chef id is saved with true and then with false, in that order, before
					// its screen opens.
					RYUserConfigManager.SharedInstance ().SaveChefForLaunchDisplay (specialChefID, true);
					RYUserConfigManager.SharedInstance ().SaveChefForLaunchDisplay (specialChefID, false);
					RYUserInterfaceManager.SharedInstance ().DisplayUserInterface (UserInterfaceStates.AutoLaunchChefScreen, specialChefID);
					ResetAnimation ();
					string currentDay = DateTime.Now.Date.ToString ();
					PlayerPrefs.SetString ("RoundRobinDateString", currentDay);
					m_roundRobinShown = true;
				} else {
					PrePointerChecks();
				}
			}
		}
		else {
			PrePointerChecks();
		}
		yield return null;
	}

	/// <summary>
	/// This is round-robin slot 2. It offers an automatic chef upgrade when the manager returns a
	/// chef id other than -1, and it sends the level map as the source state.
	/// </summary>
	public IEnumerator CheckForChefUpgrade()
	{
		int currentLevel = RYUserConfigManager.SharedInstance().LevelProgress.Count;
		if (CheckScreenTurn (2) && currentLevel >= RYConfigManager.SharedInstance().getAutoPopUpstartLevel()) {

				int autoChefId = RYChefDetailManager.SharedInstance().GetChefForAutoUpgrade();
				if(autoChefId != -1)
				{
					yield return mWait02;
					RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.AutoChefUpgrade, 
					                                                             new RYUserInterface.UserInterfaceCommunicationData(UserInterfaceStates.LevelMap,
					                                                             	AlertStatus.eOk, autoChefId));

					ResetAnimation();
					string currentDay = DateTime.Now.Date.ToString();
					PlayerPrefs.SetString("RoundRobinDateString", currentDay);
					m_roundRobinShown = true;
				}
				else {
					PrePointerChecks();
				}
		}
		else {
			PrePointerChecks();
		}
		yield return null;
	}
		
	/// <summary>
	/// Sets m_roundRobinShown when the saved round-robin date equals today's date string, which
	/// blocks every CheckScreenTurn call for the rest of that day.
	/// </summary>
	private void SetRoundRobinStatus()
	{
		m_roundRobinShown = false;
		if (PlayerPrefs.HasKey("RoundRobinDateString"))
		{
			string currentDay = DateTime.Now.Date.ToString();
			string dateRobbinned = PlayerPrefs.GetString("RoundRobinDateString");
			if (dateRobbinned.Equals(currentDay))
			{
				m_roundRobinShown = true;
			}
		}
	}

	/// <summary>
	/// Returns true when it is screenNumber's turn and nothing has been shown today, then moves the
	/// turn to the next slot modulo 3. For example, a stored 2 with CheckScreenTurn(2) returns true
	/// and stores 0.
	/// </summary>
	private bool CheckScreenTurn(int screenNumber)
	{
		bool retVal = false;
		int lastScreenNumber = PlayerPrefs.GetInt ("RoundRobinLastShownScreen");
		// Stored values above 2 are clamped to 2 and written back, so an out-of-range value gives
		// slot 2 the next turn.
		lastScreenNumber = lastScreenNumber > 2 ? 2 : lastScreenNumber;
		PlayerPrefs.SetInt ("RoundRobinLastShownScreen", lastScreenNumber);
		if (!m_roundRobinShown && PlayerPrefs.GetInt ("RoundRobinLastShownScreen", 0) == screenNumber) {
			retVal = true;
			screenNumber++;
			PlayerPrefs.SetInt ("RoundRobinLastShownScreen", (screenNumber) % 3);
		}
		return retVal;
	}

	/// <summary>
	/// Returns the first chef in the launch-display list that is still locked, or -1. It needs
	/// progress strictly above the auto pop-up start level.
	/// </summary>
	private int SpecialChefAvailable()
	{
		int chefID = -1;
		if (RYUserConfigManager.SharedInstance().LevelProgress.Count > RYConfigManager.SharedInstance().getAutoPopUpstartLevel())
		{
			List<object> chefIds = RYUserConfigManager.SharedInstance().GetChefForLaunchDisplay(); 
			if (chefIds != null )
			{
				if (chefIds.Count > 0)
				{
					int index = 0;
					// The loop inspects the head of the list each time. An unlocked head is saved
					// with true and the list is fetched again. A locked head ends the loop with
					// its id, and an empty list ends it with -1.
					while (index < chefIds.Count)
					{
						chefID = Convert.ToInt32 (chefIds[0]);
						if (RYChefDetailManager.SharedInstance ().IsCharacterUnlocked (chefID)) {
							RYUserConfigManager.SharedInstance ().SaveChefForLaunchDisplay (chefID, true);
							chefIds = RYUserConfigManager.SharedInstance ().GetChefForLaunchDisplay ();
							chefID = -1;
						} else {
							break;
						}
					}
				}
			}
		}
		return chefID;
	}

	/// <summary>
	/// Starts the level map tutorial for the next level, then displays it only for the leaderboard
	/// or invite tutorials.
	/// </summary>
	private IEnumerator CheckForTutorials(bool isFromPrePointerCheck = false)
	{
		RYTutorialManager.SharedInstance().InitiateTutorialForLevel(UserInterfaceStates.LevelMap, (RYUserConfigManager.SharedInstance().LevelProgress.Count + 1));
		
		// The current tutorial is read only after this wait.
		yield return mWait002;

		RYTutorialDetail currentTut = RYTutorialManager.SharedInstance().CURRENT_TUTORIAL;
		if (currentTut != null)
		{
			switch (currentTut.TUTORIAL_ID) {
				case ((int)RYTutorials.TUTORIAL_LEVELMAP_LEADERBOARD):
					RYTutorialManager.SharedInstance().DisplayTheCurrentTutorial();
				break;
				case ((int)RYTutorials.TUTORIAL_LEVELMAP_INVITE):
					RYTutorialManager.SharedInstance().DisplayTheCurrentTutorial();
				break;
			}
		}
		else if (isFromPrePointerCheck)
		{
			PrePointerChecks();
		}
	}

	/// <summary>
	/// Detects the first level of a new 20-level world and opens the world-unlocked screen once,
	/// gated by CAN_EXECUTE_NEWWORLDUNLOCK.
	/// </summary>
	private IEnumerator CheckNewWorldUnlock()
	{
		bool isNewWorldLevel = false;
		int totalLevelsInOneChunk = 20;
		int level = RYUserConfigManager.SharedInstance().LevelProgress.Count + 1;
		int levelLimit = RYConfigManager.SharedInstance().getTotalLevelCount();
		// Dividing by 20f keeps the fraction so that Ceil counts a partial chunk. The cap by
		// cities then works as in CheckForMoreLevelsToCome.
		float levelLimitCount = (levelLimit/20f);
		int chunkCount = Convert.ToInt32 (Mathf.Ceil (levelLimitCount));
		List<int> cityDisplayCount = RYConfigManager.SharedInstance ().getCitiesDisplayOrder ();
		int totalLevelsCount = Mathf.Min (chunkCount, cityDisplayCount.Count);
		totalLevelsCount = totalLevelsCount * 20;
		// The next level must be below the total minus one. With 60 levels, this means level 58 or
		// lower.
		if (level > 0 && level < (totalLevelsCount-1)) {
			for (int i = 0; i < totalLevelsCount; i++) {
				// Chunk starts are 21, 41, 61 and so on. With a total of 60, only levels 21 and 41
				// count as new-world levels.
				int tmp = ((totalLevelsInOneChunk) * (i + 1)) + 1;
				if (tmp == level) {
					isNewWorldLevel = true;
					break;
				}
			}
		}

		if (isNewWorldLevel && RYRemyExtraDataHolderManager.SharedInstance ().CAN_EXECUTE_NEWWORLDUNLOCK && RYChunkManager.SharedInstance() != null) {
			yield return mWait02;
			Dictionary<string, int> dataValue = new Dictionary<string, int> ();
			dataValue.Add ("lastUnlockLevel", level);
			int chunkIndx = RYChunkManager.SharedInstance ().getChunkIndex (level);
			dataValue.Add ("currentChunkIndex", chunkIndx);
			RYChunkManager.SharedInstance ().ResetValues (false);
			// Clearing the flag before display stops the screen from reopening on the next pass
			// until the flag is set again.
			RYRemyExtraDataHolderManager.SharedInstance ().CAN_EXECUTE_NEWWORLDUNLOCK = false;
			RYUserInterfaceManager.SharedInstance ().DisplayUserInterface (UserInterfaceStates.NewWorldUnlocked, dataValue);
		} else {
			PrePointerChecks();
		}
	}
		
	/// <summary>
	/// Handles the tutorial that was showing. The two stats tutorials mark it executed and put
	/// MeButton back under the parent and sibling index saved by OnForcedtutClicked.
	/// </summary>
	private void TutorialWasInView()
	{
		if (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL != null)
		{
			if (RYTutorialManager.SharedInstance().TUTORIAL_IN_VIEW)
			{
				switch (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_ID) {
					case ((int) RYTutorials.TUTORIAL_STATS_OPEN):
						RYTutorialManager.SharedInstance ().TriggerCurrentTutorialExecuted ();
						// This depends on OnForcedtutClicked having stored mButtonParent and
						// mButtonIndex earlier. Without that, the button goes back to whatever
						// those fields hold.
						MeButton.transform.SetParent (mButtonParent.transform);
						MeButton.transform.SetSiblingIndex (mButtonIndex);
						MeButton.transform.localScale = Vector3.one;
					break;
					case ((int)RYTutorials.TUTORIAL_LEVELMAP_INVITE):
						RYTutorialManager.SharedInstance ().TriggerCurrentTutorialExecuted ();
					break;
					case((int) RYTutorials.TUTORIAL_STATS_CLOSE):
						RYTutorialManager.SharedInstance ().TriggerCurrentTutorialExecuted ();
						MeButton.transform.SetParent (mButtonParent.transform);
						MeButton.transform.SetSiblingIndex (mButtonIndex);
						MeButton.transform.localScale = Vector3.one;
					break;
				}
			}
		}
	}

	/// <summary>
	/// For the leaderboard or invite tutorial, this marks the tutorial executed and then displays
	/// the next one. MeButton is moved into the tutorial overlay, with its original parent and
	/// index saved for the later restore.
	/// </summary>
	private void OnForcedtutClicked(int f)
	{
		if (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL != null)
		{
			if (RYTutorialManager.SharedInstance().TUTORIAL_IN_VIEW)
			{
				switch (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_ID) {
					case ((int) RYTutorials.TUTORIAL_LEVELMAP_LEADERBOARD):
						RYTutorialManager.SharedInstance ().TriggerCurrentTutorialExecuted ();
						mButtonParent = MeButton.transform.parent;
						mButtonIndex = MeButton.transform.GetSiblingIndex ();
						MeButton.transform.SetParent (RYUserInterfaceManager.SharedInstance ().mTutorials.transform);
						MeButton.transform.localScale = Vector3.one;
						RYTutorialManager.SharedInstance().DisplayTheCurrentTutorial();
						// The hand animation points at the button's local position after it has
						// been reparented, which places it relative to the tutorial overlay.
						RYUserInterfaceManager.SharedInstance ().mTutorials.AnimateHand (MeButton.transform.localPosition, TutorialHandAnimElements.eLevelMapMeButton);
					break;
					case ((int)RYTutorials.TUTORIAL_LEVELMAP_INVITE):
						RYTutorialManager.SharedInstance ().TriggerCurrentTutorialExecuted ();
						mButtonParent = MeButton.transform.parent;
						mButtonIndex = MeButton.transform.GetSiblingIndex ();
						MeButton.transform.SetParent (RYUserInterfaceManager.SharedInstance ().mTutorials.transform);
						MeButton.transform.localScale = Vector3.one;
						RYTutorialManager.SharedInstance().DisplayTheCurrentTutorial();
						RYUserInterfaceManager.SharedInstance ().mTutorials.AnimateHand (MeButton.transform.localPosition, TutorialHandAnimElements.eLevelMapMeButton);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Records that the dialogue was closed with its close button. OnSimpleDialogueClosed reads the
	/// flag and resets it after every close.
	/// </summary>
	public void SimpleDialogueCloseButtonPressed()
	{
		m_simpleDialogueClosePressed = true;
	}

	/// <summary>
	/// Routes each simple dialogue close by its alert type. Several types resume PrePointerChecks,
	/// but only when a matching flag shows that the dialogue began in the chain.
	/// </summary>
	private void OnSimpleDialogueClosed(int alertType)
	{
		switch ((SimpleAlertTypes)alertType)
		{
			case SimpleAlertTypes.eNoNetwork:
				OnInternetConnected ();
			break;
			case SimpleAlertTypes.eInfoScreen:
			// Closing without the close button opens the special event. Using the close button
			// instead resets the info-shown flag to 0, so the info screen can show again.
			if (!m_simpleDialogueClosePressed)
			{
				OnClickSpecialEventButton ();
			}
			else {
				PlayerPrefs.SetInt ("specialEventInfoShownOnce", 0);
			}
			if (m_fromSpecialEventAutoOpen)
			{
				PrePointerChecks ();
			}
			m_fromSpecialEventAutoOpen = false;
			break;
			case SimpleAlertTypes.eCommonFailure:
			m_isSpecialEventAssetBundleDownloadError = false;
			break;
		case SimpleAlertTypes.eCommonSlideInPanel:
			// A panel from CheckForMoreLevelsToCome resumes the chain. Any other slide-in panel
			// stops the camera pan and starts the ad check in SampleDialogueClosed.
			if (m_isMoreLevelsIndication)
			{
				PrePointerChecks ();
			}
			else
			{
				RYEnvtCamController.SharedInstance().StopCamPan ();
				StartCoroutine (SampleDialogueClosed ());
			}
			m_isMoreLevelsIndication = false;
			break;
			case SimpleAlertTypes.eCommonIAPSuccessDialogue:
				// A chef bundle purchase opens the new chef screen for that chef. The flag is
				// cleared whether or not it was set.
				if (RYSpecialOfferManagerBundle.SharedInstance ().IS_CHEF_BUNDLE_PURCHASED_LAST)
				{
					RYChunkManager.SharedInstance().ResetValues(false);
					RYRemyExtraDataHolderManager.SharedInstance().CONTINUE_BUTTON_NOT_REQUIRED=false;
					RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.NewChefOpenScreen,RYSpecialOfferManagerBundle.SharedInstance().CHEF_ID_BUNDLE_PURCHASED_LAST);
				}
				RYSpecialOfferManagerBundle.SharedInstance ().IS_CHEF_BUNDLE_PURCHASED_LAST = false;
			break;
			case SimpleAlertTypes.eVersionUpgrade:
				PrePointerChecks();
			break;
			case SimpleAlertTypes.eCreditFreeOffer:
				PrePointerChecks();
			break;
			case SimpleAlertTypes.eGameSyncDialogue:
			// A sync dialogue resumes the chain only when the pre-pointer check opened it, and
			// that flag is cleared first.
			if (m_isSyncDialogueFromPrePoiCheck)
			{
				m_isSyncDialogueFromPrePoiCheck = false;
				PrePointerChecks ();
			}
			break;
			case SimpleAlertTypes.eCommonSuccess:
			// A success dialogue continues the chain only after a version upgrade, and it then
			// clears the upgrade flag.
			if (RYUserConfigManager.SharedInstance ().IS_VERSION_UPGRADED)
			{
				PrePointerChecks ();
				RYUserConfigManager.SharedInstance ().IS_VERSION_UPGRADED = false;
			}
			break;
		}
		m_simpleDialogueClosePressed = false;
	}

	/// <summary>
	/// After waiting on mWait06, this may show an interstitial after a failed IAP. The ad shows
	/// only if the IAP count has not changed since iapCountOfStart, the config requires ads, and an
	/// ad is available.
	/// </summary>
	private IEnumerator SampleDialogueClosed()
	{
		yield return mWait06;
		iapCountOfStartOnPopUpClosed=RYUserConfigManager.SharedInstance ().GetIAPCount();
		if (RYAdsManager.SharedInstance ().IS_IAP_PURCHASE_FAIL) 
		{
			m_adDisplayDetails = RYConfigManager.SharedInstance ().GetAdsDisplayDetails (AdsDisplayInfo.eInterestitialAdsRequiredInIapGold);
			// A missing config entry counts as false. Otherwise Convert.ToBoolean turns the stored
			// object into a bool.
			AdsRequiredInIap = m_adDisplayDetails != null ? Convert.ToBoolean (m_adDisplayDetails) : false;
			if (iapCountOfStart == iapCountOfStartOnPopUpClosed && AdsRequiredInIap && RYAdsManager.SharedInstance ().IsAdsAvailable (AdsType.eInterstitial, AdsDisplayArea.eInterestitialInIAPScreen))
			{
				RYAdsManager.SharedInstance ().ShowAdsForType (AdsType.eInterstitial, (bool response, bool value) => {
					// When the ad finishes, level map music restarts unless the music preference
					// is 0.
					bool musicEnabled = (PlayerPrefs.GetInt ("music_enabled", 1) == 0) ? false : true;
					if (musicEnabled) {
						PlayerPrefs.SetInt ("music_enabled", 1);
						RYSoundManager.SharedInstance ().PlayBGMusic (AudioClips.level_map, false, 0.0f, 0.6f);
					}
					if (response) {  
						RYAnalyticsEventManager.SharedInstance ().Ads_Interaction (AdsType.eInterstitial, AdsDisplayArea.eInterestitialInLevelCompleteScreen);
					}
				}, AdsDisplayArea.eInterestitialInIAPScreen, "Levelmap_ReturnLevelUp");
			}
			// Updating the baseline to the current count makes the next failed-IAP comparison
			// start from this point.
			iapCountOfStart = iapCountOfStartOnPopUpClosed;
		}
		// The failure flag is cleared on every path, so one failure leads to at most one ad check.
		RYAdsManager.SharedInstance ().IS_IAP_PURCHASE_FAIL = false;
	}
}
