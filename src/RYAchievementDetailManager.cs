/*
 * A lazily created singleton that reads the achievement config on every call. It answers two
 * questions by achievement id: whether the config has an entry for it, and the value of one named
 * parameter. No config data is cached here.
 */
using System.Collections.Generic;
using Remy;

/// <summary>
/// The achievements the server config lists (Resources/Configs/achievement_details: achievement id → order on the achievements screen).
/// </summary>
public class RYAchievementDetailManager
{
	private const string kAchievementConfig = "achievement_details";
	private static RYAchievementDetailManager mGlobalRef;

	private RYAchievementDetailManager()
	{
	}

	public static RYAchievementDetailManager SharedInstance()
	{
		if (mGlobalRef == null)
		{
			mGlobalRef = new RYAchievementDetailManager();
		}
		return mGlobalRef;
	}

	private Dictionary<string, object> GetAchievement(int inAchievementId)
	{
		Dictionary<string, object> achievements = RYConfigManager.SharedInstance().GetConfigFile(kAchievementConfig);
		// Config keys are the id as a decimal string, so 12 looks up "12"; an entry that is
		// missing or not a dictionary gives null.
		return achievements.ContainsKey(inAchievementId.ToString()) ? achievements[inAchievementId.ToString()] as Dictionary<string, object> : null;
	}

	public bool IskeyInServer(int inAchievementId)
	{
		return GetAchievement(inAchievementId) != null;
	}

	public object GetServerData(int inAchievementId, AchivementParam inParam)
	{
		Dictionary<string, object> achievement = GetAchievement(inAchievementId);
		// Only the order parameter maps to a config key; any other parameter, a missing entry or a
		// missing "order" key gives null.
		string key = inParam == AchivementParam.eAchivementOrder ? "order" : null;
		return achievement != null && key != null && achievement.ContainsKey(key) ? achievement[key] : null;
	}
}
