using System.Collections.Generic;
using Remy;
using UnityEngine;

/// <summary>
/// Holds values that one screen leaves for another during a session (last level completed, pending credits, one-shot flags).
/// </summary>
public class RYRemyExtraDataHolderManager
{
	#region VARIABLES

	private static RYRemyExtraDataHolderManager mGlobalRef ;

	private int			mLastLevelCompleted ;
	private bool		mCanExecuteNewWorldUnlock ;
	private bool		mContinueButtonNotRequired ;
	private bool		mBoosterGlowAnimating ;
	private bool		mNewBoosterClaim ;
	private bool		mSetFullEnergy ;
	private bool		mIsTryAgainClick ;
	private bool		mSpecialEventRewardShowing ;
	private bool		mShouldDisplaySubscriptionLoginPrompt ;
	private bool		mTournamentIntraBadgeCollected ;
	private int			mGameLaunchNotificationId = -1 ;
	private FreeCredit	mFreeCreditLocalNotification ;
	private FreeCredit	mFreeCreditSupport ;
	private FreeCredit	mFreeCreditRalvevio ;

	public int m_tournamentBadgeCount ;
	public int mBadgeChestProgress ;

	#endregion

	#region PROPERTIES

	/// <summary>
	/// The level just completed, set by the level-complete screen for the level map.
	/// </summary>
	public int LAST_LEVEL_COMPLETED
	{
		get{ return mLastLevelCompleted ;}
		set{ mLastLevelCompleted = value ;}
	}

	public bool CAN_EXECUTE_NEWWORLDUNLOCK
	{
		get{ return mCanExecuteNewWorldUnlock ;}
		set{ mCanExecuteNewWorldUnlock = value ;}
	}

	public bool CONTINUE_BUTTON_NOT_REQUIRED
	{
		get{ return mContinueButtonNotRequired ;}
		set{ mContinueButtonNotRequired = value ;}
	}

	public bool BOOSTER_GLOW_ANIMATING
	{
		get{ return mBoosterGlowAnimating ;}
		set{ mBoosterGlowAnimating = value ;}
	}

	public bool NEW_BOOSTER_CLAIM
	{
		get{ return mNewBoosterClaim ;}
		set{ mNewBoosterClaim = value ;}
	}

	/// <summary>
	/// Energy must be filled as soon as the energy controller exists.
	/// </summary>
	public bool SET_FULL_ENERGY
	{
		get{ return mSetFullEnergy ;}
		set{ mSetFullEnergy = value ;}
	}

	public bool IS_TRY_AGAIN_CLICK
	{
		get{ return mIsTryAgainClick ;}
		set{ mIsTryAgainClick = value ;}
	}

	public bool SPECIAL_EVNT_REWARD_SHOWING
	{
		get{ return mSpecialEventRewardShowing ;}
		set{ mSpecialEventRewardShowing = value ;}
	}

	public bool SHOULD_DISPLAY_SUBSCRIPTION_LOGIN_PROMPT
	{
		get{ return mShouldDisplaySubscriptionLoginPrompt ;}
		set{ mShouldDisplaySubscriptionLoginPrompt = value ;}
	}

	public bool TOURNAMENT_INTRA_BADGE_COLLECTED
	{
		get{ return mTournamentIntraBadgeCollected ;}
		set{ mTournamentIntraBadgeCollected = value ;}
	}

	/// <summary>
	/// Id of the local notification that opened the game, -1 when none did.
	/// </summary>
	public int GAME_LAUNCH_NOTIFICATION_ID
	{
		get{ return mGameLaunchNotificationId ;}
		set{ mGameLaunchNotificationId = value ;}
	}

	public FreeCredit FREE_CREDIT_DATA_LOCALNOTIF
	{
		get{ return mFreeCreditLocalNotification ;}
		set{ mFreeCreditLocalNotification = value ;}
	}

	public FreeCredit FREE_CREDIT_DATA_SUPPORT
	{
		get{ return mFreeCreditSupport ;}
		set{ mFreeCreditSupport = value ;}
	}

	public FreeCredit FREE_CREDIT_DATA_RALVEVIO
	{
		get{ return mFreeCreditRalvevio ;}
		set{ mFreeCreditRalvevio = value ;}
	}

	#endregion

	#region METHODS

	private RYRemyExtraDataHolderManager()
	{
	}

	public static RYRemyExtraDataHolderManager SharedInstance()
	{
		if( mGlobalRef == null )
		{
			mGlobalRef = new RYRemyExtraDataHolderManager();
			EngineLoop.OnReset += ClearInstance ;
		}
		return( mGlobalRef );
	}

	private static void ClearInstance()
	{
		EngineLoop.OnReset -= ClearInstance ;
		mGlobalRef = null ;
	}

	/// <summary>
	/// A credit offered through a notification can be claimed only on the launch that notification started:
	/// without such a launch the pending credit is dropped.
	/// </summary>
	public void CreditGiftThroungRewardNotif( bool inIsFromResume )
	{
		if( mGameLaunchNotificationId <= 0 )
		{
			mFreeCreditLocalNotification = null ;
		}
		else if( inIsFromResume )
		{
			RYUtilities.LogText( "RYRemyExtraDataHolderManager : game resumed from notification " + mGameLaunchNotificationId );
		}
	}

	/// <summary>
	/// The achievements screen opens by itself when the game was opened from an achievement notification
	/// and there are achievements left to claim.
	/// </summary>
	public bool ShouldShowAchievementDialogue()
	{
		if( mGameLaunchNotificationId <= 0 )
		{
			return( false );
		}
		List< LocalNotificationDataGeneric > achievementNotifications = RYLocalNotificationDetails.SharedInstance().GetDataAchievementData();
		bool launchedByAchievement = false ;
		if( achievementNotifications != null )
		{
			for( int i = 0; i < achievementNotifications.Count; i++ )
			{
				if( achievementNotifications[ i ] != null && achievementNotifications[ i ].m_notifId == mGameLaunchNotificationId )
				{
					launchedByAchievement = true ;
					break ;
				}
			}
		}
		return( launchedByAchievement && RYAchievementManager.SharedInstance().GetUnClaimedCount() > 0 );
	}

	#endregion
}
