/*
 * Rewards a spin wheel can give, from gold and boosters to timed unlimited lives and a jackpot.
 */
namespace Remy
{
    public enum SpinRewards
    {
        eGold = 0,
        eStar,
        ePicker,
        eSwapper,
        eColorBlaster,
        eMagicBowl,
        eBoosterPile,
        eLifeIndicator,
        eUnlimitedLivesTime,
        eGiftBoxCombo,
        eJackpot
    }
}
