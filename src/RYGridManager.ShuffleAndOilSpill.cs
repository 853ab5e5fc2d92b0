/*
 * Runs the grid manager's board-maintenance steps: reshuffling the board so a chosen ingredient
 * ends up on match target cells, moving a color eater from one cell to the next, and the
 * end-of-turn chain. That chain starts in spawnOilSpill, which handles tutorial prompts, moves and
 * recolors counter blockers, spawns color eaters and drops dynamic blockers on the grid. It then
 * continues through oilSpillCompleted and throwSeeds, and ends in customBoosterEffects. Every step
 * reads and rewrites the shared m_cells grid in place, using m_GridRowCount and m_GridColumnCount
 * as bounds. Each optional step is gated by a m_can… flag that is cleared as soon as the step
 * runs, and saveIntialCellState is called after the board changes.
 */
using System.Collections.Generic;
using UnityEngine;
using Remy;
using System.Linq;
using System.Collections;
using System;
using DG.Tweening;

public partial class RYGridManager : MonoBehaviour
{
	#region Private Methods



	/// <summary>
	/// Coroutine that rebuilds the board around ingredient matchType. It gathers up to
	/// m_validMatchLength normal cells of that type, then swaps every other eligible normal cell
	/// with a random partner. Next it swaps the gathered cells onto the targets from
	/// getPositionToPlaceMatch. Finally it animates each normal cell back to its grid slot. Cell
	/// objects never change array index: only their contents are swapped, and their transforms are
	/// swapped too, so each ingredient starts its animation from where it used to be.
	/// </summary>
	IEnumerator shuffleTheGrid(IngredientsType matchType)
    {
		// The shuffle text is shown first, and the board is only changed after the wait below.
		RYGamePlayScreen gamePlayScreen = GameSceneManager.SharedInstance().GAME_PLAY_SCREEN;
		gamePlayScreen.DisplayShuffleTextEffect();

        yield return RYConstants.kOneSeconds;

		// Stays true for the whole rebuild and animation, and is cleared only after the one second
		// wait near the end.
		m_boardShuffling = true;

        // The search is row-major and stops both loops once enough cells are found. For example,
        // with m_validMatchLength 3 it keeps the first three eNormal cells of matchType, scanning
        // from row 0 left to right. If fewer exist, the list is shorter.
        List<RYCell> matchCells = new List<RYCell>(); 

        for(int j = 0; j < m_GridRowCount; j++)
        {
            for(int k = 0; k < m_GridColumnCount; k++)
            {
                if(m_cells[j, k].CELL_TYPE == CellTypes.eNormal && m_cells[j, k].CELL_INDEX == matchType)
                {
                    matchCells.Add(m_cells[j, k]);
                    if(matchCells.Count >= m_validMatchLength)
                    {
                        break;
                    }
                }
            }
            if(matchCells.Count >= m_validMatchLength)
            {
                break;
            }
        }

        // These are the cells that the gathered matchCells are moved onto in the second pass
        // below.
        List<RYCell> match_locations = getPositionToPlaceMatch();

        for(int j = 0; j < m_GridRowCount; ++j)
        {
            for(int k = 0; k < m_GridColumnCount; ++k)
            {
                // Cells reserved for the match (sources or targets) and star, broom stick and
                // rainbow items are left where they are by the random pass.
                if(!matchCells.Contains(m_cells[j, k]) && !match_locations.Contains(m_cells[j, k])
                    && m_cells[j, k].CELL_TYPE == CellTypes.eNormal
                     && m_cells[j, k].CELL_INDEX != IngredientsType.eStar
                     && m_cells[j, k].CELL_INDEX != IngredientsType.eBroomStick
                     && m_cells[j, k].CELL_INDEX != IngredientsType.eRainbow)
                {
                    // The new_i/new_j pair is the random partner cell in rows and columns, sampled
                    // below.
                    int new_i = 0;
                    int new_j = 0;
                    bool isValidPosition = true;

                    // Rejection sampling: isValidPosition ends up true when the candidate must be
                    // rejected, and the loop redraws until it is false. A candidate is rejected if
                    // it is the same cell, a blocker, any listed special cell type, a special or
                    // item ingredient, empty or invalid, or one of the reserved match cells.
                    do
                    {
                        new_i = UnityEngine.Random.Range(0, m_GridRowCount);
                        new_j = UnityEngine.Random.Range(0, m_GridColumnCount);
                        isValidPosition = (new_i == j && new_j == k);
                        isValidPosition = isValidPosition || (isABlockerCell(m_cells[new_i, new_j]));
                        isValidPosition = isValidPosition || (m_cells[new_i, new_j].CELL_TYPE == CellTypes.eBasket);
                        isValidPosition = isValidPosition || (m_cells[new_i, new_j].CELL_TYPE == CellTypes.ePlant);
                        isValidPosition = isValidPosition || (m_cells[new_i, new_j].CELL_TYPE == CellTypes.eChocolateMonster);
                        isValidPosition = isValidPosition || (m_cells[new_i, new_j].CELL_TYPE == CellTypes.eJumpingMonster);
                        isValidPosition = isValidPosition || (m_cells[new_i, new_j].CELL_TYPE == CellTypes.eCrab);
                        isValidPosition = isValidPosition || (m_cells[new_i, new_j].CELL_TYPE == CellTypes.eCrate);
                        isValidPosition = isValidPosition || (m_cells[new_i, new_j].CELL_TYPE == CellTypes.eCrabCrate);
                        isValidPosition = isValidPosition || (m_cells[new_i, new_j].CELL_TYPE == CellTypes.ePumkin);
                        isValidPosition = isValidPosition || (m_cells[new_i, new_j].CELL_TYPE == CellTypes.eCandies);
                        isValidPosition = isValidPosition || (m_cells[new_i, new_j].CELL_TYPE == CellTypes.eHoneyJar);
                        isValidPosition = isValidPosition || (m_cells[new_i, new_j].CELL_TYPE == CellTypes.eJar);
                        isValidPosition = isValidPosition || (m_cells[new_i, new_j].CELL_TYPE == CellTypes.eJelly);
                        // Besides broom stick and star, any ingredient listed in the player's
                        // kItemTypesIngredients is also refused as a partner.
                        isValidPosition = isValidPosition || (m_cells[new_i, new_j].CELL_INDEX == IngredientsType.eBroomStick || m_cells[new_i, new_j].CELL_INDEX == IngredientsType.eStar || RYGamePlayer.SharedInstance().kItemTypesIngredients.Contains(m_cells[new_i, new_j].CELL_INDEX));
                        isValidPosition = isValidPosition || (m_cells[new_i, new_j].CELL_INDEX == IngredientsType.eRainbow);
                        isValidPosition = isValidPosition || m_cells[new_i, new_j].CELL_TYPE == CellTypes.eEmpty || m_cells[new_i, new_j].CELL_TYPE == CellTypes.eInvalid;
                        // Reserved cells are excluded on both sides of the swap, so the random
                        // pass cannot disturb them before the second pass places the match.
                        isValidPosition = isValidPosition || matchCells.Contains(m_cells[new_i, new_j]);
                        isValidPosition = isValidPosition || (m_cells[new_i, new_j].CELL_TYPE == CellTypes.eJumpingBunny);
                        isValidPosition = isValidPosition || match_locations.Contains(m_cells[new_i, new_j]);
                    }
                    while (isValidPosition);
                    

                    //replacing
                    IngredientsType indexType = m_cells[new_i, new_j].CELL_INDEX;
                    // The partner's contents are captured before it is overwritten, so that both
                    // cells can be swapped with a single temporary set of values.
                    IngredientBlockers blockerType = m_cells[new_i, new_j].CELL_BLOCKER;
                    int blockerStrength = m_cells[new_i, new_j].BLOCKER_STRENGTH;
                    BoosterData cell_booster_data = m_cells[new_i, new_j].CELL_BOOSTER_DATA;

                    // Contents are swapped in both directions through changeCellTypeTo:
                    // ingredient, blocker, blocker strength and booster data.
                    m_cells[new_i, new_j].changeCellTypeTo(m_cells[j, k].CELL_INDEX, m_cells[j, k].CELL_BLOCKER, m_cells[j, k].BLOCKER_STRENGTH, m_cells[j, k].CELL_BOOSTER_DATA);
                    m_cells[j, k].changeCellTypeTo(indexType, blockerType, blockerStrength, cell_booster_data);

                    // Both cells are redrawn with their new contents before their transforms are
                    // moved.
                    m_cells[j, k].updateCellDisplay(true);
                    m_cells[new_i, new_j].updateCellDisplay(true);

                
                    //swap the position
                    Vector3 tempPos = m_cells[j, k].transform.position;

                    // Swapping world positions puts each moved ingredient back where it was on
                    // screen. The animation pass then carries each one to m_gridPositions of its
                    // new slot.
                    m_cells[j, k].transform.position = m_cells[new_i, new_j].transform.position;
                    m_cells[new_i, new_j].transform.position = tempPos;
                }
            }
        }


        // Second pass: each target cell receives one gathered cell's contents. If a target is
        // itself a gathered cell, it is swapped with itself and keeps its contents. Otherwise it
        // takes the contents of matchCells[0]. For example, with matchCells {A,B,C} and targets
        // {B,X,Y}, B stays, X gets A's contents and Y gets C's contents.
        for (int j = 0; j < match_locations.Count; j++ )
        {
            bool matchFound = false;
            for(int k = 0; k < matchCells.Count; k++)
            {
                if(matchCells[k] == match_locations[j])
                {
                    matchFound = true;

					// In this branch matchCells[k] and match_locations[j] are the same object, so
					// this swap and the position swap below leave the cell unchanged.
					IngredientsType indexType = match_locations[j].CELL_INDEX;
					int blockerStrength = match_locations[j].BLOCKER_STRENGTH;
					IngredientBlockers blockerType = match_locations[j].CELL_BLOCKER;
					BoosterData cell_booster_data = match_locations[j].CELL_BOOSTER_DATA;

					match_locations[j].changeCellTypeTo(matchCells[k].CELL_INDEX, matchCells[k].CELL_BLOCKER, matchCells[k].BLOCKER_STRENGTH, matchCells[k].CELL_BOOSTER_DATA);
					matchCells[k].changeCellTypeTo(indexType, blockerType, blockerStrength, cell_booster_data);

					match_locations[j].updateCellDisplay(true);
					matchCells[k].updateCellDisplay(true);

                    //swap the position
					Vector3 swapPos = match_locations[j].transform.position;

					match_locations[j].transform.position = matchCells[k].transform.position;
					matchCells[k].transform.position = swapPos;

					// The gathered cell is removed from the list so that each one is placed only
					// once.
					matchCells.Remove(matchCells[k]);
					break;
                }
            }
            if(matchFound)
            {
                continue;
            }

			// The target's contents are kept before it takes the contents of matchCells[0], the
			// first gathered cell still unplaced.
			IngredientBlockers blockerId = match_locations[j].CELL_BLOCKER;
			int blocker_Strength = match_locations[j].BLOCKER_STRENGTH;
			IngredientsType cell_index = match_locations[j].CELL_INDEX;
			BoosterData cell_booster = match_locations[j].CELL_BOOSTER_DATA;

			match_locations[j].changeCellTypeTo(matchCells[0].CELL_INDEX, matchCells[0].CELL_BLOCKER, matchCells[0].BLOCKER_STRENGTH, matchCells[0].CELL_BOOSTER_DATA);
			matchCells[0].changeCellTypeTo(cell_index, blockerId, blocker_Strength, cell_booster);

			match_locations[j].updateCellDisplay(true);
			matchCells[0].updateCellDisplay(true);

            //swap the position
			Vector3 tempPos = match_locations[j].transform.position;

            match_locations[j].transform.position = matchCells[0].transform.position;
            matchCells[0].transform.position = tempPos;

            // Removing the used cell shifts the next unplaced one to index 0 for the next target.
            matchCells.Remove(matchCells[0]);
        }

        // Animation pass: each normal cell that is not a rainbow flies along a three-point curve
        // from its current transform position to its grid slot.
        for(int j = 0; j < m_GridRowCount; j++)
        {
            for(int k = 0; k < m_GridColumnCount; k++)
            {
                Vector3 gridPositon = m_gridPositions[j, k].transform.position;
                Vector3 cellPosition = m_cells[j, k].transform.position;

                if (m_cells[j,k].CELL_TYPE == CellTypes.eNormal && m_cells[j,k].CELL_INDEX != IngredientsType.eRainbow)
                {
					Vector3[] shufflePathPositions = new Vector3[3];

					shufflePathPositions[0] = cellPosition;
					shufflePathPositions[2] = gridPositon;

					// The curve's peak is the higher of the two y values, raised by 1 unless it
					// already equals the y of row 0 in this column. For example, with a cell at y
					// 2 and a slot at y 3.5, the peak is 3.5 if row 0 sits at 3.5, and 4.5
					// otherwise.
					float maxMidHeight = (cellPosition.y > gridPositon.y ? cellPosition.y : gridPositon.y);

                    if(m_gridPositions[0, k].transform.position.y != maxMidHeight)
                    {
                        maxMidHeight += 1.0f;
                    }

					// The midpoint x is halfway between start and end, and z is taken from the
					// grid slot.
					shufflePathPositions[1] = new Vector3(((gridPositon.x + cellPosition.x) / 2f), maxMidHeight, gridPositon.z);

					// The sorting order is set to 12 on each cell before its path tween starts.
					m_cells[j, k].changeSortingOrder(12);
                    // A CatmullRom path through the three points over 1 second, with path
                    // resolution 10.
                    m_cells[j, k].gameObject.transform.DOPath(shufflePathPositions, 1f, PathType.CatmullRom, PathMode.Full3D, 10);
                }

            }
        }

        // The wait matches the 1 second path tween, so the board is only treated as settled after
        // every cell has arrived.
        yield return new WaitForSeconds(1f);
        
        m_boardShuffling = false;

        // Post-fall processing runs after the shuffle flag is cleared. The falling flag and
        // m_intial_cells_state are then reset.
        postCellFallActions();

        m_isCellsFalling = false;
        m_intial_cells_state = null;
    }

