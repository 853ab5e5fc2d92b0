/*
 * ShowDialogue activates a screen, runs UpdateDetails and the entry hooks, and an entry coroutine
 * (scaling pop-ups up) ends in FinishEntry, which hands input back to the manager.
 * OnCloseButtonClick ends the screen at once or after a timed coroutine; FinishExit then pops it
 * from the manager's stack if it is still on top and passes close data to the screen below through
 * OnPopUpClosed. Entry and exit tokens let a newer show or close stop older coroutines, and a
 * count shared by all screens keeps the manager's exit flag set until the last exit ends.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Remy.UserInterface
{
	/// <summary>
	/// Base of every screen and pop-up that RYUserInterfaceManager displays.
	/// Drives the entry and exit of the screen and tells the manager when each one ends.
	/// </summary>
	public class RYUserInterface : MonoBehaviour
	{
		/// <summary>
		/// Data a screen hands to the screen below it when it closes, or to the screen it opens.
		/// </summary>
		public class UserInterfaceCommunicationData
		{
			public UserInterfaceStates	mSourceState ;
			public AlertStatus			mAlertStatus ;
			public object				mOtherData ;

			/// <summary>
			/// Alert status defaults to neutral and other data to null; RemoveFromTop builds one
			/// with only the closing screen's state when no close data was set.
			/// </summary>
			public UserInterfaceCommunicationData( UserInterfaceStates inSourceState, AlertStatus inAlertStatus = AlertStatus.eNuetral, object inOtherData = null )
			{
				mSourceState = inSourceState ;
				mAlertStatus = inAlertStatus ;
				mOtherData = inOtherData ;
			}
		}

		#region VARIABLES

		/// <summary>
		/// Durations in seconds, counted with Time.deltaTime; a pop-up grows from 85% of full scale
		/// during its entry.
		/// </summary>
		private const float kEntryAnimationDuration = 0.25f ;
		private const float kExitAnimationDuration = 0.2f ;
		private const float kPopUpStartScale = 0.85f ;

		[ SerializeField ] private UserInterfaceStates	mUserInterfaceState ;
		[ SerializeField ] private UserInterfaceType	mUserInterfaceType ;
		[ SerializeField ] private bool					mShouldDestroy ;
		[ SerializeField ] private CanvasGroup			mCanvasGroup ;
		[ SerializeField ] private UserInterfaceExitAnimation	mExitAnimation ;

		/// <summary>
		/// Shared by all screens: exits started but not yet ended; the manager's
		/// UI_EXIT_ANIMATION_STATUS is cleared only when this falls to zero.
		/// </summary>
		private static int mRunningExitCount ;

		private object								mUpdateData ;
		private UserInterfaceCommunicationData		mPopUpCloseData ;
		private bool								mIsEntering ;
		private bool								mIsExiting ;
		private bool								mRemovalPending ;
		/// <summary>
		/// Set by the base OnDialogueEntryAnimationCompleted so FinishEntry does not release the
		/// manager a second time.
		/// </summary>
		private bool								mEntryCompletedHandled ;
		/// <summary>
		/// Each coroutine captures the token current when it starts; bumping a token makes older
		/// entry or exit coroutines stop without finishing.
		/// </summary>
		private int									mEntryToken ;
		private int									mExitToken ;
		private UserInterfaceExitAnimation			mCurrentExitAnimation ;

		#endregion

		#region PROPERTIES

		public UserInterfaceStates UI_STATE
		{
			get{ return mUserInterfaceState ;}
			set{ mUserInterfaceState = value ;}
		}

		public UserInterfaceType UI_TYPE
		{
			get{ return mUserInterfaceType ;}
			set{ mUserInterfaceType = value ;}
		}

		public bool SHOULD_DESTROY
		{
			get{ return mShouldDestroy ;}
			set{ mShouldDestroy = value ;}
		}

		public CanvasGroup CANVAS_ELEMENT
		{
			get
			{
				// Fetched, or added if absent, on first use, so this never returns null while the
				// object lives.
				if( mCanvasGroup == null )
				{
					mCanvasGroup = GetComponent< CanvasGroup >();
					if( mCanvasGroup == null )
					{
						mCanvasGroup = gameObject.AddComponent< CanvasGroup >();
					}
				}
				return( mCanvasGroup );
			}
		}

		public object UI_UPDATE_DATA
		{
			get{ return mUpdateData ;}
			set{ mUpdateData = value ;}
		}

		#endregion

		#region SHOW

		/// <summary>
		/// Activates the screen, fills it from UI_UPDATE_DATA and plays its entry; the manager is released when the entry ends.
		/// </summary>
		public virtual void ShowDialogue()
		{
			RYUserInterfaceManager manager = RYUserInterfaceManager.SharedInstance();
			if( manager != null )
			{
				// A top screen still closing is settled first, so it leaves the stack before this
				// one is stacked.
				RYUserInterface topUI = manager.CURRENT_UI ;
				if( topUI != null && topUI != this )
				{
					topUI.SettlePendingClose();
				}
			}

			// A show during an exit cancels that exit's coroutine; its count is ended here because
			// FinishExit will not run for it.
			mExitToken++ ;
			if( mIsExiting )
			{
				EndExitCount();
				mIsExiting = false ;
			}
			mRemovalPending = false ;
			mCurrentExitAnimation = mExitAnimation ;
			gameObject.SetActive( true );
			transform.localScale = Vector3.one ;

			if( manager != null && UI_TYPE == UserInterfaceType.CompleteUI )
			{
				manager.StartCoroutine( manager.ClosePreviousUI( this ));
			}

			int exitToken = mExitToken ;
			RunHook( () => UpdateDetails( mUpdateData ));
			// UpdateDetails can close the screen, which changes mExitToken; the entry is then
			// skipped, input is handed back, and removal waits a frame for the manager to stack
			// the screen.
			if( exitToken != mExitToken )
			{
				ReleaseManager();
				CoroutineHost().StartCoroutine( RemoveOnceStacked());
				return ;
			}
			mIsEntering = true ;
			mEntryCompletedHandled = false ;
			RunHook( OnDialogueEntryAnimationStarted );

			int token = ++mEntryToken ;
			CoroutineHost().StartCoroutine( EntryAnimation( token ));
		}

		private IEnumerator EntryAnimation( int inToken )
		{
			bool isPopUp = UI_TYPE != UserInterfaceType.CompleteUI ;
			float elapsed = 0f ;
			while( elapsed < kEntryAnimationDuration )
			{
				// Unity's check for a destroyed object; the manager is still released so its
				// animation lock is not left on.
				if( this == null )
				{
					ReleaseManager();
					yield break ;
				}
				if( inToken != mEntryToken || !mIsEntering )
				{
					yield break ;
				}
				if( isPopUp )
				{
					float t = elapsed / kEntryAnimationDuration ;
					// Ease-out: at half time t = 0.5, eased = 0.75 and scale = 0.85 + 0.15 × 0.75
					// = 0.9625; full screens just wait out the duration.
					float eased = 1f - ( 1f - t ) * ( 1f - t );
					transform.localScale = Vector3.one * Mathf.Lerp( kPopUpStartScale, 1f, eased );
				}
				yield return null ;
				elapsed += Time.deltaTime ;
			}
			// Only the still-current coroutine finishes the entry; otherwise a close or re-show
			// has already dealt with it.
			if( this != null && inToken == mEntryToken && mIsEntering )
			{
				FinishEntry();
			}
		}

		private void FinishEntry()
		{
			mIsEntering = false ;
			mEntryToken++ ;
			transform.localScale = Vector3.one ;
			mEntryCompletedHandled = false ;
			RunHook( OnDialogueEntryAnimationCompleted );
			// An override that skips the base hook still gets the manager released here.
			if( !mEntryCompletedHandled )
			{
				ReleaseManager();
			}
		}

		private void ReleaseManager()
		{
			RYUserInterfaceManager manager = RYUserInterfaceManager.SharedInstance();
			if( manager != null )
			{
				// Clears the manager's animation flag and re-enables its EventSystem so input
				// reaches screens again.
				manager.UI_ANIMATION_STATUS = false ;
				if( manager.EVENT_SYSTEM != null )
				{
					manager.EVENT_SYSTEM.enabled = true ;
				}
			}
		}

		#endregion

		#region CLOSE

		/// <summary>
		/// Data given to the screen below this one when this one closes.
		/// </summary>
		public void SetPopUpCloseCallbackData( UserInterfaceCommunicationData inData )
		{
			mPopUpCloseData = inData ;
		}

		/// <summary>
		/// Plays the exit of the screen. The top screen closed this way leaves the manager's stack when its exit ends.
		/// </summary>
		public virtual void OnCloseButtonClick()
		{
			if( mIsExiting )
			{
				return ;
			}
			// Closing mid-entry completes the entry at once, so its hook runs and the manager is
			// released before the exit starts.
			if( mIsEntering )
			{
				FinishEntry();
			}

			mIsExiting = true ;
			mRunningExitCount++ ;
			RYUserInterfaceManager manager = RYUserInterfaceManager.SharedInstance();
			if( manager != null )
			{
				manager.UI_EXIT_ANIMATION_STATUS = true ;
			}
			RunHook( OnDialogueExitAnimationStarted );

			// Rechecked because the exit-started hook may call ShowDialogue, which cancels the
			// exit.
			if( mIsExiting && mCurrentExitAnimation == UserInterfaceExitAnimation.NoAnimation )
			{
				FinishExit();
			}
			else if( mIsExiting )
			{
				int token = ++mExitToken ;
				CoroutineHost().StartCoroutine( ExitAnimation( token ));
			}
		}

		private IEnumerator ExitAnimation( int inToken )
		{
			float elapsed = 0f ;
			while( elapsed < kExitAnimationDuration )
			{
				yield return null ;
				elapsed += Time.deltaTime ;
				if( this == null || inToken != mExitToken || !mIsExiting )
				{
					break ;
				}
			}
			if( inToken == mExitToken )
			{
				FinishExit();
			}
		}

		private void FinishExit()
		{
			if( !mIsExiting )
			{
				return ;
			}
			mIsExiting = false ;
			mExitToken++ ;

			if( this == null )
			{
				EndExitCount();
				return ;
			}

			RYUserInterfaceManager manager = RYUserInterfaceManager.SharedInstance();
			mRemovalPending = manager != null && manager.CURRENT_UI == this ;
			RunHook( OnDialogueExitAnimationCompleted );
			// Checked after the hook, since a screen shown from the hook settles this close
			// through SettlePendingClose and clears the flag first.
			if( mRemovalPending )
			{
				RemoveFromTop();
			}
			EndExitCount();
		}

		/// <summary>
		/// A screen closed from its own UpdateDetails leaves the manager's stack once the manager has put it there.
		/// </summary>
		private IEnumerator RemoveOnceStacked()
		{
			yield return null ;
			RemoveFromTop();
		}

		private void RemoveFromTop()
		{
			mRemovalPending = false ;
			// Close data is used once and cleared, even when this screen is no longer top.
			UserInterfaceCommunicationData closeData = mPopUpCloseData ?? new UserInterfaceCommunicationData( UI_STATE );
			mPopUpCloseData = null ;

			RYUserInterfaceManager manager = RYUserInterfaceManager.SharedInstance();
			if( manager == null || manager.CURRENT_UI != this )
			{
				return ;
			}
			manager.StartCoroutine( manager.ClosingTopMostUI());
			// Unity runs a started coroutine up to its first yield at once; whichever screen
			// CURRENT_UI then names, if not this one, gets OnPopUpClosed.
			RYUserInterface belowUI = manager.CURRENT_UI ;
			if( belowUI != null && belowUI != this )
			{
				belowUI.RunHook( () => belowUI.OnPopUpClosed( closeData ));
			}
		}

		/// <summary>
		/// How this screen leaves the next time it closes; NoAnimation closes it at once.
		/// </summary>
		public void ChangeUIExitAnimation( UserInterfaceExitAnimation inExitAnimation )
		{
			// ShowDialogue resets this to the serialized default, so the change holds for the
			// current showing only.
			mCurrentExitAnimation = inExitAnimation ;
		}

		/// <summary>
		/// A screen is being shown over this one while this one is still closing: finish the close first.
		/// </summary>
		private void SettlePendingClose()
		{
			if( mIsExiting )
			{
				FinishExit();
			}
			else if( mRemovalPending )
			{
				RemoveFromTop();
			}
		}

		private static void EndExitCount()
		{
			mRunningExitCount = Math.Max( 0, mRunningExitCount - 1 );
			RYUserInterfaceManager manager = RYUserInterfaceManager.SharedInstance();
			if( mRunningExitCount == 0 && manager != null )
			{
				manager.UI_EXIT_ANIMATION_STATUS = false ;
			}
		}

		#endregion

		#region VIRTUALS

		public virtual void UpdateDetails( object data )
		{
			mUpdateData = data ;
		}

		public virtual void OnDialogueEntryAnimationStarted()
		{
		}

		public virtual void OnDialogueEntryAnimationCompleted()
		{
			mEntryCompletedHandled = true ;
			ReleaseManager();
		}

		public virtual void OnDialogueExitAnimationStarted()
		{
		}

		public virtual void OnDialogueExitAnimationCompleted()
		{
		}

		public virtual void OnBackButtonClick()
		{
			OnCloseButtonClick();
		}

		public virtual void OnPopUpClosed( UserInterfaceCommunicationData inData )
		{
		}

		#endregion

		#region HELPERS

		/// <summary>
		/// Coroutines run on the manager while it is active, so they keep running if this screen's
		/// GameObject is deactivated.
		/// </summary>
		private MonoBehaviour CoroutineHost()
		{
			RYUserInterfaceManager manager = RYUserInterfaceManager.SharedInstance();
			if( manager != null && manager.gameObject.activeInHierarchy )
			{
				return( manager );
			}
			return( this );
		}

		private void RunHook( Action inHook )
		{
			try
			{
				inHook();
			}
			catch( Exception e )
			{
				// A failing override is logged, and the show or close sequence goes on.
				Debug.LogException( e );
			}
		}

		#endregion
	}
}
