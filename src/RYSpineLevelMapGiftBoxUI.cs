using System;

/// <summary>
/// The chests of the level map (badge chest, tournament gifts) and of the badge chest screen.
/// </summary>
public class RYSpineLevelMapGiftBoxUI : RYSpineAnimationUIModel
{
	public void AssignGiftLevelMapProperties()
	{
		AssignSpine();
	}

	public void PlaySpineAnimation( string inAnimationName, bool inLoop = false, Action< bool > inCallback = null )
	{
		PlayAnimation( inAnimationName, inCallback, inLoop );
	}
}
