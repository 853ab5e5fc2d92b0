/*
 * Drives the running game through Program.Execute command strings (clicks, drags, key presses),
 * advances it with EngineLoop, and checks balances, booster counts, screens and tutorial state.
 * OpenLevel seeds the level_progress file before the base class's Launch, passes the privacy
 * prompt, clears anything over the map with Escape, and opens the first unwon level. Shown gates
 * each step on the UI having settled, Tap turns a cell into a screen-space touch, and QuitToTheMap
 * walks the pause-menu quit path that two tests share.
 */
using System.IO;
using System.Linq;
using Remy;
using Remy.UserInterface;
using UnityEngine;
using Xunit;

public class BoosterTests : GameTest
{
	/// <summary>
	/// True only when the current interface has this state and no UI animation is running, so a
	/// screen still animating in counts as not shown and the next click waits.
	/// </summary>
	static bool Shown(UserInterfaceStates inState)
	{
		RYUserInterfaceManager manager = RYUserInterfaceManager.SharedInstance();
		return manager.CURRENT_UI != null && manager.CURRENT_UI.UI_STATE == inState && !manager.UI_ANIMATION_STATUS;
	}

	/// <summary>
	/// A tap is a drag whose start and end are the same point: the cell's world position projected
	/// through the main camera, rounded because the command takes whole pixels.
	/// </summary>
	static void Tap(RYCell inCell)
	{
		Vector3 point = Camera.main.WorldToScreenPoint(inCell.transform.position);
		Program.Execute("drag " + Mathf.RoundToInt(point.x) + " " + Mathf.RoundToInt(point.y) + " " + Mathf.RoundToInt(point.x) + " " + Mathf.RoundToInt(point.y));
	}