    /// <summary>
    /// Moves a color eater from cellA to cellB once A's eating animation reports back. Inside the
    /// callback, A's blocker, strength and eater data are carried to B, and A is cleared. The eater
    /// only reappears on B if it still has ingredients left to eat. The board state is then saved
    /// and callback receives true.
    /// </summary>
    void moveCellEaterFromCellAtoB(RYCell cellA, RYCell cellB, Action<bool> callback )
    {
        for(int j = 0; j < m_GridRowCount; ++j)
        {
            for(int k = 0; k < m_GridColumnCount; ++k)
            {
                // Every normal cell gets animateAlpha(1f, 0.5f, 0.3f) before the eating animation
                // starts.
                if(m_cells[j, k].CELL_TYPE == CellTypes.eNormal)
                {
                    m_cells[j, k].animateAlpha(1f, 0.5f, 0.3f);
                }
            }
        }

        cellA.animateColorEaterEatingAnimation((bool flag) => {

            IngredientBlockers blockerID = cellA.CELL_BLOCKER;
            int blocker_strength = cellA.BLOCKER_STRENGTH;
            ColorEaterData colorEaterData = cellA.COLOR_EATER_DATA;
            // The move counter is reset to m_movesToJump, and the remaining-to-eat count drops by
            // one and is clamped at 0. For example, 1 becomes 0 and the eater is not placed on B.
            // 3 becomes 2 and it moves.
            colorEaterData.m_remainingMovesToBlockerUpdate = colorEaterData.m_movesToJump;
            colorEaterData.m_remainingIngredientLeftToEat--;
            colorEaterData.m_remainingIngredientLeftToEat = colorEaterData.m_remainingIngredientLeftToEat < 0 ? 0 : colorEaterData.m_remainingIngredientLeftToEat;
            // A is emptied completely, with no ingredient, no blocker, strength 0 and null booster
            // data.
            cellA.changeCellTypeTo(IngredientsType.eNone, IngredientBlockers.eNone, 0, null);
            cellA.updateCellDisplay(true);

            if (colorEaterData.m_remainingIngredientLeftToEat > 0)
            {
                // B keeps its own ingredient and booster data and only takes A's blocker and
                // strength.
                cellB.changeCellTypeTo(cellB.CELL_INDEX, blockerID, blocker_strength, cellB.CELL_BOOSTER_DATA);
                cellB.UpdateColorEaterProperties(colorEaterData);
                cellB.updateCellDisplay(true);
                cellB.rePositionIngredientForColorEater();
                // A's world position is passed to moveCellEater after B is updated and
                // repositioned.
                cellB.moveCellEater(cellA.gameObject.transform.position);
                
            }

            // This runs whether or not the eater moved to B, and always before the caller's
            // callback.
            saveIntialCellState();

            if (callback != null)
            { 
                callback(true);
            }

        });

    }

