using UnityEngine;

/// <summary>
/// The confetti burst beside a newly opened chef.
/// </summary>
public class RYSpineSpecialEventDustEffect : RYSpineAnimationUIModel
{
	[ SerializeField ] private string mConfettiAnimationName = "animation" ;

	public void AssignSpineProperties()
	{
		AssignSpine();
	}

	public void PlayConfettiAnimation()
	{
		gameObject.SetActive( true );
		PlayAnimation( mConfettiAnimationName, ( bool inDone ) => gameObject.SetActive( false ) );
	}
}
