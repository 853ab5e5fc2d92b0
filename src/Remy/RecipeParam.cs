/*
 * Eleven recipe parameter indices, numbered 0 to 10, from eRecipeType to
 * eGoalRecipeFinishAnimName.
 */
namespace Remy
{
    public enum RecipeParam
    {
        eRecipeType = 0,
        eRecipeComplexityLevel,
        eRecipeApplianceId,
        eRecipeSkinName,
        eRecipeIdleAnimName,
        eRecipeIdleAnimationCount,
        eRecipeDropAnimName,
        eRecipeDropAnimationCount,
        eRecipeServedAnimName,
        eRecipeFinishAnimName,
        eGoalRecipeFinishAnimName
    }
}