    /// <summary>
    /// The end-of-turn chain. val chooses between two tutorial checks. The flag-gated steps then
    /// run in order: counter blocker moves, cupcake recoloring, color eater spawns and dynamic
    /// blocker drops. Every path ends by starting oilSpillCompleted, either directly or from the
    /// last dropped cell's animation callback.
    /// </summary>
    void spawnOilSpill(bool val)
    {
        magicalHatSelectedCells.Clear();

        // Cells whose mTrackLayout entry is above 0 count as track cells. They are later kept out
        // of oil spill placement, and counter blockers may not move onto them.
        List<RYCell> trackCells = new List<RYCell>();
        if (mTrackLayout != null)
        {
            for (int j = 0; j < m_GridRowCount; j++)
            {
                for (int k = 0; k < m_GridColumnCount; k++)
                {
                    if (mTrackLayout[getIdByIndex(j, k)] > 0)
                    {
                        trackCells.Add(m_cells[j, k]);
                    }
                }
            }
        }

        if (val)
        {
            // When val is true and a tutorial is pending, an eBooster75 tutorial is skipped first.
            // CURRENT_TUTORIAL is then read again, because skipping changes which tutorial is
            // current.
            if(RYTutorialManager.SharedInstance().HAS_NEXT_TUTORIAL)
            {
                RYTutorialDetail currentTutorial = RYTutorialManager.SharedInstance().CURRENT_TUTORIAL;
                if (currentTutorial.TUTORIAL_TYPE == TutorialType.eBooster75)
                {
                    RYTutorialManager.SharedInstance().SkipCurrentTutorial();
                }

                currentTutorial = RYTutorialManager.SharedInstance().CURRENT_TUTORIAL;
                if (currentTutorial.TUTORIAL_TYPE == TutorialType.eBoostertTutorial)
                    {
                        RYTutorialManager.SharedInstance().DisplayTheCurrentTutorial();

                        RYCell boosterCell = null;
                        // The first cell in row-major order with a booster is used, and both loops
                        // stop when it is found.
                        for (int j = 0; j < m_GridRowCount; ++j)
                        {
                            for (int k = 0; k < m_GridColumnCount; ++k)
                            {
                                if (m_cells[j, k].CELL_BOOSTER != (int)IngredientBoosters.eNone)
                                {
                                    boosterCell = m_cells[j, k];
                                    break;
                                }
                            }

                            if (boosterCell != null)
                            {
                                break;
                            }
                        }

                        if (boosterCell != null)
                        {
                            List<List<RYCell>> allPossibleMatches = RYBOT.SharedInstance().getAllPossibleMatches(boosterCell.CELL_INDEX);
                            List<RYCell> bestMatch = new List<RYCell>();
                            // The cells highlighted for the tutorial come from m_forceMatchCells.
                            // A match of more than two cells also turns on m_forceMatch.
                            bestMatch = m_forceMatchCells;

                            if (bestMatch.Count > 0)
                            {
                                animateMatchForTutorial(bestMatch);
                            }

                            if (bestMatch.Count > 2)
                            {
                                m_forceMatch = true;
                            }
                        }
                    }
                }
        }
        else
        {
            // When val is false, the eBooster75 tutorial is shown only on level 4, once the
            // eFruits booster meter is above 0.5 and that tutorial is current.
            float boosterMeterValue = GameSceneManager.SharedInstance().mChefController.GetBoosterMeterValue(IngredientsType.eFruits);

            if (boosterMeterValue > 0.5f)
            {
                if(RYGamePlayer.SharedInstance().CURRENT_LEVEL == 4)
                {
                    if (RYTutorialManager.SharedInstance().HAS_NEXT_TUTORIAL)
                    {
                        RYTutorialDetail currentTuturial = RYTutorialManager.SharedInstance().CURRENT_TUTORIAL;
                        if (currentTuturial != null && currentTuturial.TUTORIAL_TYPE == TutorialType.eBooster75)
                        {
                            RYTutorialManager.SharedInstance().DisplayTheCurrentTutorial();
                        }
                    }
                }
                
            }
        }

        // Runs once per set of the flag. Glazed cells holding a moving or color-moving counter
        // blocker start in both lists. Each chosen destination is added to
        // movingCounterBlockerTargetCells, so no blocker moves onto another blocker or onto a cell
        // already taken this pass.
        if (m_canMoveCounterBlockers)
        {
            m_canMoveCounterBlockers = false;

            List<RYCell> movingCounterBlockerCells = new List<RYCell>();
            List<RYCell> movingCounterBlockerTargetCells = new List<RYCell>();

            for (int j = 0; j < m_GridRowCount; ++j)
            {
                for (int k = 0; k < m_GridColumnCount; ++k)
                {
                    if (m_cells[j, k].CELL_TYPE == CellTypes.eGlaze)
                    {
                        if (m_cells[j, k].CELL_BLOCKER == IngredientBlockers.eMovingCounterBlocker || m_cells[j, k].CELL_BLOCKER == IngredientBlockers.eColorMovingCounterBlocker)
                        {
                            movingCounterBlockerTargetCells.Add(m_cells[j, k]);
                            movingCounterBlockerCells.Add(m_cells[j, k]);
                        }
                    }
                }
            }

            // This holds the ingredients of blockers that have already moved in this pass. A later
            // blocker with the same ingredient picks its direction at random instead of by best
            // score.
            List<IngredientsType> allreadyChanedIngredients = new List<IngredientsType>();

            for (int b = 0; b < movingCounterBlockerCells.Count; ++b)
            {
                List<MovableCounterBlockerDirections> directions = new List<MovableCounterBlockerDirections>();
                directions.Add(MovableCounterBlockerDirections.eBottom);
                directions.Add(MovableCounterBlockerDirections.eTop);
                directions.Add(MovableCounterBlockerDirections.eLeft);
                directions.Add(MovableCounterBlockerDirections.eRight);

                // X is used as the row and Y as the column. Each of the four neighbours is dropped
                // if it is off the board, not eNormal, already a target, separated by sticks, or
                // on the track. The bounds test comes first in each chain, so later checks never
                // index outside the grid.
                int i = movingCounterBlockerCells[b].X;
                int j = movingCounterBlockerCells[b].Y;

                //validation for Max count
                if (i + 1 >= m_GridRowCount || m_cells[i + 1, j].CELL_TYPE != CellTypes.eNormal)
                {
                    directions.Remove(MovableCounterBlockerDirections.eBottom);
                }
				else if (movingCounterBlockerTargetCells.Contains(m_cells[i + 1, j]))
				{
                    directions.Remove(MovableCounterBlockerDirections.eBottom);
				}
				else if (isSticksBlockingMatch(m_cells[i + 1, j], m_cells[i, j]))
				{
					directions.Remove(MovableCounterBlockerDirections.eBottom);
				}
				else if (mTrackLayout != null && mTrackLayout[getIdByIndex(i + 1, j)] > 0)
                {
                    directions.Remove(MovableCounterBlockerDirections.eBottom);
                }

                //validation for Min count
                if (i - 1 < 0 || m_cells[i - 1, j].CELL_TYPE != CellTypes.eNormal)
                {
                    directions.Remove(MovableCounterBlockerDirections.eTop);
                }
				else if (movingCounterBlockerTargetCells.Contains(m_cells[i - 1, j]))
				{
					directions.Remove(MovableCounterBlockerDirections.eTop);
				}
				else if (isSticksBlockingMatch(m_cells[i - 1, j], m_cells[i, j]))
				{
					directions.Remove(MovableCounterBlockerDirections.eTop);
				}
				else if (mTrackLayout != null && mTrackLayout[getIdByIndex(i - 1, j)] > 0)
                {
                    directions.Remove(MovableCounterBlockerDirections.eTop);
                }

                //validation for Max count
                if (j + 1 >= m_GridColumnCount || m_cells[i, j + 1].CELL_TYPE != CellTypes.eNormal)
                {
                    directions.Remove(MovableCounterBlockerDirections.eRight);
                }
				else if (movingCounterBlockerTargetCells.Contains(m_cells[i, j + 1]))
				{
					directions.Remove(MovableCounterBlockerDirections.eRight);
				}				
				else if (isSticksBlockingMatch(m_cells[i, j + 1], m_cells[i, j]))
				{
					directions.Remove(MovableCounterBlockerDirections.eRight);
				}
				else if (mTrackLayout != null && mTrackLayout[getIdByIndex(i, j + 1)] > 0)
                {
                    directions.Remove(MovableCounterBlockerDirections.eRight);
                }

                //validation for Min count
                if (j - 1 < 0 || m_cells[i, j - 1].CELL_TYPE != CellTypes.eNormal)
                {
                    directions.Remove(MovableCounterBlockerDirections.eLeft);
                }
				else if (movingCounterBlockerTargetCells.Contains(m_cells[i, j - 1]))
				{
					directions.Remove(MovableCounterBlockerDirections.eLeft);
				}
				else if (isSticksBlockingMatch(m_cells[i, j - 1], m_cells[i, j]))
				{
					directions.Remove(MovableCounterBlockerDirections.eLeft);
				}
				else if (mTrackLayout != null && mTrackLayout[getIdByIndex(i, j - 1)] > 0)
                {
                    directions.Remove(MovableCounterBlockerDirections.eLeft);
                }

                // Counts the cells in the list that match ty. A pot blocker also counts for the
                // ingredient it maps to: red to fruits, yellow to milk products, green to veggies,
                // pink to meat and brown to spices. For example, with ty eMeat, the neighbours
                // {meat, pink pot, fruits} give 2. A null list gives 0.
                Func<List<RYCell>, IngredientsType, int> getCellCountMatchingWithCurrentCellIndex = (List<RYCell> adjceCell, IngredientsType ty) =>
                {
                    List<IngredientBlockers> potBlockerTypes = new List<IngredientBlockers>();
                    potBlockerTypes.Add(IngredientBlockers.eRedPot);
                    potBlockerTypes.Add(IngredientBlockers.eYellowPot);
                    potBlockerTypes.Add(IngredientBlockers.eGreenPot);
                    potBlockerTypes.Add(IngredientBlockers.ePinkPot);
                    potBlockerTypes.Add(IngredientBlockers.eBrownPot);

                    int currentCellMatchInAdjacentCellCount = 0;

                    if (adjceCell != null)
                    {
                        for (int m = 0; m < adjceCell.Count; ++m)
                        {
                            if (adjceCell[m].CELL_INDEX == ty)
                            {
                                currentCellMatchInAdjacentCellCount++;
                            }
                            else if (potBlockerTypes.Contains(adjceCell[m].CELL_BLOCKER))
                            {
                                IngredientsType potIngredientType = IngredientsType.eNone;
                                switch (adjceCell[m].CELL_BLOCKER)
                                {
                                    case IngredientBlockers.eRedPot:
                                        potIngredientType = IngredientsType.eFruits;
                                        break;
                                    case IngredientBlockers.eYellowPot:
                                        potIngredientType = IngredientsType.eMilkProducts;
                                        break;
                                    case IngredientBlockers.eGreenPot:
                                        potIngredientType = IngredientsType.eVeggies;
                                        break;
                                    case IngredientBlockers.ePinkPot:
                                        potIngredientType = IngredientsType.eMeat;
                                        break;
                                    case IngredientBlockers.eBrownPot:
                                        potIngredientType = IngredientsType.eSpices;
                                        break;
                                }

                                if (potIngredientType == ty)
                                {
                                    currentCellMatchInAdjacentCellCount++;
                                }
                            }
                        }
                    }

                    return currentCellMatchInAdjacentCellCount;
                };

                // With more than one option, each direction is scored by how many neighbours of
                // the destination share the blocker's ingredient. The list is then cut down to the
                // single best direction.
                if (directions.Count > 1)
                {
                    List<int> currentCellMatchCounts = new List<int>();

                    for (int d = 0; d < directions.Count; ++d)
                    {
                        MovableCounterBlockerDirections direction = directions[d];
                        RYCell adjacentCell = null;

                        int ti = movingCounterBlockerCells[b].X;
                        int tj = movingCounterBlockerCells[b].Y;
                        switch (direction)
                        {
                            case MovableCounterBlockerDirections.eBottom:
                                ti = ti + 1;
                                break;
                            case MovableCounterBlockerDirections.eLeft:
                                tj = tj - 1;
                                break;
                            case MovableCounterBlockerDirections.eRight:
                                tj = tj + 1;
                                break;
                            case MovableCounterBlockerDirections.eTop:
                                ti = ti - 1;
                                break;
                        }

                        adjacentCell = m_cells[ti, tj];
                        // The blocker's own cell is taken out of the destination's neighbours, so
                        // it does not count towards its own score.
                        List<RYCell> sourceCellAdjacentCells = getAdjacentCells(adjacentCell);
                        if (sourceCellAdjacentCells != null && sourceCellAdjacentCells.Contains(movingCounterBlockerCells[b]))
                        {
                            sourceCellAdjacentCells.Remove(movingCounterBlockerCells[b]);
                        }
                        int currentCellMatchInAdjacentCellCount = getCellCountMatchingWithCurrentCellIndex(sourceCellAdjacentCells, movingCounterBlockerCells[b].CELL_INDEX);

                        currentCellMatchCounts.Add(currentCellMatchInAdjacentCellCount);
                    }

                    // The scores are normally reduced to their maximum. For example, scores
                    // [1,3,0] give 3, and IndexOf picks the first direction with that score. If
                    // DropPercentageReached is set, or this ingredient has already moved, a score
                    // is drawn at random on each pass of the loop, and the last draw is kept.
                    int maxMatchCount = currentCellMatchCounts[0];
                    //choose the direction that is matching with cells adjacent to max moves.
                    for (int d = 1; d < currentCellMatchCounts.Count; ++d)
                    {
                        if (RYGridConfigManger.Instance().DropPercentageReached || allreadyChanedIngredients.Contains(movingCounterBlockerCells[b].CELL_INDEX))
                        {
                            maxMatchCount = currentCellMatchCounts[UnityEngine.Random.Range(0, currentCellMatchCounts.Count)];
                        }
                        else
                        {
                            maxMatchCount = Math.Max(maxMatchCount, currentCellMatchCounts[d]);
                        }
                    }

                    MovableCounterBlockerDirections maxMatchDirection = directions[currentCellMatchCounts.IndexOf(maxMatchCount)];
                    // The loop walks backwards so that RemoveAt does not shift entries that have
                    // not been checked yet.
                    for (int d = directions.Count - 1; d >= 0; --d)
                    {
                        if (directions[d] != maxMatchDirection)
                        {
                            directions.RemoveAt(d);
                        }
                    }
                }

                //choosing the direction from available directions
                if (directions.Count > 0)
                {
                    // At this point at most one direction remains when there were several, so the
                    // random pick only varies when exactly one direction was available to begin
                    // with.
                    MovableCounterBlockerDirections randomDirection = directions[UnityEngine.Random.Range(0, directions.Count)];
                    RYCell movableCell = null;

                    int ti = movingCounterBlockerCells[b].X;
                    int tj = movingCounterBlockerCells[b].Y;
                    switch (randomDirection)
                    {
                        case MovableCounterBlockerDirections.eBottom:
                            ti = ti + 1;
                            break;
                        case MovableCounterBlockerDirections.eLeft:
                            tj = tj - 1;
                            break;
                        case MovableCounterBlockerDirections.eRight:
                            tj = tj + 1;
                            break;
                        case MovableCounterBlockerDirections.eTop:
                            ti = ti - 1;
                            break;
                    }

                    // The destination is added to the target list straight away, so blockers
                    // handled later in this loop cannot choose it.
                    allreadyChanedIngredients.Add(movingCounterBlockerCells[b].CELL_INDEX);
                    movableCell = m_cells[ti, tj];
                    movingCounterBlockerTargetCells.Add(movableCell);

                    //Swap the Cell Data
                    RYCellDetails temp = new RYCellDetails();
                    // The destination's contents are stored in a RYCellDetails before being
                    // overwritten, and are then given to the blocker's old cell. This swaps the
                    // two cells' data, including booster and booster range.
                    temp.changeCellTypeTo(movableCell.CELL_INDEX, movableCell.CELL_BLOCKER, movableCell.BLOCKER_STRENGTH, movableCell.CELL_BOOSTER, movableCell.CELL_BOOSTER_RANGE);

                    movableCell.changeCellTypeTo(movingCounterBlockerCells[b].CELL_INDEX, movingCounterBlockerCells[b].CELL_BLOCKER, movingCounterBlockerCells[b].BLOCKER_STRENGTH, movingCounterBlockerCells[b].CELL_BOOSTER, movingCounterBlockerCells[b].CELL_BOOSTER_RANGE);
                    movingCounterBlockerCells[b].changeCellTypeTo(temp);

                    movingCounterBlockerCells[b].updateCellDisplay(true);
                    movableCell.updateCellDisplay(true);

                    //Animate the Cell to their target positions
                    Vector3 targetPos = movableCell.gameObject.transform.position;
                    Vector3 sourcePos = movingCounterBlockerCells[b].gameObject.transform.position;

                    // DOMove with From tweens from the given position to the object's current one.
                    // The old cell now holds the destination's contents and slides in from the
                    // destination, while the destination slides in from the source, so both appear
                    // to trade places.
                    movingCounterBlockerCells[b].gameObject.transform.DOMove(targetPos, 0.3f).From();

                    // The movement sound is played only when b is 0, so it sounds at most once per
                    // pass.
                    if (b == 0)
                    {
                        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_counter_blocker_movement);
                    }

                    movableCell.gameObject.transform.DOMove(sourcePos, 0.3f).From();

                    // The board state is saved after every single blocker move.
                    saveIntialCellState();

                }
            }

        }

