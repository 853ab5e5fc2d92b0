using UnityEngine;

/// <summary>
/// An appliance of the special event map: idles while locked, plays its unlock and then loops.
/// </summary>
public class RYSpineUISpecialEventAppliances : RYSpineAnimationUIModel
{
	[ SerializeField ] private string mUnlockAnimationName = "unlock" ;
	[ SerializeField ] private string mUnlockedLoopName = "loop" ;

	private bool mIsUnlocked ;

	public void AssignSpineProperties()
	{
		AssignSpine();
	}

	public void PlayUnlockAnimation()
	{
		mIsUnlocked = true ;
		PlayAnimation( mUnlockAnimationName, ( bool inDone ) =>
		{
			if( mIsUnlocked && getCurrentAnimationName() == mUnlockAnimationName )
			{
				PlayAnimation( mUnlockedLoopName, null, true );
			}
		} );
	}

	public void PlayLockedAnimation( string inAnimationName, bool inIsUnlocked )
	{
		mIsUnlocked = inIsUnlocked ;
		PlayAnimation( inAnimationName, null, true );
	}
}
