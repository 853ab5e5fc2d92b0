using System;

/// <summary>
/// Bob holding the special offer on the level map, the shop and the offer screens; the skin names the offer's currency.
/// </summary>
public class RYSpineUISpecialOfferBOB : RYSpineAnimationUIModel
{
	public void AssignSpecialOfferUIProperties()
	{
		AssignSpine( RYCellDisplayManager.SharedInstance() != null ? RYCellDisplayManager.SharedInstance().GetUISpecialOfferBOBSpineData() : null );
	}

	public void PlayAnimation( string inAnimationName, string inSkinName, Action< bool > inCallback = null )
	{
		ChangeSkin( inSkinName );
		PlayAnimation( inAnimationName, inCallback, true );
	}
}
