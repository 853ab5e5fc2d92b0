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
		return RYUserInterfaceManager.SharedInstance() != null && RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(inState) != null;
	}

	/// Plays an example up to (not including) the line that starts with inStopAt.
	static void PlayUntil(string inScriptName, string inStopAt)
	{
		Launch();
		foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "examples", inScriptName)))
		{
			string step = line.Trim();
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

		Assert.Equal(1, RYUserConfigManager.SharedInstance().GetChefUpgradeLevel(ChefType.ePops));
		Assert.Equal(50, RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eStars));
		Assert.True(Shown(UserInterfaceStates.ShopStarUIScreen));

		Restart();
		Launch();
		Assert.True(EngineLoop.RunUntil(LevelMapShown, 60f));
		Assert.Equal(1, RYUserConfigManager.SharedInstance().GetChefUpgradeLevel(ChefType.ePops));
		Assert.Equal(50, RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eStars));
	}

	[Fact]
	public void WinningTheLevelBeforeAChefJoinsShowsItsUnlockScreen()
	{
		PlayUntil("chefs_level.txt", "# Continue to the map");

		Assert.True(Shown(UserInterfaceStates.NewChefOpenScreen));
		Assert.Equal("Chef Amy", GameObject.Find("m_chefNameText").GetComponent<TMPro.TextMeshProUGUI>().text);
		Assert.True(RYChefDetailManager.SharedInstance().CanDisplayChef((int)ChefType.eAmy));

		Program.Execute("click HomeButton");
		Assert.True(EngineLoop.RunUntil(LevelMapShown, 30f));
	}
}
