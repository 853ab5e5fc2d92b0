using Remy;
using Remy.UserInterface;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks the player for the name crew mates and tournament players see (UICrewEnterName before the chef crew screen,
/// UICrewEnterNameIndividual before the individual tournament). An empty name is refused; a name given is saved and
/// the screen the opener wanted follows. Closed without a name from the level map's pop-up chain, the chain goes on.
/// </summary>
public class RYUIScreenCrewEnterName : RYUserInterface
{
	#region VARIABLES

	[SerializeField] private InputField			mNameInput;
	[SerializeField] private TextMeshProUGUI	mMessageText;

	private UserInterfaceCommunicationData mOpenerData;
	private bool mIsNameSaved;

	#endregion

	#region LIFECYCLE

	public override void UpdateDetails(object data)
	{
		mOpenerData = data as UserInterfaceCommunicationData;
		base.UpdateDetails(data);
	}

	public override void OnDialogueEntryAnimationStarted()
	{
		mIsNameSaved = false;
		mNameInput.text = RYUserConfigManager.SharedInstance().GetUsernameInCrew();
		mMessageText.text = RYLocalizationManager.SharedInstance().getLocalizedString("crew_enter_name_desc");
		base.OnDialogueEntryAnimationStarted();
	}

	public override void OnDialogueExitAnimationCompleted()
	{
		base.OnDialogueExitAnimationCompleted();
		RYUserInterfaceManager uiManager = RYUserInterfaceManager.SharedInstance();
		bool isFromChain = UI_STATE == UserInterfaceStates.UICrewEnterNameIndividual ? mOpenerData != null && mOpenerData.mOtherData is bool && !(bool)mOpenerData.mOtherData : RYUIScreenCrewInvite.IsFromMapChain(mOpenerData);
		if (!mIsNameSaved)
		{
			if (isFromChain)
			{
				RYUIScreenCrewInvite.GoOnWithMapChain();
			}
		}
		else if (UI_STATE == UserInterfaceStates.UICrewEnterNameIndividual)
		{
			uiManager.DisplayUserInterface(UserInterfaceStates.CrewIndividualTournamentUI, new UserInterfaceCommunicationData(UI_STATE, AlertStatus.eNuetral, isFromChain));
		}
		else
		{
			uiManager.DisplayUserInterface(UserInterfaceStates.UIChefCrewScreen, mOpenerData);
		}
	}

	#endregion

	#region BUTTONS

	public void OnClickConfirm()
	{
		string name = mNameInput.text.Trim();
		if (string.IsNullOrEmpty(name))
		{
			mMessageText.text = RYLocalizationManager.SharedInstance().getLocalizedString("crew_enter_name_empty");
			return;
		}
		RYUserConfigManager.SharedInstance().SaveUsernameForCrew(name);
		RYUserConfigManager.SharedInstance().SaveUpdatedUserData();
		mIsNameSaved = true;
		OnCloseButtonClick();
	}

	#endregion
}
