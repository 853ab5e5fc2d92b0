/*
 * Builds the grid's cells and stick barriers and turns finger input into chains, which are chopped
 * as matches, undone, or replaced by a chosen booster's action. While a chain is drawn,
 * m_matchedCells and m_boosterSelectedCells hold its cells and the cells its head's boosters would
 * blast. Per-ingredient counts of both lists feed the match queries and the chefs' meter previews.
 * Once the board settles, postCellFallActions starts a sequence of blocker steps that pass control
 * from one to the next through callbacks. Helpers at the end look for matches, shuffle placements
 * and hints, pick seed and spawn cells, and play collectible ripples.
 */
using System.Collections.Generic;
using Remy;
using UnityEngine;

public partial class RYGridManager : MonoBehaviour
{
	#region Set up
	/// <summary>
	/// The grid's own helpers, where the scene leaves them unassigned, live on children of the grid.
	/// </summary>
	private void Awake()
	{
		if (m_piecesMechanism == null)
			m_piecesMechanism = createHelper<RYPiecesMechanism>("PiecesMechanism");
		if (mTrackManager == null)
			mTrackManager = createHelper<RYGridTrackManager>("TrackManager");
		if (mBoosterSelectionManager == null)
			mBoosterSelectionManager = createHelper<RYBoosterSelectionManager>("BoosterSelectionManager");
		if (mHiddenObjectManager == null)
			mHiddenObjectManager = createHelper<RYGridHiddenObjectManager>("HiddenObjectManager");
		if (mLargeBlockerObjectManager == null)
			mLargeBlockerObjectManager = createHelper<RYGridLargeBlockerManager>("LargeBlockerManager");
		if (levelBalanceData == null)
			levelBalanceData = new LevelBalancingData();
	}

	/// <summary>
	/// The helper is a child kept at the grid's own origin, because local coordinates are kept
	/// rather than world ones.
	/// </summary>
	private T createHelper<T>(string inName) where T : Component
	{
		GameObject helper = new GameObject(inName);
		helper.transform.SetParent(transform, false);
		return helper.AddComponent<T>();
	}

	/// <summary>
	/// While this is true, pointerEnteredOn and pointerUpOn ignore the finger, and
	/// IsBoardConditonMet answers false.
	/// </summary>
	public bool GRID_BUSY
	{
		get { return m_isGridBusy; }
		set { m_isGridBusy = value; }
	}

	/// <summary>
	/// Needs m_gridPositions and m_cells already sized to m_GridRowCount by m_GridColumnCount. Each
	/// tile is placed on its grid position with sorting order 12, the same order
	/// resetSortingOrderForCells restores.
	/// </summary>
	void createCellsOrtho()
	{
		m_firstCellPosition = m_gridPositions[0, 0].transform.position;
		Vector3 cellScale = eachCellSize();
		for (int r = 0; r < m_GridRowCount; r++)
		{
			for (int c = 0; c < m_GridColumnCount; c++)
			{
				GameObject tile = Instantiate(m_cellUnit, m_gridPositions[r, c].transform.position, Quaternion.identity);
				tile.name = "Cell_" + r + "_" + c;
				tile.transform.SetParent(mCellHolder.transform, true);
				tile.transform.localScale = cellScale;
				RYCell cell = tile.GetComponent<RYCell>();
				if (cell == null)
					cell = tile.AddComponent<RYCell>();
				cell.setCoOrdinatesOfCell(r, c);
				cell.setCellGridPositionId(getIdByIndex(r, c));
				cell.changeSortingOrder(12);
				m_cells[r, c] = cell;
			}
		}
	}

	/// <summary>
	/// There are m_GridRowCount + 1 rows of horizontal sticks, because index i is the edge above
	/// row i. Index 0 is the top border and index m_GridRowCount is the bottom border. A layout
	/// value of 0 or less means no stick there, and a null or smaller layout leaves the remaining
	/// slots null.
	/// </summary>
	void createHorizontalSticks()
	{
		m_horizontalSticks = new RYStickUnit[m_GridRowCount + 1, m_GridColumnCount];
		int[,] layout = RYGridConfigManger.Instance().getTheHorizontalStickForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
		mHorizontalStickHolder = createStickHolder(mHorizontalStickHolder, "HorizontalSticks");
		for (int i = 0; layout != null && i <= m_GridRowCount && i < layout.GetLength(0); i++)
		{
			for (int j = 0; j < m_GridColumnCount && j < layout.GetLength(1); j++)
			{
				if (layout[i, j] <= 0)
					continue;
				// At a board edge there is no cell on one side, so a virtual cell one m_baseHeight
				// beyond the board stands in for it. For i = 0 the midpoint lies half a cell
				// height above row 0.
				Vector3 above = i > 0 ? m_gridPositions[i - 1, j].transform.position : m_gridPositions[0, j].transform.position + new Vector3(0f, m_baseHeight, 0f);
				Vector3 below = i < m_GridRowCount ? m_gridPositions[i, j].transform.position : m_gridPositions[m_GridRowCount - 1, j].transform.position - new Vector3(0f, m_baseHeight, 0f);
				// Each stick is a full cell wide and a fifth of a cell high, and the layout value
				// becomes its strength.
				m_horizontalSticks[i, j] = createStick(p_stick, (above + below) / 2f, new Vector3(m_baseWidth, m_baseHeight * 0.2f, 1f), layout[i, j], mHorizontalStickHolder);
			}
		}
	}

