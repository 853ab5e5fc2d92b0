/*
 * Turns game moments into named events with attribute dictionaries, queues each for a batched post
 * through STEServerInterface and sends it to AppsFlyer at once; many triggers also call a matching
 * RYApsalarEventsManager method. Every public trigger builds attributes with Params and goes
 * through Send, which stamps level, session count and days since install. FlushEvents posts the
 * queue at ten events, after thirty real-time seconds with events waiting, or on app pause.
 * PlayerPrefs keeps the session count, install date and once-only markers across restarts, and the
 * last region derives spend and payer labels for server requests.
 */
using System;
using System.Collections.Generic;
using AppsFlyerSDK;
using Remy;
using RensaVo;
using UnityEngine;

/// <summary>
/// Builds the game's analytics events (a name and its parameters) and sends them to the RensaVo analytics server in batches,
/// to AppsFlyer, and to Singular through RYApsalarEventsManager where that manager has the same event.
/// </summary>
public class RYAnalyticsEventManager : MonoBehaviour
{
    #region VARIABLES

    /// <summary>
    /// This key serves two purposes: zero means first launch, and later it holds a cut-scene status
    /// value.
    /// </summary>
    private const string kFirstLaunchKey = "Analytics_FirstLaunch";
    private const string kFirstLaunchDateKey = "Analytics_FirstLaunchDate";
    private const string kSessionCountKey = "Analytics_Session_Count";
    private const string kLastPackPurchasedKey = "Analytics_LastPackPurchased";
    private const string kCustomDimensionKey = "Analytics_CustomDimensionConfig";
    private const string kAttributionSentKey = "Analytics_AttributionSent";
    private const string kSplashLoadingSentKey = "Analytics_SplashLoading_";
    private const string kCutSceneStatusKey = "Analytics_CutSceneStatus";
    /// <summary>
    /// Send flushes as soon as the queue reaches this many events, without waiting for the timer.
    /// </summary>
    private const int kEventBatchSize = 10;
    private const float kFlushIntervalSeconds = 30f;
    /// <summary>
    /// Spend thresholds compared with strict greater-than in SpendSegment.
    /// </summary>
    private const float kDolphinSpend = 3f;
    private const float kWhaleSpend = 10f;
    private const float kSuperWhaleSpend = 300f;

    private static RYAnalyticsEventManager mGlobalRef;

    /// <summary>
    /// Event dictionaries waiting for the next post; FlushEvents copies them out and clears the
    /// list.
    /// </summary>
    private readonly List<object> mPendingEvents = new List<object>();
    /// <summary>
    /// Real-time seconds, so the flush timer keeps counting while Time.timeScale is zero.
    /// </summary>
    private float mLastFlushTime;

    /// <summary>
    /// Reported as an attribute by LevelBeginEvent and reset there, so it covers only changes since
    /// the previous level start.
    /// </summary>
    public bool m_isChefTeamChanged;
    public bool isFingerPrintDownloaded;
    public bool isVersionUpgradeServerEnabled;
    public bool isVersionUpgradeLocalEnabled;
    public bool isFreeOffers;
    public int totalFilesDownloaded;
    public string filesDownloadedNames = string.Empty;

    #endregion

    #region SINGLETON

    /// <summary>
    /// The first call creates a child object under the utility controller and runs Initialize once;
    /// later calls reuse that component.
    /// </summary>
    public static RYAnalyticsEventManager SharedInstance()
    {
        if (mGlobalRef == null)
        {
            GameObject controller = RYUtilityManagerController.GetController();
            GameObject analyticsObject = new GameObject("RYAnalyticsEventManager");
            analyticsObject.transform.SetParent(controller.transform);
            mGlobalRef = analyticsObject.AddComponent<RYAnalyticsEventManager>();
            mGlobalRef.Initialize();
        }
        return mGlobalRef;
    }

