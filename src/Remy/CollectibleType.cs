/*
 * Collectible names bound to Collectibles values, so eCookie is 2 and eOnion is 10. The last two
 * take their numbers from IngredientBlockers instead.
 */
namespace Remy
{
    public enum CollectibleType
    {
        eBlueberryJam = Collectibles.eBlueberryJam,
        eCookie = Collectibles.eNapkinBrown,
        eStopWatch = Collectibles.eNapkinRed,
        eShakeDown = Collectibles.eNapkinGreen,
        eEnergySurge = Collectibles.eNapkinYellow,
        eScoreBooster = Collectibles.eNapkinPink,
        eCorn = Collectibles.eBlueChecks,
        ePepper = Collectibles.eBlueCrisCross1,
        eLettuce = Collectibles.eBlueCrisCross2,
        eOnion = Collectibles.ePurpleCrisCross,
        eHoneyJar = IngredientBlockers.eHoneyJar,
        ePizzaCutter = IngredientBlockers.ePizza
    }
}
