using System;
using System.Collections.Generic;

public class RYJournalConfigManager : IDisposable
{
	private static RYJournalConfigManager m_Instance = null;
	
	private const string kDay = "day_";
	
	private Dictionary<string, object> m_JournalDayInfo;
	
	/// <summary>
	/// -1 means no day is cached. It is also set when a day is missing, so such a day is looked up
	/// again on every call.
	/// </summary>
	private int m_Day = -1;
	
	public RYJournalConfigManager ()
	{
	
	}
	
	public static RYJournalConfigManager SharedInstance ()
	{
		if (m_Instance == null) {
			m_Instance = new RYJournalConfigManager ();
		}
		
		return m_Instance;
	}
	
	public bool IsDayPresent (int inDay)
	{
		bool retVal = false;
		
		string key = kDay + inDay.ToString ();
		
		
		if (RYConfigManager.SharedInstance ().ChefJournal != null && RYConfigManager.SharedInstance ().ChefJournal.ContainsKey (key)) {
			retVal = true;
		}
		
		return retVal;
	}
	
	/// <summary>
	/// Caches the config node for inDay, e.g. day 3 reads key "day_3".
	/// </summary>
	public void UpdateInfo (int inDay)
	{
		string key = kDay + inDay.ToString ();
		
		if (IsDayPresent (inDay)) {
			m_JournalDayInfo = RYConfigManager.SharedInstance ().ChefJournal [key] as Dictionary<string, object>;
			
			m_Day = inDay;
		} else {
			m_JournalDayInfo = null;
			m_Day = -1;
		}
	}
	
	
	public int GetStartLevelNumber (int inDay)
	{
		// The cached entry is only re-read when another day is asked for.
		if (m_Day != inDay) {
			UpdateInfo (inDay);
		}

		int ret = 0;
		
		//Checking start_level node.
		string startLvlNodeKey = "start_level";
		
		// A missing day or start_level node yields 0.
		if (m_JournalDayInfo != null && m_JournalDayInfo.ContainsKey (startLvlNodeKey)) {
			ret = Convert.ToInt32 (m_JournalDayInfo [startLvlNodeKey]);
		}
		
		return ret;
	}
	
