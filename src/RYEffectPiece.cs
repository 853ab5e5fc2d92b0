using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Base of the board's pooled effect pieces: plays on its own spine or renderer (made when the prefab gives none)
/// and switches its GameObject off when done, which frees it for RYPiecesMechanism.
/// </summary>
public abstract class RYEffectPiece : MonoBehaviour
{
	private cellSpinAnimationModel mSpine ;

	protected cellSpinAnimationModel SPINE
	{
		get
		{
			if( mSpine == null )
			{
				mSpine = GetComponentInChildren< cellSpinAnimationModel >( true );
				if( mSpine == null )
				{
					mSpine = gameObject.AddComponent< cellSpinAnimationModel >();
				}
			}
			return mSpine ;
		}
	}

	protected T Need< T >() where T : Component
	{
		T component = GetComponent< T >();
		return component != null ? component : gameObject.AddComponent< T >();
	}

	protected void Begin( Vector3 inPosition )
	{
		transform.DOKill();
		gameObject.SetActive( true );
		transform.position = inPosition ;
	}

	protected void Finish()
	{
		if( this == null )
		{
			return ;
		}
		transform.DOKill();
		gameObject.SetActive( false );
	}

	protected void FinishAfter( float inSeconds, Action inThen = null )
	{
		DOVirtual.DelayedCall( inSeconds, () =>
		{
			Finish();
			if( inThen != null )
			{
				inThen();
			}
		}, false );
	}

	/// <summary>
	/// Plays a spine animation once, then ends the piece (and calls inThen).
	/// </summary>
	protected void PlayOnceThenFinish( string inAnimationName, Action inThen = null )
	{
		SPINE.playAnimationNoRandom( inAnimationName, false, ( bool inDone ) =>
		{
			Finish();
			if( inThen != null )
			{
				inThen();
			}
		} );
	}
}
