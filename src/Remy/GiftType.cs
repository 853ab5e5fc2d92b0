/*
 * Has a single member, eTimedGift, equal to zero.
 */
namespace Remy
{
    public enum GiftType
    {
        eTimedGift = 0
    }
}
