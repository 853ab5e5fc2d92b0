/*
 * Share kinds: game 0, victory 1, achievement 2.
 */
namespace Remy
{
    public enum FbShareOpenGraphType
    {
        eGame = 0,
        eVictory,
        eAchievement
    }
}
