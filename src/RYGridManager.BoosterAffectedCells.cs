/*
 * Adds booster hit-area logic to the grid manager, along with end-of-level reward cell picking,
 * overlay fading, splash colouring and the chop animation chain. Each booster method reads the
 * booster cell's CELL_BOOSTER_RANGE, walks outward with getCellAtPosition, and filters candidates
 * by blocker, cell type and the shared m_matchedCells list. The chop chain runs through
 * nextCellToChop and nextPieceAnim along m_matchedCells. After the last cell, it waits for every
 * grid cell and large blocker to finish animating, then resets cell sizes and calls
 * candyMovementAfterMatch. levelCompleteRewards fills m_rewardSelectedCells and ends by calling
 * rewardLastFallAnimCompleted(-1).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
using Remy;

public partial class RYGridManager : MonoBehaviour {

	/// <summary>
	/// Coroutine run when a level is completed. It hides the black overlay and tutorial panel, then
	/// rebuilds m_rewardSelectedCells from a random sample of eligible grid cells. Whether or not
	/// any cells were picked, it finishes by calling rewardLastFallAnimCompleted(-1).
	/// </summary>
	public IEnumerator levelCompleteRewards()
	{
        if(RYGridConfigManger.Instance().LevelHasTutorial())
        {
        }

        stopBlackOverlay();
        hideTutorialPanel(0);
        // The selection list is a field that persists between levels, so it must be emptied before
        // sampling; otherwise cells from an earlier completion would stay in it.
        m_rewardSelectedCells.Clear();
		int moves = RYGamePlayer.SharedInstance().REMAINING_MOVES;
		// The pool of candidates holds only eNormal cells whose ingredient is not a star,
		// broomstick or rainbow and that RYGamePlayer reports as a valid ingredient.
		List<RYCell> availableValidCells = new List<RYCell>();
			for (int j = 0; j < m_GridRowCount; j++) 
			{
				for (int k = 0; k < m_GridColumnCount; k++) 
				{
					if (m_cells [j,k].CELL_TYPE == CellTypes.eNormal 
						&& m_cells [j,k].CELL_INDEX != IngredientsType.eStar 
						&& m_cells [j,k].CELL_INDEX != IngredientsType.eBroomStick 
						&& m_cells [j,k].CELL_INDEX != IngredientsType.eRainbow
						&& RYGamePlayer.SharedInstance().IsValidIngredient(m_cells [j,k].CELL_INDEX))
					{
						availableValidCells.Add (m_cells [j,k]);
					}
				}
			}

        int replayCount = RYUserConfigManager.SharedInstance().getReplayCount(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
        int starToCredit = RYRewardManager.SharedInstance().getStarToCreditOnLevelComplete(RYGamePlayer.SharedInstance().CURRENT_LEVEL, replayCount +1);
        int currentlyCrediting = 0;

        if (starToCredit > 2)
		{
             currentlyCrediting = Mathf.CeilToInt( starToCredit / 2);
		}
		
		if(availableValidCells.Count < currentlyCrediting)
		{
			currentlyCrediting = availableValidCells.Count;
		}

		int count = 0;

		// At most ten reward cells are ever drawn, however many moves remain. For example, 15
		// remaining moves are treated as 10.
		if (moves > 10) {
			moves = 10;
		}

		// The loop always runs `moves` times but adds a cell only while the pool is non-empty, so
		// the number picked is min(moves, pool size). With 4 moves and 6 candidates, 4 cells are
		// picked; with 10 moves and 3 candidates, 3 are picked.
		while (count < moves)
		{
			if (availableValidCells.Count > 0)
			{
				// Each picked cell is removed from the pool, so no cell can be selected twice.
				int rowColumnIndex = UnityEngine.Random.Range (0, availableValidCells.Count);
				m_rewardSelectedCells.Add (availableValidCells [rowColumnIndex]);
				availableValidCells.RemoveAt (rowColumnIndex);
			}
			count++;
		} 
        currentlyCrediting = 0;
        IngredientBoosters[] boosterToGenerate = new IngredientBoosters[2];
        boosterToGenerate[0] = IngredientBoosters.eHorizontalBooster;
        boosterToGenerate[1] = IngredientBoosters.eVerticalBooster;

        if (m_rewardSelectedCells != null && m_rewardSelectedCells.Count > 0)
        {
        }
        float timeGapBetweenRewardFall = 0.20f;
        bool alterTimeGap = false;
        if (m_rewardSelectedCells.Count > 8)
        {
            alterTimeGap = true;
        }
        float totalTimeRequiredToFall = 0;
        for(int i = 0; i < m_rewardSelectedCells.Count; i++)
        {
            if(alterTimeGap && i % 3 == 0)
            {
                totalTimeRequiredToFall += 0.01f;
            }
            else
            {
                totalTimeRequiredToFall += timeGapBetweenRewardFall;
            }
        }

        WaitForSeconds shortDelay = new WaitForSeconds(0.01f);
        WaitForSeconds longDelay = new WaitForSeconds(timeGapBetweenRewardFall);

        // When nothing was selected, the completion callback fires immediately in the same frame
        // and the coroutine stops.
        if (m_rewardSelectedCells.Count == 0)
        {
            rewardLastFallAnimCompleted(-1);
            yield break;
        }
        // Otherwise the callback is delayed by one frame.
        yield return null;
        rewardLastFallAnimCompleted(-1);
	}

    /// <summary>
    /// Clears the chef controller's grid-overlay flag only when both m_kitchenActivityCompleted and
    /// m_allMoveEffectsCompleted are set and a chef controller exists. The fade is a separate
    /// condition: it runs only when FirstMatch is null and no forced tutorial is active, so the
    /// flag can be cleared while the overlay stays visible.
    /// </summary>
    private void hideOverlay()
    {
        if(m_kitchenActivityCompleted && m_allMoveEffectsCompleted && GameSceneManager.SharedInstance().mChefController != null)
        {
            GameSceneManager.SharedInstance().mChefController.IS_GRID_OVERLAY_ACTIVE = false;
            if(FirstMatch == null && !RYTutorialManager.SharedInstance().FORCED_TUTORIAL)
            {
                float alpha = m_finalAlpha;
                // Fades from m_finalAlpha down to 0 over m_overlayTime seconds.
                animateOverLay(alpha, 0, m_overlayTime, false, false);
            }
        }
    }

    /// <summary>
    /// Passes the alpha to the grid base manager. Any exception, including one from a missing
    /// manager, is caught and ignored, so a failure leaves the overlay alpha unchanged without an
    /// error.
    /// </summary>
    private void changeAlphaOfOverLay(float alpha)
    {
        try
        {
            GameSceneManager.SharedInstance().mGridBaseManager.changeOverLaysAlpha(alpha);
        }
        catch(Exception)
        {
        }
    }

	/// <summary>
	/// Starts one step of the chop chain as a coroutine on this component. Each call handles the
	/// cell after `index` in m_matchedCells, or finishes the chain if `index` is the last one.
	/// </summary>
	public void nextCellToChop(int index)
	{
        StartCoroutine(nextPieceAnim(index));
	}

	/// <summary>
	/// Returns the m_matchedCells list itself rather than a copy, so changes made by callers affect
	/// the booster filters and the chop chain in this class.
	/// </summary>
	public List<RYCell> MATCHED_CELLS
	{
		get
		{
			return m_matchedCells;
		}
	}


    /// <summary>
    /// Waits one frame, then shows a coloured splash at `pos` for any cell that is not a rainbow.
    /// The colour depends on the ingredient; ingredients not listed in the switch keep white.
    /// </summary>
    private IEnumerator displaySplash(Positions p, Vector3 pos,RYCell cell)
    {
        yield return null;
        if (cell.CELL_INDEX != IngredientsType.eRainbow)
        {
            Color c = Color.white;
            switch (cell.CELL_INDEX)
            {
                case IngredientsType.eFruits:
                    c = new Color(1, 70F / 255F, 58F / 255F);
                    break;
                case IngredientsType.eMeat:
                    c = new Color(1, 145F / 255F, 174F / 255F);
                    break;
                case IngredientsType.eMilkProducts:
                    c = new Color(1, 201F / 255F, 58F / 255F);
                    break;
                case IngredientsType.eSpices:
                    c = new Color(214F / 255F, 111F / 255F, 0);
                    break;
                case IngredientsType.eVeggies:
                    c = new Color(109F / 255F, 1, 58F / 255F);
                    break;
            }
            // The splash object comes from the pieces mechanism's pool rather than being created
            // here.
            RYSplashesNew splash = m_piecesMechanism.getAvailableSplashesNewPiece();
            IngredientBoosters boost = IngredientBoosters.eNone;
            // Booster bits are only inspected when the cell carries booster data. CELL_BOOSTER is
            // a bit mask, and the magical hat is checked first, so a cell with both the hat and
            // elf bits set shows the hat splash.
            if(cell.CELL_BOOSTER_DATA != null)
            {
                if((cell.CELL_BOOSTER & (int)IngredientBoosters.eMagicalHatBooster) != 0)
                {
                    boost = IngredientBoosters.eMagicalHatBooster;
                }
                else if ((cell.CELL_BOOSTER & (int)IngredientBoosters.eElfBooster) != 0)
                {
                    boost = IngredientBoosters.eElfBooster;
                }
            }
            splash.displaySplash(pos,cell.CELL_INDEX, RYGridConfigManger.Instance().getCurrentLevelIngredientSet(), boost, false);
        }
    }

	/// <summary>
	/// Plays the destroy animation on the sticks next to the matched cell at `index`. An
	/// out-of-range index, including -1, does nothing.
	/// </summary>
	private void affectedSticksAnimation(int index)
	{
		if (index > -1 && index < m_matchedCells.Count)
		{
			List<RYStickUnit> affectedsticks = getAdjcentSticksOfCell (m_matchedCells [index]);
			for (int i = 0; i < affectedsticks.Count; i++) 
			{
				// A stick is removed from m_allAffecteSticks before it animates. Because later
				// lookups no longer find it there, a stick next to several matched cells is
				// destroyed only once.
				if (m_allAffecteSticks.Contains (affectedsticks [i]) && affectedsticks [i] != null) {
					m_allAffecteSticks.Remove (affectedsticks [i]);
					affectedsticks [i].playStickDestoryAnimation ((val) => {});
				}
			}
		}
	}

	//1.1.---BOOSTER FUNCTIONALITY UNDER BOTH SPECIAL MECHANISM AND SUCCESS MOTION
 	public List<RYCell> getVerticalBoosterAffectedCells (RYCell cellContainingBooster, Positions direction, bool includeMatchedCells = false)
	{
		// Returns the cells hit in one vertical direction only: eTop steps X down, eBottom steps X
		// up, and any other direction gives an empty list. Callers wanting the full line call this
		// once per side. Cells are listed nearest first.
		List<RYCell> affectedCells = new List<RYCell> ();
		int ranges = cellContainingBooster.CELL_BOOSTER_RANGE;
		// Range maps to a total line length (1→3, 2→5, 3→7, 4→9); any other range keeps 3. After
		// subtracting the booster cell itself, half of the rest lies on each side. For example,
		// range 2 gives (5-1)/2 = 2 cells per direction, and range 0 gives 1.
		int limit = 3;
		switch (ranges)
		{
		case 1:
			limit = 3;
			break;
		case 2:
			limit = 5;
			break;
		case 3:
			limit = 7;
			break;
		case 4:
			limit = 9;
			break;

		default:
			break;
		}
		limit -= 1;
		// A cell that is null or fails a filter does not end the walk; farther cells in the same
		// direction are still checked.
		for (int i = 0; i < limit / 2; i++) 
		{
			RYCell collectCell = null;
			if (direction == Positions.eTop) 
			{
				collectCell = getCellAtPosition (cellContainingBooster.X - 1 - i, cellContainingBooster.Y);
				if (collectCell != null) {
					// A colour-specific blocker is hit only if RYGamePlayer allows the booster
					// cell's ingredient to destroy it.
					if (!RYGamePlayer.SharedInstance ().IsColorSpecificBlocker (collectCell.CELL_BLOCKER) ||
					    (RYGamePlayer.SharedInstance ().IsColorSpecificBlocker (collectCell.CELL_BLOCKER) 
					&& RYGamePlayer.SharedInstance ().isBlockerDestructionIsValidForColoredBlocker (cellContainingBooster.CELL_INDEX, collectCell.CELL_BLOCKER))) {
                            // A wobbly jelly is hit only when its ingredient matches the booster
                            // cell's ingredient.
                            if(collectCell.CELL_BLOCKER != IngredientBlockers.eWobblyJelly || (collectCell.CELL_BLOCKER == IngredientBlockers.eWobblyJelly && cellContainingBooster.CELL_INDEX == collectCell.CELL_INDEX))
                            {
                                if (collectCell != null && collectCell.CELL_TYPE != CellTypes.eInvalid && collectCell.CELL_TYPE != CellTypes.eItem)
                                {
                                    // Because && binds tighter than ||, this reads as (list
                                    // non-null and cell not yet matched) or includeMatchedCells.
                                    // Passing true therefore includes matched cells even when
                                    // m_matchedCells is null.
                                    if (m_matchedCells != null && !m_matchedCells.Contains(collectCell) || includeMatchedCells)
                                    {
                                        affectedCells.Add(collectCell);
                                    }
                                }
                        }
					}
				}
			}
			else if (direction == Positions.eBottom) 
			{
				collectCell = getCellAtPosition (cellContainingBooster.X + 1 + i, cellContainingBooster.Y);
				if (collectCell != null) {
					if (!RYGamePlayer.SharedInstance ().IsColorSpecificBlocker (collectCell.CELL_BLOCKER) ||
					    (RYGamePlayer.SharedInstance ().IsColorSpecificBlocker (collectCell.CELL_BLOCKER) 
					&& RYGamePlayer.SharedInstance ().isBlockerDestructionIsValidForColoredBlocker (cellContainingBooster.CELL_INDEX, collectCell.CELL_BLOCKER))) {
                            if (collectCell.CELL_BLOCKER != IngredientBlockers.eWobblyJelly || (collectCell.CELL_BLOCKER == IngredientBlockers.eWobblyJelly && cellContainingBooster.CELL_INDEX == collectCell.CELL_INDEX))
                            {
                                if (collectCell != null && collectCell.CELL_TYPE != CellTypes.eInvalid && collectCell.CELL_TYPE != CellTypes.eItem)
                                {
                                    if (m_matchedCells != null && !m_matchedCells.Contains(collectCell) || includeMatchedCells)
                                    {
                                        affectedCells.Add(collectCell);
                                    }
                                }
                        }
					}
				}
			}
		}
		return affectedCells;
	}

	/// <summary>
	/// Horizontal counterpart of the vertical method. eLeft steps Y down and eRight steps Y up,
	/// using the same range-to-length table, the same filters and nearest-first order. Any other
	/// direction returns an empty list.
	/// </summary>
	public List<RYCell> getHorizontalBoosterAffectedCells (RYCell cellContainingBooster, Positions direction, bool includeMatchedCells = false)
	{
		List<RYCell> affectedCells = new List<RYCell> ();
		int ranges = cellContainingBooster.CELL_BOOSTER_RANGE;
		int limit = 3;
		switch (ranges)
		{
		case 1:
			limit = 3;
			break;
		case 2:
			limit = 5;
			break;
		case 3:
			limit = 7;
			break;
		case 4:
			limit = 9;
			break;
		default:
			break;
		}
		limit -= 1;
		// Gives per-side counts of 1, 2, 3 or 4 for ranges 1 to 4, and 1 for any other range.
		for (int i = 0; i < limit / 2; i++) 
		{
			RYCell collectCell = null;
			if (direction == Positions.eLeft) 
			{
				collectCell = getCellAtPosition (cellContainingBooster.X, cellContainingBooster.Y - 1 - i);
				if (collectCell != null) {
					if (!RYGamePlayer.SharedInstance ().IsColorSpecificBlocker (collectCell.CELL_BLOCKER) ||
					    (RYGamePlayer.SharedInstance ().IsColorSpecificBlocker (collectCell.CELL_BLOCKER) 
					&& RYGamePlayer.SharedInstance().isBlockerDestructionIsValidForColoredBlocker (cellContainingBooster.CELL_INDEX, collectCell.CELL_BLOCKER))) {
                            if (collectCell.CELL_BLOCKER != IngredientBlockers.eWobblyJelly || (collectCell.CELL_BLOCKER == IngredientBlockers.eWobblyJelly && cellContainingBooster.CELL_INDEX == collectCell.CELL_INDEX))
                            {
                                if (collectCell.CELL_TYPE != CellTypes.eInvalid && collectCell.CELL_TYPE != CellTypes.eItem)
                                {
                                    if (m_matchedCells != null && !m_matchedCells.Contains(collectCell) || includeMatchedCells)
                                    {
                                        affectedCells.Add(collectCell);
                                    }
                                }
                        }
					}
				}
			}
			else if (direction == Positions.eRight) 
			{
				collectCell = getCellAtPosition (cellContainingBooster.X, cellContainingBooster.Y + 1 + i);
				if (collectCell != null) {
					if (!RYGamePlayer.SharedInstance ().IsColorSpecificBlocker (collectCell.CELL_BLOCKER) ||
					    (RYGamePlayer.SharedInstance ().IsColorSpecificBlocker (collectCell.CELL_BLOCKER) 
					&& RYGamePlayer.SharedInstance ().isBlockerDestructionIsValidForColoredBlocker (cellContainingBooster.CELL_INDEX, collectCell.CELL_BLOCKER))) {
                            if (collectCell.CELL_BLOCKER != IngredientBlockers.eWobblyJelly || (collectCell.CELL_BLOCKER == IngredientBlockers.eWobblyJelly && cellContainingBooster.CELL_INDEX == collectCell.CELL_INDEX))
                            {
                                if (collectCell != null && collectCell.CELL_TYPE != CellTypes.eInvalid && collectCell.CELL_TYPE != CellTypes.eItem)
                                {
                                    if (m_matchedCells != null && !m_matchedCells.Contains(collectCell) || includeMatchedCells)
                                    {
                                        affectedCells.Add(collectCell);
                                    }
                                }
                        }
					}
				}
			}
		}
		return affectedCells;
	}

	/// <summary>
	/// Same walk along one diagonal, moving X and Y together by 1+i per step. For example, eTopLeft
	/// with range 2 visits (X-1,Y-1) and (X-2,Y-2). Any non-diagonal direction returns an empty
	/// list.
	/// </summary>
	public List<RYCell> getDiagonalBoosterAffectedCells (RYCell cellContainingBooster, Positions direction, bool includeMatchedCells = false)
	{
		List<RYCell> affectedCells = new List<RYCell> ();
		int ranges = cellContainingBooster.CELL_BOOSTER_RANGE;
		int limit = 3;
		switch (ranges)
		{
		case 1:
			limit = 3;
			break;
		case 2:
			limit = 5;
			break;
		case 3:
			limit = 7;
			break;
		case 4:
			limit = 9;
			break;
		default:
			break;
		}
		limit -= 1;
		// The filters and the includeMatchedCells precedence rule are the same as in the vertical
		// and horizontal walks.
		for (int i = 0; i < limit / 2; i++) 
		{
			RYCell collectCell = null;
			if (direction == Positions.eTopLeft) 
			{
				collectCell = getCellAtPosition (cellContainingBooster.X - 1 - i, cellContainingBooster.Y - 1 - i);
				if (collectCell != null) {
					if (!RYGamePlayer.SharedInstance ().IsColorSpecificBlocker (collectCell.CELL_BLOCKER) ||
					    (RYGamePlayer.SharedInstance ().IsColorSpecificBlocker (collectCell.CELL_BLOCKER) 
					&& RYGamePlayer.SharedInstance ().isBlockerDestructionIsValidForColoredBlocker (cellContainingBooster.CELL_INDEX, collectCell.CELL_BLOCKER))) {
                            if (collectCell.CELL_BLOCKER != IngredientBlockers.eWobblyJelly || (collectCell.CELL_BLOCKER == IngredientBlockers.eWobblyJelly && cellContainingBooster.CELL_INDEX == collectCell.CELL_INDEX))
                            {
                                if (collectCell != null && collectCell.CELL_TYPE != CellTypes.eInvalid && collectCell.CELL_TYPE != CellTypes.eItem)
                                {
                                    if (m_matchedCells != null && !m_matchedCells.Contains(collectCell) || includeMatchedCells)
                                    {
                                        affectedCells.Add(collectCell);
                                    }
                                }
                        }
					}
				}
			}
			else if (direction == Positions.eTopRight) 
			{
				collectCell = getCellAtPosition (cellContainingBooster.X - 1 - i, cellContainingBooster.Y + 1 + i);
				if (collectCell != null) {
					if (!RYGamePlayer.SharedInstance ().IsColorSpecificBlocker (collectCell.CELL_BLOCKER) ||
					    (RYGamePlayer.SharedInstance ().IsColorSpecificBlocker (collectCell.CELL_BLOCKER) 
					&& RYGamePlayer.SharedInstance ().isBlockerDestructionIsValidForColoredBlocker (cellContainingBooster.CELL_INDEX, collectCell.CELL_BLOCKER))) {
                            if (collectCell.CELL_BLOCKER != IngredientBlockers.eWobblyJelly || (collectCell.CELL_BLOCKER == IngredientBlockers.eWobblyJelly && cellContainingBooster.CELL_INDEX == collectCell.CELL_INDEX))
                            {
                                if (collectCell != null && collectCell.CELL_TYPE != CellTypes.eInvalid && collectCell.CELL_TYPE != CellTypes.eItem)
                                {
                                    if (m_matchedCells != null && !m_matchedCells.Contains(collectCell) || includeMatchedCells)
                                    {
                                        affectedCells.Add(collectCell);
                                    }
                                }
                        }
					}
				}
			}
			else if (direction == Positions.eBottomLeft) 
			{
				collectCell = getCellAtPosition (cellContainingBooster.X + 1 + i, cellContainingBooster.Y - 1 - i);
				if (collectCell != null) {
					if (!RYGamePlayer.SharedInstance ().IsColorSpecificBlocker (collectCell.CELL_BLOCKER) ||
					    (RYGamePlayer.SharedInstance ().IsColorSpecificBlocker (collectCell.CELL_BLOCKER) 
					&& RYGamePlayer.SharedInstance ().isBlockerDestructionIsValidForColoredBlocker (cellContainingBooster.CELL_INDEX, collectCell.CELL_BLOCKER))) {
                            if (collectCell.CELL_BLOCKER != IngredientBlockers.eWobblyJelly || (collectCell.CELL_BLOCKER == IngredientBlockers.eWobblyJelly && cellContainingBooster.CELL_INDEX == collectCell.CELL_INDEX))
                            {
                                if (collectCell != null && collectCell.CELL_TYPE != CellTypes.eInvalid && collectCell.CELL_TYPE != CellTypes.eItem)
                                {
                                    if (m_matchedCells != null && !m_matchedCells.Contains(collectCell) || includeMatchedCells)
                                    {
                                        affectedCells.Add(collectCell);
                                    }
                                }
                        }
					}
				}
			}
			else if (direction == Positions.eBottomRight) 
			{
				collectCell = getCellAtPosition (cellContainingBooster.X + 1 + i, cellContainingBooster.Y + 1 + i);
				if (collectCell != null) {
					if (!RYGamePlayer.SharedInstance ().IsColorSpecificBlocker (collectCell.CELL_BLOCKER) ||
					    (RYGamePlayer.SharedInstance ().IsColorSpecificBlocker (collectCell.CELL_BLOCKER) 
					&& RYGamePlayer.SharedInstance ().isBlockerDestructionIsValidForColoredBlocker (cellContainingBooster.CELL_INDEX, collectCell.CELL_BLOCKER))) {
                            if (collectCell.CELL_BLOCKER != IngredientBlockers.eWobblyJelly || (collectCell.CELL_BLOCKER == IngredientBlockers.eWobblyJelly && cellContainingBooster.CELL_INDEX == collectCell.CELL_INDEX))
                            {
                                if (collectCell != null && collectCell.CELL_TYPE != CellTypes.eInvalid && collectCell.CELL_TYPE != CellTypes.eItem)
                                {
                                    if (m_matchedCells != null && !m_matchedCells.Contains(collectCell) || includeMatchedCells)
                                    {
                                        affectedCells.Add(collectCell);
                                    }
                                }
                        }
					}
				}
			}
		}
		return affectedCells;
	}
    /// <summary>
    /// Accepts any of the four orthogonal directions in a single method, combining the horizontal
    /// and vertical walks. Its range table and filters are the same. Diagonal or other directions
    /// return an empty list.
    /// </summary>
    public List<RYCell> getCrossBoosterAffectedCells (RYCell cellContainingBooster, Positions direction, bool includeMatchedCells = false)
    {
        List<RYCell> affectedCells = new List<RYCell> ();
        int ranges = cellContainingBooster.CELL_BOOSTER_RANGE;
        int limit = 3;
        switch (ranges)
        {
        case 1:
            limit = 3;
            break;
        case 2:
            limit = 5;
            break;
        case 3:
            limit = 7;
            break;
        case 4:
            limit = 9;
            break;
        default:
            break;
        }
        limit -= 1;
        // Each call still covers one direction only. A full cross needs four calls: eLeft, eRight,
        // eTop and eBottom.
        for (int i = 0; i < limit / 2; i++) 
        {
            RYCell collectCell = null;
            if (direction == Positions.eLeft) 
            {
                collectCell = getCellAtPosition (cellContainingBooster.X, cellContainingBooster.Y - 1 - i);
                if (collectCell != null) {
                    if (!RYGamePlayer.SharedInstance ().IsColorSpecificBlocker (collectCell.CELL_BLOCKER) ||
                        (RYGamePlayer.SharedInstance ().IsColorSpecificBlocker (collectCell.CELL_BLOCKER) 
                    && RYGamePlayer.SharedInstance ().isBlockerDestructionIsValidForColoredBlocker (cellContainingBooster.CELL_INDEX, collectCell.CELL_BLOCKER))) {
                            if (collectCell.CELL_BLOCKER != IngredientBlockers.eWobblyJelly || (collectCell.CELL_BLOCKER == IngredientBlockers.eWobblyJelly && cellContainingBooster.CELL_INDEX == collectCell.CELL_INDEX))
                            {
                                if (collectCell != null && collectCell.CELL_TYPE != CellTypes.eInvalid && collectCell.CELL_TYPE != CellTypes.eItem)
                                {
                                    if (m_matchedCells != null && !m_matchedCells.Contains(collectCell) || includeMatchedCells)
                                    {
                                        affectedCells.Add(collectCell);
                                    }
                                }
                        }
                    }
                }
            }
            else if (direction == Positions.eRight) 
            {
                collectCell = getCellAtPosition (cellContainingBooster.X, cellContainingBooster.Y + 1 + i);
                if (collectCell != null) {
                    if (!RYGamePlayer.SharedInstance ().IsColorSpecificBlocker (collectCell.CELL_BLOCKER) ||
                        (RYGamePlayer.SharedInstance ().IsColorSpecificBlocker (collectCell.CELL_BLOCKER) 
                    && RYGamePlayer.SharedInstance ().isBlockerDestructionIsValidForColoredBlocker (cellContainingBooster.CELL_INDEX, collectCell.CELL_BLOCKER))) {
                            if (collectCell.CELL_BLOCKER != IngredientBlockers.eWobblyJelly || (collectCell.CELL_BLOCKER == IngredientBlockers.eWobblyJelly && cellContainingBooster.CELL_INDEX == collectCell.CELL_INDEX))
                            {
                                if (collectCell != null && collectCell.CELL_TYPE != CellTypes.eInvalid && collectCell.CELL_TYPE != CellTypes.eItem)
                                {
                                    if (m_matchedCells != null && !m_matchedCells.Contains(collectCell) || includeMatchedCells)
                                    {
                                        affectedCells.Add(collectCell);
                                    }
                                }
                        }
                    }
                }
            }

            else if (direction == Positions.eTop) 
            {
                collectCell = getCellAtPosition (cellContainingBooster.X - 1 - i, cellContainingBooster.Y);
                if (collectCell != null) {
                    if (!RYGamePlayer.SharedInstance ().IsColorSpecificBlocker (collectCell.CELL_BLOCKER) ||
                        (RYGamePlayer.SharedInstance ().IsColorSpecificBlocker (collectCell.CELL_BLOCKER) 
                    && RYGamePlayer.SharedInstance ().isBlockerDestructionIsValidForColoredBlocker (cellContainingBooster.CELL_INDEX, collectCell.CELL_BLOCKER))) {
                            if (collectCell.CELL_BLOCKER != IngredientBlockers.eWobblyJelly || (collectCell.CELL_BLOCKER == IngredientBlockers.eWobblyJelly && cellContainingBooster.CELL_INDEX == collectCell.CELL_INDEX))
                            {
                                if (collectCell != null && collectCell.CELL_TYPE != CellTypes.eInvalid && collectCell.CELL_TYPE != CellTypes.eItem)
                                {
                                    if (m_matchedCells != null && !m_matchedCells.Contains(collectCell) || includeMatchedCells)
                                    {
                                        affectedCells.Add(collectCell);
                                    }
                                }
                        }
                    }
                }
            }
            else if (direction == Positions.eBottom) 
            {
                collectCell = getCellAtPosition (cellContainingBooster.X + 1 + i, cellContainingBooster.Y);
                if (collectCell != null) {
                    if (!RYGamePlayer.SharedInstance ().IsColorSpecificBlocker (collectCell.CELL_BLOCKER) ||
                        (RYGamePlayer.SharedInstance ().IsColorSpecificBlocker (collectCell.CELL_BLOCKER) 
                    && RYGamePlayer.SharedInstance ().isBlockerDestructionIsValidForColoredBlocker (cellContainingBooster.CELL_INDEX, collectCell.CELL_BLOCKER))) {
                            if (collectCell.CELL_BLOCKER != IngredientBlockers.eWobblyJelly || (collectCell.CELL_BLOCKER == IngredientBlockers.eWobblyJelly && cellContainingBooster.CELL_INDEX == collectCell.CELL_INDEX))
                            {
                                if (collectCell != null && collectCell.CELL_TYPE != CellTypes.eInvalid && collectCell.CELL_TYPE != CellTypes.eItem)
                                {
                                    if (m_matchedCells != null && !m_matchedCells.Contains(collectCell) || includeMatchedCells)
                                    {
                                        affectedCells.Add(collectCell);
                                    }
                                }
                        }
                    }
                }
            }
        }
        return affectedCells;
    }
	/// <summary>
	/// Returns the cells around the bomber in a 5x5 area, grown ring by ring as the range rises.
	/// Unlike the directional methods, it has no option to include matched cells.
	/// </summary>
	public List<RYCell> getBomberBoosterAffectedCells (RYCell inCell)
	{
		List<RYCell> cells = new List<RYCell> ();
		int ranges = inCell.CELL_BOOSTER_RANGE;
		// Ranges above 5 are clamped to 5. Zero, negative or other unlisted values fall to the
		// default branch and produce an empty list.
		ranges = ranges > 5 ? 5 : ranges;
		List<RYCell> affectedCells = new List<RYCell> ();
		// Each case adds its own offsets and then jumps to the next lower case, so higher ranges
		// include every smaller shape. Range 1 gives the 8 neighbours, range 2 adds the 4 cells
		// two steps away along each axis, ranges 3 and 4 each add 4 knight-offset cells, and range
		// 5 adds the 4 corners. That makes 24 cells: the full 5x5 minus the centre.
		switch (ranges)
		{
		case 5:	
			RYCell cell_1 =  getCellAtPosition (inCell.X - 2, inCell.Y - 2);
			RYCell cell_2 =  getCellAtPosition (inCell.X - 2, inCell.Y + 2);
			RYCell cell_3 =  getCellAtPosition (inCell.X + 2, inCell.Y - 2);
			RYCell cell_4 =  getCellAtPosition (inCell.X + 2, inCell.Y + 2);
			if (cell_1 != null)
			{
				cells.Add (cell_1);
			}
			if (cell_2 != null)
			{
				cells.Add (cell_2);
			}
			if (cell_3 != null)
			{
				cells.Add (cell_3);
			}
			if (cell_4 != null)
			{
				cells.Add (cell_4);
			}
			goto case 4;
		case 4:
			RYCell cell_5 =  getCellAtPosition (inCell.X - 1, inCell.Y - 2);
			RYCell cell_6 =  getCellAtPosition (inCell.X + 1, inCell.Y - 2);
			RYCell cell_7 =  getCellAtPosition (inCell.X - 1, inCell.Y + 2);
			RYCell cell_8 =  getCellAtPosition (inCell.X + 1, inCell.Y + 2);
			if (cell_5 != null)
			{
				cells.Add (cell_5);
			}
			if (cell_6 != null)
			{
				cells.Add (cell_6);
			}
			if (cell_7 != null)
			{
				cells.Add (cell_7);
			}
			if (cell_8 != null)
			{
				cells.Add (cell_8);
			}

			goto case 3;
		case 3:
			RYCell cell_9 =  getCellAtPosition (inCell.X - 2, inCell.Y - 1);
			RYCell cell_10 = getCellAtPosition (inCell.X - 2, inCell.Y + 1);
			RYCell cell_11 = getCellAtPosition (inCell.X + 2, inCell.Y - 1);
			RYCell cell_12 = getCellAtPosition (inCell.X + 2, inCell.Y + 1);
			if (cell_9 != null)
			{
				cells.Add (cell_9);
			}
			if (cell_10 != null)
			{
				cells.Add (cell_10);
			}
			if (cell_11 != null)
			{
				cells.Add (cell_11);
			}
			if (cell_12 != null)
			{
				cells.Add (cell_12);
			}
			goto case 2;
		case 2:
			RYCell cell_13 = getCellAtPosition (inCell.X - 2, inCell.Y);
			RYCell cell_14 = getCellAtPosition (inCell.X + 2, inCell.Y);
			RYCell cell_15 = getCellAtPosition (inCell.X, inCell.Y - 2);
			RYCell cell_16 = getCellAtPosition (inCell.X, inCell.Y + 2);
			if (cell_13 != null)
			{
				cells.Add (cell_13);
			}
			if (cell_14 != null)
			{
				cells.Add (cell_14);
			}
			if (cell_15 != null)
			{
				cells.Add (cell_15);
			}
			if (cell_16 != null)
			{
				cells.Add (cell_16);
			}
			goto case 1;
		case 1:
			RYCell cell_17 = getCellAtPosition (inCell.X - 1, inCell.Y);
			RYCell cell_18 = getCellAtPosition (inCell.X + 1, inCell.Y);
			RYCell cell_19 = getCellAtPosition (inCell.X, inCell.Y - 1);
			RYCell cell_20 = getCellAtPosition (inCell.X, inCell.Y + 1);
			RYCell cell_21 = getCellAtPosition (inCell.X - 1, inCell.Y - 1);
			RYCell cell_22 = getCellAtPosition (inCell.X - 1, inCell.Y + 1);
			RYCell cell_23 = getCellAtPosition (inCell.X + 1, inCell.Y - 1);
			RYCell cell_24 = getCellAtPosition (inCell.X + 1, inCell.Y + 1);
			if (cell_17 != null)
			{
				cells.Add (cell_17);
			}
			if (cell_18 != null)
			{
				cells.Add (cell_18);
			}
			if (cell_19 != null)
			{
				cells.Add (cell_19);
			}
			if (cell_20 != null)
			{
				cells.Add (cell_20);
			}
			if (cell_21 != null)
			{
				cells.Add (cell_21);
			}
			if (cell_22 != null)
			{
				cells.Add (cell_22);
			}
			if (cell_23 != null)
			{
				cells.Add (cell_23);
			}
			if (cell_24 != null)
			{
				cells.Add (cell_24);
			}

			break;
		default:
			break;
		}
		// Candidates are filtered only after all rings are collected, so the outer rings come
		// first in the result. If m_matchedCells is null, nothing passes and the result is empty.
		for (int i = 0; i < cells.Count; i++) 
		{
			if (m_matchedCells != null && !m_matchedCells.Contains (cells [i])) 
			{
				// Uses the same colour-blocker, wobbly-jelly and cell-type rules as the
				// directional walks, keyed on the bomber cell's ingredient.
				if (!RYGamePlayer.SharedInstance().IsColorSpecificBlocker(cells[i].CELL_BLOCKER) ||
					(RYGamePlayer.SharedInstance().IsColorSpecificBlocker(cells[i].CELL_BLOCKER) 
						&& RYGamePlayer.SharedInstance().isBlockerDestructionIsValidForColoredBlocker(inCell.CELL_INDEX, cells[i].CELL_BLOCKER))) {
                        if(cells[i].CELL_BLOCKER != IngredientBlockers.eWobblyJelly || (cells[i].CELL_BLOCKER == IngredientBlockers.eWobblyJelly && inCell.CELL_INDEX == cells[i].CELL_INDEX))
                        {
                            if (cells[i].CELL_TYPE != CellTypes.eInvalid && cells[i].CELL_TYPE != CellTypes.eItem)
                            {
                                affectedCells.Add(cells[i]);
                            }
                        }

                }
			}
		}
		return affectedCells;
	}
	//1.1.---BOOSTER FUNCTIONALITY UNDER BOTH SPECIAL MECHANISM AND SUCCESS MOTION

	private bool allCellsAnimationCompleted()
	{
		// True only when every grid cell has ANIMATION_COMPLETED set and the large-blocker manager
		// also reports completion. The large-blocker check is skipped once any cell is still
		// animating.
		bool cellsAnimationCompleted = true;
		for (int i = 0; i < m_GridRowCount; i++) 
		{
			for (int j = 0; j < m_GridColumnCount; j++) 
			{
				if (m_cells [i, j].ANIMATION_COMPLETED == false)
				{
					cellsAnimationCompleted = false;
					// Setting i to the row count ends the outer loop as well, so the scan stops at
					// the first cell still animating.
					i = m_GridRowCount;
					break;
				}
			}
		}
		if (cellsAnimationCompleted) 
		{
			cellsAnimationCompleted = mLargeBlockerObjectManager.allLargeBlockerCellsAnimationCompleted ();
		}
		return cellsAnimationCompleted;
	}

	/// <summary>
	/// Returns true for an empty list and stops at the first cell whose animation is not finished.
	/// </summary>
	private bool getCellsAnimationCompleted(List<RYCell> cells)
	{
		bool cellsAnimationCompleted = true;
		for (int i = 0; i < cells.Count; i++) 
		{
			if (cells [i].ANIMATION_COMPLETED == false)
			{
				cellsAnimationCompleted = false;
				break;
			}
		}

		return cellsAnimationCompleted;
	}

	/// <summary>
	/// Moves the chop chain one cell forward. If a next matched cell exists, its chop animation
	/// starts with its own index, and nothing else happens here.
	/// </summary>
	private IEnumerator nextPieceAnim(int index)
	{
		if (index + 1 < m_matchedCells.Count) 
		{
            m_matchedCells[index + 1].playChopAnimation(index + 1);
		} 
		else 
		{
			// On the last index, it first waits for that cell, then for the whole grid and all
			// large blockers, to finish animating. Only then does it reset cell sizes and start
			// the post-match movement, so pieces never move while a chop animation is still
			// running.
			yield return new WaitUntil (() => { bool initSeq = true; return m_matchedCells [index].ANIMATION_COMPLETED == initSeq;});
			yield return new WaitUntil (() => { bool initSeq = true; return allCellsAnimationCompleted () == initSeq;});
		
			resetAllCellSize ();
            candyMovementAfterMatch();
		}
    }
}
