/*
 * Three ad formats: interstitial 0, rewarded video 1, native 2.
 */
namespace Remy
{
    public enum AdsType
    {
        eInterstitial = 0,
        eRewardedVideo,
        eNativeAds
    }
}
