using System;

/// <summary>
/// State shared by the in-game booster scroll view and its cells: the selected cell and who hears when a cell is tapped.
/// </summary>
public class ScrollViewContext
{
	public int SelectedIndex ;
	public Action< int > OnSelectedIndexChanged ;
}
