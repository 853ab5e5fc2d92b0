/*
 * Holds one board cell's content (ingredient, blocker and its strength, booster, per-blocker data,
 * portal, spawn and bunny settings, grid position) and derives a single CellTypes category from
 * it. The static helpers take a two-dimensional array of these cells indexed [row, column],
 * together with horizontal and vertical stick arrays and a portal array. They find a cell's
 * neighbours, the stick between two cells, and which cell's content falls into a given cell. The
 * getters for data objects build new objects from the stored fields. CELL_TYPE and the fall
 * helpers read lists from the RYGamePlayer shared instance, so that must be ready before they run.
 */
using System.Collections.Generic;
using Remy;

/// <summary>
/// The state of one grid cell without its view: what the level layout holds and what the fall calculations move around.
/// </summary>
public class RYCellDetails
{
	private IngredientsType mIngredientType = IngredientsType.eNone;
	private IngredientBlockers mBlocker = IngredientBlockers.eNone;
	private int mBlockerStrength;
	private BoosterData mBooster = new BoosterData();
	/// <summary>
	/// When set, CELL_TYPE reports eInvalid whatever the ingredient and blocker hold; the contents
	/// stay stored, so clearing the flag brings the previous type back.
	/// </summary>
	private bool mIsInvalid;
	/// <summary>
	/// Row index, checked against the row count in the grid helpers; mY is the column. Both must
	/// match the cell's slot in the grid array, because the helpers index sticks and portals by
	/// them.
	/// </summary>
	private int mX;
	private int mY;

	#region Properties
	public IngredientsType INGREDIENT_TYPE { get { return mIngredientType; } }
	public IngredientBlockers INGREDIENT_BLOCKER { get { return mBlocker; } }
	public IngredientBlockers CELL_BLOCKER { get { return mBlocker; } }
	public int BLOCKER_STRENGTH { get { return mBlockerStrength; } }
	public int BOOSTER_TYPE { get { return mBooster.m_boosterIndex; } }
	public int BOOSTER_RANGE { get { return mBooster.m_boosterRange; } }
	/// <summary>
	/// A new BoosterData on each read, so changing it leaves the cell's booster as it is;
	/// changeCellTypeTo is the way to change it.
	/// </summary>
	public BoosterData CELL_BOOSTER_DATA { get { return new BoosterData(mBooster.m_boosterIndex, mBooster.m_boosterRange); } }
	public Collectibles COLLECTIBLE_ID { get; private set; }
	private ColorEaterData mColorEaterData = new ColorEaterData();
	private PlantData mPlantData = new PlantData();
	private ChocolateEaterData mMonsterData = new ChocolateEaterData();

	/// <summary>Copies, so that a cell playing with its blocker's data never changes the level layout it came from.</summary>
	public ColorEaterData COLOR_EATER_DATA
	{
		get { return new ColorEaterData(mColorEaterData.m_movesToJump, mColorEaterData.m_behaviour, mColorEaterData.m_remainingMovesToBlockerUpdate, mColorEaterData.m_remainingIngredientLeftToEat, mColorEaterData.m_isNoisyRat); }
	}

	public PlantData PLANT_DATA
	{
		get { return new PlantData { m_ingredientType = mPlantData.m_ingredientType, m_totalStrength = mPlantData.m_totalStrength, m_totalTomatoToSpawn = mPlantData.m_totalTomatoToSpawn, m_grownUp = mPlantData.m_grownUp }; }
	}

	public ChocolateEaterData MONSTER_DATA
	{
		get
		{
			return new ChocolateEaterData
			{
				m_maxChocolateToEat = mMonsterData.m_maxChocolateToEat, m_totalChocolateAteSoFar = mMonsterData.m_totalChocolateAteSoFar,
				m_awakeMatchCount = mMonsterData.m_awakeMatchCount, m_AwakeAdjacentMatchLeft = mMonsterData.m_AwakeAdjacentMatchLeft,
				m_IsAdjacentMatchMadeInThisTurn = mMonsterData.m_IsAdjacentMatchMadeInThisTurn
			};
		}
	}
	public CellPortalType PORTAL_TYPE { get; private set; }
	public int PORTAL_ID { get; private set; }
	public IngredientBlockers SPAWN_TYPE { get; private set; }
	/// <summary>
	/// -1 until something assigns it; unlike the other settings here, its setter is public.
	/// </summary>
	public int SPAWN_ID { get; set; } = -1;
	public int BUNNY_JUMP_MOVES { get; private set; }
	public int X { get { return mX; } }
	public int Y { get { return mY; } }

