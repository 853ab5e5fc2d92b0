using System.IO;
using System.Linq;
using Remy;
using UnityEngine;
using Xunit;

public class BoardFeatureTests : GameTest
{
	static RYGridManager Grid => SelreBexceneManager.SharedInstance().mGridManager;

	static bool BoardReady()
	{
		return SelreBexceneManager.SharedInstance() != null && Grid.m_introCompleted && !Grid.GRID_BUSY && Grid.CELL_HOLDER != null;
	}

	/// Saved progress with the levels before inLevel won, then inLevel opened from the map through its team selection.
	void OpenLevel(int inLevel)
	{
		string progress = string.Join(",", Enumerable.Range(1, inLevel - 1).Select(n => "\"level_" + n + "\":{\"score\":5000,\"replay_count\":1,\"badgeCount\":2}"));
		File.WriteAllText(Path.Combine(mDataPath, "level_progress"), "{" + progress + "}");
		Launch();
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("mPrivacyPolicyConfirmBtn") != null, 20f));
		Program.Execute("click mPrivacyPolicyConfirmBtn");
		EngineLoop.Run(30f);
		if (GameObject.Find("CloseButton") != null)
		{
			Program.Execute("click CloseButton");
			EngineLoop.Run(5f);
		}
		Program.Execute("click Level" + inLevel);
		EngineLoop.Run(20f);
		Program.Execute("click PlayButton");
		Assert.True(EngineLoop.RunUntil(BoardReady, 30f));
	}

	static void Drag(params (int row, int col)[] inCells)
	{
		string points = string.Join(" ", inCells.Select(c => Camera.main.WorldToScreenPoint(Grid.CELL_HOLDER[c.row, c.col].transform.position)).Select(p => Mathf.RoundToInt(p.x) + " " + Mathf.RoundToInt(p.y)));
		Program.Execute("drag " + points);
		EngineLoop.Run(6f);
		Assert.True(EngineLoop.RunUntil(BoardReady, 20f));
	}

	[Fact]
	public void LevelFourHiddenObjectIsCollectedWhenItsIceIsCleared()
	{
		OpenLevel(4);
		RYHiddenObject hidden = Object.FindObjectOfType<RYHiddenObject>();
		Assert.NotNull(hidden);
		Assert.False(hidden.COLLECTED);

		Drag((3, 2), (2, 3), (3, 3));

		Assert.True(hidden.COLLECTED);
	}

	[Fact]
	public void LevelSevenJamJarBottleCountsDownItsIngredient()
	{
		OpenLevel(7);
		Assert.Equal(IngredientBlockers.eLargeBlockerBottom, Grid.CELL_HOLDER[5, 2].CELL_BLOCKER);
		RYIngredientBottle[] bottles = Object.FindObjectsOfType(typeof(RYIngredientBottle)).Cast<RYIngredientBottle>().ToArray();
		Assert.Equal(new[] { "5", "5" }, bottles.Select(b => b.m_BlockerCountText.text));

		Drag((0, 2), (0, 3), (1, 3));

		Assert.Equal(new[] { "5", "2" }, bottles.Select(b => b.m_BlockerCountText.text));
	}
}
