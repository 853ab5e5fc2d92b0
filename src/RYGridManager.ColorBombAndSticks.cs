/*
 * Runs the row-and-column blast and the color bomb boosters as coroutines, and adds lookups for
 * the sticks on cell edges and a blocker filter. Both coroutines follow the same order. They mark
 * the grid busy and drop the saved initial cell state, gather the struck cells, feed them to
 * fillBoosterMeter and getScore, and push the score into the player and environment systems. Then
 * they wait on cell ANIMATION_COMPLETED flags, clear affected cells, hand the board on to the fall
 * or recipe logic, and raise the chop-complete event. FirstMatch is a one-shot callback that both
 * coroutines invoke and then null out. Horizontal sticks are indexed by the lower cell's row and
 * vertical sticks by the right cell's column.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Remy;
using DG.Tweening;
using Stores;
using UnityEngine.UI;
using System;
public partial class RYGridManager : MonoBehaviour
{
    /// <summary>
    /// Clears the whole row and column through inCell. X is the row index, growing downward, and Y
    /// is the column, so the four scans below walk up, down, right and left from the cell and
    /// collect what they find before anything is scored.
    /// </summary>
    private IEnumerator rowColumnBlaster(RYCell inCell)
    {
		// The busy flag is set first and is not cleared anywhere in this coroutine.
		m_isGridBusy = true;
		// Discards the saved initial cell state, since the board is about to change.
		m_intial_cells_state = null;
		// Play state is set to ePlay at the start here, while the color bomb below pauses the grid
		// until it finishes.
		mGridGamePlayState = GridGamePlayState.ePlay;
        List<RYCell> cellsAffectedUpwards = new List<RYCell>();
        List<RYCell> cellsAffectedDownwards = new List<RYCell>();
        List<RYCell> cellsAffectedLeftside = new List<RYCell>();
        List<RYCell> cellsAffectedRightside = new List<RYCell>();

        // Example: for inCell at (2,3) on a 5x5 grid, up collects (1,3),(0,3), down (3,3),(4,3),
        // right (2,4), and left (2,2),(2,1),(2,0).
        int row = inCell.X;
        int col = inCell.Y;

        row--;
        while (row >= 0)
        {
            RYCell affectedCell = getCellAtPosition(row, col);
            // Null or eInvalid cells are skipped but do not end the scan, so the blast reaches
            // past holes all the way to the board edge.
            if (affectedCell != null && affectedCell.CELL_TYPE != CellTypes.eInvalid)
            {
                cellsAffectedUpwards.Add(affectedCell);
            }
            row--;
        }

        row = inCell.X;
        row++;
        while (row < m_GridRowCount)
        {
            RYCell affectedCell = getCellAtPosition(row, col);
            if (affectedCell != null && affectedCell.CELL_TYPE != CellTypes.eInvalid)
            {
                cellsAffectedDownwards.Add(affectedCell);
            }
            row++;
        }
        row = inCell.X;
        col = inCell.Y + 1;
        while (col < m_GridColumnCount)
        {
            RYCell affectedCell = getCellAtPosition(row, col);
            if (affectedCell != null && affectedCell.CELL_TYPE != CellTypes.eInvalid)
            {
                cellsAffectedRightside.Add(affectedCell);
            }
            col++;
        }

        row = inCell.X;
        col = inCell.Y - 1;
        while (col >= 0)
        {
            RYCell affectedCell = getCellAtPosition(row, col);
            if (affectedCell != null && affectedCell.CELL_TYPE != CellTypes.eInvalid)
            {
                cellsAffectedLeftside.Add(affectedCell);
            }
            col--;
        }

        // extraCells starts with inCell, so the blasting cell is metered and scored unless it
        // turns up in m_boosterSelectedCells.
        List<RYCell> extraCells = new List<RYCell>();
        extraCells.Add(inCell);
        // Called for inCell and then for each struck cell, each time with that cell's own booster,
        // before m_boosterSelectedCells is read below.
        getBoosterHighlightedCells(inCell, inCell.CELL_BOOSTER);

        // The bound is the sum of the four counts, but each branch guards its own index, so steps
        // past the longest arm add nothing.
        int totalCells = cellsAffectedDownwards.Count + cellsAffectedUpwards.Count + cellsAffectedLeftside.Count + cellsAffectedRightside.Count;

        // Merges the arms nearest-first: step i takes the i-th cell up, then down, left and right.
        // With the example above, extraCells becomes
        // inCell,(1,3),(3,3),(2,2),(2,4),(0,3),(4,3),(2,1),(2,0).
        for (int i = 0; i < totalCells; i++)
        {
            if (i < cellsAffectedUpwards.Count)
            {
                getBoosterHighlightedCells(cellsAffectedUpwards[i], cellsAffectedUpwards[i].CELL_BOOSTER);
                // Contains keeps each cell in extraCells only once.
                if (!extraCells.Contains(cellsAffectedUpwards[i]))
                {
                    extraCells.Add(cellsAffectedUpwards[i]);
                }
            }

            if (i < cellsAffectedDownwards.Count)
            {
                getBoosterHighlightedCells(cellsAffectedDownwards[i], cellsAffectedDownwards[i].CELL_BOOSTER);
                if (!extraCells.Contains(cellsAffectedDownwards[i]))
                {
                    extraCells.Add(cellsAffectedDownwards[i]);
                }
            }

            if (i < cellsAffectedLeftside.Count)
            {
                getBoosterHighlightedCells(cellsAffectedLeftside[i], cellsAffectedLeftside[i].CELL_BOOSTER);
                if (!extraCells.Contains(cellsAffectedLeftside[i]))
                {
                    extraCells.Add(cellsAffectedLeftside[i]);
                }
            }

            if (i < cellsAffectedRightside.Count)
            {
                getBoosterHighlightedCells(cellsAffectedRightside[i], cellsAffectedRightside[i].CELL_BOOSTER);
                if (!extraCells.Contains(cellsAffectedRightside[i]))
                {
                    extraCells.Add(cellsAffectedRightside[i]);
                }
            }
        }

        // Cells in m_boosterSelectedCells are dropped from extraCells, so the meter and score
        // below count only cells outside that list. RemoveAll runs once per entry of that list,
        // and only the first pass removes anything.
        if (m_boosterSelectedCells != null)
        {
            for (int i = 0; i < m_boosterSelectedCells.Count; i++)
            {
                extraCells.RemoveAll(a => m_boosterSelectedCells.Contains(a));
            }
        }

        // FirstMatch is a one-shot hook: it is invoked if set, and then cleared either way.
        if (FirstMatch != null)
        {
            FirstMatch();
        }
        FirstMatch = null;

        // Fades the overlay from 0 to m_finalAlpha over m_overlayTime.
        animateOverLay(0, m_finalAlpha, m_overlayTime);

        // Only inCell plays the fly animation, and the coroutine later waits on that cell's
        // ANIMATION_COMPLETED flag. PostMatch then reports one match of its ingredient.
        inCell.playFlyAnimation(0.0f, 0, 1);
        GameSceneManager.SharedInstance().PostMatch(inCell.CELL_INDEX, 1);
        // The meter and the score both use the same filtered extraCells list.
        fillBoosterMeter(extraCells);

        int score = getScore(extraCells);

        RYGamePlayer.SharedInstance().updateInGameBoosterCount();
        // Both completion flags are cleared before the score is applied, in the same way the color
        // bomb does.
        m_kitchenActivityCompleted = false;
        m_allMoveEffectsCompleted = false;
        // Health and the score popup read m_matchedCells, not extraCells. The popup takes the
        // first entry's ingredient and the last entry's position, so m_matchedCells must hold at
        // least one cell when this runs, or the index throws.
        GameSceneManager.SharedInstance().mEnvtSystem.SetHealthPoint(score, 0.4f, m_matchedCells.Count, true, true, 1);
        animateScoreValueOnIngredient(score, m_matchedCells[0].CELL_INDEX, m_matchedCells[m_matchedCells.Count - 1].transform.position);
        // The remaining hit points drop by the same score that was used for health and for the
        // popup.
        RYGamePlayer.SharedInstance().updateRemainingHitPoints(score);
        RYCell lastcell = inCell;
        if (lastcell != null)
        {
            // Polls once per frame until the blasting cell reports its animation complete, then
            // waits a further 0.4 seconds before anything is cleared.
            yield return new WaitUntil(() => {
                var temp = true;
                return lastcell.ANIMATION_COMPLETED == temp;
            });

            yield return new WaitForSeconds(0.4f);

            // inCell is cleared here, and again as extraCells[0] in the loop below unless the
            // booster filter removed it.
            inCell.clearAffectedCells();
            for (int i = 0; i < extraCells.Count; i++)
            {
                extraCells[i].clearAffectedCells();
            }

            // Cells chained in by boosters were kept out of extraCells, but they are cleared here
            // as well.
            if (m_boosterSelectedCells != null)
            {
                for (int i = 0; i < m_boosterSelectedCells.Count; i++)
                {
                    m_boosterSelectedCells[i].clearAffectedCells();
                }
            }


            // Every cell on the grid, not only the struck ones, goes back to looping idle before
            // the fall is computed.
            for (int i = 0; i < m_GridRowCount; i++)
            {
                for (int j = 0; j < m_GridColumnCount; j++)
                {
                    m_cells[i, j].playCellAnimation(CellAnimations.eIdle, true);
                }
            }
            // The fall is computed only after every affected cell and every booster-chained cell
            // has been cleared.
            preTileFallCalculations();

			// The chop-complete event is raised last, after the fall calculations.
			GameEventManager.Instance.onEventChopAnimationComplete();
        }

    }


    /// <summary>
    /// Takes a score popup from the pool in m_piecesMechanism and starts it at pos with a (0, 3.5,
    /// 0) vector, showing score in the score text color of inType.
    /// </summary>
    private void animateScoreValueOnIngredient(int score, IngredientsType inType, Vector3 pos)
    {
        RYScoreAnimation temp = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableScoreAnimationPieces();
        temp.StartAnimation(pos, new Vector3(0, 3.5f, 0), score, RYCellDisplayManager.SharedInstance().getScoreTextColor(inType), inType);
    }

    /// <summary>
    /// Shows a text popup only when CURRENT_LEVEL is 5 or lower, and never while the current
    /// tutorial is an ingredient tutorial. On higher levels it does nothing.
    /// </summary>
    private void animateStringValueOnIngredient(string inText, IngredientsType inType, Vector3 pos)
    {
        if (RYGamePlayer.SharedInstance().CURRENT_LEVEL <= 5)
        {
            RYTutorialDetail temptut = RYTutorialManager.SharedInstance().CURRENT_TUTORIAL;
            bool isToBeShown = false;
            if (temptut != null)
            {
                if (temptut.TUTORIAL_TYPE == TutorialType.eIngredientTutorial)
                {
                    isToBeShown = true;
                }
            }
            if (!isToBeShown)
            {
                // inText is treated as a localization key and replaced by its localized string
                // before display.
                inText = RYLocalizationManager.SharedInstance().getLocalizedString(inText);
                RYScoreAnimation temp = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableScoreAnimationPieces();
                temp.StartTextAnimation(pos, new Vector3(0, 3.5f, 0), inText, RYCellDisplayManager.SharedInstance().getScoreTextColor(inType), inType);
            }
        }
    }

    /// <summary>
    /// Shuffles in place. temp is the same list object as input, so the caller's list is reordered
    /// and also returned. Each index from the end down to 1 swaps with a random index drawn from
    /// the whole list, because Random.Range with int bounds excludes Count. A list of 0 or 1 items
    /// comes back unchanged.
    /// </summary>
    List<RYCell> shuffleTheList(List<RYCell> input)
    {
        List<RYCell> temp = input;
        for (int i = temp.Count - 1; i >= 1; i--)
        {
            RYCell tempelement = temp[i];
            int rand = UnityEngine.Random.Range(0, temp.Count);
            temp[i] = temp[rand];
            temp[rand] = tempelement;
        }
        return temp;
    }

    /// <summary>
    /// Passed as the callback to each RYColorBombLine. It switches the cell at (x, y) into its
    /// pressed state.
    /// </summary>
    void applyPressedState(int x, int y)
    {
        m_cells[x,y].enteredPressedState();
    }

    /// <summary>
    /// Fires the color bomb on inCell. Every cell with the same ingredient, apart from a fixed set
    /// of special cell types, is struck and cleared. Booster bar scrolling is frozen for the whole
    /// run.
    /// </summary>
    IEnumerator colorBombMode(RYCell inCell)
    {
        RYGamePlayScreen gameScreen = GameSceneManager.SharedInstance().GAME_PLAY_SCREEN;
        gameScreen.m_scrollController.SetScrollSensitivity(0);

        bool isMoveValidForTutorial = true;
        // Recorded on the player before any check, so it is set even when the tap is rejected
        // below.
        RYGamePlayer.SharedInstance().BoosterSelectedIngredient = inCell;

        if (RYTutorialManager.SharedInstance().TUTORIAL_IN_VIEW)
        {
            if (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL != null)
            {
                // Tutorial 112 accepts only the cell whose id from getIdByIndex equals the first
                // MATCH_CELLS entry parsed as an int. Any other tap makes the move invalid, and
                // the bomb does nothing.
                if (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_ID == 112)
                {
                    if (getIdByIndex(inCell.X, inCell.Y) == Convert.ToInt32(RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.MATCH_CELLS[0]))
                    {
                        isMoveValidForTutorial = true;
                    }
                    else
                    {
                        isMoveValidForTutorial = false;
                    }
                }
            }
        }        

        // A rejected tap, whether on a non-interactable cell, a candy cell or a tutorial-invalid
        // cell, skips straight to restoring the scroll sensitivity. Nothing is consumed or
        // animated.
        if (isIntractableCell(inCell) && isMoveValidForTutorial && inCell.CELL_TYPE != CellTypes.eCandies)
        {
            mInGameBoosterUsageDone = false;
                // The grid is paused while the bomb plays and is set back to ePlay near the end of
                // the sequence.
                mGridGamePlayState = GridGamePlayState.ePause;
                RYSoundManager.SharedInstance().StopLoopedSFX();
                RYGamePlayScreen screen = (RYGamePlayScreen)RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(Remy.UserInterface.UserInterfaceStates.GameScene).gameObject.GetComponent<RYGamePlayScreen>();
            
            // Stock is used only outside tutorials. The stored count drops by one and is clamped
            // at zero, so a count of 0 stays 0. The sink and the usage are then reported.
            if (!RYTutorialManager.SharedInstance().TUTORIAL_IN_VIEW)
            {
                int inGameBoosterCount = RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(VirtualPurchaseItems.eColorBomb);
                inGameBoosterCount--;
                inGameBoosterCount = inGameBoosterCount < 0 ? 0 : inGameBoosterCount;
                RYUserConfigManager.SharedInstance().SetUserInGameBoosterCount(VirtualPurchaseItems.eColorBomb, inGameBoosterCount);
                RYAnalyticsEventManager.SharedInstance().BoosterSinks(RYGamePlayer.SharedInstance().CURRENT_LEVEL, VirtualPurchaseItems.eColorBomb);
                RYUserConfigManager.SharedInstance().SetUserVirtualItemUsed(VirtualPurchaseItems.eColorBomb, 1);
            }
            

            // The color-used notice, the player's booster details and the booster score update run
            // whether or not stock was taken.
            GameSceneManager.SharedInstance().OnColorUserd();
            RYGamePlayer.SharedInstance().updateInGameBoosterDetails(Remy.VirtualPurchaseItems.eColorBomb);
            hideBoosterUsageUI();
                screen.updateInGameBoosterCount();
                RYGamePlayer.SharedInstance().updateScoreForInGameBooster(Remy.VirtualPurchaseItems.eColorBomb);
            // Every cell on the grid is set to looping idle before the bomb effects start.
            for (int i = 0; i < m_GridRowCount; i++)
            {
                for (int j = 0; j < m_GridColumnCount; j++)
                {
                    m_cells[i, j].playCellAnimation(CellAnimations.eIdle, true);
                }
            }

            if (FirstMatch != null)
            {
                FirstMatch();
                FirstMatch = null;
            }

            setTopGradientVisiblity(true);
            // Both movement flags are raised here and are not reset in this coroutine.
            mCanBunnyMove = true;
            mCanHoneyMove = true;
            // Spawns a spinning candy on inCell, scaled to half the base height and turning -360
            // degrees every 0.8 seconds in an endless loop. Later it is only deactivated, not
            // destroyed.
            GameObject candy = GameObject.Instantiate(p_colorCandy, Vector3.zero, Quaternion.identity);
            candy.transform.SetParent(m_currentGrid.transform);
            candy.transform.position = inCell.transform.position;
            candy.transform.localScale = new Vector3(m_baseHeight / 2, m_baseHeight / 2, 0.0f);
            candy.transform.DORotate(new Vector3(0, 0, -360), 0.8f, RotateMode.Fast).SetLoops(-1).SetRelative();
            // The bomb cell enters its pressed state at once, while targets enter it through the
            // line callback.
            inCell.enteredPressedState();
            RYGamePlayer.SharedInstance().UpdateScoreForGoalComplete();
            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_color_blaster, false);
            m_intial_cells_state = null;
            // Busy is set here and is not cleared anywhere in this coroutine.
            m_isGridBusy = true;

            IngredientsType cell_index = inCell.CELL_INDEX;
            RYCell lastcell = null;
            List<RYCell> extraCells = new List<RYCell>();
            extraCells.Add(inCell);
            // extraCells feeds the score. extraCellsForBoosterMeter holds only the cells without a
            // blocker, so blocked cells add to the score but not to the meter.
            List<RYCell> extraCellsForBoosterMeter = new List<RYCell>();
            // The bomb cell counts toward the meter only when it has no blocker.
            if (inCell.CELL_BLOCKER == IngredientBlockers.eNone)
            {
                extraCellsForBoosterMeter.Add(inCell);
            }

                getBoosterHighlightedCells(inCell, inCell.CELL_BOOSTER);
                lastcell = inCell;
                GameSceneManager.SharedInstance().PostMatch(lastcell.CELL_INDEX, 1);
                // Row-major scan for cells of the bomb's ingredient. It skips crates, chocolate
                // and jumping monsters, plants, crab crates, jellies and jumping bunnies. If
                // inCell passes the test, the lastcell check skips it, so it appears only once,
                // first in extraCells. lastcell ends on the last match in scan order.
                for (int i = 0; i < m_GridRowCount; i++)
                {
                    for (int j = 0; j < m_GridColumnCount; j++)
                    {
                        if (m_cells[i,j].CELL_INDEX == cell_index && m_cells[i, j].CELL_TYPE != CellTypes.eCrate && m_cells[i, j].CELL_TYPE != CellTypes.eChocolateMonster && 
                            m_cells[i, j].CELL_TYPE != CellTypes.eJumpingMonster && m_cells[i, j].CELL_TYPE != CellTypes.ePlant && m_cells[i, j].CELL_TYPE != CellTypes.eCrabCrate
                            && m_cells[i, j].CELL_TYPE != CellTypes.eJelly && m_cells[i, j].CELL_TYPE != CellTypes.eJumpingBunny)
                        {
                            lastcell = m_cells[i, j];
                            if (lastcell != inCell)
                            {
                                getBoosterHighlightedCells(m_cells[i, j], m_cells[i, j].CELL_BOOSTER);
                                extraCells.Add(m_cells[i, j]);
                                if (lastcell.CELL_BLOCKER == IngredientBlockers.eNone)
                                {
                                    extraCellsForBoosterMeter.Add(m_cells[i, j]);
                                }  

                            }
                        }
                    }
                }
            fillBoosterMeter(extraCellsForBoosterMeter);
            int score = getScore(extraCells);

            RYGamePlayer.SharedInstance().updateInGameBoosterCount();
            m_allMoveEffectsCompleted = false;
            m_kitchenActivityCompleted = false;
            RYGamePlayer.SharedInstance().updateRecipeCompletedInThisTurn(score);
            // Unlike the row/column blast, the health update here uses a delay of 0 and a count of
            // 1, and the popup sits on inCell.
            GameSceneManager.SharedInstance().mEnvtSystem.SetHealthPoint(score, 0.0f, 1, false, true, 1);
            animateScoreValueOnIngredient(score, inCell.CELL_INDEX, inCell.transform.position);
            RYGamePlayer.SharedInstance().updateRemainingHitPoints(score);

            // If any struck cell carries table cloth, mCanSpredTablelCloth is raised.
            if(HasTableCloth(0, 0, extraCells, null))
            {
                mCanSpredTablelCloth = true;
            }
            // remainingCellCount is taken before inCell is removed, so it includes the bomb cell.
            // Example: five matching cells give remainingCellCount 5 and four targets, and every
            // colorBomberAction call below receives 5.
            List<RYCell> remainingCells = new List<RYCell>(extraCells);
            int remainingCellCount = remainingCells.Count;
            if (remainingCells != null)
            {
                if(remainingCells.Count > 0)
                {
                    // Index 0 is removed because extraCells began with inCell, which leaves only
                    // the other targets.
                    remainingCells.RemoveAt(0);
                }                
            }

            if (remainingCells != null)
            {
                // Targets are shuffled, so the lines fire in random order. Each line runs from
                // inCell to its target with a 2.0 argument and has applyPressedState as its
                // callback.
                remainingCells = shuffleTheList(remainingCells);
                for (int i = 0; i < remainingCells.Count; i++)
                {
                    RYColorBombLine temp = m_piecesMechanism.getAvailableColorBombLine();
                    if (i < remainingCells.Count)
                    {
                        temp.playAnimation(inCell.transform.position, remainingCells[i].transform.position, 2.0f, remainingCells[i], applyPressedState, true);
                    }
                }
                // Every target shakes 0.5 seconds after the lines launch. A further 0.7 seconds
                // pass before the candy is hidden.
                yield return new WaitForSeconds(0.5f);

                for (int i = 0; i < remainingCells.Count; i++)
                {
                    remainingCells[i].shakeIngredient();
                }
                yield return new WaitForSeconds(0.7f);
            }


            candy.SetActive(false);
            // The bomb cell acts first, with the full count including itself.
            inCell.colorBomberAction(remainingCellCount);

            // Blockers are settled before the targets blow. Honey is collected and counted, with
            // mIsVirtualItemUsed raised until the end of the sequence. Ice cubes are counted.
            for (int i = 0; i < remainingCells.Count; i++)
            {
                if (remainingCells[i].CELL_BLOCKER == IngredientBlockers.eHoney)
                {
                    mIsVirtualItemUsed = true;
                    remainingCells[i].CollectHoney(remainingCells[i].X, remainingCells[i].Y);
                    RYGamePlayer.SharedInstance().brokeBlockers(remainingCells[i].CELL_BLOCKER, 1);
                }

                // The ice cube count reads CELL_BLOCKER before the rewrite below clears it.
                if (remainingCells[i].CELL_BLOCKER == IngredientBlockers.eIceCube)
                {
                    RYGamePlayer.SharedInstance().brokeBlockers(remainingCells[i].CELL_BLOCKER, 1);
                }
                // Glaze targets keep their blocker. Every other target is rewritten with the same
                // ingredient and booster, but with no blocker and strength 0.
                if (remainingCells[i].CELL_TYPE != CellTypes.eGlaze)
                {
                    remainingCells[i].changeCellTypeTo(remainingCells[i].CELL_INDEX, IngredientBlockers.eNone, 0, remainingCells[i].CELL_BOOSTER, remainingCells[i].CELL_BOOSTER_RANGE);
                }
            }

            // Targets blow one every 0.01 seconds in shuffled order, and lastcell follows the
            // latest one so the waits below key on the final target. With no targets, lastcell
            // keeps the last match from the scan.
            for (int i = 0; i < remainingCells.Count; i++)
                {
                    lastcell = remainingCells[i];
                    getBoosterHighlightedCells(remainingCells[i], remainingCells[i].CELL_BOOSTER);
                    lastcell.colorBomberAction(remainingCellCount);
                    yield return new WaitForSeconds(0.01f);
            }

            // Animations still running on targets are stopped once all of them have been
            // triggered.
            for (int i = 0; i < remainingCells.Count; i++)
            {
                remainingCells[i].stopAnimations();
            }

            if (lastcell != null)
            {
                // Waits in turn for the final target, the bomb cell and every target to report
                // complete, then waits 0.4 seconds before clearing affected cells.
                yield return new WaitUntil(() => {
                    var temp = true;
                    return lastcell.ANIMATION_COMPLETED == temp;
                });

                yield return new WaitUntil(() => {
                    var temp = true;
                    return inCell.ANIMATION_COMPLETED == temp;
                });

                yield return new WaitUntil(() => {
                    var temp = true;
                    return getCellsAnimationCompleted(remainingCells) == temp;
                });

                yield return new WaitForSeconds(0.4f);
                for (int i = 0; i < extraCells.Count; i++)
                {
                    extraCells[i].clearAffectedCells();
                }

                // Booster-chained cells are cleared too, even though they never entered extraCells
                // here.
                if (m_boosterSelectedCells != null)
                {
                    for (int i = 0; i < m_boosterSelectedCells.Count; i++)
                    {
                        m_boosterSelectedCells[i].clearAffectedCells();
                    }
                }

                // After clearing, the coroutine waits again for the final target and then for
                // every cell on the grid.
                yield return new WaitUntil(() => {
                    var temp = true;
                    return lastcell.ANIMATION_COMPLETED == temp;
                });

                yield return new WaitUntil(() => {
                    var temp = true;
                    return allCellsAnimationCompleted() == temp;
                });

                // Only counter blocker cells, in any of their six variants, are set back to idle
                // here.
                for (int i = 0; i < m_GridRowCount; i++)
                {
                    for (int j = 0; j < m_GridColumnCount; j++)
                    {
                        if (m_cells[i, j].CELL_BLOCKER == IngredientBlockers.eMovingCounterBlocker || m_cells[i, j].CELL_BLOCKER == IngredientBlockers.eNormalCounterBlocker || m_cells[i, j].CELL_BLOCKER == IngredientBlockers.eStagnantCounterBlocker ||
                            m_cells[i, j].CELL_BLOCKER == IngredientBlockers.eColorMovingCounterBlocker || m_cells[i, j].CELL_BLOCKER == IngredientBlockers.eColorNormalCounterBlocker || m_cells[i, j].CELL_BLOCKER == IngredientBlockers.eColorStagnantCounterBlocker)
                        {
                            m_cells[i, j].playCellAnimation(CellAnimations.eIdle, true);
                        }
                    }
                }

                // Hands over to the neutral jelly flag, the recipe logic and blocker destruction,
                // then holds 1.5 seconds before the last cleanup and the chop-complete event. Play
                // state and the virtual item flag are reset only after that.
                m_IsNeutralJellyActive = true;
                recipeCompleted();
                setBlockerDestructionForCells(true);
                yield return new WaitForSeconds(1.5f);
                if (inCell != null)
                {
                    inCell.clearAffectedCells();
                }
				GameEventManager.Instance.onEventChopAnimationComplete();
            mGridGamePlayState = GridGamePlayState.ePlay;
            mIsVirtualItemUsed = false;
            }

            // Deselecting the booster and marking usage done happen only when the bomb fired,
            // after the whole sequence.
            screen.deselectInGameBooster(InGameUIDisplay.eColorBomb);
             mInGameBoosterUsageDone = true;
        }
        // Runs on both paths, including a rejected tap. Sensitivity goes back to 2 only when more
        // than three boosters are unlocked; otherwise it stays at 0.
        if (gameScreen.UnlockedBoosters.Count > 3)
        {
            gameScreen.m_scrollController.SetScrollSensitivity(2);
        }
    }

    /// <summary>
    /// Returns the stick on the shared edge of two orthogonally adjacent cells. Example: (2,3) and
    /// (3,3) share m_horizontalSticks[3,3], and (4,1) and (4,2) share m_verticalSticks[4,2].
    /// </summary>
    public RYStickUnit getInBetweenStick(RYCell t1, RYCell t2)
    {
        int x = -1;
        int y = -1;

        // eligible is true when the cells are more than one step apart on either axis, and that
        // case is rejected with an error log.
        bool eligible = ((System.Math.Abs(t1.X - t2.X) > 1) || (System.Math.Abs(t1.Y - t2.Y) > 1));
        if (eligible)
        {
            RYUtilities.LogError(" You are trying to access Stick Unit between Two non adjcent Tiles");
            return null;
        }
        else if (t1.Y != t2.Y && t1.X != t2.X)
        {
            return null;
        }
        else if (t1.Y == t2.Y && t1.X == t2.X)
        {
            RYUtilities.LogError(" Both Tiles are Identical or Same ");
            return null;
        }

        // Cells in different rows share a horizontal stick indexed by the larger row. This matches
        // getHorizontalStickOfCellAt, which gives that stick as eBottom of the upper cell and eTop
        // of the lower one.
        if (t1.X != t2.X)
        {
            x = t1.X > t2.X ? t1.X : t2.X;
            y = t1.Y;


            if ((x != -1) && (y != -1))
            {
                return m_horizontalSticks[x, y];
            }
        }
        else
        {

            // Cells in the same row share a vertical stick indexed by the larger column, the right
            // cell's eLeft and the left cell's eRight.
            y = t1.Y > t2.Y ? t1.Y : t2.Y;
            x = t1.X;
            if ((x != -1) && (y != -1))
            {
                return m_verticalSticks[x, y];
            }
        }


        return null;
    }

    /// <summary>
    /// eTop reads [X, Y] and eBottom reads [X+1, Y]. Other positions, or a null array, give null.
    /// For a cell in the last row, eBottom reads row m_GridRowCount, so the array needs one row
    /// more than the grid.
    /// </summary>
    private RYStickUnit getHorizontalStickOfCellAt(RYCell inCell, Positions p)
    {
        RYStickUnit temp = null;
        if (m_horizontalSticks != null)
        {
            switch (p)
            {
                case Positions.eTop:
                    {
                        temp = m_horizontalSticks[inCell.X, inCell.Y];
                    }
                    break;

                case Positions.eBottom:
                    {
                        temp = m_horizontalSticks[inCell.X + 1, inCell.Y];
                    }
                    break;
                default:
                    temp = null;
                    break;
            }
        }
        
        return temp;
    }

    /// <summary>
    /// eLeft reads [X, Y] and eRight reads [X, Y+1]. For a cell in the last column, eRight reads
    /// column m_GridColumnCount, so the array needs one column more than the grid.
    /// </summary>
    private RYStickUnit getVerticalStickOfCellAt(RYCell inCell, Positions p)
    {
        RYStickUnit temp = null;
        if (m_verticalSticks != null)
        {
            switch (p)
            {
                case Positions.eLeft:
                    {
                        temp = m_verticalSticks[inCell.X, inCell.Y];
                    }
                    break;

                case Positions.eRight:
                    {
                        temp = m_verticalSticks[inCell.X, inCell.Y + 1];
                    }
                    break;
                default:
                    temp = null;
                    break;
            }
        }


        return temp;
    }

    /// <summary>
    /// Gathers up to four edge sticks in the order top, bottom, left, right, leaving out missing
    /// ones. Each lookup runs twice, once to test and once to add. Bottom and right are tested
    /// through the type's implicit bool conversion rather than != null.
    /// </summary>
    public List<RYStickUnit> getAdjcentSticksOfCell(RYCell inCell)
    {
        List<RYStickUnit> temp = new List<RYStickUnit>();
        if(getHorizontalStickOfCellAt(inCell,Positions.eTop) != null)
            temp.Add(getHorizontalStickOfCellAt(inCell, Positions.eTop));
        if (getHorizontalStickOfCellAt(inCell, Positions.eBottom))
            temp.Add(getHorizontalStickOfCellAt(inCell, Positions.eBottom));
        if (getVerticalStickOfCellAt(inCell, Positions.eLeft) != null)
            temp.Add(getVerticalStickOfCellAt(inCell, Positions.eLeft));
        if (getVerticalStickOfCellAt(inCell, Positions.eRight))
            temp.Add(getVerticalStickOfCellAt(inCell, Positions.eRight));

        return temp;
    }

    /// <summary>
    /// Linear search of the player's kNeglectableBlockers list. It stops at the first hit and
    /// returns false when the list is empty or lacks blck.
    /// </summary>
    bool IsNeglectableBlocker(Remy.IngredientBlockers blck)
    {
        bool result = false;
        for (int i = 0; i < RYGamePlayer.SharedInstance().kNeglectableBlockers.Count; i++)
        {
            if (RYGamePlayer.SharedInstance().kNeglectableBlockers[i] == blck)
            {
                result = true;
                break;
            }
        }
        return result;
    }
    
}
