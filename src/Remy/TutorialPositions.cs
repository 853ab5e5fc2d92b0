/*
 * Tutorial position values; eNone, equal to 0, is the only member.
 */
namespace Remy
{
    public enum TutorialPositions
    {
        eNone = 0
    }
}
