namespace Remy
{
    /// <summary>
    /// Has a single member, eWatchAd, equal to zero.
    /// </summary>
    public enum DailyLoginStreakRegainType
    {
        eWatchAd = 0
    }
}
