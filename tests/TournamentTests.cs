/*
 * Copies a level-15 save into the data folder, starts with the server, waits for an individual
 * tournament, closes pop-ups, plays Level1 by drag gestures and checks that the tournament score
 * becomes exactly 1.
 */
using System;
using System.IO;
using Remy.UserInterface;
using UnityEngine;
using Xunit;

public class TournamentTests : GameTest
{
	void SeedLevel15Save()
	{
		// Walks up parent folders from the base directory until examples/saves/level15 exists; if
		// no ancestor has it, dir becomes null and the loop throws.
		DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
		while (!Directory.Exists(Path.Combine(dir.FullName, "examples", "saves", "level15")))
		{
			dir = dir.Parent;
		}
		foreach (string file in Directory.GetFiles(Path.Combine(dir.FullName, "examples", "saves", "level15")))
		{
			// File.Copy without overwrite throws if the data folder already holds a file of that
			// name.
			File.Copy(file, Path.Combine(mDataPath, Path.GetFileName(file)));
		}
	}

	/// <summary>
	/// The map must be the top UI itself, not merely shown beneath a pop-up.
	/// </summary>
	static bool OnlyLevelMapOpen()
	{
		RYUserInterface top = RYUserInterfaceManager.SharedInstance().CURRENT_UI;
		return LevelMapShown() && top != null && top.UI_STATE == UserInterfaceStates.LevelMap;
	}

	[Fact]
	public void WonLevelBadgeIsTheIndividualTournamentScore()
	{
		StartServer();
		SeedLevel15Save();
		Launch();
		RYIndividualTournamentManager tournaments = null;
		// The assignment inside the condition keeps the manager instance that first satisfied it,
		// so later lines use that one.
		Assert.True(EngineLoop.RunUntil(() => LevelMapShown() && (tournaments = RYIndividualTournamentManager.Instance).Ready && tournaments.CurrentIndividualCrewTournament != null, 60f));
		string tournamentId = tournaments.CurrentIndividualCrewTournament.TournamentDetail.TournamentID;
		Assert.Equal(0, tournaments.GetTournamentScore(tournamentId));

		// At most five rounds of waiting 3 seconds and clicking CloseButton, ending early once
		// only the map is open; nothing asserts that all pop-ups closed.
		for (int i = 0; i < 5 && !OnlyLevelMapOpen(); i++)
		{
			EngineLoop.Run(3f);
			Program.Execute("click CloseButton");
		}
		Program.Execute("click Level1");
		EngineLoop.Run(15f);
		Program.Execute("drag 101 104 247 104 394 104 540 104 686 104 833 104 979 104 979 236 833 236 686 236 540 236 394 236 247 236 101 236 101 368 247 368");
		EngineLoop.Run(5f);
		Program.Execute("drag 101 763 247 763 394 763 540 763 686 763 833 763");

		Assert.True(EngineLoop.RunUntil(() => tournaments.Ready && tournaments.GetTournamentScore(tournamentId) > 0, 60f));
		// The first nonzero score must be exactly 1.
		Assert.Equal(1, tournaments.GetTournamentScore(tournamentId));
	}
}
