/// <summary>
/// A spine made to look like a particle burst (stars, sparkles) behind a UI item.
/// </summary>
public class RYSpineParticleSystem : RYSpineAnimationUIModel
{
	public void AssignParticleSystemProperties()
	{
		AssignSpine();
	}

	public void PlaySpineAnimation( string inAnimationName, bool inLoop = false )
	{
		PlayAnimation( inAnimationName, null, inLoop );
	}
}
