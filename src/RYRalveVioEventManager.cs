/*
 * Reports player data and game events to the RalveVio service and asks it for campaigns, all
 * through Post on the shared STEServerInterface. Report methods build a dictionary under
 * STEventKeys keys and post it without a callback. RequestCampaigns is the only method that passes
 * one. Its reply is unwrapped and given to ApplyCampaigns, which hands config sections, the churn
 * gift and special offers to other managers. mPendingChecks is the only state kept between calls:
 * it holds the campaign kinds whose request is still waiting for a reply.
 */
using System;
using System.Collections.Generic;
using Remy;
using RensaVo;

/// <summary>
/// The game's side of the RalveVio live-ops service, spoken through the RensaVo server interface: it reports the player
/// (user details, level ups, purchases, offers seen and bought) and asks for the personal campaigns meant for the player.
/// A campaign reply may hold the sections of the config "ralvevio_config" (custom_max_attempts, unlimited_lives, free_credit),
/// "special_offers" (campaign id to offer details) and "churn_gift"; each is handed to the part of the game that uses it.
/// </summary>
public class RYRalveVioEventManager
{
    #region VARIABLES

    private const string kRalveVioConfig = "ralvevio_config";
    private const string kSpecialOffersKey = "special_offers";
    private const string kChurnGiftKey = "churn_gift";
    /// <summary>
    /// Only these three reply sections are copied into the config. Apart from the churn gift and
    /// special offers, every other key in a reply is ignored.
    /// </summary>
    private static readonly string[] kConfigSections = { "custom_max_attempts", "unlimited_lives", "free_credit" };

    private static RYRalveVioEventManager mGlobalRef;

    /// <summary>
    /// Campaign kinds with a request in flight. A kind is added when its request is sent and
    /// removed when its reply callback runs.
    /// </summary>
    private readonly HashSet<string> mPendingChecks = new HashSet<string>();

    #endregion

    public static RYRalveVioEventManager SharedInstance()
    {
        if (mGlobalRef == null)
        {
            mGlobalRef = new RYRalveVioEventManager();
        }
        return mGlobalRef;
    }

    #region SENDING

    /// <summary>
    /// Every outgoing message goes through here. inCallback stays null for every sender except
    /// RequestCampaigns.
    /// </summary>
    void Post(eSTEMessageType inType, Dictionary<string, object> inMessage, Action<STEServerResponse> inCallback = null)
    {
        STEServerInterface.Instance.PostReqest(inType, inMessage, inCallback);
    }

    void SendDetails(Dictionary<string, object> inDetails)
    {
        Dictionary<string, object> message = new Dictionary<string, object>();
        message[STEventKeys.kEVENTKEY_USERDETAILS] = inDetails;
        // The Game Center id is added only when one is known, while the advertising id is always
        // sent.
        string gameCenterId = RYGameCenterManager.SharedInstance().GetGameCenterId();
        if (!string.IsNullOrEmpty(gameCenterId))
        {
            message[STEventKeys.kEVENTKEY_GCID] = gameCenterId;
        }
        message[STEventKeys.kEVENTKEY_IDFA] = RYUtilities.GetAdvertisementID();
        Post(eSTEMessageType.eUserDetails, message);
    }

    public void SendUserEvent()
    {
        RYUserConfigManager userConfig = RYUserConfigManager.SharedInstance();
        Dictionary<string, object> details = new Dictionary<string, object>();
        // Reports the level being played, one past the number of progress entries: with 12 entries
        // the service gets level 13.
        details["level"] = userConfig.LevelProgress.Count + 1;
        details["gold"] = userConfig.GetUserBalance(CurrencyType.eGoldBars);
        details["stars"] = userConfig.GetUserBalance(CurrencyType.eStars);
        details["payer_status"] = userConfig.GetPayerStatus();
        details["iap_count"] = userConfig.GetIAPCount();
        details["churn_type"] = userConfig.USER_CHURN_TYPE.ToString();
        SendDetails(details);
    }

