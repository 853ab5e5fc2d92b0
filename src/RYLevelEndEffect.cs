using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The level end effect: the scene darkens behind the last celebration before the level complete screen.
/// </summary>
public class RYLevelEndEffect : MonoBehaviour
{
	private const float kDarkAlpha = 0.6f ;
	private const float kFadeShare = 0.3f ;

	public SpriteRenderer mBackGroundBg ;

	/// <summary>
	/// Darkens the background over inDuration and calls inOnComplete.
	/// </summary>
	public void PlayLevelEndEffect( float inDuration, Action inOnComplete )
	{
		mBackGroundBg.DOKill();
		mBackGroundBg.gameObject.SetActive( true );
		mBackGroundBg.color = new Color( 0f, 0f, 0f, 0f );
		mBackGroundBg.DOFade( kDarkAlpha, inDuration * kFadeShare );
		DOVirtual.DelayedCall( inDuration, () =>
		{
			if( inOnComplete != null )
			{
				inOnComplete();
			}
		}, false );
	}
}
