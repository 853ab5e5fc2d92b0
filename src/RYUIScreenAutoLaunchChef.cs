using System;
using Remy;
using Remy.UserInterface;
using TMPro;
using UnityEngine;

/// <summary>
/// The special chef put on sale, shown on the map by itself (AutoLaunchChefScreen, opened with the chef's id
/// from the map's pop-up chain): the chef, its name and what it does; closing goes on with the chain.
/// </summary>
public class RYUIScreenAutoLaunchChef : RYUserInterface
{
	#region VARIABLES

	[ SerializeField ] protected RYChefUI			mChefModel ;
	[ SerializeField ] protected TextMeshProUGUI	mTitleText ;
	[ SerializeField ] protected TextMeshProUGUI	mChefNameText ;
	[ SerializeField ] protected TextMeshProUGUI	mChefDescText ;

	protected int mChefId = -1 ;

	#endregion

	#region SCREEN

	public override void UpdateDetails( object data )
	{
		mChefId = data != null ? Convert.ToInt32( data ) : -1 ;
		base.UpdateDetails( data );
	}

	public override void OnDialogueEntryAnimationStarted()
	{
		base.OnDialogueEntryAnimationStarted();
		mTitleText.text = RYLocalizationManager.SharedInstance().getLocalizedString( "special_chef" );
		ShowChef();
	}

	public override void OnBackButtonClick()
	{
		GoOnWithMapChain();
		base.OnBackButtonClick();
	}

	#endregion

	#region HELPERS

	protected void ShowChef()
	{
		if( mChefId == -1 )
		{
			return ;
		}
		mChefModel.AssignChefProperties( mChefId );
		mChefModel.PlayChefAnimation( ChefAnimationStatus.eIdleAnim, true );
		mChefNameText.text = RYLocalizationManager.SharedInstance().getLocalizedString( Convert.ToString( RYChefDetailManager.SharedInstance().GetChefDataFromParam( mChefId, ChefParam.eChefName ) ) );
		mChefDescText.text = RYLocalizationManager.SharedInstance().getLocalizedString( Convert.ToString( RYChefDetailManager.SharedInstance().GetChefDataFromParam( mChefId, ChefParam.eChefDesc ) ) );
	}

	/// <summary>
	/// The map's pop-up chain goes on (as each pop-up of RYLevelMapScreen.PrePointerChecks does on close).
	/// </summary>
	protected void GoOnWithMapChain()
	{
		RYUserInterface levelMap = RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy( UserInterfaceStates.LevelMap );
		RYLevelMapScreen levelMapScreen = levelMap != null ? levelMap.GetComponent< RYLevelMapScreen >() : null ;
		if( levelMapScreen != null )
		{
			levelMapScreen.PrePointerChecks();
		}
	}

	#endregion
}
