/*
 * Handles the grid's per-move cell state: the candy walk after a match, the tutorials shown after
 * a move, and the snapshot and restore of every cell's contents. candyMovementAfterMatch runs the
 * candy animation when there is one and always ends in the candyMoveCompleted coroutine, which
 * calls the post-move steps in a fixed order. saveIntialCellState and restoreIntialCellState share
 * m_intial_cells_state, and restore relies on save having filled every entry. intializeGrid builds
 * the scene hierarchy and event subscriptions that resetGrid removes. The remaining members are
 * grid-wide helpers for scoring, table-cloth collectibles, cell highlight states and booster UI.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Remy;
using DG.Tweening;

public partial class RYGridManager : MonoBehaviour 
{
	/// <summary>
	/// Runs after the candy animation or right after a non-candy match. When a candy reached a
	/// basket, it first waits RYConstants.kPointOneSeconds. It then runs the post-move steps in
	/// order, waits a further 0.3 seconds, and only then raises the chop-animation-complete event.
	/// </summary>
	private System.Collections.IEnumerator candyMoveCompleted(bool isCandyCollected)
	{
		if(isCandyCollected)
		{
			yield return RYConstants.kPointOneSeconds;
		}

		setOneNoisyRat ();
		recipeCompleted ();
		showMovesTutorial ();
		// Passing true sets both destruction flags on every cell and on the large blockers.
		setBlockerDestructionForCells (true);

		yield return new  WaitForSeconds(0.3f);

		GameEventManager.Instance.onEventChopAnimationComplete ();
	}


	/// <summary>
	/// Requires m_matchedCells to be non-empty, because index 0 is read unconditionally. The first
	/// matched cell holds the candy, and the positions of all matched cells, in match order, become
	/// the path it travels.
	/// </summary>
	private void candyMovementAfterMatch()
	{
		bool isCandyCollected=false;

		if(RYGamePlayer.SharedInstance().IsCandyTypeIngredient(m_matchedCells[0].CELL_INDEX) )
		{
			List<Vector3> candyPositions=new List<Vector3>();

			for(int i=0;i<m_matchedCells.Count;i++)
			{
				candyPositions.Add(m_matchedCells[i].gameObject.transform.position);
			}

			bool shouldAlsoRotateCandyBasket = false;
			// If the path ends on a basket, the basket is drawn above its neighbours (sorting
			// order 21) and grows to 1.5 times its size over 0.5 seconds while the candy travels.
			if (m_matchedCells [m_matchedCells.Count - 1].CELL_TYPE == CellTypes.eBasket) 
			{
				isCandyCollected=true;

				m_matchedCells [m_matchedCells.Count - 1].changeSortingOrder (21);
				m_matchedCells [m_matchedCells.Count - 1].playPressedAndMoved ();
				m_matchedCells [m_matchedCells.Count - 1].scaleCandyBasket (Vector3.one * 1.5f, 0.5f);

				shouldAlsoRotateCandyBasket = true;

			}

			// The callback runs when the candy finishes moving. isCandyCollected is captured here,
			// so the coroutine learns whether to add the extra wait.
			m_matchedCells[0].moveCandy(candyPositions, shouldAlsoRotateCandyBasket, (bool val) =>
				{
					RYCell lastCell = m_matchedCells [m_matchedCells.Count - 1];

					if (lastCell.CELL_TYPE == CellTypes.eBasket) {
						lastCell.collectedCandy ();
						// A collected candy leaves the starting cell empty. The basket's scale is
						// then snapped back to one with zero duration.
						m_matchedCells[0].changeCellTypeTo(IngredientsType.eNone,IngredientBlockers.eNone,0);

						lastCell.scaleCandyBasket (Vector3.one, 0);

					} else {
						
						// Without a basket, the first and last cells exchange contents. The first
						// cell's ingredient, blocker, strength and booster are copied into a
						// temporary RYCellDetails before it is overwritten.
						RYCellDetails details= new RYCellDetails();
						details.changeCellTypeTo(m_matchedCells[0].CELL_INDEX, m_matchedCells[0].CELL_BLOCKER, m_matchedCells[0].BLOCKER_STRENGTH,m_matchedCells[0].CELL_BOOSTER_DATA);	
						m_matchedCells[0].changeCellTypeTo(lastCell.CELL_INDEX, lastCell.CELL_BLOCKER, lastCell.BLOCKER_STRENGTH,lastCell.CELL_BOOSTER_DATA);
						lastCell.changeCellTypeTo(details);
					}

					StartCoroutine(candyMoveCompleted(isCandyCollected));


				
				});
				


		}
		else
		{
			// Non-candy matches skip the animation, but still go through the same completion
			// sequence with no extra wait.
			StartCoroutine(candyMoveCompleted(isCandyCollected));
		}
	}

	/// <summary>
	/// A pending moves tutorial is shown first. The current tutorial is read again afterwards, so
	/// reminder tutorials are only checked when no tutorial is current at that point.
	/// </summary>
	private void showMovesTutorial()
	{
		if (RYTutorialManager.SharedInstance ().CURRENT_TUTORIAL != null) {
			RYTutorialDetail tutorial = RYTutorialManager.SharedInstance ().CURRENT_TUTORIAL;
			if (tutorial.TUTORIAL_TYPE == TutorialType.eMovesType) {
				RYTutorialManager.SharedInstance ().DisplayTheCurrentTutorial ();
			}
		}

		if (RYTutorialManager.SharedInstance ().CURRENT_TUTORIAL == null) {
			CheckForReminderTutorials ();
		}
	}
		
	/// <summary>
	/// The fungus and spider reminders form one if/else chain. The spider reminder is only
	/// considered on moves where the fungus counter is zero or not a multiple of 3. The mussel
	/// check runs on its own after either branch.
	/// </summary>
	private void CheckForReminderTutorials(){
		//For every 3 moves made
		if (m_consecutiveMovesMadeWithoutFungusRemoval != 0 && m_consecutiveMovesMadeWithoutFungusRemoval % 3 == 0) {
			// The stored count limits each reminder to two showings across sessions. It only goes
			// up when the reminder tutorial actually becomes current and is displayed.
			int clearedFungusCount = PlayerPrefs.GetInt ("has_cleared_fungus", 0);
			bool hasGridHasFungus = false;

			for(int i = 0; i < m_GridRowCount; i++)
			{
				for(int j = 0; j < m_GridColumnCount; j++)
				{
					if (m_cells [i, j].CELL_TYPE == CellTypes.eBreakableBlocker && m_cells [i, j].CELL_BLOCKER == IngredientBlockers.eFungus) {
						hasGridHasFungus = true;
						// This break leaves only the column loop. The remaining rows are still
						// scanned, but the flag stays true.
						break;
					}
				}
			}

			if (clearedFungusCount < 2 && hasGridHasFungus) {
				RYTutorialManager.SharedInstance ().SetBlockerRepetiveTutorial (IngredientBlockers.eFungus);

				if (RYTutorialManager.SharedInstance ().CURRENT_TUTORIAL != null && RYTutorialManager.SharedInstance ().CURRENT_TUTORIAL.TUTORIAL_TYPE == TutorialType.eBlockerReminderTutorial) {
					RYTutorialManager.SharedInstance ().DisplayTheCurrentTutorial ();
					PlayerPrefs.SetInt ("has_cleared_fungus", (clearedFungusCount + 1));
				}
			}
		} else if (m_adjcentWrongMatchForSpider) {
			bool hasGridHasSpider = false;

			for(int i = 0; i < m_GridRowCount; i++)
			{
				for(int j = 0; j < m_GridColumnCount; j++)
				{
					if (m_cells [i, j].CELL_TYPE == CellTypes.eBreakableBlocker && RYGamePlayer.SharedInstance().IsColorSpecificBlocker(m_cells [i, j].CELL_BLOCKER)) {
						hasGridHasSpider = true;
						break;
					}
				}
			}

			int clearedSpiderCount = PlayerPrefs.GetInt ("has_cleared_spider", 0);

			if (clearedSpiderCount < 2 && hasGridHasSpider) {
				// Any colour-specific blocker on the grid triggers the reminder, and it is always
				// requested as the eRedPot variant.
				RYTutorialManager.SharedInstance ().SetBlockerRepetiveTutorial (IngredientBlockers.eRedPot);

				if (RYTutorialManager.SharedInstance ().CURRENT_TUTORIAL != null && RYTutorialManager.SharedInstance ().CURRENT_TUTORIAL.TUTORIAL_TYPE == TutorialType.eBlockerReminderTutorial) {
					RYTutorialManager.SharedInstance ().DisplayTheCurrentTutorial ();
					PlayerPrefs.SetInt ("has_cleared_spider", (clearedSpiderCount + 1));
				}
			}
		}

		if (m_adjecentWrongMatchForMussels) {
			bool hasGridHasMussel = false;

			for(int i = 0; i < m_GridRowCount; i++)
			{
				for(int j = 0; j < m_GridColumnCount; j++)
				{
					if (m_cells [i, j].CELL_TYPE == CellTypes.eBreakableBlocker && m_cells [i, j].CELL_BLOCKER == IngredientBlockers.eMussels) {
						hasGridHasMussel = true;
						break;
					}
				}
			}

			int clearedMusselCount = PlayerPrefs.GetInt ("has_cleared_mussel", 0);

			// Fires on the 3rd, 6th, 9th and later consecutive moves made away from mussels, only
			// while a mussel blocker remains on the grid and it has been shown fewer than two
			// times.
			if (m_consecutiveMovesMadeAwayFromMussels >= 3 && m_consecutiveMovesMadeAwayFromMussels % 3 == 0 && clearedMusselCount < 2 && hasGridHasMussel) {
				RYTutorialManager.SharedInstance ().SetBlockerRepetiveTutorial (IngredientBlockers.eMussels);

				if (RYTutorialManager.SharedInstance ().CURRENT_TUTORIAL != null && RYTutorialManager.SharedInstance ().CURRENT_TUTORIAL.TUTORIAL_TYPE == TutorialType.eBlockerReminderTutorial) {
					RYTutorialManager.SharedInstance ().DisplayTheCurrentTutorial ();
					PlayerPrefs.SetInt ("has_cleared_mussel", (clearedMusselCount + 1));
				}
			}
		}
	}


	/// <summary>
	/// Exposes the move counter that drives the fungus reminder, so it can be reset or read from
	/// outside.
	/// </summary>
	public int TOTAL_CONSECUTIVE_MOVES_MADE_WITHOUT_FUNGUS_REMOVAL
	{
		get
		{
			return m_consecutiveMovesMadeWithoutFungusRemoval;
		}
		set
		{
			m_consecutiveMovesMadeWithoutFungusRemoval = value;
		}

	}

	/// <summary>
	/// Writes the same value to both per-cell flags, then forwards it to the large-blocker manager
	/// so multi-cell blockers follow the same setting.
	/// </summary>
	private void setBlockerDestructionForCells(bool val)
	{
		for(int i=0;i<m_GridRowCount;i++)
		{
			for(int j=0;j<m_GridColumnCount;j++)
			{
				m_cells[i,j].ENABLE_BLOCKER_DESTRUCTION=val;
				m_cells[i,j].DISABLE_MULTIPLE_DESTRUCTION_PER_BLOCKER=val;
			}
		}

		mLargeBlockerObjectManager.setBlockerDestructionForAllBlockers(val);
	}

	/// <summary>
	/// Moves each cell back onto the position of its matching grid slot object, undoing any drift
	/// left by animations.
	/// </summary>
	private void resetAllCellsPositions()
	{
		for(int i=0;i<m_GridRowCount;i++)
		{
			for(int j=0;j<m_GridColumnCount;j++)
			{
				m_cells[i,j].gameObject.transform.position=m_gridPositions[i,j].transform.position;

			}
		}
	}

	/// <summary>
	/// Spawns a table-cloth collectible on cell (x, y), but only when the level uses collectibles
	/// and that slot is still empty. Calling it again for an occupied slot does nothing.
	/// </summary>
	public void SetTableCloth(int x, int y){
		
		// Instantiate the Item
		if ((mCollectibleExistForCurrentGrid == true) &&
			m_collectiblesLayout [x, y] == null) {
      
			var cellPosition = this.m_cells [x, y].transform.position;
			var newGameObject = Instantiate (p_collectible, new Vector3 (cellPosition.x,cellPosition.y,cellPosition.z) , p_collectible.transform.rotation);
			if (RYUtilities.IsDeviceIPhoneX ()) {
				// The scale follows m_baseHeight. For example, with m_baseHeight 1.5 a regular
				// device gets (1.2298901, 1.2598901, 1), and the iPhone X branch applies a further
				// 0.8 factor to slightly different base ratios.
				newGameObject.transform.localScale = new Vector3 (0.8f * (m_baseHeight*1.3098902f) / 1.5f, 0.8f * (m_baseHeight*1.3398901f) / 1.5f, 1);
			} else {
				newGameObject.transform.localScale = new Vector3 (m_baseHeight*1.2298901f / 1.5f, m_baseHeight*1.2598901f / 1.5f, 1);

			}

			m_collectiblesLayout[x,y] = newGameObject.GetComponent<RYCollectible> ();
			m_collectiblesLayout [x, y].SetOrderInLayer (9);
			// The second animation argument is true only while a match is in progress, meaning
			// cells are currently selected.
			if (m_matchedCells.Count > 0) {
				m_collectiblesLayout [x, y].SetAnimation (mTableClothAnimationPos [x, y], true);
			} else {
				m_collectiblesLayout [x, y].SetAnimation (mTableClothAnimationPos [x, y], false);
			}
			m_collectiblesLayout [x, y].setCollectible (mTableClothId, true);
			newGameObject.transform.SetParent (mBaseHolder.transform);

		}


	}

	/// <summary>
	/// Returns true if any currently matched cell, any cell in inCell, or inPickerCell has a
	/// collectible in m_collectiblesLayout. It returns false whenever the level has no collectibles
	/// or no table-cloth id is set.
	/// </summary>
	public bool HasTableCloth (int x, int y, List<RYCell> inCell = null, RYCell inPickerCell = null) {
		bool hasCollectible = false;
		var tempX = 0;
		var tempY = 0;
		if((mCollectibleExistForCurrentGrid == true) &&
			mTableClothId != Collectibles.COLLECTIBLE_NONE ) 
		{
			for (var i = 0; i < m_matchedCells.Count; i++) 
			{
				tempX = m_matchedCells [i].X;
				tempY = m_matchedCells [i].Y;

				if (m_collectiblesLayout [tempX, tempY] != null) {
					hasCollectible = true;
					break;
				}
			}
			if (inCell != null) {
				for (var i = 0; i < inCell.Count; i++) 
				{
					tempX = inCell [i].X;
					tempY = inCell [i].Y;

					if (m_collectiblesLayout [tempX, tempY] != null) {
						hasCollectible = true;
						break;
					}
				}
			}
			if (inPickerCell != null) {
				tempX = inPickerCell.X;
				tempY = inPickerCell.Y;

				if (m_collectiblesLayout [tempX, tempY] != null) {
					hasCollectible = true;
				}
			}
		}

		return hasCollectible;
	}

	/// <summary>
	/// Marks the kitchen activity as done. The local flag is false, so the inner block runs on
	/// every call.
	/// </summary>
	private void healthBarFillComplete(bool isHideOverlay)
	{
		m_kitchenActivityCompleted=true;

		bool allGameObjectsAreChefsAndInGridSpawnPosState=false;	

		if(!allGameObjectsAreChefsAndInGridSpawnPosState)
		{
			// The overlay is hidden only when the grid is busy and the caller asks for it. The
			// grid is freed only when no first match is pending.
			if(m_isGridBusy && isHideOverlay)
			{
				hideOverlay ();

			}

			if(FirstMatch==null)
			{
				m_isGridBusy=false;
			}
		}


	}

	/// <summary>
	/// Allocates a fresh array on each call, so every call overwrites the previous snapshot of
	/// ingredient, blocker, strength and booster for all cells.
	/// </summary>
	public void saveIntialCellState()
	{
		m_intial_cells_state=new RYCellDetails[m_GridRowCount,m_GridColumnCount];
		for(int i=0;i<m_GridRowCount;i++)
		{
			for(int j=0;j<m_GridColumnCount;j++)
			{

				BoosterData boosterData = m_cells[i,j].CELL_BOOSTER_DATA;
				IngredientsType ingredientType =m_cells[i,j].CELL_INDEX;
				int blockerStrength = m_cells[i,j].BLOCKER_STRENGTH;
				IngredientBlockers blockerType = m_cells[i,j].CELL_BLOCKER;

				if(m_intial_cells_state[i,j]==null)
				m_intial_cells_state[i,j]=new RYCellDetails();
				m_intial_cells_state[i,j].changeCellTypeTo(ingredientType, blockerType, blockerStrength,boosterData);

			}
		}
	}

	/// <summary>
	/// Writes the snapshot back into every cell and refreshes its skeleton data. It then sets each
	/// cell's animation according to whether a match is in progress and whether an ingredient
	/// tutorial is active.
	/// </summary>
	private void restoreIntialCellState()
	{
		if(mHintTrail != null)
		{
			mHintTrail.StopTrailAnimation ();
		}

		if(m_intial_cells_state !=null && m_cells != null)
		{
			for(int i=0;i<m_GridRowCount;i++)
			{
				for(int j=0;j<m_GridColumnCount;j++)
				{
					// Relies on saveIntialCellState having filled this entry. The snapshot stores
					// the booster as separate type and range values, which are passed back
					// individually.
					IngredientBlockers blockerType = m_intial_cells_state [i, j].INGREDIENT_BLOCKER;
					int boosterType = m_intial_cells_state [i, j].BOOSTER_TYPE;
					int boosterRange = m_intial_cells_state [i, j].BOOSTER_RANGE;
					IngredientsType ingredientType = (IngredientsType)m_intial_cells_state [i, j].INGREDIENT_TYPE;
					int blockerStrength = m_intial_cells_state [i, j].BLOCKER_STRENGTH;

					m_cells [i, j].changeCellTypeTo (ingredientType, blockerType, blockerStrength, boosterType, boosterRange);
					m_cells [i, j].updateSkeletonData ();

					if (m_matchedCells == null || m_matchedCells.Count == 0) {
						string currentAnimationName = m_cells [i, j].getCurrentRunningAnimationName ();
						string idleAnimationName = m_cells [i, j].getAnimationNameByState (CellAnimations.eIdle);
						string currentBlockerAnimationName = m_cells [i, j].getCurrentRunningBlockerAnimationName ();

						// With no match in progress, cells return to idle unless their blocker is
						// playing an animation whose name contains "pain", or they are already
						// idle.
						if (!currentBlockerAnimationName.Contains ("pain") && currentAnimationName != idleAnimationName) {
							m_cells [i, j].playCellAnimation (CellAnimations.eIdle, true, 1);
						}

					} else if (m_matchedCells.Count > 0) {
						bool shouldPlayInActiveAnimation = true;
						// During an ingredient tutorial, cells outside the player's match are not
						// greyed by ingredient. The tutorial's own match is kept active instead.
						if (RYTutorialManager.SharedInstance ().HAS_NEXT_TUTORIAL) {
							RYTutorialDetail tutorial = RYTutorialManager.SharedInstance ().CURRENT_TUTORIAL;
							if (tutorial != null) {
								if (tutorial.TUTORIAL_TYPE == TutorialType.eIngredientTutorial) {
									shouldPlayInActiveAnimation = false;
								}
							}

						}
                        
						bool isCurrentCellAMatchedCell = false;
						for (int k = 0; k < m_matchedCells.Count; k++) {
							if (m_matchedCells [k] == m_cells [i, j]) {
								isCurrentCellAMatchedCell = true;
								break;
							}
						}

						if (shouldPlayInActiveAnimation) {
							if (!isCurrentCellAMatchedCell) {
								// Unmatched cells with the same ingredient as the match stay idle,
								// because they could still join it. Item cells are left as they
								// are, and every other cell is set to the inactive animation.
								if (m_cells [i, j].CELL_INDEX == m_matchedCells [0].CELL_INDEX) {
									string currentAnimationName = m_cells [i, j].getCurrentRunningAnimationName ();
									string idleAnimationName = m_cells [i, j].getAnimationNameByState (CellAnimations.eIdle);

									if (m_cells [i, j].CELL_TYPE == CellTypes.eItem) {

									} else if (currentAnimationName != idleAnimationName) {
										m_cells [i, j].playCellAnimation (CellAnimations.eIdle, true, 1);
									}
								} else {

									string currentAnimationName = m_cells [i, j].getCurrentRunningAnimationName ();
									string inActiveAnimationName = m_cells [i, j].getAnimationNameByState (CellAnimations.eInActive);

									// The current animation name is compared first so a looping
									// animation that is already playing is not restarted.
									if (currentAnimationName != inActiveAnimationName) {
										m_cells [i, j].playCellAnimation (CellAnimations.eInActive, true, 1);
									}
								}
							}
						} else {
							List<RYCell> currentTutorialMatch = getTutorialMatch ();
							bool isCurrentCellPartOfTutorialMatch = false;
							if (currentTutorialMatch != null) {
								for (int k = 0; k < currentTutorialMatch.Count; k++) {
									if (currentTutorialMatch [k] == m_cells [i, j]) {
										isCurrentCellPartOfTutorialMatch = true;
										break;
									}
								}
							}

							if (!isCurrentCellAMatchedCell && !isCurrentCellPartOfTutorialMatch) {
								string currentAnimationName = m_cells [i, j].getCurrentRunningAnimationName ();
								string inActiveAnimationName = m_cells [i, j].getAnimationNameByState (CellAnimations.eInActive);

								if (currentAnimationName != inActiveAnimationName) {
									m_cells [i, j].playCellAnimation (CellAnimations.eInActive, true, 1);
								}
							}

						}
					}
				}
			}

		}
	}

	/// <summary>
	/// Score = primary hit point × matched count × combo multiplier, plus the hit point of each
	/// booster-selected or extra cell that has an ingredient. Example: three matched cells with no
	/// chef found give 50 × 3 × getComboMultipliers(3).
	/// </summary>
	private int getScore(List<RYCell> extraList=null)
	{
		RYChefAnimation chef = null;

		if( m_matchedCells!=null && m_matchedCells.Count>0)
		{
			chef=GameSceneManager.SharedInstance().mChefController.GetChefObjectFronIngredient(m_matchedCells[0].CELL_INDEX);
		}


		float score = 0;
		float hitPoint = chef != null ? chef.CHEF_HIT_POINT : 50.0f;
		// A zero hit point for the primary chef is replaced by 10. The per-cell hit points added
		// below are used as they are, including zero.
		hitPoint=hitPoint==0 ? 10.0f : hitPoint;
		int count = m_matchedCells==null ? 0 : m_matchedCells.Count;
		float comboMultiplier=RYConfigManager.SharedInstance().getComboMultipliers(count);

		score=hitPoint * count * comboMultiplier;

		if(m_boosterSelectedCells!=null)
		{
			for(int i=0;i<m_boosterSelectedCells.Count;i++)
			{
				if(m_boosterSelectedCells[i].CELL_INDEX!=IngredientsType.eNone)
				{
					chef=GameSceneManager.SharedInstance().mChefController.GetChefObjectFronIngredient(m_boosterSelectedCells[i].CELL_INDEX);
					float currentHitPoint = chef != null ? chef.CHEF_HIT_POINT : 50.0f;
					score+=currentHitPoint;
				}
			}
		}

		if(extraList!=null)
		{
			for(int i=0;i<extraList.Count;i++)
			{
				if(extraList[i].CELL_INDEX!=IngredientsType.eNone)
				{
					chef=GameSceneManager.SharedInstance().mChefController.GetChefObjectFronIngredient(extraList[i].CELL_INDEX);
					float currentHitPoint = chef != null ? chef.CHEF_HIT_POINT : 50.0f;
					score+=currentHitPoint;
				}
			}
		}

		// The float total is rounded to the nearest integer.
		return (int)Mathf.RoundToInt (score);
	}

	/// <summary>
	/// The background slides to local y 0 while the grid moves to mgridLocalPosForAnimation, using
	/// the same duration and ease. The callback is tied only to the background tween. m_gridStarted
	/// is set at once, not when the tweens finish.
	/// </summary>
	public void animateBackGround(float time,Ease easeType,System.Action callback)
	{
		m_currentGridBackground.transform.DOLocalMoveY(0.0f,time,false).OnComplete(() => 
			{
				if(callback!=null)
			{
				callback();
			}
		}
		).SetEase (easeType);

		m_gridStarted = true;
		m_currentGrid.transform.DOLocalMove (mgridLocalPosForAnimation , time, false).SetEase (easeType);

	}


	/// <summary>
	/// Computes the grid's y position from the camera size and the row count. Each unit is 2 ×
	/// orthographicSize × 0.48 divided by the row count, and x is forced to 0 at the end.
	/// </summary>
	Vector3 GRID_CENTER_POINT
	{
		get
		{
			float xOffSetFactor = 110.98901f/100.0f;
			float cameraWidth=2 * Camera.main.orthographicSize;
			float unitWidth = (cameraWidth * (48/100.0f) / m_GridRowCount);
			float deltaX = (m_GridColumnCount % 2 == 1) ? ( m_GridColumnCount / 2 ) : ((m_GridColumnCount - 1) / 2.0f);
			//X decides the horizontal translation where the grid view is placed
			float X=-((unitWidth + unitWidth * ( xOffSetFactor / 10.0f))*(deltaX));
			float deltaY = - unitWidth/2.0f;
			Vector3 returnVal = Vector3.one;
			// Only the last pass counts, giving y = -unit/2 - unit × ((rows+1)/2 - 1). For
			// example, 8 rows give i = 3 and y = -3.5 units, and the even-row step below lowers
			// this to -4 units.
			for (int i = 0; i < (m_GridRowCount +1)/2; i++)
			{
				//Y decides the starting point of the grid which is based on how many rows it will have
				returnVal = new Vector3(X+((unitWidth + unitWidth * ( xOffSetFactor / 10.0f))*0), deltaY-unitWidth*1*i);
			}
			if(m_GridRowCount%2==0)
			{
				Vector3 value = returnVal;
				value.y -= (unitWidth/2);
				returnVal = value;
			}

			returnVal.x=0;
			return returnVal;
		}
	}

	/// <summary>
	/// Builds the hierarchy: this object holds the grid parent and the background, the grid parent
	/// holds the grid, and the grid holds the base and cell holders. The grid parent is placed at
	/// GRID_CENTER_POINT.
	/// </summary>
	private void intializeGrid()
	{
		invalidTutorialShown=false;

		m_currentGrid=new GameObject("CURRENT_GRID");
		m_currentGridParent=new GameObject("CURRENT_GRID_PARENT");
		m_currentGridBackground=new GameObject("CURRENT_GRID_BACKGROUND");

		m_currentGridParent.transform.position = GRID_CENTER_POINT;
		m_currentGrid.transform.SetParent (this.gameObject.transform);
		m_currentGrid.transform.SetParent (m_currentGridParent.transform);
		m_currentGridBackground.transform.SetParent (this.gameObject.transform);
		m_currentGridParent.transform.SetParent (this.gameObject.transform);


		m_gridPositions=new GameObject[m_GridRowCount,m_GridColumnCount];
		mBaseHolder = new GameObject ("BaseHolder");
		mBaseHolder.transform.SetParent (m_currentGrid.transform);
		mCellHolder = new GameObject ("CellHolder");
		mCellHolder.transform.SetParent (m_currentGrid.transform);
		// Creates empty cell and snapshot arrays sized to the current row and column counts. The
		// snapshot entries stay null until saveIntialCellState runs.
		m_cells=new RYCell[m_GridRowCount,m_GridColumnCount];
		m_intial_cells_state=new RYCellDetails[m_GridRowCount,m_GridColumnCount];
		// Each handler is removed before it is added, so calling this more than once leaves a
		// single subscription. recipeServed is only removed here, never added.
		GameEventManager.Instance.EventCompleateEnvtScene -=healthBarFillComplete;
		GameEventManager.Instance.EventCompleateEnvtScene +=healthBarFillComplete;
		GameEventManager.Instance.EventRecipeServed-=recipeServedAnimationComplete;
		GameEventManager.Instance.EventRecipeServed+=recipeServedAnimationComplete;
		GameEventManager.Instance.EventRecipeServed-=recipeServed;

		GameEventManager.Instance.EventPointerEnter -= onUserPointerEnter;
		GameEventManager.Instance.EventPointerUp -= onUserPointerUp;
		GameEventManager.Instance.EventPointerDown -= onUserPointerDown;

		GameEventManager.Instance.EventPointerEnter += (onUserPointerEnter);
		GameEventManager.Instance.EventPointerUp += (onUserPointerUp);
		GameEventManager.Instance.EventPointerDown +=(onUserPointerDown);
	}

	/// <summary>
	/// Removes every grid event handler that intializeGrid adds, and stops the hint trail.
	/// mHintTrail must be set before this is called.
	/// </summary>
	public void resetGrid()
	{
		GameEventManager.Instance.EventPointerEnter -= onUserPointerEnter;
		GameEventManager.Instance.EventPointerUp -= onUserPointerUp;
		GameEventManager.Instance.EventPointerDown -= onUserPointerDown;
		GameEventManager.Instance.EventRecipeServed-=recipeServed;
		GameEventManager.Instance.EventRecipeServed-=recipeServedAnimationComplete;
		GameEventManager.Instance.EventCompleateEnvtScene-=healthBarFillComplete;


		mHintTrail.StopTrailAnimation ();
	}
	public void recipeServedAnimationComplete(int id)
	{
	}

	/// <summary>
	/// Adds up the remaining COUNT across all recipe goals. Tutorial handling only happens once
	/// that total reaches zero.
	/// </summary>
	public void recipeServed(int id)
	{
		List<GoalDetail> goals=RYGamePlayer.SharedInstance().GOAL_DETAILS;
		int countOfAllGoals=0;
		for(int i=0;i<goals.Count;i++)
		{
			if(goals[i].GOAL_TYPE==GoalType.eRecipe)
			{
				countOfAllGoals+=goals[i].COUNT;
			}
		}
		if(countOfAllGoals==0)
		{
			// On level 2, a generic gameplay tutorial is skipped first, so a recipe tutorial that
			// comes next can become current and be displayed.
			if(RYGamePlayer.SharedInstance().CURRENT_LEVEL==2 && RYTutorialManager.SharedInstance().CURRENT_TUTORIAL!=null
				&& RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_TYPE==TutorialType.eGenericGamePlay)
			{
				RYTutorialManager.SharedInstance().SkipCurrentTutorial();
			}
			if(RYTutorialManager.SharedInstance().HAS_NEXT_TUTORIAL)
			{
				RYTutorialDetail tutorial=RYTutorialManager.SharedInstance().CURRENT_TUTORIAL;
				if(tutorial!=null)
				{
					if(tutorial.TUTORIAL_TYPE==TutorialType.eRecipeTutorial)
					{
						RYTutorialManager.SharedInstance().DisplayTheCurrentTutorial();
					}
				}
			}
		}
	}

	/// <summary>
	/// Linear membership test of the cell type against RYConstants.kBlockerCellTypes.
	/// </summary>
	private bool isABlockerCell(RYCell inCell)
	{
		bool result = false;
		for (int i = 0; i < RYConstants.kBlockerCellTypes.Count; i++) {

			if (RYConstants.kBlockerCellTypes [i] == inCell.CELL_TYPE) {
				result = true;
				break;
			}
		}

		return result;
	}

	/// <summary>
	/// Same linear test against kIntractableCells, decided by cell type alone.
	/// </summary>
	public bool isIntractableCell(RYCell inCell)
	{
		bool result = false;
		CellTypes ctype = inCell.CELL_TYPE;
		for (int i = 0; i < kIntractableCells.Count; i++) {
			if (ctype == kIntractableCells[i]) {
				result = true;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// With the swapper booster, only plain candy cells without a blocker stay in the normal state
	/// and every other cell is pressed. Any other item presses every cell.
	/// </summary>
	public void changeAllCellStateToPressed(VirtualPurchaseItems currentSelectedItem)
	{
		for(int i=0;i<m_GridRowCount;i++)
		{
			for(int j=0;j<m_GridColumnCount;j++)
			{
				if (currentSelectedItem == VirtualPurchaseItems.eSwapper) {
					if (m_cells [i, j].CELL_BLOCKER == IngredientBlockers.eNone && m_cells [i, j].CELL_INDEX == IngredientsType.eCandy) {
						m_cells [i, j].enteredNormalState ();
					} else {
						m_cells [i, j].enteredPressedState ();
					}
				} else {
					m_cells [i, j].enteredPressedState ();
				}
			}
		}
	}

	/// <summary>
	/// Returns every cell to the normal state except chocolate monster cells, which keep their
	/// current state.
	/// </summary>
	public void changeAllCellStateToIdle()
	{
		for(int i=0;i<m_GridRowCount;i++)
		{
			for(int j=0;j<m_GridColumnCount;j++)
			{
				if (m_cells [i, j].CELL_TYPE != CellTypes.eChocolateMonster) {
					m_cells [i, j].enteredNormalState ();
				}
			}
		}
	}

	/// <summary>
	/// A cell's scale is half that of grid slot [0, 0]. For example, a slot scale of (2, 2, 1)
	/// gives (1, 1, 0.5).
	/// </summary>
	public Vector3 eachCellSize()
	{
		Vector3 cellSize = this.m_gridPositions [0, 0].transform.localScale;
		cellSize *= 0.5f; 
		return cellSize;
	}

	/// <summary>
	/// Applies that same half-scale to every non-null cell, so it assumes all slots share slot [0,
	/// 0]'s scale.
	/// </summary>
	public void resetAllCellSize()
	{
		Vector3 cellSize = this.m_gridPositions [0, 0].transform.localScale;
		cellSize *= 0.5f; 
		for (int r = 0; r < m_GridRowCount; r++) 
		{
			for (int c = 0; c < this.m_GridColumnCount; c++) 
			{
				if (this.m_cells [r, c] != null) {
					this.m_cells [r, c].gameObject.transform.localScale = cellSize;
				}
			}
		}
	}

	/// <summary>
	/// Clears any previous swap selection and hides all chefs. It then reuses the existing swapper
	/// ring or creates one, and parents it to the grid at unit scale.
	/// </summary>
	public void createSwaperRing()
	{
		if(swapCell!=null)
		{
			swapCell.Clear();
		}
		GameSceneManager.SharedInstance().mChefController.setAllChefsVisiblity(false);

		if(m_currentSwapperRing == null) 
		{
			m_currentSwapperRing = Instantiate(p_SwapperPrefab).gameObject.GetComponent<RYSwapperRing>();
		}
		else
		{
			m_currentSwapperRing.gameObject.SetActive(true);
		}
		m_currentSwapperRing.gameObject.SetActive(true);
		m_currentSwapperRing.intialize ();
		m_currentSwapperRing.playIdleAnimations ();
		m_currentSwapperRing.transform.SetParent (m_currentGrid.transform);
		m_currentSwapperRing.transform.localScale = Vector3.one;

		GameSceneManager gameScene = GameSceneManager.SharedInstance ();
		if (gameScene != null) {
			Vector3 newSwapperPosition = gameScene.GAME_PLAY_SCREEN.getInGameBoosterUI (InGameUIDisplay.eSwapper).transform.position;
			// The ring is placed at the fixed world position (0, 3.5, 0).
			m_currentSwapperRing.transform.position = new Vector3(0, 3.5f,0);
		}

	}
	/// <summary>
	/// Any exception from reaching the game play screen is caught and logged, so hiding the booster
	/// UI never throws.
	/// </summary>
	private void hideBoosterUsageUI(){
		try {
			GameSceneManager.SharedInstance().GAME_PLAY_SCREEN.hideBoosterUsageUI(true);
		}
		catch {
			RYUtilities.LogError("Probably Game Play Screen is null");
		}
	}

	/// <summary>
	/// Read-only view of mInGameBoosterUsageDone.
	/// </summary>
	public bool INGAME_BOOSTER_USAGE_DONE{get{ return mInGameBoosterUsageDone;}}

}
