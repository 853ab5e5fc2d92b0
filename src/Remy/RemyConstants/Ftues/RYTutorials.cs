/*
 * Tutorial ids with explicit values 41 to 44.
 */
namespace Remy.RemyConstants.Ftues
{
    public enum RYTutorials
    {
        TUTORIAL_LEVELMAP_LEADERBOARD = 41,
        TUTORIAL_STATS_OPEN = 42,
        TUTORIAL_LEVELMAP_INVITE = 43,
        TUTORIAL_STATS_CLOSE = 44
    }
}
