/*
 * Handles three board boosters (picker, swapper, replacer) as well as the empty starting grid,
 * canvas placement, the connector lines drawn between tiles, and mapping a pointer-down position
 * to a grid cell. The picker and swapper run as coroutines. Each one changes mGridGamePlayState,
 * takes one booster from the saved count when no tutorial is showing, plays timed animations and
 * finally sets the state back to ePlay. The swapper and replacer take two taps, and the first
 * tapped cell is held in swapCell or replacerCell until the second tap. Connector lines come from
 * a pool kept on GameSceneManager, where pool slot i serves the pair of matched cells i-1 and i;
 * mushroom connectors use their own pool. Touch input goes to pointerDownOn only while
 * GRID_ACTION_COMPLETED is true, and the picker sets m_isGridBusy to keep that false while it
 * runs.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using Remy;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public partial class RYGridManager : MonoBehaviour 
{
    //********************************
    //SPATULA MODE
    //********************************
    IEnumerator pickerMode(RYCell inCell)
    {
        // The screen is fetched up front so that scrolling can be turned off now and restored at
        // the end, whether or not the picker was accepted.
        RYGamePlayScreen gameScreen = GameSceneManager.SharedInstance().GAME_PLAY_SCREEN;
        gameScreen.m_scrollController.SetScrollSensitivity(0);
        bool isMoveValidForTutorial = true;
        // The selected cell is stored on the player before any checks, so it stays set even when
        // the tap is rejected below.
        RYGamePlayer.SharedInstance().BoosterSelectedIngredient = inCell;

        // During tutorial 102 the picker is accepted only on the cell whose id from getIdByIndex
        // equals the first MATCH_CELLS entry after Convert.ToInt32. For example, an entry of 17
        // makes every cell except id 17 invalid.
        if (RYTutorialManager.SharedInstance().TUTORIAL_IN_VIEW && RYTutorialManager.SharedInstance().CURRENT_TUTORIAL != null && RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_ID == 102)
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

        // Cell types the picker refuses; a tap on any of them leaves pickerUsageAllowedOnCell
        // false.
        List<CellTypes> unAffectedCells = new List<CellTypes>();
        unAffectedCells.Add(CellTypes.eEmpty);
        unAffectedCells.Add(CellTypes.eInvalid);
        unAffectedCells.Add(CellTypes.eItem);
        unAffectedCells.Add(CellTypes.eStar);
        unAffectedCells.Add(CellTypes.eCrab);
        unAffectedCells.Add(CellTypes.eBasket);
        unAffectedCells.Add(CellTypes.ePlant);
        unAffectedCells.Add(CellTypes.ePumkin);
        unAffectedCells.Add(CellTypes.eCandies);
        unAffectedCells.Add(CellTypes.eJar);
        unAffectedCells.Add(CellTypes.eHoneyJar);
        unAffectedCells.Add(CellTypes.eJumpingMonster);

        List<IngredientsType> unAffectedIngredientType = new List<IngredientsType>();
        
        // The picker is allowed only if the cell type is not excluded, the ingredient type is not
        // excluded and the tutorial check passed.
        bool pickerUsageAllowedOnCell = !unAffectedCells.Contains(inCell.CELL_TYPE) && !unAffectedIngredientType.Contains(inCell.CELL_INDEX) && isMoveValidForTutorial;

        if (inCell.CELL_BLOCKER == IngredientBlockers.eMussels && inCell.BLOCKER_STRENGTH == 1)
        { //Not allow picker booster on 1 hit mussels
            pickerUsageAllowedOnCell = false;
        }

        // A rejected tap charges nothing and skips straight to restoring the scroll sensitivity.
        if (pickerUsageAllowedOnCell)
        {
            mInGameBoosterUsageDone = false;
            mCanBunnyMove = true;
            mCanHoneyMove = true;

            mGridGamePlayState = GridGamePlayState.ePause;

            hideBoosterUsageUI();
            RYGamePlayer.SharedInstance().updateScoreForInGameBooster(VirtualPurchaseItems.eSmasher);
            RYGamePlayer.SharedInstance().updateInGameBoosterDetails(VirtualPurchaseItems.eSmasher);
            {
                RYGamePlayScreen screen = GameSceneManager.SharedInstance().GAME_PLAY_SCREEN;
                if (screen != null)
                {
                    screen.deselectInGameBooster(InGameUIDisplay.ePicker);
                }
                // The booster is charged only outside tutorials. The stored count is decremented
                // and clamped at zero, so 3 becomes 2 and 0 stays 0. The analytics sink and the
                // used-item counter are then recorded.
                if (!RYTutorialManager.SharedInstance().TUTORIAL_IN_VIEW)
                {
                    int boosterCount = RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(VirtualPurchaseItems.eSmasher);
                    boosterCount--;
                    boosterCount = boosterCount < 0 ? 0 : boosterCount;
                    RYUserConfigManager.SharedInstance().SetUserInGameBoosterCount(VirtualPurchaseItems.eSmasher, boosterCount, true);
                    RYAnalyticsEventManager.SharedInstance().BoosterSinks(RYGamePlayer.SharedInstance().CURRENT_LEVEL, VirtualPurchaseItems.eSmasher);
                    RYUserConfigManager.SharedInstance().SetUserVirtualItemUsed(VirtualPurchaseItems.eSmasher, 1L);
                }

                if (screen != null)
                {
                    screen.updateInGameBoosterCount();
                }

                GameSceneManager.SharedInstance().OnPickerUserd();
                RYGamePlayer.SharedInstance().UpdateScoreForGoalComplete(); // When booster is used this needs to be updated as score will not be updated until the board has settled
                // A pooled spatula is parented to the current grid, scaled by m_baseHeight on x
                // and y with z set to 0, and placed 0.1 units below the tapped cell.
                RYSpatula spatula = m_piecesMechanism.getAvailableSpatula();
                spatula.transform.SetParent(m_currentGrid.transform);
                spatula.transform.localScale = new Vector3(m_baseHeight, m_baseHeight, 0);
                spatula.transform.position = inCell.transform.position;
                spatula.transform.position += new Vector3(0, -0.1f, 0.0f);
                // m_isGridBusy makes GRID_ACTION_COMPLETED false, so onUserPointerDown ignores
                // taps until the grid is released.
                m_isGridBusy = true;
                // Sorting order 24 draws the tapped cell above its neighbours while the spatula
                // animates.
                inCell.changeSortingOrder(24);
                RYSoundManager.SharedInstance().PlaySFX(AudioClips.PickerInAction);

                // The completion callback is empty; the coroutine waits a fixed 0.5 seconds
                // instead of waiting for the animation to finish.
                spatula.startPickAnimation(() =>
                {
                });
                yield return new WaitForSeconds(0.5f);
            }
            // A falling popper piece is played only for a plain ingredient, meaning one with no
            // blocker, no booster and not a rainbow.
            if (inCell.CELL_BLOCKER == IngredientBlockers.eNone && inCell.CELL_BOOSTER == BoosterTypes.eNone && inCell.CELL_INDEX != IngredientsType.eRainbow)
            {
                RYPopperItemFall item = m_piecesMechanism.getAvailablePopperPiece();
                item.gameObject.SetActive(true);
                item.gameObject.SetActive(false);
                item.transform.position = inCell.transform.position;
                item.transform.localScale = inCell.transform.localScale;
                item.startAnimation(inCell);
            }
                // FirstMatch is a one-shot callback that is cleared after it runs, so later picks
                // do not fire it again.
                if (FirstMatch != null)
                {
                FirstMatch();
                FirstMatch = null;
                }

                // Fades the overlay from alpha 0 up to m_finalAlpha over m_overlayTime.
                animateOverLay(0.0f, m_finalAlpha, m_overlayTime);
            // Every cell on the board is returned to its idle animation before the pick resolves.
            for (int i = 0; i < m_GridRowCount; i++)
                    {
                for (int j = 0; j < m_GridColumnCount; j++)
                            {
                    m_cells[i, j].playCellAnimation(CellAnimations.eIdle, true);
                }
            }
            IngredientsType cell_index = inCell.CELL_INDEX;
            if (inCell.CELL_BLOCKER == IngredientBlockers.eNone)
            {
                boosterAffectedCellsDisplay(inCell);
            }
            // The tapped cell is wrapped in a one-item list so that the list-based helpers
            // (getScore, SetHealthPoint with count 1, fillBoosterMeter) can score it like a match
            // of one.
            List<RYCell> extraList = new List<RYCell>();
            extraList.Add(inCell);
            int score = getScore(extraList);

            RYGamePlayer.SharedInstance().updateInGameBoosterCount();
            
            // Both completion flags are cleared before the match bookkeeping below starts.
            m_kitchenActivityCompleted = false;
            m_allMoveEffectsCompleted = false;
            RYGamePlayer.SharedInstance().updateRecipeCompletedInThisTurn(score);
            GameSceneManager.SharedInstance().mEnvtSystem.SetHealthPoint(score, 0.4f, extraList.Count, true, true, 1.0f);

            // The floating score value appears only over eNormal cells.
            if (inCell.CELL_TYPE == CellTypes.eNormal)
            {
                animateScoreValueOnIngredient(score, inCell.CELL_INDEX, inCell.transform.position);
            }
            RYGamePlayer.SharedInstance().updateRemainingHitPoints(score);
            // The booster meter fills only when the cell has no blocker and its blocker strength
            // is 0.
            if (inCell.CELL_BLOCKER == IngredientBlockers.eNone && inCell.BLOCKER_STRENGTH == 0)
            {
                fillBoosterMeter(extraList);
            }
            updateMatchedCellsAndBoosterAffectedCellsCount();
            // If HasTableCloth reports a table cloth for the tapped cell, a table cloth spread is
            // flagged.
            if (HasTableCloth(0, 0, null, inCell))
            {
                mCanSpredTablelCloth = true;
            }

            // popperAction acts on the tapped cell; PostMatch then reports one cell of that
            // ingredient type.
            inCell.popperAction();
            m_IsNeutralJellyActive = true;
            mBoosterSelectionManager.StopAllBoosterSelections();
            GameSceneManager.SharedInstance().PostMatch(inCell.CELL_INDEX, 1);
            // Waits in sequence: 0.1 seconds, then every cell's animation, then the tapped cell's
            // own animation, then 0.4 seconds before the affected-cell markers are cleared.
            yield return new WaitForSeconds(0.1f);

            //Waiting till all the animation is completed
            yield return new WaitUntil(() => allCellsAnimationCompleted() == true);

            if (inCell != null)
            {
                yield return new WaitUntil(() => inCell.ANIMATION_COMPLETED == true);

                yield return new WaitForSeconds(0.4f);
                inCell.clearAffectedCells();
                // extraList holds inCell again, so inCell is cleared a second time here;
                // m_boosterSelectedCells is cleared as well when it exists.
                for (int i = 0; i < extraList.Count; i++)
                {
                    extraList[i].clearAffectedCells();
                }
                if (m_boosterSelectedCells != null)
                {
                    for (int i = 0; i < m_boosterSelectedCells.Count; i++)
                    {
                        m_boosterSelectedCells[i].clearAffectedCells();
                    }
                }

                // Waits once more for all animations to settle before recipeCompleted and blocker
                // destruction run, then allows 0.7 seconds before the chop event fires and play
                // resumes.
                yield return new WaitUntil(() => inCell.ANIMATION_COMPLETED == true);
                yield return new WaitUntil(() => allCellsAnimationCompleted() == true);
                recipeCompleted();

                setBlockerDestructionForCells(true);
                yield return new WaitForSeconds(0.7f);

                GameEventManager.Instance.onEventChopAnimationComplete();
                mGridGamePlayState = GridGamePlayState.ePlay;
            }
            mInGameBoosterUsageDone = true; 
                
        }
        // With three or fewer unlocked boosters the sensitivity stays at 0 after the picker.
        if (gameScreen.UnlockedBoosters.Count > 3)
        {
            gameScreen.m_scrollController.SetScrollSensitivity(2);
        }
    }


    //********************************
    //SAWPPER MODE
    //********************************
    
    public void swapIngredients(RYCell cell1, RYCell cell2)
    {
        // A three-way exchange through a temporary RYCellDetails. The index, blocker, blocker
        // strength, booster and booster range are copied from cell1, cell1 takes cell2's values,
        // and cell2 takes the copy.
        RYCellDetails temp = new RYCellDetails();

        temp.changeCellTypeTo(cell1.CELL_INDEX, cell1.CELL_BLOCKER, cell1.BLOCKER_STRENGTH, cell1.CELL_BOOSTER, cell1.CELL_BOOSTER_RANGE);
        cell1.changeCellTypeTo(cell2.CELL_INDEX, cell2.CELL_BLOCKER, cell2.BLOCKER_STRENGTH, cell2.CELL_BOOSTER, cell2.CELL_BOOSTER_RANGE);
        cell2.changeCellTypeTo(temp);

        // Both cells are redrawn and raised to sorting order 100; swapperMode later lowers them
        // back to 12.
        cell1.updateCellDisplay(true);
        cell2.updateCellDisplay(true);
        cell1.changeSortingOrder(100);
        cell2.changeSortingOrder(100);
    }

    /// <summary>
    /// Runs on each tap while the swapper is active. The first valid tap stores the cell and
    /// attaches it to the ring's fork. A second tap on a different cell charges the booster,
    /// attaches that cell to the knife, waits 2.4 seconds, exchanges the two cells' contents and
    /// resumes play.
    /// </summary>
    IEnumerator swapperMode(RYCell inCell)
    {
        RYGamePlayScreen gameScreen = GameSceneManager.SharedInstance().GAME_PLAY_SCREEN;
        if (inCell != null)
        {
            bool isSwapperAllowedOnCell = !isABlockerCell(inCell) && isIntractableCell(inCell) && inCell.CELL_TYPE != CellTypes.eBasket && !RYGamePlayer.SharedInstance().IsCandyTypeIngredient(inCell.CELL_INDEX);
            isSwapperAllowedOnCell = isSwapperAllowedOnCell && inCell.CELL_TYPE != CellTypes.ePlant
                && inCell.CELL_TYPE != CellTypes.eChocolateMonster && inCell.CELL_TYPE != CellTypes.ePumkin
                && inCell.CELL_TYPE != CellTypes.eJar && inCell.CELL_INDEX != IngredientsType.eRainbow && inCell.CELL_TYPE != CellTypes.eJumpingMonster
                && inCell.CELL_TYPE != CellTypes.eJelly && inCell.CELL_TYPE != CellTypes.eJumpingBunny && inCell.CELL_TYPE != CellTypes.eHoneyJar;

            if (isSwapperAllowedOnCell)
            {
                // An empty swapCell means this is the first tap. Tutorial 348 controls the first
                // tap and tutorial 349 controls the second, each restricting it to the cell id in
                // MATCH_CELLS[0].
                if (swapCell.Count <= 0)
                {
                    bool isMoveValidForTutorial = true;
                    if (RYTutorialManager.SharedInstance().TUTORIAL_IN_VIEW && RYTutorialManager.SharedInstance().CURRENT_TUTORIAL != null && RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_ID == 348)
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
                    if (isMoveValidForTutorial)
                    {
                        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_swipe_ingame_booster_pick);
                        swapCell.Add(inCell);
                        // The first cell is set to its normal state and raised to order 100 before
                        // it is attached to the fork.
                        inCell.enteredNormalState();
                        inCell.changeSortingOrder(100);
                        m_currentSwapperRing.stickThisIngredientToFork(inCell.gameObject);
                        GameSceneManager.SharedInstance().OnSwapperClicked();
                    }
                    // Scrolling is turned off even when the tutorial rejected the tap.
                    gameScreen.m_scrollController.SetScrollSensitivity(0);
                }
                else
                {
                    bool isMoveValidForTutorial = true;
                    if (RYTutorialManager.SharedInstance().TUTORIAL_IN_VIEW && RYTutorialManager.SharedInstance().CURRENT_TUTORIAL != null && RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_ID == 349)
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
                    // The second tap must be on a different cell and exactly one cell must already
                    // be waiting; a repeat tap on the first cell does nothing.
                    if (!swapCell.Contains(inCell) && swapCell.Count == 1 && isMoveValidForTutorial)
                    {
                        {
                            // Same clamped decrement and analytics as the picker, applied only
                            // outside tutorials.
                            if (!RYTutorialManager.SharedInstance().TUTORIAL_IN_VIEW)
                            {
                                int boosterCount = RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(VirtualPurchaseItems.eSwapper);
                                boosterCount--;
                                boosterCount = boosterCount < 0 ? 0 : boosterCount;
                                RYUserConfigManager.SharedInstance().SetUserInGameBoosterCount(VirtualPurchaseItems.eSwapper, boosterCount, true);
                                RYAnalyticsEventManager.SharedInstance().BoosterSinks(RYGamePlayer.SharedInstance().CURRENT_LEVEL, VirtualPurchaseItems.eSwapper);
                                RYUserConfigManager.SharedInstance().SetUserVirtualItemUsed(VirtualPurchaseItems.eSwapper, 1L);
                            }

                            GameSceneManager.SharedInstance().OnSwapperUserd();
                            RYGamePlayer.SharedInstance().UpdateScoreForGoalComplete(); // When booster is used this needs to be updated as score will not be updated until the board has settled
                            RYGamePlayer.SharedInstance().updateInGameBoosterDetails(VirtualPurchaseItems.eSwapper);
                            RYGamePlayScreen screen = GameSceneManager.SharedInstance().GAME_PLAY_SCREEN;
                            swapCell.Add(inCell);
                            inCell.enteredPressedState();
                            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_swipe_ingame_booster_pick);
                            // Only cells that are running an animation or carry a blocker are
                            // reset to idle.
                            for (int i = 0; i < m_GridRowCount; i++)
                            {
                                for (int j = 0; j < m_GridColumnCount; j++)
                                {
                                    if (m_cells[i, j].getCurrentRunningAnimation() != CellAnimations.eNone || m_cells[i,j].CELL_BLOCKER != IngredientBlockers.eNone) 
                                    {
                                        m_cells[i, j].playCellAnimation(CellAnimations.eIdle, true);
                                    }
                                }
                            }
                            swapCell[0].changeSortingOrder(100);
                            inCell.changeSortingOrder(100);

                            // The callback parents both objects back under mCellHolder and resets
                            // their local rotation to identity.
                            m_currentSwapperRing.stickThisIngredientToKnife(inCell.gameObject, (arg1, arg2) =>
                            {
                                arg1.transform.SetParent(mCellHolder.transform);
                                arg2.transform.SetParent(mCellHolder.transform);
                                arg1.transform.localRotation = Quaternion.identity;
                                arg2.transform.localRotation = Quaternion.identity;
                            });

                            

                            // A fixed 2.4-second wait lets the ring animation play before the cell
                            // data is changed.
                            yield return new WaitForSeconds(2.4f);
                            hideBoosterUsageUI();
                            // Both objects are moved back to their own grid slots, because
                            // swapIngredients exchanges cell contents and does not move the
                            // objects.
                            swapCell[0].gameObject.transform.position = m_gridPositions[swapCell[0].X, swapCell[0].Y].transform.position;
                            inCell.gameObject.transform.position = m_gridPositions[inCell.X, inCell.Y].transform.position;
                            swapIngredients(swapCell[0], inCell);
                            
                            RYGamePlayer.SharedInstance().updateScoreForInGameBooster(VirtualPurchaseItems.eSwapper);
                            revertSwapperRing();
                            GameSceneManager.SharedInstance().mChefController.setAllChefsVisiblity(true);
                            m_currentSwapperRing.gameObject.SetActive(false);

                            screen.updateInGameBoosterCount();
                            screen.deselectInGameBooster(InGameUIDisplay.eSwapper);
                            // Sorting orders drop back to 12, and swapCell is emptied so that the
                            // next swapper use starts again at the first tap.
                            swapCell[0].changeSortingOrder(12);
                            inCell.changeSortingOrder(12);
                            swapCell.Clear();
                            mGridGamePlayState = GridGamePlayState.ePlay;

                            // Tile fall calculations run after the state has returned to ePlay.
                            preTileFallCalculations();
                            if (gameScreen.UnlockedBoosters.Count > 3)
                            {
                                gameScreen.m_scrollController.SetScrollSensitivity(2);
                            }
                        }
                    }
                }
            }
        }
    }

    public void revertSwapperRing()
    {
        // The swapper ring is hidden by deactivating its GameObject.
        m_currentSwapperRing.gameObject.SetActive(false);
    }
    
    //********************************
    //REPLACER MODE
    //********************************
    void replacerMode(RYCell inCell)
    {
        // Valid taps are on interactable cells that have no blocker and are not baskets. The first
        // tap is stored and shown as pressed; a second tap on a different cell triggers the
        // replacement.
        if (isIntractableCell(inCell) && !isABlockerCell(inCell) && inCell.CELL_TYPE != CellTypes.eBasket)
        {
            if (replacerCell.Count <= 0)
            {
                replacerCell.Add(inCell);
                inCell.enteredPressedState();
            }
            else
            {
                if (!replacerCell.Contains(inCell))
                {
                    IngredientsType toBeReplacedCellType;
                    IngredientsType replacingCellType;

                    toBeReplacedCellType = replacerCell[0].CELL_INDEX;
                    replacingCellType = inCell.CELL_INDEX;

                    // Every eNormal cell holding the first cell's ingredient is changed to the
                    // second cell's ingredient, with its blocker removed and strength set to 0.
                    // For example, with type A tapped first and type B second, every normal A cell
                    // becomes B, and the first tapped cell is among them.
                    for (int i = 0; i < m_GridRowCount; i++)
                    {
                        for (int j = 0; j < m_GridColumnCount; j++)
                        {
                            replacerCell[0].enteredNormalState();
                            if ((m_cells[i, j].CELL_TYPE == CellTypes.eNormal) && (m_cells[i, j].CELL_INDEX == toBeReplacedCellType))
                            {
                                m_cells[i, j].changeCellTypeTo(inCell.CELL_INDEX, IngredientBlockers.eNone, 0, null);
                                m_cells[i, j].updateCellDisplay(true);
                            }
                        }
                    }
                    // Clearing replacerCell returns the replacer to its first-tap stage, and play
                    // resumes.
                    replacerCell.Clear();
                    mGridGamePlayState = GridGamePlayState.ePlay;
                }

            }

        }
    }




    /// <summary>
    /// This function creates the initial layout of the Grid 
    /// 1. Filling all the cells
    /// </summary>
    void createIntialGridLayOut()
    {
        // The level grid must be at least m_GridRowCount by m_GridColumnCount, or indexing it
        // throws. Entries of -1 mark cells as invalid, and every cell, invalid or not, is then set
        // to eNone with no blocker and redrawn.
        int[,] currentGrid = RYGridConfigManger.Instance().getTheGridForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL);

        for (int i = 0; i < m_GridRowCount; i++)
        {
            for (int j = 0; j < m_GridColumnCount; j++)
            {
                if (currentGrid[i, j] == -1)
                {
                    m_cells[i, j].setInvalid();
                }
                m_cells[i, j].changeCellTypeTo(IngredientsType.eNone, IngredientBlockers.eNone, 0, null);
                m_cells[i, j].updateCellDisplay(true);
            }
        }
    }




    /// <summary>
    /// Sizes this RectTransform to the screen's pixel size and moves it along z to the depth where
    /// a plane that many units tall exactly fills the main camera's vertical view.
    /// </summary>
    void uiCanvasPositioning()
   {
        float screenHeight = Screen.height;
        float screenWidth = Screen.width;

        GetComponent<RectTransform>().sizeDelta = new Vector2(screenWidth, screenHeight);

        // distance = (height / 2) / tan(fov / 2). For a height of 1920 and a 60° field of view,
        // that is 960 / 0.577, about 1663, and the far clip plane becomes about 1673.
        float distance = Screen.height * 0.5f / Mathf.Tan(Camera.main.fieldOfView * 0.5f * Mathf.Deg2Rad);
        gameObject.transform.localPosition = Vector3.zero;
        Vector3 newPos = Vector3.zero;
        newPos.z += distance;
        gameObject.transform.localPosition = newPos;
        Camera.main.farClipPlane = distance + 10;
    }

    #region Connected Lines
    /// <summary>
    /// Hides every pooled connector, then places one connector at the midpoint of each consecutive
    /// pair of matched cells. Fewer than two matched cells leaves all connectors hidden.
    /// </summary>
    private void DrawLineBetweenTiles()
    {
        ResetConnectedLines();

        if (m_matchedCells != null && m_matchedCells.Count >= 2)
        {
            // Slot 0 has no previous cell, so it keeps Vector3.zero and never receives a
            // connector.
            Vector3[] avgPositions = new Vector3[m_matchedCells.Count];

            for (int i = 0; i < m_matchedCells.Count; i++)
            {
                if (i != 0)
                {
                    float x = (m_matchedCells[i - 1].transform.position.x + m_matchedCells[i].transform.position.x) / 2;
                    float y = (m_matchedCells[i - 1].transform.position.y + m_matchedCells[i].transform.position.y) / 2;
                    avgPositions[i] = new Vector3(x, y, 0);
                }
                else
                {
                    avgPositions[i] = Vector3.zero;
                }
            }

            for (int i = 0; i < m_matchedCells.Count; i++)
            {
                GameObject objectToBeUsed = null;
                int totalnoOfPooledObjects = GameSceneManager.SharedInstance().mPooledObjectsForConnection.Count;
                if (i != 0)
                {
                    // Pool slot i serves pair i. When the pool is too short, a new connector is
                    // appended, and because the loop reaches each index in order the new object
                    // lands at exactly index i. Parenting it uses pool entry 0, so the pool must
                    // already hold at least one object.
                    if (i < totalnoOfPooledObjects)
                    {
                        objectToBeUsed = GameSceneManager.SharedInstance().mPooledObjectsForConnection[i];
                        objectToBeUsed.transform.position = avgPositions[i];
                    }
                    else
                    {
                        GameObject o = Instantiate(GameSceneManager.SharedInstance().mConnectionPrefab);
                        GameSceneManager.SharedInstance().mPooledObjectsForConnection.Add(o);
                        o.transform.SetParent(GameSceneManager.SharedInstance().mPooledObjectsForConnection[0].transform.parent);
                        o.transform.position = avgPositions[i];
                        objectToBeUsed = o;
                    }
                    objectToBeUsed.SetActive(true);
                    // The direction between the two cells comes from getCellPosition and sets both
                    // the connector rotation and the table cloth animation.
                    Positions pos = getCellPosition(m_matchedCells[i], m_matchedCells[i - 1]);

                    // Both cells of the pair record this direction; a middle cell is written
                    // twice, and the later pair's direction replaces the earlier one.
                    if (mCollectibleExistForCurrentGrid && mTableClothId != Collectibles.eNone)
                    {
                        mTableClothAnimationPos[m_matchedCells[i].X, m_matchedCells[i].Y] = pos;
                        mTableClothAnimationPos[m_matchedCells[i - 1].X, m_matchedCells[i - 1].Y] = pos;
                    }

                    Quaternion q = objectToBeUsed.transform.rotation;
                    Vector3 euler = q.eulerAngles;

                    // Only the z angle is replaced: eRight is 0, eTop 90, eLeft -180, eBottom -90,
                    // and the diagonals are ±45 or ±135. For example, eTopRight gives 45 and
                    // eBottomLeft gives -135.
                    switch (pos)
                    {
                        case Positions.eBottom:
                            euler.z = -90;
                            objectToBeUsed.transform.rotation = Quaternion.Euler(euler);
                            break;

                        case Positions.eTop:
                            euler.z = 90;
                            objectToBeUsed.transform.rotation = Quaternion.Euler(euler);
                            break;

                        case Positions.eRight:
                            euler.z = 0;
                            objectToBeUsed.transform.rotation = Quaternion.Euler(euler);
                            break;

                        case Positions.eLeft:
                            euler.z = -180;
                            objectToBeUsed.transform.rotation = Quaternion.Euler(euler);
                            break;
                        case Positions.eTopLeft:
                            euler.z = 135;
                            objectToBeUsed.transform.rotation = Quaternion.Euler(euler);
                            break;
                        case Positions.eTopRight:
                            euler.z = 45;
                            objectToBeUsed.transform.rotation = Quaternion.Euler(euler);
                            break;
                        case Positions.eBottomLeft:
                            euler.z = -135;
                            objectToBeUsed.transform.rotation = Quaternion.Euler(euler);
                            break;
                        case Positions.eBottomRight:
                            euler.z = -45;
                            objectToBeUsed.transform.rotation = Quaternion.Euler(euler);
                            break;
                    }
                }

                // Slot 0 has no connector and is skipped; every placed connector gets a y scale of
                // 0.6.
                if (objectToBeUsed != null)
                {
                    if (m_matchedCells.Count > 3)
                    {
                        Vector3 scale = objectToBeUsed.transform.localScale;
                        scale.y = 0.6f;
                        objectToBeUsed.transform.localScale = scale;
                    }
                    else
                    {
                        Vector3 scale = objectToBeUsed.transform.localScale;
                        scale.y = 0.6f;
                        objectToBeUsed.transform.localScale = scale;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the first inactive mushroom connector. When every connector is active, a new one is
    /// made from mConnectionBoosterPrefab, added to the pool and parented like the general
    /// connection pool's first object, so the method never returns null.
    /// </summary>
    public GameObject GetPoolConnectionForMushroomAvailable()
    {
        GameObject objectToBeUsed = null;

        if (mPooledMusroomConnections != null && mPooledMusroomConnections.Count > 0)
        {
            for (int i = 0; i < mPooledMusroomConnections.Count; i++)
            {
                if (!mPooledMusroomConnections[i].activeSelf)
                {
                    objectToBeUsed = mPooledMusroomConnections[i];
                    break;
                }
            }
        }
        if (objectToBeUsed == null)
        {
            GameObject o = Instantiate(GameSceneManager.SharedInstance().mConnectionBoosterPrefab, Vector3.zero, Quaternion.identity);
            mPooledMusroomConnections.Add(o);
            o.transform.SetParent(GameSceneManager.SharedInstance().mPooledObjectsForConnection[0].transform.parent);
            objectToBeUsed = o;
        }

        return objectToBeUsed;
    }

    //Only For Mushroom
    private void DrawLineBetweenTilesForMushRoom(Transform inObj1, Transform inObj2, Positions inDirection)
    {
        // Places one connector per call at the midpoint of the two transforms and rotates it using
        // the same direction-to-angle table as DrawLineBetweenTiles;
        // ResetConnectedLinesForMushroom hides all of them.
        GameObject objectToBeUsed = GetPoolConnectionForMushroomAvailable();

        if (objectToBeUsed != null)
        {
            float x = (inObj1.position.x + inObj2.position.x) / 2;
            float y = (inObj1.position.y + inObj2.position.y) / 2;
            objectToBeUsed.transform.position = new Vector3(x, y, 0);
            objectToBeUsed.SetActive(true);

            Quaternion q = objectToBeUsed.transform.rotation;
            Vector3 euler = q.eulerAngles;

            switch (inDirection)
            {
                case Positions.eBottom:
                    euler.z = -90;
                    objectToBeUsed.transform.rotation = Quaternion.Euler(euler);
                    break;

                case Positions.eTop:
                    euler.z = 90;
                    objectToBeUsed.transform.rotation = Quaternion.Euler(euler);
                    break;

                case Positions.eRight:
                    euler.z = 0;
                    objectToBeUsed.transform.rotation = Quaternion.Euler(euler);
                    break;

                case Positions.eLeft:
                    euler.z = -180;
                    objectToBeUsed.transform.rotation = Quaternion.Euler(euler);
                    break;
                case Positions.eTopLeft:
                    euler.z = 135;
                    objectToBeUsed.transform.rotation = Quaternion.Euler(euler);
                    break;
                case Positions.eTopRight:
                    euler.z = 45;
                    objectToBeUsed.transform.rotation = Quaternion.Euler(euler);
                    break;
                case Positions.eBottomLeft:
                    euler.z = -135;
                    objectToBeUsed.transform.rotation = Quaternion.Euler(euler);
                    break;
                case Positions.eBottomRight:
                    euler.z = -45;
                    objectToBeUsed.transform.rotation = Quaternion.Euler(euler);
                    break;
            }
        }

        if (objectToBeUsed != null)
        {
            Vector3 scale = objectToBeUsed.transform.localScale;
            scale.y = 0.6f;
            objectToBeUsed.transform.localScale = scale;
        }
    }

    private void ResetConnectedLines()
    {
        // Every connector in the general pool is moved to (99, 99, 0) and deactivated, and this
        // runs before each redraw in DrawLineBetweenTiles.
        if (GameSceneManager.SharedInstance().mPooledObjectsForConnection != null)
        {
            for (int i = 0; i < GameSceneManager.SharedInstance().mPooledObjectsForConnection.Count; i++)
            {
                GameObject obj = GameSceneManager.SharedInstance().mPooledObjectsForConnection[i];
                obj.transform.position = new Vector3(99, 99, 0);
                obj.SetActive(false);
            }
        } 
    }

    private void ResetConnectedLinesForMushroom()
    {
        // Same reset as ResetConnectedLines, applied to the mushroom connector pool.
        if (mPooledMusroomConnections != null)
        {
            for (int i = 0; i < mPooledMusroomConnections.Count; i++)
            {
                GameObject obj = mPooledMusroomConnections[i];
                obj.transform.position = new Vector3(99, 99, 0);
                obj.SetActive(false);
            }
        }
    }

    #endregion
    #region Input Functions
    public bool GRID_ACTION_COMPLETED
    {
        get
        {
            // True only when the grid is not busy, no cells are falling, play is not paused and
            // the post-fall work has finished.
            return !(m_isGridBusy || m_isCellsFalling || GRID_PLAY_STATE == GridGamePlayState.ePause || !postCellFallComplete);
        }

    }


    public void onUserPointerDown(Vector3 p)
    {
        // Every touch restarts the hint and table cloth timers, even when the touch is then
        // ignored.
        mTableClothRemaingTime = TABLE_CLOTH_TIME;
        m_hintRemainingTime = HINT_TIME;
        m_hintShowing = false;
        mIsTableClothAnimating = false;

        bool isRecipeEffectIdle = !GameSceneManager.SharedInstance().mNewRecipeEffect.mRecipeEffectRunning;

        // The touch is handled only when the grid is idle, no recipe effect is running and the
        // point lies inside the grid's bounding box.
        if (GRID_ACTION_COMPLETED && isRecipeEffectIdle && p.x >= m_gridBaseLeftMostPos && p.x <= m_gridBaseRightMostPos && p.y <= m_gridBaseTopMostPos && p.y >= m_gridBaseBottomMostPos)
        {
            // On this path every cell is searched, and a hit box of 0.7 of the cell's width and
            // height is used around each cell. The first hit goes to pointerDownOn, and setting i
            // to m_GridRowCount ends the outer loop too.
            if (mIsIphoneX)
            {
                for (int i = 0; i < m_GridRowCount; i++)
                {
                    for (int j = 0; j < m_GridColumnCount; j++)
                    {
                        Vector3 cellPosition = m_gridPositions[i, j].transform.position;
                        if (cellPosition.x - (0.7f * m_baseWidth / 2) <= p.x && cellPosition.x + (0.7f * m_baseWidth / 2) >= p.x
                            && cellPosition.y - (0.7f * m_baseHeight / 2) <= p.y && cellPosition.y + (0.7f * m_baseHeight / 2) >= p.y)
                        {
                            pointerDownOn(m_cells[i, j]);
                            i = m_GridRowCount;
                            break;
                        }
                    }
                }
            }
            else
            {
                Vector3 point = new Vector3(p.x, 0, 0);
                Vector3 topLeftPoint = new Vector3(m_firstCellPosition.x, 0, 0);
                float distance = Vector3.Distance(point, topLeftPoint);

                // column = ceil((d + w/2) / w) - 1, where d is the horizontal distance from the
                // first cell. With w = 1, d = 0.3 gives ceil(0.8) - 1 = 0 and d = 0.6 gives
                // ceil(1.1) - 1 = 1. Because d is a distance, a point just left of the first cell
                // still maps to column 0.
                int columnNumber = Mathf.CeilToInt((distance + (m_baseWidth / 2)) / m_baseWidth) - 1;
                point.y = p.y;
                point.x = 0;
                topLeftPoint.y = m_firstCellPosition.y;
                topLeftPoint.x = 0;
                distance = Vector3.Distance(point, topLeftPoint);

                // The row uses the same formula with the vertical distance from the first cell and
                // m_baseHeight.
                int rowNumber = Mathf.CeilToInt((distance + (m_baseHeight / 2)) / m_baseHeight) - 1;
                // Row and column must both fall inside the grid, or the touch is dropped.
                if (rowNumber < m_GridRowCount && rowNumber > -1 && columnNumber < m_GridColumnCount && columnNumber > -1)
                {
                    Vector2 cellPosition = m_gridPositions[rowNumber, columnNumber].transform.position;
                    // The hit box extends 0.7 × 1.5 / 2 = 0.525 of the cell size on each side of
                    // the centre, so it is slightly wider than one cell. For a cell 1 unit wide,
                    // it reaches 0.525 units either side.
                    float cellDetectionWidth = 0.7f * (m_baseWidth * 1.5f) / 2;
                    float cellDetectionHeight = 0.7f * (m_baseHeight * 1.5f) / 2;
                    float leftCellDetectionBoundary = cellPosition.x - cellDetectionWidth;
                    float rightCellDetectionBoundary = cellPosition.x + cellDetectionWidth;
                    float topCellDetectionBoundary = cellPosition.y + cellDetectionHeight;
                    float bottomCellDetectionBoundary = cellPosition.y - cellDetectionHeight;

                    if (p.x >= leftCellDetectionBoundary && p.x <= rightCellDetectionBoundary && p.y <= topCellDetectionBoundary && p.y >= bottomCellDetectionBoundary)
                    {
                        pointerDownOn(m_cells[rowNumber, columnNumber]);
                    }
                }
            }
        }
    }
    #endregion
}
