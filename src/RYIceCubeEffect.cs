using UnityEngine;

/// <summary>
/// The shards of an ice cover breaking off a cell.
/// </summary>
public class RYIceCubeEffect : RYEffectPiece
{
	public void startAnimation()
	{
		Begin( transform.position );
		SPINE.setSkeletonAsset( RYCellDisplayManager.SharedInstance().getIceSkeletonData() );
		SPINE.ChangeOrder( 30 );
		PlayOnceThenFinish( "ice_break" );
	}
}
