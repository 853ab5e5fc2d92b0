/*
 * Tests features driven by FB_ environment variables with the test server running: a second data
 * folder of the same user restoring its save, and an app-link gift credited once. Each test clears
 * the variables in finally through ClearSettings, so later tests start without them.
 * StartToLevelMap accepts the consent prompt and waits for the map.
 */
using System;
using System.IO;
using Remy;
using UnityEngine;
using Xunit;

public class SocialTests : GameTest
{
	static readonly string[] kSettings = { "FB_USER_ID", "FB_LOGGED_IN", "FB_APP_LINK" };

	/// <summary>
	/// Expects a data folder where the consent prompt still appears; otherwise the 20-second wait
	/// fails.
	/// </summary>
	static void StartToLevelMap()
	{
		Launch();
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("mPrivacyPolicyConfirmBtn") != null, 20f));
		Program.Execute("click mPrivacyPolicyConfirmBtn");
		Assert.True(EngineLoop.RunUntil(LevelMapShown, 60f));
	}

	/// <summary>
	/// Setting a variable to null removes it from the process environment.
	/// </summary>
	static void ClearSettings()
	{
		foreach (string name in kSettings)
		{
			Environment.SetEnvironmentVariable(name, null);
		}
	}

	[Fact]
	public void SecondDataFolderOfTheSameUserRestoresTheSavedGame()
	{
		StartServer();
		Environment.SetEnvironmentVariable("FB_USER_ID", "10000000000001");
		Environment.SetEnvironmentVariable("FB_LOGGED_IN", "1");
		// A GUID without hyphens gives each run its own folder under the temp directory.
		string secondPath = Path.Combine(Path.GetTempPath(), "remy-tests", Guid.NewGuid().ToString("N"));
		try
		{
			Play("win.txt");

			Restart();
			Directory.CreateDirectory(secondPath);
			// The empty progress asserted below shows the second start reads this new folder
			// rather than the first one.
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", secondPath);
			PlayerPrefs.SetInt("should_check_sync", 1);
			StartToLevelMap();
			Assert.Empty(RYUserConfigManager.SharedInstance().LevelProgress);
			Assert.True(EngineLoop.RunUntil(() => GameObject.Find("LoadGameButton") != null, 30f));
			Program.Execute("click LoadGameButton");

			// level_1 appearing only after LoadGameButton shows the game won by win.txt was
			// restored.
			Assert.True(EngineLoop.RunUntil(() => RYUserConfigManager.SharedInstance().LevelProgress.ContainsKey("level_1"), 10f));
		}
		finally
		{
			ClearSettings();
			// An IOException on delete is swallowed so cleanup cannot replace the test's own
			// outcome.
			try { Directory.Delete(secondPath, true); } catch (IOException) { }
		}
	}

	[Fact]
	public void AppLinkOfferIsCreditedOnceThroughTheServer()
	{
		StartServer();
		Environment.SetEnvironmentVariable("FB_APP_LINK", "https://fb.me/remy?id=7&target_url=https%3A%2F%2Fremy.example%2F");
		try
		{
			StartToLevelMap();
			Assert.True(EngineLoop.RunUntil(() => GameObject.Find("SupportGiftDialogue") != null, 10f));
			long gold = RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars);
			// No engine time runs between Escape and the check, so the 10 gold bars must be
			// credited at once.
			Program.Execute("key Escape");
			Assert.Equal(gold + 10, RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars));

			// A second launch with the same link still set must show no dialogue within 5 seconds
			// and leave the balance unchanged.
			Restart();
			Launch();
			Assert.True(EngineLoop.RunUntil(LevelMapShown, 60f));
			EngineLoop.Run(5f);
			Assert.Null(GameObject.Find("SupportGiftDialogue"));
			Assert.Equal(gold + 10, RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars));
		}
		finally
		{
			ClearSettings();
		}
	}
}
