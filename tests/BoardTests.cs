/*
 * Plays individual boards by opening a level through the map and drawing chains on real cells.
 * Drag positions come from each cell's world position projected by the main camera, so they follow
 * the board layout. After each drag the engine runs until the grid is idle, so assertions see the
 * settled board.
 */
using System.IO;
using System.Linq;
using Remy;
using UnityEngine;
using Xunit;

public class BoardTests : GameTest
{
	/// Saved progress with the levels before inLevel won, then inLevel opened from the map through its team selection.
	void OpenLevel(int inLevel)
	{
		// Levels 1 to inLevel-1 are marked won. For example, OpenLevel(3) writes level_1 and
		// level_2.
		WonLevels(inLevel - 1);
		Launch();
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("mPrivacyPolicyConfirmBtn") != null, 20f));
		Program.Execute("click mPrivacyPolicyConfirmBtn");
		EngineLoop.Run(30f);
		Assert.True(LevelMapShown());
		// The close button appears only on some launches, so it is clicked only when present.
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

	void WonLevels(int inCount)
	{
		string progress = string.Join(",", Enumerable.Range(1, inCount).Select(n => "\"level_" + n + "\":{\"score\":5000,\"replay_count\":1,\"badgeCount\":2}"));
		File.WriteAllText(Path.Combine(mDataPath, "level_progress"), "{" + progress + "}");
	}

	static void Drag(params (int row, int col)[] inCells)
	{
		// Each cell becomes one rounded "x y" pair, so three cells give six numbers after "drag".
		string points = string.Join(" ", inCells.Select(c => Camera.main.WorldToScreenPoint(Grid.CELL_HOLDER[c.row, c.col].transform.position)).Select(p => Mathf.RoundToInt(p.x) + " " + Mathf.RoundToInt(p.y)));
		Program.Execute("drag " + points);
		EngineLoop.Run(6f);
		// Waits out cascades and refills so that the next assertion reads the board after it has
		// settled.
		Assert.True(EngineLoop.RunUntil(BoardReady, 20f));
	}

	static RYCell Cell(int inRow, int inCol) => Grid.CELL_HOLDER[inRow, inCol];

	[Fact]
	public void LevelThreeChainBreaksTheBlockersBesideIt()
	{
		OpenLevel(3);
		Assert.Equal(IngredientBlockers.eBreakableBlocker, Cell(3, 1).CELL_BLOCKER);
		Assert.Equal(IngredientBlockers.eBreakableBlocker, Cell(3, 3).CELL_BLOCKER);

		Drag((2, 1), (2, 2), (3, 2));

		Assert.Equal(IngredientBlockers.eNone, Cell(3, 1).CELL_BLOCKER);
		Assert.Equal(IngredientBlockers.eNone, Cell(3, 3).CELL_BLOCKER);
		// A breakable blocker that is not beside the chain is left intact.
		Assert.Equal(IngredientBlockers.eBreakableBlocker, Cell(3, 5).CELL_BLOCKER);
	}

	[Fact]
	public void ABoardShuffledForWantOfChainsLeavesItsHolesEmpty()
	{
		WonLevels(12);
		// Play launches the game itself, so the progress has to be written before it runs.
		Play("shuffle.txt");

		Assert.NotNull(GameObject.Find("m_ShuffleTextEffect"));
		foreach (RYCell hole in new[] { Cell(3, 0), Cell(3, 6) })
		{
			Assert.Equal(CellTypes.eInvalid, hole.CELL_TYPE);
			Assert.Equal(IngredientsType.eNone, hole.CELL_INDEX);
		}
	}

	[Fact]
	public void BoosterCellAtTheEndOfAChainBlastsItsColumn()
	{
		OpenLevel(10);
		// CELL_BOOSTER is compared as an int, hence the cast.
		Assert.Equal((int)IngredientBoosters.eVerticalBooster, Cell(4, 3).CELL_BOOSTER);
		Assert.Equal(IngredientBlockers.eOilSpill, Cell(1, 3).CELL_BLOCKER);

		Drag((4, 0), (4, 1), (4, 2), (4, 3));

		Assert.Equal(IngredientBlockers.eNone, Cell(1, 3).CELL_BLOCKER);
	}
}
