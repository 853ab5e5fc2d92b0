using System.Collections.Generic;

/// <summary>
/// The islands of a board flattened row after row: each group of touching cells (sides and corners) marked true,
/// as the grid ids it holds.
/// </summary>
public static class IsLandAlgo
{
	public static List<object> allPossibleMatches(int inRows, int inColumns, List<bool> inCells)
	{
		List<object> islands = new List<object>();
		foreach (List<int> island in FloodFillingAlgo.islands(inRows, inColumns, inCells))
		{
			islands.Add(island);
		}
		return islands;
	}
}
