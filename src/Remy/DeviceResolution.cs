/*
 * Has a single member, eSmallResolution, with the value one.
 */
namespace Remy
{
    public enum DeviceResolution
    {
        eSmallResolution = 1
    }
}
