/*
 * Eight places where ads can show, numbered 0 to 7, with eFBMessageInBox last.
 */
namespace Remy
{
    public enum AdsDisplayArea
    {
        eNativeAdsOnLevelMap = 0,
        eNativeAdsOnAchievementScreen,
        eInterestitialInIAPScreen,
        eInterestitialInChefScreen,
        eInterestitialInLevelCompleteScreen,
        eDailyLogin,
        eSpinWheel,
        eFBMessageInBox
    }
}
