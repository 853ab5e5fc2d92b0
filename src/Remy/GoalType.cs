/*
 * Goal kinds numbered 1 to 5. The last five names are all other names for eIngredient, so each
 * equals 1.
 */
namespace Remy
{
    public enum GoalType
    {
        eIngredient = 1,
        eBlockers,
        eCollectible,
        eRecipe,
        eHiddenObject,
        eIngredients = eIngredient,
        eItems = eIngredient,
        eCollectIngrdient = eIngredient,
        eSpecificIngredient = eIngredient,
        eFruitsJuiced = eIngredient
    }
}