	void OpenLevel(int inWonLevels)
	{
		// Writes one JSON entry per won level, keyed "1" to inWonLevels, each with score 1000,
		// replay_count 0 and badgeCount 3; for 2 the text is {"1":{...},"2":{...}}, and for 0 the
		// range is empty and the file is "{}".
		File.WriteAllText(Path.Combine(mDataPath, "level_progress"), "{" + string.Join(",", Enumerable.Range(1, inWonLevels).Select(l => "\"" + l + "\":{\"score\":1000,\"replay_count\":0,\"badgeCount\":3}")) + "}");
		Launch();
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("mPrivacyPolicyConfirmBtn") != null, 20f));
		Program.Execute("click mPrivacyPolicyConfirmBtn");
		Assert.True(EngineLoop.RunUntil(LevelMapShown, 60f));
		// After the map appears, Escape is pressed every two seconds until the map itself is the
		// settled current screen, closing whatever opened on top of it.
		EngineLoop.Run(5f);
		while (!Shown(UserInterfaceStates.LevelMap))
		{
			Program.Execute("key Escape");
			EngineLoop.Run(2f);
		}
		// The button for the first unwon level, e.g. Level7 when six are won.
		Program.Execute("click Level" + (inWonLevels + 1));
		// Only when levels are already won does the flow wait for team selection and press Play;
		// level 1 goes straight on to the wait for the board.
		if (inWonLevels > 0)
		{
			Assert.True(EngineLoop.RunUntil(() => Shown(UserInterfaceStates.TeamSelectionWithGoal), 30f));
			Program.Execute("click PlayButton");
		}
		// Either outcome ends the wait, because a seeded setup can open the level on the fail
		// reminder screen instead of the board.
		Assert.True(EngineLoop.RunUntil(() => BoardReady() || Shown(UserInterfaceStates.LevelFailReminderScreen), 30f));
	}

	/// The pause menu's end game, quit: the level fail screen, then the map.
	static void QuitToTheMap()
	{
		// The fixed two-second run lets the pause menu open before EndGameButton is clicked.
		Program.Execute("click PauseButton");
		EngineLoop.Run(2f);
		Program.Execute("click EndGameButton");
		Assert.True(EngineLoop.RunUntil(() => Shown(UserInterfaceStates.EndGamePopUp), 10f));
		Program.Execute("click QuitLevelButton");
		Assert.True(EngineLoop.RunUntil(() => Shown(UserInterfaceStates.LevelFail), 10f));
		Program.Execute("click CloseButton");
		Assert.True(EngineLoop.RunUntil(LevelMapShown, 30f));
	}

	[Fact]
	public void ASmasherBoughtForGoldIsAppliedToACellAndCountedDown()
	{
		OpenLevel(6);
		long gold = RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars);

		Program.Execute("click ePicker");
		Assert.True(EngineLoop.RunUntil(() => Shown(UserInterfaceStates.InGameBoosterShop), 10f));
		// The first shop offer is expected to cost 10 gold and leave exactly 3 smashers.
		Program.Execute("click BuyButton0");
		EngineLoop.Run(3f);
		Assert.Equal(gold - 10, RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars));
		Assert.Equal(3, RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(VirtualPurchaseItems.eSmasher));
		Program.Execute("click CloseButton");
		Assert.True(EngineLoop.RunUntil(() => Shown(UserInterfaceStates.GameScene), 10f));
		EngineLoop.Run(2f);

		Program.Execute("click ePicker");
		Assert.Equal(InGameUIDisplay.ePicker, RYGamePlayer.SharedInstance().CurrentSelectedBoosterType);
		// Picks the first normal, unblocked cell so the smasher has a valid target.
		Tap(Grid.CELL_HOLDER.Cast<RYCell>().First(c => c.CELL_TYPE == CellTypes.eNormal && c.CELL_BLOCKER == IngredientBlockers.eNone));
		EngineLoop.Run(6f);

		// One use drops the count to 2, clears the selected booster, and the ePicker button's
		// Count label must read "2".
		Assert.Equal(2, RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(VirtualPurchaseItems.eSmasher));
		Assert.Equal(InGameUIDisplay.eNone, RYGamePlayer.SharedInstance().CurrentSelectedBoosterType);
		Assert.Equal("2", GameObject.Find("ePicker").transform.Find("Count").GetComponent<TMPro.TextMeshProUGUI>().text);

		// Restarting and launching again checks that the used count was saved, not only held in
		// memory.
		Restart();
		Launch();
		Assert.True(EngineLoop.RunUntil(LevelMapShown, 60f));
		Assert.Equal(2, RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(VirtualPurchaseItems.eSmasher));
	}

	[Fact]
	public void TheSwapperExchangesTheIngredientsOfTheTwoCellsPicked()
	{
		OpenLevel(15);
		// Grants the swappers directly instead of buying them.
		RYUserConfigManager.SharedInstance().SetUserInGameBoosterCount(VirtualPurchaseItems.eSwapper, 3, true);
		RYCell first = Grid.CELL_HOLDER.Cast<RYCell>().First(c => c.CELL_TYPE == CellTypes.eNormal && c.CELL_BLOCKER == IngredientBlockers.eNone);
		// CELL_INDEX holds the cell's ingredient, so the second cell must differ from the first,
		// otherwise the swap could not be seen.
		RYCell second = Grid.CELL_HOLDER.Cast<RYCell>().First(c => c.CELL_TYPE == CellTypes.eNormal && c.CELL_BLOCKER == IngredientBlockers.eNone && c.CELL_INDEX != first.CELL_INDEX);
		IngredientsType firstIngredient = first.CELL_INDEX;
		IngredientsType secondIngredient = second.CELL_INDEX;

		// Selecting the booster, tapping one cell, waiting a second, then tapping the other is the
		// two-pick sequence the swap needs.
		Program.Execute("click eSwapper");
		Tap(first);
		EngineLoop.Run(1f);
		Tap(second);
		EngineLoop.Run(6f);

		Assert.Equal(secondIngredient, first.CELL_INDEX);
		Assert.Equal(firstIngredient, second.CELL_INDEX);
		Assert.Equal(2, RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(VirtualPurchaseItems.eSwapper));
	}

	[Fact]
	public void AMagicWandTappedOnABlockedCellIsKeptAndTheBoosterBarScrollsAgain()
	{
		OpenLevel(15);
		FancyScrollView.ScrollPositionController bar = GameSceneManager.SharedInstance().GAME_PLAY_SCREEN.m_scrollController;
		RYUserConfigManager.SharedInstance().SetUserInGameBoosterCount(VirtualPurchaseItems.eMagicWand, 3, true);

		Program.Execute("click eMagicWand");
		// A blocked cell is an invalid target: the wand count must stay 3 and the booster bar's
		// scrollSensitivity must be 2 again.
		Tap(Grid.CELL_HOLDER.Cast<RYCell>().First(c => c.CELL_TYPE == CellTypes.eNormal && c.CELL_BLOCKER != IngredientBlockers.eNone));
		EngineLoop.Run(3f);

		Assert.Equal(3, RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(VirtualPurchaseItems.eMagicWand));
		Assert.Equal(2f, bar.scrollSensitivity);
	}

	[Fact]
	public void TheBoosterBarShowsEachUnlockedBoosterOnceAgainWhenTheLevelStartsASecondTime()
	{
		OpenLevel(15);
		// Quitting and restarting level 16 is what the bar must survive without gaining
		// duplicates.
		QuitToTheMap();
		Program.Execute("click Level16");
		Assert.True(EngineLoop.RunUntil(() => Shown(UserInterfaceStates.TeamSelectionWithGoal), 30f));
		Program.Execute("click PlayButton");
		Assert.True(EngineLoop.RunUntil(BoardReady, 30f));

		InGameUIDisplay[] bar = GameSceneManager.SharedInstance().GAME_PLAY_SCREEN.m_scrollView.GetComponentsInChildren<RYInGameUI>().Select(c => c.INGAME_BOOSTER_TYPE).ToArray();
		// Both sides are compared in enum order, so the bar's on-screen order does not matter but
		// a missing or repeated booster fails; the expected array must be listed in ascending enum
		// order.
		Assert.Equal(new[] { InGameUIDisplay.ePicker, InGameUIDisplay.eSwapper, InGameUIDisplay.eColorBomb, InGameUIDisplay.eMagicWand }, bar.OrderBy(t => t).ToArray());
	}

	[Fact]
	public void TheSwapperReminderWithTooFewStarsOpensTheStarShopAndBuysNothing()
	{
		// These files are written before OpenLevel launches, so the level opens on the fail
		// reminder screen checked next.
		File.WriteAllText(Path.Combine(mDataPath, "PlayerPrefs.json"), "{\"can_show_boosterReminderDialogue\": 0}");
		File.WriteAllText(Path.Combine(mDataPath, "crucial_user_progress"), "{\"credit_balance\": {\"22\": 20}}");
		OpenLevel(9);
		Assert.True(Shown(UserInterfaceStates.LevelFailReminderScreen));

		Program.Execute("click SuggestionButton");

		// The suggestion leads to the coin shop while the star balance stays 20 and no swapper is
		// granted.
		Assert.True(EngineLoop.RunUntil(() => Shown(UserInterfaceStates.CoinShop), 10f));
		Assert.Equal(20, RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eStars));
		Assert.Equal(0, RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(VirtualPurchaseItems.eSwapper));
	}

	[Fact]
	public void QuittingALevelFromThePauseMenuCostsALifeAndLeadsToTheMap()
	{
		OpenLevel(0);
		int lives = RYEnergyController.SharedInstance().GetCurrentEnergy();

		QuitToTheMap();

		// Quitting costs exactly one life.
		Assert.Equal(lives - 1, RYEnergyController.SharedInstance().GetCurrentEnergy());
	}

	[Fact]
	public void CancellingTheQuitHandsTheLevelBackToPlay()
	{
		OpenLevel(0);
		int moves = RYGamePlayer.SharedInstance().REMAINING_MOVES;

		Program.Execute("click PauseButton");
		EngineLoop.Run(2f);
		Program.Execute("click EndGameButton");
		Assert.True(EngineLoop.RunUntil(() => Shown(UserInterfaceStates.EndGamePopUp), 10f));
		// Closing the end-game popup must return to a ready board where a move is still accepted.
		Program.Execute("click CloseButton");
		Assert.True(EngineLoop.RunUntil(BoardReady, 10f));
		// A three-point drag along one row at fixed screen coordinates, the same chain level 1's
		// tutorial accepts below; it must use one move.
		Program.Execute("drag 101 104 247 104 394 104");
		EngineLoop.Run(5f);

		Assert.Equal(moves - 1, RYGamePlayer.SharedInstance().REMAINING_MOVES);
	}

	[Fact]
	public void LevelOnesTutorialRefusesAnotherChainThenTakesItsOwn()
	{
		OpenLevel(0);
		RYTutorialManager tutorials = RYTutorialManager.SharedInstance();
		Assert.Equal(1, tutorials.CURRENT_TUTORIAL.TUTORIAL_ID);
		Assert.True(tutorials.TUTORIAL_IN_VIEW);
		int moves = RYGamePlayer.SharedInstance().REMAINING_MOVES;

		// A chain on another row is refused while tutorial 1 is showing: moves and tutorial stay
		// unchanged.
		Program.Execute("drag 101 894 247 894 394 894");
		EngineLoop.Run(4f);
		Assert.Equal(moves, RYGamePlayer.SharedInstance().REMAINING_MOVES);
		Assert.Equal(1, tutorials.CURRENT_TUTORIAL.TUTORIAL_ID);

		// The tutorial's own chain uses one move, closes the tutorial and records it as completed.
		Program.Execute("drag 101 104 247 104 394 104");
		EngineLoop.Run(4f);
		Assert.Equal(moves - 1, RYGamePlayer.SharedInstance().REMAINING_MOVES);
		Assert.Null(tutorials.CURRENT_TUTORIAL);
		Assert.True(RYUserConfigManager.SharedInstance().HasCompletedTutorial(1));
	}
}
