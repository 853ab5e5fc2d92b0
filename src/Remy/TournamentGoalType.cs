/*
 * What a tournament goal counts; badges are the only kind.
 */
namespace Remy
{
    public enum TournamentGoalType
    {
        eBadges = 0
    }
}
