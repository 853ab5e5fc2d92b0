/*
 * Four fall modes numbered 0 to 3, with random fall first.
 */
namespace Remy
{
    public enum CellFallTypes
    {
        eRandomFall = 0,
        eEasyFall,
        eHardFall,
        eCustomEasyFall
    }
}
