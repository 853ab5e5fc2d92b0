using System.Collections.Generic;
using Remy;
using Remy.UserInterface;
using TMPro;
using UnityEngine;

/// <summary>
/// Asks the player to connect to Facebook. Opened with 1 by a screen that waits for "fbLoginClose", with 2 by the level map's pre pointer checks.
/// </summary>
public class RYUIScreenFBLoginLevelMap : RYUserInterface
{
	#region VARIABLES

	private const int kFromLevelMap = 2 ;

	[ SerializeField ] private TextMeshProUGUI	mTitleText ;
	[ SerializeField ] private TextMeshProUGUI	mDescriptionText ;
	[ SerializeField ] private TextMeshProUGUI	mConnectButtonText ;

	private int		mOpenedFrom ;
	private bool	mIsLoggingIn ;

	#endregion

	public override void UpdateDetails( object data )
	{
		base.UpdateDetails( data );
		mOpenedFrom = data is int ? ( int )data : 0 ;
		mIsLoggingIn = false ;
		RYLocalizationManager localisationManager = RYLocalizationManager.SharedInstance();
		mTitleText.text = localisationManager.getLocalizedString( "fb_login_title" );
		mDescriptionText.text = localisationManager.getLocalizedString( "fb_login_desc" );
		mConnectButtonText.text = localisationManager.getLocalizedString( "connect" );
	}

	/// <summary>
	/// The connect button: logs in through RYFacebookManager and closes once the player's details are in.
	/// </summary>
	public void OnClickConnect()
	{
		if( mIsLoggingIn || RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN )
		{
			return ;
		}
		mIsLoggingIn = true ;
		RYFacebookManager.SharedInstance().LoginWithReadPermission( ( bool inStatus, FacebookUserDetails inUser ) =>
		{
			mIsLoggingIn = false ;
			if( inStatus && this != null )
			{
				PlayerPrefs.SetInt( "should_check_sync", 1 );
				SetPopUpCloseCallbackData( new UserInterfaceCommunicationData( UI_STATE, AlertStatus.eOk, new Dictionary< string, object >{ { "fbLoginClose", 1 } } ));
				OnCloseButtonClick();
			}
		});
	}

	public override void OnDialogueExitAnimationCompleted()
	{
		base.OnDialogueExitAnimationCompleted();
		if( mOpenedFrom == kFromLevelMap )
		{
			RYUserInterface levelMap = RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy( UserInterfaceStates.LevelMap );
			if( levelMap != null )
			{
				levelMap.GetComponent< RYLevelMapScreen >().PrePointerChecks();
			}
		}
	}
}
