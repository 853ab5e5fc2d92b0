/*
 * Reads the two entries RYGamePlayer holds from the last score comparison: the player's and the
 * friend's. It shows both names and scores, then clears the held pair so the same result is not
 * shown twice. Closing resumes the level map's pre pointer checks when the map is in the
 * hierarchy.
 */
using Remy.UserInterface;
using TMPro;
using UnityEngine;

/// <summary>
/// Tells the player which Facebook friend their last score passed. Opened by the level map's pre pointer checks, which go on when it closes.
/// </summary>
public class RYUIScreenFriendsBeaten : RYUserInterface
{
	#region VARIABLES

	[ SerializeField ] private TextMeshProUGUI	mTitleText ;
	[ SerializeField ] private TextMeshProUGUI	mDescriptionText ;
	[ SerializeField ] private TextMeshProUGUI	mUserNameText ;
	[ SerializeField ] private TextMeshProUGUI	mUserScoreText ;
	[ SerializeField ] private TextMeshProUGUI	mFriendNameText ;
	[ SerializeField ] private TextMeshProUGUI	mFriendScoreText ;

	#endregion

	public override void UpdateDetails( object data )
	{
		base.UpdateDetails( data );
		RYGamePlayer gamePlayer = RYGamePlayer.SharedInstance();
		RYLeaderboardFriendInfo user = gamePlayer.USER_HIGHER_SCORE ;
		RYLeaderboardFriendInfo friend = gamePlayer.FRIEND_HIGHER_SCORE ;
		// Cleared right after reading, so the pair belongs to this opening only.
		gamePlayer.USER_HIGHER_SCORE = null ;
		gamePlayer.FRIEND_HIGHER_SCORE = null ;
		RYLocalizationManager localisationManager = RYLocalizationManager.SharedInstance();
		mTitleText.text = localisationManager.getLocalizedString( "friends_beaten_title" );
		mDescriptionText.text = string.Format( localisationManager.getLocalizedString( "friends_beaten_desc" ), friend.GetName );
		mUserNameText.text = user.GetName ;
		// "n0" groups thousands with no decimals; 12345 shows as "12,345" under an English
		// culture.
		mUserScoreText.text = user.GetScore.ToString( "n0" );
		mFriendNameText.text = friend.GetName ;
		mFriendScoreText.text = friend.GetScore.ToString( "n0" );
	}

	public override void OnDialogueExitAnimationCompleted()
	{
		base.OnDialogueExitAnimationCompleted();
		// The null check skips the resume when no level map is in the hierarchy.
		RYUserInterface levelMap = RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy( UserInterfaceStates.LevelMap );
		if( levelMap != null )
		{
			levelMap.GetComponent< RYLevelMapScreen >().PrePointerChecks();
		}
	}
}
