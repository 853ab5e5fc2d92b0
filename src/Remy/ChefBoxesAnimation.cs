/*
 * Box animation: idle is 0 and open is 1.
 */
namespace Remy
{
    public enum ChefBoxesAnimation
    {
        eBoxIdel = 0,
        eBoxOpen
    }
}
