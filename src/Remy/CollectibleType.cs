namespace Remy
{
    public enum CollectibleType
    {
        eBlueberryJam = (int)Collectibles.eBlueberryJam,
        eCookie = (int)Collectibles.eNapkinBrown,
        eStopWatch = (int)Collectibles.eNapkinRed,
        eShakeDown = (int)Collectibles.eNapkinGreen,
        eEnergySurge = (int)Collectibles.eNapkinYellow,
        eScoreBooster = (int)Collectibles.eNapkinPink,
        eCorn = (int)Collectibles.eBlueChecks,
        ePepper = (int)Collectibles.eBlueCrisCross1,
        eLettuce = (int)Collectibles.eBlueCrisCross2,
        eOnion = (int)Collectibles.ePurpleCrisCross,
        eHoneyJar = (int)IngredientBlockers.eHoneyJar,
        ePizzaCutter = (int)IngredientBlockers.ePizza
    }
}
