using Remy;
using UnityEngine;

/// <summary>
/// A wobbly jelly cleared from the board, going to its goal.
/// </summary>
public class RYWobblyJellyCollection : RYGoalCollectionPiece
{
	public void startAnimation( Vector3 inPosition, IngredientsType inIngredient )
	{
		Begin( inPosition );
		SPINE.setSkeletonAsset( RYCellDisplayManager.SharedInstance().getBlockerSkeletonData( IngredientBlockers.eWobblyJelly ) );
		SPINE.playAnimationNoRandom( "idle", true );
		FlyToGoal( ( GoalDetail inGoal ) => inGoal.GOAL_TYPE == GoalType.eBlockers && inGoal.SubType == (int)IngredientBlockers.eWobblyJelly, 0.2f,
			() => RYGamePlayer.SharedInstance().updateWobblyJellyGoalsPanel() );
	}
}
