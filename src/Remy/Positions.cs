/*
 * Eight positions numbered 0 to 7: the four sides, then the four corners.
 */
namespace Remy
{
    public enum Positions
    {
        eTop = 0,
        eBottom,
        eLeft,
        eRight,
        eTopLeft,
        eTopRight,
        eBottomLeft,
        eBottomRight
    }
}
