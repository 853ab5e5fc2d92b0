/*
 * Replays the scripted command file examples/map_rewards.txt from a first launch against the
 * started server, stopping just before a marker line so each test performs that step itself. The
 * tests then check map rewards (daily login, achievement claim, spin wheel, rewarded video, chef
 * journal) through the live balances read by Gold and Stars, the saved user_details file and
 * scheduled notifications. Screen looks up any interface of a state in the hierarchy and returns
 * null when there is none.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Linq;
using AndroidPlugins;
using Remy;
using Remy.UserInterface;
using UnityEngine;
using Xunit;

public class RewardTests : GameTest
{
	static long Gold => RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars);
	static long Stars => RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eStars);

	static T Screen<T>(UserInterfaceStates inState) where T : Component
	{
		// The null-conditional call yields null when no manager exists yet, so polling before
		// startup is harmless.
		RYUserInterface screen = RYUserInterfaceManager.SharedInstance()?.GetAnyUSerInterfaceInHierarchy(inState);
		return screen != null ? screen.GetComponent<T>() : null;
	}

	/// Plays examples/map_rewards.txt from a first launch up to (not including) the line given.
	void PlayMapRewardsUntil(string inLine)
	{
		StartServer();
		Launch();
		// Lines are trimmed; blank lines and lines starting with "#" are skipped, and each other
		// line must execute successfully, with the line as the failure message.
		foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "examples", "map_rewards.txt")).Select(l => l.Trim()))
		{
			// Returns before the first line equal to the marker, leaving it unexecuted; reaching
			// the end without it fails the test.
			if (line == inLine)
			{
				return;
			}
			if (line.Length > 0 && !line.StartsWith("#"))
			{
				Assert.True(Program.Execute(line), line);
			}
		}
		Assert.Fail("no line " + inLine);
	}

	[Fact]
	public void DailyLoginCreditsTheDayAndTheNextDayOnTheNextLaunch()
	{
		PlayMapRewardsUntil("click IntroContinueButton");
		Assert.NotNull(Screen<RYUIScreenDailyLogin>(UserInterfaceStates.DailyLoginScreen));
		// 20 gold before the day's claim, 22 after it, with day 0 marked claimed.
		Assert.Equal(20, Gold);

		Program.Execute("click IntroContinueButton");
		Assert.True(EngineLoop.RunUntil(() => Screen<RYLevelBeginScreen>(UserInterfaceStates.TeamSelectionWithGoal) != null, 60f));
		Assert.Equal(22, Gold);
		Assert.Equal(RewardClaimStatus.eClaimed, RYUserConfigManager.SharedInstance().GetLoginRewardClaimStatusForDay(0));
		EngineLoop.Run(3f);
		Program.Execute("click PlayButton");
		string saved = Path.Combine(mDataPath, "user_details");
		// Waits until the claim is written to disk, since the restart below reloads from it.
		Assert.True(EngineLoop.RunUntil(() => File.Exists(saved) && File.ReadAllText(saved).Contains("\"login_claimed\":true"), 30f));
		RYLocalNotificationManager.SharedInstance().ScheduleLocalNotification();
		// Every daily-login notification must fire before the start of tomorrow; with none
		// scheduled, Assert.All passes.
		Assert.All(LocalNotificationActivity.All.Where(n => n.Id == (int)RYLocalNotificationManager.AndroidLocalNotification.eLocalNotificationForDailyLoginBonus), n => Assert.True(n.FireTime < DateTime.Today.AddDays(1)));

		// Set in the process environment before the restart so the next launch sees it; finally
		// clears it so later tests do not.
		Environment.SetEnvironmentVariable("UNITY_SERVER_DAYS_AHEAD", "1");
		try
		{
			Restart();
			Launch();
			// The next launch is expected to credit day 1, taking gold from 22 to 25.
			Assert.True(EngineLoop.RunUntil(() => Gold == 25, 60f));
			Assert.Equal(RewardClaimStatus.eClaimed, RYUserConfigManager.SharedInstance().GetLoginRewardClaimStatusForDay(1));
		}
		finally
		{
			Environment.SetEnvironmentVariable("UNITY_SERVER_DAYS_AHEAD", null);
		}
	}

	[Fact]
	public void AnAchievementReachedByPlayIsClaimedOnce()
	{
		PlayMapRewardsUntil("click ClaimButton");
		Assert.True(RYAchievementManager.SharedInstance().IsReadyForClaim(AchievementId.eWinStreak));
		long gold = Gold;

		Program.Execute("click ClaimButton");
		EngineLoop.Run(1f);

		Assert.Equal(gold + 5, Gold);
		Assert.False(RYAchievementManager.SharedInstance().IsReadyForClaim(AchievementId.eWinStreak));
		// After one claim the win-streak target moves to 5, and a second click adds nothing.
		Assert.Equal(5, RYAchievementManager.SharedInstance().GetCurrentTarget(AchievementId.eWinStreak));
		Program.Execute("click ClaimButton");
		Assert.Equal(gold + 5, Gold);
	}

	[Fact]
	public void ASpinCreditsItsRewardAndASpinWithNoneLeftIsRefused()
	{
		PlayMapRewardsUntil("click SpinButton");
		long gold = Gold, stars = Stars;

		Program.Execute("click SpinButton");
		EngineLoop.Run(5f);

		Assert.Equal(1, RYUserConfigManager.SharedInstance().GetStopButtonCount());
		// Gold and stars are summed because the reward may come in either currency.
		Assert.True(Gold + Stars > gold + stars);
		Assert.Contains("stop_button_count\":1", File.ReadAllText(Path.Combine(mDataPath, "user_details")));
		gold = Gold;
		stars = Stars;

		Program.Execute("click SpinButton");
		EngineLoop.Run(5f);

		Assert.Equal(1, RYUserConfigManager.SharedInstance().GetStopButtonCount());
		// The second spin leaves the sum unchanged and the stop button count at 1.
		Assert.Equal(gold + stars, Gold + Stars);

		// Reflection edits the private config in place so the wheel's time becomes 120 without a
		// new config.
		var gameConfig = (Dictionary<string, object>)typeof(RYConfigManager).GetField("mGameConfig", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(RYConfigManager.SharedInstance());
		((Dictionary<string, object>)gameConfig["spin_wheel"])["eSpinWheelTime"] = 120;
		// With the stored current time at 00:30 today, the expected target is 02:00 the same day.
		PlayerPrefs.SetString("current_time_new", DateTime.Today.AddMinutes(30).Ticks.ToString());
		Screen<RYLevelMapScreen>(UserInterfaceStates.LevelMap).SetTargetTime();
		Assert.Equal(DateTime.Today.AddHours(2).Ticks, RYUserConfigManager.SharedInstance().GetTargetTime());
	}

	[Fact]
	public void ARewardedVideoWatchedToTheEndGivesASpin()
	{
		PlayMapRewardsUntil("click WatchAdButton");
		Assert.Equal(1, RYUserConfigManager.SharedInstance().GetStopButtonCount());

		Program.Execute("click WatchAdButton");
		EngineLoop.Run(1f);
		// One second after the click the ad object exists and the count is still 1; five seconds
		// later it is gone and the count is 0.
		Assert.NotNull(GameObject.Find("AudienceNetworkRewardedVideoAd"));
		Assert.Equal(1, RYUserConfigManager.SharedInstance().GetStopButtonCount());
		EngineLoop.Run(5f);

		Assert.Null(GameObject.Find("AudienceNetworkRewardedVideoAd"));
		Assert.Equal(0, RYUserConfigManager.SharedInstance().GetStopButtonCount());
	}

	[Fact]
	public void TheJournalDayCompletedByPlayCreditsItsStarsAndOpensTheNextDay()
	{
		PlayMapRewardsUntil("click ClaimDayButton");
		Assert.NotNull(Screen<RYUIScreenChefJournal>(UserInterfaceStates.ChefJournal));
		Assert.True(RYJournalManager.SharedInstance().IsDayCleared());
		// The first task reports "12" and at least one journal star must be held for the claim to
		// be checked.
		Assert.Equal("12", RYJournalManager.SharedInstance().GetTaskProgressCount(0));
		int kept = RYUserConfigManager.SharedInstance().GetChefJournalStar();
		long stars = Stars;
		Assert.True(kept > 0);

		Program.Execute("click ClaimDayButton");

		// The claim moves every held star into the balance, empties the held count and advances to
		// day 2.
		Assert.Equal(stars + kept, Stars);
		Assert.Equal(0, RYUserConfigManager.SharedInstance().GetChefJournalStar());
		Assert.Equal(2, RYJournalManager.SharedInstance().JOURNAL_DAY);
		Program.Execute("click CloseButton");
		Assert.True(EngineLoop.RunUntil(() => Screen<RYLevelBeginScreen>(UserInterfaceStates.TeamSelectionWithGoal) != null, 30f));
	}
}