    public void SendUserSkillUserEvent()
    {
        Dictionary<string, object> details = new Dictionary<string, object>();
        details["user_skill_level"] = RYAnalyticsEventManager.SharedInstance().GetUserSkillLevel(RYUserConfigManager.SharedInstance().USER_SKILL_LEVEL);
        SendDetails(details);
    }

    public void SendCustomUserDetail(string inKey, object inValue)
    {
        Dictionary<string, object> details = new Dictionary<string, object>();
        details[inKey] = inValue;
        SendDetails(details);
    }

    public void SendLevelUpEvent()
    {
        Dictionary<string, object> levelUp = new Dictionary<string, object>();
        levelUp[STEventKeys.kEVENTKEY_EVENT_NAME] = "level_up";
        levelUp[STEventKeys.kEVENTKEY_EVENT_TYPE] = (int)STEventType.eNumeric;
        // Sends LevelProgress.Count itself, whereas SendUserEvent and RequestCampaigns send Count
        // + 1.
        levelUp[STEventKeys.kEVENTKEY_EVENT_NUMERIC_VALUE] = RYUserConfigManager.SharedInstance().LevelProgress.Count;
        Dictionary<string, object> message = new Dictionary<string, object>();
        message[STEventKeys.kEVENTKEY_EVENTS] = new List<object> { levelUp };
        Post(eSTEMessageType.eEvents, message);
    }

    public void SendInAppEvent(string inProductName, string inProductId, float inPrice)
    {
        Dictionary<string, object> purchase = new Dictionary<string, object>();
        purchase[STEventKeys.kEVENTKEY_IAP_PRODUCT_NAME] = inProductName;
        purchase[STEventKeys.kEVENTKEY_IAP_PRODUCT_ID] = inProductId;
        purchase[STEventKeys.kEVENTKEY_IAP_PRODUCT_COST] = inPrice;
        // Each message carries exactly one purchase, with quantity 1.
        purchase[STEventKeys.kEVENTKEY_IAP_PRODUCT_QUANTITY] = 1;
        Dictionary<string, object> message = new Dictionary<string, object>();
        message[STEventKeys.kEVENTKEY_IAP_PURCHASES] = new List<object> { purchase };
        Post(eSTEMessageType.eInAppPurchases, message);
    }

    /// <summary>
    /// Uses the same message type and campaign key as RequestCampaigns, but its what value is
    /// "seen" or "purchased" rather than a campaign kind.
    /// </summary>
    void SendCampaignEvent(int inCampaignId, string inWhat)
    {
        Dictionary<string, object> campaign = new Dictionary<string, object>();
        campaign[STEventKeys.kEVENTKEY_CAMPAIN_ID] = inCampaignId;
        campaign[STEventKeys.kEVENT_CAMPAIN_WHAT] = inWhat;
        Dictionary<string, object> message = new Dictionary<string, object>();
        message[STEventKeys.kEVENTKEY_CAMPAIN] = campaign;
        Post(eSTEMessageType.eCampaigns, message);
    }

    public void OfferSeen(int inCampaignId)
    {
        SendCampaignEvent(inCampaignId, "seen");
    }

    public void OfferPurchased(int inCampaignId)
    {
        SendCampaignEvent(inCampaignId, "purchased");
    }

    /// <summary>
    /// Tells the service that this install now continues the game of the device inOldDeviceId.
    /// </summary>
    public void GameSyncFromDeviceID(string inOldDeviceId)
    {
        Dictionary<string, object> message = new Dictionary<string, object>();
        message[STEventKeys.kEVENTKEY_GAMESYNC_OLDID] = inOldDeviceId;
        Post(eSTEMessageType.eServerSync, message);
    }

    #endregion

    #region CAMPAIGNS

    public void CheckForUnlimitedLives()
    {
        RequestCampaigns("unlimited_lives");
    }

    public void CheckForCustomMaxAttempts()
    {
        RequestCampaigns("custom_max_attempts");
    }

    public void CheckForRalvevioFreeCredits()
    {
        RequestCampaigns("free_credit");
    }

