/*
 * Eight grid colours numbered 0 to 7, with eHalloweenOrange last.
 */
namespace Remy
{
    public enum GridColor
    {
        eNormalBlue = 0,
        eNormalGreen,
        eNormalPurple,
        eNormalRed,
        eNormalYellow,
        eGrassLandGreen,
        eDesertLandBrown,
        eHalloweenOrange
    }
}
