/*
 * Shows the player's referral link and the gold earned from installs and referrals, and lets the
 * player claim it. Claim credits both rewards in one balance update and closes the pop-up either
 * way.
 */
using Remy;
using TMPro;
using UnityEngine;

/// <summary>
/// Refer-a-friend: the player's invite link and the gold waiting for installs through links; Claim credits it.
/// </summary>
public class RYUIScreenReferAFriend : RYUIScreenLevelMapPopUp
{
	#region VARIABLES

	[ SerializeField ] private TextMeshProUGUI	mTitleText ;
	[ SerializeField ] private TextMeshProUGUI	mInviteLinkText ;
	[ SerializeField ] private TextMeshProUGUI	mRewardText ;

	#endregion

	public override void OnDialogueEntryAnimationStarted()
	{
		RYLocalizationManager localisationManager = RYLocalizationManager.SharedInstance();
		mTitleText.text = localisationManager.getLocalizedString( "refer_a_friend" );
		// The link text is set whenever the manager calls back, which may be after the entry
		// animation has started.
		RYReferralLinkManager.SharedInstance().InitializeReferralLink( ( string inLink ) => mInviteLinkText.text = inLink );
		// The two rewards are summed to pick the text; with nothing earned the plain description
		// is shown instead.
		int reward = RYReferralLinkManager.SharedInstance().GET_INSTALL_REWARD + RYReferralLinkManager.SharedInstance().GET_REFERRAL_REWARD ;
		mRewardText.text = string.Format( localisationManager.getLocalizedString( reward > 0 ? "refer_a_friend_reward" : "refer_a_friend_desc" ), reward );
		base.OnDialogueEntryAnimationStarted();
	}

	public void OnClickClaim()
	{
		RYReferralLinkManager referral = RYReferralLinkManager.SharedInstance();
		int installReward = referral.GET_INSTALL_REWARD ;
		int referralReward = referral.GET_REFERRAL_REWARD ;
		if( installReward + referralReward > 0 )
		{
			RYUserConfigManager user = RYUserConfigManager.SharedInstance();
			// Both parts are added at once: for example, an install reward of 10 and a referral
			// reward of 5 add 15 gold bars.
			user.SetUserBalance( CurrencyType.eGoldBars, user.GetUserBalance( CurrencyType.eGoldBars ) + installReward + referralReward, true );
			if( installReward > 0 )
			{
				RYAppsFlyerManager.SharedInstance().ClaimedInstallRewardByLink( installReward );
			}
			if( referralReward > 0 )
			{
				RYAppsFlyerManager.SharedInstance().ClaimedRewardForReferral( referralReward );
			}
			// Called after crediting so the manager can clear the rewards it reported.
			referral.ClaimCreditRewards();
		}
		// The pop-up closes whether or not anything was credited.
		OnBackButtonClick();
	}
}
