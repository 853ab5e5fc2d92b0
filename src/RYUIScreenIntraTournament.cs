/*
 * Shows the crew's intra-crew tournament and lets the player claim its reward, all from
 * RYTournamentManagerIntra's current tournament. Opening the screen subscribes the timer event and
 * builds the whole view in ShowTournament, and closing it unsubscribes. ShowTournament fills the
 * texts, rebuilds one row per crew member and decides whether a reward is shown or can be claimed.
 * OnClickClaim sends the claim and credits the rewards that ShowTournament last stored in
 * mRewards. If the claim fails, it rebuilds the view from the manager's state.
 */
using System.Collections.Generic;
using Remy;
using Remy.UserInterface;
using TMPro;
using UnityEngine;
using ZaldaLia.ClanSystem;

/// <summary>
/// The crew's intra-crew tournament (Tournament_Intra_Intro before the player's first badges, Tournament_Intra_Running,
/// Tournament_Intra_Finished): the tournament, its time left, the crew's badges against the target, the members' badges
/// and, once it is over with the target reached, the player's reward to claim.
/// </summary>
public class RYUIScreenIntraTournament : RYUserInterface
{
	#region VARIABLES

	[SerializeField] private TextMeshProUGUI				mTitleText;
	[SerializeField] private TextMeshProUGUI				mDescriptionText;
	[SerializeField] private TextMeshProUGUI				mTimerText;
	[SerializeField] private TextMeshProUGUI				mCrewProgressText;
	[SerializeField] private TextMeshProUGUI				mOwnBadgesText;
	[SerializeField] private TextMeshProUGUI				mRewardText;
	[SerializeField] private RYUIScreenTournamentPlayerPreafb	mMemberItem;
	[SerializeField] private Transform						mMembersParent;
	[SerializeField] private GameObject						mClaimButton;

	/// <summary>
	/// Set by ShowTournament only when the reward can be claimed, and read by the claim callback;
	/// otherwise it keeps the value from an earlier call.
	/// </summary>
	private TournamentReward[] mRewards;

	#endregion

	#region LIFECYCLE

	public override void OnDialogueEntryAnimationStarted()
	{
		// Until the first timer event arrives, the timer text is whatever ShowTournament sets; the
		// matching removal in the exit handler keeps the event from calling a closed screen.
		GameEventManager.Instance.IntraTournamentTimerUpdate += UpdateTimer;
		ShowTournament();
		base.OnDialogueEntryAnimationStarted();
	}

	public override void OnDialogueExitAnimationStarted()
	{
		GameEventManager.Instance.IntraTournamentTimerUpdate -= UpdateTimer;
		base.OnDialogueExitAnimationStarted();
	}

	#endregion

	#region VIEW

	private void ShowTournament()
	{
		RYTournamentManagerIntra manager = RYTournamentManagerIntra.SharedInstance();
		RYLocalizationManager localization = RYLocalizationManager.SharedInstance();
		IntraTournamentInfo info = manager.CURRENT_INTRA_TOURNAMENT_INFO;
		// Reset before the null check, so a missing tournament leaves no old reward text or claim
		// button on screen.
		mClaimButton.SetActive(false);
		mRewardText.text = string.Empty;
		if (info == null)
		{
			return;
		}
		TournamentDetails details = info.SERVER_TOURNAMENT_DETAILS;
		RYTournament template = RYConfigManager.SharedInstance().TournamentsConfig.GetTournamentBy(details.TournamentTemplateID);
		if (template != null)
		{
			mTitleText.text = localization.getLocalizedString(template.Title);
			mDescriptionText.text = localization.getLocalizedString(template.Description);
		}
		// While the tournament runs this is left empty until UpdateTimer fills it.
		mTimerText.text = manager.IS_TOURNAMENT_FINISHED ? localization.getLocalizedString("tour_finished") : string.Empty;
		mCrewProgressText.text = string.Format(localization.getLocalizedString("tour_intra_progress"), details.Score, details.Target);
		mOwnBadgesText.text = string.Format(localization.getLocalizedString("tour_intra_own_badges"), manager.SELF_TOTAL_BADGES);

		List<GeneralLeaderboard> members = manager.GetSortedIntraCrewLeaderboard(info.PLAYER_INFO);
		// The children are destroyed from last to first and the rows rebuilt on every call,
		// including the rebuild after a failed claim.
		for (int i = mMembersParent.childCount - 1; i >= 0; i--)
		{
			Destroy(mMembersParent.GetChild(i).gameObject);
		}
		foreach (GeneralLeaderboard member in members)
		{
			// The template row is copied under the parent and then activated, since the copy keeps
			// the template's active state.
			RYUIScreenTournamentPlayerPreafb row = Instantiate(mMemberItem, mMembersParent, false);
			row.gameObject.SetActive(true);
			row.InitializeMember(member.ID, member.Name, member.Score, manager.GetRankById(member.ID, members), null);
		}

		// The player's own row is matched by ClanManager's player ID; if the player is not in the
		// list, own is null and the reward counts as unclaimed.
		GeneralLeaderboard own = members.Find(m => m.ID == ClanManager.Instance.PlayerID);
		if (manager.CanClaimReward(details.TournamentTemplateID))
		{
			// The reward is looked up by the player's rank in the same sorted list used for the
			// rows.
			mRewards = RYConfigManager.SharedInstance().TournamentsConfig.GetTournamentReward(manager.GetRankById(ClanManager.Instance.PlayerID, members), details.TournamentTemplateID, false);
			bool claimed = own != null && own.RewardClaimed;
			if (mRewards != null)
			{
				// Only the first reward's count is shown; the claim button appears only while the
				// reward is unclaimed.
				mRewardText.text = string.Format(localization.getLocalizedString(claimed ? "tour_intra_reward_claimed" : "tour_intra_reward"), mRewards[0].Count);
				mClaimButton.SetActive(!claimed);
			}
		}
		else if (manager.IS_TOURNAMENT_FINISHED)
		{
			// Reached when the tournament is over and the reward cannot be claimed.
			mRewardText.text = localization.getLocalizedString("tour_intra_no_reward");
		}
	}

