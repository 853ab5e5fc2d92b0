using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// The pop-up that tells a new world of levels is open; its close is counted and the level map goes on with its chain.
/// </summary>
public class RYUIScreenNewWorldUnlocked : RYUIScreenLevelMapPopUp
{
	#region VARIABLES

	[ SerializeField ] private TextMeshProUGUI	mTitleText ;
	[ SerializeField ] private TextMeshProUGUI	mDescriptionText ;

	private int		mUnlockLevel ;
	private string	mWorldName ;

	#endregion

	public override void UpdateDetails( object data )
	{
		base.UpdateDetails( data );
		Dictionary< string, int > values = data as Dictionary< string, int > ?? new Dictionary< string, int >();
		mUnlockLevel = values.ContainsKey( "lastUnlockLevel" ) ? values[ "lastUnlockLevel" ] : 0 ;
		mWorldName = ( values.ContainsKey( "currentChunkIndex" ) ? values[ "currentChunkIndex" ] + 1 : 1 ).ToString();
		RYLocalizationManager localisationManager = RYLocalizationManager.SharedInstance();
		mTitleText.text = localisationManager.getLocalizedString( "new_world_unlocked" );
		mDescriptionText.text = string.Format( localisationManager.getLocalizedString( "new_world_unlocked_desc" ), mWorldName, mUnlockLevel );
	}

	public override void OnBackButtonClick()
	{
		RYAppsFlyerManager.SharedInstance().NewWorldClosePress( mUnlockLevel.ToString(), mWorldName );
		base.OnBackButtonClick();
	}
}
