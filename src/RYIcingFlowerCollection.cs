using Remy;
using UnityEngine;

/// <summary>
/// The ice cream of an icing-flower blocker whose last layer broke, going to its goal.
/// </summary>
public class RYIcingFlowerCollection : RYGoalCollectionPiece
{
	[ SerializeField ] private SpriteRenderer mIceCream ;

	/// <summary>
	/// inLayers and inLayerOrder are the blocker's layers (all broken by now); the piece takes the blocker's ice cream look.
	/// </summary>
	public void startAnimation( Vector3 inLocalPosition, cellSpinAnimationModel[] inLayers, SpriteRenderer inIceCream, IngredientsType[] inLayerOrder )
	{
		Begin( transform.position );
		SpriteRenderer iceCream = mIceCream != null ? mIceCream : Need< SpriteRenderer >();
		if( inIceCream != null )
		{
			iceCream.sprite = inIceCream.sprite ;
		}
		iceCream.sortingOrder = 40 ;
		FlyToGoal( ( GoalDetail inGoal ) => inGoal.GOAL_TYPE == GoalType.eBlockers && inGoal.SubType == (int)IngredientBlockers.eIcingFlowers, 0.2f,
			() => RYGamePlayer.SharedInstance().updateBlockerGoalsPanel( IngredientBlockers.eIcingFlowers ) );
	}
}
