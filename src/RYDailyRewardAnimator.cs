using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A reward icon of the daily login screen that flies from a cell to where the reward goes.
/// </summary>
public class RYDailyRewardAnimator : MonoBehaviour
{
	private const float kArcHeight = 1.5f ;

	[ SerializeField ] private Image mImage ;

	public void SetImageSprite( Sprite inSprite )
	{
		mImage.sprite = inSprite ;
	}

	/// <summary>
	/// Flies along an arc from inFrom to inTo after inDelay; with inScale it swells then shrinks on the way,
	/// with inHideOnComplete it disappears on arrival; then calls inOnComplete.
	/// </summary>
	public void MoveComponent( Vector3 inFrom, Vector3 inTo, float inDelay, Action inOnComplete, float inDuration = 1f, bool inScale = true, PathType inPathType = PathType.CatmullRom, bool inHideOnComplete = true )
	{
		gameObject.SetActive( true );
		transform.DOKill();
		transform.position = inFrom ;
		transform.localScale = Vector3.one ;
		Vector3 middle = ( inFrom + inTo ) * 0.5f + new Vector3( 0f, kArcHeight, 0f );
		transform.DOPath( new Vector3[] { inFrom, middle, inTo }, inDuration, inPathType ).SetDelay( inDelay ).SetEase( Ease.InOutSine ).OnComplete( () =>
		{
			if( inHideOnComplete )
			{
				gameObject.SetActive( false );
			}
			if( inOnComplete != null )
			{
				inOnComplete();
			}
		} );
		if( inScale )
		{
			transform.DOScale( Vector3.one * 1.3f, inDuration * 0.5f ).SetDelay( inDelay ).SetLoops( 2, LoopType.Yoyo );
		}
	}
}
