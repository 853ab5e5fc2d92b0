/*
 * Six chef animation states, from idle at 0 to eTutHappy at 5.
 */
namespace Remy
{
    public enum ChefAnimationStatus
    {
        eIdleAnim = 0,
        eBoosterAnim,
        eCookingAnim,
        eDanceAnim,
        eExcite,
        eTutHappy
    }
}
