using Spine.Unity;

/// <summary>
/// A UI spine whose skeleton data and skin the offer or shop cell hands it.
/// </summary>
public class RYGenericUISpineAnimation : RYSpineAnimationUIModel
{
	public void AssignUISpineProperties( SkeletonDataAsset inAsset, string inSkinName = null )
	{
		AssignSpine( inAsset );
		ChangeSkin( inSkinName );
	}
}
