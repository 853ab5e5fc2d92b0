/*
 * Has a single member, eDeepLinkOffer, equal to zero.
 */
namespace Remy
{
    public enum FreeCreditType
    {
        eDeepLinkOffer = 0
    }
}
