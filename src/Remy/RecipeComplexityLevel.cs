/*
 * Complexity numbered from one: easy 1, medium 2, hard 3.
 */
namespace Remy
{
    public enum RecipeComplexityLevel
    {
        eEasy = 1,
        eMedium,
        eHard
    }
}
