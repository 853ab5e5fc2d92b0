/*
 * Reward categories: daily bonus 0, giant 1, double reward 2.
 */
namespace Remy
{
    public enum DailyLoginRewardCategory
    {
        eDailyBonus = 0,
        eGiant,
        eDoubleReward
    }
}
