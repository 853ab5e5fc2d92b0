using System.Collections.Generic;
using Remy;
using Remy.UserInterface;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level map's native ad at full size: the ad the map's ad button showed (its index and display area are handed in), its title and
/// cover image, and its install button.
/// </summary>
public class RYUIScreenAdsDisplay : RYUserInterface
{
    #region VARIABLES

    [SerializeField] TextMeshProUGUI mTitleText;
    [SerializeField] Image mCoverImage;

    private RYNativeAdsLoadandCache mNativeAd;

    #endregion

    #region SETUP

    public override void UpdateDetails(object data)
    {
        Dictionary<string, object> adsParams = (data as UserInterfaceCommunicationData).mOtherData as Dictionary<string, object>;
        mNativeAd = RYNativeAdsManager.SharedInstance().GetNativeAdsDetails((int)adsParams["ads_index"], (AdsDisplayArea)adsParams["ads_display_area"]);
        mTitleText.text = mNativeAd.getNativeAdRef().Title;
        mCoverImage.sprite = mNativeAd.GetCoverImage();
        base.UpdateDetails(data);
    }

    #endregion

    #region BUTTONS

    public void OnClickInstall()
    {
        mNativeAd.onInstallClick();
    }

    #endregion
}
