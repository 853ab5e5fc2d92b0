/*
 * Tests two board features. Each test writes saved progress with levels 1 to 10 won, launches the
 * game and runs the same text commands an example script would. It then drags one chain and runs
 * the engine for six seconds before checking the feature's state.
 */
using System.IO;
using System.Linq;
using Remy;
using UnityEngine;
using Xunit;

public class BoardFeatureTests : GameTest
{
	/// Levels 1-10 won in saved progress, then inLevel played from the map as examples/board_features.txt does.
	void StartLevel(int inLevel)
	{
		// Writes one JSON object with ten entries, level_1 to level_10, each with score 5000, so
		// the map opens with those levels beaten.
		File.WriteAllText(Path.Combine(mDataPath, "level_progress"), "{" + string.Join(",", Enumerable.Range(1, 10).Select(n => "\"level_" + n + "\":{\"score\":5000,\"replay_count\":1,\"badgeCount\":2}")) + "}");
		Launch();
		foreach (string line in new[] { "wait 8", "click mPrivacyPolicyConfirmBtn", "wait 30", "click CloseButton", "wait 5", "click Level" + inLevel, "wait 20", "click PlayButton", "wait 20" })
		{
			// Each command must report success, and the failing command is the assertion message.
			Assert.True(Program.Execute(line), line);
		}
	}

	[Fact]
	public void LevelFourHiddenObjectIsCollectedWhenItsIceIsCleared()
	{
		StartLevel(4);
		RYHiddenObject hidden = Object.FindObjectOfType<RYHiddenObject>();
		Assert.NotNull(hidden);
		Assert.False(hidden.COLLECTED);

		// eFruits at 3,2 2,3 3,3: both cells over the hidden object
		Program.Execute("drag 394 499 540 631 540 499");
		EngineLoop.Run(6f);

		Assert.True(hidden.COLLECTED);
	}

	[Fact]
	public void LevelSevenJamJarBottleCountsDownItsIngredient()
	{
		StartLevel(7);
		Assert.Equal(IngredientBlockers.eLargeBlockerBottom, GameSceneManager.SharedInstance().mGridManager.CELL_HOLDER[5, 2].CELL_BLOCKER);
		RYIngredientBottle[] bottles = Object.FindObjectsOfType(typeof(RYIngredientBottle)).Cast<RYIngredientBottle>().ToArray();
		// Both bottles start at 5. The order of this array is the order FindObjectsOfType returns
		// them, and the later check relies on it.
		Assert.Equal(new[] { "5", "5" }, bottles.Select(b => b.m_BlockerCountText.text));

		// eMilkProducts at 0,2 0,3 1,3: three down on the milk bottle
		Program.Execute("drag 394 894 540 894 540 763");
		EngineLoop.Run(6f);

		// Three milk products taken from the second bottle's count gives 5 - 3 = 2, while the
		// first bottle stays at 5.
		Assert.Equal(new[] { "5", "2" }, bottles.Select(b => b.m_BlockerCountText.text));
	}
}
