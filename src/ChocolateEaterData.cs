/// <summary>
/// Counters for one chocolate eater: chocolate eaten so far against a maximum of 3, plus match
/// counts starting at 1.
/// </summary>
public class ChocolateEaterData
{
	public int m_maxChocolateToEat = 3;
	public int m_totalChocolateAteSoFar;
	public int m_awakeMatchCount = 1;
	public int m_AwakeAdjacentMatchLeft = 1;
	public bool m_IsAdjacentMatchMadeInThisTurn;
}
