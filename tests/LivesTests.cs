/*
 * Tests lives and the screens around them. Energy is driven to zero by raising the reduce-energy
 * success event five times, and the tests then follow the heart button, refill, gold shop and
 * ask-friends paths, checking energy, gold bars and recorded requests. Friend login and friend
 * lists come from environment variables, and each test clears them in a finally block so that
 * later tests do not inherit them. The last test checks that ending the game from the quit
 * dialogue schedules a future local notification.
 */
using System;
using System.Linq;
using AndroidPlugins;
using Remy;
using Remy.UserInterface;
using UnityEngine;
using Xunit;

public class LivesTests : GameTest
{
	static bool OnTop(UserInterfaceStates inState)
	{
		RYUserInterfaceManager manager = RYUserInterfaceManager.SharedInstance();
		// Only the topmost interface counts, and only once no animation is running, unlike Shown
		// in the other tests, which searches the whole hierarchy.
		return manager.CURRENT_UI != null && manager.CURRENT_UI.UI_STATE == inState && !manager.UI_ANIMATION_STATUS;
	}

	static void OpenLevelMap()
	{
		Launch();
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("mPrivacyPolicyConfirmBtn") != null, 20f));
		Program.Execute("click mPrivacyPolicyConfirmBtn");
		Assert.True(EngineLoop.RunUntil(LevelMapShown, 60f));
		EngineLoop.Run(5f);
	}

	static RYUIScreenFriendsDetailCell[] FriendCells()
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(RYUIScreenFriendsDetailCell)).Cast<RYUIScreenFriendsDetailCell>().ToArray();
	}

	/// The level map after five levels lost, each taking a life as a lost level does.
	static void OpenLevelMapWithNoLives()
	{
		OpenLevelMap();
		for (int i = 0; i < 5; i++)
		{
			// Each call takes one life, as a lost level does, and the assertion below requires
			// zero after five.
			GameEventManager.Instance.onEventReduceEnergySuccess();
		}
		EngineLoop.Run(1f);
		Assert.Equal(0, RYEnergyController.SharedInstance().GetCurrentEnergy());
	}

	static void OpenMoreLivesFromTheHeartButton()
	{
		OpenLevelMapWithNoLives();
		Program.Execute("click HeartButton");
		Assert.True(EngineLoop.RunUntil(() => OnTop(UserInterfaceStates.GetMoreLivesPopUp), 5f));
	}

	[Fact]
	public void AtNoLivesTheHeartButtonOpensMoreLivesWhoseRefillSpendsGoldBars()
	{
		OpenMoreLivesFromTheHeartButton();
		Program.Execute("click RefillButton");

		Assert.True(EngineLoop.RunUntil(() => OnTop(UserInterfaceStates.LevelMap), 5f));
		Assert.Equal(5, RYEnergyController.SharedInstance().GetCurrentEnergy());
		// A refill sets energy to 5, leaves 8 gold bars and records one purchase.
		Assert.Equal(8, RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars));
		Assert.Equal(1, RYUserConfigManager.SharedInstance().GetNoMoreLivesPurchasedCount());
	}

	[Fact]
	public void RefillWithTooFewGoldBarsOpensTheGoldShopAndLeavesTheLives()
	{
		OpenMoreLivesFromTheHeartButton();
		// Gold is set to 11 so that the refill cannot be paid for. Energy and gold must then stay
		// unchanged while the gold shop opens on top.
		RYUserConfigManager.SharedInstance().SetUserBalance(CurrencyType.eGoldBars, 11, true);
		Program.Execute("click RefillButton");

		Assert.True(EngineLoop.RunUntil(() => OnTop(UserInterfaceStates.ShopGoldbarUIScreen), 5f));
		Assert.Equal(0, RYEnergyController.SharedInstance().GetCurrentEnergy());
		Assert.Equal(11, RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars));
	}

	[Fact]
	public void AskingFriendsForLivesRefusesNoneChosenAndAsksOnlyTheChosen()
	{
		StartServer();
		Environment.SetEnvironmentVariable("FB_LOGGED_IN", "1");
		// Two friends are supplied, which is why the list waits for exactly two cells.
		Environment.SetEnvironmentVariable("FB_FRIENDS", "[{\"id\":\"201\",\"name\":\"Alex Baker\"},{\"id\":\"202\",\"name\":\"Jordan Grill\"}]");
		try
		{
			OpenLevelMapWithNoLives();
			Program.Execute("click Level1");
			Assert.True(EngineLoop.RunUntil(() => OnTop(UserInterfaceStates.GetMoreLivesPopUp), 5f));
			Program.Execute("click AskFriendsButton");
			Assert.True(EngineLoop.RunUntil(() => FriendCells().Length == 2, 10f));

			Program.Execute("click SelectAllButton");
			Program.Execute("click SendButton");
			// After SelectAllButton and SendButton, both cells are still listed and neither friend
			// has a request recorded for today.
			EngineLoop.Run(2f);
			Assert.Equal(2, FriendCells().Length);
			Assert.DoesNotContain(FriendCells(), c => RYUserConfigManager.SharedInstance().HasRequestedForToday(c.FB_ID));

			// Clicking one friend cell marks exactly one cell as selected, which chosen and other
			// below depend on.
			Program.Execute("click FriendCell(Clone)");
			RYUIScreenFriendsDetailCell chosen = FriendCells().Single(c => c.IS_SELECTED);
			RYUIScreenFriendsDetailCell other = FriendCells().Single(c => !c.IS_SELECTED);
			Program.Execute("click SendButton");

			Assert.True(EngineLoop.RunUntil(() => RYUserConfigManager.SharedInstance().HasRequestedForToday(chosen.FB_ID), 10f));
			Assert.False(RYUserConfigManager.SharedInstance().HasRequestedForToday(other.FB_ID));
			// The request is recorded only for the chosen friend, whose cell leaves the list, so
			// the single remaining cell is the other friend.
			Assert.Equal(other.FB_NAME, FriendCells().Single().FB_NAME);
		}
		finally
		{
			Environment.SetEnvironmentVariable("FB_LOGGED_IN", null);
			Environment.SetEnvironmentVariable("FB_FRIENDS", null);
		}
	}

	[Fact]
	public void TheBackKeyOnTheMapOpensTheQuitDialogueWhoseEndGameSchedulesNotifications()
	{
		OpenLevelMap();

		Program.Execute("key Escape");
		Assert.True(EngineLoop.RunUntil(() => RYUserInterfaceManager.SharedInstance().mSimpleDialogue.IsQuitDialogueInView, 5f));
		// No notification is scheduled before the quit. The day-1 retention notification must
		// appear afterwards, not cancelled and due in the future.
		Assert.Empty(LocalNotificationActivity.All);
		Program.Execute("click EndGameButton");

		Assert.True(EngineLoop.QuitRequested);
		Assert.Contains(LocalNotificationActivity.All, n => n.Id == (int)RYLocalNotificationManager.AndroidLocalNotification.eLocalNotificationRetentionDay1 && !n.Cancelled && n.FireTime > DateTime.Now);
	}
}