	/// <summary>
	/// Checks run in a fixed order and the first match wins, so a cell with both an ingredient and
	/// a blocker is classed by whichever is tested first: a wooden crate over a candy gives eCrate,
	/// unless IsBreakableBlocker claims the crate first, because the crate case comes before the
	/// ingredient checks.
	/// </summary>
	public CellTypes CELL_TYPE
	{
		get
		{
			// Read from the shared game player on every call, so the result depends on its
			// breakable-blocker, candy and item lists at that moment.
			RYGamePlayer player = RYGamePlayer.SharedInstance();
			if (mIsInvalid)
				return CellTypes.eInvalid;
			// Empty needs both no ingredient and no blocker; invalid is tested first, so an
			// invalid cell is never reported empty.
			if (mIngredientType == IngredientsType.eNone && mBlocker == IngredientBlockers.eNone)
				return CellTypes.eEmpty;
			if (player.IsBreakableBlocker(mBlocker))
				return CellTypes.eBreakableBlocker;
			switch (mBlocker)
			{
				case IngredientBlockers.eLargeBlockerBottom: return CellTypes.eLargeBlockerBottom;
				case IngredientBlockers.eStagnantCounterBlocker:
				case IngredientBlockers.eNormalCounterBlocker:
				case IngredientBlockers.eMovingCounterBlocker:
				case IngredientBlockers.eColorStagnantCounterBlocker:
				case IngredientBlockers.eColorNormalCounterBlocker:
				case IngredientBlockers.eColorMovingCounterBlocker: return CellTypes.eGlaze;
				case IngredientBlockers.eWoodenCrate: return CellTypes.eCrate;
			}
			if (mIngredientType == IngredientsType.eStar || mIngredientType == IngredientsType.eBroomStick)
				return CellTypes.eStar;
			if (player.IsCandyTypeIngredient(mIngredientType))
				return CellTypes.eCandies;
			if (player.kItemTypesIngredients.Contains(mIngredientType))
				return CellTypes.eItem;
			switch (mBlocker)
			{
				case IngredientBlockers.eCandyBasket: return CellTypes.eBasket;
				case IngredientBlockers.ePlant:
				case IngredientBlockers.eBreadToaster:
				case IngredientBlockers.ePopCornMachine: return CellTypes.ePlant;
				case IngredientBlockers.eChocolateMonster: return CellTypes.eChocolateMonster;
				case IngredientBlockers.ePumpkin: return CellTypes.ePumkin;
				// Strength 2 gives eCrabCrate and 1 gives eCrab; any other strength, 0 included,
				// gives eNormal.
				case IngredientBlockers.eCrabCrate: return mBlockerStrength == 2 ? CellTypes.eCrabCrate : (mBlockerStrength == 1 ? CellTypes.eCrab : CellTypes.eNormal);
				case IngredientBlockers.eBlueberry: return CellTypes.eJar;
				case IngredientBlockers.eJumpingChocolateMonster: return CellTypes.eJumpingMonster;
				case IngredientBlockers.eWobblyJelly: return CellTypes.eJelly;
				case IngredientBlockers.eJumpingBunny: return CellTypes.eJumpingBunny;
				case IngredientBlockers.eHoneyJar: return CellTypes.eHoneyJar;
			}
			// Anything not matched above, such as an ingredient outside the candy and item lists
			// with no listed blocker, counts as a normal cell.
			return CellTypes.eNormal;
		}
	}
	#endregion

	#region Construction
	public RYCellDetails()
	{
	}

	/// <summary>
	/// Sets ingredient, blocker and booster through changeCellTypeTo, then the rest; null data
	/// objects become fresh defaults, so the data getters never read through null. The position is
	/// not set here and needs setCoOrdinatesOfCell.
	/// </summary>
	public RYCellDetails(IngredientsType inIngredient, IngredientBlockers inBlocker, int inBlockerStrength, int inCollectible, int inBooster, int inBoosterRange,
		ColorEaterData inColorEaterData, PlantData inPlantData, ChocolateEaterData inMonsterData, int inTrackId, CellPortalType inPortalType, int inPortalId,
		IngredientBlockers inSpawnType, int inBunnyJumpMoves, int inHoneyStrength)
	{
		changeCellTypeTo(inIngredient, inBlocker, inBlockerStrength, inBooster, inBoosterRange);
		COLLECTIBLE_ID = (Collectibles)inCollectible;
		mColorEaterData = inColorEaterData ?? new ColorEaterData();
		mPlantData = inPlantData ?? new PlantData();
		mMonsterData = inMonsterData ?? new ChocolateEaterData();
		PORTAL_TYPE = inPortalType;
		PORTAL_ID = inPortalId;
		SPAWN_TYPE = inSpawnType;
		BUNNY_JUMP_MOVES = inBunnyJumpMoves;
	}
	#endregion

