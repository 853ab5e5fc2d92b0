/*
 * A lazily created singleton holds one C# event per game signal, each paired with a raiser method
 * that invokes it with the given arguments. Code subscribes with Instance.SomeEvent += handler,
 * and another part calls the matching raiser on Instance. The manager keeps no other state and
 * does not store the values it passes on. An EngineLoop reset drops the instance, so subscriptions
 * last only until the next reset and must be made again on the new instance. Raiser names mostly
 * mirror their events but vary in casing (on/On) and sometimes in wording, so look up the exact
 * pair before wiring a handler.
 */
using System.Collections.Generic;
using Remy;
using UnityEngine;

/// <summary>
/// The game's event hub: one class raises an event through its on…/On… method, every subscribed handler runs.
/// </summary>
public class GameEventManager
{
	#region DELEGATES

	/// <summary>
	/// Handler shapes: most carry nothing or a single value, and GameEventCollectible carries the
	/// collectible together with its blocker.
	/// </summary>
	public delegate void GameEvent();
	public delegate void GameEventString( string inValue );
	public delegate void GameEventLong( long inValue );
	public delegate void GameEventInt( int inValue );
	public delegate void GameEventBool( bool inValue );
	public delegate void GameEventVector3( Vector3 inValue );
	/// <summary>
	/// The goal list is passed as the same List instance the raiser holds, so a handler that
	/// changes it changes the raiser's list too.
	/// </summary>
	public delegate void GameEventGoals( List<GoalDetail> inObjectives );
	public delegate void GameEventIngredient( IngredientsType inItem );
	public delegate void GameEventBlocker( IngredientBlockers inItem );
	public delegate void GameEventCollectible( Collectibles inItem, IngredientBlockers inBlocker );

	#endregion

	#region INSTANCE

	/// <summary>
	/// Null until Instance is first read, and again after each reset.
	/// </summary>
	private static GameEventManager mGlobalRef ;

	public static GameEventManager Instance
	{
		get
		{
			// Created on first access; there is no locking around this check.
			if( mGlobalRef == null )
			{
				mGlobalRef = new GameEventManager();
				// The reset hook is added only when an instance is created, so there is one
				// ClearInstance subscription at a time.
				EngineLoop.OnReset += ClearInstance ;
			}
			return( mGlobalRef );
		}
	}

	private static void ClearInstance()
	{
		// Unsubscribing first keeps the hook from doubling when the next instance subscribes
		// again.
		EngineLoop.OnReset -= ClearInstance ;
		// The next Instance read builds a fresh manager with no handlers; handlers still attached
		// to the old one are not reached by raisers on the new one.
		mGlobalRef = null ;
	}

	#endregion

	#region EVENTS

	/// <summary>
	/// Pointer events pass the position exactly as the raiser receives it.
	/// </summary>
	public event GameEventVector3 EventPointerDown ;
	public event GameEventVector3 EventPointerUp ;
	public event GameEventVector3 EventPointerEnter ;

	public event GameEvent EventChopAnimationComplete ;
	public event GameEvent EventPieceFallCompleted ;
	public event GameEvent EventBackAnimationFinish ;
	public event GameEvent EventGridCurrentActionCompleted ;
	/// <summary>
	/// Receives the int given to onEventRecipeServed.
	/// </summary>
	public event GameEventInt EventRecipeServed ;
	public event GameEventBool EventRecipeHealthFilled ;
	public event GameEventBool EventCompleateEnvtScene ;
	public event GameEventBool EventCutSceneCompleate ;
	public event GameEventInt EventSmokeChange ;
	public event GameEvent EventGoalBarFull ;
	public event GameEvent EventFinishRecipie ;
	public event GameEvent EventGameCompletedAction ;

