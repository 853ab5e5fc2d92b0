/*
 * Five subscription events, from trial start at 0 to pack expiry at 4.
 */
namespace Remy
{
    public enum Analytics_Subscription
    {
        eFreeTrialStarted = 0,
        eFreeTrialExpired,
        ePackPurchased,
        ePackRenewd,
        ePackExpired
    }
}
