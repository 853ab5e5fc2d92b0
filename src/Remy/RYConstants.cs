/*
 * Shared game constants: a seconds-per-minute count, cached coroutine delays, the list of cell
 * types that count as blockers, and one static callback slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Remy
{
    public static class RYConstants
    {
        public const int kSecondsInMinute = 60;

        /// <summary>
        /// Each delay is built once and reused, so a coroutine can yield it without allocating a
        /// new WaitForSeconds every time.
        /// </summary>
        public static readonly WaitForSeconds kZeroSecond = new WaitForSeconds(0f);
        public static readonly WaitForSeconds kPointZeroFiveSeconds = new WaitForSeconds(0.05f);
        public static readonly WaitForSeconds kPointOneSeconds = new WaitForSeconds(0.1f);
        public static readonly WaitForSeconds kPointOneTwoSeconds = new WaitForSeconds(0.12f);
        public static readonly WaitForSeconds kPointTwoSeconds = new WaitForSeconds(0.2f);
        public static readonly WaitForSeconds kPointFourSeconds = new WaitForSeconds(0.4f);
        public static readonly WaitForSeconds kPointFiveSeconds = new WaitForSeconds(0.5f);
        public static readonly WaitForSeconds kPointEightSeconds = new WaitForSeconds(0.8f);
        public static readonly WaitForSeconds kOneSeconds = new WaitForSeconds(1f);
        public static readonly WaitForSeconds kOnePointFiveSeconds = new WaitForSeconds(1.5f);

        /// <summary>
        /// Holds every CellTypes member declared after eBlancingEntity, 16 in all. A member added
        /// to CellTypes is left out of this list unless it is added here as well.
        /// </summary>
        public static readonly List<CellTypes> kBlockerCellTypes = new List<CellTypes>
        {
            CellTypes.eBlocker,
            CellTypes.eBreakableBlocker,
            CellTypes.eGlaze,
            CellTypes.eCrate,
            CellTypes.eBasket,
            CellTypes.ePlant,
            CellTypes.eChocolateMonster,
            CellTypes.ePumkin,
            CellTypes.eCrabCrate,
            CellTypes.eCrab,
            CellTypes.eJar,
            CellTypes.eJumpingMonster,
            CellTypes.eJelly,
            CellTypes.eJumpingBunny,
            CellTypes.eHoneyJar,
            CellTypes.eLargeBlockerBottom
        };

        /// <summary>
        /// Public and static, so any code can assign, chain or clear this single shared delegate.
        /// </summary>
        public static Action<bool> mTutorialCallbackChef;
    }
}
