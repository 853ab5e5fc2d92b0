/*
 * Ways a daily login day completes, from Normal at 0 to AutoInApp at 4.
 */
namespace Remy
{
    public enum DailyLoginDayCompleteType
    {
        Normal = 0,
        WatchAd,
        InApp,
        AutoWatchAd,
        AutoInApp
    }
}
