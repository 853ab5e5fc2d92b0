using Remy;

/// <summary>
/// Animation states of cells as the grid compares them with RYCell.getCurrentRunningAnimation().
/// </summary>
public static class AnimatingCells
{
	/// <summary>Nothing special running: the cell rests in its idle loop.</summary>
	public const CellAnimations NONE = CellAnimations.eIdle;
}
