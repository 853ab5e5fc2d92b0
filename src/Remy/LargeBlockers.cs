/*
 * LargeBlockers.eNone is another name for IngredientBlockers.eNone, of that enum's type.
 */
namespace Remy
{
    public static class LargeBlockers
    {
        public const IngredientBlockers eNone = IngredientBlockers.eNone;
    }
}
