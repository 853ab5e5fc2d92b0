namespace Remy
{
    [System.Flags]
    public enum Boosters
    {
        eConverterBooster = (int)IngredientBoosters.eConverterBooster,
        eMashroomBooster = (int)IngredientBoosters.eMultipleIngredientConverter
    }
}
