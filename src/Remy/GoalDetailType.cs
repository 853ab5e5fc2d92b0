/*
 * eCollectTargetIngredient is another name for GoalType.eIngredient, whose value is one.
 */
namespace Remy
{
    public static class GoalDetailType
    {
        public const GoalType eCollectTargetIngredient = GoalType.eIngredient;
    }
}