        // Each glazed color counter blocker steps its ingredient through the cycle fruits, meat,
        // veggies, milk products, spices and back to fruits. Any other ingredient keeps its value.
        // A color-moving blocker moved above is found at its new cell here.
        if (m_canChangeCupcakeType)
        {
            m_canChangeCupcakeType = false;

			List<RYCell> colorCounterBlockerCells = new List<RYCell>();

			for (int j = 0; j < m_GridRowCount; ++j)
			{
				for (int k = 0; k < m_GridColumnCount; ++k)
				{
					if (m_cells[j, k].CELL_TYPE == CellTypes.eGlaze)
					{
						if (m_cells[j, k].CELL_BLOCKER == IngredientBlockers.eColorStagnantCounterBlocker
							|| m_cells[j, k].CELL_BLOCKER == IngredientBlockers.eColorNormalCounterBlocker || m_cells[j, k].CELL_BLOCKER == IngredientBlockers.eColorMovingCounterBlocker)
						{
							colorCounterBlockerCells.Add(m_cells[j, k]);
						}
					}
				}
			}

			for(int j = 0; j < colorCounterBlockerCells.Count; ++j)
			{
                IngredientsType targetIngredient = colorCounterBlockerCells[j].CELL_INDEX;

				switch (colorCounterBlockerCells[j].CELL_INDEX)
				{
					case IngredientsType.eFruits:
                        targetIngredient = IngredientsType.eMeat;
						break;
					case IngredientsType.eMeat:
                        targetIngredient = IngredientsType.eVeggies;
						break;
					case IngredientsType.eVeggies:
                        targetIngredient = IngredientsType.eMilkProducts;
						break;
					case IngredientsType.eMilkProducts:
                        targetIngredient = IngredientsType.eSpices;
						break;
					case IngredientsType.eSpices:
                        targetIngredient = IngredientsType.eFruits;
						break;
					default:
						break;
				}

                colorCounterBlockerCells[j].changeCellTypeTo(targetIngredient,
                                                             colorCounterBlockerCells[j].CELL_BLOCKER,
                                                             colorCounterBlockerCells[j].BLOCKER_STRENGTH,
                                                             colorCounterBlockerCells[j].CELL_BOOSTER,
                                                             colorCounterBlockerCells[j].CELL_BOOSTER_RANGE
                                                             );

				colorCounterBlockerCells[j].updateCellDisplay(true);
			}

			saveIntialCellState();
        }

