using DG.Tweening;
using Remy;
using UnityEngine;

/// <summary>
/// The chopped pieces of a matched ingredient falling into the recipe, or into the collecting blocker that takes them.
/// </summary>
public class RYIngredientCutPieces : RYEffectPiece
{
	private const float kFallDuration = 0.6f ;
	private const float kArcHeight = 1.0f ;

	/// <summary>
	/// Falls to inDestination; inIntoCollectible says it is a grocery bag or jam jar rather than the recipe or the chef.
	/// </summary>
	public void startAnimation( Vector3 inFrom, RYCell inCell, Vector3 inDestination, bool inIntoCollectible = true )
	{
		Begin( inFrom );
		IngredientsType ingredient = inCell != null ? inCell.CELL_INDEX : IngredientsType.eNone ;
		SPINE.setSkeletonAsset( RYCellDisplayManager.SharedInstance().getSkeletonDataForCell( ingredient, RYGridConfigManger.Instance().getCurrentLevelIngredientSet() ), inCell );
		SPINE.playAnimationNoRandom( "chop", false );
		SPINE.ChangeOrder( 40 );
		Vector3 top = ( inFrom + inDestination ) * 0.5f + new Vector3( 0f, kArcHeight, 0f );
		transform.DOPath( new Vector3[] { inFrom, top, inDestination }, kFallDuration, PathType.CatmullRom ).SetEase( Ease.InQuad ).OnComplete( () =>
		{
			Finish();
			if( !inIntoCollectible )
			{
				GameEventManager.Instance.onEventPieceFallCompleted();
			}
		} );
	}
}
