/*
 * Schedules and cancels the game's Android local notifications through a plugin singleton, and
 * records when the game is opened from a notification. ScheduleLocalNotification checks stored
 * preferences, then ScheduleLocalNotificationByPriority clears shown notifications and walks the
 * green list, the empty yellow list and the blue list in that order. Each type goes through
 * TriggerNotificationById to a scheduler that reads game state, builds localized text and calls
 * ScheduleAndroidLocalNotification with a delay in seconds. Green schedulers set a shared flag and
 * record the largest green delay, and GetPriorityBasedDelay reads both, so green has to run before
 * blue. On resume, shown and scheduled notifications are removed, including IDs taken from
 * config-driven lists.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using UnityEngine;

using ZaldaLia.AndroidLocalNotification; // For accessing the plugin

/// <summary>
/// MonoBehaviour singleton reached through SharedInstance. All scheduling state is held in instance
/// fields and is reset at the start of each priority pass, so one pass never inherits flags or
/// delays from an earlier one.
/// </summary>
public class RYLocalNotificationManager : MonoBehaviour {
    /// <summary>
    /// Set both by Awake and by SharedInstance. SharedInstance only builds a new GameObject while
    /// this is null, which keeps the game to a single manager.
    /// </summary>
    private static RYLocalNotificationManager s_globalRef = null;
    /// <summary>
    /// Filled in Awake from the plugin's shared instance. Every schedule and cancel call goes
    /// through it, so OnEnable and the scheduling methods depend on Awake having run first, as
    /// Unity does for a component.
    /// </summary>
    AndroidLocalNotificationPlugin mLocalNotificationPlugin;

#region Scheduling Local Notification

    /// <summary>
    /// Each value is passed as a raw int ID to the plugin, for example eLocalNotificationTimerGift
    /// = 12 matches the literal 12 used when the timer gift is scheduled. The numbering has gaps
    /// (7, 9, 11, 16), and CancelAllNotification cancels only the defined values, so IDs in those
    /// gaps are not cancelled by its enum loop.
    /// </summary>
    public enum AndroidLocalNotification
    {
        eLocalNotificationEnergyFill = 1,
        eLocalNotificationRetentionDay1 = 2,
        eLocalNotificationRetentionDay2 = 3,
        eLocalNotificationRetentionDay3 = 4,
        eLocalNotificationAfterShower = 5,
        eLocalNotificationAfterFirstHeartFill = 6,
        eLocalNotificationOfferStarterPackExpire50 = 8,
        eLocalNotificationOfferStarterPackExpire25 = 10,
        eLocalNotificationTimerGift = 12,
        eLocalNotificationForSpecialEventForRemainingsNHoursDisplay = 13,
        eLocalNotificationForSpecialEventHeart = 14,
        eLocalNotificationAfterFirstHeartFillForSpecialEvent = 15,
        eLocalNotificationForLevelInCompleteReminder = 17,
        eLocalNotificationForRewardedNotif = 18,
        eLocalNotificationForJournalNotification = 19,
        eLocalNotificationForAchievementNotif = 20,
        eLocalNotificationForSubFreeTrialExpire = 21,
        eLocalNotificationForSubDurationExpire = 22,
        eLocalNotificationForSubRenew = 23,
        eLocalNotificationForSpecialOfferLastNhours = 24,
        eLocalNotificationForSpecialEventEndLast25 = 25,
        eLocalNotificationForDailyLoginBonus = 26,
        eLocalNotificationForDailyLoginForZHours = 27
    };

    // Delay offsets (in minutes) for yellow and blue labeled notifications
    // Green has 0 delay
    float mYellowMidPriorityNotificationDelayOffset;
    /// <summary>
    /// Offset for blue types, in minutes as the comment above says. GetPriorityBasedDelay
    /// multiplies it by 60, so a value of 45 delays blue notifications by 2700 seconds, but only
    /// once a green notification was scheduled in the current pass.
    /// </summary>
    float mBlueLowPriorityNotificationDelayOffset;
    /// <summary>
    /// Reset to false at the start of every priority pass and set to true by green schedulers that
    /// find something to notify about. GetPriorityBasedDelay adds the yellow and blue offsets only
    /// when it is true.
    /// </summary>
    bool mHasScheduledMandatoryNotifications = false;
    /// <summary>
    /// Largest green delay in seconds seen during the current pass. It is reset to 0 before the
    /// green loop and only ever raised, through UpdateLastMandatoryNotificationTime.
    /// </summary>
    long mLastMandatoryNotificationDelayTime;


    /// <summary>
    /// High-priority types, scheduled first and given 0 extra delay. Some entries have no case in
    /// TriggerNotificationById (the subscription expiry types,
    /// eLocalNotificationForSpecialEventHeart,
    /// eLocalNotificationForSpecialEventForRemainingsNHoursDisplay), so they schedule nothing on
    /// their own. Their IDs are produced by the handlers for eLocalNotificationForSubRenew and
    /// eLocalNotificationForSpecialEventEndLast25.
    /// </summary>
    List<AndroidLocalNotification> mGreenLabeledLocalNotifications = new List<AndroidLocalNotification>
                                                                    {
                                                                        AndroidLocalNotification.eLocalNotificationEnergyFill,
                                                                        AndroidLocalNotification.eLocalNotificationAfterFirstHeartFill,
                                                                        AndroidLocalNotification.eLocalNotificationForSubFreeTrialExpire,
                                                                        AndroidLocalNotification.eLocalNotificationForSubDurationExpire,
                                                                        AndroidLocalNotification.eLocalNotificationForSubRenew,
                                                                        AndroidLocalNotification.eLocalNotificationForRewardedNotif,
                                                                        AndroidLocalNotification.eLocalNotificationForAchievementNotif,
                                                                        AndroidLocalNotification.eLocalNotificationForSpecialEventHeart,
                                                                        AndroidLocalNotification.eLocalNotificationOfferStarterPackExpire50,
                                                                        AndroidLocalNotification.eLocalNotificationOfferStarterPackExpire25,
                                                                        AndroidLocalNotification.eLocalNotificationForSpecialOfferLastNhours,
                                                                        AndroidLocalNotification.eLocalNotificationForSpecialEventForRemainingsNHoursDisplay,
                                                                        AndroidLocalNotification.eLocalNotificationForSpecialEventEndLast25,
                                                                        AndroidLocalNotification.eLocalNotificationAfterFirstHeartFillForSpecialEvent,
                                                                        AndroidLocalNotification.eLocalNotificationForDailyLoginBonus
                                                                    };

    /// <summary>
    /// Empty. The yellow loop in ScheduleLocalNotificationByPriority therefore does nothing, and
    /// GetPriorityBasedDelay's yellow branch is reached only for types added here.
    /// </summary>
    List<AndroidLocalNotification> mYellowLabeledLocalNotifications = new List<AndroidLocalNotification>();
    
    /// <summary>
    /// Low-priority types, scheduled after all green ones so the blue offset can depend on whether
    /// any green notification was set. eLocalNotificationRetentionDay2 and
    /// eLocalNotificationRetentionDay3 have no case of their own; the Day1 handler schedules all
    /// three retention IDs.
    /// </summary>
    List<AndroidLocalNotification> mBlueLabeledLocalNotifications = new List<AndroidLocalNotification>
                                                                    {
                                                                        AndroidLocalNotification.eLocalNotificationRetentionDay1,
                                                                        AndroidLocalNotification.eLocalNotificationRetentionDay2,
                                                                        AndroidLocalNotification.eLocalNotificationRetentionDay3,
                                                                        AndroidLocalNotification.eLocalNotificationAfterShower,
                                                                        AndroidLocalNotification.eLocalNotificationForLevelInCompleteReminder,
                                                                        AndroidLocalNotification.eLocalNotificationForJournalNotification,
                                                                        AndroidLocalNotification.eLocalNotificationTimerGift
                                                                    };

    // Handle dllImport for Local Storage
    [DllImport("__Internal", EntryPoint="_getIntUserDefaultValue")]
    static extern int _getIntUserDefaultValue (string key);

    [DllImport("__Internal", EntryPoint="_setIntUserDefaultValue")]
    static extern void _setIntUserDefaultValue (string key, int value);



    /// <summary>
    /// The order here matters. The singleton reference and plugin must exist before notifications
    /// are cleared, and the two offsets are read from config before any scheduling pass can use
    /// them.
    /// </summary>
    void Awake() {
        s_globalRef = this;
        // Every later call to the plugin uses this reference, including the event subscription in
        // OnEnable, which Unity runs after Awake.
        mLocalNotificationPlugin = AndroidLocalNotificationPlugin.SharedInstance ();

        // Removes notifications already shown in the tray when the manager starts. Pending
        // scheduled ones stay until CancelAllNotification runs.
        ClearAllLocalNotifications ("RYLocalNotificationManager : Awake");

        CheckForLaunchNotification();

        // Minutes, converted to seconds only inside GetPriorityBasedDelay.
        mYellowMidPriorityNotificationDelayOffset = RYConfigManager.SharedInstance().GetTimeOffsetForYellowLabeledNotifications();
        mBlueLowPriorityNotificationDelayOffset = RYConfigManager.SharedInstance().GetTimeOffsetForBlueLabeledNotifications();

    }

    /// <summary>
    /// Removing the handler before adding it keeps exactly one subscription, even when the
    /// component is disabled and enabled several times.
    /// </summary>
    void OnEnable() {
        mLocalNotificationPlugin.OnGameLaunchedByNotification -= OnGameLaunchedByNotification;
        mLocalNotificationPlugin.OnGameLaunchedByNotification += OnGameLaunchedByNotification;
    }

    /// <summary>
    /// Unsubscribes so the plugin does not keep calling a disabled manager.
    /// </summary>
    void OnDisable() {
        mLocalNotificationPlugin.OnGameLaunchedByNotification -= OnGameLaunchedByNotification;
    }

    /// <summary>
    /// Called by the plugin with the ID of the notification that opened the game.
    /// </summary>
    public void OnGameLaunchedByNotification(int inNotificationID) {
        // IDs of zero or below are ignored, so neither the stored ID nor the analytics event is
        // changed.
        if (inNotificationID <= 0) {
            return;
        }
        // Stores the launch ID in a shared data holder, where other code can read it, before the
        // analytics event is raised.
        RYRemyExtraDataHolderManager.SharedInstance().GAME_LAUNCH_NOTIFICATION_ID = inNotificationID;
        // Raise Analytics Event
        RYAnalyticsEventManager.SharedInstance().TriggerLaunchByNotification (inNotificationID);
    }

    /// <summary>
    /// Shared instance of this manager.
    /// </summary>
    /// <returns> Reference of this object <strong>Loacal Notification Mangager</strong></returns>
    public static RYLocalNotificationManager SharedInstance(){
        // Lazy creation. The new GameObject is parented to the utility controller's transform, and
        // AddComponent runs Awake at once, which also sets s_globalRef. The returned instance is
        // therefore ready to use.
        if (s_globalRef == null) {
            GameObject controller = RYUtilityManagerController.GetController ();
            GameObject dummyObject = new GameObject ("RYLocalNotificationManager");
            dummyObject.transform.SetParent (controller.transform);
            // Assigning the AddComponent result repeats what Awake already did, so the reference
            // holds even when Awake assigned it first.
            s_globalRef = dummyObject.AddComponent<RYLocalNotificationManager> ();
        }
        return s_globalRef;
    }

	/// <summary>
	/// Unity calls this with true when the app goes to the background and false when it returns.
	/// Only the resume case does any work.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
        if(pauseStatus) {
            // App is now paused, nothing need to be done
        }
        else {
            // App is now running, existing notifications are cleared
            CheckForLaunchNotification();
            // On resume, shown notifications are removed first, then every scheduled ID this
            // manager knows is cancelled. The app then has no pending local notifications until
            // ScheduleLocalNotification runs again.
            ClearAllLocalNotifications ("RYLocalNotificationManager : OnApplicationPause");
            CancelAllNotification ("RYLocalNotificationManager :OnApplicationPause ");
            // Runs after the cancellations, passing true to the data holder's reward-notification
            // credit call.
            RYRemyExtraDataHolderManager.SharedInstance().CreditGiftThroungRewardNotif(true);
        }
	}

    /// <summary>
    /// Removes only notifications already shown. Scheduled ones are left to CancelNotification and
    /// CancelAllNotification.
    /// </summary>
    public void ClearAllLocalNotifications(string location)
    {
        // A single plugin call that affects shown notifications, not pending ones.
        mLocalNotificationPlugin.CancelAllShownNotification(); // Cancel the existing notification
    }

	/// <summary>
	/// Cancels both the scheduled and the shown copy of each known ID. It covers the fixed enum IDs
	/// and the dynamic IDs read from the rewarded, journal and achievement lists.
	/// </summary>
	public void CancelAllNotification(string location)
	{
        // Each enum value is converted to its int, so all 23 defined IDs are cancelled, including
        // 27, which sits in no priority list.
        foreach (int anID in Enum.GetValues(typeof(AndroidLocalNotification)))
        {
            CancelNotification(anID);
        }

        // additional cancelation for our dynamic local notifications.
        // Rewarded notif
        int longCreditedDays = PlayerPrefs.GetInt("Analytics_reward_LN_Day", 0);
        // Uses the day saved by ScheduleLocalNotificationForRewardedNotif under
        // "Analytics_reward_LN_Day", so the same batch that was scheduled is the one cancelled. A
        // null or empty list cancels nothing.
        List<LocalNotificationDataGeneric> rewardedDataBean = RYLocalNotificationDetails.SharedInstance().GetDataRewardedDataFor(longCreditedDays);
        if(rewardedDataBean !=null && rewardedDataBean.Count > 0) {
            for (int anId = 0; anId < rewardedDataBean.Count; anId++) {
                CancelNotification(rewardedDataBean[anId].m_notifId);
            }
        }


        // Journal Notification
        int journalDay = RYJournalManager.SharedInstance().JOURNAL_DAY;
        // Looks up journal entries for the journal manager's current day. This matches the IDs
        // only if the day has not changed since they were scheduled.
        List<LocalNotificationDataGeneric> journalDataBean = RYLocalNotificationDetails.SharedInstance().GetDataJournalDataFor(journalDay);
        if(journalDataBean !=null && journalDataBean.Count > 0) {
            for (int anId = 0; anId < journalDataBean.Count; anId++) {
                CancelNotification(journalDataBean[anId].m_notifId);
            }
        }
        // Achievement entries do not depend on a day, so the same list used for scheduling is
        // cancelled here. The null and empty check follows.
        List<LocalNotificationDataGeneric> achievementBean = RYLocalNotificationDetails.SharedInstance().GetDataAchievementData();
        // achievement
        if(achievementBean!=null && achievementBean.Count > 0) {
            for (int anId = 0; anId < achievementBean.Count; anId++) {

                CancelNotification(achievementBean[anId].m_notifId);
            }
        }
    }

    /// <summary>
    /// Gets the priority based delay.
    /// based on the given notification type, it decides where it belongs to in priority queue
    /// green : 0 delay
    /// yellow : yellow label offset + last green notification trigger tiem
    /// blue : blue label offset
    /// </summary>
    /// <returns>The priority based delay.</returns>
    /// <param name="inType">In type.</param>
    long GetPriorityBasedDelay(AndroidLocalNotification inType) {
        // Types in none of the three lists fall through every branch and get 0.
        long returnDelay = 0;

        if (mGreenLabeledLocalNotifications.Contains(inType)) {
            returnDelay = 0; // for green high priors schedule delay is 0
        } else if (mYellowLabeledLocalNotifications.Contains(inType)) {
            // The yellow offset in minutes becomes seconds, for example 10 gives 600. It applies
            // only after a green notification was scheduled in this pass.
            returnDelay = mHasScheduledMandatoryNotifications ? (long) (mYellowMidPriorityNotificationDelayOffset*60): 0;
            // Yellow notifications are also pushed past the latest green one. With a 600-second
            // offset and a green delay of 1200, the result is 1800 seconds.
            returnDelay += mLastMandatoryNotificationDelayTime;
        } else if (mBlueLabeledLocalNotifications.Contains(inType)) {
            // The blue offset is not added to the last green time, so blue is delayed only by the
            // configured offset, for example 30 minutes gives 1800 seconds.
            returnDelay = mHasScheduledMandatoryNotifications ? (long) (mBlueLowPriorityNotificationDelayOffset*60): 0;
        }
        return returnDelay;
    }

	/// <summary>
	/// Entry point for a full scheduling pass. It runs only after two stored preference checks.
	/// </summary>
	public void ScheduleLocalNotification()
	{
        // Passes if the "push_alert_shown" flag is 1, and always on Android whatever that flag
        // holds.
        if(PlayerPrefs.GetInt("push_alert_shown", 0) == 1 || Application.platform == RuntimePlatform.Android) {
            // Notifications count as enabled when the key is missing (default 1). Only a stored
            // value other than 1 blocks scheduling.
            if(PlayerPrefs.GetInt("isEnableNotification", 1) == 1) {
             
                ScheduleLocalNotificationByPriority();
            }
        }
	}

    /// <summary>
    /// Public scheduler for the timer gift. It adds the blue priority delay to the caller's seconds
    /// and uses the fixed ID 12.
    /// </summary>
    public void ScheduleLocalNoftificationForTimerGift(string header, string description, int totalSec) {
        // Adds the blue offset in seconds when a green notification was flagged in the current
        // pass; otherwise it adds 0.
        totalSec += (int)GetPriorityBasedDelay(AndroidLocalNotification.eLocalNotificationTimerGift);
        int scheduleSecond = DateTime.Now.Second + totalSec;
        // The current second is added and then subtracted, so in effect this requires a delay of
        // more than 5 seconds. For example 3 seconds is skipped and 60 is scheduled.
        if (scheduleSecond - DateTime.Now.Second > 5) {
            RYUtilities.LogText("Remy: ScheduleLocalNotificationForTimerScheduled " + (totalSec / 60));
            // 12 is the eLocalNotificationTimerGift value, so CancelAllNotification's enum loop
            // cancels it.
            ScheduleAndroidLocalNotification(12, totalSec, header, description);
        }
    }


    /// <summary>
    /// Runs the green, yellow and blue lists in order. Green schedulers must set the shared flag
    /// and last delay before blue ones read them through GetPriorityBasedDelay.
    /// </summary>
    void ScheduleLocalNotificationByPriority() {
        // Reset so an earlier pass cannot add offsets to this one.
        mHasScheduledMandatoryNotifications = false;

         // Shown notifications are removed before new ones are scheduled. Pending ones with the
         // same ID are left to the plugin's scheduling call.
         ClearAllLocalNotifications("Befor scedule");

        // Reset before the green loop, because UpdateLastMandatoryNotificationTime only ever
        // raises it.
        mLastMandatoryNotificationDelayTime = 0;
        int j =0;
        // Green types all get 0 delay, so their order within the list does not change their times,
        // only the max kept in mLastMandatoryNotificationDelayTime.
        for (j=0; j< mGreenLabeledLocalNotifications.Count; j++) {
            TriggerNotificationById (mGreenLabeledLocalNotifications[j]);
        }
        for (j=0; j< mYellowLabeledLocalNotifications.Count; j++) {
            TriggerNotificationById (mYellowLabeledLocalNotifications[j]);
        }
        // By now the flag shows whether any green notification was due, and that decides whether
        // the blue offset applies.
        for (j=0; j< mBlueLabeledLocalNotifications.Count; j++) {
            TriggerNotificationById (mBlueLabeledLocalNotifications[j]);
        }


    }

    /// <summary>
    /// Keeps the largest delay in seconds. For example 1200 followed by 600 leaves 1200, and a
    /// later 3600 raises it to 3600.
    /// </summary>
    void UpdateLastMandatoryNotificationTime(long inTime) {
        if (mLastMandatoryNotificationDelayTime < inTime) {
            mLastMandatoryNotificationDelayTime = inTime; // Scheduled with offset so that it occurs after the previous notif
        }
    }

    /// <summary>
    /// Maps a type to its scheduler. Types without a case, and the empty case for ID 15, schedule
    /// nothing.
    /// </summary>
    void TriggerNotificationById(AndroidLocalNotification inID) {
        switch (inID) {
            // Energy refill, ID 1.
            case AndroidLocalNotification.eLocalNotificationEnergyFill: // 1
                ScheduleLocalNotificationForEnergy();
                break;

            // One handler schedules all three retention notifications, IDs 2, 3 and 4.
            case AndroidLocalNotification.eLocalNotificationRetentionDay1: // 2
                ScheduleLocalNotificationForRetention();
                break;

            // Fixed-delay reminder from config, ID 5.
            case AndroidLocalNotification.eLocalNotificationAfterShower: // 5
                ScheduleLocalNotificationAfterMin();
                break;

            case AndroidLocalNotification.eLocalNotificationAfterFirstHeartFill: // 6
                ScheduleLocalNotificationForFirstFillEnergy();
                break;
            case AndroidLocalNotification.eLocalNotificationOfferStarterPackExpire50: // 8
                ScheduleLocalNotificationForStarterPack50();
                break;
            case AndroidLocalNotification.eLocalNotificationOfferStarterPackExpire25: //10
                ScheduleLocalNotificationForStarterPack25();
                break;
            case AndroidLocalNotification.eLocalNotificationForLevelInCompleteReminder: // 17
                SceduleLocalNotificationForLevelInCompleteReminder();
                break;
            // Listed as green but deliberately handled with no scheduling here.
            case AndroidLocalNotification.eLocalNotificationAfterFirstHeartFillForSpecialEvent: // 15
                break;
            // Both special event notifications, IDs 13 and 25, are scheduled only while the event
            // timer is running.
            case AndroidLocalNotification.eLocalNotificationForSpecialEventEndLast25:   // 25
                if (RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_TIMER_RUNNING == true)
                {
                    ScheduleLocalNotificationForSpecialEventsForRemainingsLastNHours();
                    ScheduleLocalNotificationForSpecialEventsLast25();
                }
                break;
            case AndroidLocalNotification.eLocalNotificationForSpecialOfferLastNhours:   // 24
                    ScheduleLocalNotificationForSpecialOfferPackLastNHour();
                break;
            // The subscription handler picks one of IDs 21, 22 or 23, which covers the two
            // subscription expiry types that have no case.
            case AndroidLocalNotification.eLocalNotificationForSubRenew:
                ScheduleSubscriptionNotification();
                break;
            case AndroidLocalNotification.eLocalNotificationForAchievementNotif:
                ScheduleLocalNotificationForAchievementNotif();
                break;
            case AndroidLocalNotification.eLocalNotificationForJournalNotification:
                ScheduleLocalNotificationForJournalNotif();
                break;
            case AndroidLocalNotification.eLocalNotificationForRewardedNotif:
                ScheduleLocalNotificationForRewardedNotif();
                break;
            // Scheduling is handed to the gift manager; nothing is computed here.
            case AndroidLocalNotification.eLocalNotificationTimerGift:
                RYGiftManager.SharedInstance().ScheduleLocalNotificationForGiftBox();
                break;

            // The daily login handler can schedule ID 26 and ID 27.
            case AndroidLocalNotification.eLocalNotificationForDailyLoginBonus:
                ScheduleLocalNotificationForDailyLoginBonusNew();
                break;

        }
    }

    /// <summary>
    /// Schedules the Daily Login reminder notification for the end of the current day
    /// </summary>
    void ScheduleLocalNotificationForDailyLoginBonus() {
        if (PlayerPrefs.HasKey("current_time_new") && (RYUserConfigManager.SharedInstance().LevelProgress.Count + 1) >= RYDailyLoginConfig.SharedInstance().GetLevelNumber()) {
            DateTime currTime = new DateTime(Convert.ToInt64(PlayerPrefs.GetString("current_time_new")));
            bool isTimeInCorrect = false;
            DateTime userInstallTime = RYUserConfigManager.SharedInstance().GetInstallTime(out isTimeInCorrect);
            if (!isTimeInCorrect) {        // checking the install time correctness
                return;
            }

            TimeSpan installTimeSpan = currTime - userInstallTime;
            int numberOfDaysAfterInstallToShow = RYDailyLoginConfig.SharedInstance().GetNumberOfDaysAfterInstall();
            if (installTimeSpan.Days < numberOfDaysAfterInstallToShow) {
                return;
            }

            string notifTitle = RYLocalizationManager.SharedInstance().getLocalizedString("dly_log_notification_header");
            int currentDayIndex = RYUserConfigManager.SharedInstance().GetCurrentDailyLoginIndex();
            string notifMsg = string.Empty;
            if (currentDayIndex == 5) {
                notifMsg = string.Format(RYLocalizationManager.SharedInstance().getLocalizedString("dly_log_notification_msg_day7"));
            }
            else {
                int randomIndex = UnityEngine.Random.Range(1, 4);
                notifMsg = string.Format(RYLocalizationManager.SharedInstance().getLocalizedString("dly_log_notification_msg" + randomIndex), (currentDayIndex + 2));
            }

            TimeSpan diffTimeSpan = TimeSpan.FromDays(1) - currTime.TimeOfDay;

            long notifTimeMilliSec = (long)diffTimeSpan.TotalSeconds;
            ScheduleAndroidLocalNotification(26, notifTimeMilliSec, notifTitle, notifMsg);
        }
    }

    // this is the main method that schedules notification for different time
    public void ScheduleLocalNotificationForDailyLoginBonusNew() {
        // Runs only after a time stored under "current_time_new" exists and the player's completed
        // level count plus one has reached the configured level. For example, with 4 levels done
        // and a config level of 5, 4 + 1 = 5 passes.
        if (PlayerPrefs.HasKey("current_time_new") && (RYUserConfigManager.SharedInstance().LevelProgress.Count + 1) >= RYDailyLoginConfig.SharedInstance().GetLevelNumber()) {
            // The stored string holds DateTime ticks. It is used only for the days-since-install
            // check below.
            DateTime currTime = new DateTime(Convert.ToInt64(PlayerPrefs.GetString("current_time_new")));
            bool isTimeInCorrect = false;
            DateTime userInstallTime = RYUserConfigManager.SharedInstance().GetInstallTime(out isTimeInCorrect);
            // Returns unless GetInstallTime reports true through its out flag, so no daily login
            // notification is scheduled without a usable install time.
            if (!isTimeInCorrect) {        // checking the install time correctness
                return;
            }

            TimeSpan installTimeSpan = currTime - userInstallTime;
            int numberOfDaysAfterInstallToShow = RYDailyLoginConfig.SharedInstance().GetNumberOfDaysAfterInstall();
            if (installTimeSpan.Days < numberOfDaysAfterInstallToShow) {
                return;
            }

            string notifTitle = RYLocalizationManager.SharedInstance().getLocalizedString("dly_log_notification_header");
            int currentDayIndex = RYUserConfigManager.SharedInstance().GetCurrentDailyLoginIndex();
            string notifMsg = string.Empty;
            // The three config values are used as whole hours in the TimeSpan constructors below.
            // A value of 0 disables that reminder.
            int hourXInMs = RYLocalNotificationDetails.SharedInstance().GetIntDataFromGenericNotificationForKey("dly_log_notifi_befor_x_hour");
            int hourYInMs = RYLocalNotificationDetails.SharedInstance().GetIntDataFromGenericNotificationForKey("dly_log_notifi_befor_y_hour");
            int hourZInMs = RYLocalNotificationDetails.SharedInstance().GetIntDataFromGenericNotificationForKey("dly_log_notifi_befor_z_hour");

            // Overwrites the stored time with the device clock, so day-end timing follows local
            // system time and not the stored value.
            currTime = DateTime.Now;        // getting the current system time
            // Seconds left until local midnight. At 18:00, TimeOfDay is 18 hours and the span is 6
            // hours.
            TimeSpan diffTimeSpanForDayEnd = TimeSpan.FromDays(1) - currTime.TimeOfDay;
            // Reminder times are that many hours before midnight. At 18:00 with x = 2, the result
            // is 4 hours (14400 seconds); at 23:00 with x = 2, it is negative.
            TimeSpan diffTimeSpanForXHour = diffTimeSpanForDayEnd.Subtract(new TimeSpan(hourXInMs, 0, 0));
            TimeSpan diffTimeSpanForYHour = diffTimeSpanForDayEnd.Subtract(new TimeSpan(hourYInMs, 0, 0));
            TimeSpan diffTimeSpanForZHour = diffTimeSpanForDayEnd.Subtract(new TimeSpan(hourZInMs, 0, 0));

            // The value is in seconds despite its name. It is -1 when the hour config is 0, and
            // negative when the reminder time has already passed, so the > 0 checks below skip
            // both cases.
            double xTimeNotifTimeMilliSec = hourXInMs > 0 ? diffTimeSpanForXHour.TotalSeconds : -1;
            double yTimeNotifTimeMilliSec = hourYInMs > 0 ? diffTimeSpanForYHour.TotalSeconds : -1;
            double zTimeNotifTimeMilliSec = hourZInMs > 0 ? diffTimeSpanForZHour.TotalSeconds : -1;

            // when current day index is more than 1
            if (currentDayIndex >= 2) {
                // Index 5 sends the final-day text at midnight itself, with no hour offset and no
                // > 0 check. At 18:00 that is 21600 seconds.
                if (currentDayIndex == 5) {     // day index 5 means its the last day bonus for 7th day
                    notifMsg = string.Format(RYLocalizationManager.SharedInstance().getLocalizedString("dly_log_notification_msg_day7"));
                    ScheduleAndroidLocalNotification(26, (long)diffTimeSpanForDayEnd.TotalSeconds, notifTitle, notifMsg);
                }
                else {
                    // The message argument is currentDayIndex + 2. Index 3 inserts 5 into the
                    // localized text.
                    if (yTimeNotifTimeMilliSec > 0) {
                        notifMsg = string.Format(RYLocalizationManager.SharedInstance().getLocalizedString("dly_log_notifi_msg_y_hour"), (currentDayIndex + 2));
                        ScheduleAndroidLocalNotification(26, (long)yTimeNotifTimeMilliSec, notifTitle, notifMsg);
                    }
                }
                // The z-hour reminder uses its own ID 27, so it can sit alongside the ID 26
                // notification for the same day.
                if (zTimeNotifTimeMilliSec > 0) {
                    // schedule left hour notif for current day
                    notifMsg = string.Format(RYLocalizationManager.SharedInstance().getLocalizedString("dly_log_notifi_msg_z_hour"), (currentDayIndex + 2));
                    ScheduleAndroidLocalNotification(27, (long)zTimeNotifTimeMilliSec, notifTitle, notifMsg);
                }
            }
            else {  // for first day of daily, for the first day we will not schedule notif when the time less than "x" hour
                // On early days nothing is scheduled once fewer than x hours remain before
                // midnight.
                if (xTimeNotifTimeMilliSec > 0) {
                    notifMsg = string.Format(RYLocalizationManager.SharedInstance().getLocalizedString("dly_log_notifi_msg_x_hour"), (currentDayIndex + 2));
                    ScheduleAndroidLocalNotification(26, (long)xTimeNotifTimeMilliSec, notifTitle, notifMsg);
                }
            }
        }
    }


    // Schedules the AndroidLocalNotificationEnergyFill , AndroidLocalNotification.eLocalNotificationEnergyFill
    void ScheduleLocalNotificationForEnergy() {
        // Returns when there is no energy controller, so nothing below is reached.
        if (RYEnergyController.SharedInstance() == null) {
            return;
        }
        String description = RYLocalizationManager.SharedInstance().getLocalizedString("energyfill_notification_description_android");
        String header = RYLocalizationManager.SharedInstance().getLocalizedString("energyfill_notification_header_android");

        int maxEnergy = RYConfigManager.SharedInstance().getMaxHeartsCount();
        int currentNumber = RYEnergyController.SharedInstance().GetCurrentEnergy();

        // Only a player below max energy gets a refill notification. Reaching this branch marks a
        // mandatory green notification even if the delay turns out too short.
        if (currentNumber < maxEnergy) {
            mHasScheduledMandatoryNotifications = true;
            // Seconds until energy is full, as the controller reports; they are truncated to long
            // for scheduling.
            double remainTime = RYEnergyController.SharedInstance().GetRemainingTimeToFullEnergy();
            RYUtilities.LogText ("Remy: ScheduleLocalNotificationForEnergy Initiated "+(remainTime/60));

            // Recorded before the 5-second check, so a very short refill still raises the last
            // green delay.
            UpdateLastMandatoryNotificationTime ((long)remainTime);
            // The current second is added and then subtracted, so this in effect requires more
            // than 5 seconds until full.
            if ((int)((int)DateTime.Now.Second + remainTime) - DateTime.Now.Second > 5) {
                RYUtilities.LogText ("Remy: ScheduleLocalNotificationForEnergy Scheduled "+(remainTime/60));
                ScheduleAndroidLocalNotification (1, (long)remainTime, header, description);  // Id SH01
            }
        }
    }


    // Schedules the notification for rewarded notif AndroidLocalNotification.eLocalNotificationForRewardedNotif,
    void ScheduleLocalNotificationForRewardedNotif() {
        // Current ticks are used as a fallback start, which gives day 0 if the stored launch date
        // cannot be read.
        long firstLpUnixTime = DateTime.Now.Ticks;

        // The stored value must parse as an Int64. A missing or malformed string throws, the catch
        // below swaps in the current time, and the method carries on.
        try {
             firstLpUnixTime = Convert.ToInt64(PlayerPrefs.GetString("Analytics_FirstLaunchDate"));
        }
        catch {
              firstLpUnixTime = DateTime.Now.Ticks;
              RYUtilities.LogText("Remy : Unity Reporting : RyLocalNotificationManager : ScheduleLocalNotificationForRewardedNotif : NullReferenceException");
      
        }
        
        // The stored value is decoded with DateTime.FromBinary. Raw ticks from the fallback decode
        // to roughly the current time, so their difference is near zero.
        DateTime firstLpTime = DateTime.FromBinary(firstLpUnixTime);
        DateTime currTime = DateTime.Now;
        TimeSpan time = currTime.Subtract(firstLpTime);
        // Convert.ToInt32 rounds to nearest, so 2.6 days gives 3, and the list for day 4 is
        // requested below.
        int day = Convert.ToInt32(time.TotalDays);
       

        // Asks for the list of day + 1. For example, 0 elapsed days requests day 1.
        List<LocalNotificationDataGeneric> rewardedDataBean = RYLocalNotificationDetails.SharedInstance().GetDataRewardedDataFor(day+1);
        long delayForSchedule =  GetPriorityBasedDelay(AndroidLocalNotification.eLocalNotificationForRewardedNotif); // 0 delay

        if(rewardedDataBean !=null && rewardedDataBean.Count > 0) {
            mHasScheduledMandatoryNotifications = true;
            for (int anId = 0; anId < rewardedDataBean.Count; anId++) {
                string description = RYLocalizationManager.SharedInstance().getLocalizedString(rewardedDataBean[anId].m_desc); // description
                string header = RYLocalizationManager.SharedInstance().getLocalizedString(rewardedDataBean[anId].m_title); // header
                // The entry's delay in minutes becomes seconds, plus the green delay of 0. For
                // example, 120 minutes gives 7200 seconds.
                long scheduleTime = (long)((rewardedDataBean[anId].m_scheduleDelay) * 60) + delayForSchedule; // converting minutes to seconds 
                int uiNotifId = rewardedDataBean[anId].m_notifId;
                RYUtilities.LogText ("Remy: ScheduleLocalNotificationForRewardedNotif Initiated "+(scheduleTime/60));

                // Each rewarded entry can raise the last green delay, which yellow timing depends
                // on.
                UpdateLastMandatoryNotificationTime (scheduleTime);
                if ((int)((int)DateTime.Now.Second + scheduleTime) - DateTime.Now.Second > 5) {
                    RYUtilities.LogText ("Remy: ScheduleLocalNotificationForRewardedNotif Scheduled "+(scheduleTime/60));
                    ScheduleAndroidLocalNotification(uiNotifId, scheduleTime, header, description);
                }
            } // End of for 

            // Update previous launch date and day after scheduling
            PlayerPrefs.SetString("Analytics_previousLaunchDate", DateTime.Now.ToBinary().ToString());
            // Saves the day whose IDs were scheduled, so CancelAllNotification can fetch the same
            // list and cancel those IDs.
            PlayerPrefs.SetInt("Analytics_reward_LN_Day", day+1);
        }

    } // ScheduleLocalNotificationForRewardedNotif


    // Schedules the notification for AndroidLocalNotification.eLocalNotificationForJournalNotification
    void ScheduleLocalNotificationForJournalNotif() {
        // day
        int journalDay = RYJournalManager.SharedInstance().JOURNAL_DAY;
        // Entries for the journal manager's current day. A null or empty list schedules nothing.
        List<LocalNotificationDataGeneric> journalDataBean = RYLocalNotificationDetails.SharedInstance().GetDataJournalDataFor(journalDay);


        if(journalDataBean !=null && journalDataBean.Count > 0) {
            
            // Journal is a blue type, so this adds the blue offset when a green notification was
            // scheduled earlier in the pass.
            long delayForSchedule =  GetPriorityBasedDelay(AndroidLocalNotification.eLocalNotificationForJournalNotification);

            // An entry is scheduled only when IsTaskInDayInCompleted returns true for its task
            // type and the delay is over 5 seconds. Journal scheduling never sets the mandatory
            // flag or the last green delay.
            for (int anId = 0; anId < journalDataBean.Count; anId++) {
                string description = RYLocalizationManager.SharedInstance().getLocalizedString(journalDataBean[anId].m_desc); // description
                string header = RYLocalizationManager.SharedInstance().getLocalizedString(journalDataBean[anId].m_title); // header
                long scheduleTime = (long)((journalDataBean[anId].m_scheduleDelay) * 60) + delayForSchedule; // converting minutes to seconds 
                int uiNotifId = journalDataBean[anId].m_notifId;


                // get completion status of journal based on the task type
                bool isCompleted = RYJournalManager.SharedInstance().IsTaskInDayInCompleted(journalDataBean[anId].m_taskType);

                // schedule if the task is not completed.
                if(isCompleted) {
                    RYUtilities.LogText ("Remy: ScheduleLocalNotificationForJournalNotif Initiated "+(scheduleTime/60));
                    if ((int)((int)DateTime.Now.Second + scheduleTime) - DateTime.Now.Second > 5) {
                        RYUtilities.LogText ("Remy: ScheduleLocalNotificationForJournalNotif Scheduled "+(scheduleTime/60));
                        ScheduleAndroidLocalNotification(uiNotifId, scheduleTime, header, description);
                    }
                }
            }
        }
    } // ScheduleLocalNotificationForJournalNotif


	// Schedules the notification for AndroidLocalNotification.eLocalNotificationForAchievementNotif
	void ScheduleLocalNotificationForAchievementNotif() {
        // Scheduling needs at least one unclaimed achievement. With zero, the config list is not
        // read at all.
        int unClaimedCount = RYAchievementManager.SharedInstance().GetUnClaimedCount();
        if (unClaimedCount > 0) {
            List<LocalNotificationDataGeneric> achievementBean = RYLocalNotificationDetails.SharedInstance().GetDataAchievementData();

            if(achievementBean!=null && achievementBean.Count > 0) {
                // Green delay, which GetPriorityBasedDelay always returns as 0.
                long delayForSchedule =  GetPriorityBasedDelay(AndroidLocalNotification.eLocalNotificationForAchievementNotif); // 0 delay
                // Set once for the whole list, before any entry's delay is checked.
                mHasScheduledMandatoryNotifications = true;
                for (int anId = 0; anId < achievementBean.Count; anId++) {
                    String description = RYLocalizationManager.SharedInstance().getLocalizedString(achievementBean[anId].m_desc); // description
                    String header = RYLocalizationManager.SharedInstance().getLocalizedString(achievementBean[anId].m_title); // header
                    long scheduleTime = (long)((achievementBean[anId].m_scheduleDelay) * 60) + delayForSchedule; // converting minutes to seconds 
                    int uiNotifId = achievementBean[anId].m_notifId;

                    UpdateLastMandatoryNotificationTime (scheduleTime);
                    RYUtilities.LogText ("Remy: ScheduleLocalNotificationForAchievementNotif Initiated "+(scheduleTime/60));
                    if ((int)((int)DateTime.Now.Second + scheduleTime) - DateTime.Now.Second > 5) {
                        RYUtilities.LogText ("Remy: ScheduleLocalNotificationForAchievementNotif Scheduled "+(scheduleTime/60));
                        ScheduleAndroidLocalNotification (uiNotifId, scheduleTime, header, description);
                    }
                }
            }
        }
    } // ScheduleLocalNotificationForAchievementNotif



    /// <summary>
    /// Schedules the starter pack25 notification eLocalNotificationOfferStarterPackExpire25 = 10,
    /// </summary>
    void ScheduleLocalNotificationForStarterPack25() {
        string description = RYLocalizationManager.SharedInstance().getLocalizedString("starterpack_notification_description_android");
        string header = RYLocalizationManager.SharedInstance().getLocalizedString("starterpack_notification_header_android");

        // 0 for this green type, so the schedule time is just the 75 percent point computed below.
        long delayForSchedule =  GetPriorityBasedDelay(AndroidLocalNotification.eLocalNotificationOfferStarterPackExpire25); // 0 delay

        // Both the flag and the notification depend on a level map offer being showable. Otherwise
        // the method ends without scheduling.
        if (RYSpecialOfferManagerBundle.SharedInstance().CanShowOfferInLevelMap(false)) {
            RYSpecialOfferManagerBundle.OFFER_DETAILS offerDetails = RYSpecialOfferManagerBundle.SharedInstance().LevelmapOfferToShow();
            // Set as soon as an offer exists, before the remaining time is known to be positive.
            mHasScheduledMandatoryNotifications = true;
            // Seconds left until the offer ends; negative if it has already ended.
            TimeSpan span = offerDetails.m_OfferEndTime.Subtract(DateTime.Now);
            double remainTime = span.TotalSeconds;
            // The notification fires when 25 percent of the time is left. With 8 hours left (28800
            // seconds), the threshold is 7200 and the schedule time is 21600 seconds.
            double thresHoldCalculation = (remainTime*25)/100;
            double thresHoldFromCurrentTime = remainTime - thresHoldCalculation;

            // The fractional seconds are truncated when cast to long.
            long scheduleTime = (long)thresHoldFromCurrentTime + delayForSchedule;

            // Hr, Min, Sec string for the remaining time
            TimeSpan spanForNotif = TimeSpan.FromSeconds(thresHoldCalculation);
            // Only the Hours component (0 to 23) is used, so days in the span are dropped from the
            // text. 7200 seconds shows as "2 hours".
            int hour = spanForNotif.Hours;
            int minute = spanForNotif.Minutes;
            int second = spanForNotif.Seconds;
            string outputTime = string.Empty;

            UpdateLastMandatoryNotificationTime (scheduleTime);

            // Hours win over minutes and minutes over seconds. 1 hour gets the singular word, and
            // minutes and seconds always get two digits, for example "05 minutes".
            if (hour > 0) {
                if (hour == 1) {
                    outputTime = string.Format("1 {0}", RYLocalizationManager.SharedInstance().getLocalizedString("hour"));
                }
                else if (hour <= 9) {   // hour has just one digit
                    outputTime = string.Format("{0} {1}", hour.ToString("0"), RYLocalizationManager.SharedInstance().getLocalizedString("hours"));
                }
                else {
                    outputTime = string.Format("{0} {1}", hour.ToString("00"), RYLocalizationManager.SharedInstance().getLocalizedString("hours"));
                }
            }
            else if (minute > 0) {
                outputTime = string.Format("{0} {1}", minute.ToString("00"), RYLocalizationManager.SharedInstance().getLocalizedString("minutes"));
            }
            else {
                outputTime = string.Format("{0} {1}", second.ToString("00"), RYLocalizationManager.SharedInstance().getLocalizedString("seconds"));
            }

            // A description that string.Format rejects is kept unformatted instead of stopping the
            // scheduling.
            try {
                description = string.Format(description, outputTime);
            }
            catch(Exception) {
            }

            RYUtilities.LogText ("Remy: ScheduleLocalNotificationForStarterPack Initiated "+(scheduleTime/60));
            if ((int)((int)DateTime.Now.Second + scheduleTime) - DateTime.Now.Second > 5) {
                RYUtilities.LogText ("Remy: ScheduleLocalNotificationForEnergy Scheduled "+(scheduleTime/60));
                ScheduleAndroidLocalNotification(10, scheduleTime, header, description);
            }
        }
    }



    /// <summary>
    /// Schedules the special event notification eLocalNotificationForSpecialEventEndLast25 = 25,
    /// </summary>
    void ScheduleLocalNotificationForSpecialEventsLast25() {
        
        // Uses the same header and description as
        // ScheduleLocalNotificationForSpecialEventsForRemainingsLastNHours, which runs just before
        // it.
        string description = RYLocalizationManager.SharedInstance().getLocalizedString("special_events_notification_description_android");
        string header = RYLocalizationManager.SharedInstance().getLocalizedString("special_events_notification_header_android");

        long delayForSchedule =  GetPriorityBasedDelay(AndroidLocalNotification.eLocalNotificationForSpecialEventEndLast25); // 0 delay

        // The target time comes from the user config as ticks.
        DateTime pickingTime = new DateTime(RYUserConfigManager.SharedInstance().GetTargetTimeForSpecialEvent());
        TimeSpan span = pickingTime.Subtract(DateTime.Now);
        double remainTime = span.TotalSeconds;
        // Fires when 25 percent of the event time remains. With 12 hours left (43200 seconds), it
        // is scheduled at 32400 seconds.
        double highPriorityRemainTime = (remainTime * 25) / 100;
        double lowPriorityRemainTime = remainTime - highPriorityRemainTime;

        // An event that has already ended gives a value of 0 or below and schedules nothing.
        if (lowPriorityRemainTime > 0) {
            mHasScheduledMandatoryNotifications = true;
            // The green delay is 0, but it is added here before the value is recorded and
            // scheduled.
            lowPriorityRemainTime += delayForSchedule;
            RYUtilities.LogText("Remy: ScheduleLocalNotificationForSpecialEventsForRemainingsHours Initiated " + (lowPriorityRemainTime / 60));

            UpdateLastMandatoryNotificationTime((long)lowPriorityRemainTime);
            if ((long)((long)DateTime.Now.Second + lowPriorityRemainTime) - DateTime.Now.Second > 5) {
                RYUtilities.LogText("Remy: ScheduleLocalNotificationForSpecialEventsForRemainingsHours Scheduled " + (lowPriorityRemainTime / 60));
                ScheduleAndroidLocalNotification(25, (long)lowPriorityRemainTime, header, description);  // Id for sp25
            }
        }
    }


    /// <summary>
    /// Schedules the special event notification eLocalNotificationForSpecialEventForRemainingsNHoursDisplay = 13,
    /// </summary>
    void ScheduleLocalNotificationForSpecialEventsForRemainingsLastNHours() {

        // time from config before the end for the last notif
        long lastNHourInSeconds = (long)RYConfigManager.SharedInstance().GetSpecialEventLastNHoursNotificationTime() * 60;
        // Green type, so 0. It is read before the zero check below.
        long delayForSchedule = GetPriorityBasedDelay(AndroidLocalNotification.eLocalNotificationForSpecialEventForRemainingsNHoursDisplay); // 0 delay

        // The config value is multiplied by 60 above. A config of 180 gives 10800 seconds, and 0
        // disables this notification.
        if (lastNHourInSeconds > 0) {   // if time is not zero
            string description = RYLocalizationManager.SharedInstance().getLocalizedString("special_events_notification_description_android");
            string header = RYLocalizationManager.SharedInstance().getLocalizedString("special_events_notification_header_android");

            // Same event target time as the 25 percent notification, read again here.
            DateTime pickingTime = new DateTime(RYUserConfigManager.SharedInstance().GetTargetTimeForSpecialEvent());
            TimeSpan span = pickingTime.Subtract(DateTime.Now);
            // Fires that many seconds before the end. With 24 hours left and 10800 seconds
            // configured, it is scheduled 75600 seconds from now; if less time remains than
            // configured, it is skipped.
            double remainTime = span.TotalSeconds - lastNHourInSeconds;  // gettign the actual time 24hr - 21hr.
            if (remainTime > 0) {
                mHasScheduledMandatoryNotifications = true;
                remainTime += delayForSchedule;
                UpdateLastMandatoryNotificationTime((long)remainTime);
                RYUtilities.LogText("Remy: ScheduleLocalNotificationForSpecialEventsForRemainingsHours Initiated " + (remainTime / 60));
                if ((long)((long)DateTime.Now.Second + remainTime) - DateTime.Now.Second > 5) {
                    RYUtilities.LogText("Remy: ScheduleLocalNotificationForSpecialEventsForRemainingsHours Scheduled " + (remainTime / 60));
                    ScheduleAndroidLocalNotification(13, (long)remainTime, header, description);  // Id SH17
                }
            }
        }
    }

    /// <summary>
    /// Schedules the starter pack50 notification eLocalNotificationOfferStarterPackExpire50 = 8
    /// </summary>
	void ScheduleLocalNotificationForStarterPack50() {
        string description = RYLocalizationManager.SharedInstance().getLocalizedString("starterpack_notification_description_android");
        string header = RYLocalizationManager.SharedInstance().getLocalizedString("starterpack_notification_header_android");

        long delayForSchedule =  GetPriorityBasedDelay(AndroidLocalNotification.eLocalNotificationOfferStarterPackExpire50); // 0 delay

        if (RYSpecialOfferManagerBundle.SharedInstance().CanShowOfferInLevelMap(false)) {
            RYSpecialOfferManagerBundle.OFFER_DETAILS offerDetails = RYSpecialOfferManagerBundle.SharedInstance().LevelmapOfferToShow();
            mHasScheduledMandatoryNotifications = true;
            TimeSpan span = offerDetails.m_OfferEndTime.Subtract(DateTime.Now);
            double remainTime = span.TotalSeconds;
            // Same as the 25 percent version, but firing halfway. With 8 hours left, it is
            // scheduled at 14400 seconds and the text shows "4 hours", under ID 8 instead of 10.
            double thresHoldCalculation = (remainTime*50)/100;
            double thresHoldFromCurrentTime = remainTime - thresHoldCalculation;

            long scheduleTime = (long)thresHoldFromCurrentTime + delayForSchedule;


            // Hr, Min, Sec string for the remaining time
            TimeSpan spanForNotif = TimeSpan.FromSeconds(thresHoldCalculation);
            int hour = spanForNotif.Hours;
            int minute = spanForNotif.Minutes;
            int second = spanForNotif.Seconds;
            string outputTime = string.Empty;

            // Recorded before the 5-second check, as in the 25 percent version.
            UpdateLastMandatoryNotificationTime (scheduleTime);

            if (hour > 0) {
                if (hour == 1) {
                    outputTime = string.Format("1 {0}", RYLocalizationManager.SharedInstance().getLocalizedString("hour"));
                }
                else if (hour <= 9) {   // hour has just one digit
                    outputTime = string.Format("{0} {1}", hour.ToString("0"), RYLocalizationManager.SharedInstance().getLocalizedString("hours"));
                }
                else {
                    outputTime = string.Format("{0} {1}", hour.ToString("00"), RYLocalizationManager.SharedInstance().getLocalizedString("hours"));
                }
            }
            else if (minute > 0) {
                outputTime = string.Format("{0} {1}", minute.ToString("00"), RYLocalizationManager.SharedInstance().getLocalizedString("minutes"));
            }
            else {
                outputTime = string.Format("{0} {1}", second.ToString("00"), RYLocalizationManager.SharedInstance().getLocalizedString("seconds"));
            }

            try {
                description = string.Format(description, outputTime);
            }
            catch(Exception) {}

            RYUtilities.LogText ("Remy: ScheduleLocalNotificationForStarterPack Initiated " + (scheduleTime / 60));
            if ((int)((double)DateTime.Now.Second + (double)scheduleTime) - DateTime.Now.Second > 5) {
                RYUtilities.LogText ("Remy: ScheduleLocalNotificationForEnergy Scheduled "+(scheduleTime/60));
                ScheduleAndroidLocalNotification(8, scheduleTime, header, description);
            }
        }
	}

    /// <summary>
    /// Schedules the special offer notification eLocalNotificationForSpecialOfferLastNhours = 24,
    /// </summary>
    void ScheduleLocalNotificationForSpecialOfferPackLastNHour() {
        // Any exception inside, including a FormatException from the unguarded string.Format
        // below, is caught and ends the method silently.
        string description = RYLocalizationManager.SharedInstance().getLocalizedString("specialoffer_notification_description_android");
        string header = RYLocalizationManager.SharedInstance().getLocalizedString("specialoffer_notification_header_android");
        try {
            // Requires that the offer manager reports an offer currently shown on the level map.
            if (RYSpecialOfferManagerBundle.SharedInstance().IS_OFFER_SHOWING_LEVELMAP) {   // checking for any offer is there in levelmap
                // time from config before the end for the last notif
                long lastNHourInSeconds = (long)RYConfigManager.SharedInstance().GetSpecialOfferLastNHoursNotificationTime() * 60;
                long delayForSchedule = GetPriorityBasedDelay(AndroidLocalNotification.eLocalNotificationForSpecialOfferLastNhours); // 0 delay

                // The config value times 60 gives seconds. 0 disables it, and the mandatory flag
                // is set before the remaining time is checked.
                if (lastNHourInSeconds > 0) {   // if time is not zero
                    mHasScheduledMandatoryNotifications = true;
                    RYSpecialOfferManagerBundle.OFFER_DETAILS offerDetails = RYSpecialOfferManagerBundle.SharedInstance().LevelmapOfferToShow();
                    DateTime offerEndTime = offerDetails.m_OfferEndTime;
                    TimeSpan span = offerEndTime.Subtract(DateTime.Now);
                    // With 24 hours left and 10800 seconds configured, it fires after 75600
                    // seconds (21 hours).
                    double remainTime = span.TotalSeconds - lastNHourInSeconds; // = 24-3=21hr
                    if (remainTime > 0) {
                        remainTime += delayForSchedule;
                        RYUtilities.LogText("Remy: ScheduleLocalNotificationForSpecialOfferPack Initiated " + (remainTime / 60));
                        // Hr, Min, Sec string for the remaining time
                        TimeSpan spanForNotif = TimeSpan.FromSeconds(lastNHourInSeconds);
                        // The text shows the configured lead time, not the delay, so 10800 seconds
                        // reads as "3 hours".
                        int hour = spanForNotif.Hours;
                        int minute = spanForNotif.Minutes;
                        int second = spanForNotif.Seconds;
                        string outputTime = string.Empty;

                        UpdateLastMandatoryNotificationTime((long)remainTime);

                        if (hour > 0) {
                            if (hour == 1) {
                                outputTime = string.Format("1 {0}", RYLocalizationManager.SharedInstance().getLocalizedString("hour"));
                            }
                            else if (hour <= 9) {   // hour has just one digit
                                outputTime = string.Format("{0} {1}", hour.ToString("0"), RYLocalizationManager.SharedInstance().getLocalizedString("hours"));
                            }
                            else {
                                outputTime = string.Format("{0} {1}", hour.ToString("00"), RYLocalizationManager.SharedInstance().getLocalizedString("hours"));
                            }
                        }
                        else if (minute > 0) {
                            outputTime = string.Format("{0} {1}", minute.ToString("00"), RYLocalizationManager.SharedInstance().getLocalizedString("minutes"));
                        }
                        else {
                            outputTime = string.Format("{0} {1}", second.ToString("00"), RYLocalizationManager.SharedInstance().getLocalizedString("seconds"));
                        }
                        // Unlike the starter pack methods, there is no local try here; a bad
                        // format falls to the outer catch and nothing is scheduled.
                        description = string.Format(description, outputTime);

                        if ((int)((double)DateTime.Now.Second + (double)remainTime)-DateTime.Now.Second>5) {
                            RYUtilities.LogText ("Remy: ScheduleLocalNotificationForEnergy Scheduled "+(remainTime/60));
                            ScheduleAndroidLocalNotification(24, (long)remainTime, header, description);   // Id SH19
                        }
                    }
                }
            }
        }
        catch {}
    }


    // Schedules the AndroidLocalNotificationFirstEnergyFill eLocalNotificationAfterFirstHeartFill = 6,
    void ScheduleLocalNotificationForFirstFillEnergy() {
        // Returns when there is no energy controller.
        if (RYEnergyController.SharedInstance() == null) {
            return;
        }
        String description = RYLocalizationManager.SharedInstance().getLocalizedString("first_energyfill_notification_description_android");
        String header = RYLocalizationManager.SharedInstance().getLocalizedString("first_energyfill_notification_header_android");

        int maxEnergy = RYConfigManager.SharedInstance().getMaxHeartsCount();
        int currentNumber = RYEnergyController.SharedInstance().GetCurrentEnergy();

        int secondsPerEnergy = RYConfigManager.SharedInstance().getRefillMinutesForEachHeart()*60;
        float progressiveSeconds = RYEnergyController.SharedInstance().GET_PROGRESSIVE_TIME;

		// Returns once the refill progress has reached a full heart's worth of seconds.
		if (progressiveSeconds >= secondsPerEnergy) { // Notification might be scheduled till the first heart fill is notified
			return;
		}

        // Only a player with no energy gets this, and it marks a mandatory green notification.
        if (currentNumber <= 0) { // Notification might be scheduled till the first heart fill is notified
            mHasScheduledMandatoryNotifications = true;
            long delayForSchedule =  GetPriorityBasedDelay(AndroidLocalNotification.eLocalNotificationAfterFirstHeartFill); // 0 delay
            // The seconds still needed for the first heart. With 30 minutes per heart (1800
            // seconds) and 600 seconds of progress, it fires after 1200 seconds.
            long scheduleTime = (long)(secondsPerEnergy - progressiveSeconds) + delayForSchedule;
            RYUtilities.LogText ("Remy: ScheduleLocalNotificationForFirstFillEnergy Initiated "+(scheduleTime/60));

            UpdateLastMandatoryNotificationTime (scheduleTime);
            if ((int)((int)DateTime.Now.Second + scheduleTime) - DateTime.Now.Second > 5) {
                ScheduleAndroidLocalNotification(6, scheduleTime, header, description); // Id SH03
                RYUtilities.LogText ("Remy: ScheduleLocalNotificationForFirstFillEnergy Scheduled "+(scheduleTime/60));
            }
        }
    }


    // Schedules the AndroidLocalNotificationFirstEnergyFill eLocalNotificationAfterFirstHeartFillForSpecialEvent = 15,
    void ScheduleLocalNotificationForFirstFillSpecialEventEnergy() {
        String description = RYLocalizationManager.SharedInstance().getLocalizedString("first_energyfill_notification_description_for_special_events_android");
        String header = RYLocalizationManager.SharedInstance().getLocalizedString("first_energyfill_notification_header_for_special_events_android");

        int maxEnergy = RYConfigManager.SharedInstance().getMaxHeartsCount();
        int currentNumber = RYSpecialEventEnergyController.SharedInstance().GetCurrentEnergy();

        int secondsPerEnergy = RYConfigManager.SharedInstance().getRefillMinutesForEachHeart() * 60;
        float progressiveSeconds = RYSpecialEventEnergyController.SharedInstance().GET_PROGRESSIVE_TIME;

        if (progressiveSeconds >= secondsPerEnergy) { // Notification might be scheduled till the first heart fill is notified
            return;
        }

        if (currentNumber <= maxEnergy) { // Notification might be scheduled till the first heart fill is notified
            mHasScheduledMandatoryNotifications = true;
            long delayForSchedule = GetPriorityBasedDelay(AndroidLocalNotification.eLocalNotificationAfterFirstHeartFillForSpecialEvent); // 0 delay
            long scheduleTime = (long)(secondsPerEnergy - progressiveSeconds) + delayForSchedule;
            RYUtilities.LogText("Remy: ScheduleLocalNotificationForFirstFillSpecialEventEnergy Initiated " + (scheduleTime / 60));

            UpdateLastMandatoryNotificationTime(scheduleTime);
            if ((int)((int)DateTime.Now.Second + scheduleTime) - DateTime.Now.Second > 5) {
                ScheduleAndroidLocalNotification(15, scheduleTime, header, description); // Id SH14
                RYUtilities.LogText("Remy: ScheduleLocalNotificationForFirstFillSpecialEventEnergy Scheduled " + (scheduleTime / 60));
            }
        }
    }

    //Schedules the ScheduleLocalNotificationForSpecialEventEnergy eLocalNotificationForSpecialEventHeart = 14,
    void ScheduleLocalNotificationForSpecialEventEnergy()
    {
        String description = RYLocalizationManager.SharedInstance().getLocalizedString("energyfill_notification_description_for_special_events_android");
        String header = RYLocalizationManager.SharedInstance().getLocalizedString("energyfill_notification_header_for_special_events_android");

        int maxEnergy = RYConfigManager.SharedInstance().getMaxHeartsCount();
        int currentNumber = RYSpecialEventEnergyController.SharedInstance().GetCurrentEnergy();


        if (currentNumber < maxEnergy) {
            mHasScheduledMandatoryNotifications = true;
            long delayForSchedule = GetPriorityBasedDelay(AndroidLocalNotification.eLocalNotificationForSpecialEventHeart); // 0 delay
            long remainTime = RYSpecialEventEnergyController.SharedInstance().GetRemainingEnergyToBeFull() + delayForSchedule;  
            RYUtilities.LogText("Remy: ScheduleLocalNotificationForEnergy Initiated " + (remainTime / 60));

            UpdateLastMandatoryNotificationTime(remainTime);
            if ((int)((int)DateTime.Now.Second + remainTime) - DateTime.Now.Second > 5) {
                RYUtilities.LogText("Remy: ScheduleLocalNotificationForEnergy Scheduled " + (remainTime / 60));
                ScheduleAndroidLocalNotification(14, remainTime, header, description);  // Id SH05
            }
        }
    }

    //Schedules the eLocalNotificationAfterShower
    void ScheduleLocalNotificationAfterMin() {
        // Blue reminder scheduled a fixed config time after the pass runs.
        String description = RYLocalizationManager.SharedInstance().getLocalizedString("after_hour_notification_desc_android");
        String header = RYLocalizationManager.SharedInstance().getLocalizedString("after_hour_notification_header_android");

        // The config value is multiplied by 60, so 240 becomes 14400 seconds. 0 or less skips
        // scheduling.
        long notificationTime = (long)RYConfigManager.SharedInstance().GetAfterMinNotificationTime()*60;
        RYUtilities.LogText ("Remy: ScheduleLocalNotificationAfterMin Initiated "+(notificationTime/60));

        if( notificationTime > 0)
        {
            // Adds the blue offset when a green notification was scheduled in this pass.
            long delayForSchedule =  GetPriorityBasedDelay(AndroidLocalNotification.eLocalNotificationAfterShower);
            notificationTime += delayForSchedule;
            if ((int)((int)DateTime.Now.Second + notificationTime) - DateTime.Now.Second > 5) {
                ScheduleAndroidLocalNotification(5, (long)notificationTime, header, description); // Id SH04
                RYUtilities.LogText ("Remy: ScheduleLocalNotificationAfterMin Scheduled "+(notificationTime/60));
            }
        }
        
    }

    //Schedules the eLocalNotificationRetentionDay1, eLocalNotificationRetentionDay2, eLocalNotificationRetentionDay3
    void ScheduleLocalNotificationForRetention() {

        long delayForSchedule =  GetPriorityBasedDelay(AndroidLocalNotification.eLocalNotificationRetentionDay1);
        TimeSpan delayTime = new TimeSpan(0,0,  (int)delayForSchedule);

        int daysOfDelay = delayTime.Days;

        String header1 = RYLocalizationManager.SharedInstance().getLocalizedString("retention1_notification_header_android");
        String header2 = RYLocalizationManager.SharedInstance().getLocalizedString("retention2_notification_header_android");
        String header3 = RYLocalizationManager.SharedInstance().getLocalizedString("retention3_notification_header_android");

        String description1 = RYLocalizationManager.SharedInstance().getLocalizedString("retention1_notification_desc_android");
        String description2 = RYLocalizationManager.SharedInstance().getLocalizedString("retention2_notification_desc_android");
        String description3 = RYLocalizationManager.SharedInstance().getLocalizedString("retention3_notification_desc_android");

        // One day in seconds (86400). Day 2 and day 3 below use 172800 and 259200.
        long delayTimeInSecond = 1*24*60*60;

		// The blue offset is added to each retention time. With a 30-minute offset and the flag
		// set, day 1 becomes 88200 seconds.
		long scheduleTime = delayTimeInSecond + delayForSchedule;

        // Compares the schedule time minus the current second against 5. With multi-day delays
        // this always passes.
        if ((int)((int)scheduleTime - DateTime.Now.Second) > 5) {
        	ScheduleAndroidLocalNotification(2, scheduleTime, header1, description1); // Id SH06
            RYUtilities.LogText("Remy: eLocalNotificationRetentionDay1 Scheduled "+(scheduleTime/60));
        }

        // Reuses scheduleTime for the day 2 notification, ID 3. Day 3 below uses ID 4.
        scheduleTime = (2*24*60*60) + delayForSchedule;
        if ((int)((int)scheduleTime -  DateTime.Now.Second) > 5) {
        	ScheduleAndroidLocalNotification(3, scheduleTime, header2, description2); // Id SH07
            RYUtilities.LogText ("Remy: eLocalNotificationRetentionDay2 Scheduled "+(scheduleTime/60));
        }

        
        scheduleTime = (3*24*60*60) + delayForSchedule;
        if ((int)((int)scheduleTime - DateTime.Now.Second) > 5) {
        	ScheduleAndroidLocalNotification (4, scheduleTime, header3,description3); // Id SH08
            RYUtilities.LogText ("Remy: eLocalNotificationRetentionDay3 Scheduled "+(scheduleTime/60));
        }

    }

    // Schedules the eLocalNotificationForLevelInCompleteReminder notification
    void SceduleLocalNotificationForLevelInCompleteReminder() {
        // Skipped when there is no energy controller.
        if (RYEnergyController.SharedInstance() != null) {
            int currentEnergy = RYEnergyController.SharedInstance().GetCurrentEnergy();
            // Requires zero energy and the controller's IS_LEVEL_FAIL_QUIT flag.
            if (currentEnergy <= 0 && RYEnergyController.SharedInstance().IS_LEVEL_FAIL_QUIT) {
                
                long delayForSchedule =  GetPriorityBasedDelay(AndroidLocalNotification.eLocalNotificationForLevelInCompleteReminder);
                String description = RYLocalizationManager.SharedInstance().getLocalizedString("level_incomplete_reminder_desc_android");
                String header = RYLocalizationManager.SharedInstance().getLocalizedString("level_incomplete_reminder_title_android");

                // LAST_LEVEL_FAIL_QUIT is inserted into the localized description's placeholder.
                description = string.Format(description, RYEnergyController.SharedInstance().LAST_LEVEL_FAIL_QUIT);

                int secondsPerEnergy = RYConfigManager.SharedInstance().getRefillMinutesForEachHeart() * 60;
                // Three hearts' refill time plus the blue offset. With 30 minutes per heart and no
                // offset, this is 5400 seconds.
                double delayOffset = delayForSchedule+secondsPerEnergy*3;
                RYUtilities.LogText ("Remy: SceduleLocalNotificationForLevelInCompleteReminder Initiated "+(delayOffset/60));
                if ((int)((int)DateTime.Now.Second + delayOffset) - DateTime.Now.Second > 5) {
                    ScheduleAndroidLocalNotification(17, (long)delayOffset, header, description); // Id SH02
                    RYUtilities.LogText ("Remy: SceduleLocalNotificationForLevelInCompleteReminder Scheduled "+(delayOffset/60));
                }
            }
        }
    }

    // Schedule subscription
    void ScheduleSubscriptionNotification() {

        // Nothing is scheduled without an active subscription.
        if (RYSubscriptionManager.SharedInstance().IS_SUBCRIPTION_ACTIVE) {
            // A free trial schedules only its expiry, ID 21. Otherwise renewal (23) or
            // cancellation expiry (22) is chosen below.
            if (RYSubscriptionManager.SharedInstance().HAS_FREE_TRIAL) { // Schedule free trial expiry
                // Seconds until the free trial ends, as the subscription manager returns them. 0
                // or less skips scheduling.
                double freeTrialRemainTime = RYSubscriptionManager.SharedInstance().GetFreeTrialEndDateInSeconds();

                if (freeTrialRemainTime > 0) {
                    UpdateLastMandatoryNotificationTime((long)freeTrialRemainTime);
                    mHasScheduledMandatoryNotifications = true;
                    string header = RYLocalizationManager.SharedInstance().getLocalizedString("subscription_free_trial_notif_header");
                    string description = RYLocalizationManager.SharedInstance().getLocalizedString("subscription_free_trial_notif_dessc");
                    ScheduleAndroidLocalNotification(21, (long)freeTrialRemainTime, header, description); // Id SH14
                    RYUtilities.LogText ("Remy: eLocalNotificationForSubFreeTrialExpire Scheduled "+(freeTrialRemainTime));
                }
            }
            else{ // Subscription active
                // Both keys, "expireDate" and "cancelationDate", must be present, or the
                // dictionary lookups throw KeyNotFoundException.
                Dictionary<string, DateTime> dataObj = RYSubscriptionManager.SharedInstance().GetSubCancelationDate();
                DateTime m_endDate = dataObj["expireDate"];
                DateTime m_cancenlationDate = dataObj["cancelationDate"];
                // The cancellation date is the fallback reference time; the stored
                // "current_time_new" ticks replace it when present.
                DateTime currentTime = m_cancenlationDate;

                // The stored value is parsed as ticks, so a non-numeric string throws here.
                if (PlayerPrefs.HasKey("current_time_new")) {
                    currentTime  = new DateTime(Convert.ToInt64(PlayerPrefs.GetString("current_time_new")));
                }

                // A cancellation date equal to default(DateTime) means no cancellation, which
                // sends the renewal notification, ID 23.
                if (m_cancenlationDate == default(DateTime)) { // subscription not canceled
                    TimeSpan span = m_endDate.Subtract(currentTime);
                    double remainTime = span.TotalMinutes;
                    if (remainTime > 0) {
                        UpdateLastMandatoryNotificationTime((long)span.TotalSeconds);
                        mHasScheduledMandatoryNotifications = true;
                        string header = RYLocalizationManager.SharedInstance().getLocalizedString("subscription_renew_notif_header");
                        string description = RYLocalizationManager.SharedInstance().getLocalizedString("subscription_renew_notif_dessc");
                        // The cast applies before the multiplication, so minutes are truncated
                        // first. 90.7 minutes becomes 90, giving 5400 seconds.
                        ScheduleAndroidLocalNotification(23, (long)remainTime*60, header, description); // Id SH09
                        RYUtilities.LogText ("Remy: eLocalNotificationForSubRenew Scheduled "+remainTime);
                    }
                }
                else {          // If subscription is cancelled
                    // A cancelled subscription schedules ID 22 at the expiry date, timed the same
                    // way as the renewal notification.
                    TimeSpan span = m_endDate.Subtract(currentTime);
                    double remainTime = span.TotalMinutes;
                    if (remainTime > 0) {
                        UpdateLastMandatoryNotificationTime((long)span.TotalSeconds);
                        mHasScheduledMandatoryNotifications = true;
                        string header = RYLocalizationManager.SharedInstance().getLocalizedString("subscription_duration_expire_notif_header");
                        string description = RYLocalizationManager.SharedInstance().getLocalizedString("subscription_duration_expire_notif_dessc");
                        // Same minute truncation as the renewal notification: the fractional part
                        // of the minutes is dropped before converting to seconds.
                        ScheduleAndroidLocalNotification(22, (long)remainTime*60, header, description); // Id SH08
                        RYUtilities.LogText ("Remy: eLocalNotificationForSubDurationExpire Scheduled "+remainTime);
                    }
                }
            }
        }
    }



    /// <summary>
    /// Single funnel for scheduling. Callers pass a delay in seconds, and it is converted to
    /// milliseconds here.
    /// </summary>
    void ScheduleAndroidLocalNotification(int id, long secondsFromNow, string title, string message){
        // Uses fixed small-icon, large-icon and background resource names and a "Ticker" string.
        // The delay is multiplied by 1000, so 60 seconds becomes 60000 ms.
        mLocalNotificationPlugin.ScheduleNotification("fc_notify_icon", title, message, "Ticker", id, AndroidLocalNotificationPlugin.NotificationType.CustomImageStyleNotification, secondsFromNow*1000, "fc_app_icon", "fc_bg_large_icon");
    }

    #endregion // Scheduling Local Notification

    #region Unscheduling Notification
    /// <summary>
    /// Generic  Method to destroy a local notification by id.
    /// <param name="id">The id that was used to schedule a localnotification.</param>
    /// </summary>
    public void CancelNotification(int id)
    {
        // Cancels the pending notification and also removes a copy already shown, so an ID cannot
        // stay visible after cancellation.
        mLocalNotificationPlugin.CancelScheduledNotification (id);
        mLocalNotificationPlugin.CancelShownNotification (id);
    }

    #endregion

	// Checks if the game is launched by clicking a notification
    public void CheckForLaunchNotification() {
        int notifId = -1;

        if (notifId <= 0) {
            return;
        }

        RYRemyExtraDataHolderManager.SharedInstance().GAME_LAUNCH_NOTIFICATION_ID = notifId;

        // Raise Analytics Event
        RYAnalyticsEventManager.SharedInstance().TriggerLaunchByNotification (notifId);
	} // End of CheckForLaunchNotification()
} // End of LocalNotificationManager.cs
