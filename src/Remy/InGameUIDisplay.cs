/*
 * In-game tool displays, from none at 0 to magic wand at 4.
 */
namespace Remy
{
    public enum InGameUIDisplay
    {
        eNone = 0,
        ePicker,
        eSwapper,
        eColorBomb,
        eMagicWand
    }
}
