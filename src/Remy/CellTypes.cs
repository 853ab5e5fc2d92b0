/*
 * Cell contents. eEmpty is another name for eNone at zero, so eInvalid is 1 and
 * eLargeBlockerBottom is 23.
 */
namespace Remy
{
    public enum CellTypes
    {
        eNone = 0,
        /// <summary>
        /// Both names have the same value, so one switch cannot list both as cases.
        /// </summary>
        eEmpty = eNone,
        eInvalid,
        eNormal,
        eIngredient,
        eItem,
        eStar,
        eCandies,
        eBlancingEntity,
        eBlocker,
        eBreakableBlocker,
        eGlaze,
        eCrate,
        eBasket,
        ePlant,
        eChocolateMonster,
        ePumkin,
        eCrabCrate,
        eCrab,
        eJar,
        eJumpingMonster,
        eJelly,
        eJumpingBunny,
        eHoneyJar,
        eLargeBlockerBottom
    }
}
