/*
 * Has a single member, eNone, equal to zero.
 */
namespace Remy
{
    public enum SideBlockers
    {
        eNone = 0
    }
}
