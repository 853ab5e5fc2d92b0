using System;
using System.Collections;
using Remy;
using UnityEngine;

/// <summary>
/// Interstitial and rewarded-video ads with their level and per-day limits, and the start of the native ads.
/// This build links no interstitial or rewarded ad network: requests fail, no such ad is ever ready, and a show request
/// answers "no ad available".
/// </summary>
public class RYAdsManager : MonoBehaviour
{
    #region VARIABLES

    private const string kAdsShownCountKey = "ads_shown_count_";
    private const string kAdsShownDayKey = "ads_shown_day";
    private const int kMaxAdsPerDay = 10;

    private static RYAdsManager mGlobalRef;

    private bool mIsNativeAdsInitialized;
    private bool mIsShowingAd;

    private bool mIsChefPurchasedInChefScreen;
    private bool mIsIAPPurchaseFail;
    private bool mIsSkipButtonClicked;
    private bool mIsSpinWheelAdsNotShown;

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
            mGlobalRef.ResetPerDayLimits();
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
    /// Asks the ad network for an interstitial; with none linked the request fails and no ad becomes ready.
    /// </summary>
    public void loadInterestitialAds()
    {
        RYUtilities.LogText("RYAdsManager : no interstitial ad network in this build, request failed");
    }

    /// <summary>
    /// Starts a new day's count of shown ads when the date has changed.
    /// </summary>
    public void ResetPerDayLimits()
    {
        string today = DateTime.Now.ToString("yyyyMMdd");
        if (PlayerPrefs.GetString(kAdsShownDayKey, string.Empty) != today)
        {
            PlayerPrefs.SetString(kAdsShownDayKey, today);
            foreach (AdsType adsType in Enum.GetValues(typeof(AdsType)))
            {
                PlayerPrefs.SetInt(kAdsShownCountKey + adsType, 0);
            }
        }
    }

    /// <summary>
    /// Only native ads (Audience Network) can be ready; no interstitial or rewarded ad ever loads in this build.
    /// </summary>
    bool IsAdReady(AdsType inType)
    {
        return inType == AdsType.eNativeAds && mIsNativeAdsInitialized;
    }

    public bool IsAdsAvailable(AdsType inType, AdsDisplayArea inArea)
    {
        if (mIsShowingAd || !IsAdReady(inType))
        {
            return false;
        }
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
            mIsSpinWheelAdsNotShown = !available;
        }
        if (available)
        {
            PlayerPrefs.SetInt(kAdsShownCountKey + inType, PlayerPrefs.GetInt(kAdsShownCountKey + inType, 0) + 1);
        }
        else
        {
            RYUtilities.LogText("RYAdsManager : no " + inType + " ad ready for " + inPlacement);
        }
        StartCoroutine(CloseAd(inCallback, available));
    }

    IEnumerator CloseAd(Action<bool, bool> inCallback, bool inWasShown)
    {
        mIsShowingAd = inWasShown;
        yield return null;
        mIsShowingAd = false;
        if (inCallback != null)
        {
            inCallback(inWasShown, !inWasShown);
        }
    }

    #endregion
}