	/// <summary>
	/// This mirrors the horizontal sticks: there are m_GridColumnCount + 1 columns, and index j is
	/// the edge left of column j, with m_baseWidth standing in for the missing cell at the side
	/// borders.
	/// </summary>
	void createVerticalSticks()
	{
		m_verticalSticks = new RYStickUnit[m_GridRowCount, m_GridColumnCount + 1];
		int[,] layout = RYGridConfigManger.Instance().getTheVerticalStickForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
		mVerticalStickHolder = createStickHolder(mVerticalStickHolder, "VerticalSticks");
		for (int i = 0; layout != null && i < m_GridRowCount && i < layout.GetLength(0); i++)
		{
			for (int j = 0; j <= m_GridColumnCount && j < layout.GetLength(1); j++)
			{
				if (layout[i, j] <= 0)
					continue;
				Vector3 left = j > 0 ? m_gridPositions[i, j - 1].transform.position : m_gridPositions[i, 0].transform.position - new Vector3(m_baseWidth, 0f, 0f);
				Vector3 right = j < m_GridColumnCount ? m_gridPositions[i, j].transform.position : m_gridPositions[i, m_GridColumnCount - 1].transform.position + new Vector3(m_baseWidth, 0f, 0f);
				m_verticalSticks[i, j] = createStick(p_verstick, (left + right) / 2f, new Vector3(m_baseWidth * 0.2f, m_baseHeight, 1f), layout[i, j], mVerticalStickHolder);
			}
		}
	}

	/// <summary>
	/// An existing holder is reused, but it is re-parented under the current grid each time.
	/// </summary>
	private GameObject createStickHolder(GameObject inHolder, string inName)
	{
		if (inHolder == null)
		{
			inHolder = new GameObject(inName);
		}
		inHolder.transform.SetParent(m_currentGrid.transform, true);
		return inHolder;
	}

	private RYStickUnit createStick(GameObject inPrefab, Vector3 inPosition, Vector3 inScale, int inStrength, GameObject inHolder)
	{
		// A prefab keeps its own rotation; without one, a bare object receives an added
		// RYStickUnit below.
		GameObject stick = inPrefab != null ? Instantiate(inPrefab, inPosition, inPrefab.transform.rotation) : new GameObject("Stick");
		stick.transform.position = inPosition;
		stick.transform.localScale = inScale;
		stick.transform.SetParent(inHolder.transform, true);
		RYStickUnit unit = stick.GetComponent<RYStickUnit>();
		if (unit == null)
			unit = stick.AddComponent<RYStickUnit>();
		unit.initialize(inStrength);
		return unit;
	}

	/// <summary>
	/// Only sticks with strength left are counted, so broken sticks and empty slots add nothing,
	/// and a stick array that was never built is skipped.
	/// </summary>
	public int GetAllSticksInCurrentLevel()
	{
		int count = 0;
		RYStickUnit[][,] all = new RYStickUnit[][,] { m_horizontalSticks, m_verticalSticks };
		foreach (RYStickUnit[,] sticks in all)
		{
			if (sticks == null)
				continue;
			foreach (RYStickUnit stick in sticks)
			{
				if (stick != null && stick.STRENGTH > 0)
					count++;
			}
		}
		return count;
	}

	/// <summary>
	/// The rotation indices start again at 0, and points are listed in row-major order, which
	/// GetNextSpawnPointCell cycles through. Every m_cells entry must be non-null.
	/// </summary>
	void CacheSpawnPointsForBreadAndPopCorn()
	{
		mBreadSpawnPoints = new List<RYCell>();
		mPopCornSpawnPoints = new List<RYCell>();
		mCurrentBreadSpawnPointIndex = 0;
		mCurrentPopCornSpawnPointIndex = 0;
		for (int i = 0; i < m_GridRowCount; i++)
		{
			for (int j = 0; j < m_GridColumnCount; j++)
			{
				if (m_cells[i, j].SPAWN_TYPE == IngredientBlockers.eBread)
					mBreadSpawnPoints.Add(m_cells[i, j]);
				else if (m_cells[i, j].SPAWN_TYPE == IngredientBlockers.ePopCorn)
					mPopCornSpawnPoints.Add(m_cells[i, j]);
			}
		}
	}

