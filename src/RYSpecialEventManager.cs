using System;
using System.Collections.Generic;
using UnityEngine;
using Remy;

/// <summary>
/// The special event (config "special_event", switched on by the game config's special_event settings): whether it
/// is offered to the player, its stages, the player's own countdown (getSpecialEventTimerDurations() minutes from
/// the moment the player starts it, told to the screens every second), and the state of its screen.
/// Ending the event marks it over for its id and clears its saved progress (special_event_* files).
/// </summary>
public class RYSpecialEventManager : MonoBehaviour
{
	#region FIELDS

	private const string kSpecialEventConfig = "special_event";
	private const string kTimerStartedKey = "SpecialEventTimer";
	private const string kSelectedStageKey = "specialEventSelectedStage";

	private static RYSpecialEventManager mGlobalRef;

	private bool mIsSpecialEventScreen = false;
	private float mTimerElapsed = 0f;
	private bool mTimerCompleteSent = false;

	#endregion

	#region INSTANCE

	public static RYSpecialEventManager SharedInstance()
	{
		if (mGlobalRef == null)
		{
			GameObject manager = new GameObject("RYSpecialEventManager");
			DontDestroyOnLoad(manager);
			mGlobalRef = manager.AddComponent<RYSpecialEventManager>();
		}
		return mGlobalRef;
	}

	#endregion

	#region PROPERTIES

	/// <summary>
	/// The player is in the special event (its screen and its levels): progress, chefs and lives are the event's.
	/// </summary>
	public bool IS_SPECIAL_EVENT_SCREEN
	{
		get { return mIsSpecialEventScreen; }
		set { mIsSpecialEventScreen = value; }
	}

	public int SELECTED_STAGE_INDEX
	{
		get { return PlayerPrefs.GetInt(kSelectedStageKey, 0); }
		set { PlayerPrefs.SetInt(kSelectedStageKey, Math.Max(0, value)); }
	}

	/// <summary>
	/// The event's stages (each a dictionary holding its "levels").
	/// </summary>
	public List<object> STAGE_DETAILS
	{
		get
		{
			Dictionary<string, object> config = Config;
			return config.ContainsKey("stages") ? config["stages"] as List<object> ?? new List<object>() : new List<object>();
		}
	}

	/// <summary>
	/// Most levels a stage's map shows: the config's "max_level_count_per_stage", else 20 for a 2D event and 7 for a 3D one.
	/// </summary>
	public int MAX_LEVEL_COUNT_PER_STAGE
	{
		get
		{
			Dictionary<string, object> config = Config;
			if (config.ContainsKey("max_level_count_per_stage"))
			{
				return Convert.ToInt32(config["max_level_count_per_stage"]);
			}
			return GetEventType() == SpecialEventType.e2D_Event ? 20 : 7;
		}
	}

	public int ACTIVE_APPLIANCE_COUNT { get; set; }

	public int UNLOCKED_APPLIANCE_COUNT { get; set; }

	public bool CAN_AUTO_OPEN { get; set; }

	public bool ANIMATE_LAST_UNLOCKED_APPIANCE { get; set; }

	public bool SHOULD_SHOW_SPAN_ANIMATION { get; set; }

	public bool IS_ASSET_BUNDLE_DOWNLOADING { get; set; }

	public bool IS_LEVELMAP_LOAD_COMPLTED { get; set; }

	/// <summary>
	/// The player's countdown is going.
	/// </summary>
	public bool IS_SPECIAL_EVENT_TIMER_RUNNING
	{
		get { return IsTimerStarted() && GetRemainingTime().TotalSeconds > 0; }
	}

	#endregion

	#region LIFECYCLE

	private void Update()
	{
		if (!IsTimerStarted() || mTimerCompleteSent)
		{
			return;
		}
		mTimerElapsed += Time.deltaTime;
		if (mTimerElapsed < 1f)
		{
			return;
		}
		mTimerElapsed = 0f;
		TimeSpan remaining = GetRemainingTime();
		if (remaining.TotalSeconds > 0)
		{
			GameEventManager.Instance.OnSpecialEventTimerText(RYUtilities.timeDisplay(remaining));
			GameEventManager.Instance.OnSpecialEventTimerTextWithDHM(RYUtilities.timeDisplayWithDHMS(remaining, true) + " " + RYLocalizationManager.SharedInstance().getLocalizedString("left"));
		}
		else
		{
			mTimerCompleteSent = true;
			GameEventManager.Instance.OnEventCompletedForSpecialEventTimer();
		}
	}

	#endregion

	#region PUBLIC METHODS

	/// <summary>
	/// The event is offered now: switched on, configured, reached by the player's level and not over for them.
	/// </summary>
	public bool IsSpecialEventActive()
	{
		return IsEventAvailable() && GetPlayerLevel() >= RYConfigManager.SharedInstance().getSpecialEventButtonOnLevel();
	}

	/// <summary>
	/// The player's countdown has run out, or the event was ended for them.
	/// </summary>
	public bool EventOver()
	{
		string eventId = GetEventId();
		if (eventId != null && RYUserConfigManager.SharedInstance().IsSpecialEventOverForID(eventId))
		{
			return true;
		}
		return IsTimerStarted() && GetRemainingTime().TotalSeconds <= 0;
	}

