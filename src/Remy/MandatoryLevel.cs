/*
 * Has a single member, eForced, with the value one.
 */
namespace Remy
{
    public enum MandatoryLevel
    {
        eForced = 1
    }
}
