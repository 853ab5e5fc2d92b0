/*
 * Shows a level start dialogue that fills in the energy cost and level number after its entry
 * animation. Its play button opens the game scene when energy suffices and closes the dialogue
 * otherwise.
 */
using Remy.UserInterface;
using UnityEngine;
using UnityEngine.UI;

public class RYLevelBeginScreen : Remy.UserInterface.RYUserInterface 
{
	public Text mEnergyRequiredText;
	public Text mCurrentLevelText;

	public void OnPlayButtonClick()
	{
		if(RYEnergyController.SharedInstance().HasSufficientEnergy())
		{
			// Calls the base handler directly, so the eOk close data set by the override is not
			// attached on this path.
			base.OnBackButtonClick(); 
			RYChunkManager.SharedInstance().ResetValues(false);
			RYUserInterfaceManager.SharedInstance().DisplayUserInterface(Remy.UserInterface.UserInterfaceStates.GameScene,null); 
		}
		else
		{
			print("you don't have enought energy to play");
			OnCloseButtonClick();
		}
	}

	public override void OnBackButtonClick ()
	{
		SetPopUpCloseCallbackData (new UserInterfaceCommunicationData (UI_STATE,AlertStatus.eOk,null));
		base.OnBackButtonClick ();
	}

	public override void OnDialogueEntryAnimationCompleted ()
	{
		base.OnDialogueEntryAnimationCompleted ();
		mEnergyRequiredText.text = string.Empty + RYGridConfigManger.Instance().getRequiredEnergyCount();
		mCurrentLevelText.text = "Level-" + RYGamePlayer.SharedInstance().CURRENT_LEVEL;
	}
}
