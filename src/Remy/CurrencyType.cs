namespace Remy
{
    public enum CurrencyType
    {
        eSpatula = 0,
        eStars = 1,
        eGoldBars = 2,
        eStrarterPack
    }
}
