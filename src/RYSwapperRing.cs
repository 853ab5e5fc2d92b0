/*
 * Carries two ingredients across the board with a fork and a knife and swaps their places. Tool
 * hands out the fork and knife transforms, creating empty children when none are wired. The
 * expected order is intialize, optionally playIdleAnimations, stickThisIngredientToFork for the
 * first ingredient, then stickThisIngredientToKnife for the second. After the knife arrives, both
 * tools cross over in 0.6 seconds, the ingredients are placed at each other's start points and the
 * callback fires.
 */
using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The swapper booster: a fork picks the first ingredient, a knife the second, and the two change places.
/// </summary>
public class RYSwapperRing : MonoBehaviour
{
	#region VARIABLES

	private const float kPickDuration = 0.3f ;
	private const float kSwapDuration = 0.6f ;

	public GameObject	mIngredient1 ;
	public GameObject	mIngredient2 ;
	public Vector3		prevScale = Vector3.one ;

	[ SerializeField ] private Transform	mFork ;
	[ SerializeField ] private Transform	mKnife ;
	[ SerializeField ] private TrailRenderer[] mTrails ;

	#endregion

	/// <summary>
	/// Frees both tools for a new swap.
	/// </summary>
	public void intialize()
	{
		mIngredient1 = null ;
		mIngredient2 = null ;
		resetTrails();
	}

	public void playIdleAnimations()
	{
		// Killing both tools' tweens first keeps repeated calls from stacking idle loops.
		Tool( ref mFork, "Fork" ).DOKill();
		Tool( ref mKnife, "Knife" ).DOKill();
		// SetRelative makes each loop bob 0.1 up and back forever; the knife starts 0.25 s later,
		// half of the 0.5 s leg, so the two move out of step.
		mFork.DOLocalMoveY( 0.1f, 0.5f ).SetRelative().SetLoops( -1, LoopType.Yoyo );
		mKnife.DOLocalMoveY( 0.1f, 0.5f ).SetRelative().SetLoops( -1, LoopType.Yoyo ).SetDelay( 0.25f );
	}

	public void stickThisIngredientToFork( GameObject inIngredient )
	{
		mIngredient1 = inIngredient ;
		prevScale = inIngredient.transform.localScale ;
		Transform fork = Tool( ref mFork, "Fork" );
		fork.DOKill();
		// Parented on arrival with world position kept, so the ingredient stays put and then rides
		// along with the fork.
		fork.DOMove( inIngredient.transform.position, kPickDuration ).SetEase( Ease.OutQuad ).OnComplete( () => inIngredient.transform.SetParent( fork, true ) );
	}

	/// <summary>
	/// The knife takes the second ingredient; the two then change places and inOnSwapped gets them (first, second).
	/// </summary>
	public void stickThisIngredientToKnife( GameObject inIngredient, Action< GameObject, GameObject > inOnSwapped )
	{
		mIngredient2 = inIngredient ;
		// Held in locals so the delayed callbacks use these two even after the fields are cleared.
		GameObject first = mIngredient1 ;
		GameObject second = inIngredient ;
		Transform knife = Tool( ref mKnife, "Knife" );
		knife.DOKill();
		// The fork's idle loop is stopped so it does not bob while it carries its ingredient.
		Tool( ref mFork, "Fork" ).DOKill();
		// With nothing on the fork, the fork's own position serves as the first target.
		Vector3 firstPosition = first != null ? first.transform.position : mFork.position ;
		Vector3 secondPosition = second.transform.position ;
		knife.DOMove( secondPosition, kPickDuration ).SetEase( Ease.OutQuad ).OnComplete( () =>
		{
			second.transform.SetParent( knife, true );
			// Both tools move for the same 0.6 s, but only the knife's tween signals completion.
			mFork.DOMove( secondPosition, kSwapDuration ).SetEase( Ease.InOutQuad );
			knife.DOMove( firstPosition, kSwapDuration ).SetEase( Ease.InOutQuad ).OnComplete( () =>
			{
				// The ingredients are still children of the tools; setting their world positions
				// places each exactly at the other's start point.
				if( first != null )
				{
					first.transform.position = secondPosition ;
				}
				second.transform.position = firstPosition ;
				mIngredient1 = null ;
				mIngredient2 = null ;
				if( inOnSwapped != null )
				{
					inOnSwapped( first, second );
				}
			} );
		} );
	}

	public void resetTrails()
	{
		// A missing array or a null entry is skipped.
		for( int i = 0; mTrails != null && i < mTrails.Length; i++ )
		{
			if( mTrails[ i ] != null )
			{
				mTrails[ i ].Clear();
			}
		}
	}

	private Transform Tool( ref Transform inTool, string inName )
	{
		if( inTool == null )
		{
			// A missing tool becomes an empty child at the local origin, so the tweens always have
			// a transform.
			inTool = new GameObject( inName ).transform ;
			inTool.SetParent( transform, false );
		}
		return inTool ;
	}
}
