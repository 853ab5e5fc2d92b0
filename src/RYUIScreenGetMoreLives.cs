using System;
using TMPro;
using UnityEngine;
using Remy;
using Remy.UserInterface;

/// <summary>
/// The more-lives pop-up the level map opens from the heart button and from a level tapped without enough lives:
/// the lives and the time until they are full, every life refilled for gold bars (the gold shop when the bars are
/// too few), and asking Facebook friends for lives (RYUIScreenAskForLives). Closing goes back to the map.
/// As SpecialEventGetMoreLivesPopUp it shows and refills the special event's own lives.
/// </summary>
public class RYUIScreenGetMoreLives : RYUserInterface
{
	#region FIELDS

	[SerializeField] private TextMeshProUGUI m_titleText;
	[SerializeField] private TextMeshProUGUI m_livesCountText;
	[SerializeField] private TextMeshProUGUI m_timerText;
	[SerializeField] private TextMeshProUGUI m_refillText;
	[SerializeField] private TextMeshProUGUI m_refillCostText;
	[SerializeField] private TextMeshProUGUI m_askFriendsText;

	#endregion

	#region OVERRIDES

	public override void UpdateDetails(object inData)
	{
		base.UpdateDetails(inData);
		m_titleText.text = RYLocalizationManager.SharedInstance().getLocalizedString("get_more_lives");
		m_refillText.text = RYLocalizationManager.SharedInstance().getLocalizedString("refill_lives");
		m_refillCostText.text = RYConfigManager.SharedInstance().GetRefillLivesGoldCost().ToString();
		m_askFriendsText.text = RYLocalizationManager.SharedInstance().getLocalizedString("ask_for_lives");
		if (RYEnergyController.SharedInstance().GetCurrentEnergy() == 0)
		{
			RYApsalarEventsManager.SharedInstance().OutOfLives();
		}
		ShowLives();
	}

	#endregion

	#region LIFECYCLE

	private void Update()
	{
		ShowLives();
	}

	#endregion

	#region BUTTONS

	public void OnClickRefill()
	{
		RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01);
		int cost = RYConfigManager.SharedInstance().GetRefillLivesGoldCost();
		long goldBars = RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars);
		if (goldBars >= cost)
		{
			RYUserConfigManager.SharedInstance().SetUserBalance(CurrencyType.eGoldBars, goldBars - cost, true);
			if (IsSpecialEventLives)
			{
				RYSpecialEventEnergyController.SharedInstance().SetFullEnergy();
			}
			else
			{
				RYEnergyController.SharedInstance().SetFullEnergy();
			}
			RYUserConfigManager.SharedInstance().SetNoMoreLivesPurchasedCount(RYUserConfigManager.SharedInstance().GetNoMoreLivesPurchasedCount() + 1);
			RYAnalyticsEventManager.SharedInstance().GoldSinkByLevel(cost, "Refill Lives");
			OnBackButtonClick();
		}
		else
		{
			RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.ShopGoldbarUIScreen, new UserInterfaceCommunicationData(UI_STATE, AlertStatus.eNuetral, null));
		}
	}

	public void OnClickAskFriends()
	{
		RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01);
		RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.AskForLives, new UserInterfaceCommunicationData(UI_STATE, AlertStatus.eNuetral, null));
	}

	#endregion

	#region PRIVATE METHODS

	private bool IsSpecialEventLives
	{
		get { return UI_STATE == UserInterfaceStates.SpecialEventGetMoreLivesPopUp; }
	}

	private void ShowLives()
	{
		m_livesCountText.text = (IsSpecialEventLives ? RYSpecialEventEnergyController.SharedInstance().GetCurrentEnergy() : RYEnergyController.SharedInstance().GetCurrentEnergy()).ToString();
		double seconds = IsSpecialEventLives ? RYSpecialEventEnergyController.SharedInstance().GetRemainingEnergyToBeFull() : RYEnergyController.SharedInstance().GetRemainingTimeToFullEnergy();
		m_timerText.text = seconds > 0 ? RYUtilities.timeDisplay(TimeSpan.FromSeconds(Math.Ceiling(seconds))) : RYLocalizationManager.SharedInstance().getLocalizedString("full");
	}

	#endregion
}
