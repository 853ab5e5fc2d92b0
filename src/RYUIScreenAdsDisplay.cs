using Remy;
using Remy.UserInterface;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level map's native ad at full size: the ad the map's ad button showed (its index is handed in), its title and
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
        mNativeAd = RYNativeAdsManager.SharedInstance().GetNativeAdsDetails((int)data, AdsDisplayArea.eNativeAdsOnLevelMap);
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