    /// <summary>
    /// On the first launch the install date is kept and the intro cut scene is marked as not yet watched.
    /// </summary>
    void Initialize()
    {
        // Any non-zero value counts as a returning launch, so the install date is stored only when
        // the key has never been set.
        if (PlayerPrefs.GetInt(kFirstLaunchKey, 0) == 0)
        {
            // Stored as the 64-bit ToBinary form in a string because PlayerPrefs has no long type;
            // DaysSinceInstall parses it back.
            PlayerPrefs.SetString(kFirstLaunchDateKey, DateTime.Now.ToBinary().ToString());
            PlayerPrefs.SetInt(kFirstLaunchKey, (int)CutSceneStatus.Status.eSkipped);
        }
        else if (string.IsNullOrEmpty(PlayerPrefs.GetString(kFirstLaunchDateKey, string.Empty)))
        {
            // Backfills a missing install date for an existing player, so day counts start from
            // this launch rather than staying at zero.
            PlayerPrefs.SetString(kFirstLaunchDateKey, DateTime.Now.ToBinary().ToString());
        }
        mLastFlushTime = Time.realtimeSinceStartup;
    }

    void Update()
    {
        // Flushes only if events are waiting; an empty queue never triggers a post.
        if (mPendingEvents.Count > 0 && Time.realtimeSinceStartup - mLastFlushTime >= kFlushIntervalSeconds)
        {
            FlushEvents();
        }
    }

    void OnApplicationPause(bool inPaused)
    {
        // Posts the queue when the app goes to the background, since the process may be ended
        // before the thirty-second timer fires.
        if (inPaused)
        {
            FlushEvents();
        }
    }

    #endregion

    #region SENDING

    string CurrentLevelName()
    {
        // The level after the completed ones: with 4 entries in LevelProgress this gives
        // "Level_005".
        return LevelName(RYUserConfigManager.SharedInstance().LevelProgress.Count + 1);
    }

    static string LevelName(int inLevel)
    {
        // D3 pads to at least three digits: 7 becomes "Level_007", while 1234 stays "Level_1234".
        return "Level_" + inLevel.ToString("D3");
    }

    int DaysSinceInstall()
    {
        long firstLaunch;
        if (!long.TryParse(PlayerPrefs.GetString(kFirstLaunchDateKey, string.Empty), out firstLaunch))
        {
            return 0;
        }
        // Whole days only, so 36 hours counts as 1; clamping to zero covers a device clock set
        // before the stored date.
        return Math.Max(0, DateTime.Now.Subtract(DateTime.FromBinary(firstLaunch)).Days);
    }

    /// <summary>
    /// Finishes the attributes, wraps them with the event name and value into one queued entry, and
    /// sends the same attributes to AppsFlyer.
    /// </summary>
    void Send(string inEventName, Dictionary<string, object> inParameters, object inValue = null)
    {
        Dictionary<string, object> attributes = inParameters ?? new Dictionary<string, object>();
        // A level given by the caller is kept, but session and days since install always overwrite
        // any caller value.
        if (!attributes.ContainsKey("level_number"))
        {
            attributes["level_number"] = CurrentLevelName();
        }
        attributes["session"] = PlayerPrefs.GetInt(kSessionCountKey, 0);
        attributes["days_since_install"] = DaysSinceInstall();

        Dictionary<string, object> eventData = new Dictionary<string, object>();
        eventData[STEventKeys.kEVENTKEY_EVENT_NAME] = inEventName;
        // Only these four numeric types are sent as numeric; anything else, such as a string or an
        // enum name, goes as text. With a value of 3 the numeric field holds 3.0. A null value
        // still marks the event as text but omits the text field.
        bool isNumeric = inValue is int || inValue is long || inValue is float || inValue is double;
        eventData[STEventKeys.kEVENTKEY_EVENT_TYPE] = (int)(isNumeric ? STEventType.eNumeric : STEventType.eText);
        if (isNumeric)
        {
            eventData[STEventKeys.kEVENTKEY_EVENT_NUMERIC_VALUE] = Convert.ToDouble(inValue);
        }
        else if (inValue != null)
        {
            eventData[STEventKeys.kEVENTKEY_EVENT_TEXT_VALUE] = inValue.ToString();
        }
        eventData[STEventKeys.kEVENTKEY_EVENT_ATTRIBUTES] = attributes;
        mPendingEvents.Add(eventData);

        // Every attribute is flattened to a string here, so true becomes "True" and 2.5f becomes
        // "2.5".
        Dictionary<string, string> appsFlyerValues = new Dictionary<string, string>();
        foreach (KeyValuePair<string, object> attribute in attributes)
        {
            appsFlyerValues[attribute.Key] = Convert.ToString(attribute.Value);
        }
        AppsFlyer.sendEvent(inEventName, appsFlyerValues);

        if (mPendingEvents.Count >= kEventBatchSize)
        {
            FlushEvents();
        }
    }