	public void resetSortingOrderForCells()
	{
		for (int i = 0; m_cells != null && i < m_GridRowCount; i++)
		{
			for (int j = 0; j < m_GridColumnCount; j++)
			{
				if (m_cells[i, j] != null)
					m_cells[i, j].changeSortingOrder(12);
			}
		}
	}

	/// <summary>
	/// Stopping by name only reaches a coroutine that was started by that same name. Afterwards
	/// every cell goes back to sorting order 12.
	/// </summary>
	public void StopCoroutineForBlastBooster()
	{
		StopCoroutine("blastCellBoosterAllAtOnce");
		resetSortingOrderForCells();
	}
	#endregion

	#region Neighbours
	/// <summary>
	/// Looks at up to eight neighbours, diagonals included, and skips the centre cell, null results
	/// and invalid cells.
	/// </summary>
	public List<RYCell> getAdjacentCells(RYCell inCell)
	{
		List<RYCell> adjacent = new List<RYCell>();
		for (int dx = -1; dx <= 1; dx++)
		{
			for (int dy = -1; dy <= 1; dy++)
			{
				RYCell cell = (dx == 0 && dy == 0) ? null : getCellAtPosition(inCell.X + dx, inCell.Y + dy);
				if (cell != null && cell.CELL_TYPE != CellTypes.eInvalid)
					adjacent.Add(cell);
			}
		}
		return adjacent;
	}

	/// <summary>Where inCell lies seen from inFrom.</summary>
	public Positions getCellPosition(RYCell inCell, RYCell inFrom)
	{
		// X is the row, so a negative row step means the cell lies above. For inCell (2,5) seen
		// from (3,4), the steps are -1 and +1, which gives eTopRight. Only direction matters, not
		// distance, and the same cell falls through to eTop.
		int rowStep = System.Math.Sign(inCell.X - inFrom.X);
		int columnStep = System.Math.Sign(inCell.Y - inFrom.Y);
		if (rowStep < 0)
			return columnStep < 0 ? Positions.eTopLeft : (columnStep > 0 ? Positions.eTopRight : Positions.eTop);
		if (rowStep > 0)
			return columnStep < 0 ? Positions.eBottomLeft : (columnStep > 0 ? Positions.eBottomRight : Positions.eBottom);
		return columnStep < 0 ? Positions.eLeft : (columnStep > 0 ? Positions.eRight : Positions.eTop);
	}

	/// <summary>
	/// Diagonal neighbours count as adjacent, and a cell is never adjacent to itself.
	/// </summary>
	private bool areAdjcentCells(RYCell inFirst, RYCell inSecond)
	{
		return inFirst != inSecond && System.Math.Abs(inFirst.X - inSecond.X) <= 1 && System.Math.Abs(inFirst.Y - inSecond.Y) <= 1;
	}
	#endregion

	#region Drag and match
	/// <summary>
	/// The finger moved onto a cell: while a chain is being drawn, the chain grows or steps back (matchMakingMode).
	/// </summary>
	public void pointerEnteredOn(RYCell inCell)
	{
		if (inCell == null || m_isGridBusy || mGridGamePlayState != GridGamePlayState.ePlay)
			return;
		if (!m_introCompleted || RYGamePlayer.SharedInstance().LEVEL_COMPLETE_SHOWN)
			return;
		if (RYGamePlayer.SharedInstance().CurrentSelectedBoosterType != InGameUIDisplay.eNone)
			return;
		// Only a chain that already holds a cell can grow, and moving over its current last cell
		// does nothing.
		if (m_matchedCells != null && m_matchedCells.Count > 0 && inCell != m_matchedCells[m_matchedCells.Count - 1])
		{
			matchMakingMode(inCell);
		}
	}

