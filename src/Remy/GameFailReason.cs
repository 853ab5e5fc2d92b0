/*
 * Fail reasons: none 0, ingredient goal 1, near miss 2, hit points 3.
 */
namespace Remy
{
    public enum GameFailReason
    {
        eNone = 0,
        eIngredientGoalFail,
        eNearMissGoal,
        eHitPoints
    }
}
