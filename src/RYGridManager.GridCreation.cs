/*
 * Sets up and runs the board of a tile-matching grid and turns pointer positions into cell picks.
 * StartGrid reads the level's row and column counts, resets per-level state, then calls the layout
 * builders in a fixed order, starting with createGridOrtho. createGridOrtho fills m_gridPositions
 * and sets m_baseWidth, m_baseHeight and the board bounds, which the pointer handlers, colour
 * helpers and portal, hidden-object and large-blocker layouts all read. The pointer handlers pass
 * the matching m_cells entry to pointerEnteredOn or pointerUpOn. Coroutines replay idle animations
 * on a timer, and the portal, fade and gradient helpers act on the finished board.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Remy;
using UnityEngine;

public partial class RYGridManager : MonoBehaviour
{
#region Private
#region Pointer Control
	/// <summary>
	/// Refreshes the board bounds and restarts the table-cloth and hint timers on every call. A
	/// cell is picked only when the grid is idle, not paused, done falling and the point is inside
	/// the bounds.
	/// </summary>
	public void onUserPointerEnter(Vector3 p)
	{
		updateGridPosition();
		mTableClothRemaingTime = TABLE_CLOTH_TIME;
		
		m_hintRemainingTime = HINT_TIME;
		m_hintShowing = false;
		mIsTableClothAnimating = false;

		if (!m_isGridBusy && !m_isCellsFalling && GRID_PLAY_STATE != GridGamePlayState.ePause && postCellFallComplete)
		{
			if (p.x >= m_gridBaseLeftMostPos && p.x <= m_gridBaseRightMostPos && p.y <= m_gridBaseTopMostPos && p.y >= m_gridBaseBottomMostPos)
			{
				// When the board is width-limited, every tile is scanned and the first whose
				// centred box, 70% of a tile in each axis, contains the point wins. Setting i to
				// the row count together with break leaves both loops.
				if (mIsIphoneX)
				{
					for (var i = 0; i < m_GridRowCount; i++)
					{
						for (var j = 0; j < m_GridColumnCount; j++)
						{
							var gridPosition = m_gridPositions[i, j].transform.position;
							if (gridPosition.x - ((.7f * m_baseWidth) / 2) <= p.x && gridPosition.x + ((.7f * m_baseWidth) / 2) >= p.x && gridPosition.y - ((.7f * m_baseHeight) / 2) <= p.y && gridPosition.y + ((.7f * m_baseHeight) / 2) >= p.y)
							{
								pointerEnteredOn(m_cells[i, j]);
								i = m_GridRowCount;
								break;
							}
						}
					}
				}
				else
				{
					// Otherwise the row and column come from the point's distance to
					// m_firstCellPosition on each axis. Example with m_baseWidth 1: a distance of
					// 1.2 gives CeilToInt(1.7) - 1 = 1, and any distance from 0 to 0.5 gives
					// column 0.
					Vector3 horzDist = new Vector3(p.x, 0, 0);
					Vector3 horzZero = new Vector3(m_firstCellPosition.x, 0, 0);
					float dist = Vector3.Distance(horzDist, horzZero);
					var colNo = Mathf.CeilToInt((dist + (m_baseWidth / 2)) / m_baseWidth) - 1;
					horzDist.y = p.y;
					horzDist.x = 0;
					horzZero.y = m_firstCellPosition.y;
					horzZero.x = 0;
					dist = Vector3.Distance(horzDist, horzZero);
					var rowNo = Mathf.CeilToInt((dist + (m_baseHeight / 2)) / m_baseHeight) - 1;

					// The computed indices may fall off the board, so they are range-checked
					// before m_gridPositions is indexed.
					if (rowNo < m_GridRowCount && rowNo > -1 && colNo < m_GridColumnCount && colNo > -1)
					{
						var tPos = (Vector2)m_gridPositions[rowNo, colNo].transform.position;
						var mulFactor = 0.7f;
						if (RYUtilities.IS_LOW_END)
						{
							mulFactor = 0.8f;
						}
					
						// The hit box is 0.5 * 1.5 = 0.75 of a tile wide and high. With
						// m_baseWidth 1, the point must lie within 0.375 of the tile centre on x.
						float max_width_cells = m_baseWidth * 1.5f;
						float max_height_cells = m_baseHeight * 1.5f;
						float h_width = (0.5f * max_width_cells) / 2;
						float h_height = (0.5f * max_height_cells) / 2;
						float left = tPos.x - h_width;
						float right = tPos.x + h_width;
						float top = tPos.y + h_height;
						float bottom = tPos.y - h_height;

						if (p.x >= left && p.x <= right && p.y <= top && p.y >= bottom)
						{
							pointerEnteredOn(m_cells[rowNo, colNo]);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Mirrors onUserPointerEnter but does not refresh the bounds first, so it uses the bounds from
	/// the last enter or from createGridOrtho. When the grid is idle, pointerUpOn is always called,
	/// with null whenever no cell matches, and the connection lines are reset afterwards.
	/// </summary>
	public void onUserPointerUp(Vector3 p)
	{
		mTableClothRemaingTime = TABLE_CLOTH_TIME;
		
		m_hintRemainingTime = HINT_TIME;
		m_hintShowing = false;
		mIsTableClothAnimating = false;

		if (!m_isGridBusy && !m_isCellsFalling && GRID_PLAY_STATE != GridGamePlayState.ePause && postCellFallComplete)
		{
			if (p.x >= m_gridBaseLeftMostPos && p.x <= m_gridBaseRightMostPos && p.y <= m_gridBaseTopMostPos && p.y >= m_gridBaseBottomMostPos)
			{
				if (mIsIphoneX)
				{
					var isCellFoundForTouch = false;
					for (var i = 0; i < m_GridRowCount; i++)
					{
						for (var j = 0; j < m_GridColumnCount; j++)
						{
							var gridPosition = m_gridPositions[i, j].transform.position;
							if (gridPosition.x - ((.7f * m_baseWidth) / 2) <= p.x && gridPosition.x + ((.7f * m_baseWidth) / 2) >= p.x && gridPosition.y - ((.7f * m_baseHeight) / 2) <= p.y && gridPosition.y + ((.7f * m_baseHeight) / 2) >= p.y)
							{
								pointerUpOn(m_cells[i, j]);
								i = m_GridRowCount;
								isCellFoundForTouch = true;
								break;
							}
						}
					}
					if (!isCellFoundForTouch)
					{
						pointerUpOn(null);
					}
				}
				else
				{
					Vector3 horzDist = new Vector3(p.x, 0, 0);
					Vector3 horzZero = new Vector3(m_firstCellPosition.x, 0, 0);
					float dist = Vector3.Distance(horzDist, horzZero);
					var colNo = Mathf.CeilToInt((dist + (m_baseWidth / 2)) / m_baseWidth) - 1;
					horzDist.y = p.y;
					horzDist.x = 0;
					horzZero.y = m_firstCellPosition.y;
					horzZero.x = 0;
					dist = Vector3.Distance(horzDist, horzZero);
					var rowNo = Mathf.CeilToInt((dist + (m_baseHeight / 2)) / m_baseHeight) - 1;
					if (rowNo < m_GridRowCount && rowNo > -1 && colNo < m_GridColumnCount && colNo > -1)
					{
						var tPos = (Vector2)m_gridPositions[rowNo, colNo].transform.position;
						// The release box is 0.7 * 1.5 = 1.05 tiles wide, larger than the 0.75 box
						// used on enter, so a release can land slightly past the tile edge and
						// still count.
						float max_width_cells = m_baseWidth * 1.5f;
						float max_height_cells = m_baseHeight * 1.5f;
						float h_width = (0.7f * max_width_cells) / 2;
						float h_height = (0.7f * max_height_cells) / 2;
						float left = tPos.x - h_width;
						float right = tPos.x + h_width;
						float top = tPos.y + h_height;
						float bottom = tPos.y - h_height;
						if (p.x >= left && p.x <= right && p.y <= top && p.y >= bottom)
						{
							pointerUpOn(m_cells[rowNo, colNo]);
						}
						else
						{
							pointerUpOn(null);
						}
					}
					else
					{
						pointerUpOn(null);
					}
				}
			}
			else
			{
				pointerUpOn(null);
			}
		
			ResetConnectedLines();
			ResetConnectedLinesForMushroom();

		}
		else
		{
			// While the grid is busy or paused, a release only sets the health point alpha to 0,
			// and only if a grid exists.
			if (m_currentGrid != null)
			{
				GameSceneManager.SharedInstance().mEnvtSystem.setHealthPointAlpha(0);
			}
		}
	}

	/// <summary>
	/// Measures the point from the top-right corner of tile [0,0] in units of that tile's scale.
	/// The int cast truncates toward zero, so offsets between -1 and 1 both become 0. It returns
	/// (-1,-1) unless both indices are 0 to 6, whatever the grid size. Otherwise x holds the
	/// vertical index and y the horizontal one.
	/// </summary>
	private Vector2 fallsInRange2(Vector3 p)
	{
		Vector2 retValue = new Vector2(-1, -1);

		var x = (int)((p.x - (m_gridPositions[0, 0].transform.position.x + (m_gridPositions[0, 0].transform.localScale.x / 2))) / m_gridPositions[0, 0].transform.localScale.x);
		var y = (int)((p.y - (m_gridPositions[0, 0].transform.position.y + (m_gridPositions[0, 0].transform.localScale.y / 2))) / m_gridPositions[0, 0].transform.localScale.y);

		if (x < 7 && y < 7 && x > -1 && y > -1)
		{
			retValue.x = y;
			retValue.y = x;
		}

		return retValue;
	}

	/// <summary>
	/// Tests the point against tile [i,j]'s scaled box. The width is widened by 10% of the height
	/// scale and the height is left exact. Example at scale (1,1): half-width 0.55, half-height
	/// 0.5.
	/// </summary>
	private bool fallsInTheRange(int i, int j, Vector3 p)
	{
		var tPos = m_gridPositions[i, j].transform.position;
		float left = tPos.x - ((m_gridPositions[i, j].transform.localScale.x + m_gridPositions[i, j].transform.localScale.y * 0.1f) / 2);
		float right = tPos.x + ((m_gridPositions[i, j].transform.localScale.x + m_gridPositions[i, j].transform.localScale.y * 0.1f) / 2);
		if (p.x >= left && p.x <= right)
		{
			float bottom = tPos.y - m_gridPositions[i, j].transform.localScale.y / 2;
			float top = tPos.y + m_gridPositions[i, j].transform.localScale.y / 2;
			if (p.y >= bottom && p.y <= top)
			{
				return true;
			}
			return false;
		}
		else
		{
			return false;
		}
	}

#endregion
#region GridBaseCreating
	/// <summary>
	/// Takes the theme's alternate base colour and gives it an alpha that grows with the tile's
	/// distance from the centre tile [rows/2, columns/2]. Purple uses 76 to 128 out of 255, and
	/// every other theme uses 128 to 255.
	/// </summary>
	private Color getBaseColor(int i, int j, GridColor gridColor)
	{
		var baseColor = RYCellDisplayManager.SharedInstance().getAlternateBaseColorByTheme(gridColor);

		float minAlpha = 128f;
		float maxAlpha = 255f;
		switch (gridColor)
		{
			case GridColor.eNormalBlue:
				{
					minAlpha = 128f;
					maxAlpha = 255f;
					break;
				}
			case GridColor.eNormalPurple:
				{
					minAlpha = 76f;
					maxAlpha = 128f;
					break;
				}
			case GridColor.eDesertLandBrown:
				{
					minAlpha = 128f;
					maxAlpha = 255f;
					break;
				}
			case GridColor.eHalloweenOrange:
				{
					minAlpha = 128f;
					maxAlpha = 255f;
					break;
				}
		}
	
		var centerPos = (Vector2)m_gridPositions[(m_GridRowCount / 2), (m_GridColumnCount / 2)].transform.position;
		// Each call rescans the whole grid to find the largest centre distance and the distance of
		// tile (i,j).
		var maxDist = Single.MinValue;
		var foundDist = 0f;
		for (var r = 0; r < m_GridRowCount; r++)
		{
			for (var c = 0; c < m_GridColumnCount; c++)
			{
				var pos = (Vector2)m_gridPositions[r, c].transform.position;
				var dist = Vector2.Distance(pos, centerPos);
				if (i == r && j == c)
				{
					foundDist = dist;
				}
				if (dist > maxDist)
				{
					maxDist = dist;
				}
			}
		}
	
		// Example for blue: a tile halfway to the farthest one gets Lerp(0.502, 1, 0.5) ≈ 0.75.
		var origColor = Mathf.Lerp(minAlpha / 255f, maxAlpha / 255f, foundDist / maxDist);
		baseColor.a = origColor;
		return baseColor;
	}

	/// <summary>
	/// Paints every base tile with the theme's flat alternate colour, without the distance-based
	/// alpha that getBaseColor adds.
	/// </summary>
	public void colorChange(GridColor c)
	{
		for (var r = 0; r < m_GridRowCount; r++)
		{
			for (var cc = 0; cc < m_GridColumnCount; cc++)
			{
				var baseColor = RYCellDisplayManager.SharedInstance().getAlternateBaseColorByTheme(c);
				m_gridPositions[r, cc].GetComponent<SpriteRenderer>().color = baseColor;
			}
		}
	}

	/// <summary>
	/// The level's theme colour is applied through getBaseColor, then alpha is forced to 1. Only
	/// the RGB of the theme colour stays, and the distance-based alpha is discarded.
	/// </summary>
	void updateBaseColor()
	{
		var c = RYGridConfigManger.Instance().getGridColorForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
	
		for (var r = 0; r < m_GridRowCount; r++)
		{
			for (var cc = 0; cc < m_GridColumnCount; cc++)
			{ 
				m_gridPositions[r, cc].GetComponent<SpriteRenderer>().color = getBaseColor(r, cc, c);
				var origColor = m_gridPositions[r, cc].GetComponent<SpriteRenderer>().color;
				origColor.a = 1;
				m_gridPositions[r, cc].GetComponent<SpriteRenderer>().color = origColor;
			}
		}
	}

	/// <summary>
	/// Row 0 is the top row and the last column is the right-most, as laid out by createGridOrtho.
	/// Each edge is a corner tile's centre plus or minus half a base tile.
	/// </summary>
	public void updateGridPosition()
	{
		m_gridBaseLeftMostPos = m_gridPositions[0, 0].transform.position.x - (m_baseWidth / 2);
		m_gridBaseRightMostPos = m_gridPositions[0, m_GridColumnCount - 1].transform.position.x + (m_baseWidth / 2);
		m_gridBaseTopMostPos = m_gridPositions[0, 0].transform.position.y + (m_baseHeight / 2);
		m_gridBaseBottomMostPos = m_gridPositions[m_GridRowCount - 1, m_GridColumnCount - 1].transform.position.y - (m_baseHeight / 2);
	}

	/// <summary>
	/// Fits the board into the orthographic camera view. Tile height is limited to 48% of the view
	/// height per row, and tile width to the view width per column divided by the width ratio. The
	/// smaller limit wins.
	/// </summary>
	void createGridOrtho()
	{
		float ratForTileWidth = 1.1098901f;

		var hh = 2 * Camera.main.orthographicSize;
		var ww = hh * Camera.main.aspect;
		var hd = (hh * 0.48f) / m_GridRowCount;
		var wd = ww / (m_GridColumnCount * ratForTileWidth);
	
		var m_newWidth = 0f;
		// Example: ortho size 5, aspect 0.5, 9x9 grid: hd = 10*0.48/9 ≈ 0.533 and wd =
		// 5/(9*1.1099) ≈ 0.501, so wd wins. mIsIphoneX is only ever set to true here, which
		// switches the pointer handlers to the tile scan.
		if (hd > wd)
		{
			m_newWidth = wd;
			mIsIphoneX = true;
		}
		else
		{
			m_newWidth = hd;
		}
		m_baseWidth = m_newWidth * ratForTileWidth;
		m_baseHeight = m_newWidth;
		// horzZero is the centre column index, 3 for 7 columns and 3.5 for 8. Starting at
		// -horzZero steps centres the columns on x = 0.
		var horzZero = m_GridColumnCount % 2 == 1 ? m_GridColumnCount / 2 : ((m_GridColumnCount - 1) / 2f);
		var vertZero = m_GridRowCount % 2 == 1 ? m_GridRowCount / 2 : ((m_GridRowCount - 1) / 2f);
	
		// The column step newWidth * (1 + ratio/10) equals m_baseWidth. Row 0 sits at y =
		// -newWidth/2 and each later row is one newWidth lower.
		var leafWidth = -(horzZero * ((m_newWidth) + (m_newWidth * (ratForTileWidth / 10))));
		var leafHeight = -(m_newWidth / 2);
	
		bool toSetVisible = true;
		for (int r = 0; r < m_GridRowCount; r++)
		{
		
			// Visibility alternates along each row and starts as active on even rows. Only tiles
			// where row + column is even are active, which makes a checkerboard.
			if (r % 2 == 0)
			{
				toSetVisible = true;
			}
			else
			{
				toSetVisible = false;
			}

			for (int c = 0; c < m_GridColumnCount; c++)
			{
			
				var pos = new Vector3(leafWidth + ((m_newWidth) + (m_newWidth * (ratForTileWidth / 10))) * c, leafHeight - (m_newWidth * 1) * r);
				var baseUnit = Instantiate(m_GridBaseUnitOrth, pos, m_GridBaseUnitOrth.transform.rotation);
				baseUnit.transform.localScale = new Vector3((m_newWidth) * ratForTileWidth, (m_newWidth) * ratForTileWidth, 1.0f);
				baseUnit.GetComponent<SpriteRenderer>().color = Color.white;
			
				m_gridPositions[r, c] = baseUnit;
			
				baseUnit.SetActive(toSetVisible);
				toSetVisible = !toSetVisible;
				baseUnit.transform.SetParent(mBaseHolder.transform);

			}
		}
	
		
		// Same bound calculation as updateGridPosition, done once the tiles exist.
		m_gridBaseLeftMostPos = m_gridPositions[0, 0].transform.position.x - (m_baseWidth / 2);
		m_gridBaseRightMostPos = m_gridPositions[0, m_GridColumnCount - 1].transform.position.x + (m_baseWidth / 2);
		m_gridBaseTopMostPos = m_gridPositions[0, 0].transform.position.y + (m_baseHeight / 2);
		m_gridBaseBottomMostPos = m_gridPositions[m_GridRowCount - 1, m_GridColumnCount - 1].transform.position.y - (m_baseHeight / 2);
	
		var tt = hh * 0.64f - hh / 2;
		Vector3 newPos = new Vector3 (-ww / 2, tt);
	}

	/// <summary>
	/// A missing top background is simply skipped.
	/// </summary>
	public void setTopGridBackgroundVisibility(bool value)
	{
		if (m_TopGridBackground != null)
		{
			m_TopGridBackground.SetActive(value);
		}
	}

	/// <summary>
	/// Only tiles that are already active can be switched off, for invalid cells. The inactive
	/// squares of the checkerboard stay inactive. It needs m_cells filled, so it runs after cell
	/// creation in StartGrid.
	/// </summary>
	void setGridBaseVisibility()
	{
		for (var i = 0; i < m_GridRowCount; i++)
		{
			for (var j = 0; j < m_GridColumnCount; j++)
			{
				if (m_gridPositions [i, j].activeSelf) {
					m_gridPositions [i, j].SetActive (m_cells [i, j].CELL_TYPE != CellTypes.eInvalid);
				}
			}
		}
	}
#endregion
#region Coroutines
	/// <summary>
	/// Runs until stopped. Every 7 seconds, each item cell that is not animating starts its own
	/// random idle animation.
	/// </summary>
	private System.Collections.IEnumerator itemRandomIdleAnimationPlay()
	{
		WaitForSeconds delayTime = new WaitForSeconds(7f);
		while (true)
		{
			yield return delayTime;
			for (var i = 0; i < m_GridRowCount; i++)
			{
				for (var j = 0; j < m_GridColumnCount; j++)
				{
					if (m_cells != null)
					{
						if (m_cells[i, j].CELL_TYPE == CellTypes.eItem && m_cells[i, j].getCurrentRunningAnimation() == AnimatingCells.NONE)
						{
							StartCoroutine(m_cells[i, j].randomAnimationForItems());
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Every 7 seconds, if the grid is not busy, picks one star cell currently playing "star_idle"
	/// at random. It plays that cell's push animation and pushes its neighbours. Random.Range with
	/// ints excludes the upper bound, so the index is always valid.
	/// </summary>
	private System.Collections.IEnumerator starPushAnimationPlay()
	{
		WaitForSeconds delayTime = new WaitForSeconds(7f);
		while (true)
		{
			yield return delayTime;
			List<RYCell> starCells = new List<RYCell>();
			if (m_cells != null && !m_isGridBusy)
			{
				for (var i = 0; i < m_GridRowCount; i++)
				{
					for (var j = 0; j < m_GridColumnCount; j++)
					{
						if (m_cells[i, j].CELL_TYPE == CellTypes.eStar && m_cells[i, j].CELL_INDEX == IngredientsType.eStar)
						{
							var cellAnim = m_cells[i, j].getCurrentRunningAnimationName();
							if (cellAnim == "star_idle")
							{
								starCells.Add(m_cells[i, j]);
							}
						}
					}
				}
				if (!m_isGridBusy && starCells.Count > 0)
				{
					RYCell tCell = starCells[UnityEngine.Random.Range(0, starCells.Count)];
					tCell.playPushAnimationForStar();
					StartCoroutine(pushStarAdjcentCells(tCell));
				}
			}
		}
	}

	/// <summary>
	/// Starts playNapkinAnimation and then waits 7 seconds. While a napkin animation is running, it
	/// checks again every frame.
	/// </summary>
	private System.Collections.IEnumerator playIntervalNapkinWaveAnimation()
	{
		WaitForSeconds delayTime = new WaitForSeconds(7f);
		while (true)
		{
			if (!m_napkinAnimating)
			{
				StartCoroutine(playNapkinAnimation());
				yield return delayTime;
			}
			else
			{
				yield return null;
			}
		}
	}

	private System.Collections.IEnumerator playIntervalSounds()
	{
		// The chatter interval is read from config once, when the coroutine starts.
		WaitForSeconds delayTime = new WaitForSeconds((float)RYConfigManager.SharedInstance().getIntervalTimeForRatChattering());
		if (m_cells != null)
		{
			while (true)
			{
				yield return delayTime;
				for (var i = 0; i < m_GridRowCount; i++)
				{
					for (var j = 0; j < m_GridColumnCount; j++)
					{
						if (m_cells[i, j].CELL_TYPE == CellTypes.eBreakableBlocker)
						{
							if (m_cells[i, j].getCurrentRunningAnimation() == AnimatingCells.NONE)
							{
								break;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Plays the mouse idle sound only when the remaining time has run out, then restarts that time
	/// from the config interval. StartGrid sets it to 0, so the first call after a start plays.
	/// </summary>
	public void ratChatteringSoundSFX()
	{
		if (mRatChatteringTimeRemaining <= 0)
		{
			RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_mouse_idle, false, 0f, 1f, 1f);
			mRatChatteringTimeRemaining = (float)RYConfigManager.SharedInstance().getIntervalTimeForRatChattering();
		}
	}
#endregion
#endregion
	/// <summary>
	/// True once the grid has started. StartGrid sets it directly only when the board is not
	/// animated in.
	/// </summary>
	public bool GRID_PLAY_STARTED
	{
		get
		{
			return m_gridStarted;
		}
	}
#region GridManager Things
	void gridShadow()
	{
	}

#region HiddenObjects

	/// <summary>
	/// Uses the same origin and column step as the base tiles, derived from m_baseHeight, so the
	/// hidden-object covers line up with the cells.
	/// </summary>
	void createHiddenObjectLayout()
	{
		float horzZero = m_GridColumnCount % 2 == 1 ? m_GridColumnCount / 2 : ((m_GridColumnCount - 1) / 2f);
		var leafWidth = -(horzZero * ((m_baseHeight + (m_baseHeight * 0.11098901f))));
		var leafHeight = -(m_baseHeight / 2);

		RYHiddenObjectDetail[,] hiddenCoverRows = RYGridConfigManger.Instance().getHiddenObjectForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
	
		mHiddenObjectManager.createHiddenObjectIceCoverLayout(m_cells, hiddenCoverRows, m_GridRowCount, m_GridColumnCount, leafWidth, leafHeight, m_baseHeight);
	}
#endregion

#region LargeBlockers
	/// <summary>
	/// After the manager builds the large blockers, each cell covered by one is linked to it. The
	/// cell is added to the blocker's bottom cells when the blocker is found by UNIQUE_ID, and is
	/// turned into an empty eLargeBlockerBottom cell. The association is stored even when the
	/// lookup returns null.
	/// </summary>
	void createLargeBlockersLayout()
	{
		float horzZero = m_GridColumnCount % 2 == 1 ? m_GridColumnCount / 2 : ((m_GridColumnCount - 1) / 2f);
		var leafWidth = -(horzZero * ((m_baseHeight + (m_baseHeight * 0.11098901f))));
		var leafHeight = -(m_baseHeight / 2);
	
		RYLargeBlockerDetails[,] largeBlockerDetails = RYGridConfigManger.Instance().getLargeBlockerLayoutForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
		mLargeBlockerObjectManager.createLargeBlockerLayout(m_cells, largeBlockerDetails, m_GridRowCount, m_GridColumnCount, leafWidth, leafHeight, m_baseHeight);
	
		// Check and create large sized blocker objects.
		if (largeBlockerDetails != null)
		{
			for (var i = 0; i < m_GridRowCount; i++)
			{
				for (var j = 0; j < m_GridColumnCount; j++)
				{
					RYLargeBlockerDetails largeBlockerDetail = largeBlockerDetails[i, j];
					if (largeBlockerDetail != null && largeBlockerDetail.ID != Remy.LargeBlockers.eNone)
					{
						RYLargeBlocker largeObject = mLargeBlockerObjectManager.getLargeBlockerObjectOfID(largeBlockerDetail.UNIQUE_ID);
						if (largeObject != null)
						{
							largeObject.addToBottomCells(m_cells[i, j]);
						}
						m_cells[i, j].changeCellTypeTo(Remy.IngredientsType.eNone, Remy.IngredientBlockers.eLargeBlockerBottom, 1);
						m_cells[i, j].setAssociatedLargeBlocker(largeObject);
					}
				}
			}
		}
	}
#endregion
	
	/// <summary>
	/// Resets per-level state and builds the board. The order matters: counts come before
	/// intializeGrid and createGridOrtho, tiles before cells, and cells and layouts before
	/// setGridBaseVisibility and updateBaseColor.
	/// </summary>
	public void StartGrid(bool animate)
	{
		mTableClothRemaingTime = TABLE_CLOTH_TIME;
		mCellSpawnAnimationCompleted = false;
		m_hintRemainingTime = HINT_TIME;
		RYGridConfigManger.Instance().ForceUpdateGridConfigData();

		mPooledMusroomConnections = new List<GameObject>();
		m_isCoroutineAlreadyStarted = false;
	
		mIsBasketCollectionExists = false;
	
		m_stopThrowingRewards = false;
		m_napkinAnimating = false;
		m_moveTrackCounter = RYGridConfigManger.Instance().getMoveTrackCounter();
		m_moveFungusCounter = RYGridConfigManger.Instance().getFungusCounter();
		mRatChatteringTimeRemaining = 0;
	
		m_firstCellPosition = new Vector3(0, 0, 0);
		m_canMoveCounterBlockers =false;
        m_canChangeCupcakeType = false;
		
		spawnFungusForNextMove = false;
		
		mInGameBoosterUsageDone = true;
		m_consecutiveMovesMadeWithoutFungusRemoval = 0;
		m_consecutiveMovesMadeAwayFromMussels = 0;
		
		StartCoroutine (playIntervalSounds());
		RYGamePlayer.SharedInstance().isInGridGamePlay = true;
		// Removing each handler before adding it keeps a repeated StartGrid from subscribing
		// twice.
		GameEventManager.Instance.EventForcedTutorialClicked -= hideTutorialPanel;
		GameEventManager.Instance.EventForcedTutorialClicked += hideTutorialPanel;
		RYGamePlayer.SharedInstance().startLevelTimer(true);
		m_CanMoveTrack = false;
		m_isGridBusy = true;
		m_intial_cells_state = null;
		m_SpawnOilOnBooster = 0;
		FirstMatch -= firstMatchDone;
		FirstMatch += firstMatchDone;
		m_GridRowCount = RYGridConfigManger.Instance().gridMaxRowCount(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
		m_GridColumnCount = RYGridConfigManger.Instance().gridMaxColumnCount(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
		intializeGrid();
		mGridGamePlayState = GridGamePlayState.ePlay;
		if (m_matchedCells != null)
		{
			m_matchedCells.Clear();
		}
		if (m_boosterSelectedCells != null)
		{
			m_boosterSelectedCells.Clear();
		}
		//Logic Seeding Things
		createGridOrtho();
	
		createCellsOrtho();
	
		createIntialGridLayOut();
	
		gridShadow();
	
		createCollectibleLayOut();
		createSpawnPointIndicator();
		createPortalCells();
		createHiddenObjectLayout();
		createLargeBlockersLayout();
		StartCoroutine (playNapkinAnimation());
		createSticks();
		setGridBaseVisibility();
		createTutorialShadow();
		createItemArrows();
		updateBaseColor();
	
		createCurrentTrackInfo();

		GameSceneManager.SharedInstance().mGridBaseManager.createBaseBorders(RYGridConfigManger.Instance().getGridColorForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL));
	
		if (animate)
		{
			// When animated, the resting local position is saved in mgridLocalPosForAnimation
			// before the grid is moved to y -1041.48. m_gridStarted stays false in this branch.
			var tempPos = m_currentGrid.transform.localPosition;
			mgridLocalPosForAnimation = tempPos;
			tempPos.y = -1041.48f;
			m_currentGrid.transform.localPosition = tempPos;
		}
		else
		{
			var tempPos = m_currentGrid.transform.localPosition;
			mgridLocalPosForAnimation = tempPos;
			m_gridStarted = true;
		}
	
		// Must run before the star check below, because it is what sets mStarExistForCurrentGrid.
		CacheCurrentGridDetails();
        StartCoroutine(itemRandomIdleAnimationPlay());
		if (mStarExistForCurrentGrid)
        {
            StartCoroutine("starPushAnimationPlay");
        }
	}

	/// <summary>
	/// Scans every cell once. It flags collectibles from a non-zero collectible ID or a blueberry
	/// blocker, and rebuilds the mussel cell list. The star flag is only ever set to true here,
	/// never cleared.
	/// </summary>
	private void CacheCurrentGridDetails()
	{
		mCollectibleExistForCurrentGrid = false;
		// updating the mussels cells in the grid
		m_MusselsCells.Clear ();
		for (int r = 0; r < m_GridRowCount; r++) {
			for (int c = 0; c < m_GridColumnCount; c++) {
				if (m_collectiblesLayout != null && m_collectiblesLayout[r, c] != null && m_collectiblesLayout[r, c].COLLECTIBLE_ID != 0) {
					mCollectibleExistForCurrentGrid = true;
				}
				var tempBlocker = m_cells[r, c].CELL_BLOCKER;
				IngredientsType tempIngredient = m_cells[r, c].CELL_INDEX;
				if (tempBlocker == IngredientBlockers.eBlueberry) {
					mCollectibleExistForCurrentGrid = true;
				}
                if (tempIngredient == IngredientsType.eStar) {
                    mStarExistForCurrentGrid = true;
                }
				if (m_cells[r, c].CELL_BLOCKER == IngredientBlockers.eMussels) {
					m_MusselsCells.Add(m_cells[r, c]);
				}
			}
		}
	}

	/// <summary>
	/// Builds a portal object on every grid position when the config reports portals, then sets
	/// type and ID from the level layout. Invalid cells, or cells without details, get eNone and ID
	/// 0. If the layout is null, the portals are created but not configured.
	/// </summary>
	void createPortalCells()
	{
		m_portalCells = null;
		if (RYGridConfigManger.Instance().IsPortalCellsAvailable())
		{
			GameObject portalCellsHolder = new GameObject("PortalCellsHolder");
			portalCellsHolder.transform.SetParent(m_currentGrid.transform);
			// The asset scale is the distance between rows 0 and 1, which is one row step. This
			// needs at least two rows.
			float currentScale = Vector3.Distance(m_gridPositions[0, 0].transform.position, m_gridPositions[1, 0].transform.position);
			m_portalCells = new RYPortal[m_GridRowCount, m_GridColumnCount];
		
			float horzZero = m_GridColumnCount % 2 == 1 ? m_GridColumnCount / 2 : ((m_GridColumnCount - 1) / 2f);
			var leafWidth = -(horzZero * ((m_baseHeight + (m_baseHeight * 0.11098901f))));
			var leafHeight = -(m_baseHeight / 2);
			
			for (var i = 0; i < m_GridRowCount; i++)
			{
				for (var j = 0; j < m_GridColumnCount; j++)
				{
					var pos = new Vector3(leafWidth + ((m_baseHeight + (m_baseHeight * 0.11098901f)) * j), leafHeight - (m_baseHeight * 1) * i);
					GameObject tempPortal = (GameObject)Instantiate(p_portal, pos, p_portal.transform.rotation);
					tempPortal.transform.localScale = new Vector3((m_baseHeight * 1.1098901f)/1.5f, (m_baseHeight * 1.1098901f)/1.5f, 1.0f);
					m_portalCells[i, j] = tempPortal.GetComponent<RYPortal>();
					tempPortal.transform.SetParent(portalCellsHolder.transform);
				}
			}

			var levelCellLayout = RYGridConfigManger.Instance().getIntialCellLayoutForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
			if (levelCellLayout != null)
			{
				for (var i = (m_GridRowCount - 1); i >= 0; i--)
				{
					for (var j = (m_GridColumnCount - 1); j >= 0; j--)
					{
						CellPortalType portalCellType = CellPortalType.eNone;
						int portalCellID = 0;
						if (m_cells[i, j].CELL_TYPE != CellTypes.eInvalid)
						{
							RYCellDetails cellDetail = levelCellLayout[i, j];
							if (cellDetail != null)
							{
								portalCellType = cellDetail.PORTAL_TYPE;
								portalCellID = cellDetail.PORTAL_ID;
							}
						}
						m_portalCells[i, j].setCellPortal(portalCellType, portalCellID);
						m_portalCells[i, j].intializeAsset(currentScale);
						m_portalCells [i, j].setCoOrdinates (i, j);
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns the first entry portal with the given ID in row-major order, or null when there are
	/// no portals or none match. The inner break stops the row and the null check stops the outer
	/// loop.
	/// </summary>
	public RYPortal getEntryCellByExitPortalId(int inPortalId)
	{
		RYPortal cell = null;
		if (m_portalCells != null)
		{
			for (var i = 0; i < m_GridRowCount; i++)
			{
				for (var j = 0; j < m_GridColumnCount; j++)
				{
					if (m_portalCells[i, j].PORTAL_ID == inPortalId && m_portalCells[i,j].PORTAL_TYPE == CellPortalType.eEntry)
					{
						cell = m_portalCells[i, j];
						break;
					}
				}
				if (cell != null)
				{
					break;
				}
			}
		}
		return cell;
	}

	/// <summary>
	/// Same search as getEntryCellByExitPortalId, but it matches exit portals.
	/// </summary>
	public RYPortal getExitCellByEntryPortalId(int inPortalId)
	{
		RYPortal cell = null;
		if (m_portalCells != null)
		{
			for (var i = 0; i < m_GridRowCount; i++)
			{
				for (var j = 0; j < m_GridColumnCount; j++)
				{
					if (m_portalCells[i, j].PORTAL_ID == inPortalId && m_portalCells[i,j].PORTAL_TYPE == CellPortalType.eExit)
					{
						cell = m_portalCells[i, j];
						break;
					}
				}
				if (cell != null)
				{
					break;
				}
			}
		}
		return cell;
	}

	/// <summary>
	/// Fades every border renderer to fadeValue over inTime after delayTime, killing tweens on each
	/// renderer's transform first.
	/// </summary>
	public void SetFadeToBorders(float fadeValue, float inTime, float delayTime)
	{
		for(int i = 0; i < m_TotalBorderRenderer.Length; i++)
		{
			DOTween.Kill(m_TotalBorderRenderer[i].transform);
			m_TotalBorderRenderer[i].DOFade (fadeValue, inTime).SetDelay(delayTime);
		}
	}

	/// <summary>
	/// With inTime 0, value is ignored and both sprites are set at once to GradientSprite's colour
	/// with alpha 0. Otherwise both sprites tween to value after tweens on GradientSprite are
	/// killed.
	/// </summary>
	public void ChangeGradientAlpha(float value, float inTime)
	{
		if (inTime == 0)
		{
			DOTween.Kill(GradientSprite);
			Color gradientColor = GradientSprite.color;
			gradientColor.a = 0;
			GradientSprite.color = gradientColor;
			GradientSpriteChild.color = gradientColor;
		}
		else
		{
			DOTween.Kill(GradientSprite);
			GradientSprite.DOFade(value, inTime);
			GradientSpriteChild.DOFade(value, inTime);
		}
	}

	/// <summary>
	/// A missing top gradient is simply skipped.
	/// </summary>
	public void setTopGradientVisiblity(bool value)
	{
		if(mNewTopGradient != null)
		{
			mNewTopGradient.gameObject.SetActive(value);
		}
	}
#endregion
}