	#region Changes
	public void changeCellTypeTo(IngredientsType inIngredient, IngredientBlockers inBlocker, int inBlockerStrength, BoosterData inBooster)
	{
		// A null booster becomes index 0 with range 0.
		changeCellTypeTo(inIngredient, inBlocker, inBlockerStrength, inBooster == null ? 0 : inBooster.m_boosterIndex, inBooster == null ? 0 : inBooster.m_boosterRange);
	}

	public void changeCellTypeTo(IngredientsType inIngredient, IngredientBlockers inBlocker, int inBlockerStrength, int inBooster, int inBoosterRange)
	{
		mIngredientType = inIngredient;
		mBlocker = inBlocker;
		mBlockerStrength = inBlockerStrength;
		// Stores a BoosterData built from the two numbers, so no caller's object is kept.
		mBooster = new BoosterData(inBooster, inBoosterRange);
	}

	public void SetCellInValid(bool inIsInvalid)
	{
		mIsInvalid = inIsInvalid;
	}

	public void setCoOrdinatesOfCell(int inX, int inY)
	{
		mX = inX;
		mY = inY;
	}
	#endregion

	#region Grid helpers on a layout of details
	private static RYCellDetails cellAt(RYCellDetails[,] inGrid, int inX, int inY, int inRows, int inColumns)
	{
		// X is checked against the row count and Y against the column count; the result is null
		// for a null grid, an index outside it, or an empty slot.
		if (inGrid == null || inX < 0 || inY < 0 || inX >= inRows || inY >= inColumns)
			return null;
		return inGrid[inX, inY];
	}

	/// <summary>
	/// Scans the eight surrounding slots, rows from above to below and columns left to right within
	/// each, skipping the cell itself, off-grid slots and invalid cells; a corner cell yields at
	/// most three. inCell must not be null.
	/// </summary>
	public static List<RYCellDetails> getAdjacentCells(RYCellDetails inCell, int inRows, int inColumns, RYCellDetails[,] inGrid)
	{
		List<RYCellDetails> result = new List<RYCellDetails>();
		for (int dx = -1; dx <= 1; dx++)
		{
			for (int dy = -1; dy <= 1; dy++)
			{
				RYCellDetails cell = (dx == 0 && dy == 0) ? null : cellAt(inGrid, inCell.X + dx, inCell.Y + dy, inRows, inColumns);
				if (cell != null && cell.CELL_TYPE != CellTypes.eInvalid)
					result.Add(cell);
			}
		}
		return result;
	}

	public static List<RYCellDetails> getNonDiagonalAdjacentCells(RYCellDetails inCell, int inRows, int inColumns, RYCellDetails[,] inGrid)
	{
		List<RYCellDetails> result = getAdjacentCells(inCell, inRows, inColumns, inGrid);
		// Drops cells that differ in both row and column, that is the diagonals, leaving at most
		// the four cells above, below, left and right.
		result.RemoveAll(c => c.X != inCell.X && c.Y != inCell.Y);
		return result;
	}

	public static RYStickUnit getInBetweenStick(RYCellDetails inFirst, RYCellDetails inSecond, RYStickUnit[,] inHorizontalSticks, RYStickUnit[,] inVerticalSticks)
	{
		// Null unless the two cells are at most one step apart on each axis.
		if (inFirst == null || inSecond == null || System.Math.Abs(inFirst.X - inSecond.X) > 1 || System.Math.Abs(inFirst.Y - inSecond.Y) > 1)
			return null;
		// Also null for diagonal neighbours and for a cell paired with itself, so only
		// side-by-side pairs go on.
		if ((inFirst.X != inSecond.X && inFirst.Y != inSecond.Y) || (inFirst.X == inSecond.X && inFirst.Y == inSecond.Y))
			return null;
		// Cells in different rows share the horizontal stick at the larger row: (2,3) and (3,3)
		// give inHorizontalSticks[3,3]. Cells in one row share the vertical stick at the larger
		// column: (2,3) and (2,4) give inVerticalSticks[2,4].
		if (inFirst.X != inSecond.X)
			return inHorizontalSticks == null ? null : inHorizontalSticks[System.Math.Max(inFirst.X, inSecond.X), inFirst.Y];
		return inVerticalSticks == null ? null : inVerticalSticks[inFirst.X, System.Math.Max(inFirst.Y, inSecond.Y)];
	}

