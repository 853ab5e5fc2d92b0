using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// The badge chest of the game config: from which level it runs, how many badges fill it and what it gives by level reached.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class RYBadgeChestConfig
{
	[JsonObject(MemberSerialization.OptIn)]
	private class LevelRewards
	{
		[JsonProperty("from_level")]
		public int mFromLevel;
		[JsonProperty("rewards")]
		public BadgeChestReward[] mRewards;
	}

	[JsonProperty("enabled")]
	private bool mIsEnabled;
	[JsonProperty("level")]
	private int mLevel = 1;
	[JsonProperty("target")]
	private int mTarget = 1;
	[JsonProperty("rewards_by_level")]
	private List<LevelRewards> mRewardsByLevel = new List<LevelRewards>();

	public bool IsBadgeChestEnabled { get { return mIsEnabled; } }

	public int Level { get { return mLevel; } }

	public int Target { get { return mTarget; } }

	/// <summary>
	/// The rewards of the highest band whose starting level the player has reached, or null.
	/// </summary>
	public BadgeChestReward[] GetRewardForLevel(int inLevel)
	{
		LevelRewards best = null;
		foreach (LevelRewards band in mRewardsByLevel)
		{
			if (inLevel >= band.mFromLevel && (best == null || band.mFromLevel > best.mFromLevel))
			{
				best = band;
			}
		}
		return best != null ? best.mRewards : null;
	}
}
