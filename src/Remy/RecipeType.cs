/*
 * Recipe types run from eBasket at 1 to eKitchenCarrot at 17; these numbers differ from
 * RecipeSubType's, which start at 9001.
 */
namespace Remy
{
    public enum RecipeType
    {
        eBasket = 1,
        eFountainCup,
        eKitchenYummyGummy,
        eKitchenStars,
        eKitchenTomatoStrawbery,
        eKitchenCupCakes,
        eKitchenChocolateBox,
        eKitchenPumpkins,
        eKitchenBlueBeryJam,
        eKitchenPizzaSlice,
        eKitchenDonuts,
        eKitchenPopCorns,
        eKitchenBreadToaster,
        eKitchenMussles,
        eIcingFlower,
        eKitchenHoney,
        eKitchenCarrot
    }
}
