using System;
using System.Collections;
using Remy;
using Remy.UserInterface;
using TMPro;
using UnityEngine;

/// <summary>
/// The special event's own map: while it is open the player is in the event (IS_SPECIAL_EVENT_SCREEN), so progress,
/// chefs and lives are the event's. It shows the selected stage's levels and the event's countdown; a level cell opens
/// that event level (game level 10000 + its number counted over the stages), and back returns to the level map.
/// </summary>
public class RYUIScreenSpecialEvent : RYUserInterface
{
	#region VARIABLES

	private const int kSpecialEventLevelBase = 10000;
	private const float kAutoOpenDelay = 3f;

	[SerializeField] private RySpecialEventLevelMap	mLevelMap;
	[SerializeField] private TextMeshProUGUI		mTimerText;
	[SerializeField] private GameObject				mLeaderBoardButton;

	private bool mIsLeaving;

	#endregion

	#region LIFECYCLE

	public override void OnDialogueEntryAnimationStarted()
	{
		mIsLeaving = false;
		RYSpecialEventManager eventManager = RYSpecialEventManager.SharedInstance();
		eventManager.IS_SPECIAL_EVENT_SCREEN = true;
		eventManager.IS_LEVELMAP_LOAD_COMPLTED = false;
		GameEventManager.Instance.SpecialEventTimerTextWithDHM -= OnTimerText;
		GameEventManager.Instance.SpecialEventTimerTextWithDHM += OnTimerText;
		GameEventManager.Instance.EventCompletedForSpecialEventTimer -= OnEventTimerCompleted;
		GameEventManager.Instance.EventCompletedForSpecialEventTimer += OnEventTimerCompleted;

		mLeaderBoardButton.SetActive(RYConfigManager.SharedInstance().checkIfLeaderBoardButtonRequired());
		SelectPlayerStage();
		if (mLevelMap == null)
		{
			mLevelMap = GetComponentInChildren<RySpecialEventLevelMap>(true);
		}
		if (mLevelMap != null)
		{
			mLevelMap.InitializeScreen(GetEventType());
		}
	}

	public override void OnDialogueEntryAnimationCompleted()
	{
		base.OnDialogueEntryAnimationCompleted();
		RYSpecialEventManager.SharedInstance().IS_LEVELMAP_LOAD_COMPLTED = true;
		if (RYSpecialEventManager.SharedInstance().EventOver())
		{
			OnEventTimerCompleted();
		}
		else if (RYSpecialEventManager.SharedInstance().CAN_AUTO_OPEN)
		{
			StartCoroutine(AutoOpenNextLevel());
		}
	}

	public override void OnDialogueExitAnimationStarted()
	{
		StopListening();
	}

	private void OnDisable()
	{
		StopListening();
	}

	#endregion

	#region LEVELS

	/// <summary>
	/// Opens the event level inLevelNumber of the selected stage: its team selection when the player has lives, else the event's lives pop-up.
	/// </summary>
	public void OnClickLevelCell(int inLevelNumber)
	{
		RYUserInterfaceManager uiManager = RYUserInterfaceManager.SharedInstance();
		if (mIsLeaving || uiManager.CURRENT_UI != this || uiManager.UI_ANIMATION_STATUS)
		{
			return;
		}
		RYSpecialEventManager.SharedInstance().CAN_AUTO_OPEN = false;
		if (RYSpecialEventManager.SharedInstance().EventOver())
		{
			OnEventTimerCompleted();
			return;
		}
		int level = kSpecialEventLevelBase + LevelsBeforeSelectedStage() + inLevelNumber;
		RYGamePlayer.SharedInstance().CURRENT_LEVEL = level;
		PlayerPrefs.SetInt("specialEventSelectedLevel", level);
		GameEventManager.Instance.onInitializeObjectives(RYGamePlayer.SharedInstance().GOAL_DETAILS);
		if (RYEnergyController.SharedInstance().HasSufficientEnergy())
		{
			uiManager.DisplayUserInterface(UserInterfaceStates.TeamSelectionWithGoal, null);
		}
		else
		{
			uiManager.DisplayUserInterface(UserInterfaceStates.SpecialEventGetMoreLivesPopUp, null);
		}
	}

