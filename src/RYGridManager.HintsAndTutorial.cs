/*
 * Drives tutorial highlighting, move hints and the cleanup after a match on the grid. Cells are
 * addressed either as m_cells[row, column] or as flat row-major ids (row * m_GridColumnCount +
 * column). The tutorial code turns the ids in the current tutorial's MATCH_CELLS back into cells,
 * dims every other cell, bounces the targets and sends their world positions to the tutorial UI
 * for the hand animation. The hint and match-count code flattens the grid into one bool mask per
 * ingredient in the same row-major order and hands each mask to FloodFillingAlgo. Several methods
 * read the shared m_matchedCells list, which recipeCompleted clears only after refreshing the
 * matched cells.
 */
using System.Collections;
using System.Collections.Generic;
using Remy;
using UnityEngine;

public partial class RYGridManager : MonoBehaviour
{
    /// <summary>
    /// Highlights a given match for ingredient and booster tutorials. Every cell outside the match
    /// is dimmed with the inactive animation and each match cell bounces. The match cells' world
    /// positions, in match order, go to the tutorial UI as an eAnimateHand command. Other tutorial
    /// types, or no pending tutorial, leave the grid untouched.
    /// </summary>
    private void animateMatchForTutorial(List<RYCell> match)
    {
        if (RYTutorialManager.SharedInstance().HAS_NEXT_TUTORIAL)
        {
            RYTutorialDetail mDetail = RYTutorialManager.SharedInstance().CURRENT_TUTORIAL;
            if (mDetail != null)
            {
                if (mDetail.TUTORIAL_TYPE == TutorialType.eIngredientTutorial || mDetail.TUTORIAL_TYPE == TutorialType.eBoostertTutorial)
                {
                    List<Vector3> positionList = new List<Vector3>();
                    for (int i = 0; i < m_GridRowCount; i++)
                    {
                        for (int j = 0; j < m_GridColumnCount; j++)
                        {
                            // List.Contains is a linear scan, so this pass costs the grid size
                            // times the match length.
                            if (match.Contains(m_cells[i, j]))
                            {
                                continue;
                            }
                            else
                            {
                                m_cells[i, j].playCellAnimation(CellAnimations.eInActive, true, 1f);
                            }
                        }
                    }
                    for (int i = 0; i < match.Count; i++)
                    {
                        match[i].playCellAnimation(CellAnimations.eBounce, true, 1f);
                        positionList.Add(match[i].transform.position);
                    }

                    TutorialUIRelatedData mData = new TutorialUIRelatedData(TutorialScreenCommand.eAnimateHand, positionList);
                    RYUserInterfaceManager.SharedInstance().mTutorials.UpdateDetails(mData);
                }
            }
        }
    }

    /// <summary>
    /// Maps the current tutorial's MATCH_CELLS to grid cells, keeping MATCH_CELLS order. Each entry
    /// is converted with Convert.ToInt32 to a flat id and then split into a row and a column. With
    /// 8 columns, for example, id 19 gives row 2, column 3.
    /// </summary>
    private List<RYCell> getTutorialMatch()
    {
        RYTutorialDetail cTutorial = RYTutorialManager.SharedInstance().CURRENT_TUTORIAL;
        List<RYCell> mRYCell = new List<RYCell>();
        List<object> mCells = cTutorial.MATCH_CELLS;
        for (int i = 0; i < mCells.Count; i++)
        {
            int row = getRowIndexById(System.Convert.ToInt32(mCells[i]));
            int column = getColumnIndexById(System.Convert.ToInt32(mCells[i]));
            mRYCell.Add(m_cells[row, column]);
        }
        return mRYCell;
    }

