using Newtonsoft.Json;
using Remy;

/// <summary>
/// One reward of the badge chest: what it gives and how many.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class BadgeChestReward
{
	[JsonProperty("reward_type")]
	private AppleWatchRewardType mRewardType;
	[JsonProperty("count")]
	private int mCount;

	public AppleWatchRewardType RewardType { get { return mRewardType; } }

	public int Count { get { return mCount; } }
}
