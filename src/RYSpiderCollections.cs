using Remy;
using UnityEngine;

/// <summary>
/// The spider that runs out of a broken pot and goes to the pot's goal.
/// </summary>
public class RYSpiderCollections : RYGoalCollectionPiece
{
	public void Animate( IngredientBlockers inPot, Vector3 inPosition )
	{
		Begin( inPosition );
		SPINE.setSkeletonAsset( RYCellDisplayManager.SharedInstance().getBlockerSkeletonData( inPot ) );
		SPINE.playAnimationNoRandom( "spider_run", true );
		FlyToGoal( ( GoalDetail inGoal ) => inGoal.GOAL_TYPE == GoalType.eBlockers && inGoal.SubType == (int)inPot, 0.3f,
			() => RYGamePlayer.SharedInstance().updateBlockerGoalsPanel( inPot ) );
	}
}
