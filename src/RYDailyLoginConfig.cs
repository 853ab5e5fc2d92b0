/*
 * Lazily created singleton over the "daily_login" config. Every getter fetches the file again
 * through RYConfigManager; nothing is cached here. Day values come from the "days" list indexed
 * from 0. A missing key, an out-of-range day or an entry of the wrong shape falls back to a fixed
 * default instead of throwing.
 */
using System;
using System.Collections.Generic;
using Remy;

/// <summary>
/// The daily login calendar (Resources/Configs/daily_login: the level and install age it starts at, and per day its box, rewards
/// and how a broken streak is regained).
/// </summary>
public class RYDailyLoginConfig
{
	private const string kDailyLoginConfig = "daily_login";
	private static RYDailyLoginConfig mGlobalRef;

	private RYDailyLoginConfig()
	{
	}

	public static RYDailyLoginConfig SharedInstance()
	{
		if (mGlobalRef == null)
		{
			mGlobalRef = new RYDailyLoginConfig();
		}
		return mGlobalRef;
	}

	private static Dictionary<string, object> Config
	{
		get { return RYConfigManager.SharedInstance().GetConfigFile(kDailyLoginConfig); }
	}

	private static List<object> Days
	{
		// A missing or non-list "days" value gives an empty list, so GetMaxNumberOfDays returns 0
		// and every day getter returns its default.
		get { return Config.ContainsKey("days") ? Config["days"] as List<object> ?? new List<object>() : new List<object>(); }
	}

	private static object GetDayValue(int inDay, string inKey)
	{
		List<object> days = Days;
		// Returns null for a negative or too-large day, or an entry that is not a dictionary. The
		// callers turn that null into their defaults.
		Dictionary<string, object> day = inDay >= 0 && inDay < days.Count ? days[inDay] as Dictionary<string, object> : null;
		return day != null && day.ContainsKey(inKey) ? day[inKey] : null;
	}

	public int GetMaxNumberOfDays()
	{
		return Days.Count;
	}

	public int GetLevelNumber()
	{
		// Defaults to level 1. The install age below defaults to 0 days.
		return Config.ContainsKey("level") ? Convert.ToInt32(Config["level"]) : 1;
	}

	public int GetNumberOfDaysAfterInstall()
	{
		return Config.ContainsKey("days_after_install") ? Convert.ToInt32(Config["days_after_install"]) : 0;
	}

	public DailyLoginRewardCategory GetRewardBoxTypeForDay(int inDay)
	{
		object value = GetDayValue(inDay, "category");
		// The stored integer is cast straight to the enum. A day without "category" counts as
		// eDailyBonus.
		return value != null ? (DailyLoginRewardCategory)Convert.ToInt32(value) : DailyLoginRewardCategory.eDailyBonus;
	}

	public int GetBonusRewardCountForDay(int inDay, DailyLoginRewardType inType)
	{
		Dictionary<string, object> rewards = GetDayValue(inDay, "rewards") as Dictionary<string, object>;
		// Reward keys are the enum names, e.g. eGold is looked up as "eGold". A missing reward
		// counts as 0.
		return rewards != null && rewards.ContainsKey(inType.ToString()) ? Convert.ToInt32(rewards[inType.ToString()]) : 0;
	}

	public DailyLoginStreakRegainType GetStreakRegainTypeForDay(int inDay)
	{
		object value = GetDayValue(inDay, "regain_type");
		// A day without "regain_type" counts as eWatchAd.
		return value != null ? (DailyLoginStreakRegainType)Convert.ToInt32(value) : DailyLoginStreakRegainType.eWatchAd;
	}

	public string GetStreakRegainIapIdForDay(int inDay)
	{
		object value = GetDayValue(inDay, "regain_iap_id");
		// A missing id gives an empty string, and a missing price below gives 0.
		return value != null ? value.ToString() : string.Empty;
	}

	public float GetStreakRegainIapLocalPriceForDay(int inDay)
	{
		object value = GetDayValue(inDay, "regain_iap_price");
		return value != null ? Convert.ToSingle(value) : 0f;
	}
}
