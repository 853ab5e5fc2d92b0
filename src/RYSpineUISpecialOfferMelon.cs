using System;

/// <summary>
/// The melon of the combo pack offer; the skin names the pack.
/// </summary>
public class RYSpineUISpecialOfferMelon : RYSpineAnimationUIModel
{
	public void AssignSpecialOfferUIProperties()
	{
		AssignSpine( RYCellDisplayManager.SharedInstance() != null ? RYCellDisplayManager.SharedInstance().GetUISpecialOfferMelonSpineData() : null );
	}

	public void PlayAnimation( string inAnimationName, string inSkinName, Action< bool > inCallback = null )
	{
		ChangeSkin( inSkinName );
		PlayAnimation( inAnimationName, inCallback, true );
	}
}
