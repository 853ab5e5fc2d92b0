using Newtonsoft.Json;

/// <summary>
/// The crews part of the game config: the level at which a player may found or join a crew, and how many a crew holds.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class RYChefCrewConfig
{
	[JsonProperty("min_level_to_create_crew")]
	private int mMinLevelToCreateCrew = 15;
	[JsonProperty("max_crew_capacity")]
	private int mMaxCrewCapacity = 30;

	public int MinLevelToCreateCrew { get { return mMinLevelToCreateCrew; } }

	public int MaxCrewCapacity { get { return mMaxCrewCapacity; } }
}
