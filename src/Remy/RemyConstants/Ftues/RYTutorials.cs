namespace Remy.RemyConstants.Ftues
{
    public enum RYTutorials
    {
        TUTORIAL_LEVELMAP_LEADERBOARD = 101,
        TUTORIAL_LEVELMAP_INVITE = 102,
        TUTORIAL_STATS_OPEN = 103,
        TUTORIAL_STATS_CLOSE = 104
    }
}
