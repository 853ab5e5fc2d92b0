/*
 * Three balancing methods: default 0, moves 1, ingredient-based 2.
 */
namespace Remy
{
    public enum BalancinMethods
    {
        eDefault = 0,
        eMoves,
        eIngredientBased
    }
}
