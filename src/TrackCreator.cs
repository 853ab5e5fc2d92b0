/*
 * GenerateTracks flood-fills each group of touching track cells with a stack, and orderTrack
 * classifies the group and walks it into a Track. A cell's id is row * columns + column, so with 4
 * columns the cell at row 2, column 1 is 9.
 */
using System.Collections.Generic;
using Remy;

/// <summary>
/// Reads the level's track layout (one value a cell, 0 where no track lies) into tracks. Track cells join with their
/// neighbours left, right, above and below; a track with two loose ends is open and starts at its entry piece, one
/// without ends is closed and runs round.
/// </summary>
public static class TrackCreator
{
	public static List<Track> GenerateTracks(List<int> inTrackLayout, int inColumns, int inRows)
	{
		List<Track> tracks = new List<Track>();
		if (inTrackLayout == null)
			return tracks;
		// The loop also stops at rows * columns, so layout entries past the grid are never read.
		bool[] visited = new bool[inTrackLayout.Count];
		for (int id = 0; id < inTrackLayout.Count && id < inRows * inColumns; id++)
		{
			if (visited[id] || inTrackLayout[id] <= 0)
				continue;
			List<int> piece = new List<int>();
			Stack<int> open = new Stack<int>();
			open.Push(id);
			visited[id] = true;
			while (open.Count > 0)
			{
				int current = open.Pop();
				piece.Add(current);
				// Cells join the piece in stack order, not track order; orderTrack builds the path
				// order afterwards.
				foreach (int next in neighbours(current, inTrackLayout, inColumns, inRows))
				{
					if (!visited[next])
					{
						visited[next] = true;
						open.Push(next);
					}
				}
			}
			tracks.Add(orderTrack(piece, inTrackLayout, inColumns, inRows));
		}
		return tracks;
	}

	private static List<int> neighbours(int inId, List<int> inLayout, int inColumns, int inRows)
	{
		List<int> result = new List<int>();
		int row = inId / inColumns;
		int column = inId % inColumns;
		// Steps as (row, column) changes: right, down, left, up; the walk in orderTrack takes the
		// first free neighbour in this order.
		int[,] steps = new int[,] { { 0, 1 }, { 1, 0 }, { 0, -1 }, { -1, 0 } };
		for (int s = 0; s < 4; s++)
		{
			int r = row + steps[s, 0];
			int c = column + steps[s, 1];
			if (r >= 0 && r < inRows && c >= 0 && c < inColumns && inLayout[r * inColumns + c] > 0)
				result.Add(r * inColumns + c);
		}
		return result;
	}

	private static bool isEntryPiece(int inValue)
	{
		return inValue >= (int)TrackTypeSprite.eLeftEntry && inValue <= (int)TrackTypeSprite.eBottomRightEntry;
	}

	private static Track orderTrack(List<int> inCells, List<int> inLayout, int inColumns, int inRows)
	{
		List<int> ends = inCells.FindAll(c => neighbours(c, inLayout, inColumns, inRows).FindAll(inCells.Contains).Count <= 1);
		// Fewer than three cells is always open; a 2×2 block has no ends and four cells, so it is
		// closed.
		TrackType type = ends.Count > 0 || inCells.Count < 3 ? TrackType.eOpen : TrackType.eClosed;
		int start = inCells[0];
		foreach (int cell in inCells)
			start = System.Math.Min(start, cell);
		if (type == TrackType.eOpen && ends.Count > 0)
		{
			start = ends[0];
			foreach (int end in ends)
			{
				// Prefers an end holding an entry piece: for cells 0, 1, 2 of a 3-column, 1-row
				// grid with an entry piece only at 2, start is 2 and the order is 2, 1, 0.
				if (isEntryPiece(inLayout[end]) && !isEntryPiece(inLayout[start]))
					start = end;
			}
		}
		List<int> order = new List<int>();
		int current = start;
		// Each step takes the first unused neighbour in the piece; the walk stops where none is
		// left, so cells of a branching piece off that path are not in the order.
		while (current >= 0)
		{
			order.Add(current);
			int next = -1;
			foreach (int candidate in neighbours(current, inLayout, inColumns, inRows))
			{
				if (inCells.Contains(candidate) && !order.Contains(candidate))
				{
					next = candidate;
					break;
				}
			}
			current = next;
		}
		return new Track(type, order);
	}
}