	/// <summary>
	/// The finger left the board: a chain of at least m_validMatchLength is chopped (matchSuccessful) and costs a move; a
	/// shorter chain is undone and costs nothing. With an in-game booster chosen, the release applies it to the cell.
	/// </summary>
	public void pointerUpOn(RYCell inCell)
	{
		if (m_isGridBusy)
			return;
		InGameUIDisplay booster = RYGamePlayer.SharedInstance().CurrentSelectedBoosterType;
		// The swapper takes priority over everything else: any drawn chain is dropped quietly and
		// a ring is made if none is showing. The grid then stays in eSwapperSelected, so the next
		// release also goes to swapperMode.
		if (mGridGamePlayState == GridGamePlayState.eSwapperSelected || (mGridGamePlayState == GridGamePlayState.ePlay && booster == InGameUIDisplay.eSwapper))
		{
			cancelMatch(false);
			if (m_currentSwapperRing == null || !m_currentSwapperRing.gameObject.activeSelf)
				createSwaperRing();
			mGridGamePlayState = GridGamePlayState.eSwapperSelected;
			StartCoroutine(swapperMode(inCell));
			return;
		}
		if (mGridGamePlayState == GridGamePlayState.ePopperSelected)
		{
			cancelMatch(false);
			if (inCell != null)
				StartCoroutine(pickerMode(inCell));
			return;
		}
		// Any other non-play state, such as an animation in progress, swallows the release.
		if (mGridGamePlayState != GridGamePlayState.ePlay)
			return;

		if (booster != InGameUIDisplay.eNone)
		{
			// The booster's target is the released cell, or else the chain's first cell. The chain
			// is dropped before the intro and level-complete checks, so it is cleared even when
			// the booster is not applied.
			RYCell target = inCell != null ? inCell : (m_matchedCells != null && m_matchedCells.Count > 0 ? m_matchedCells[0] : null);
			cancelMatch(false);
			if (target == null || !m_introCompleted || RYGamePlayer.SharedInstance().LEVEL_COMPLETE_SHOWN)
				return;
			// Only the picker, colour bomb and magic wand act here; any other selected booster
			// does nothing on release.
			switch (booster)
			{
				case InGameUIDisplay.ePicker: StartCoroutine(pickerMode(target)); break;
				case InGameUIDisplay.eColorBomb: StartCoroutine(colorBombMode(target)); break;
				case InGameUIDisplay.eMagicWand: StartCoroutine(MagicWandAction(target)); break;
			}
			return;
		}

		if (m_matchedCells == null || m_matchedCells.Count == 0)
			return;
		bool validMatch = isValidMatch(m_matchedCells);
		// The scene manager learns whether the chain was valid before the chain is either chopped
		// or undone.
		GameSceneManager.SharedInstance().OnUserPointerUp(validMatch);
		if (validMatch)
		{
			matchSuccessful();
		}
		else
		{
			cancelMatch(true);
		}
	}

	/// <summary>At least m_validMatchLength cells, each touching the one before, all of the chain's ingredient.</summary>
	private bool isValidMatch(List<RYCell> inChain)
	{
		// A chain is never valid once no moves remain. For example, with a valid length of 3, the
		// chain tomato, rainbow, tomato is valid, but tomato, onion, tomato is not.
		if (inChain.Count < m_validMatchLength || RYGamePlayer.SharedInstance().REMAINING_MOVES <= 0)
			return false;
		IngredientsType chainType = IngredientsType.eNone;
		for (int i = 0; i < inChain.Count; i++)
		{
			if (i > 0 && (!areAdjcentCells(inChain[i], inChain[i - 1]) || isSticksBlockingMatch(inChain[i], inChain[i - 1])))
				return false;
			IngredientsType type = inChain[i].CELL_INDEX;
			// Rainbows, basket cells and candy ingredients never fix the chain's ingredient, so a
			// chain made only of these passes.
			bool wildcard = type == IngredientsType.eRainbow || inChain[i].CELL_TYPE == CellTypes.eBasket || RYGamePlayer.SharedInstance().IsCandyTypeIngredient(type);
			if (wildcard)
				continue;
			if (chainType == IngredientsType.eNone)
				chainType = type;
			else if (type != chainType)
				return false;
		}
		return true;
	}

	/// <summary>Drops the chain being drawn and puts the board back as it was before the finger went down.</summary>
	private void cancelMatch(bool inShowTutorialAgain)
	{
		// This is read before the lists are cleared, so cell states are restored only when a chain
		// was actually drawn; booster marks are reset either way.
		bool hadChain = m_matchedCells != null && m_matchedCells.Count > 0;
		resetBoosterSelectedCells();
		if (m_boosterSelectedCells != null)
			m_boosterSelectedCells.Clear();
		if (m_matchedCells != null)
			m_matchedCells.Clear();
		if (!hadChain)
			return;
		restoreIntialCellState();
		for (int i = 0; i < m_GridRowCount; i++)
		{
			for (int j = 0; j < m_GridColumnCount; j++)
			{
				m_cells[i, j].resetCounterBlockerStrengthDisplay();
				// Chocolate monster cells keep their current state instead of going back to
				// normal.
				if (m_cells[i, j].CELL_TYPE != CellTypes.eChocolateMonster)
					m_cells[i, j].enteredNormalState();
			}
		}
		updateMatchedCellsAndBoosterAffectedCellsCount();
		fillBoosterMeterAlpha(null);
		GameSceneManager.SharedInstance().mEnvtSystem.setHealthPointAlpha(0);
		if (inShowTutorialAgain)
			animateMatchForTutorial();
	}
	#endregion

