/*
 * Keeps one instance, created on first use under the utility controller; creating it resets the
 * daily counts and starts loading an interstitial and a rewarded video. ShowAdsForType checks
 * IsAdsAvailable, adds one to that type's count for the day in PlayerPrefs and sets a busy flag.
 * The ad's close handler then loads a replacement and starts CloseAd, which clears the flag a
 * frame later and calls back. When no ad can be shown, the callback still runs, through CloseAd.
 */
using System;
using System.Collections;
using AudienceNetwork;
using Remy;
using UnityEngine;

/// <summary>
/// Interstitial and rewarded-video ads with their level and per-day limits, and the start of the native ads.
/// Interstitials and rewarded videos come from Audience Network: each is loaded ahead, shown when asked, and loaded again once closed.
/// </summary>
public class RYAdsManager : MonoBehaviour
{
    #region VARIABLES

    /// <summary>
    /// The AdsType name is appended, giving one count key per type.
    /// </summary>
    private const string kAdsShownCountKey = "ads_shown_count_";
    private const string kAdsShownDayKey = "ads_shown_day";
    /// <summary>
    /// The cap is per type, so ten interstitials and ten rewarded videos can both be shown in one
    /// day.
    /// </summary>
    private const int kMaxAdsPerDay = 10;
    private const string kInterstitialPlacementId = "interstitial_levelmap";
    private const string kRewardedVideoPlacementId = "rewarded_video";

    private static RYAdsManager mGlobalRef;

    private bool mIsNativeAdsInitialized;
    private bool mIsShowingAd;

    private bool mIsChefPurchasedInChefScreen;
    private bool mIsIAPPurchaseFail;
    private bool mIsSkipButtonClicked;
    private bool mIsSpinWheelAdsNotShown;

    private InterstitialAd mInterstitialAd;
    private RewardedVideoAd mRewardedVideoAd;
    private bool mIsRewardedVideoComplete;

    #endregion

    #region SINGLETON

    public static RYAdsManager SharedInstance()
    {
        if (mGlobalRef == null)
        {
            GameObject controller = RYUtilityManagerController.GetController();
            GameObject adsObject = new GameObject("RYAdsManager");
            adsObject.transform.SetParent(controller.transform);
            mGlobalRef = adsObject.AddComponent<RYAdsManager>();
            // Runs before any count is read, so a count left from a previous day never blocks an
            // ad.
            mGlobalRef.ResetPerDayLimits();
            mGlobalRef.loadInterestitialAds();
            mGlobalRef.LoadRewardedVideoAd();
        }
        return mGlobalRef;
    }

    #endregion

    #region PROPERTIES

    public bool IS_CHEF_PURCHASED_IN_CHEFSCREEN
    {
        get { return mIsChefPurchasedInChefScreen; }
        set { mIsChefPurchasedInChefScreen = value; }
    }

    public bool IS_IAP_PURCHASE_FAIL
    {
        get { return mIsIAPPurchaseFail; }
        set { mIsIAPPurchaseFail = value; }
    }

    public bool IS_SKIP_BUTTON_CLICKED
    {
        get { return mIsSkipButtonClicked; }
        set { mIsSkipButtonClicked = value; }
    }

    public bool IS_SPINWHEEL_ADS_NOT_SHOWN
    {
        get { return mIsSpinWheelAdsNotShown; }
    }

    #endregion

    #region NATIVE ADS

    public void InitilizeNativeAds(Transform inCanvas)
    {
        if (mIsNativeAdsInitialized || inCanvas == null)
        {
            return;
        }
        mIsNativeAdsInitialized = true;
        RYNativeAdsManager.SharedInstance().Initialize(inCanvas);
    }

    #endregion

    #region INTERSTITIAL AND REWARDED

    /// <summary>
    /// Asks the ad network for an interstitial unless one is loaded or loading.
    /// </summary>
    public void loadInterestitialAds()
    {
        if (mInterstitialAd == null)
        {
            mInterstitialAd = new InterstitialAd(kInterstitialPlacementId);
            // A failed load clears the field, so the next loadInterestitialAds call makes a fresh
            // request instead of keeping a dead ad.
            mInterstitialAd.InterstitialAdDidFailWithError = (error) => mInterstitialAd = null;
            mInterstitialAd.LoadAd();
        }
    }

    void LoadRewardedVideoAd()
    {
        // Unlike interstitials, this replaces whatever rewarded ad is held, loaded or not.
        mRewardedVideoAd = new RewardedVideoAd(kRewardedVideoPlacementId);
        mRewardedVideoAd.RewardedVideoAdDidFailWithError = (error) => mRewardedVideoAd = null;
        mRewardedVideoAd.LoadAd();
    }

