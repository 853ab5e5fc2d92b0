/*
 * Runs a chained sequence of tutorial steps for the current screen or level through one lazily
 * created shared instance. InitiateTutorialForLevel, SetSpecialChefBoosterTutorial or
 * SetBlockerRepetiveTutorial picks a step id, loads its details and remembers the step's NEXT_ID.
 * DisplayTheCurrentTutorial then builds a property dictionary and hands it to the tutorials UI.
 * TriggerCurrentTutorialExecuted (or SkipCurrentTutorial) marks the step done, prepares the UI for
 * the next step and either re-initiates the chain or ends it through ResetLevelTutorials and
 * EndTutorial. mNextTutorialId, mCurrentTutorialData and mStartedTutorialId carry state between
 * these calls, so the select, display, execute order matters.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Remy;
using Remy.UserInterface;
using DG.Tweening;
using Facebook.Unity;

public class RYTutorialManager : IDisposable {

	#region VARIABLES

	/// <summary>
	/// Created by the first SharedInstance call and returned by every later one.
	/// </summary>
	private static RYTutorialManager m_tutorialManager;

	/// <summary>
	/// Screen state the chain was started for, passed to every details lookup; EndTutorial puts it
	/// back to NoState.
	/// </summary>
	private  UserInterfaceStates mCurrentTutorialUIState = UserInterfaceStates.NoState;

	/// <summary>
	/// Set whenever a step is loaded and cleared only by EndTutorial.
	/// </summary>
	private bool mHasNextTutorial = false;

	private bool mTutorialInView = false;

	/// <summary>
	/// Set when a step is displayed; nothing in this class clears it.
	/// </summary>
	public bool mTutorialAnimating = false;

	/// <summary>
	/// NEXT_ID of the loaded step. -1 means no chain is pending, so the select methods look up a
	/// fresh id instead of following the chain.
	/// </summary>
	private int mNextTutorialId = -1;

	/// <summary>
	/// Id of the step last displayed or skipped; TriggerCurrentTutorialExecuted compares it with
	/// the current id to decide whether the chain advances from that step.
	/// </summary>
	private int mStartedTutorialId = -1;

	private bool mForcedTutorial = false;

	private bool mBoosterTutorials = false;

	/// <summary>
	/// Exposed as SHOULD_PLAY_CHEF_ENTRY; set when a chain starts fresh and recomputed for each
	/// next step on execution.
	/// </summary>
	private bool mChefEntryRequired = false;

	private RYTutorialDetail mCurrentTutorialData = null;

    /// <summary>
    /// Next-step ids that get the chef-hiding path in TriggerCurrentTutorialExecuted even when that
    /// step requires the chef.
    /// </summary>
    private List<int> exceptionalIds = new List<int>() { 75, 79, 81, 78 , 91 };

	/// <summary>
	/// Taken from the chef data of the last chef-requiring step shown, then cast back to int and
	/// passed to DeactivateChefForCurrentLevel with true after execution; stays eFruits if no such
	/// step was shown.
	/// </summary>
	private Remy.IngredientsType inType = Remy.IngredientsType.eFruits;
	#endregion

	#region PROPERTIES

	public bool HAS_NEXT_TUTORIAL {
		get{ return mHasNextTutorial; }
	}

	public bool TUTORIAL_IN_VIEW {
		set{ mTutorialInView = value; }
		get{ return mTutorialInView; }
	}

	public bool FORCED_TUTORIAL {
		get{ return mForcedTutorial; }
	}

	public bool BOOSTER_TUTORIALS {
		get{ return mBoosterTutorials; }
	}

	public RYTutorialDetail CURRENT_TUTORIAL {
		get{ return mCurrentTutorialData; }
	}

	public bool SHOULD_PLAY_CHEF_ENTRY {
		get{ return mChefEntryRequired; }
	}

	#endregion

	#region DISPOSAL
	public void Dispose ()
	{
	}
	#endregion

	#region METHODS

	/// <summary>
	/// Provides the share instance of the RYTutorialManager
	/// </summary>
	/// <returns>The share instance of the RYTutorialManager.</returns>
	public static RYTutorialManager SharedInstance(){
		// Created on first call; every later call returns the same object.
		if(m_tutorialManager == null)
		{
			m_tutorialManager = new RYTutorialManager();
		}
		return m_tutorialManager;
	}

    /// <summary>
    /// Initiates the tutorial for level.
    /// </summary>
    /// <param name="inState">In state.</param>
    /// <param name="inLevel">In level.</param>
    public void InitiateTutorialForLevel(UserInterfaceStates inState, int inLevel) {
		mCurrentTutorialUIState = inState;
		// NoState makes the call a no-op apart from storing the state.
		if(mCurrentTutorialUIState != UserInterfaceStates.NoState)
		{

			int inTutorialId = -1;
			// With no pending chain the details manager picks an id for this state and level and a
			// chef entry is requested; otherwise the stored NEXT_ID is followed.
			if(mNextTutorialId == -1) {
				mChefEntryRequired = true;
				inTutorialId = RYTutorialDetailsManager.SharedInstance().CheckIfTutorialAvailbale(mCurrentTutorialUIState ,inLevel);
			} else {
				inTutorialId = mNextTutorialId;
			}

			bool isCompleted = RYUserConfigManager.SharedInstance().HasCompletedTutorial(inTutorialId);
			
			// A completed step stops here, except on GameScene, TeamSelectionWithGoal,
			// TeamSelectionInGameplay and ChefJournal, where it is loaded again.
			if(isCompleted && mCurrentTutorialUIState != UserInterfaceStates.GameScene 
			    && mCurrentTutorialUIState != UserInterfaceStates.TeamSelectionWithGoal
			    && mCurrentTutorialUIState != UserInterfaceStates.TeamSelectionInGameplay
			    && mCurrentTutorialUIState != UserInterfaceStates.ChefJournal)
				return;

			if(inTutorialId != -1) {

				// CURRENT_TUTORIAL still holds the previously loaded step at this point, so the
				// upgrade chef button is disabled unless that earlier step was the chef evolve and
				// upgrade type.
				if(GameSceneManager.SharedInstance() != null &&
				   GameSceneManager.SharedInstance().GAME_PLAY_SCREEN != null &&
				   CURRENT_TUTORIAL !=null && CURRENT_TUTORIAL.TUTORIAL_TYPE != TutorialType.eChefEvolvAndUpgradeTutorial)
                {
				    GameSceneManager.SharedInstance().GAME_PLAY_SCREEN.EnableUpgradeChefButton(false);
				}

				mHasNextTutorial = true;

				// If no details are found the current data becomes null and mNextTutorialId keeps
				// its old value.
				mCurrentTutorialData = RYTutorialDetailsManager.SharedInstance().GetTutorialDetails(mCurrentTutorialUIState, inTutorialId);
				if(mCurrentTutorialData!=null)
				mNextTutorialId = mCurrentTutorialData.NEXT_ID;

			} else {
				return;
			}
		}
	}

	/// <summary>
	/// Sets the booster tutorial from various cases .-- unique case for epecial chef
	/// </summary>
	/// <param name="type">Type.</param>
	public void SetSpecialChefBoosterTutorial(IngredientBoosters inBooster) {
		// The state is forced, so the NoState check below always passes.
		mCurrentTutorialUIState = UserInterfaceStates.SpecialBoosterTut;
		if(mCurrentTutorialUIState != UserInterfaceStates.NoState)
		{
			int inTutorialId = -1;
			if(mNextTutorialId == -1) {
				mChefEntryRequired = true;
				inTutorialId = RYTutorialDetailsManager.SharedInstance().CheckForBoosterTutorials(mCurrentTutorialUIState , inBooster);
			} else {
				inTutorialId = mNextTutorialId;
			}
			
			bool isCompleted = RYUserConfigManager.SharedInstance().HasCompletedTutorial(inTutorialId);
			// A completed booster step leaves everything but the UI state unchanged.
			if(isCompleted)
				return;

			if(inTutorialId != -1) {



				mHasNextTutorial = true;

				mCurrentTutorialData = RYTutorialDetailsManager.SharedInstance().GetTutorialDetails(mCurrentTutorialUIState, inTutorialId);
				mNextTutorialId = mCurrentTutorialData.NEXT_ID;

			} else {
				return;
			}
		}
	}

	/// <summary>
	/// Sets the blocker repetive tutorial from level failure cases
	/// </summary>
	/// <param name="type">Type.</param>
	public void SetBlockerRepetiveTutorial(IngredientBlockers inBooster) {

		mCurrentTutorialUIState = UserInterfaceStates.ReminderBlockerTutorials;
		// Only runs when no step is loaded, so it never replaces a step in progress.
		if(mCurrentTutorialUIState != UserInterfaceStates.NoState && mCurrentTutorialData == null)
		{
			int inTutorialId = -1;
			if(mNextTutorialId == -1) {
				mChefEntryRequired = true;
				inTutorialId = RYTutorialDetailsManager.SharedInstance().CheckForBlockerTutorials(mCurrentTutorialUIState , inBooster);
			} else {
				inTutorialId = mNextTutorialId;
			}
			
			bool isCompleted = RYUserConfigManager.SharedInstance().HasCompletedTutorial(inTutorialId);

			if(inTutorialId != -1) {
				
				mHasNextTutorial = true;
				
				mCurrentTutorialData = RYTutorialDetailsManager.SharedInstance().GetTutorialDetails(mCurrentTutorialUIState, inTutorialId);
				mNextTutorialId = mCurrentTutorialData.NEXT_ID;
				
			} else {
				return;
			}
		}
	}

	/// <summary>
	/// Displays the current tutorial.
	/// </summary>
	public void DisplayTheCurrentTutorial() {
		// Without a loaded step nothing is shown.
		if (mCurrentTutorialData != null) {

		RYUtilities.LogText("RemyDisplayig the tutorial : "+mCurrentTutorialData.TUTORIAL_ID);

			// The tutorials UI reads these keys; description and title go in already localized.
			Dictionary< string , object > dicProperty = new Dictionary<string , object>();
			dicProperty.Add("tut_id" , mCurrentTutorialData.TUTORIAL_ID);
			dicProperty.Add("tut_desc" , RYLocalizationManager.SharedInstance().getLocalizedString(mCurrentTutorialData.DESCRIPTION));
			dicProperty.Add("tut_title" , RYLocalizationManager.SharedInstance().getLocalizedString(mCurrentTutorialData.TITLE));
			dicProperty.Add("force_type" , mCurrentTutorialData.FORCE_TYPE);
			dicProperty.Add("tut_type" , mCurrentTutorialData.TUTORIAL_TYPE);
			dicProperty.Add("tut_image" , mCurrentTutorialData.IMAGE_ID);
			dicProperty.Add("chef_id",mCurrentTutorialData.CHEF_ID);
			int chefId = mCurrentTutorialData.CHEF_ID;
			// Gesture, chef and alignment keys are added only when set, so the UI sees a missing
			// key rather than false or eNone.
			if(mCurrentTutorialData.GESTURE_REQUIRED)
			{
				
				dicProperty.Add("require_gesture" , mCurrentTutorialData.GESTURE_REQUIRED);
			}
			// The step's chef is deactivated with false for the level, and its ingredient type is
			// kept in inType so execution can reactivate it.
			if(mCurrentTutorialData.CHEF_REQUIRED) {

				if(GameSceneManager.SharedInstance() != null && GameSceneManager.SharedInstance().mChefController != null) {
					GameSceneManager.SharedInstance().mChefController.DeactivateChefForCurrentLevel(chefId , false);
				}
				dicProperty.Add("require_chef" , mCurrentTutorialData.CHEF_REQUIRED);

				inType = (Remy.IngredientsType)Convert.ToInt32( RYChefDetailManager.SharedInstance().GetChefDataFromParam( chefId , ChefParam.eIngredientType ) );
				
			}

			if(mCurrentTutorialData.CHEF_POSITION != TutorialPositions.eNone) {
				dicProperty.Add("chef_alignment" , mCurrentTutorialData.CHEF_POSITION);
			}

			mTutorialInView = true;
			// Only set here; TriggerCurrentTutorialExecuted and EndTutorial clear it.
			if(mCurrentTutorialData.FORCE_TYPE == MandatoryLevel.eForced)
				mForcedTutorial = true;

			// Recipe and goal steps show the grid tutorial panel, moves steps hide it, and other
			// types leave it as it is.
			if(mCurrentTutorialData.TUTORIAL_TYPE == TutorialType.eRecipeTutorial || 
				mCurrentTutorialData.TUTORIAL_TYPE == TutorialType.eGoalTutorial)
				GameSceneManager.SharedInstance().mGridManager.displayTutorialPanel(true);
			else  if(mCurrentTutorialData.TUTORIAL_TYPE == TutorialType.eMovesType)
                GameSceneManager.SharedInstance().mGridManager.displayTutorialPanel(false);

			// Only non-gameplay steps that are not shown over TeamSelectionWithGoal or ChefJournal
			// get an overlay. The listed ids pick a specific overlay type; any other id gets the
			// generic overlay at 1f.
			bool shouldEnableOverlay = mCurrentTutorialData.TUTORIAL_TYPE == TutorialType.eNonGamePlay &&  
				RYUserInterfaceManager.SharedInstance().CURRENT_UI.UI_STATE != UserInterfaceStates.TeamSelectionWithGoal &&
				RYUserInterfaceManager.SharedInstance().CURRENT_UI.UI_STATE != UserInterfaceStates.ChefJournal;

			if(shouldEnableOverlay) {

				List<int> numbers = new List<int>() { 271, 273,282};
				if(numbers.Contains(mCurrentTutorialData.TUTORIAL_ID)) {
					RYUserInterfaceManager.SharedInstance().mTutorials.EnableScreenOverlay(OverLayType.eUpgradeOverlay);
				} else if(mCurrentTutorialData.TUTORIAL_ID == 321) {
					RYUserInterfaceManager.SharedInstance().mTutorials.EnableScreenOverlay(OverLayType.eCommonChefBoxOverlay);
				} else if(mCurrentTutorialData.TUTORIAL_ID == 323) {
					RYUserInterfaceManager.SharedInstance().mTutorials.EnableScreenOverlay(OverLayType.eRareChefBoxOverlay);
				} else if(mCurrentTutorialData.TUTORIAL_ID == 272) {
					RYUserInterfaceManager.SharedInstance().mTutorials.EnableScreenOverlay(OverLayType.eChefBoxUpgradeScreenOverlay);
				} else {
					RYUserInterfaceManager.SharedInstance().mTutorials.EnableOverlay(1f);
				}

			}

			// Step 355 animates the track and blocks touch; an exception skips the rest of the
			// block without stopping the display. TriggerCurrentTutorialExecuted turns touch back
			// on.
			if(mCurrentTutorialData!=null && mCurrentTutorialData.TUTORIAL_ID == 355) {
				try {
					GameSceneManager.SharedInstance().mGridManager.animateTrackForTutorial();
					RYGamePlayer.SharedInstance().m_disableTouch = true;
				} catch {
				}
            }

            // The portal animation started here is reset for the same id in
            // TriggerCurrentTutorialExecuted.
            if (mCurrentTutorialData!=null && mCurrentTutorialData.TUTORIAL_ID == 388) {
				try {
					GameSceneManager.SharedInstance().mGridManager.animatePortalForTutorial();
				} catch {
				}
			}

			if(mCurrentTutorialData!=null && mCurrentTutorialData.TUTORIAL_ID == 401) {
				GameSceneManager.SharedInstance().CAN_SETTING_BUTTON_TAKE_TAP = true;
			}

			// Recorded before the UI is shown, so a later execute or skip can check it against the
			// current step.
			mStartedTutorialId = CURRENT_TUTORIAL.TUTORIAL_ID;
			mTutorialAnimating = true;

			RYUserInterfaceManager.SharedInstance().mTutorials.DisplayUserInterface(dicProperty);
		}
	}

	/// <summary>
	/// Triggers the current tutorial executed.
	/// </summary>
	public void TriggerCurrentTutorialExecuted() {

		// Stops the tutorial popup and hand tweens by id without jumping them to their end.
		DOTween.Kill(TutorialTweens.eToothpastePopup, false);
		DOTween.Kill(TutorialTweens.eMessageBoxPopup, false);
		DOTween.Kill(TutorialTweens.eChefTweenHands, false);

		if(CURRENT_TUTORIAL != null && CURRENT_TUTORIAL.TUTORIAL_ID == 388) {
			try {
				GameSceneManager.SharedInstance().mGridManager.resrPortalForTutorial();
			} catch {
			}
		}

		RYUserInterfaceManager.SharedInstance().mTutorials.PlayChefAnimation(ChefAnimationStatus.eExcite, false);

		RYUserInterfaceManager.SharedInstance().mTutorials.transform.DOKill();
		RYUserInterfaceManager.SharedInstance().mTutorials.mGesture.gameObject.SetActive(false);
		RYUserInterfaceManager.SharedInstance().mTutorials.cutPreviousHands();
		// Touch is re-enabled for every step, undoing step 355's block.
		RYGamePlayer.SharedInstance().m_disableTouch = false;
		mTutorialInView = false;
		mForcedTutorial = false;
		RYTutorialDetail mNextTutorialData = null;
		// The next step's details are fetched before the current one is marked complete.
		if(mNextTutorialId != -1) {
			mNextTutorialData = RYTutorialDetailsManager.SharedInstance().GetTutorialDetails(mCurrentTutorialUIState , mNextTutorialId);
		}

		// With no current step the chain simply ends.
		if(mCurrentTutorialData != null) {
			// Must run before SetTutorialProgress, because TriggerEvents only reports steps not
			// yet completed.
			TriggerEvents();


			if(GameSceneManager.SharedInstance() != null  ) {
				GameSceneManager.SharedInstance().mGridManager.hideFocusOverlay();
			}

			RYUserConfigManager.SharedInstance().SetTutorialProgress(mCurrentTutorialData.TUTORIAL_ID, true);
			mTutorialInView = false;
			mForcedTutorial = false;
		}
		else {
			EndTutorial();
			return;
		}
		// The chef is hidden and a chef entry requested when the next step does not need the chef,
		// its id is in exceptionalIds, or the current step is eBoosterFall. Next steps of the
		// ingredient color type keep the chef unless the id is 91. Any other next step keeps the
		// chef with no entry.
		if(mNextTutorialId != -1) {
			if(!mNextTutorialData.CHEF_REQUIRED || exceptionalIds.Contains(mNextTutorialId)  || mCurrentTutorialData.TUTORIAL_TYPE == TutorialType.eBoosterFall) {

				if(mNextTutorialData.TUTORIAL_TYPE != TutorialType.eIngredientColorType || mNextTutorialId == 91) {

					List<TutorialElements> hideElementList = new List<TutorialElements>() { 
						TutorialElements.eTutorialChef
					};
					TutorialUIRelatedData data = new TutorialUIRelatedData(TutorialScreenCommand.eHideElements , hideElementList);
					RYUserInterfaceManager.SharedInstance().mTutorials.UpdateDetails(data);
				}
				mChefEntryRequired = true;
			} else {
				
				mChefEntryRequired = false;
			}
			TutorialUIRelatedData hndData = new TutorialUIRelatedData(TutorialScreenCommand.eStopHandAnim , null);
			RYUserInterfaceManager.SharedInstance().mTutorials.UpdateDetails(hndData);

			List<TutorialElements> hideElementListNext = new List<TutorialElements>() { 
				TutorialElements.eTutorialDialogue
			};
			TutorialUIRelatedData dataNext = new TutorialUIRelatedData(TutorialScreenCommand.eHideElements , hideElementListNext);
			RYUserInterfaceManager.SharedInstance().mTutorials.UpdateDetails(dataNext);
		}


		// The chain ends when no next id remains and the executed step is the one that was
		// started. Id 349 ends it in swapper mode, which leaves the chefs hidden in EndTutorial.
		if(mCurrentTutorialData!=null&&mNextTutorialId == -1 && mStartedTutorialId == mCurrentTutorialData.TUTORIAL_ID) {


			bool haveToSwapper = false;

			haveToSwapper = mCurrentTutorialData.TUTORIAL_ID == 349;
			mCurrentTutorialData = null;
			ResetLevelTutorials (haveToSwapper);
			RYUserInterfaceManager.SharedInstance().mTutorials.gameObject.SetActive(false);
		} else {

			mTutorialInView = false;
			RYUtilities.LogText("RemyNext tutorial : "+mNextTutorialId);
			RYUtilities.LogText("Remy : "+mCurrentTutorialData.TUTORIAL_ID +" "+ mStartedTutorialId);
			// Here mNextTutorialId is not -1, so InitiateTutorialForLevel follows NEXT_ID with the
			// same state and level. The next step is shown at once only when it is an ingredient
			// tutorial and the step before was not; otherwise the caller must display it.
			if(mCurrentTutorialData != null && mStartedTutorialId == mCurrentTutorialData.TUTORIAL_ID) {

				RYUtilities.LogText("Remy : "+mCurrentTutorialData.TUTORIAL_ID +" "+ mStartedTutorialId);
				RYTutorialDetail tutData = mCurrentTutorialData; 
				InitiateTutorialForLevel(mCurrentTutorialUIState, mCurrentTutorialData.LEVEL_NO);
				if(tutData != null && tutData.TUTORIAL_TYPE != TutorialType.eIngredientTutorial
				   && mCurrentTutorialData.TUTORIAL_TYPE == TutorialType.eIngredientTutorial) {
					DisplayTheCurrentTutorial();
                }
				
			} else if(mNextTutorialData != null && mNextTutorialData.TUTORIAL_TYPE != TutorialType.eIngredientColorType){

                List<TutorialElements> hideElementList = new List<TutorialElements>() { 
					TutorialElements.eTutorialChef
				};
				TutorialUIRelatedData hidedata = new TutorialUIRelatedData(TutorialScreenCommand.eHideElements , hideElementList);
				RYUserInterfaceManager.SharedInstance().mTutorials.UpdateDetails(hidedata);

				if(GameSceneManager.SharedInstance() != null && GameSceneManager.SharedInstance().mChefController != null) {
					RYChefAnimation chefobj = GameSceneManager.SharedInstance().mChefController.GetChefObjectFronIngredient( IngredientsType.eVeggies );

					if(chefobj != null) {
						chefobj.UpdateColorOfChef(Color.white);
					}
				}
			}
		}

		// Reactivates the chef recorded in inType by the last chef-requiring display.
		if(GameSceneManager.SharedInstance() != null && GameSceneManager.SharedInstance().mChefController != null) {
			GameSceneManager.SharedInstance().mChefController.DeactivateChefForCurrentLevel((int)inType , true);
		}

		RYUserInterfaceManager.SharedInstance().mTutorials.DiableOverlay();
	}

	/// <summary>
	/// Skips the current tutorial.
	/// </summary>
	public void SkipCurrentTutorial() {
		// Marks the current step as started so execution either advances the chain or ends it, as
		// if the step had been shown.
		if(mCurrentTutorialData != null) {
			mStartedTutorialId = CURRENT_TUTORIAL.TUTORIAL_ID;
			TriggerCurrentTutorialExecuted();
		}
	}


	/// <summary>
	/// Resets the level tutorials.
	/// </summary>
	public void ResetLevelTutorials(bool isSwaperTutorialEnd)
	{
		// Level 1 plays the chef dance and ends the tutorial from OnDanceComplete through the
		// shared callback; other levels end at once.
		if(RYGamePlayer.SharedInstance().CURRENT_LEVEL == 1) {

			Remy.RYConstants.mTutorialCallbackChef = OnDanceComplete;
			TutorialUIRelatedData data = new TutorialUIRelatedData(TutorialScreenCommand.eAnimateChef,
							new List<object>(new object[]{ ChefAnimationStatus.eDanceAnim, true}));
			RYUserInterfaceManager.SharedInstance().mTutorials.UpdateDetails(data);

		} else {
			EndTutorial(isSwaperTutorialEnd);
		}
	}


	/// <summary>
	/// Ends the tutorial and resets all the cached values
	/// </summary>
	public void EndTutorial(bool isSwaperTutorialEnd = false)
	{
		// Checked before the current data is cleared below.
		if(mCurrentTutorialData != null && mCurrentTutorialData.TUTORIAL_ID == 401) {
			GameSceneManager.SharedInstance().CAN_SETTING_BUTTON_TAKE_TAP = true;
		}
		RYGamePlayer.SharedInstance().HAS_TUT_FLOW_STARTED = false;
		mHasNextTutorial = false;
		mCurrentTutorialData = null;
		mNextTutorialId = -1;
		mTutorialInView = false;
		mForcedTutorial = false;
		mCurrentTutorialUIState = UserInterfaceStates.NoState;

		// Chefs are made visible again unless the chain ended in swapper mode.
		if(GameSceneManager.SharedInstance() != null && GameSceneManager.SharedInstance().mChefController != null && !isSwaperTutorialEnd) {
			GameSceneManager.SharedInstance().mChefController.setAllChefsVisiblity( true );
		}

		RYUserInterfaceManager.SharedInstance().mTutorials.DisableAllTutorialElements();

		// Clears the dance callback so it no longer points at OnDanceComplete.
		Remy.RYConstants.mTutorialCallbackChef = null;

	}

	#endregion

	#region CALLBACKS

	private void OnDanceComplete(bool status)
	{
		// A dance finishing on the chef description screen leaves the tutorial state untouched.
		if(RYUserInterfaceManager.SharedInstance().CURRENT_UI != null && RYUserInterfaceManager.SharedInstance().CURRENT_UI.UI_STATE != UserInterfaceStates.ChefDescriptionScreen) {
			EndTutorial();
		}
		
	}
	#endregion

	private void TriggerEvents() {
		// Reports only a step's first completion. Description "Intro" with id 12 gives
		// "Tutorials_Intro_12"; a null description gives "Tutorials_No_Description_12".
		if(mCurrentTutorialData!=null && !RYUserConfigManager.SharedInstance ().HasCompletedTutorial(mCurrentTutorialData.TUTORIAL_ID)) {
			string eventAction = string.Empty;
			if(mCurrentTutorialData.DESCRIPTION != null) {
				eventAction =  string.Format("Tutorials_{0}_{1}",mCurrentTutorialData.DESCRIPTION,  mCurrentTutorialData.TUTORIAL_ID);
			} else {
				eventAction =  string.Format("Tutorials_{0}_{1}","No_Description",  mCurrentTutorialData.TUTORIAL_ID);
			}
			RYAnalyticsEventManager.SharedInstance().TutorialEvent (mCurrentTutorialData.TUTORIAL_ID.ToString(), eventAction);
		}
	}
}