	public int GetEndLevelNumber (int inDay)
	{
		if (m_Day != inDay) {
			UpdateInfo (inDay);
		}

		int ret = 0;
		
		//Checking end_level node.
		string endLvlNodeKey = "end_level";
		
		if (m_JournalDayInfo != null && m_JournalDayInfo.ContainsKey (endLvlNodeKey)) {
			ret = Convert.ToInt32 (m_JournalDayInfo [endLvlNodeKey]);
		}
		
		return ret;
	}
	
	
	public List<TaskDetail> GetTaskDetails (int inDay)
	{	
		if (m_Day != inDay) {
			UpdateInfo (inDay);
		}

		List<TaskDetail> retVal = new List<TaskDetail> ();
		
		string taskNodeKey = "tasks";
		if (m_JournalDayInfo != null && m_JournalDayInfo.ContainsKey (taskNodeKey)) {
			List<object> taskInfoList = null;
			taskInfoList = m_JournalDayInfo [taskNodeKey] as List<object>;
			
			// Only Is_new_journal_task is optional and defaults to false. Every other key read
			// below must be present for its task type, or the indexer throws.
			for (int ii = 0; ii < taskInfoList.Count; ii++) {
				Dictionary<string, object> taskInfo = taskInfoList [ii] as Dictionary<string, object>;
				Remy.JournalTaskType taskId = (Remy.JournalTaskType)(Convert.ToInt32 (taskInfo ["id"]));
				
				// The task type decides which extra fields are read and which TaskDetail
				// constructor gets them.
				switch (taskId) {
				case Remy.JournalTaskType.eDiscoverChefs:
					retVal.Add (new TaskDetail (taskInfo.ContainsKey ("Is_new_journal_task") ? Convert.ToBoolean (taskInfo ["Is_new_journal_task"]) : false, taskId, taskInfo ["description"] as string, Convert.ToInt32 (taskInfo ["count"]), Convert.ToInt32 (taskInfo ["chef_id"])));
					break;
				case Remy.JournalTaskType.eUpgradeChefs:
					retVal.Add (new TaskDetail (taskInfo.ContainsKey ("Is_new_journal_task") ? Convert.ToBoolean (taskInfo ["Is_new_journal_task"]) : false, taskId, taskInfo ["description"] as string, Convert.ToInt32 (taskInfo ["count"]), Convert.ToInt32 (taskInfo ["chef_id"]), Convert.ToInt32 (taskInfo ["evolve_level"]), Convert.ToInt32 (taskInfo ["upgrade_level"])));
					break;
				case Remy.JournalTaskType.eRatIntroduction:
				case Remy.JournalTaskType.eMonsterIntroduction:
				case Remy.JournalTaskType.eTomatoPlantIntro:
				case Remy.JournalTaskType.eMagicIngredientsIntro:
				case Remy.JournalTaskType.ePotalsIntro:
				case Remy.JournalTaskType.eBreadToasterIntro:
				case Remy.JournalTaskType.ePopcornMachineIntro:
				case Remy.JournalTaskType.eTravelNewPlace:
					retVal.Add (new TaskDetail (taskInfo.ContainsKey ("Is_new_journal_task") ? Convert.ToBoolean (taskInfo ["Is_new_journal_task"]) : false, taskId, taskInfo ["description"] as string, Convert.ToInt32 (taskInfo ["count"]), Convert.ToInt32 (taskInfo ["level_number"])));
					break;
				case Remy.JournalTaskType.eCookNewRecipe:
					retVal.Add (new TaskDetail (taskInfo.ContainsKey ("Is_new_journal_task") ? Convert.ToBoolean (taskInfo ["Is_new_journal_task"]) : false, taskId, taskInfo ["description"] as string, Convert.ToInt32 (taskInfo ["count"]), taskInfo ["recipe_id"] as string));
					break;
				default:
					retVal.Add (new TaskDetail (taskInfo.ContainsKey ("Is_new_journal_task") ? Convert.ToBoolean (taskInfo ["Is_new_journal_task"]) : false, taskId, taskInfo ["description"] as string, Convert.ToInt32 (taskInfo ["count"])));
					break;
				}
			}
		}
		return retVal;
	}
	
	public int GetNumberOfTasks (int inDay)
	{
		if (m_Day != inDay) {
			UpdateInfo (inDay);
		}

		int retVal = 0;
		
		string taskNodeKey = "tasks";
		if (m_JournalDayInfo != null && m_JournalDayInfo.ContainsKey (taskNodeKey)) {
			List<object> taskInfoList = null;
			taskInfoList = m_JournalDayInfo [taskNodeKey] as List<object>;
			
			retVal = taskInfoList.Count;
		}
		
		return retVal;
	}
	
	/// <summary>
	/// Returns the first day whose start_level..end_level range holds userLevel, both ends
	/// included, or 0 if none does. Only keys day_1 to day_N are tried, N being the entry count, so
	/// days numbered past that count are never found.
	/// </summary>
	public int GetJournalDayForLevel (int userLevel)
	{
		int retVal = 0;
		
		string journalDayKeyFormat = "day_{0}";
		string journalDayKey = null;
		
		if (RYConfigManager.SharedInstance ().ChefJournal != null) {
			int count = RYConfigManager.SharedInstance ().ChefJournal.Count;
			
			for (int ii = 0; ii < count; ii++) {
				journalDayKey = string.Format (journalDayKeyFormat, ii + 1);
				
				if (RYConfigManager.SharedInstance ().ChefJournal.ContainsKey (journalDayKey)) {
					Dictionary<string, object> dayInfo = RYConfigManager.SharedInstance ().ChefJournal [journalDayKey] as Dictionary<string, object>;
					
					// Both level keys are indexed directly here, so a day lacking either throws
					// KeyNotFoundException instead of being skipped.
					if (dayInfo != null && userLevel >= Convert.ToInt32 (dayInfo ["start_level"]) && userLevel <= Convert.ToInt32 (dayInfo ["end_level"])) {
						retVal = ii + 1;
						break;
					}
				}
			}
		}
		
		return retVal;
	}
	
	public void Dispose ()
	{
	}
}
