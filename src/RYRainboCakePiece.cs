using Remy;
using UnityEngine;

/// <summary>
/// A layer of a rainbow cake, in its ingredient's colour, going to the rainbow cake goal.
/// </summary>
public class RYRainboCakePiece : RYGoalCollectionPiece
{
	public void StartAnimation( IngredientsType inLayer )
	{
		Begin( transform.position );
		SPINE.setSkeletonAsset( RYCellDisplayManager.SharedInstance().getBlockerSkeletonData( IngredientBlockers.eRainbowCake ) );
		SPINE.changeSkin( inLayer.ToString() );
		SPINE.playAnimationNoRandom( "idle", true );
		FlyToGoal( ( GoalDetail inGoal ) => inGoal.GOAL_TYPE == GoalType.eBlockers && inGoal.SubType == (int)IngredientBlockers.eRainbowCake, 0.2f,
			() => RYGamePlayer.SharedInstance().updateRainbowCakeGoalsPanel() );
	}
}
