/*
 * Friend message ids numbered from one, running 1 to 5.
 */
namespace Remy
{
    public enum MessageID
    {
        eFriendBeatScore = 1,
        eFriendSurpassedLevel,
        eFriendRequestedForLife,
        eFriendSendLifeToPlayer,
        eFriendJoinedThroughReferalLink
    }
}
