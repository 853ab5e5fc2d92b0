/*
 * Ten chef parameter indices numbered 0 to 9, from name to special type.
 */
namespace Remy
{
    public enum ChefParam
    {
        eChefName = 0,
        eChefDesc,
        eIngredientType,
        eBoosterType,
        eBoosterRange,
        eChefHitPoint,
        eChefCurrencyValue,
        eChefUnlockLevel,
        eChefPurchaseLevel,
        eChefSpecialType
    }
}
