using UnityEngine;

/// <summary>
/// A flash over a cell (a blocker hit, a pest removed).
/// </summary>
public class RYFlashEffectPiece : RYEffectPiece
{
	public void StartAnimation( Vector3 inPosition )
	{
		Begin( inPosition );
		SPINE.ChangeOrder( 30 );
		PlayOnceThenFinish( "flash" );
	}
}