    void FlushEvents()
    {
        // The timer resets even when nothing is queued, so the thirty seconds always run from the
        // last flush attempt.
        mLastFlushTime = Time.realtimeSinceStartup;
        if (mPendingEvents.Count == 0)
        {
            return;
        }
        Dictionary<string, object> message = new Dictionary<string, object>();
        // A copy goes into the message so that clearing the queue on the next line leaves the
        // posted list intact.
        message[STEventKeys.kEVENTKEY_EVENTS] = new List<object>(mPendingEvents);
        mPendingEvents.Clear();
        STEServerInterface.Instance.PostReqest(eSTEMessageType.eEvents, message);
    }

    /// <summary>
    /// Reads arguments as alternating key and value; a trailing key with no value is dropped, a
    /// repeated key keeps its last value, and a null key throws on ToString.
    /// </summary>
    static Dictionary<string, object> Params(params object[] inKeysAndValues)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        for (int i = 0; i + 1 < inKeysAndValues.Length; i += 2)
        {
            parameters[inKeysAndValues[i].ToString()] = inKeysAndValues[i + 1];
        }
        return parameters;
    }

    #endregion

    #region SESSION AND START-UP

    public void TriggerSessionstartEvent()
    {
        // The count is incremented before Send, so the first session reports session 1; this start
        // event reports the last completed level, not the next one.
        PlayerPrefs.SetInt(kSessionCountKey, PlayerPrefs.GetInt(kSessionCountKey, 0) + 1);
        Send("session_start", Params("level_number", LevelName(RYUserConfigManager.SharedInstance().LevelProgress.Count)));
        RYApsalarEventsManager.SharedInstance().TriggerSessionStartEvent();
    }

    /// <summary>
    /// Reports the start (false) and the end (true) of the first loading, once per install each.
    /// </summary>
    public void SplashLoadingOnce(bool flag)
    {
        // One marker per phase, so start and done are each reported once per install,
        // independently.
        string key = kSplashLoadingSentKey + (flag ? "done" : "start");
        if (PlayerPrefs.GetInt(key, 0) == 1)
        {
            return;
        }
        // The marker is set before sending, so the event is never queued twice, even if the send
        // fails later.
        PlayerPrefs.SetInt(key, 1);
        Send(flag ? "splash_loading_done" : "splash_loading_start", null);
    }

    /// <summary>
    /// Reports how the player left the intro cut scene; the intro is not shown again.
    /// </summary>
    public void InitialCutSceneVideoStatus(int inStatus)
    {
        PlayerPrefs.SetInt(kCutSceneStatusKey, inStatus);
        // Overwriting the first-launch key with the seen status is what keeps the intro from
        // playing again.
        PlayerPrefs.SetInt(kFirstLaunchKey, (int)CutSceneStatus.Status.eSeen);
        // The status int is cast to the enum for its name; an undefined value prints as its
        // number.
        Send("initial_cutscene", Params("status", ((CutSceneStatus.Status)inStatus).ToString()), inStatus);
    }

    public void TriggerLaunchByNotification(int inNotificationId)
    {
        Send("launch_by_notification", Params("notification_id", inNotificationId), inNotificationId);
        RYApsalarEventsManager.SharedInstance().TriggerLaunchByNotification(inNotificationId);
    }

    public void SetAttributionDataWhenOnline()
    {
        // Once this marker is set, attribution is never sent again for this install.
        if (PlayerPrefs.GetInt(kAttributionSentKey, 0) == 1)
        {
            return;
        }
        string attribution = RYUserConfigManager.SharedInstance().GetUserAttributionStatus();
        if (string.IsNullOrEmpty(attribution))
        {
            // An empty attribution leaves the marker unset, so a later call while online can still
            // send it.
            return;
        }
        PlayerPrefs.SetInt(kAttributionSentKey, 1);
        Send("attribution", Params("attribution_name", attribution), attribution);
        RYApsalarEventsManager.SharedInstance().SendAttributionData(RYdeltaDNAManager.SharedInstance().GetDDNAUserID());
    }

    public void SetCustomDimenstionConfig(int inConfig)
    {
        PlayerPrefs.SetInt(kCustomDimensionKey, inConfig);
        // Stored for later reads, and sent with a "config_" prefix: 2 becomes "config_2".
        Send("custom_dimension", Params("config_value", "config_" + inConfig), inConfig);
        RYApsalarEventsManager.SharedInstance().SetABTestConfig();
    }

    public void SendCurrentLanguageSelected(bool inChanged)
    {
        string language = RYUtilities.getFileNameForLanguage(RYUtilities.GetUserLanguage());
        Send("language_selected", Params("language", language, "changed", inChanged), language);
    }

    #endregion

    #region LEVELS

    public void LevelBeginEvent()
    {
        int level = RYGamePlayer.SharedInstance().CURRENT_LEVEL;
        // The attempt is the stored replay count plus one, so a level played for the first time
        // reports attempt 1.
        Send("level_begin", Params("level_number", LevelName(level), "attempt", RYUserConfigManager.SharedInstance().getReplayCount(level) + 1, "chef_team_changed", m_isChefTeamChanged), level);
        m_isChefTeamChanged = false;
        RYApsalarEventsManager.SharedInstance().LevelBeginEvent(LevelName(level));
    }

    public void LevelOverEvents(int inLevel, bool inIsCompleted, string inReason, bool inIsNearMiss)
    {
        // The reason string doubles as the event's text value; moves left is read from the player
        // state when this is called.
        Send("level_over", Params("level_number", LevelName(inLevel), "completed", inIsCompleted, "reason", inReason, "near_miss", inIsNearMiss,
            "moves_left", RYGamePlayer.SharedInstance().REMAINING_MOVES), inReason);
        RYApsalarEventsManager.SharedInstance().LevelOverApsalarEvents(inLevel, inIsCompleted, inReason);
    }

    public void LevelCompleteOnceEvent(long inScore)
    {
        Send("level_complete_first_time", Params("level_number", LevelName(RYGamePlayer.SharedInstance().CURRENT_LEVEL), "score", inScore), inScore);
    }

    public void OutOfMoves(int inLevel)
    {
        Send("out_of_moves", Params("level_number", LevelName(inLevel)));
        RYApsalarEventsManager.SharedInstance().OutOfMoves(inLevel);
    }

    public void PlusFiveMovesPurchased(int inCount)
    {
        Send("plus_five_moves_purchased", Params("level_number", LevelName(RYGamePlayer.SharedInstance().CURRENT_LEVEL), "count", inCount), inCount);
        RYApsalarEventsManager.SharedInstance().PlusFiveMovesPurchased(inCount);
    }

    public void SkipLevel(int inLevel, string inFrom)
    {
        Send("skip_level", Params("level_number", LevelName(inLevel), "from", inFrom, "attempt", RYUserConfigManager.SharedInstance().getReplayCount(inLevel) + 1), inFrom);
    }

    public void TutorialEvent(string inTutorialId, string inAction)
    {
        Send("tutorial", Params("tutorial_id", inTutorialId, "action", inAction), inAction);
        RYApsalarEventsManager.SharedInstance().TutorialEvents("Tutorial_" + inTutorialId + "_" + inAction);
    }

    public void CutSceneEvent(string inStatus)
    {
        Send("cutscene", Params("level_number", LevelName(RYGamePlayer.SharedInstance().CURRENT_LEVEL), "status", inStatus), inStatus);
    }

    public void ComicStripEvents(string inComicStatus)
    {
        Send("comic_strip", Params("status", inComicStatus), inComicStatus);
    }

    public void ChefUnlocked(int inChefId, string inFrom)
    {
        Send("chef_unlocked", Params("chef_id", inChefId, "from", inFrom), inChefId);
    }

    public void ButtonTaps(string inButtonName)
    {
        Send("button_tap", Params("button", inButtonName), inButtonName);
        RYApsalarEventsManager.SharedInstance().ButtonTaps(inButtonName, CurrentLevelName());
    }

    public void DailyLoginDayCompleted(int inDay, int inRewardCount, int inLoginCycle, DailyLoginDayCompleteType inCompleteType)
    {
        Send("daily_login_day_completed", Params("day", inDay, "reward_count", inRewardCount, "cycle", inLoginCycle, "complete_type", inCompleteType.ToString()), inDay);
    }

    public void BadgeChestScoreUpdate(int inBadges, int inProgress, int inTarget)
    {
        Send("badge_chest_score", Params("badges", inBadges, "progress", inProgress, "target", inTarget), inProgress);
    }

    public void AppleWatchPlay()
    {
        Send("apple_watch_play", null);
    }

    public void SpecialEventStart(string inEventName)
    {
        Send("special_event_start", Params("event_name", inEventName), inEventName);
    }

    #endregion

    #region TOURNAMENTS

    public void InterTournamentUpdateScore(int inBadges)
    {
        Send("inter_tournament_score", Params("badges", inBadges), inBadges);
    }

    public void InterTournamentForClaimReward(AppleWatchRewardType inRewardType, int inAmount, int inRank)
    {
        Send("inter_tournament_reward", Params("reward_type", inRewardType.ToString(), "amount", inAmount, "rank", inRank), inAmount);
    }

    public void IndividualTournamentForClaimReward(AppleWatchRewardType inRewardType, int inAmount, int inRank, string inUserId)
    {
        Send("individual_tournament_reward", Params("reward_type", inRewardType.ToString(), "amount", inAmount, "rank", inRank, "user_id", inUserId), inAmount);
    }

    #endregion

    #region CURRENCIES AND BOOSTERS

    public void GoldSourceByLevel(int inAmount, string inFrom)
    {
        Send("gold_source", Params("amount", inAmount, "from", inFrom), inAmount);
        RYApsalarEventsManager.SharedInstance().GoldSourceByLevel(inFrom, CurrentLevelName());
    }

    public void GoldSinkByLevel(int inAmount, string inLocation)
    {
        Send("gold_sink", Params("amount", inAmount, "location", inLocation), inAmount);
        RYApsalarEventsManager.SharedInstance().GoldSinkByLevel(inLocation, CurrentLevelName());
    }

    public void StarsSourceByLevel(int inAmount, string inFrom, string inLevelName)
    {
        Send("stars_source", Params("amount", inAmount, "from", inFrom, "level_number", inLevelName), inAmount);
        RYApsalarEventsManager.SharedInstance().StarsSourceByLevel(inFrom, inLevelName);
    }

    public void LivesSourceByLevel(int inAmount, string inFrom)
    {
        Send("lives_source", Params("amount", inAmount, "from", inFrom), inAmount);
    }

    public void BoosterSources(string inFrom, Dictionary<VirtualPurchaseItems, int> inBoosters)
    {
        Dictionary<string, object> parameters = Params("from", inFrom);
        int total = 0;
        // Each booster's enum name becomes its own attribute, and the counts are summed as the
        // numeric value: 2 of one and 1 of another send a total of 3, while an empty dictionary
        // sends 0.
        foreach (KeyValuePair<VirtualPurchaseItems, int> booster in inBoosters)
        {
            parameters[booster.Key.ToString()] = booster.Value;
            total += booster.Value;
        }
        Send("booster_source", parameters, total);
    }

    public void BoosterSinks(int inLevel, VirtualPurchaseItems inBooster)
    {
        Send("booster_sink", Params("level_number", LevelName(inLevel), "booster", inBooster.ToString()), inBooster.ToString());
    }

    public void OutOfStars()
    {
        Send("out_of_stars", null);
        RYApsalarEventsManager.SharedInstance().OutOfStars();
    }

    public void OutOfGoldBars()
    {
        Send("out_of_goldbars", null);
        RYApsalarEventsManager.SharedInstance().OutOfGoldBars();
    }

    #endregion

    #region STORE

    public void ViewInAppItems(string inEventName, string inPackName)
    {
        Send("view_inapp", Params("view", inEventName, "pack_name", inPackName), inPackName);
        RYApsalarEventsManager.SharedInstance().ViewInAppItems(inEventName, inPackName);
    }

    public void PurchaseEvent(bool inSuccess, string inPackName, string inStoreId, string inMessage)
    {
        string status = inSuccess ? "success" : "failed";
        Send("purchase_status", Params("product_name", inPackName, "product_id", inStoreId, "status", status, "reason", inMessage), status);
        RYApsalarEventsManager.SharedInstance().PurchaseEvent(CurrentLevelName(), status, inPackName, inStoreId, inMessage);
    }

    public void IAPPurchaseDoneEvents(string inPackName, CurrencyType inCurrency, string inStoreId, float inPrice, int inCreditCount, string inLocation)
    {
        // Remembered so GetPackPurchased can report the latest pack in later server requests.
        PlayerPrefs.SetString(kLastPackPurchasedKey, inPackName);
        Send("iap_purchase", Params("pack_name", inPackName, "currency", inCurrency.ToString(), "product_id", inStoreId, "price", inPrice, "credit", inCreditCount, "location", inLocation,
            "payer_status", RYUserConfigManager.SharedInstance().GetPayerStatus()), inPrice);
        RYApsalarEventsManager.SharedInstance().IAPPurchaseDoneEvents(inPackName, inCurrency, inPrice);
    }

    public void OfferPackPurchaseDoneEvents(string inPackName, string inStoreId, float inPrice, int inGoldCount, int inStarCount)
    {
        // Gold and star flags come from the counts: a pack with 500 gold and 0 stars reports gold
        // only.
        OfferPackPurchaseDoneEvents(inPackName, inGoldCount > 0, inStarCount > 0, inStoreId, inPrice, inGoldCount, inStarCount);
    }

    public void OfferPackPurchaseDoneEvents(string inPackName, bool inHasGold, bool inHasStars, string inStoreId, float inPrice, int inGoldCount, int inStarCount)
    {
        PlayerPrefs.SetString(kLastPackPurchasedKey, inPackName);
        Send("offer_pack_purchase", Params("pack_name", inPackName, "product_id", inStoreId, "price", inPrice, "gold", inGoldCount, "stars", inStarCount), inPrice);
        RYApsalarEventsManager.SharedInstance().OfferPackPurchaseDoneEvents(inPackName, inHasGold, inHasStars, inPrice);
    }

    public void SubscriptionEvents(Analytics_Subscription inEvent, string inPackName)
    {
        Send("subscription", Params("status", inEvent.ToString(), "pack_name", inPackName), inEvent.ToString());
    }

    #endregion

    #region ADS AND SOCIAL

    public void Ads_Interaction(AdsType inAdsType, AdsDisplayArea inArea)
    {
        Send("ad_interaction", Params("ad_type", inAdsType.ToString(), "display_area", inArea.ToString()), inArea.ToString());
        // The second argument joins type and area with an underscore, built from the enum names.
        RYApsalarEventsManager.SharedInstance().Ads_Interaction(CurrentLevelName(), inAdsType + "_" + inArea);
    }

    public void FacebookShare(string inShareLocation)
    {
        Send("facebook_share", Params("location", inShareLocation), inShareLocation);
        RYApsalarEventsManager.SharedInstance().FacebookShare(inShareLocation, CurrentLevelName());
    }

    public void FacebookInvite()
    {
        Send("facebook_invite", null);
        RYApsalarEventsManager.SharedInstance().FacebookInvite(CurrentLevelName());
    }

    public void FacebookGiftSent()
    {
        Send("facebook_gift_sent", null);
        RYApsalarEventsManager.SharedInstance().FacebookGiftSent(CurrentLevelName());
    }

    #endregion

    #region USER STATUS FOR THE SERVER

    /// <summary>
    /// Checked from the highest tier down with strict comparisons: 3.0 gives "Minnows", 3.01
    /// "Dolphins", 10 "Dolphins", 300 "Whales", and zero or less "Non_Payer".
    /// </summary>
    string SpendSegment(float inTotalSpend)
    {
        if (inTotalSpend > kSuperWhaleSpend)
        {
            return "Super_Whales";
        }
        if (inTotalSpend > kWhaleSpend)
        {
            return "Whales";
        }
        if (inTotalSpend > kDolphinSpend)
        {
            return "Dolphins";
        }
        return inTotalSpend > 0f ? "Minnows" : "Non_Payer";
    }

    public string GetWhaleStatus()
    {
        return SpendSegment(RYUserConfigManager.SharedInstance().GetIAPCostStatus());
    }

    /// <summary>
    /// The spend segment the player is in once the purchase of that price counts.
    /// </summary>
    public string GetWhaleStatusForServer(float inPrice)
    {
        // Adds the new price to the recorded spend before segmenting: 8 already spent plus 4.99
        // gives 12.99, so "Whales".
        return SpendSegment(RYUserConfigManager.SharedInstance().GetIAPCostStatus() + inPrice);
    }

    public string GetPayerStatusForServer(float inPrice)
    {
        // A stored purchase count of zero means this purchase is the first, so the player is
        // labelled a new payer.
        return RYUserConfigManager.SharedInstance().GetIAPCount() == 0 ? "New_Payer" : "Repeat_Payer";
    }

    public string GetPayerFirstPurchaseForServer()
    {
        return RYUserConfigManager.SharedInstance().GetIAPCount() == 0 ? "yes" : "no";
    }

    public string GetLastLevelCompltdForServer()
    {
        // Uses the count without adding one, so it names the last level completed rather than the
        // one being played.
        return LevelName(RYUserConfigManager.SharedInstance().LevelProgress.Count);
    }

    public string GetInstallDateForServer()
    {
        // Padded to three digits, so 5 days since install becomes "005".
        return DaysSinceInstall().ToString("D3");
    }

    public string GetConversionStatus()
    {
        return RYUserConfigManager.SharedInstance().GetIAPCount() > 0 ? "converted" : "not_converted";
    }

    public string GetConfigValue()
    {
        int config = RYUserConfigManager.SharedInstance().GetABTestingConfig();
        // Zero or a negative config falls back to "config_default".
        return config > 0 ? "config_" + config : "config_default";
    }

    public string GetPackPurchased()
    {
        // Returns "none" until a purchase has stored a pack name.
        return PlayerPrefs.GetString(kLastPackPurchasedKey, "none");
    }

    public string GetEventType()
    {
        if (RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN)
        {
            return RYSpecialEventDetailManager.SharedInstance().GetDataFromParam(SpecialEventParam.eEventName).ToString();
        }
        return "normal";
    }

    public string GetUserSkillLevel(PlayerSkillLevel inSkillLevel)
    {
        // Any value other than the two named skill levels maps to the optimal label.
        switch (inSkillLevel)
        {
            case PlayerSkillLevel.eHighSkilledPlayer:
                return "high_skill_level";
            case PlayerSkillLevel.eLowSkilledPlayer:
                return "low_skill_level";
            default:
                return "optimal_skill_level";
        }
    }

    #endregion
}
