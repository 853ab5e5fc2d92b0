using System;
using System.Collections.Generic;
using Remy;
using UnityEngine;

/// <summary>
/// The timed gift box: from the start level on, each level the player reaches starts a gift timer; the gift of that level
/// can be opened once the timer has run out, and is claimed once (RYUserConfigManager keeps the claimed levels).
/// Start level, wait and gold come from the config "timed_gift" (start_level, wait_minutes, reward_gold), else the defaults here.
/// </summary>
public class RYGiftManager
{
    #region VARIABLES

    private const string kGiftConfig = "timed_gift";
    private const string kGiftLevelKey = "timed_gift_level";
    private const string kGiftStartKey = "timed_gift_start";
    private const int kDefaultStartLevel = 10;
    private const int kDefaultWaitMinutes = 240;
    private const int kDefaultRewardGold = 5;

    private static RYGiftManager mGlobalRef;

    #endregion

    public static RYGiftManager SharedInstance()
    {
        if (mGlobalRef == null)
        {
            mGlobalRef = new RYGiftManager();
        }
        return mGlobalRef;
    }

    #region GIFT CYCLE

    int GetConfigValue(string inKey, int inDefault)
    {
        Dictionary<string, object> config = RYConfigManager.SharedInstance().GetConfigFile(kGiftConfig);
        return config.ContainsKey(inKey) ? Convert.ToInt32(config[inKey]) : inDefault;
    }

    /// <summary>
    /// Starts the gift of the level now reached once the previous gift has been claimed.
    /// </summary>
    void RefreshGiftCycle()
    {
        int currentLevel = RYUserConfigManager.SharedInstance().LevelProgress.Count + 1;
        if (currentLevel < GetConfigValue("start_level", kDefaultStartLevel))
        {
            return;
        }
        int giftLevel = PlayerPrefs.GetInt(kGiftLevelKey, 0);
        bool previousClaimed = giftLevel > 0 && RYUserConfigManager.SharedInstance().isGiftClaimedForLevel(GiftType.eTimedGift, giftLevel);
        if (giftLevel == 0 || (previousClaimed && currentLevel != giftLevel))
        {
            PlayerPrefs.SetInt(kGiftLevelKey, currentLevel);
            PlayerPrefs.SetString(kGiftStartKey, DateTime.Now.ToBinary().ToString());
        }
    }

    TimeSpan GetRemainingTime()
    {
        long start;
        if (!long.TryParse(PlayerPrefs.GetString(kGiftStartKey, string.Empty), out start))
        {
            return TimeSpan.Zero;
        }
        DateTime openTime = DateTime.FromBinary(start).AddMinutes(GetConfigValue("wait_minutes", kDefaultWaitMinutes));
        TimeSpan remaining = openTime.Subtract(DateTime.Now);
        return remaining > TimeSpan.Zero ? remaining : TimeSpan.Zero;
    }

    bool IsGiftPending()
    {
        RefreshGiftCycle();
        int giftLevel = PlayerPrefs.GetInt(kGiftLevelKey, 0);
        return giftLevel > 0 && !RYUserConfigManager.SharedInstance().isGiftClaimedForLevel(GiftType.eTimedGift, giftLevel);
    }

    #endregion

    #region PUBLIC

    /// <summary>
    /// The level whose timed gift is the current one (0 before the first gift).
    /// </summary>
    public int LAST_GIFT_LEVEL
    {
        get
        {
            RefreshGiftCycle();
            return PlayerPrefs.GetInt(kGiftLevelKey, 0);
        }
    }

    /// <summary>
    /// The gold bars a timed gift holds (config "timed_gift" reward_gold).
    /// </summary>
    public int TIMED_GIFT_REWARD
    {
        get { return GetConfigValue("reward_gold", kDefaultRewardGold); }
    }

    public bool IsTimedGiftBoxIsAvailable()
    {
        return IsGiftPending() && GetRemainingTime() == TimeSpan.Zero;
    }

    /// <summary>
    /// Whether the ready gift may open by itself on the level map (not while a tutorial runs).
    /// </summary>
    public bool IsTimedGiftBoxIsAvailableForPopUp()
    {
        return IsTimedGiftBoxIsAvailable() && RYTutorialManager.SharedInstance().CURRENT_TUTORIAL == null;
    }

    /// <summary>
    /// Schedules the "your gift is ready" notification for when the running gift timer ends.
    /// </summary>
    public void ScheduleLocalNotificationForGiftBox()
    {
        if (!IsGiftPending())
        {
            return;
        }
        int seconds = (int)GetRemainingTime().TotalSeconds;
        if (seconds <= 0)
        {
            return;
        }
        string title = RYLocalizationManager.SharedInstance().getLocalizedString("timed_gift_notification_title");
        string description = RYLocalizationManager.SharedInstance().getLocalizedString("timed_gift_notification_desc");
        RYLocalNotificationManager.SharedInstance().ScheduleLocalNoftificationForTimerGift(title, description, seconds);
    }

    #endregion
}
