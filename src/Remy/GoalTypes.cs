/*
 * eObjectiveIngredients is another name for GoalType.eIngredient, whose value is one.
 */
namespace Remy
{
    public static class GoalTypes
    {
        public const GoalType eObjectiveIngredients = GoalType.eIngredient;
    }
}