	#region Boosters in a chain
	/// <summary>Marks the cells that the boosters carried by inCell (the chain's head) will blast.</summary>
	private void boosterAffectedCellsDisplay(RYCell inCell)
	{
		resetBoosterSelectedCells();
		if (m_matchedCells == null)
			m_matchedCells = new List<RYCell>();
		if (m_boosterSelectedCells == null)
			m_boosterSelectedCells = new List<RYCell>();
		m_boosterSelectedCells.Clear();
		// CELL_BOOSTER holds bit flags, and 0 means no booster, so only the counts are refreshed.
		if (inCell == null || inCell.CELL_BOOSTER == 0)
		{
			updateMatchedCellsAndBoosterAffectedCellsCount();
			return;
		}
		getBoosterHighlightedCells(inCell, inCell.CELL_BOOSTER);
		// The loop below walks m_boosterSelectedCells after getBoosterHighlightedCells has filled
		// it.
		List<IngredientBlockers> circled = new List<IngredientBlockers>(mBlockerReqCircularSelectionAnim);
		List<IngredientBlockers> unshakable = new List<IngredientBlockers>(mUnshakableBlockers);
		for (int i = 0; i < m_boosterSelectedCells.Count; i++)
		{
			RYCell cell = m_boosterSelectedCells[i];
			// Blockers that need a circle get one from the selection manager's pool, placed and
			// scaled on the cell. Other blockers shake unless they are unshakable. Plain cells and
			// unshakable blockers play the pressed loop.
			if (circled.Contains(cell.CELL_BLOCKER))
			{
				RYCircle circle = mBoosterSelectionManager.getAvailableCircle();
				circle.transform.position = cell.transform.position;
				circle.transform.localScale = cell.transform.localScale;
				circle.gameObject.SetActive(true);
			}
			else if (cell.CELL_BLOCKER != IngredientBlockers.eNone && !unshakable.Contains(cell.CELL_BLOCKER))
			{
				cell.blockerSelectionThroughBooster();
			}
			else
			{
				cell.playCellAnimation(CellAnimations.ePressedLoop, true);
			}
		}
		updateMatchedCellsAndBoosterAffectedCellsCount();
	}

	private void updateMatchedCellsAndBoosterAffectedCellsCount()
	{
		// Both count arrays are indexed by the ingredient's numeric value and are rebuilt from
		// scratch on each call.
		System.Array.Clear(mMatchedCellsCountByIngredientType, 0, mMatchedCellsCountByIngredientType.Length);
		System.Array.Clear(mBoosterAffectCellsCount, 0, mBoosterAffectCellsCount.Length);
		countByIngredient(m_matchedCells, mMatchedCellsCountByIngredientType);
		countByIngredient(m_boosterSelectedCells, mBoosterAffectCellsCount);
	}

	private static void countByIngredient(List<RYCell> inCells, int[] ioCounts)
	{
		for (int i = 0; inCells != null && i < inCells.Count; i++)
		{
			int type = (int)inCells[i].CELL_INDEX;
			// Value 0 and values beyond the array are not counted.
			if (type > 0 && type < ioCounts.Length)
				ioCounts[type]++;
		}
	}

	/// <summary>
	/// Reads the counts from the last refresh; an out-of-range ingredient gives 0.
	/// </summary>
	public int totalCellsAffectedByBooster(IngredientsType inType)
	{
		int type = (int)inType;
		return type > 0 && type < mBoosterAffectCellsCount.Length ? mBoosterAffectCellsCount[type] : 0;
	}

	public int totalCellsOfTypeInMatch(IngredientsType inType)
	{
		int type = (int)inType;
		return type > 0 && type < mMatchedCellsCountByIngredientType.Length ? mMatchedCellsCountByIngredientType[type] : 0;
	}

