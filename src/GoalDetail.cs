/*
 * One level goal: its type and sub-type are fixed at construction, and its count can be set by any
 * caller.
 */
using Remy;

public class GoalDetail
{
	public GoalType GOAL_TYPE { get; private set; }
	public int SubType { get; private set; }
	public int COUNT { get; set; }
	private int mRecipeHealth;

	public GoalDetail(GoalType inGoalType, int inSubType, int inCount, int inRecipeHealth)
	{
		GOAL_TYPE = inGoalType;
		SubType = inSubType;
		COUNT = inCount;
		mRecipeHealth = inRecipeHealth;
	}
}
