using Newtonsoft.Json;

/// <summary>
/// The player's session data kept on the game server (SetVolatileData/GetVolatileData): the player's unique id,
/// names, crew and the individual tournament the player is in. Dirty marks changes not yet sent.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class RYVolatileUserData
{
	#region FIELDS

	[JsonProperty("uid")]
	private string mUID;
	[JsonProperty("player_name")]
	private string mPlayerName;
	[JsonProperty("crew_name")]
	private string mCrewName;
	[JsonProperty("clan_id")]
	private string mClanId;
	[JsonProperty("individual_tournament")]
	private RYIndividualTournamentManager.LocalIndividualTournamentDetail mIndividualTournament;

	#endregion

	#region PROPERTIES

	public bool Dirty { get; set; }

	public string UID { get { return mUID; } }

	public RYIndividualTournamentManager.LocalIndividualTournamentDetail IndividualTournament
	{
		get { return mIndividualTournament; }
		set
		{
			mIndividualTournament = value;
			Dirty = true;
		}
	}

	#endregion

	#region UPDATES

	public void UpdateUniqueId(string inUID)
	{
		Dirty |= mUID != inUID;
		mUID = inUID;
	}

	public void UpdatePlayerName(string inName)
	{
		Dirty |= mPlayerName != inName;
		mPlayerName = inName;
	}

	public void UpdateCrewName(string inName)
	{
		Dirty |= mCrewName != inName;
		mCrewName = inName;
	}

	public void UpdateClanId(string inClanId)
	{
		Dirty |= mClanId != inClanId;
		mClanId = inClanId;
	}

	#endregion
}
