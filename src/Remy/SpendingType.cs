/*
 * Player spending tiers, from non-spender (0) up to heavy spender (3).
 */
namespace Remy
{
    public enum SpendingType
    {
        eNonSpender = 0,
        eLowSpender,
        eMediumSpender,
        eHeavySpender
    }
}
