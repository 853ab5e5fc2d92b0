using System;
using UnityEngine;

/// <summary>
/// The first-launch cut scene: Bob's long spine animation, played once.
/// </summary>
public class RYBobCutSceneSpineAnimation : RYSpineAnimationUIModel
{
	[ SerializeField ] private string mCutSceneAnimationName = "animation" ;

	public void AssignSpineProperties()
	{
		AssignSpine();
	}

	/// <summary>
	/// Plays the cut scene; the callback gets true when it has played to its end.
	/// </summary>
	public void PlayBobCutSceneAnimation( Action< bool > inCallback )
	{
		PlayAnimation( mCutSceneAnimationName, inCallback );
	}
}
