/*
 * Per-blocker state of a colour eater. The empty constructor keeps the defaults (one move per
 * jump, one move and one ingredient left, move-based, not noisy), and the other constructor sets
 * all five fields.
 */
using Remy;

public class ColorEaterData
{
	public int m_movesToJump = 1;
	public int m_remainingMovesToBlockerUpdate = 1;
	public int m_remainingIngredientLeftToEat = 1;
	public BlockerBehaviour m_behaviour = BlockerBehaviour.eMoveBased;
	public bool m_isNoisyRat;

	public ColorEaterData()
	{
	}

	/// <summary>
	/// Parameter order differs from the fields: inRemainingMoves fills the update countdown and
	/// inMaxIngredients fills the ingredients left to eat.
	/// </summary>
	public ColorEaterData(int inMovesToJump, BlockerBehaviour inBehaviour, int inRemainingMoves, int inMaxIngredients, bool inIsNoisy)
	{
		m_movesToJump = inMovesToJump;
		m_behaviour = inBehaviour;
		m_remainingMovesToBlockerUpdate = inRemainingMoves;
		m_remainingIngredientLeftToEat = inMaxIngredients;
		m_isNoisyRat = inIsNoisy;
	}
}
