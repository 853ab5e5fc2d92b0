/*
 * Runs the level map's queue of startup dialogues one step at a time before the level pointer is
 * updated. The cursor mNxtDialogue is moved to the next enum value before each check starts, so
 * calling PrePointerChecks again always goes on to the following step. Each check either waits
 * briefly and opens its screen, which pauses the chain, or calls PrePointerChecks at once to move
 * on. A check that has no yield before that call runs it inside StartCoroutine, so several skipped
 * steps can chain within one frame. The eNone case ends the queue by setting the event blocker,
 * clearing local notifications, checking gift dates, and then either restarting from eRateUs or
 * updating the level pointer. The shared flags m_prePointerCheckExecuting,
 * m_isPrepointerPauseCalled and m_isDoneUpdatingLevelPointer carry state between these passes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using System.Security.Cryptography;
using System.Text;
using Remy.UserInterface;
using System;
using UnityEngine.UI;
using Remy;
///Generic Prepointer Checks Class
public partial class RYLevelMapScreen : RYUserInterface {

    /// <summary>
    /// Advances the dialogue queue by one step. The cursor is moved forward before the check's
    /// coroutine starts, so a check that calls back here resumes at the next step and does not
    /// repeat its own.
    /// </summary>
    public void PrePointerChecks(){
        // Set on every entry and cleared only in the eNone branch once the queue ends without a
        // restart. CheckForFreeCreditNotificationRewards reads it to decide whether to advance the
        // chain.
        m_prePointerCheckExecuting = true;
        // Welcome-back handling runs only when the cursor sits exactly on the referral step,
        // before that step's own check starts.
        if (mNxtDialogue == NextDialogueEnums.eReferralRewards)
            RYUtilityManagerController.CheckForWelcomeBack();

        switch (mNxtDialogue) {
            case NextDialogueEnums.eRateUs:
			RYUtilities.LogText ("RYLevelMapScreeen : PrePointerChecks : eRateUs");
                // The increment follows the enum's declaration order, so that order sets the order
                // in which dialogues are offered, whatever order the cases appear in here.
                mNxtDialogue++;
                StartCoroutine (CheckForRateUs ());
                break;
            case NextDialogueEnums.eDailyLogin:
			RYUtilities.LogText ("RYLevelMapScreeen : PrePointerChecks : Daily login bonus");
                mNxtDialogue++;
                StartCoroutine (CheckForDailyLogin ());
                break;
            case NextDialogueEnums.eVersionUpgrade:
                    RYUtilities.LogText("RYLevelMapScreeen : PrePointerChecks : eGenericVersionUpgrade");
                    mNxtDialogue++;
                StartCoroutine(CheckForGenericVersionUpgrade());
                break;
            case NextDialogueEnums.eReferralRewards:
			RYUtilities.LogText ("RYLevelMapScreeen : PrePointerChecks : eReferralRewards");
                mNxtDialogue++;
                
                StartCoroutine (CheckForReferralRewards ());
                break;
            case NextDialogueEnums.eFreeCreditNotification:
                    RYUtilities.LogText("RYLevelMapScreeen : PrePointerChecks : eFreeCreditNotification");
                    mNxtDialogue++;
                StartCoroutine(CheckForFreeCreditNotificationRewards());
                break;
            case NextDialogueEnums.eFreeCreditRewards:
                    RYUtilities.LogText("RYLevelMapScreeen : PrePointerChecks : eFreeCreditRewards");
                    mNxtDialogue++;
                    StartCoroutine(CheckForFreeCreditRewards());
                    break;
            case NextDialogueEnums.eRalvevioFreeCreditRewards:
                    RYUtilities.LogText("RYLevelMapScreeen : PrePointerChecks : eFreeCreditRewards");
                    mNxtDialogue++;
                    StartCoroutine(CheckForRalvevioFreeCreditRewards());
                    break;
            case NextDialogueEnums.eAchievementsAutoOpen:
                    RYUtilities.LogText("RYLevelMapScreeen : PrePointerChecks : eAchievementsAutoOpen");
                    mNxtDialogue++;
                    StartCoroutine(CheckForAchievementAutoOpen());
                    break;
            case NextDialogueEnums.ePushNotification:
			RYUtilities.LogText ("RYLevelMapScreeen : PrePointerChecks : ePushNotification");
                mNxtDialogue++;
                StartCoroutine (CheckForPushDialogue ());
                break;
            case NextDialogueEnums.eSpecialoffers:
			RYUtilities.LogText ("RYLevelMapScreeen : PrePointerChecks : eSpecialoffers");
                mNxtDialogue++;
                StartCoroutine (CheckForOfferPacks ());
                break;
            case NextDialogueEnums.eAutoChefUpgrade:
			RYUtilities.LogText ("RYLevelMapScreeen : PrePointerChecks : eAutoChefUpgrade");
                mNxtDialogue++;
                StartCoroutine (CheckForChefUpgrade ());
                break;        
            case NextDialogueEnums.eFacebookLogin:
			RYUtilities.LogText ("RYLevelMapScreeen : PrePointerChecks : eFacebookLogin");
					mNxtDialogue++;
                StartCoroutine (CheckForFacebookLogin ());
                break;
            case NextDialogueEnums.eFriendBeaten:
			RYUtilities.LogText ("RYLevelMapScreeen : PrePointerChecks : eFriendBeaten");
					mNxtDialogue++;
                StartCoroutine (CheckForFriendBeaten ());
                break;
            case NextDialogueEnums.eEnterName:
			RYUtilities.LogText ("RYLevelMapScreeen : PrePointerChecks : eEnterName");
					mNxtDialogue++;
                StartCoroutine (CheckForUserToEnterUserName ());
                break;
            case NextDialogueEnums.eCrewLetsTeamUp:
                    RYUtilities.LogText("RYLevelMapScreeen : PrePointerChecks : eCrewLetsTeamUp");
                    mNxtDialogue++;
                StartCoroutine(CheckForCrewTeamUp());
                break;
            case NextDialogueEnums.eJoinAChefCrew:
                RYUtilities.LogText("RYLevelMapScreeen : PrePointerChecks : eJoinAChefCrew");
                mNxtDialogue++;
                StartCoroutine(CheckForJoinCrewDialogue());
                break;
            case NextDialogueEnums.eSpinwheelAutoOpen:
                    RYUtilities.LogText("RYLevelMapScreeen : PrePointerChecks : eSpinwheelAutoOpen");
                    mNxtDialogue++;
                    StartCoroutine (SpinWheelAutoOpen());
                    break;
            case NextDialogueEnums.eNewGameAlert:
                RYUtilities.LogText("RYLevelMapScreeen : PrePointerChecks : eNewGameAlert");
                mNxtDialogue++;
                StartCoroutine (CheckForNewGameAlert());
                break;
            case NextDialogueEnums.eSpecialChefUnlock:
                RYUtilities.LogText("RYLevelMapScreeen : PrePointerChecks : eSpecialChefUnlock");
                mNxtDialogue++;
                StartCoroutine (CheckForSpecialChefUnlock());
                break;
            case NextDialogueEnums.eSpecialSingleChefUnlock:
                RYUtilities.LogText("RYLevelMapScreeen : PrePointerChecks : eSpecialSingleChefUnlock");
                mNxtDialogue++;
                StartCoroutine (CheckForSpecialSingleChefUnlock());
                break;
            case NextDialogueEnums.eGiftTutorial:
                RYUtilities.LogText("RYLevelMapScreeen : PrePointerChecks : eGiftTutorial");
                mNxtDialogue++;
                StartCoroutine (CheckForGiftTutorial());
                break;
            case NextDialogueEnums.eSpecialEvent:
                RYUtilities.LogText("RYLevelMapScreeen : PrePointerChecks : eSpecialEvent");
                mNxtDialogue++;
                StartCoroutine(CheckForSpecialEventAutoPopUp());
                break;
            case NextDialogueEnums.eBoosterUnlock:
                RYUtilities.LogText("RYLevelMapScreeen : PrePointerChecks : eBoosterUnlock");
                mNxtDialogue++;
                StartCoroutine(CheckForBoosterUnlock());
                break;
            case NextDialogueEnums.eAfter220Level:
                RYUtilities.LogText("RYLevelMapScreeen : PrePointerChecks : eAfter220Level");
                mNxtDialogue++;
                StartCoroutine(CheckForMoreLevelsToCome());
                break;
            case NextDialogueEnums.eSubscriptionExpire:
                RYUtilities.LogText("RYLevelMapScreeen : PrePointerChecks : eSubscriptionExpire");
                mNxtDialogue++;
                StartCoroutine(CheckForSubscriptionInfo());
                break;
            case NextDialogueEnums.eSubscriptionDialyLoginGold:
                RYUtilities.LogText("RYLevelMapScreeen : PrePointerChecks : eSubscriptionDialyLoginGold");
                mNxtDialogue++;
                StartCoroutine(CheckForSubscriptionDialyLoginGold());
                break;
            case NextDialogueEnums.eChefTutorialCheck:
                RYUtilities.LogText("RYLevelMapScreeen : PrePointerChecks : eChefTutorialCheck");
                mNxtDialogue++;
                // Passes true to the tutorial check. The meaning of the flag is decided inside
                // CheckForTutorials.
                StartCoroutine(CheckForTutorials(true));
                break;
            case NextDialogueEnums.eNewWorldUnlock:
                RYUtilities.LogText("RYLevelMapScreeen : PrePointerChecks : eNewWorldUnlock");
                mNxtDialogue++;
                StartCoroutine(CheckNewWorldUnlock());
                break;
            case NextDialogueEnums.eDeeplinkRewardDialogue:
                RYUtilities.LogText("RYLevelMapScreeen : PrePointerChecks : eDeeplinkRewardDialogue");
                mNxtDialogue++;
                // Called directly rather than through StartCoroutine, so it runs to completion
                // within this call.
                CheckForDeeplinkRewardDialogue();
                break;
            case NextDialogueEnums.eGameSyncDialogue:
                RYUtilities.LogText("RYLevelMapScreeen : PrePointerChecks : eGameSyncDialogue");
                mNxtDialogue++;
                // Called synchronously with true, like the deeplink step above.
                CanDisplaySyncDialogue(true);
                break;
            case NextDialogueEnums.ePromotionalInAppCreditItems:
                RYUtilities.LogText("RYLevelMapScreeen : PrePointerChecks : eInAppCreditItems");
                mNxtDialogue++;
                StartCoroutine(DisplayPromotionalIAPDialogue());
                break;
            case NextDialogueEnums.eTeamSelectionFromWorldUnlock:
                RYUtilities.LogText("RYLevelMapScreeen : PrePointerChecks : eTeamSelectionFromWorldUnlock");
                mNxtDialogue++;
                // Plain method call; the cursor has already moved past this step before it runs.
                TeamSelectionFromWorldUnlock();
                break;
            case NextDialogueEnums.eJournalDayComplete:
                RYUtilities.LogText("RYLevelMapScreeen : PrePointerChecks : eJournalDayComplete");
                mNxtDialogue++;
                StartCoroutine(JournalAutoOpenCheck());
                break;
            case NextDialogueEnums.eNone:
			RYUtilities.LogText ("RYLevelMapScreeen : PrePointerChecks : eNone");
                // Completed levels plus one gives the level the player is on now, e.g. 12 finished
                // levels means level 13.
                int currentLevel = RYUserConfigManager.SharedInstance().LevelProgress.Count + 1;

                // Input is let through only when a chunk manager exists and reports no new world
                // opening at this level. If the manager is missing, or a new world is opening, the
                // blocker keeps catching raycasts.
                if (RYChunkManager.SharedInstance() != null && !RYChunkManager.SharedInstance().CheckForNewWorldOpen(currentLevel))
                {
                    mEventBlocker.raycastTarget = false;
                }
                else
                {
                    mEventBlocker.raycastTarget = true;
                }
                // Scheduled local notifications are cleared and cancelled each time the queue
                // reaches its end. The string passed is the caller tag used in logging.
                RYLocalNotificationManager.SharedInstance().ClearAllLocalNotifications( "RYLevelMap : PrePointer" );
				RYLocalNotificationManager.SharedInstance().CancelAllNotification( "RYLevelMap : PrePointer" );

                RYSocialItemManager.SharedInstance().ValidateDateForGifts();

                RYUtilities.LogText("RYLevelMapScreeen : PrePointerChecks : RYChunkManager : UpdateLevelPointer");
                // A pause request made while the queue was running sends it back to the first
                // step. The recursive call will reach eNone again and clear
                // m_prePointerCheckExecuting there.
                if (m_isPrepointerPauseCalled)
                {
                    m_isPrepointerPauseCalled = false;
                    mNxtDialogue = NextDialogueEnums.eRateUs;
                    PrePointerChecks();
                }
                else
                {
                    if (RYChunkManager.SharedInstance() != null)
                    {
                        // The first time the queue finishes, the chunk manager updates the level
                        // pointer. On later passes the pointer is already in place, so completion
                        // is reported directly instead.
                        if(!m_isDoneUpdatingLevelPointer)
                        {
                            RYChunkManager.SharedInstance().UpdateLevelPointer();
                            m_isDoneUpdatingLevelPointer = true;
                        }
                        else
                        {
                            PointerMoveCompleted();
                        }
                        
                    }
                        

                    // Cleared only when no restart happened, so the flag stays true throughout a
                    // paused-and-restarted run.
                    m_prePointerCheckExecuting = false;
                }
                break;
		}
		
	}

    /// <summary>
    /// Jumps the queue cursor to the promotional IAP step, so the next PrePointerChecks call runs
    /// that check and then continues with the steps after it.
    /// </summary>
    public void SetPrepointerNextDialogueToPromotionalIAP()
    {
        mNxtDialogue = NextDialogueEnums.ePromotionalInAppCreditItems;
    }

    /// <summary>
    /// Shows the refer-a-friend screen when either the install reward or the referral reward is
    /// positive. With both at zero or below it advances the queue.
    /// </summary>
    IEnumerator CheckForReferralRewards(){

        int installReward = RYReferralLinkManager.SharedInstance().GET_INSTALL_REWARD;
        int referralReward = RYReferralLinkManager.SharedInstance().GET_REFERRAL_REWARD;

        bool canShow = false;
        canShow = (installReward > 0 || referralReward > 0);

        if (canShow) {
            yield return mWait02;

			// UI_STATE is passed as the data so the opened screen knows which interface opened it.
			RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.ReferAFriend,UI_STATE);
            
        } else {
            PrePointerChecks();
        }
	}

    /// <summary>
    /// Notification-based free credit is assigned first, then the shared credit data is checked.
    /// When there is nothing to show, the chain advances only if a queue run is still in progress,
    /// so a call from outside the queue does not start it.
    /// </summary>
    IEnumerator CheckForFreeCreditNotificationRewards()
    {
        // Must run before the null check, because the data checked on the next line is what this
        // call fills in.
        RYRemyExtraDataHolderManager.SharedInstance().CreditGiftThroungRewardNotif(false);
        if (RYRemyExtraDataHolderManager.SharedInstance().FREE_CREDIT_DATA_LOCALNOTIF != null)
        {
            yield return mWait02;
            ResetAnimation();
            RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.GiftFromUsRewardCredit, null);
        }
        else if (m_prePointerCheckExecuting)
        {
            PrePointerChecks();
        }
    }

    /// <summary>
    /// Same pattern as the notification credit check, but driven by the support credit data. It
    /// always advances the queue when there is nothing to show.
    /// </summary>
    IEnumerator CheckForFreeCreditRewards()
    {
        if (RYRemyExtraDataHolderManager.SharedInstance().FREE_CREDIT_DATA_SUPPORT != null)
        {
            yield return mWait02;
            ResetAnimation();
            RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.GiftFromUsRewardCredit, null);
        }
        else
        {
            PrePointerChecks();
        }
    }

    IEnumerator CheckForRalvevioFreeCreditRewards()
    {
        // Assigns this credit source first, so that the FREE_CREDIT_DATA_RALVEVIO check below sees
        // its result.
        RYRalveVioConfigManager.SharedInstance().AssignRalvevioFreeCredit();
        if (RYRemyExtraDataHolderManager.SharedInstance().FREE_CREDIT_DATA_RALVEVIO != null)
        {
            yield return mWait02;
            ResetAnimation();
            RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.GiftFromUsRewardCredit, null);
        }
        else
        {
            PrePointerChecks();
        }
    }



	public IEnumerator CheckForPushDialogue() {
		int pushStartLevel 		= RYConfigManager.SharedInstance().getPushStartLevel();
		int pushIntervalLevel 	= RYConfigManager.SharedInstance().getPushInterval();
		int pushRepeatTime 		= RYConfigManager.SharedInstance().getPushUIRepeatTime();

		int currentLevel 		= RYUserConfigManager.SharedInstance().LevelProgress.Count+1;

		bool push_enabled		= RYPushNotificationManager.isNotificationsEnabled();
		bool canShow			= false;

		int push_alert_shown 			= PlayerPrefs.GetInt( "push_alert_shown", 0 );
		int push_alert_shown_count 		= PlayerPrefs.GetInt( "push_alert_shown_count", 0 );
		int last_level_push_shown 		= PlayerPrefs.GetInt( "push_alert_last_shown_level", 0 );

        bool isAlreadyAllowed = RYPushNotificationManager.isNotificationsEnabled();
        if(push_alert_shown_count == 0 && currentLevel >= pushStartLevel)
        {
            canShow = true;
        }
        else
        {
		    canShow = !isAlreadyAllowed && push_alert_shown_count < pushRepeatTime && last_level_push_shown < currentLevel && push_alert_shown == 0 && !push_enabled && (currentLevel == pushStartLevel || (currentLevel % (pushStartLevel+pushIntervalLevel) == 0));
        }
        canShow = false;

        if (canShow) {
			PlayerPrefs.SetInt( "push_alert_shown_count", push_alert_shown_count+1 );
			PlayerPrefs.SetInt( "push_alert_last_shown_level", currentLevel );
			yield return mWait02;
			RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.PushNotificationScreen,null);
		} else {
			PrePointerChecks();
		}
	}

	/// <summary>
	/// Auto-opens the spin wheel at most once per calendar day. The player must have finished
	/// enough levels, have free trials left beyond the stop-button taps, and have a spinner type
	/// other than NONE.
	/// </summary>
	public IEnumerator SpinWheelAutoOpen() {
        // The spin-wheel threshold is stored as config text and converted to an int, then compared
        // with the number of completed levels.
        bool isSpinButtonAvailable = RYUserConfigManager.SharedInstance().LevelProgress.Count >= Convert.ToInt32(RYConfigManager.SharedInstance().GetIngredientsForSpinWheel(SpinWheelConfig.eFreeSpinAvailable));
		int mStopButtonTap1 = RYUserConfigManager.SharedInstance().GetStopButtonCount(); 
		int mFreeTrials1 = Convert.ToInt32(RYConfigManager.SharedInstance().GetIngredientsForSpinWheel(SpinWheelConfig.eFreeTrails));
        RYRalvevioChurnConditionManager.SpinnerAutoOpenType spinnerType = RYRalvevioChurnConditionManager.SharedInstance().GetAutoOpenSpinnerType();
        if (isSpinButtonAvailable)
        {
            // "current_time_new" holds a tick count saved as a string. Without it there is no
            // reference time, and the auto-open is skipped.
            if (PlayerPrefs.HasKey("current_time_new"))
            {
                if (PlayerPrefs.HasKey("ralvevio_auto_open_spin_date"))
                {
                    string timeData = PlayerPrefs.GetString("ralvevio_auto_open_spin_date");
                    long binarytime = Convert.ToInt64(timeData);
                    DateTime spinDate = new DateTime(binarytime);

                    DateTime currentTime = new DateTime(Convert.ToInt64(PlayerPrefs.GetString("current_time_new")));
                    // Only the date part of each time is compared. Example: a saved spin at 23:00
                    // on the 10th and a current time of 01:00 on the 11th gives 11th > 10th, so
                    // the wheel may open. Any current time on the 10th blocks it.
                    DateTime dateOnly = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day);
                    DateTime deepLinkDate = new DateTime(spinDate.Year, spinDate.Month, spinDate.Day);

                    if (dateOnly <= deepLinkDate)
                    {
                        isSpinButtonAvailable = false;
                    }
                }
            }   
            else
            {
                isSpinButtonAvailable = false;

            }
        }
        // The trials comparison is strict. With 3 free trials and 3 stop taps recorded, the wheel
        // does not auto-open.
        if (isSpinButtonAvailable && mFreeTrials1 > mStopButtonTap1 && spinnerType != RYRalvevioChurnConditionManager.SpinnerAutoOpenType.SPINNER_AUTO_OPEN_NONE)
        {
			yield return mWait03;

            Dictionary<string, object> data = new Dictionary<string, object>();
            data["from_prepointer"] = true;
            // The spinner type is handed to the wheel screen so it can pick the reward for this
            // auto-open.
            data["reward_for_auto_open"] = spinnerType;
            RYUserInterface.UserInterfaceCommunicationData userdata = new RYUserInterface.UserInterfaceCommunicationData(UI_STATE, AlertStatus.eNuetral, data);

            ResetAnimation();
            RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.SpinWheel, userdata);
            // Saves the reference time's ticks as the new spin date, which blocks further
            // auto-opens for the rest of that calendar day.
            if (PlayerPrefs.HasKey("current_time_new"))
            {
                DateTime currentTime = new DateTime(Convert.ToInt64(PlayerPrefs.GetString("current_time_new")));
                PlayerPrefs.SetString("ralvevio_auto_open_spin_date",currentTime.Ticks.ToString());

            }
        }
        else
        {
            PrePointerChecks();
        }
	}

	/// <summary>
	/// Shows the friend-beaten screen only when both the user's and the friend's higher-score
	/// entries exist and the leaderboard is allowed for the completed level count, not the current
	/// level.
	/// </summary>
	public IEnumerator CheckForFriendBeaten(){
		
		bool m_canShowLeaderBoard = RYConfigManager.SharedInstance().canShowLeaderBoard(RYUserConfigManager.SharedInstance().LevelProgress.Count);
		RYLeaderboardFriendInfo userInfo =  RYGamePlayer.SharedInstance().USER_HIGHER_SCORE;
		RYLeaderboardFriendInfo friendInfo = RYGamePlayer.SharedInstance().FRIEND_HIGHER_SCORE;
        if (friendInfo != null && userInfo != null && m_canShowLeaderBoard) {
			yield return mWait03;
			ResetAnimation();
			RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.FriendsBeaten, null);
		} else {
			PrePointerChecks();
		}
	}

	/// <summary>
	/// Resets the join-crew daily counter whenever the stored time falls on a different local date
	/// than now. On a new day it also removes the stored next display level, so the interval check
	/// starts over.
	/// </summary>
	void ResetJoincrewDisplayPerdayCount()
	{
		if (PlayerPrefs.HasKey( "Ads_LastShownTime__For_Chef_join" )) {
			// The stored value is a DateTime.ToBinary result saved as text, so it is read back
			// with FromBinary rather than as ticks.
			lastAdOpendDate = Convert.ToInt64( PlayerPrefs.GetString( "Ads_LastShownTime__For_Chef_join" ) );
			DateTime lastDate = System.DateTime.FromBinary( lastAdOpendDate );
			DateTime currentTime = System.DateTime.Now;
			DateTime currentDate = currentTime.Date;
			DateTime lastDateTime = lastDate.Date;
			if (lastDateTime != currentDate) {
				PlayerPrefs.SetString( "Ads_LastShownTime__For_Chef_join", currentTime.ToBinary().ToString() );
				PlayerPrefs.SetInt ("JoinCrew_Perday_Limit" , 0);
				PlayerPrefs.DeleteKey ("JoinCrew_NextDisplayLevel");
			}
		} else {
			// First run: the current time is stored and the counter starts at zero, with no next
			// display level set.
			PlayerPrefs.SetString( "Ads_LastShownTime__For_Chef_join", System.DateTime.Now.ToBinary().ToString() );
			PlayerPrefs.SetInt ("JoinCrew_Perday_Limit" , 0);
		}
	}

    /// <summary>
    /// Offers the join-crew dialogue every interval levels after the crew unlock level, to players
    /// who are not in a clan, limited by a per-day count.
    /// </summary>
    public IEnumerator CheckForJoinCrewDialogue()
    {
		// Compares the current level (completed plus one) with the unlock level.
		bool isCrewAvailable = (RYUserConfigManager.SharedInstance().LevelProgress.Count + 1) >= RYConfigManager.SharedInstance().GetCrewRequiredLevel() ? true : false;
        int CrewDialogueShowInterval = RYConfigManager.SharedInstance().GetCrewRequiredIntervel();
        int CrewDialogueShowICount = RYConfigManager.SharedInstance().GetCrewPerDayShowCount();
        int perDayViewCount = 0;
        int nextDisplayLevel = 0;


		perDayViewCount = PlayerPrefs.GetInt ("JoinCrew_Perday_Limit", 0);

        // A stored next display level takes priority over everything else. Without one, the
        // current level becomes the target when all conditions hold now, and otherwise 0, which
        // can never match a real level.
        if (PlayerPrefs.HasKey ("JoinCrew_NextDisplayLevel"))
        {
            nextDisplayLevel = PlayerPrefs.GetInt ("JoinCrew_NextDisplayLevel", 0);
        }
        else if (isCrewAvailable && !ZaldaLia.ClanSystem.ClanManager.Instance.IsMemberOfClan 
            && ((RYUserConfigManager.SharedInstance().LevelProgress.Count + 1) - RYConfigManager.SharedInstance().GetCrewRequiredLevel()) % CrewDialogueShowInterval == 0 
            && CrewDialogueShowICount >= perDayViewCount)
        {
            // The key is known to be absent here, so GetInt returns its default, the current
            // level.
            nextDisplayLevel = PlayerPrefs.GetInt ("JoinCrew_NextDisplayLevel", (RYUserConfigManager.SharedInstance().LevelProgress.Count + 1));
        }
        else
        {
            nextDisplayLevel = 0;
        }

        // Example: unlock level 20, interval 5, current level 25, not in a clan, and no stored
        // target. (25 - 20) % 5 == 0 and the target is 25, so the dialogue shows. The modulo is
        // reached only after isCrewAvailable is true, so it never sees a negative difference. An
        // interval of 0 would throw DivideByZeroException.
        if (isCrewAvailable && !ZaldaLia.ClanSystem.ClanManager.Instance.IsMemberOfClan 
            && ((RYUserConfigManager.SharedInstance().LevelProgress.Count + 1) - RYConfigManager.SharedInstance().GetCrewRequiredLevel()) % CrewDialogueShowInterval == 0 
            && CrewDialogueShowICount >= perDayViewCount 
            && nextDisplayLevel == (RYUserConfigManager.SharedInstance().LevelProgress.Count + 1))
        {
			yield return mWait03;

			// The count is re-read after the wait and then incremented. The next target is set to
			// the current level plus the interval, e.g. 25 + 5 = 30.
			perDayViewCount = PlayerPrefs.GetInt ("JoinCrew_Perday_Limit", 0);
			perDayViewCount++;
			PlayerPrefs.SetInt ("JoinCrew_Perday_Limit", perDayViewCount);
			PlayerPrefs.SetInt ("JoinCrew_NextDisplayLevel", (RYUserConfigManager.SharedInstance().LevelProgress.Count + 1) + CrewDialogueShowInterval);

			ResetAnimation ();
			

				RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.JoinAChefCrew, null);
		
		}
		else {
			PrePointerChecks();
		}

    }

    /// <summary>
    /// Shows the crew team-up screen once per install. The player must be at or above the
    /// create-crew level and must not be in a clan.
    /// </summary>
    public IEnumerator CheckForCrewTeamUp()
    {
		if ((RYUserConfigManager.SharedInstance().LevelProgress.Count + 1) >= RYConfigManager.SharedInstance().ChefCrewConfig.MinLevelToCreateCrew && PlayerPrefs.GetInt("ShowLetsTeamUp", 0) == 0 && !ZaldaLia.ClanSystem.ClanManager.Instance.IsMemberOfClan)
		{
			yield return mWait03;
			

			ResetAnimation();
			// The flag is stored before the screen opens, so the screen is never offered again
			// even if it is closed right away.
			PlayerPrefs.SetInt("ShowLetsTeamUp", 1);
            RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.CrewLetsTeamUp, 1);
        }
		else {

				PrePointerChecks();

		}
			

    }




    /// <summary>
    /// A one-time alert gated by a config level and a config switch. The flag is set before the
    /// wait, so it counts as shown even if the screen does not open after the wait.
    /// </summary>
    IEnumerator CheckForNewGameAlert()
    {
        if ((PlayerPrefs.GetInt("NewGameAlertShownOnce", 0) == 0) && (RYConfigManager.SharedInstance().getLevelForNewGameAlert() <= RYUserConfigManager.SharedInstance().LevelProgress.Count + 1) && RYConfigManager.SharedInstance().isNewGameAlertShow())
        {
            PlayerPrefs.SetInt("NewGameAlertShownOnce", 1);
            yield return mWait03;

            ResetAnimation();
            RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.NewGameAlertScreen, 1);
            
        }
        else {

            PrePointerChecks();
        }
    }


    /// <summary>
    /// Rate-us appears only for players who have not rated and only when animateLevelCell() reports
    /// true. It shows at the start level and at each multiple of start plus interval. Example:
    /// start 5, interval 10 gives levels 5, 15, 30 and 45.
    /// </summary>
    public IEnumerator CheckForRateUs(){
		int rateusStartLevel 		= RYConfigManager.SharedInstance().getRateUsStartLevel();
		int rateusIntervalLevel 	= RYConfigManager.SharedInstance().getRateUsInterval();
		int rateusRewardCount 		= RYConfigManager.SharedInstance().getRateUsRewardCount();

		int currentLevel 			= RYUserConfigManager.SharedInstance().LevelProgress.Count+1;
		int user_has_rated 			= PlayerPrefs.GetInt( "rate_us", 0 );
		bool canShow 				= false;

        if (RYUserConfigManager.SharedInstance().animateLevelCell())
        {
			// The reward count read above is not part of this condition.
			canShow = user_has_rated == 0 && (currentLevel == rateusStartLevel || (currentLevel % (rateusStartLevel+rateusIntervalLevel) == 0));
		}

		if (canShow) {
			yield return mWait03;
			RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.RateUs,null);
		} else {
			PrePointerChecks();
		}
			
	}

    /// <summary>
    /// Prompts for a crew username once. It requires that the level map is the current interface,
    /// that no crew username is set, and that the player has reached the individual-crew level.
    /// </summary>
    public IEnumerator CheckForUserToEnterUserName()
    {
        RYUserInterface rui = RYUserInterfaceManager.SharedInstance().CURRENT_UI;
        bool canDisplay = rui != null && rui.UI_STATE == UserInterfaceStates.LevelMap;

        int currentLevel = RYUserConfigManager.SharedInstance().LevelProgress.Count + 1;
        if (PlayerPrefs.GetInt("enter_name_dialogue_appeared", 0) == 0 && canDisplay && string.IsNullOrEmpty(RYUserConfigManager.SharedInstance().GetUsernameInCrew()) && currentLevel >= RYConfigManager.SharedInstance().GetRequiredLevelForIndividualCrew())
        {
            yield return mWait03;

            ResetAnimation();
            PlayerPrefs.SetInt("enter_name_dialogue_appeared", 1);
            // Passes false as the screen's data, alongside this screen's state as the caller.
            UserInterfaceCommunicationData dataToPass = new UserInterfaceCommunicationData(UI_STATE, AlertStatus.eNuetral, false);
            RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.UICrewEnterNameIndividual, dataToPass);
        }
        else
        {
            PrePointerChecks();
        }
    }

    /// <summary>
    /// Both the pending-upgrade flag and the already-upgraded flag open the same simple dialogue
    /// with the same detail. The queue advances only when neither flag is set.
    /// </summary>
    public IEnumerator CheckForGenericVersionUpgrade()
    {
        if (RYUserConfigManager.SharedInstance().SHOULD_DISPLAY_VERSION_UPGRADE)
        {
            yield return mWait02;
            RYUserInterfaceManager.SharedInstance().mSimpleDialogue.DisplaySimpleDialogue(RYUserConfigManager.SharedInstance().VERSION_UPGRADE_SIMPLE_UI_DETAIL);
        }
        else if (RYUserConfigManager.SharedInstance().IS_VERSION_UPGRADED)
        {
            yield return mWait02;
            RYUserInterfaceManager.SharedInstance().mSimpleDialogue.DisplaySimpleDialogue(RYUserConfigManager.SharedInstance().VERSION_UPGRADE_SIMPLE_UI_DETAIL);
        }
        else
        {
            PrePointerChecks();
        }
    }
    /// <summary>
    /// Opens the achievement screen, marked as coming from the pre-pointer queue, when the
    /// extra-data manager asks for it.
    /// </summary>
    public IEnumerator CheckForAchievementAutoOpen()
    {
        if (RYRemyExtraDataHolderManager.SharedInstance().ShouldShowAchievementDialogue())
        {
			yield return mWait02;
            Dictionary<string, object> data = new Dictionary<string, object>();
            data["from_prepointer"] = true;
            RYUserInterface.UserInterfaceCommunicationData userdata = new RYUserInterface.UserInterfaceCommunicationData(UI_STATE, AlertStatus.eNuetral, data);
            ResetAnimation();
            RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.AchievementUIScreen, userdata);
        }
        else
        {
            PrePointerChecks();
        }
        // Runs on both branches. In the skip branch it runs only after the chained
        // PrePointerChecks call returns. Any later check that reads the launch notification id
        // therefore still sees the old value during that synchronous chain.
        RYRemyExtraDataHolderManager.SharedInstance().GAME_LAUNCH_NOTIFICATION_ID = -1;
    }

    /// <summary>
    /// Unlike the other checks, this one waits first in every case and only then decides. So even
    /// skipping this step costs one wait.
    /// </summary>
    public IEnumerator CheckForBoosterUnlock()
    {
        yield return mWait02;
        int currentLevel = RYUserConfigManager.SharedInstance().LevelProgress.Count + 1;
        int boosterId = -1;
        // A booster is looked up only when animateLevelCell() reports true and a new booster claim
        // is pending. -1 means none was found.
        if (RYUserConfigManager.SharedInstance().animateLevelCell() && RYRemyExtraDataHolderManager.SharedInstance().NEW_BOOSTER_CLAIM)
        {
            boosterId = RYVirtualItemDetailManager.SharedInstance().GetBoosterUnlockedAtLevel(currentLevel);
        }
        // The claim flag is cleared whatever the outcome, so each claim gets only this one chance
        // to show the booster screen.
        RYRemyExtraDataHolderManager.SharedInstance().NEW_BOOSTER_CLAIM = false;
        if (boosterId != -1)
        {
            RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.NewBoosterScreen, boosterId);
        }
        else {
            PrePointerChecks();
        }
    }
}
