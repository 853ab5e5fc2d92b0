/*
 * Three chef box tiers: common 0, rare 1, exquisite 2.
 */
namespace Remy
{
    public enum ChefBoxes
    {
        eCommonChefBox = 0,
        eRareChefBox,
        eExquisiteChefBox
    }
}
