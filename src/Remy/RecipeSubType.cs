/*
 * Sub types numbered from 9001, so eKitchenCarrot is 9015; IcingFlower has no e prefix but follows
 * the same numbering.
 */
namespace Remy
{
    public enum RecipeSubType
    {
        eYummyGummy = 9001,
        eStars,
        eTomatoStrawbery,
        eCupCake,
        eChocolateBox,
        ePumpkins,
        eBlueberryJam,
        ePizzaSlice,
        eKitchenDonuts,
        eKitchenPopCorns,
        eKitchenBreadToaster,
        eKitchenMussles,
        IcingFlower,
        eKitchenHoney,
        eKitchenCarrot
    }
}
