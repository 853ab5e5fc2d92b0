/*
 * Finished-tournament state on the level map: nothing to claim, or claim.
 */
namespace Remy
{
    public enum TournamentFinishedStateLevelMap
    {
        eNoClaim = 0,
        eClaim
    }
}
