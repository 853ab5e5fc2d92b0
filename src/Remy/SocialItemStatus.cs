/*
 * Request state of a social item: requested first, then approved.
 */
namespace Remy
{
    public enum SocialItemStatus
    {
        eRequested = 0,
        eApproved
    }
}
