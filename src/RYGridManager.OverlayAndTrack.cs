/*
 * Builds the black overlay and the tutorial shadow pieces under the current grid, shows and hides
 * tutorial highlight panels with a looping hand tween, and drives track movement for cells.
 * createCurrentTrackInfo reads the track layout for the grid size and builds the tracks.
 * preTrackMove then gives each track cell its next target position and calls moveOnTrack. When no
 * track move is pending, it checks for matches and shuffles or respawns the board instead.
 * createTutorialShadow must run before displayTutorialPanel or hideTutorialPanel, because it
 * creates the objects they toggle. The portal and track tutorial helpers dim cells with sorting
 * order 5, and their reset methods restore idle animation and order 14.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using Remy;
using Remy.UserInterface;

public partial class RYGridManager : MonoBehaviour
{
	void createBlackOverlay()
	{
		// Height is the world height the orthographic camera sees. With orthographicSize 5 and 9
		// rows, height = 10, cellHeight = 10 * 0.48 / 9 ≈ 0.533 and blackPanelHalfHeight = 6.4 -
		// 0.533 * 1.11 * 9 ≈ 1.07.
		var height = 2f * Camera.main.orthographicSize;
		var width = height * Camera.main.aspect;
		var cellHeight = height * 0.48f / m_GridRowCount;
		var blackPanelHalfHeight = height * 0.64f - cellHeight * 1.11f * m_GridRowCount;
		GameObject blackPanel = GameObject.Instantiate(pBlackOverlay);
		blackPanel.name = "NewBlackOverlay";
		// The overlay's sprite renderer is the first child of the prefab instance, kept in a field
		// for later use.
		mBlackOverlayRender = blackPanel.transform.GetChild(0).GetComponent<SpriteRenderer>();
		blackPanel.transform.SetParent(m_currentGrid.transform);
		// Starts from the world position of cell [0,0] so the overlay keeps that cell's z, then
		// forces x to the screen centre and y to the computed height.
		var ypos = m_cells[0,0].transform.gameObject.transform.position;
		ypos.x = 0;
		ypos.y = blackPanelHalfHeight;
		// On most devices the y value is applied as a world position; on iPhone X fixed local
		// coordinates relative to the grid replace it.
		if(!RYUtilities.IsDeviceIPhoneX())
			blackPanel.transform.position = ypos;
		else
		{
			ypos.y = 0.98f;
			ypos.z = 4.5f;
			blackPanel.transform.localPosition = ypos;
		}
			// The scale is set on every device: the full view width by 48% of the view height,
			// each multiplied by 20, with z scale 0.
			blackPanel.transform.localScale = new Vector3(width * 20f, height * 0.48f * 20f, 0);
	}

	void createTutorialShadow()
	{
		// All tutorial pieces hang under this one container so that hiding it hides them together;
		// it sits at the grid's local origin.
		mTutorialPart = new GameObject("tutorialPart");
		mTutorialPart.transform.SetParent(m_currentGrid.transform);
		mTutorialPart.transform.localPosition = Vector3.zero;

		var height = 2f * Camera.main.orthographicSize;
		var width = height * Camera.main.aspect;
		mTutorialBlackPanel = GameObject.Instantiate(pTutorialBlackPanel);
		mTutorialBlackPanel.transform.SetParent(mTutorialPart.transform);
		mTutorialBlackPanel.transform.position = Vector3.zero;
		// The black panel sits at the world origin and is scaled by 100 so it covers the whole
		// view behind the highlight panels.
		mTutorialBlackPanel.transform.localScale = Vector3.one * 100;
		mTutorialGoalPanel = GameObject.Instantiate(pTutorialWhitePanel);
		mTutorialGoalPanel.transform.SetParent(mTutorialPart.transform);
		mTutorialGoalPanel.transform.localScale = new Vector3(0.35f, 1, 1);
		// The goal panel is anchored near the top-left corner of the view, 0.384 in from the left
		// edge and 0.64 below the top.
		mTutorialGoalPanel.transform.position = new Vector3(-width / 2 + 0.384f, height / 2 - 0.64f, 0);
		if (RYUtilities.IsDeviceIPhoneX()) {
			var pos = mTutorialGoalPanel.transform.localPosition;
			pos.y = 4.57f;
			mTutorialGoalPanel.transform.localPosition = pos;
		}
		mTutorialGoalPanel.transform.GetChild(0).GetComponent<SpriteRenderer>().flipX = true;
		mTutorialGoalPanel.transform.GetChild(1).GetComponent<SpriteRenderer>().flipX = true;
		mTutorialMovesPanel = GameObject.Instantiate(pTutorialWhitePanel);
		mTutorialMovesPanel.transform.SetParent(mTutorialPart.transform);
		mTutorialMovesPanel.transform.localScale = new Vector3(0.65f, 1, 0);
		// The moves panel mirrors the goal panel near the top-right corner; on iPhone X a fixed
		// local position and narrower scale replace these values.
		mTutorialMovesPanel.transform.position = new Vector3(width / 2 - 0.325f, height / 2 - 0.43f, 0);
		if (RYUtilities.IsDeviceIPhoneX()) {
			mTutorialMovesPanel.transform.localPosition = new Vector3(2f, 5f, 0);
			mTutorialMovesPanel.transform.localScale = new Vector3(0.55f, 1, 1);

		}
		mTutorialHand = GameObject.Instantiate(pTutorialHand);
		mTutorialHand.transform.SetParent(mTutorialPart.transform);
		mTutorialHand.transform.localScale = new Vector3(0.5f, 0.5f, 0);
		mTutorialHand.transform.position = new Vector3(width / 2 - 0.79999995f, height / 2 - 0.32f, 0);
		// Everything starts hidden; displayTutorialPanel turns on only the container, one panel
		// and the hand.
		mTutorialHand.SetActive(false);
		mTutorialMovesPanel.SetActive(false);
		mTutorialGoalPanel.SetActive(false);
		mTutorialPart.SetActive(false);
	}

	/// <summary>
	/// Kills any earlier hand loop first, because both panel modes reuse the "tut_hand" tween id.
	/// It then hides the game screen panels that would clash with the highlighted one and places
	/// the hand next to the target panel.
	/// </summary>
	public void displayTutorialPanel(bool isGoalPanel)
	{
		DOTween.Kill("tut_hand", false);
		var targetPanel = default(GameObject);
		RYGamePlayScreen gameScreen = RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(UserInterfaceStates.GameScene).gameObject.GetComponent<RYGamePlayScreen>();
		if (isGoalPanel)
		{
			targetPanel = mTutorialGoalPanel;
			gameScreen.setMovesPanleVisibility(false);
			gameScreen.setCenterPanleVisibility(false);
		}
		else
		{
			gameScreen.setLeftPanelVisibility(false);
			gameScreen.setCenterPanleVisibility(false);
			targetPanel = mTutorialMovesPanel;
		}
		mTutorialPart.SetActive(true);
		targetPanel.SetActive(true);
		Vector3 endPos;
		// For the goal panel the hand starts at panel + (0.1, -0.6) and drifts to panel + (0.35,
		// -0.85), tilted 27 degrees and flipped. The moves panel uses a start of panel + (-0.5,
		// -0.2), a drift to the lower left and the opposite tilt.
		if (isGoalPanel)
		{
			mTutorialHand.transform.position = targetPanel.transform.position + new Vector3(0.1f, -0.6f, 0);
			endPos = mTutorialHand.transform.position;
			endPos.x = endPos.x + 0.25f;
			endPos.y = endPos.y - 0.25f;
			mTutorialHand.transform.localScale = new Vector3(0.4f, 0.4f, 1);
			mTutorialHand.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 27));
			mTutorialHand.GetComponent<SpriteRenderer>().flipX = true;
		}
		else
		{
			mTutorialHand.transform.position = targetPanel.transform.position + new Vector3(-0.5f, -0.2f, 0);
			endPos = mTutorialHand.transform.position;
			endPos.x = endPos.x - 0.25f;
			endPos.y = endPos.y - 0.25f;
			mTutorialHand.transform.localScale = new Vector3(0.4f, 0.4f, 1);
			mTutorialHand.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -27));
			mTutorialHand.GetComponent<SpriteRenderer>().flipX = false;
		}
		mTutorialHand.SetActive(true);
		// A loop count of -1 with Yoyo makes the hand move out and back forever, one second each
		// way, until it is killed by its id.
		mTutorialHand.transform.DOMove(endPos, 1).SetLoops(-1, LoopType.Yoyo).SetId("tut_hand");
	}

	public void hideTutorialPanel(int id)
	{
		// Runs only while a grid exists, since the tutorial objects were created as its children.
		if (m_currentGrid != null) {
			DOTween.Kill("tut_hand", false);
			mTutorialHand.SetActive(false);
			mTutorialGoalPanel.SetActive(false);
			mTutorialMovesPanel.SetActive(false);
			mTutorialPart.SetActive(false);
			RYGamePlayScreen gameScreen = RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(UserInterfaceStates.GameScene).gameObject.GetComponent<RYGamePlayScreen>();
			gameScreen.setLeftPanelVisibility(true);
			gameScreen.setMovesPanleVisibility(true);
			gameScreen.setCenterPanleVisibility(true);
			// All three game screen panels are made visible again, whichever one
			// displayTutorialPanel hid.
			gameScreen.tutorialBoosterPosition();
		}
	}

	public void warpZoneClick()
	{
		// The scene is reset before the level counter is raised, so the redisplayed game scene
		// loads the next level.
		GameSceneManager.SharedInstance().ResetGameScene(true);
		RYGamePlayer.SharedInstance().CURRENT_LEVEL++;
		Debug.Log("CURRENTLY ON LEVEL " + RYGamePlayer.SharedInstance().CURRENT_LEVEL);
		RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.GameScene);
	}


	void createCurrentTrackInfo()
	{
		mTrackLayout = RYGridConfigManger.Instance().getCurrentTrackLayout(m_GridRowCount, m_GridColumnCount);
		// Tracks are generated only for a non-empty layout, but animateTrack is called either way.
		if (mTrackLayout != null && mTrackLayout.Count > 0)
		{
			mCurrentTracks = TrackCreator.GenerateTracks(mTrackLayout, m_GridColumnCount, m_GridRowCount);
			mTrackManager.createTrack(mTrackLayout);
		}
		mTrackManager.animateTrack();
	}

	/// <summary>
	/// Makes a new cell that copies index, blocker and blocker strength from lastCell. Its booster
	/// is replaced by the given booster with a count of 1, and the cell is parented to the current
	/// grid.
	/// </summary>
	public RYCell createAExtraCell(RYCell lastCell, IngredientBoosters booster)
	{
		GameObject tile1 = Instantiate(m_cellUnit) as GameObject;
		// Replacing the whole name with itself prefixed gives "t" + name.
		tile1.name = tile1.name.Replace(tile1.name, "t" + tile1.name);
		RYCell cell1 = tile1.GetComponent<RYCell>();

		var boosterInfo = new BoosterData(booster, 1);
		cell1.changeCellTypeTo(lastCell.CELL_INDEX, lastCell.CELL_BLOCKER, lastCell.BLOCKER_STRENGTH, boosterInfo);

		cell1.updateCellDisplay(true);
		tile1.transform.SetParent(m_currentGrid.transform);
		return cell1;
	}

	IEnumerator preTrackMove()
	{
		// Portal levels wait RYConstants.kPointFourSeconds before any track work starts.
		if(RYGridConfigManger.Instance().IsPortalCellsAvailable())
		{
			yield return RYConstants.kPointFourSeconds;
		}
		var tutFungusLevel = RYTutorialDetailsManager.SharedInstance().GetLevelNumberForTutorial(UserInterfaceStates.GameScene, 350);
		if (m_CanMoveTrack && mCurrentTracks != null && mCurrentTracks.Count > 0)
		{
			// The flag is cleared at once so a second run cannot queue paths again before this
			// move finishes.
			m_CanMoveTrack = false;
			for (int i = 0; i < mCurrentTracks.Count; i++)
			{
				// On an open track the first cell moves to the second and each middle cell to the
				// next. The last cell leaves the grid and is flagged as the end, and a clone of
				// the last cell enters at the first cell's place.
				if (mCurrentTracks[i].TRACK_TYPE == TrackType.eOpen)
				{
					var trackOrder = mCurrentTracks[i].GetTrackOrder();
					for (int j = 0; j < trackOrder.Count; j++)
					{
						if (j == 0)
						{
							int rIndex = getRowIndexById(trackOrder[j]);
							int cIndex = getColumnIndexById(trackOrder[j]);
							int rIndexSecond = getRowIndexById(trackOrder[j + 1]);
							int cIndexSecond = getColumnIndexById(trackOrder[j + 1]);
							var cellToGo = m_cells[rIndexSecond, cIndexSecond].gameObject.transform.position;
							m_cells[rIndex, cIndex].addToTrackPath(cellToGo, true);

							int rIndexClone = getRowIndexById(trackOrder[trackOrder.Count - 1]);
							int cIndexClone = getColumnIndexById(trackOrder[trackOrder.Count - 1]);
							GameObject tile1 = Instantiate(m_cellUnit) as GameObject;
							var cellBack = m_cells[rIndexClone, cIndexClone];
							tile1.name = tile1.name.Replace(tile1.name, "t" + tile1.name);
							tile1.GetComponent<RYCell>().changeCellTypeTo(cellBack.CELL_INDEX, cellBack.CELL_BLOCKER, cellBack.BLOCKER_STRENGTH,
								cellBack.CELL_BOOSTER_DATA);
							tile1.GetComponent<RYCell>().updateCellDisplay(true);

							// The halved grid-slot scale is stored in m_trackerCellLocalScale,
							// while the clone itself starts at zero scale further down.
							var scaleBack = m_gridPositions[rIndexClone, cIndexClone].transform.localScale;
							scaleBack = scaleBack * 0.5f;
							m_trackerCellLocalScale = scaleBack;
							tile1.transform.localScale = scaleBack;
							tile1.transform.SetParent(mCellHolder.transform);
							var x = 0f;
							var y = 0f;

							// The clone is placed one cell outside the track entry. Right-entry
							// sprites put it one base width to the left, left-entry ones to the
							// right, and top or bottom sprites one base height up or down. With
							// the first cell at (1, 2), m_baseWidth 0.7 and eRightEntry, the clone
							// starts at (0.3, 2).
							switch (mTrackLayout[trackOrder[j]])
							{
								case (int)TrackTypeSprite.eBottomRightEntry:
								case (int)TrackTypeSprite.eTopRightEntry:
								case (int)TrackTypeSprite.eRightEntry:
									x = -m_baseWidth;
									break;
								case (int)TrackTypeSprite.eBottomLeftEntry:
								case (int)TrackTypeSprite.eTopLeftEntry:
								case (int)TrackTypeSprite.eLeftEntry:
									x = m_baseWidth;
									break;

								case (int)TrackTypeSprite.eTopEntry:
								case (int)TrackTypeSprite.eTopLeftExit:
								case (int)TrackTypeSprite.eTopRightExit:
									y = m_baseHeight;
									break;
								case (int)TrackTypeSprite.eBottomEntry:
								case (int)TrackTypeSprite.eBottomLeftExit:
								case (int)TrackTypeSprite.eBottomRightExit:
									y = -m_baseHeight;
									break;
							}
							cellToGo = m_cells[rIndex, cIndex].gameObject.transform.position;
							tile1.transform.position = cellToGo + new Vector3(x, y, 0f);

							// The clone's only path point is the first cell's position, and it
							// gets the masking shader and joins mTrackCells.
							tile1.GetComponent<RYCell>().addToTrackPath(cellToGo, true);
							tile1.transform.localScale = Vector3.zero;
							changeShader(tile1.GetComponent<RYCell>());
							mTrackCells.Add(tile1.GetComponent<RYCell>());
						}
						else if (j == trackOrder.Count - 1)
						{
							int rIndex = getRowIndexById(trackOrder[j]);
							int cIndex = getColumnIndexById(trackOrder[j]);
							var cellToGo = m_cells[rIndex, cIndex].gameObject.transform.position;
							var y = 0f;
							var x = 0f;

							// The last cell's target is its own position pushed one cell outward
							// past the track's end, in the direction given by its sprite type.
							switch (mTrackLayout[trackOrder[j]])
							{
								case (int)TrackTypeSprite.eLeftEntry:
								case (int)TrackTypeSprite.eTopLeftExit:
								case (int)TrackTypeSprite.eBottomLeftExit:
									x = -m_baseWidth;
									break;
								case (int)TrackTypeSprite.eBottomRightExit:
								case (int)TrackTypeSprite.eTopRightExit:
								case (int)TrackTypeSprite.eRightEntry:
									x = m_baseWidth;
									break;
								case (int)TrackTypeSprite.eTopEntry:
								case (int)TrackTypeSprite.eTopLeftEntry:
								case (int)TrackTypeSprite.eTopRightEntry:
									y = -m_baseHeight;
									break;
								case (int)TrackTypeSprite.eBottomLeftEntry:
								case (int)TrackTypeSprite.eBottomRightEntry:
								case (int)TrackTypeSprite.eBottomEntry:
									y = m_baseHeight;
									break;
							}
							cellToGo.y += y;
							cellToGo.x += x;
							m_cells[rIndex, cIndex].addToTrackPath(cellToGo, true);
							m_cells[rIndex, cIndex].IS_AT_END_OF_TRACK = true;
						}
						else
						{
							int rIndex = getRowIndexById(trackOrder[j]);
							int cIndex = getColumnIndexById(trackOrder[j]);
							int rIndexSecond = getRowIndexById(trackOrder[j + 1]);
							int cIndexSecond = getColumnIndexById(trackOrder[j + 1]);
							var cellToGo = m_cells[rIndexSecond, cIndexSecond].gameObject.transform.position;
							m_cells[rIndex, cIndex].addToTrackPath(cellToGo, false);
						}
					}
				}
				else if (mCurrentTracks[i].TRACK_TYPE == TrackType.eClosed)
				{
					// A closed track forms a loop: with order [a, b, c], a moves to b, b to c and
					// c wraps to a, so no clone is needed.
					var trackOrder = mCurrentTracks[i].GetTrackOrder();
					for (int j = 0; j < trackOrder.Count; j++)
					{
						if (j == trackOrder.Count - 1)
						{
							int rIndex = getRowIndexById(trackOrder[j]);
							int cIndex = getColumnIndexById(trackOrder[j]);
							int rIndexSecond = getRowIndexById(trackOrder[0]);
							int cIndexSecond = getColumnIndexById(trackOrder[0]);
							var cellToGo = m_cells[rIndexSecond, cIndexSecond].gameObject.transform.position;
							m_cells[rIndex, cIndex].addToTrackPath(cellToGo, false);
						}
						else
						{
							int rIndex = getRowIndexById(trackOrder[j]);
							int cIndex = getColumnIndexById(trackOrder[j]);
							int rIndexSecond = getRowIndexById(trackOrder[j + 1]);
							int cIndexSecond = getColumnIndexById(trackOrder[j + 1]);
							var cellToGo = m_cells[rIndexSecond, cIndexSecond].gameObject.transform.position;
							m_cells[rIndex, cIndex].addToTrackPath(cellToGo, false);
						}
					}
				}
			}

			// After a short wait moveOnTrack starts the movement using the paths just assigned.
			yield return RYConstants.kPointZeroFiveSeconds;
			moveOnTrack();
		}
		else
		{
			// On the level returned for tutorial 350, the no-match check is skipped until more
			// than two moves have been made.
			if ((RYGamePlayer.SharedInstance().CURRENT_LEVEL != tutFungusLevel || RYGamePlayer.SharedInstance().TOTAL_MOVES_MADE > 2) && !isMatchAvailable())
			{
				// If a shuffle can create a match the grid is shuffled, and the coroutine waits
				// until m_boardShuffling becomes true. Otherwise a fresh set of cells spawns.
				IngredientsType matchIndex = isMatchPossibleByShufflingBoard();
				if (matchIndex != IngredientsType.NONE)
				{
					StartCoroutine(shuffleTheGrid(matchIndex));
					yield return new WaitUntil(() =>
					{
						bool boardShuffling = true;
						return m_boardShuffling == boardShuffling;
					});
				}
				else
				{
					StartCoroutine(newSetOfCellSpawnAnimation());
					m_isCellsFalling = false;
				}
			}
			// Only this no-track branch sets postCellFallComplete; the track branch leaves it
			// unchanged.
			postCellFallComplete = true;
		}
	}

	public IEnumerator displayTextAfterDelay(Dictionary<string, object> obj)
	{
		// Needs the keys "wait_time", "text" and "audio_clip"; a missing key throws, and wait_time
		// must be a boxed float for the cast to succeed.
		float waitTime = (float)obj["wait_time"] ;
		var text = obj["text"].ToString();
		var clip = (AudioClips)obj["audio_clip"];
		yield return new WaitForSeconds(waitTime);
		AnimateTextEffect(text, clip);
	}

	public void AnimateTextEffect(string s, AudioClips soundToPlay)
	{
		// Nothing is shown once the level-complete screen is up. Otherwise the move number is
		// recorded even when no text effect is free.
		if (!RYGamePlayer.SharedInstance().LEVEL_COMPLETE_SHOWN)
		{
			var effect = m_piecesMechanism.getAvailableTextEffect();
			RYGamePlayer.SharedInstance().IS_ENCOURAGEMENT_TEXT_SHOWN_FOR_PREVIOUS_MOVE = true;
			RYGamePlayer.SharedInstance().MOVE_AT_WHICH_ENCOURAGEMENT_TEXT_SHOWN = RYGamePlayer.SharedInstance().TOTAL_MOVES_MADE;
			if (effect != null)
			{
				effect.displayEffect(s, new Vector3(0, -2.4f, 0), soundToPlay);
			}
		}
	}

	public void shakeGrid(float xOffset, float yOffset)
	{
		// Shakes for 0.5 seconds with the given per-axis strength, 10 vibrations and no
		// randomness. Afterwards the parent is snapped back to GRID_CENTER_POINT so repeated
		// shakes do not drift.
		m_currentGridParent.transform.DOShakePosition(0.5f, new Vector3(xOffset, yOffset, 0), 10, 0f)
						.OnComplete(() =>
						{
							m_currentGridParent.transform.position = GRID_CENTER_POINT;
						});
	}

	void idlePlay()
	{
		for (int i = 0; i < m_GridRowCount; i++)
		{
			for (int j = 0; j < m_GridColumnCount; j++)
			{
			}
		}
	}

	private void changeShader(RYCell cell)
	{
		cell.changeShader(RYCellDisplayManager.SharedInstance().getMaskingShader());
	}

	public void  animatePortalForTutorial()
	{
		// With no current tutorial the list stays null and nothing is animated.
		var cellsToAnimate = RYTutorialManager.SharedInstance().CURRENT_TUTORIAL != null ?
				RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.MATCH_CELLS : null;
		var cellsToNotAnimate = new List<RYCell>();
		if (cellsToAnimate != null)
		{
			for (int i = 0; i < cellsToAnimate.Count; i++)
			{
				// Tutorial match cells are stored as ids, converted here to grid cells.
				int rIndex = getRowIndexById(Convert.ToInt32(cellsToAnimate[i]));
				int cIndex = getColumnIndexById(Convert.ToInt32(cellsToAnimate[i]));
				cellsToNotAnimate.Add(m_cells[rIndex, cIndex]);
			}

			for (int i = 0; i < m_GridRowCount; i++)
			{
				for (int j = 0; j < m_GridColumnCount; j++)
				{
					// Open portal cells outside the tutorial's match set are dimmed and moved to
					// sorting order 5. Every other cell, including the match cells, bounces.
					if (m_portalCells[i, j].PORTAL_TYPE == PortalTypes.eOpen && !cellsToNotAnimate.Contains(m_cells[i, j]))
					{
						m_cells[i, j].playCellAnimation(CellAnimations.eInActive, true, 1);
						m_cells[i, j].changeSortingOrder(5);
					}
					else
					{
						m_cells[i, j].playCellAnimation(CellAnimations.eBounce, true, 1);
					}
				}
			}
		}
	}
	public void resrPortalForTutorial()
	{
		for (int i = 0; i < m_GridRowCount; i++)
		{
			for (int j = 0; j < m_GridColumnCount; j++)
			{
				// Every cell returns to idle and sorting order 14, and the overlay order is set
				// back for normal play.
				m_cells[i, j].playCellAnimation(CellAnimations.eIdle, true, 1);
				m_cells[i, j].changeSortingOrder(14);

			}
		}
		AlterBlackOverlyOrderForTutorial(false);

	}

	public void animateTrackForTutorial()
	{
		for (int i = 0; i < m_GridRowCount; i++)
		{
			for (int j = 0; j < m_GridColumnCount; j++)
			{
				// A layout value of zero or less means the cell has no track piece, so it is
				// dimmed to order 5 while track cells bounce.
				if (mTrackLayout[getIdByIndex(i, j)] <= 0)
				{
					m_cells[i, j].playCellAnimation(CellAnimations.eInActive, true, 1);
					m_cells[i, j].changeSortingOrder(5);
				}
				else
				{
					m_cells[i, j].playCellAnimation(CellAnimations.eBounce, true, 1);
				}
			}
		}

		// The track sprites are set to sorting order 7 while cells are highlighted.
		mTrackManager.changeTrackSortingOrder(7);

	}

	public void resrTrackForTutorial()
	{
		for (int i = 0; i < m_GridRowCount; i++)
		{
			for (int j = 0; j < m_GridColumnCount; j++)
			{
				// Restores idle animation and order 14 on every cell and resets the overlay order.
				// The track sorting order is set to the same 7 used while highlighting.
				m_cells[i, j].playCellAnimation(CellAnimations.eIdle, true, 1);
				m_cells[i, j].changeSortingOrder(14);
			}
		}
		AlterBlackOverlyOrderForTutorial(false);
		mTrackManager.changeTrackSortingOrder(7);
	}


}
