/*
 * Same shape as GoalDetail: goal type and sub-type set once, a publicly settable count, and recipe
 * health held privately.
 */
using Remy;

public class GoalDetailTemp
{
	public GoalType GOAL_TYPE { get; private set; }
	public int SubType { get; private set; }
	public int COUNT { get; set; }
	private int mRecipeHealth;

	public GoalDetailTemp(GoalType inGoalType, int inSubType, int inCount, int inRecipeHealth)
	{
		GOAL_TYPE = inGoalType;
		SubType = inSubType;
		COUNT = inCount;
		mRecipeHealth = inRecipeHealth;
	}
}
