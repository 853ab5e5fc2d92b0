using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The tournaments config: every tournament template the crews can play.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class RYTournamentConfig
{
	[JsonProperty("tournaments")]
	private RYTournament[] mTournaments = new RYTournament[0];

	public RYTournament[] Tournaments { get { return mTournaments ?? (mTournaments = new RYTournament[0]); } }

	/// <summary>
	/// Reads the config from its JSON text ({"tournaments":[...]}); an empty config when the text is missing or broken.
	/// </summary>
	public static RYTournamentConfig FromJson(string inJson)
	{
		RYTournamentConfig config = null;
		if (!string.IsNullOrEmpty(inJson))
		{
			try
			{
				config = JsonConvert.DeserializeObject<RYTournamentConfig>(inJson);
			}
			catch (JsonException e)
			{
				Debug.LogError("RYTournamentConfig: " + e.Message);
			}
		}
		return config ?? new RYTournamentConfig();
	}

	public RYTournament GetTournamentBy(int inTemplateId)
	{
		return Array.Find(Tournaments, t => t != null && t.TemplateId == inTemplateId);
	}

	/// <summary>
	/// Templates whose time window holds the present moment.
	/// </summary>
	public List<int> GetActiveTournamentTemplateIds()
	{
		List<int> retVal = new List<int>();
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		foreach (RYTournament tournament in Tournaments)
		{
			if (tournament != null && tournament.IsRunningAt(now) && !retVal.Contains(tournament.TemplateId))
			{
				retVal.Add(tournament.TemplateId);
			}
		}
		return retVal;
	}

	/// <summary>
	/// The rewards of a rank (1 = first). With inRankedOnly false a rank below every bracket still gets the last bracket's rewards.
	/// Null when the rank earns nothing.
	/// </summary>
	public ZaldaLia.ClanSystem.TournamentReward[] GetTournamentReward(int inRank, int inTemplateId, bool inRankedOnly = true)
	{
		RYTournament tournament = GetTournamentBy(inTemplateId);
		if (tournament == null || tournament.Rewards == null || tournament.Rewards.Length == 0 || inRank <= 0)
		{
			return null;
		}
		RYTournamentRankReward bracket = Array.Find(tournament.Rewards, r => r != null && r.Contains(inRank));
		if (bracket == null && !inRankedOnly)
		{
			bracket = tournament.Rewards[tournament.Rewards.Length - 1];
		}
		return (bracket != null && bracket.Rewards != null && bracket.Rewards.Length > 0) ? bracket.Rewards : null;
	}

	public bool HasReward(int inRank, int inTemplateId)
	{
		return GetTournamentReward(inRank, inTemplateId) != null;
	}
}
