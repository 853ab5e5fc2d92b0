using DG.Tweening;
using UnityEngine;

/// <summary>
/// The chef's info panel on the chef screen (its story); opened from the upgrade panel or straight from the ring.
/// </summary>
public class RYChefInfoUI : MonoBehaviour
{
	private const float kSlideDuration = 0.3f ;

	[ SerializeField ] private RectTransform	mPanel ;
	[ SerializeField ] private RYChefUpgradeUI	mUpgradeUI ;

	private bool mIsBypass ;

	/// <summary>
	/// The panel was opened straight from the ring: going back closes the chef rather than returning to the upgrade panel.
	/// </summary>
	public bool IS_BYPASS
	{
		get{ return mIsBypass ;}
		set{ mIsBypass = value ;}
	}

	/// <summary>
	/// The info button: goes back from the info panel to the upgrade panel.
	/// </summary>
	public void OnInfoButtonClicked()
	{
		KillAllTweens();
		mPanel.DOScale( Vector3.zero, kSlideDuration ).OnComplete( () =>
		{
			gameObject.SetActive( false );
			mPanel.localScale = Vector3.one ;
			if( mUpgradeUI != null )
			{
				mUpgradeUI.gameObject.SetActive( true );
			}
		} );
	}

	public void OnPopClosed()
	{
		mIsBypass = false ;
	}

	public void KillAllTweens()
	{
		mPanel.DOKill();
	}
}
