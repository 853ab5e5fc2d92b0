using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Remy;

public partial class RYGridManager : MonoBehaviour {

	private IEnumerator preTileFallCalculationsAfterLevelComplete(Action callback)
	{
		bool toggleLeftAndRight = false;
		//Get how many new cells are to be painted based on cells used during the level.
		int newCellCount = noOfIngredientsToFall();
		List<IngredientsType> newIngredientList = RYGridConfigManger.Instance().generateIngredientBasedOnDistribution(newCellCount, RYGamePlayer.SharedInstance().CURRENT_LEVEL,
			getTotalItemsORCandiesCountInGrid(true),getTotalItemsORCandiesCountInGrid(false));
		if(newIngredientList == null)
			newIngredientList = new List<IngredientsType>();

		int initialCount = newIngredientList.Count;
		for(int i = 0;i < initialCount;i++)
		{
			newIngredientList.Add(newIngredientList[i]);
		}

		if(m_cells != null)
		{
			// Index to access new cells to be filled.
			int index = 0;
			int skipRowBy = -2;
			m_isCellsFalling = true;
			//Process all rows for all columns.. Adding in cell type 4 from top to bottom.
			for(int i = 0;i < m_GridRowCount;i++)
			{
				bool hasCellsToMoveOut = false;
				toggleLeftAndRight = !toggleLeftAndRight;
				for (int j = 0;j < m_GridColumnCount;j++)
				{
					//See for empty filled cells
					if(m_cells[i,j].CELL_TYPE == CellTypes.eEmpty)
					{
						// If empty cell is at first row, then it should fill the cell with a new ingredient
						// incase, cell beneath is a part of an exit portal of a teleportation port..
						if(i == 0 && (m_portalCells == null || m_portalCells[i,j].PORTAL_TYPE != CellPortalType.eExit) )
						{
							IngredientsType newIngredient = newIngredientList[index++];
							m_cells[i,j].changeCellTypeTo(newIngredient,IngredientBlockers.eNone,0,0,0);
							//C/ell becomes the source of the next cell.
							m_cells[i,j].setCoOrdinatesOfCell(i,j);
							//By default fill the cells from the top of the screen above the grid above.
							Vector3 rulesBasedPosition = this.m_gridPositions[i,j].gameObject.transform.position;

							// calculation needs for, if the top cell has any sticks added to it...
							RYStickUnit topStick = getHorizontalStickOfCellAt(m_cells[i, j], Positions.eTop);
							if(topStick != null && topStick.STRENGTH > 0) // check if the topStick is valid
							{
								int horizontalPosition = (j + 1) >= m_GridColumnCount ? j - 1 : j + 1;
								rulesBasedPosition = this.m_gridPositions[i, horizontalPosition].gameObject.transform.position;
							}

							rulesBasedPosition.y += this.m_cells[i, j].transform.localScale.y * 2.0f;
							m_cells[i,j].addToPath(rulesBasedPosition);
							this.m_cells[i, j].transform.position = rulesBasedPosition;

						}
						else //If the cell is a part of a grid, take necessary action to fill it..
						{
							int[] occupiedCellCoOrdinate = getNextOccupingCellCoOrdinate(i,j,toggleLeftAndRight);
							//If occupied co-ordiates are out of bounds...
							if(occupiedCellCoOrdinate[0] >= 0 && occupiedCellCoOrdinate[0] < m_GridRowCount)
							{
								// if occupiedCell contains values..
								if(occupiedCellCoOrdinate[1] == -1)
								{
									//Swap cell types and update cell on the grid with ingredient swapped from new list.. as there are no more cells to be processed.
									m_cells[i,j].changeCellTypeTo(newIngredientList[index++],IngredientBlockers.eNone,0, null);
									m_cells[i,j].setCoOrdinatesOfCell(i,j);
									hasCellsToMoveOut = true;
								}
								else
								{
									//Swap cell types and update cell on the grid with occupied cell..
									m_cells[i,j].changeCellTypeTo(m_cells[occupiedCellCoOrdinate[0],occupiedCellCoOrdinate[1]].CELL_INDEX,
										m_cells[occupiedCellCoOrdinate[0],occupiedCellCoOrdinate[1]].CELL_BLOCKER,
										m_cells[occupiedCellCoOrdinate[0],occupiedCellCoOrdinate[1]].BLOCKER_STRENGTH,
										m_cells[occupiedCellCoOrdinate[0],occupiedCellCoOrdinate[1]].CELL_BOOSTER,
										m_cells[occupiedCellCoOrdinate[0],occupiedCellCoOrdinate[1]].CELL_BOOSTER_RANGE
									);
									m_cells[i,j].setCoOrdinatesOfCell(i,j);
									m_cells[occupiedCellCoOrdinate[0],occupiedCellCoOrdinate[1]].changeCellTypeTo(IngredientsType.eNone,IngredientBlockers.eNone,0,null);

									Vector3 destination=this.m_cells[occupiedCellCoOrdinate[0],occupiedCellCoOrdinate[1]].gameObject.transform.position;
									m_cells[i,j].addToPath(this.m_cells[i,j].transform.position);
									this.m_cells[i,j].transform.position = destination;
									hasCellsToMoveOut = true;

									CellPortalType cellType = getPortalTypeAtPosition(i,j);
									if(cellType == CellPortalType.eExit)
									{
										RYPortal entryPortal =  getEntryCellByExitPortalId(m_portalCells[i,j].PORTAL_ID);
										if(entryPortal.X < i)
										{
											if(skipRowBy < 0 || (skipRowBy >= 0 && entryPortal.X <= skipRowBy))
												skipRowBy = entryPortal.X - 1;
										}
									}
									else if(cellType == CellPortalType.eEntry)
									{
										RYPortal exitPortal =  getExitCellByEntryPortalId(m_portalCells[i,j].PORTAL_ID);
										if(m_cells[exitPortal.X,exitPortal.Y].CELL_TYPE == CellTypes.eEmpty &&
											exitPortal.X < i)
										{
											if(skipRowBy < 0 || (skipRowBy >= 0 && exitPortal.X <= skipRowBy))
												skipRowBy = exitPortal.X - 1;
										}
									}
								}
							}
						}
					}
				}

				//Because we do two cell updates on a single cycle <see cref="currentItemCell"/>,
				//We have to do an additional increment of j as a part of skipping a postion.
				//The additional update happens as the occuping cell above cell 'i,j' is updated
				//at time 'i,j' itself. Its not a wastage of updating calculations.
				if(hasCellsToMoveOut)
				{
					if(skipRowBy >= -1)
					{
						i = skipRowBy;
						skipRowBy = -2;
					}
					else
						i = i - 2;
					if(i < -1)
						i = -1;
				}
			}

			float moveDelay = Vector3.Distance(m_gridPositions[0,0].transform.position,m_gridPositions[1,0].transform.position);

			for(int i = m_GridRowCount-1;i >= 0;i--)
			{
				for (int j = 0; j < m_GridColumnCount; j++)
				{
					Vector3[] path=m_cells[i, j].getPath();
					if(path !=null)
					{
						m_cells[i, j].updateCellDisplay(true);
						if(path[path.Length-1] != m_gridPositions[i,j].transform.position)
						{
							Array.Resize<Vector3>(ref path, path.Length+1);
							path[path.Length-1]=m_gridPositions[i,j].transform.position;
						}

						List<Vector3> cellPath=new List<Vector3>();
						for (int k = 0; k < path.Length; k++)
						{
							cellPath.Add(path[k]);
						}
						m_cells[i, j].moveCellTo(cellPath,moveDelay);
					}
				}
			}
		}

		yield return RYConstants.kPointEightSeconds;

		//Once the fall animation is complete we update the snapshot of the
		//cell data to the current state.
		saveIntialCellState();
		this.postCellFallComplete = true;
		m_isCellsFalling = false;
		if(callback != null)
			callback();
	}

