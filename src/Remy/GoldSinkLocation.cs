/*
 * Gold spending spots: extra moves 0, skip a level 1.
 */
namespace Remy
{
    public enum GoldSinkLocation
    {
        eExtraMoves = 0,
        eSkipALevel
    }
}
