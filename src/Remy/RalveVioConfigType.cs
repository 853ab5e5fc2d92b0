/*
 * Has a single member, eUnlimitedLives, equal to zero.
 */
namespace Remy
{
    public enum RalveVioConfigType
    {
        eUnlimitedLives = 0
    }
}
