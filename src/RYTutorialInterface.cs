/*
 * Drives the tutorial layer's dialogue, chef, overlays and pointing hand on request from outside.
 * DisplayUserInterface fills the dialogue from a property dictionary and scales it in.
 * UpdateDetails carries out screen commands: hide elements, trace a hand path, animate the chef,
 * or shake the dialogue. The tap pulse and the cell path share one hand RectTransform and one
 * DOTween sequence. Each start first clears the previous one through cutPreviousHands, and
 * mIsHandAnimating tracks whether a loop is running. AnimateMatch is a coroutine that waits for a
 * path and then for the hand to stop. DisableAllTutorialElements resets every piece, and
 * CloseTutorials also hides the layer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Remy;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tutorial layer above the screens: the dimming overlay, the tutorial chef with its dialogue, and the hand
/// that shows where to tap or which cells to match. RYTutorialManager drives it.
/// </summary>
public class RYTutorialInterface : MonoBehaviour
{
	#region VARIABLES

	/// <summary>
	/// The dialogue's scale-in time in seconds, as DOTween takes it.
	/// </summary>
	private const float kDialogueEntryDuration = 0.4f ;
	/// <summary>
	/// The time for each hand step: one half of the tap pulse, or one move between two cells.
	/// </summary>
	private const float kHandStepDuration = 0.5f ;
	/// <summary>
	/// The pause at the end of a hand path before it jumps back to the first cell.
	/// </summary>
	private const float kHandPause = 0.4f ;

	public Image mGesture ;

	[ SerializeField ] private CanvasGroup		mOverlay ;
	[ SerializeField ] private GameObject[]		mScreenOverlays ;
	[ SerializeField ] private RectTransform	mDialogue ;
	[ SerializeField ] private TextMeshProUGUI	mTitleText ;
	[ SerializeField ] private TextMeshProUGUI	mDescriptionText ;
	[ SerializeField ] private RYChefUI			mChef ;
	[ SerializeField ] private RectTransform	mHand ;

	/// <summary>
	/// True from the start of the dialogue's scale-in until it completes. OnClickDialogue ignores
	/// taps while it is true.
	/// </summary>
	private bool				mIsDialogueAnimating ;
	/// <summary>
	/// Holds -1 when no step id is known. OnClickDialogue sends nothing in that case.
	/// </summary>
	private int					mTutorialId ;
	/// <summary>
	/// World positions, since the hand is placed with position, not localPosition. Set by
	/// eAnimateHand and cleared on close.
	/// </summary>
	private List< Vector3 >		mHandPositions ;
	private bool				mIsHandAnimating ;
	private Sequence			mHandSequence ;

	#endregion

	#region PROPERTIES

	public bool isDialogueAnimating { get { return mIsDialogueAnimating ; } }

	/// <summary>
	/// Makes a bare chef object under this layer when none is assigned, so the callers never get
	/// null.
	/// </summary>
	private RYChefUI CHEF
	{
		get
		{
			if( mChef == null )
			{
				GameObject chef = new GameObject( "TutorialChef" );
				chef.transform.SetParent( transform, false );
				mChef = chef.AddComponent< RYChefUI >();
			}
			return mChef ;
		}
	}

	#endregion

	#region DISPLAY

	/// <summary>
	/// Shows a tutorial step from the properties RYTutorialManager gathers (tut_id, tut_title, tut_desc, force_type,
	/// require_chef, chef_id, require_gesture...); tells GameEventManager when the dialogue has come in.
	/// </summary>
	public void DisplayUserInterface( Dictionary< string, object > inProperties )
	{
		gameObject.SetActive( true );
		// A missing tut_id leaves -1, which turns the dialogue tap off.
		mTutorialId = inProperties.ContainsKey( "tut_id" ) ? Convert.ToInt32( inProperties[ "tut_id" ] ) : -1 ;
		mTitleText.text = inProperties.ContainsKey( "tut_title" ) ? inProperties[ "tut_title" ].ToString() : string.Empty ;
		mDescriptionText.text = inProperties.ContainsKey( "tut_desc" ) ? inProperties[ "tut_desc" ].ToString() : string.Empty ;

		bool requireChef = inProperties.ContainsKey( "require_chef" ) && Convert.ToBoolean( inProperties[ "require_chef" ] );
		CHEF.gameObject.SetActive( requireChef );
		if( requireChef && inProperties.ContainsKey( "chef_id" ) )
		{
			CHEF.AssignChefProperties( Convert.ToInt32( inProperties[ "chef_id" ] ) );
			CHEF.PlayChefAnimation( ChefAnimationStatus.eIdleAnim, true );
		}
		mGesture.gameObject.SetActive( inProperties.ContainsKey( "require_gesture" ) && Convert.ToBoolean( inProperties[ "require_gesture" ] ) );

		mIsDialogueAnimating = true ;
		mDialogue.gameObject.SetActive( true );
		// Kills any earlier scale-in without completing it, so its OnComplete does not fire for
		// this step.
		mDialogue.DOKill();
		mDialogue.localScale = Vector3.zero ;
		// OutBack overshoots a little before settling. Completion clears the flag and tells
		// GameEventManager.
		mDialogue.DOScale( Vector3.one, kDialogueEntryDuration ).SetEase( Ease.OutBack ).OnComplete( () =>
		{
			mIsDialogueAnimating = false ;
			GameEventManager.Instance.onEventTutorialDialogAnimationCompleted();
		} );
	}

	/// <summary>
	/// The dialogue's button: a forced tutorial goes on when the player taps it.
	/// </summary>
	public void OnClickDialogue()
	{
		if( !mIsDialogueAnimating && mTutorialId != -1 )
		{
			GameEventManager.Instance.onEventForcedTutorialClicked( mTutorialId );
		}
	}

	public void UpdateDetails( TutorialUIRelatedData inData )
	{
		if( inData == null )
		{
			return ;
		}
		switch( inData.mType )
		{
			case TutorialScreenCommand.eHideElements:
				// Any element other than the chef hides the dialogue.
				List< TutorialElements > elements = inData.mData as List< TutorialElements >;
				for( int i = 0; elements != null && i < elements.Count; i++ )
				{
					if( elements[ i ] == TutorialElements.eTutorialChef )
					{
						CHEF.gameObject.SetActive( false );
					}
					else
					{
						mDialogue.gameObject.SetActive( false );
					}
				}
				break ;

			case TutorialScreenCommand.eAnimateHand:
				mHandPositions = inData.mData as List< Vector3 >;
				StartHandAlongPositions();
				break ;

			case TutorialScreenCommand.eStopHandAnim:
				cutPreviousHands();
				break ;

			case TutorialScreenCommand.eAnimateChef:
				List< object > chefData = inData.mData as List< object >;
				// The first item is the animation status, idle by default. A second item, if
				// present, sets looping.
				ChefAnimationStatus status = chefData != null && chefData.Count > 0 ? (ChefAnimationStatus)chefData[ 0 ] : ChefAnimationStatus.eIdleAnim ;
				bool loop = chefData != null && chefData.Count > 1 && Convert.ToBoolean( chefData[ 1 ] );
				CHEF.gameObject.SetActive( true );
				// The chef's completion is passed on to the shared callback, but only if one is
				// set.
				CHEF.PlayChefAnimation( status, loop, 1f, ( bool inDone ) =>
				{
					if( RYConstants.mTutorialCallbackChef != null )
					{
						RYConstants.mTutorialCallbackChef( inDone );
					}
				} );
				break ;

			case TutorialScreenCommand.eShakeDialogue:
				// Running dialogue tweens are completed first, so the shake starts from the
				// dialogue's final place.
				mDialogue.DOKill( true );
				// Shakes for half a second, up to 20 units sideways only.
				mDialogue.DOShakePosition( 0.5f, new Vector3( 20f, 0f, 0f ) );
				break ;
		}
	}

	public void PlayChefAnimation( ChefAnimationStatus inStatus, bool inLoop )
	{
		CHEF.PlayChefAnimation( inStatus, inLoop );
	}

	#endregion

	#region OVERLAY

	public void EnableOverlay( float inAlpha )
	{
		gameObject.SetActive( true );
		mOverlay.gameObject.SetActive( true );
		mOverlay.alpha = inAlpha ;
	}

	public void EnableScreenOverlay( OverLayType inType )
	{
		gameObject.SetActive( true );
		// Only the overlay whose index equals the enum value stays on. A value past the array's
		// end turns all of them off.
		for( int i = 0; mScreenOverlays != null && i < mScreenOverlays.Length; i++ )
		{
			mScreenOverlays[ i ].SetActive( i == (int)inType );
		}
	}

	public void DiableOverlay()
	{
		mOverlay.alpha = 0f ;
		mOverlay.gameObject.SetActive( false );
		for( int i = 0; mScreenOverlays != null && i < mScreenOverlays.Length; i++ )
		{
			mScreenOverlays[ i ].SetActive( false );
		}
	}

	#endregion

	#region HAND

	/// <summary>
	/// Shows the hand tapping at a point of this layer (a button the tutorial brought above the overlay).
	/// </summary>
	public void AnimateHand( Vector3 inLocalPosition, TutorialHandAnimElements inElement, Action inOnComplete = null )
	{
		// Stops any running hand loop before reusing the hand.
		cutPreviousHands();
		gameObject.SetActive( true );
		mHand.gameObject.SetActive( true );
		mHand.localPosition = inLocalPosition ;
		mHand.localScale = Vector3.one ;
		mIsHandAnimating = true ;
		mHandSequence = DOTween.Sequence();
		mHandSequence.Append( mHand.DOScale( Vector3.one * 0.8f, kHandStepDuration ) );
		mHandSequence.Append( mHand.DOScale( Vector3.one, kHandStepDuration ) );
		// A loop count of -1 makes the pulse (shrink to 0.8, then grow back) repeat until
		// cutPreviousHands kills it.
		mHandSequence.SetLoops( -1 );
		if( inOnComplete != null )
		{
			// The callback runs at once, not when the animation ends, because the loop never ends
			// by itself.
			inOnComplete();
		}
	}

	/// <summary>
	/// Runs while the hand traces the cells the grid gave (eAnimateHand); waits for them first.
	/// </summary>
	public IEnumerator AnimateMatch()
	{
		// Waits frame by frame for a path, and stops early if the layer becomes inactive.
		while( mHandPositions == null || mHandPositions.Count == 0 )
		{
			if( !gameObject.activeInHierarchy )
			{
				yield break ;
			}
			yield return null ;
		}
		// Starts the path here if eAnimateHand gave positions but no loop is running.
		if( !mIsHandAnimating )
		{
			StartHandAlongPositions();
		}
		// The path loops forever, so this ends only when cutPreviousHands clears the flag.
		while( mIsHandAnimating )
		{
			yield return null ;
		}
	}

	public void HideTutorialHand()
	{
		cutPreviousHands();
	}

	public void cutPreviousHands()
	{
		if( mHandSequence != null )
		{
			mHandSequence.Kill();
			mHandSequence = null ;
		}
		// Also kills hand tweens that are outside the sequence.
		mHand.DOKill();
		mHand.gameObject.SetActive( false );
		mIsHandAnimating = false ;
	}

	private void StartHandAlongPositions()
	{
		cutPreviousHands();
		// An empty path leaves the hand hidden and the flag false, so AnimateMatch ends at once.
		if( mHandPositions == null || mHandPositions.Count == 0 )
		{
			return ;
		}
		gameObject.SetActive( true );
		mHand.gameObject.SetActive( true );
		mHand.position = mHandPositions[ 0 ];
		mIsHandAnimating = true ;
		mHandSequence = DOTween.Sequence();
		// Three cells give two 0.5 s moves and a 0.4 s pause, so one loop takes 1.4 s before the
		// hand jumps back to the first cell.
		for( int i = 1; i < mHandPositions.Count; i++ )
		{
			mHandSequence.Append( mHand.DOMove( mHandPositions[ i ], kHandStepDuration ) );
		}
		mHandSequence.AppendInterval( kHandPause );
		mHandSequence.AppendCallback( () => mHand.position = mHandPositions[ 0 ] );
		mHandSequence.SetLoops( -1 );
	}

	#endregion

	#region CLOSE

	public void DisableAllTutorialElements()
	{
		cutPreviousHands();
		// Clearing the path makes a later AnimateMatch wait for a new one.
		mHandPositions = null ;
		DiableOverlay();
		mDialogue.DOKill();
		mDialogue.gameObject.SetActive( false );
		CHEF.gameObject.SetActive( false );
		mGesture.gameObject.SetActive( false );
		mIsDialogueAnimating = false ;
		mTutorialId = -1 ;
	}

	public void CloseTutorials()
	{
		DisableAllTutorialElements();
		gameObject.SetActive( false );
	}

	#endregion
}
