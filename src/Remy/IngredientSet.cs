/*
 * Ingredient sets: fruits 0, vegetable 1, meat 2.
 */
namespace Remy
{
    public enum IngredientSet
    {
        eFruits = 0,
        eVegetable,
        eMeat
    }
}
