using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using Remy;

/// <summary>
/// Reads the game's config files (shipped in Resources, or a newer version the game server handed out and the game saved)
/// and fetches newer versions from the server.
/// </summary>
public class RYConfigUpdateManager
{
	#region Constants
	private const string kSavedConfigPrefix = "config_";
	private const string kVersionKey = "config_version";
	private const string kFingerprintKey = "fingerprint";
	private const string kAppleWatchRewardsConfig = "apple_watch_rewards";
	private const float kUpdateTimeoutSeconds = 60f;
	private static readonly string[] kAppleWatchRewardKeys = { "appleWatch_Picker", "appleWatch_Swaper", "appleWatch_ColorBomb", "appleWatch_Heart", "appleWatch_UnlimitedHeart", "appleWatch_Golds", "appleWatch_Stars" };
	#endregion

	#region Fields
	private static RYConfigUpdateManager mGlobalRef;
	private Dictionary<string, Dictionary<string, object>> mPendingConfigs = new Dictionary<string, Dictionary<string, object>>();
	private bool mIsUpdating;
	private float mUpdateStartTime;
	#endregion

	#region Instance
	private RYConfigUpdateManager()
	{
	}

	public static RYConfigUpdateManager SharedInstance()
	{
		if (mGlobalRef == null)
		{
			mGlobalRef = new RYConfigUpdateManager();
		}
		return mGlobalRef;
	}
	#endregion

	#region Reading
	/// <summary>
	/// A config by name ("game_config", "level_3"…): the saved update when it is at least as new as the shipped file, else the shipped file; null when neither exists.
	/// </summary>
	public Dictionary<string, object> LoadConfig(string inName)
	{
		Dictionary<string, object> shipped = null;
		TextAsset asset = Resources.Load<TextAsset>(GetResourcePath(inName));
		if (asset != null)
		{
			shipped = Json.Deserialize(asset.text) as Dictionary<string, object>;
		}
		Dictionary<string, object> saved = Json.Deserialize(RYUtilities.LoadFromFile(kSavedConfigPrefix + inName)) as Dictionary<string, object>;
		if (saved != null && (shipped == null || GetVersion(saved) >= GetVersion(shipped)))
		{
			return saved;
		}
		return shipped;
	}

	private static string GetResourcePath(string inName)
	{
		return inName.StartsWith("level_", StringComparison.Ordinal) ? "Levels/" + inName : "Configs/" + inName;
	}

	private static long GetVersion(Dictionary<string, object> inConfig)
	{
		long retVal = 0;
		if (inConfig != null && inConfig.ContainsKey(kVersionKey))
		{
			try
			{
				retVal = Convert.ToInt64(inConfig[kVersionKey]);
			}
			catch
			{
			}
		}
		return retVal;
	}
	#endregion

	#region Updating
	/// <summary>
	/// Asks the game server which configs have newer versions and fetches them; they are kept until SaveUpdatedConfigToFile.
	/// The callback gets true when updates are waiting; without network or server it gets false and the game runs on what it has.
	/// </summary>
	public void UpdateGameConfigIfRequired(Action<bool> inCallback = null)
	{
		RYConfigManager.SharedInstance();
		bool isUpdateRunning = mIsUpdating && Time.realtimeSinceStartup - mUpdateStartTime < kUpdateTimeoutSeconds;
		if (isUpdateRunning || !RYConfigManager.SharedInstance().checkForOnlineSupport() || Application.internetReachability == NetworkReachability.NotReachable)
		{
			if (inCallback != null)
			{
				inCallback(mPendingConfigs.Count > 0);
			}
			return;
		}
		mIsUpdating = true;
		mUpdateStartTime = Time.realtimeSinceStartup;
		RYServerInterface.SharedInstance().GetConfigFingerPrint((RYServerResponse inFingerprint) =>
		{
			List<object> requiredConfigs = GetOutdatedConfigs(inFingerprint);
			if (requiredConfigs.Count == 0)
			{
				FinishUpdate(inCallback);
				return;
			}
			RYServerInterface.SharedInstance().FetchUpdateConfigs(requiredConfigs, (RYServerResponse inConfigs) =>
			{
				Dictionary<string, object> data = inConfigs != null && inConfigs.m_status == eResponseStatus.Success ? inConfigs.m_data as Dictionary<string, object> : null;
				if (data != null)
				{
					foreach (object name in requiredConfigs)
					{
						Dictionary<string, object> config = data.ContainsKey(name.ToString()) ? data[name.ToString()] as Dictionary<string, object> : null;
						if (config != null)
						{
							mPendingConfigs[name.ToString()] = config;
						}
					}
				}
				FinishUpdate(inCallback);
			});
		});
	}

