/*
 * Sixteen factors numbered 0 to 15. Their names repeat members of ChurnType, AddictionType and
 * PlayerSkillLevel, but the numbers differ, so a cast between them does not match.
 */
namespace Remy
{
    public enum DDAFactors
    {
        eNone = 0,
        eInAppPurchase,
        eChurning,
        eNonChurning,
        eLowSkilled,
        eOptimalSkilled,
        eHighSkilled,
        eLessAddicted,
        eFairlyAddicted,
        eHeavilyAddicted,
        eNonSpender,
        eLowSpender,
        eMediumSpender,
        eHeavySpender,
        eBoosterAccumulator,
        eNonBoosterAccumulator
    }
}
