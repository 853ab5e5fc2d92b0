/*
 * Moves this object, with its TrailRenderer, through the given positions at kStepDuration per
 * step, pauses for kPause, then jumps back to the first position and repeats without end. Starting
 * a new trail first stops the old one, and stopping kills the sequence and any move on the
 * transform and hides the object.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The glowing trail that runs over the cells of the match the game hints at, again and again until stopped.
/// </summary>
public class RYHintTrail : MonoBehaviour
{
	private const float kStepDuration = 0.2f ;
	private const float kPause = 0.5f ;

	private Sequence mTrailSequence ;

	public void AnimateHintTrail( List< Vector3 > inPositions )
	{
		StopTrailAnimation();
		if( inPositions == null || inPositions.Count == 0 )
		{
			return ;
		}
		gameObject.SetActive( true );
		TrailRenderer trail = GetComponent< TrailRenderer >();
		if( trail == null )
		{
			trail = gameObject.AddComponent< TrailRenderer >();
		}
		transform.position = inPositions[ 0 ];
		trail.Clear();
		mTrailSequence = DOTween.Sequence();
		for( int i = 1; i < inPositions.Count; i++ )
		{
			mTrailSequence.Append( transform.DOMove( inPositions[ i ], kStepDuration ).SetEase( Ease.Linear ) );
		}
		mTrailSequence.AppendInterval( kPause );
		// Clearing after the jump back keeps the trail from drawing a line from the last cell back
		// to the first.
		mTrailSequence.AppendCallback( () =>
		{
			transform.position = inPositions[ 0 ];
			trail.Clear();
		} );
		mTrailSequence.SetLoops( -1 );
	}

	public void StopTrailAnimation()
	{
		if( mTrailSequence != null )
		{
			mTrailSequence.Kill();
			mTrailSequence = null ;
		}
		transform.DOKill();
		gameObject.SetActive( false );
	}
}
