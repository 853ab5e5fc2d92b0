using System;

/// <summary>
/// A character of the level-complete cut scenes (Bob, the gingerbread man, Humpy, the gummy bear, the bunny),
/// standing in the kitchen among the appliances.
/// </summary>
public class RYHintBobController : RYSpineAnimationModel
{
	public enum ItemAnimType
	{
		eBob = 0,
		eGingiMan,
		eHumpy,
		eGummyBear,
		eBunny
	}

	public void AssignCutSceneItemProperties( ItemAnimType inItemType )
	{
		ReInitialize();
	}

	/// <summary>
	/// Plays a cut scene animation; a time scale of 0 holds its first pose until it is played again.
	/// </summary>
	public void PlayCutSceneItemAnimation( string inAnimationName, bool inLoop, float inTimeScale, Action< bool > inCallback )
	{
		PlayAnimation( inAnimationName, inCallback, inLoop, inTimeScale );
	}
}