	/// <summary>Counts by ingredient the cells the move chops besides the chain itself (booster blasts and inExtraCells).</summary>
	private Dictionary<IngredientsType, int> boosterMeterCounts(List<RYCell> inExtraCells, bool inIncludeChain)
	{
		Dictionary<IngredientsType, int> counts = new Dictionary<IngredientsType, int>();
		List<RYCell> cells = new List<RYCell>();
		if (inIncludeChain && m_matchedCells != null)
			cells.AddRange(m_matchedCells);
		if (m_boosterSelectedCells != null)
			cells.AddRange(m_boosterSelectedCells);
		if (inExtraCells != null)
			cells.AddRange(inExtraCells);
		HashSet<RYCell> counted = new HashSet<RYCell>();
		foreach (RYCell cell in cells)
		{
			// Each cell counts once even if it sits in several lists. With inIncludeChain false,
			// chain cells are left out even when a booster also hits them.
			if (cell == null || counted.Contains(cell) || (!inIncludeChain && m_matchedCells != null && m_matchedCells.Contains(cell)))
				continue;
			counted.Add(cell);
			// Blocked cells and ingredients not valid for the level add nothing. For example, take
			// a chain of three tomatoes where a booster also hits two onions and one of the
			// chain's tomatoes: false gives {onion: 2}, and true gives {tomato: 3, onion: 2}.
			if (cell.CELL_BLOCKER != IngredientBlockers.eNone || !RYGamePlayer.SharedInstance().IsValidIngredient(cell.CELL_INDEX))
				continue;
			counts[cell.CELL_INDEX] = counts.ContainsKey(cell.CELL_INDEX) ? counts[cell.CELL_INDEX] + 1 : 1;
		}
		return counts;
	}

	/// <summary>Feeds the chefs' booster meters with the cells the move chops beyond the chain (posted by the caller).</summary>
	private void fillBoosterMeter(List<RYCell> inExtraCells)
	{
		foreach (KeyValuePair<IngredientsType, int> count in boosterMeterCounts(inExtraCells, false))
		{
			GameSceneManager.SharedInstance().PostMatch(count.Key, count.Value);
		}
	}

	/// <summary>Previews on the chefs' meters what the chain being drawn would bring.</summary>
	private void fillBoosterMeterAlpha(List<RYCell> inExtraCells)
	{
		RYChefPlayerController chefs = GameSceneManager.SharedInstance().mChefController;
		if (chefs == null)
			return;
		foreach (KeyValuePair<IngredientsType, int> count in boosterMeterCounts(inExtraCells, true))
		{
			// Ingredients that have no chef are skipped.
			RYChefAnimation chef = chefs.GetChefObjectFronIngredient(count.Key);
			if (chef != null)
				chef.UpdateProgressiveMeter(count.Value);
		}
	}

	private void resetCounterBlockerStrengthDisplay(bool inOnlyChain)
	{
		if (inOnlyChain)
		{
			for (int i = 0; m_matchedCells != null && i < m_matchedCells.Count; i++)
				m_matchedCells[i].resetCounterBlockerStrengthDisplay();
			return;
		}
		for (int i = 0; i < m_GridRowCount; i++)
		{
			for (int j = 0; j < m_GridColumnCount; j++)
				m_cells[i, j].resetCounterBlockerStrengthDisplay();
		}
	}

	public List<RYCell> getCellsToPlaceCustomBooster(IngredientBoosters inBooster, IngredientsType inType, int inCount, List<RYCell> inAvoidCells)
	{
		// The caller's list is copied, and each picked cell is added to the copy so no cell is
		// picked twice. The loop stops early when nothing fits, so fewer than inCount cells may
		// come back.
		List<RYCell> avoid = inAvoidCells != null ? new List<RYCell>(inAvoidCells) : new List<RYCell>();
		List<RYCell> cells = new List<RYCell>();
		for (int i = 0; i < inCount; i++)
		{
			RYCell cell = cellToPlaceCustomBooster(inBooster, inType, avoid);
			if (cell == null)
				break;
			cells.Add(cell);
			avoid.Add(cell);
		}
		return cells;
	}
	#endregion

	#region After the fall
	/// <summary>
	/// The board has settled: the chefs drop the boosters their meters earned, then the blockers act in turn
	/// (spawnOilSpill ... throwSeeds, customBoosterEffects, spawnFungus, mussels, honey, monsters, cell eaters, bunnies, tracks).
	/// </summary>
	private void postCellFallActions()
	{
		RYChefPlayerController chefs = GameSceneManager.SharedInstance().mChefController;
		if (chefs != null)
			StartCoroutine(chefs.CheckForBoosterFall((fell) => spawnOilSpill(System.Convert.ToBoolean(fell))));
		else
			spawnOilSpill(false);
	}

