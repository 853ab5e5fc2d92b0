using System;
using System.Collections.Generic;
using Remy;

/// <summary>
/// The personal campaigns the server hands to this player (config "ralvevio_config": "custom_max_attempts", "unlimited_lives",
/// "free_credit" sections, each with its campaign id); used-up campaigns are removed and the config saved.
/// </summary>
public class RYRalveVioConfigManager
{
	private const string kRalveVioConfig = "ralvevio_config";
	private const string kCustomMaxAttempts = "custom_max_attempts";
	private const string kUnlimitedLives = "unlimited_lives";
	private const string kFreeCredit = "free_credit";
	private const string kCampaignId = "campaign_id";
	private static RYRalveVioConfigManager mGlobalRef;

	private RYRalveVioConfigManager()
	{
	}

	public static RYRalveVioConfigManager SharedInstance()
	{
		if (mGlobalRef == null)
		{
			mGlobalRef = new RYRalveVioConfigManager();
		}
		return mGlobalRef;
	}

	private static Dictionary<string, object> Config
	{
		get { return RYConfigManager.SharedInstance().GetConfigFile(kRalveVioConfig); }
	}

	private static Dictionary<string, object> GetSection(string inKey)
	{
		return Config.ContainsKey(inKey) ? Config[inKey] as Dictionary<string, object> : null;
	}

	private static string GetSectionKey(RalveVioConfigType inType)
	{
		return inType == RalveVioConfigType.eUnlimitedLives ? kUnlimitedLives : null;
	}

	private static void RemoveSection(string inKey)
	{
		if (inKey != null && Config.Remove(inKey))
		{
			RYConfigUpdateManager.SharedInstance().SaveConfig(kRalveVioConfig, Config);
		}
	}

	/// <summary>
	/// The maximum attempts a campaign sets for the next levels, or -1 when none runs.
	/// </summary>
	public int currentCustomMaxAttempts()
	{
		Dictionary<string, object> section = GetSection(kCustomMaxAttempts);
		if (section == null || !section.ContainsKey("attempts") || (section.ContainsKey("levels") && Convert.ToInt32(section["levels"]) <= 0))
		{
			return -1;
		}
		return Convert.ToInt32(section["attempts"]);
	}

	/// <summary>
	/// Counts one level played under the custom attempts; the campaign ends after its levels.
	/// </summary>
	public void updateCustomMaxAttempts()
	{
		Dictionary<string, object> section = GetSection(kCustomMaxAttempts);
		if (section == null)
		{
			return;
		}
		int levels = section.ContainsKey("levels") ? Convert.ToInt32(section["levels"]) - 1 : 0;
		if (levels <= 0)
		{
			RemoveSection(kCustomMaxAttempts);
		}
		else
		{
			section["levels"] = levels;
			RYConfigUpdateManager.SharedInstance().SaveConfig(kRalveVioConfig, Config);
		}
	}

	/// <summary>
	/// The minutes of unlimited lives a campaign offers, or 0.
	/// </summary>
	public int unlimitedLivesDuration()
	{
		Dictionary<string, object> section = GetSection(kUnlimitedLives);
		return section != null && section.ContainsKey("duration") ? Convert.ToInt32(section["duration"]) : 0;
	}

	public int getCampaignId(RalveVioConfigType inType)
	{
		string key = GetSectionKey(inType);
		Dictionary<string, object> section = key != null ? GetSection(key) : null;
		return section != null && section.ContainsKey(kCampaignId) ? Convert.ToInt32(section[kCampaignId]) : -1;
	}

	public void removeDataOfType(RalveVioConfigType inType)
	{
		RemoveSection(GetSectionKey(inType));
	}

	/// <summary>
	/// Hands a free-credit campaign to the level map (as FREE_CREDIT_DATA_RALVEVIO) once, then drops it.
	/// </summary>
	public void AssignRalvevioFreeCredit()
	{
		Dictionary<string, object> section = GetSection(kFreeCredit);
		if (section == null)
		{
			return;
		}
		Dictionary<AppleWatchRewardType, int> rewards = new Dictionary<AppleWatchRewardType, int>();
		Dictionary<string, object> items = section.ContainsKey("reward_items") ? section["reward_items"] as Dictionary<string, object> : null;
		if (items != null)
		{
			foreach (KeyValuePair<string, object> item in items)
			{
				int count = Convert.ToInt32(item.Value);
				if (count > 0)
				{
					rewards[(AppleWatchRewardType)Convert.ToInt32(item.Key)] = count;
				}
			}
		}
		if (rewards.Count > 0)
		{
			int campaignId = section.ContainsKey(kCampaignId) ? Convert.ToInt32(section[kCampaignId]) : -1;
			string title = section.ContainsKey("offer_title") ? section["offer_title"].ToString() : string.Empty;
			string description = section.ContainsKey("offer_desc") ? section["offer_desc"].ToString() : string.Empty;
			RYRemyExtraDataHolderManager.SharedInstance().FREE_CREDIT_DATA_RALVEVIO = new FreeCredit(campaignId, title, description, FreeCreditType.eDeepLinkOffer, rewards);
		}
		RemoveSection(kFreeCredit);
	}
}
