/*
 * Where a special chef purchase happens: subscription, or eRalvevioOffer.
 */
namespace Remy
{
    public enum SpecialChefPurchaseLocation
    {
        eSubscription = 0,
        eRalvevioOffer
    }
}
