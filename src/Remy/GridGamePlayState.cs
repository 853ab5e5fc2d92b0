/*
 * Grid play states, from ePlay at 0 to eReplacerSelected at 4.
 */
namespace Remy
{
    public enum GridGamePlayState
    {
        ePlay = 0,
        ePause,
        eSwapperSelected,
        ePopperSelected,
        eReplacerSelected
    }
}
