using Remy.UserInterface;

/// <summary>
/// The level map's invitations to the chef crews (JoinAChefCrew, CrewLetsTeamUp): going to the crew opens the crew
/// screen (after the crew name, when the player has none), and the map's pop-up chain goes on when the player is back.
/// </summary>
public class RYUIScreenCrewInvite : RYUserInterface
{
	#region VARIABLES

	private bool mGoToCrew;

	#endregion

	#region LIFECYCLE

	public override void OnDialogueEntryAnimationStarted()
	{
		mGoToCrew = false;
		base.OnDialogueEntryAnimationStarted();
	}

	public override void OnDialogueExitAnimationCompleted()
	{
		base.OnDialogueExitAnimationCompleted();
		if (!mGoToCrew)
		{
			GoOnWithMapChain();
		}
		else if (string.IsNullOrEmpty(RYUserConfigManager.SharedInstance().GetUsernameInCrew()))
		{
			RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.UICrewEnterName, new UserInterfaceCommunicationData(UI_STATE));
		}
		else
		{
			RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.UIChefCrewScreen, new UserInterfaceCommunicationData(UI_STATE));
		}
	}

	#endregion

	#region BUTTONS

	public void OnClickGoToCrew()
	{
		mGoToCrew = true;
		OnCloseButtonClick();
	}

	#endregion

	#region CHAIN

	/// <summary>
	/// The screen was reached from one of the level map's pop-ups (so the map's chain waits for it).
	/// </summary>
	public static bool IsFromMapChain(UserInterfaceCommunicationData inOpenerData)
	{
		return inOpenerData != null && (inOpenerData.mSourceState == UserInterfaceStates.JoinAChefCrew || inOpenerData.mSourceState == UserInterfaceStates.CrewLetsTeamUp);
	}

	public static void GoOnWithMapChain()
	{
		RYUserInterface levelMap = RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(UserInterfaceStates.LevelMap);
		if (levelMap != null)
		{
			levelMap.GetComponent<RYLevelMapScreen>().PrePointerChecks();
		}
	}

	#endregion
}
