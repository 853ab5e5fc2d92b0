using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The booster icon that flies from the bought pack to the booster counter of the purchase pop-up.
/// </summary>
public class RYBoosterPurchaseAnimator : MonoBehaviour
{
	private const float kFlyDuration = 0.6f ;

	[ SerializeField ] private Image mFlyingIcon ;

	public void animateBooster( Sprite inIcon, Vector3 inFrom, Vector3 inTo, Action inOnComplete )
	{
		mFlyingIcon.sprite = inIcon ;
		mFlyingIcon.gameObject.SetActive( true );
		Transform icon = mFlyingIcon.transform ;
		icon.DOKill();
		icon.position = inFrom ;
		icon.localScale = Vector3.one ;
		icon.DOScale( Vector3.one * 1.4f, kFlyDuration * 0.5f ).SetLoops( 2, LoopType.Yoyo );
		icon.DOMove( inTo, kFlyDuration ).SetEase( Ease.InBack ).OnComplete( () =>
		{
			mFlyingIcon.gameObject.SetActive( false );
			if( inOnComplete != null )
			{
				inOnComplete();
			}
		} );
	}
}
