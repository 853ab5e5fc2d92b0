using System;

/// <summary>
/// The spine of the Facebook login button on the level map.
/// </summary>
public class RYSpineUISocialLogin : RYSpineAnimationUIModel
{
	public void AssignSocialLoginUIProperties()
	{
		AssignSpine( RYCellDisplayManager.SharedInstance() != null ? RYCellDisplayManager.SharedInstance().GetUISocialLoginSpineData() : null );
	}

	public void PlayJumpAnimation( string inAnimationName, Action< bool > inCallback = null )
	{
		PlayAnimation( inAnimationName, inCallback, true );
	}
}
