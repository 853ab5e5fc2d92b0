namespace Remy
{
    public enum PopupType
    {
        ePurchaseSuccessGoldOfferBar = (int)SimpleAlertTypes.eCommonIAPSuccessDialogue
    }
}
