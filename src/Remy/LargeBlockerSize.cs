/*
 * Large blocker footprints: eTwoTwo 0, eTwoThree 1, eThreeTwo 2.
 */
namespace Remy
{
    public enum LargeBlockerSize
    {
        eTwoTwo = 0,
        eTwoThree,
        eThreeTwo
    }
}
