using Remy;
using UnityEngine;

/// <summary>
/// The puff of dust where a pest or a blocker is cleared.
/// </summary>
public class RYDustEffect : RYEffectPiece
{
	public void startAnimation( Vector3 inPosition, IngredientsType inIngredient )
	{
		Begin( inPosition );
		SPINE.changeSkin( inIngredient.ToString() );
		SPINE.ChangeOrder( 30 );
		PlayOnceThenFinish( "dust" );
	}
}
