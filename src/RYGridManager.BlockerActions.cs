/*
 * Runs the grid's turn-by-turn blocker behaviours: jumping bunnies, honey jars and honey cells,
 * chocolate monsters, jumping chocolate monsters and fungus spread, plus bottom-row checks for
 * items and honey and the match-chain sound. The actions form a fall-through chain. HoneyAction
 * hands over to chocolateMonsterAction when it has nothing to do, that one hands over to
 * JumpingMonsterAction, and that one starts moveCellEaters. Whichever step acts ends the chain by
 * running preTileFallCalculations, either directly, after waiting for animations, or after its
 * callbacks. Movebunny, the three actions in that chain and spawnFungus each check a one-shot flag
 * and clear it on entry, so they act once until something sets the flag again. All of them read
 * and rewrite the shared m_cells grid, indexed [row, column], with larger row numbers further
 * down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
using Devdog.General;
using Remy;
public partial class RYGridManager : MonoBehaviour
{
    /// <summary>
    /// Coroutine that moves every jumping bunny whose countdown has expired or whose strength is
    /// spent onto a target cell chosen by GetCellsForBunny. The bunny's blocker, strength and move
    /// data go to the target, and the source cell is cleared. If the flag is off, no bunny is due
    /// or no targets come back, it starts preTrackMove instead, so the turn always continues down
    /// one of the two paths.
    /// </summary>
    IEnumerator Movebunny()
   {
        if (mCanBunnyMove)
        {
            // Clearing the flag first means a second call in the same turn skips the bunnies and
            // goes straight to preTrackMove.
            mCanBunnyMove = false;
            List<RYCell> bunnyCells = new List<RYCell>();
            List<RYCell> nextBunnyCells = new List<RYCell>();
            List<object> bunnyMoveData = new List<object>();
            // The scan runs top to bottom and left to right, and that order fixes the index of
            // each bunny in bunnyCells, which the target list must match.
            for (int i = 0; i < m_GridRowCount; i++)
            {
                for (int j = 0; j < m_GridColumnCount; j++)
                {
                    if (m_cells[i, j].CELL_BLOCKER == Remy.IngredientBlockers.eJumpingBunny)
                    {
                        // Every bunny counts down on every call, not only the ones that move. For
                        // example, a bunny with BunnyMoves 3 goes 2, 1, 0 and jumps on the third
                        // call.
                        m_cells[i, j].BunnyMoves -= 1;
                        if (m_cells[i, j].BunnyMoves <= 0 || m_cells[i, j].BLOCKER_STRENGTH <= 0)
                        {
                            bunnyCells.Add(m_cells[i, j]);
                        }
                    }
                }
            }
            if (bunnyCells.Count > 0)
            {
                List<RYCell> cellTojump = null;
                // The loop below reads cellTojump[count] for each bunny, so the returned list must
                // hold at least one target per bunny, in the same order as bunnyCells.
                cellTojump = this.GetCellsForBunny(bunnyCells, bunnyCells.Count);
                if(cellTojump != null)
                {
                    for (int count = 0; count < bunnyCells.Count; count++)
                    {
                        // Each bunny is paired with its target as a two-element list of source
                        // then destination. The cells are only rewritten once the last pair has
                        // been collected, so every target is known before any cell changes.
                        List<RYCell> cellBunny = new List<RYCell>();
                        nextBunnyCells.Add(cellTojump[count]);
                        cellBunny.Add(bunnyCells[count]);
                        cellBunny.Add(nextBunnyCells[count]);
                        bunnyMoveData.Add((object)cellBunny);
                        // This branch runs on the last bunny only. It applies all gathered moves
                        // at once and then ends the bunny step for this turn.
                        if (count == bunnyCells.Count - 1)
                        {
                            if (bunnyMoveData.Count > 0)
                            {
                                for (int i = 0; i < bunnyMoveData.Count; i++)
                                {
                                    List<RYCell> cellCouple = new List<RYCell>();
                                    cellCouple = (List<RYCell>)bunnyMoveData[i];
                                    RYCell preCell = cellCouple[0];
                                    RYCell currentCell = cellCouple[1];

                                    // The source cell is still read below for its initial
                                    // strength, remaining moves and blocker, so its data must be
                                    // copied before it is reset.
                                    preCell.SetBlockerScale(false);
                                    currentCell.SetInitialBlockerStrengthForBunny(preCell.InitialBunnyStrength);

                                    // A bunny that jumped because its countdown ran out starts a
                                    // fresh countdown at its initial value, for example (3, 3).
                                    // One that jumped because its strength was spent keeps its
                                    // remaining moves.
                                    if (preCell.BunnyMoves <= 0)
                                        currentCell.UpdateBunnyData(preCell.InitialBunnyMoves, preCell.InitialBunnyMoves);
                                    else
                                        currentCell.UpdateBunnyData(preCell.InitialBunnyMoves, preCell.BunnyMoves);

                                    // A bunny whose strength is spent arrives at its initial
                                    // strength, and its spin model starts at zero scale while
                                    // active. Otherwise it keeps its current strength and model
                                    // scale.
                                    if (preCell.BLOCKER_STRENGTH <= 0)
                                    {
                                        currentCell.changeCellTypeTo(currentCell.CELL_INDEX, preCell.CELL_BLOCKER, preCell.InitialBunnyStrength, currentCell.CELL_BOOSTER_DATA);
                                        currentCell.m_cellSpinModel.transform.localScale = Vector3.zero;
                                        currentCell.m_cellSpinModel.gameObject.SetActive(true);
                                    }
                                    else
                                    {
                                        currentCell.changeCellTypeTo(currentCell.CELL_INDEX, preCell.CELL_BLOCKER, preCell.BLOCKER_STRENGTH, currentCell.CELL_BOOSTER_DATA);
                                        currentCell.m_cellSpinModel.gameObject.SetActive(true);
                                    }
                                    // Clearing the source to no blocker with strength 0 keeps its
                                    // booster data, so anything the bunny sat on is preserved.
                                    preCell.changeCellTypeTo(preCell.CELL_INDEX, Remy.IngredientBlockers.eNone, 0, preCell.CELL_BOOSTER_DATA);
                                    preCell.m_cellSpinModel.transform.localScale = Vector3.one;
                                    preCell.UpdateBunnyData(0, 0);
                                    currentCell.updateCellDisplay(true);
                                    preCell.gameObject.SetActive(true);
                                    preCell.updateCellDisplay(true);
                                    preCell.m_cellSpinModel.transform.localScale = Vector3.one;

                                    // RespawnCarrot runs as its own coroutine on the target cell,
                                    // so this loop does not wait for it.
                                    StartCoroutine(currentCell.RespawnCarrot());

                                }
                                // The cell state is saved once, after every bunny has been moved.
                                saveIntialCellState();
                            }
                            // One frame passes before postCellFallComplete is set and the fall
                            // calculations start, so the display updates above are applied first.
                            yield return null;

                            postCellFallComplete = true;
                            preTileFallCalculations();
                        }
                    }
                }
                else
                {
                    StartCoroutine(preTrackMove());
                }
            }
            else
            {
                StartCoroutine(preTrackMove());
            }
        }
        else
        {
            StartCoroutine(preTrackMove());
        }
    }
    /// <summary>
    /// Makes every chocolate monster that has chocolate to eat take its eating action, then runs
    /// the fall calculations once all of them report back. If no monster can eat, control passes to
    /// JumpingMonsterAction.
    /// </summary>
    void chocolateMonsterAction()
    {
        if (m_CanMoveChocolateMonster)
        {
            m_CanMoveChocolateMonster = false;
            List<RYCell> cellEaters = new List<RYCell>();
            // The first pass gathers monsters that are about to die, so they come first in the
            // list. The second pass adds the remaining eaters. Both passes scan from the
            // bottom-right corner up to the top-left.
            for (int i = m_GridRowCount - 1; i >= 0; i--)
            {
                for (int j = m_GridColumnCount - 1; j >= 0; j--)
                {
                    if (m_cells[i, j].CELL_BLOCKER == Remy.IngredientBlockers.eChocolateMonster && m_cells[i, j].chocolateAvailableToEat() && m_cells[i, j].IsChocolateMonsterAboutToDie())
                    {
                        cellEaters.Add(m_cells[i, j]);
                    }
                }
            }
            for (int i = m_GridRowCount - 1; i >= 0; i--)
            {
                for (int j = m_GridColumnCount - 1; j >= 0; j--)
                {
                    // The Contains check stops a monster already added in the first pass from
                    // being listed and made to eat twice.
                    if (m_cells[i, j].CELL_BLOCKER == Remy.IngredientBlockers.eChocolateMonster && m_cells[i, j].chocolateAvailableToEat() && !cellEaters.Contains(m_cells[i, j]))
                    {
                        cellEaters.Add(m_cells[i, j]);
                    }
                }
            }
            bool chocolateCount = false;
            for (int i = 0; i < cellEaters.Count; i++)
            {
                chocolateCount = cellEaters[i].chocolateAvailableToEat();
                if (chocolateCount)
                {
                    break;
                }
            }
            bool monsterCount = false;
            for (int i = 0; i < cellEaters.Count; i++)
            {
                monsterCount = cellEaters[i].IsChocolateMonsterAboutToDie();
                if (monsterCount)
                {
                    break;
                }
            }
            float waitTime = 0f;
            if (cellEaters.Count > 0)
            {
                // total_count is captured by every callback and shared between them. Each finished
                // eat adds one, and the callback that brings it to cellEaters.Count starts
                // waitAndFall. For example, with three eaters the third callback starts the fall,
                // provided each callback fires once.
                int total_count = 0;
                for (int cell = 0; cell < cellEaters.Count; cell++)
                {
                    if (cell == cellEaters.Count - 1)
                    {
                        cellEaters[cell].eatMonsterEatChocolate((val) =>
                        {
                            total_count += 1;
                            if (total_count >= cellEaters.Count)
                            {
                                StartCoroutine(waitAndFall(waitTime));
                            }
                        });
                    }
                    else
                    {
                        cellEaters[cell].eatMonsterEatChocolate((val) =>
                        {
                            total_count += 1;
                            if (total_count >= cellEaters.Count)
                            {
                                StartCoroutine(waitAndFall(waitTime));
                            }
                        });
                    }
                }
            }
            else
            {
                JumpingMonsterAction();
            }
        }
    }
    /// <summary>
    /// Advances honey for the turn. It finds every honey cell and honey jar and asks
    /// GetCellForHoney which cells should become honey and at what strength. It applies those
    /// changes with SetHoney, then waits for all cell animations before running the fall
    /// calculations. When the flag is off or the board has no honey jar, it moves on to
    /// chocolateMonsterAction.
    /// </summary>
    void HoneyAction()
    {
        if (mCanHoneyMove)
        {
            mCanHoneyMove = false;
            List<RYCell> cellInHoney = new List<RYCell>(),
                honeyToReduce = new List<RYCell>();
            List<RYCell> changeTo = new List<RYCell>();
            List<int> blockerStrength = new List<int>();
            for (int i = 0; i < m_GridRowCount; i++)
            {
                for (int j = 0; j < m_GridColumnCount; j++)
                {
                    if (m_cells[i, j].CELL_BLOCKER == Remy.IngredientBlockers.eHoney)
                    {
                        cellInHoney.Add(m_cells[i, j]);
                    }
                    if (m_cells[i, j].CELL_BLOCKER == Remy.IngredientBlockers.eHoneyJar)
                    {
                        honeyToReduce.Add(m_cells[i, j]);
                        // Each jar is marked with CAN_AFFECT_HONEY_JAR during the scan, before
                        // GetCellForHoney reads the jars.
                        m_cells[i, j].CAN_AFFECT_HONEY_JAR = true;

                    }
                }
            }
            if (honeyToReduce.Count > 0)
            {
                if (cellInHoney.Count >= 0)
                {
                    // The callback runs inside GetCellForHoney just before it returns, so
                    // blockerStrength is filled before the loop below uses it. Both lists share
                    // indices. A null cell means that slot produces no honey, and its strength is
                    // -1.
                    changeTo = GetCellForHoney(cellInHoney, honeyToReduce, (List<int> b) =>
                    {
                        blockerStrength = b;
                    });
                    for (int i = 0; i < changeTo.Count; i++)
                    {

                        if (changeTo[i] != null)
                        {
                            SetHoney(changeTo[i].X, changeTo[i].Y, blockerStrength[i], null);
                        }
                    }
                    StartCoroutine(WaitAndMakeCalculation());
                }

            }
            else
                chocolateMonsterAction();
        }
        else
            chocolateMonsterAction();
    }

    /// <summary>
    /// Polls once per frame until allCellsAnimationCompleted returns true, then starts the fall
    /// calculations, so the grid does not fall while honey animations are still running.
    /// </summary>
    IEnumerator WaitAndMakeCalculation()
    {
        yield return new WaitUntil(() =>
        {
            bool booleanValue = true;

            return (allCellsAnimationCompleted() == booleanValue) ? true : false;
        });
        preTileFallCalculations();

    }

    /// <summary>
    /// Decides where honey appears or moves this turn. It returns the target cells and passes a
    /// parallel list of strengths to the callback, adding a null cell with strength -1 wherever
    /// nothing happens so the indices stay aligned. It picks one of three cases by comparing the
    /// number of honey cells with the number of jars: no honey anywhere, fewer honey cells than
    /// jars, or equal counts.
    /// </summary>
    List<RYCell> GetCellForHoney(List<RYCell> inCell, List<RYCell> inHoneyJar, Action<List<int>> inCallBack)
    {

        List<RYCell> listCellInHoney = inHoneyJar;
        List<RYCell> cellInHoney = new List<RYCell>();
        List<int> updatedHoneyStrengths = new List<int>();
        bool isHoneyAvaible = false;

        // With no honey on the board, each jar may pour into the cell directly below it. This
        // reads row X + 1 without a bounds check, so each jar must have a row beneath it.
        if (inCell.Count == 0)// for all honey in honeyjar
        {
            for (int i = 0; i < listCellInHoney.Count; i++)
            {
                RYCell thisCell = listCellInHoney[i];
                // A jar at strength 1 pours its initial amount below when that cell is normal and
                // the jar is not marked as reduced. A jar at any other strength pours only once it
                // has drained to 0 or below, and is then refilled to INITIAL_HONEY_DATA first.
                if (thisCell.BLOCKER_STRENGTH == 1)
                {
                    if (m_cells[thisCell.X + 1, thisCell.Y].CELL_TYPE == Remy.CellTypes.eNormal && thisCell.CAN_HONEYJAR_STRENGTH_REDUCED == false)
                    {
                        updatedHoneyStrengths.Add(thisCell.InitialHoneyData);
                        cellInHoney.Add(m_cells[thisCell.X + 1, thisCell.Y]);
                    }
                    else
                    {
                        cellInHoney.Add(null);
                        updatedHoneyStrengths.Add(-1);
                    }

                }
                else if (m_cells[thisCell.X + 1, thisCell.Y].CELL_TYPE == Remy.CellTypes.eNormal && thisCell.CAN_HONEYJAR_STRENGTH_REDUCED == false)
                {
                    if (thisCell.BLOCKER_STRENGTH <= 0)
                    {
                        thisCell.SetBlockerStrengthForhoneyJar(thisCell.INITIAL_HONEY_DATA);
                        updatedHoneyStrengths.Add(thisCell.InitialHoneyData);
                        cellInHoney.Add(m_cells[thisCell.X + 1, thisCell.Y]);
                    }
                    else
                    {
                        cellInHoney.Add(null);
                        updatedHoneyStrengths.Add(-1);
                    }
                }
                else
                {
                    cellInHoney.Add(null);
                    updatedHoneyStrengths.Add(-1);
                }

            }
        }
        else if (inCell.Count != listCellInHoney.Count)// for all honey in honeycomb
        {
            isHoneyAvaible = false;
            for (int i = 0; i < listCellInHoney.Count; i++)
            {
                for (int j = listCellInHoney[i].X + 1; j < m_GridRowCount; j++)
                {
                    if (m_cells[j, listCellInHoney[i].Y].CELL_BLOCKER == Remy.IngredientBlockers.eHoney)
                    {
                        isHoneyAvaible = true;
                        // isItemIsInLastRow also opens the honey jar lids in this column when it
                        // returns true for a honey cell. Honey that has reached the bottom is
                        // collected back to its jar.
                        if (isItemIsInLastRow(j, listCellInHoney[i].Y))
                        {
                            StartCoroutine(m_cells[j, listCellInHoney[i].Y].CollectHoney(listCellInHoney[i].X, listCellInHoney[i].Y, listCellInHoney[i].InitialHoneyData));
                            // After collection, a jar at strength 1 pours nothing. A jar at
                            // strength 0 refills and pours below, but only when that cell is
                            // normal, the jar is not marked as reduced and no stick sits between
                            // them.
                            if (listCellInHoney[i].BLOCKER_STRENGTH == 1)
                            {
                                cellInHoney.Add(null);
                                updatedHoneyStrengths.Add(-1);
                            }
                            else if (m_cells[listCellInHoney[i].X + 1, listCellInHoney[i].Y].CELL_TYPE == Remy.CellTypes.eNormal && listCellInHoney[i].CAN_HONEYJAR_STRENGTH_REDUCED == false && getInBetweenStick(listCellInHoney[i], m_cells[listCellInHoney[i].X + 1, listCellInHoney[i].Y]) == null)
                            {
                                if (listCellInHoney[i].BLOCKER_STRENGTH == 0)
                                {
                                    listCellInHoney[i].SetBlockerStrengthForhoneyJar(listCellInHoney[i].INITIAL_HONEY_DATA);
                                    updatedHoneyStrengths.Add(listCellInHoney[i].InitialHoneyData);
                                    cellInHoney.Add(m_cells[listCellInHoney[i].X + 1, listCellInHoney[i].Y]);
                                }
                                else
                                {
                                    cellInHoney.Add(null);
                                    updatedHoneyStrengths.Add(-1);
                                }
                            }
                            else
                            {
                                cellInHoney.Add(null);
                                updatedHoneyStrengths.Add(-1);
                            }

                        }
                        else
                        {
                            // Honey not yet at the bottom moves down one row when the next cell is
                            // normal and the jar is not marked as reduced. The move also requires
                            // that there is no stick between the two cells or that the stick's
                            // strength is 0 or less. The honey keeps its strength, and its old
                            // cell is reset.
                            if (m_cells[j + 1, listCellInHoney[i].Y].CELL_TYPE == Remy.CellTypes.eNormal && listCellInHoney[i].CAN_HONEYJAR_STRENGTH_REDUCED == false)
                            {
                                if ((getInBetweenStick(m_cells[j, listCellInHoney[i].Y], m_cells[j + 1, listCellInHoney[i].Y]) == null || getInBetweenStick(m_cells[j, listCellInHoney[i].Y], m_cells[j + 1, listCellInHoney[i].Y]).STRENGTH <= 0))
                                {
                                    RYCell honeycomb = m_cells[j, listCellInHoney[i].Y];
                                    updatedHoneyStrengths.Add(honeycomb.BLOCKER_STRENGTH);
                                    this.ResetHoney(honeycomb.X, honeycomb.Y);
                                    cellInHoney.Add(m_cells[honeycomb.X + 1, honeycomb.Y]);
                                }
                                else
                                {
                                    cellInHoney.Add(null);
                                    updatedHoneyStrengths.Add(-1);
                                }
                            }
                            else
                            {
                                cellInHoney.Add(null);
                                updatedHoneyStrengths.Add(-1);
                            }
                        }

                    }

                }

                // The jar's column held no honey, so the jar acts on its own. A jar whose
                // INITIAL_HONEY_DATA is -1 pours whenever the cell below is normal, the jar is not
                // marked as reduced and no stick exists between them. Here even a broken stick
                // blocks the pour.
                if (isHoneyAvaible == false)
                {
                    RYCell honeyJar = listCellInHoney[i];
                    if (honeyJar.INITIAL_HONEY_DATA == -1)
                    {

                        if (m_cells[honeyJar.X + 1, honeyJar.Y].CELL_TYPE == Remy.CellTypes.eNormal && honeyJar.CAN_HONEYJAR_STRENGTH_REDUCED == false &&
                            getInBetweenStick(honeyJar, m_cells[honeyJar.X + 1, honeyJar.Y]) == null)
                        {
                            updatedHoneyStrengths.Add(honeyJar.InitialHoneyData);
                            cellInHoney.Add(m_cells[honeyJar.X + 1, honeyJar.Y]);
                        }
                        else
                        {
                            cellInHoney.Add(null);
                            updatedHoneyStrengths.Add(-1);
                        }
                    }
                    else
                    {
                        // Any other jar pours only after draining to 0 or below. It then refills
                        // to its initial amount, provided the cell below is normal and any stick
                        // between them has strength 0 or less.
                        if (m_cells[honeyJar.X + 1, honeyJar.Y].CELL_TYPE == Remy.CellTypes.eNormal && honeyJar.CAN_HONEYJAR_STRENGTH_REDUCED == false &&
                            honeyJar.BLOCKER_STRENGTH <= 0)
                        {
                            if ((getInBetweenStick(honeyJar, m_cells[honeyJar.X + 1, honeyJar.Y]) == null || getInBetweenStick(honeyJar, m_cells[honeyJar.X + 1, honeyJar.Y]).STRENGTH <= 0))
                            {
                                honeyJar.SetBlockerStrengthForhoneyJar(honeyJar.INITIAL_HONEY_DATA);
                                updatedHoneyStrengths.Add(honeyJar.InitialHoneyData);
                                cellInHoney.Add(m_cells[honeyJar.X + 1, honeyJar.Y]);
                            }
                            else
                            {
                                cellInHoney.Add(null);
                                updatedHoneyStrengths.Add(-1);
                            }
                        }
                        else
                        {
                            cellInHoney.Add(null);
                            updatedHoneyStrengths.Add(-1);
                        }
                    }

                }
                // The flag is reset for each jar so one jar's honey does not make the next jar
                // skip its own pour.
                isHoneyAvaible = false;

            }
        }
        else
        {
            // Honey cells and jars are equal in number. Each honey cell is handled once: it is
            // collected if it has reached the bottom, and otherwise it moves down one row.
            for (int i = 0; i < inCell.Count; i++)
            {
                RYCell cell = inCell[i];
                RYCell honeyJar = null;
                if (isItemIsInLastRow(cell.X, cell.Y))
                {
                    // The jar used is the last one in the list that shares the honey cell's
                    // column. The code then reads that jar, so a honey cell at the bottom must
                    // have a jar in its column.
                    for (int j = 0; j < listCellInHoney.Count; j++)
                    {
                        if (cell.Y == listCellInHoney[j].Y)
                        {
                            honeyJar = listCellInHoney[j];
                        }
                    }

                    if (honeyJar.BLOCKER_STRENGTH == 1)
                    {
                        StartCoroutine(cell.CollectHoney(honeyJar.X, honeyJar.Y, honeyJar.InitialHoneyData));
                        cellInHoney.Add(null);
                        updatedHoneyStrengths.Add(-1);
                    }
                    else if (m_cells[honeyJar.X + 1, honeyJar.Y].CELL_TYPE == Remy.CellTypes.eNormal &&
                                honeyJar.CAN_HONEYJAR_STRENGTH_REDUCED == false)
                    {
                        StartCoroutine(cell.CollectHoney(honeyJar.X, honeyJar.Y, honeyJar.InitialHoneyData));
                        if (honeyJar.BLOCKER_STRENGTH == 0)
                        {
                            // The refill uses the honey cell's INITIAL_HONEY_DATA, while the
                            // recorded strength comes from the jar's InitialHoneyData.
                            honeyJar.SetBlockerStrengthForhoneyJar(cell.INITIAL_HONEY_DATA);
                            updatedHoneyStrengths.Add(honeyJar.InitialHoneyData);
                            cellInHoney.Add(m_cells[honeyJar.X + 1, honeyJar.Y]);
                        }
                        else
                        {
                            cellInHoney.Add(null);
                            updatedHoneyStrengths.Add(-1);
                        }
                    }
                    else
                    {
                        cellInHoney.Add(null);
                        updatedHoneyStrengths.Add(-1);
                    }
                }
                else
                {
                    // When there is no row below, the cell produces nothing, which keeps the
                    // m_cells read below in range.
                    if (cell.X + 1 < m_GridRowCount)
                    {
                        if (m_cells[cell.X + 1, cell.Y].CELL_TYPE == Remy.CellTypes.eNormal)
                        {
                            // A missing stick, or one with strength 0 or less, lets honey through.
                            // The old cell is reset and the cell below takes the honey's current
                            // strength.
                            if ((getInBetweenStick(m_cells[cell.X, cell.Y], m_cells[cell.X + 1, cell.Y]) == null || getInBetweenStick(m_cells[cell.X, cell.Y], m_cells[cell.X + 1, cell.Y]).STRENGTH <= 0))
                            {
                                updatedHoneyStrengths.Add(cell.BLOCKER_STRENGTH);
                                this.ResetHoney(cell.X, cell.Y);
                                cellInHoney.Add(m_cells[cell.X + 1, cell.Y]);

                            }
                            else
                            {
                                cellInHoney.Add(null);
                                updatedHoneyStrengths.Add(-1);
                            }
                        }
                        else
                        {
                            cellInHoney.Add(null);
                            updatedHoneyStrengths.Add(-1);
                        }
                    }
                    else
                    {
                        cellInHoney.Add(null);
                        updatedHoneyStrengths.Add(-1);
                    }
                }
            }
        }
        inCallBack(updatedHoneyStrengths);
        return cellInHoney;
    }

    public bool SetHoneyJarAffectValue(int x, int y)
    {
        bool boolean = false;
        for (int i = 0; i < m_GridRowCount; i++)
        {
            if (m_cells[i, y].CELL_BLOCKER == Remy.IngredientBlockers.eHoneyJar)
            {
            }
        }
        return boolean;
    }
    /// <summary>
    /// Makes each active jumping chocolate monster jump and eat, then runs the fall calculations.
    /// If none can act, moveCellEaters runs instead.
    /// </summary>
    void JumpingMonsterAction()
    {
        if (m_CanChocolateMonsterJump)
        {
            m_CanChocolateMonsterJump = false;
            List<RYCell> jumpMonster = new List<RYCell>();
            for (int i = 0; i < m_GridRowCount; i++)
            {
                for (int j = 0; j < m_GridColumnCount; j++)
                {
                    // IsChocolateAvailableToJumpAndEat checks the whole grid, not the monster's
                    // surroundings. So on any one call, either every active jumping monster is
                    // listed or none is.
                    if (m_cells[i, j].CELL_BLOCKER == Remy.IngredientBlockers.eJumpingChocolateMonster && m_cells[i, j].IsMonsterActive() && IsChocolateAvailableToJumpAndEat())
                    {
                        jumpMonster.Add(m_cells[i, j]);
                    }
                }
            }
            float waitTime = 0f;
            if (jumpMonster.Count > 0)
            {
                for (int i = 0; i < jumpMonster.Count; i++)
                {
                    // Each callback tests the loop variable i, which it shares with the loop. The
                    // fall starts when that test finds i at or past the last index.
                    jumpMonster[i].JumpMonsterEatChocolate((val) =>
                    {
                        if (i >= jumpMonster.Count - 1)
                        {
                            StartCoroutine(waitAndFall(waitTime));
                        }
                    });
                }
            }
            else
            {
                StartCoroutine(moveCellEaters());
            }
        }
    }

    /// <summary>
    /// Plays the honey animation on every honey jar in column y, whatever its row.
    /// </summary>
    void OpenHoneyJatLid(int x, int y)
    {
        for (int i = 0; i < m_GridRowCount; i++)
        {
            if (m_cells[i, y].CELL_BLOCKER == Remy.IngredientBlockers.eHoneyJar)
            {
                m_cells[i, y].ChageHoneyAnimation();
            }
        }
    }

    /// <summary>
    /// Reports whether any candy cell on the grid is flagged as available to eat. A null grid gives
    /// false.
    /// </summary>
    bool IsChocolateAvailableToJumpAndEat()
    {
        bool isAvailable = false;
        if (m_cells != null)
        {
            for (int i = 0; i < m_GridRowCount; i++)
            {
                for (int j = 0; j < m_GridColumnCount; j++)
                {
                    if (m_cells[i, j].CELL_TYPE == Remy.CellTypes.eCandies && m_cells[i, j].CANDY_AVAILABLE_TO_EAT)
                    {
                        isAvailable = true;
                        // Setting both indices to their limits, together with the break, ends both
                        // loops at the first candy found.
                        i = m_GridRowCount;
                        j = m_GridColumnCount;
                        break;
                    }
                }
            }
        }

        return isAvailable;
    }
    /// <summary>
    /// Delays the fall calculations by waitTime seconds. The chocolate and jumping monster actions
    /// both pass 0.
    /// </summary>
    IEnumerator waitAndFall(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        preTileFallCalculations();
    }
    /// <summary>
    /// Collects every item that has reached the bottom of its column. It works from the bottom row
    /// upward and asks the player for a free collection position for each item.
    /// </summary>
    void collectItemsInLastRow()
    {
        int r = 0, count = 0;

        for (int i = m_GridRowCount - 1; i >= 0; i--)
        {
            for (int j = 0; j < m_GridColumnCount; j++)
            {
                if (m_cells[i, j].CELL_TYPE == Remy.CellTypes.eItem)
                {
                    if (isItemIsInLastRow(i, j))
                    {
                        count++;
                    }
                }

            }
        }
        for (int i = m_GridRowCount - 1; i >= 0; i--)
        {
            for (int j = 0; j < m_GridColumnCount; j++)
            {
                if (m_cells[i, j].CELL_TYPE == Remy.CellTypes.eItem)
                {
                    if (isItemIsInLastRow(i, j))
                    {
                        m_cells[i, j].collectItem(m_cells[i, j].CELL_INDEX, RYGamePlayer.SharedInstance().getAvailablePositionForCollection(), true);
                        r++;
                    }
                }
            }
        }

    }
    /// <summary>
    /// Decides whether an item or honey cell at [i, j] has reached the bottom of its column. That
    /// is true when no stick with strength above 0 sits under it, the cell is not a portal entry,
    /// and every cell beneath it in the column is invalid. For example, an item in row 5 of an
    /// 8-row grid, with rows 6 and 7 invalid, counts as at the bottom. Any other cell returns true.
    /// For honey, a true result also opens the lids of the honey jars in that column.
    /// </summary>
    public bool isItemIsInLastRow(int i, int j)
    {
        bool boolean = true;
        if (m_cells[i, j].CELL_TYPE == Remy.CellTypes.eItem)
        {
            RYStickUnit stickToCheck = getHorizontalStickOfCellAt(m_cells[i, j], Remy.Positions.eBottom);

            if (stickToCheck == null || stickToCheck.STRENGTH <= 0)
            {
                // A null m_portalCells means the level has no portals. A portal entry cell never
                // counts as the bottom.
                if (m_portalCells == null || (m_portalCells != null && m_portalCells[i, j].PORTAL_TYPE != Remy.CellPortalType.eEntry))
                {
                    for (int row = i + 1; row < m_GridRowCount; row++)
                    {
                        if ((m_cells[row, j].CELL_TYPE != Remy.CellTypes.eInvalid))
                        {
                            boolean = false;
                            // Setting row to the row count stops the scan at the first cell below
                            // that is not invalid.
                            row = m_GridRowCount;
                        }
                    }
                }
                else
                {
                    boolean = false;
                }
            }
            else
            {
                boolean = false;
            }
        }
        else if (m_cells[i, j].CELL_BLOCKER == Remy.IngredientBlockers.eHoney)
        {
            RYStickUnit stickToCheck = getHorizontalStickOfCellAt(m_cells[i, j], Remy.Positions.eBottom);
            if (stickToCheck == null || stickToCheck.STRENGTH <= 0)
            {
                if (m_portalCells == null || (m_portalCells != null && m_portalCells[i, j].PORTAL_TYPE != Remy.CellPortalType.eEntry))
                {
                    for (int row = i + 1; row < m_GridRowCount; row++)
                    {
                        if (m_cells[row, j].CELL_TYPE != Remy.CellTypes.eInvalid)
                        {
                            boolean = false;
                            row = m_GridRowCount;
                        }
                    }
                }
                else
                {
                    boolean = false;
                }
            }
            else
            {
                boolean = false;
            }
            if (boolean)
            {
                OpenHoneyJatLid(i, j);
            }
        }
        return boolean;
    }
    /// <summary>
    /// Returns false when the grid has no items. Otherwise it stops at the first item found at the
    /// bottom and returns true, or returns false if none of the items is at the bottom.
    /// </summary>
    bool isAnyItemIsInLastRow()
    {
        bool boolean = true;
        int count = 0;
        for (int i = 0; i < m_GridRowCount; i++)
        {
            for (int j = 0; j < m_GridColumnCount; j++)
            {
                if (m_cells[i, j].CELL_TYPE == Remy.CellTypes.eItem)
                {
                    count++;
                }
            }
        }
        if (count <= 0)
        {
            boolean = false;
        }
        else
        {
            for (int i = 0; i < m_GridRowCount; i++)
            {
                for (int j = 0; j < m_GridColumnCount; j++)
                {
                    if (m_cells[i, j].CELL_TYPE == Remy.CellTypes.eItem)
                    {
                        boolean = isItemIsInLastRow(i, j);
                        if (boolean)
                        {
                            j = m_GridColumnCount;
                            i = m_GridRowCount;
                        }
                    }
                }
            }
        }
        return boolean;
    }

    /// <summary>
    /// Lets other code re-arm or read the flag that Movebunny clears when it starts.
    /// </summary>
    public bool CAN_BUNNY_MOVE
    {
        set { mCanBunnyMove = value; }
        get { return mCanBunnyMove; }
    }

    /// <summary>
    /// Spreads fungus by turning one neighbour of an existing fungus into fungus, once for each
    /// time spawnFungusForNextMove is set. Each fungus collects candidate neighbours, and the
    /// candidates are then searched against a ranked series of criteria. The first candidate that
    /// matches the current criterion becomes fungus, taking the strength of the fungus that spread
    /// to it. Both branches then continue to WobblyJellyAction.
    /// </summary>
    private void spawnFungus(bool seedThrown)
    {
        mSeedsFalling = false;
        
        saveIntialCellState();

        if (spawnFungusForNextMove)
        {
            spawnFungusForNextMove = false;
            RYCell fungusToTransform = null;
            RYCell fungusToOrginType = null;
            List<RYCell> cellsToChangeTypeTo = new List<RYCell>();

            List<List<RYCell>> possibleMatches = new List<List<RYCell>>();
            int matchCountPossible = 0;

            // Only neighbours whose position relative to the fungus is one of these four sides
            // qualify.
            List<Remy.Positions> allSidesToCheck = new List<Remy.Positions>() { Remy.Positions.eBottom, Remy.Positions.eTop, Remy.Positions.eLeft, Remy.Positions.eRight };

            List<RYCell> nextPossibleFungusMatches = new List<RYCell>();
            // Fungus cells are scanned from the bottom row upward and left to right. Because the
            // first match wins, lower fungus get the first chance to spread.
            for (int currentRow = m_GridRowCount - 1; currentRow >= 0; currentRow--)
            {
                for (int currentCol = 0; currentCol < m_GridColumnCount; currentCol++)
                {
                    // The candidate list is reused for every cell and copied when stored, so each
                    // fungus keeps its own list.
                    nextPossibleFungusMatches.Clear();

                    if (m_cells[currentRow, currentCol].CELL_BLOCKER == Remy.IngredientBlockers.eFungus)
                    {
                        List<RYCell> closeCells = getAdjacentCells(m_cells[currentRow, currentCol]);
                        for (int clsCell = 0; clsCell < closeCells.Count; clsCell++)
                        {
                            bool isTrackFilled = false;
                            // A neighbour is treated as holding track when its entry in
                            // mTrackLayout is above 0. Without a track layout, no cell is treated
                            // that way.
                            isTrackFilled = (this.mTrackLayout != null) ? this.mTrackLayout[getIdByIndex(closeCells[clsCell].X, closeCells[clsCell].Y)] > 0 : false;

                            // A candidate must not be cut off by a stick, must have no blocker,
                            // and must not be invalid, empty or an item. It must also have booster
                            // bit 128 clear and hold no track.
                            if (!isSticksBlockingMatch(closeCells[clsCell], m_cells[currentRow, currentCol]) &&
                                allSidesToCheck.Contains(getCellPosition(closeCells[clsCell], m_cells[currentRow, currentCol])) &&
                                closeCells[clsCell].CELL_BLOCKER == Remy.IngredientBlockers.eNone &&
                                closeCells[clsCell].CELL_TYPE != Remy.CellTypes.eInvalid &&
                                closeCells[clsCell].CELL_TYPE != Remy.CellTypes.eNone &&
                                closeCells[clsCell].CELL_TYPE != Remy.CellTypes.eItem &&
                                (closeCells[clsCell].CELL_BOOSTER & 128) == 0 &&
                                isTrackFilled == false)
                            {
                                nextPossibleFungusMatches.Add(closeCells[clsCell]);
                            }
                        }
                        cellsToChangeTypeTo.Add(m_cells[currentRow, currentCol]);
                        possibleMatches.Add(new List<RYCell>(nextPossibleFungusMatches));
                        matchCountPossible += 1;
                    }
                }
            }

            // The player behaviour type sets the first criterion tried. Type2 skips the booster,
            // star, broomstick and ingredient checks and starts at plain cells.
            int idToCheck = 0;
            Remy.PlayerBehaviourType playerBType = RYGridConfigManger.Instance().getPlayerCurrentBehaviourType();
            switch (playerBType)
            {
                case Remy.PlayerBehaviourType.Type1:
                    {
                        idToCheck = 0;
                        break;
                    }
                case Remy.PlayerBehaviourType.Type2:
                    {
                        idToCheck = 4;
                        break;
                    }
                default:
                    {
                        idToCheck = 0;
                        break;
                    }
            }

            bool cellTransformed = false;
            // Each pass checks every candidate against one criterion and stops at the first hit;
            // otherwise it moves to the next criterion. Criterion 5 accepts anything, so a fungus
            // is always placed when any candidate exists. For example, under Type2 with only a
            // star next to a fungus, criterion 4 fails and criterion 5 picks the star.
            do
            {
                cellTransformed = false;
                for (int i = 0; i < possibleMatches.Count; i++)
                {
                    List<RYCell> innerList = possibleMatches[i];
                    for (int ind = 0; ind < innerList.Count; ind++)
                    {
                        switch (idToCheck)
                        {
                            case 0: //check Booster for next move
                                {
                                    // Bit 128 was already excluded when candidates were gathered,
                                    // so here any other non-zero booster counts.
                                    if (((innerList[ind].CELL_BOOSTER != 0) &&
                                        (innerList[ind].CELL_BOOSTER != 128)))
                                    {
                                        cellTransformed = true;
                                        fungusToTransform = innerList[ind];
                                        fungusToOrginType = cellsToChangeTypeTo[i];
                                    }
                                    break;
                                }
                            case 1: //check stars exist
                                {
                                    if (innerList[ind].CELL_TYPE == Remy.CellTypes.eStar)
                                    {
                                        cellTransformed = true;
                                        fungusToTransform = innerList[ind];
                                        fungusToOrginType = cellsToChangeTypeTo[i];
                                    }
                                    break;
                                }
                            case 2: //Compare to test BroomSticks
                                {
                                    if (innerList[ind].CELL_INDEX == IngredientsType.eBroomStick)
                                    {
                                        cellTransformed = true;
                                        fungusToTransform = innerList[ind];
                                        fungusToOrginType = cellsToChangeTypeTo[i];
                                    }
                                    break;
                                }
                            case 3: //See if any ingredients are there.
                                {
                                    if (getCollectibleInTheCell(innerList[ind]) != Collectibles.eNone)
                                    {
                                        cellTransformed = true;
                                        fungusToTransform = innerList[ind];
                                        fungusToOrginType = cellsToChangeTypeTo[i];
                                    }
                                    break;
                                }
                            case 4: //select cells other than Stars, Broom Stick and Ingredients.
                                {
                                    if (innerList[ind].CELL_TYPE != Remy.CellTypes.eStar &&
                                        innerList[ind].CELL_INDEX != IngredientsType.eBroomStick &&
                                        getCollectibleInTheCell(innerList[ind]) == Collectibles.eNone)
                                    {
                                        cellTransformed = true;
                                        fungusToTransform = innerList[ind];
                                        fungusToOrginType = cellsToChangeTypeTo[i];
                                    }
                                    break;
                                }
                            case 5: //nothing else set, pick up any cell.
                                {
                                    cellTransformed = true;
                                    fungusToTransform = innerList[ind];
                                    fungusToOrginType = cellsToChangeTypeTo[i];
                                    break;
                                }
                        }

                        if (cellTransformed)
                        {
                            break;
                        }
                    }

                    if (cellTransformed)
                    {
                        break;
                    }
                }

                if (cellTransformed)
                {
                    break;
                }
                idToCheck += 1;
            }
            while (idToCheck < 6);

            // This stays null only when no fungus had a single candidate neighbour, and then the
            // grid is left unchanged.
            if (fungusToTransform != null)
            {
              
                fungusToTransform.changeCellTypeTo(fungusToTransform.CELL_INDEX, Remy.IngredientBlockers.eFungus, fungusToOrginType.BLOCKER_STRENGTH,
                    fungusToTransform.CELL_BOOSTER, fungusToTransform.CELL_BOOSTER_RANGE);
                fungusToTransform.updateCellDisplay(true);
                // The spread sound plays only while the player still has moves left.
                if (RYGamePlayer.SharedInstance().REMAINING_MOVES > 0)
                {
                    RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_oildrop_fungus_01, false, 0f, 1f, 1f);
                }
                fungusToTransform.animateFungus();
                saveIntialCellState();
            }

            this.WobblyJellyAction();
        }
        else
        {
            this.WobblyJellyAction();
        }

    }

    /// <summary>
    /// Continues the turn by collecting mussels.
    /// </summary>
    private void WobblyJellyAction()
    {
        CollectMussels();
    }

    private void getIngredientTypeForNeutralJelly(RYCell inJellyCell, Remy.PlayerBehaviourType inBehaviourType)
    {

    }

    /// <summary>
    /// Waits one frame, then plays the chain sound that matches how many cells are in
    /// m_matchedCells. Counts from 1 to 10 map to their own clips, and any higher count reuses the
    /// clip for 10. A null or empty list plays nothing.
    /// </summary>
    IEnumerator playCellClickAudio()
    {
        yield return null;

        if (m_matchedCells != null && m_matchedCells.Count > 0)
        {
            switch (m_matchedCells.Count)
            {
                case 1:
                    {
                        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ingredient_match_chain_01, false, 0, 1, 1);

                        break;
                    }
                case 2:
                    {
                        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ingredient_match_chain_02, false, 0, 1, 1);
                        break;
                    }
                case 3:
                    {
                        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ingredient_match_chain_03, false, 0, 1, 1);
                        break;
                    }
                case 4:
                    {
                        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ingredient_match_chain_04, false, 0, 1, 1);
                        break;
                    }
                case 5:
                    {
                        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ingredient_match_chain_05, false, 0, 1, 1);
                        break;
                    }
                case 6:
                    {
                        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ingredient_match_chain_06, false, 0, 1, 1);
                        break;
                    }
                case 7:
                    {
                        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ingredient_match_chain_07, false, 0, 1, 1);
                        break;
                    }
                case 8:
                    {
                        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ingredient_match_chain_08, false, 0, 1, 1);
                        break;
                    }
                case 9:
                    {
                        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ingredient_match_chain_09, false, 0, 1, 1);
                        break;
                    }
                case 10:
                    {
                        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ingredient_match_chain_10, false, 0, 1, 1);
                        break;
                    }
                default:
                    {
                        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ingredient_match_chain_10, false, 0, 1, 1);
                        break;
                    }
            }
        }
    }
}
