/*
 * NONE is -1 and is separate from eNone at 0. Values 1 to 7 are set explicitly, and the rest
 * continue from 8 up to eIngredientCopper at 19.
 */
namespace Remy
{
    public enum IngredientsType
    {
        NONE = -1,
        eNone = 0,
        eFruits = 1,
        eVeggies = 2,
        eMeat = 3,
        eMilkProducts = 4,
        eSpices = 5,
        eStar = 6,
        eItem = 7,
        eHumptyDumpty,
        eGummyBear,
        eFrenchFries,
        eDonut,
        eConeGirl,
        eCandy,
        eBroomStick,
        eRainbow,
        eBlancingEntity,
        eBunny,
        eMoves,
        eIngredientCopper
    }
}
