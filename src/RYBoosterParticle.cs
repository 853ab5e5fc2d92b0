using Remy;
using UnityEngine;

/// <summary>
/// The particles of a row, column or bomb booster going off, in the booster ingredient's colour.
/// </summary>
public class RYBoosterParticle : RYEffectPiece
{
	private const float kParticleDuration = 0.8f ;

	public void startAnimation( Vector3 inPosition, IngredientBoosters inBooster, IngredientsType inIngredient )
	{
		Begin( inPosition );
		transform.rotation = Quaternion.Euler( 0f, 0f, inBooster == IngredientBoosters.eVerticalBooster ? 90f : 0f );
		ParticleSystem particles = Need< ParticleSystem >();
		particles.startColor = RYCellDisplayManager.SharedInstance().getScoreTextColor( inIngredient );
		particles.Play( true );
		FinishAfter( kParticleDuration );
	}
}
