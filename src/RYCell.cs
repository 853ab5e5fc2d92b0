/*
 * Drives one board cell's own visuals and movement. It shows predicted counter-blocker strength,
 * drops oil spill or charcoal onto the cell, and moves the cell along a path, splitting portal
 * paths into timed segments run by a coroutine. After a match it plays chop or awake reactions on
 * neighbours. It also holds booster data and reports whether all animations it depends on are
 * finished. Path state is built up in m_path and m_pathIds before a move and cleared by
 * cellMoveComplete, which also clears the cellMoving flag that a moveCellTo call sets.
 * ANIMATION_COMPLETED polls the booster-affected neighbour lists, each of which asks its own
 * neighbours in turn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using Remy;

public partial class RYCell : MonoBehaviour, IRYCell
{
    #region COUNTER_BLOCKER

    /// <summary>
    /// Shows the strength this cell's blocker would have left after a match of matchCellCount
    /// cells. It only does so for glaze or basket cells and the two eater blocker types; for any
    /// other cell the counter text is hidden.
    /// </summary>
    public void displayPredictedCounterBlockerStrength(int matchCellCount)
    {

        if (CELL_TYPE == CellTypes.eGlaze || CELL_TYPE == CellTypes.eBasket || m_cellBlockerType == IngredientBlockers.eSelfSameColorEater || m_cellBlockerType == IngredientBlockers.eColorEater)
        {
            RYUtilities.LogText("displapredicted");
            m_CounterBlockerCountText.gameObject.SetActive(true);
            // Worked example: strength 3 with a 5-cell match gives -2, which the next line clamps
            // to 0, so the text shows "0" rather than a negative number.
            int blockerAfterMatch = m_blocker_strength - matchCellCount;
            blockerAfterMatch = blockerAfterMatch < 0 ? 0 : blockerAfterMatch;

            DOTween.Kill(m_CounterBlockerCountText);
            // Resets the text to its 0.6 base scale before punching, so the punch always starts
            // from the same size; the OnComplete below puts it back to that base.
            m_CounterBlockerCountText.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
            m_CounterBlockerCountText.transform.DOPunchScale(new Vector3(0.5f, 0.5f, 0f), 0.2f, 0, 0f).OnComplete(() => {
                m_CounterBlockerCountText.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
            });
            m_CounterBlockerCountText.text = blockerAfterMatch.ToString();
        }
        else
        {
            m_CounterBlockerCountText.gameObject.SetActive(false);
            return;
        }
    }

    #endregion

    #region PATH_ID

    public void setCellGridPositionId(int id)
    {
        // Stores the grid position id that this cell has been moved to.
        m_cellMovedAtGridPosition = id;
    }

    /// <summary>
    /// Both getters return the stored list instances as they are, with no reversing done here, so
    /// callers share and can change this cell's path state.
    /// </summary>
    public List<Vector3> getPathReverse() { return m_path; }
    public List<int> getPathIdInReverse() { return m_pathIds; }

    #endregion

    public int BLOCKER_STRENGTH
    {
        get { return m_blocker_strength; }
    }

    /// <summary>
    /// Reads and writes the move counter held in m_colorEaterData, so that data object must exist
    /// before this property is used.
    /// </summary>
    public int BLOCKER_POS_MOVES
    {
        get { return m_colorEaterData.m_remainingMovesToBlockerUpdate; }
        set { m_colorEaterData.m_remainingMovesToBlockerUpdate = value; }
    }

    /// <summary>
    /// Plays the destroy animation, with no callback, on each stick the grid manager reports as
    /// adjacent to this cell.
    /// </summary>
    private void animateAffectedSticks()
    {
        RYGridManager grid = GameSceneManager.SharedInstance().mGridManager;
        List<RYStickUnit> affectedSticks = grid.getAdjcentSticksOfCell(this);
        for (int i = 0; i < affectedSticks.Count; i++)
        {
            affectedSticks[i].playStickDestoryAnimation(null);
        }
    }

    /// <summary>
    /// Stores the callback in oilSpilled, then takes one of two routes. An oil-spill blocker flies
    /// in from a fixed point above the board and fires the callback when it lands, in oilDropped.
    /// For any other cell, a pooled charcoal piece animates to the cell over 1 second, then the
    /// display is refreshed and the callback gets true.
    /// </summary>
    public void dropOilSpill(System.Action<bool> callback)
    {
        oilSpilled = callback;
        if (m_cellBlockerType == IngredientBlockers.eOilSpill)
        {
            m_blockerSpinModel.transform.position = new Vector3(0.0f, 3.5f);
            m_blockerSpinModel.transform.localScale = new Vector3(0.2f, 0.2f, 1f);
            // Raises the sorting order while the spill is in flight; oilDropped lowers it to 12
            // once it lands.
            changeSortingOrder(19);

            // The drop animation loops for the whole flight; oilDropped replaces it with spawn and
            // then idle.
            string spawnAnimation = RYCellDisplayManager.SharedInstance().getBlockerAnimationNames(this, BlockerAnimations.eDrop);
            m_blockerSpinModel.playAnimation(spawnAnimation, true, null, 1f, true);
            moveOilSpill();
        }
        else
        {
            RYCharcoalPiece charcolPiece = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableCharcoalPiece();
            Vector3 fromPos = new Vector3(0.0f, 3.5f);
            // Vector3.one / 3 gives the charcoal piece a scale of about 0.333 on every axis.
            charcolPiece.transform.localScale = Vector3.one / 3;
            charcolPiece.startAnimation(fromPos, gameObject.transform.position, 1f, ((bool obj) =>
            {
                updateCellDisplay(true);
                // The callback is read from the field when the animation ends, so a later
                // dropOilSpill call that replaces oilSpilled changes which callback this
                // completion runs.
                if (oilSpilled != null)
                    oilSpilled(true);
            }));
            return;
        }
    }

    /// <summary>
    /// Puts the blocker model at fromPos, shrinks it to zero in 0.01 s, snaps it to this cell, and
    /// grows it back in 0.01 s. Only then does it shift the ingredient aside with
    /// positionIngredientForColorEater, so the move looks close to instant.
    /// </summary>
    public void moveCellEater(Vector3 fromPos)
    {
        m_blockerSpinModel.transform.position = fromPos;
        m_blockerSpinModel.transform.DOScale(new Vector3(0f, 0f, 0f), 0.01f).SetEase(Ease.Linear).OnComplete(() => {
            m_blockerSpinModel.gameObject.transform.position = gameObject.transform.position;
            m_blockerSpinModel.gameObject.transform.DOScale(new Vector3(1f, 1f, 0f), 0.01f).SetEase(Ease.Linear).OnComplete(() =>
            {
                positionIngredientForColorEater();
            });
        });
    }

    public void rePositionIngredientForColorEater()
    {
        // Undoes positionIngredientForColorEater by restoring the ingredient model to full scale
        // at the cell centre.
        m_cellSpinModel.transform.localScale = Vector3.one;
        m_cellSpinModel.transform.localPosition = Vector3.zero;
    }

    public void positionIngredientForColorEater()
    {
            // Shrinks the ingredient to 0.8 and offsets it down and to the right, so it shares the
            // cell with the color eater model.
            m_cellSpinModel.transform.localScale = new Vector3(0.8f, 0.8f, 0f);
            m_cellSpinModel.transform.localPosition = new Vector3(0.3f, -0.316f, 0f);
    }

    /// <summary>
    /// Flies the spill along a three-point Catmull-Rom curve from the fixed start point to this
    /// cell, arcing through a control point at height 4.
    /// </summary>
    private void moveOilSpill()
    {
        Vector3 fromPos = new Vector3(0.0f, 3.5f);
        Vector3 toPos = gameObject.transform.position;
        Vector3[] path = new Vector3[3];
        path[0] = new Vector3(fromPos.x, fromPos.y);
        path[2] = toPos;
        // The control point's x works out to half the target x: for a target at x = 2, (0 - 2) / 2
        // + 2 = 1, so the curve peaks midway between x = 0 and the cell.
        path[1] = new Vector3((0 - path[2].x) / 2 + path[2].x, 4.0f, 0.0f);
        // The scale tween (0.7 s) ends slightly before the path tween (0.8 s, InQuad), so the
        // spill is at full size before it lands; the path's completion calls oilDropped.
        m_blockerSpinModel.gameObject.transform.DOScale(Vector3.one, 0.7f).SetEase(Ease.Linear);
        m_blockerSpinModel.gameObject.transform.DOPath(path, 0.8f, PathType.CatmullRom, PathMode.Full3D).OnComplete(oilDropped).SetEase(Ease.InQuad);
        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_oildrop_fungus_01, false, 0);
    }

    private void oilDropped()
    {
        // Snaps the model onto the cell at local origin and full scale, in case the curve ends a
        // little off.
        m_blockerSpinModel.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        m_blockerSpinModel.gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        changeSortingOrder(12);
        string spawnAnimation = RYCellDisplayManager.SharedInstance().getBlockerAnimationNames(this, BlockerAnimations.eSpawn);
        string idleAnim = RYCellDisplayManager.SharedInstance().getBlockerAnimationNames(this, BlockerAnimations.eIdle);
        // The callback fires before the spawn animation plays, so callers continue without waiting
        // for the landing animation.
        if (oilSpilled != null)
            oilSpilled(true);
        // Spawn plays once, and its completion starts the looping idle animation.
        m_blockerSpinModel.playAnimation(spawnAnimation, false, (bool v) =>
        {
            m_blockerSpinModel.playAnimation(idleAnim, true, null, 1f, true);
        }, 1f, true);
    }

    /// <summary>
    /// The path must hold at least one point, since its last element is read first. A multi-point
    /// path is tweened over a fixed 0.05 s whatever its length, and a single point is reached with
    /// a 0.01 s move; both end in cellMoveComplete.
    /// </summary>
    public void moveCellTo(List<Vector3> path, float unitDistance)
    {
        float totalDistance = Vector3.Distance(path[path.Count - 1], gameObject.transform.position);
        float timeToGo = totalDistance / unitDistance;
        if (path.Count > 1)
            transform.DOPath(path.ToArray(), 0.05f, PathType.Linear, PathMode.Full3D).OnComplete(cellMoveComplete);
        else
            transform.DOMove(path[0], 0.01f).OnComplete(cellMoveComplete);

        // Set after the tween starts; cellMoveComplete clears it when the tween finishes.
        cellMoving = true;
        // Only clears the local parameter; the caller's list is left as it is.
        path = null;
    }
    /// <summary>
    /// Splits the path into segments that each end at a portal entry or exit point, then tweens the
    /// segments one after another. Each segment waits count * 0.05 s. portalCells is indexed with
    /// the same indices as path, so the two must line up entry for entry.
    /// </summary>
    private IEnumerator moveCellPortal(List<Vector3> path, List<CellPortalType> portalCells, float unitDistance)
    {
        List<List<Vector3>> newPath = new List<List<Vector3>>();
        List<List<CellPortalType>> newPathPortals = new List<List<CellPortalType>>();
        int startIndex = -1;
        int EndIndex = 0;
        // Trace for marks [None, Entry, Exit, None]: first pass gives [p0, p1] and stops at the
        // Entry (end index 1), second gives [p2] at the Exit, third gives [p3]. The end index then
        // equals Count - 1, so three segments result.
        do
        {
            List<Vector3> pathSegment = new List<Vector3>();
            List<CellPortalType> portalSegment = new List<CellPortalType>();
            for (int i = startIndex + 1; i < path.Count; i++)
            {
                EndIndex = i;
                if (portalCells[i] == CellPortalType.eNone)
                {
                    pathSegment.Add(path[i]);
                    portalSegment.Add(portalCells[i]);
                }
                else
                {
                    if (portalCells[i] == CellPortalType.eEntry)
                    {
                        pathSegment.Add(path[i]);
                        portalSegment.Add(portalCells[i]);
                        break;
                    }
                    if (portalCells[i] == CellPortalType.eExit)
                    {
                        pathSegment.Add(path[i]);
                        portalSegment.Add(portalCells[i]);
                        break;
                    }
                }
            }
            startIndex = EndIndex;
            newPathPortals.Add(portalSegment);
            newPath.Add(pathSegment);
        } while (startIndex < path.Count - 1);
        for (int i = 0; i < newPath.Count; i++)
        {
            // Stops any tween still running on the transform, without jumping it to its end,
            // before the next segment starts.
            transform.DOKill(false);
            List<Vector3> pathSegment = newPath[i];
            List<CellPortalType> portalSegment = newPathPortals[i];
            if (pathSegment.Count > 1)
                transform.DOPath(pathSegment.ToArray(), pathSegment.Count * 0.05f, PathType.Linear, PathMode.Full3D);
            else
                transform.DOMove(pathSegment[0], 0.05f, false);

            // Waits exactly as long as the segment tween lasts, so the next segment begins when
            // this one ends.
            yield return new WaitForSeconds(pathSegment.Count * 0.05f);
        }
        // Restores the ingredient scale before the shared move-complete handling runs.
        m_cellSpinModel.transform.localScale = Vector3.one;
        cellMoveComplete();
        path = null;
    }

    /// <summary>
    /// Portal-aware move. It starts the idle loop, marks the point just before each exit as an
    /// entry, and hands the path to the moveCellPortal coroutine.
    /// </summary>
    public void moveCellTo(List<Vector3> path, List<CellPortalType> portalCells, float unitDistance)
    {
       
        playCellAnimation(CellAnimations.eIdle, true, 1f, (v) => { return; }, true);
        float totalDistance = Vector3.Distance(path[path.Count - 1], gameObject.transform.position);
        float timeToGo = totalDistance / unitDistance;
        if (portalCells != null)
        {
            // Changes the caller's portalCells list in place. Example: [None, None, Exit, None]
            // becomes [None, Entry, Exit, None], so segmenting breaks before the portal jump.
            for (int i = portalCells.Count - 1; i > 0; i--)
            {
                if (portalCells[i] == CellPortalType.eExit && i - 1 >= 0)
                {
                    portalCells[i - 1] = CellPortalType.eEntry;
                }
            }
        }
        // The do-while always builds at least one segment and each segment yields, so
        // cellMoveComplete runs in a later frame. That keeps the true set on the next line from
        // overwriting its false.
        StartCoroutine(moveCellPortal(path, portalCells, unitDistance));
        cellMoving = true;
    }

    public void setInvalid()
    {
        // Only sets the flag; nothing here clears it.
        m_invalidCell = true;
    }

    #region CELL_ANIMATION
    /// <summary>
    /// After a match on this cell, collects neighbours that should react and plays their reaction.
    /// Cells of the excluded types (none, blockers, crates, jar, jelly, honey jar) trigger nothing.
    /// A neighbour behind a stick that still has strength is ignored.
    /// </summary>
    private void affectedAdjcentCellsAnimations()
    {
        RYGridManager grid = GameSceneManager.SharedInstance().mGridManager;
        List<RYCell> affectedCells = grid.getAdjacentCells(this);
        List<RYCell> cellsToAnimate = new List<RYCell>();
        if (CELL_TYPE != CellTypes.eNone && CELL_TYPE != CellTypes.eBreakableBlocker && CELL_TYPE != CellTypes.eBlocker && CELL_TYPE != CellTypes.eCrate && CELL_TYPE != CellTypes.eCrabCrate && CELL_TYPE != CellTypes.eJar && CELL_TYPE != CellTypes.eJelly && CELL_TYPE != CellTypes.eHoneyJar )
        {
            for (int i = 0; i < affectedCells.Count; i++)
            {
                RYStickUnit stick = grid.getInBetweenStick(this, affectedCells[i]);
                if (stick == null || stick.STRENGTH <= 0)
                {
                    // Glaze and chocolate monster neighbours never react here. Star neighbours are
                    // skipped only when this cell's own blocker is a solid one.
                    if (affectedCells[i].CELL_TYPE == CellTypes.eGlaze || affectedCells[i].CELL_TYPE == CellTypes.eChocolateMonster || (affectedCells[i].CELL_TYPE == CellTypes.eStar 
                        && RYGamePlayer.SharedInstance().IsSolidBlocker(m_cellBlockerType)))
                    {
                        continue;
                    }
                    else
                    {
                        // A color-specific blocker only reacts when the game player rules this
                        // cell's ingredient valid for destroying it.
                        if (RYGamePlayer.SharedInstance().IsColorSpecificBlocker(affectedCells[i].CELL_BLOCKER))
                        {
                            if (RYGamePlayer.SharedInstance().isBlockerDestructionIsValidForColoredBlocker(m_cellIndex, affectedCells[i].CELL_BLOCKER))
                            {
                                cellsToAnimate.Add(affectedCells[i]);
                            }
                        }
                        else
                        if (affectedCells[i].CELL_TYPE == CellTypes.eJelly)
                        {
                            // A jelly holding no valid ingredient is told by an orthogonal
                            // neighbour that it broke. A jelly with a valid ingredient only reacts
                            // to a match of the same ingredient.
                            if (!RYGamePlayer.SharedInstance().IsValidIngredient(affectedCells[i].CELL_INDEX))
                            {
                                Positions pos = grid.getCellPosition(this, affectedCells[i]);
                                if (pos == Positions.eTop || pos == Positions.eBottom || pos == Positions.eLeft || pos == Positions.eRight)
                                {
                                    affectedCells[i].JellyAdjacentCellBroken(CELL_INDEX);
                                }
                            }
                            else
                            {
                                if (CELL_INDEX == affectedCells[i].CELL_INDEX)
                                {
                                    cellsToAnimate.Add(affectedCells[i]);
                                }
                            }
                        }
                        else if (affectedCells[i].CELL_TYPE == CellTypes.ePlant && (affectedCells[i].CELL_BLOCKER == IngredientBlockers.eBreadToaster || affectedCells[i].CELL_BLOCKER == IngredientBlockers.ePopCornMachine))
                        {
                            // Toaster and popcorn plants react only to orthogonal neighbours.
                            // Among those they react when empty of a valid ingredient, or when the
                            // ingredient matches this cell's.
                            Positions pos = grid.getCellPosition(this, affectedCells[i]);
                            bool isValid = false;
                            if (pos == Positions.eTop || pos == Positions.eBottom || pos == Positions.eLeft || pos == Positions.eRight)
                            {
                                isValid = true;
                            }
                            if (isValid)
                            {
                                if (!RYGamePlayer.SharedInstance().IsValidIngredient(affectedCells[i].CELL_INDEX))
                                {
                                    cellsToAnimate.Add(affectedCells[i]);
                                }
                                else
                                {
                                    if (affectedCells[i].CELL_INDEX == m_cellIndex)
                                    {
                                        cellsToAnimate.Add(affectedCells[i]);
                                    }
                                }
                            }
                                
                        }
                        else
                        {
                            if(affectedCells[i].CELL_TYPE == CellTypes.eLargeBlockerBottom && affectedCells[i].m_LargeBlocker != null)
                            {
                                if(affectedCells[i].m_LargeBlocker.LARGE_BLOCKER_TYPE == IngredientBlockers.eRainbowCake || affectedCells[i].m_LargeBlocker.LARGE_BLOCKER_TYPE == IngredientBlockers.eEssenceBottle || 
                                    affectedCells[i].m_LargeBlocker.LARGE_BLOCKER_TYPE == IngredientBlockers.eIcingFlowers)
                                {
                                    // One of the three listed large blockers that this ingredient
                                    // can't destroy shakes instead, but only from an orthogonal
                                    // side. Diagonal positions are excluded explicitly.
                                    if(affectedCells[i].isLargeBlockerValidForDestruction(CELL_INDEX))
                                    {
                                        cellsToAnimate.Add(affectedCells[i]);
                                    }
                                    else
                                    {
                                        RYGridManager gridManager = GameSceneManager.SharedInstance().mGridManager;
                                        Positions pos = gridManager.getCellPosition(this, affectedCells[i]);
                                        if(pos!= Positions.eBottomLeft && pos != Positions.eBottomRight && pos != Positions.eTopLeft && pos !=Positions.eTopRight)
                                        {
                                            affectedCells[i].m_LargeBlocker.ShakeIcingFlower();
                                        }
                                    }
                                    // Skips the catch-all add below, so these large blockers are
                                    // only added through the branch above.
                                    continue;
                                }
                            }
                                // Every neighbour that no rule above filtered out, including
                                // diagonal ones, is collected here.
                                cellsToAnimate.Add(affectedCells[i]);
                        }
                    }
                }
            }
        }

        Positions[] adjPos = new Positions[] { Positions.eLeft, Positions.eRight, Positions.eBottom, Positions.eTop };
        for (int i = 0; i < cellsToAnimate.Count; i++)
        {
            // The arguments are swapped here compared with the filters above: the position asked
            // for is this cell's place as seen from the neighbour.
            Positions pos = grid.getCellPosition(cellsToAnimate[i], this);
            bool shouldReverseAnimation = false;
            // Only an orthogonal position turns the flag on, so diagonal neighbours are collected
            // but play nothing below.
            for (int j = 0; j < adjPos.Length; j++)
            {
                if (adjPos[j] == pos)
                {
                    shouldReverseAnimation = true;
                    break;
                }
            }
            
            // These cell types answer with a chop animation. Star cells only do so when this
            // cell's ingredient isn't a star, and they play at double speed.
            if (cellsToAnimate[i].CELL_TYPE == CellTypes.eLargeBlockerBottom || cellsToAnimate[i].CELL_TYPE == CellTypes.ePumkin || cellsToAnimate[i].CELL_TYPE == CellTypes.eChocolateMonster 
                || cellsToAnimate[i].CELL_TYPE == CellTypes.ePlant || cellsToAnimate[i].CELL_TYPE == CellTypes.eBreakableBlocker || cellsToAnimate[i].CELL_TYPE == CellTypes.eCrab || (cellsToAnimate[i].CELL_TYPE == CellTypes.eStar && m_cellIndex != IngredientsType.eStar) ||
                cellsToAnimate[i].CELL_TYPE == CellTypes.eJar || cellsToAnimate[i].CELL_TYPE == CellTypes.eJelly || cellsToAnimate[i].CELL_TYPE == CellTypes.eJumpingBunny || cellsToAnimate[i].CELL_TYPE == CellTypes.eHoneyJar )
            {
                // Requiring the neighbour's current animation to be finished stops a chop from
                // restarting one already playing.
                if (shouldReverseAnimation && cellsToAnimate[i].isAnimationCompleted)
                {
                    cellsToAnimate[i].playCellAnimation
                    (
						CellAnimations.eChop, 
						false, 
						cellsToAnimate[i].CELL_TYPE == CellTypes.eStar? 2f : 1f, 
						(bool val) => 
						{
							return;
                    	}, 
						true
					);
                }
            }
            else if (cellsToAnimate[i].CELL_TYPE == CellTypes.eJumpingMonster )
            {
                if (shouldReverseAnimation && cellsToAnimate[i].isAnimationCompleted)
                {
                    cellsToAnimate[i].CheckJumpingMonsterAwake();
                }
            }

        }
    }

    /// <summary>
    /// Counts at most one adjacent match toward waking while m_IsAdjacentMatchMadeInThisTurn stays
    /// set. The counter never drops below zero. Example: with 1 left, the counter reaches 0 and the
    /// active animation plays; with 2 left it drops to 1 and idle plays.
    /// </summary>
    void CheckJumpingMonsterAwake()
    {
        if (!m_monsterData.m_IsAdjacentMatchMadeInThisTurn)
        {
            m_monsterData.m_IsAdjacentMatchMadeInThisTurn = true;
            if (m_monsterData.m_AwakeAdjacentMatchLeft > 0)
            {
                m_monsterData.m_AwakeAdjacentMatchLeft--;
            }
            if (m_monsterData.m_AwakeAdjacentMatchLeft <= 0)
            {
                playCellAnimation(CellAnimations.eMonsterActive, false, 1f, (v) => { return; }, true);
            }
            else
            {
                playCellAnimation(CellAnimations.eIdle, false, 1f, (v) => { return; }, true);
            }
        }
        
    }
    #endregion

    #region BOOSTERS

    /// <summary>
    /// Only for prediction
    /// </summary>
    public void changeBoosterType(int boost, int range)
    {
        // Creates the booster data on first use, so this overload also works on cells that never
        // had a booster.
        if (m_booster == null)
        {
            m_booster = new BoosterData();
        }
        m_booster.m_boosterIndex = boost;
        m_booster.m_boosterRange = range;
    }

    /// <summary>
    /// Sets the booster from the enum. Range is reset to 0 only for eNone; any other booster keeps
    /// whatever range was stored before.
    /// </summary>
    public void changeBoosterType(IngredientBoosters boost)
    {
        if (m_booster == null)
        {
            m_booster = new BoosterData();
        }
        m_booster.m_boosterIndex = (int)boost;
        if (boost == IngredientBoosters.eNone)
            m_booster.m_boosterRange = 0;
    }

    /// <summary>
    /// Empties all fourteen booster-affected neighbour lists, skipping any that were never created.
    /// The lists stay allocated so they can be reused.
    /// </summary>
    public void clearAffectedCells()
    {
        if (cellsAffectedBottomSide != null)
            cellsAffectedBottomSide.Clear();
        if (cellsAffectedTopSide != null)
            cellsAffectedTopSide.Clear();
        if (cellsAffectedLeftSide != null)
            cellsAffectedLeftSide.Clear();
        if (cellsAffectedRightSide != null)
            cellsAffectedRightSide.Clear();
        if (cellsAffectedBomberSide != null)
            cellsAffectedBomberSide.Clear();
        if (cellsAffectedBroomStickSide != null)
            cellsAffectedBroomStickSide.Clear();
        if (cellsAffectedLeftSideCrossBlaster != null)
            cellsAffectedLeftSideCrossBlaster.Clear();
        if (cellsAffectedRightSideCrossBlaster != null)
            cellsAffectedRightSideCrossBlaster.Clear();
        if (cellsAffectedBottomSideCrossBlaster != null)
            cellsAffectedBottomSideCrossBlaster.Clear();
        if (cellsAffectedTopSideCrossBlaster != null)
            cellsAffectedTopSideCrossBlaster.Clear();
        if (cellsAffectedBottomLeftSideDiagonalBlaster != null)
            cellsAffectedBottomLeftSideDiagonalBlaster.Clear();
        if (cellsAffectedBottomRightSideDiagonalBlaster != null)
            cellsAffectedBottomRightSideDiagonalBlaster.Clear();
        if (cellsAffectedTopLeftSideDiagonalBlaster != null)
            cellsAffectedTopLeftSideDiagonalBlaster.Clear();
        if (cellsAffectedTopRightSideDiagonalBlaster != null)
            cellsAffectedTopRightSideDiagonalBlaster.Clear();
    }
    /// <summary>
    /// This and the side checks below return true for a null or empty list and stop at the first
    /// neighbour whose ANIMATION_COMPLETED is false. Because that property checks the neighbour's
    /// own lists, the check spreads through chains of affected cells.
    /// </summary>
    bool leftsideCellsAnimationCompleted()
    {
        bool result = true;
        if (cellsAffectedLeftSide != null)
            for (int i = 0; i < cellsAffectedLeftSide.Count; i++)
            {
                result = cellsAffectedLeftSide[i].ANIMATION_COMPLETED;
                if (!result)
                    break;
            }
        return result;
    }

    bool rightsideCellsAnimationCompleted()
    {
        bool result = true;
        if (cellsAffectedRightSide != null)
            for (int i = 0; i < cellsAffectedRightSide.Count; i++)
            {
                result = cellsAffectedRightSide[i].ANIMATION_COMPLETED;
                if (!result)
                    break;

            }
        return result;
    }

    bool topsideCellsAnimationCompleted()
    {
        bool result = true;
        if (cellsAffectedTopSide != null)
            for (int i = 0; i < cellsAffectedTopSide.Count; i++)
            {
                result = cellsAffectedTopSide[i].ANIMATION_COMPLETED;
                if (!result)
                    break;
            }
        return result;
    }

    bool bottomsideCellsAnimationCompleted()
    {
        bool result = true;
        if (cellsAffectedBottomSide != null)
            for (int i = 0; i < cellsAffectedBottomSide.Count; i++)
            {
                result = cellsAffectedBottomSide[i].ANIMATION_COMPLETED;
                if (!result)
                    break;
            }
        return result;
    }
    /// <summary>
    /// Checks the four cross-blaster lists in a fixed order; once one reports false, the later
    /// lists are not looked at.
    /// </summary>
    bool crossBlasterCellsAnimationCompleted()
    {
        bool result = true;
        if (cellsAffectedBottomSideCrossBlaster != null)
            for (int i = 0; i < cellsAffectedBottomSideCrossBlaster.Count; i++)
            {
                result = cellsAffectedBottomSideCrossBlaster[i].ANIMATION_COMPLETED;
                if (!result)
                    break;
            }
        if (result)
            if (cellsAffectedTopSideCrossBlaster != null)
                for (int i = 0; i < cellsAffectedTopSideCrossBlaster.Count; i++)
                {
                    result = cellsAffectedTopSideCrossBlaster[i].ANIMATION_COMPLETED;
                    if (!result)
                        break;
                }
        if (result)
            if (cellsAffectedLeftSideCrossBlaster != null)
                for (int i = 0; i < cellsAffectedLeftSideCrossBlaster.Count; i++)
                {
                    result = cellsAffectedLeftSideCrossBlaster[i].ANIMATION_COMPLETED;
                    if (!result)
                        break;
                }

        if (result)
            if (cellsAffectedRightSideCrossBlaster != null)
                for (int i = 0; i < cellsAffectedRightSideCrossBlaster.Count; i++)
                {
                    result = cellsAffectedRightSideCrossBlaster[i].ANIMATION_COMPLETED;
                    if (!result)
                        break;
                }
        return result;
    }
    /// <summary>
    /// Same pattern as the cross blaster check, over the four diagonal-blaster lists.
    /// </summary>
    bool diagonalBlasterCellsAnimationCompleted()
    {
        bool result = true;
        if (cellsAffectedTopLeftSideDiagonalBlaster != null)
            for (int i = 0; i < cellsAffectedTopLeftSideDiagonalBlaster.Count; i++)
            {
                result = cellsAffectedTopLeftSideDiagonalBlaster[i].ANIMATION_COMPLETED;
                if (!result)
                    break;
            }
        if (result)
            if (cellsAffectedTopRightSideDiagonalBlaster != null)
                for (int i = 0; i < cellsAffectedTopRightSideDiagonalBlaster.Count; i++)
                {
                    result = cellsAffectedTopRightSideDiagonalBlaster[i].ANIMATION_COMPLETED;
                    if (!result)
                        break;
                }
        if (result)
            if (cellsAffectedBottomLeftSideDiagonalBlaster != null)
                for (int i = 0; i < cellsAffectedBottomLeftSideDiagonalBlaster.Count; i++)
                {
                    result = cellsAffectedBottomLeftSideDiagonalBlaster[i].ANIMATION_COMPLETED;
                    if (!result)
                        break;
                }

        if (result)
            if (cellsAffectedBottomRightSideDiagonalBlaster != null)
                for (int i = 0; i < cellsAffectedBottomRightSideDiagonalBlaster.Count; i++)
                {
                    result = cellsAffectedBottomRightSideDiagonalBlaster[i].ANIMATION_COMPLETED;
                    if (!result)
                        break;
                }
        return result;
    }
    bool broomstickCellAnimationCompleted()
    {
        bool result = true;
        if (cellsAffectedBroomStickSide != null)
            for (int i = 0; i < cellsAffectedBroomStickSide.Count; i++)
            {
                result = cellsAffectedBroomStickSide[i].ANIMATION_COMPLETED;
                if (!result)
                    break;
            }
        return result;
    }
    bool bomberCellsAnimationCompleted()
    {
        bool result = true;
        if (cellsAffectedBomberSide != null)
            for (int i = 0; i < cellsAffectedBomberSide.Count; i++)
            {
                result = cellsAffectedBomberSide[i].ANIMATION_COMPLETED;
                if (!result)
                    break;
            }
        return result;
    }

    #endregion
    public bool ANIMATION_COMPLETED
    {
        get
        {
            bool allCellsAnimationCompleted = true;

            // && short-circuits, so the cell's own flags are checked first and the neighbour lists
            // are only walked when those all pass.
            allCellsAnimationCompleted = isCustomBoosterActionCompleted &&
                                         isAnimationCompleted && IsNewBoosterEffectCompleted &&
                                         leftsideCellsAnimationCompleted() && rightsideCellsAnimationCompleted() &&
                                         topsideCellsAnimationCompleted() && bottomsideCellsAnimationCompleted() &&
                                         bomberCellsAnimationCompleted() && crossBlasterCellsAnimationCompleted() && diagonalBlasterCellsAnimationCompleted() &&
                                         broomstickCellAnimationCompleted();
            return allCellsAnimationCompleted;
        }

    }

    public bool CELL_MOVING { get { return cellMoving; } }
    /// <summary>
    /// Ends any move. It clears the moving flag and picks the landing animation: booster cells and
    /// items in the grid's last row go straight to looping idle (those items also move to sorting
    /// order 26), while anything else plays a 1.5x bounce and then idles.
    /// </summary>
    private void cellMoveComplete()
    {
        cellMoving = false;
        if (CELL_BOOSTER != 0)
        {
            playCellAnimation(CellAnimations.eIdle, true, 1f, null, false);
        }
        else
            if (CELL_TYPE == CellTypes.eItem && GameSceneManager.SharedInstance().mGridManager.isItemIsInLastRow(x_CoOrdinate, y_CoOrdinate))
        {
            playCellAnimation(CellAnimations.eIdle, true, 1f, null, true);
            if (GameSceneManager.SharedInstance().mGridManager.isItemIsInLastRow(x_CoOrdinate, y_CoOrdinate))
            {
                changeSortingOrder(26);
            }
        }
        else
        {
            playCellAnimation(CellAnimations.eBounce, false, 1.5f, (v) =>
            {
                playCellAnimation(CellAnimations.eIdle, true, 1f, null, true);
            }, false);
        }
        // m_path is dropped entirely while m_pathIds is only emptied, so addToPath creates a new
        // list on the next move and addToPathId reuses the old one.
        m_path = null;
        if (m_pathIds != null)
            m_pathIds.Clear();
    }

    #region PATH
    /// <summary>
    /// Creates the list lazily and skips a position that is already present, so a path can't visit
    /// the same point twice.
    /// </summary>
    public void addToPath(Vector3 pos)
    {
        if (m_path == null)
            m_path = new List<Vector3>();
        if (!m_path.Contains(pos))
            m_path.Add(pos);
    }

    #endregion

    #region PATH_ID
    /// <summary>
    /// Adds a path id once. An id next to one already stored (id ± 1) is only added when this
    /// cell's own grid coordinate holds a portal. Example: with [5] stored, 9 is added, but 6 is
    /// added only on a portal cell. Other ids are added freely.
    /// </summary>
    public void addToPathId(int id)
    {
        if (m_pathIds == null)
            m_pathIds = new List<int>();

        bool contain = false;
        for (int i = 0; i < m_pathIds.Count; i++)
        {
            if (m_pathIds[i] == id)
            {
                contain = true;
                break;
            }
        }

        if (!contain)
        {
            if (m_pathIds.Contains(id + 1) || m_pathIds.Contains(id - 1))
            {
                RYPortal[,] cellPortals = GameSceneManager.SharedInstance().mGridManager.m_portalCells;
                if (cellPortals != null && cellPortals[x_CoOrdinate, y_CoOrdinate].PORTAL_TYPE != CellPortalType.eNone)
                {
                    m_pathIds.Add(id);
                }
            }
            else
            {
                m_pathIds.Add(id);
            }
        }
    }
    #endregion

    public void clearPath()
    {
        // Empties m_path only; m_pathIds is left untouched here.
        if (m_path != null)
            m_path.Clear();
    }

    #region BLOCKER_TYPE

    public IngredientBlockers CELL_BLOCKER
    {
        get
        {
            return m_cellBlockerType;
        }
    }

    #endregion


    #region BOOSTERS

    public BoosterData CELL_BOOSTER_DATA
    {
        get
        {
            return m_booster;
        }
    }


    public int CELL_BOOSTER
    {
        get
        {
            // A cell with no booster data reads as booster 0, which cellMoveComplete treats as
            // having no booster.
            if (m_booster == null)
                return 0;
            return m_booster.m_boosterIndex;
        }
    }

    public int CELL_BOOSTER_RANGE
    {
        get
        {
            // Range likewise reads as 0 when there is no booster data.
            if (m_booster == null)
                return 0;
            return m_booster.m_boosterRange;
        }
    }
    #endregion

    #region CO`ORDINATES

    public int X
    {
        get { return x_CoOrdinate; }
    }
    public int Y
    {
        get { return y_CoOrdinate; }
    }

    #endregion

    public bool IS_CELL_AT_EDGE_OF_TRACK
    {
        get
        {
            // Returns the stored edge-of-track flag.
            return mIsCellAtEdgeOfTheTrack;
        }
    }

    /// <summary>
    /// Swaps the shader on the skeleton asset when there is one, on the cell renderer, and on the
    /// blocker renderer. Any exception from the cell renderer is caught and ignored.
    /// Renderer.material gives each renderer its own material instance, so only this cell's
    /// materials change.
    /// </summary>
    public void changeShader(Shader sh)
    {
        SkeletonDataAsset d = m_cellSpinModel.getSkeletonAsset();
        if (d != null)
            d.ChangeShader(sh);
        try
        {
            m_cellRender.material.shader = sh;
        }
        catch (System.Exception e)
        {
        }
        m_blockerRender.material.shader = sh;
    }


    #region INITIALIZATION

    public void setCoOrdinatesOfCell(int x, int y)
    {
        // These coordinates are read by addToPathId for the portal lookup and by cellMoveComplete
        // for the last-row check.
        x_CoOrdinate = x;
        y_CoOrdinate = y;
    }
    #endregion

    /// <summary>
    /// Read-only access to the bunny's starting strength.
    /// </summary>
    public int InitialBunnyStrength
    {
        get
        {
            return mInitialBunnyStrength;
        }
    }

    /// <summary>
    /// Starting move count for the bunny, which can also be set from outside this class.
    /// </summary>
    public int InitialBunnyMoves
    {
        get
        {
            return mInitialbunnyMoves;
        }
        set
        {
            mInitialbunnyMoves = value;
        }
    }
}
