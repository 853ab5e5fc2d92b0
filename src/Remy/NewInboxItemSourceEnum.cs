/*
 * Inbox item sources: tournament reward 0, badge chest 1, watch reward 2.
 */
namespace Remy
{
    public enum NewInboxItemSourceEnum
    {
        eTournamentReward = 0,
        eBadgeChest,
        eAppleWatchReward
    }
}