        if (m_canSpawnColorEaters)
        {
            m_canSpawnColorEaters = false;
            // getColorEatersToGenerate is called with false, and each returned spawn is placed on
            // its own cell.
            List<ColorEaterSpawnInfo> colorEatersToRelease = RYGridConfigManger.Instance().getColorEatersToGenerate(false);

            if (colorEatersToRelease.Count > 0)
            {
                for (int j = 0; j < colorEatersToRelease.Count; ++j)
                {
                    ColorEaterSpawnInfo spawnInfo = colorEatersToRelease[j];

                    // A same-color eater asks for a cell of the spawn's INGREDIENT_TYPE, while the
                    // other kinds pass eNone. Both pass an empty cell list and ePestBuster. If no
                    // cell is returned, that spawn is skipped.
                    if (spawnInfo.BLOCKER_ID == IngredientBlockers.eSelfSameColorEater)
                    {
                        RYCell cell = null;
                        cell = getCellToSpawnColorEater(spawnInfo.INGREDIENT_TYPE, new List<RYCell>(), new List<IngredientBoosters>() { IngredientBoosters.ePestBuster });

                        if (cell != null)
                        {
                            // MOVE_TO_JUMP is passed both as the jump interval and as the moves
                            // remaining, so a new eater starts with a full countdown.
                            ColorEaterData colorEaterData = new ColorEaterData(spawnInfo.MOVE_TO_JUMP, BlockerBehaviour.eMoveBased, spawnInfo.MOVE_TO_JUMP, spawnInfo.MAX_INGREDIENT, spawnInfo.NOISY);

                            // The cell keeps its ingredient and booster data and gains the eater
                            // blocker with the spawn's strength.
                            cell.changeCellTypeTo(cell.CELL_INDEX, IngredientBlockers.eSelfSameColorEater, spawnInfo.STRENGTH, cell.CELL_BOOSTER_DATA);
                            cell.UpdateColorEaterProperties(colorEaterData);
                            cell.updateCellDisplay(true);
                            cell.positionIngredientForColorEater();
                            setOneNoisyRat();

                            saveIntialCellState();
                        }
                    }
                    else
                    {
                        RYCell cell = getCellToSpawnColorEater(IngredientsType.eNone, new List<RYCell>(), new List<IngredientBoosters>() { IngredientBoosters.ePestBuster });

                        if (cell != null)
                        {
                            ColorEaterData colorEaterData = new ColorEaterData(spawnInfo.MOVE_TO_JUMP, BlockerBehaviour.eMoveBased, spawnInfo.MOVE_TO_JUMP, spawnInfo.MAX_INGREDIENT, spawnInfo.NOISY);

                            cell.changeCellTypeTo(cell.CELL_INDEX, IngredientBlockers.eColorEater, spawnInfo.STRENGTH, cell.CELL_BOOSTER_DATA);
                            cell.UpdateColorEaterProperties(colorEaterData);
                            cell.updateCellDisplay(true);
                            cell.positionIngredientForColorEater();

                            saveIntialCellState();

                            //code to get a cell as a noisy rat
                            setOneNoisyRat();
                        }
                    }
                }
            }
        }

