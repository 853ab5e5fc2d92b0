/*
 * islands does a breadth-first flood fill over the flattened grid and returns each group as sorted
 * cell ids. The three public methods filter those groups by the minimum match size. AvailableMatch
 * keeps only the largest group, while the other two handle every qualifying group. longestChain
 * then runs a depth-first backtracking search for a path of touching cells. Its call budget is
 * shared across all starting cells, so a very large group can return a chain shorter than the
 * longest one possible.
 */
using System.Collections.Generic;

/// <summary>
/// Finds the groups of touching cells (sides and corners) marked true on a board flattened row after row, and chains
/// through them that a finger can drag. A group of three or more is a match the player can make.
/// </summary>
public static class FloodFillingAlgo
{
	private const int kMinimumMatchLength = 3;
	/// <summary>
	/// Each extend call spends one unit; once the budget is spent, no new branch is tried, and the
	/// best chain found so far is kept.
	/// </summary>
	private const int kPathSearchBudget = 20000;

	public static List<int> AvailableMatch(int inRows, int inColumns, List<bool> inCells)
	{
		List<int> largest = new List<int>();
		foreach (List<int> island in islands(inRows, inColumns, inCells))
		{
			if (island.Count > largest.Count)
				largest = island;
		}
		// The strict > keeps the first group of the largest size, which is the one holding the
		// lowest cell id. A largest group of 2 cells gives an empty list.
		return largest.Count >= kMinimumMatchLength ? longestChain(largest, inColumns) : new List<int>();
	}

	public static int getTotalAvailableMatchesCount(int inRows, int inColumns, List<bool> inCells)
	{
		int count = 0;
		foreach (List<int> island in islands(inRows, inColumns, inCells))
		{
			if (island.Count >= kMinimumMatchLength)
				count++;
		}
		return count;
	}

	public static List<object> allPossibleMatches(int inRows, int inColumns, List<bool> inCells)
	{
		List<object> matches = new List<object>();
		foreach (List<int> island in islands(inRows, inColumns, inCells))
		{
			if (island.Count >= kMinimumMatchLength)
				matches.Add(longestChain(island, inColumns));
		}
		return matches;
	}

	private static bool touching(int inFirst, int inSecond, int inColumns)
	{
		// Row and column come from the flat id. With 3 columns, id 7 is row 2, column 1 and id 5
		// is row 1, column 2, so both gaps are 1 and the cells touch diagonally.
		int rowGap = System.Math.Abs(inFirst / inColumns - inSecond / inColumns);
		int columnGap = System.Math.Abs(inFirst % inColumns - inSecond % inColumns);
		return inFirst != inSecond && rowGap <= 1 && columnGap <= 1;
	}

	internal static List<List<int>> islands(int inRows, int inColumns, List<bool> inCells)
	{
		List<List<int>> result = new List<List<int>>();
		// Clamping to the shorter of the grid size and the list means a short list never indexes
		// past its end; cells beyond it count as unmarked.
		int total = System.Math.Min(inRows * inColumns, inCells.Count);
		bool[] visited = new bool[total];
		for (int id = 0; id < total; id++)
		{
			if (visited[id] || !inCells[id])
				continue;
			List<int> island = new List<int>();
			Queue<int> open = new Queue<int>();
			open.Enqueue(id);
			// Marking a cell when it is queued, not when it is dequeued, puts each cell in the
			// queue only once.
			visited[id] = true;
			while (open.Count > 0)
			{
				int current = open.Dequeue();
				island.Add(current);
				for (int dr = -1; dr <= 1; dr++)
				{
					for (int dc = -1; dc <= 1; dc++)
					{
						int r = current / inColumns + dr;
						int c = current % inColumns + dc;
						int next = r * inColumns + c;
						// The column bounds stop wrap-around. With 4 columns, cell 4 (row 1,
						// column 0) with dc = -1 gives c = -1 and is rejected, even though next =
						// 3 is a valid id.
						if (r >= 0 && r < inRows && c >= 0 && c < inColumns && next < total && !visited[next] && inCells[next])
						{
							visited[next] = true;
							open.Enqueue(next);
						}
					}
				}
			}
			// Sorting makes the chain search try cells in ascending id order, so results are
			// repeatable for the same board.
			island.Sort();
			result.Add(island);
		}
		return result;
	}

	/// <summary>The longest chain of touching cells found inside an island within a fixed search budget.</summary>
	private static List<int> longestChain(List<int> inIsland, int inColumns)
	{
		List<int> best = new List<int>();
		List<int> current = new List<int>();
		int budget = kPathSearchBudget;
		// Stops early once a chain covers the whole group, since no longer one can exist.
		for (int i = 0; i < inIsland.Count && best.Count < inIsland.Count && budget > 0; i++)
		{
			extend(inIsland[i], inIsland, inColumns, current, ref best, ref budget);
		}
		return best;
	}

	private static void extend(int inCell, List<int> inIsland, int inColumns, List<int> ioCurrent, ref List<int> ioBest, ref int ioBudget)
	{
		ioBudget--;
		ioCurrent.Add(inCell);
		if (ioCurrent.Count > ioBest.Count)
			ioBest = new List<int>(ioCurrent);
		for (int i = 0; i < inIsland.Count && ioBudget > 0 && ioBest.Count < inIsland.Count; i++)
		{
			int next = inIsland[i];
			// A cell already in the current chain is skipped, so a chain never visits the same
			// cell twice.
			if (!ioCurrent.Contains(next) && touching(inCell, next, inColumns))
				extend(next, inIsland, inColumns, ioCurrent, ref ioBest, ref ioBudget);
		}
		// Backtrack: removing the cell lets the caller try its other neighbours from the shorter
		// chain.
		ioCurrent.RemoveAt(ioCurrent.Count - 1);
	}
}
