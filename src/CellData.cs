/// <summary>
/// Data of one cell of the in-game booster scroll view: the booster (InGameUIDisplay) it shows.
/// </summary>
public class CellData
{
	public int cellID ;
}
