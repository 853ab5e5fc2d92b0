using UnityEngine;

/// <summary>
/// The burst of particles where a cell blasts.
/// </summary>
public class RYEachCellblastEffect : RYEffectPiece
{
	private const float kBurstDuration = 0.6f ;

	/// <summary>
	/// inPlay false only clears the piece (a blast that shows no burst).
	/// </summary>
	public void StartParticleAnimation( bool inPlay )
	{
		if( !inPlay )
		{
			Finish();
			return ;
		}
		ParticleSystem particles = Need< ParticleSystem >();
		particles.Play( true );
		FinishAfter( kBurstDuration );
	}
}
