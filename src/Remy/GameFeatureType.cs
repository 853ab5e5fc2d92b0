/*
 * Features numbered from one in declaration order, so eNewChefUnloack is 1 and eCarrotBunny is 29.
 * Inserting a member mid-list shifts every later value by one.
 */
namespace Remy
{
    public enum GameFeatureType
    {
        eNewChefUnloack = 1,
        eNewWorldUnlock,
        eSpecialEvents,
        eMagicIngredientsIntro,
        eChocolateMonsters,
        eRats,
        eSpiders,
        eFungus,
        eCrab,
        eCupcakes,
        eChocolateBox,
        ePumpkins,
        ePizzaBlocker,
        eBlueBerryJam,
        eGroceryBagIntro,
        eTomotoPlantIntro,
        eIcePops,
        eTableCloth,
        ePortalCells,
        eDonut,
        eConeGirl,
        eFrenchFries,
        eWobblyJellyIntro,
        eJamJarStachIntro,
        eBreadToasterIntro,
        ePopcornIntro,
        eMussels,
        eIcingFlowers,
        eCarrotBunny
    }
}
