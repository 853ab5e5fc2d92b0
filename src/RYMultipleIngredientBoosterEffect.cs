using UnityEngine;

/// <summary>
/// The swirl over a cell the multiple-ingredient converter turns.
/// </summary>
public class RYMultipleIngredientBoosterEffect : RYEffectPiece
{
	public void StartAnimation( Vector3 inPosition )
	{
		Begin( inPosition );
		SPINE.setSkeletonAsset( RYCellDisplayManager.SharedInstance().getBoosterSkeletonDataFromResource( Remy.IngredientBoosters.eMultipleIngredientConverter ) );
		SPINE.ChangeOrder( 30 );
		PlayOnceThenFinish( "animation" );
	}
}
