using UnityEngine;

/// <summary>
/// The glow that turns round the in-game booster the player is hinted to use.
/// </summary>
public class RYBoosterRadialEffect : MonoBehaviour
{
	[ SerializeField ] private ParticleSystem mParticles ;

	/// <summary>
	/// Puts the glow on the booster's icon.
	/// </summary>
	public void Initialize( Transform inTarget )
	{
		transform.position = inTarget.position ;
	}

	public void Play( bool inWithChildren )
	{
		mParticles.Play( inWithChildren );
	}

	public void Stop( bool inWithChildren )
	{
		mParticles.Stop( inWithChildren );
	}
}
