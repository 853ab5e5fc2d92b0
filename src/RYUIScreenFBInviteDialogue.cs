using Remy.UserInterface;
using TMPro;
using UnityEngine;

/// <summary>
/// Invites the player's Facebook friends to the game through RYFacebookManager.
/// </summary>
public class RYUIScreenFBInviteDialogue : RYUserInterface
{
	#region VARIABLES

	[ SerializeField ] private TextMeshProUGUI	mTitleText ;
	[ SerializeField ] private TextMeshProUGUI	mDescriptionText ;
	[ SerializeField ] private TextMeshProUGUI	mInviteButtonText ;

	#endregion

	public override void UpdateDetails( object data )
	{
		base.UpdateDetails( data );
		RYLocalizationManager localisationManager = RYLocalizationManager.SharedInstance();
		mTitleText.text = localisationManager.getLocalizedString( "fb_invite_title" );
		mDescriptionText.text = localisationManager.getLocalizedString( "fb_invite_desc" );
		mInviteButtonText.text = localisationManager.getLocalizedString( "invite" );
	}

	/// <summary>
	/// The invite button: sends the app request and closes once it is sent.
	/// </summary>
	public void OnClickInvite()
	{
		RYFacebookManager.SharedInstance().InviteFriends( ( bool inStatus, int inCount ) =>
		{
			if( inStatus && this != null )
			{
				RYAnalyticsEventManager.SharedInstance().FacebookInvite();
				OnCloseButtonClick();
			}
		});
	}
}
