/*
 * Goal recipe sub types numbered 0 to 14, from eIngrdientType to eBunnyCarrot; RecipeSubType
 * instead starts at 9001.
 */
namespace Remy
{
    public enum GoalSubTypeForGoalRecipes
    {
        eIngrdientType = 0,
        eStars,
        eTomatoStrawbery,
        eCupCakes,
        eChocolateBox,
        ePumpkins,
        eBlueBerryJam,
        ePizzaSlice,
        eDonuts,
        ePopcorns,
        eBreadToaster,
        eMussels,
        eIcingFlower,
        eHoney,
        eBunnyCarrot
    }
}