	/// <summary>
	/// Collection events carry the item type; the collectible one also carries the blocker it came
	/// from.
	/// </summary>
	public event GameEventIngredient EventItemCollected ;
	public event GameEventBlocker EventBlockerItemCollected ;
	public event GameEventCollectible EventCollectibleItemCollected ;
	/// <summary>
	/// Objective events all pass the full goal list.
	/// </summary>
	public event GameEventGoals InitializeObjectives ;
	public event GameEventGoals UpdateObjectives ;
	public event GameEventGoals ItemObjectivesUpdate ;
	public event GameEventGoals CollectibleObjectivesUpdate ;
	public event GameEventGoals CounterBlockerObjectivesUpdate ;
	public event GameEventGoals ChickenEggObjectiveUpdate ;
	public event GameEventGoals StarsObjectivesUpdate ;
	public event GameEventInt UpdateRemainingMoves ;

	/// <summary>
	/// Currency events pass the long total given to the raiser, not a change amount.
	/// </summary>
	public event GameEventLong UpdateStarsCurrency ;
	public event GameEventLong UpdateGoldCurrency ;
	public event GameEvent EventInappInitialized ;
	public event GameEvent EventOfferPackShow ;
	public event GameEventString EventUpdateSpecialOfferTimer ;
	public event GameEvent EventCompleateSpecialOfferTimer ;
	public event GameEventString EventUpdateLocalStarterPackTimer ;
	public event GameEvent EventCompleateLocalStarterPackTimer ;

	/// <summary>
	/// Energy and lives events carry display strings or an int exactly as the raiser passes them.
	/// </summary>
	public event GameEventString EventSetEnergyText ;
	public event GameEventString EventSetEnergyTimerText ;
	public event GameEventInt EventIncreaseEnergy ;
	public event GameEvent EventReduceEnergySuccess ;
	public event GameEvent EventUnlimitedHeartActivated ;
	public event GameEventString EventUpdateUnlimitedLivesTimer ;
	public event GameEvent EventCompleteUnlimitedLivesTimer ;

	/// <summary>
	/// Subscription events: an active flag, an initialised signal, and timer strings.
	/// </summary>
	public event GameEventBool EventSubscriptionActivated ;
	public event GameEvent EventSubscriptionInitialized ;
	public event GameEventString SubscriptionTimerFull ;
	public event GameEventString SubscriptionFreeTrialTimerLevelMap ;
	public event GameEvent SubscriptionFreeTrialTimerFinished ;

	/// <summary>
	/// Dialogue and tutorial events carry an int id supplied by the caller.
	/// </summary>
	public event GameEventInt EventOnSimpleDialogueShow ;
	public event GameEventInt EventOnSimpleDialogueClose ;
	public event GameEventInt EventForcedTutorialClicked ;
	public event GameEvent EventTutorialDialogAnimationCompleted ;
	public event GameEvent EventLanguageChange ;
	public event GameEventInt EventAchievementClaimed ;
	public event GameEvent EventServerTimeUpdated ;
	public event GameEventInt LevelPressed ;
	public event GameEventString EventPlayCityNameAnim ;

	/// <summary>
	/// Special-event and tournament events carry timer strings or a show flag.
	/// </summary>
	public event GameEvent EventCompletedForSpecialEventTimer ;
	public event GameEventString SpecialEventTimerText ;
	public event GameEventString SpecialEventTimerTextWithDHM ;
	public event GameEventBool EventTournamentButtonShow ;
	public event GameEventString IntraTournamentTimerUpdate ;

	#endregion

	#region RAISERS

