using System.Collections.Generic;
using ZaldaLia.ClanSystem;

/// <summary>
/// The crew's running intra-crew tournament: the clan server's details and every member's entry.
/// </summary>
public class IntraTournamentInfo
{
	public IntraTournamentInfo(TournamentDetails inDetails, List<GeneralLeaderboard> inPlayers)
	{
		SERVER_TOURNAMENT_DETAILS = inDetails;
		PLAYER_INFO = inPlayers ?? new List<GeneralLeaderboard>();
	}

	public TournamentDetails SERVER_TOURNAMENT_DETAILS { get; private set; }

	public List<GeneralLeaderboard> PLAYER_INFO { get; private set; }
}
