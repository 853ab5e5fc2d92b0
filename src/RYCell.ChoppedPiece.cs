/*
 * Runs the chop sequence for one matched cell as a coroutine. A cut piece or ingredient piece is
 * flown toward a collecting blocker, the chef or the recipe, and the grid manager is then told to
 * chop the next cell of the same match. After that the cell is emptied, tablecloth is spread if
 * the grid allows it, and the routine waits until every affected cell is destroyed before raising
 * isAnimationCompleted. Booster bit flags choose a blast particle and chef booster, and a filter
 * limits which large-blocker cells boosters may destroy.
 */
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using Remy;
using Remy.Tutorial;
using System.Collections;
using UnityEngine;
using I2.Loc;
using Remy.Mechanics.IngredientDestructionMechanism;
using Remy.Utilities;
public partial class RYCell : MonoBehaviour, IRYCell {

    #region Private Functions
    /// <summary>
    /// Glaze cells skip every piece animation and go straight to nextCellToChop, so the chain
    /// through m_matchIndex continues for them too.
    /// </summary>
    IEnumerator playPiece() {
        int i = 0;
        m_cellSpinModel.gameObject.SetActive (false);
        if (CELL_TYPE != CellTypes.eGlaze) {
            RYChefAnimation currentChef = GameSceneManager.SharedInstance().mChefController.CURRENT_CHEF;
            RYRecipeAnimation recipe = GameSceneManager.SharedInstance().mRecipeController.CURRENT_RECIPE;
            RYChefPlayerController controller = GameSceneManager.SharedInstance().mChefController;
            // isRecipeExist is true only when a current chef exists, the chef controller is null
            // or active, and the current recipe is not a basket recipe. When it is false, the
            // cut-piece branch is used.
            bool isRecipeExist = ((recipe != null && recipe.mRecipeType == RecipeType.eBasket) || (controller != null && !controller.gameObject.activeSelf) || currentChef == null) ? false : true;
            // The tutorial pointer-up flag forces the cut-piece branch even when a chef target
            // exists.
            bool shouldForceRecipe = GameSceneManager.SharedInstance ().mGridManager.TutorialMatchWhenPointerUp? true : false;
            // Publishes this cell and the match size on the player singleton before any animation
            // starts.
            RYGamePlayer.SharedInstance().MATCHED_CELL = this;
            RYGamePlayer.SharedInstance().MATCH_COUNT = GameSceneManager.SharedInstance().mGridManager.MATCHED_CELLS.Count;
            // Rainbow cells spawn no piece; they only pass the chain on to the next cell.
            if (m_cellIndex == IngredientsType.eRainbow)
            {
                m_cellSpinModel.gameObject.SetActive(false);
                GameSceneManager.SharedInstance().mGridManager.nextCellToChop(m_matchIndex);
            }
            else if (!isRecipeExist || shouldForceRecipe)
            {
                // If the pool has no free cut piece, this branch neither animates nor calls
                // nextCellToChop.
                RYIngredientCutPieces piece = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableIngredientCutPieces(this);
                if (piece != null)
                {
                    bool isChefExists = currentChef != null ? true : false;
                    Vector3 pos = Vector3.zero;
                    RYLargeBlocker groceryBag = GameSceneManager.SharedInstance().mGridManager.mLargeBlockerObjectManager.GetGroceryBagOfCollectibleType(m_cellIndex);
                    // The jam-jar stack lookup writes its own target into pos through the out
                    // parameter, so that branch does not reassign pos.
                    RYLargeBlocker jamJar = GameSceneManager.SharedInstance().mGridManager.mLargeBlockerObjectManager.GetJamJarStackOfCollectibleType(m_cellIndex, out pos);
					RYLargeBlocker jamJarQueue = GameSceneManager.SharedInstance().mGridManager.mLargeBlockerObjectManager.GetJamJarQueueCollectableTypes(m_cellIndex);
                    // Targets are tried in a fixed priority: grocery bag, jam-jar stack, jam-jar
                    // queue, chef, then recipe.
                    if (groceryBag != null)
                    {
						groceryBag.playCellAnimation(CellAnimations.eChop, false, 1.0f, m_cellIndex);
                        GameSceneManager.SharedInstance().mGridManager.mIsBasketCollectionExists = true;
                        groceryBag.UpdateCellBlockerDisplay(1);
                        pos = groceryBag.gameObject.transform.position;
                        GameSceneManager.SharedInstance().mGridManager.mIsBasketCollectionExists = true;
                        piece.startAnimation(this.gameObject.transform.position, this, pos);
                    }
                    else if (jamJar != null)
                    {
						jamJar.playCellAnimation(CellAnimations.eChop, false, 1.0f, m_cellIndex, null, false);
                        GameSceneManager.SharedInstance().mGridManager.mIsBasketCollectionExists = true;
                        jamJar.UpdateCellBlockerDisplay(1);
                        GameSceneManager.SharedInstance().mGridManager.mIsBasketCollectionExists = true;
                        piece.startAnimation(this.gameObject.transform.position, this, pos);

                    }
					else if (jamJarQueue != null)
					{
						pos = jamJarQueue.gameObject.transform.position;
						jamJarQueue.playCellAnimation(CellAnimations.eChop, false, 1.0f, m_cellIndex, null, false);
						GameSceneManager.SharedInstance().mGridManager.mIsBasketCollectionExists = true;
						jamJarQueue.UpdateCellBlockerDisplay(1);
						GameSceneManager.SharedInstance().mGridManager.mIsBasketCollectionExists = true;
						piece.startAnimation(this.gameObject.transform.position, this, pos);
					}
                    else if (!shouldForceRecipe && isChefExists && recipe.mRecipeType != RecipeType.eBasket && (controller != null) && controller.gameObject.activeSelf)
                    {
                        // The chef is the target only when not forced, a chef exists, the recipe
                        // is not a basket recipe and the controller is active.
                        pos = GameSceneManager.SharedInstance().mChefController.GetPositionOfCurrentChef().position;

                    }
                    else
                    {
                        // Fallback target when no collector matched and the chef conditions
                        // failed.
                        pos = GameSceneManager.SharedInstance().mRecipeController.GetPositionOfCurrentRecipe();
                    }
                    Vector3 piecPos = this.gameObject.transform.position;
                    // On iPhone X the start point is flattened to z = 0; other devices keep the
                    // cell's own z.
                    if (RYUtilities.IsDeviceIPhoneX())
                    {
                        piecPos.z = 0f;
                    }
                    // This call runs when there is no recipe or the recipe is not goal-specific.
                    // The last argument is true only when a grocery bag or jam-jar stack was
                    // found; the queue is not counted.
                    if(recipe == null || !RYGamePlayer.SharedInstance().IsGoalSpecificRecipe(recipe.mRecipeType))
                    {
						piece.startAnimation(piecPos, this, pos, groceryBag != null || jamJar != null);
                    }


                    // Stagger before the next chop: 0.05 s by default, 0.1 s for matches of three
                    // or fewer cells (a 3-cell match waits 0.1 s, a 5-cell match 0.05 s). Any
                    // exception while reading the count is swallowed and the default is kept.
                    float waitTime = .05f;
                    try
                    {
                        if (GameSceneManager.SharedInstance().mGridManager.MATCHED_CELLS.Count <= 3)
                        {
                            waitTime = 0.1f;
                        }
                    }
                    catch
                    {

                    }
                    // Yielding here is what spaces out the chops of one match over time.
                    yield return new WaitForSeconds(waitTime);
                    if (i == 0)
                        GameSceneManager.SharedInstance().mGridManager.nextCellToChop(m_matchIndex);

                }
            }
            else
            {
                // Ingredient-piece branch, used when a chef target exists and the tutorial does
                // not force the cut piece.
                RYIngridientPiece piece = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableIngridientPiece(this);
                if (piece != null)
                {
                    Vector3 pos = Vector3.zero;
                    RYLargeBlocker groceryBag = GameSceneManager.SharedInstance().mGridManager.mLargeBlockerObjectManager.GetGroceryBagOfCollectibleType(m_cellIndex);
                    RYLargeBlocker jamJar = GameSceneManager.SharedInstance().mGridManager.mLargeBlockerObjectManager.GetJamJarStackOfCollectibleType(m_cellIndex, out pos);
					RYLargeBlocker jamjarQueue = GameSceneManager.SharedInstance().mGridManager.mLargeBlockerObjectManager.GetJamJarQueueCollectableTypes(m_cellIndex);
                    if (groceryBag != null)
                    {
                        // Here the blocker display is updated before its chop animation, the
                        // reverse of the cut-piece branch.
                        groceryBag.UpdateCellBlockerDisplay(1);
						groceryBag.playCellAnimation(CellAnimations.eChop, false, 1.0f, m_cellIndex);

                        pos = groceryBag.gameObject.transform.position;
                        GameSceneManager.SharedInstance().mGridManager.mIsBasketCollectionExists = true;
                        piece.startAnimation(this.gameObject.transform.position, this, pos);
                    }
                    else if (jamJar != null)
                    {
                        jamJar.UpdateCellBlockerDisplay(1);
						jamJar.playCellAnimation(CellAnimations.eChop, false, 1.0f, m_cellIndex, null, false);
                        GameSceneManager.SharedInstance().mGridManager.mIsBasketCollectionExists = true;
                        piece.startAnimation(this.gameObject.transform.position, this, pos);
                    }
					else if (jamjarQueue != null)
					{
						jamjarQueue.UpdateCellBlockerDisplay(1);
						pos = jamjarQueue.gameObject.transform.position;
						jamjarQueue.playCellAnimation(CellAnimations.eChop, false, 1.0f, m_cellIndex, null, false);
						GameSceneManager.SharedInstance().mGridManager.mIsBasketCollectionExists = true;
						piece.startAnimation(this.gameObject.transform.position, this, pos);
					}
                    else if (!RYGamePlayer.SharedInstance().IsGoalSpecificRecipe(GameSceneManager.SharedInstance().mRecipeController.CURRENT_RECIPE.mRecipeType))
                    {
                        piece.startAnimation(this.gameObject.transform.position, this);
                    }


                    // Both paths leave the wait at zero. The yield below still suspends the
                    // coroutine, so a collector target delays nextCellToChop by a frame.
                    float waitTime = 0f;
                    try
                    {
                        if (GameSceneManager.SharedInstance().mGridManager.MATCHED_CELLS.Count <= 3)
                        {
                            waitTime = 0f;
                        }
                    }
                    catch
                    {

                    }

					if (groceryBag != null || jamJar != null || jamjarQueue != null) {
						yield return new WaitForSeconds (waitTime);
					}

                    if (i == 0)
                        GameSceneManager.SharedInstance().mGridManager.nextCellToChop(m_matchIndex);
                }
            }
        }
        else
        {
            // Glaze path: no piece is spawned; the chain continues immediately.
            GameSceneManager.SharedInstance().mGridManager.nextCellToChop (m_matchIndex);
      
		}
        
        // A booster index of 0 means no booster.
        bool isBoosterExist = m_booster != null &&  m_booster.m_boosterIndex != 0;

        var grid = GameSceneManager.SharedInstance().mGridManager;
        // Once any chopped cell has tablecloth, CAN_SPRED_TABLECLOTH is set and is not cleared
        // here. Every later chopped cell therefore also gets tablecloth while the flag stays set.
        bool allow_tableCloth = grid.HasTableCloth(x_CoOrdinate, y_CoOrdinate, null, null);
        if (allow_tableCloth)
        {
            grid.CAN_SPRED_TABLECLOTH = true;
        }
        if (grid.CAN_SPRED_TABLECLOTH)
            grid.SetTableCloth(x_CoOrdinate, y_CoOrdinate);

        // The cell is cleared to an empty ingredient with no blocker only after the pieces were
        // launched, because they read this cell's type and position.
        changeCellTypeTo(IngredientsType.eNone, IngredientBlockers.eNone, 0, null);
        updateCellDisplay(true);


        // Booster cells yield one extra step unless the level-complete screen is already shown.
        if (isBoosterExist && !RYGamePlayer.SharedInstance().LEVEL_COMPLETE_SHOWN) {
            yield return RYConstants.kZeroSecond;
        }
        
        // m_allAffectedCellsDestroyed is not set in this routine, so completion depends on other
        // code setting it. isAnimationCompleted is the signal that this chop sequence has
        // finished.
        yield return new WaitUntil(()=>m_allAffectedCellsDestroyed == true);
        isAnimationCompleted = true;
    }

