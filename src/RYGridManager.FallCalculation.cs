/*
 * Computes one refill of the board after items are cleared: it picks the ingredient types for new
 * items, moves surviving items down into empty cells, spawns new items at the top, and then starts
 * the cellFall coroutine. preTileFallCalculations gets spawn slots from
 * spawnIdCalculationsOnCellFall and a generated ingredient list. For the hard fall type it
 * reorders that list so each slot avoids its neighbours' types, and for the custom easy fall type
 * so each slot favours them. A row-by-row fill loop then rewinds to earlier rows whenever
 * something moves, and flags changed cells with FORCE_UPDATE_DISPLAY so each is redrawn once
 * before the fall animation starts. setOneNoisyRat turns rat noise on for the first active color
 * eater when none already has it.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public partial class RYGridManager : MonoBehaviour {

	#region Variables
	/// <summary>
	/// Live board cells indexed [row, column]; row 0 is the spawn row, and new items for it are
	/// placed above their anchor before falling.
	/// </summary>
	[SerializeField] private RYCell[,] m_cells = null;

	/// <summary>
	/// Scene anchors with the same [row, column] indexing as m_cells; their world positions are
	/// where row 0 spawns start.
	/// </summary>
	[SerializeField] private GameObject[,] m_gridPositions = null;

	//As of now only 1 cell fall can happen at a time
	private bool m_isCellsFalling = false;

	/// <summary>
	/// Sticks on the top and bottom edges of cells; a stick with STRENGTH above 0 stops items
	/// entering through that edge and, in hard fall, stops a neighbour counting as adjacent.
	/// </summary>
	[SerializeField] public RYStickUnit[,] m_horizontalSticks = null;

	/// <summary>
	/// Sticks on the left and right edges of cells; the row 0 sideways spawn needs the one between
	/// the two columns to be missing or at STRENGTH 0.
	/// </summary>
	[SerializeField] public RYStickUnit[,] m_verticalSticks = null;

	/// <summary>
	/// Read at [row, column] in the fill loop for PORTAL_TYPE and PORTAL_ID.
	/// </summary>
	public RYPortal[,] m_portalCells = null; //This will be null id there are no portal cells otherwise it will be a grid too

	/// <summary>
	/// Board size; every loop in this part is bounded by these two counts.
	/// </summary>
	private int m_GridRowCount   = 0;
	private int m_GridColumnCount = 0;

	#endregion

	#region CellFall
	/// <summary>
	/// Runs one full refill in this order: fire the chop-complete event and effect check, get spawn
	/// slots, build the list of types for new items, reorder it by fall type, work out how many
	/// rotator boosters to hand out, move and spawn items row by row, then redraw changed cells and
	/// start cellFall.
	/// </summary>
	private void preTileFallCalculations()
	{
		GameEventManager.Instance.onEventChopAnimationComplete ();

        GameSceneManager.SharedInstance().CheckForEffect();

		resetBoosterBlockerSelectionAnimation ();

		//Cell Spawn Ids for spawning which is calculated before the grid calculations
		RYCellDetails[,] spawnBlockers = spawnIdCalculationsOnCellFall ();

		// Each cell of spawnBlockers marked eBlancingEntity is one slot a new item must fill, so
		// blockerCounters is how many new items this pass plans, and the generated list is
		// requested with that length.
		int blockerCounters = 0;
		for (int i = 0; i < m_GridRowCount; i++) {
			for (int j = 0; j < m_GridColumnCount; j++) {
				if (spawnBlockers [i, j].INGREDIENT_TYPE == Remy.IngredientsType.eBlancingEntity) {
					blockerCounters++;
				}
			}
		}
		// columnEvenOrOdd flips before each row of the fill loop, so the first row sees false, the
		// next true, and so on; it is passed to getNextOccupingCellCoOrdinate.
		RYGamePlayer.SharedInstance().m_itemsFalling = true; 
		bool columnEvenOrOdd = true;
		List<Remy.IngredientsType> itemType = RYGridConfigManger.Instance ().generateIngredientBasedOnDistribution (blockerCounters, RYGamePlayer.SharedInstance().CURRENT_LEVEL, getTotalItemsORCandiesCountInGrid (true), getTotalItemsORCandiesCountInGrid (false));
		// Counted only for passes that plan at least one new item.
		if (blockerCounters > 0)
        {
			RYGamePlayer.SharedInstance().TOTAL_CELL_FALL_COUNT++;
		}

		//This is for hard fall
		List<Remy.IngredientsType> tempItemTypeLogicForCellFallTypeHardFall = new List<Remy.IngredientsType> ();
		// Each entry pairs an index with a fixed type: either a generated item pinned at its own
		// list index, or the type chosen for a slot stored under that slot's SPAWN_ID; both are
		// later read back as positions in the final list.
		List<DistributionOrder> validIngredientsIndexes = new List<DistributionOrder> ();

		// Hard fall: keep the generated items as a pool and give each free slot a type that none
		// of its open neighbours has, so new items are less likely to form matches.
		if (RYGamePlayer.SharedInstance ().CELL_FALL_TYPE == Remy.CellFallTypes.eHardFall) {
			for (int i = 0; i < blockerCounters; i++) {
				tempItemTypeLogicForCellFallTypeHardFall.Add (itemType [i]);
			}

			// Items that are not valid ingredients keep their list position instead of being
			// chosen by neighbours; walking backwards keeps lower indices correct while RemoveAt
			// shrinks the pool.
			for (int i = blockerCounters - 1; i >= 0; i--) {
				if (!RYGamePlayer.SharedInstance ().IsValidIngredient (tempItemTypeLogicForCellFallTypeHardFall [i])) {
					DistributionOrder order = new DistributionOrder (i, tempItemTypeLogicForCellFallTypeHardFall [i]);
					validIngredientsIndexes.Add (order);
					tempItemTypeLogicForCellFallTypeHardFall.RemoveAt (i);
				}
			}

			// Slots are visited from the last row up, and each chosen type is written back into
			// spawnBlockers so slots visited later see it as a neighbour type.
			for (int i = m_GridRowCount - 1; i >= 0; i--) {
				for (int j = 0; j < m_GridColumnCount; j++) {
					if (spawnBlockers [i, j].INGREDIENT_TYPE == Remy.IngredientsType.eBlancingEntity) {
						bool found = false;
						for (int loop = 0; loop < validIngredientsIndexes.Count; loop++) {
							if (validIngredientsIndexes [loop].m_indexInList == spawnBlockers [i, j].SPAWN_ID) {
								found = true;
								break;
							}
						}
						// A slot whose SPAWN_ID matches a pinned index already has its item and is
						// skipped.
						if (found == false) {
							
							List<RYCellDetails> adjCell = RYCellDetails.getAdjacentCells (spawnBlockers [i, j], m_GridRowCount, m_GridColumnCount, spawnBlockers);
							List<Remy.IngredientsType> tempValidtypes = new List<Remy.IngredientsType> ();
							for (int loop = 0; loop < adjCell.Count; loop++) {
								RYStickUnit temp = RYCellDetails.getInBetweenStick (spawnBlockers [i, j], adjCell [loop], m_horizontalSticks, m_verticalSticks);
								// A neighbour behind an unbroken stick cannot match with the slot,
								// so its type is not avoided.
								if (temp != null && temp.STRENGTH > 0) {
									continue;
								}
								bool validIngredientCondition = isBlockerWithColor (adjCell [loop].CELL_BLOCKER);
								// Types of neighbours without a blocker, with a colour blocker, or
								// with wobbly jelly over a valid ingredient are collected as types
								// to avoid.
								if (validIngredientCondition || adjCell [loop].CELL_BLOCKER == Remy.IngredientBlockers.eNone || (adjCell [loop].CELL_BLOCKER == Remy.IngredientBlockers.eWobblyJelly && RYGamePlayer.SharedInstance().IsValidIngredient(adjCell[loop].INGREDIENT_TYPE))) {
									if (tempValidtypes.Contains(adjCell[loop].INGREDIENT_TYPE) == false) {
										tempValidtypes.Add (adjCell [loop].INGREDIENT_TYPE);
									}
								}
							}
							// Start from the five base types and drop every neighbour type; e.g.
							// neighbours holding eMeat and eVeggies leave eFruits, eSpices and
							// eMilkProducts.
							List<Remy.IngredientsType> possibleValues = new List<Remy.IngredientsType> ();
							possibleValues.Add (Remy.IngredientsType.eFruits);
							possibleValues.Add (Remy.IngredientsType.eSpices);
							possibleValues.Add (Remy.IngredientsType.eMeat);
							possibleValues.Add (Remy.IngredientsType.eMilkProducts);
							possibleValues.Add (Remy.IngredientsType.eVeggies);

							for (int loop = 0; loop < tempValidtypes.Count; loop++) {
								if (possibleValues.Contains (tempValidtypes [loop])) {
									possibleValues.Remove (tempValidtypes [loop]);
								}
							}
							// Stays eBlancingEntity when the pool holds none of the remaining
							// types; that slot then takes the front of the pool below.
							Remy.IngredientsType finalType = Remy.IngredientsType.eBlancingEntity;

							// Shuffling makes the pick among allowed types random; the first one
							// still in the pool is taken and removed, so no type is handed out
							// more often than it was generated.
							possibleValues = RYGridConfigManger.Instance ().shuffleTheList (possibleValues);
							for (int loop = 0; loop < possibleValues.Count; loop++) {
								if (tempItemTypeLogicForCellFallTypeHardFall.Contains (possibleValues [loop])) {
									finalType = possibleValues [loop];
									tempItemTypeLogicForCellFallTypeHardFall.Remove (possibleValues [loop]);
									break;
								}
							}

							DistributionOrder finalDis = new DistributionOrder (spawnBlockers [i, j].SPAWN_ID, finalType);
							spawnBlockers [i, j].changeCellTypeTo (finalType, spawnBlockers [i, j].CELL_BLOCKER, spawnBlockers [i, j].BLOCKER_STRENGTH,spawnBlockers[i,j].CELL_BOOSTER_DATA);
							validIngredientsIndexes.Add (finalDis);
						}
					}
				}
			}
			// Rebuild the list by position: position k gets the type recorded for index k, or an
			// eBlancingEntity placeholder when none was recorded.
			List<Remy.IngredientsType> finalItemsToSpawn = new List<Remy.IngredientsType> ();
			for (int loop = 0; loop < blockerCounters; loop++) {
				bool hasIngredientToPlace = false;
				for (int loop2 = 0; loop2 < validIngredientsIndexes.Count; loop2++) {

					if (validIngredientsIndexes [loop2].m_indexInList == loop) {
						hasIngredientToPlace = true;
						finalItemsToSpawn.Add (validIngredientsIndexes [loop2].m_ingredientToPlace);
						break;
					}
				}
				if (hasIngredientToPlace == false) {
					finalItemsToSpawn.Add(Remy.IngredientsType.eBlancingEntity);
				}
			}
			// Placeholders take pool items front to back. Example: 6 slots, 1 pinned invalid item
			// leaves a pool of 5; 3 slots find a type and remove 3, leaving 2 items for the 2
			// unrecorded positions.
			for (int loop = 0; loop < blockerCounters; loop++) {
				if (finalItemsToSpawn [loop] == Remy.IngredientsType.eBlancingEntity) {
					finalItemsToSpawn [loop] = tempItemTypeLogicForCellFallTypeHardFall [0];
					tempItemTypeLogicForCellFallTypeHardFall.RemoveAt (0);
				}
			}
			// From here itemType is the reordered list, read in order through itemTypeCounter.
			itemType = finalItemsToSpawn;
		} else if (RYGamePlayer.SharedInstance ().CELL_FALL_TYPE == Remy.CellFallTypes.eCustomEasyFall) {
			// Counts cells in the list, diagonals included, that hold ty or carry a
			// colour-specific pot mapped to ty; a null list gives 0. Example: neighbours holding
			// eFruits, a red pot and eMeat give 2 for eFruits.
			System.Func<List<RYCellDetails>, Remy.IngredientsType,int> findCountOfIngredientTypeInAdjecentCells = (List<RYCellDetails> adjceCell,Remy.IngredientsType ty) => {
				int totalCount = 0;
				if(adjceCell != null) {
					for(int i = 0; i < adjceCell.Count; i++) {
						if(adjceCell[i].INGREDIENT_TYPE == ty) {
							totalCount++;
						} else if(RYGamePlayer.SharedInstance().IsColorSpecificBlocker(adjceCell[i].CELL_BLOCKER)) {
							Remy.IngredientsType t = Remy.IngredientsType.eNone;
							// Pot colours map to types: red to fruits, yellow to milk products,
							// green to veggies, pink to meat, brown to spices; other blockers
							// leave eNone.
							switch(adjceCell[i].CELL_BLOCKER) {
								case Remy.IngredientBlockers.eRedPot: {
									t = Remy.IngredientsType.eFruits;
								}
									break;
								case Remy.IngredientBlockers.eYellowPot: {
									t = Remy.IngredientsType.eMilkProducts;
								}
									break;
								case Remy.IngredientBlockers.eGreenPot: {
									t = Remy.IngredientsType.eVeggies;
								}
									break;
								case Remy.IngredientBlockers.ePinkPot: {
									t = Remy.IngredientsType.eMeat;
								}
									break;
								case Remy.IngredientBlockers.eBrownPot: {
									t = Remy.IngredientsType.eSpices;
								}
									break;
							}
							if(t == ty) {
								totalCount++;
							}
						}
						
					}
				}
				return totalCount;
			};

			// Reuses the hard-fall variable as this mode's pool of generated items.
			for (int i = 0; i < blockerCounters; i++) {
				tempItemTypeLogicForCellFallTypeHardFall.Add (itemType [i]);
			}

			// Pins invalid items at their index, backwards for the same RemoveAt reason as in hard
			// fall.
			for (int i = blockerCounters - 1; i >= 0; i--) {
				if (!RYGamePlayer.SharedInstance ().IsValidIngredient (tempItemTypeLogicForCellFallTypeHardFall [i])) {
					DistributionOrder order = new DistributionOrder (i, tempItemTypeLogicForCellFallTypeHardFall [i]);
					validIngredientsIndexes.Add (order);
					tempItemTypeLogicForCellFallTypeHardFall.RemoveAt (i);
				}
			}

			// Slots are visited from the last row up, and chosen types are written back so later
			// slots see them.
			for (int i = m_GridRowCount - 1; i >= 0; i--) {
				for (int j = 0; j < m_GridColumnCount; j++) {
					if (spawnBlockers [i, j].INGREDIENT_TYPE == Remy.IngredientsType.eBlancingEntity) {
						bool found = false;
						for (int loop = 0; loop < validIngredientsIndexes.Count; loop++) {
							if (validIngredientsIndexes [loop].m_indexInList == spawnBlockers [i, j].SPAWN_ID) {
								found = true;
								break;
							}
						}
						if (found == false) {
							List<RYCellDetails> adjCell = RYCellDetails.getAdjacentCells (spawnBlockers [i, j], m_GridRowCount, m_GridColumnCount, spawnBlockers);
							// Pots count only when they share an edge with the slot, while
							// coloured neighbours count from every adjacent cell.
							List<RYCellDetails> adjCellDiagonalCellsRemoved = RYCellDetails.getNonDiagonalAdjacentCells (spawnBlockers [i, j], m_GridRowCount, m_GridColumnCount, spawnBlockers);
							List<Remy.IngredientsType> tempValidtypes = new List<Remy.IngredientsType> ();

							for (int loop = 0; loop < adjCell.Count; loop++) {
								// A colour-specific pot on an edge adds its mapped type first, if
								// that type is a valid ingredient.
								if(RYGamePlayer.SharedInstance().IsColorSpecificBlocker(adjCell[loop].CELL_BLOCKER)) {
									if(adjCellDiagonalCellsRemoved.Contains(adjCell[loop])) {
										Remy.IngredientsType typeBlocker = Remy.IngredientsType.eNone;
										switch(adjCell[loop].CELL_BLOCKER) {
											case Remy.IngredientBlockers.eRedPot: {
												typeBlocker = Remy.IngredientsType.eFruits;
											}
												break;
											case Remy.IngredientBlockers.eGreenPot: {
												typeBlocker = Remy.IngredientsType.eVeggies;
											}
												break;
											case Remy.IngredientBlockers.eBrownPot: {
												typeBlocker = Remy.IngredientsType.eSpices;
											}
												break;
											case Remy.IngredientBlockers.eYellowPot: {
												typeBlocker = Remy.IngredientsType.eMilkProducts;
											}
												break;
											case Remy.IngredientBlockers.ePinkPot: {
												typeBlocker = Remy.IngredientsType.eMeat;
											}
												break;
											default:
												typeBlocker = Remy.IngredientsType.eNone;
												break;
										}
										if(tempValidtypes.Contains(typeBlocker) == false && RYGamePlayer.SharedInstance().IsValidIngredient(typeBlocker)) {
											tempValidtypes.Add(typeBlocker);
										}
									}
								}
								// The order types enter tempValidtypes is the preference order
								// used when taking from the pool.
								bool validIngredientCondition = isBlockerWithColor (adjCell [loop].CELL_BLOCKER);
								if (validIngredientCondition && !tempValidtypes.Contains (adjCell [loop].INGREDIENT_TYPE) && RYGamePlayer.SharedInstance ().IsValidIngredient (adjCell [loop].INGREDIENT_TYPE)) {
									tempValidtypes.Add (adjCell [loop].INGREDIENT_TYPE);
								}
							}
							// Up to five rounds each append the valid ingredient not yet listed
							// with the highest neighbour count; <= lets the later of tied types
							// win. Example: valid fruits, meat, veggies with meat listed, fruits
							// and veggies both counting 2: round one adds veggies, round two
							// fruits, later rounds add nothing.
							int maxIterations = 5;
							// the wrost case  - add the combination with maximum adjceting type 2 3 4
							for(int loop = 0; loop < maxIterations; loop++) {
								Remy.IngredientsType bestBetIngredientType = Remy.IngredientsType.eNone;
								int valueOfConnect = int.MinValue;
								for(int counterForValids = 0; counterForValids < RYGamePlayer.SharedInstance().mValidIngredients.Length; counterForValids++) {
									if(!tempValidtypes.Contains( RYGamePlayer.SharedInstance().mValidIngredients[counterForValids]) ) {
										int valueOfCurrentFinder = findCountOfIngredientTypeInAdjecentCells(adjCell,RYGamePlayer.SharedInstance().mValidIngredients[counterForValids]);
										if(valueOfConnect <= valueOfCurrentFinder) {
											valueOfConnect = valueOfCurrentFinder;
											bestBetIngredientType = RYGamePlayer.SharedInstance().mValidIngredients[counterForValids];
										} 
									}  
								}
								if(bestBetIngredientType != Remy.IngredientsType.eNone) {
									if(tempValidtypes.Contains(bestBetIngredientType) == false) {
										tempValidtypes.Add(bestBetIngredientType);
									}
								}
							}

							// Takes the first listed type still in the pool; if none is, the slot
							// gets a placeholder filled from the pool below.
							Remy.IngredientsType finalType = Remy.IngredientsType.eBlancingEntity;

							for (int loop = 0; loop < tempValidtypes.Count; loop++) {
								if (tempItemTypeLogicForCellFallTypeHardFall.Contains(tempValidtypes[loop])) {
									finalType = tempValidtypes[loop];
									tempItemTypeLogicForCellFallTypeHardFall.Remove(tempValidtypes[loop]);
									break;
								}
							}

							DistributionOrder finalDis = new DistributionOrder (spawnBlockers [i, j].SPAWN_ID, finalType);
							spawnBlockers [i, j].changeCellTypeTo (finalType, spawnBlockers [i, j].CELL_BLOCKER, spawnBlockers [i, j].BLOCKER_STRENGTH,spawnBlockers[i,j].CELL_BOOSTER_DATA);
							validIngredientsIndexes.Add (finalDis);
						}
					}
				}
			}
			// Rebuild by position from the recorded entries, as in hard fall.
			List<Remy.IngredientsType> finalItemsToSpawn = new List<Remy.IngredientsType> ();
			for (int loop = 0; loop < blockerCounters; loop++) {
				bool hasIngredientToPlace = false;
				for (int loop2 = 0; loop2 < validIngredientsIndexes.Count; loop2++) {

					if (validIngredientsIndexes [loop2].m_indexInList == loop) {
						hasIngredientToPlace = true;
						finalItemsToSpawn.Add (validIngredientsIndexes [loop2].m_ingredientToPlace);
						break;
					}
				}
				if (hasIngredientToPlace == false) {
					finalItemsToSpawn.Add(Remy.IngredientsType.eBlancingEntity);
				}
			}
			// Fill placeholders from the front of the pool.
			for (int loop = 0; loop < blockerCounters; loop++) {
				if (finalItemsToSpawn [loop] == Remy.IngredientsType.eBlancingEntity) {
					finalItemsToSpawn [loop] = tempItemTypeLogicForCellFallTypeHardFall [0];
					tempItemTypeLogicForCellFallTypeHardFall.RemoveAt (0);
				}
			}
			itemType = finalItemsToSpawn;
		}

		// Goal types are specific-ingredient goals plus the ingredient of each glaze cell; new
		// items of these types never receive a rotator booster.
		List <Remy.IngredientsType> requiredGoalIngredientTypes = new List<Remy.IngredientsType>();
		for (int i = 0; i < RYGamePlayer.SharedInstance ().GOAL_DETAILS.Count; i++) {
			GoalDetail details = RYGamePlayer.SharedInstance ().GOAL_DETAILS [i];
			if (details.GOAL_TYPE == Remy.GoalType.eSpecificIngredient) {
				// SubType is cast straight to the ingredient enum.
				Remy.IngredientsType ingType = (Remy.IngredientsType)details.SubType;
				requiredGoalIngredientTypes.Add (ingType);
			}
		}
		// Glaze ingredients are added once each.
		for (int i = 0; i < m_GridRowCount; i++) {
			for (int j = 0; j < m_GridColumnCount; j++) {
				if (m_cells [i, j].CELL_TYPE == Remy.CellTypes.eGlaze) {
					bool found = false;
					for (int loop = 0; loop < requiredGoalIngredientTypes.Count; loop++) {
						if (requiredGoalIngredientTypes [loop] == m_cells [i, j].CELL_INDEX) {
							found = true;
							break;
						}
					}
					if (found == false) {
						requiredGoalIngredientTypes.Add (m_cells [i, j].CELL_INDEX);
					}
				}
			}
		}
		// Only non-goal items can carry a booster, so their count is what the booster distribution
		// receives.
		int nonGoalItemCount = 0;
		for (int loop = 0; loop < itemType.Count; loop++) {
			bool found = false;
			for (int counter = 0; counter < requiredGoalIngredientTypes.Count; counter++) {
				if (requiredGoalIngredientTypes [counter] == itemType [loop]) {
					found = true;
					break;
				}
			}
			if (found == false) {
				nonGoalItemCount++;
			}
		}

		// Rotator boosters still to attach this pass; decremented each time one is placed.
		int boosterCountHowmanyWeNeed = RYGridConfigManger.Instance ().generateMagicalIngredientBasedOnDistribution(nonGoalItemCount, RYGamePlayer.SharedInstance().CURRENT_LEVEL, getTotalItemsORCandiesCountInGrid (true), getTotalItemsORCandiesCountInGrid (false));

		// Walks itemType in order; once it passes the end, new items are drawn at random from the
		// list.
		int itemTypeCounter = 0;
		m_isCellsFalling = true;
		// Row to restart from after a portal move; -2 means unset and -1 is valid, restarting at
		// row 0 after the loop's increment. It is compared with and assigned to the row counter i.
		int lastMovedColumn = -2;
		// Each empty cell either gets a new item or takes the item found by
		// getNextOccupingCellCoOrdinate; a changed row rewinds i, so the loop only exits after
		// scanning the last row with no change.
		for (int i = 0; i < m_GridRowCount; i++) {
			// Set only by the lower branch (moves and in-place spawns), not by row 0 spawning.
			bool haveAnyNoneCAndyAnymore = false;
			columnEvenOrOdd = !columnEvenOrOdd;
			for (int j = 0; j < m_GridColumnCount; j++) {
				if (m_cells [i, j].CELL_TYPE == Remy.CellTypes.eNone) {
					//fill it later from side - if its a row 0 cell - 
					if (i == 0) {
						
						//if my exit type cell is filled by spawning a new ingredient, the means portal exit is blocked From Above
						//and hence we dont need to do anything and it will never get filled - if this is an exit type portal cell
						if (m_portalCells == null || m_portalCells[i, j].PORTAL_TYPE != Remy.CellPortalType.eExit) {
							// Raised below by twice the cell's scale so the new item starts above
							// the board.
							Vector3 finalPosition = m_gridPositions [i, j].gameObject.transform.position;
							RYStickUnit lowerStick = getHorizontalStickOfCellAt (m_cells [i, j], Remy.Positions.eTop);
							RYStickUnit leftStick = getVerticalStickOfCellAt (m_cells [i, j], Remy.Positions.eLeft);
							RYStickUnit rightStick = getVerticalStickOfCellAt (m_cells [i, j], Remy.Positions.eRight);
							// An unbroken stick on the top edge blocks entry from above, so the
							// item comes in from a side column: first j+1, then j-1, each needing
							// the vertical stick between the columns and the side cell's top stick
							// missing or broken. If neither side is open the cell stays empty this
							// pass.
							if (lowerStick != null && lowerStick.STRENGTH > 0) {
								bool hasRowLeft = (j + 1 < m_GridColumnCount);
								bool hasRowRight = (j - 1 >= 0);
								RYStickUnit leftGridHorizontal = null;
								RYStickUnit rightGridHorizontal = null;
								if (hasRowLeft) {
									leftGridHorizontal = getHorizontalStickOfCellAt (m_cells [i, j + 1], Remy.Positions.eTop);
								}
								if (hasRowRight) {
									rightGridHorizontal = getHorizontalStickOfCellAt (m_cells [i, j - 1], Remy.Positions.eTop);
								}
								if (hasRowLeft) {
									if (rightStick == null || rightStick.STRENGTH <= 0) {
										if (leftGridHorizontal == null || leftGridHorizontal.STRENGTH <= 0) {

											Remy.IngredientsType newItem = Remy.IngredientsType.eNone;
											// Use the next planned item; when the plan is used up,
											// pick random entries of itemType, dropping each
											// invalid pick, until a valid ingredient comes up.
											if (itemType.Count > itemTypeCounter) {
												newItem = itemType [itemTypeCounter];
											} else {
												List<int> idtofindItem = new List<int> ();
												for (int loop = 0; loop < itemType.Count; loop++) {
													idtofindItem.Add (loop);
												}
												int indexToFind = Random.Range (0, idtofindItem.Count);
												newItem = itemType [idtofindItem [indexToFind]];
												while (!RYGamePlayer.SharedInstance ().IsValidIngredient (newItem) && idtofindItem.Count > 0) {
													idtofindItem.RemoveAt (indexToFind);
													indexToFind = Random.Range (0, idtofindItem.Count);
													newItem = itemType [idtofindItem [indexToFind]];
												}
											}
											itemTypeCounter++;
											bool isGoalRequired = false;
											for (int loop = 0; loop < requiredGoalIngredientTypes.Count; loop++) {
												if (requiredGoalIngredientTypes [loop] == newItem) {
													isGoalRequired = true;
													break;
												}
											}
											// A rotator booster of strength 1 goes only on
											// non-goal items while boosters remain.
											if (boosterCountHowmanyWeNeed > 0 && isGoalRequired == false) {
                                                BoosterData data = new BoosterData(Remy.IngredientBoosters.eIngredientRotator, 1);
												m_cells [i, j].changeCellTypeTo (newItem, Remy.IngredientBlockers.eNone, 0,data);
												boosterCountHowmanyWeNeed--;
											} else {
												m_cells [i, j].changeCellTypeTo (newItem, Remy.IngredientBlockers.eNone, 0,(BoosterData)null);
											}
											m_cells [i, j].FORCE_UPDATE_DISPLAY = true;
											m_cells [i, j].setCoOrdinatesOfCell (i, j);
											// Start above the j+1 column so the item enters
											// sideways; continue skips the j-1 attempt.
											finalPosition = m_gridPositions [i, j + 1].gameObject.transform.position;
											// A new item has no earlier path, so its path and grid
											// position ids are this cell's own id.
											m_cells [i, j].addToPathId (getIdByIndex (i, j));
											finalPosition.y += m_cells [i, j].transform.localScale.y * 2;
											m_cells [i, j].setCellGridPositionId (getIdByIndex (i, j));
											m_cells [i, j].transform.position = finalPosition;
											continue;
										}
									}
								}
								if (hasRowRight) {
									if (leftStick == null || leftStick.STRENGTH <= 0) {
										if (rightGridHorizontal == null || rightGridHorizontal.STRENGTH <= 0) {


											Remy.IngredientsType newItem = Remy.IngredientsType.eNone;
											if (itemType.Count > itemTypeCounter) {
												newItem = itemType [itemTypeCounter];
											} else {
												List<int> idtofindItem = new List<int> ();
												for (int loop = 0; loop < itemType.Count; loop++) {
													idtofindItem.Add (loop);
												}
												int indexToFind = Random.Range (0, idtofindItem.Count);
												newItem = itemType [idtofindItem [indexToFind]];
												while (!RYGamePlayer.SharedInstance ().IsValidIngredient (newItem) && idtofindItem.Count > 0) {
													idtofindItem.RemoveAt (indexToFind);
													indexToFind = Random.Range (0, idtofindItem.Count);
													newItem = itemType [idtofindItem [indexToFind]];
												}
											}
											itemTypeCounter++;
											bool isGoalRequired = false;
											for (int loop = 0; loop < requiredGoalIngredientTypes.Count; loop++) {
												if (requiredGoalIngredientTypes [loop] == newItem) {
													isGoalRequired = true;
													break;
												}
											}
											if (boosterCountHowmanyWeNeed > 0 && isGoalRequired == false) {
												BoosterData data = new BoosterData(Remy.IngredientBoosters.eIngredientRotator, 1);
												m_cells [i, j].changeCellTypeTo (newItem, Remy.IngredientBlockers.eNone, 0,data);
												boosterCountHowmanyWeNeed--;
											} else {
												m_cells [i, j].changeCellTypeTo (newItem, Remy.IngredientBlockers.eNone, 0,(BoosterData)null);
											}
											m_cells [i, j].setCoOrdinatesOfCell (i, j);
											m_cells [i, j].FORCE_UPDATE_DISPLAY = true;
											// Same as the j+1 case, starting above the j-1 column.
											finalPosition = m_gridPositions [i, j - 1].gameObject.transform.position;
											m_cells [i, j].addToPathId (getIdByIndex (i, j));
											finalPosition.y += m_cells [i, j].transform.localScale.y * 2;
											m_cells [i, j].setCellGridPositionId (getIdByIndex (i, j));
											m_cells [i, j].transform.position = finalPosition;
										}
									}
								}
							} else {

								// Open top edge: spawn directly above this cell's own anchor.
								Remy.IngredientsType newItem = Remy.IngredientsType.eNone;
								if (itemType.Count > itemTypeCounter) {
									newItem = itemType [itemTypeCounter];
								} else {
									List<int> idtofindItem = new List<int> ();
									for (int loop = 0; loop < itemType.Count; loop++) {
										idtofindItem.Add (loop);
									}
									int indexToFind = Random.Range (0, idtofindItem.Count);
									newItem = itemType [idtofindItem [indexToFind]];
									while (!RYGamePlayer.SharedInstance ().IsValidIngredient (newItem) && idtofindItem.Count > 0) {
										idtofindItem.RemoveAt (indexToFind);
										indexToFind = Random.Range (0, idtofindItem.Count);
										newItem = itemType [idtofindItem [indexToFind]];
									}
								}
								itemTypeCounter++;
								bool isGoalRequired = false;
								for (int loop = 0; loop < requiredGoalIngredientTypes.Count; loop++) {
									if (requiredGoalIngredientTypes [loop] == newItem) {
										isGoalRequired = true;
										break;
									}
								}
								if (boosterCountHowmanyWeNeed > 0 && isGoalRequired == false) {
                                    BoosterData data = new BoosterData(Remy.IngredientBoosters.eIngredientRotator, 1);
									m_cells [i, j].changeCellTypeTo (newItem, Remy.IngredientBlockers.eNone, 0,data);
									boosterCountHowmanyWeNeed--;
								} else {
									m_cells [i, j].changeCellTypeTo (newItem, Remy.IngredientBlockers.eNone, 0,(BoosterData)null);
								}
								m_cells [i, j].FORCE_UPDATE_DISPLAY = true;
								m_cells [i, j].setCoOrdinatesOfCell (i, j);
								m_cells [i, j].addToPathId (getIdByIndex (i, j));
								finalPosition.y += m_cells [i, j].transform.localScale.y * 2;
								m_cells [i, j].setCellGridPositionId (getIdByIndex (i, j));
								m_cells [i, j].transform.position = finalPosition;
							}
							// Row 0 spawning is done for this cell, so the search below is
							// skipped; row 0 exit portal cells fall through to it.
							continue;
						}
					}
					// val is [row, column]; column -1 means a new item appears in place, and a row
					// outside the board means nothing happens.
					int[] val = getNextOccupingCellCoOrdinate (i, j, columnEvenOrOdd);
					if (val [0] >= 0 && val [0] < m_GridRowCount) {
						if (val [1] == -1) {


							// Spawned in place: unlike row 0, no start position or path is set.
							Remy.IngredientsType newItem = Remy.IngredientsType.eNone;
							if (itemType.Count > itemTypeCounter) {
								newItem = itemType [itemTypeCounter];
							} else {
								List<int> idtofindItem = new List<int> ();
								for (int loop = 0; loop < itemType.Count; loop++) {
									idtofindItem.Add (loop);
								}
								int indexToFind = Random.Range (0, idtofindItem.Count);
								newItem = itemType [idtofindItem [indexToFind]];
								while (!RYGamePlayer.SharedInstance ().IsValidIngredient (newItem) && idtofindItem.Count > 0) {
									idtofindItem.RemoveAt (indexToFind);
									indexToFind = Random.Range (0, idtofindItem.Count);
									newItem = itemType [idtofindItem [indexToFind]];
								}
							}
							itemTypeCounter++;
							bool isGoalRequired = false;
							for (int loop = 0; loop < requiredGoalIngredientTypes.Count; loop++) {
								if (requiredGoalIngredientTypes [loop] == newItem) {
									isGoalRequired = true;
									break;
								}
							}
							if (boosterCountHowmanyWeNeed > 0 && isGoalRequired == false) {
                                BoosterData data = new BoosterData(Remy.IngredientBoosters.eIngredientRotator, 1);
								m_cells [i, j].changeCellTypeTo (newItem, Remy.IngredientBlockers.eNone, 0, data);
								boosterCountHowmanyWeNeed--;
							} else {
								m_cells [i, j].changeCellTypeTo (newItem, Remy.IngredientBlockers.eNone, 0,(BoosterData)null);
							}
							m_cells [i, j].FORCE_UPDATE_DISPLAY = true;
							m_cells [i, j].setCoOrdinatesOfCell (i, j);
							haveAnyNoneCAndyAnymore = true;
						} else {
							// Copy type, blocker, strength and booster data from the source, then
							// empty the source so a later rescan can fill it.
							int rowIndex = val[0];
							int columnIndex = val[1];
							m_cells [i, j].changeCellTypeTo (m_cells [rowIndex, columnIndex].CELL_INDEX, m_cells [rowIndex, columnIndex].CELL_BLOCKER, m_cells [rowIndex, columnIndex].BLOCKER_STRENGTH, m_cells [rowIndex, columnIndex].CELL_BOOSTER_DATA);
							m_cells [i, j].FORCE_UPDATE_DISPLAY = true;
							m_cells [i, j].setCoOrdinatesOfCell (i, j);
							m_cells [rowIndex, columnIndex].changeCellTypeTo (Remy.IngredientsType.eNone, Remy.IngredientBlockers.eNone, 0,(BoosterData)null);
							m_cells [rowIndex, columnIndex].FORCE_UPDATE_DISPLAY = true;
							// The moved cell starts at the source's position, and its path is its
							// own id followed by the source's path reversed, so the path grows
							// with each hop within one pass.
							Vector3 finalPosition = m_cells[rowIndex, columnIndex].gameObject.transform.position;
							//Path calculate
							List<int> listPathIds = m_cells [rowIndex, columnIndex].getPathIdInReverse ();
							m_cells [i, j].addToPathId (getIdByIndex (i, j));
							// Carries the source's grid position id instead of this cell's own.
							m_cells [i, j].setCellGridPositionId (m_cells [rowIndex, columnIndex].CELL_GRID_POSITION_INDEX);
							if (listPathIds != null) {
								for (int loop = 0; loop < listPathIds.Count; loop++) {
									m_cells [i, j].addToPathId (listPathIds [loop]);
								}
							}
							m_cells [i, j].transform.position = finalPosition;
							haveAnyNoneCAndyAnymore = true;
							// When the destination is an exit portal whose entry is in a higher
							// row, rows from that entry on must be rescanned so the entry refills;
							// the smallest restart row is kept, e.g. an entry at row 2 sets 1 and
							// scanning resumes at row 2.
							Remy.CellPortalType typeToChangeTo = getPortalTypeAtPosition (i, j);
							if (typeToChangeTo == Remy.CellPortalType.eExit) {
								RYPortal entryPortal = getEntryCellByExitPortalId (m_portalCells [i,j].PORTAL_ID);
								if (entryPortal.X < i) {
									//We need to block this spawn so that the exit cell is not filled
									if (lastMovedColumn < 0 || (lastMovedColumn >= 0 && entryPortal.X <= lastMovedColumn)) {
										lastMovedColumn = entryPortal.X - 1;
									}
								}
							} else if (typeToChangeTo == Remy.CellPortalType.eEntry) {
								// An entry portal counts only when its exit cell is empty and in a
								// higher row.
								RYPortal exitPortal = getExitCellByEntryPortalId (m_portalCells [i,j].PORTAL_ID);
								if (m_cells [exitPortal.X, exitPortal.Y].CELL_TYPE == Remy.CellTypes.eNone && exitPortal.X < i) {
									if (lastMovedColumn < 0 || (lastMovedColumn >= 0 && exitPortal.X <= lastMovedColumn)) {
										lastMovedColumn = exitPortal.X - 1;
									}
								}
							}
						}
					}
				}
			}
			// Rewind to the portal restart row when set, otherwise by two so the loop's i++
			// rescans the row above, e.g. a change in row 5 resumes at row 4; clamped to -1 so
			// scanning restarts no earlier than row 0.
			if (haveAnyNoneCAndyAnymore) {
				if (lastMovedColumn >= (-1)) {
					i = lastMovedColumn;
					lastMovedColumn = -2;
				} else {
					i -= 2;
				}
				if (i < -1) {
					i = -1;
				}
			}
		}
		// Redraw each flagged cell once, after every move is settled, and clear its flag.
		for (int i = 0; i < m_GridRowCount; i++) {
			for (int j = 0; j < m_GridColumnCount; j++) {
				if (m_cells [i, j].FORCE_UPDATE_DISPLAY) {
					m_cells [i, j].FORCE_UPDATE_DISPLAY = false;
					m_cells [i, j].updateCellDisplay (true);
				}
			}
		}
		// Board data is final here; cellFall takes over from this state.
		StartCoroutine (cellFall ());
	}

	/// <summary>
	/// Makes sure an active color eater (either kind, strength above 0) has rat noise: if none is
	/// already noisy, the first active one in row-major order gets setRatNoise(true); other eaters
	/// are left unchanged.
	/// </summary>
	private void setOneNoisyRat() {
		bool isAnyoneisNoisyRat = false;
		for (int i = 0 ; i < m_GridRowCount ; i++) {
			for (int j = 0 ; j < m_GridColumnCount ; j++) {
				if (m_cells [i, j].CELL_BLOCKER == Remy.IngredientBlockers.eSelfSameColorEater || m_cells [i, j].CELL_BLOCKER == Remy.IngredientBlockers.eColorEater) {
					if (m_cells [i, j].BLOCKER_STRENGTH > 0 && m_cells [i, j].COLOR_EATER_DATA.m_isNoisyRat == true) {
						isAnyoneisNoisyRat = true;
						// Setting i to the row count with break ends both loops at once.
						i = m_GridRowCount;
						break;
					}
				}
			}
		}
		// Same exit trick after flagging the first active eater.
		if (isAnyoneisNoisyRat == false) {
			for (int i = 0 ; i < m_GridRowCount ; i++) {
				for (int j = 0 ; j < m_GridColumnCount ; j++) {
					if (m_cells [i, j].CELL_BLOCKER == Remy.IngredientBlockers.eSelfSameColorEater || m_cells [i, j].CELL_BLOCKER == Remy.IngredientBlockers.eColorEater) {
						if (m_cells [i, j].BLOCKER_STRENGTH > 0) {
							m_cells [i, j].setRatNoise (true);
							i = m_GridRowCount;
							break;
						}
					}
				}
			}
		}
	}
	#endregion
}
