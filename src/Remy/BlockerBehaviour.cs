/*
 * Has a single member, eMoveBased, equal to zero.
 */
namespace Remy
{
    public enum BlockerBehaviour
    {
        eMoveBased = 0
    }
}
