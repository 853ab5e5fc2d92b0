namespace RensaVo
{
    public enum eSTEMessageType
    {
        /// <summary>
        /// Starts at 1, so a default (zero) value matches no member.
        /// </summary>
        eServerSync = 1,
        eEvents,
        eInAppPurchases,
        eUserDetails,
        eSession,
        eCampaigns
    }
}
