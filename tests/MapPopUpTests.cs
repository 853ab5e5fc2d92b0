/*
 * Seeds saved progress files, launches the game, closes whichever map pop-up appears and waits
 * until the level map has settled. SaveProgress must run before Launch so the files are in the
 * data folder at start. PopUpShown and ChainDone are the conditions polled by EngineLoop.RunUntil
 * until they hold or the timeout runs out.
 */
using System.IO;
using System.Linq;
using Remy;
using Remy.UserInterface;
using UnityEngine;
using Xunit;

public class MapPopUpTests : GameTest
{
	/// <summary>
	/// inPlayerPrefs is spliced in after the fixed keys inside one JSON object, so it must be empty
	/// or start with a comma. With inLevelsWon 9, level_progress gets keys level_1 through level_9,
	/// each scored 5000; with 0 it is "{}".
	/// </summary>
	void SaveProgress(int inLevelsWon, string inPlayerPrefs)
	{
		File.WriteAllText(Path.Combine(mDataPath, "PlayerPrefs.json"), "{\"gdpr_accepted\": 1, \"launch_story_seen\": 1, \"RoundRobinLastShownScreen\": 1" + inPlayerPrefs + "}");
		File.WriteAllText(Path.Combine(mDataPath, "level_progress"), "{" + string.Join(",", Enumerable.Range(1, inLevelsWon).Select(i => "\"level_" + i + "\":{\"score\":5000,\"replay_count\":1,\"badgeCount\":2}")) + "}");
	}

	/// <summary>
	/// True only when the manager exists, its current UI has the wanted state and no UI animation
	/// is running, so callers wait past transitions.
	/// </summary>
	static bool PopUpShown(UserInterfaceStates inState)
	{
		RYUserInterface current = RYUserInterfaceManager.SharedInstance() != null ? RYUserInterfaceManager.SharedInstance().CURRENT_UI : null;
		return current != null && current.UI_STATE == inState && !RYUserInterfaceManager.SharedInstance().UI_ANIMATION_STATUS;
	}

	/// <summary>
	/// The map must be current and settled, its pointer must not be pre-executing, and the
	/// animate-level-cell flag must have been cleared.
	/// </summary>
	static bool ChainDone()
	{
		RYUserInterface levelMap = RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(UserInterfaceStates.LevelMap);
		return PopUpShown(UserInterfaceStates.LevelMap) && !levelMap.GetComponent<RYLevelMapScreen>().IsPrePointerExecuting() && !RYUserConfigManager.SharedInstance().animateLevelCell();
	}

	[Fact]
	public void ClosingRateUsAfterLevelTenGoesOnToTheLevelPointer()
	{
		SaveProgress(9, ", \"current_level\": 10");
		Launch();
		Assert.True(EngineLoop.RunUntil(() => RYUserInterfaceManager.SharedInstance() != null, 60f));
		// Setting this flag only after the manager exists means ChainDone can pass only once the
		// map has cleared it again after the pop-up closes.
		RYUserConfigManager.SharedInstance().setAnimateLevelCell(true);
		Assert.True(EngineLoop.RunUntil(() => PopUpShown(UserInterfaceStates.RateUs), 60f));

		Program.Execute("click CloseButton");

		Assert.True(EngineLoop.RunUntil(ChainDone, 30f));
	}

	[Fact]
	public void ClosingTheGiftFromUsCreditsTheSavedCampaign()
	{
		SaveProgress(1, string.Empty);
		// The assertion below expects this free_credit reward to land as 5 gold bars.
		File.WriteAllText(Path.Combine(mDataPath, "config_ralvevio_config"), "{\"config_version\":1,\"free_credit\":{\"campaign_id\":7,\"reward_items\":{\"1\":5}}}");
		Launch();
		Assert.True(EngineLoop.RunUntil(() => PopUpShown(UserInterfaceStates.GiftFromUsRewardCredit), 60f));
		// Read while the pop-up is still open, so the later difference counts only what closing it
		// credited.
		long gold = RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars);

		Program.Execute("click CloseButton");

		Assert.True(EngineLoop.RunUntil(ChainDone, 30f));
		Assert.Equal(gold + 5, RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars));
	}
}
