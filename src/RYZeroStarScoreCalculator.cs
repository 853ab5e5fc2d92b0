using System.Collections.Generic;
using Remy;

/// <summary>
/// The score a player reaches by just finishing a level with no star: the recipe hit points plus what completing
/// every goal brings, over a level of the given moves.
/// </summary>
public class RYZeroStarScoreCalculator
{
	private const float kPointsPerMove = 60f;

	public float getZeroStarScore(double inHitPoints, int inTargetMoves, List<GoalDetail> inGoals)
	{
		float score = (float)inHitPoints + inTargetMoves * kPointsPerMove;
		if (inGoals != null)
		{
			for (int i = 0; i < inGoals.Count; i++)
			{
				score += inGoals[i].COUNT * goalWeight(inGoals[i].GOAL_TYPE);
			}
		}
		return score;
	}

	private static float goalWeight(GoalType inGoalType)
	{
		switch (inGoalType)
		{
			case GoalType.eBlockers: return 50f;
			case GoalType.eCollectible: return 50f;
			case GoalType.eHiddenObject: return 80f;
			case GoalType.eRecipe: return 100f;
			default: return 10f;
		}
	}
}
