/*
 * Marks the current level as lost: on entry it titles the screen with the level, takes a life
 * unless unlimited lives are on and logs the level as lost out of moves. The back button closes
 * tutorials, resets the game scene and then opens the level map a frame later.
 */
using System.Collections;
using Remy;
using Remy.UserInterface;
using TMPro;
using UnityEngine;

/// <summary>
/// The level is lost (the player gave up when out of moves): the attempt costs a life, and closing the screen
/// leaves the level for the level map.
/// </summary>
public class RYUIScreenLevelFail : RYUserInterface
{
	#region VARIABLES

	[SerializeField] private TextMeshProUGUI m_titleText;
	[SerializeField] private TextMeshProUGUI m_levelFailedText;

	private bool mIsLeaving;

	#endregion

	#region SCREEN

	public override void OnDialogueEntryAnimationStarted()
	{
		// Cleared on every entry so the back button works again each time the screen is shown.
		mIsLeaving = false;
		m_titleText.text = RYLocalizationManager.SharedInstance().getLocalizedString("level") + " " + RYGamePlayer.SharedInstance().CURRENT_LEVEL.ToString();
		m_levelFailedText.text = RYLocalizationManager.SharedInstance().getLocalizedString("level_failed");
		if (!RYUnlimitedLivesManager.SharedInstance().IsUnlimitedLivesEnabled())
		{
			GameEventManager.Instance.onEventReduceEnergySuccess();
		}
		RYAnalyticsEventManager.SharedInstance().LevelOverEvents(RYGamePlayer.SharedInstance().CURRENT_LEVEL, false, "Out of Moves", RYGamePlayer.SharedInstance().IS_NEAR_MISS);
		base.OnDialogueEntryAnimationStarted();
	}

	public override void OnBackButtonClick()
	{
		// Repeated back presses are ignored once leaving has begun, so the scene is not reset
		// twice.
		if (mIsLeaving)
		{
			return;
		}
		mIsLeaving = true;
		RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01);
		RYUserInterfaceManager.SharedInstance().mTutorials.CloseTutorials();
		RYTutorialManager.SharedInstance().EndTutorial(false);
		RYUserInterfaceManager.SharedInstance().SetCommonSplashActive(true);
		GameSceneManager.SharedInstance().ResetGameScene(false);
		StartCoroutine(SwitchToLevelMap());
	}

	private IEnumerator SwitchToLevelMap()
	{
		// Waiting for the end of the frame lets the scene reset finish before the level map is
		// displayed.
		yield return new WaitForEndOfFrame();
		RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.LevelMap, null);
	}

	#endregion
}
