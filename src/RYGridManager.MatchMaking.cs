/*
 * Turns taps and drags on grid cells into a chain of matched cells. pointerDownOn sends a tap to
 * matchMakingModeFirstClick, which starts the chain, or to replacerMode, depending on the grid
 * play state. matchMakingModeFirstClick puts the first cell in m_matchedCells, calls
 * saveIntialCellState and disables normal cells of other types. matchMakingMode then handles each
 * later cell: going back to the second-to-last cell removes the last one, and an adjacent new cell
 * is added if tutorial, basket, stick, counter-blocker, booster-range and type rules allow it.
 * Both paths share m_matchedCells, m_intial_cells_state, m_boosterSelectedCells and
 * m_tutorialForwadMatching, so a first click must come before matchMakingMode can do anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Class: RYGridManager.
/// Purpose: To handle all basic grid functionality.
/// </summary>
public partial class RYGridManager : MonoBehaviour {

    /// <summary>
    /// Game Mode when player is trying to match the items.
    /// </summary>
    /// <param name="inCell">The current game cell.</param>
    private void matchMakingMode(RYCell inCell) {

		// The chain can only change while at least one move remains; with zero moves this call
		// does nothing.
		if (RYGamePlayer.SharedInstance ().REMAINING_MOVES > 0) {
			// Only cells that pass isIntractableCell, or basket cells, can extend or trim the
			// chain; any other cell is ignored.
			if (isIntractableCell (inCell) || inCell.CELL_TYPE == Remy.CellTypes.eBasket) {
				// The list is created on first use so the Count checks below never run on null.
				if (m_matchedCells == null) {
					m_matchedCells = new List<RYCell> ();
				}

				// An empty chain means no first click has been accepted yet; this method only
				// trims or extends an existing chain, and starting one is left to
				// matchMakingModeFirstClick.
				if (m_matchedCells.Count > 0) {

					// This is read from the chain's first cell, not from inCell, and decides which
					// rules apply below: basket connections, the index used for type matching, and
					// grid-wide disabling.
					bool inCellIndexIngredient = RYGamePlayer.SharedInstance ().IsCandyTypeIngredient (m_matchedCells [0].CELL_INDEX);

					//Check for Back clicks
					if (m_matchedCells.Contains (inCell)) {
						//Deac/Activate Yellow Cells
						if (m_matchedCells.IndexOf (inCell) == m_matchedCells.Count - 2) {
							// Back step: only entering the cell just before the last one removes
							// the last one. For chain A,B,C, entering B (index 1 == 3 - 2) drops
							// C, while entering A does nothing. Any exception from hiding the
							// tutorial hand is caught and ignored so the step still goes ahead.
							try {
								RYUserInterfaceManager.SharedInstance ().mTutorials.HideTutorialHand ();
							} catch {

							}

							// The type of the cell that becomes the new chain end, used below to
							// choose which normal cells are disabled.
							Remy.IngredientsType inCellIngredientType = inCell.CELL_INDEX;

							// Cells go back to the state saved at the first click; the converter
							// recolouring from the new chain end is applied again further down.
							restoreIntialCellState ();

							//Normal the last selected tile
							m_matchedCells [m_matchedCells.Count - 1].enteredNormalState ();

							// Count still includes the cell about to be removed here. Every normal
							// cell whose type differs from the new end is disabled unless it is
							// booster-selected, and every other cell outside the chain goes back
							// to normal.
							if (inCellIndexIngredient && m_matchedCells.Count > 1) {
								for (int i = 0; i < m_GridRowCount; i++) {
									for (int j = 0; j < m_GridColumnCount; j++) {
										m_cells [i, j].resetCounterBlockerStrengthDisplay ();
										bool shouldBeDeactive = (m_cells [i, j].CELL_INDEX != inCellIngredientType) && m_cells [i, j].CELL_TYPE == Remy.CellTypes.eNormal;
										shouldBeDeactive = shouldBeDeactive && !m_boosterSelectedCells.Contains (m_cells [i, j]);
										if (shouldBeDeactive) {
											m_cells [i, j].enteredDisabledState ();
										} else if (!m_matchedCells.Contains (m_cells [i, j]) && m_cells [i, j] != inCell) {
											m_cells [i, j].enteredNormalState ();
										}
									}
								}
							}

							//Remove last selected tile
							m_matchedCells.RemoveAt (m_matchedCells.Count - 1);

							// These coroutines start after the removal, so they see the shorter
							// chain.
							StartCoroutine (playCellClickAudio ());
							StartCoroutine (playComboMultiplier ());
						
							// Booster positions are worked out again for the shorter chain.
							updateBoosterPositions ();

							//Update Last selected tile to pressed state - Red Colour
							m_matchedCells [m_matchedCells.Count - 1].updateSkeletonData ();
							// The new last cell shows the pressed state; press-and-move is skipped
							// while a chop animation runs so that it is not cut off.
							m_matchedCells [m_matchedCells.Count - 1].enteredPressedState ();
							if (m_matchedCells [m_matchedCells.Count - 1].getCurrentRunningAnimation () != Remy.CellAnimations.eChopLoop && m_matchedCells [m_matchedCells.Count - 1].getCurrentRunningAnimation () != Remy.CellAnimations.eChop) {
								m_matchedCells[m_matchedCells.Count-1].playPressedAndMoved ();
							}

							// If the new end has the converter booster bit, every cell in its
							// range takes the end's type while keeping its own blocker and booster
							// data. Cells outside the chain loop idle, and chain cells go back to
							// normal.
							if ((m_matchedCells [m_matchedCells.Count - 1].CELL_BOOSTER & (int)Remy.Boosters.eConverterBooster) != 0) {
								List<RYCell> tempConverterAffectedCells = getConverterAffectingCells (m_matchedCells [m_matchedCells.Count - 1], m_matchedCells [m_matchedCells.Count - 1].CELL_BOOSTER_RANGE, true);
								for (int i = 0; i < tempConverterAffectedCells.Count; i++) {
									tempConverterAffectedCells [i].changeCellTypeTo (m_matchedCells [m_matchedCells.Count - 1].CELL_INDEX, tempConverterAffectedCells [i].CELL_BLOCKER, tempConverterAffectedCells [i].BLOCKER_STRENGTH, tempConverterAffectedCells [i].CELL_BOOSTER, tempConverterAffectedCells [i].CELL_BOOSTER_RANGE);
									tempConverterAffectedCells[i].updateCellDisplay (true);
									if (!m_matchedCells.Contains (tempConverterAffectedCells [i])) {
										tempConverterAffectedCells [i].playCellAnimation (Remy.CellAnimations.eIdle, true, 1f);
									} else {
										tempConverterAffectedCells [i].enteredNormalState ();
									}
								}
							}

							// Once the chain reaches m_validMatchLength, each cell not chopping
							// plays press-and-move again. Below that length, only cells not
							// already in a pressed animation play it. Example: with a valid length
							// of 3, going back from 3 cells to 2 takes the second loop.
							if (m_matchedCells.Count >= m_validMatchLength) {
								for (int i = 0; i < m_matchedCells.Count; i++) {
									if (m_matchedCells[i].getCurrentRunningAnimation() != Remy.CellAnimations.eChopLoop && m_matchedCells[i].getCurrentRunningAnimation() != Remy.CellAnimations.eChop) {
										m_matchedCells[i].playPressedAndMoved();
									}
								}
							} else {
								for (int i = 0; i < m_matchedCells.Count; i++) {
									if (m_matchedCells[i].getCurrentRunningAnimation() != Remy.CellAnimations.ePressedLoop && m_matchedCells[i].getCurrentRunningAnimation() != Remy.CellAnimations.ePressed) {
										m_matchedCells[i].playPressedAndMoved();
									}
								}
							}

							// The connecting lines are drawn again to match the shorter chain.
							DrawLineBetweenTiles ();

							//Update Booster Affected Cells Display
							boosterAffectedCellsDisplay (m_matchedCells [m_matchedCells.Count - 1]);

							//Update Animation For Star Cells if any icons are replaced
							animateStarIfSelected ();

							// The booster meter and the health point alpha are refreshed from the
							// chain as it is now.
							fillBoosterMeterAlpha (null);
							GameSceneManager.SharedInstance ().mEnvtSystem.setHealthPointAlpha (getScore (null));

							//Reset Blocker Display
							resetCounterBlockerStrengthDisplay (false);

							//update counter blocker animation
							for (int i = 0; i < m_matchedCells.Count; i++) {
								// For each chain cell, count the chain cells with the same index
								// and show that as the predicted counter blocker strength. Indices
								// A,A,B give 2,2,1.
								int countOfCell = 0;
								for (int j = 0; j < m_matchedCells.Count; j++) {
									if (m_matchedCells[i].CELL_INDEX == m_matchedCells[j].CELL_INDEX) {
										countOfCell++;
									}
								}
								m_matchedCells[i].displayPredictedCounterBlockerStrength(countOfCell);
							}

							//Check For Boosters and enable initial Cells for playing the alternate animation
							List<RYCell> tempMashRoomZeroBoosterAffectedCells = new List<RYCell>();
							// Mushroom cells are found from the booster bits saved at the first
							// click, not from each cell's current booster; the Contains check
							// keeps duplicates out.
							if (m_intial_cells_state != null) {
								for (int i = 0; i < m_matchedCells.Count; i++) {
									if (m_intial_cells_state [m_matchedCells [i].X, m_matchedCells [i].Y] != null && (m_intial_cells_state [m_matchedCells [i].X, m_matchedCells [i].Y].BOOSTER_TYPE & (int)Remy.Boosters.eMashroomBooster) != 0) {
										if (!tempMashRoomZeroBoosterAffectedCells.Contains (m_matchedCells [i])) {
											tempMashRoomZeroBoosterAffectedCells.Add (m_matchedCells [i]);
										}
									}
								}
							}
							for (int i = 0; i < tempMashRoomZeroBoosterAffectedCells.Count; i++) {
								// Only mushroom cells whose current range has reached zero play
								// the zero animation.
								if (tempMashRoomZeroBoosterAffectedCells[i].CELL_BOOSTER_RANGE == 0) {
									tempMashRoomZeroBoosterAffectedCells [i].mashRoomZeroAnimation ();
								}
							}

							//Playing Run To Chef Animation For Monster
							playActiveAnimationForMonster ();
						}
						//On Forward Clicks
					} else if (inCell.CELL_TYPE == Remy.CellTypes.eCandies) {
						
					} else {
						// Forward step: inCell is not in the chain yet (candy cells fall into the
						// empty branch above). Any exception from hiding the tutorial hand is
						// ignored here too.
						try {
							RYUserInterfaceManager.SharedInstance ().mTutorials.HideTutorialHand ();
						} catch {

						}

						// Outside an ingredient tutorial this stays true, so only the rules below
						// limit the move.
						bool shouldSelectedCell = true;
						if (RYTutorialManager.SharedInstance ().HAS_NEXT_TUTORIAL) {
							RYTutorialDetail tutorialDetail = RYTutorialManager.SharedInstance ().CURRENT_TUTORIAL;
							if (tutorialDetail != null) {
								if (tutorialDetail.TUTORIAL_TYPE == Remy.TutorialType.eIngredientTutorial) {
									// Builds the ordered tutorial path by turning each stored id
									// into grid coordinates.
									List<RYCell> tutorialMatchCells = new List<RYCell> ();
									for (int i = 0; i < tutorialDetail.MATCH_CELLS.Count; i++) {
										int x = getRowIndexById (Convert.ToInt32 (tutorialDetail.MATCH_CELLS [i]));
										int y = getColumnIndexById (Convert.ToInt32 (tutorialDetail.MATCH_CELLS [i]));
										tutorialMatchCells.Add (m_cells [x, y]);
									}
									if (tutorialMatchCells.Contains (inCell)) {
										// Takes the first Count+1 path cells from each end.
										// Example: path P0..P4 with a 2-cell chain gives forward
										// P0..P2 and backward P4..P2, so inCell is accepted only
										// at index 2, the next cell in the chosen direction.
										List<RYCell> tempForwardTutorialCells = tutorialMatchCells.GetRange (0, m_matchedCells.Count + 1);
										tutorialMatchCells.Reverse ();
										List<RYCell> tempBackwardTutorialCells = tutorialMatchCells.GetRange (0, m_matchedCells.Count + 1);
										
										bool tutorialcanReverseMatch = tutorialDetail.CAN_REVERSE_MATCH;

										// The direction was set on the first click, depending on
										// whether the start or the end of the path was tapped.
										if (m_tutorialForwadMatching) {
											int index = tempForwardTutorialCells.FindIndex (cellInList => cellInList == inCell);
											if (index == m_matchedCells.Count) {
												shouldSelectedCell = true;
											} else {
												shouldSelectedCell = false;
											}
										} else {

											if (tutorialcanReverseMatch) {
												int index = tempBackwardTutorialCells.FindIndex (cellInList => cellInList == inCell);
												if (index == m_matchedCells.Count) {
													shouldSelectedCell = true;
												} else {
													shouldSelectedCell = false;
												}
											} else {
												// Going backward is refused when the tutorial does
												// not allow reverse matching.
												shouldSelectedCell = false;
											}
										}
									} else {
										shouldSelectedCell = false;
									}


									// For this tutorial id the order check above is replaced: the
									// cell is accepted only when the chain plus inCell holds every
									// path cell.
									if (tutorialDetail.TUTORIAL_ID == 328) {
											//If Player has matched all the tutorial blocks then he don't has to match in the order...i.e. basket tutorial
											shouldSelectedCell = true;
											List<RYCell> userMadeMatch = new List<RYCell> ();
											userMadeMatch.AddRange (m_matchedCells);
											userMadeMatch.Add (inCell);
											for (int i = 0; i < tutorialMatchCells.Count; i++) {
												if (!userMadeMatch.Contains (tutorialMatchCells [i])) {
													shouldSelectedCell = false;
												}
											}
									}
								}
							}
						}

						// A basket can be entered only from the non-basket end of an ingredient
						// chain; nothing can follow a basket in an ingredient chain; other cells
						// in a non-ingredient chain always pass.
						bool canIngredientBeReplace = true;
						if (inCell.CELL_TYPE == Remy.CellTypes.eBasket) {
							if (inCellIndexIngredient && m_matchedCells [m_matchedCells.Count - 1].CELL_TYPE != Remy.CellTypes.eBasket) {
								canIngredientBeReplace = true;
							} else {
								canIngredientBeReplace = false;
							}
						} else {
							if (inCellIndexIngredient) {
								if (m_matchedCells [m_matchedCells.Count - 1].CELL_TYPE == Remy.CellTypes.eBasket) {
									canIngredientBeReplace = false;
								} else {
									canIngredientBeReplace = true;
								}
							} else {
								canIngredientBeReplace = true;
							}
						}

						// inCell must also be next to the current last cell.
						if (shouldSelectedCell && areAdjcentCells (inCell, m_matchedCells [m_matchedCells.Count - 1]) && canIngredientBeReplace) {

							// Looks up the stick that lies between the two cells, if there is one.
							RYStickUnit tempInBetweenStick = getInBetweenStick (inCell, m_matchedCells [m_matchedCells.Count - 1]);

							//Store List For Replace Converter Booster Mushroom
							List<RYCell> tempMashroomInBetweenReplaceCells = new List<RYCell>();
							bool connectingToMashroomBoosters = false;
							if (tempInBetweenStick != null) {
								connectingToMashroomBoosters = tempInBetweenStick.STRENGTH > 0;
							}

							// A stick between the two cells can stop the connection even when the
							// cells are adjacent.
							if (!isSticksBlockingMatch (inCell, m_matchedCells [m_matchedCells.Count - 1])) {

								bool shouldConnect = false;
								// In an ingredient chain past its first cell, a basket always
								// connects, a counter blocker never does, and any other cell goes
								// through the booster and type checks.
								if (inCellIndexIngredient) {
									if (m_matchedCells.Count > 1) {
										if (inCell.CELL_TYPE == Remy.CellTypes.eBasket) {
											shouldConnect = true;
										} else if ((inCell.CELL_BLOCKER == Remy.IngredientBlockers.eStagnantCounterBlocker)
											|| (inCell.CELL_BLOCKER == Remy.IngredientBlockers.eMovingCounterBlocker)
											|| (inCell.CELL_BLOCKER == Remy.IngredientBlockers.eNormalCounterBlocker)
											|| (inCell.CELL_BLOCKER == Remy.IngredientBlockers.eColorStagnantCounterBlocker)
											|| (inCell.CELL_BLOCKER == Remy.IngredientBlockers.eColorMovingCounterBlocker)
											|| (inCell.CELL_BLOCKER == Remy.IngredientBlockers.eColorNormalCounterBlocker)) {
											shouldConnect = false;
										} else {

											//Normal Highlight Method Implementation
											bool hasConverterBooster = false;
											// If any chain cell currently has the mushroom booster
											// bit, inCell connects whatever its type.
											for (int i = 0; i < m_matchedCells.Count; i++) {
												if ((m_matchedCells[i].CELL_BOOSTER & (int)Remy.Boosters.eMashroomBooster) != 0) {
													hasConverterBooster = true;
													break;
												}
											}

											if (hasConverterBooster) {
												shouldConnect = true;
											} else {

												//Alternate Highlight Check For Replace Booster
												bool hasReplaceBooster = false;
												// Otherwise finds the first chain cell whose saved
												// state had the mushroom bit, and records its
												// position and saved range.
												int startingReplaceBoosterIndex = 0;
												int replaceBoosterRange = 0;
												if (m_intial_cells_state != null) {
													for (int i = 0; i < m_matchedCells.Count; i++) {
														if (m_intial_cells_state [m_matchedCells [i].X, m_matchedCells [i].Y] != null && (m_intial_cells_state [m_matchedCells [i].X, m_matchedCells [i].Y].BOOSTER_TYPE & (int)Remy.Boosters.eMashroomBooster) != 0) {
															hasReplaceBooster = true;
															startingReplaceBoosterIndex = i;
															replaceBoosterRange = m_intial_cells_state [m_matchedCells [i].X, m_matchedCells [i].Y].BOOSTER_RANGE;
															break;
														}
													}
												}
												if (hasReplaceBooster) {
													// Range left = saved range minus the cells added
													// after that booster. Range 3 at index 1 with 4
													// cells gives 3 - (3 - 1) = 1, so any type connects;
													// with 5 cells it gives 0, so the converter check
													// below decides.
													int replaceBoosterLeftOver = replaceBoosterRange - ((m_matchedCells.Count - 1) - startingReplaceBoosterIndex);
													if (replaceBoosterLeftOver > 0) {
														shouldConnect = true;
													} else {

														// With the range used up, inCell connects only if it
														// lies in the area of a converter whose bit was set
														// in the saved state of some chain cell.
														List<RYCell> replaceBoosterAffectedCells = new List<RYCell> ();
														if (m_intial_cells_state != null) {
															for (int i = 0; i < m_matchedCells.Count; i++) {
																if (m_intial_cells_state [m_matchedCells [i].X, m_matchedCells [i].Y] != null && (m_intial_cells_state [m_matchedCells [i].X, m_matchedCells [i].Y].BOOSTER_TYPE & (int)Remy.Boosters.eConverterBooster) != 0) {
																	replaceBoosterAffectedCells.AddRange (getConverterAffectingCells (m_matchedCells [i], m_intial_cells_state [m_matchedCells [i].X, m_matchedCells [i].Y].BOOSTER_RANGE, false));
																}
															}
														}
														//Decide If user can connect to the cell or not basis replace booster affected cells
														if (replaceBoosterAffectedCells.Contains (inCell)) {
															shouldConnect = true;
														}
													}
												} else {
													// With no replace booster, the ingredient at index 0
													// does not set the type; index 1 does. If index 1 is
													// rainbow, index 2 sets it, and with only two cells
													// anything connects.
													if (m_matchedCells [1].CELL_INDEX == Remy.IngredientsType.eRainbow) {
														if (m_matchedCells.Count > 2) {
															shouldConnect = inCell.CELL_INDEX == m_matchedCells [2].CELL_INDEX;
														} else {
															shouldConnect = true;
														}
													} else {
														shouldConnect = inCell.CELL_INDEX == m_matchedCells [1].CELL_INDEX || inCell.CELL_INDEX == Remy.IngredientsType.eRainbow;
													}
												}
											}
										}
									} else {
										// The chain holds only the ingredient so far, so any cell
										// except a counter blocker connects, and that second cell
										// then sets the type.
										if((inCell.CELL_BLOCKER == Remy.IngredientBlockers.eStagnantCounterBlocker)
											|| (inCell.CELL_BLOCKER == Remy.IngredientBlockers.eMovingCounterBlocker)
											|| (inCell.CELL_BLOCKER == Remy.IngredientBlockers.eNormalCounterBlocker)
											|| (inCell.CELL_BLOCKER == Remy.IngredientBlockers.eColorStagnantCounterBlocker)
											|| (inCell.CELL_BLOCKER == Remy.IngredientBlockers.eColorMovingCounterBlocker)
											|| (inCell.CELL_BLOCKER == Remy.IngredientBlockers.eColorNormalCounterBlocker)) {
											shouldConnect = false;
										} else {
											shouldConnect = true;
										}
									}
								} else {
									// A non-ingredient chain runs the same mushroom and
									// replace-range checks as above, then falls back to matching
									// the first cell's type or rainbow.
									bool hasConverterBooster = false;
									for (int i = 0; i < m_matchedCells.Count; i++) {
										if ((m_matchedCells[i].CELL_BOOSTER & (int)Remy.Boosters.eMashroomBooster) != 0) {
											hasConverterBooster = true;
											break;
										}
									}
									
									if (hasConverterBooster) {
										shouldConnect = true;
									} else {

										//Alternate Highlight Check For Replace Booster
										bool hasReplaceBooster = false;
										int startingReplaceBoosterIndex = 0;
										int replaceBoosterRange = 0;
										if (m_intial_cells_state != null) {
											for (int i = 0; i < m_matchedCells.Count; i++) {
												if (m_intial_cells_state [m_matchedCells [i].X, m_matchedCells [i].Y] != null && (m_intial_cells_state [m_matchedCells [i].X, m_matchedCells [i].Y].BOOSTER_TYPE & (int)Remy.Boosters.eMashroomBooster) != 0) {
													hasReplaceBooster = true;
													startingReplaceBoosterIndex = i;
													replaceBoosterRange = m_intial_cells_state [m_matchedCells [i].X, m_matchedCells [i].Y].BOOSTER_RANGE;
													break;
												}
											}
										}
										if (hasReplaceBooster) {
											int replaceBoosterLeftOver = replaceBoosterRange - ((m_matchedCells.Count - 1) - startingReplaceBoosterIndex);
											if (replaceBoosterLeftOver > 0) {
												shouldConnect = true;
											} else {
												List<RYCell> replaceBoosterAffectedCells = new List<RYCell> ();
												if (m_intial_cells_state != null) {
													for (int i = 0; i < m_matchedCells.Count; i++) {
														if (m_intial_cells_state [m_matchedCells [i].X, m_matchedCells [i].Y] != null && (m_intial_cells_state [m_matchedCells [i].X, m_matchedCells [i].Y].BOOSTER_TYPE & (int)Remy.Boosters.eConverterBooster) != 0) {
															replaceBoosterAffectedCells.AddRange (getConverterAffectingCells (m_matchedCells [i], m_intial_cells_state [m_matchedCells [i].X, m_matchedCells [i].Y].BOOSTER_RANGE, false));
														}
													}
												}
												//Decide If user can connect to the cell or not basis replace booster affected cells
												if (replaceBoosterAffectedCells.Contains (inCell)) {
													shouldConnect = true;
												}
											}
										} else {
											shouldConnect = inCell.CELL_INDEX == m_matchedCells [0].CELL_INDEX || inCell.CELL_INDEX == Remy.IngredientsType.eRainbow;
										}
									}
								}

								// Before appending, cells go back to their saved state, so
								// converter changes are applied fresh from the new chain.
								if (shouldConnect) {
									restoreIntialCellState ();
									m_matchedCells.Add (inCell);
									// Collects chain cells whose saved state had the mushroom bit,
									// for the zero-range animation at the end.
									if (m_intial_cells_state != null) {
										for (int i = 0; i < m_matchedCells.Count; i++) {
											if ( m_intial_cells_state [m_matchedCells [i].X, m_matchedCells [i].Y] != null && (m_intial_cells_state [m_matchedCells [i].X, m_matchedCells [i].Y].BOOSTER_TYPE & (int)Remy.Boosters.eMashroomBooster) != 0) {
												if (!tempMashroomInBetweenReplaceCells.Contains (m_matchedCells [i])) {
													tempMashroomInBetweenReplaceCells.Add (m_matchedCells [i]);													
												}
											}
										}
									}

									StartCoroutine (playCellClickAudio ());
									StartCoroutine (playComboMultiplier ());

									updateBoosterPositions ();

									// A converter on the new cell plays its effect and then
									// recolours every cell in its range to the new cell's type.
									if ((inCell.CELL_BOOSTER & (int)Remy.Boosters.eConverterBooster) != 0) {
										List<RYCell> tempConverterAffectedCells = getConverterAffectingCells (inCell, inCell.CELL_BOOSTER_RANGE, true);
										for (int i = 0; i < tempConverterAffectedCells.Count; i++) {
											tempConverterAffectedCells [i].converterEffect ();
											tempConverterAffectedCells [i].changeCellTypeTo (inCell.CELL_INDEX, tempConverterAffectedCells [i].CELL_BLOCKER, tempConverterAffectedCells [i].BLOCKER_STRENGTH, tempConverterAffectedCells [i].CELL_BOOSTER, tempConverterAffectedCells [i].CELL_BOOSTER_RANGE);
											tempConverterAffectedCells[i].updateCellDisplay(true);
											if (!m_matchedCells.Contains (tempConverterAffectedCells [i])) {
												tempConverterAffectedCells [i].playCellAnimation (Remy.CellAnimations.eIdle, true, 1f);
											} else {
												tempConverterAffectedCells [i].enteredNormalState ();
											}
										}
									}

									//Deac/Activate Yellow Cells
									if (inCellIndexIngredient && m_matchedCells.Count>1) {
										// Same grid-wide disabling as the back step, keyed on
										// inCell's type; booster-selected cells are never
										// disabled.
										for (int i = 0; i < m_GridRowCount; i++) {
											for (int j = 0; j < m_GridColumnCount; j++) {
												m_cells [i, j].resetCounterBlockerStrengthDisplay ();
												bool shouldBeDeactive = (m_cells [i, j].CELL_INDEX != inCell.CELL_INDEX) && m_cells [i, j].CELL_TYPE == Remy.CellTypes.eNormal;
												shouldBeDeactive = shouldBeDeactive && !m_boosterSelectedCells.Contains (m_cells [i, j]);
												if (shouldBeDeactive) {
													m_cells [i, j].enteredDisabledState ();
												} else if (!m_matchedCells.Contains (m_cells [i, j]) && m_cells [i, j] != inCell) {
													m_cells [i, j].enteredNormalState ();
												}
											}
										}
									}

									boosterAffectedCellsDisplay (m_matchedCells [m_matchedCells.Count - 1]);

									animateStarIfSelected ();

									// The chain had at least one cell before the append, so it now
									// has two or more and j1 - 1 is a valid index.
									int j1 = m_matchedCells.Count - 1;
									// When the chain reaches exactly the valid length, every cell
									// plays a bottom splash; otherwise only the new cell plays
									// one, facing from its predecessor.
									if (m_matchedCells.Count == m_validMatchLength) {
										for (int i = 0; i < m_validMatchLength; i++) {
											Remy.Positions nextPosition = Remy.Positions.eBottom;
											StartCoroutine (displaySplash (nextPosition, m_gridPositions [m_matchedCells [i].X,m_matchedCells [i].Y].transform.position, m_matchedCells [i]));
										}
									} else {
										Remy.Positions nextPosition = getCellPosition (m_matchedCells [j1], m_matchedCells [j1 - 1]);
										StartCoroutine (displaySplash (nextPosition, m_gridPositions [m_matchedCells [j1].X, m_matchedCells [j1].Y].transform.position, m_matchedCells [j1]));
									}
									inCell.updateCellDisplay (true);
									if (inCell.getCurrentRunningAnimation () != Remy.CellAnimations.eChopLoop && inCell.getCurrentRunningAnimation () != Remy.CellAnimations.eChop) {
										inCell.playPressedAndMoved ();
									}

									fillBoosterMeterAlpha (null);
									GameSceneManager.SharedInstance ().mEnvtSystem.setHealthPointAlpha (getScore (null));

									// From the valid length on, each chain cell not chopping plays
									// press-and-move again.
									if (m_matchedCells.Count >= m_validMatchLength) {
										for (int i = 0; i < m_matchedCells.Count; i++) {
											if (m_matchedCells[i].getCurrentRunningAnimation() != Remy.CellAnimations.eChopLoop && m_matchedCells[i].getCurrentRunningAnimation() != Remy.CellAnimations.eChop) {
												m_matchedCells[i].playPressedAndMoved();
											}
										}
									}

									// The blocker strength display is reset before the per-type
									// counts below are shown.
									resetCounterBlockerStrengthDisplay (false);


									DrawLineBetweenTiles ();
									// Same per-type count as the back step: each cell shows how
									// many chain cells share its index.
									for (int i = 0; i < m_matchedCells.Count; i++) {
										int countOfCell = 0;
										for (int j = 0; j < m_matchedCells.Count; j++) {
											if (m_matchedCells[i].CELL_INDEX == m_matchedCells[j].CELL_INDEX) {
												countOfCell++;
											}
										}
										m_matchedCells[i].displayPredictedCounterBlockerStrength(countOfCell);
									}


									//Mashroom zero booster animation
									for (int i = 0; i < tempMashroomInBetweenReplaceCells.Count; i++) {
										// Mushroom cells collected above play the zero animation
										// only once their current range is zero.
										if (tempMashroomInBetweenReplaceCells[i].CELL_BOOSTER_RANGE == 0) {
											tempMashroomInBetweenReplaceCells [i].mashRoomZeroAnimation ();
										}
									}

									//Playing Run To Chef Animation For Monster
									playActiveAnimationForMonster ();
								}
							}
						}
					}
				}
			}
		}
	}

    /// <summary>
    /// Resets the booster selected cells.
    /// </summary>
    private void resetBoosterSelectedCells()
    {
        //Reset Booster Selection Manager Layer
        mBoosterSelectionManager.StopAllBoosterSelections();

        // Stops booster selection layers first, then updates each booster-selected cell if the
        // list exists.
        if (m_boosterSelectedCells != null)
        {
            // Each cell's blocker selection animation is reset before its idle or inactive
            // animation is chosen.
            for (int i = 0; i < m_boosterSelectedCells.Count; i++){
                m_boosterSelectedCells[i].resetBlockerSelectionAnimation();
                if(m_matchedCells!=null && m_matchedCells.Count>0){
                    // A booster-selected normal cell of the chain's first type loops idle; other
                    // cells, and all cells when there is no chain, loop inactive.
                    if(m_matchedCells[0].CELL_INDEX == m_boosterSelectedCells[i].CELL_INDEX && m_boosterSelectedCells[i].CELL_TYPE == Remy.CellTypes.eNormal){
                        m_boosterSelectedCells[i].playCellAnimation(Remy.CellAnimations.eIdle, true, 1f);
                    } else{
                        m_boosterSelectedCells[i].playCellAnimation(Remy.CellAnimations.eInActive, true, 1f);
                    }
                } else{
                    m_boosterSelectedCells[i].playCellAnimation(Remy.CellAnimations.eInActive, true, 1f);
                }
            }
        }

        // Mushroom connection lines are cleared after the cell animations.
        ResetConnectedLinesForMushroom();
    }

    /// <summary>
    /// Gets the value of the cell at the certain position.
    /// </summary>
    /// <returns>The cell at position.</returns>
    /// <param name="i">The x Index.</param>
    /// <param name="j">The y Index.</param>
    private RYCell getCellAtPosition(int i, int j)
    {
        // Returns null for any coordinates outside the grid, so callers can probe neighbours
        // without checking bounds.
        RYCell tempCell = null;

        // Check for the boundaries.
        if (i >= 0 && i < m_GridRowCount && j >= 0 && j < m_GridColumnCount)
        {
            tempCell = m_cells[i, j];
        }

        return tempCell;
    }

    /// <summary>
    /// Displays the overlay for a certain cell.
    /// </summary>
    /// <param name="inCell">Cell for which the overlay needs to be displayed.</param>
    /// <param name="alpha">Variable to maintain the amount of visibility.</param>
    private void displayOverlayForCell(RYCell inCell, float alpha){
        // Passes the cell's grid coordinates and alpha to the grid base manager, which draws the
        // overlay.
        GameSceneManager.SharedInstance().mGridBaseManager.changeOverLayForPosition(inCell.X, inCell.Y, alpha);
    }


	/// <summary>
	/// Starts a chain from a tap. It does nothing during a forced tutorial, when a chain already
	/// exists or when no moves remain.
	/// </summary>
	private void matchMakingModeFirstClick(RYCell inCell) {


		bool forcedTutorial = RYTutorialManager.SharedInstance ().FORCED_TUTORIAL;
		RYTutorialDetail currentTutorialDetail = RYTutorialManager.SharedInstance ().CURRENT_TUTORIAL;
		// Besides the manager's flag, these tutorial ids are also treated as forced, which blocks
		// first-click selection here.
		forcedTutorial = forcedTutorial || (currentTutorialDetail != null && (currentTutorialDetail.TUTORIAL_ID == 333 || currentTutorialDetail.TUTORIAL_ID == 336 || currentTutorialDetail.TUTORIAL_ID == 327 || currentTutorialDetail.TUTORIAL_ID == 324 || currentTutorialDetail.TUTORIAL_ID == 330));

		// The list is created on first use so the checks below never run on null.
		if (m_matchedCells == null) {
			m_matchedCells = new List<RYCell> ();
		}
		// Check for the cell is currently doesn't belong to the cell already
		if (m_matchedCells.Count <= 0) {
			bool containsCell = false;
			for (int i = 0; i < m_matchedCells.Count; i++) {
				if (m_matchedCells [i] == inCell) {
					containsCell = true;
					break;
				}
			}

			// A first click needs at least one remaining move, like every later step.
			if (RYGamePlayer.SharedInstance ().REMAINING_MOVES > 0) {
				if (!containsCell || m_matchedCells.Count <= 0) {

					// Under a forced tutorial nothing below runs, so no chain starts from this
					// tap.
					if (!forcedTutorial) {
						stopAllCollectibleAnimation ();

						bool shouldSelectedCell = true;
						if (RYTutorialManager.SharedInstance ().HAS_NEXT_TUTORIAL) {
							RYTutorialDetail tutorialDetail = RYTutorialManager.SharedInstance ().CURRENT_TUTORIAL;
							if (tutorialDetail != null) {
								if (tutorialDetail.TUTORIAL_TYPE == Remy.TutorialType.eIngredientTutorial) {
									bool tutorialcanReverseMatch = tutorialDetail.CAN_REVERSE_MATCH;
									// The first and last path cells are the only valid starts.
									// Tapping the start sets forward matching; tapping the end,
									// when reverse is allowed, sets backward. Any other tap is
									// refused and the flag keeps its old value.
									int tutorialStartCellX = getRowIndexById (Convert.ToInt32 (tutorialDetail.MATCH_CELLS [0]));
									int tutorialStartCellY = getColumnIndexById (Convert.ToInt32 (tutorialDetail.MATCH_CELLS [0]));
									int tutorialEndCellX = getRowIndexById (Convert.ToInt32 (tutorialDetail.MATCH_CELLS [tutorialDetail.MATCH_CELLS.Count - 1]));
									int tutorialEndCellY = getColumnIndexById (Convert.ToInt32 (tutorialDetail.MATCH_CELLS [tutorialDetail.MATCH_CELLS.Count - 1]));
									if (inCell.X == tutorialStartCellX && inCell.Y == tutorialStartCellY) {
										m_tutorialForwadMatching = true;
									}
									if (inCell.X == tutorialEndCellX && inCell.Y == tutorialEndCellY && tutorialcanReverseMatch) {
										m_tutorialForwadMatching = false;
									}
									if ((inCell.X == tutorialStartCellX && inCell.Y == tutorialStartCellY) || (tutorialcanReverseMatch && inCell.X == tutorialEndCellX && inCell.Y == tutorialEndCellY)) {
										shouldSelectedCell = true;
										TutorialUIRelatedData tutorialUIRelatedData = new TutorialUIRelatedData (TutorialScreenCommand.eHideElements, new List<TutorialElements> () { TutorialElements.eTutorialDialogue, TutorialElements.eTutorialChef });
									} else {
										shouldSelectedCell = false;
									}
								} else if (tutorialDetail.TUTORIAL_TYPE == Remy.TutorialType.eGamePlay || tutorialDetail.TUTORIAL_TYPE == Remy.TutorialType.eBoostertTutorial || tutorialDetail.TUTORIAL_TYPE == Remy.TutorialType.eGoalTutorial) {
									TutorialUIRelatedData tutorialUIRelatedData = new TutorialUIRelatedData (TutorialScreenCommand.eHideElements, new List<TutorialElements> () { TutorialElements.eTutorialDialogue, TutorialElements.eTutorialChef });
								}
							}
						}

						// Item cells play a one-shot press and then go back to looping idle.
						if (shouldSelectedCell && inCell.CELL_TYPE == Remy.CellTypes.eItem) {
							inCell.playCellAnimationNonRandom (Remy.CellAnimations.ePressed, false, 1f, delegate(bool b) {
								inCell.playCellAnimationNonRandom (Remy.CellAnimations.eIdle, true, 1f);
							});
						}

						// A chain starts only on an interactable cell that is not rainbow and has
						// neither the converter nor the mushroom booster bit.
						if (shouldSelectedCell && isIntractableCell (inCell) && inCell.CELL_INDEX != Remy.IngredientsType.eRainbow && (inCell.CELL_BOOSTER & (int)Remy.Boosters.eConverterBooster) == 0 && (inCell.CELL_BOOSTER & (int)Remy.Boosters.eMashroomBooster) == 0) {

							try {
								RYUserInterfaceManager.SharedInstance ().mTutorials.HideTutorialHand ();
							} catch {

							}

							// The goal score update runs before the first cell is added to the
							// chain.
							RYGamePlayer.SharedInstance ().UpdateScoreForGoalComplete ();
							m_matchedCells.Add (inCell);

							StartCoroutine (playCellClickAudio ());
							StartCoroutine (playComboMultiplier ());

							// The snapshot is taken after the first cell is added;
							// restoreIntialCellState and the booster checks in matchMakingMode
							// read it back.
							saveIntialCellState ();

							if (inCell.getCurrentRunningAnimation () != Remy.CellAnimations.eChopLoop && inCell.getCurrentRunningAnimation () != Remy.CellAnimations.eChop) {
								inCell.playPressedAndMoved ();
							}
							// Booster-affected cells are shown for the first cell, and the chef
							// reacts to its type.
							boosterAffectedCellsDisplay (m_matchedCells [m_matchedCells.Count - 1]);

							GameSceneManager.SharedInstance ().mChefController.PlayChefAttentiveAnimation (inCell.CELL_INDEX);
							// The first cell always splashes at the bottom position, since it has
							// no predecessor to face.
							StartCoroutine (displaySplash (Remy.Positions.eBottom, m_gridPositions [m_matchedCells [0].X, m_matchedCells [0].Y].transform.position, m_matchedCells [0]));


							fillBoosterMeterAlpha (null);
							GameSceneManager.SharedInstance ().mEnvtSystem.setHealthPointAlpha (getScore (null));

							// Normal cells of other types are disabled unless they are
							// booster-selected. If the first cell is a candy-type ingredient, no
							// cell is disabled because later types are still open.
							for (int i = 0; i < m_GridRowCount; i++) {
								for (int j = 0; j < m_GridColumnCount; j++) {
									m_cells [i, j].resetCounterBlockerStrengthDisplay ();
									bool shouldBeDeactive = (m_cells [i, j].CELL_INDEX != inCell.CELL_INDEX) && m_cells [i, j].CELL_TYPE == Remy.CellTypes.eNormal;
									if (RYGamePlayer.SharedInstance ().IsCandyTypeIngredient (inCell.CELL_INDEX)) {
										shouldBeDeactive = false;
									}
									if (shouldBeDeactive) {
										bool isBoosterPresent = false;
										for (int k = 0; k < m_boosterSelectedCells.Count; k++) {
											if (m_boosterSelectedCells [k] == m_cells [i, j]) {
												isBoosterPresent = true;
												break;
											}
										}
										if (!isBoosterPresent) {
											m_cells [i, j].enteredDisabledState ();
										}
									}
								}
							}

							// The chain has one cell here, so every predicted strength shown is 1.
							for (int i = 0; i < m_matchedCells.Count; i++) {
								m_matchedCells[i].displayPredictedCounterBlockerStrength(m_matchedCells.Count);
							}
						}
					}
				}
			}
		}
	}

    /// <summary>
    /// Method Calls The Corresponding Grid Mode On Tapping On a Ceratin Cell.
    /// </summary>
    /// <param name="inCell">Reference to Cell On Which Player Has Tapped.</param>
    public void pointerDownOn(RYCell inCell) {
        // Taps are ignored entirely while the grid is busy.
        if (!this.m_isGridBusy) {
            switch (this.mGridGamePlayState) {
                // In play state, a tap starts a chain only after the intro is done and before the
                // level-complete screen is shown.
                case Remy.GridGamePlayState.ePlay:
                    if (this.m_introCompleted && !RYGamePlayer.SharedInstance().LEVEL_COMPLETE_SHOWN) {
                        this.matchMakingModeFirstClick(inCell);
                    }
                    break;
                // Taps do nothing here while a popper is selected.
                case Remy.GridGamePlayState.ePopperSelected:
                    break;
                case Remy.GridGamePlayState.eReplacerSelected:
                    // With the replacer selected, the tap goes to replacerMode instead of starting
                    // a chain.
                    this.replacerMode(inCell);
                    break;
                default:
                    break;
            }
        }
    }
}
