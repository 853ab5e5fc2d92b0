/*
 * Builds the board's base layer under a single BaseSetup object for the current grid. Each
 * playable cell gets an overlay sprite that starts invisible. A border sprite is placed on any
 * side of a playable cell that faces the board's edge or an unplayable cell. The overlay alpha
 * methods only work after createBaseBorders has run, and they do nothing again once
 * clearCurrentBaseSetup has run.
 */
using Remy;
using UnityEngine;

/// <summary>
/// The board's base layer: a dark overlay over each grid position (dimmed while a chain is chopped) and the border
/// drawn round the playable cells.
/// </summary>
public class RYGridBaseManager : MonoBehaviour
{
	[SerializeField] private Sprite mOverlaySprite;
	[SerializeField] private Sprite mBorderSprite;

	private GameObject mBaseSetup;
	private SpriteRenderer[,] mOverlays;

	public void createBaseBorders(GridColor inGridColor)
	{
		clearCurrentBaseSetup();
		RYGridManager grid = GameSceneManager.SharedInstance().mGridManager;
		GameObject[,] positions = grid.GRID_POSITIONS;
		RYCell[,] cells = grid.CELL_HOLDER;
		if (positions == null || cells == null)
			return;

		mBaseSetup = new GameObject("BaseSetup");
		mBaseSetup.transform.SetParent(grid.m_currentGrid != null ? grid.m_currentGrid.transform : transform, true);
		// Sized to the whole grid; entries of unplayable cells stay null, and the alpha methods
		// skip them.
		mOverlays = new SpriteRenderer[grid.TOTAL_ROWS, grid.TOTAL_COLUMNS];
		Color overlayColor = RYCellDisplayManager.SharedInstance().getGridOverlayColorByTheme(inGridColor);
		// Overlays start fully transparent, and only the alpha methods below make them visible.
		overlayColor.a = 0f;
		for (int i = 0; i < grid.TOTAL_ROWS; i++)
		{
			for (int j = 0; j < grid.TOTAL_COLUMNS; j++)
			{
				if (cells[i, j] == null || cells[i, j].CELL_TYPE == CellTypes.eInvalid)
					continue;
				Transform position = positions[i, j].transform;
				mOverlays[i, j] = createSprite("Overlay_" + i + "_" + j, mOverlaySprite, position, overlayColor, 11);
				// Sides 0 to 3 look at the row above, the row below, the column to the left and
				// the column to the right.
				for (int side = 0; side < 4; side++)
				{
					int ni = i + (side == 0 ? -1 : side == 1 ? 1 : 0);
					int nj = j + (side == 2 ? -1 : side == 3 ? 1 : 0);
					bool outside = ni < 0 || nj < 0 || ni >= grid.TOTAL_ROWS || nj >= grid.TOTAL_COLUMNS || cells[ni, nj] == null || cells[ni, nj].CELL_TYPE == CellTypes.eInvalid;
					if (!outside)
						continue;
					SpriteRenderer border = createSprite("Border_" + i + "_" + j + "_" + side, mBorderSprite, position, Color.white, 8);
					// Row numbers grow downwards, so y is negated: for cell (2,3), side 0 gives
					// neighbour (1,3) and offset (0, 0.5), half a cell up; side 3 gives (0.5, 0),
					// half a cell right.
					Vector3 offset = new Vector3((nj - j) * 0.5f, (i - ni) * 0.5f, 0f);
					border.transform.position = position.position + Vector3.Scale(offset, position.localScale);
					// Top and bottom borders lie flat and side borders turn 90 degrees; their
					// sorting order 8 keeps them under the overlays at 11.
					border.transform.localRotation = Quaternion.Euler(0f, 0f, side < 2 ? 0f : 90f);
				}
			}
		}
	}

	/// <summary>
	/// Copies the grid position's place and scale, and needs mBaseSetup to exist already.
	/// </summary>
	private SpriteRenderer createSprite(string inName, Sprite inSprite, Transform inAt, Color inColor, int inOrder)
	{
		GameObject item = new GameObject(inName);
		item.transform.SetParent(mBaseSetup.transform, true);
		item.transform.position = inAt.position;
		item.transform.localScale = inAt.localScale;
		SpriteRenderer sprite = item.AddComponent<SpriteRenderer>();
		sprite.sprite = inSprite;
		sprite.color = inColor;
		sprite.sortingOrder = inOrder;
		return sprite;
	}

	public void changeOverLayForPosition(int inRow, int inColumn, float inAlpha)
	{
		// Out-of-range indices and cells without an overlay are ignored; only the alpha changes,
		// so the theme colour stays.
		if (mOverlays == null || inRow < 0 || inColumn < 0 || inRow >= mOverlays.GetLength(0) || inColumn >= mOverlays.GetLength(1) || mOverlays[inRow, inColumn] == null)
			return;
		Color color = mOverlays[inRow, inColumn].color;
		color.a = inAlpha;
		mOverlays[inRow, inColumn].color = color;
	}

	public void changeOverLaysAlpha(float inAlpha)
	{
		if (mOverlays == null)
			return;
		for (int i = 0; i < mOverlays.GetLength(0); i++)
		{
			for (int j = 0; j < mOverlays.GetLength(1); j++)
			{
				changeOverLayForPosition(i, j, inAlpha);
			}
		}
	}

	public void clearCurrentBaseSetup()
	{
		if (mBaseSetup != null)
			Destroy(mBaseSetup);
		// Destroy happens at the end of the frame, but clearing the fields now turns the alpha
		// calls into no-ops at once.
		mBaseSetup = null;
		mOverlays = null;
	}
}
