using System;

/// <summary>
/// Bob, the chef of the pop-ups, as a UI spine.
/// </summary>
public class RYSpineUIBOB : RYSpineAnimationUIModel
{
	public void AssignUIBOBProperties()
	{
		AssignSpine( RYCellDisplayManager.SharedInstance() != null ? RYCellDisplayManager.SharedInstance().getUIBobSpineData() : null );
	}

	public void PlayUIBOBAnimation( string inAnimationName, bool inLoop = false, Action< bool > inCallback = null )
	{
		PlayAnimation( inAnimationName, inCallback, inLoop );
	}
}
