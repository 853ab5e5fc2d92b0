/*
 * Expands booster effects and updates the board after a match, working on grid state shared across
 * the partial class: m_cells, m_matchedCells, m_boosterSelectedCells and the cell-eater flag.
 * getBoosterHighlightedCells collects every cell a matched booster reaches and follows chain
 * reactions through boosters it uncovers. updateBoosterPositions walks the matched chain,
 * recolours cells around colour-converter cells, and folds each earlier cell's booster bits into
 * the chain's last cell through removeBoosterAfromB and getCombinedBoosterType.
 * isSticksBlockingMatch decides whether sticks between two neighbours stop a link.
 * updateCellEatersMoves counts eater timers down, moveCellEaters moves the eaters whose count has
 * run out, and GetCellsForBunny picks random normal cells as targets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Remy;

public partial class RYGridManager : MonoBehaviour
{
    #region Booster Matched Cells
	/// <summary>
	/// Gets the booster highlighted cells on first match.. stores the cells in a new list which are all going to be highlighted later basedon the user selection.
	/// </summary>
	/// <param name="inCell">In cell.</param>
	///
	private void getBoosterHighlightedCells(RYCell inCell,int booster)
	{
		// The selection list is created on first use and kept across the recursive calls below, so
		// it builds up every cell reached by any booster in the chain.
		if (m_boosterSelectedCells == null) {
			m_boosterSelectedCells = new List<RYCell> ();
		}
		// tempList holds only the cells this call newly reaches; it is filtered below before
		// anything is committed.
		List<RYCell> tempList = new List<RYCell>();

		//Horizontal Effect
		if ((inCell.CELL_BOOSTER & (int)IngredientBoosters.eHorizontalBooster) != 0)
		{
			// Each booster bit is tested on its own with a bitwise AND, so a cell carrying several
			// bits, such as horizontal and vertical, contributes the union of their areas.
			tempList.AddRange(getHorizontalBoosterAffectedCells(inCell, Positions.eLeft, false));		
			tempList.AddRange(getHorizontalBoosterAffectedCells(inCell, Positions.eRight, false));
		}

		//Vertical Effect
		if ((inCell.CELL_BOOSTER & (int)IngredientBoosters.eVerticalBooster) != 0)
		{
			tempList.AddRange(getVerticalBoosterAffectedCells(inCell, Positions.eTop, false));			
			tempList.AddRange(getVerticalBoosterAffectedCells(inCell, Positions.eBottom, false));
		}

		//Cross Effect
		if ((inCell.CELL_BOOSTER & (int)IngredientBoosters.eCrossBooster) != 0)
		{
			// The cross effect is collected one direction at a time, in four separate calls.
			tempList.AddRange(getCrossBoosterAffectedCells(inCell, Positions.eTop, false));
			tempList.AddRange(getCrossBoosterAffectedCells(inCell, Positions.eBottom, false));
			tempList.AddRange(getCrossBoosterAffectedCells(inCell, Positions.eLeft, false));
			tempList.AddRange(getCrossBoosterAffectedCells(inCell, Positions.eRight, false));
		}

		//Diagonal Effect
		if ((inCell.CELL_BOOSTER & (int)IngredientBoosters.eDiagonalBooster) != 0)
		{

			tempList.AddRange(getDiagonalBoosterAffectedCells(inCell, Positions.eTopLeft, false));
			tempList.AddRange(getDiagonalBoosterAffectedCells(inCell, Positions.eTopRight, false));
			tempList.AddRange(getDiagonalBoosterAffectedCells(inCell, Positions.eBottomLeft, false));
			tempList.AddRange(getDiagonalBoosterAffectedCells(inCell, Positions.eBottomRight, false));

		}

		//Square Effect
		if ((inCell.CELL_BOOSTER & (int)IngredientBoosters.eBomberEffect) != 0)
		{
			// The bomber area takes no direction, so a single call covers it.
			tempList.AddRange(getBomberBoosterAffectedCells(inCell));
		}

		// FOR MULTI-BOOSTERS IN SAME CONTEXT
		for (int i = tempList.Count - 1; i >= 0; i--)
		{
			// Walking backwards keeps indices that are not yet visited from shifting when an entry
			// is removed. Dropping cells that were already selected means a cell is expanded only
			// the first time it is reached, which keeps the recursion finite.
			if (m_boosterSelectedCells.Contains(tempList[i]))
			{
				tempList.Remove(tempList[i]);
			}
		}

		for (int i = tempList.Count - 1; i >= 0; i--)
		{
			// Cells in the player's matched chain are dropped as well, so they never enter the
			// booster selection.
			if (m_matchedCells.Contains(tempList[i]))
			{
				tempList.Remove(tempList[i]);
			}
		}

		
		// Committed before recursing, so nested calls see these cells as already selected and
		// filter them out.
		m_boosterSelectedCells.AddRange(tempList);

		// Chain reaction: each newly reached cell that carries a booster bit and is not a
		// breakable blocker triggers a recursive call for every bit it has. The callee reads
		// inCell.CELL_BOOSTER itself, so the first call already covers all of that cell's bits,
		// and the later calls for the same cell find their cells already selected.
		for(int i=0;i<tempList.Count;i++)
		{
     		if(((tempList[i].CELL_BOOSTER&(int)IngredientBoosters.eHorizontalBooster)!=0)&&(tempList[i].CELL_TYPE!=CellTypes.eBreakableBlocker))
			{
				getBoosterHighlightedCells(tempList[i],m_boosterSelectedCells[i].CELL_BOOSTER);
			}
			if(((tempList[i].CELL_BOOSTER&(int)IngredientBoosters.eVerticalBooster)!=0)&&(tempList[i].CELL_TYPE!=CellTypes.eBreakableBlocker))
			{
				getBoosterHighlightedCells(tempList[i],tempList[i].CELL_BOOSTER);
			}
			if(((tempList[i].CELL_BOOSTER&(int)IngredientBoosters.eBomberEffect)!=0)&&(tempList[i].CELL_TYPE!=CellTypes.eBreakableBlocker))
			{
				getBoosterHighlightedCells(tempList[i],(int)IngredientBoosters.eBomberEffect);

			}
		if(((tempList[i].CELL_BOOSTER&(int)IngredientBoosters.eCrossBooster)!=0)&&(tempList[i].CELL_TYPE!=CellTypes.eBreakableBlocker))
			{
				getBoosterHighlightedCells(tempList[i],(int)IngredientBoosters.eCrossBooster);
			}

			if(((tempList[i].CELL_BOOSTER&(int)IngredientBoosters.eDiagonalBooster)!=0)&&(tempList[i].CELL_TYPE!=CellTypes.eBreakableBlocker))
			{
				getBoosterHighlightedCells(tempList[i],(int)IngredientBoosters.eDiagonalBooster);
			}
		}

	}

	/// <summary>
	/// Whenever we finish this level for the first time we will tell the game manager that the user used his first Move, using the following event.
	/// </summary>
	private event GameEvent FirstMatch;

	/// <summary>
	/// This is to hide unlocks during tutorial.
	/// </summary>
	private void firstMatchDone()
	{
		// Marks the player as having made a first move, then hides the upgrade-chef button,
		// unloads the character sprite and moves the boosters panel down. It touches only these
		// singletons and no grid state.
		RYGamePlayer.SharedInstance ().setUserMadeFirstMove (true);
		GameSceneManager.SharedInstance ().GAME_PLAY_SCREEN.EnableUpgradeChefButton(false, false);
		RYCellDisplayManager.SharedInstance ().UnloadCharacterSprite ();
		RYGamePlayScreen gamePlayScreen = GameSceneManager.SharedInstance().GAME_PLAY_SCREEN;
		gamePlayScreen.MoveBoostersPanelDown (true);
	}


	/// <summary>
	/// Gets the index of the combined booster.
	/// </summary>
	/// <returns>The combined booster index.</returns>
	/// <param name="type1">Type1.</param>
	/// <param name="type2">Type2.</param>
	private int getCombinedBoosterType(int type1,int type2)
	{
		// The lambda always returns 0, so OR-ing it in leaves the result unchanged.
		System.Func<int,int,int> performCalculation = (a,b)=>{
		    return 0;
		};
		// The result is the bitwise union of both masks. For example, 2 and 4 give 6, and bits
		// present in both inputs appear once.
		int upadtedBoosters=type1|type2|performCalculation(type1,type2);
		return upadtedBoosters;
	}
	#endregion

	#region Match change logic

	List<RYCell> getConverterAffectingCells(RYCell inCell, int range,bool dontIncludeSameIndexCells = true)
	{
		// Collects the cells that pass the filter at the end of the method. adjacentCells holds
		// every candidate before that filtering.
		List<RYCell> affectedCells = new List<RYCell>();

		List<RYCell> adjacentCells = new List<RYCell>();

		int t_Colorindex = range;

		// The immediate neighbours from getAdjacentCells are always candidates; the switch only
		// adds farther cells.
		adjacentCells = getAdjacentCells (inCell);

		// range chooses an entry point, and each case then jumps to the next with goto, so a
		// larger range adds its own cells plus all smaller rings. For example, range 3 adds the
		// cells at (±2,±1) and then, through case 2, the cells at (±2,0) and (0,±2). Ranges of 1
		// or below, or above 5, add nothing beyond adjacency.
		switch (t_Colorindex) {
		case 5:
			{
				// Any of these lookups may return null for positions off the grid, and nulls are
				// skipped before adding.
				RYCell leftTopOfcell = getCellAtPosition (inCell.X - 2, inCell.Y - 2);
				RYCell leftBottomOfcell = getCellAtPosition (inCell.X - 2, inCell.Y + 2);
				RYCell rightTopOfcell = getCellAtPosition (inCell.X + 2, inCell.Y - 2);
				RYCell rightBottomOfcell = getCellAtPosition (inCell.X + 2, inCell.Y + 2);
				if (leftTopOfcell != null) {
					adjacentCells.Add (leftTopOfcell);
				}
				if (leftBottomOfcell != null) {
					adjacentCells.Add (leftBottomOfcell);
				}
				if (rightTopOfcell != null) {
					adjacentCells.Add (rightTopOfcell);
				}
				if (rightBottomOfcell != null) {
					adjacentCells.Add (rightBottomOfcell);
				}
			} goto case 4;
		case 4:
			{
				RYCell leftTopLefCell = getCellAtPosition (inCell.X - 1, inCell.Y - 2);
				RYCell leftTopRightCell = getCellAtPosition (inCell.X + 1, inCell.Y - 2);
				RYCell leftBottomLefCell = getCellAtPosition (inCell.X - 1, inCell.Y + 2);
				RYCell leftBottomRightCell = getCellAtPosition (inCell.X + 1, inCell.Y + 2);
				if (leftTopLefCell != null) {
					adjacentCells.Add (leftTopLefCell);
				}
				if (leftTopRightCell != null) {
					adjacentCells.Add (leftTopRightCell);
				}
				if (leftBottomLefCell != null) {
					adjacentCells.Add (leftBottomLefCell);
				}
				if (leftBottomRightCell != null) {
					adjacentCells.Add (leftBottomRightCell);
				}

			} goto case 3;
		case 3:
			{
				RYCell TopLeftcell = getCellAtPosition (inCell.X - 2, inCell.Y - 1);
				RYCell BottomLeftcell = getCellAtPosition (inCell.X - 2, inCell.Y + 1);
				RYCell TopRightcell = getCellAtPosition (inCell.X + 2, inCell.Y - 1);
				RYCell BottomRightCell = getCellAtPosition (inCell.X + 2, inCell.Y + 1);

				if (TopLeftcell != null) {
					adjacentCells.Add (TopLeftcell);
				}
				if (BottomLeftcell != null) {
					adjacentCells.Add (BottomLeftcell);
				}
				if (TopRightcell != null) {
					adjacentCells.Add (TopRightcell);
				}
				if (BottomRightCell != null) {
					adjacentCells.Add (BottomRightCell);
				}

			} goto case 2;
		case 2:
			{
				RYCell leftLeftcell = getCellAtPosition (inCell.X - 2, inCell.Y);
				RYCell rightRightCell = getCellAtPosition (inCell.X + 2, inCell.Y);
				RYCell downDownCell = getCellAtPosition (inCell.X, inCell.Y - 2);
				RYCell topTopCell = getCellAtPosition (inCell.X, inCell.Y + 2);

				if (leftLeftcell != null) {
					adjacentCells.Add (leftLeftcell);
				}
				if (rightRightCell != null) {
					adjacentCells.Add (rightRightCell);
				}
				if (downDownCell != null) {
					adjacentCells.Add (downDownCell);
				}
				if (topTopCell != null) {
					adjacentCells.Add (topTopCell);
				}
			} goto default;

		default:
			break;
		}

		// Only normal-type cells other than inCell are kept. A cell with a booster is kept only if
		// it is already in m_matchedCells.
		if (adjacentCells != null) {
			for (int i = 0; i < adjacentCells.Count; i++) {

				if (dontIncludeSameIndexCells) {
					if ((adjacentCells [i] != inCell) && (adjacentCells [i].CELL_TYPE == CellTypes.eNormal)) {
						// With the default dontIncludeSameIndexCells set to true, cells that
						// already share inCell's CELL_INDEX are skipped.
						if (adjacentCells [i].CELL_INDEX != inCell.CELL_INDEX) {
							if ((adjacentCells [i].CELL_BOOSTER == 0) || m_matchedCells.Contains (adjacentCells [i])) {
								affectedCells.Add (adjacentCells [i]);
							}
						}
					}
				} else {
					// When the flag is false, cells of the same CELL_INDEX are kept; the other
					// conditions are the same.
					if ((adjacentCells [i] != inCell) && (adjacentCells [i].CELL_TYPE == CellTypes.eNormal)) {
						if ((adjacentCells [i].CELL_BOOSTER == 0) || m_matchedCells.Contains(adjacentCells [i])) {
							affectedCells.Add (adjacentCells [i]);
						}
					}

				}
			}
		}
		return affectedCells;
	}

	/// <summary>
	/// Returns B with A's bits cleared. It builds a mask of every IngredientBoosters value and
	/// subtracts A from it, which gives a clean mask only when the enum values are distinct single
	/// bits and A is one of them.
	/// </summary>
	public int removeBoosterAfromB(int A,int B)
	{
		int combineAll=0;

		IngredientBoosters[] type=(IngredientBoosters[])Enum.GetValues(typeof(IngredientBoosters));

		for(int i=0;i<type.Length;i++)
		{
			// Summing the values equals OR-ing them only because each value is assumed to occupy
			// its own bit.
			combineAll+=(int)type[i];
		}

		combineAll-=A;
		// Example: with values 1, 2 and 4 the mask is 7; A = 4 leaves 3, and B = 6 becomes 6 & 3 =
		// 2.
		B&=combineAll;


		return B;	
	}

	/// <summary>
	/// Updates the current matched cells
	/// </summary>
	private void updateBoosterPositions()
	{

		bool IsPreviousBoosterwasConverter = false;
		int accumulatedBoosterRange = 0;
		// The last cell of the chain receives the boosters of the earlier cells. m_matchedCells
		// must be non-empty, or this index throws.
		RYCell selectedBoosterNextRelevanceCell = m_matchedCells [m_matchedCells.Count - 1];

		// The upper bound Count-1 leaves out the receiving last cell.
		for (int i = 0; i < m_matchedCells.Count - 1; i++) 
		{
			bool isConverterOntheWay = false;


			int tempBoosterHolder = m_matchedCells [i].CELL_BOOSTER;

			// Tests the bit with value 4. The cells around this one, within its
			// CELL_BOOSTER_RANGE, are recoloured to its CELL_INDEX.
			if (((tempBoosterHolder) & 4) != 0)
			{
				List<RYCell> otherAffectedCells = getConverterAffectingCells (m_matchedCells [i], m_matchedCells [i].CELL_BOOSTER_RANGE);

				for (int e = 0; e < otherAffectedCells.Count; e++) 
				{
					// Each affected cell gets the converter cell's CELL_INDEX, while its own
					// current blocker, strength, booster and range are passed back in.
					otherAffectedCells [e].changeCellTypeTo (m_matchedCells [i].CELL_INDEX, 
                        otherAffectedCells[e].CELL_BLOCKER, otherAffectedCells[e].BLOCKER_STRENGTH,otherAffectedCells[e].CELL_BOOSTER,otherAffectedCells[e].CELL_BOOSTER_RANGE);
					otherAffectedCells [e].updateCellDisplay (true);

					//Post Converter Unhighlight these and converted to Shadow Cells..
					if ((m_matchedCells.Contains (otherAffectedCells [e])) == false) {
						// Recoloured cells outside the chain return to idle animation; those
						// inside the chain re-enter their normal state.
						otherAffectedCells [e].playCellAnimation (CellAnimations.eIdle, true);
					} else {
						otherAffectedCells [e].enteredNormalState ();
					}

				}
			}

			//if the curr cell to be updated has a booster then its no longer a normal ingredient. allow that cell to be deleted..
			if (tempBoosterHolder!=0){
				// Set when a cell in a chain of three or more cells carries any booster. It later
				// makes this cell play the chop loop once its booster is removed.
				if (m_matchedCells.Count > 2) {
					isConverterOntheWay = true;
				}
			}


			/// Removing Matched cell color Converter Booster if present..

			tempBoosterHolder = removeBoosterAfromB ((int)IngredientBoosters.eColorConverter, tempBoosterHolder);


				// This test runs on the value with the colour-converter bit already stripped.
				// These bits are checked first, so a cell carrying any of them keeps its booster
				// untouched, even if it also has the wildcard or other bits.
				if (((tempBoosterHolder & (int)IngredientBoosters.ePricingOffer) != 0)
                    || ((tempBoosterHolder & (int)IngredientBoosters.eFreezeTheme) != 0)
                    || ((tempBoosterHolder & (int)IngredientBoosters.eBrownThiefIngrd) != 0) 
				    || ((tempBoosterHolder & (int)IngredientBoosters.eBrownThiefRet)!=0) 
					|| ((tempBoosterHolder & (int)IngredientBoosters.eOmniLampIngrd)!=0) 
					|| ((tempBoosterHolder & (int)IngredientBoosters.eOmniLampRet)!=0)) {
                    
					// Nothing to be done here as these boosters are not needed when we have any match with these boosters..
					
				} else if (((tempBoosterHolder &(int)IngredientBoosters.eWildCard)!=0 )) {

			                // Only the first wildcard in the chain is processed while the flag
			                // stays set. Later wildcards are skipped entirely unless an earlier
			                // one used up its range and reset the flag.
			                if (!IsPreviousBoosterwasConverter) {
				                IsPreviousBoosterwasConverter = true;
				                int tempRange = 0;

				                // Example: 6 matched cells, wildcard at i = 1, no range
				                // accumulated yet: tempRange = (5 - 1) - 0 = 4. A wildcard range
				                // of 5 then leaves 5 - 4 = 1, and accumulatedBoosterRange becomes
				                // 4.
				                tempRange = ((m_matchedCells.Count - 1) - i) - accumulatedBoosterRange;
				                int currentCellsRange = m_matchedCells [i].CELL_BOOSTER_RANGE;
				                accumulatedBoosterRange += m_matchedCells [i].CELL_BOOSTER_RANGE - 1;
				                // If the range is smaller than the cells still ahead, it is
				                // clamped to 0 and the flag is reset, so a later wildcard may be
				                // processed.
				                if ((currentCellsRange - tempRange) < 0) {
					                currentCellsRange = 0;
					                IsPreviousBoosterwasConverter = false;
				                } else {
					                currentCellsRange -= tempRange;
				                }
				                // A remaining range of exactly 0 also removes the booster, but
				                // unlike the negative case it leaves the flag set.
				                if (currentCellsRange == 0) {
					                m_matchedCells [i].changeBoosterType (IngredientBoosters.eNone); 
					                m_matchedCells [i].updateCellDisplay (true);

				                } else {

					                // A positive remainder keeps the cell's other bits, minus the
					                // converter bit, with the reduced range.
					                m_matchedCells [i].changeBoosterType (tempBoosterHolder, currentCellsRange);
				                }
			                }
			

                
		} else {
			
				/// Adding to other cell & removing ...
				int matchCurrentBoosterRange = 0;

					// If the receiving last cell carries the freeze-theme bit, nothing is
					// transferred to it.
					if ((selectedBoosterNextRelevanceCell.CELL_BOOSTER & (int)IngredientBoosters.eFreezeTheme) == 0) {
						int selectedBoosterRange = selectedBoosterNextRelevanceCell.CELL_BOOSTER != 0 ? selectedBoosterNextRelevanceCell.CELL_BOOSTER_RANGE : 0;
						int matchedBoosterRange = m_matchedCells [i].CELL_BOOSTER != 0 ? m_matchedCells [i].CELL_BOOSTER_RANGE : 0;
						matchCurrentBoosterRange = m_matchedCells [i].CELL_BOOSTER_RANGE > selectedBoosterNextRelevanceCell.CELL_BOOSTER_RANGE ? m_matchedCells [i].CELL_BOOSTER_RANGE : selectedBoosterNextRelevanceCell.CELL_BOOSTER_RANGE;
						// The transferred range is the larger of the two, where a cell without any
						// booster counts as range 0. For example, ranges 3 and 0 give 3.
						matchCurrentBoosterRange = matchedBoosterRange > selectedBoosterRange ? matchedBoosterRange : selectedBoosterRange;
						// The receiver's booster becomes the union of its own bits and this cell's
						// stripped bits.
						selectedBoosterNextRelevanceCell.changeBoosterType (getCombinedBoosterType (tempBoosterHolder, 
                            selectedBoosterNextRelevanceCell.CELL_BOOSTER),matchCurrentBoosterRange);
					}
				//Remove the Booster in the Previous Cells
				m_matchedCells [i].changeBoosterType (IngredientBoosters.eNone);
				// The booster is cleared from cell i whether or not the transfer happened.
				m_matchedCells [i].updateCellDisplay (false);
				if (isConverterOntheWay) {
					// Only cells flagged above play the chop loop.
					m_matchedCells [i].playCellAnimation (CellAnimations.eChopLoop, true);
				}
		}
	
		// This uses the stripped booster value. Cells that still hold a booster enter the pressed
		// state while the chain is shorter than m_validMatchLength.
		if ((tempBoosterHolder != 0) && (m_matchedCells.Count < m_validMatchLength))
		{
		m_matchedCells[i].enteredPressedState();
		}
		}
	}


	/// <summary>
	/// Returns true when sticks with positive strength stand between cell1 and cell2. The direction
	/// reported by getCellPosition for the pair decides which sticks are read, and any direction
	/// not listed below leaves the result false.
	/// </summary>
	public bool isSticksBlockingMatch(RYCell cell1,RYCell cell2)
	{
		bool isMatchBlocked = false;
		Positions positionOfHit = getCellPosition(cell1, cell2);
		if (positionOfHit == Positions.eTopRight) {
			RYStickUnit cell1Bottom = getHorizontalStickOfCellAt (cell1, Positions.eBottom);
			RYStickUnit cell1Left = getVerticalStickOfCellAt (cell1, Positions.eLeft);
			RYStickUnit cell2Right = getVerticalStickOfCellAt (cell2, Positions.eRight);
			RYStickUnit cell2Top = getHorizontalStickOfCellAt (cell2, Positions.eTop); 

			// A stick counts only when it exists and has strength above 0; a zero-strength stick
			// is treated as absent.
			bool cell1BottomValuePresent = (cell1Bottom != null) && (cell1Bottom.STRENGTH > 0);
			bool cell1LeftValuePresent = (cell1Left != null) && (cell1Left.STRENGTH > 0);
			bool cell2TopValuePresent = (cell2Top != null) && (cell2Top.STRENGTH > 0);
			bool cell2RightValuePresent = (cell2Right != null) && (cell2Right.STRENGTH > 0);

			// The double negation reduces to this: the link is blocked when any one of the four
			// listed stick pairs is fully present. A single stick on its own never blocks a
			// diagonal, for example when only cell1's bottom stick is present.
			bool blocked = !((cell1BottomValuePresent && cell1LeftValuePresent) || (cell1BottomValuePresent && cell2TopValuePresent) || (cell1LeftValuePresent && cell2RightValuePresent) || (cell2RightValuePresent && cell2TopValuePresent));
			isMatchBlocked = !blocked;
		}

		else if (positionOfHit == Positions.eTopLeft) {

			RYStickUnit cell1Bottom = getHorizontalStickOfCellAt (cell1, Positions.eBottom);
			RYStickUnit cell1Right = getVerticalStickOfCellAt (cell1, Positions.eRight);
			RYStickUnit cell2Left = getVerticalStickOfCellAt (cell2, Positions.eLeft);
			RYStickUnit cell2Top = getHorizontalStickOfCellAt (cell2, Positions.eTop);

			bool cell1BottomValuePresent = false;
			bool cell1RightValuePresent = false;
			bool cell2TopValuePresent = false;
			bool cell2LeftValuePresent = false;


			cell1BottomValuePresent = (cell1Bottom != null) && (cell1Bottom.STRENGTH > 0);
			cell1RightValuePresent = (cell1Right != null) && (cell1Right.STRENGTH > 0);
			cell2TopValuePresent = (cell2Top != null) && (cell2Top.STRENGTH > 0);
			cell2LeftValuePresent = (cell2Left != null) && (cell2Left.STRENGTH > 0);

			// Same rule as the top-right case, using the mirrored stick pairs.
			bool blocked = !((cell1BottomValuePresent && cell1RightValuePresent) || (cell1BottomValuePresent && cell2TopValuePresent) || (cell1RightValuePresent && cell2LeftValuePresent) || (cell2LeftValuePresent && cell2TopValuePresent));
			isMatchBlocked = !blocked;

		} else if (positionOfHit == Positions.eBottomLeft) {

			RYStickUnit cell2Bottom = getHorizontalStickOfCellAt (cell2, Positions.eBottom);
			RYStickUnit cell2Left = getVerticalStickOfCellAt (cell2, Positions.eLeft);
			RYStickUnit cell1Right = getVerticalStickOfCellAt (cell1, Positions.eRight);
			RYStickUnit cell1Top = getHorizontalStickOfCellAt (cell1, Positions.eTop);

			bool cell2BottomValuePresent = (cell2Bottom != null) && (cell2Bottom.STRENGTH > 0);
			bool cell2LeftValuePresent = (cell2Left != null) && (cell2Left.STRENGTH > 0);
			bool cell1TopValuePresent = (cell1Top != null) && (cell1Top.STRENGTH > 0);
			bool cell1RightValuePresent =(cell1Right != null) && (cell1Right.STRENGTH > 0);

			// Same rule with the roles swapped: cell2 supplies the bottom and left sticks, and
			// cell1 supplies the top and right sticks.
			bool blocked = !((cell2BottomValuePresent && cell2LeftValuePresent) || (cell2BottomValuePresent && cell1TopValuePresent) || (cell2LeftValuePresent && cell1RightValuePresent) || (cell1RightValuePresent && cell1TopValuePresent));
			isMatchBlocked = !blocked;
		} else if (positionOfHit == Positions.eBottomRight) 
		{
				RYStickUnit cell2Bottom = getHorizontalStickOfCellAt (cell2, Positions.eBottom);
				RYStickUnit cell2Right = getVerticalStickOfCellAt (cell2, Positions.eRight);
				RYStickUnit cell1Left = getVerticalStickOfCellAt (cell1, Positions.eLeft);
				RYStickUnit cell1Top = getHorizontalStickOfCellAt (cell1, Positions.eTop);

				bool cell2BottomValuePresent = false;
				bool cell2RightValuePresent = false;
				bool cell1TopValuePresent = false;
				bool cell1LeftValuePresent = false;


				cell2BottomValuePresent = (cell2Bottom != null) && (cell2Bottom.STRENGTH > 0);
				cell2RightValuePresent = (cell2Right != null) && (cell2Right.STRENGTH > 0);
				cell1TopValuePresent = (cell1Top != null) && (cell1Top.STRENGTH > 0);
				cell1LeftValuePresent = (cell1Left != null) && (cell1Left.STRENGTH > 0);

				// Same pair rule, mirrored, for the bottom-right direction.
				bool blocked = !((cell2BottomValuePresent && cell2RightValuePresent) || (cell2BottomValuePresent && cell1TopValuePresent) || (cell2RightValuePresent && cell1LeftValuePresent) || (cell1LeftValuePresent && cell1TopValuePresent));
				isMatchBlocked = !blocked;

		}
		else if (positionOfHit == Positions.eLeft) {
			RYStickUnit cell2Left = getVerticalStickOfCellAt (cell2, Positions.eLeft);
			bool cell2StickValuePresent = (cell2Left != null) && (cell2Left.STRENGTH > 0);
			// For straight neighbours, only cell2's one stick on the side named by the direction
			// is checked, and any positive strength blocks the link.
			isMatchBlocked = cell2StickValuePresent;
		} 
		else if (positionOfHit == Positions.eRight) {
			RYStickUnit cell2Right = getVerticalStickOfCellAt (cell2, Positions.eRight);
			bool cell2StickValuePresent = (cell2Right != null) && (cell2Right.STRENGTH > 0);
			isMatchBlocked = cell2StickValuePresent;
		}
		else if (positionOfHit == Positions.eTop) {
			RYStickUnit cell2Top = getHorizontalStickOfCellAt (cell2, Positions.eTop);
			bool cell2StickValuePresent = (cell2Top != null) && (cell2Top.STRENGTH > 0);
			isMatchBlocked = cell2StickValuePresent;

		}
		else if (positionOfHit == Positions.eBottom) {
			RYStickUnit cell2Bottom = getHorizontalStickOfCellAt (cell2, Positions.eBottom);
			bool cell2StickValuePresent = (cell2Bottom != null) && (cell2Bottom.STRENGTH > 0);
			isMatchBlocked = cell2StickValuePresent;
		}
		// Stays false when getCellPosition returns a direction that none of the branches handles.
		return isMatchBlocked;
	}


	/// <summary>
	/// These methods will handle the logic to move the cell eater to an adjacent cell and update the cell eaters 
	/// </summary>
	/// 
	private void updateCellEatersMoves()
	{
		// Decrements the timer of both eater kinds once per call, with no lower limit;
		// moveCellEaters treats any value of 0 or below as ready to move.
		for (int i = 0; i < m_GridRowCount; i++)
		{
			for (int j = 0; j < m_GridColumnCount; j++) {
				if ((m_cells[i,j].CELL_BLOCKER == IngredientBlockers.eSelfSameColorEater)||(m_cells[i,j].CELL_BLOCKER == IngredientBlockers.eColorEater)){
					m_cells [i, j].BLOCKER_POS_MOVES--;
				}
			}
		}


	}

	IEnumerator moveCellEaters()
	{
		// Monster cells are set to idle on every call, before the flag check.
		for (int i = 0; i < m_GridRowCount; i++)
		{
			for (int j = 0; j < m_GridColumnCount; j++) {
				// any one of my monsters, then play animation here...
				if ((m_cells[i,j].CELL_TYPE == CellTypes.eChocolateMonster)||
                    (m_cells[i,j].CELL_TYPE == CellTypes.eJumpingMonster)){
					m_cells [i, j].playCellAnimation (CellAnimations.eIdle, true);
				}
			}
		}

		if (m_CanMoveCellEaters)
		{
			// store collection of cell that have to be moved and all the posibilities..
			// {originCell, posibility1 },{originCell, posibility2}...
			List<System.Object> colorEaterToMoveData = new List<System.Object>();
			// The flag is cleared right away, so eaters move at most once until something sets it
			// again.
			m_CanMoveCellEaters = false;
			List<RYCell> cellEaters = new List<RYCell>();
			List<RYCell> cellEatersSelectedCells = new List<RYCell>();

			// Get all the cells that contain blocker CELL_EATER
			for (int i = 0; i < m_GridRowCount; i++)
			{
				
				for (int j = 0; j < m_GridColumnCount; j++)
				{
					if ((m_cells[i, j].CELL_BLOCKER == IngredientBlockers.eSelfSameColorEater)||(m_cells[i,j].CELL_BLOCKER == IngredientBlockers.eColorEater))
					{
						//check if the moves are 0..only then this should be considered for jump..
						if(m_cells [i, j].BLOCKER_POS_MOVES <= 0)
						{
							// Only eaters whose move counter has run out are considered for a
							// jump.
							cellEaters.Add(m_cells[i, j]);
						}


					}
        
				}
			}
			//check if there are any cell eaters,if there are any cell eaters in the board get the posible cells to jump

			if (cellEaters.Count>0)
			{
				for (int i = 0; i < cellEaters.Count; i++)
				{
					RYCell cellTojump = null;
					// An eater gets a target only while more than one match is available on the
					// board; otherwise it stays put this turn.
					if((getAvailableMatchCount()>1))
					{
						if (cellEaters[i].CELL_BLOCKER == IngredientBlockers.eColorEater) 
						{							
							// A plain colour eater asks for any ingredient (eNone), while a
							// same-colour eater asks for its own CELL_INDEX. The targets already
							// chosen and the same three booster types are passed in each time.
							cellTojump = getCellToSpawnColorEater (IngredientsType.eNone, cellEatersSelectedCells, new List<IngredientBoosters> {
								IngredientBoosters.ePestBuster, 
                                IngredientBoosters.eMagicalHatBooster,
								IngredientBoosters.eElfBooster, 
							});

						} else if (cellEaters[i].CELL_BLOCKER == IngredientBlockers.eSelfSameColorEater) 
						{
							cellTojump = getCellToSpawnColorEater (cellEaters[i].CELL_INDEX,cellEatersSelectedCells, new List<IngredientBoosters> {
								IngredientBoosters.ePestBuster, 
                                IngredientBoosters.eMagicalHatBooster,
								IngredientBoosters.eElfBooster, 
							});
						} 
					}

					if (cellTojump != null)
					{					
						// Each move is stored as a two-cell list: the origin first, then the
						// target.
						cellEatersSelectedCells.Add(cellTojump);
						List<RYCell> dataToMoveCellEater = new List<RYCell>();
						dataToMoveCellEater.Add(cellEaters[i]);
						dataToMoveCellEater.Add(cellTojump);
						colorEaterToMoveData.Add(dataToMoveCellEater);
					}
					// Moves are started only once, on the last iteration, after every eater has
					// had its target chosen.
					if (i == cellEaters.Count - 1)
					{
					
						if (colorEaterToMoveData.Count > 0)
						{
							for (int j = 0; j < colorEaterToMoveData.Count; j++)
							{
								List<RYCell> tempList = new List<RYCell>();
								tempList = (List<RYCell>)colorEaterToMoveData[j];
								if (j == colorEaterToMoveData.Count - 1)
								{
									// All moves start at once without waiting on each other. Only
									// the last gets a callback, and that callback is empty.
									moveCellEaterFromCellAtoB(tempList[0], tempList[1], (bool done) =>
									{
									});
								}
								else
								{
									moveCellEaterFromCellAtoB(tempList[0], tempList[1],null);
								}
							}
							// A fixed 1.6-second wait is the only synchronisation before the board
							// is touched again.
							yield return new WaitForSeconds(1.6f);
							for (int a = 0; a < m_GridRowCount; a++)
							{

								for (int k = 0; k < m_GridColumnCount; k++)
								{
									if (m_cells[a, k].CELL_TYPE == CellTypes.eNormal || m_cells[a, k].CELL_BLOCKER == IngredientBlockers.eSelfSameColorEater
									||m_cells[a,k].CELL_BLOCKER == IngredientBlockers.eColorEater)
									{
										m_cells[a, k].animateAlpha(0.5f, 1f, 0.3f);
									}						
								}

							}


							// This path resumes the fall logic and does not start Movebunny.
							postCellFallComplete=true;
							preTileFallCalculations();

						}
						else
						{
							// No eater found a target, so control goes straight to the bunny.
							StartCoroutine(Movebunny());
						}

					}

				}
			} else
			{
				// With no eater ready, the bunny step runs instead.
				StartCoroutine(Movebunny());			
			}

		}
		else
		{
			// When eaters are not allowed to move, the bunny step runs directly.
			StartCoroutine(Movebunny());
		}
	}
	#endregion


	#region MOVE THE BUNNY
	private List<RYCell> GetCellsForBunny(List<RYCell> inAvoidTheseCells, int count)
	{

		List<RYCell> AC = new List<RYCell>();
		List<RYCell> BC = new List<RYCell>();

		List<RYCell> CC = new List<RYCell>();

		bool isDroppingCases = false;

		// The drop-aware selection is used only when the drop percentage has been reached and the
		// final layout cannot yet be loaded.
		if (RYGridConfigManger.Instance ().CanLoadFinalLayout ()) {
			isDroppingCases = false;
		} else if (RYGridConfigManger.Instance ().DropPercentageReached) {
			isDroppingCases = true;
		} else {
			isDroppingCases = false;
		}

		int k = count;
		    // Get All the Normal Cells..
		    for (int i = 0; i < m_GridRowCount; i++)
		    {
		        for (int j = 0; j < m_GridColumnCount; j++)
		        {
		            if (m_cells[i, j].CELL_TYPE == CellTypes.eNormal)
		            {
						// Normal cells qualify when mTrackLayout is absent or its entry for the
						// cell is 0 or less.
						if(mTrackLayout == null || 0 >= mTrackLayout[getIdByIndex(i, j)])
						{
							CC.Add(m_cells[i, j]);
						}
		            }
		            else
		            {
		                continue;
		            }
		        }
		    }

		        if (isDroppingCases) {
					// Get all the possible places then zero point
					List<List<RYCell>> possibilityMatches = new List<List<RYCell>>();

					// Possible matches for the five ingredient types are fetched only when there
					// is at least one candidate.
					if (CC.Count > 0)
					{
						possibilityMatches.AddRange(RYBOT.SharedInstance().getAllPossibleMatches(IngredientsType.eFruits));
						possibilityMatches.AddRange(RYBOT.SharedInstance().getAllPossibleMatches(IngredientsType.eVeggies));
						possibilityMatches.AddRange(RYBOT.SharedInstance().getAllPossibleMatches(IngredientsType.eMeat));
						possibilityMatches.AddRange(RYBOT.SharedInstance().getAllPossibleMatches(IngredientsType.eMilkProducts));
						possibilityMatches.AddRange(RYBOT.SharedInstance().getAllPossibleMatches(IngredientsType.eSpices));
					}

					int ccCount = CC.Count;
					int matchCount = possibilityMatches.Count;

					//Iterate through all Available CELLS..
					RYCell tempCell = null; //Initialisation to Null is Important..

					List<RYCell> tempFoundCellsAgainstPossibility = new List<RYCell> ();
					// For each candidate, its orthogonal normal neighbours that are not cut off by
					// a stick are gathered.
					for (int i = 0; i < ccCount; i++)
		            {
						tempCell = CC [i];
						tempFoundCellsAgainstPossibility.Clear ();
						//for this particular tempCell iterate throught All possible Matches in the board
						int CX = tempCell.X;
						int CY = tempCell.Y;

						//Right 
						int RanX = CX + 1;
						//Down
						int DanY = CY - 1; 
						//UP
						int UanY = CY + 1;
						//Left
						int LanX = CX - 1;

						// X is the first array index, bounded by m_GridRowCount, and Y is the
						// second, bounded by m_GridColumnCount.
						if (DanY >= 0) {
							if (m_cells [CX, DanY].CELL_TYPE == CellTypes.eNormal) {
								if (m_cells [CX, DanY].CELL_TYPE != CellTypes.eInvalid) {
									RYStickUnit inBetweenStkC = getInBetweenStick (tempCell, m_cells [CX, DanY]);
									// A missing stick or one with zero strength counts as open.
									if (inBetweenStkC == null || inBetweenStkC.STRENGTH == 0) {
										tempFoundCellsAgainstPossibility.Add (m_cells [CX, DanY]);
									}
								}
							}
						}
						if (UanY < m_GridColumnCount) {
							if (m_cells [CX, UanY].CELL_TYPE == CellTypes.eNormal) {
								if (m_cells [CX, UanY].CELL_TYPE != CellTypes.eInvalid) {
									RYStickUnit inBetweenStkC = getInBetweenStick (tempCell, m_cells [CX, UanY]);
									if (inBetweenStkC == null || inBetweenStkC.STRENGTH == 0) {
										tempFoundCellsAgainstPossibility.Add (m_cells [CX, UanY]);
									}
								}
							}
						}
						if (LanX >= 0) {
							if (m_cells [LanX, CY].CELL_TYPE == CellTypes.eNormal) {
								if (m_cells [LanX, CY].CELL_TYPE != CellTypes.eInvalid) {
									RYStickUnit inBetweenStkC = getInBetweenStick (tempCell, m_cells [LanX, CY]);
									if (inBetweenStkC == null || inBetweenStkC.STRENGTH == 0) {
										tempFoundCellsAgainstPossibility.Add (m_cells [LanX, CY]);
									}
								}
							}
						}
						if (RanX < m_GridRowCount) {
							if (m_cells [RanX, CY].CELL_TYPE == CellTypes.eNormal) {
								if (m_cells [RanX, CY].CELL_TYPE != CellTypes.eInvalid) {
									RYStickUnit inBetweenStkC = getInBetweenStick (tempCell, m_cells [RanX, CY]);
									if (inBetweenStkC == null || inBetweenStkC.STRENGTH == 0) {
										tempFoundCellsAgainstPossibility.Add (m_cells [RanX, CY]);
									}
								}
							}
						}


						// First make sure we have the cell in the Possibilities ..

						for (int m = 0; m < tempFoundCellsAgainstPossibility.Count; m++) 
						{
							// The candidate enters BC when at least one of its open neighbours
							// belongs to no possible-match group. If there are no possible matches
							// at all, this loop does not run and BC stays empty.
							for (int j = 0; j < matchCount; j++) 
							{
								List<RYCell> tempCellPossibilityGroup = possibilityMatches [j];
								if (tempCellPossibilityGroup.Contains (tempFoundCellsAgainstPossibility [m])) 
								{
									break;
								}
								if (j == matchCount - 1) 
								{
									if (!(BC.Contains (tempCell)))
									{
										BC.Add (tempCell);
									}
								}
							}
						}
					}
					AC.Clear ();				

					// The comparison is strict: when BC holds exactly k cells or fewer, the picks
					// come from CC instead.
					if (BC.Count > k) 
					{
						for (int i = 0; i < k ;) 
						{
							int tempRandom = BC.Count;
							int theChosenOne = UnityEngine.Random.Range (0, tempRandom);
							if (!AC.Contains (BC [theChosenOne])) {
								AC.Add (BC [theChosenOne]);
								// Each pick is removed from BC, so the k chosen cells are
								// distinct.
								BC.RemoveAt (theChosenOne);
								i++;
							} 
							else 
							{
								continue;
							}
						}
					


					}
					else
					{
						for (int i = 0; i < k ;) 
						{
							// Each successful pick is removed from CC. The loop retries until it
							// has k distinct normal cells.
							int theChosenOne = UnityEngine.Random.Range (0, CC.Count);

							if ((!AC.Contains (CC [theChosenOne])) && (CC [theChosenOne].CELL_TYPE == CellTypes.eNormal)) {
								if (CC [theChosenOne].CELL_TYPE != CellTypes.eInvalid) {
									AC.Add (CC [theChosenOne]);
									CC.RemoveAt (theChosenOne);
									i++;
								}
							} else {
								continue;
							}
						}


					}


				}
				else
				{
					//get any cell that are available in App
					for (int i = 0; i < k ;) 
					{
						// Outside the drop case, the picks are k random distinct cells from all
						// candidates.
						int theChosenOne = UnityEngine.Random.Range (0, CC.Count);

						if ((!AC.Contains (CC [theChosenOne])) && (CC [theChosenOne].CELL_TYPE == CellTypes.eNormal)) {
							if (CC [theChosenOne].CELL_TYPE != CellTypes.eInvalid) {
								AC.Add (CC [theChosenOne]);
								CC.RemoveAt (theChosenOne);
								i++;
							}
						} else {
							continue;
						}
					}

				}

				// Returns exactly k cells once the selection loops have finished.
				return AC;

	}
    #endregion
}
