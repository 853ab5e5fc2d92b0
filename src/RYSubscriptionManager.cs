/*
 * Keeps one subscription pack's lifecycle in sync with server time and store receipts. The first
 * SharedInstance call hooks the dialogue-close event, strips the pack's chef and initializes.
 * Initialization runs at once when a server time is saved under "current_time_new"; otherwise it
 * waits until both the server-time and in-app-initialized events have fired. State is held in
 * private flags and a purchase time, and is mirrored to a saved dictionary whose keys include
 * pack_id, purchased_time, Exipre_time (DateTime ticks as strings), free_trial_expired and
 * is_expired. Callers poll SubscriptionTimerUpdate, which counts down from the purchase time and,
 * at zero, hands off to free-trial-over handling or an asynchronous receipt refresh. Matching
 * store receipts override locally computed times, and level-map popups and analytics follow each
 * state change.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Remy;
using Remy.UserInterface;

public class RYSubscriptionManager
{

    /// <summary>
    /// Lazily created by SharedInstance and never cleared here, so the event hooks and launch-time
    /// chef removal run only once per process.
    /// </summary>
    private static RYSubscriptionManager mGlobalRef;

    /// <summary>
    /// Set on initialization from an unexpired record, on purchase, on a valid renewal and on
    /// restore. Cleared on an expired refresh, a failed refresh or SubscriptionCleanUp.
    /// </summary>
    private bool m_isSubscriptionActive;
    /// <summary>
    /// Gates SubscriptionTimerUpdate. It is cleared the moment remaining time reaches zero, so the
    /// expiry handling starts only once per period. Each path that records a new period sets it
    /// again.
    /// </summary>
    private bool m_canUpdateTimer;
    /// <summary>
    /// Set by callers through IS_SUBCRIPTION_UI_ACTIVE. While true, every timer update pushes the
    /// formatted remaining time and free-trial-over refreshes the open subscription screen.
    /// </summary>
    private bool m_isSubUIActive;

    /// <summary>
    /// Null until initialization, purchase, restore or cleanup builds it. The timer and
    /// GetRemainingTimeHours check it, but several other members read CURRENT_SBCPTN_INFO without a
    /// check.
    /// </summary>
    private SubscriptionInfo m_currentSubscriptionInfo;

    /// <summary>
    /// Start of the running period. The timer adds FREE_TRIAL_DURATION or SUBSCRIPTN_DURATION, both
    /// in minutes, to it to get the end.
    /// </summary>
    private DateTime m_subPurchasedTime;
    /// <summary>
    /// Rebuilt from the ticks string under "current_time_new" each time it is needed, so it follows
    /// whatever that PlayerPrefs key last held.
    /// </summary>
    private DateTime m_currentServerTime;
    /// <summary>
    /// End of the current period as last computed by the timer.
    /// </summary>
    private DateTime m_targetInDateTime;

    /// <summary>
    /// Remaining time from the last timer update. GetFreeTrialEndDateInSeconds returns it, so its
    /// value is only as fresh as the last SubscriptionTimerUpdate call.
    /// </summary>
    private TimeSpan m_remainingTime;

    private TimeSpan m_temp_Remaining_Time;

    /// <summary>
    /// Scratch value used when SetSubscriptionFreeTrialOver moves the stored purchase time forward
    /// to the trial's end.
    /// </summary>
    private DateTime m_temp_TargetInDate_Time;

    /// <summary>
    /// While true, the timer counts against FREE_TRIAL_DURATION instead of SUBSCRIPTN_DURATION.
    /// </summary>
    private bool m_hasFreeTrial;
    /// <summary>
    /// Set when InitializeSubscriptionDetails runs with server time available. The two readiness
    /// callbacks check it so they start initialization only if it has not yet run.
    /// </summary>
    private bool m_isSubscriptnInitialised;
    /// <summary>
    /// One of the two readiness flags. It is also set directly when a server time is already saved
    /// at initialization.
    /// </summary>
    private bool m_isServerTimeUpdated;
    private bool m_isInappInitialised;
    /// <summary>
    /// One-shot flag set when a refresh finds a still-valid receipt. CanShowSubscriptnAutoRenewUI
    /// returns it and resets it, and CanShowSubscriptionExpiredUI also resets it.
    /// </summary>
    private bool m_isSubAutoRenewdForUI;
    private bool m_isTermsCondtnAccepted;
    /// <summary>
    /// Forwarded as the fromFreeTrialOver argument of the refresh started when the login dialogue
    /// closes.
    /// </summary>
    private bool m_isFromFreeTrial_simpleDialogue;

    /// <summary>
    /// The order of calls matters here: the chef is removed first, and initialization adds it back
    /// only when a server time is already known. A subscription whose state cannot yet be checked
    /// therefore grants no chef.
    /// </summary>
    public static RYSubscriptionManager SharedInstance()
    {
        if (mGlobalRef == null)
        {
            mGlobalRef = new RYSubscriptionManager();

            // Removing the handler before adding it keeps the handler from being registered twice.
            GameEventManager.Instance.EventOnSimpleDialogueClose -= mGlobalRef.OnSimpleDialogueClosed;
            GameEventManager.Instance.EventOnSimpleDialogueClose += mGlobalRef.OnSimpleDialogueClosed;

            mGlobalRef.RemoveChefOnLaunch();
            mGlobalRef.InitializeSubscriptionDetails();
        }
        return mGlobalRef;
    }

    public bool IS_SUBCRIPTION_ACTIVE
    {
        get { return m_isSubscriptionActive; }
    }

    public bool IS_SUBCRIPTION_UI_ACTIVE
    {
        get { return m_isSubUIActive; }
        set { m_isSubUIActive = value; }
    }

    public SubscriptionInfo CURRENT_SBCPTN_INFO
    {
        get
        {
            return m_currentSubscriptionInfo;
        }
    }

    public bool HAS_FREE_TRIAL
    {
        get
        {
            return m_hasFreeTrial;
        }
    }

    public bool IS_SUB_INITIALIZED
    {
        get
        {
            return m_isSubscriptnInitialised;
        }
    }

    public bool IS_TERMSCONDITIONS_ACEPTED
    {
        get
        {
            return m_isTermsCondtnAccepted;
        }
        set
        {
            m_isTermsCondtnAccepted = value;
        }
    }



    /// <summary>
    /// Only the subscription login alert starts a receipt refresh. Every other alert type is
    /// ignored.
    /// </summary>
    void OnSimpleDialogueClosed(int alertType)
    {
        SimpleAlertTypes popType = (SimpleAlertTypes)alertType;
        switch(popType)
        {

        case SimpleAlertTypes.eSubLoginScreen:
            CheckForAutoSubscriptionRenewal(false, m_isFromFreeTrial_simpleDialogue);
            break;
        }

    }

    /// <summary>
    /// Closing this dialogue comes back through OnSimpleDialogueClosed, which starts a receipt
    /// refresh with isAutoRenewd false.
    /// </summary>
    public void DisplaySubscriptionLoginDialogue()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict["alert_type"] = SimpleAlertTypes.eSubLoginScreen;
        dict["title"] = "sub_login_alert_header";
        dict["desc"] = "sub_login_alert_desc";

        RYUserInterfaceManager.SharedInstance().mSimpleDialogue.DisplaySimpleDialogue(dict);
    }

    /// <summary>
    /// Builds live state from the saved record. It checks the free trial against server time, lets
    /// a matching store receipt replace the saved times, saves the record back and activates the
    /// subscription. With no unexpired record, it tries to restore from store receipts instead.
    /// </summary>
    void InitializeSubscriptionDetails(bool isFromSync = false)
    {
        double freeTrial_endDate_InSec = 0;
        // With no saved server time, it hooks both readiness events and waits. If the flag was
        // already set by an earlier callback, it still proceeds below.
        if (PlayerPrefs.HasKey("current_time_new"))
        {
            m_isServerTimeUpdated = true;
        }
        else
        {
            GameEventManager.Instance.EventServerTimeUpdated -= ServerTimeUpdateCallback;
            GameEventManager.Instance.EventServerTimeUpdated += ServerTimeUpdateCallback;

            GameEventManager.Instance.EventInappInitialized -= InappInitialisationCallback;
            GameEventManager.Instance.EventInappInitialized += InappInitialisationCallback;
        }


        if (m_isServerTimeUpdated)
        {
            // Re-grants the chef that RemoveChefOnLaunch removed, before the saved record is read,
            // whenever a record exists.
            AddChefOnSubInitialisation();

            m_isSubscriptnInitialised = true;
            Dictionary<string, object> subscptn_Info = RYUserConfigManager.SharedInstance().GetSubscriptionInfo();
            // Only a record whose is_expired is false reactivates directly. A missing or expired
            // record falls through to the restore-from-store path.
            if (subscptn_Info != null && !(Convert.ToBoolean(subscptn_Info["is_expired"])))
            {
                Dictionary<string, object> detailInfo = RYConfigManager.SharedInstance().GetSubscriptionDetailInfoForID(Convert.ToInt32(subscptn_Info["pack_id"]));
                m_currentSubscriptionInfo = new SubscriptionInfo(detailInfo);

                DateTime subPurchaseTimeFromReciept = new DateTime(Convert.ToInt64(subscptn_Info["purchased_time"].ToString()));
                DateTime subExipreTimeFromReciept = new DateTime(Convert.ToInt64(subscptn_Info["Exipre_time"].ToString()));

                m_hasFreeTrial = false;
                // The trial is still running only if free_trial_expired is false, the pack was
                // never used before, and the purchase time plus FREE_TRIAL_DURATION minutes is
                // later than server time. Example: a purchase at 10:00 with a 120-minute trial,
                // checked at 11:30, leaves 1800 seconds, so the trial continues.
                if (!Convert.ToBoolean(subscptn_Info["free_trial_expired"]))
                {
                    if (!RYUserConfigManager.SharedInstance().IsPackUsedAlready(CURRENT_SBCPTN_INFO.PACK_ID))
                    {
                        if (CURRENT_SBCPTN_INFO.FREE_TRIAL_DURATION > 0)
                        {
                            m_currentServerTime = new DateTime(Convert.ToInt64(PlayerPrefs.GetString("current_time_new")));
                            double toatalSeconds = subPurchaseTimeFromReciept.AddMinutes(CURRENT_SBCPTN_INFO.FREE_TRIAL_DURATION).Subtract(m_currentServerTime).TotalSeconds;
                            if (toatalSeconds > 0)
                            {
                                m_hasFreeTrial = true;
                            }
                            else
                            {
                                // When the trial window has already passed, the trial duration
                                // value is forwarded to the receipt query below.
                                freeTrial_endDate_InSec = CURRENT_SBCPTN_INFO.FREE_TRIAL_DURATION;
                            }
                        }
                    }
                }
                // Outside a trial, the first receipt for the same product wins. If its purchase
                // date is more than one second after the saved one, a renewal is recorded and
                // counted in analytics. Both times are then taken from the receipt.
                if (!m_hasFreeTrial)
                {
                    List<AndroidInAppPurchaseReceipt> allPurchases = RYInAppManager.SharedInstance().GetValidSubscribedProductDataListAndroid("InitializeSubscriptionDetails", false,false,false, freeTrial_endDate_InSec);
                    for (int itr = allPurchases.Count, i = 0; i < itr; i++)
                    {
                        if (string.Equals(allPurchases[i].productID, CURRENT_SBCPTN_INFO.PRODUCT_ID))
                        {
                            DateTime storePurchaseTime = allPurchases[i].purchaseDate;
                            if (storePurchaseTime.Subtract(subPurchaseTimeFromReciept).TotalSeconds > 1)
                            {
                                RYInAppManager.SharedInstance().OnSubscriptionRenewalVerifyRecipt(CURRENT_SBCPTN_INFO.PRODUCT_ID, CURRENT_SBCPTN_INFO.PRODUCT_PRICE, CURRENT_SBCPTN_INFO.ANALYTICS_NAME);
                                SendInAppAnalyticslData();
                            }
                            subPurchaseTimeFromReciept = allPurchases[i].purchaseDate;
                            subExipreTimeFromReciept = allPurchases[i].subscriptionExpirationDate;
                            break;
                        }
                    }
                }

                RYUtilities.LogText(" ************* subPurchaseTimeFromReciept : " + subPurchaseTimeFromReciept);
                RYUtilities.LogText(" ************* subExipreTimeFromReciept : " + subExipreTimeFromReciept);

                // Writes the normalized record back: free_trial_expired is true unless a trial is
                // running, and is_expired is false.
                subscptn_Info["purchased_time"] = subPurchaseTimeFromReciept.Ticks.ToString();
                subscptn_Info["Exipre_time"] = subExipreTimeFromReciept.Ticks.ToString();
                subscptn_Info["free_trial_expired"] = !m_hasFreeTrial;
                subscptn_Info["is_expired"] = false;
                RYUserConfigManager.SharedInstance().SaveSubscriptionInfo(subscptn_Info);

                // SUBSCRIPTN_DURATION is overwritten with the receipt's span, so the timer counts
                // down to the receipt's expiry. For example, a 30-day span becomes 43200 minutes.
                SetSubscriptionDuration(subExipreTimeFromReciept, subPurchaseTimeFromReciept);
                m_subPurchasedTime = new DateTime(subPurchaseTimeFromReciept.Ticks);
                m_isSubscriptionActive = true;
                m_canUpdateTimer = true;

                GameEventManager.Instance.OnEventSubscriptionActivated(true);
            }
            else
            {   // This condition helps login from a new device where app delete achive the subscription details in backup
                // An expired record still supplies its pack details before the restore attempt.
                // That restore replaces them if any receipt exists.
                if (subscptn_Info != null)
                {
                    Dictionary<string, object> detailInfo = RYConfigManager.SharedInstance().GetSubscriptionDetailInfoForID(Convert.ToInt32(subscptn_Info["pack_id"]));
                    m_currentSubscriptionInfo = new SubscriptionInfo(detailInfo);
                }
                SetupSubscriptionFromPreviousDevice(null);
            }
        }
        else
        {
            // Without server time, only the pack details load. The subscription stays inactive
            // until the readiness callbacks run initialization again.
            Dictionary<string, object> subscptn_Info = RYUserConfigManager.SharedInstance().GetSubscriptionInfo();
            if (subscptn_Info != null && !(Convert.ToBoolean(subscptn_Info["is_expired"])))
            {
                Dictionary<string, object> detailInfo = RYConfigManager.SharedInstance().GetSubscriptionDetailInfoForID(Convert.ToInt32(subscptn_Info["pack_id"]));
                m_currentSubscriptionInfo = new SubscriptionInfo(detailInfo);
            }
        }
        // Fires on every path, including the one that is still waiting for server time.
        GameEventManager.Instance.OnEventSubscriptionInitialized();
    }

    /// <summary>
    /// Each readiness callback sets its own flag. Initialization starts only when the other flag is
    /// already set and it has not run yet, so whichever event arrives second starts it.
    /// </summary>
    void ServerTimeUpdateCallback()
    {
        m_isServerTimeUpdated = true;
        if (!m_isSubscriptnInitialised && m_isInappInitialised)
        {
            InitializeSubscriptionDetails();
        }
    }

    void InappInitialisationCallback()
    {
        m_isInappInitialised = true;
        if (!m_isSubscriptnInitialised && m_isServerTimeUpdated)
        {
            InitializeSubscriptionDetails();
        }
    }

    public void PrintLog()
    {
        RYUtilities.LogText("m_isServerTimeUpdated  : " + m_isServerTimeUpdated);
        RYUtilities.LogText("m_isInappInitialised   : " + m_isInappInitialised);

        RYUtilities.LogText("Can allow In Settings  : " + RYConfigManager.SharedInstance().CanAllowSubscriptionIconInSettings());
        RYUtilities.LogText("Can allow In Level Map : " + RYConfigManager.SharedInstance().CanShowSubscriptionIconInLevelMap());
    }

    /// <summary>
    /// Does nothing until server time is known. It re-runs the full initialization only if the
    /// synced record is unexpired and its Exipre_time is still after server time; otherwise the
    /// stale record is deleted. Initialization does not check m_isSubscriptnInitialised, so it runs
    /// again here.
    /// </summary>
    public void InitializeSubscriptionAfterSync()
    {
        if (m_isServerTimeUpdated)
        {
            Dictionary<string, object> subscptn_Info = RYUserConfigManager.SharedInstance().GetSubscriptionInfo();
            if (subscptn_Info != null && !(Convert.ToBoolean(subscptn_Info["is_expired"])))
            {
                m_currentServerTime = new DateTime(Convert.ToInt64(PlayerPrefs.GetString("current_time_new")));

                DateTime subExipreTimeFromReciept = new DateTime(Convert.ToInt64(subscptn_Info["Exipre_time"].ToString()));
                if (subExipreTimeFromReciept.Subtract(m_currentServerTime).TotalSeconds > 0)
                {
                    InitializeSubscriptionDetails(true);
                }
                else
                {
                    RYUserConfigManager.SharedInstance().DeleteSubscriptionInfo();
                }
            }
        }
    }

    /// <summary>
    /// Polled by callers. It returns early until server time, pack info, the timer flag and the
    /// saved time key are all present. Example: purchase at 10:00 with a 60-minute trial gives a
    /// target of 11:00, so at 10:45 it pushes 15 minutes. At 11:00 or later, it clears the timer
    /// flag and ends the trial.
    /// </summary>
    public void SubscriptionTimerUpdate()
    {
        if (!m_isServerTimeUpdated || CURRENT_SBCPTN_INFO == null || !m_canUpdateTimer || !PlayerPrefs.HasKey("current_time_new"))
        {
            return;
        }
        m_currentServerTime = new DateTime(Convert.ToInt64(PlayerPrefs.GetString("current_time_new")));
        if (m_hasFreeTrial)
        {
            m_targetInDateTime = m_subPurchasedTime.AddMinutes(CURRENT_SBCPTN_INFO.FREE_TRIAL_DURATION);
            m_remainingTime = m_targetInDateTime.Subtract(m_currentServerTime);

            if (m_remainingTime.TotalSeconds > 0)
            {
                if (IS_SUBCRIPTION_UI_ACTIVE)
                {
                    GameEventManager.Instance.OnSubscriptionTimerFull(RYUtilities.timeDisplaySubscriptionWithDHM(m_remainingTime));
                }
                    // The level-map countdown is pushed only during a free trial, and only while
                    // the current screen is the level map, whether or not the subscription UI is
                    // active.
                    if (RYUserInterfaceManager.SharedInstance () != null && RYUserInterfaceManager.SharedInstance ().CURRENT_UI != null){
                        if (RYUserInterfaceManager.SharedInstance ().CURRENT_UI.UI_STATE == UserInterfaceStates.LevelMap) {
                            GameEventManager.Instance.OnSubscriptionFreeTrialTimerLevelMap (RYUtilities.timeDisplayWithDHMS(m_remainingTime, true));
                        }
                    }
            }
            else
            {
                GameEventManager.Instance.OnSubscriptionTimerFull(RYLocalizationManager.SharedInstance().getLocalizedString("subscription_refresh"));
                // Cleared before the end-of-trial handling, so later polls do not start it again
                // while its asynchronous refresh is pending.
                m_canUpdateTimer = false;
                SetSubscriptionFreeTrialOver();
            }
        }
        else
        {
            m_targetInDateTime = m_subPurchasedTime.AddMinutes(CURRENT_SBCPTN_INFO.SUBSCRIPTN_DURATION);
            m_remainingTime = m_targetInDateTime.Subtract(m_currentServerTime);

            if (m_remainingTime.TotalSeconds > 0)
            {
                if (IS_SUBCRIPTION_UI_ACTIVE)
                {
                    GameEventManager.Instance.OnSubscriptionTimerFull(RYUtilities.timeDisplaySubscriptionWithDHM(m_remainingTime));
                }
            }
            else
            {
                GameEventManager.Instance.OnSubscriptionTimerFull(RYLocalizationManager.SharedInstance().getLocalizedString("subscription_refresh"));
                m_canUpdateTimer = false;

                // When the store still shows an expiry more than a second ahead, the refresh runs
                // with isAutoRenewd true. Otherwise it runs with the default false.
                if (!CheckIfPackHasAutoRenewl())
                {
                    CheckForAutoSubscriptionRenewal();
                }
                else
                {
                    CheckForAutoSubscriptionRenewal(true);
                }
            }
        }
    }

    /// <summary>
    /// Starts a new subscription from the pack index and server time. A trial applies only if the
    /// pack was never used and has a positive FREE_TRIAL_DURATION. A matching receipt then replaces
    /// both times, and the full record is saved before activation. Server time must already be
    /// saved, because the time key is read without a check.
    /// </summary>
    public void OnSubscriptionPurchased(int packIndex)
    {
        SetSubscriptionDetail(packIndex);
        Dictionary<string, object> subscptn_Info = new Dictionary<string, object>();
        subscptn_Info.Add("pack_id", CURRENT_SBCPTN_INFO.PACK_ID);
        DateTime subPurchaseTimeFromReciept = new DateTime(Convert.ToInt64(PlayerPrefs.GetString("current_time_new")));
        DateTime subExipreTimeFromReciept = subPurchaseTimeFromReciept.AddMinutes(CURRENT_SBCPTN_INFO.SUBSCRIPTN_DURATION);

        // Storing the purchase time as the last login time means GoldAwardCountForCurrentDay
        // returns zero for the rest of the purchase day.
        PlayerPrefs.SetString("subscription_last_login_time", subPurchaseTimeFromReciept.Ticks.ToString());
        m_hasFreeTrial = false;
        if (!RYUserConfigManager.SharedInstance().IsPackUsedAlready(CURRENT_SBCPTN_INFO.PACK_ID))
        {
            m_hasFreeTrial = CURRENT_SBCPTN_INFO.FREE_TRIAL_DURATION > 0;
            if (m_hasFreeTrial)
            {
                // With a trial, the expiry becomes the trial's end. SetSubscriptionDuration then
                // makes SUBSCRIPTN_DURATION equal to the trial length unless a receipt replaces
                // the times.
                subExipreTimeFromReciept = subPurchaseTimeFromReciept.AddMinutes(CURRENT_SBCPTN_INFO.FREE_TRIAL_DURATION);
            }
        }

        // Get actual expiration date from store in case of purchase
        List<AndroidInAppPurchaseReceipt> allPurchases = RYInAppManager.SharedInstance().GetValidSubscribedProductDataListAndroid("OnSubscriptionPurchased", true, false, false, 0, subPurchaseTimeFromReciept);
        // The first receipt with the same product ID replaces both the purchase time and the
        // expiry.
        for (int itr = allPurchases.Count, i = 0; i < itr; i++)
        {
            if (string.Equals(allPurchases[i].productID, CURRENT_SBCPTN_INFO.PRODUCT_ID))
            {
                subPurchaseTimeFromReciept = allPurchases[i].purchaseDate;
                subExipreTimeFromReciept = allPurchases[i].subscriptionExpirationDate;
                break;
            }
        }

        RYAnalyticsEventManager.SharedInstance().SubscriptionEvents(Analytics_Subscription.ePackPurchased, CURRENT_SBCPTN_INFO.ANALYTICS_NAME);
        // Both branches store the same purchased_time. They differ only in the analytics they
        // send.
        if (m_hasFreeTrial)
        {
            subscptn_Info.Add("purchased_time", subPurchaseTimeFromReciept.Ticks.ToString());
            RYAnalyticsEventManager.SharedInstance().SubscriptionEvents(Analytics_Subscription.eFreeTrialStarted, CURRENT_SBCPTN_INFO.ANALYTICS_NAME);
        }
        else
        {
            subscptn_Info.Add("purchased_time", subPurchaseTimeFromReciept.Ticks.ToString());

            RYAnalyticsEventManager.SharedInstance().OfferPackPurchaseDoneEvents(CURRENT_SBCPTN_INFO.ANALYTICS_NAME, CURRENT_SBCPTN_INFO.PRODUCT_ID, CURRENT_SBCPTN_INFO.PRODUCT_PRICE, 0, 0);
        }
        subscptn_Info.Add("Exipre_time", subExipreTimeFromReciept.Ticks.ToString());
        subscptn_Info.Add("free_trial_expired", !m_hasFreeTrial);
        subscptn_Info.Add("is_expired", false);
        // Starts as true when there is no trial, so the free-trial-over popup is never shown for a
        // paid start.
        subscptn_Info.Add("free_trial_expired_ui_shown", !m_hasFreeTrial);
        subscptn_Info.Add("product_id", CURRENT_SBCPTN_INFO.PRODUCT_ID);
        RYUserConfigManager.SharedInstance().SaveSubscriptionInfo(subscptn_Info);

        SetSubscriptionDuration(subExipreTimeFromReciept, subPurchaseTimeFromReciept);
        m_subPurchasedTime = new DateTime(subPurchaseTimeFromReciept.Ticks);
        m_isSubscriptionActive = true;
        m_canUpdateTimer = true;

        // This flag is 1 while a period is active. It is set to 0 only when a refresh finds no
        // valid receipt.
        PlayerPrefs.SetInt("subscription_pack_purchased", 1);
        RYUserConfigManager.SharedInstance().resetFreeButtonCountForScbscriptions();
        GameEventManager.Instance.OnEventSubscriptionActivated(true);
    }

    /// <summary>
    /// Builds pack info from the index. If the pack carries a chef, that chef is granted at the
    /// level after the player's current progress (LevelProgress.Count + 1).
    /// </summary>
    void SetSubscriptionDetail(int packIndex)
    {
        m_currentSubscriptionInfo = new SubscriptionInfo(packIndex);
        if (m_currentSubscriptionInfo != null && m_currentSubscriptionInfo.CHEF_AVAILABLE_TYPE != ChefType.eNone)
        {
            RYUserConfigManager.SharedInstance().SaveChefPurchasedLevel((int)m_currentSubscriptionInfo.CHEF_AVAILABLE_TYPE, RYUserConfigManager.SharedInstance().LevelProgress.Count + 1, "subscription", SpecialChefPurchaseLocation.eSubscription, true);
        }
    }

    /// <summary>
    /// Stores the span in minutes, which can be fractional. It writes into the shared pack info, so
    /// the timer and GetRemainingTimeHours see the new span.
    /// </summary>
    void SetSubscriptionDuration(DateTime subExipreTimeFromReciept, DateTime subPurchasedTimeFromReciept)
    {
        CURRENT_SBCPTN_INFO.SUBSCRIPTN_DURATION = subExipreTimeFromReciept.Subtract(subPurchasedTimeFromReciept).TotalMinutes;
    }

    /// <summary>
    /// True only when the first receipt for the current product expires more than one second after
    /// server time. If no receipt for the product is found, the result is false.
    /// </summary>
    bool CheckIfPackHasAutoRenewl()
    {
        bool isAutoRenewl = false;
        List<AndroidInAppPurchaseReceipt> allPurchases = RYInAppManager.SharedInstance().GetValidSubscribedProductDataListAndroid("CheckForAutoSubscriptionRenewa", false,false,true);
        for (int itr = allPurchases.Count, i = 0; i < itr; i++)
        {
            if (string.Equals(allPurchases[i].productID, CURRENT_SBCPTN_INFO.PRODUCT_ID))
            {
                DateTime exipire_time = allPurchases[i].subscriptionExpirationDate;

                if (exipire_time.Subtract(new DateTime(Convert.ToInt64(PlayerPrefs.GetString("current_time_new")))).TotalSeconds > 1)
                {
                    isAutoRenewl = true;
                }
                break;
            }
        }
        return isAutoRenewl;
    }

    /// <summary>
    /// Asks RYInAppManager to refresh receipts, then handles the result in its callback. On failure
    /// it only marks the subscription inactive and leaves the saved record unchanged. On success it
    /// looks for a receipt that is still valid, marks the pack as used, and either starts a new
    /// period or marks the record expired.
    /// </summary>
    void CheckForAutoSubscriptionRenewal(bool isAutoRenewd = false, bool fromFreeTrialOver = false)
    {
        RYInAppManager.SharedInstance().RefreshReciepts(isAutoRenewd, (results) =>
            {
                if (results)
                {
                    // Default times come from server time plus SUBSCRIPTN_DURATION. Only a valid
                    // receipt replaces them before they are saved.
                    DateTime subPurchaseTimeFromReciept = new DateTime(Convert.ToInt64(PlayerPrefs.GetString("current_time_new")));
                    DateTime subExipreTimeFromReciept = subPurchaseTimeFromReciept.AddMinutes(CURRENT_SBCPTN_INFO.SUBSCRIPTN_DURATION);

                    // Get actual expiration date from store in case of purchase
                    List<AndroidInAppPurchaseReceipt> allPurchases = RYInAppManager.SharedInstance().GetValidSubscribedProductDataListAndroid("CheckForAutoSubscriptionRenewa : ", false,false, fromFreeTrialOver);
                    int allPurchasesCount = allPurchases.Count;
                    bool isValidPurchase = false;
                    for (int itr = allPurchasesCount, i = 0; i < itr; i++)
                    {
                        if (string.Equals(allPurchases[i].productID, CURRENT_SBCPTN_INFO.PRODUCT_ID))
                        {
                            subExipreTimeFromReciept = allPurchases[i].subscriptionExpirationDate;
                            // A receipt counts as valid only if it expires more than one second
                            // after server time. The loop stops at the first receipt for the
                            // product either way.
                            if (subExipreTimeFromReciept.Subtract(new DateTime(Convert.ToInt64(PlayerPrefs.GetString("current_time_new")))).TotalSeconds > 1)
                            {
                                subPurchaseTimeFromReciept = allPurchases[i].purchaseDate;
                                subExipreTimeFromReciept = allPurchases[i].subscriptionExpirationDate;
                                isValidPurchase = true;
                                m_isSubAutoRenewdForUI = true;
                            }
                            break;
                        }
                    }
                    // Runs on every successful refresh, so IsPackUsedAlready blocks any later free
                    // trial for this pack.
                    RYUserConfigManager.SharedInstance().SaveForReusedPack(CURRENT_SBCPTN_INFO.PACK_ID);

                    Dictionary<string, object> subscptn_Info = RYUserConfigManager.SharedInstance().GetSubscriptionInfo();
                    if (subscptn_Info != null)
                    {
                        subscptn_Info["free_trial_expired"] = true;
                        m_hasFreeTrial = false;
                        if (isValidPurchase)
                        {
                            // A purchase date more than one second after the saved one means the
                            // store started a new period, so it is verified and counted as a
                            // purchase.
                            DateTime oldPurchasedTime = new DateTime(Convert.ToInt64(subscptn_Info["purchased_time"].ToString()));
                            if (subPurchaseTimeFromReciept.Subtract(oldPurchasedTime).TotalSeconds > 1)
                            {
                                RYInAppManager.SharedInstance().OnSubscriptionRenewalVerifyRecipt(CURRENT_SBCPTN_INFO.PRODUCT_ID, CURRENT_SBCPTN_INFO.PRODUCT_PRICE, CURRENT_SBCPTN_INFO.ANALYTICS_NAME);
                                SendInAppAnalyticslData();
                            }
                            subscptn_Info["is_expired"] = false;
                            subscptn_Info["purchased_time"] = subPurchaseTimeFromReciept.Ticks.ToString();
                            subscptn_Info["Exipre_time"] = subExipreTimeFromReciept.Ticks.ToString();
                            RYUserConfigManager.SharedInstance().SaveSubscriptionInfo(subscptn_Info);

                            SetSubscriptionDuration(subExipreTimeFromReciept, subPurchaseTimeFromReciept);
                            m_canUpdateTimer = true;

                            m_subPurchasedTime = new DateTime(subPurchaseTimeFromReciept.Ticks);
                            m_isSubscriptionActive = true;
                            // The popup is skipped only when both flags are true. That is the
                            // free-trial-over path, which has already shown its own popup.
                            if (!isAutoRenewd || !fromFreeTrialOver)
                            {
                                ShowSubscriptionInfoUILevelMap(SubscriptionUIDisplayType.eAutoRenewd);
                            }
                            PlayerPrefs.SetInt("subscription_pack_purchased", 1);
                        }
                        else
                        {
                            // Only the expired flag is saved here. Deleting the record and
                            // removing the chef happen later, when CanShowSubscriptionExpiredUI is
                            // checked for the popup.
                            subscptn_Info["is_expired"] = true;
                            RYUserConfigManager.SharedInstance().SaveSubscriptionInfo(subscptn_Info);

                            m_canUpdateTimer = false;
                            m_isSubscriptionActive = false;
                            PlayerPrefs.SetInt("subscription_pack_purchased", 0);
                            GameEventManager.Instance.OnEventSubscriptionActivated(false);
                            if (!isAutoRenewd || !fromFreeTrialOver)
                            {
                                ShowSubscriptionInfoUILevelMap(SubscriptionUIDisplayType.eActualDurationOver);
                            }
                        }
                    }
                }
                else
                {
                    // A failed refresh marks the subscription inactive without saving anything, so
                    // the next initialization will still see the old record.
                    m_canUpdateTimer = false;
                    m_isSubscriptionActive = false;
                }
            }
        );
    }

    /// <summary>
    /// Restores from the first receipt in the list returned by RYInAppManager. It grants the pack's
    /// chef, updates or creates the saved record, and activates the subscription. With no receipts,
    /// only m_hasFreeTrial changes, and the handler, if given, receives false.
    /// </summary>
    public void SetupSubscriptionFromPreviousDevice(Action<bool> completionHandler = null)
    {
        List<AndroidInAppPurchaseReceipt> allPurchases = RYInAppManager.SharedInstance().GetValidSubscribedProductDataListAndroid("SetupSubscriptionFromPreviousDevice",false,true,false);
        m_hasFreeTrial = RYInAppManager.SharedInstance().RestoredFreeTrial();

        if (allPurchases.Count > 0)
        {
            DateTime subPurchaseTimeFromReciept = allPurchases[0].purchaseDate;
            DateTime subExipreTimeFromReciept = allPurchases[0].subscriptionExpirationDate;
            string productID = allPurchases[0].productID;

            // The pack is looked up by the receipt's product ID, replacing any pack details loaded
            // from an expired record.
            m_currentSubscriptionInfo = new SubscriptionInfo(productID);
            if (m_currentSubscriptionInfo != null && m_currentSubscriptionInfo.CHEF_AVAILABLE_TYPE != ChefType.eNone)
            {
                RYUserConfigManager.SharedInstance().SaveChefPurchasedLevel((int)m_currentSubscriptionInfo.CHEF_AVAILABLE_TYPE, RYUserConfigManager.SharedInstance().LevelProgress.Count + 1, "subscription", SpecialChefPurchaseLocation.eSubscription, true);
            }

            Dictionary<string, object> subscptn_Info = RYUserConfigManager.SharedInstance().GetSubscriptionInfo();
            // Updates an existing record in place, so any keys not written below keep their old
            // values.
            if (subscptn_Info != null)
            {
                subscptn_Info["pack_id"] = CURRENT_SBCPTN_INFO.PACK_ID;
                subscptn_Info["purchased_time"] = subPurchaseTimeFromReciept.Ticks.ToString();
                subscptn_Info["Exipre_time"] = subExipreTimeFromReciept.Ticks.ToString();
                subscptn_Info["free_trial_expired"] = !m_hasFreeTrial;
                subscptn_Info["free_trial_expired_ui_shown"] = !m_hasFreeTrial;
                subscptn_Info["is_expired"] = false;
                subscptn_Info["product_id"] = CURRENT_SBCPTN_INFO.PRODUCT_ID;
                RYUserConfigManager.SharedInstance().SaveSubscriptionInfo(subscptn_Info);
            }
            else
            {
                subscptn_Info = new Dictionary<string, object>();
                subscptn_Info.Add("pack_id", CURRENT_SBCPTN_INFO.PACK_ID);
                subscptn_Info.Add("purchased_time", subPurchaseTimeFromReciept.Ticks.ToString());
                subscptn_Info.Add("Exipre_time", subExipreTimeFromReciept.Ticks.ToString());
                subscptn_Info.Add("free_trial_expired", !m_hasFreeTrial);
                subscptn_Info.Add("free_trial_expired_ui_shown", !m_hasFreeTrial);
                subscptn_Info.Add("is_expired", false);
                subscptn_Info.Add("product_id", CURRENT_SBCPTN_INFO.PRODUCT_ID);
                RYUserConfigManager.SharedInstance().SaveSubscriptionInfo(subscptn_Info);
            }

            SetSubscriptionDuration(subExipreTimeFromReciept, subPurchaseTimeFromReciept);
            m_subPurchasedTime = new DateTime(subPurchaseTimeFromReciept.Ticks);
            m_isSubscriptionActive = true;
            m_canUpdateTimer = true;

            PlayerPrefs.SetInt("subscription_pack_purchased", 1);
            GameEventManager.Instance.OnEventSubscriptionActivated(true);
            if (completionHandler != null)
            {
                completionHandler(true);
            }
        }
        else
        {
            if (completionHandler != null)
            {
                completionHandler(false);
            }
        }
    }

    /// <summary>
    /// Ends the trial. If the pack is unused and the trial is not yet marked over, the stored
    /// purchase time moves forward by the trial length, so the paid period counts from the trial's
    /// end. For example, 10:00 with a 60-minute trial becomes 11:00. It then marks the trial
    /// expired and checks the store.
    /// </summary>
    public void SetSubscriptionFreeTrialOver()
    {
        Dictionary<string, object> subscptn_Info = RYUserConfigManager.SharedInstance().GetSubscriptionInfo();
        if (subscptn_Info != null)
        {
            if (!RYUserConfigManager.SharedInstance().IsPackUsedAlready(CURRENT_SBCPTN_INFO.PACK_ID))
            {
                if (!(Convert.ToBoolean(subscptn_Info["free_trial_expired"])))
                {
                    if (CURRENT_SBCPTN_INFO.FREE_TRIAL_DURATION > 0)
                    {
                        m_temp_TargetInDate_Time = new DateTime(Convert.ToInt64(subscptn_Info["purchased_time"].ToString()));
                        m_temp_TargetInDate_Time = m_temp_TargetInDate_Time.AddMinutes(CURRENT_SBCPTN_INFO.FREE_TRIAL_DURATION);
                        subscptn_Info["purchased_time"] = m_temp_TargetInDate_Time.Ticks.ToString();
                        m_subPurchasedTime = new DateTime(m_temp_TargetInDate_Time.Ticks);
                    }
                }
            }
            subscptn_Info["free_trial_expired"] = true;
            m_hasFreeTrial = false;

            RYUserConfigManager.SharedInstance().SaveSubscriptionInfo(subscptn_Info);

            // Any exception while finding or updating the subscription screen is caught, so a
            // different current screen does not stop the rest of the handling.
            if (IS_SUBCRIPTION_UI_ACTIVE)
            {
                try{
                    RYUIScreenSubscriptionAll subScreen = RYUserInterfaceManager.SharedInstance().CURRENT_UI.GetComponent<RYUIScreenSubscriptionAll>();
                    subScreen.SetSubActiveUIElements();
                }
                catch{

                }
            }

            // When the store still reports a future expiry, the free-trial-over popup and a
            // purchase event are sent first. The refresh then runs with both flags true, which
            // suppresses its own popup.
            if (!CheckIfPackHasAutoRenewl())
            {
                CheckForAutoSubscriptionRenewal(false, true);
            }
            else
            {
                ShowSubscriptionInfoUILevelMap(SubscriptionUIDisplayType.eFreeTrialOver);
                RYAnalyticsEventManager.SharedInstance().OfferPackPurchaseDoneEvents(CURRENT_SBCPTN_INFO.ANALYTICS_NAME, CURRENT_SBCPTN_INFO.PRODUCT_ID, CURRENT_SBCPTN_INFO.PRODUCT_PRICE, 0, 0);
                CheckForAutoSubscriptionRenewal(true, true);
            }
        }
        // Sent even when no saved record exists.
        GameEventManager.Instance.OnSubscriptionFreeTrialTimerFinished();
    }

    /// <summary>
    /// Shows a popup only when a level map exists in the UI hierarchy and is not running its
    /// pre-pointer step. Each case first calls a Can check that has side effects: it saves a shown
    /// flag, clears the one-shot flag, or deletes the expired record.
    /// </summary>
    void ShowSubscriptionInfoUILevelMap(SubscriptionUIDisplayType subType)
    {
        if (RYUserInterfaceManager.SharedInstance() != null)
        {
            RYUserInterface ryUI = RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(UserInterfaceStates.LevelMap);
            if (ryUI != null)
            {
                RYLevelMapScreen levelmapScreen = ryUI.GetComponent<RYLevelMapScreen>();
                if (!levelmapScreen.IsPrePointerExecuting())
                {
                    switch (subType)
                    {
                        case SubscriptionUIDisplayType.eFreeTrialOver:
                            if (CanShowFreeTrialExpiredUI())
                            {
                                RYAnalyticsEventManager.SharedInstance().SubscriptionEvents(Analytics_Subscription.eFreeTrialExpired, CURRENT_SBCPTN_INFO.ANALYTICS_NAME);
                                levelmapScreen.DisplayFreeTrialOverUI();
                            }
                            break;

                        case SubscriptionUIDisplayType.eActualDurationOver:
                            if (CanShowSubscriptionExpiredUI())
                            {
                                RYAnalyticsEventManager.SharedInstance().SubscriptionEvents(Analytics_Subscription.ePackExpired, CURRENT_SBCPTN_INFO.ANALYTICS_NAME);
                                levelmapScreen.DisplaySubExpiredUI();
                            }
                            break;

                        case SubscriptionUIDisplayType.eAutoRenewd:
                            if (CanShowSubscriptnAutoRenewUI())
                            {
                                RYAnalyticsEventManager.SharedInstance().SubscriptionEvents(Analytics_Subscription.ePackRenewd, CURRENT_SBCPTN_INFO.ANALYTICS_NAME);
                                levelmapScreen.DisplayAutorenewdUI();
                            }
                            break;
                    }
                }
            }
        }

    }

    /// <summary>
    /// The explicit 3 leaves the value 2 unused: eFreeTrialOver is 0 and eActualDurationOver is 1.
    /// </summary>
    enum SubscriptionUIDisplayType
    {
        eFreeTrialOver,
        eActualDurationOver,
        eAutoRenewd = 3
    }

    /// <summary>
    /// Removes the saved pack's chef regardless of is_expired. AddChefOnSubInitialisation adds it
    /// back once server time is known.
    /// </summary>
    public void RemoveChefOnLaunch()
    {
        Dictionary<string, object> subscptn_Info = RYUserConfigManager.SharedInstance().GetSubscriptionInfo();
        if (subscptn_Info != null)
        {
            Dictionary<string, object> detailInfo = RYConfigManager.SharedInstance().GetSubscriptionDetailInfoForID(Convert.ToInt32(subscptn_Info["pack_id"]));
            SubscriptionInfo currentSubscriptionInfo = new SubscriptionInfo(detailInfo);
            if (currentSubscriptionInfo != null)
            {
                RYUserConfigManager.SharedInstance().RemoveSubscriptionChef((int)currentSubscriptionInfo.CHEF_AVAILABLE_TYPE);
            }
        }
    }

    /// <summary>
    /// Grants the chef of the saved pack at the level after current progress. It skips packs with
    /// no detail entry and packs whose chef type is eNone.
    /// </summary>
    public void AddChefOnSubInitialisation()
    {
        Dictionary<string, object> subscptn_Info = RYUserConfigManager.SharedInstance().GetSubscriptionInfo();
        if (subscptn_Info != null)
        {
            Dictionary<string, object> detailInfo = RYConfigManager.SharedInstance().GetSubscriptionDetailInfoForID(Convert.ToInt32(subscptn_Info["pack_id"]));
            if (detailInfo != null)
            {
                SubscriptionInfo currentSubscriptionInfo = new SubscriptionInfo(detailInfo);
                if (currentSubscriptionInfo != null && currentSubscriptionInfo.CHEF_AVAILABLE_TYPE != ChefType.eNone)
                {
                    RYUserConfigManager.SharedInstance().SaveChefPurchasedLevel((int)currentSubscriptionInfo.CHEF_AVAILABLE_TYPE, RYUserConfigManager.SharedInstance().LevelProgress.Count + 1, "subscription", SpecialChefPurchaseLocation.eSubscription, false);
                }
            }
        }
    }

    /// <summary>
    /// Returns true once per expired record. The same call runs SubscriptionCleanUp, which deletes
    /// the record, so the next call finds nothing and returns false.
    /// </summary>
    public bool CanShowSubscriptionExpiredUI()
    {
        bool result = false;
        Dictionary<string, object> subscptn_Info = RYUserConfigManager.SharedInstance().GetSubscriptionInfo();
        if (subscptn_Info != null && subscptn_Info.ContainsKey("is_expired") && Convert.ToBoolean(subscptn_Info["is_expired"]))
        {
            result = true;
            m_isSubAutoRenewdForUI = false;
            SubscriptionCleanUp(Convert.ToInt32(subscptn_Info["pack_id"]));
        }
        return result;
    }

    public bool CanShowFreeTrialExpiredUI()
    {
        bool result = false;
        Dictionary<string, object> subscptn_Info = RYUserConfigManager.SharedInstance().GetSubscriptionInfo();
        // A record that lacks the shown key counts as not yet shown. The key is then added, so the
        // popup is allowed only once.
        if (subscptn_Info != null && subscptn_Info.ContainsKey("free_trial_expired") && Convert.ToBoolean(subscptn_Info["free_trial_expired"]))
        {
            if (subscptn_Info.ContainsKey("free_trial_expired_ui_shown"))
            {
                if (!(Convert.ToBoolean(subscptn_Info["free_trial_expired_ui_shown"])))
                {
                    subscptn_Info["free_trial_expired_ui_shown"] = true;
                    result = true;
                    RYUserConfigManager.SharedInstance().SaveSubscriptionInfo(subscptn_Info);
                }
            }
            else
            {
                subscptn_Info.Add("free_trial_expired_ui_shown", true);
                result = true;
                RYUserConfigManager.SharedInstance().SaveSubscriptionInfo(subscptn_Info);
            }
        }
        return result;
    }

    /// <summary>
    /// Reading the value resets it, so each renewal allows only one popup.
    /// </summary>
    public bool CanShowSubscriptnAutoRenewUI()
    {
        bool result = m_isSubAutoRenewdForUI;
        m_isSubAutoRenewdForUI = false;
        return result;
    }

    /// <summary>
    /// Awards DIALY_EXTRA_GOLD at most once per calendar day by comparing short date strings of the
    /// saved time and the server time. Example: a last login at 23:50 and a check at 00:10 the next
    /// day give different dates, so gold is awarded. A missing last-login key gives zero this time
    /// but the key is set.
    /// </summary>
    public int GoldAwardCountForCurrentDay()
    {
        int goldToAward = 0;
        if (IS_SUB_INITIALIZED && IS_SUBCRIPTION_ACTIVE)
        {
            DateTime currentTime = new DateTime(Convert.ToInt64(PlayerPrefs.GetString("current_time_new")));     //If user is reinstall the app, he wont be able to collect sub PRO reward until next day

            if (m_currentSubscriptionInfo != null && m_currentSubscriptionInfo.DIALY_EXTRA_GOLD > 0 && PlayerPrefs.HasKey("subscription_last_login_time"))
            {
                goldToAward = m_currentSubscriptionInfo.DIALY_EXTRA_GOLD;
            }
            if (goldToAward > 0 && PlayerPrefs.HasKey("subscription_last_login_time"))
            {
                DateTime last_time = new DateTime(Convert.ToInt64(PlayerPrefs.GetString("subscription_last_login_time")));
                if (string.Equals((currentTime.ToShortDateString()), (last_time.ToShortDateString())))
                {
                    goldToAward = 0;
                }
            }
            // Updated on every call while the subscription is active, including calls that award
            // nothing.
            PlayerPrefs.SetString("subscription_last_login_time", currentTime.Ticks.ToString());
        }
        return goldToAward;
    }

    /// <summary>
    /// Converts SUBSCRIPTN_DURATION from minutes to hours, rounding up: 90 minutes gives 2.
    /// </summary>
    public int GetRemainingTimeHours()
    {
        int hour = 0;
        if (CURRENT_SBCPTN_INFO != null)
        {
            hour = Mathf.CeilToInt((float)CURRENT_SBCPTN_INFO.SUBSCRIPTN_DURATION / 60f);
        }
        return hour;
    }

    /// <summary>
    /// Returns the trial seconds left as of the last timer update, or 0 when no trial is running.
    /// </summary>
    public double GetFreeTrialEndDateInSeconds()
    {
        double freeTrial_endDate_InSec = 0;
        if (m_hasFreeTrial)
        {
            freeTrial_endDate_InSec = m_remainingTime.TotalSeconds;
        }
        return freeTrial_endDate_InSec;
    }

    /// <summary>
    /// Marks the subscription inactive and stops the timer. If no pack is loaded it loads one from
    /// packId, then removes that pack's chef and deletes the saved record.
    /// </summary>
    public void SubscriptionCleanUp(int packId)
    {
        RYUtilities.LogText(" ^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^ SubscriptionCleanUp ^^^^^^^^^^^^^^^^^^^^^^^^^^^^^");
        m_canUpdateTimer = false;
        m_isSubscriptionActive = false;

        if (CURRENT_SBCPTN_INFO == null)
        {
            Dictionary<string, object> detailInfo = RYConfigManager.SharedInstance().GetSubscriptionDetailInfoForID(packId);
            m_currentSubscriptionInfo = new SubscriptionInfo(detailInfo);
        }
        RYUserConfigManager.SharedInstance().RemoveSubscriptionChef((int)CURRENT_SBCPTN_INFO.CHEF_AVAILABLE_TYPE);
        RYUserConfigManager.SharedInstance().DeleteSubscriptionInfo();
    }

    /// <summary>
    /// Both entries default to DateTime's default value. They are replaced only by the first
    /// receipt that matches the current product.
    /// </summary>
    public Dictionary<string, DateTime> GetSubCancelationDate()
    {
        Dictionary<string, DateTime> dateInfo = new Dictionary<string, DateTime>();
        dateInfo.Add("expireDate", new DateTime());
        dateInfo.Add("cancelationDate", new DateTime());
        List<AndroidInAppPurchaseReceipt> allPurchases = RYInAppManager.SharedInstance().GetValidSubscribedProductDataListAndroid("GetSubCancelationDate",false,false,false);
        for (int itr = allPurchases.Count, i = 0; i < itr; i++)
        {
            if (string.Equals(allPurchases[i].productID, CURRENT_SBCPTN_INFO.PRODUCT_ID))
            {
                dateInfo["expireDate"] = allPurchases[i].subscriptionExpirationDate;
                dateInfo["cancelationDate"] = allPurchases[i].cancellationDate;
                break;
            }
        }

        return dateInfo;
    }

    public List<object> GetSubscriptionTermsAndCondition()
    {
        return RYConfigManager.SharedInstance().GetSubscriptionTandC();
    }

    /// <summary>
    /// Records a renewal as a purchase: it raises the saved purchase count and total cost, adds the
    /// price to the user's total spend, sends both purchase events and sets IN_APP_PURCHASE.
    /// </summary>
    void SendInAppAnalyticslData()
    {

        int count = PlayerPrefs.GetInt("Apsalar_IAP_Count", 0);
        count++;
        PlayerPrefs.SetInt("Apsalar_IAP_Count", count);
        float totalSpend = CURRENT_SBCPTN_INFO.PRODUCT_PRICE;

        totalSpend += PlayerPrefs.GetFloat("Apsalar_IAP_Total_Cost", 0);
        PlayerPrefs.SetFloat("Apsalar_IAP_Total_Cost", totalSpend);

        updateSpend(CURRENT_SBCPTN_INFO.PRODUCT_PRICE);

        RYRalveVioEventManager.SharedInstance().SendInAppEvent(CURRENT_SBCPTN_INFO.ANALYTICS_NAME, CURRENT_SBCPTN_INFO.PRODUCT_ID, CURRENT_SBCPTN_INFO.PRODUCT_PRICE);
        RYAnalyticsEventManager.SharedInstance().OfferPackPurchaseDoneEvents(CURRENT_SBCPTN_INFO.ANALYTICS_NAME, CURRENT_SBCPTN_INFO.PRODUCT_ID, CURRENT_SBCPTN_INFO.PRODUCT_PRICE, 0, 0);
        RYUserConfigManager.SharedInstance().IN_APP_PURCHASE = true;

    }

    /// <summary>
    /// Adds the amount to the running total kept by RYUserConfigManager.
    /// </summary>
    void updateSpend(float val)
    {
        float totalSpend = RYUserConfigManager.SharedInstance().getTotalSpendByUser();
        totalSpend += val;
        RYUserConfigManager.SharedInstance().setTotalSpendByUser(totalSpend);
    }


}
