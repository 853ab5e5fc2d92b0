/*
 * Shows one achievement banner with localized title and description, slides it in from above,
 * holds it, slides it back out and then removes itself. InitPanel must run once, with the banner
 * already at its on-screen layout position, because that position becomes the slide target.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

/// <summary>
/// The banner that drops in when an achievement is reached, stays a moment and leaves; then the next one may come.
/// </summary>
public class RYAchievementPanel : MonoBehaviour
{
	#region VARIABLES

	private const float kMoveDuration = 0.4f ;
	private const float kStayDuration = 2.0f ;

	[ SerializeField ] private RectTransform	mBanner ;
	[ SerializeField ] private TextMeshProUGUI	mTitleText ;
	[ SerializeField ] private TextMeshProUGUI	mDescriptionText ;
	[ SerializeField ] private float			mHiddenOffsetY = 400f ;

	#endregion

	public void InitPanel( AchievedPanelDataStruct inData )
	{
		mTitleText.text = RYLocalizationManager.SharedInstance().getLocalizedString( inData.mTitle );
		mDescriptionText.text = RYLocalizationManager.SharedInstance().getLocalizedString( inData.mDescription );
		Vector2 shown = mBanner.anchoredPosition ;
		// Positive Y is upward in UI anchored space, so the default 400 parks the banner above its
		// shown spot.
		Vector2 hidden = shown + new Vector2( 0f, mHiddenOffsetY );
		mBanner.anchoredPosition = hidden ;
		// Runs for 0.4 + 2.0 + 0.4 = 2.8 seconds; the OutBack and InBack eases overshoot slightly
		// at each end.
		Sequence sequence = DOTween.Sequence();
		sequence.Append( mBanner.DOAnchorPos( shown, kMoveDuration ).SetEase( Ease.OutBack ) );
		sequence.AppendInterval( kStayDuration );
		sequence.Append( mBanner.DOAnchorPos( hidden, kMoveDuration ).SetEase( Ease.InBack ) );
		sequence.OnComplete( OnPanelDone );
	}

	/// <summary>
	/// Tells the interface manager the slot is free before destroying this object, so the next
	/// banner can be queued.
	/// </summary>
	private void OnPanelDone()
	{
		RYUserInterfaceManager.SharedInstance().RemovedAchievementPanel();
		Destroy( gameObject );
	}
}
