/*
 * Fills one leaderboard row: each of the three initializers writes id, name, score, rank and rank
 * sprite through SetRow, then sets the reward through SetReward, a member row with none.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of a tournament leaderboard: a player or a crew, with rank, score and the reward its rank earns.
/// </summary>
public class RYUIScreenTournamentPlayerPreafb : MonoBehaviour
{
	#region VARIABLES

	[ SerializeField ] private TextMeshProUGUI	mNameText ;
	[ SerializeField ] private TextMeshProUGUI	mScoreText ;
	[ SerializeField ] private TextMeshProUGUI	mRankText ;
	[ SerializeField ] private Image			mRankImage ;
	[ SerializeField ] private Image			mProfileImage ;
	[ SerializeField ] private GameObject		mRewardHolder ;
	[ SerializeField ] private TextMeshProUGUI	mRewardCountText ;
	[ SerializeField ] private Image			mRewardImage ;

	private string mId ;

	#endregion

	/// <summary>
	/// The id passed to the most recent initializer call.
	/// </summary>
	public string ID { get { return mId ; } }

	public void InitializeMember( string inId, string inName, long inScore, int inRank, Sprite inRankSprite )
	{
		SetRow( inId, inName, inScore, inRank, inRankSprite );
		SetReward( 0, null );
	}

	public void InitializeCrew( string inId, string inName, long inScore, int inRank, Sprite inRankSprite, int inRewardCount, Sprite inRewardSprite )
	{
		SetRow( inId, inName, inScore, inRank, inRankSprite );
		SetReward( inRewardCount, inRewardSprite );
	}

	public void InitializIndiviCell( string inId, string inName, Sprite inProfileSprite, long inScore, int inRank, Sprite inRankSprite, int inRewardCount, Sprite inRewardSprite )
	{
		SetRow( inId, inName, inScore, inRank, inRankSprite );
		// A null profile sprite keeps whatever image the row already shows.
		if( inProfileSprite != null )
		{
			mProfileImage.sprite = inProfileSprite ;
		}
		SetReward( inRewardCount, inRewardSprite );
	}

	private void SetRow( string inId, string inName, long inScore, int inRank, Sprite inRankSprite )
	{
		mId = inId ;
		mNameText.text = inName ;
		mScoreText.text = inScore.ToString();
		mRankText.text = inRank.ToString();
		mRankImage.sprite = inRankSprite ;
	}

	private void SetReward( int inCount, Sprite inSprite )
	{
		// A count of 0 or less hides the reward holder and clears its text.
		bool hasReward = inCount > 0 ;
		mRewardHolder.SetActive( hasReward );
		mRewardCountText.text = hasReward ? inCount.ToString() : string.Empty ;
		// A null sprite leaves the previous reward image in place, whether or not the reward is
		// shown.
		if( inSprite != null )
		{
			mRewardImage.sprite = inSprite ;
		}
	}
}