	/// <summary>Called once the grown plants have thrown their seeds: rotator boosters turn their ingredient, then fungus spreads.</summary>
	private void customBoosterEffects(bool inSeedsThrown, IngredientBlockers inThrower)
	{
		bool rotated = false;
		if (m_rotateCells)
		{
			// The flag is cleared before turning, so each request turns the rotators only once.
			m_rotateCells = false;
			for (int i = 0; i < m_GridRowCount; i++)
			{
				for (int j = 0; j < m_GridColumnCount; j++)
				{
					RYCell cell = m_cells[i, j];
					// Only normal cells whose booster flags include the rotator bit turn.
					if ((cell.CELL_BOOSTER & (int)IngredientBoosters.eIngredientRotator) != 0 && cell.CELL_TYPE == CellTypes.eNormal)
					{
						cell.rotatorAnimation(nextIngredientOf(cell.CELL_INDEX));
						rotated = true;
					}
				}
			}
		}
		// If anything turned, the fungus waits half a second so the rotator animations can play
		// first.
		if (rotated)
			StartCoroutine(spawnFungusAfter(0.5f, inSeedsThrown));
		else
			spawnFungus(inSeedsThrown);
	}

	private System.Collections.IEnumerator spawnFungusAfter(float inDelay, bool inSeedsThrown)
	{
		yield return new WaitForSeconds(inDelay);
		spawnFungus(inSeedsThrown);
	}

	private IngredientsType nextIngredientOf(IngredientsType inType)
	{
		for (int step = 1; step <= 5; step++)
		{
			// Cycles through ingredient values 1 to 5: from 5, step 1 gives (5-1+1)%5+1 = 1, and
			// from 2 it gives 3. Ingredients not valid for the level are skipped, and step 5 lands
			// back on inType, which is also the result when nothing else is valid.
			IngredientsType next = (IngredientsType)(((int)inType - 1 + step) % 5 + 1);
			if (RYGamePlayer.SharedInstance().IsValidIngredient(next))
				return next;
		}
		return inType;
	}

	private bool isShufflable(RYCell inCell)
	{
		return inCell.CELL_TYPE == CellTypes.eNormal && inCell.CELL_INDEX != IngredientsType.eStar
			&& inCell.CELL_INDEX != IngredientsType.eBroomStick && inCell.CELL_INDEX != IngredientsType.eRainbow;
	}

	private bool isMatchAvailable()
	{
		return getAvailableMatchCount() > 0;
	}

	/// <summary>The ingredient a shuffle can line up into a match, or NONE when no shuffle can make one.</summary>
	private IngredientsType isMatchPossibleByShufflingBoard()
	{
		// A shuffle only helps if a finger could join enough shufflable cells somewhere on the
		// board.
		if (getPositionToPlaceMatch().Count < m_validMatchLength)
			return IngredientsType.NONE;
		Dictionary<IngredientsType, int> counts = new Dictionary<IngredientsType, int>();
		IngredientsType best = IngredientsType.NONE;
		for (int i = 0; i < m_GridRowCount; i++)
		{
			for (int j = 0; j < m_GridColumnCount; j++)
			{
				RYCell cell = m_cells[i, j];
				if (!isShufflable(cell) || !RYGamePlayer.SharedInstance().IsValidIngredient(cell.CELL_INDEX))
					continue;
				counts[cell.CELL_INDEX] = counts.ContainsKey(cell.CELL_INDEX) ? counts[cell.CELL_INDEX] + 1 : 1;
				// Picks the ingredient with the most shufflable cells, among those reaching the
				// match length. For example, with length 3, four tomatoes and three onions give
				// tomato; on a tie, the first ingredient to reach the length stays.
				if (counts[cell.CELL_INDEX] >= m_validMatchLength && (best == IngredientsType.NONE || counts[cell.CELL_INDEX] > counts[best]))
					best = cell.CELL_INDEX;
			}
		}
		return best;
	}

	/// <summary>m_validMatchLength shufflable cells in a row that a finger can join (touching, no stick between).</summary>
	private List<RYCell> getPositionToPlaceMatch()
	{
		List<RYCell> chain = new List<RYCell>();
		for (int i = 0; i < m_GridRowCount; i++)
		{
			for (int j = 0; j < m_GridColumnCount; j++)
			{
				// Tries each shufflable cell in row-major order as a start and returns the first
				// placement found.
				if (isShufflable(m_cells[i, j]) && extendPlacement(m_cells[i, j], chain))
					return chain;
			}
		}
		return new List<RYCell>();
	}

	private bool extendPlacement(RYCell inCell, List<RYCell> ioChain)
	{
		// This is a depth-first search with backtracking: a cell that leads nowhere is removed
		// again, so ioChain only ever holds the current path.
		ioChain.Add(inCell);
		if (ioChain.Count >= m_validMatchLength)
			return true;
		foreach (RYCell next in getAdjacentCells(inCell))
		{
			if (!ioChain.Contains(next) && isShufflable(next) && !isSticksBlockingMatch(next, inCell) && extendPlacement(next, ioChain))
				return true;
		}
		ioChain.RemoveAt(ioChain.Count - 1);
		return false;
	}

