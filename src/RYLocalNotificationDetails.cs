/*
 * Reads the local notification config through RYConfigManager on every call and turns its entries
 * into LocalNotificationDataGeneric records. The rewarded and journal sections are dictionaries of
 * notification lists keyed by day. The achievement section is a plain list, and generic holds
 * single values. Each public getter reaches its section through GetSection, and the list getters
 * share ReadNotifications. The class keeps no copy of the config, only its lazily created shared
 * instance.
 */
using System;
using System.Collections.Generic;
using Remy;

/// <summary>
/// The local notifications the game schedules (Resources/Configs/local_notifications: "generic" values, "rewarded" and "journal"
/// notifications by day, "achievement" notifications).
/// </summary>
public class RYLocalNotificationDetails
{
	private const string kNotificationConfig = "local_notifications";
	private static RYLocalNotificationDetails mGlobalRef;

	private RYLocalNotificationDetails()
	{
	}

	public static RYLocalNotificationDetails SharedInstance()
	{
		if (mGlobalRef == null)
		{
			mGlobalRef = new RYLocalNotificationDetails();
		}
		return mGlobalRef;
	}

	private static object GetSection(string inKey)
	{
		Dictionary<string, object> config = RYConfigManager.SharedInstance().GetConfigFile(kNotificationConfig);
		return config.ContainsKey(inKey) ? config[inKey] : null;
	}

	/// <summary>
	/// Returns null for a null list but an empty list when no entry is a dictionary. A missing
	/// field falls back to 0, empty text or the default task type, so a partial entry still becomes
	/// a notification.
	/// </summary>
	private static List<LocalNotificationDataGeneric> ReadNotifications(List<object> inList)
	{
		if (inList == null)
		{
			return null;
		}
		List<LocalNotificationDataGeneric> retVal = new List<LocalNotificationDataGeneric>();
		foreach (object item in inList)
		{
			Dictionary<string, object> details = item as Dictionary<string, object>;
			if (details == null)
			{
				continue;
			}
			LocalNotificationDataGeneric data = new LocalNotificationDataGeneric();
			data.m_notifId = details.ContainsKey("id") ? Convert.ToInt32(details["id"]) : 0;
			data.m_title = details.ContainsKey("title") ? details["title"].ToString() : string.Empty;
			data.m_desc = details.ContainsKey("desc") ? details["desc"].ToString() : string.Empty;
			data.m_scheduleDelay = details.ContainsKey("delay_minutes") ? Convert.ToSingle(details["delay_minutes"]) : 0f;
			data.m_taskType = details.ContainsKey("task_type") ? (JournalTaskType)Convert.ToInt32(details["task_type"]) : default(JournalTaskType);
			retVal.Add(data);
		}
		return retVal;
	}

	/// <summary>
	/// Day keys are the decimal text of inDay, so day 3 reads "3". The result is null when the
	/// section or the day is absent, or when the day's value is not a list.
	/// </summary>
	private static List<LocalNotificationDataGeneric> GetForDay(string inSection, int inDay)
	{
		Dictionary<string, object> byDay = GetSection(inSection) as Dictionary<string, object>;
		return byDay != null && byDay.ContainsKey(inDay.ToString()) ? ReadNotifications(byDay[inDay.ToString()] as List<object>) : null;
	}

	public List<LocalNotificationDataGeneric> GetDataRewardedDataFor(int inDay)
	{
		return GetForDay("rewarded", inDay);
	}

	public List<LocalNotificationDataGeneric> GetDataJournalDataFor(int inDay)
	{
		return GetForDay("journal", inDay);
	}

	public List<LocalNotificationDataGeneric> GetDataAchievementData()
	{
		return ReadNotifications(GetSection("achievement") as List<object>);
	}

	/// <summary>
	/// Returns 0 both when the key is absent and when it is set to 0, so callers cannot tell the
	/// two apart.
	/// </summary>
	public int GetIntDataFromGenericNotificationForKey(string inKey)
	{
		Dictionary<string, object> generic = GetSection("generic") as Dictionary<string, object>;
		return generic != null && generic.ContainsKey(inKey) ? Convert.ToInt32(generic[inKey]) : 0;
	}
}