    /// <summary>
    /// Starts a new day's count of shown ads when the date has changed.
    /// </summary>
    public void ResetPerDayLimits()
    {
        // Compared as a local-date string; any change of day clears all counts at once.
        string today = DateTime.Now.ToString("yyyyMMdd");
        if (PlayerPrefs.GetString(kAdsShownDayKey, string.Empty) != today)
        {
            PlayerPrefs.SetString(kAdsShownDayKey, today);
            // Every AdsType count is zeroed, including those never shown.
            foreach (AdsType adsType in Enum.GetValues(typeof(AdsType)))
            {
                PlayerPrefs.SetInt(kAdsShownCountKey + adsType, 0);
            }
        }
    }

    bool IsAdReady(AdsType inType)
    {
        switch (inType)
        {
            case AdsType.eNativeAds:
                return mIsNativeAdsInitialized;
            case AdsType.eInterstitial:
                return mInterstitialAd != null && mInterstitialAd.IsValid();
            case AdsType.eRewardedVideo:
                // After a failed load, asking whether a rewarded video is ready starts a new load;
                // the result then depends on the new ad's IsValid.
                if (mRewardedVideoAd == null)
                {
                    LoadRewardedVideoAd();
                }
                return mRewardedVideoAd != null && mRewardedVideoAd.IsValid();
        }
        return false;
    }

    public bool IsAdsAvailable(AdsType inType, AdsDisplayArea inArea)
    {
        if (mIsShowingAd || !IsAdReady(inType))
        {
            return false;
        }
        // The player's current level is the completed count plus one; with 4 levels done and 5
        // required, 5 < 5 is false, so ads are allowed.
        if (RYUserConfigManager.SharedInstance().LevelProgress.Count + 1 < RYConfigManager.SharedInstance().GetAdsRequiredLevel(inType))
        {
            return false;
        }
        return PlayerPrefs.GetInt(kAdsShownCountKey + inType, 0) < kMaxAdsPerDay;
    }

    /// <summary>
    /// Shows an ad; inCallback gets (watched to the end, no ad was available) once the ad is closed.
    /// </summary>
    public void ShowAdsForType(AdsType inType, Action<bool, bool> inCallback, AdsDisplayArea inArea, string inPlacement)
    {
        bool available = IsAdsAvailable(inType, inArea);
        if (inArea == AdsDisplayArea.eSpinWheel)
        {
            // Kept for the spin wheel screen, which reads it through IS_SPINWHEEL_ADS_NOT_SHOWN.
            mIsSpinWheelAdsNotShown = !available;
        }
        if (!available)
        {
            RYUtilities.LogText("RYAdsManager : no " + inType + " ad ready for " + inPlacement);
            // The caller gets (false, true) a frame later, not during this call.
            StartCoroutine(CloseAd(inCallback, false, true));
            return;
        }
        // Counted before showing, so an ad closed early still uses up one of the day's ten.
        PlayerPrefs.SetInt(kAdsShownCountKey + inType, PlayerPrefs.GetInt(kAdsShownCountKey + inType, 0) + 1);
        // Makes IsAdsAvailable return false for every type until CloseAd runs.
        mIsShowingAd = true;
        RYUtilities.LogText("RYAdsManager : showing " + inType + " for " + inPlacement);
        if (inType == AdsType.eInterstitial)
        {
            mInterstitialAd.InterstitialAdDidClose = () =>
            {
                // An interstitial is shown only once; clearing it lets loadInterestitialAds create
                // the next one.
                mInterstitialAd = null;
                loadInterestitialAds();
                StartCoroutine(CloseAd(inCallback, true, false));
            };
            mInterstitialAd.Show();
        }
        else if (inType == AdsType.eRewardedVideo)
        {
            // Reset so a completion from an earlier video is not reported for this one; watched
            // means completion fired before close.
            mIsRewardedVideoComplete = false;
            mRewardedVideoAd.RewardedVideoAdComplete = () => mIsRewardedVideoComplete = true;
            mRewardedVideoAd.RewardedVideoAdDidClose = () =>
            {
                LoadRewardedVideoAd();
                StartCoroutine(CloseAd(inCallback, mIsRewardedVideoComplete, false));
            };
            mRewardedVideoAd.Show();
        }
        else
        {
            // Native ads are not shown here; they are reported as watched.
            StartCoroutine(CloseAd(inCallback, true, false));
        }
    }

    IEnumerator CloseAd(Action<bool, bool> inCallback, bool inWatched, bool inNoAdAvailable)
    {
        // Waiting one frame keeps the callback out of ShowAdsForType and out of the ad's own close
        // handler.
        yield return null;
        mIsShowingAd = false;
        RYUtilities.LogText("RYAdsManager : ad closed, watched " + inWatched);
        if (inCallback != null)
        {
            inCallback(inWatched, inNoAdAvailable);
        }
    }

    #endregion
}