	/// <summary>
	/// The player never started the event and it can no longer be started.
	/// </summary>
	public bool IsEventNotStartedAndExipred()
	{
		return !IsTimerStarted() && !IsSpecialEventActive();
	}

	/// <summary>
	/// Starts the player's countdown (once per event).
	/// </summary>
	public void StartTimer()
	{
		if (IsTimerStarted() || GetEventId() == null)
		{
			return;
		}
		DateTime end = DateTime.Now.AddMinutes(RYConfigManager.SharedInstance().getSpecialEventTimerDurations());
		RYUserConfigManager.SharedInstance().SetTargetTimeForSpecialEvent(end.Ticks);
		PlayerPrefs.SetInt(kTimerStartedKey, 1);
		mTimerElapsed = 1f;
		mTimerCompleteSent = false;
	}

	/// <summary>
	/// Ends the event for the player: marked over for its id, its countdown, stage and saved progress cleared.
	/// </summary>
	public void DeleteSpecialEvent()
	{
		string eventId = GetEventId();
		if (eventId != null)
		{
			RYUserConfigManager.SharedInstance().SpecialEventOverForID(eventId, true);
		}
		PlayerPrefs.SetInt(kTimerStartedKey, 0);
		PlayerPrefs.SetInt("specialEventInfoShownOnce", 0);
		PlayerPrefs.SetInt("specialEventSelectedLevel", 0);
		PlayerPrefs.SetInt("SpecialEvent_EnergyReducedOnPause", 0);
		SELECTED_STAGE_INDEX = 0;
		RYUserConfigManager.SharedInstance().SetTargetTimeForSpecialEvent(0);

		bool wasInEvent = mIsSpecialEventScreen;
		mIsSpecialEventScreen = true;
		RYUserConfigManager.SharedInstance().LevelProgress.Clear();
		mIsSpecialEventScreen = wasInEvent;
		RYUtilities.Delete("special_event_level_progress");
		RYUserConfigManager.SharedInstance().SaveUpdatedUserData();

		mTimerCompleteSent = false;
		CAN_AUTO_OPEN = false;
		ANIMATE_LAST_UNLOCKED_APPIANCE = false;
	}

	/// <summary>
	/// A coming (3D) event the player cannot enter yet.
	/// </summary>
	public bool ShowSpecialEventIndicator()
	{
		return IsEventAvailable() && GetEventType() != SpecialEventType.e2D_Event && GetPlayerLevel() < RYConfigManager.SharedInstance().getSpecialEventButtonOnLevel();
	}

	/// <summary>
	/// A coming 2D (Halloween) event the player cannot enter yet.
	/// </summary>
	public bool CanShowHalloweenIndicator()
	{
		return IsEventAvailable() && GetEventType() == SpecialEventType.e2D_Event && GetPlayerLevel() < RYConfigManager.SharedInstance().getSpecialEventButtonOnLevel();
	}

	#endregion

	#region PRIVATE METHODS

	private static Dictionary<string, object> Config
	{
		get { return RYConfigManager.SharedInstance().GetConfigFile(kSpecialEventConfig); }
	}

	private static string GetEventId()
	{
		object id = RYSpecialEventDetailManager.SharedInstance().GetDataFromParam(SpecialEventParam.eEventID);
		return id != null ? id.ToString() : null;
	}

	private static SpecialEventType GetEventType()
	{
		object type = RYSpecialEventDetailManager.SharedInstance().GetDataFromParam(SpecialEventParam.eEventtype);
		return type != null ? (SpecialEventType)Convert.ToInt32(type) : SpecialEventType.e3D_Event;
	}

	private static int GetPlayerLevel()
	{
		bool inEvent = SharedInstance().mIsSpecialEventScreen;
		SharedInstance().mIsSpecialEventScreen = false;
		int level = RYUserConfigManager.SharedInstance().LevelProgress.Count + 1;
		SharedInstance().mIsSpecialEventScreen = inEvent;
		return level;
	}

	/// <summary>
	/// Switched on, configured with stages, inside its "start_time"/"end_time" (Unix seconds) when given, and not over for the player.
	/// </summary>
	private bool IsEventAvailable()
	{
		string eventId = GetEventId();
		if (!RYConfigManager.SharedInstance().checkSpecialFeatureRequired() || eventId == null || STAGE_DETAILS.Count == 0)
		{
			return false;
		}
		Dictionary<string, object> config = Config;
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		if ((config.ContainsKey("start_time") && now < Convert.ToInt64(config["start_time"])) || (config.ContainsKey("end_time") && now >= Convert.ToInt64(config["end_time"])))
		{
			return false;
		}
		return !RYUserConfigManager.SharedInstance().IsSpecialEventOverForID(eventId);
	}

	private static bool IsTimerStarted()
	{
		return PlayerPrefs.GetInt(kTimerStartedKey, 0) == 1;
	}

	private static TimeSpan GetRemainingTime()
	{
		long target = RYUserConfigManager.SharedInstance().GetTargetTimeForSpecialEvent();
		return target > 0 ? new DateTime(target) - DateTime.Now : TimeSpan.Zero;
	}

	#endregion
}
