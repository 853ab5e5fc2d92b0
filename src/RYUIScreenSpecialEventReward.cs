using System;
using System.Collections.Generic;
using Remy;
using Remy.UserInterface;
using TMPro;
using UnityEngine;

/// <summary>
/// The special event's stage gift, opened from the event map once every level of the selected stage is won: shows the
/// stage's "reward" (gold bars, from the event config) and credits it on Claim, recording the stage's gift as claimed.
/// </summary>
public class RYUIScreenSpecialEventReward : RYUserInterface
{
	#region VARIABLES

	private const string kRewardKey = "reward";

	[SerializeField] private TextMeshProUGUI mRewardText;

	private int mRewardCount;
	private bool mIsClaimed;

	#endregion

	#region LIFECYCLE

	public override void OnDialogueEntryAnimationStarted()
	{
		mIsClaimed = false;
		mRewardCount = GetStageReward();
		mRewardText.text = string.Format(RYLocalizationManager.SharedInstance().getLocalizedString("special_event_stage_reward"), mRewardCount);
		base.OnDialogueEntryAnimationStarted();
	}

	public override void OnDialogueExitAnimationCompleted()
	{
		RYRemyExtraDataHolderManager.SharedInstance().SPECIAL_EVNT_REWARD_SHOWING = false;
		base.OnDialogueExitAnimationCompleted();
	}

	#endregion

	#region BUTTONS

	public void OnClickClaim()
	{
		if (mIsClaimed)
		{
			return;
		}
		mIsClaimed = true;
		RYUserConfigManager userConfig = RYUserConfigManager.SharedInstance();
		userConfig.SetUserBalance(CurrencyType.eGoldBars, userConfig.GetUserBalance(CurrencyType.eGoldBars) + mRewardCount);
		userConfig.UserProgress[RYSpecialEventDetailManager.SharedInstance().GetKeyForCurrentStage()] = mRewardCount;
		userConfig.SaveUpdatedUserData();
		OnCloseButtonClick();
	}

	#endregion

	#region PRIVATE METHODS

	private static int GetStageReward()
	{
		List<object> stages = RYSpecialEventManager.SharedInstance().STAGE_DETAILS;
		int stageIndex = RYSpecialEventManager.SharedInstance().SELECTED_STAGE_INDEX;
		Dictionary<string, object> stage = stageIndex < stages.Count ? stages[stageIndex] as Dictionary<string, object> : null;
		return stage != null && stage.ContainsKey(kRewardKey) ? Convert.ToInt32(stage[kRewardKey]) : 0;
	}

	#endregion
}
