/*
 * Places the level's collectible objects on the grid, moves cells along their fall paths into
 * their grid slots, and runs the sequence that ends a move. createCollectibleLayOut puts
 * RYCollectible objects on valid cells from the current level's initial layout. cellFall turns
 * each cell's path of grid ids into world points with getPathByGridIds, and into parallel portal
 * types with getPortalExistsByGridIds. It starts the moves row by row from the bottom, waits for
 * row 0 to stop moving, and then starts afterCellFallActions. That coroutine either collects items
 * in the last row and calls preTileFallCalculations, or shows encouragement text, clears the
 * running flags and checks for an available match. Everything works on shared partial-class state
 * such as m_cells, m_gridPositions and m_portalCells, and on the player singleton.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Remy;
using Remy.UserInterface;
using UnityEngine;

public partial class RYGridManager : MonoBehaviour
{
    #region Collectible Related Actions

    /// <summary>
    /// Places collectible objects on cells from the current level's initial cell layout, using the
    /// same centred grid of positions as the cells. Only valid cells get a collectible, and any
    /// table-cloth kind found in the layout is recorded in mTableClothId.
    /// </summary>
    void createCollectibleLayOut()
    {
        // Half the column span in column steps, used to centre the grid on x = 0. An odd count
        // uses integer division, so 7 columns gives 3 and the middle column lands at x = 0. An
        // even count uses float division of count minus one, so 8 columns gives 3.5 and the two
        // middle columns sit half a step either side of 0.
        float halfWidth = ((m_GridColumnCount % 2) == 1) ? ((m_GridColumnCount) / 2) : (((m_GridColumnCount) - 1) / 2f);
        // The column step is m_baseHeight * 1.11098901, so startCol is the x of column 0. Example:
        // m_baseHeight 1.5 with 7 columns gives a step of about 1.666 and a startCol of about
        // -5.0.
        float startCol = -((m_baseHeight + m_baseHeight * 0.11098901f) * halfWidth);
        // Row 0 sits half a base height below the origin, and each later row is one base height
        // lower (see the y term of pos below).
        float startRow = -(m_baseHeight / 2);

        // Layout for the current level. A null result leaves the method without placing anything.
        RYCellDetails[,] collectibleInitialDetails = RYGridConfigManger.Instance().getIntialCellLayoutForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
        if (collectibleInitialDetails != null)
        {
            // Walks from the bottom row to the top, and within each row from the right column to
            // the left.
            for (int row = m_GridRowCount - 1; row >= 0; row--)
            {
                for (int col = m_GridColumnCount - 1; col >= 0; col--)
                {
                    Collectibles collectible = Collectibles.eNone;
                    // Invalid cells stay eNone even when the layout lists a collectible for them,
                    // and a null layout entry also means none.
                    if (m_cells[row, col].CELL_TYPE != CellTypes.eInvalid)
                    {
                        RYCellDetails d = collectibleInitialDetails[row, col];
                        if (d != null)
                        {
                            collectible = d.COLLECTIBLE_ID;
                        }
                    }

                    if (collectible != Collectibles.eNone)
                    {
                        // Both arrays are allocated together, sized to the full grid, on the first
                        // collectible found. A level with no collectible leaves them as they were.
                        if (m_collectiblesLayout == null)
                        {
                            m_collectiblesLayout = new RYCollectible[m_GridRowCount, m_GridColumnCount];
                            mTableClothAnimationPos = new Positions[m_GridRowCount, m_GridColumnCount];
                        }
                        // An existing RYCollectible in this slot is reused and only gets its type
                        // set below. A new object is created only for an empty slot.
                        if (m_collectiblesLayout[row, col] == null)
                        {
                            // The four table-cloth kinds get a non-square scale (1.2298901 by
                            // 1.2598901 base heights, divided by 1.5). Every other kind gets a
                            // square 1.1098901 scale. The position is computed the same way in
                            // both branches.
                            if (collectible == Collectibles.ePurpleCrisCross ||
                                collectible == Collectibles.eBlueChecks ||
                                collectible == Collectibles.eBlueCrisCross1 ||
                                collectible == Collectibles.eBlueCrisCross2)
                            {
                                // x is startCol plus col column steps, and y is startRow minus row
                                // base heights. For example, row 2 with m_baseHeight 1.5 gives y =
                                // -0.75 - 3 = -3.75.
                                var pos = new Vector3((startCol + (m_baseHeight + m_baseHeight * 0.11098901f) * col),
                                    startRow - m_baseHeight * 1f * row);
                                GameObject cell =
                                    Instantiate(p_collectible, pos, p_collectible.transform.rotation);
                                cell.transform.localScale = new Vector3(m_baseHeight * 1.2298901f / 1.5f, m_baseHeight * 1.2598901f / 1.5f, 1.0f);
                                m_collectiblesLayout[row, col] = cell.GetComponent<RYCollectible>();
                                // The new object starts blank. Its real type is assigned in the
                                // block below, which runs for both new and reused objects.
                                m_collectiblesLayout[row, col].setCollectible(Collectibles.eNone, false);
                                // SetParent with one argument keeps the world position, so the
                                // position given to Instantiate still holds under mBaseHolder.
                                cell.transform.SetParent(mBaseHolder.transform);
                            }
                            else
                            {
                                var pos = new Vector3((startCol + (m_baseHeight + m_baseHeight * 0.11098901f) * col),
                                    startRow - m_baseHeight * 1f * row);
                                GameObject cell =
                                    Instantiate(p_collectible, pos, p_collectible.transform.rotation);
                                cell.transform.localScale = new Vector3(m_baseHeight * 1.1098901f / 1.5f, m_baseHeight * 1.1098901f / 1.5f, 1.0f);
                                m_collectiblesLayout[row, col] = cell.GetComponent<RYCollectible>();
                                m_collectiblesLayout[row, col].setCollectible(Collectibles.eNone, false);
                                cell.transform.SetParent(mBaseHolder.transform);
                            }
                        }

                        if (m_collectiblesLayout[row, col] != null)
                        {
                            m_collectiblesLayout[row, col].setCollectible(collectible, false);
                            if (collectible == Collectibles.ePurpleCrisCross ||
                                collectible == Collectibles.eBlueChecks ||
                                collectible == Collectibles.eBlueCrisCross1 ||
                                collectible == Collectibles.eBlueCrisCross2)
                            {
                                // When several table-cloth collectibles exist, the last one
                                // visited wins. Given the loop order, that is the one with the
                                // smallest row and, within that row, the smallest column.
                                mTableClothId = collectible;
                            }
                        }
                    }
                }
            }
        }
    }

    #endregion

    #region Grid Helper Methods

    /// <summary>
    /// Reports whether any cell in the given row is still moving, stopping at the first one found.
    /// cellFall polls it for row 0 to decide when the fall has settled, and rowIndex must be a
    /// valid row.
    /// </summary>
    bool cellsMovingInRow(int rowIndex)
    {
        bool cellExists = false;
        for (int i = 0; i < m_GridColumnCount; i++)
        {
            if (m_cells[rowIndex, i].CELL_MOVING)
            {
                cellExists = true;
                break;
            }
        }

        return cellExists;
    }

    /// <summary>
    /// Converts grid ids into the world positions of their grid slots, in the same order, so a
    /// cell's path becomes points it can travel through. It returns null rather than an empty list
    /// for a null or empty id list, and cellFall treats null as "this cell does not move".
    /// </summary>
    List<Vector3> getPathByGridIds(List<int> ids)
    {
        List<Vector3> points = null;
        if (ids == null || ids.Count == 0)
        {
            return points;
        }

        points = new List<Vector3>();
        for (int i = 0; i < ids.Count; i++)
        {
            // Each id is split into a row and a column by the id helpers. The point taken is the
            // grid slot's transform position, not the cell's own position.
            int rIndex = getRowIndexById(ids[i]);
            int cIndex = getColumnIndexById(ids[i]);
            points.Add(m_gridPositions[rIndex, cIndex].transform.position);
        }

        return points;
    }

    /// <summary>
    /// Builds a list parallel to getPathByGridIds for the same ids, where entry i is the portal
    /// type at the slot of point i. It returns null in exactly the same cases (null or empty ids),
    /// so the two lists are null together.
    /// </summary>
    List<CellPortalType> getPortalExistsByGridIds(List<int> inIds)
    {
        List<CellPortalType> portalList = null;
        CellPortalType portalType = CellPortalType.eNone;

        if (inIds != null && inIds.Count > 0)
        {
            portalList = new List<CellPortalType>();

            for (int i = 0; i < inIds.Count; i++)
            {
                int rIndex = getRowIndexById(inIds[i]);
                int cIndex = getColumnIndexById(inIds[i]);

                portalType = getPortalTypeAtPosition(rIndex, cIndex);
                portalList.Add(portalType);
            }
        }

        return portalList;
    }

    /// <summary>
    /// x is the row and y is the column, as the callers pass them. Without a portal array, every
    /// slot reads as eNone.
    /// </summary>
    CellPortalType getPortalTypeAtPosition(int x, int y)
    {
        CellPortalType retVal = CellPortalType.eNone;
        if (m_portalCells != null)
        {
            retVal = m_portalCells[x, y].PORTAL_TYPE;
        }

        return retVal;
    }

    #endregion

    #region On Swipe Help Methods

    /// <summary>
    /// Decides whether an item can leave the board from this cell. The cell must be valid, the
    /// stick below it must be missing or have strength 3 or less, the cell must not be a portal
    /// entry, and no valid cell may lie below it in the same column. For example, in a 9-row grid a
    /// valid cell in row 5 qualifies only if rows 6 to 8 of its column are all invalid.
    /// </summary>
    bool isAItemExitPoint(RYCell cell)
    {
        bool retVal = false;

        if (cell.CELL_TYPE != CellTypes.eInvalid)
        {
            retVal = true;

            // The stick on the cell's bottom edge. A stick stronger than 3 blocks the exit
            // outright.
            RYStickUnit stick = getHorizontalStickOfCellAt(cell, Positions.eBottom);

            if (stick == null || stick.STRENGTH <= 3)
            {
                // A null portal array counts as "not an entry". Only an entry portal on this cell
                // rules it out.
                if ((m_portalCells == null) ||
                    (m_portalCells != null && m_portalCells[cell.X, cell.Y].PORTAL_TYPE != CellPortalType.eEntry))
                {
                    // X is the row here. The scan covers every row below the cell in column Y, and
                    // a single valid cell there is enough to reject it.
                    for (int i = cell.X + 1; i < m_GridRowCount; i++)
                    {
                        if (m_cells[i, cell.Y].CELL_TYPE != CellTypes.eInvalid)
                        {
                            retVal = false;
                            break;
                        }
                    }
                }
                else
                {
                    retVal = false;
                }
            } // if (stick == null)
            else if (stick.STRENGTH > 3)
            {
                retVal = false;
            }
        }

        return retVal;
    }

    /// <summary>
    /// Adds exit arrows under each exit cell, but only when the level has an ingredient objective
    /// whose subtype is in kItemTypesIngredients. Each arrow object contributes the RYMoveArrow
    /// components of its first two children to mMoveArrows, so the arrow prefab needs at least two
    /// children carrying that component.
    /// </summary>
    void createItemArrows()
    {
        bool isGoalExistsForCollectables = false;
        List<GoalDetail> goalDetails = RYGamePlayer.SharedInstance().GOAL_DETAILS;

        for (int i = 0; i < goalDetails.Count; i++)
        {
            // The goal's SubType is cast to IngredientsType before the lookup, and one matching
            // goal is enough.
            if (goalDetails[i].GOAL_TYPE == GoalTypes.eObjectiveIngredients &&
                RYGamePlayer.SharedInstance().kItemTypesIngredients.Contains(
                    (IngredientsType) goalDetails[i].SubType))
            {
                isGoalExistsForCollectables = true;
                break;
            }
        } // for (int i = 0; i < goalDetails.Count; i++)

        if (isGoalExistsForCollectables)
        {
            for (int i = 0; i < m_GridRowCount; i++)
            {
                for (int j = 0; j < m_GridColumnCount; j++)
                {
                    if (isAItemExitPoint(m_cells[i, j]))
                    {
                        // The arrow sits a third of a base height below the cell centre and uses
                        // the same square scale as ordinary collectibles.
                        Vector3 pos = m_cells[i, j].transform.position + new Vector3(0f, -m_baseHeight / 3f, 0f);
                        GameObject ga = Instantiate(p_arrow, pos, Quaternion.identity);
                        ga.transform.localScale = new Vector3(m_baseHeight * 1.1098901f / 1.5f,
                            m_baseHeight * 1.1098901f / 1.5f, 1.0f);
                        ga.transform.SetParent(m_currentGrid.transform);
                        mMoveArrows.Add(ga.transform.GetChild(0).GetComponent<RYMoveArrow>());
                        mMoveArrows.Add(ga.transform.GetChild(1).GetComponent<RYMoveArrow>());
                    }
                }
            }
        }
    }

    #endregion

    #region Cells Fall Animation & After

    /// <summary>
    /// Coroutine that sends every cell along its precomputed path to its grid slot, bottom row
    /// first. It then waits for row 0 to settle and hands over to afterCellFallActions. Cells whose
    /// getPathIds yields no points stay where they are.
    /// </summary>
    IEnumerator cellFall()
    {
        // The distance between the row 0 and row 1 slots in column 0 is passed to every move as
        // the unit length, so the grid must have at least two rows.
        float unit_distance = Vector3.Distance(m_gridPositions[0, 0].transform.position,
            m_gridPositions[1, 0].transform.position);
        for (int i = m_GridRowCount - 1; i >= 0; i--)
        {
            int totalCellsFall = 0;
            for (int j = 0; j < m_GridColumnCount; j++)
            {
                if (!RYGridConfigManger.Instance().IsPortalCellsAvailable())
                {
                    List<Vector3> path = getPathByGridIds(m_cells[i, j].getPathIds());
                    if (path != null)
                    {
                        totalCellsFall++;
                        // Every path must end at the cell's own slot, so if the last point is
                        // elsewhere the slot position is appended. A path whose last id already is
                        // this slot is left unchanged.
                        if (path[path.Count - 1] !=
                            ((Transform) m_gridPositions[i, j].transform).transform.position)
                        {
                            path.Add(((Transform) m_gridPositions[i, j].transform).transform.position);
                        }
                        m_cells[i, j].moveCellTo(path, unit_distance);
                    }
                }
                else
                {
                    // On portal levels each path point is paired with the portal type of its slot,
                    // so both lists are built from the same ids.
                    List<Vector3> path = getPathByGridIds(m_cells[i, j].getPathIds());
                    List<CellPortalType> portalPaths = getPortalExistsByGridIds(m_cells[i, j].getPathIds());
                    if (path != null)
                    {
                        totalCellsFall++;
                        if (path[path.Count - 1] !=
                            ((Transform) m_gridPositions[i, j].transform).transform.position)
                        {
                            path.Add(((Transform) m_gridPositions[i, j].transform).transform.position);
                            // Keeps the portal list the same length as the path when the
                            // destination point is appended.
                            portalPaths.Add(m_portalCells[i, j].PORTAL_TYPE);
                        }
                        m_cells[i, j].moveCellTo(path, portalPaths, unit_distance);
                    }
                }
            }
            // Only non-portal levels pause between rows, and only after rows where at least one
            // cell started moving. On portal levels all rows start in the same frame.
            if (!RYGridConfigManger.Instance().IsPortalCellsAvailable() && totalCellsFall > 0)
            {
                // As multiple rows fall within a specified time we need to generate group of sounds, so we decided to add some delay for each row falling
                // in order to accommodate the sound change for a single group.
                yield return RYConstants.kPointZeroFiveSeconds;
            }
        }

        // Only row 0, the last row started, is polled. Moves in lower rows that are still running
        // at that point are not waited for.
        yield return new WaitUntil(() => cellsMovingInRow(0) == false);

        // The cell state is saved only after row 0 has stopped moving.
        saveIntialCellState();
        int tutLevel =
            RYTutorialDetailsManager.SharedInstance().GetLevelNumberForTutorial(
                UserInterfaceStates.GameScene, 350);
        // Adds a 2.2 second pause on the level tied to tutorial 350. It applies while a tutorial
        // is active and TOTAL_MOVES_MADE is non-zero and below 2, which for a non-negative count
        // means right after the first move.
        if (RYGamePlayer.SharedInstance().CURRENT_LEVEL == tutLevel && RYTutorialManager.SharedInstance().CURRENT_TUTORIAL != null && RYGamePlayer.SharedInstance().TOTAL_MOVES_MADE != 0 && RYGamePlayer.SharedInstance().TOTAL_MOVES_MADE < 2) {
            yield return new WaitForSeconds(2.2f);
        }

        // Unused assets are unloaded every 100 moves, or every 5 on low-end devices. For example,
        // on a low-end device moves 5, 10 and 15 trigger it, and move 0 never does.
        int gcInterval = 100;
        if (RYUtilities.IS_LOW_END)
        {
            gcInterval = 5;
        }

        if (RYGamePlayer.SharedInstance().TOTAL_MOVES_MADE % gcInterval == 0 && RYGamePlayer.SharedInstance().TOTAL_MOVES_MADE > 0)
        {
            Resources.UnloadUnusedAssets();
        }

        // afterCellFallActions runs as its own coroutine, so this one finishes without waiting for
        // it.
        StartCoroutine(afterCellFallActions());
    }

    /// <summary>
    /// Linear search of mInvalidPositionsForStar for p, with j caching the count.
    /// </summary>
    bool isInvalidPositionForStar(Positions p)
    {
        bool retVal = false;
        for (int i = 0, j = mInvalidPositionsForStar.Count; i < j; i++)
        {
            if (mInvalidPositionsForStar[i] == p)
            {
                retVal = true;
                break;
            }
        }

        return retVal;
    }

    /// <summary>
    /// When the grid has a star, makes stars react to the current match. A star next to a matched
    /// cell bounces, every other star plays the pain animation, and stars in m_boosterSelectedCells
    /// are skipped by both passes. A star counts as adjacent only if no stick, or a stick of
    /// strength 0 or less, lies between it and the matched cell, and that direction is not in
    /// mInvalidPositionsForStar.
    /// </summary>
    void animateStarIfSelected()
    {
        if (mStarExistForCurrentGrid)
        {
            List<RYCell> cellsToAnimate = new List<RYCell>();
            for (int i = 0; i < m_matchedCells.Count; i++)
            {
                List<RYCell> adj = new List<RYCell>();
                adj = getAdjacentCells(m_matchedCells[i]);

                for (int j = 0; j < adj.Count; j++)
                {
                    // A missing stick, or one with no strength left, lets the star react. Any
                    // positive strength shields it.
                    RYStickUnit sU = getInBetweenStick(m_matchedCells[i], adj[j]);
                    if (sU == null || sU.STRENGTH <= 0)
                    {
                        if (!isInvalidPositionForStar(getCellPosition(m_matchedCells[i], adj[j])))
                        {
                            bool isStarSelectedForNudge = false;
                            for (int k = 0; k < m_boosterSelectedCells.Count; k++)
                            {
                                if (m_boosterSelectedCells[k] == adj[j])
                                {
                                    isStarSelectedForNudge = true;
                                    break;
                                }
                            }

                            if (adj[j].CELL_TYPE == CellTypes.eStar && !isStarSelectedForNudge)
                            {
                                // A star next to two matched cells is added once, so it bounces
                                // only once.
                                bool starAdded = false;
                                for (int a = 0; a < cellsToAnimate.Count; a++)
                                {
                                    if (cellsToAnimate[a] == adj[j])
                                    {
                                        starAdded = true;
                                        break;
                                    }
                                }

                                if (!starAdded)
                                {
                                    cellsToAnimate.Add(adj[j]);
                                }
                            }
                        }
                    }
                }
            }
            
            for (int x = 0; x < cellsToAnimate.Count; x++)
            {
                cellsToAnimate[x].playCellAnimation(CellAnimations.eBounce, true, 1f, null, true);
            }

            // A second pass over the whole grid gives the pain animation to each star that is not
            // bouncing and not booster-selected. As a result, each star outside the booster
            // selection plays exactly one of the two animations.
            for (int i = 0; i < m_GridRowCount; i++)
            {
                for (int j = 0; j < m_GridColumnCount; j++)
                {
                    if (m_cells[i, j].CELL_TYPE == CellTypes.eStar)
                    {
                        bool nudge = false;
                        for (int y = 0; y < cellsToAnimate.Count; y++)
                        {
                            if (cellsToAnimate[y] == m_cells[i, j])
                            {
                                nudge = true;
                                break;
                            }
                        }

                        bool isSelectedForBooster = false;

                        for (int y = 0; y < m_boosterSelectedCells.Count; y++)
                        {
                            if (m_boosterSelectedCells[y] == m_cells[i, j])
                            {
                                isSelectedForBooster = true;
                                break;
                            }
                        }

                        if (!nudge && !isSelectedForBooster)
                        {
                            m_cells[i, j].playCellAnimation(CellAnimations.ePain, true, 1f, null, true);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Picks this move's encouragement condition, builds the text, voice clip and wait time for it,
    /// and starts displayTextAfterDelay with them. It then clears the move's encouragement and
    /// booster-usage data whatever the condition was. The returned value is always 0, so the
    /// caller's wait adds no time; the 1.7 second delay travels inside the "wait_time" entry
    /// instead.
    /// </summary>
    float displayEncouragementText()
    {
        bool isStarGettingCollected = RYGamePlayer.SharedInstance().isStarOrGingyGettingCollected;

        float delayTime = 0f;
        // When a star or gingy is being collected the text waits 1.7 seconds, otherwise it waits
        // 0.
        if (isStarGettingCollected)
        {
            delayTime = 1.7f;
        }

        EncouragingCondition encouragePlayerCondition = RYGamePlayer.SharedInstance().getEncouragingCondition();
        Dictionary<string, object> dataToDisplay = new Dictionary<string, object>();

        // If text was shown for the previous move and no more than the configured interval of
        // moves has passed since then, nothing is shown. For example, with text shown at move 10
        // and an interval of 3, moves 11 to 13 are suppressed and move 14 can show text again.
        if (RYGamePlayer.SharedInstance().IS_ENCOURAGEMENT_TEXT_SHOWN_FOR_PREVIOUS_MOVE && RYGamePlayer.SharedInstance().TOTAL_MOVES_MADE - RYGamePlayer.SharedInstance().MOVE_AT_WHICH_ENCOURAGEMENT_TEXT_SHOWN <= RYConfigManager.SharedInstance().MovesIntervalForEncouragement())
        {
            encouragePlayerCondition = EncouragingCondition.eNone;
        }

        // Every case follows the same pattern. If the previous voice-over was not the case's
        // primary clip, the main text and primary clip are used; otherwise the "_alternate" text
        // is used with a second clip. PREVIOUS_VOICE_OVER is updated either way, so the same case
        // firing on consecutive shown moves alternates between the two. eNone and any unlisted
        // value show nothing.
        switch (encouragePlayerCondition)
        {
            case EncouragingCondition.eMoreThan1Dish:
                int totalRecepiesCompleted = RYGamePlayer.SharedInstance().TOTAL_RECIPES_COMPLETED_THIS_TURN;
                {
                    float waitTime = 0;
                    // This case builds its wait as 0 plus the delay, which equals the value the
                    // other cases use.
                    dataToDisplay.Add("wait_time", waitTime + delayTime);
                    if (RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER != AudioClips.VO_YUMMILICIOUS)
                    {
                        dataToDisplay.Add("text",
                            RYLocalizationManager.SharedInstance().getLocalizedString("multiple_dishes"));
                        dataToDisplay.Add("audio_clip", AudioClips.VO_YUMMILICIOUS);
                        RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER = AudioClips.VO_YUMMILICIOUS;
                    }
                    else
                    {
                        dataToDisplay.Add("text",
                            RYLocalizationManager.SharedInstance().getLocalizedString("multiple_dishes_alternate"));
                        dataToDisplay.Add("audio_clip", AudioClips.VO_NICEMOVE);
                        RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER = AudioClips.VO_NICEMOVE;
                    }

                    StartCoroutine(displayTextAfterDelay(dataToDisplay));
                    break;
                }

            // Primary clip VO_NICEMOVE, fallback VO_WELLDONE; the static-blocker case below uses
            // the same pair.
            case EncouragingCondition.eMultipleStars:
                dataToDisplay.Add("wait_time", delayTime);
                    if (RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER != AudioClips.VO_NICEMOVE)
                    {
                        dataToDisplay.Add("text",
                            RYLocalizationManager.SharedInstance().getLocalizedString("multiple_stars"));
                        dataToDisplay.Add("audio_clip", AudioClips.VO_NICEMOVE);
                        RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER = AudioClips.VO_NICEMOVE;
                    }
                    else
                    {
                        dataToDisplay.Add("text",
                            RYLocalizationManager.SharedInstance().getLocalizedString("multiple_stars_alternate"));
                        dataToDisplay.Add("audio_clip", AudioClips.VO_WELLDONE);
                        RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER = AudioClips.VO_WELLDONE;
                    }

                    StartCoroutine(displayTextAfterDelay(dataToDisplay));
                    break;
                
            case EncouragingCondition.eRemoveMoreThan3Blockers:
                dataToDisplay.Add("wait_time", delayTime);
                    if (RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER != AudioClips.VO_NICEMOVE)
                    {
                        dataToDisplay.Add("text",
                            RYLocalizationManager.SharedInstance().getLocalizedString("multiple_static_blockers"));
                        dataToDisplay.Add("audio_clip", AudioClips.VO_NICEMOVE);
                        RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER = AudioClips.VO_NICEMOVE;
                    }
                    else
                    {
                        dataToDisplay.Add("text",
                            RYLocalizationManager.SharedInstance().getLocalizedString("multiple_static_blockers_alternate"));
                        dataToDisplay.Add("audio_clip", AudioClips.VO_WELLDONE);
                        RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER = AudioClips.VO_WELLDONE;
                    }

                    StartCoroutine(displayTextAfterDelay(dataToDisplay));
                    break;
                
            // Primary clip VO_WELLDONE, fallback VO_NICEMOVE; the chicken and napkin cases use the
            // same pair.
            case EncouragingCondition.eMoreThan1Crab:
                dataToDisplay.Add("wait_time", delayTime);
                    if (RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER != AudioClips.VO_WELLDONE)
                    {
                        dataToDisplay.Add("text",
                            RYLocalizationManager.SharedInstance().getLocalizedString("multiple_crabs"));
                        dataToDisplay.Add("audio_clip", AudioClips.VO_WELLDONE);
                        RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER = AudioClips.VO_WELLDONE;
                    }
                    else
                    {
                        dataToDisplay.Add("text",
                            RYLocalizationManager.SharedInstance().getLocalizedString("multiple_crabs_alternate"));
                        dataToDisplay.Add("audio_clip", AudioClips.VO_NICEMOVE);
                        RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER = AudioClips.VO_NICEMOVE;
                    }

                    StartCoroutine(displayTextAfterDelay(dataToDisplay));
                    break;
                
            // Primary clip VO_FANTASTIC, fallback VO_WELLDONE; the yummies, multiple-goals and
            // consecutive-collection cases use the same pair.
            case EncouragingCondition.eMoreThan1BlockerWithBooster:
                dataToDisplay.Add("wait_time", delayTime);
                    if (RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER != AudioClips.VO_FANTASTIC)
                    {
                        dataToDisplay.Add("text",
                            RYLocalizationManager.SharedInstance()
                                .getLocalizedString("multiple_blocker_with_booster"));
                        dataToDisplay.Add("audio_clip", AudioClips.VO_FANTASTIC);
                        RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER = AudioClips.VO_FANTASTIC;
                    }
                    else
                    {
                        dataToDisplay.Add("text",
                            RYLocalizationManager.SharedInstance()
                                .getLocalizedString("multiple_blocker_with_booster_alternate"));
                        dataToDisplay.Add("audio_clip", AudioClips.VO_WELLDONE);
                        RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER = AudioClips.VO_WELLDONE;
                    }

                    StartCoroutine(displayTextAfterDelay(dataToDisplay));
                    break;
                
            case EncouragingCondition.eMoreThan1Chicken:
                dataToDisplay.Add("wait_time", delayTime);
                    if (RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER != AudioClips.VO_WELLDONE)
                    {
                        dataToDisplay.Add("text",
                            RYLocalizationManager.SharedInstance().getLocalizedString("multiple_chick"));
                        dataToDisplay.Add("audio_clip", AudioClips.VO_WELLDONE);
                        RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER = AudioClips.VO_WELLDONE;
                    }
                    else
                    {
                        dataToDisplay.Add("text",
                            RYLocalizationManager.SharedInstance().getLocalizedString("multiple_chick_alternate"));
                        dataToDisplay.Add("audio_clip", AudioClips.VO_NICEMOVE);
                        RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER = AudioClips.VO_NICEMOVE;
                    }

                    StartCoroutine(displayTextAfterDelay(dataToDisplay));
                    break;
                
            case EncouragingCondition.eBoosterMoreThan1Chick:
                dataToDisplay.Add("wait_time", delayTime);
                    if (RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER != AudioClips.VO_NICEMOVE)
                    {
                        dataToDisplay.Add("text",
                            RYLocalizationManager.SharedInstance().getLocalizedString("multiple_chick_with_booster"));
                        dataToDisplay.Add("audio_clip", AudioClips.VO_NICEMOVE);
                        RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER = AudioClips.VO_NICEMOVE;
                    }
                    else
                    {
                        dataToDisplay.Add("text",
                            RYLocalizationManager.SharedInstance()
                                .getLocalizedString("multiple_chick_with_booster_alternate"));
                        dataToDisplay.Add("audio_clip", AudioClips.VO_WELLDONE);
                        RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER = AudioClips.VO_WELLDONE;
                    }

                    StartCoroutine(displayTextAfterDelay(dataToDisplay));
                    break;
                
            // Primary clip VO_YUMMILICIOUS, fallback VO_NICEMOVE. It shares its primary clip with
            // the dish case, so either one can push the other to its fallback.
            case EncouragingCondition.eMoreThan1ChefBoosters:
                dataToDisplay.Add("wait_time", delayTime);
                    if (RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER != AudioClips.VO_YUMMILICIOUS)
                    {
                        dataToDisplay.Add("text",
                            RYLocalizationManager.SharedInstance().getLocalizedString("multiple_chef_boosters"));
                        dataToDisplay.Add("audio_clip", AudioClips.VO_YUMMILICIOUS);
                        RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER = AudioClips.VO_YUMMILICIOUS;
                    }
                    else
                    {
                        dataToDisplay.Add("text",
                            RYLocalizationManager.SharedInstance()
                                .getLocalizedString("multiple_chef_boosters_alternate"));
                        dataToDisplay.Add("audio_clip", AudioClips.VO_NICEMOVE);
                        RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER = AudioClips.VO_NICEMOVE;
                    }

                    StartCoroutine(displayTextAfterDelay(dataToDisplay));
                    break;
                
            case EncouragingCondition.eMoreThan1Yummies:
                dataToDisplay.Add("wait_time", delayTime);
                    if (RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER != AudioClips.VO_FANTASTIC)
                    {
                        dataToDisplay.Add("text",
                            RYLocalizationManager.SharedInstance().getLocalizedString("multiple_collectibles"));
                        dataToDisplay.Add("audio_clip", AudioClips.VO_FANTASTIC);
                        RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER = AudioClips.VO_FANTASTIC;
                    }
                    else
                    {
                        dataToDisplay.Add("text",
                            RYLocalizationManager.SharedInstance()
                                .getLocalizedString("multiple_collectibles_alternate"));
                        dataToDisplay.Add("audio_clip", AudioClips.VO_WELLDONE);
                        RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER = AudioClips.VO_WELLDONE;
                    }

                    StartCoroutine(displayTextAfterDelay(dataToDisplay));
                    break;
                
            case EncouragingCondition.eMultipleGoalsInOneMove:
                dataToDisplay.Add("wait_time", delayTime);
                    if (RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER != AudioClips.VO_FANTASTIC)
                    {
                        dataToDisplay.Add("text",
                            RYLocalizationManager.SharedInstance().getLocalizedString("multiple_goals"));
                        dataToDisplay.Add("audio_clip", AudioClips.VO_FANTASTIC);
                        RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER = AudioClips.VO_FANTASTIC;
                    }
                    else
                    {
                        dataToDisplay.Add("text",
                            RYLocalizationManager.SharedInstance().getLocalizedString("multiple_goals_alternate"));
                        dataToDisplay.Add("audio_clip", AudioClips.VO_WELLDONE);
                        RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER = AudioClips.VO_WELLDONE;
                    }

                    StartCoroutine(displayTextAfterDelay(dataToDisplay));
                    break;
                
            case EncouragingCondition.eMoreThan5Napkin:
                dataToDisplay.Add("wait_time", delayTime);
                    if (RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER != AudioClips.VO_WELLDONE)
                    {
                        dataToDisplay.Add("text",
                            RYLocalizationManager.SharedInstance().getLocalizedString("napkin_3_plus"));
                        dataToDisplay.Add("audio_clip", AudioClips.VO_WELLDONE);
                        RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER = AudioClips.VO_WELLDONE;
                    }
                    else
                    {
                        dataToDisplay.Add("text",
                            RYLocalizationManager.SharedInstance().getLocalizedString("napkin_3_plus_alternate"));
                        dataToDisplay.Add("audio_clip", AudioClips.VO_NICEMOVE);
                        RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER = AudioClips.VO_NICEMOVE;
                    }

                    StartCoroutine(displayTextAfterDelay(dataToDisplay));
                    break;
                
            case EncouragingCondition.eConsecutive2Collection:
                dataToDisplay.Add("wait_time", delayTime);
                    if (RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER != AudioClips.VO_FANTASTIC)
                    {
                        dataToDisplay.Add("text",
                            RYLocalizationManager.SharedInstance().getLocalizedString("consecutive_2_collection"));
                        dataToDisplay.Add("audio_clip", AudioClips.VO_FANTASTIC);
                        RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER = AudioClips.VO_FANTASTIC;
                    }
                    else
                    {
                        dataToDisplay.Add("text",
                            RYLocalizationManager.SharedInstance()
                                .getLocalizedString("consecutive_2_collection_alternate"));
                        dataToDisplay.Add("audio_clip", AudioClips.VO_WELLDONE);
                        RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER = AudioClips.VO_WELLDONE;
                    }

                    StartCoroutine(displayTextAfterDelay(dataToDisplay));
                    break;
                
            // Primary clip VO_NICEMOVE, fallback VO_WELLDONE.
            case EncouragingCondition.eMoreThan1HiddenObject:
                dataToDisplay.Add("wait_time", delayTime);
                    if (RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER != AudioClips.VO_NICEMOVE)
                    {
                        dataToDisplay.Add("text",
                            RYLocalizationManager.SharedInstance().getLocalizedString("hidden_objects_2_plus"));
                        dataToDisplay.Add("audio_clip", AudioClips.VO_NICEMOVE);
                        RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER = AudioClips.VO_NICEMOVE;
                    }
                    else
                    {
                        dataToDisplay.Add("text",
                            RYLocalizationManager.SharedInstance()
                                .getLocalizedString("hidden_objects_2_plus_alternate"));
                        dataToDisplay.Add("audio_clip", AudioClips.VO_WELLDONE);
                        RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER = AudioClips.VO_WELLDONE;
                    }

                    StartCoroutine(displayTextAfterDelay(dataToDisplay));
                    break;
        }

        if(encouragePlayerCondition == EncouragingCondition.eConsecutive2Collection)
        {
            int currentMatchLength = RYGamePlayer.SharedInstance().CURRENT_MATCH_LENGTH;
            List<int> comboSet = RYConfigManager.SharedInstance().comboMultiplierLengths();
        }
        
        // Clearing the move specific encouragement related data once done.
        RYGamePlayer.SharedInstance().clearThisMovesEncouragementRelatedData();
        // Clearing the non relevant from booster usage ones
        RYGamePlayer.SharedInstance().clearThisMovesBoosterUsedRelatedData();

        return 0f;
    }

    /// <summary>
    /// Coroutine run after every fall. If an item sits in the last row, it collects it, saves the
    /// state and calls preTileFallCalculations. Otherwise it ends the move: it shows encouragement,
    /// clears the running and falling flags, and when no match exists it reshuffles or respawns the
    /// board; when a match exists it calls postCellFallActions.
    /// </summary>
    IEnumerator afterCellFallActions()
    {
        // Read first and used below to keep the no-match handling off the tutorial level during
        // its first two moves.
        int tutFungusLevel = RYTutorialDetailsManager.SharedInstance().GetLevelNumberForTutorial(UserInterfaceStates.GameScene, 350);
        resetAllCellsPositions();
        
        if (isAnyItemIsInLastRow())
        {
            // We need to provide some delay for portal task to complete the animation
            if (RYGridConfigManger.Instance().IsPortalCellsAvailable())
            {
                yield return RYConstants.kPointFiveSeconds;
            }
            
            // The order matters: items are collected first, then the new state is saved, and then
            // the fall calculations run on that state.
            collectItemsInLastRow();

            saveIntialCellState();

            preTileFallCalculations();
        }
        else
        {
            // This wait time is to consider the situations/different conditions required to show proper encouragement for player after making a move.
            float waitTime = displayEncouragementText();
           
            // waitTime comes from displayEncouragementText, which returns 0, so this adds no delay
            // of its own.
            yield return new WaitForSeconds(waitTime);

            // These flags mark the grid animation and move effects as finished before the match
            // check. The check below may still start a shuffle or a respawn.
            GameSceneManager.SharedInstance().RUNNING_GRID_ANIMATION = false;
            m_allMoveEffectsCompleted = true;

            hideOverlay();

            animateBoosterUsageHint();

            RYGamePlayer.SharedInstance().m_itemsFalling = false;

            // With no match left, the board is reshuffled when isMatchPossibleByShufflingBoard
            // returns an ingredient type; otherwise a new set of cells is spawned. On the tutorial
            // level with two moves or fewer this is skipped and the normal path below runs.
            if (!isMatchAvailable())
            {
                if (RYGamePlayer.SharedInstance().CURRENT_LEVEL != tutFungusLevel ||
                    RYGamePlayer.SharedInstance().TOTAL_MOVES_MADE > 2)
                {
                    Remy.IngredientsType matchIndex = isMatchPossibleByShufflingBoard();
                    if (matchIndex != Remy.IngredientsType.NONE)
                    {
                        StartCoroutine(shuffleTheGrid(matchIndex));
                        // Waits until m_boardShuffling becomes true. Unlike the respawn branch,
                        // m_isCellsFalling is left as it is here.
                        yield return new WaitUntil(() =>
                        {
                            bool ChangeCondition = true;
                            return m_boardShuffling == ChangeCondition;
                        });
                    }
                    else
                    {
                        StartCoroutine(newSetOfCellSpawnAnimation());
                        m_isCellsFalling = false;
                    }

                    // yield break skips postCellFallActions for both the shuffle and the respawn
                    // branch.
                    yield break;
                }
            }

            // Normal end of a move: postCellFallActions runs, and then m_isCellsFalling is
            // cleared.
            postCellFallActions();
            m_isCellsFalling = false;
        }
    }

    /// <summary>
    /// Counts cells of type eIngredient over the whole grid, whether or not they are moving, and
    /// returns 0 when there are none.
    /// </summary>
    int noOfIngredientsToFall()
    {
        int count = 0;
        for (int i = 0; i < m_GridRowCount; i++)
        {
            for (int j = 0; j < m_GridColumnCount; j++)
            {
                if (m_cells[i, j].CELL_TYPE == CellTypes.eIngredient)
                {
                    count++;
                }
            }
        }

        return count;
    }
    #endregion

}
