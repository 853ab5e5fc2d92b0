/*
 * Recipe animation stages: idle 0, drop 1, served 2, finish 3.
 */
namespace Remy
{
    public enum RecipeAnimationStatus
    {
        eRecipeIdle = 0,
        eRecipeDrop,
        eRecipeServed,
        eRecipeFinish
    }
}
