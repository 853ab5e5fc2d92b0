/*
 * Replays special-event example scripts and checks the gold paid for the stage gift and the event
 * energy left after quitting a level. Gold reads the current gold-bar balance each time it is
 * used.
 */
using System;
using System.IO;
using Remy;
using Remy.UserInterface;
using UnityEngine;
using Xunit;

public class SpecialEventTests : GameTest
{
	static long Gold => RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars);

	[Fact]
	public void EventLevelsWonCreditTheStageGiftOnce()
	{
		StartServer();
		Launch();
		long goldBeforeClaim = 0;
		foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "examples", "special_event.txt")))
		{
			// The check runs before Execute in the same pass, so the balance is taken just before
			// the claim; without such a line it stays 0.
			if (line.Trim() == "click ClaimButton")
			{
				goldBeforeClaim = Gold;
			}
			if (line.Trim().Length > 0 && !line.TrimStart().StartsWith("#"))
			{
				Assert.True(Program.Execute(line.Trim()), line);
			}
		}

		Assert.True(LevelMapShown());
		Assert.Equal(3, RYUserConfigManager.SharedInstance().SpecialEventLevelProgress.Count);
		Assert.Equal(goldBeforeClaim + 10, Gold);

		// Opening the event again and pressing GiftButton must neither open the reward screen nor
		// add gold, so the gift pays once.
		Program.Execute("click mSpecialEventButton");
		EngineLoop.Run(10f);
		Program.Execute("click GiftButton");
		EngineLoop.Run(5f);
		Assert.Null(RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(UserInterfaceStates.RewardOpenLevelMapScreen));
		Assert.Equal(goldBeforeClaim + 10, Gold);
	}

	[Fact]
	public void AnEventLevelLeftFromThePauseMenuCostsOneEventLifeOnly()
	{
		StartServer();
		File.WriteAllText(Path.Combine(mDataPath, "level_progress"), "{\"level_1\":{\"score\":5000,\"replay_count\":1,\"badgeCount\":2}}");
		Play("special_event_quit.txt");
		// Energy must read 4 both after the script and after a restart, so reloading charges no
		// further event life.
		Assert.Equal(4, RYSpecialEventEnergyController.SharedInstance().GetCurrentEnergy());

		Restart();
		Launch();
		Assert.True(EngineLoop.RunUntil(LevelMapShown, 60f));
		Assert.Equal(4, RYSpecialEventEnergyController.SharedInstance().GetCurrentEnergy());
	}
}