	private bool isColumnContainsItem(int colIndex)
	{
		bool itemFound = false;
		for(int rowIndex = 0;rowIndex < m_GridRowCount;rowIndex++)
		{
			if (colIndex < m_GridColumnCount)
			{
				itemFound = m_cells[rowIndex,colIndex].CELL_TYPE == CellTypes.eItem;
				if(itemFound)
					break;
			}
		}
		return itemFound;
	}

	private RYCellDetails[,] spawnIdCalculationsOnCellFall()
	{
		RYCellDetails[,] m_newGridCellInstance = new RYCellDetails[m_GridRowCount, m_GridColumnCount];
		//Update details of all cells.
		for(int i = 0;i < m_GridRowCount;i++)
		{
			for(int j = 0;j < m_GridColumnCount;j++)
			{
				var cell = m_cells[i,j];
				m_newGridCellInstance[i,j] = new RYCellDetails();
				m_newGridCellInstance[i,j].changeCellTypeTo(cell.CELL_INDEX, cell.CELL_BLOCKER, cell.BLOCKER_STRENGTH,null);
				m_newGridCellInstance[i,j].SetCellInValid(cell.CELL_TYPE == CellTypes.eInvalid);
				//C/ell becomes the source of the next cell.
				m_newGridCellInstance[i,j].setCoOrdinatesOfCell(cell.X,cell.Y);
			}
		}

		//Now process all rows and all columns, starting from top to bottom of the grid..
		int skipRowPosition = -2;
		bool moveLeft = true;
		int spawnIdCount = 0;
		for(int i = 0;i < m_GridRowCount;i++)
		{
			bool hasCellsToMoveOut = false;
			moveLeft = !moveLeft;
			for(int j = 0;j < m_GridColumnCount;j++)
			{
				//See for empty filled cells
				if(m_newGridCellInstance[i,j].CELL_TYPE == CellTypes.eEmpty)
				{
					// If empty cell is at first row, then it should fill the cell with a new ingredient
					// incase, cell beneath is a part of an exit portal of a teleportation port..
					if(i == 0 && (m_portalCells == null || m_portalCells[i,j].PORTAL_TYPE != CellPortalType.eExit) )
					{
						//Before enabling top cell, check if there are any vertical sticks there
						//if there is, then we will need to see if the top is also elevated
						//in which case we can skip this calculation and move on to the next cell on the top.

						var horizontalStickOfTopCell = RYCellDetails.getHorizontalStickOfCellAt(m_newGridCellInstance[i,j], Positions.eTop,m_horizontalSticks);
						var verticalStickOfLeftOfTopCell = RYCellDetails.getVerticalStickOfCellAt(m_newGridCellInstance[i,j], Positions.eLeft,m_verticalSticks);
						var verticalStickOfRightOfTopCell = RYCellDetails.getVerticalStickOfCellAt(m_newGridCellInstance[i, j], Positions.eRight, m_verticalSticks);
						if(horizontalStickOfTopCell != null && horizontalStickOfTopCell.STRENGTH > 0)
						{
							//if there are, then we will need to see if the top is also elevated
							//the is the nearby top horizontal stick exists
							bool canMoveLeft =  (j + 1) < this.m_GridColumnCount;
							bool canMoveRight = (j - 1) >= 0;

							RYStickUnit topHorizontalStickOnTheRightOfTopCell = null;
							RYStickUnit topHorizontalStickOnTheLeftOfTopCell = null;
							if(canMoveLeft)
							{
								topHorizontalStickOnTheRightOfTopCell = RYCellDetails.getHorizontalStickOfCellAt(m_newGridCellInstance[i, j + 1],
									Positions.eTop, m_horizontalSticks);
							}

							if(canMoveRight)
							{
								topHorizontalStickOnTheLeftOfTopCell = RYCellDetails.getHorizontalStickOfCellAt(m_newGridCellInstance[i, j - 1],
									Positions.eTop, m_horizontalSticks);
							}

							// skip the top position to move to a cell on the left, if there is no vertical
							// sticks, or elevation is lower due to a valid elevated stick above the vertical stick
							if(canMoveLeft)
							{
								if (verticalStickOfRightOfTopCell == null || verticalStickOfRightOfTopCell.STRENGTH <= 0)
								{
									if(topHorizontalStickOnTheRightOfTopCell == null || topHorizontalStickOnTheRightOfTopCell.STRENGTH <= 0)
									{
										IngredientsType newIngredient = IngredientsType.eBlancingEntity;
										spawnIdCount++;
										m_newGridCellInstance[i, j].changeCellTypeTo(newIngredient, IngredientBlockers.eNone, 0, null);
										m_newGridCellInstance[i, j].SPAWN_ID = spawnIdCount - 1;
										m_newGridCellInstance[i, j].setCoOrdinatesOfCell(i, j);
										continue;
									}
								}
							}

							// Skip the top position to move to a cell on the right , if there is no vertical
							// sticks , or elevation is lower due to a valid elevated stick above the vertical stick
							if(canMoveRight)
							{
								if (verticalStickOfLeftOfTopCell == null || verticalStickOfLeftOfTopCell.STRENGTH <= 0)
								{
									if(topHorizontalStickOnTheLeftOfTopCell == null || topHorizontalStickOnTheLeftOfTopCell.STRENGTH <= 0)
									{
										IngredientsType newIngredient = IngredientsType.eBlancingEntity;
										spawnIdCount++;
										m_newGridCellInstance[i, j].SPAWN_ID = spawnIdCount - 1;
										m_newGridCellInstance[i, j].changeCellTypeTo(newIngredient, IngredientBlockers.eNone, 0, null);
										m_newGridCellInstance[i, j].setCoOrdinatesOfCell(i, j);
										continue;
									}
								}
							}
						}
						else
						{
							IngredientsType newIngredient = IngredientsType.eBlancingEntity;
							spawnIdCount++;
							m_newGridCellInstance[i, j].changeCellTypeTo(newIngredient, IngredientBlockers.eNone, 0, null);
							m_newGridCellInstance[i, j].SPAWN_ID = spawnIdCount - 1;
							m_newGridCellInstance[i, j].setCoOrdinatesOfCell(i, j);
						}
					}
					else //If the cell is a part of a grid, take necessary action to fill it..
					{
						int[] occupiedCellCoOrdinate = RYCellDetails.getNextOccupingCellCoOrdinate(i,j,moveLeft,m_newGridCellInstance,
						                                                                           m_GridRowCount,m_GridColumnCount,
						                                                                           m_horizontalSticks,
						                                                                           m_verticalSticks,m_portalCells);
						//If occupied co-ordiates are out of bounds...
						if(occupiedCellCoOrdinate[0] >= 0 && occupiedCellCoOrdinate[0] < m_GridRowCount)
						{
							// if occupiedCell contains values..
							if(occupiedCellCoOrdinate[1] == -1)
							{
								IngredientsType newIngredient = IngredientsType.eBlancingEntity;
								spawnIdCount++;
								m_newGridCellInstance[i, j].changeCellTypeTo(newIngredient, IngredientBlockers.eNone, 0, null);
								m_newGridCellInstance[i, j].SPAWN_ID = spawnIdCount - 1;
								m_newGridCellInstance[i, j].setCoOrdinatesOfCell(i, j);
								hasCellsToMoveOut = true;
							}
							else
							{
								//Swap cell types and update cell on the grid with occupied cell..
								m_newGridCellInstance[i, j].changeCellTypeTo(m_newGridCellInstance[occupiedCellCoOrdinate[0], occupiedCellCoOrdinate[1]].INGREDIENT_TYPE,
									m_newGridCellInstance[occupiedCellCoOrdinate[0], occupiedCellCoOrdinate[1]].CELL_BLOCKER,
									m_newGridCellInstance[occupiedCellCoOrdinate[0], occupiedCellCoOrdinate[1]].BLOCKER_STRENGTH,
									m_newGridCellInstance[occupiedCellCoOrdinate[0], occupiedCellCoOrdinate[1]].CELL_BOOSTER_DATA
								);
								m_newGridCellInstance[i, j].SPAWN_ID = m_newGridCellInstance[occupiedCellCoOrdinate[0], occupiedCellCoOrdinate[1]].SPAWN_ID;
								m_newGridCellInstance[i, j].setCoOrdinatesOfCell(i, j);
								m_newGridCellInstance[occupiedCellCoOrdinate[0], occupiedCellCoOrdinate[1]].changeCellTypeTo(IngredientsType.eNone, IngredientBlockers.eNone, 0, null);

								hasCellsToMoveOut = true;
								CellPortalType cellType = getPortalTypeAtPosition(i, j);
								if(cellType == CellPortalType.eExit)
								{
									RYPortal nextEntryCellOfPortal =  getEntryCellByExitPortalId(m_portalCells[i, j].PORTAL_ID);
									if(nextEntryCellOfPortal.X < i)
									{
										if(skipRowPosition < 0 || (skipRowPosition >= 0 && nextEntryCellOfPortal.X <= skipRowPosition))
											skipRowPosition = nextEntryCellOfPortal.X - 1;
									}
								}
								else if(cellType == CellPortalType.eEntry)
								{
									RYPortal exitPortal =  getExitCellByEntryPortalId(m_portalCells[i, j].PORTAL_ID);
									if(m_newGridCellInstance[exitPortal.X, exitPortal.Y].CELL_TYPE == CellTypes.eEmpty &&
											exitPortal.X < i)
									{
										if(skipRowPosition < 0 || (skipRowPosition >= 0 && exitPortal.X <= skipRowPosition))
											skipRowPosition = exitPortal.X - 1;
									}
								}
							}
						}
					}
				}
			}

			//Because we do two cell updates on a single cycle <see cref="currentItemCell"/>,
			//We have to do an additional increment of j as a part of skipping a postion.
			//The additional update happens as the occuping cell above cell 'i,j' is updated
			//at time 'i,j' itself. Its not a wastage of updating calculations.
			if(hasCellsToMoveOut)
			{
				if(skipRowPosition >= -1)
				{
					i = skipRowPosition;
					skipRowPosition = -2;
				}
				else
					i = i - 2;
				if(i < -1)
					i = -1;
			}
		}

		return m_newGridCellInstance;
	}

	private bool isBlockerWithColor(IngredientBlockers blocker)
	{
		var isSpecialblocker = false;

		for (int i = 0; i < blockerWithColor.Length; i++)
		{
			if (blockerWithColor [i] == blocker)
			{
				isSpecialblocker = true;
				break;
			}
		}

		return isSpecialblocker;

	}

}
