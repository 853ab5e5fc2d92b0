/*
 * Directions for a movable counter blocker: top 0, bottom 1, left 2, right 3.
 */
namespace Remy
{
    public enum MovableCounterBlockerDirections
    {
        eTop = 0,
        eBottom,
        eLeft,
        eRight
    }
}
