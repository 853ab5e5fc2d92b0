using System;

/// <summary>
/// The jumping gift of the share and beat-your-friends buttons.
/// </summary>
public class RYSpineUISocialGift : RYSpineAnimationUIModel
{
	private const string kJumpAnimation = "jump" ;

	public void AssignSocialGiftUIProperties()
	{
		AssignSpine( RYCellDisplayManager.SharedInstance() != null ? RYCellDisplayManager.SharedInstance().GetUISocialGiftSpineData() : null );
	}

	public void PlayJumpAnimation( Action< bool > inCallback = null )
	{
		PlayAnimation( kJumpAnimation, inCallback, true );
	}
}
