/*
 * Picks a neighbouring cell coordinate for a grid cell, and manages collectibles, ice, honey
 * blockers and spawn markers on the grid. getNextOccupingCellCoOrdinate reads m_cells,
 * m_portalCells and the stick lookups, and returns a {row, column} pair or {-1, -1}. Collectibles
 * live in m_collectiblesLayout, indexed by cell.X then cell.Y. setCollectibleForCell allocates
 * that array on first use, and collectCollectible also clears ice through the hidden-object
 * manager. The honey methods rewrite a cell's blocker and then call saveIntialCellState. Several
 * column queries ignore x and scan every row of column y, and createSpawnPointIndicator only adds
 * visuals built from the level's initial layout.
 */
using System;
using System.Collections.Generic;
using Remy;
using UnityEngine;

public partial class RYGridManager : MonoBehaviour
{
    /// <summary>
    /// Returns the {row, column} of a candidate cell for (x, y), or {-1, -1} when none qualifies.
    /// An exit portal short-circuits the search to its entry cell. Otherwise the straight cell
    /// (x-1, y) is tried first, then the two diagonals in row x-1. toggleLeftAndRight chooses (x-1,
    /// y+1) first when true and (x-1, y-1) first when false. Each later candidate is tried only
    /// while isCoOrdinateFound is false, so an earlier match is never overwritten.
    /// </summary>
    int[] getNextOccupingCellCoOrdinate(int x, int y, bool toggleLeftAndRight)
    {
        // Default result; callers get {-1, -1} whenever no branch below fills both entries.
        int[] val = new int[2] { -1, -1 };

        // An exit portal ends the search here: only the paired entry cell is considered, and val
        // is returned even if it is still {-1, -1}. Ordinary neighbours are never looked at in
        // that case. m_portalCells can be null, so it is tested before indexing.
        if (m_portalCells!=null && m_portalCells[x, y].PORTAL_TYPE == CellPortalType.eExit)
        {
            RYPortal entryCell = getEntryCellByExitPortalId(m_portalCells[x, y].PORTAL_ID);
            
            // Any exception in this block is swallowed and val stays {-1, -1}. One example is
            // reading entryCell.X when getEntryCellByExitPortalId returned null.
            try
            {
                
                int index_X = entryCell.X;
                int index_Y = entryCell.Y;
                // The entry cell is read from m_cells at the portal's stored X and Y; none of its
                // neighbours are inspected.
                RYCell cell = m_cells[index_X, index_Y];

                CellTypes cellType = cell.CELL_TYPE;
                // A bottom stick blocks the entry cell only when it exists and its STRENGTH is
                // above zero; a stick of strength 0 counts as absent.
                RYStickUnit hStickOnBottom= getHorizontalStickOfCellAt(cell, Positions.eBottom);
                bool isStickOnBottom = hStickOnBottom != null;
                if (isStickOnBottom)
                    isStickOnBottom = hStickOnBottom.STRENGTH > 0;

                // A blocker cell still qualifies when IsNeglectableBlocker accepts its
                // CELL_BLOCKER; every neighbour check below uses this same rule.
                if (cellType != CellTypes.eInvalid && (!isABlockerCell(cell) || IsNeglectableBlocker(cell.CELL_BLOCKER)) && cellType != CellTypes.eBasket)// to prevent chocolates settling into baskets
                {
                    // Unlike the neighbour checks below, this exclusion list has no eJumpingBunny.
                    // The stick test here looks at the entry cell's bottom edge, not at a stick
                    // between two cells.
                    if (cellType != CellTypes.eChocolateMonster && cellType != CellTypes.eJumpingMonster && cellType != CellTypes.ePlant && cellType != CellTypes.ePumkin && !isStickOnBottom)
                    {
                        val[0] = cell.X;
                        val[1] = cell.Y;
                    }
                }
            }
            catch(Exception e)
            {
                
            }
            return val;
        }
        

        // Row 0 has no row x-1, so the result falls back to {x, y-1} in the same row; the same
        // happens when y is greater than m_GridColumnCount. Example: x = 0, y = 3 returns {0, 2}.
        // This fallback runs before any neighbour lookup, and (x, y-1) is not checked.
        if (x-1<0||y>m_GridColumnCount)
        {
            val[0] = x;
            val[1] = y - 1;
            return val;
        }
        
        bool isCoOrdinateFound = false;
        // Five neighbours are fetched once and shared by every branch: (x-1, y), (x-1, y+1), (x-1,
        // y-1), (x, y+1) and (x, y-1). The names suggest directions, but only these index offsets
        // are fixed by the code. A null neighbour keeps type eInvalid, so it fails every later
        // eInvalid test.
        RYCell left                 = getCellAtPosition(x - 1, y);

        CellTypes leftCellType = CellTypes.eInvalid;
        if (left!=null)
        {
            leftCellType = left.CELL_TYPE;
        }
        RYCell leftDown             = getCellAtPosition(x - 1, y + 1);
        CellTypes leftDownCellType = CellTypes.eInvalid;
        if (leftDown!=null)
        {
            leftDownCellType = leftDown.CELL_TYPE;
        }
        RYCell leftUp               = getCellAtPosition(x - 1, y - 1);
        CellTypes leftUpCellType = CellTypes.eInvalid;
        if (leftUp!=null)
        {
            leftUpCellType = leftUp.CELL_TYPE;
        }

        RYCell downLeft = getCellAtPosition(x, y + 1);
        CellTypes downLeftCellType = CellTypes.eInvalid;
        if (downLeft!=null)
        {
            downLeftCellType = downLeft.CELL_TYPE;
        }

        RYCell upRight = getCellAtPosition(x, y - 1);
        CellTypes upRightCellType = CellTypes.eInvalid;
        if (upRight!=null)
        {
            upRightCellType = upRight.CELL_TYPE;
        }



        // Straight candidate (x-1, y). It is rejected if a stick with positive STRENGTH lies
        // between it and (x, y). It is also rejected if it is an entry portal, is invalid, is a
        // blocker that is not neglectable, or has an excluded occupant type.
        if (left!=null)
        {
            RYStickUnit vStickOnLeft = getInBetweenStick(m_cells[x, y], left);
            bool isStickOnLeft = vStickOnLeft != null;
            if (isStickOnLeft)
                isStickOnLeft = vStickOnLeft.STRENGTH > 0;

            // Entry-portal cells are skipped as candidates in the straight check and in both
            // diagonal checks.
            if (m_portalCells == null|| m_portalCells[left.X, left.Y].PORTAL_TYPE != CellPortalType.eEntry)
            {
                if (leftCellType != CellTypes.eInvalid && (!isABlockerCell(left) || IsNeglectableBlocker(left.CELL_BLOCKER)))
                {
                    // Besides eInvalid, the basket, both monster types, plant, pumpkin and jumping
                    // bunny all disqualify the straight cell.
                    if (!isStickOnLeft && leftCellType != CellTypes.eBasket && leftCellType != CellTypes.eChocolateMonster && leftCellType != CellTypes.eJumpingMonster && leftCellType != CellTypes.ePlant && leftCellType != CellTypes.ePumkin && leftCellType != CellTypes.eJumpingBunny)
                    {
                        val[0] = left.X;
                        val[1] = y;
                        isCoOrdinateFound = true;
                    }
                }
            }
        }

        // The two branches differ only in the order of the diagonal checks; each diagonal follows
        // identical rules in both.
        if (toggleLeftAndRight)
        {
            // Diagonal (x-1, y+1). It first passes the same portal, validity and occupant-type
            // filters as the straight cell. It can then be vetoed by a pair of active sticks, and
            // after that by the occupants of (x, y+1) and (x-1, y).
            if (!isCoOrdinateFound && leftDown != null)
            {
            
                if (m_portalCells == null || m_portalCells[leftDown.X, leftDown.Y].PORTAL_TYPE != CellPortalType.eEntry)
                {
                    if (leftDownCellType != CellTypes.eInvalid && (!isABlockerCell(leftDown) || IsNeglectableBlocker(leftDown.CELL_BLOCKER)))
                    {
                        if (leftDownCellType != CellTypes.eBasket && leftDownCellType != CellTypes.eChocolateMonster && leftDownCellType != CellTypes.eJumpingMonster && leftDownCellType != CellTypes.ePlant && leftDownCellType != CellTypes.ePumkin && leftDownCellType != CellTypes.eJumpingBunny)
                        {
                            // Four edges matter for this diagonal: the bottom and left edges of
                            // (x-1, y+1), and the right and top edges of (x, y).
                            RYStickUnit hStickAtLeftDow = getHorizontalStickOfCellAt(leftDown, Positions.eBottom);
                            RYStickUnit vStickAtLeftDow = getVerticalStickOfCellAt(leftDown, Positions.eLeft);

                            RYStickUnit vStickAtRightCell = getVerticalStickOfCellAt(m_cells[x, y], Positions.eRight);
                            RYStickUnit hStickAtRightCell = getHorizontalStickOfCellAt(m_cells[x, y], Positions.eTop);



                            bool isHStickAtBottom_leftDow = false,
                                 isVStickAtLeftDow = false,
                                 isHStickAtTop_currentCell = false,
                                 isVStickAtRight = false;

                            // A stick counts only when it exists and its STRENGTH is above zero.
                            isHStickAtBottom_leftDow = ((hStickAtLeftDow != null) && hStickAtLeftDow.STRENGTH > 0);
                            isVStickAtLeftDow        = ((vStickAtLeftDow != null) && vStickAtLeftDow.STRENGTH > 0);
                            isHStickAtTop_currentCell= ((hStickAtRightCell != null) && hStickAtRightCell.STRENGTH > 0);
                            isVStickAtRight          = ((vStickAtRightCell != null) && vStickAtRightCell.STRENGTH > 0);

                            // A single active stick is tolerated; the move is blocked only when
                            // both sticks of one of the four listed pairs are active. Example: a
                            // top stick on (x, y) alone leaves this false. Adding a bottom stick
                            // on (x-1, y+1) makes it true.
                            bool isStickAtEitherSide = ((isHStickAtBottom_leftDow && isVStickAtLeftDow) ||
                                                           (isHStickAtBottom_leftDow && isHStickAtTop_currentCell) ||
                                                           (isVStickAtLeftDow && isVStickAtRight) ||
                                                           (isHStickAtTop_currentCell && isVStickAtRight));



                            if (!isStickAtEitherSide)
                            {
                                // (x, y+1) counts as occupied if it holds a pumpkin, either
                                // monster type, a plant, a basket, a jumping bunny, or a blocker
                                // that IsNeglectableBlocker does not excuse. A null cell counts as
                                // free.
                                bool isCellDownToRight_cellAtRightIsPark = false;
                                if (downLeft != null)
                                {
                                    isCellDownToRight_cellAtRightIsPark = downLeftCellType == CellTypes.ePumkin ||
                                                                          downLeftCellType == CellTypes.eChocolateMonster ||
                                                                          downLeftCellType == CellTypes.eJumpingMonster ||
                                                                          downLeftCellType == CellTypes.ePlant ||
                                                                          downLeftCellType == CellTypes.eBasket ||
                                                                          (isABlockerCell(downLeft) && !IsNeglectableBlocker(downLeft.CELL_BLOCKER)) ||
                                                                          downLeftCellType == CellTypes.eJumpingBunny;
                                }

                                // Same occupancy test for (x-1, y), the straight cell that was not
                                // accepted above.
                                bool isCellDownToLeft_cellAtLeftIsPark = false;
                                if(left != null)
                                {
                                    isCellDownToLeft_cellAtLeftIsPark = leftCellType == CellTypes.ePumkin ||
                                                                      leftCellType == CellTypes.eChocolateMonster ||
                                                                      leftCellType == CellTypes.eJumpingMonster ||
                                                                      leftCellType == CellTypes.ePlant ||
                                                                      leftCellType == CellTypes.eBasket ||
                                                                      (isABlockerCell(left) && !IsNeglectableBlocker(left.CELL_BLOCKER)) ||
                                                                      leftCellType == CellTypes.eJumpingBunny;
                                }



                                // The diagonal is refused when both flanking cells are occupied.
                                // Otherwise it is still refused if (x, y+1) is occupied and (x, y)
                                // has an active top stick. Example: (x-1, y) is a basket, (x, y+1)
                                // is a normal cell and there are no sticks; both tests pass and
                                // {x-1, y+1} is returned.
                                if ((!isCellDownToRight_cellAtRightIsPark || !isCellDownToLeft_cellAtLeftIsPark))
                                {
                                    if (!isCellDownToRight_cellAtRightIsPark || !isHStickAtTop_currentCell)
                                    {
                                        val[0] = leftDown.X;
                                        val[1] = leftDown.Y;
                                        isCoOrdinateFound = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Diagonal (x-1, y-1), tried only if nothing has been found yet. It mirrors the check
            // above using the right edge of the diagonal cell, the left edge of (x, y), and the
            // occupants of (x-1, y) and (x, y-1).
            if (!isCoOrdinateFound && leftUp != null)
            {

                if (m_portalCells == null || m_portalCells[leftUp.X, leftUp.Y].PORTAL_TYPE != CellPortalType.eEntry)
                {
                    if (leftUpCellType != CellTypes.eInvalid && (!isABlockerCell(leftUp) || IsNeglectableBlocker(leftUp.CELL_BLOCKER)))
                    {
                        if (leftUpCellType != CellTypes.eBasket && leftUpCellType != CellTypes.eChocolateMonster && leftUpCellType != CellTypes.eJumpingMonster && leftUpCellType != CellTypes.ePlant && leftUpCellType != CellTypes.ePumkin && leftUpCellType != CellTypes.eJumpingBunny)
                        {
                            // The variable names are reused from the other diagonal. Here they
                            // hold the bottom and right sticks of (x-1, y-1) and the left and top
                            // sticks of (x, y).
                            RYStickUnit hStickAtLeftDow = getHorizontalStickOfCellAt(leftUp, Positions.eBottom);
                            RYStickUnit vStickAtLeftDow = getVerticalStickOfCellAt(leftUp, Positions.eRight);

                            RYStickUnit vStickAtRightCell = getVerticalStickOfCellAt(m_cells[x, y], Positions.eLeft);
                            RYStickUnit hStickAtRightCell = getHorizontalStickOfCellAt(m_cells[x, y], Positions.eTop);



                            bool isHStickAtBottom_leftDow = false,
                                    isVStickAtLeftDow = false,
                                    isHStickAtTop_currentCell = false,
                                    isVStickAtRight = false;

                            isHStickAtBottom_leftDow = ((hStickAtLeftDow != null) && hStickAtLeftDow.STRENGTH > 0);
                            isVStickAtLeftDow = ((vStickAtLeftDow != null) && vStickAtLeftDow.STRENGTH > 0);
                            isHStickAtTop_currentCell = ((hStickAtRightCell != null) && hStickAtRightCell.STRENGTH > 0);
                            isVStickAtRight = ((vStickAtRightCell != null) && vStickAtRightCell.STRENGTH > 0);


                            // Same pair rule as for the other diagonal: the move is blocked only
                            // when two sticks of one pair are both active.
                            bool isStickAtEitherSide = ((isHStickAtBottom_leftDow && isVStickAtLeftDow) ||
                                                        (isHStickAtBottom_leftDow && isHStickAtTop_currentCell) ||
                                                        (isVStickAtLeftDow && isVStickAtRight) ||
                                                        (isHStickAtTop_currentCell && isVStickAtRight));


                            if (!isStickAtEitherSide)
                            {
                                bool isCellUpToLeft_cellAtLeftUp = false;
                                if (left != null)
                                {
                                    isCellUpToLeft_cellAtLeftUp = leftCellType == CellTypes.ePumkin ||
                                                                  leftCellType == CellTypes.eChocolateMonster ||
                                                                  leftCellType == CellTypes.eJumpingMonster ||
                                                                  leftCellType == CellTypes.ePlant ||
                                                                  leftCellType == CellTypes.eBasket ||
                                                                  (isABlockerCell(left) && !IsNeglectableBlocker(left.CELL_BLOCKER)) ||
                                                                  leftCellType == CellTypes.eJumpingBunny;
                                }


                                // (x, y-1) occupancy, using the same occupant types and blocker
                                // rule as the other flags.
                                bool isUpCellToRight_currentCellIsPark = false;
                                if (upRight != null)
                                {
                                    isUpCellToRight_currentCellIsPark = upRightCellType == CellTypes.ePumkin ||
                                                                  upRightCellType == CellTypes.eChocolateMonster ||
                                                                  upRightCellType == CellTypes.eJumpingMonster ||
                                                                  upRightCellType == CellTypes.ePlant ||
                                                                  upRightCellType == CellTypes.eBasket ||
                                                                  (isABlockerCell(upRight) && !IsNeglectableBlocker(upRight.CELL_BLOCKER)) ||
                                                                  upRightCellType == CellTypes.eJumpingBunny;
                                }


                                // Refused if both (x, y-1) and (x-1, y) are occupied, or if (x,
                                // y-1) is occupied while (x, y) has an active top stick.
                                if (!isUpCellToRight_currentCellIsPark || !isCellUpToLeft_cellAtLeftUp)
                                {
                                    if (!isUpCellToRight_currentCellIsPark || !isHStickAtTop_currentCell)
                                    {
                                        val[0] = leftUp.X;
                                        val[1] = leftUp.Y;
                                        isCoOrdinateFound = true;
                                    }

                                }
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // With toggleLeftAndRight false, the (x-1, y-1) diagonal is tried first, with exactly
            // the rules used in the branch above.
            if (!isCoOrdinateFound && leftUp != null)
            {

                if (m_portalCells == null || m_portalCells[leftUp.X, leftUp.Y].PORTAL_TYPE != CellPortalType.eEntry)
                {
                    if (leftUpCellType != CellTypes.eInvalid && (!isABlockerCell(leftUp) || IsNeglectableBlocker(leftUp.CELL_BLOCKER)))
                    {
                        if (leftUpCellType != CellTypes.eBasket && leftUpCellType != CellTypes.eChocolateMonster && leftUpCellType != CellTypes.eJumpingMonster && leftUpCellType != CellTypes.ePlant && leftUpCellType != CellTypes.ePumkin && leftUpCellType != CellTypes.eJumpingBunny)
                        {
                            RYStickUnit hStickAtLeftDow = getHorizontalStickOfCellAt(leftUp, Positions.eBottom);
                            RYStickUnit vStickAtLeftDow = getVerticalStickOfCellAt(leftUp, Positions.eRight);

                            RYStickUnit vStickAtRightCell = getVerticalStickOfCellAt(m_cells[x, y], Positions.eLeft);
                            RYStickUnit hStickAtRightCell = getHorizontalStickOfCellAt(m_cells[x, y], Positions.eTop);



                            bool isHStickAtBottom_leftDow = false,
                                    isVStickAtLeftDow = false,
                                    isHStickAtTop_currentCell = false,
                                    isVStickAtRight = false;

                            isHStickAtBottom_leftDow = ((hStickAtLeftDow != null) && hStickAtLeftDow.STRENGTH > 0);
                            isVStickAtLeftDow = ((vStickAtLeftDow != null) && vStickAtLeftDow.STRENGTH > 0);
                            isHStickAtTop_currentCell = ((hStickAtRightCell != null) && hStickAtRightCell.STRENGTH > 0);
                            isVStickAtRight = ((vStickAtRightCell != null) && vStickAtRightCell.STRENGTH > 0);


                            bool isStickAtEitherSide = ((isHStickAtBottom_leftDow && isVStickAtLeftDow) ||
                                                        (isHStickAtBottom_leftDow && isHStickAtTop_currentCell) ||
                                                        (isVStickAtLeftDow && isVStickAtRight) ||
                                                        (isHStickAtTop_currentCell && isVStickAtRight));


                            if (!isStickAtEitherSide)
                            {
                                bool isCellUpToLeft_cellAtLeftUp = false;
                                if (left != null)
                                {
                                    isCellUpToLeft_cellAtLeftUp = leftCellType == CellTypes.ePumkin ||
                                                                  leftCellType == CellTypes.eChocolateMonster ||
                                                                  leftCellType == CellTypes.eJumpingMonster ||
                                                                  leftCellType == CellTypes.ePlant ||
                                                                  leftCellType == CellTypes.eBasket ||
                                                                  (isABlockerCell(left) && !IsNeglectableBlocker(left.CELL_BLOCKER)) ||
                                                                  leftCellType == CellTypes.eJumpingBunny;
                                }


                                bool isUpCellToRight_currentCellIsPark = false;
                                if (upRight != null)
                                {
                                    isUpCellToRight_currentCellIsPark = upRightCellType == CellTypes.ePumkin ||
                                                                  upRightCellType == CellTypes.eChocolateMonster ||
                                                                  upRightCellType == CellTypes.eJumpingMonster ||
                                                                  upRightCellType == CellTypes.ePlant ||
                                                                  upRightCellType == CellTypes.eBasket ||
                                                                  (isABlockerCell(upRight) && !IsNeglectableBlocker(upRight.CELL_BLOCKER)) ||
                                                                  upRightCellType == CellTypes.eJumpingBunny;
                                }


                                if (!isUpCellToRight_currentCellIsPark || !isCellUpToLeft_cellAtLeftUp)
                                {
                                    if (!isUpCellToRight_currentCellIsPark || !isHStickAtTop_currentCell)
                                    {
                                        val[0] = leftUp.X;
                                        val[1] = leftUp.Y;
                                        isCoOrdinateFound = true;
                                    }

                                }
                            }
                        }
                    }
                }
            }
            // (x-1, y+1) comes second here and is tried only if neither the straight cell nor
            // (x-1, y-1) was accepted.
            if (!isCoOrdinateFound && leftDown != null)
            {
                
                if (m_portalCells == null || m_portalCells[leftDown.X, leftDown.Y].PORTAL_TYPE != CellPortalType.eEntry)
                {
                    if (leftDownCellType != CellTypes.eInvalid && (!isABlockerCell(leftDown) || IsNeglectableBlocker(leftDown.CELL_BLOCKER)))
                    {
                        if (leftDownCellType != CellTypes.eBasket && leftDownCellType != CellTypes.eChocolateMonster && leftDownCellType != CellTypes.eJumpingMonster && leftDownCellType != CellTypes.ePlant && leftDownCellType != CellTypes.ePumkin && leftDownCellType != CellTypes.eJumpingBunny)
                        {
                            RYStickUnit hStickAtLeftDow = getHorizontalStickOfCellAt(leftDown, Positions.eBottom);
                            RYStickUnit vStickAtLeftDow = getVerticalStickOfCellAt(leftDown, Positions.eLeft);

                            RYStickUnit vStickAtRightCell = getVerticalStickOfCellAt(m_cells[x, y], Positions.eRight);
                            RYStickUnit hStickAtRightCell = getHorizontalStickOfCellAt(m_cells[x, y], Positions.eTop);



                            bool isHStickAtBottom_leftDow = false,
                                 isVStickAtLeftDow = false,
                                 isHStickAtTop_currentCell = false,
                                 isVStickAtRight = false;

                            isHStickAtBottom_leftDow = ((hStickAtLeftDow != null) && hStickAtLeftDow.STRENGTH > 0);
                            isVStickAtLeftDow        = ((vStickAtLeftDow != null) && vStickAtLeftDow.STRENGTH > 0);
                            isHStickAtTop_currentCell= ((hStickAtRightCell != null) && hStickAtRightCell.STRENGTH > 0);
                            isVStickAtRight          = ((vStickAtRightCell != null) && vStickAtRightCell.STRENGTH > 0);

                            bool isStickAtEitherSide = ((isHStickAtBottom_leftDow && isVStickAtLeftDow) ||
                                                       (isHStickAtBottom_leftDow && isHStickAtTop_currentCell) ||
                                                       (isVStickAtLeftDow && isVStickAtRight) ||
                                                       (isHStickAtTop_currentCell && isVStickAtRight));



                            if (!isStickAtEitherSide)
                            {
                                bool isCellDownToLeft_cellAtLeftIsPark = false;
                                if (left != null)
                                {
                                    isCellDownToLeft_cellAtLeftIsPark = leftCellType == CellTypes.ePumkin ||
                                                                      leftCellType == CellTypes.eChocolateMonster ||
                                                                      leftCellType == CellTypes.eJumpingMonster ||
                                                                      leftCellType == CellTypes.ePlant ||
                                                                      leftCellType == CellTypes.eBasket ||
                                                                      (isABlockerCell(left) && !IsNeglectableBlocker(left.CELL_BLOCKER)) ||
                                                                      leftCellType == CellTypes.eJumpingBunny;
                                }

                                bool isCellDownToRight_cellAtRightIsPark = false;
                                if (downLeft != null)
                                {
                                    isCellDownToRight_cellAtRightIsPark = downLeftCellType == CellTypes.ePumkin ||
                                                                          downLeftCellType == CellTypes.eChocolateMonster ||
                                                                          downLeftCellType == CellTypes.eJumpingMonster ||
                                                                          downLeftCellType == CellTypes.ePlant ||
                                                                          downLeftCellType == CellTypes.eBasket ||
                                                                          (isABlockerCell(downLeft) && !IsNeglectableBlocker(downLeft.CELL_BLOCKER)) ||
                                                                          downLeftCellType == CellTypes.eJumpingBunny;
                                }




                                // Same acceptance rule as in the first branch; only the operands
                                // of the first test are swapped.
                                if (!isCellDownToLeft_cellAtLeftIsPark || !isCellDownToRight_cellAtRightIsPark)
                                {
                                    if (!isCellDownToRight_cellAtRightIsPark || !isHStickAtTop_currentCell)
                                    {
                                        val[0] = leftDown.X;
                                        val[1] = leftDown.Y;
                                        isCoOrdinateFound = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // Holds the single accepted candidate, or {-1, -1} when every check failed.
        return val;
    }
        
        
    
    /// <summary>
    /// Returns eNone both when the layout array has not been allocated and when the cell's slot is
    /// empty.
    /// </summary>
    public Collectibles getCollectibleInTheCell(RYCell cell)
    {

            if (m_collectiblesLayout != null && m_collectiblesLayout[cell.X, cell.Y] != null)
            {
                return m_collectiblesLayout[cell.X, cell.Y].COLLECTIBLE_ID;
            } 
        return Collectibles.eNone;
    }

    public void collectCollectible(RYCell cell)
    {
        // Four collectible ids are excluded here and their object is left untouched; any other id
        // in a filled slot is collected.
        if (m_collectiblesLayout!=null && m_collectiblesLayout[cell.X, cell.Y] != null && m_collectiblesLayout[cell.X,cell.Y].COLLECTIBLE_ID!=Collectibles.ePurpleCrisCross && m_collectiblesLayout[cell.X,cell.Y].COLLECTIBLE_ID != Collectibles.eBlueChecks && m_collectiblesLayout[cell.X, cell.Y].COLLECTIBLE_ID != Collectibles.eBlueCrisCross1 && m_collectiblesLayout[cell.X, cell.Y].COLLECTIBLE_ID != Collectibles.eBlueCrisCross2)
            m_collectiblesLayout[cell.X, cell.Y].collectCollectible();
        // Runs whether or not anything was collected, so ice on the cell is cleared even for an
        // empty slot or an excluded id.
        removeIceCover(cell);
    }

    public void removeIceCover(RYCell cell)
    {
        // No hidden objects are queried unless clearedIceAt returns true for this cell.
        if (mHiddenObjectManager.clearedIceAt(cell.X, cell.Y))
        {
            // A null list skips both the credit and the animations.
            List<RYHiddenObject> hdnObjectList = mHiddenObjectManager.getHiddenObjectToCollect();
            if (hdnObjectList != null)
            {
                if (hdnObjectList.Count > 0)
                {
                    // The player is credited once with the total count, not once per object,
                    // before any animation starts.
                    RYGamePlayer.SharedInstance().collectedHiddenObject(hdnObjectList.Count);
                }

                for (int i = 0; i < hdnObjectList.Count; i++)
                {
                    // Each animation runs as a coroutine on this MonoBehaviour, so they play
                    // concurrently and stop if this component or its GameObject is destroyed or
                    // deactivated.
                    StartCoroutine(hdnObjectList[i].collectionAnimation());
                }
            }


        }
    }

	/// <summary>
	/// Sets the collectible id on inCell, creating the object if needed. Nothing happens unless the
	/// current level has an initial cell layout; the layout is not read beyond that null test.
	/// </summary>
	public void setCollectibleForCell(RYCell inCell,Collectibles inColId)
	{
		RYCellDetails[,] intialCellLayout = RYGridConfigManger.Instance().getIntialCellLayoutForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
        
		int i= inCell.X;
		int j = inCell.Y;
		if (intialCellLayout != null)
		{
			// Only a real id creates a collectible object; eNone skips creation and reaches only
			// the reset at the end.
			if(inColId != Collectibles.eNone)
			{
				// x is the column offset of the grid centre. Seven columns give 7 / 2 = 3 by
				// integer division, and six give (6 - 1) / 2 = 2.5; both equal (count - 1) / 2.
				float x;
				if (m_GridColumnCount % 2 == 1)
					x = m_GridColumnCount / 2;
				else
					x = ((float)(m_GridColumnCount) - 1) / 2;
				
				// initialg is the x coordinate of column 0 in a centred row, with column spacing
				// m_baseHeight * 1.11098901. With m_baseHeight = 1 and 7 columns it is -3 *
				// 1.11098901, about -3.333.
				float initialg = -(x * (((m_baseHeight) + (m_baseHeight * 0.11098901f))));
				float initialH = -((m_baseHeight) / 2);
				// The array is created on first use, sized [rows, columns] to match the [cell.X,
				// cell.Y] indexing used here.
				if(m_collectiblesLayout == null)
                    m_collectiblesLayout = new RYCollectible[m_GridRowCount, m_GridColumnCount];
				// An object already in the slot is reused; a new one is instantiated only for an
				// empty slot.
				if (m_collectiblesLayout[i, j] == null)
				{
					// Position from the centred grid maths, used only by Instantiate; the cell's
					// own position replaces it a few lines below.
					Vector3 pos = new Vector3(initialg + (((m_baseHeight) + (m_baseHeight * 0.11098901f)) * j), initialH - m_baseHeight  * i);
					GameObject collectibleTile = (GameObject)Instantiate(p_collectible, pos,p_collectible.transform.rotation);
					// iPhone X devices get 0.8 of the normal scale. Example: m_baseHeight = 1.5
					// gives 1.5 * 1.1098901 / 1.5 = 1.1098901 normally and about 0.888 on iPhone
					// X.
					if (RYUtilities.IsDeviceIPhoneX())
					{
						collectibleTile.transform.localScale = new Vector3(0.8f*((m_baseHeight* 1.1098901f)) / 1.5f, 0.8f*((m_baseHeight * 1.1098901f)) / 1.5f, 1);
					}
					else
					{
						collectibleTile.transform.localScale = new Vector3( (float)((m_baseHeight * 1.1098901f)) / 1.5f, (float)((m_baseHeight * 1.1098901f)) / 1.5f, 1);
					}
					// The final world position comes from the cell, so the computed pos only
					// affects the moment of instantiation.
					collectibleTile.transform.position=inCell.gameObject.transform.position;
					m_collectiblesLayout[i, j] = collectibleTile.GetComponent<RYCollectible>();
					// A new component starts as eNone before the requested id is applied below.
					m_collectiblesLayout[i, j].setCollectible(Collectibles.eNone, false);
					// SetParent keeps the world position by default, so the object stays on the
					// cell after being placed under mBaseHolder.
					collectibleTile.transform.SetParent(mBaseHolder.transform);
                }
				if(m_collectiblesLayout[i, j] != null)
				{
					m_collectiblesLayout[i, j].setCollectible(inColId, false);
				}
			}
			
     	
            // Runs for every id. For eNone it resets an existing collectible without creating one;
            // for a real id it applies the same id a second time.
            if (m_collectiblesLayout != null && m_collectiblesLayout[i, j] != null)
				m_collectiblesLayout[i,j].setCollectible(inColId, false);
		}
	}

    /// <summary>
    /// Precondition: inX &gt;= 1, because row inX - 1 is read. If that cell is a honey jar, its
    /// ThrowHoney coroutine runs first. When it reports back, the honey is applied without the
    /// transition and callback(true) is called. Otherwise the transition path applies the honey at
    /// once and callback(false) follows immediately. A null callback is allowed.
    /// </summary>
    private void SetHoney(int inX, int inY, int inBlockerStrength, Action<bool> callback)
    {
        int row = inX;
        int col = inY;
        if (m_cells[row - 1, col].CELL_BLOCKER == IngredientBlockers.eHoneyJar)
        {
            StartCoroutine(m_cells[row - 1, col].ThrowHoney(delegate (bool b)
            {
                // The bool literal false selects the public overload, not this Action<bool> one.
                SetHoney(inX, inY, inBlockerStrength, false);
                if (callback != null)
                {
                    callback(true);
                }
            }));
        }
        else
        {
            // true selects the transition path of the public overload.
            SetHoney(inX, inY, inBlockerStrength, true);
            if (callback != null)
            {
                callback(false);
            }
        }
    }

    /// <summary>
    /// Both paths turn (inX, inY) into an eHoney blocker of strength inBlockerStrength, keeping the
    /// cell's index and booster data. Both then redraw the cell and call saveIntialCellState. The
    /// transition path also reads row inX - 1 for the animation start, so it too needs inX &gt;= 1.
    /// </summary>
    public void SetHoney(int inX, int inY, int inBlockerStrength,bool isTransitionRequired=false)
    {
        var row = inX;
        var col = inY;

        // Without the transition, the honey appears directly and PlayHoneyAnimation runs after the
        // state is saved.
        if (!isTransitionRequired)
        {
            m_cells[row, col].changeCellTypeTo(m_cells[row, col].CELL_INDEX, IngredientBlockers.eHoney, inBlockerStrength, m_cells[row, col].CELL_BOOSTER_DATA);
            m_cells[row, col].updateCellDisplay(true);
            saveIntialCellState();
            m_cells[row, col].PlayHoneyAnimation();
        }
        else
        {
            // The blocker scale flag is set before the change and cleared only in the completion
            // callback of the animation below.
            m_cells[row, col].SetBlockerScale(true);
            m_cells[row, col].changeCellTypeTo(m_cells[row, col].CELL_INDEX, IngredientBlockers.eHoney, inBlockerStrength, m_cells[row, col].CELL_BOOSTER_DATA);
            m_cells[row, col].updateCellDisplay(true);
            saveIntialCellState();

			// An available goal-collection object is taken from the grid manager that
			// GameSceneManager holds, not from this instance. It gets the target cell's scale, is
			// placed on the cell in row inX - 1, and is given (inX, inY)'s position as its target.
			RYGenericGoalCollection genericCollection = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableGenericCollection();
			genericCollection.transform.localScale = m_cells[row, col].transform.localScale;
			genericCollection.transform.position = m_cells[row - 1, col].transform.position;
			genericCollection.startOtherAnimation(m_cells[row, col].transform.position, IngredientBlockers.eHoney, delegate (bool b) 
			{
				m_cells[row, col].SetBlockerScale(false);
			});
        }
    }
  
    /// <summary>
    /// Clears the blocker of (inX, inY) to eNone with strength 0, redraws the cell and saves the
    /// state. When isItemIsInLastRow reports true, a honey-jar collection animation is first
    /// started at the cell's position.
    /// </summary>
    public void ResetHoney(int inX, int inY)
    {
  
        var row = inX;
        var col = inY;

        if (isItemIsInLastRow(row, col))
        {
			RYGenericGoalCollection genericCollection = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableGenericCollection();
			genericCollection.transform.localScale = m_cells[row, col].transform.localScale;
			genericCollection.transform.position = m_cells[row, col].transform.position;
			genericCollection.StartAnimation(m_cells[row, col].transform.position.y * 2, IngredientBlockers.eHoneyJar);
        }
		m_cells[row, col].changeCellTypeTo(m_cells[row, col].CELL_INDEX, IngredientBlockers.eNone, 0, m_cells[row, col].CELL_BOOSTER_DATA);
		m_cells[row, col].updateCellDisplay(true);
		saveIntialCellState();
	}

    /// <summary>
    /// True only for eNormal cells; every other type counts as not valid here.
    /// </summary>
    public bool IsCellIsValid(int x, int y)
    {
        bool isValid = false;

        if (m_cells[x, y].CELL_TYPE == CellTypes.eNormal)
        {
            isValid = true;
        }

        return isValid;
    }

    /// <summary>
    /// x is not used; every row of column y is scanned. Returns true if any honey jar there has
    /// INITIAL_HONEY_DATA of -1. Each other honey jar in the column gets
    /// CAN_HONEYJAR_STRENGTH_REDUCED set to true, so this query changes cell state and never stops
    /// early.
    /// </summary>
    public bool IsHoneyHasStrengthIsOne(int x,int y)
    {
        bool isStrengthIsOne = false;

        for (int j = 0; j < m_GridRowCount; j++)
        {
            if (m_cells[j, y].CELL_BLOCKER == IngredientBlockers.eHoneyJar)
            {
                if (m_cells[j,y].INITIAL_HONEY_DATA == -1)
                {
                    isStrengthIsOne = true;
                }
                else
                {
                    m_cells[j, y].CAN_HONEYJAR_STRENGTH_REDUCED = true;
                }
            }
        }

        return isStrengthIsOne;
    }

    /// <summary>
    /// x is not used; every honey jar in column y gets CAN_AFFECT_HONEY_JAR set to false and its
    /// honey animation changed.
    /// </summary>
    public void SetHoneyJarDestroyTurn(int x,int y)
    {
        for (int j = 0; j < m_GridRowCount; j++)
        {
            if (m_cells[j, y].CELL_BLOCKER == IngredientBlockers.eHoneyJar)
            {
                m_cells[j, y].CAN_AFFECT_HONEY_JAR = false;
                m_cells[j, y].ChageHoneyAnimation();
            }
        }
    }

    /// <summary>
    /// Scans column y from row 0 for the first eHoney cell. If one exists, the result is whether
    /// (x, y) has a BLOCKER_STRENGTH other than 1; the honey cell's own strength is not read.
    /// </summary>
    public bool IsHoneyExistBelowHoneyJar(int x,int y)
    {
        bool isHoneyExist = false;
        int j = 0;
        for (j = 0; j < m_GridRowCount; j++)
        {
            if (m_cells[j, y].CELL_BLOCKER == IngredientBlockers.eHoney)
            {
                if(m_cells[x,y].BLOCKER_STRENGTH != 1)
                {
                    isHoneyExist = true;
                    break;
                }
                isHoneyExist = false;
                break;
            }
        }

        // j equals m_GridRowCount only when no honey was found. The result is then true if (x, y)
        // has CAN_AFFECT_HONEY_JAR set, or else if its strength is not 1. Example: no honey, flag
        // false and strength 1 give false; strength 2 gives true.
        if (j == m_GridRowCount && m_cells[x,y].CAN_AFFECT_HONEY_JAR)
        {
            isHoneyExist = true;
        }
        else if (j == m_GridRowCount && !m_cells[x,y].CAN_AFFECT_HONEY_JAR && m_cells[x,y].BLOCKER_STRENGTH != 1)
        {
            isHoneyExist = true;
        }

        return isHoneyExist;
    }

    /// <summary>
    /// x is not used; returns true as soon as any row of column y holds an eHoney blocker.
    /// </summary>
    public bool IsHoneyJarHaseHoney(int x,int y)
    {
        bool isHoneyExist = false;
        int j = 0;
        for (j = 0; j < m_GridRowCount; j++)
        {
            if (m_cells[j, y].CELL_BLOCKER == IngredientBlockers.eHoney)
            {
                isHoneyExist = true;
                break;
            }
        }
        
        return isHoneyExist;
    }
    #region Create Spawn Point Indicator

    /// <summary>
    /// Builds display-only markers from the current level's initial layout and leaves cell state
    /// unchanged. Does nothing if the level has no initial layout.
    /// </summary>
    void createSpawnPointIndicator()
    {
        RYCellDetails[,] intialCellLayout = RYGridConfigManger.Instance().getIntialCellLayoutForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL);

        List<RYCell> mHoneyJarCellList = new List<RYCell>();

        if (intialCellLayout != null)
        {
            // Rows and columns are walked from the highest index down. Each cell with a spawn type
            // gets one indicator, and honey-jar cells are collected in that same order.
            for (int i = m_GridRowCount - 1; i >= 0; i--)
            {
                for (int j = m_GridColumnCount - 1; j >= 0; j--)
                {
                    if (intialCellLayout[i, j] != null && intialCellLayout[i, j].SPAWN_TYPE != SpawnType.eNone)
                    {
                        // The indicator copies the cell's position, parent and scale; the position
                        // passed to Instantiate is overwritten at once.
                        GameObject spawnIndicatorObj = (GameObject)Instantiate(pSpawnIndicator, Vector2.one, pSpawnIndicator.transform.rotation);
                        spawnIndicatorObj.transform.position = m_cells[i, j].gameObject.transform.position;
                        spawnIndicatorObj.transform.parent = m_cells[i, j].gameObject.transform.parent;
                        spawnIndicatorObj.transform.localScale = m_cells[i, j].transform.localScale;
                        spawnIndicatorObj.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = RYCellDisplayManager.SharedInstance().GetSpawnIndicatorSprite(intialCellLayout[i, j].SPAWN_TYPE);
                    }

                    // Honey jars are found from the initial layout, not from the live blocker
                    // state of m_cells.
                    if (intialCellLayout[i,j] != null && intialCellLayout[i,j].CELL_BLOCKER == IngredientBlockers.eHoneyJar)
                    {
                        mHoneyJarCellList.Add(m_cells[i, j]);
                    }
                }
            }

            if (mHoneyJarCellList.Count > 0)
            {
                // Index 0 of this array is used for the body of each strip and index 1 for its
                // end, so at least two sprites are expected.
                var honeyJarBGsprites = RYCellDisplayManager.SharedInstance().GetBGSpriteForHoneyJar();
                // Strip tiles are scaled by 1.6 horizontally and 1.72 vertically relative to each
                // cell's scale.
                Vector3 instanceScale = new Vector3(1.6f, 1.72f, 1.0f);
                for (int i = 0; i < mHoneyJarCellList.Count; i++)
                {
                    var cellCell = mHoneyJarCellList[i];
                    // Walks the jar's column from the next row index. Rows whose next row is
                    // usable get sprite 0. The strip ends with sprite 1, either on the last grid
                    // row or on the row just before an eInvalid cell. Example: 8 rows, a jar at
                    // row 2 and no invalid cells give sprite 0 on rows 3 to 6 and sprite 1 on row
                    // 7. A jar on the last row gets no strip.
                    for (int j = cellCell.X + 1; j < m_GridRowCount; j++)
                    {
                        // The last grid row always ends the strip with sprite 1, with no
                        // look-ahead past the grid.
                        if (j == m_GridRowCount - 1)
                        {
                            var spawnIndicatorObj = (GameObject)Instantiate(pSpawnIndicator, Vector2.one, pSpawnIndicator.transform.rotation);
                            spawnIndicatorObj.transform.position = m_cells[j, cellCell.Y].gameObject.transform.position;
                            spawnIndicatorObj.transform.parent = m_cells[j, cellCell.Y].gameObject.transform.parent;
                            var scale = new Vector3(m_cells[j, cellCell.Y].transform.localScale.x * instanceScale.x, m_cells[j, cellCell.Y].transform.localScale.y * instanceScale.y, 1.0f);
                            spawnIndicatorObj.transform.localScale = scale;
                            spawnIndicatorObj.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = honeyJarBGsprites[1];
                            break;
                        }
                        else
                        {
                            // Only row j + 1 is tested, so row j itself receives a tile whatever
                            // its own type.
                            if(m_cells[j+1,cellCell.Y].CELL_TYPE == CellTypes.eInvalid)
                            {
                                var spawnIndicatorObj = (GameObject)Instantiate(pSpawnIndicator, Vector2.one, pSpawnIndicator.transform.rotation);
                                spawnIndicatorObj.transform.position = m_cells[j, cellCell.Y].gameObject.transform.position;
                                spawnIndicatorObj.transform.parent = m_cells[j, cellCell.Y].gameObject.transform.parent;
                                var scale = new Vector3(m_cells[j, cellCell.Y].transform.localScale.x * instanceScale.x, m_cells[j, cellCell.Y].transform.localScale.y * instanceScale.y, 1.0f);
                                spawnIndicatorObj.transform.localScale = scale;
                                spawnIndicatorObj.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = honeyJarBGsprites[1];
                                break;
                            }
                            // A body tile; the loop continues to the next row.
                            var spawnIndicatorObj2 = (GameObject)Instantiate(pSpawnIndicator, Vector2.one, pSpawnIndicator.transform.rotation);
                            spawnIndicatorObj2.transform.position = m_cells[j, cellCell.Y].gameObject.transform.position;
                            spawnIndicatorObj2.transform.parent = m_cells[j, cellCell.Y].gameObject.transform.parent;
                            var scale2 = new Vector3(m_cells[j, cellCell.Y].transform.localScale.x * instanceScale.x, m_cells[j, cellCell.Y].transform.localScale.y * instanceScale.y, 1.0f);
                            spawnIndicatorObj2.transform.localScale = scale2;
                            spawnIndicatorObj2.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = honeyJarBGsprites[0];
                        }
                    }
                }
            }
        }
    }
    #endregion
}
