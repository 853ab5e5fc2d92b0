using Remy;
using Remy.UserInterface;
using TMPro;
using UnityEngine;

/// <summary>
/// The pause menu's end game pop-up: confirming gives the level up as a loss (the level fail screen takes a life and
/// leads to the level map); closing it hands the level back to the game screen, which plays on.
/// </summary>
public class RYUIScreenEndGame : RYUserInterface
{
	#region VARIABLES

	[SerializeField] private TextMeshProUGUI m_titleText;
	[SerializeField] private TextMeshProUGUI m_descriptionText;

	private bool mIsQuitting;

	#endregion

	#region SCREEN

	public override void OnDialogueEntryAnimationStarted()
	{
		mIsQuitting = false;
		m_titleText.text = RYLocalizationManager.SharedInstance().getLocalizedString("end_game");
		m_descriptionText.text = RYLocalizationManager.SharedInstance().getLocalizedString("end_game_desc");
		base.OnDialogueEntryAnimationStarted();
	}

	public void OnClickEndGame()
	{
		RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01);
		mIsQuitting = true;
		SetPopUpCloseCallbackData(new UserInterfaceCommunicationData(UI_STATE, AlertStatus.eOk));
		OnCloseButtonClick();
	}

	public override void OnBackButtonClick()
	{
		RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01);
		SetPopUpCloseCallbackData(new UserInterfaceCommunicationData(UI_STATE, AlertStatus.eNuetral));
		base.OnBackButtonClick();
	}

	public override void OnDialogueExitAnimationCompleted()
	{
		base.OnDialogueExitAnimationCompleted();
		if (mIsQuitting)
		{
			PlayerPrefs.SetInt("ForceQuit_GamePlay", 0);
			if (RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN)
				PlayerPrefs.SetInt("SpecialEvent_EnergyReducedOnPause", 0);
			RYUserConfigManager.SharedInstance().updateFailedAttemptsCountForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL, RYGamePlayer.SharedInstance().IS_NEAR_MISS, RYGamePlayer.SharedInstance().GetPlayerCategoryType());
			RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.LevelFail, new UserInterfaceCommunicationData(UI_STATE));
		}
	}

	#endregion
}
