/*
 * Tournament progress for the player: idle, participated, then finished.
 */
namespace Remy
{
    public enum TournamentState
    {
        eIdle = 0,
        eParticipated,
        eFinished
    }
}
