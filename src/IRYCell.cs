/// <summary>
/// A cell of the board (RYCell).
/// </summary>
public interface IRYCell
{
}
