/*
 * Cell animation states numbered in declaration order, from eNone at 0 to
 * eBoosterAffectedCellBlast at 14.
 */
namespace Remy
{
    public enum CellAnimations
    {
        eNone = 0,
        eIdle,
        ePressed,
        ePressedLoop,
        eChop,
        eChopIdle,
        eChopLoop,
        eBounce,
        eInActive,
        eEat,
        eGrow,
        ePain,
        eMonsterActive,
        eHorizontalBoosterAffected,
        eBoosterAffectedCellBlast
    }
}
