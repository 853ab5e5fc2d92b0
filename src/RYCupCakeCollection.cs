/*
 * Places a collection piece at a board position, gives it the blocker's skeleton looping "idle",
 * and sends it flying toward a goal chosen by a filter.
 */
using Remy;
using UnityEngine;

/// <summary>
/// A cupcake (counter blocker) leaving the board for its goal.
/// </summary>
public class RYCupCakeCollection : RYGoalCollectionPiece
{
	public void startAnimation( Vector3 inPosition, IngredientBlockers inBlocker, IngredientsType inIngredient, RYCell inCell )
	{
		Begin( inPosition );
		SPINE.setSkeletonAsset( RYCellDisplayManager.SharedInstance().getBlockerSkeletonData( inBlocker ), inCell );
		SPINE.playAnimationNoRandom( "idle", true );
		// The filter accepts only a blocker goal whose subtype is a cupcake blocker; when the
		// flight ends, the counter blocker goals panel is refreshed.
		FlyToGoal( ( GoalDetail inGoal ) => inGoal.GOAL_TYPE == GoalType.eBlockers && RYGamePlayer.SharedInstance().IsCupCakeBlocker( (IngredientBlockers)inGoal.SubType ), 0.2f,
			() => RYGamePlayer.SharedInstance().updateCounterBlockerGoalsPanel() );
	}
}
