using System;
using System.Collections.Generic;

/// <summary>
/// Stars a level pays when it is completed: more the first time than on a replay.
/// The amounts come from the config "level_rewards" (first_completion_stars, replay_stars), else the defaults here.
/// </summary>
public class RYRewardManager
{
    private const string kRewardConfig = "level_rewards";
    private const int kDefaultFirstCompletionStars = 3;
    private const int kDefaultReplayStars = 1;

    private static RYRewardManager mGlobalRef;

    public static RYRewardManager SharedInstance()
    {
        if (mGlobalRef == null)
        {
            mGlobalRef = new RYRewardManager();
        }
        return mGlobalRef;
    }

    int GetConfigValue(string inKey, int inDefault)
    {
        Dictionary<string, object> config = RYConfigManager.SharedInstance().GetConfigFile(kRewardConfig);
        return config.ContainsKey(inKey) ? Convert.ToInt32(config[inKey]) : inDefault;
    }

    /// <summary>
    /// Stars for completing inLevel, where inReplayCount counts this completion (1 is the first time).
    /// </summary>
    public int getStarToCreditOnLevelComplete(int inLevel, int inReplayCount)
    {
        if (inLevel <= 0)
        {
            return 0;
        }
        return inReplayCount <= 1 ? GetConfigValue("first_completion_stars", kDefaultFirstCompletionStars) : GetConfigValue("replay_stars", kDefaultReplayStars);
    }
}