	public void OnClickLeaderBoard()
	{
		RYUserInterfaceManager uiManager = RYUserInterfaceManager.SharedInstance();
		if (!mIsLeaving && uiManager.CURRENT_UI == this && !uiManager.UI_ANIMATION_STATUS)
		{
			uiManager.DisplayUserInterface(UserInterfaceStates.SpecialEventLeaderBoard, null);
		}
	}

	/// <summary>
	/// After a level won for the first time, opens the next level of the stage once the level pointer has moved to it.
	/// </summary>
	private IEnumerator AutoOpenNextLevel()
	{
		yield return new WaitForSeconds(kAutoOpenDelay);
		int nextLevel = RYUserConfigManager.SharedInstance().LevelProgress.Count + 1 - LevelsBeforeSelectedStage();
		int stageIndex = RYSpecialEventManager.SharedInstance().SELECTED_STAGE_INDEX;
		if (RYSpecialEventManager.SharedInstance().CAN_AUTO_OPEN && nextLevel >= 1 && nextLevel <= RYSpecialEventDetailManager.SharedInstance().GetTotalLevelCountInStage(stageIndex))
		{
			OnClickLevelCell(nextLevel);
		}
		RYSpecialEventManager.SharedInstance().CAN_AUTO_OPEN = false;
	}

	/// <summary>
	/// Moves past the stages whose levels are all won and whose reward is claimed.
	/// </summary>
	private void SelectPlayerStage()
	{
		RYSpecialEventManager eventManager = RYSpecialEventManager.SharedInstance();
		RYSpecialEventDetailManager details = RYSpecialEventDetailManager.SharedInstance();
		int wonLevels = RYUserConfigManager.SharedInstance().LevelProgress.Count;
		while (eventManager.SELECTED_STAGE_INDEX + 1 < details.GetSpecialEventStageCount()
			&& wonLevels >= details.GetTotalLevelCountTillCurrentStage()
			&& RYUserConfigManager.SharedInstance().UserProgress.ContainsKey(details.GetKeyForCurrentStage()))
		{
			eventManager.SELECTED_STAGE_INDEX = eventManager.SELECTED_STAGE_INDEX + 1;
		}
	}

	private static int LevelsBeforeSelectedStage()
	{
		RYSpecialEventDetailManager details = RYSpecialEventDetailManager.SharedInstance();
		return details.GetTotalLevelCountTillCurrentStage() - details.GetTotalLevelCountInStage(RYSpecialEventManager.SharedInstance().SELECTED_STAGE_INDEX);
	}

	private static SpecialEventType GetEventType()
	{
		object type = RYSpecialEventDetailManager.SharedInstance().GetDataFromParam(SpecialEventParam.eEventtype);
		return type != null ? (SpecialEventType)Convert.ToInt32(type) : SpecialEventType.e3D_Event;
	}

	#endregion

	#region LEAVING

	public override void OnBackButtonClick()
	{
		RYUserInterfaceManager uiManager = RYUserInterfaceManager.SharedInstance();
		if (uiManager.CURRENT_UI == this && !uiManager.UI_ANIMATION_STATUS)
		{
			LeaveToLevelMap();
		}
	}

	private void OnTimerText(string inTimerText)
	{
		mTimerText.text = inTimerText;
	}

	/// <summary>
	/// The event's time ran out: the player leaves it for the level map, which tells them and ends the event.
	/// </summary>
	private void OnEventTimerCompleted()
	{
		mTimerText.text = string.Empty;
		LeaveToLevelMap();
	}

	private void LeaveToLevelMap()
	{
		if (mIsLeaving)
		{
			return;
		}
		mIsLeaving = true;
		StopListening();
		RYSpecialEventManager.SharedInstance().CAN_AUTO_OPEN = false;
		RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN = false;
		RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.LevelMap, null);
	}

	private void StopListening()
	{
		GameEventManager.Instance.SpecialEventTimerTextWithDHM -= OnTimerText;
		GameEventManager.Instance.EventCompletedForSpecialEventTimer -= OnEventTimerCompleted;
	}

	#endregion
}
