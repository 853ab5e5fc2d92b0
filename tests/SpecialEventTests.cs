using Remy;
using Remy.UserInterface;
using UnityEngine;
using Xunit;

public class SpecialEventTests : GameTest
{
	[Fact]
	public void EventLevelsWonCreditTheStageGiftOnce()
	{
		StartServer();
		Play("special_event.txt");

		Assert.True(LevelMapShown());
		Assert.Equal(3, RYUserConfigManager.SharedInstance().SpecialEventLevelProgress.Count);
		Assert.Equal(30, RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars));

		Program.Execute("click mSpecialEventButton");
		EngineLoop.Run(10f);
		Program.Execute("click GiftButton");
		EngineLoop.Run(5f);
		Assert.Null(RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(UserInterfaceStates.RewardOpenLevelMapScreen));
		Assert.Equal(30, RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars));
	}
}
