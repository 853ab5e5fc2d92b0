using Remy;
using Remy.UserInterface;
using UnityEngine;
using Xunit;

public class PurchaseTests : GameTest
{
	static void OpenLevelMapAtLevelThree()
	{
		Seed("level3");
		Launch();
		// A level-3 save opens on the daily login screen. The long runs let pop-ups settle before
		// and after it is closed.
		Assert.True(EngineLoop.RunUntil(() => RYUserInterfaceManager.SharedInstance() != null && Shown(UserInterfaceStates.DailyLoginScreen), 60f));
		EngineLoop.Run(20f);
		Program.Execute("click CloseButton");
		EngineLoop.Run(10f);
	}

	static bool Shown(UserInterfaceStates inState)
	{
		return RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(inState) != null && !RYUserInterfaceManager.SharedInstance().UI_ANIMATION_STATUS;
	}

	static void OpenThePayGateOfLevel21()
	{
		Seed("level21");
		Launch();
		Assert.True(EngineLoop.RunUntil(LevelMapShown, 60f));
		EngineLoop.Run(10f);
		// In the level21 save, Level1 under Chunk_1 leads to the pay gate of level 21.
		Assert.True(Program.Execute("click Chunk_1/Level1"));
		Assert.True(EngineLoop.RunUntil(() => Shown(UserInterfaceStates.PayGate), 10f));
	}

	static bool PurchaseFailedShown()
	{
		GameObject header = GameObject.Find("mHeaderText");
		// A failure is detected only by this exact header text, so changing the wording breaks
		// these tests.
		return header != null && header.GetComponent<TMPro.TextMeshProUGUI>().text == "Purchase Failed";
	}

	[Fact]
	public void TheDeliveredOfferIsRefusedByTheStoreAndCreditsNothing()
	{
		StartServer();
		OpenLevelMapAtLevelThree();
		Assert.True(Shown(UserInterfaceStates.SpecialOfferBundle));
		long stars = RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eStars);
		long gold = RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars);
		Assert.True(Program.Execute("click BuyNowButton"));
		Assert.True(EngineLoop.RunUntil(PurchaseFailedShown, 20f));
		Assert.Equal(stars, RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eStars));
		Assert.Equal(gold, RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars));
		// After a failed purchase the purchase manager must not stay busy.
		Assert.False(RYInAppManager.SharedInstance().isIAPManagerBusy());
	}

	[Fact]
	public void ThePayGateRefusesItsPurchaseStaysClosedAndReturnsToTheMap()
	{
		OpenThePayGateOfLevel21();
		Assert.True(Program.Execute("click UnlockButton"));
		Assert.True(EngineLoop.RunUntil(PurchaseFailedShown, 20f));
		Assert.False(RYPayGateManager.SharedInstance().isPaygateUnlocked(21));
		Assert.True(Program.Execute("click CloseButton"));
		Assert.True(EngineLoop.RunUntil(() => LevelMapShown() && !Shown(UserInterfaceStates.PayGate), 10f));
		// A refused gate must not go on to the level's team selection.
		Assert.Null(RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(UserInterfaceStates.TeamSelectionWithGoal));
	}

	[Fact]
	public void ThePayGateOpensWhenBothChefsShowTheLevelItAsksFor()
	{
		Seed("level21");
		Launch();
		Assert.True(EngineLoop.RunUntil(LevelMapShown, 60f));
		EngineLoop.Run(10f);
		// Level 21 has two chef conditions. Saving only the first leaves the gate locked, so both
		// are needed before the level opens.
		var conditions = RYPayGateManager.SharedInstance().conditions(21);
		RYUserConfigManager.SharedInstance().SaveChefUpgradeLevel(conditions[0].Key, conditions[0].Value - 1, 1);
		Assert.False(RYPayGateManager.SharedInstance().isPaygateUnlocked(21));
		RYUserConfigManager.SharedInstance().SaveChefUpgradeLevel(conditions[1].Key, conditions[1].Value - 1, 1);
		Assert.True(Program.Execute("click Chunk_1/Level1"));
		Assert.True(EngineLoop.RunUntil(() => Shown(UserInterfaceStates.TeamSelectionWithGoal), 10f));
		Assert.Null(RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(UserInterfaceStates.PayGate));
	}

	[Fact]
	public void AChefOpenedFromThePayGateLeavesTheMapsChefScreenWithEveryIngredient()
	{
		OpenThePayGateOfLevel21();
		Assert.True(Program.Execute("click ConditionButton1"));
		Assert.True(EngineLoop.RunUntil(() => Shown(UserInterfaceStates.ChefDescriptionScreen), 10f));
		EngineLoop.Run(10f);
		// Opened from the pay gate, the chef screen has no GreenButton. Opened from the map, it
		// must show all five.
		Assert.Null(GameObject.Find("GreenButton"));
		Assert.True(Program.Execute("click HomeButton"));
		EngineLoop.Run(5f);
		Assert.True(Program.Execute("click CloseButton"));
		EngineLoop.Run(5f);
		Assert.True(Program.Execute("click ChefUpgradeUIButton"));
		Assert.True(EngineLoop.RunUntil(() => Shown(UserInterfaceStates.ChefDescriptionScreen), 10f));
		foreach (string button in new[] { "GreenButton", "YellowButton", "RedButton", "BrownButton", "PinkButton" })
		{
			Assert.NotNull(GameObject.Find(button));
		}
	}
}