	/// <summary>
	/// The top stick sits at the cell's own row and the bottom one at the next row, so a last-row
	/// cell needs an array one row larger than the grid; positions other than top and bottom give
	/// null.
	/// </summary>
	public static RYStickUnit getHorizontalStickOfCellAt(RYCellDetails inCell, Positions inPosition, RYStickUnit[,] inHorizontalSticks)
	{
		if (inHorizontalSticks == null || inCell == null)
			return null;
		if (inPosition == Positions.eTop)
			return inHorizontalSticks[inCell.X, inCell.Y];
		if (inPosition == Positions.eBottom)
			return inHorizontalSticks[inCell.X + 1, inCell.Y];
		return null;
	}

	/// <summary>
	/// Left sits at the cell's column and right at the next one, so the array needs one column more
	/// than the grid; other positions give null.
	/// </summary>
	public static RYStickUnit getVerticalStickOfCellAt(RYCellDetails inCell, Positions inPosition, RYStickUnit[,] inVerticalSticks)
	{
		if (inVerticalSticks == null || inCell == null)
			return null;
		if (inPosition == Positions.eLeft)
			return inVerticalSticks[inCell.X, inCell.Y];
		if (inPosition == Positions.eRight)
			return inVerticalSticks[inCell.X, inCell.Y + 1];
		return null;
	}

	private static bool isStickUp(RYStickUnit inStick)
	{
		// A stick blocks only while its strength is above zero; a missing or zero-strength stick
		// lets content pass.
		return inStick != null && inStick.STRENGTH > 0;
	}

	private static bool isBlockingCellType(CellTypes inType)
	{
		return inType == CellTypes.eBasket || inType == CellTypes.eChocolateMonster || inType == CellTypes.eJumpingMonster
			|| inType == CellTypes.ePlant || inType == CellTypes.ePumkin || inType == CellTypes.eJumpingBunny;
	}

	/// <summary>
	/// Fixed cells are never a source for falling content: invalid cells, types in
	/// RYConstants.kBlockerCellTypes whose blocker is not in the player's neglectable list, and the
	/// types listed in isBlockingCellType.
	/// </summary>
	private static bool isFixedCell(RYCellDetails inCell)
	{
		CellTypes type = inCell.CELL_TYPE;
		bool blocker = RYConstants.kBlockerCellTypes.Contains(type) && !RYGamePlayer.SharedInstance().kNeglectableBlockers.Contains(inCell.CELL_BLOCKER);
		return type == CellTypes.eInvalid || blocker || isBlockingCellType(type);
	}

	private static bool isPortalEntry(RYPortal[,] inPortals, RYCellDetails inCell)
	{
		// False when there is no portal array; otherwise indexed by the cell's own co-ordinates.
		return inPortals != null && inPortals[inCell.X, inCell.Y] != null && inPortals[inCell.X, inCell.Y].PORTAL_TYPE == CellPortalType.eEntry;
	}

