/*
 * Has a single member, eSpecialEventHeart, with the value one.
 */
namespace Remy
{
    public enum HeartType
    {
        eSpecialEventHeart = 1
    }
}
