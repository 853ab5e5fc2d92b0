/*
 * Booster text parameters: name 0, description 1, strength display 2.
 */
namespace Remy
{
    public enum BoosterParam
    {
        eName = 0,
        eDescription,
        eStrengthDisplay
    }
}
