/*
 * eNone copies IngredientBoosters.eNone as an int, so it is zero.
 */
namespace Remy
{
    public static class BoosterTypes
    {
        public const int eNone = (int)IngredientBoosters.eNone;
    }
}
