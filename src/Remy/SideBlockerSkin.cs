/*
 * Has a single member, eNo, equal to zero.
 */
namespace Remy
{
    public enum SideBlockerSkin
    {
        eNo = 0
    }
}