    /// <summary>
    /// Spotlights one cell: it bounces and every other cell plays the inactive animation. The
    /// comparison is by reference, so a cell that is not in the grid leaves all cells dimmed.
    /// </summary>
    public void animateCellForTutorial(RYCell inCell)
    {
        for (int i = 0; i < m_GridRowCount; i++)
        {
            for (int j = 0; j < m_GridColumnCount; j++)
            {
                if (m_cells[i, j] != inCell)
                {
                    m_cells[i, j].playCellAnimation(CellAnimations.eInActive, true, 1f);
                }
                else
                {
                    m_cells[i, j].playCellAnimation(CellAnimations.eBounce, true, 1f);
                }
            }
        }
    }

    /// <summary>
    /// Highlights the cells named by the current tutorial for the listed tutorial types. It
    /// converts the tutorial ids to cells, animates napkins on them, bounces them and dims the
    /// rest. Unless the tutorial is a collectible one, it then sends the bounced cells' positions
    /// to the tutorial UI for the hand animation.
    /// </summary>
    public void animateMatchForTutorial()
    {
        if (RYTutorialManager.SharedInstance().HAS_NEXT_TUTORIAL)
        {
            // Runs only while the player has no match in progress; a non-empty m_matchedCells
            // skips the whole highlight.
            if (m_matchedCells == null || m_matchedCells.Count == 0)
            {
                RYTutorialDetail mDetail = RYTutorialManager.SharedInstance().CURRENT_TUTORIAL;
                if (mDetail != null)
                {
                    if (mDetail.TUTORIAL_TYPE == TutorialType.eIngredientTutorial 
                        || mDetail.TUTORIAL_TYPE == TutorialType.eCollectible
                        || mDetail.TUTORIAL_TYPE == TutorialType.ePicker
                        || mDetail.TUTORIAL_TYPE == TutorialType.eColorBomb
						|| mDetail.TUTORIAL_TYPE == TutorialType.eSwapper
						|| mDetail.TUTORIAL_TYPE == TutorialType.eMagicWandTutorial)
                    {
                        // MATCH_CELLS holds boxed ids; a null list skips both the highlighting and
                        // the hand animation.
                        List<object> mCells = mDetail.MATCH_CELLS;
                        List<RYCell> mCell = new List<RYCell>();

                        if (mCells != null)
                        {
                            for (int i = 0; i < mCells.Count; i++)
                            {
                                int row = getRowIndexById(System.Convert.ToInt32(mCells[i]));
                                int column = getColumnIndexById(System.Convert.ToInt32(mCells[i]));
                                mCell.Add(m_cells[row, column]);
                            }
                            List<Vector3> positionList = new List<Vector3>();
                            // Napkins are animated on the tutorial cells before any cell animation
                            // below is started.
                            animateNapkins(mCell);
                            // The whole grid is scanned once per tutorial cell. In pass m only
                            // mCell[m] bounces and adds its position, so positionList follows
                            // MATCH_CELLS order. Other tutorial cells are left alone in that pass,
                            // and the inactive check below keeps later passes from restarting the
                            // dim animation.
                            for (int m = 0; m < mCell.Count; m++)
                            {
                                for (int i = 0; i < m_GridRowCount; i++)
                                {
                                    for (int j = 0; j < m_GridColumnCount; j++)
                                    {
                                        // This is checked first, so the first ingredient of an
                                        // active swapper ring stays idle even when it is a
                                        // tutorial cell, and its position is then not added.
                                        if (m_currentSwapperRing != null && m_currentSwapperRing.mIngredient1 != null && m_currentSwapperRing.mIngredient1.GetComponent<RYCell>() == m_cells[i, j])
                                        {
                                            m_cells[i, j].playCellAnimation(CellAnimations.eIdle, true, 1f);
                                        }
                                        else if (m_cells[i, j] == mCell[m])
                                        {
                                            m_cells[i, j].playCellAnimation(CellAnimations.eBounce, true, 1f);
                                            positionList.Add(m_cells[i, j].transform.position);
                                        }
                                        else if (!mCell.Contains(m_cells[i, j]))
                                        {
                                            // On level 4 every non-spices cell, and on level 61
                                            // every cell, is dimmed through the longer overload
                                            // with null and false. Spices on level 4 and all cells
                                            // on other levels use the default overload.
                                            if ((m_cells[i, j].CELL_INDEX != IngredientsType.eSpices && RYGamePlayer.SharedInstance().CURRENT_LEVEL == 04) || RYGamePlayer.SharedInstance().CURRENT_LEVEL == 61)
                                            {
                                                if (m_cells[i, j].getCurrentRunningAnimation() != CellAnimations.eInActive)
                                                {
                                                    m_cells[i, j].playCellAnimation(CellAnimations.eInActive, true, 1f, null, false);
                                                }
                                            }
                                            else
                                            {
                                                if (m_cells[i, j].getCurrentRunningAnimation() != CellAnimations.eInActive)
                                                {
                                                    m_cells[i, j].playCellAnimation(CellAnimations.eInActive, true, 1f);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // Collectible tutorials highlight the cells but send no hand
                            // animation.
                            if (mDetail.TUTORIAL_TYPE != TutorialType.eCollectible)
                            {
                                TutorialUIRelatedData mData = new TutorialUIRelatedData(TutorialScreenCommand.eAnimateHand, positionList);
                                RYUserInterfaceManager.SharedInstance().mTutorials.UpdateDetails(mData);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Suggests a move by running FloodFillingAlgo.AvailableMatch on one mask per ingredient and
    /// returning the cells of the longest result.
    /// </summary>
    public List<RYCell> getHintByTree()
    {
        List<bool> mFruitItems = new List<bool>();
        List<bool> mVeggiesStatus = new List<bool>();
        List<bool> mMeatStatus = new List<bool>();
        List<bool> mMilkStatus = new List<bool>();
        List<bool> mSpicesStatus = new List<bool>();

        // Each grid cell appends exactly one entry to every mask, so all five lists have rows ×
        // columns entries in row-major order, matching the ids that getRowIndexById decodes. Only
        // eNormal cells can be true, and a normal cell whose ingredient is none of the five is
        // false in all masks.
        for (int i = 0; i < m_GridRowCount; i++)
        {
            for (int j = 0; j < m_GridColumnCount; j++)
            {
                if (m_cells[i, j].CELL_TYPE == CellTypes.eNormal)
                {
                    if (m_cells[i, j].CELL_INDEX == IngredientsType.eFruits)
                    {
                        mFruitItems.Add(true);
                        mVeggiesStatus.Add(false);
                        mMeatStatus.Add(false);
                        mMilkStatus.Add(false);
                        mSpicesStatus.Add(false);
                    }
                    else if (m_cells[i, j].CELL_INDEX == IngredientsType.eVeggies)
                    {
                        mFruitItems.Add(false);
                        mVeggiesStatus.Add(true);
                        mMeatStatus.Add(false);
                        mMilkStatus.Add(false);
                        mSpicesStatus.Add(false);
                    }
                    else if (m_cells[i, j].CELL_INDEX == IngredientsType.eMeat)
                    {
                        mFruitItems.Add(false);
                        mVeggiesStatus.Add(false);
                        mMeatStatus.Add(true);
                        mMilkStatus.Add(false);
                        mSpicesStatus.Add(false);

                    }
                    else if (m_cells[i, j].CELL_INDEX == IngredientsType.eMilkProducts)
                    {
                        mFruitItems.Add(false);
                        mVeggiesStatus.Add(false);
                        mMeatStatus.Add(false);
                        mMilkStatus.Add(true);
                        mSpicesStatus.Add(false);
                    }
                    else if (m_cells[i, j].CELL_INDEX == IngredientsType.eSpices)
                    {
                        mFruitItems.Add(false);
                        mVeggiesStatus.Add(false);
                        mMeatStatus.Add(false);
                        mMilkStatus.Add(false);
                        mSpicesStatus.Add(true);
                    }
                    else
                    {
                        mFruitItems.Add(false);
                        mVeggiesStatus.Add(false);
                        mMeatStatus.Add(false);
                        mMilkStatus.Add(false);
                        mSpicesStatus.Add(false);
                    }
                }
                else
                {
                    mFruitItems.Add(false);
                    mVeggiesStatus.Add(false);
                    mMeatStatus.Add(false);
                    mMilkStatus.Add(false);
                    mSpicesStatus.Add(false);
                }
            }
        }

        List<int> mAvailableMatchOfFruits = FloodFillingAlgo.AvailableMatch(m_GridRowCount, m_GridColumnCount, mFruitItems);
        List<int> mAvailableMatchOfVeggies = FloodFillingAlgo.AvailableMatch(m_GridRowCount, m_GridColumnCount, mVeggiesStatus);
        List<int> mAvailableMatchOfMilk = FloodFillingAlgo.AvailableMatch(m_GridRowCount, m_GridColumnCount, mMilkStatus);
        List<int> mAvailableMatchOfMeat = FloodFillingAlgo.AvailableMatch(m_GridRowCount, m_GridColumnCount, mMeatStatus);
        List<int> mAvailableMatchOfSpices = FloodFillingAlgo.AvailableMatch(m_GridRowCount, m_GridColumnCount, mSpicesStatus);
        List<RYCell> mHintRYCell = new List<RYCell>();
        List<int> mHintList = new List<int>();

        int length = 0;

        // Only a strictly longer list replaces the current one, so on a tie the earlier ingredient
        // in the order fruits, meat, veggies, milk, spices wins. For example, fruits 3 and veggies
        // 3 returns the fruits. If every result is empty, the hint is an empty list.
        if (mAvailableMatchOfFruits.Count> length)
        {
            mHintList.Clear();
            mHintList.AddRange(mAvailableMatchOfFruits);
            length = mAvailableMatchOfFruits.Count;
        }
        if (mAvailableMatchOfMeat.Count > length)
        {
            mHintList.Clear();
            mHintList.AddRange(mAvailableMatchOfMeat);
            length = mAvailableMatchOfMeat.Count;
        }
        if (mAvailableMatchOfVeggies.Count > length)
        {
            mHintList.Clear();
            mHintList.AddRange(mAvailableMatchOfVeggies);
            length = mAvailableMatchOfVeggies.Count;
        }
        if (mAvailableMatchOfMilk.Count > length)
        {
            mHintList.Clear();
            mHintList.AddRange(mAvailableMatchOfMilk);
            length = mAvailableMatchOfMilk.Count;
        }
        if (mAvailableMatchOfSpices.Count > length)
        {
            mHintList.Clear();
            mHintList.AddRange(mAvailableMatchOfSpices);
            length = mAvailableMatchOfSpices.Count;
        }
        
        // Flat ids from the chosen list are decoded back to cells in the order AvailableMatch
        // returned them.
        for (int i = 0; i < mHintList.Count; i++)
        {
            mHintRYCell.Add(m_cells[getRowIndexById(mHintList[i]), getColumnIndexById(mHintList[i])]);
        }
        return mHintRYCell;
    }

    /// <summary>
    /// Runs the same hint search for one ingredient only. The mask is true just for eNormal cells
    /// of ingredientType; every other cell, whatever its ingredient, is false.
    /// </summary>
    public List<RYCell> getHintByTree(IngredientsType ingredientType)
    {
        List<bool> mItemAvaiplable = new List<bool>();

        for (int i = 0; i < m_GridRowCount; i++)
        {
            for (int j = 0; j < m_GridColumnCount; j++)
            {
                if (m_cells[i, j].CELL_TYPE == CellTypes.eNormal)
                {
                    if (m_cells[i, j].CELL_INDEX == ingredientType)
                    {
                        mItemAvaiplable.Add(true);
                    }
                    else if (m_cells[i, j].CELL_INDEX == IngredientsType.eVeggies)
                    {
                        mItemAvaiplable.Add(false);
                    }
                    else if (m_cells[i, j].CELL_INDEX == IngredientsType.eMeat)
                    {
                        mItemAvaiplable.Add(false);
                    }
                    else if (m_cells[i, j].CELL_INDEX == IngredientsType.eMilkProducts)
                    {
                        mItemAvaiplable.Add(false);
                    }
                    else if (m_cells[i, j].CELL_INDEX == IngredientsType.eSpices)
                    {
                        mItemAvaiplable.Add(false);
                    }
                    else
                    {
                        mItemAvaiplable.Add(false);
                    }
                }
                else
                {
                    mItemAvaiplable.Add(false);
                }
            }
        }

        List<int> mAvailableMatchOfFruits = FloodFillingAlgo.AvailableMatch(m_GridRowCount, m_GridColumnCount, mItemAvaiplable);
        List<RYCell> mHintRYCell = new List<RYCell>();
        List<int> mHintList = new List<int>();

        int length = 0;

        // With a single list this copy happens whenever the result is non-empty, so the returned
        // cells are exactly AvailableMatch's ids, in its order.
        if (mAvailableMatchOfFruits.Count > length)
        {
            mHintList.Clear();
            mHintList.AddRange(mAvailableMatchOfFruits);
            length = mAvailableMatchOfFruits.Count;
        }
        
        for (int i = 0; i < mHintList.Count; i++)
        {
            mHintRYCell.Add(m_cells[getRowIndexById(mHintList[i]), getColumnIndexById(mHintList[i])]);
        }
        return mHintRYCell;
    }

    /// <summary>
    /// Counts the available matches across all five ingredients. It builds the same masks as
    /// getHintByTree and sums FloodFillingAlgo.getTotalAvailableMatchesCount over them. A result of
    /// 0 means no mask produced any count.
    /// </summary>
    private int getAvailableMatchCount()
    {
        List<bool> mFruitItems = new List<bool>();
        List<bool> mVeggiesStatus = new List<bool>();
        List<bool> mMeatStatus = new List<bool>();
        List<bool> mMilkStatus = new List<bool>();
        List<bool> mSpicesStatus = new List<bool>();

        for (int i = 0; i < m_GridRowCount; i++)
        {
            for (int j = 0; j < m_GridColumnCount; j++)
            {
                if (m_cells[i, j].CELL_TYPE == CellTypes.eNormal)
                {
                    if (m_cells[i, j].CELL_INDEX == IngredientsType.eFruits)
                    {
                        mFruitItems.Add(true);
                        mVeggiesStatus.Add(false);
                        mMeatStatus.Add(false);
                        mMilkStatus.Add(false);
                        mSpicesStatus.Add(false);
                    }
                    else if (m_cells[i, j].CELL_INDEX == IngredientsType.eVeggies)
                    {
                        mFruitItems.Add(false);
                        mVeggiesStatus.Add(true);
                        mMeatStatus.Add(false);
                        mMilkStatus.Add(false);
                        mSpicesStatus.Add(false);
                    }
                    else if (m_cells[i, j].CELL_INDEX == IngredientsType.eMeat)
                    {
                        mFruitItems.Add(false);
                        mVeggiesStatus.Add(false);
                        mMeatStatus.Add(true);
                        mMilkStatus.Add(false);
                        mSpicesStatus.Add(false);

                    }
                    else if (m_cells[i, j].CELL_INDEX == IngredientsType.eMilkProducts)
                    {
                        mFruitItems.Add(false);
                        mVeggiesStatus.Add(false);
                        mMeatStatus.Add(false);
                        mMilkStatus.Add(true);
                        mSpicesStatus.Add(false);
                    }
                    else if (m_cells[i, j].CELL_INDEX == IngredientsType.eSpices)
                    {
                        mFruitItems.Add(false);
                        mVeggiesStatus.Add(false);
                        mMeatStatus.Add(false);
                        mMilkStatus.Add(false);
                        mSpicesStatus.Add(true);
                    }
                    else
                    {
                        mFruitItems.Add(false);
                        mVeggiesStatus.Add(false);
                        mMeatStatus.Add(false);
                        mMilkStatus.Add(false);
                        mSpicesStatus.Add(false);
                    }
                }
                else
                {
                    mFruitItems.Add(false);
                    mVeggiesStatus.Add(false);
                    mMeatStatus.Add(false);
                    mMilkStatus.Add(false);
                    mSpicesStatus.Add(false);
                }
            }
        }

        int status = 0;
        status += FloodFillingAlgo.getTotalAvailableMatchesCount(m_GridRowCount, m_GridColumnCount, mFruitItems);
        status += FloodFillingAlgo.getTotalAvailableMatchesCount(m_GridRowCount, m_GridColumnCount, mVeggiesStatus);
        status += FloodFillingAlgo.getTotalAvailableMatchesCount(m_GridRowCount, m_GridColumnCount, mMilkStatus);
        status += FloodFillingAlgo.getTotalAvailableMatchesCount(m_GridRowCount, m_GridColumnCount, mMeatStatus);
        status += FloodFillingAlgo.getTotalAvailableMatchesCount(m_GridRowCount, m_GridColumnCount, mSpicesStatus);
        return status;
    }

    /// <summary>
    /// Gives the flat row-major id, so with 8 columns row 2, column 3 gives 19. getRowIndexById and
    /// getColumnIndexById invert it with integer division and remainder, so all three must use the
    /// same m_GridColumnCount.
    /// </summary>
    public int getIdByIndex(int i, int j)
    {
        return i * m_GridColumnCount + j;
    }

    public int getRowIndexById(int id)
    {
        return id / m_GridColumnCount;
    }

    public int getColumnIndexById(int id)
    {
        return id % m_GridColumnCount;
    }

    /// <summary>
    /// Plays the active animation on chocolate monsters that sit next to the last cell of a candy
    /// match.
    /// </summary>
    private void playActiveAnimationForMonster()
    {
        bool isCandyRecipe = false;
        // A candy recipe means the first matched cell is a candy and the match already reaches
        // m_validMatchLength.
        isCandyRecipe = (m_matchedCells != null && (m_matchedCells[0].CELL_TYPE == CellTypes.eCandies && m_matchedCells.Count >= m_validMatchLength));

        RYCell mLastMatchedCell = null;

        // The last cell is used only when at least two cells are matched and it is not a basket;
        // otherwise no monster reacts.
        if (m_matchedCells != null && m_matchedCells.Count > 1 && m_matchedCells[m_matchedCells.Count - 1].CELL_TYPE != CellTypes.eBasket)
        {
            mLastMatchedCell = m_matchedCells[m_matchedCells.Count - 1];
        }
        List<RYCell> monsterCells = new List<RYCell>();
        for (int i = 0; i < m_GridRowCount; i++)
        {
            for (int j = 0; j < m_GridColumnCount; j++)
            {
                if (m_cells[i, j].CELL_TYPE == CellTypes.eChocolateMonster)
                {
                    monsterCells.Add(m_cells[i, j]);
                }
			}
		}

        if (isCandyRecipe && mLastMatchedCell != null)
        {
            List<Positions> mValidPosition = new List<Positions>();
            mValidPosition.Add(Positions.eLeft);
            mValidPosition.Add(Positions.eRight);
            mValidPosition.Add(Positions.eTop);
            mValidPosition.Add(Positions.eBottom);
            for (int i = 0; i < monsterCells.Count; i++)
            {
                List<RYCell> cells = getAdjacentCells(monsterCells[i]);
                // A monster reacts only when the last cell is adjacent to it, lies on one of the
                // four listed sides, and any stick between them has no strength left.
                if (cells.Contains(mLastMatchedCell))
                {
                    Positions position = getCellPosition(mLastMatchedCell, monsterCells[i]);
                    RYStickUnit stick = getInBetweenStick(mLastMatchedCell, monsterCells[i]);
                    bool mHasUnbroakableStick = false;
                    mHasUnbroakableStick = ((stick != null) && (stick.STRENGTH > 0));
                    if (!mHasUnbroakableStick && mValidPosition.Contains(position))
                    {
                        monsterCells[i].playMonsterActiveAnimation(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Tears down a finished match and starts the refill. It resets sizes, stops the hint trail and
    /// fires the grid-action-completed event. Each matched cell then returns to its normal state
    /// and, when the match reached m_validMatchLength, refreshes its display. The list is cleared
    /// only after that loop, which still needs the cells. Positions are then reset, the table cloth
    /// time is zeroed and preTileFallCalculations runs. The health bar completes only when a dummy
    /// recipe can be shown.
    /// </summary>
    public void recipeCompleted()
    {
        resetAllCellSize();
        mHintTrail.StopTrailAnimation();
        GameEventManager.Instance.onEventGridActionCompleted();

        if (m_matchedCells != null)
        {
            for (int j = 0; j < m_matchedCells.Count; j++)
            {
                m_matchedCells[j].enteredNormalState();

                if (m_matchedCells.Count >= m_validMatchLength)
                {
                    m_matchedCells[j].updateCellDisplay(true);
                }
            }
        }

        if (m_matchedCells != null)
        {
            m_matchedCells.Clear();
        }
        mCanSpredTablelCloth = false;
        resetAllCellsPositions();
        RYGamePlayer.SharedInstance().TABLE_CLOTH_ANIMATION_TIME = 0.0f;
        preTileFallCalculations();

        if (RYGamePlayer.SharedInstance().CanShowDummyRecipe)
        {
            healthBarFillComplete(true);
        }
    }

    /// <summary>
    /// Asks the gameplay screen to show its booster usage hint with eNone. Nothing happens if the
    /// game scene interface has no RYGamePlayScreen component.
    /// </summary>
    private void animateBoosterUsageHint()
    {
        RYGamePlayScreen mScreen = RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(Remy.UserInterface.UserInterfaceStates.GameScene).GetComponent<RYGamePlayScreen>();
        if (mScreen != null)
        {
            mScreen.BoosterUsageHint(VirtualPurchaseItems.eNone);
        }
    }

    /// <summary>
    /// Returns the chop duration for a cell count. Above 3 cells it is 0.45 plus 0.05 per cell
    /// after the first; otherwise it is 0.25 per cell after the first. The result is then halved.
    /// For example, 5 cells give 0.45 + 0.2 = 0.65, halved to 0.325, and 3 cells give 0.5, halved
    /// to 0.25.
    /// </summary>
    private float timeRequiredToChop(int totalCells)
    {
        float chopTime = 0.0f;

        if (totalCells > 3)
        {
            chopTime = 0.45f + (0.05f * (totalCells - 1));
        }
        else
        {
            chopTime = 0.25f * (totalCells - 1);
        }

        chopTime *= 0.5f;

        return chopTime;
    }

    /// <summary>
    /// Uses the same formula on the m_matchedCells count but without halving, so it returns twice
    /// the private overload for the same count; 5 matched cells give 0.65.
    /// </summary>
    public float timeRequiredToChop()
    {
        float chopTime = 0.0f;
        int totalCells = m_matchedCells != null ? m_matchedCells.Count : 0;
        if (totalCells > 3)
        {
            chopTime = 0.45f + (0.05f * (totalCells - 1));
        }
        else
        {
            chopTime = 0.25f * (totalCells - 1);
        }
        return chopTime;
    }

    /// <summary>
    /// Builds a three-cell match around cell from its neighbours with the same CELL_INDEX. When two
    /// or more exist, the first two found flank cell as [neighbour, cell, neighbour]; otherwise the
    /// list is empty. Sticks between the cells are not checked here.
    /// </summary>
    private List<RYCell> getMatchUsingCell(RYCell cell)
    {
        List<RYCell> cellList = getAdjacentCells(cell);
        List<RYCell> matchedCells = new List<RYCell>();
        List<RYCell> availableMatches = new List<RYCell>();
        int matchCount = 0;
        for (int i = 0; i < cellList.Count; i++)
        {
            if (cellList[i].CELL_INDEX == cell.CELL_INDEX)
            {
                availableMatches.Add(cellList[i]);
                matchCount++;
            }
        }
        if (matchCount > 1)
        {
            matchedCells.Add(availableMatches[0]);
            matchedCells.Add(cell);
            matchedCells.Add(availableMatches[1]);
        }
        return matchedCells;
    }

    /// <summary>
    /// Returns true when the first matched cell is meat; the ingredient compared is eMeat on every
    /// level. It reads m_matchedCells[0], so a match must be present.
    /// </summary>
    private bool canCloseIngredientsColorTutorial()
    {
        bool canClose = false;

        IngredientsType ingType = RYGamePlayer.SharedInstance().CURRENT_LEVEL == 2 ? IngredientsType.eMeat : IngredientsType.eMeat;

        if (m_matchedCells[0].CELL_INDEX == ingType)
        {
            canClose = true;
        }
        return canClose;
    }

    /// <summary>
    /// Coroutine to be started with StartCoroutine; after 2.6 seconds of scaled game time it marks
    /// the current tutorial executed.
    /// </summary>
    private IEnumerator delayedTriggerTutorialComplete()
    {
        yield return new WaitForSeconds(2.6f);
        RYTutorialManager.SharedInstance().TriggerCurrentTutorialExecuted();
    }

    /// <summary>
    /// Coroutine that displays the current tutorial after waitTime seconds of scaled game time.
    /// </summary>
    private IEnumerator delayedTutorialCall(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        RYTutorialManager.SharedInstance().DisplayTheCurrentTutorial();
    }

    /// <summary>
    /// Stops every booster selection first, then resets the blocker selection animation on each
    /// grid cell.
    /// </summary>
    private void resetBoosterBlockerSelectionAnimation()
    {
        mBoosterSelectionManager.StopAllBoosterSelections();

        for (int i = 0; i < m_GridRowCount; i++)
        {
            for (int j = 0; j < m_GridColumnCount; j++)
            {
                m_cells[i, j].resetBlockerSelectionAnimation();
            }
        }
    }
    
    /// <summary>
    /// Reports whether any matched cell touches a color-specific blocker across an open edge,
    /// meaning no stick or a stick with strength 0 or less. Setting i to the count and breaking
    /// exits both loops at the first hit.
    /// </summary>
    private bool IsAnyOfTheAdjcentCellsAreSpider()
    {
        bool mGetSpider = false;

        for (int i = 0; i < m_matchedCells.Count; i++)
        {
            List<RYCell> mCells = getAdjacentCells(m_matchedCells[i]);
            for (int j = 0; j < mCells.Count; j++)
            {
                RYStickUnit mStick = getInBetweenStick(m_matchedCells[i], mCells[j]);
                if (mStick == null || mStick.STRENGTH <= 0)
                {
                    if (RYGamePlayer.SharedInstance().IsColorSpecificBlocker(mCells[j].CELL_BLOCKER))
                    {
                        mGetSpider = true;
                        i = m_matchedCells.Count;
                        break;
                    }
                }
            }
        }
        return mGetSpider;
    }

    /// <summary>
    /// Works like the spider check, but a neighbour counts only when it is an eBreakableBlocker
    /// cell holding the eMussels blocker.
    /// </summary>
    private bool IsAnyOfTheAdjcentCellsAreMussels()
    {
        bool mGetMussel = false;

        for (int i = 0; i < m_matchedCells.Count; i++)
        {
            List<RYCell> mCells = getAdjacentCells(m_matchedCells[i]);
            for (int j = 0; j < mCells.Count; j++)
            {
                RYStickUnit mStick = getInBetweenStick(m_matchedCells[i], mCells[j]);
                if (mStick == null || mStick.STRENGTH <= 0)
                {
                    if (mCells[j].CELL_TYPE == CellTypes.eBreakableBlocker && mCells[j].CELL_BLOCKER == IngredientBlockers.eMussels)
                    {
                        mGetMussel = true;
                        i = m_matchedCells.Count;
                        break;
                    }
                }
            }
        }
        return mGetMussel;
    }
}
