/*
 * Reads the special event config from RYConfigManager on each access, so the values follow
 * whichever config is loaded at that moment. SpecialEventParam values map to config keys, "stages"
 * holds a list of dictionaries each with a "levels" list, and "chef_details" holds the chef
 * entries matched by "chef_type". The stage counts and the stage key use RYSpecialEventManager's
 * SELECTED_STAGE_INDEX. Missing keys, values of the wrong container type and out-of-range stage
 * indexes give null, empty lists or defaults instead of exceptions.
 */
using System;
using System.Collections.Generic;
using Remy;

/// <summary>
/// The special event (Resources/Configs/special_event: id, name, type, hearts, fail rule, its chefs and its stages of levels).
/// </summary>
public class RYSpecialEventDetailManager
{
	private const string kSpecialEventConfig = "special_event";
	private static RYSpecialEventDetailManager mGlobalRef;

	private RYSpecialEventDetailManager()
	{
	}

	public static RYSpecialEventDetailManager SharedInstance()
	{
		if (mGlobalRef == null)
		{
			mGlobalRef = new RYSpecialEventDetailManager();
		}
		return mGlobalRef;
	}

	private static Dictionary<string, object> Config
	{
		get { return RYConfigManager.SharedInstance().GetConfigFile(kSpecialEventConfig); }
	}

	private static string GetKeyFromParam(SpecialEventParam inParam)
	{
		switch (inParam)
		{
			case SpecialEventParam.eEventID: return "event_id";
			case SpecialEventParam.eEventName: return "event_name";
			case SpecialEventParam.eEventtype: return "event_type";
			case SpecialEventParam.eHeartType: return "heart_type";
			case SpecialEventParam.eResetLevelOnFail: return "reset_level_on_fail";
			case SpecialEventParam.eChefDetails: return "chef_details";
			case SpecialEventParam.eLevelMapChefDetails: return "level_map_chef_details";
		}
		// A param with no mapped key gives null, which GetDataFromParam passes on as a null value.
		return null;
	}

	public object GetDataFromParam(SpecialEventParam inParam)
	{
		string key = GetKeyFromParam(inParam);
		return key != null && Config.ContainsKey(key) ? Config[key] : null;
	}

	private static List<object> Stages
	{
		// A "stages" value that is not a list reads as an empty list, so the stage count is then
		// 0.
		get { return Config.ContainsKey("stages") ? Config["stages"] as List<object> ?? new List<object>() : new List<object>(); }
	}

	public int GetSpecialEventStageCount()
	{
		return Stages.Count;
	}

	/// <summary>
	/// The levels of a stage (0-based).
	/// </summary>
	public List<object> GetLevelDataStage(int inStageIndex)
	{
		List<object> stages = Stages;
		Dictionary<string, object> stage = inStageIndex >= 0 && inStageIndex < stages.Count ? stages[inStageIndex] as Dictionary<string, object> : null;
		List<object> levels = stage != null && stage.ContainsKey("levels") ? stage["levels"] as List<object> : null;
		return levels ?? new List<object>();
	}

	public int GetTotalLevelCountInStage(int inStageIndex)
	{
		return GetLevelDataStage(inStageIndex).Count;
	}

	/// <summary>
	/// The levels of every stage up to and including the selected one.
	/// </summary>
	public int GetTotalLevelCountTillCurrentStage()
	{
		int retVal = 0;
		int selectedStage = RYSpecialEventManager.SharedInstance().SELECTED_STAGE_INDEX;
		// With stage index 1 and stages of 10 and 12 levels the total is 10 + 12 = 22; an index
		// past the last stage stops at the stage count.
		for (int i = 0; i <= selectedStage && i < GetSpecialEventStageCount(); i++)
		{
			retVal += GetTotalLevelCountInStage(i);
		}
		return retVal;
	}

	/// <summary>
	/// The progress key under which the selected stage's reward is recorded once claimed.
	/// </summary>
	public string GetKeyForCurrentStage()
	{
		object eventId = GetDataFromParam(SpecialEventParam.eEventID);
		// The stage number is 1-based, so index 0 gives "special_event_{id}_stage_1"; a missing
		// event id leaves that part of the key empty.
		return string.Format("special_event_{0}_stage_{1}", eventId, RYSpecialEventManager.SharedInstance().SELECTED_STAGE_INDEX + 1);
	}

	private static Dictionary<string, object> GetEventChef(ChefType inChef)
	{
		List<object> chefs = SharedInstance().GetDataFromParam(SpecialEventParam.eChefDetails) as List<object>;
		if (chefs != null)
		{
			foreach (object item in chefs)
			{
				Dictionary<string, object> chef = item as Dictionary<string, object>;
				// chef_type is compared as an integer against the enum value, and the first
				// matching entry wins.
				if (chef != null && chef.ContainsKey("chef_type") && Convert.ToInt32(chef["chef_type"]) == (int)inChef)
				{
					return chef;
				}
			}
		}
		return null;
	}

	public bool IsSpecialEventChef(ChefType inChef)
	{
		return GetEventChef(inChef) != null;
	}

	public int GetChefLevel(ChefType inChef)
	{
		Dictionary<string, object> chef = GetEventChef(inChef);
		// Level 1 when the chef is not in the event or its entry has no chef_level.
		return chef != null && chef.ContainsKey("chef_level") ? Convert.ToInt32(chef["chef_level"]) : 1;
	}
}
