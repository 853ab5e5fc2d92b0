/*
 * Counts clusters of touching eNormal cells that hold the same ingredient, and can re-deal the
 * board's contents so that like ingredients follow one another along a depth-first walk.
 * Initialization flood-fills the grid and stores the count that TotalClustersFormed returns.
 * MergeClusters builds the walk, snapshots each walked cell's contents, sorts them by kind and
 * writes them back in walk order. It then runs Initialization again so the count matches the new
 * layout. Cells of any other type take part in neither pass.
 */
using System.Collections.Generic;
using Remy;
using UnityEngine;

/// <summary>
/// After the magic wand has put like ingredients side by side, counts the groups of touching like ingredients and, when
/// there are more groups than ingredient kinds, lays the ingredients out again along one walk over the board so that
/// each kind ends up in one group.
/// </summary>
public class RYMagicBowlAlgo
{
	private int mTotalClusters;

	/// <summary>
	/// What moves with an ingredient when the board is re-dealt: its blocker, blocker strength,
	/// booster and the MAGIC_WAND_ITEM_SOURCE position its move starts from.
	/// </summary>
	private struct CellContent
	{
		public IngredientsType mIngredient;
		public IngredientBlockers mBlocker;
		public int mStrength;
		public BoosterData mBooster;
		public Vector3 mSource;
	}

	public void Initialization(int inIngredientKinds, RYGridManager inGrid)
	{
		mTotalClusters = 0;
		HashSet<RYCell> visited = new HashSet<RYCell>();
		RYCell[,] cells = inGrid.CELL_HOLDER;
		for (int i = 0; i < inGrid.TOTAL_ROWS; i++)
		{
			for (int j = 0; j < inGrid.TOTAL_COLUMNS; j++)
			{
				RYCell cell = cells[i, j];
				// A cell reached from an earlier start already belongs to a counted cluster. Any
				// other normal cell opens a new one, and the fill spreads only to neighbours
				// holding the start cell's ingredient.
				if (cell.CELL_TYPE != CellTypes.eNormal || visited.Contains(cell))
					continue;
				mTotalClusters++;
				Stack<RYCell> open = new Stack<RYCell>();
				open.Push(cell);
				visited.Add(cell);
				while (open.Count > 0)
				{
					foreach (RYCell next in inGrid.getAdjacentCells(open.Pop()))
					{
						if (next.CELL_TYPE == CellTypes.eNormal && next.CELL_INDEX == cell.CELL_INDEX && !visited.Contains(next))
						{
							visited.Add(next);
							open.Push(next);
						}
					}
				}
			}
		}
	}

	public int TotalClustersFormed()
	{
		return mTotalClusters;
	}

	public void MergeClusters(int inIngredientKinds, RYGridManager inGrid)
	{
		List<RYCell> walk = new List<RYCell>();
		HashSet<RYCell> visited = new HashSet<RYCell>();
		RYCell[,] cells = inGrid.CELL_HOLDER;
		for (int i = 0; i < inGrid.TOTAL_ROWS; i++)
		{
			for (int j = 0; j < inGrid.TOTAL_COLUMNS; j++)
			{
				if (cells[i, j].CELL_TYPE == CellTypes.eNormal && !visited.Contains(cells[i, j]))
					visit(cells[i, j], inGrid, visited, walk);
			}
		}

		List<CellContent> contents = new List<CellContent>();
		foreach (RYCell cell in walk)
		{
			contents.Add(new CellContent { mIngredient = cell.CELL_INDEX, mBlocker = cell.CELL_BLOCKER, mStrength = cell.BLOCKER_STRENGTH, mBooster = cell.CELL_BOOSTER_DATA, mSource = cell.MAGIC_WAND_ITEM_SOURCE });
		}
		Dictionary<IngredientsType, int> kindSizes = new Dictionary<IngredientsType, int>();
		foreach (CellContent content in contents)
		{
			kindSizes[content.mIngredient] = kindSizes.ContainsKey(content.mIngredient) ? kindSizes[content.mIngredient] + 1 : 1;
		}
		// Bigger kinds come first and ties go by enum order, so kinds A:5, B:3, C:3 give A's five,
		// then B and C by enum value. List.Sort is unstable, so cells of one kind may swap their
		// blockers and boosters among themselves.
		contents.Sort((a, b) => a.mIngredient == b.mIngredient ? 0
			: (kindSizes[b.mIngredient] != kindSizes[a.mIngredient] ? kindSizes[b.mIngredient].CompareTo(kindSizes[a.mIngredient]) : a.mIngredient.CompareTo(b.mIngredient)));

		GameObject[,] positions = inGrid.GRID_POSITIONS;
		for (int i = 0; i < walk.Count; i++)
		{
			RYCell cell = walk[i];
			CellContent content = contents[i];
			cell.changeCellTypeTo(content.mIngredient, content.mBlocker, content.mStrength, content.mBooster);
			cell.updateCellDisplay(true);
			// The cell is moved to where its new item starts, and
			// SaveItemMovementDetailsToMagicBowl receives that start and the cell's own slot in
			// GRID_POSITIONS.
			cell.transform.position = content.mSource;
			cell.SaveItemMovementDetailsToMagicBowl(content.mSource, positions[cell.X, cell.Y].transform.position);
		}
		Initialization(inIngredientKinds, inGrid);
	}

	private static void visit(RYCell inStart, RYGridManager inGrid, HashSet<RYCell> ioVisited, List<RYCell> ioWalk)
	{
		Stack<RYCell> open = new Stack<RYCell>();
		open.Push(inStart);
		while (open.Count > 0)
		{
			RYCell cell = open.Pop();
			// A cell is marked visited only when popped, so it can sit on the stack twice; the
			// repeat is skipped here.
			if (ioVisited.Contains(cell))
				continue;
			ioVisited.Add(cell);
			ioWalk.Add(cell);
			List<RYCell> next = inGrid.getAdjacentCells(cell).FindAll(c => c.CELL_TYPE == CellTypes.eNormal && !ioVisited.Contains(c));
			// Pushing in descending X*100+Y order pops the smallest first, so (1,2)=102 is walked
			// before (2,0)=200.
			next.Sort((a, b) => (b.X * 100 + b.Y).CompareTo(a.X * 100 + a.Y));
			foreach (RYCell candidate in next)
				open.Push(candidate);
		}
	}
}