	/// <summary>
	/// Each raiser uses ?.Invoke, so raising with no subscribers does nothing. Handlers run
	/// synchronously on the caller's thread in subscription order, and one that throws stops the
	/// later handlers, with the exception reaching the raiser.
	/// </summary>
	public void onEventPointerDown( Vector3 inPosition ) => EventPointerDown?.Invoke( inPosition );
	public void onEventPointerUp( Vector3 inPosition ) => EventPointerUp?.Invoke( inPosition );
	public void onEventPointerEnter( Vector3 inPosition ) => EventPointerEnter?.Invoke( inPosition );
	public void onEventChopAnimationComplete() => EventChopAnimationComplete?.Invoke();
	public void onEventPieceFallCompleted() => EventPieceFallCompleted?.Invoke();
	public void onEventBackAnimationFinish() => EventBackAnimationFinish?.Invoke();
	/// <summary>
	/// The raiser name differs from its event, EventGridCurrentActionCompleted.
	/// </summary>
	public void onEventGridActionCompleted() => EventGridCurrentActionCompleted?.Invoke();
	public void onEventRecipeServed( int inRecipeId ) => EventRecipeServed?.Invoke( inRecipeId );
	public void onEventRecipeHealthFilled( bool inHideOverlay ) => EventRecipeHealthFilled?.Invoke( inHideOverlay );
	public void onEventCompleateEnvtScene( bool inHideOverlay ) => EventCompleateEnvtScene?.Invoke( inHideOverlay );
	public void onEventCutSceneCompleate( bool inIsSkipped ) => EventCutSceneCompleate?.Invoke( inIsSkipped );
	public void onEventSmokeChange( int inSmokeValue ) => EventSmokeChange?.Invoke( inSmokeValue );
	public void onEventGoalBarFull() => EventGoalBarFull?.Invoke();
	public void onEventFinishRecipie() => EventFinishRecipie?.Invoke();
	/// <summary>
	/// Capital-O raiser for EventGameCompletedAction.
	/// </summary>
	public void OnGameEventCompletedAction() => EventGameCompletedAction?.Invoke();
	public void OnEventItemCollected( IngredientsType inItem ) => EventItemCollected?.Invoke( inItem );
	public void OnEventBlockerItemCollected( IngredientBlockers inItem ) => EventBlockerItemCollected?.Invoke( inItem );
	public void OnEventCollectibleItemCollected( Collectibles inItem, IngredientBlockers inBlocker ) => EventCollectibleItemCollected?.Invoke( inItem, inBlocker );
	public void onInitializeObjectives( List<GoalDetail> inObjectives ) => InitializeObjectives?.Invoke( inObjectives );
	public void onUpdateObjectives( List<GoalDetail> inObjectives ) => UpdateObjectives?.Invoke( inObjectives );
	/// <summary>
	/// The raiser name says "Items", while the event is ItemObjectivesUpdate.
	/// </summary>
	public void onItemsObjectivesUpdate( List<GoalDetail> inObjectives ) => ItemObjectivesUpdate?.Invoke( inObjectives );
	public void onCollectibleObjectivesUpdate( List<GoalDetail> inObjectives ) => CollectibleObjectivesUpdate?.Invoke( inObjectives );
	public void onCounterBlockerObjectivesUpdate( List<GoalDetail> inObjectives ) => CounterBlockerObjectivesUpdate?.Invoke( inObjectives );
	/// <summary>
	/// Raises ChickenEggObjectiveUpdate; the two names differ.
	/// </summary>
	public void onChickenEggBlockerObjectivesUpdate( List<GoalDetail> inObjectives ) => ChickenEggObjectiveUpdate?.Invoke( inObjectives );
	public void onStarsObjectivesUpdate( List<GoalDetail> inObjectives ) => StarsObjectivesUpdate?.Invoke( inObjectives );
	public void onUpdateRemainingMoves( int inMoves ) => UpdateRemainingMoves?.Invoke( inMoves );
	public void onUpdateStarsCurrency( long inTotal ) => UpdateStarsCurrency?.Invoke( inTotal );
	public void onUpdateGoldCurrency( long inTotal ) => UpdateGoldCurrency?.Invoke( inTotal );
	public void OnEventInappInitialized() => EventInappInitialized?.Invoke();
	public void onEventOfferPackShow() => EventOfferPackShow?.Invoke();
	public void onEventUpdateSpecialOfferTimer( string inTimerText ) => EventUpdateSpecialOfferTimer?.Invoke( inTimerText );
	public void onEventCompleateSpecialOfferTimer() => EventCompleateSpecialOfferTimer?.Invoke();
	public void onEventUpdateLocalStarterPackTimer( string inTimerText ) => EventUpdateLocalStarterPackTimer?.Invoke( inTimerText );
	public void onEventCompleateLocalStarterPackTimer() => EventCompleateLocalStarterPackTimer?.Invoke();
	public void OnEventSetEnergyText( string inText ) => EventSetEnergyText?.Invoke( inText );
	public void OnEventSetEnergyTimerText( string inText ) => EventSetEnergyTimerText?.Invoke( inText );
	/// <summary>
	/// The int goes through unchanged; the manager does no conversion.
	/// </summary>
	public void OnEventIncreaseEnergy( int inSecondsToFull ) => EventIncreaseEnergy?.Invoke( inSecondsToFull );
	public void onEventReduceEnergySuccess() => EventReduceEnergySuccess?.Invoke();
	public void OnEventUnlimitedHeartActivated() => EventUnlimitedHeartActivated?.Invoke();
	public void OnEventUpdateUnlimitedLivesTimer( string inTimerText ) => EventUpdateUnlimitedLivesTimer?.Invoke( inTimerText );
	public void OnEventCompleteUnlimitedLivesTimer() => EventCompleteUnlimitedLivesTimer?.Invoke();
	public void OnEventSubscriptionActivated( bool inIsActive ) => EventSubscriptionActivated?.Invoke( inIsActive );
	public void OnEventSubscriptionInitialized() => EventSubscriptionInitialized?.Invoke();
	public void OnSubscriptionTimerFull( string inTimerText ) => SubscriptionTimerFull?.Invoke( inTimerText );
	public void OnSubscriptionFreeTrialTimerLevelMap( string inTimerText ) => SubscriptionFreeTrialTimerLevelMap?.Invoke( inTimerText );
	public void OnSubscriptionFreeTrialTimerFinished() => SubscriptionFreeTrialTimerFinished?.Invoke();
	/// <summary>
	/// Raises EventOnSimpleDialogueShow; the close raiser below raises EventOnSimpleDialogueClose.
	/// </summary>
	public void onSimpleDialogueShown( int inAlertType ) => EventOnSimpleDialogueShow?.Invoke( inAlertType );
	public void onSimpleDialogueClosed( int inAlertType ) => EventOnSimpleDialogueClose?.Invoke( inAlertType );
	public void onEventForcedTutorialClicked( int inTutorialId ) => EventForcedTutorialClicked?.Invoke( inTutorialId );
	public void onEventTutorialDialogAnimationCompleted() => EventTutorialDialogAnimationCompleted?.Invoke();
	public void OnEventLanguageChange() => EventLanguageChange?.Invoke();
	public void OnEventAchievementClaimed( int inAchievementId ) => EventAchievementClaimed?.Invoke( inAchievementId );
	public void OnEventServerTimeUpdated() => EventServerTimeUpdated?.Invoke();
	/// <summary>
	/// Raises LevelPressed, which has no "Event" prefix.
	/// </summary>
	public void OnLevelPressed( int inLevel ) => LevelPressed?.Invoke( inLevel );
	public void OnEventCompletedForSpecialEventTimer() => EventCompletedForSpecialEventTimer?.Invoke();
	public void OnSpecialEventTimerText( string inTimerText ) => SpecialEventTimerText?.Invoke( inTimerText );
	public void OnSpecialEventTimerTextWithDHM( string inTimerText ) => SpecialEventTimerTextWithDHM?.Invoke( inTimerText );
	public void OnEventTournamentButtonShow( bool inShow ) => EventTournamentButtonShow?.Invoke( inShow );
	/// <summary>
	/// The last raiser, for IntraTournamentTimerUpdate.
	/// </summary>
	public void OnIntraTournamentTimerUpdate( string inTimerText ) => IntraTournamentTimerUpdate?.Invoke( inTimerText );

	#endregion
}
