/*
 * Flies a thrown blocker or ingredient from inFrom to inTo along a Catmull-Rom path through a
 * point kArcHeight above the midpoint. Each overload sets the skeleton for its kind against the
 * target cell and loops an idle or flying animation. Both then call Throw, which finishes the
 * effect piece on arrival and passes true to inOnLanded.
 */
using System;
using DG.Tweening;
using Remy;
using UnityEngine;

/// <summary>
/// What a plant, toaster or popcorn machine throws onto a cell: it flies there in an arc and says when it landed.
/// </summary>
public class RYIngredientSeed : RYEffectPiece
{
	private const float kArcHeight = 1.5f ;

	public void startAnimation( IngredientBlockers inThrown, Vector3 inFrom, Vector3 inTo, float inTime, RYCell inTarget, Action< bool > inOnLanded )
	{
		Begin( inFrom );
		SPINE.setSkeletonAsset( RYCellDisplayManager.SharedInstance().getBlockerSkeletonData( inThrown ), inTarget );
		SPINE.playAnimationNoRandom( "idle", true );
		Throw( inFrom, inTo, inTime, inOnLanded );
	}

	public void startAnimation( IngredientsType inThrown, Vector3 inFrom, Vector3 inTo, float inTime, RYCell inTarget, Action< bool > inOnLanded )
	{
		Begin( inFrom );
		SPINE.setSkeletonAsset( RYCellDisplayManager.SharedInstance().getSkeletonDataForFlying( inThrown, RYGridConfigManger.Instance().getCurrentLevelIngredientSet() ), inTarget );
		SPINE.playAnimationNoRandom( RYCellDisplayManager.SharedInstance().getIngridientFlyingAnimationName( inThrown ), true );
		Throw( inFrom, inTo, inTime, inOnLanded );
	}

	private void Throw( Vector3 inFrom, Vector3 inTo, float inTime, Action< bool > inOnLanded )
	{
		SPINE.ChangeOrder( 40 );
		Vector3 top = ( inFrom + inTo ) * 0.5f + new Vector3( 0f, kArcHeight, 0f );
		// The duration is at least 0.01 s, so a zero or negative time still makes a real tween and
		// the landing callback still fires.
		transform.DOPath( new Vector3[] { inFrom, top, inTo }, Mathf.Max( inTime, 0.01f ), PathType.CatmullRom ).SetEase( Ease.Linear ).OnComplete( () =>
		{
			Finish();
			if( inOnLanded != null )
			{
				inOnLanded( true );
			}
		} );
	}
}
