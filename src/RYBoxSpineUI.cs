using Remy;

/// <summary>
/// The chef box of the new chef screen: its skin is the box's kind; it idles, then opens.
/// </summary>
public class RYBoxSpineUI : RYSpineAnimationUIModel
{
	public void AssignBoxProperties( ChefBoxes inBox )
	{
		AssignSpine( RYCellDisplayManager.SharedInstance() != null ? RYCellDisplayManager.SharedInstance().getBoxSpineData() : null );
		switch( inBox )
		{
			case ChefBoxes.eRareChefBox:		ChangeSkin( "rare" ); break ;
			case ChefBoxes.eExquisiteChefBox:	ChangeSkin( "exquisite" ); break ;
			default:							ChangeSkin( "common" ); break ;
		}
	}

	public void PlayBoxAnimation( ChefBoxesAnimation inAnimation, bool inLoop )
	{
		PlayAnimation( inAnimation == ChefBoxesAnimation.eBoxOpen ? "open" : "idle", null, inLoop );
	}
}
