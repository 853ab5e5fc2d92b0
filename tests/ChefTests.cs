/*
 * Checks chef progression by playing example scripts, either in part or driven by hand. It then
 * inspects the user interface state and the saved balances. Restart followed by Launch simulates a
 * fresh run that reads back the same data folder, which shows that upgrades and star spending were
 * saved rather than only held in memory.
 */
using System;
using System.IO;
using Remy;
using Remy.UserInterface;
using UnityEngine;
using Xunit;

public class ChefTests : GameTest
{
	static bool Shown(UserInterfaceStates inState)
	{
		// The manager is checked for null first, because it does not exist until a scene has
		// created it.
		return RYUserInterfaceManager.SharedInstance() != null && RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(inState) != null;
	}

	/// Plays an example up to (not including) the line that starts with inStopAt.
	static void PlayUntil(string inScriptName, string inStopAt)
	{
		Launch();
		foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "examples", inScriptName)))
		{
			string step = line.Trim();
			// The stop test comes before the comment test, so a stop text starting with "#" can
			// match a comment line. The matching line is not run, and if no line matches, the
			// whole script plays.
			if (step.StartsWith(inStopAt))
			{
				return;
			}
			if (step.Length > 0 && !step.StartsWith("#"))
			{
				Assert.True(Program.Execute(step), step);
			}
		}
	}

	[Fact]
	public void AnUpgradeIsPaidInStarsAndSavedThenOneTooDearOpensTheStarShop()
	{
		PlayUntil("chefs_screen.txt", "click CloseButton");

		// After the script, the Pops chef is at upgrade level 1 with 50 stars left, and a second,
		// too costly upgrade has left the star shop open.
		Assert.Equal(1, RYUserConfigManager.SharedInstance().GetChefUpgradeLevel(ChefType.ePops));
		Assert.Equal(50, RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eStars));
		Assert.True(Shown(UserInterfaceStates.ShopStarUIScreen));

		// Restart clears static state but keeps the data folder, so the next launch has to load
		// these values from disk.
		Restart();
		Launch();
		Assert.True(EngineLoop.RunUntil(LevelMapShown, 60f));
		Assert.Equal(1, RYUserConfigManager.SharedInstance().GetChefUpgradeLevel(ChefType.ePops));
		Assert.Equal(50, RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eStars));
	}

	[Fact]
	public void WinningTheLevelBeforeAChefJoinsShowsItsUnlockScreen()
	{
		// The game stops just before the script's section that continues to the map, while the
		// unlock screen is still up.
		PlayUntil("chefs_level.txt", "# Continue to the map");

		Assert.True(Shown(UserInterfaceStates.NewChefOpenScreen));
		Assert.Equal("Chef Amy", GameObject.Find("m_chefNameText").GetComponent<TMPro.TextMeshProUGUI>().text);
		Assert.True(RYChefDetailManager.SharedInstance().CanDisplayChef((int)ChefType.eAmy));

		Program.Execute("click HomeButton");
		Assert.True(EngineLoop.RunUntil(LevelMapShown, 30f));
	}

	[Fact]
	public void TheMapOffersAChefBehindItsUpgradeAndItsUpgradeGoesOnWithTheMap()
	{
		Launch();
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("mPrivacyPolicyConfirmBtn") != null, 20f));
		Program.Execute("click mPrivacyPolicyConfirmBtn");
		Assert.True(EngineLoop.RunUntil(LevelMapShown, 60f));
		for (int level = 1; level <= 11; level++)
		{
			// Levels 1 to 11 are saved as won directly, instead of being played.
			RYUserConfigManager.SharedInstance().SaveLevelProgress(level, 1, 1000, 3, true);
		}
		// This PlayerPrefs value is written and saved before the restart so that the next launch
		// reads it.
		PlayerPrefs.SetInt("RoundRobinLastShownScreen", 2);
		PlayerPrefs.Save();

		Restart();
		Launch();
		// Waits until the auto upgrade screen is shown and its animation has finished, because
		// clicks during an animation may not land.
		Assert.True(EngineLoop.RunUntil(() => Shown(UserInterfaceStates.AutoChefUpgrade) && !RYUserInterfaceManager.SharedInstance().UI_ANIMATION_STATUS, 120f));
		Program.Execute("wait 2");
		string chefName = GameObject.Find("mChefNameText").GetComponent<TMPro.TextMeshProUGUI>().text;
		Program.Execute("click GoUpgradeButton");
		Program.Execute("wait 5");
		// The chef offered by the popup must be the one on the upgrade screen that GoUpgradeButton
		// opens.
		Assert.Equal(chefName, GameObject.Find("ChefsText").GetComponent<TMPro.TextMeshProUGUI>().text);
		long stars = RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eStars);

		Program.Execute("click UpgradeButton");
		Program.Execute("wait 3");
		Program.Execute("click HomeButton");
		Program.Execute("wait 5");

		// The star balance must have dropped below the value taken before the upgrade, and both
		// popups must be closed.
		Assert.True(stars > RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eStars));
		Assert.False(Shown(UserInterfaceStates.ChefDescriptionScreen));
		Assert.False(Shown(UserInterfaceStates.AutoChefUpgrade));
		Assert.True(EngineLoop.RunUntil(LevelMapShown, 60f));
	}
}
