/*
 * Social actions a player can take: sharing, and sending invites.
 */
namespace Remy
{
    public enum SocialActivities
    {
        eShares = 0,
        eInvites
    }
}