        // Dynamic blockers are dropped only when the config gives an id other than -1, a positive
        // count, and m_canSpawnOilSpill is set. Otherwise oilSpillCompleted(false) starts at once.
        List<RYCell> oilhSpilledCells = new List<RYCell>();

        int dynamicId, dynamicCount;

        RYGridConfigManger.Instance().getDynamicBlockerIdAndCount(out dynamicId, out dynamicCount);

        if(dynamicId != -1 && dynamicCount > 0 && m_canSpawnOilSpill)
        {
            m_canSpawnOilSpill = false;

            // Each pick excludes the cells already chosen and all track cells, so no cell is
            // chosen twice. Picks that return null are dropped, so fewer than dynamicCount cells
            // may be filled.
            for (int j = 0; j < dynamicCount; ++j)
            {
                List<RYCell> excludeCell = new List<RYCell>();
                excludeCell.AddRange(oilhSpilledCells);
                excludeCell.AddRange(trackCells);
                RYCell cell = getCellToSpillOilSpill(IngredientsType.eNone, excludeCell, new List<IngredientBoosters>() { IngredientBoosters.ePestBuster });
                if (cell != null)
                {
                    oilhSpilledCells.Add(cell);
                }
            }

            if (oilhSpilledCells.Count > 0)
            {
                for (int j = 0; j < oilhSpilledCells.Count; ++j)
                {
                    RYCell cell = oilhSpilledCells[j];

                    // dynamicId packs the blocker as its tens and the strength as its units. For
                    // example, 53 gives the blocker enum value 5 with strength 3.
                    IngredientBlockers blockers = (IngredientBlockers)(dynamicId / 10);
                    int blocker_strength = dynamicId % 10;

                    // Most blockers keep the cell's ingredient and booster, redraw the cell and
                    // play the recipe drop animation. Charcoal clears the ingredient and sets
                    // BoosterData(0, 0), and this branch calls no updateCellDisplay.
                    if (blockers != IngredientBlockers.eCharcoal)
                    {
                        cell.changeCellTypeTo(cell.CELL_INDEX, blockers, blocker_strength, cell.CELL_BOOSTER_DATA);
                        cell.updateCellDisplay(true);
                        GameSceneManager.SharedInstance().mRecipeController.PlayDropAnimOnCurrentRecipe();
                    }
                    else
                    {
                        BoosterData boosterData = new BoosterData(0, 0);
						cell.changeCellTypeTo(IngredientsType.eNone, blockers, blocker_strength, boosterData);
                    }
                                       

                    // Only the last cell's drop callback continues the chain with true. The
                    // earlier cells are given empty callbacks.
                    if(j == oilhSpilledCells.Count - 1)
                    {
                        cell.dropOilSpill((animDone) => {

                            StartCoroutine(oilSpillCompleted(true));
                        });
                    }
                    else
                    {
                        cell.dropOilSpill((animDone) => {

                        });
                    }
                   
                }
            }
            else
            {
                StartCoroutine(oilSpillCompleted(false));
            }
        }
        else
        {
            StartCoroutine(oilSpillCompleted(false));
        }
    }

    /// <summary>
    /// When blockers were dropped, the board state is saved and one frame passes before seeds are
    /// thrown. Otherwise throwSeeds runs in the same frame.
    /// </summary>
    IEnumerator oilSpillCompleted(bool val)
    {
        if (val)
        {
            saveIntialCellState();

            yield return null;
        }

        throwSeeds();

    }

    /// <summary>
    /// Sets mSeedsFalling and has every grown plant throw seeds. The next step,
    /// customBoosterEffects, is handed to only the last plant. With no grown plants, it is called
    /// directly with false and eNone.
    /// </summary>
    void throwSeeds()
    {
        mSeedsFalling = true;

        List<RYCell> plants = new List<RYCell>();
        for (int j = 0; j < m_GridRowCount; ++j)
        {
            for (int k = 0; k < m_GridColumnCount; ++k)
            {
                if (m_cells[j, k].isPlantGrownUp)
                {
                    plants.Add(m_cells[j, k]);
                }
            }
        }

        // Earlier plants receive null, so the chain is continued from the last plant alone.
        for (int i = 0; i < plants.Count; ++i)
        {
            if (i == plants.Count - 1)
            {
                plants[i].throwSeeds(customBoosterEffects);
            }
            else
            {
                plants[i].throwSeeds(null);
            }
        }

        if (plants.Count == 0)
        {
            customBoosterEffects(false, IngredientBlockers.eNone);
        }
    }
	#endregion

}
