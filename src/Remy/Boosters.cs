/*
 * Flag values taken from IngredientBoosters: eConverterBooster is 8 and eMashroomBooster 64.
 */
namespace Remy
{
    [System.Flags]
    public enum Boosters
    {
        eConverterBooster = IngredientBoosters.eConverterBooster,
        eMashroomBooster = IngredientBoosters.eMultipleIngredientConverter
    }
}
