using Remy;
using UnityEngine;

/// <summary>
/// A reward star that leaves a cell for the stars goal (or for the place it is given).
/// </summary>
public class RYStarCollection : RYGoalCollectionPiece
{
	private const int kStarsGoalSubType = 6 ;

	/// <summary>
	/// inDestination Vector3.zero sends the reward to the stars goal of the goal panel.
	/// </summary>
	public void StartAnimation( Vector3 inPosition, Vector3 inDestination, RewardTypes inReward )
	{
		Begin( inPosition );
		SpriteRenderer star = Need< SpriteRenderer >();
		star.sprite = RYCellDisplayManager.SharedInstance().getSpriteForReward( inReward );
		star.sortingOrder = 40 ;
		Vector3 destination = inDestination != Vector3.zero ? inDestination
			: GoalPosition( ( GoalDetail inGoal ) => inGoal.GOAL_TYPE == GoalType.eIngredient && inGoal.SubType == kStarsGoalSubType );
		FlyTo( destination, 0.1f, () => RYGamePlayer.SharedInstance().updateStarsGoalsPanel() );
	}
}
