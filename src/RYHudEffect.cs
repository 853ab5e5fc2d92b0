using Remy;
using UnityEngine;

/// <summary>
/// The sparkle on a goal of the goal panel when the goal is reached.
/// </summary>
public class RYHudEffect : RYEffectPiece
{
	public void startAnimation( Vector3 inPosition, IngredientsType inType, bool inRunAnimation )
	{
		Begin( inPosition );
		if( !inRunAnimation )
		{
			Finish();
			return ;
		}
		SPINE.changeSkin( inType == IngredientsType.eMoves ? "moves" : "default" );
		SPINE.ChangeOrder( 50 );
		PlayOnceThenFinish( "animation" );
	}
}
