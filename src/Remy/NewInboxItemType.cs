/*
 * Has a single member, eHearts, equal to zero.
 */
namespace Remy
{
    public enum NewInboxItemType
    {
        eHearts = 0
    }
}