	/// <summary>
	/// The co-ordinates of the cell whose content falls into (inX, inY): straight above first, then diagonally above, on the side
	/// that inToggleLeftAndRight prefers. {-1,-1} when nothing can fall in; {inX, -1} style answers come from the top row.
	/// </summary>
	public static int[] getNextOccupingCellCoOrdinate(int inX, int inY, bool inToggleLeftAndRight, RYCellDetails[,] inGrid, int inRows, int inColumns,
		RYStickUnit[,] inHorizontalSticks, RYStickUnit[,] inVerticalSticks, RYPortal[,] inPortals)
	{
		int[] val = new int[2] { -1, -1 };
		RYCellDetails current = inGrid[inX, inY];

		// An exit portal is fed only through an entry with the same id, never by the cells around
		// it.
		if (inPortals != null && inPortals[inX, inY] != null && inPortals[inX, inY].PORTAL_TYPE == CellPortalType.eExit)
		{
			// Row-major search. The first entry with the same id ends it, giving that entry's
			// co-ordinates only if its cell is not fixed and has no raised stick on its bottom,
			// otherwise {-1,-1}. With no matching entry the answer is also {-1,-1}.
			for (int i = 0; i < inRows; i++)
			{
				for (int j = 0; j < inColumns; j++)
				{
					RYPortal portal = inPortals[i, j];
					if (portal != null && portal.PORTAL_TYPE == CellPortalType.eEntry && portal.PORTAL_ID == inPortals[inX, inY].PORTAL_ID)
					{
						RYCellDetails entry = inGrid[i, j];
						if (!isFixedCell(entry) && !isStickUp(getHorizontalStickOfCellAt(entry, Positions.eBottom, inHorizontalSticks)))
						{
							val[0] = i;
							val[1] = j;
						}
						return val;
					}
				}
			}
			return val;
		}

		// With no row above, the answer is (inX, inY - 1) without further checks: (0,3) gives
		// (0,2). A column index past inColumns takes the same branch.
		if (inX - 1 < 0 || inY > inColumns)
		{
			val[0] = inX;
			val[1] = inY - 1;
			return val;
		}

		// The cell straight above wins if it exists, is not a portal entry, is not fixed and no
		// raised stick lies between the two.
		RYCellDetails above = cellAt(inGrid, inX - 1, inY, inRows, inColumns);
		if (above != null && !isPortalEntry(inPortals, above) && !isFixedCell(above) && !isStickUp(getInBetweenStick(current, above, inHorizontalSticks, inVerticalSticks)))
		{
			val[0] = above.X;
			val[1] = inY;
			return val;
		}

		// With inToggleLeftAndRight true the upper-right cell is tried first, otherwise the
		// upper-left: for (4,2) and false the order is (3,1), then (3,3).
		int[] sides = inToggleLeftAndRight ? new int[] { 1, -1 } : new int[] { -1, 1 };
		for (int s = 0; s < sides.Length; s++)
		{
			int side = sides[s];
			RYCellDetails diagonal = cellAt(inGrid, inX - 1, inY + side, inRows, inColumns);
			if (diagonal == null || isPortalEntry(inPortals, diagonal) || isFixedCell(diagonal))
				continue;

			// Four sticks around the corner between the diagonal and this cell: under the
			// diagonal, on the diagonal's side facing this column, on top of this cell, and on
			// this cell's side facing the diagonal.
			bool stickUnderDiagonal = isStickUp(getHorizontalStickOfCellAt(diagonal, Positions.eBottom, inHorizontalSticks));
			bool stickBesideDiagonal = isStickUp(getVerticalStickOfCellAt(diagonal, side > 0 ? Positions.eLeft : Positions.eRight, inVerticalSticks));
			bool stickOnTop = isStickUp(getHorizontalStickOfCellAt(current, Positions.eTop, inHorizontalSticks));
			bool stickOnSide = isStickUp(getVerticalStickOfCellAt(current, side > 0 ? Positions.eRight : Positions.eLeft, inVerticalSticks));
			// Any two of them that meet at that corner close the path. For example, raised sticks
			// on top of this cell and on its facing side block the move even when the diagonal
			// cell itself is open.
			bool closed = (stickUnderDiagonal && stickBesideDiagonal) || (stickUnderDiagonal && stickOnTop) || (stickBesideDiagonal && stickOnSide) || (stickOnTop && stickOnSide);
			if (closed)
				continue;

			RYCellDetails besideCurrent = cellAt(inGrid, inX, inY + side, inRows, inColumns);
			// Invalid neighbours don't count as fixed here, so holes in the board don't stop a
			// diagonal fall.
			bool besideIsFixed = besideCurrent != null && isFixedCell(besideCurrent) && besideCurrent.CELL_TYPE != CellTypes.eInvalid;
			bool aboveIsFixed = above != null && isFixedCell(above) && above.CELL_TYPE != CellTypes.eInvalid;
			// Same as: the side neighbour is not a fixed valid cell, or both the cell above is not
			// a fixed valid cell and no stick is raised on top. When the diagonal is refused, the
			// loop tries the other side.
			if ((!besideIsFixed || !aboveIsFixed) && (!besideIsFixed || !stickOnTop))
			{
				val[0] = diagonal.X;
				val[1] = diagonal.Y;
				return val;
			}
		}
		// Neither diagonal qualified, so the answer stays {-1,-1}.
		return val;
	}
	#endregion
}
