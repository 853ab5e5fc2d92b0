using DG.Tweening;
using Remy;
using UnityEngine;

/// <summary>
/// The bits of a blocker that break off when a match next to it (or a booster) hits it.
/// </summary>
public class RYBlockerPieces : RYEffectPiece
{
	private const float kBurstDuration = 0.5f ;

	/// <summary>
	/// inLastLayer says the blocker broke for good (the pieces fly further).
	/// </summary>
	public void animateBlockerPieces( Vector3 inPosition, IngredientBlockers inBlocker, IngredientsType inIngredient, bool inLastLayer )
	{
		Begin( inPosition );
		SPINE.setSkeletonAsset( RYCellDisplayManager.SharedInstance().getBlockerSkeletonData( inBlocker ) );
		SPINE.ChangeOrder( 30 );
		SPINE.playAnimationNoRandom( "pieces", false );
		transform.localScale = Vector3.one ;
		transform.DOScale( Vector3.one * ( inLastLayer ? 1.6f : 1.2f ), kBurstDuration ).SetEase( Ease.OutQuad ).OnComplete( Finish );
	}
}
