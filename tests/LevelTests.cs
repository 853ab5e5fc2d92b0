/*
 * Plays level 1 by finding chains on the live board rather than by fixed coordinates. It compares
 * remaining moves and goal counts taken before and after a drag. It also replays example scripts
 * for winning, losing and the tutorial, checking what they save and what the next launch shows.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Remy;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	static void OpenLevelOne()
	{
		Launch();
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("mPrivacyPolicyConfirmBtn") != null, 20f));
		Program.Execute("click mPrivacyPolicyConfirmBtn");
		Assert.True(EngineLoop.RunUntil(LevelMapShown, 60f));
		Program.Execute("click Level1");
		Assert.True(EngineLoop.RunUntil(BoardReady, 30f));
	}

	/// <summary>
	/// Scans rows from inRow to TOTAL_ROWS, and within each row every window of inLength adjacent
	/// columns. It returns the first window whose sameness matches inSameIngredient, whose first
	/// ingredient matches inIngredient unless that is eNone, and whose cells all lie strictly
	/// between eNone and eStar. It returns null when nothing fits. For example, Row(0, 3, false)
	/// returns three neighbours with at least two different ingredients.
	/// </summary>
	static List<RYCell> Row(int inRow, int inLength, bool inSameIngredient, IngredientsType inIngredient = IngredientsType.eNone)
	{
		RYCell[,] cells = Grid.CELL_HOLDER;
		for (int row = inRow; row < Grid.TOTAL_ROWS; row++)
		{
			for (int col = 0; col + inLength <= cells.GetLength(1); col++)
			{
				List<RYCell> run = Enumerable.Range(col, inLength).Select(c => cells[row, c]).ToList();
				bool same = run.All(c => c.CELL_INDEX == run[0].CELL_INDEX);
				if (same == inSameIngredient && (inIngredient == IngredientsType.eNone || run[0].CELL_INDEX == inIngredient) && run.All(c => c.CELL_INDEX > IngredientsType.eNone && c.CELL_INDEX < IngredientsType.eStar))
				{
					return run;
				}
			}
		}
		return null;
	}

	static void Drag(List<RYCell> inCells)
	{
		string points = string.Join(" ", inCells.Select(c => Camera.main.WorldToScreenPoint(c.transform.position)).Select(p => Mathf.RoundToInt(p.x) + " " + Mathf.RoundToInt(p.y)));
		Program.Execute("drag " + points);
		// This waits only one second before polling, unlike BoardTests, which waits six.
		EngineLoop.Run(1f);
		Assert.True(EngineLoop.RunUntil(BoardReady, 20f));
	}

	static int[] GoalCounts()
	{
		return RYGamePlayer.SharedInstance().GOAL_DETAILS.Select(g => g.COUNT).ToArray();
	}

	[Fact]
	public void LevelOneBoardResolvesADrawnChainOfThree()
	{
		OpenLevelOne();
		Assert.Equal(7, Grid.TOTAL_ROWS);
		int moves = RYGamePlayer.SharedInstance().REMAINING_MOVES;
		int[] goals = GoalCounts();
		// The chain uses the ingredient of the first ingredient goal, so the drag must change at
		// least one goal count.
		GoalDetail ingredientGoal = RYGamePlayer.SharedInstance().GOAL_DETAILS.First(g => g.GOAL_TYPE == GoalType.eIngredient);

		Drag(Row(0, 3, true, (IngredientsType)ingredientGoal.SubType));

		Assert.Equal(moves - 1, RYGamePlayer.SharedInstance().REMAINING_MOVES);
		// Arrays are compared element by element, so at least one goal count must differ.
		Assert.NotEqual(goals, GoalCounts());
	}

	[Fact]
	public void ChainsOfTwoOrOfMixedIngredientsAreRefusedAndCostNoMove()
	{
		OpenLevelOne();
		int moves = RYGamePlayer.SharedInstance().REMAINING_MOVES;
		int[] goals = GoalCounts();

		// A two-cell chain and a three-cell chain of mixed ingredients, both expected to be
		// refused.
		Drag(Row(0, 2, true));
		Drag(Row(0, 3, false));

		Assert.Equal(moves, RYGamePlayer.SharedInstance().REMAINING_MOVES);
		Assert.Equal(goals, GoalCounts());
	}

	[Fact]
	public void WinningLevelOneSavesProgressThatTheNextLaunchSees()
	{
		Play("win.txt");

		Assert.True(File.Exists(Path.Combine(mDataPath, "level_progress")));
		// After the win, the current level has moved on to 2.
		Assert.Equal(2, RYGamePlayer.SharedInstance().CURRENT_LEVEL);

		Restart();
		Launch();
		Assert.True(EngineLoop.RunUntil(LevelMapShown, 60f));
		// The next launch reads 103 stars, with Level2 unlocked and Level3 still locked.
		Assert.Equal(103, RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eStars));
		Assert.True(GameObject.Find("Level2").GetComponent<UnityEngine.UI.Button>().interactable);
		Assert.False(GameObject.Find("Level3").GetComponent<UnityEngine.UI.Button>().interactable);
	}

	[Fact]
	public void AfterItsTutorialEndsLevelOneTakesANineFruitChainAndPlaysOnToAWin()
	{
		Play("tutorial.txt");

		Assert.False(RYTutorialManager.SharedInstance().HAS_NEXT_TUTORIAL);
		Assert.Equal(2, RYGamePlayer.SharedInstance().CURRENT_LEVEL);
		Assert.True(LevelMapShown());
	}

	[Fact]
	public void LosingLevelOneBuysMovesWithGoldThenCostsALife()
	{
		Play("lose.txt");

		// After the script, 11 gold bars and 4 lives remain.
		Assert.Equal(11, RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars));
		Assert.Equal(4, RYEnergyController.SharedInstance().GetCurrentEnergy());
		Assert.True(LevelMapShown());
	}
}
