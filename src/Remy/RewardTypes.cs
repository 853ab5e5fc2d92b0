/*
 * Reward kinds: none 0, stars 1, gold bars 2, lives 3, combo 4.
 */
namespace Remy
{
    public enum RewardTypes
    {
        eNone = 0,
        eStars,
        eGoldBars,
        eLives,
        eFreeOfferCombo
    }
}
