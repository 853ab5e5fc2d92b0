/*
 * Has a single member, eDefault, equal to zero.
 */
namespace Remy
{
    public enum GameBalancingMovesCurve
    {
        eDefault = 0
    }
}
