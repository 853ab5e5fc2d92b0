/*
 * Hidden object kinds numbered 0 to 8, with eNone first and eFiveFour last.
 */
namespace Remy
{
    public enum HiddenObjectTypes
    {
        eNone = 0,
        eOneTwo,
        eTwoOne,
        eTwoThree,
        eThreeTwo,
        eThreeFour,
        eFourThree,
        eFourFive,
        eFiveFour
    }
}
