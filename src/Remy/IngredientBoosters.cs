/*
 * Booster flags in which each member after eNone owns one bit, from 1 (bit 0) to 16777216 (bit
 * 24). Flags combine with | and are tested with &; for example, eHorizontalBooster |
 * eVerticalBooster is 3. Boosters reuses bits 3 and 6.
 */
namespace Remy
{
    [System.Flags]
    public enum IngredientBoosters
    {
        eNone = 0,
        eHorizontalBooster = 1 << 0,
        eVerticalBooster = 1 << 1,
        eBomberBooster = 1 << 2,
        eConverterBooster = 1 << 3,
        eCrossBlaster = 1 << 4,
        eDiagonalBooster = 1 << 5,
        eMultipleIngredientConverter = 1 << 6,
        e3MovesBooster = 1 << 7,
        eExtraMatchBooster = 1 << 8,
        ePestBuster = 1 << 9,
        eMagicalHatBooster = 1 << 10,
        eElfBooster = 1 << 11,
        eIngredientRotator = 1 << 12,
        eCrossBooster = 1 << 13,
        eXcrossBooster = 1 << 14,
        eBomberEffect = 1 << 15,
        eColorConverter = 1 << 16,
        eMoreMoves = 1 << 17,
        eWildCard = 1 << 18,
        ePricingOffer = 1 << 19,
        eFreezeTheme = 1 << 20,
        eBrownThiefIngrd = 1 << 21,
        eBrownThiefRet = 1 << 22,
        eOmniLampIngrd = 1 << 23,
        eOmniLampRet = 1 << 24
    }
}
