/*
 * Context goals: none 0, cooking dishes 1, cookies 2.
 */
namespace Remy
{
    public enum ContextGoalType
    {
        eNone = 0,
        eCookingDishes,
        eCookies
    }
}
