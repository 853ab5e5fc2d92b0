/*
 * Works out which grid cells a cell's booster blast reaches, and starts the blast visuals. One
 * method handles each booster flag set in a bitmask. For each flag it asks the grid manager for
 * candidate cells in each direction, runs them through the same chain of checks, adds the cells
 * that pass to per-direction lists held on the cell, and aims a ray effect from this cell to the
 * farthest cell on each side. A broom-stick ingredient instead gathers valid cells from the whole
 * board. Only after all lists are filled does it run the blast effects and start the coroutine
 * that plays the affected-cell animations.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Remy;
using System.Collections.Generic;

public partial class RYCell : MonoBehaviour,IRYCell {
	#region New Crosss Boaster

	/// <summary>
	/// Every booster flag set in boosterType is handled in this one call, so a mask with both
	/// horizontal and vertical bits fills both direction lists and starts two rays. The branches
	/// are separate ifs, not else-ifs, and none clears its affected-cell list first, so results are
	/// added to whatever those lists already hold. A source cell whose CELL_TYPE is
	/// eBreakableBlocker skips every directional branch, but that check does not guard the
	/// broom-stick branch or the final effect calls.
	/// </summary>
	private void animateAffectedCellsList(int boosterType) {

		// Scoring is skipped when no flag is set or once the level-complete screen has been shown.
		// The rest of the method still runs in both cases, so the broom-stick scan, the effects
		// and the coroutine are unaffected by this test.
		if(boosterType != 0 && !RYGamePlayer.SharedInstance().LEVEL_COMPLETE_SHOWN) {
			// Enum.GetValues returns every declared member, so the loop tests each one against the
			// mask. A member whose value is zero can never pass the bitwise test, so it is never
			// scored.
			IngredientBoosters[] boosterValues = (IngredientBoosters[])Enum.GetValues(typeof(IngredientBoosters));
			for(int i = 0;i < boosterValues.Length;i++) {
				// There is one score update per matching flag. A mask with both the horizontal and
				// vertical bits set calls updateScoreForBooster twice, each time with this cell's
				// m_cellIndex and one booster value.
				if((boosterType & (int)boosterValues[i]) != 0) {
					RYGamePlayer.SharedInstance().updateScoreForBooster(m_cellIndex,boosterValues[i]);
				}
			}
		}

		// The grid manager is fetched once and reused by every branch, both for candidate lookups
		// and for the full cell array in the broom-stick branch.
		RYGridManager gridManager = GameSceneManager.SharedInstance().mGridManager;
		// Every branch below refuses to destroy cells already in the current match. If
		// MATCHED_CELLS is null, the first directional test fails for every candidate and control
		// goes to the else branch, which only moves the ray end point, so no cell is added to a
		// directional list.
		List<RYCell> matchedCells = gridManager.MATCHED_CELLS;

		// ***** Horizontal ****
		if((boosterType & (int)IngredientBoosters.eHorizontalBooster) != 0 && CELL_TYPE != CellTypes.eBreakableBlocker) {
			// AddRange copies the cells the grid manager returns into these new local lists, and
			// the loops below index the local lists.
			List<RYCell> horizontalBoosterListLeft = new List<RYCell>();
			List<RYCell> horizontalBoosterListRight = new List<RYCell>();

			// Left and right are gathered separately because each side gets its own end cell and
			// its own travel time for the ray.
			horizontalBoosterListLeft.AddRange(gridManager.getHorizontalBoosterAffectedCells(this,Positions.eLeft,true));
			horizontalBoosterListRight.AddRange(gridManager.getHorizontalBoosterAffectedCells(this,Positions.eRight,true));

			// MinValue and MaxValue act as markers meaning no cell has been seen on that side yet.
			// The left side tracks the smallest Y and the right side the largest. With this cell
			// at Y 5 and left candidates at Y 4, 3 and 2, the minimum ends at 2 and that cell
			// becomes the left ray end.
			int hAffectedRightMaxYInPath = int.MinValue;
			int hAffectedLeftMinYInPath = int.MaxValue;
			RYCell leftRayEndCell = null;
			RYCell rightRayEndCell = null;

			// Each candidate passes through five nested checks in order and is added to
			// cellsAffectedLeftSide only if it clears all of them. A cell that fails an inner
			// check is dropped and does not move the ray end. A cell that fails only the first
			// check, because it is already matched, still moves the ray end.
			for(int i = 0;i < horizontalBoosterListLeft.Count;i++) {
				// First check: skip cells already in the current match. List.Contains scans the
				// list linearly, so this costs one pass over MATCHED_CELLS for each candidate.
				if(matchedCells != null && !matchedCells.Contains(horizontalBoosterListLeft[i])) {
					// Second check: a glaze cell is taken only when its CELL_INDEX equals this
					// cell's CELL_INDEX. Any non-glaze cell passes this check.
					if((horizontalBoosterListLeft[i].CELL_TYPE == CellTypes.eGlaze && horizontalBoosterListLeft[i].CELL_INDEX == CELL_INDEX) ||
						(horizontalBoosterListLeft[i].CELL_TYPE != CellTypes.eGlaze)) { //this is to makes glaze of neighbour cell broken
						// Third check: a color-specific blocker is taken only when
						// isBlockerDestructionIsValidForColoredBlocker accepts this cell's
						// m_cellIndex against that blocker. Blockers that are not color-specific
						// pass without that call.
						if(!RYGamePlayer.SharedInstance().IsColorSpecificBlocker(horizontalBoosterListLeft[i].CELL_BLOCKER) ||
							(RYGamePlayer.SharedInstance().IsColorSpecificBlocker(horizontalBoosterListLeft[i].CELL_BLOCKER) &&
							RYGamePlayer.SharedInstance().isBlockerDestructionIsValidForColoredBlocker(m_cellIndex,horizontalBoosterListLeft[i].CELL_BLOCKER))) {
							// Fourth check: a wobbly-jelly blocker is taken only when its
							// CELL_INDEX equals this cell's m_cellIndex. Every other blocker
							// passes.
							if(horizontalBoosterListLeft[i].CELL_BLOCKER != IngredientBlockers.eWobblyJelly ||
								(horizontalBoosterListLeft[i].CELL_BLOCKER == IngredientBlockers.eWobblyJelly && m_cellIndex == horizontalBoosterListLeft[i].CELL_INDEX)) { // this condition is for wobbly jelly become unWobbly when adjacent candy is activate.
								// Fifth check: the candidate must have finished its own animation,
								// must not be of type eCandies, and must pass
								// isCellValidForBoosterDestruction. Because && short-circuits,
								// that call runs only after both field tests succeed.
								if((horizontalBoosterListLeft[i].ANIMATION_COMPLETED == true) && (horizontalBoosterListLeft[i].CELL_TYPE != CellTypes.eCandies) &&
									isCellValidForBoosterDestruction(horizontalBoosterListLeft[i])) {
									// cellsAffectedLeftSide is a field of the cell rather than a
									// local, so it outlives this call, and each call adds to it
									// instead of replacing it.
									cellsAffectedLeftSide.Add(horizontalBoosterListLeft[i]);
									// The ray end moves only to an accepted cell with a smaller Y.
									// Among accepted cells, the one with the lowest Y is where the
									// left beam stops.
									if(horizontalBoosterListLeft[i].Y < hAffectedLeftMinYInPath) {
										hAffectedLeftMinYInPath = horizontalBoosterListLeft[i].Y;
										leftRayEndCell = horizontalBoosterListLeft[i];
									}
								}
							}
						}
					}
				}
				else if(horizontalBoosterListLeft[i].Y < hAffectedLeftMinYInPath) {
					// Cells already matched are not added again, but they still lengthen the beam.
					// With this cell at Y 5, a matched cell at Y 1 and the only accepted cell at Y
					// 3, the left ray reaches Y 1.
					hAffectedLeftMinYInPath = horizontalBoosterListLeft[i].Y;
					leftRayEndCell = horizontalBoosterListLeft[i];
				}
			}

			// This loop mirrors the left loop with the comparison reversed. The right end tracks
			// the largest Y, starting from int.MinValue, and accepted cells go to
			// cellsAffectedRightSide.
			for(int i = 0;i < horizontalBoosterListRight.Count;i++) {
				if(matchedCells != null && !matchedCells.Contains(horizontalBoosterListRight[i])) {
					if((horizontalBoosterListRight[i].CELL_TYPE == CellTypes.eGlaze && horizontalBoosterListRight[i].CELL_INDEX == CELL_INDEX) ||
						(horizontalBoosterListRight[i].CELL_TYPE != CellTypes.eGlaze)) { //this is to makes glaze of neighbour cell broken
						if(!RYGamePlayer.SharedInstance().IsColorSpecificBlocker(horizontalBoosterListRight[i].CELL_BLOCKER) ||
							(RYGamePlayer.SharedInstance().IsColorSpecificBlocker(horizontalBoosterListRight[i].CELL_BLOCKER) &&
							RYGamePlayer.SharedInstance().isBlockerDestructionIsValidForColoredBlocker(m_cellIndex,horizontalBoosterListRight[i].CELL_BLOCKER))) {
							if(horizontalBoosterListRight[i].CELL_BLOCKER != IngredientBlockers.eWobblyJelly ||
								(horizontalBoosterListRight[i].CELL_BLOCKER == IngredientBlockers.eWobblyJelly && m_cellIndex == horizontalBoosterListRight[i].CELL_INDEX)) { // this condition is for wobbly jelly become unWobbly when adjacent candy is activate.
								if((horizontalBoosterListRight[i].ANIMATION_COMPLETED == true) && (horizontalBoosterListRight[i].CELL_TYPE != CellTypes.eCandies) &&
									isCellValidForBoosterDestruction(horizontalBoosterListRight[i])) {
									cellsAffectedRightSide.Add(horizontalBoosterListRight[i]);
									if(horizontalBoosterListRight[i].Y > hAffectedRightMaxYInPath) {
										hAffectedRightMaxYInPath = horizontalBoosterListRight[i].Y;
										rightRayEndCell = horizontalBoosterListRight[i];
									}
								}
							}
						}
					}
				}
				else if(horizontalBoosterListRight[i].Y > hAffectedRightMaxYInPath) {
					hAffectedRightMaxYInPath = horizontalBoosterListRight[i].Y;
					rightRayEndCell = horizontalBoosterListRight[i];
				}
			}

			// Travel time defaults to zero, so a side that found no end cell keeps a time of zero.
			float hAffectedMaxLefAnimationTime = 0.0f;

			if(hAffectedLeftMinYInPath != int.MaxValue) {
				// Time grows linearly with the distance in cells along the row. With Y equal to 6
				// and the left end at Y 2, the time is 4 times mBoosterSpeed. Mathf.Abs keeps the
				// value positive for either side.
				hAffectedMaxLefAnimationTime = Mathf.Abs(hAffectedLeftMinYInPath - Y) * mBoosterSpeed;
			}

			float hAffectedMaxRigAnimationTime = 0.0f;

			if(hAffectedRightMaxYInPath != int.MinValue) {
				hAffectedMaxRigAnimationTime = Mathf.Abs(hAffectedRightMaxYInPath - Y) * mBoosterSpeed;
			}

			// The ray effect comes from the display manager and is placed at this cell before
			// StartAnimation receives the two endpoints, so both beams start from here.
			RYRayEffect rayEffect = RYCellDisplayManager.SharedInstance().getRayEffect();
			rayEffect.transform.position = gameObject.transform.position;
			// A side with no end cell gets this cell's own position as its endpoint, paired with
			// the zero time set above. StartAnimation therefore always receives two positions,
			// even when one side is empty.
			rayEffect.StartAnimation(leftRayEndCell == null ? gameObject.transform.position : leftRayEndCell.transform.position,hAffectedMaxLefAnimationTime,
									rightRayEndCell == null ? gameObject.transform.position : rightRayEndCell.transform.position,hAffectedMaxRigAnimationTime,m_cellIndex,IngredientBoosters.eHorizontalBooster, true);

			// The circular blast is played once for this branch, using the booster index of this
			// cell's m_booster.
			newCircularBlastEffect(true,m_booster.m_boosterIndex);
		}

		// ***** Vertical ****
		if((boosterType & (int)IngredientBoosters.eVerticalBooster) != 0 && CELL_TYPE != CellTypes.eBreakableBlocker) {
			// The vertical branch mirrors the horizontal one with X in place of Y. Top tracks the
			// smallest X and bottom the largest, and accepted cells go to cellsAffectedTopSide and
			// cellsAffectedBottomSide.
			List<RYCell> verticalBoosterListTop = new List<RYCell>();
			List<RYCell> verticalBoosterListBottom = new List<RYCell>();

			verticalBoosterListTop.AddRange(gridManager.getVerticalBoosterAffectedCells(this,Positions.eTop,true));
			verticalBoosterListBottom.AddRange(gridManager.getVerticalBoosterAffectedCells(this,Positions.eBottom,true));

			// This uses the same marker scheme as the horizontal branch. With this cell at X 4,
			// top candidates at X 3 and 1 and bottom candidates at X 5 and 7 give end cells at X 1
			// and X 7.
			int vAffectedBottomMaxXInPath = int.MinValue;
			int vAffectedTopMinXInPath = int.MaxValue;
			RYCell topRayEndCell = null;
			RYCell bottomRayEndCell = null;

			// Same five checks as the left loop. Accepted and already-matched cells can both pull
			// the top end toward a smaller X.
			for(int i = 0;i < verticalBoosterListTop.Count;i++) {
				if(matchedCells != null && !matchedCells.Contains(verticalBoosterListTop[i])) {
					if((verticalBoosterListTop[i].CELL_TYPE == CellTypes.eGlaze && verticalBoosterListTop[i].CELL_INDEX == CELL_INDEX) ||
						(verticalBoosterListTop[i].CELL_TYPE != CellTypes.eGlaze)) { //this is to makes glaze of neighbour cell broken
						if(!RYGamePlayer.SharedInstance().IsColorSpecificBlocker(verticalBoosterListTop[i].CELL_BLOCKER) ||
							(RYGamePlayer.SharedInstance().IsColorSpecificBlocker(verticalBoosterListTop[i].CELL_BLOCKER) &&
							RYGamePlayer.SharedInstance().isBlockerDestructionIsValidForColoredBlocker(m_cellIndex,verticalBoosterListTop[i].CELL_BLOCKER))) {
							if(verticalBoosterListTop[i].CELL_BLOCKER != IngredientBlockers.eWobblyJelly ||
								(verticalBoosterListTop[i].CELL_BLOCKER == IngredientBlockers.eWobblyJelly && m_cellIndex == verticalBoosterListTop[i].CELL_INDEX)) { // this condition is for wobbly jelly become unWobbly when adjacent candy is activate.
								if((verticalBoosterListTop[i].ANIMATION_COMPLETED == true) && (verticalBoosterListTop[i].CELL_TYPE != CellTypes.eCandies) &&
									isCellValidForBoosterDestruction(verticalBoosterListTop[i])) {
									cellsAffectedTopSide.Add(verticalBoosterListTop[i]);
									if(verticalBoosterListTop[i].X < vAffectedTopMinXInPath) {
										vAffectedTopMinXInPath = verticalBoosterListTop[i].X;
										topRayEndCell = verticalBoosterListTop[i];
									}
								}
							}
						}
					}
				}
				else if(verticalBoosterListTop[i].X < vAffectedTopMinXInPath) {
					vAffectedTopMinXInPath = verticalBoosterListTop[i].X;
					topRayEndCell = verticalBoosterListTop[i];
				}
			}

			// Bottom counterpart of the loop above. The end moves only toward a larger X, starting
			// from int.MinValue.
			for(int i = 0;i < verticalBoosterListBottom.Count;i++) {
				if(matchedCells != null && !matchedCells.Contains(verticalBoosterListBottom[i])) {
					if((verticalBoosterListBottom[i].CELL_TYPE == CellTypes.eGlaze && verticalBoosterListBottom[i].CELL_INDEX == CELL_INDEX) ||
						(verticalBoosterListBottom[i].CELL_TYPE != CellTypes.eGlaze)) { //this is to makes glaze of neighbour cell broken
						if(!RYGamePlayer.SharedInstance().IsColorSpecificBlocker(verticalBoosterListBottom[i].CELL_BLOCKER) ||
							(RYGamePlayer.SharedInstance().IsColorSpecificBlocker(verticalBoosterListBottom[i].CELL_BLOCKER) &&
							RYGamePlayer.SharedInstance().isBlockerDestructionIsValidForColoredBlocker(m_cellIndex,verticalBoosterListBottom[i].CELL_BLOCKER))) {
							if(verticalBoosterListBottom[i].CELL_BLOCKER != IngredientBlockers.eWobblyJelly ||
								(verticalBoosterListBottom[i].CELL_BLOCKER == IngredientBlockers.eWobblyJelly && m_cellIndex == verticalBoosterListBottom[i].CELL_INDEX)) { // this condition is for wobbly jelly become unWobbly when adjacent candy is activate.
								if((verticalBoosterListBottom[i].ANIMATION_COMPLETED == true) && (verticalBoosterListBottom[i].CELL_TYPE != CellTypes.eCandies) &&
									isCellValidForBoosterDestruction(verticalBoosterListBottom[i])) {
									cellsAffectedBottomSide.Add(verticalBoosterListBottom[i]);
									if(verticalBoosterListBottom[i].X > vAffectedBottomMaxXInPath) {
										vAffectedBottomMaxXInPath = verticalBoosterListBottom[i].X;
										bottomRayEndCell = verticalBoosterListBottom[i];
									}
								}
							}
						}
					}
				}
				else if(verticalBoosterListBottom[i].X > vAffectedBottomMaxXInPath) {
					vAffectedBottomMaxXInPath = verticalBoosterListBottom[i].X;
					bottomRayEndCell = verticalBoosterListBottom[i];
				}
			}

			// With X equal to 4 and the top end at X 1, the top time is 3 times mBoosterSpeed. A
			// bottom end at X 7 gives the same 3 times mBoosterSpeed.
			float vAffectedMaxTopAnimationTime = 0.0f;

			if(vAffectedTopMinXInPath != int.MaxValue) {
				vAffectedMaxTopAnimationTime = Mathf.Abs(vAffectedTopMinXInPath - X) * mBoosterSpeed;
			}

			float vAffectedMaxBottomAnimationTime = 0.0f;

			if(vAffectedBottomMaxXInPath != int.MinValue) {
				vAffectedMaxBottomAnimationTime = Mathf.Abs(vAffectedBottomMaxXInPath - X) * mBoosterSpeed;
			}

			// The vertical beam gets its own effect from the display manager, separate from the
			// horizontal effect fetched earlier in the same call when both flags are set.
			RYRayEffect rayEffect = RYCellDisplayManager.SharedInstance().getRayEffect();
			rayEffect.transform.position = gameObject.transform.position;
			rayEffect.StartAnimation(topRayEndCell == null ? gameObject.transform.position : topRayEndCell.transform.position,vAffectedMaxTopAnimationTime,
									bottomRayEndCell == null ? gameObject.transform.position : bottomRayEndCell.transform.position,vAffectedMaxBottomAnimationTime,m_cellIndex,IngredientBoosters.eVerticalBooster, true);

			// As in the horizontal branch, one circular blast is played after this branch's ray
			// starts.
			newCircularBlastEffect(true,m_booster.m_boosterIndex);
		}

		// ******* BOMBER *******
		if((boosterType & (int)IngredientBoosters.eBomberBooster) != 0 && CELL_TYPE != CellTypes.eBreakableBlocker) {
			// The bomber branch only collects cells. It has no split by direction, no end-cell
			// tracking, no ray effect and no circular blast call of its own.
			List<RYCell> bomberBoosterList = new List<RYCell>();
			bomberBoosterList.AddRange(gridManager.getBomberBoosterAffectedCells(this));

			// It uses the same five checks as the directional loops, but there is no else branch,
			// so matched cells are simply ignored here.
			for(int i = 0;i < bomberBoosterList.Count;i++) {
				if(matchedCells != null && !matchedCells.Contains(bomberBoosterList[i])) {
					if((bomberBoosterList[i].CELL_TYPE == CellTypes.eGlaze && bomberBoosterList[i].CELL_INDEX == CELL_INDEX) ||
						(bomberBoosterList[i].CELL_TYPE != CellTypes.eGlaze)) {
						if(!RYGamePlayer.SharedInstance().IsColorSpecificBlocker(bomberBoosterList[i].CELL_BLOCKER) ||
							(RYGamePlayer.SharedInstance().IsColorSpecificBlocker(bomberBoosterList[i].CELL_BLOCKER) &&
							RYGamePlayer.SharedInstance().isBlockerDestructionIsValidForColoredBlocker(m_cellIndex,bomberBoosterList[i].CELL_BLOCKER))) {
							// this condition is for wobbly jelly become unWobbly when adjacent candy is activate.
							if(bomberBoosterList[i].CELL_BLOCKER != IngredientBlockers.eWobblyJelly ||
								(bomberBoosterList[i].CELL_BLOCKER == IngredientBlockers.eWobblyJelly && m_cellIndex == bomberBoosterList[i].CELL_INDEX)) {
								if((bomberBoosterList[i].ANIMATION_COMPLETED == true) && (bomberBoosterList[i].CELL_TYPE != CellTypes.eCandies) &&
									isCellValidForBoosterDestruction(bomberBoosterList[i])) {
									// Cells enter cellsAffectedBomberSide in the order
									// getBomberBoosterAffectedCells returned them.
									cellsAffectedBomberSide.Add(bomberBoosterList[i]);
								}
							}
						}
					}
				}
			}
		}

		//**** Cross - Horizontal - Vertical ****
		if((boosterType & (int)IngredientBoosters.eCrossBooster) != 0 && CELL_TYPE != CellTypes.eBreakableBlocker) {
			// The cross branch fetches candidates in all four straight directions through
			// getCrossBoosterAffectedCells. It keeps its own lists and end cells, apart from the
			// plain horizontal and vertical branches, so a mask with both the cross and horizontal
			// flags fills both sets of lists.
			List<RYCell> diagonalBoosterListLeft = new List<RYCell>();
			List<RYCell> diagonalBoosterListRight = new List<RYCell>();
			List<RYCell> diagonalBoosterListTop = new List<RYCell>();
			List<RYCell> diagonalBoosterListBottom = new List<RYCell>();

			int crossRightMaxYInPath = int.MinValue;
			int crossLeftMinYInPath = int.MaxValue;
			RYCell crossLeftEndCell = null;
			RYCell crossRightEndCell = null;

			int crossBottomMaxXInPath = int.MinValue;
			int crossTopMinXInPath = int.MaxValue;
			RYCell crossTopEndCell = null;
			RYCell crossBottomEndCell = null;

			diagonalBoosterListLeft.AddRange(gridManager.getCrossBoosterAffectedCells(this,Positions.eLeft,true));
			diagonalBoosterListRight.AddRange(gridManager.getCrossBoosterAffectedCells(this,Positions.eRight,true));
			diagonalBoosterListTop.AddRange(gridManager.getCrossBoosterAffectedCells(this,Positions.eTop,true));
			diagonalBoosterListBottom.AddRange(gridManager.getCrossBoosterAffectedCells(this,Positions.eBottom,true));

			// Left and right use the Y extremes and top and bottom use the X extremes, as in the
			// horizontal and vertical branches. Cells that pass go to the CrossBlaster lists.
			for(int i = 0;i < diagonalBoosterListLeft.Count;i++) {
				if(matchedCells != null && !matchedCells.Contains(diagonalBoosterListLeft[i])) {
					if((diagonalBoosterListLeft[i].CELL_TYPE == CellTypes.eGlaze && diagonalBoosterListLeft[i].CELL_INDEX == CELL_INDEX) ||
						(diagonalBoosterListLeft[i].CELL_TYPE != CellTypes.eGlaze)) {
						if(!RYGamePlayer.SharedInstance().IsColorSpecificBlocker(diagonalBoosterListLeft[i].CELL_BLOCKER) ||
							(RYGamePlayer.SharedInstance().IsColorSpecificBlocker(diagonalBoosterListLeft[i].CELL_BLOCKER) &&
							RYGamePlayer.SharedInstance().isBlockerDestructionIsValidForColoredBlocker(m_cellIndex,diagonalBoosterListLeft[i].CELL_BLOCKER))) {
							// this condition is for wobbly jelly become unWobbly when adjacent candy is activate.
							if(diagonalBoosterListLeft[i].CELL_BLOCKER != IngredientBlockers.eWobblyJelly ||
								(diagonalBoosterListLeft[i].CELL_BLOCKER == IngredientBlockers.eWobblyJelly && m_cellIndex == diagonalBoosterListLeft[i].CELL_INDEX))	{
								if((diagonalBoosterListLeft[i].ANIMATION_COMPLETED == true) && (diagonalBoosterListLeft[i].CELL_TYPE != CellTypes.eCandies) &&
									isCellValidForBoosterDestruction(diagonalBoosterListLeft[i])) {
									cellsAffectedLeftSideCrossBlaster.Add(diagonalBoosterListLeft[i]);
									if(diagonalBoosterListLeft[i].Y < crossLeftMinYInPath) {
										crossLeftMinYInPath = diagonalBoosterListLeft[i].Y;
										crossLeftEndCell = diagonalBoosterListLeft[i];
									}
								}
							}
						}
					}
				}
				else if(diagonalBoosterListLeft[i].Y < crossLeftMinYInPath) {
					crossLeftMinYInPath = diagonalBoosterListLeft[i].Y;
					crossLeftEndCell = diagonalBoosterListLeft[i];
				}
			}

			for(int i = 0;i < diagonalBoosterListRight.Count;i++) {
				if(matchedCells != null && !matchedCells.Contains(diagonalBoosterListRight[i])) {
					if((diagonalBoosterListRight[i].CELL_TYPE == CellTypes.eGlaze && diagonalBoosterListRight[i].CELL_INDEX == CELL_INDEX) ||
						(diagonalBoosterListRight[i].CELL_TYPE != CellTypes.eGlaze)) {
						if(!RYGamePlayer.SharedInstance().IsColorSpecificBlocker(diagonalBoosterListRight[i].CELL_BLOCKER) ||
							(RYGamePlayer.SharedInstance().IsColorSpecificBlocker(diagonalBoosterListRight[i].CELL_BLOCKER) &&
							RYGamePlayer.SharedInstance().isBlockerDestructionIsValidForColoredBlocker(m_cellIndex,diagonalBoosterListRight[i].CELL_BLOCKER))) {
							// this condition is for wobbly jelly become unWobbly when adjacent candy is activate.
							if(diagonalBoosterListRight[i].CELL_BLOCKER != IngredientBlockers.eWobblyJelly ||
								(diagonalBoosterListRight[i].CELL_BLOCKER == IngredientBlockers.eWobblyJelly && m_cellIndex == diagonalBoosterListRight[i].CELL_INDEX)) {
								if((diagonalBoosterListRight[i].ANIMATION_COMPLETED == true) && (diagonalBoosterListRight[i].CELL_TYPE != CellTypes.eCandies) &&
									isCellValidForBoosterDestruction(diagonalBoosterListRight[i])) {
									cellsAffectedRightSideCrossBlaster.Add(diagonalBoosterListRight[i]);
									if(diagonalBoosterListRight[i].Y > crossRightMaxYInPath) {
										crossRightMaxYInPath = diagonalBoosterListRight[i].Y;
										crossRightEndCell = diagonalBoosterListRight[i];
									}
								}
							}
						}
					}
				}
				else if(diagonalBoosterListRight[i].Y > crossRightMaxYInPath) {
					crossRightMaxYInPath = diagonalBoosterListRight[i].Y;
					crossRightEndCell = diagonalBoosterListRight[i];
				}
			}

			// The top side of the cross tracks the smallest X, and accepted cells go to
			// cellsAffectedTopSideCrossBlaster.
			for(int i = 0;i < diagonalBoosterListTop.Count;i++) {
				if(matchedCells != null && !matchedCells.Contains(diagonalBoosterListTop[i])) {
					if((diagonalBoosterListTop[i].CELL_TYPE == CellTypes.eGlaze && diagonalBoosterListTop[i].CELL_INDEX == CELL_INDEX) ||
						(diagonalBoosterListTop[i].CELL_TYPE != CellTypes.eGlaze)) {
						if(!RYGamePlayer.SharedInstance().IsColorSpecificBlocker(diagonalBoosterListTop[i].CELL_BLOCKER) ||
							(RYGamePlayer.SharedInstance().IsColorSpecificBlocker(diagonalBoosterListTop[i].CELL_BLOCKER) &&
							RYGamePlayer.SharedInstance().isBlockerDestructionIsValidForColoredBlocker(m_cellIndex,diagonalBoosterListTop[i].CELL_BLOCKER))) {
							// this condition is for wobbly jelly become unWobbly when adjacent candy is activate.
							if(diagonalBoosterListTop[i].CELL_BLOCKER != IngredientBlockers.eWobblyJelly ||
								(diagonalBoosterListTop[i].CELL_BLOCKER == IngredientBlockers.eWobblyJelly && m_cellIndex == diagonalBoosterListTop[i].CELL_INDEX)) {
								if((diagonalBoosterListTop[i].ANIMATION_COMPLETED == true) && (diagonalBoosterListTop[i].CELL_TYPE != CellTypes.eCandies) &&
									isCellValidForBoosterDestruction(diagonalBoosterListTop[i])) {
									cellsAffectedTopSideCrossBlaster.Add(diagonalBoosterListTop[i]);
									if(diagonalBoosterListTop[i].X < crossTopMinXInPath) {
										crossTopMinXInPath = diagonalBoosterListTop[i].X;
										crossTopEndCell = diagonalBoosterListTop[i];
									}
								}
							}
						}
					}
				}
				else if(diagonalBoosterListTop[i].X < crossTopMinXInPath) {
					crossTopMinXInPath = diagonalBoosterListTop[i].X;
					crossTopEndCell = diagonalBoosterListTop[i];
				}
			}

			for(int i = 0;i < diagonalBoosterListBottom.Count;i++) {
				if(matchedCells != null && !matchedCells.Contains(diagonalBoosterListBottom[i])) {
					if((diagonalBoosterListBottom[i].CELL_TYPE == CellTypes.eGlaze && diagonalBoosterListBottom[i].CELL_INDEX == CELL_INDEX) ||
						(diagonalBoosterListBottom[i].CELL_TYPE != CellTypes.eGlaze)) {
						if(!RYGamePlayer.SharedInstance().IsColorSpecificBlocker(diagonalBoosterListBottom[i].CELL_BLOCKER) ||
							(RYGamePlayer.SharedInstance().IsColorSpecificBlocker(diagonalBoosterListBottom[i].CELL_BLOCKER) &&
							RYGamePlayer.SharedInstance().isBlockerDestructionIsValidForColoredBlocker(m_cellIndex,diagonalBoosterListBottom[i].CELL_BLOCKER))) {
							// this condition is for wobbly jelly become unWobbly when adjacent candy is activate.
							if(diagonalBoosterListBottom[i].CELL_BLOCKER != IngredientBlockers.eWobblyJelly ||
								(diagonalBoosterListBottom[i].CELL_BLOCKER == IngredientBlockers.eWobblyJelly && m_cellIndex == diagonalBoosterListBottom[i].CELL_INDEX)) {
								if((diagonalBoosterListBottom[i].ANIMATION_COMPLETED == true) && (diagonalBoosterListBottom[i].CELL_TYPE != CellTypes.eCandies) &&
									isCellValidForBoosterDestruction(diagonalBoosterListBottom[i])) {
									cellsAffectedBottomSideCrossBlaster.Add(diagonalBoosterListBottom[i]);
									if(diagonalBoosterListBottom[i].X > crossBottomMaxXInPath) {
										crossBottomMaxXInPath = diagonalBoosterListBottom[i].X;
										crossBottomEndCell = diagonalBoosterListBottom[i];
									}
								}
							}
						}
					}
				}
				else if(diagonalBoosterListBottom[i].X > crossBottomMaxXInPath) {
					crossBottomMaxXInPath = diagonalBoosterListBottom[i].X;
					crossBottomEndCell = diagonalBoosterListBottom[i];
				}
			}

			// Four times are computed, each from the extreme coordinate on one side relative to
			// this cell, and each stays zero when its side found nothing.
			float crossTopAnimationTime = 0.0f;

			if(crossTopMinXInPath != int.MaxValue) {
				crossTopAnimationTime = Mathf.Abs(crossTopMinXInPath - X) * mBoosterSpeed;
			}

			float crossBottomAnimationTime = 0.0f;

			if(crossBottomMaxXInPath != int.MinValue) {
				crossBottomAnimationTime = Mathf.Abs(crossBottomMaxXInPath - X) * mBoosterSpeed;
			}

			float crossLeftAnimationTime = 0.0f;

			if(crossLeftMinYInPath != int.MaxValue) {
				crossLeftAnimationTime = Mathf.Abs(crossLeftMinYInPath - Y) * mBoosterSpeed;
			}

			float crossRightAnimationTime = 0.0f;

			if(crossRightMaxYInPath != int.MinValue) {
				crossRightAnimationTime = Mathf.Abs(crossRightMaxYInPath - Y) * mBoosterSpeed;
			}

			// vertical part
			RYRayEffect verticalRayEffect = RYCellDisplayManager.SharedInstance().getRayEffect();
			// Two separate ray effects are fetched so the vertical and horizontal beams of the
			// cross are each set up with their own StartAnimation call and booster type.
			verticalRayEffect.transform.position = gameObject.transform.position;
			verticalRayEffect.StartAnimation(crossTopEndCell == null ? gameObject.transform.position : crossTopEndCell.transform.position,crossLeftAnimationTime,
									crossBottomEndCell == null ? gameObject.transform.position : crossBottomEndCell.transform.position,crossRightAnimationTime,m_cellIndex,IngredientBoosters.eVerticalBooster, true);

			// horizontal part
			RYRayEffect horizontalRayEffect = RYCellDisplayManager.SharedInstance().getRayEffect();
			horizontalRayEffect.transform.position = gameObject.transform.position;
			horizontalRayEffect.StartAnimation(crossLeftEndCell == null ? gameObject.transform.position : crossLeftEndCell.transform.position,crossTopAnimationTime,
									crossRightEndCell == null ? gameObject.transform.position : crossRightEndCell.transform.position,crossBottomAnimationTime,m_cellIndex,IngredientBoosters.eHorizontalBooster, true);

			// Only one circular blast is played for the whole cross, after both beams have been
			// started.
			newCircularBlastEffect(true,m_booster.m_boosterIndex);
		}

		//*** CROSS DAIGONAL *****
		if((boosterType & (int)IngredientBoosters.eXcrossBooster) != 0 && CELL_TYPE != CellTypes.eBreakableBlocker) {
			// The diagonal branch works on the four diagonals returned by
			// getDiagonalBoosterAffectedCells. It uses the same five checks and the same
			// accept-or-extend logic as the straight branches.
			List<RYCell> diagonalBoosterListLeftBottom = new List<RYCell>();
			List<RYCell> diagonalBoosterListRightTop = new List<RYCell>();
			List<RYCell> diagonalBoosterListLeftTop = new List<RYCell>();
			List<RYCell> diagonalBoosterListRightBottom = new List<RYCell>();

			// Each diagonal tracks one coordinate: bottom-left the smallest Y, top-right the
			// largest Y, top-left the smallest X and bottom-right the largest X.
			int topRightMaxYInPath = int.MinValue;
			int topLeftMinXInPath = int.MaxValue;
			RYCell bottomLeftEndCell = null;
			RYCell topRightEndCell = null;

			int bottomRightMaxXInPath = int.MinValue;
			int bottomLeftMinYInPath = int.MaxValue;
			RYCell topLeftEndCell = null;
			RYCell bottomRightEndCell = null;

			diagonalBoosterListLeftBottom.AddRange(gridManager.getDiagonalBoosterAffectedCells(this,Positions.eBottomLeft,true));
			diagonalBoosterListRightTop.AddRange(gridManager.getDiagonalBoosterAffectedCells(this,Positions.eTopRight,true));
			diagonalBoosterListLeftTop.AddRange(gridManager.getDiagonalBoosterAffectedCells(this,Positions.eTopLeft,true));
			diagonalBoosterListRightBottom.AddRange(gridManager.getDiagonalBoosterAffectedCells(this,Positions.eBottomRight,true));

			// Accepted cells go to cellsAffectedBottomLeftSideDiagonalBlaster. Both accepted and
			// already-matched cells may move the bottom-left end.
			for(int i = 0;i < diagonalBoosterListLeftBottom.Count;i++) {
				if(matchedCells != null && !matchedCells.Contains(diagonalBoosterListLeftBottom[i])) {
					if((diagonalBoosterListLeftBottom[i].CELL_TYPE == CellTypes.eGlaze && diagonalBoosterListLeftBottom[i].CELL_INDEX == CELL_INDEX) ||
						(diagonalBoosterListLeftBottom[i].CELL_TYPE != CellTypes.eGlaze)) {
						if(!RYGamePlayer.SharedInstance().IsColorSpecificBlocker(diagonalBoosterListLeftBottom[i].CELL_BLOCKER) ||
							(RYGamePlayer.SharedInstance().IsColorSpecificBlocker(diagonalBoosterListLeftBottom[i].CELL_BLOCKER) &&
							RYGamePlayer.SharedInstance().isBlockerDestructionIsValidForColoredBlocker(m_cellIndex,diagonalBoosterListLeftBottom[i].CELL_BLOCKER))) {
							// this condition is for wobbly jelly become unWobbly when adjacent candy is activate.
							if(diagonalBoosterListLeftBottom[i].CELL_BLOCKER != IngredientBlockers.eWobblyJelly ||
								(diagonalBoosterListLeftBottom[i].CELL_BLOCKER == IngredientBlockers.eWobblyJelly && m_cellIndex == diagonalBoosterListLeftBottom[i].CELL_INDEX))
							{
								if((diagonalBoosterListLeftBottom[i].ANIMATION_COMPLETED == true) && (diagonalBoosterListLeftBottom[i].CELL_TYPE != CellTypes.eCandies) &&
									isCellValidForBoosterDestruction(diagonalBoosterListLeftBottom[i])) {
									cellsAffectedBottomLeftSideDiagonalBlaster.Add(diagonalBoosterListLeftBottom[i]);
									if(diagonalBoosterListLeftBottom[i].Y < bottomLeftMinYInPath) {
										bottomLeftMinYInPath = diagonalBoosterListLeftBottom[i].Y;
										bottomLeftEndCell = diagonalBoosterListLeftBottom[i];
									}
								}
							}
						}
					}
				}
				else if(diagonalBoosterListLeftBottom[i].Y < bottomLeftMinYInPath) {
					bottomLeftMinYInPath = diagonalBoosterListLeftBottom[i].Y;
					bottomLeftEndCell = diagonalBoosterListLeftBottom[i];
				}
			}

			// Top-right loop. Its end moves toward a larger Y, and accepted cells go to
			// cellsAffectedTopRightSideDiagonalBlaster.
			for(int i = 0;i < diagonalBoosterListRightTop.Count;i++) {
				if(matchedCells != null && !matchedCells.Contains(diagonalBoosterListRightTop[i])) {
					if((diagonalBoosterListRightTop[i].CELL_TYPE == CellTypes.eGlaze && diagonalBoosterListRightTop[i].CELL_INDEX == CELL_INDEX) ||
						(diagonalBoosterListRightTop[i].CELL_TYPE != CellTypes.eGlaze)) {
						if(!RYGamePlayer.SharedInstance().IsColorSpecificBlocker(diagonalBoosterListRightTop[i].CELL_BLOCKER) ||
							(RYGamePlayer.SharedInstance().IsColorSpecificBlocker(diagonalBoosterListRightTop[i].CELL_BLOCKER) &&
							RYGamePlayer.SharedInstance().isBlockerDestructionIsValidForColoredBlocker(m_cellIndex,diagonalBoosterListRightTop[i].CELL_BLOCKER))) {
							// this condition is for wobbly jelly become unWobbly when adjacent candy is activate.
							if(diagonalBoosterListRightTop[i].CELL_BLOCKER != IngredientBlockers.eWobblyJelly ||
								(diagonalBoosterListRightTop[i].CELL_BLOCKER == IngredientBlockers.eWobblyJelly && m_cellIndex == diagonalBoosterListRightTop[i].CELL_INDEX)) {
								if((diagonalBoosterListRightTop[i].ANIMATION_COMPLETED == true) && (diagonalBoosterListRightTop[i].CELL_TYPE != CellTypes.eCandies) &&
									isCellValidForBoosterDestruction(diagonalBoosterListRightTop[i])) {
									cellsAffectedTopRightSideDiagonalBlaster.Add(diagonalBoosterListRightTop[i]);
									if(diagonalBoosterListRightTop[i].Y > topRightMaxYInPath) {
										topRightMaxYInPath = diagonalBoosterListRightTop[i].Y;
										topRightEndCell = diagonalBoosterListRightTop[i];
									}
								}
							}
						}
					}
				}
				else if(diagonalBoosterListRightTop[i].Y > topRightMaxYInPath) {
					topRightMaxYInPath = diagonalBoosterListRightTop[i].Y;
					topRightEndCell = diagonalBoosterListRightTop[i];
				}
			}


			// Top-left loop. Its end moves toward a smaller X, and accepted cells go to
			// cellsAffectedTopLeftSideDiagonalBlaster.
			for(int i = 0;i < diagonalBoosterListLeftTop.Count;i++) {
				if(matchedCells != null && !matchedCells.Contains(diagonalBoosterListLeftTop[i])) {
					if((diagonalBoosterListLeftTop[i].CELL_TYPE == CellTypes.eGlaze && diagonalBoosterListLeftTop[i].CELL_INDEX == CELL_INDEX) ||
						(diagonalBoosterListLeftTop[i].CELL_TYPE != CellTypes.eGlaze)) {
						if(!RYGamePlayer.SharedInstance().IsColorSpecificBlocker(diagonalBoosterListLeftTop[i].CELL_BLOCKER) ||
							(RYGamePlayer.SharedInstance().IsColorSpecificBlocker(diagonalBoosterListLeftTop[i].CELL_BLOCKER) &&
							RYGamePlayer.SharedInstance().isBlockerDestructionIsValidForColoredBlocker(m_cellIndex,diagonalBoosterListLeftTop[i].CELL_BLOCKER))) {
							// this condition is for wobbly jelly become unWobbly when adjacent candy is activate.
							if(diagonalBoosterListLeftTop[i].CELL_BLOCKER != IngredientBlockers.eWobblyJelly ||
								(diagonalBoosterListLeftTop[i].CELL_BLOCKER == IngredientBlockers.eWobblyJelly && m_cellIndex == diagonalBoosterListLeftTop[i].CELL_INDEX)) {
								if((diagonalBoosterListLeftTop[i].ANIMATION_COMPLETED == true) && (diagonalBoosterListLeftTop[i].CELL_TYPE != CellTypes.eCandies) &&
									isCellValidForBoosterDestruction(diagonalBoosterListLeftTop[i])) {
									cellsAffectedTopLeftSideDiagonalBlaster.Add(diagonalBoosterListLeftTop[i]);
									if(diagonalBoosterListLeftTop[i].X < topLeftMinXInPath) {
										topLeftMinXInPath = diagonalBoosterListLeftTop[i].X;
										topLeftEndCell = diagonalBoosterListLeftTop[i];
									}
								}
							}
						}
					}
				}
				else if(diagonalBoosterListLeftTop[i].X < topLeftMinXInPath) {
					topLeftMinXInPath = diagonalBoosterListLeftTop[i].X;
					topLeftEndCell = diagonalBoosterListLeftTop[i];
				}
			}


			// Bottom-right loop. Its end moves toward a larger X, and accepted cells go to
			// cellsAffectedBottomRightSideDiagonalBlaster.
			for(int i = 0;i < diagonalBoosterListRightBottom.Count;i++) {
				if(matchedCells != null && !matchedCells.Contains(diagonalBoosterListRightBottom[i])) {
					if((diagonalBoosterListRightBottom[i].CELL_TYPE == CellTypes.eGlaze && diagonalBoosterListRightBottom[i].CELL_INDEX == CELL_INDEX) ||
						(diagonalBoosterListRightBottom[i].CELL_TYPE != CellTypes.eGlaze)) {
						if(!RYGamePlayer.SharedInstance().IsColorSpecificBlocker(diagonalBoosterListRightBottom[i].CELL_BLOCKER) ||
							(RYGamePlayer.SharedInstance().IsColorSpecificBlocker(diagonalBoosterListRightBottom[i].CELL_BLOCKER) &&
							RYGamePlayer.SharedInstance().isBlockerDestructionIsValidForColoredBlocker(m_cellIndex,diagonalBoosterListRightBottom[i].CELL_BLOCKER))) {
							// this condition is for wobbly jelly become unWobbly when adjacent candy is activate.
							if(diagonalBoosterListRightBottom[i].CELL_BLOCKER != IngredientBlockers.eWobblyJelly ||
								(diagonalBoosterListRightBottom[i].CELL_BLOCKER == IngredientBlockers.eWobblyJelly && m_cellIndex == diagonalBoosterListRightBottom[i].CELL_INDEX)) {
								if((diagonalBoosterListRightBottom[i].ANIMATION_COMPLETED == true) && (diagonalBoosterListRightBottom[i].CELL_TYPE != CellTypes.eCandies) &&
									isCellValidForBoosterDestruction(diagonalBoosterListRightBottom[i])) {
									cellsAffectedBottomRightSideDiagonalBlaster.Add(diagonalBoosterListRightBottom[i]);
									if(diagonalBoosterListRightBottom[i].X > bottomRightMaxXInPath) {
										bottomRightMaxXInPath = diagonalBoosterListRightBottom[i].X;
										bottomRightEndCell = diagonalBoosterListRightBottom[i];
									}
								}
							}
						}
					}
				}
				else if(diagonalBoosterListRightBottom[i].X > bottomRightMaxXInPath) {
					bottomRightMaxXInPath = diagonalBoosterListRightBottom[i].X;
					bottomRightEndCell = diagonalBoosterListRightBottom[i];
				}
			}

			// Unlike the straight branches, whether a diagonal time is computed depends on whether
			// an end cell exists, not on the marker values, and the time uses straight-line
			// distance.
			float topRightAnimationTime = 0.0f;
			float topLeftAnimationTime = 0.0f;
			float bottomLeftAnimationTime = 0.0f;
			float bottomRightAnimationTime = 0.0f;

			if(topRightEndCell != null) {
				// Distance is the square root of the summed squared X and Y offsets. An end cell 2
				// rows and 2 columns away gives sqrt(8), about 2.83, times mBoosterSpeed, against
				// 2 times mBoosterSpeed for a straight beam of 2 cells. The integer products are
				// computed before the cast to float.
				topRightAnimationTime = Mathf.Sqrt((float)((topRightEndCell.X - X) * (topRightEndCell.X - X) + (topRightEndCell.Y - Y) * (topRightEndCell.Y - Y))) * mBoosterSpeed;
			}

			if(topLeftEndCell != null) {
				topLeftAnimationTime = Mathf.Sqrt((float)((topLeftEndCell.X - X) * (topLeftEndCell.X - X) + (topLeftEndCell.Y - Y) * (topLeftEndCell.Y - Y))) * mBoosterSpeed;
			}

			if(bottomLeftEndCell != null) {
				bottomLeftAnimationTime = Mathf.Sqrt((float)((bottomLeftEndCell.X - X) * (bottomLeftEndCell.X - X) + (bottomLeftEndCell.Y - Y) * (bottomLeftEndCell.Y - Y))) * mBoosterSpeed;
			}

			if(bottomRightEndCell != null) {
				bottomRightAnimationTime = Mathf.Sqrt((float)((bottomRightEndCell.X - X) * (bottomRightEndCell.X - X) + (bottomRightEndCell.Y - Y) * (bottomRightEndCell.Y - Y))) * mBoosterSpeed;
			}

			// top left to bottom right
			RYRayEffect leftDiagonalRayEffect = RYCellDisplayManager.SharedInstance().getRayEffect();
			leftDiagonalRayEffect.transform.position = gameObject.transform.position;
			// One effect runs from top-left to bottom-right, each half with its own time, starting
			// from this cell's position.
			leftDiagonalRayEffect.StartAnimation(topLeftEndCell == null ? gameObject.transform.position : topLeftEndCell.transform.position,topLeftAnimationTime,
									bottomRightEndCell == null ? gameObject.transform.position : bottomRightEndCell.transform.position,bottomRightAnimationTime,m_cellIndex,IngredientBoosters.eDiagonalBooster, true);

			// bottom left to top right
			RYRayEffect rightDiagonalRayEffect = RYCellDisplayManager.SharedInstance().getRayEffect();
			rightDiagonalRayEffect.transform.position = gameObject.transform.position;
			// The second effect runs from bottom-left to top-right. An empty diagonal falls back
			// to this cell's position with zero time, as in the other branches.
			rightDiagonalRayEffect.StartAnimation(bottomLeftEndCell == null ? gameObject.transform.position : bottomLeftEndCell.transform.position,bottomLeftAnimationTime,
									topRightEndCell == null ? gameObject.transform.position : topRightEndCell.transform.position,topRightAnimationTime,m_cellIndex,IngredientBoosters.e3MovesBooster, true);

			// Like the other ray branches, this one plays a single circular blast, so a mask with
			// several ray flags triggers it once per matching branch.
			newCircularBlastEffect(true,m_booster.m_boosterIndex);
		}

		//*** BroomStick *****
		if(m_cellIndex == IngredientsType.eBroomStick && m_cellBlockerType == IngredientBlockers.eNone) {
			// This branch requires this cell's own index to be eBroomStick and its blocker type to
			// be eNone. The index is reset to eNone at once, so a later call on the same cell no
			// longer enters this branch.
			m_cellIndex = IngredientsType.eNone;
			// m_displayBroomStick is set true only on this path; any call that skips this branch
			// sets it false in the else below.
			m_displayBroomStick = true;

			List<RYCell> broomStickList = new List<RYCell>();
			// The broom stick ignores direction and scans the whole CELL_HOLDER array, TOTAL_ROWS
			// rows by TOTAL_COLUMNS columns.
			RYCell[,] CELL_HOLDER = gridManager.CELL_HOLDER;

			for(int i = 0;i < gridManager.TOTAL_ROWS;i++) {
				for(int j = 0;j < gridManager.TOTAL_COLUMNS;j++) {
					// Only cells of type eInvalid are left out of the board scan. Every array
					// entry must be non-null, because CELL_TYPE is read without a null test.
					if(CELL_HOLDER[i,j].CELL_TYPE != CellTypes.eInvalid) {
						broomStickList.Add(CELL_HOLDER[i,j]);
					}
				}
			}

			for(int i = 0;i < broomStickList.Count;i++) {
				// Here a null MATCHED_CELLS counts as not matched, so the board scan still adds
				// cells.
				bool isMatched = matchedCells != null && matchedCells.Contains(broomStickList[i]);
				// A board cell is dropped if it is this cell, a candy, an item, another broom
				// stick or a glaze cell, or if isCellValidForBoosterDestruction rejects it. The
				// colored-blocker and wobbly-jelly checks of the directional branches are not
				// applied here.
				if(!isMatched && this != broomStickList[i] && broomStickList[i].CELL_TYPE != CellTypes.eCandies && broomStickList[i].CELL_TYPE != CellTypes.eItem &&
					broomStickList[i].CELL_INDEX != IngredientsType.eBroomStick && broomStickList[i].CELL_TYPE != CellTypes.eGlaze &&  //this is to makes glaze of neighbour cell broken
					isCellValidForBoosterDestruction(broomStickList[i])) {
					// A cell that passed the filter above and has finished animating is always
					// taken.
					if(broomStickList[i].ANIMATION_COMPLETED == true) {
						cellsAffectedBroomStickSide.Add(broomStickList[i]);
					}
					else if(broomStickList[i].CELL_BOOSTER == (int)IngredientBoosters.eNone) {
						// A cell still animating is taken only when it carries no booster, that
						// is, when CELL_BOOSTER equals eNone.
						cellsAffectedBroomStickSide.Add(broomStickList[i]);
					}
				}
			}
		}
		else {
			// Any call that does not take the broom-stick path resets m_displayBroomStick to
			// false.
			m_displayBroomStick = false;
		}

		// This runs after every branch has filled its lists, with the same mask that drove the
		// branches.
		boosterBlastEffects(boosterType);
		// The coroutine is started last, so its first step already sees every affected-cell list
		// this call filled.
		StartCoroutine(playAnimationForAffectedCells());
	}
	#endregion

}