    public void CheckForSpecialOffersEvent()
    {
        RequestCampaigns(kSpecialOffersKey);
    }

    public void CheckForEasyLevelOnIAP()
    {
        RequestCampaigns("easy_level_on_iap");
    }

    void RequestCampaigns(string inKind)
    {
        // HashSet.Add returns false when the kind is already pending. A second check of the same
        // kind made before the first reply is therefore dropped rather than sent again.
        if (!mPendingChecks.Add(inKind))
        {
            return;
        }
        Dictionary<string, object> campaign = new Dictionary<string, object>();
        campaign[STEventKeys.kEVENT_CAMPAIN_WHAT] = inKind;
        campaign["level"] = RYUserConfigManager.SharedInstance().LevelProgress.Count + 1;
        Dictionary<string, object> message = new Dictionary<string, object>();
        message[STEventKeys.kEVENTKEY_CAMPAIN] = campaign;
        Post(eSTEMessageType.eCampaigns, message, response =>
        {
            // The kind is removed first, so the next check of that kind can be sent even when this
            // reply failed or carries nothing.
            mPendingChecks.Remove(inKind);
            // reply is null when there is no response, the status is not Success, or m_data is not
            // a dictionary. In those cases nothing is applied.
            Dictionary<string, object> reply = response != null && response.m_status == eSTEResponseStatus.Success ? response.m_data as Dictionary<string, object> : null;
            // When the payload is wrapped in a data dictionary, that inner dictionary is used.
            // Otherwise the top-level dictionary is the payload.
            if (reply != null && reply.ContainsKey(STEServerConstants.kREQUESTKEY_DATA) && reply[STEServerConstants.kREQUESTKEY_DATA] is Dictionary<string, object>)
            {
                reply = reply[STEServerConstants.kREQUESTKEY_DATA] as Dictionary<string, object>;
            }
            if (reply != null)
            {
                // Every requested kind ends up here, so a reply to one check may also update
                // sections that belong to other kinds.
                ApplyCampaigns(reply);
            }
        });
    }

    void ApplyCampaigns(Dictionary<string, object> inReply)
    {
        // Each section present in the reply replaces the same key whole in the dictionary
        // GetConfigFile returns. The config is saved once after the loop, and only if at least one
        // section was written.
        Dictionary<string, object> config = RYConfigManager.SharedInstance().GetConfigFile(kRalveVioConfig);
        bool configChanged = false;
        for (int i = 0; i < kConfigSections.Length; i++)
        {
            // A missing section, or one whose value is not a dictionary, gives null and is
            // skipped.
            Dictionary<string, object> section = inReply.ContainsKey(kConfigSections[i]) ? inReply[kConfigSections[i]] as Dictionary<string, object> : null;
            if (section != null)
            {
                config[kConfigSections[i]] = section;
                configChanged = true;
            }
        }
        if (configChanged)
        {
            RYConfigUpdateManager.SharedInstance().SaveConfig(kRalveVioConfig, config);
        }

        Dictionary<string, object> churnGift = inReply.ContainsKey(kChurnGiftKey) ? inReply[kChurnGiftKey] as Dictionary<string, object> : null;
        if (churnGift != null)
        {
            // The gift is stored as received. RYRalvevioChurnConditionManager reads it back
            // through GetRalvevioChurnGiftDetails.
            RYUserConfigManager.SharedInstance().SetRalvevioChurnGiftDetails(churnGift);
        }

        Dictionary<string, object> offers = inReply.ContainsKey(kSpecialOffersKey) ? inReply[kSpecialOffersKey] as Dictionary<string, object> : null;
        if (offers != null)
        {
            // Each entry, with the campaign id as key and the offer details as value, is passed
            // whole to the special offer bundle, one call per campaign.
            foreach (KeyValuePair<string, object> offer in offers)
            {
                RYSpecialOfferManagerBundle.SharedInstance().UpdateDataBundleFromRalveVio(offer);
            }
        }
    }

    #endregion
}
