/*
 * Exposes IngredientBlockers.eNone as the compile-time constant SpawnType.eNone.
 */
namespace Remy
{
    public static class SpawnType
    {
        public const IngredientBlockers eNone = IngredientBlockers.eNone;
    }
}
