/*
 * Spin wheel settings: free spin, free trails, spin button, wheel time.
 */
namespace Remy
{
    public enum SpinWheelConfig
    {
        eFreeSpinAvailable = 0,
        eFreeTrails,
        eSpinButtonRequired,
        eSpinWheelTime
    }
}
