using System;
using System.Collections.Generic;
using Remy;
using Remy.UserInterface;
using UnityEngine;

/// <summary>
/// A chef of the player's behind the upgrade its level expects (AutoChefUpgrade, opened with the chef's id from the
/// map's pop-up chain, or from the out-of-moves pop-up after a level lost for want of cooking speed): its upgrade
/// button opens the chef on the chef screen; closing goes on as the opener would have (the map's chain, or the
/// level failed screen).
/// </summary>
public class RYUIScreenAutoChefUpgrade : RYUIScreenAutoLaunchChef
{
	#region VARIABLES

	private UserInterfaceStates mSourceState = UserInterfaceStates.LevelMap ;

	#endregion

	#region SCREEN

	public override void UpdateDetails( object data )
	{
		UserInterfaceCommunicationData communicationData = data as UserInterfaceCommunicationData ;
		if( communicationData != null )
		{
			mSourceState = communicationData.mSourceState ;
		}
		base.UpdateDetails( communicationData != null ? communicationData.mOtherData : null );
	}

	public override void OnDialogueEntryAnimationStarted()
	{
		base.OnDialogueEntryAnimationStarted();
		mTitleText.text = RYLocalizationManager.SharedInstance().getLocalizedString( "chef_auto_upgrade_title" );
	}

	/// <summary>
	/// The upgrade button: the chef screen opens on this chef.
	/// </summary>
	public void OnClickUpgrade()
	{
		Dictionary< string, object > chefData = new Dictionary< string, object >();
		chefData[ "chef" ] = mChefId ;
		chefData[ "ui" ] = (int)mSourceState ;
		RYUserInterfaceManager.SharedInstance().DisplayUserInterface( UserInterfaceStates.ChefDescriptionScreen, new UserInterfaceCommunicationData( UI_STATE, AlertStatus.eNuetral, chefData ) );
	}

	public override void OnPopUpClosed( UserInterfaceCommunicationData inData )
	{
		base.OnPopUpClosed( inData );
		if( inData != null && inData.mSourceState == UserInterfaceStates.ChefDescriptionScreen && mSourceState == UserInterfaceStates.LevelMap )
		{
			OnBackButtonClick();
		}
	}

	public override void OnBackButtonClick()
	{
		base.OnBackButtonClick();
		if( mSourceState == UserInterfaceStates.OutOfMovesPopUp )
		{
			RYUserInterfaceManager.SharedInstance().DisplayUserInterface( UserInterfaceStates.LevelFail, new UserInterfaceCommunicationData( mSourceState, AlertStatus.eNuetral, new Dictionary< string, object >() ) );
		}
	}

	#endregion
}
