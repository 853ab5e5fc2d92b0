/*
 * Layer priorities spaced by ten: ingredients 10, glaze 20, ingredient eater 30.
 */
namespace Remy
{
    public enum LayerPriorities
    {
        eIngredients = 10,
        eGlaze = 20,
        eIngredientEater = 30
    }
}
