using Remy;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One achievement of the achievement screen: its name, progress towards the next target and the claim button.
/// </summary>
public class RYAchievementCell : MonoBehaviour
{
	#region VARIABLES

	[ SerializeField ] private TextMeshProUGUI	mTitleText ;
	[ SerializeField ] private TextMeshProUGUI	mProgressText ;
	[ SerializeField ] private Image			mProgressFill ;
	[ SerializeField ] private GameObject		mClaimButton ;

	private AchievementId mAchievementId ;

	#endregion

	public AchievementId ACHIEVEMENT_ID { get { return mAchievementId ; } }

	public void InitializeCell( AchievementId inAchievementId )
	{
		mAchievementId = inAchievementId ;
		mTitleText.text = RYLocalizationManager.SharedInstance().getLocalizedString( "achievement_" + (int)inAchievementId );
		RefreshCell();
	}

	public bool IsReadyForClaim()
	{
		return RYAchievementManager.SharedInstance().IsReadyForClaim( mAchievementId );
	}

	/// <summary>
	/// The claim button: the manager credits the tier and tells the screen.
	/// </summary>
	public void OnClickClaim()
	{
		if( RYAchievementManager.SharedInstance().ClaimAchievement( mAchievementId ) )
		{
			RefreshCell();
		}
	}

	private void RefreshCell()
	{
		int progress = RYAchievementManager.SharedInstance().GetAchievementCurrentProgress( mAchievementId );
		int target = RYAchievementManager.SharedInstance().GetCurrentTarget( mAchievementId );
		mProgressText.text = string.Format( "{0}/{1}", Mathf.Min( progress, target ), target );
		mProgressFill.fillAmount = target > 0 ? Mathf.Clamp01( (float)progress / target ) : 0f ;
		mClaimButton.SetActive( IsReadyForClaim() );
	}
}
