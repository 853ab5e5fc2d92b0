/*
 * Currencies start at 21; eStrarterPack follows eGoldBars, so it is 24.
 */
namespace Remy
{
    public enum CurrencyType
    {
        eSpatula = 21,
        eStars = 22,
        eGoldBars = 23,
        eStrarterPack
    }
}
