using DG.Tweening;
using UnityEngine;

/// <summary>
/// The broomstick booster sweeping the board row by row, from one side to the other.
/// </summary>
public class RYBroomStick : RYEffectPiece
{
	private const float kStepDuration = 0.25f ;

	public void startSweeping( Vector3[] inPoints )
	{
		Begin( transform.position );
		SPINE.setSkeletonAsset( RYCellDisplayManager.SharedInstance().getBroomStickSkeletonDataFromResource() );
		SPINE.ChangeOrder( 60 );
		SPINE.playAnimationNoRandom( "sweep", true );
		if( inPoints == null || inPoints.Length == 0 )
		{
			Finish();
			return ;
		}
		Vector3[] path = new Vector3[ inPoints.Length + 1 ];
		path[ 0 ] = transform.position ;
		inPoints.CopyTo( path, 1 );
		transform.DOPath( path, kStepDuration * inPoints.Length ).SetEase( Ease.Linear ).OnComplete( Finish );
	}
}
