/*
 * Ten ad setting keys numbered 0 to 9 in declaration order, from eNativeAdsRequiredInLevelMap to
 * eRewardedAdsRequiredLevelInSpinWheel.
 */
namespace Remy
{
    public enum AdsDisplayInfo
    {
        eNativeAdsRequiredInLevelMap = 0,
        eLevelRangeForNativeAdsInLevelMap,
        eNativeAdsRequiredInAchievementsScreen,
        eLevelRangeForNativeAdsInAchievementsScreen,
        eCellNoTOdisplayNativeAdsInAchievementsScreen,
        eInterestitialAdsRequiredInIapGold,
        eInterestitialAdsRequiredInChefScreen,
        eInterestitialAdsRequiredInLevelComplete,
        eRewardedAdsRequiredInSpinWheel,
        eRewardedAdsRequiredLevelInSpinWheel
    }
}
