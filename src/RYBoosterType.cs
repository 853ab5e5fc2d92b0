/// <summary>
/// Stripe booster type: horizontal and vertical booster values combined bitwise.
/// </summary>
[System.Flags]
public enum RYBoosterType
{
    eBoosterType_Stripe = Remy.IngredientBoosters.eHorizontalBooster | Remy.IngredientBoosters.eVerticalBooster
}
