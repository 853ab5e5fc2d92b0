/*
 * Provides a single MonoBehaviour endpoint for analytics events such as level start and end,
 * purchases, rewards, social actions, push notifications and referrals. SharedInstance builds it
 * on demand as a child GameObject of the utility controller and runs Initialize once before
 * returning it. Callers pass most details as preformatted strings, such as level numbers,
 * locations and day counts. Numeric values are used only where a count or price is involved.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
public class RYAppsFlyerManager : MonoBehaviour
{
    /// <summary>
    /// Set only inside SharedInstance.
    /// </summary>
    static RYAppsFlyerManager mGlobalRef;

    public const string APPSFLYER_KEY = "YOUR_APPSFLYER_DEV_KEY";
    public const string AppID = "YOUR_APP_ID";

    /// <summary>
    /// The component is created lazily and attached under RYUtilityManagerController's object, so
    /// it shares that object's lifetime. Unity's overloaded null check treats a destroyed component
    /// as null, so a destroyed instance is replaced on the next call. Initialize runs exactly once
    /// per created instance, before the first caller receives it.
    /// </summary>
    public static RYAppsFlyerManager SharedInstance()
    {
        if (mGlobalRef == null)
        {
            GameObject manager = RYUtilityManagerController.GetController();
            GameObject go = new GameObject("RYAppsFlyerManager");
            go.transform.SetParent(manager.transform);
            mGlobalRef = go.AddComponent<RYAppsFlyerManager>();
            mGlobalRef.Initialize();
        }
        return mGlobalRef;
    }
    void Initialize()
    {
    }
    public void SplashLoadingOnce(bool isDoneLoading)
    {
    }
    public void LevelCompleted(string levelNo, int levelAttempt, string daysToString, string boosterUsageStatus, string journalTask)
    {
    }

    /// <summary>
    /// Only the high and low skill values get their own labels. Every other value falls back to
    /// "optimal_skill_level".
    /// </summary>
    string GetUserSkillLevel(Remy.PlayerSkillLevel eType)
    {
        string retVal = "optimal_skill_level";
        switch (eType)
        {
            case Remy.PlayerSkillLevel.eHighSkilledPlayer:
                retVal = "high_skill_level";
                break;
            case Remy.PlayerSkillLevel.eLowSkilledPlayer:
                retVal = "low_skill_level";
                break;
        }
        return retVal;

    }

    /// <summary>
    /// Unlike LevelCompleted, this event takes a completion flag and a reason string, so one method
    /// can report both wins and failures.
    /// </summary>
    public void LevelOver(string levelNo, bool isLevelComplete, string levelOverReson, string daysToString, string nearMissStatus, string boosterUsageStatus)
    {
    }
    public void StarsSinkByLevel(string fromLocation, string levelNo)
    {
    }
    public void StarsSourceByLevel(string fromLocation, string levelNo)
    {
    }
    public void GoldSinkByLevel(string fromLocation, string levelNo)
    {
    }
    public void GoldSourceByLevel(string fromLocation, string levelNo)
    {
    }
    public void FacebookLogin(string levelNo)
    {
    }
    public void FacebookShare(string shareLocation, string levelNo)
    {
    }
    public void FacebookInvite(string levelNo)
    {
    }
    public void FacebookGiftSent(string levelNo)
    {
    }

    public void RateUSEvents(string EventName, string levelNo)
    {
    }
    public void ChefBoxCollected(string cardsDetails, string levelNo)
    {
    }
    /// <summary>
    /// Price is the only numeric field here. The product type and the screen it was bought from
    /// arrive as strings alongside the product id.
    /// </summary>
    public void InAppPurchased(string payerType, string m_packName, string levelNo, string daysToString, float price, string productID, string productType, string fromLocationScreen)
    {
    }
    public void IAPbeforServerValidation(string levelNo, string productID, string productName, string daysToString, string payerType)
    {
    }
    public void LevelBeginEvent(string levelNo)
    {
    }
    public void MultitaskEvent(string multitaskEventName, string levelNo, string levelFailedAttempt)
    {
    }
    public void TriggerLaunchByNotification(int inId)
    {
        // The level label comes from the number of LevelProgress entries, zero-padded to at least
        // three digits. Seven entries give "Level_007", while 1234 entries give "Level_1234"
        // because D3 sets a minimum width, not a maximum.
        string eventName = "Level_" + RYUserConfigManager.SharedInstance().LevelProgress.Count.ToString("D3");
    }
    public void TriggerSessionStartEvent(string daysToString)
    {
        // Uses the same label format as TriggerLaunchByNotification, so both events name the
        // player's progress the same way.
        string eventName = "Level_" + RYUserConfigManager.SharedInstance().LevelProgress.Count.ToString("D3");
    }
    public void TriggerPushEnabledEvent(string compltedLevel)
    {
    }
    public void TriggerPushDisabledEvent(string compltedLevel)
    {
    }
    public void TriggerPushDisabledCustomEvent(string compltedLevel)
    {
    }
    public void TriggerPushCustomShownEvent(string compltedLevel)
    {
    }
    public void TriggerPushCustomYesClickedEvent(string compltedLevel)
    {
    }
    public void PushNotificationEvent(string levelNo, string pushStatus)
    {
    }
    public void PushNotificationCustomEvent(string levelNo, string pushStatus)
    {
    }
    public void LastScreenBeforQuit(string lastScreenName, string levelNo, string daysToString)
    {
    }
    public void CutSceneEvent(string levelNo, string status)
    {
    }
    /// <summary>
    /// Booster details arrive as a key/value dictionary rather than as separate parameters.
    /// </summary>
    public void RewardClaimed(string rewardType, string levelNo, Dictionary<string, object> boosterDictAnalytics)
    {
    }
    public void DynamicRewardShown(string levelShown, string levelNo, string duration)
    {
    }
    public void DynamicRewardUnClaimed(string levelShown, string levelNo)
    {
    }
    public void RewardView(string rewardType)
    {
    }
    public void NewWorldClosePress(string levelNo, string WorldName)
    {
    }
    public void LevelFaliedreminderScreen(string eventName, string levelNo, string isAcceptPressed)
    {
    }
    /// <summary>
    /// Takes a count for each booster type together with a precomputed float factor. The factor is
    /// passed in, not derived from the counts here.
    /// </summary>
    public void DuckYouFactor(string levelNo, int colorBlasterCount, int swaperCount, int pickerCount, int extraMovesCount, float duckYouFactor)
    {
    }
    public void SpinWheelreward(string levelNo, string itemName, int itemCount)
    {
    }
    public void SpinWheelComboCreditEvent(string levelNo, string paramName, string itemNamecode)
    {
    }
    public void Ads_Interaction(string levelNo, string adsName)
    {
    }
    public void SkipLevel(string levelNo, string skipFrom, string attempt)
    {
    }
    public void ComicStripClickCount(string comicName)
    {
    }
    public void JournalButonClickCount(string day)
    {
    }
    public void UserInstalledByReferralLink()
    {
    }
    public void ReferredUserReferralLink(int count)
    {
    }
    public void ClaimedRewardForReferral(int count)
    {
    }
    public void ClaimedInstallRewardByLink(int count)
    {
    }
    public void SpecialEventClickCount(string eventName)
    {
    }
    public void SpecialEventRewardClaim(string rewardString)
    {
    }
}
