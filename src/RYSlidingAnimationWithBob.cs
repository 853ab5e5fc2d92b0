/*
 * Slides a panel between its shown anchored position and a spot mHiddenOffsetX units to the right,
 * with an optional character animation. initializeAlertPanel must run first: it records the shown
 * position and snaps the panel off-screen. EntryAnimation then eases the panel back in and loops
 * the animation named earlier, and ExitAnimation eases it out and calls back when done.
 */
using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A pop-up panel that slides in from the side with Bob beside it, and slides out again.
/// </summary>
public class RYSlidingAnimationWithBob : MonoBehaviour
{
	#region VARIABLES

	private const float kSlideDuration = 0.4f ;

	[ SerializeField ] private RectTransform	mPanel ;
	[ SerializeField ] private RYSpineUIBOB		mBob ;
	[ SerializeField ] private float			mHiddenOffsetX = 1500f ;

	private Vector2	mShownPosition ;
	/// <summary>
	/// Lets the shown position be captured only on the first initialise, so a later call made while
	/// the panel sits off-screen does not record the hidden spot as the shown one.
	/// </summary>
	private bool	mIsPositionKnown ;
	private string	mBobAnimationName ;

	#endregion

	public void initializeAlertPanel( string inBobAnimationName )
	{
		mBobAnimationName = inBobAnimationName ;
		if( !mIsPositionKnown )
		{
			mShownPosition = mPanel.anchoredPosition ;
			mIsPositionKnown = true ;
		}
		// Stops any slide still running so it cannot move the panel after this snap.
		mPanel.DOKill();
		mPanel.anchoredPosition = mShownPosition + new Vector2( mHiddenOffsetX, 0f );
		if( mBob != null )
		{
			mBob.AssignUIBOBProperties();
		}
	}

	public void EntryAnimation()
	{
		mPanel.DOKill();
		mPanel.DOAnchorPos( mShownPosition, kSlideDuration ).SetEase( Ease.OutBack );
		if( mBob != null )
		{
			mBob.PlayUIBOBAnimation( mBobAnimationName, true );
		}
	}

	public void ExitAnimation( Action inOnComplete )
	{
		mPanel.DOKill();
		mPanel.DOAnchorPos( mShownPosition + new Vector2( mHiddenOffsetX, 0f ), kSlideDuration ).SetEase( Ease.InBack ).OnComplete( () =>
		{
			if( inOnComplete != null )
			{
				inOnComplete();
			}
		} );
	}
}
