using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Refer-a-friend: the player's invite link, and the rewards waiting to be claimed: one for installing through a friend's
/// link (attribution media source af_app_invites) and one per friend who installed through the player's link.
/// Amounts come from the config "referral_config" (install_reward, referral_reward), else the defaults here.
/// </summary>
public class RYReferralLinkManager
{
    #region VARIABLES

    private const string kReferralConfig = "referral_config";
    private const string kReferralLinkBase = "https://fantasticchefs.onelink.me/invite";
    private const string kReferralMediaSource = "af_app_invites";
    private const string kReferralLinkKey = "referral_link";
    private const string kInstallRewardClaimedKey = "referral_install_reward_claimed";
    private const string kPendingReferralsKey = "referral_pending_count";
    private const int kDefaultInstallReward = 10;
    private const int kDefaultReferralReward = 10;

    private static RYReferralLinkManager mGlobalRef;

    private int mInstallReward;
    private int mReferralReward;

    #endregion

    public static RYReferralLinkManager SharedInstance()
    {
        if (mGlobalRef == null)
        {
            mGlobalRef = new RYReferralLinkManager();
        }
        return mGlobalRef;
    }

    public int GET_INSTALL_REWARD
    {
        get { return mInstallReward; }
    }

    public int GET_REFERRAL_REWARD
    {
        get { return mReferralReward; }
    }

    int GetConfigValue(string inKey, int inDefault)
    {
        Dictionary<string, object> config = RYConfigManager.SharedInstance().GetConfigFile(kReferralConfig);
        return config.ContainsKey(inKey) ? Convert.ToInt32(config[inKey]) : inDefault;
    }

    /// <summary>
    /// Makes (once) and keeps the player's invite link; inCallback gets the link.
    /// </summary>
    public void InitializeReferralLink(Action<string> inCallback)
    {
        string link = PlayerPrefs.GetString(kReferralLinkKey, string.Empty);
        if (string.IsNullOrEmpty(link))
        {
            link = kReferralLinkBase + "?pid=" + kReferralMediaSource + "&af_sub1=" + Uri.EscapeDataString(RYUtilities.GetDeviceIdentifier());
            PlayerPrefs.SetString(kReferralLinkKey, link);
        }
        if (inCallback != null)
        {
            inCallback(link);
        }
    }

    /// <summary>
    /// Works out the rewards waiting to be claimed; inCallback gets whether any is waiting.
    /// </summary>
    public void FetchCreditRewards(Action<bool> inCallback)
    {
        bool installedByReferral = RYUserConfigManager.SharedInstance().GetUserAttributionStatus() == kReferralMediaSource;
        mInstallReward = installedByReferral && PlayerPrefs.GetInt(kInstallRewardClaimedKey, 0) == 0 ? GetConfigValue("install_reward", kDefaultInstallReward) : 0;
        mReferralReward = PlayerPrefs.GetInt(kPendingReferralsKey, 0) * GetConfigValue("referral_reward", kDefaultReferralReward);
        if (inCallback != null)
        {
            inCallback(mInstallReward > 0 || mReferralReward > 0);
        }
    }

    /// <summary>
    /// The waiting rewards have been credited: none is waiting any more.
    /// </summary>
    public void ClaimCreditRewards()
    {
        if (mInstallReward > 0)
        {
            PlayerPrefs.SetInt(kInstallRewardClaimedKey, 1);
        }
        PlayerPrefs.SetInt(kPendingReferralsKey, 0);
        mInstallReward = 0;
        mReferralReward = 0;
    }
}
