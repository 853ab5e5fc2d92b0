using System;
using UnityEngine;

/// <summary>
/// The picker (spatula) or magic wand booster shown on the booster pop-ups.
/// </summary>
public class RYSpineUISpatula : RYSpineAnimationUIModel
{
	[ SerializeField ] private string mAnimationName = "animation" ;

	public void AssignSpatualProperties()
	{
		AssignSpine();
	}

	public void PlaySpineAnimation( Action< bool > inCallback = null )
	{
		PlayAnimation( mAnimationName, inCallback, true );
	}
}