	public bool IsBoardConditonMet(int inMaxMatchCount, int inMaxMatchLength)
	{
		if (m_cells == null || m_isGridBusy)
			return false;
		// The longest hint found stands in for the longest match the board offers.
		List<RYCell> longest = getHintByTree();
		int longestLength = longest != null ? longest.Count : 0;
		return getAvailableMatchCount() <= inMaxMatchCount && longestLength <= inMaxMatchLength;
	}

	private List<RYCell> getHint()
	{
		List<RYCell> hint = getHintByTree();
		// A hint shorter than the valid match length counts as no hint.
		return hint != null && hint.Count >= m_validMatchLength ? hint : null;
	}
	#endregion

	#region Plants, bread and popcorn
	public RYCell GetNextSpawnPointCell(IngredientBlockers inSpawnType)
	{
		List<RYCell> points = inSpawnType == IngredientBlockers.eBread ? mBreadSpawnPoints : mPopCornSpawnPoints;
		if (points == null || points.Count == 0)
			return null;
		int start = inSpawnType == IngredientBlockers.eBread ? mCurrentBreadSpawnPointIndex : mCurrentPopCornSpawnPointIndex;
		for (int step = 0; step < points.Count; step++)
		{
			// Round robin from the stored index. For example, with three points starting at 1, if
			// point 1 is blocked and point 2 is free, point 2 is returned and the next search
			// starts at 0. When nothing fits, null is returned and the index stays unchanged.
			int index = (start + step) % points.Count;
			RYCell cell = points[index];
			if (cell.IS_AVAILABLE_TO_THROW_SEED && cell.CELL_BLOCKER == IngredientBlockers.eNone && cell.CELL_TYPE != CellTypes.eInvalid)
			{
				if (inSpawnType == IngredientBlockers.eBread)
					mCurrentBreadSpawnPointIndex = (index + 1) % points.Count;
				else
					mCurrentPopCornSpawnPointIndex = (index + 1) % points.Count;
				return cell;
			}
		}
		return null;
	}

	/// <summary>A random plain cell for a plant's seed, preferring cells of another ingredient than the seed's.</summary>
	public RYCell cellToThrowSeed(IngredientsType inSeedType, List<RYCell> inAlreadyTargeted)
	{
		List<RYCell> preferred = new List<RYCell>();
		List<RYCell> others = new List<RYCell>();
		for (int i = 0; i < m_GridRowCount; i++)
		{
			for (int j = 0; j < m_GridColumnCount; j++)
			{
				RYCell cell = m_cells[i, j];
				// Only normal cells with no booster that can still take a seed, and are not
				// already targeted, qualify.
				if (cell.CELL_TYPE != CellTypes.eNormal || cell.CELL_BOOSTER != 0 || !cell.IS_AVAILABLE_TO_THROW_SEED
					|| (inAlreadyTargeted != null && inAlreadyTargeted.Contains(cell)))
					continue;
				if (cell.CELL_INDEX != inSeedType)
					preferred.Add(cell);
				else
					others.Add(cell);
			}
		}
		List<RYCell> pool = preferred.Count > 0 ? preferred : others;
		// The integer Random.Range excludes its upper bound, so any index of the pool can come
		// out; an empty pool gives null.
		return pool.Count > 0 ? pool[Random.Range(0, pool.Count)] : null;
	}
	#endregion

	#region Collectibles
	private void stopAllCollectibleAnimation()
	{
		if (m_collectiblesLayout == null)
			return;
		foreach (RYCollectible collectible in m_collectiblesLayout)
		{
			if (collectible != null)
				DG.Tweening.DOTween.Kill(collectible.transform, true);
		}
	}

	private void animateNapkins(List<RYCell> inCells)
	{
		for (int i = 0; m_collectiblesLayout != null && i < inCells.Count; i++)
		{
			// The collectible layout is indexed by each cell's row and column.
			RYCollectible collectible = m_collectiblesLayout[inCells[i].X, inCells[i].Y];
			if (collectible != null)
				collectible.playWaveAnimation();
		}
	}

	/// <summary>Reminds the player of the table cloth still to spread: its pieces ripple, then may ripple again later.</summary>
	private void PlayFlyAnimationForTableCloth()
	{
		if (m_collectiblesLayout != null)
		{
			foreach (RYCollectible collectible in m_collectiblesLayout)
			{
				if (collectible != null && collectible.COLLECTIBLE_ID == mTableClothId)
					collectible.playWaveAnimation();
			}
		}
		StartCoroutine(tableClothRippleDone());
	}

	private System.Collections.IEnumerator tableClothRippleDone()
	{
		yield return RYConstants.kOneSeconds;
		// Clearing the flag after the wait allows the ripple to be started again.
		mIsTableClothAnimating = false;
	}
	#endregion
}
