/*
 * Four overlay kinds numbered 0 to 3, with the upgrade overlay first.
 */
namespace Remy
{
    public enum OverLayType
    {
        eUpgradeOverlay = 0,
        eCommonChefBoxOverlay,
        eRareChefBoxOverlay,
        eChefBoxUpgradeScreenOverlay
    }
}