	private void UpdateTimer(string inTime)
	{
		// A null or empty time is shown as the finished text.
		mTimerText.text = string.IsNullOrEmpty(inTime) ? RYLocalizationManager.SharedInstance().getLocalizedString("tour_finished") : inTime;
	}

	#endregion

	#region BUTTONS

	public void OnClickClaim()
	{
		// Hidden before the request, so a second tap cannot send another claim; a failure rebuilds
		// the view, which decides again whether to show it.
		mClaimButton.SetActive(false);
		RYTournamentManagerIntra.SharedInstance().ClaimReward((RequestStatus status, ServerBasicData response) =>
		{
			// Rewards are credited only when the request succeeded, the server answered eOk and
			// mRewards was set.
			if (status == RequestStatus.eSuccess && response != null && response.Status == ServerStatusCode.eOk && mRewards != null)
			{
				foreach (TournamentReward reward in mRewards)
				{
					CreditReward(reward);
				}
				mRewardText.text = string.Format(RYLocalizationManager.SharedInstance().getLocalizedString("tour_intra_reward_claimed"), mRewards[0].Count);
			}
			else
			{
				ShowTournament();
			}
		});
	}

	#endregion

	#region REWARDS

	/// <summary>
	/// Adds one reward to the player's stock: gold and stars to their balances, hearts through the
	/// energy controller, unlimited hearts through its manager. Every other type is mapped to a
	/// booster, and any type not named in the chain counts as the smasher. For example, eSwaper
	/// with Count 2 and 3 swappers held leaves 5.
	/// </summary>
	private static void CreditReward(TournamentReward inReward)
	{
		RYUserConfigManager config = RYUserConfigManager.SharedInstance();
		switch (inReward.RewardType)
		{
			case AppleWatchRewardType.eGold:
				config.SetUserBalance(CurrencyType.eGoldBars, config.GetUserBalance(CurrencyType.eGoldBars) + inReward.Count, true);
				break;
			case AppleWatchRewardType.eStars:
				config.SetUserBalance(CurrencyType.eStars, config.GetUserBalance(CurrencyType.eStars) + inReward.Count, true);
				break;
			case AppleWatchRewardType.eHeart:
				RYEnergyController.SharedInstance().CreditEnergy(inReward.Count, NewInboxItemSourceEnum.eTournamentReward);
				break;
			case AppleWatchRewardType.eUnlimitedHeart:
				RYUnlimitedLivesManager.SharedInstance().AddUnlimitedLives(inReward.Count, false);
				break;
			default:
				VirtualPurchaseItems booster = inReward.RewardType == AppleWatchRewardType.eColorBomb ? VirtualPurchaseItems.eColorBomb
					: inReward.RewardType == AppleWatchRewardType.eSwaper ? VirtualPurchaseItems.eSwapper
					: inReward.RewardType == AppleWatchRewardType.eMagicWand ? VirtualPurchaseItems.eMagicWand : VirtualPurchaseItems.eSmasher;
				config.SetUserInGameBoosterCount(booster, config.GetUserInGameBoosterCount(booster) + inReward.Count, true);
				break;
		}
	}

	#endregion
}
