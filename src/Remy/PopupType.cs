/*
 * ePurchaseSuccessGoldOfferBar equals SimpleAlertTypes.eCommonIAPSuccessDialogue, which is 5.
 */
namespace Remy
{
    public enum PopupType
    {
        ePurchaseSuccessGoldOfferBar = SimpleAlertTypes.eCommonIAPSuccessDialogue
    }
}
