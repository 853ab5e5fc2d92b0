/*
 * Fourteen conditions numbered 0 to 13 in declaration order, with eNone first and
 * eRemoveMoreThan3Blockers last.
 */
namespace Remy
{
    public enum EncouragingCondition
    {
        eNone = 0,
        eMultipleGoalsInOneMove,
        eConsecutive2Collection,
        eMultipleStars,
        eMoreThan1Dish,
        eMoreThan1Yummies,
        eMoreThan1Chicken,
        eBoosterMoreThan1Chick,
        eMoreThan1Crab,
        eMoreThan1HiddenObject,
        eMoreThan5Napkin,
        eMoreThan1ChefBoosters,
        eMoreThan1BlockerWithBooster,
        eRemoveMoreThan3Blockers
    }
}