    /// <summary>
    /// booster is a bit mask checked in order: 1 horizontal, 2 vertical, 16 bomb, and only the
    /// first set bit gets a particle. For example, 3 gives only a horizontal particle. The bomb
    /// sound plays even when no particle is free, and activateChefBooster receives the full value
    /// for any nonzero mask.
    /// </summary>
    void boosterBlastEffects(int booster) {
        if (booster != 0) {
            if ((booster & 1) != 0) {
                RYBoosterParticle particle = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableBoosterParticleEffect();
                if (particle != null) {
                    particle.startAnimation(gameObject.transform.position, IngredientBoosters.eHorizontalBooster, m_cellIndex);
                }
            }
            else if ((booster & 2) != 0) {
                RYBoosterParticle particle = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableBoosterParticleEffect();
                if (particle != null) {
                    particle.startAnimation(gameObject.transform.position, IngredientBoosters.eVerticalBooster,m_cellIndex);
                }
            }
            else if ((booster & 16) != 0) {
                RYBoosterParticle particle = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableBoosterParticleEffect();
                RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_bomb,false,0,1,1);
                if (particle != null) {
                    particle.startAnimation(gameObject.transform.position, IngredientBoosters.eBomberBooster, m_cellIndex);
                }
            }
            RYGamePlayer.SharedInstance().activateChefBooster(booster);
        }
    }

    /// <summary>
    /// Checks whether the given Cell eligible for destruction for the boosters
    /// </summary>
    /// <param name="inCell">RYCell instance to check if is eligible for destruction</param>
    private bool isCellValidForBoosterDestruction(RYCell inCell) {
		// Only large-blocker bottom cells of the rainbow cake, essence bottle or icing flowers
		// types are filtered. Every other cell is accepted.
		if (inCell.CELL_BLOCKER == IngredientBlockers.eLargeBlockerBottom && (inCell.m_LargeBlocker.LARGE_BLOCKER_TYPE == IngredientBlockers.eRainbowCake
		    || inCell.m_LargeBlocker.LARGE_BLOCKER_TYPE == IngredientBlockers.eEssenceBottle || inCell.m_LargeBlocker.LARGE_BLOCKER_TYPE == IngredientBlockers.eIcingFlowers))
		{
			// The repeated type checks already hold at this point, so the result equals
			// isLargeBlockerValidForDestruction called with this cell's ingredient type.
			bool isValidCell = inCell.isLargeBlockerValidForDestruction (m_cellIndex) && inCell.CELL_BLOCKER == IngredientBlockers.eLargeBlockerBottom && (inCell.m_LargeBlocker.LARGE_BLOCKER_TYPE == IngredientBlockers.eRainbowCake 
			                  || inCell.m_LargeBlocker.LARGE_BLOCKER_TYPE == IngredientBlockers.eEssenceBottle || inCell.m_LargeBlocker.LARGE_BLOCKER_TYPE == IngredientBlockers.eIcingFlowers);
			return isValidCell;
		}
		else
		{
			return true;
		}
    }
    #endregion
}
