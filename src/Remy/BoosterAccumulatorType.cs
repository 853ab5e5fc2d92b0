/*
 * Non-accumulator is 0 and accumulator is 1.
 */
namespace Remy
{
    public enum BoosterAccumulatorType
    {
        eNonBoosterAccumulator = 0,
        eBoosterAccumulator
    }
}
