using System;
using Newtonsoft.Json;
using Remy;
using ZaldaLia.ClanSystem;

/// <summary>
/// One tournament template of the tournaments config: when it runs, its goal and the rewards by rank.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class RYTournament
{
	#region FIELDS

	[JsonProperty("template_id")]
	private int mTemplateId;
	[JsonProperty("tournament_type")]
	private TournamentType mTournamentType;
	[JsonProperty("goal_type")]
	private TournamentGoalType mGoalType;
	[JsonProperty("title")]
	private string mTitle;
	[JsonProperty("description")]
	private string mDescription;
	[JsonProperty("start_timestamp")]
	private long mStartTimeStamp;
	[JsonProperty("duration")]
	private int mDuration;
	[JsonProperty("target")]
	private long mTarget;
	[JsonProperty("leaderboard_based")]
	private bool mLeaderBoardBased;
	[JsonProperty("participants_count")]
	private int mParticipantsCount;
	[JsonProperty("rewards")]
	private RYTournamentRankReward[] mRewards;

	#endregion

	#region PROPERTIES

	public int TemplateId { get { return mTemplateId; } }

	public TournamentType TournamentType { get { return mTournamentType; } }

	public TournamentGoalType GoalType { get { return mGoalType; } }

	public string Title { get { return mTitle; } }

	public string Description { get { return mDescription; } }

	/// <summary>
	/// Start, in seconds since the Unix epoch.
	/// </summary>
	public long StartTimeStamp { get { return mStartTimeStamp; } }

	/// <summary>
	/// Start, as a local date and time.
	/// </summary>
	public DateTime StartTime { get { return DateTimeOffset.FromUnixTimeSeconds(mStartTimeStamp).LocalDateTime; } }

	/// <summary>
	/// Length in minutes.
	/// </summary>
	public int Duration { get { return mDuration; } }

	public long Target { get { return mTarget; } }

	public bool LeaderBoardBased { get { return mLeaderBoardBased; } }

	public int ParticipantsCount { get { return mParticipantsCount; } }

	public RYTournamentRankReward[] Rewards { get { return mRewards; } }

	#endregion

	public bool IsRunningAt(long inEpochSeconds)
	{
		return inEpochSeconds >= mStartTimeStamp && inEpochSeconds < mStartTimeStamp + (long)mDuration * RYConstants.kSecondsInMinute;
	}
}

/// <summary>
/// The rewards of the ranks from MinRank to MaxRank of a tournament.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class RYTournamentRankReward
{
	[JsonProperty("min_rank")]
	private int mMinRank;
	[JsonProperty("max_rank")]
	private int mMaxRank;
	[JsonProperty("rewards")]
	private TournamentReward[] mRewards;

	public int MinRank { get { return mMinRank; } }

	public int MaxRank { get { return mMaxRank; } }

	public TournamentReward[] Rewards { get { return mRewards; } }

	public bool Contains(int inRank)
	{
		return inRank >= mMinRank && inRank <= mMaxRank;
	}
}
