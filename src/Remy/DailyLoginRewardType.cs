/*
 * Has a single member, eGold, equal to zero.
 */
namespace Remy
{
    public enum DailyLoginRewardType
    {
        eGold = 0
    }
}
