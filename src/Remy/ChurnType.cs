/*
 * Churn levels numbered 0 to 4; NonChurned is another name for eNonChurning at zero.
 */
namespace Remy
{
    public enum ChurnType
    {
        eNonChurning = 0,
        eLowChurning,
        eModerateChurning,
        eHighChurning,
        eChurned,
        NonChurned = eNonChurning
    }
}
