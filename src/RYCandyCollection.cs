/*
 * Flies an ingredient's flying spine, taken from the current level's ingredient set, from a cell
 * to that ingredient's goal, then refreshes the items goals panel.
 */
using Remy;
using UnityEngine;

/// <summary>
/// A candy out of a candy basket, going to the candy goal.
/// </summary>
public class RYCandyCollection : RYGoalCollectionPiece
{
	public void startAnimation( Vector3 inPosition, IngredientBlockers inBlocker, IngredientsType inIngredient, RYCell inCell )
	{
		Begin( inPosition );
		SPINE.setSkeletonAsset( RYCellDisplayManager.SharedInstance().getSkeletonDataForFlying( inIngredient, RYGridConfigManger.Instance().getCurrentLevelIngredientSet() ), inCell );
		SPINE.playAnimationNoRandom( RYCellDisplayManager.SharedInstance().getIngridientFlyingAnimationName( inIngredient ), true );
		// Picks only an ingredient goal whose SubType equals this ingredient's number.
		FlyToGoal( ( GoalDetail inGoal ) => inGoal.GOAL_TYPE == GoalType.eIngredient && inGoal.SubType == (int)inIngredient, 0.1f,
			() => RYGamePlayer.SharedInstance().updateItemsGoalsPanel() );
	}
}
