/*
 * Collectible kinds numbered 1 to 10 after eNone; COLLECTIBLE_NONE is another name for zero.
 */
namespace Remy
{
    public enum Collectibles
    {
        eNone = 0,
        eBlueberryJam,
        eNapkinBrown,
        eNapkinRed,
        eNapkinGreen,
        eNapkinYellow,
        eNapkinPink,
        eBlueChecks,
        eBlueCrisCross1,
        eBlueCrisCross2,
        ePurpleCrisCross,
        COLLECTIBLE_NONE = eNone
    }
}
