/*
 * Keeps the event lives in mCurrentEnergy and the seconds left until the next life in
 * mRemainingSeconds, persisting both together with a save timestamp in PlayerPrefs. Update counts
 * the timer down each frame while the lives are below the maximum, and Load, run at start-up and
 * on resume, credits the lives earned while the app was away from that timestamp. Save runs on
 * pause, quit and destroy, and after each change to the count. The maximum and the refill interval
 * are read from RYConfigManager each time they are needed.
 */
using System;
using Remy;
using UnityEngine;

/// <summary>
/// The special event's own lives (events whose heart type is eSpecialEventHeart): a count up to the maximum
/// that refills one life every getRefillMinutesForEachHeart() minutes, frame by frame in a session and from the
/// saved time across sessions.
/// </summary>
public class RYSpecialEventEnergyController : MonoBehaviour
{
	#region FIELDS

	private const string kEnergyKey = "special_event_energy";
	private const string kTimerKey = "special_event_energy_timer";
	private const string kSaveTimeKey = "special_event_energy_time";

	private static RYSpecialEventEnergyController mGlobalRef;

	private int mCurrentEnergy;
	private float mRemainingSeconds;
	/// <summary>
	/// AddComponent runs Awake, which initialises, and SharedInstance then calls Initialise again;
	/// this flag makes the second call return, so the lives load once.
	/// </summary>
	private bool mIsInitialised = false;

	#endregion

	#region INSTANCE

	public static RYSpecialEventEnergyController SharedInstance()
	{
		if (mGlobalRef == null)
		{
			GameObject controller = new GameObject("RYSpecialEventEnergyController");
			DontDestroyOnLoad(controller);
			mGlobalRef = controller.AddComponent<RYSpecialEventEnergyController>();
			mGlobalRef.Initialise();
		}
		return mGlobalRef;
	}

	#endregion

	#region PROPERTIES

	/// <summary>
	/// Seconds already gone towards the next life.
	/// </summary>
	public float GET_PROGRESSIVE_TIME
	{
		get { return IsFull() ? 0f : Mathf.Max(0f, SecondsPerEnergy() - mRemainingSeconds); }
	}

	#endregion

	#region LIFECYCLE

	private void Awake()
	{
		// Only one instance lives; any other copy destroys its GameObject.
		if (mGlobalRef != null && mGlobalRef != this)
		{
			Destroy(gameObject);
			return;
		}
		mGlobalRef = this;
		Initialise();
	}

	/// <summary>
	/// Loads the lives (with those refilled while away), then takes the life of an event level left by quitting the game.
	/// </summary>
	private void Initialise()
	{
		if (mIsInitialised)
		{
			return;
		}
		mIsInitialised = true;
		Load();
		if (PlayerPrefs.GetInt("SpecialEvent_EnergyReducedOnPause", 0) == 1)
		{
			// The flag is cleared before the life is taken, so it costs a life only once.
			PlayerPrefs.SetInt("SpecialEvent_EnergyReducedOnPause", 0);
			ReduceEnergy();
		}
	}

	private void OnDestroy()
	{
		if (mGlobalRef == this)
		{
			Save();
			mGlobalRef = null;
		}
	}

	private void OnApplicationPause(bool inPaused)
	{
		if (inPaused)
		{
			Save();
		}
		else
		{
			Load();
		}
	}

	private void OnApplicationQuit()
	{
		Save();
	}

	private void Update()
	{
		if (IsFull())
		{
			return;
		}
		mRemainingSeconds -= Time.deltaTime;
		if (mRemainingSeconds <= 0f)
		{
			mCurrentEnergy++;
			// Adding keeps the overshoot: a timer at -0.02 with an 1800-second interval becomes
			// 1799.98.
			mRemainingSeconds += SecondsPerEnergy();
			Save();
		}
	}

	#endregion

	#region PUBLIC METHODS

	public int GetCurrentEnergy()
	{
		return mCurrentEnergy;
	}

	/// <summary>
	/// Seconds until every life is back.
	/// </summary>
	public long GetRemainingEnergyToBeFull()
	{
		int missing = RYConfigManager.SharedInstance().getMaxHeartsCount() - mCurrentEnergy;
		if (missing <= 0)
		{
			return 0;
		}
		// With max 5, energy 3, 100 seconds left and an 1800-second interval: 100 + 1 × 1800 =
		// 1900.
		return (long)Math.Ceiling(Math.Max(0f, mRemainingSeconds) + (double)(missing - 1) * SecondsPerEnergy());
	}

	public void SetFullEnergy()
	{
		// Math.Max keeps any lives already above the maximum.
		mCurrentEnergy = Math.Max(mCurrentEnergy, RYConfigManager.SharedInstance().getMaxHeartsCount());
		mRemainingSeconds = SecondsPerEnergy();
		Save();
	}

	/// <summary>
	/// Takes the lives a level costs.
	/// </summary>
	public void ReduceEnergy()
	{
		bool wasFull = IsFull();
		mCurrentEnergy = Math.Max(0, mCurrentEnergy - RYGridConfigManger.Instance().getRequiredEnergyCount());
		// The timer restarts only when the level takes the count below full; a timer already
		// counting keeps going.
		if (wasFull && !IsFull())
		{
			mRemainingSeconds = SecondsPerEnergy();
		}
		Save();
	}

	#endregion

	#region PRIVATE METHODS

	private int SecondsPerEnergy()
	{
		return RYConfigManager.SharedInstance().getRefillMinutesForEachHeart() * RYConstants.kSecondsInMinute;
	}

	private bool IsFull()
	{
		return mCurrentEnergy >= RYConfigManager.SharedInstance().getMaxHeartsCount();
	}

	private void Load()
	{
		int max = RYConfigManager.SharedInstance().getMaxHeartsCount();
		mCurrentEnergy = PlayerPrefs.GetInt(kEnergyKey, max);
		// The timer is stored as whole seconds, since Save rounds it up.
		mRemainingSeconds = PlayerPrefs.GetInt(kTimerKey, SecondsPerEnergy());
		if (mRemainingSeconds <= 0f || mRemainingSeconds > SecondsPerEnergy())
		{
			mRemainingSeconds = SecondsPerEnergy();
		}
		if (mCurrentEnergy < max && PlayerPrefs.HasKey(kSaveTimeKey))
		{
			double away = (DateTime.Now - DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(kSaveTimeKey)))).TotalSeconds;
			if (away >= mRemainingSeconds)
			{
				away -= mRemainingSeconds;
				// With 300 seconds left, an 1800-second interval and 4000 seconds away: 3700
				// remain after the first life, gained is 1 + 2 = 3, and the timer becomes 1800 -
				// 100 = 1700.
				int gained = 1 + (int)(away / SecondsPerEnergy());
				mCurrentEnergy = Math.Min(max, mCurrentEnergy + gained);
				mRemainingSeconds = SecondsPerEnergy() - (float)(away % SecondsPerEnergy());
			}
			else if (away > 0)
			{
				mRemainingSeconds -= (float)away;
			}
		}
		if (IsFull())
		{
			mRemainingSeconds = SecondsPerEnergy();
		}
		// Saving refreshes the timestamp, so the next Load does not credit the same time away
		// again.
		Save();
	}

	private void Save()
	{
		PlayerPrefs.SetInt(kEnergyKey, mCurrentEnergy);
		PlayerPrefs.SetInt(kTimerKey, Mathf.CeilToInt(mRemainingSeconds));
		PlayerPrefs.SetString(kSaveTimeKey, DateTime.Now.ToBinary().ToString());
	}

	#endregion
}
