/*
 * Plays a blocker's looping idle spine at a cell, flies it to the matching blocker goal, then
 * refreshes the basket goals panel.
 */
using Remy;
using UnityEngine;

/// <summary>
/// An emptied candy basket going to its goal.
/// </summary>
public class RYBasketCollection : RYGoalCollectionPiece
{
	public void startAnimation( Vector3 inPosition, IngredientBlockers inBlocker, IngredientsType inIngredient, RYCell inCell )
	{
		Begin( inPosition );
		SPINE.setSkeletonAsset( RYCellDisplayManager.SharedInstance().getBlockerSkeletonData( inBlocker ), inCell );
		SPINE.playAnimationNoRandom( "idle", true );
		// Picks only a blocker goal whose SubType equals this blocker's number.
		FlyToGoal( ( GoalDetail inGoal ) => inGoal.GOAL_TYPE == GoalType.eBlockers && inGoal.SubType == (int)inBlocker, 0.2f,
			() => RYGamePlayer.SharedInstance().updateBasketBlockerGoalsPanel() );
	}
}
