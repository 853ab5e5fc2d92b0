/*
 * Handles what a grid cell does when it is hit, for blockers, glaze, jelly, stars, plants and
 * honey. Breakable blockers and glaze lose strength only inside animation completion callbacks, so
 * the break report, collection effects, the reset to no blocker and the display refresh all happen
 * after the animation ends. Several pieces of state are shared between these paths:
 * m_blocker_strength, m_blockerDestroyedInThisTurn, isAnimationCompleted and the jelly candidate
 * list. Wobbly jelly becomes an ingredient chosen from the types of broken neighbours, weighted by
 * the grid's current percentage distribution. Grown plants pick target cells and start a
 * seed-throwing coroutine, then refill their own strength when it reaches zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Remy;
using UnityEngine;
using UnityEngine.UI;
using SpriteData = _SpriteDataModel.textureData;

public partial class RYCell : MonoBehaviour, IRYCell
{
    #region Public Properties

    /// <summary>
    /// Booster hit entry point. Breakable blockers play their chop animation and lose one strength
    /// point when it finishes. Glaze loses strength equal to the number of booster-affected and
    /// matched cells. Every other listed cell type hands the chop to playCellAnimation. Unlisted
    /// cell types do nothing.
    /// </summary>
    public void boosterAffectedBlocker()
    {
        // Captured here because the glaze completion callback below reads the booster and match
        // counts from it.
        RYGridManager _gridM = GameSceneManager.SharedInstance().mGridManager;
        if (RYGamePlayer.SharedInstance().IsBreakableBlocker(m_cellBlockerType))
        {
            string key = RYCellDisplayManager.SharedInstance().getIngridientAnimationNames(this, CellAnimations.eChop);
            // Stays false until the completion callback below runs, or until one of the skip
            // branches sets it back to true.
            isAnimationCompleted = false;
            if (m_cellBlockerType == IngredientBlockers.eFungus)
            {
                // Any hit on fungus switches fungus spawning off in the grid manager, even when
                // the hit is then skipped by the per-turn guard.
                GameSceneManager.SharedInstance().mGridManager.setFungusSpawning(false);
            }

            // A blocker takes at most one booster hit per turn, unless
            // m_allowMultipleBlockerDestruction lets repeated hits through.
            if (m_blockerDestroyedInThisTurn == false || m_allowMultipleBlockerDestruction == true)
            {
                // Mussels at strength 1 ignore booster hits: no animation, no decrement, and the
                // cell is marked complete at once.
                if (m_cellBlockerType == IngredientBlockers.eMussels && m_blocker_strength == 1)
                {
                    isAnimationCompleted = true;
                }
                else
                {
                    // Set before the animation starts, so a second hit in the same turn falls to
                    // the else branch, unless multiple destruction is allowed.
                    m_blockerDestroyedInThisTurn = true;
                    // Effects depend on blocker type. Some types add a piece burst through
                    // animateBlockerPieces, most get a sound, and the pot types get a spider
                    // animation instead.
                    if (m_cellBlockerType == IngredientBlockers.eOilSpill || m_cellBlockerType == IngredientBlockers.eFungus || m_cellBlockerType == IngredientBlockers.eCharcoal)
                    {
                        animateBlockerPieces();
                        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_oildrop_fungus_removal_01);
                    }
                    else if (m_cellBlockerType == IngredientBlockers.eColorEater || m_cellBlockerType == IngredientBlockers.eSelfSameColorEater)
                    {
                        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_mouse_hit);
                    }
                    else if (m_cellBlockerType == IngredientBlockers.eStationaryChickenEgg)
                    {
                        animateBlockerPieces();
                        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_egg_blocker_breakage);
                    }
                    else if (m_cellBlockerType == IngredientBlockers.eRedPot
                        || m_cellBlockerType == IngredientBlockers.ePinkPot
                        || m_cellBlockerType == IngredientBlockers.eYellowPot
                        || m_cellBlockerType == IngredientBlockers.eGreenPot
                        || m_cellBlockerType == IngredientBlockers.eBrownPot)
                    {
                        // Takes a free spider collection animation from the pieces mechanism and
                        // plays it at this cell's world position. No sound plays for pots.
                        var spiderCollection = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.GetAvailableAnimation<RYSpiderCollections>();
                        spiderCollection.Animate(m_cellBlockerType, this.gameObject.transform.position);
                    }
                    else if (m_cellBlockerType == IngredientBlockers.eMussels)
                    {
                    }
                    else if (m_cellBlockerType == IngredientBlockers.eHoney)
                    {
                        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_oildrop_fungus_removal_01);
                    }
                    else if (m_cellBlockerType == IngredientBlockers.eIceCube)
                    {
                        animateBlockerPieces();
                        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_sideblock_removal_01);
                    }
                    else if (m_cellBlockerType != IngredientBlockers.None)
                    {
                        animateBlockerPieces();
                        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_blocker_removal_01);
                    }

                    // Each finished chop removes one strength point. For example, strength 2 drops
                    // to 1 and only the display refreshes. Strength 1 drops to 0, the break is
                    // reported, a type-specific collection animation plays, and the blocker is
                    // cleared.
                    m_blockerSpinModel.playAnimation(key, false, delegate (bool val)
                    {
                        m_blocker_strength--;
                        if (m_blocker_strength <= 0)
                        {
                            RYGamePlayer.SharedInstance().brokeBlockers(m_cellBlockerType);

                            if (m_cellBlockerType == IngredientBlockers.eMovingCounterBlocker || m_cellBlockerType == IngredientBlockers.eStagnantCounterBlocker
                              || m_cellBlockerType == IngredientBlockers.eNormalCounterBlocker || m_cellBlockerType == IngredientBlockers.eColorStagnantCounterBlocker
                              || m_cellBlockerType == IngredientBlockers.eColorNormalCounterBlocker || m_cellBlockerType == IngredientBlockers.eColorMovingCounterBlocker)
                            {
                                cupcakeCollectionAnimation();
                            }
                            else if (m_cellBlockerType == IngredientBlockers.eStationaryChickenEgg)
                            {
                                chickEggCollectionAnimation();
                            }
                            else if (m_cellBlockerType == IngredientBlockers.eBread || m_cellBlockerType == IngredientBlockers.ePopCorn)
                            {
                                genericCollectionAnimation();
                            }
                            else if (m_cellBlockerType == IngredientBlockers.eHoney)
                            {
                                genericCollectionAnimation();
                                if (GameSceneManager.SharedInstance().mGridManager.IsHoneyHasStrengthIsOne(this.x_CoOrdinate, this.y_CoOrdinate))
                                {
                                }
                            }

                            // Clears only the blocker. The ingredient (m_cellIndex) and booster
                            // are kept, and the display refresh below reflects the change.
                            changeCellTypeTo(m_cellIndex, IngredientBlockers.eNone, 0, m_booster);
                        }
                        updateCellDisplay();
                        isAnimationCompleted = true;
                        return;
                    });
                }
            }
            else
            {
                isAnimationCompleted = true;
            }

            // Runs at once, not in the callback. The ingredient under the blocker starts its
            // looping idle whether or not the hit was applied.
            string _cellIdelAnimationKey = RYCellDisplayManager.SharedInstance().getExplicityIngredientAnimationNames(this, CellAnimations.eIdle);
            m_cellSpinModel.playAnimation(_cellIdelAnimationKey, true);
        }
        else if (CELL_TYPE == CellTypes.eGlaze)
        {
            // Glaze plays its idle key rather than a chop key. Its damage is worked out in the
            // callback.
            string _key = RYCellDisplayManager.SharedInstance().getIngridientAnimationNames(this, CellAnimations.eIdle);

            m_blockerSpinModel.playAnimation(_key, false, delegate (bool val)
            {
                List<RYCell> _matchedCell = GameSceneManager.SharedInstance().mGridManager.MATCHED_CELLS;

                // Damage equals booster-affected cells plus matched cells of this ingredient. For
                // example, strength 5 hit by 2 plus 3 cells drops to 0. The clamp on the next line
                // turns strength 3 with 4 hits into 0, not -1.
                m_blocker_strength -= _gridM.totalCellsAffectedByBooster(m_cellIndex) + _gridM.totalCellsOfTypeInMatch(m_cellIndex);
                m_blocker_strength = (m_blocker_strength < 0) ? 0 : m_blocker_strength;
                // The reduced strength is written back with no booster before the break check, so
                // partly damaged glaze shows its new layer.
                changeCellTypeTo(m_cellIndex, m_cellBlockerType, m_blocker_strength, null);
                if (m_blocker_strength <= 0)
                {
                    RYGamePlayer.SharedInstance().brokeBlockers(m_cellBlockerType);

                    if (m_cellBlockerType == IngredientBlockers.eMovingCounterBlocker || m_cellBlockerType == IngredientBlockers.eStagnantCounterBlocker
                      || m_cellBlockerType == IngredientBlockers.eNormalCounterBlocker || m_cellBlockerType == IngredientBlockers.eColorStagnantCounterBlocker
                      || m_cellBlockerType == IngredientBlockers.eColorNormalCounterBlocker || m_cellBlockerType == IngredientBlockers.eColorMovingCounterBlocker)
                    {

                        cupcakeCollectionAnimation();
                    }


                    // Fully broken glaze is cleared to no blocker, keeping the ingredient and the
                    // booster.
                    changeCellTypeTo(m_cellIndex, IngredientBlockers.eNone, 0, m_booster);
                }
                updateCellDisplay();
                isAnimationCompleted = true;
                return;
            }, 1.0f, false);
        }
        else if (CELL_TYPE == CellTypes.ePumkin)
        {
            // Each of these cell types handles its own chop inside playCellAnimation.
            playCellAnimation(CellAnimations.eChop, false);
        }
        else if (CELL_TYPE == CellTypes.eCrate)
        {
            playCellAnimation(CellAnimations.eChop, false);
        }
        else if (CELL_TYPE == CellTypes.eCrabCrate)
        {
            playCellAnimation(CellAnimations.eChop, false);
        }
        else if (CELL_TYPE == CellTypes.ePlant)
        {
            playCellAnimation(CellAnimations.eChop, false);
        }
        else if (CELL_TYPE == CellTypes.eChocolateMonster || CELL_TYPE == CellTypes.eJumpingMonster)
        {
            playCellAnimation(CellAnimations.eChop, false);
        }
        else if (CELL_TYPE == CellTypes.eCrab)
        {
            playCellAnimation(CellAnimations.eChop, false);
        }
        else if (CELL_TYPE == CellTypes.eJar)
        {
            playCellAnimation(CellAnimations.eChop, false);
        }
        else if (CELL_TYPE == CellTypes.eLargeBlockerBottom)
        {
            playCellAnimation(CellAnimations.eChop, false);
        }
        else if (CELL_TYPE == CellTypes.eJelly)
        {
            playCellAnimation(CellAnimations.eChop, false);
        }
        else if (CELL_TYPE == CellTypes.eJumpingBunny)
        {
            playCellAnimation(CellAnimations.eChop, false);
        }
        else if (CELL_TYPE == CellTypes.eHoneyJar)
        {
            playCellAnimation(CellAnimations.eChop, false);
        }
    }

    /// <summary>
    /// Ingredient types, as ints, of the neighbours broken next to this jelly. It is null until the
    /// first one is reported and set back to null after each conversion.
    /// </summary>
    public List<int> JELLY_ADJACENT_CELL_DESTROYED
    {
        get
        {
            return mJellyAdjacentCellsType;
        }
    }

    /// <summary>
    /// Records the broken neighbour's type once, creating the list on first use, and then tries a
    /// conversion. For example, red, red, then green gives a list of red and green.
    /// </summary>
    void JellyAdjacentCellBroken(IngredientsType inType)
    {
        int _index = (int)inType;
        if (mJellyAdjacentCellsType == null)
            mJellyAdjacentCellsType = new List<int>();

        if (!mJellyAdjacentCellsType.Contains(_index))
        {
            mJellyAdjacentCellsType.Add(_index);
        }
        ChangeJellyType();
    }

    /// <summary>
    /// Gives the cell the chosen ingredient while keeping its blocker, strength and booster. The
    /// candidate list is cleared so the next conversion starts fresh. A pooled spiral effect plays,
    /// and the display updates only when that effect calls back.
    /// </summary>
    public void ChangeJellyType(IngredientsType inType)
    {
        changeCellTypeTo(inType, m_cellBlockerType, m_blocker_strength, m_booster);

        mJellyAdjacentCellsType = null;

        var grid = GameSceneManager.SharedInstance().mGridManager;
        RYSpiralEffect _spiralEffect = grid.m_piecesMechanism.getAvailableSpiralEffect();
        _spiralEffect.StartEffect(this.gameObject.transform.position, inType,
          () =>
          {
              updateCellDisplay();
          });
    }

    /// <summary>
    /// Only wobbly jelly converts: the unbraced if covers the whole nested block. It converts only
    /// when the current ingredient is not valid for the player, and only after at least one
    /// neighbour has been recorded.
    /// </summary>
    void ChangeJellyType()
    {
        if (m_cellBlockerType == IngredientBlockers.eWobblyJelly)

            if (RYGamePlayer.SharedInstance().IsValidIngredient(m_cellIndex) == false)
            {
                // Counts the conversion as this cell's blocker hit for the turn.
                m_blockerDestroyedInThisTurn = true;

                var canLoadFinalLayout = RYGridConfigManger.Instance().CanLoadFinalLayout();
                // Final-ingredient mode is on once the final layout can load or the drop
                // percentage has been reached.
                bool _isShootingFinalIngredients = canLoadFinalLayout || RYGridConfigManger.Instance().DropPercentageReached;

                List<int> _candidateIngredientsTypes = JELLY_ADJACENT_CELL_DESTROYED;
                if (_candidateIngredientsTypes != null)
                {
                    IngredientsType _ingredientToConvert = IngredientsType.eNone;
                    // With a single candidate there is nothing to weigh, so it is used directly.
                    if (_candidateIngredientsTypes.Count == 1)
                    {
                        _ingredientToConvert = (IngredientsType)_candidateIngredientsTypes[0];
                    }
                    else
                    {
                        // The distribution array is indexed by the ingredient type int, so each
                        // candidate value must be a valid index into it.
                        float[] stateDistribution = RYGridConfigManger.Instance().GetCurrentPercentageDistribution();
                        int _selectedType = _candidateIngredientsTypes[0];
                        if (_isShootingFinalIngredients == false)
                        {
                            // Normal mode keeps the candidate with the lowest non-zero percentage,
                            // starting from the first one. For example, candidates 2 and 5 with
                            // 0.4 and 0.1 give 5. If the first candidate's percentage is 0 it is
                            // never replaced, because 0 > x is never true.
                            for (int _jellyTypes = 1; _jellyTypes < _candidateIngredientsTypes.Count; _jellyTypes++)
                            {
                                float _currentPercentage = stateDistribution[_candidateIngredientsTypes[_jellyTypes]];
                                if (_currentPercentage != 0 && stateDistribution[_selectedType] > _currentPercentage)
                                {
                                    _selectedType = _candidateIngredientsTypes[_jellyTypes];
                                }
                            }
                        }
                        else if (_isShootingFinalIngredients == true)
                        {
                            // Final mode keeps the highest percentage instead. For example, 0.4
                            // and 0.1 give type 2. Candidates at 0 are skipped.
                            for (int _jellyTypes = 1; _jellyTypes < _candidateIngredientsTypes.Count; _jellyTypes++)
                            {
                                float _currentPercentage = stateDistribution[_candidateIngredientsTypes[_jellyTypes]];
                                if (_currentPercentage != 0 && stateDistribution[_selectedType] < _currentPercentage)
                                {
                                    _selectedType = _candidateIngredientsTypes[_jellyTypes];
                                }
                            }
                        }
                        _ingredientToConvert = (IngredientsType)_selectedType;
                    }
                    // Calls the overload that takes the chosen type, which converts the cell and
                    // clears the candidate list.
                    this.ChangeJellyType(_ingredientToConvert);
                }
            }
    }
    #endregion

    /// <summary>
    /// Same as playCellAnimation but uses the non-random animation player. A chop on a breakable
    /// blocker applies one strength point of damage, allowed once per turn with no override, and
    /// invokes callback once the state is updated or the hit is skipped. Other animations on
    /// breakable blockers or glaze just play on the blocker model. eBoosterAffectedCellBlast clears
    /// the blocker at once without calling callback. Everything else animates the ingredient
    /// itself.
    /// </summary>
    public void playCellAnimationNonRandom(CellAnimations anim, bool loop, float timeScale = 1.0f, Action<bool> callback = null, bool setUpPose = true)
    {
        if (RYGamePlayer.SharedInstance().IsBreakableBlocker(m_cellBlockerType))
        {
            string _key = RYCellDisplayManager.SharedInstance().getIngridientAnimationNames(this, anim);

            if (anim == CellAnimations.eChop)
            {
                // Mussels at strength 1 ignore the chop, but the caller's callback still fires
                // immediately with true.
                if (m_blocker_strength == 1 && m_cellBlockerType == IngredientBlockers.eMussels)
                {
                    isAnimationCompleted = true;
                    if (callback != null)
                        callback(true);
                }
                else
                {
                    isAnimationCompleted = false;
                    if (m_cellBlockerType == IngredientBlockers.eFungus)
                    {
                        GameSceneManager.SharedInstance().mGridManager.setFungusSpawning(false);
                    }

                    // Unlike boosterAffectedBlocker, no m_allowMultipleBlockerDestruction override
                    // exists here, so a second chop this turn only completes.
                    if (m_blockerDestroyedInThisTurn == false)
                    {
                        m_blockerDestroyedInThisTurn = true;
                        if (m_cellBlockerType == IngredientBlockers.eOilSpill || m_cellBlockerType == IngredientBlockers.eFungus || m_cellBlockerType == IngredientBlockers.eCharcoal)
                        {
                            animateBlockerPieces();
                            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_oildrop_fungus_removal_01);
                        }
                        else if (m_cellBlockerType == IngredientBlockers.eColorEater || m_cellBlockerType == IngredientBlockers.eSelfSameColorEater)
                        {
                            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_mouse_hit);
                        }
                        else if (m_cellBlockerType == IngredientBlockers.eStationaryChickenEgg)
                        {
                            animateBlockerPieces();
                            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_egg_blocker_breakage);
                        }
                        else if (m_cellBlockerType == IngredientBlockers.eIceCube)
                        {
                            animateBlockerPieces();
                            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_sideblock_removal_01);
                        }
                        else if (m_cellBlockerType != IngredientBlockers.None)
                        {
                            animateBlockerPieces();
                            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_blocker_removal_01);
                        }

                        // Lifts eggs and color-specific blockers to sorting order 19 so their
                        // break animation draws above neighbouring pieces.
                        if (m_cellBlockerType == IngredientBlockers.eStationaryChickenEgg || RYGamePlayer.SharedInstance().IsColorSpecificBlocker(m_cellBlockerType))
                        {
                            changeSortingOrder(19);
                        }

                        // On completion, strength drops by one. At zero the break is reported, a
                        // collection plays, the blocker is cleared and the display refreshed.
                        // Above zero, color eaters switch to a looping pain animation, honey plays
                        // a collection, and every other type just refreshes.
                        m_blockerSpinModel.playAnimationNoRandom(_key, loop, delegate (bool val)
                        {
                            m_blocker_strength--;
                            if (m_blocker_strength <= 0)
                            {
                                RYGamePlayer.SharedInstance().brokeBlockers(m_cellBlockerType);

                                if (m_cellBlockerType == IngredientBlockers.eMovingCounterBlocker || m_cellBlockerType == IngredientBlockers.eStagnantCounterBlocker
                                  || m_cellBlockerType == IngredientBlockers.eNormalCounterBlocker || m_cellBlockerType == IngredientBlockers.eColorStagnantCounterBlocker
                                  || m_cellBlockerType == IngredientBlockers.eColorNormalCounterBlocker || m_cellBlockerType == IngredientBlockers.eColorMovingCounterBlocker)
                                {
                                    cupcakeCollectionAnimation();
                                }
                                else if (m_cellBlockerType == IngredientBlockers.eStationaryChickenEgg)
                                {
                                    chickEggCollectionAnimation();
                                }
                                else if (m_cellBlockerType == IngredientBlockers.eBread || m_cellBlockerType == IngredientBlockers.ePopCorn)
                                {
                                    genericCollectionAnimation();
                                }
                                changeCellTypeTo(m_cellIndex, IngredientBlockers.eNone, 0, m_booster);
                                updateCellDisplay();
                            }
                            else
                            {
                                if (m_cellBlockerType == IngredientBlockers.eColorEater || m_cellBlockerType == IngredientBlockers.eSelfSameColorEater)
                                {
                                    string _newKey = RYCellDisplayManager.SharedInstance().getIngridientAnimationNames(this, CellAnimations.ePain);
                                    // The pain loop replaces the chop pose.
                                    // updateCellDisplay(false) is then used, unlike the plain
                                    // refresh in the other branches.
                                    m_blockerSpinModel.playAnimationNoRandom(_newKey, true);
                                    updateCellDisplay(false);
                                }
                                else if (m_cellBlockerType == IngredientBlockers.eHoney)
                                {
                                    genericCollectionAnimation();
                                    if (GameSceneManager.SharedInstance().mGridManager.IsHoneyHasStrengthIsOne(this.x_CoOrdinate, this.y_CoOrdinate))
                                    {
                                    }
                                }
                                else
                                {
                                    updateCellDisplay();
                                }
                            }



                            // Completion and the caller's callback come after all state changes,
                            // so the caller sees the new strength and cell type.
                            isAnimationCompleted = true;

                            if (callback != null)
                                callback(true);
                            return;
                        }, timeScale, setUpPose);
                    }
                    else
                    {
                        isAnimationCompleted = true;
                        if (callback != null)
                            callback(true);
                    }
                }
            }
            else
            {
                // Non-chop animations cause no damage. Color eaters play at a random speed between
                // 0.9 and 1.2 instead of timeScale, so eaters on the board move out of step.
                if (m_cellBlockerType == IngredientBlockers.eColorEater || m_cellBlockerType == IngredientBlockers.eSelfSameColorEater)
                {
                    m_blockerSpinModel.playAnimationNoRandom(_key, loop, callback, UnityEngine.Random.Range(0.9f, 1.2f), setUpPose);
                }
                else
                {
                    m_blockerSpinModel.playAnimationNoRandom(_key, loop, callback, timeScale, setUpPose);
                }
            }
            // A star under a blocker uses the chop-idle animation as its idle instead of the plain
            // idle.
            string _cellIdelAnimationKey = RYCellDisplayManager.SharedInstance().getExplicityIngredientAnimationNames(this, m_cellIndex == IngredientsType.eStar ? CellAnimations.eChopIdle : CellAnimations.eIdle);
            m_cellSpinModel.playAnimationNoRandom(_cellIdelAnimationKey, true);
        }
        else if (CELL_TYPE == CellTypes.eGlaze)
        {
            string _key = RYCellDisplayManager.SharedInstance().getIngridientAnimationNames(this, anim);
            // Glaze takes no damage here. The animation plays and callback is passed straight to
            // the animation player.
            m_blockerSpinModel.playAnimationNoRandom(_key, loop, callback, timeScale, setUpPose);

            string _cellIdelAnimationKey = RYCellDisplayManager.SharedInstance().getExplicityIngredientAnimationNames(this, CellAnimations.eIdle);
            m_cellSpinModel.playAnimationNoRandom(_cellIdelAnimationKey, true);
        }
        else if (anim == CellAnimations.eBoosterAffectedCellBlast)
        {
            // Booster blast clears the blocker and refreshes at once. No animation plays and
            // callback is not invoked in this branch.
            changeCellTypeTo(m_cellIndex, IngredientBlockers.eNone, 0);

            updateCellDisplay();
        }
        else
        {
            // Bouncing pieces draw at order 14, above the order 12 used for other ingredient
            // animations.
            if (anim == CellAnimations.eBounce)
            {
                changeSortingOrder(14);
            }
            else
            {
                changeSortingOrder(12);
            }

            string _key = RYCellDisplayManager.SharedInstance().getIngridientAnimationNames(this, anim);
            // A chopped star plays its pressed animation, and a pooled star collection flies from
            // the cell toward Vector3.zero as a star reward.
            if (anim == CellAnimations.eChop && m_cellIndex == IngredientsType.eStar)
            {
                _key = RYCellDisplayManager.SharedInstance().getIngridientAnimationNames(this, CellAnimations.ePressed);
                RYStarCollection _starCollection = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableStarCollection();
                _starCollection.StartAnimation(this.gameObject.transform.position, Vector3.zero, RewardTypes.eStars);
                m_cellSpinModel.playAnimationNoRandom(_key, loop, delegate (bool val)
                {
                    RYGridManager _gridManager = GameSceneManager.SharedInstance().mGridManager;

                    // A star on a table-cloth cell turns tablecloth spreading on. Once spreading
                    // is on, whether set here or earlier, this cell receives tablecloth.
                    bool _isExclusive = _gridManager.HasTableCloth(x_CoOrdinate, y_CoOrdinate);
                    if (_isExclusive)
                        _gridManager.CAN_SPRED_TABLECLOTH = true;

                    if (_gridManager.CAN_SPRED_TABLECLOTH)
                        _gridManager.SetTableCloth(x_CoOrdinate, y_CoOrdinate);


                    // The star is removed entirely. The caller's callback runs before the star is
                    // counted and the cell is handed to collectCollectible.
                    changeCellTypeTo(IngredientsType.eNone, IngredientBlockers.eNone, 0);
                    isAnimationCompleted = true;

                    if (callback != null)
                        callback(true);

                    RYGamePlayer.SharedInstance().collectedIngredients(IngredientsType.eStar);
                    GameSceneManager.SharedInstance().mGridManager.collectCollectible(this);

                    updateCellDisplay();
                }, timeScale, setUpPose);
            }
            else
                if (anim == CellAnimations.eBounce)
            {
                // Both remaining branches play the ingredient animation with the caller's settings
                // unchanged.
                m_cellSpinModel.playAnimationNoRandom(_key, loop, callback, timeScale, setUpPose);
            }
            else
            {
                m_cellSpinModel.playAnimationNoRandom(_key, loop, callback, timeScale, setUpPose);
            }
        }
    }

    /// <summary>
    /// Coroutine that waits the fixed delay, then plays the pumpkin's pain animation once and
    /// raises it to order 19.
    /// </summary>
    IEnumerator waitAndGrowPumpkin()
    {
        yield return RYConstants.kPointFourSeconds;
        this.playCellAnimation(CellAnimations.ePain, false);
        changeSortingOrder(19);
    }

    /// <summary>
    /// Coroutine that refreshes the display with the blocker scaled to zero, shows it again after
    /// the delay, and plays pain once. When pain ends, the idle animation loops.
    /// </summary>
    public IEnumerator RespawnCarrot()
    {
        updateCellDisplay();
        m_blockerSpinModel.transform.localScale = Vector3.zero;
        yield return RYConstants.kPointFourSeconds;
        m_blockerSpinModel.transform.localScale = Vector3.one;
        this.playCellAnimation(CellAnimations.ePain, false, 1.0f, delegate (bool b)
        {
            playCellAnimation(CellAnimations.eIdle, true, 1.0f, delegate (bool n)
           {
           }, false);
        }, false);
        changeSortingOrder(19);
    }
    #region Plant Data

    /// <summary>
    /// Always false for cells that are not plants, whatever m_plantData holds.
    /// </summary>
    public bool isPlantGrownUp
    {
        get
        {
            bool _isGrownup = false;
            if (CELL_TYPE == CellTypes.ePlant)
            {
                _isGrownup = m_plantData.m_grownUp;
            }
            return _isGrownup;
        }
    }

    /// <summary>
    /// Cleared on each cell chosen as a seed target in throwSeeds, so later target searches can
    /// tell which cells are already taken.
    /// </summary>
    public bool IS_AVAILABLE_TO_THROW_SEED
    {
        get
        {
            return mIsAvailableToThrowSeed;
        }
        set
        {
            mIsAvailableToThrowSeed = value;
        }
    }
    /// <summary>
    /// Only a grown plant throws. It stops being grown, picks up to m_totalTomatoToSpawn target
    /// cells, starts the seed coroutine on them and plays a chop at speed 1.5. callback gets (true,
    /// type) after the chop ends. A plant that is not grown, or a cell that is not a plant, gets
    /// (false, type) immediately.
    /// </summary>
    public void throwSeeds(Action<bool, IngredientBlockers> callback)
    {
        if (CELL_TYPE == CellTypes.ePlant)
        {
            if (m_plantData.m_grownUp)
            {
                m_plantData.m_grownUp = false;

                RYGridManager _gridmanager = GameSceneManager.SharedInstance().mGridManager;
                int _totalTomato = m_plantData.m_totalTomatoToSpawn;

                List<RYCell> _targetRand = new List<RYCell>();
                IngredientsType _currenIngre = m_plantData.m_ingredientType;

                // Toasters and popcorn machines throw no ingredient. Their targets come from the
                // bread or popcorn spawn points instead of a seed search.
                if (m_cellBlockerType == IngredientBlockers.eBreadToaster)
                {
                    _currenIngre = IngredientsType.eNone;
                }
                if (m_cellBlockerType == IngredientBlockers.ePopCornMachine)
                {
                    _currenIngre = IngredientsType.eNone;
                }

                //throwing seeds
                for (int i = 0; i < _totalTomato; i++)
                {
                    List<RYCell> _ignoredCell = new List<RYCell>();
                    _ignoredCell.AddRange(_targetRand);
                    RYCell _specifiedNeighborCell = null;
                    if (m_cellBlockerType == IngredientBlockers.eBreadToaster)
                    {
                        _specifiedNeighborCell = _gridmanager.GetNextSpawnPointCell(IngredientBlockers.eBread);
                    }
                    else if (m_cellBlockerType == IngredientBlockers.ePopCornMachine)
                    {

                        _specifiedNeighborCell = _gridmanager.GetNextSpawnPointCell(IngredientBlockers.ePopCorn);

                    }
                    else
                    {
                        // The cells already chosen are passed in so the search can exclude them.
                        _specifiedNeighborCell = _gridmanager.cellToThrowSeed(_currenIngre, _targetRand);
                    }

                    // A null target is dropped, so fewer targets than requested are possible. For
                    // example, 3 requested with one null result gives 2 targets.
                    if (_specifiedNeighborCell != null)
                    {
                        _specifiedNeighborCell.IS_AVAILABLE_TO_THROW_SEED = false;
                        _targetRand.Add(_specifiedNeighborCell);
                    }
                }

                StartCoroutine(throwSeeds(_targetRand));

                // The blocker type is saved now, so the callback reports the type at throw time
                // even if the cell changes during the animation.
                var _bckType = m_cellBlockerType;
                string _key = RYCellDisplayManager.SharedInstance().getIngridientAnimationNames(this, CellAnimations.eChop);
                m_blockerSpinModel.playAnimationNoRandom(_key, false, delegate (bool val)
                {
                    m_blocker_strength--;
                    if (m_blocker_strength <= 0)
                    {
                        RYGamePlayer.SharedInstance().brokeBlockers(m_cellBlockerType);

                        // Plants are never removed here. Reaching zero reports a break and refills
                        // strength. For example, with a total of 3, strength goes 3, 2, 1, 0, then
                        // the break is reported and strength is reset to 3.
                        m_blocker_strength = m_plantData.m_totalStrength;
                        updateCellDisplay();
                        isAnimationCompleted = true;
                    }
                    else
                    {
                        updateCellDisplay();
                        isAnimationCompleted = true;
                    }
                    if (callback != null)
                        callback(true, _bckType);

                    return;
                }, 1.5f);
            }
            else
            {
                if (callback != null)
                    callback(false, m_cellBlockerType);
            }
        }
        else
        {
            if (callback != null)
                callback(false, m_cellBlockerType);
        }
    }
    #endregion

    #region isLargeBlockerValidForDestruction

    /// <summary>
    /// Only the bottom cell of a large blocker can qualify. The hit ingredient is stored in
    /// mIcingFlowerIngredientType whether or not it was targeted.
    /// </summary>
    bool isLargeBlockerValidForDestruction(IngredientsType ingT)
    {
        bool _isValid = false;
        if (CELL_TYPE == CellTypes.eLargeBlockerBottom)
        {
            _isValid = m_LargeBlocker.IsTargettedIngredient(ingT);
            mIcingFlowerIngredientType = ingT;
        }

        return _isValid;
    }
    #endregion

    /// <summary>
    /// Coroutine that waits a short delay, then resets honey at this cell's own coordinates rather
    /// than at x and y.
    /// </summary>
    public IEnumerator CollectHoney(int x, int y, int inInitialStrength)
    {
        yield return RYConstants.kPointOneTwoSeconds;
        RYGridManager _gridmanager = GameSceneManager.SharedInstance().mGridManager;

        _gridmanager.ResetHoney(x_CoOrdinate, y_CoOrdinate);

        if (_gridmanager.IsHoneyHasStrengthIsOne(x, y))
        {
        }
    }

    /// <summary>
    /// Plays the collection effect at once, with no delay and no honey reset.
    /// </summary>
    public void CollectHoney(int x, int y)
    {
        genericCollectionAnimation();

        RYGridManager _gridmanager = GameSceneManager.SharedInstance().mGridManager;
        if (_gridmanager.IsHoneyHasStrengthIsOne(x, y))
        {
        }
    }
}
