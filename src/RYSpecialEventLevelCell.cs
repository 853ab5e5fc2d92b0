using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One level of the special event map: its number, lock state and the badges won on it.
/// </summary>
public class RYSpecialEventLevelCell : MonoBehaviour
{
	#region VARIABLES

	[ SerializeField ] private TextMeshProUGUI	mLevelNumberText ;
	[ SerializeField ] private Image			mLockStatusImage ;
	[ SerializeField ] private GameObject[]		mBadges ;
	[ SerializeField ] private GameObject		mCurrentLevelMarker ;

	private bool	mIsUnlocked ;

	#endregion

	public bool IS_UNLOCKED { get { return mIsUnlocked ; } }

	public void Initialize( int inLevelNumber, bool inIsUnlocked, int inBadgeCount, bool inIsCurrentLevel )
	{
		mIsUnlocked = inIsUnlocked ;
		mLevelNumberText.text = inLevelNumber.ToString();
		for( int i = 0; mBadges != null && i < mBadges.Length; i++ )
		{
			mBadges[ i ].SetActive( i < inBadgeCount );
		}
		mCurrentLevelMarker.SetActive( inIsCurrentLevel );
	}

	public void AssignLockStatusSprite( Sprite inSprite )
	{
		mLockStatusImage.sprite = inSprite ;
	}

	/// <summary>
	/// The level just opened: shows it locked, then turns it to its unlocked look with a small bounce.
	/// </summary>
	public void AnimateLevelCell( Sprite inLockedSprite, Sprite inUnlockedSprite )
	{
		mLockStatusImage.sprite = inLockedSprite ;
		transform.DOKill();
		transform.DOPunchScale( new Vector3( 0.2f, 0.2f, 0.2f ), 0.5f ).SetDelay( 0.3f ).OnStart( () => mLockStatusImage.sprite = inUnlockedSprite );
	}
}
