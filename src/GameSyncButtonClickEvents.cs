using Remy;
using UnityEngine;

/// <summary>
/// The buttons of the game sync dialogue; "continue" keeps the game on this device and sends it to the server, "load" takes the saved game from the server.
/// </summary>
public class GameSyncButtonClickEvents : MonoBehaviour
{
	public void OnClickContinueGame()
	{
		// sync_continue_clicked stays 1 until PostUserProgressToServer gets a success reply, which
		// sets it back to 0.
		PlayerPrefs.SetInt( "sync_continue_clicked", 1 );
		PlayerPrefs.SetInt( "GameSync_HasCloudProgress", 0 );
		if( GameSyncManager.SharedInstance() != null )
		{
			GameSyncManager.SharedInstance().PostUserProgressToServer();
		}
		RYUserInterfaceManager.SharedInstance().mSimpleDialogue.CloseSimpleDailogue( SimpleAlertTypes.eGameSyncDialogue );
	}

	public void OnClickLoadGame()
	{
		PlayerPrefs.SetInt( "sync_continue_clicked", 1 );
		PlayerPrefs.SetInt( "GameSync_HasCloudProgress", 0 );
		// A forced fetch loads the server copy even when the best-game check fails, and no
		// completion is passed.
		GameSyncManager.SharedInstance().GetUserProgressFromServer( null, true );
		RYUserInterfaceManager.SharedInstance().mSimpleDialogue.CloseSimpleDailogue( SimpleAlertTypes.eGameSyncDialogue );
	}
}