	private List<object> GetOutdatedConfigs(RYServerResponse inFingerprint)
	{
		List<object> retVal = new List<object>();
		Dictionary<string, object> data = inFingerprint != null && inFingerprint.m_status == eResponseStatus.Success ? inFingerprint.m_data as Dictionary<string, object> : null;
		Dictionary<string, object> versions = data != null && data.ContainsKey(kFingerprintKey) ? data[kFingerprintKey] as Dictionary<string, object> : null;
		if (versions != null)
		{
			foreach (KeyValuePair<string, object> entry in versions)
			{
				try
				{
					long current = mPendingConfigs.ContainsKey(entry.Key) ? GetVersion(mPendingConfigs[entry.Key]) : GetVersion(LoadConfig(entry.Key));
					if (Convert.ToInt64(entry.Value) > current)
					{
						retVal.Add(entry.Key);
					}
				}
				catch
				{
				}
			}
		}
		return retVal;
	}

	private void FinishUpdate(Action<bool> inCallback)
	{
		mIsUpdating = false;
		if (inCallback != null)
		{
			inCallback(mPendingConfigs.Count > 0);
		}
	}

	/// <summary>
	/// Writes the fetched configs under the persistent data path and makes the game read them from now on.
	/// </summary>
	public void SaveUpdatedConfigToFile()
	{
		if (mPendingConfigs.Count == 0)
		{
			return;
		}
		foreach (KeyValuePair<string, Dictionary<string, object>> config in mPendingConfigs)
		{
			SaveConfig(config.Key, config.Value);
		}
		mPendingConfigs.Clear();
		RYConfigManager.SharedInstance().ReloadConfigs();
		RYTutorialDetailsManager.SharedInstance().UpdateTutorialConfig();
		RYApplianceDetailManager.SharedInstance().UpdateApplianceConfig();
	}

	/// <summary>
	/// Saves a config under the persistent data path; from then on LoadConfig reads it (while it is at least as new as the shipped one).
	/// </summary>
	public void SaveConfig(string inName, Dictionary<string, object> inConfig)
	{
		RYUtilities.SaveToFile(kSavedConfigPrefix + inName, RYUtilities.GetUTF8EncodedBytes(Json.Serialize(inConfig)), Application.persistentDataPath, true);
	}

	/// <summary>
	/// Moves rewards handed out for the watch companion (a fetched "apple_watch_rewards" config) into the counters the level map credits.
	/// </summary>
	public void DownloadAppleWatchRewards()
	{
		SaveUpdatedConfigToFile();
		Dictionary<string, object> rewards = Json.Deserialize(RYUtilities.LoadFromFile(kSavedConfigPrefix + kAppleWatchRewardsConfig)) as Dictionary<string, object>;
		if (rewards == null)
		{
			return;
		}
		foreach (string key in kAppleWatchRewardKeys)
		{
			if (rewards.ContainsKey(key))
			{
				PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0) + Convert.ToInt32(rewards[key]));
			}
		}
		RYUtilities.Delete(kSavedConfigPrefix + kAppleWatchRewardsConfig);
	}
	#endregion
}
