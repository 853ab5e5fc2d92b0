using Remy;
using Remy.UserInterface;
using TMPro;
using UnityEngine;

/// <summary>
/// The subscription's daily gold, from the level map's pop-up chain on the first launch of a day: Collect credits it;
/// closing goes on with the chain.
/// </summary>
public class RYUIScreenSubscriptionDialyLogin : RYUserInterface
{
	#region VARIABLES

	[SerializeField] private TextMeshProUGUI mGoldCountText;

	private int mGoldCount;

	#endregion

	public override void UpdateDetails(object data)
	{
		SubscriptionInfo info = RYSubscriptionManager.SharedInstance().CURRENT_SBCPTN_INFO;
		mGoldCount = info != null ? info.DIALY_EXTRA_GOLD : 0;
		mGoldCountText.text = mGoldCount.ToString();
	}

	public void OnClickCollect()
	{
		RYUserConfigManager.SharedInstance().SetUserBalance(CurrencyType.eGoldBars, RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars) + mGoldCount, true);
		mGoldCount = 0;
		OnBackButtonClick();
	}

	public override void OnBackButtonClick()
	{
		RYUserInterface levelMap = RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(UserInterfaceStates.LevelMap);
		if (levelMap != null)
		{
			levelMap.GetComponent<RYLevelMapScreen>().PrePointerChecks();
		}
		base.OnBackButtonClick();
	}
}
