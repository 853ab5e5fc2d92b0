/*
 * Holds a single member, eAchivementOrder, with the value zero.
 */
namespace Remy
{
    public enum AchivementParam
    {
        eAchivementOrder = 0
    }
}
