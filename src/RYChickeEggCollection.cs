using Remy;
using UnityEngine;

/// <summary>
/// A chick hatched from an egg blocker, going to its goal.
/// </summary>
public class RYChickeEggCollection : RYGoalCollectionPiece
{
	public void startAnimation( Vector3 inPosition, IngredientBlockers inBlocker )
	{
		Begin( inPosition );
		SPINE.setSkeletonAsset( RYCellDisplayManager.SharedInstance().getBlockerSkeletonData( inBlocker ) );
		SPINE.playAnimationNoRandom( "chick_fly", true );
		FlyToGoal( ( GoalDetail inGoal ) => inGoal.GOAL_TYPE == GoalType.eBlockers && inGoal.SubType == (int)inBlocker, 0.2f,
			() => RYGamePlayer.SharedInstance().updateChickenEggBlockerGoalsPanel() );
	}
}
