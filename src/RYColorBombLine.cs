using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The line the colour bomb shoots from its cell to each cell of the colour it takes.
/// </summary>
public class RYColorBombLine : RYEffectPiece
{
	private const float kTravelShare = 0.25f ;

	/// <summary>
	/// Runs from inFrom to inTo, stays while the colour bomb holds (inDuration), then ends;
	/// on reaching the target cell inOnReached gets its grid place (x, y).
	/// </summary>
	public void playAnimation( Vector3 inFrom, Vector3 inTo, float inDuration, RYCell inTarget, Action< int, int > inOnReached, bool inPlaySound )
	{
		Begin( inFrom );
		TrailRenderer trail = Need< TrailRenderer >();
		trail.Clear();
		if( inPlaySound )
		{
			RYSoundManager.SharedInstance().PlaySFX( Remy.AudioClips.sx_bomb );
		}
		transform.DOMove( inTo, inDuration * kTravelShare ).SetEase( Ease.OutQuad ).OnComplete( () =>
		{
			if( inOnReached != null && inTarget != null )
			{
				inOnReached( inTarget.X, inTarget.Y );
			}
			FinishAfter( inDuration * ( 1f - kTravelShare ) );
		} );
	}
}
