[System.Flags]
public enum RYBoosterType
{
    eBoosterType_Stripe = (int)(Remy.IngredientBoosters.eHorizontalBooster | Remy.IngredientBoosters.eVerticalBooster)
}
