using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One friend's row of the special event leaderboard: rank, name, score and profile picture.
/// </summary>
public class RYSpecialEventLEaderBoardCell : MonoBehaviour
{
	#region VARIABLES

	[ SerializeField ] private TextMeshProUGUI	mRankText ;
	[ SerializeField ] private TextMeshProUGUI	mNameText ;
	[ SerializeField ] private TextMeshProUGUI	mScoreText ;
	[ SerializeField ] private RawImage			mProfilePicture ;

	private string mFbId ;

	#endregion

	public string FB_ID { get { return mFbId ; } }

	public void InitializeCell( RYLeaderboardFriendInfo inInfo, int inRank )
	{
		mFbId = inInfo.GetFbId ;
		mRankText.text = inRank.ToString();
		mNameText.text = inInfo.GetName ;
		mScoreText.text = inInfo.GetScore.ToString();
		RYFacebookManager.SharedInstance().GetFacebookProfilePic( mFbId );
	}

	public void OnProfilePictureArrived( Texture2D inPicture )
	{
		if( inPicture != null )
		{
			mProfilePicture.texture = inPicture ;
		}
	}
}
