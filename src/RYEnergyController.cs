using System;
using UnityEngine;
using Remy;

/// <summary>
/// Drives the player's lives: owns the RYEnergyManager that holds the count, refills one life every
/// getRefillMinutesForEachHeart() minutes while the count is below the maximum (frame by frame in a session,
/// from the saved time across sessions), takes a life when a level is lost or was quit, and tells the
/// level map the count and the time to the next life.
/// </summary>
public class RYEnergyController : MonoBehaviour
{
	#region FIELDS

	/// <summary>
	/// The stored number is the seconds left to the next life, rounded up.
	/// </summary>
	private const string kTimerRemainingKey = "energy_timer_remaining";
	private const string kLevelFailQuitKey = "energy_level_fail_quit";

	private static RYEnergyController mGlobalRef;

	private RYEnergyManager mEnergyManager;
	private float mRemainingSeconds = 0f;
	private bool mIsTimerRunning = false;
	private int mLastShownSecond = -1;

	#endregion

	#region INSTANCE

	/// <summary>
	/// Made on first use and kept across scene loads.
	/// </summary>
	public static RYEnergyController SharedInstance()
	{
		if (mGlobalRef == null)
		{
			GameObject controller = new GameObject("RYEnergyController");
			DontDestroyOnLoad(controller);
			mGlobalRef = controller.AddComponent<RYEnergyController>();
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
		// With a 30-minute refill (1800 s) and 600 s left, 1200 s are gone. When the timer is not
		// running this is 0.
		get { return mIsTimerRunning ? Mathf.Max(0f, SecondsPerEnergy() - mRemainingSeconds) : 0f; }
	}

	/// <summary>
	/// The last life was taken by quitting or losing a level, and the lives have not been full since.
	/// </summary>
	public bool IS_LEVEL_FAIL_QUIT
	{
		// The key holds a level number (at least 1 when set), so any positive value means set.
		get { return PlayerPrefs.GetInt(kLevelFailQuitKey, 0) > 0; }
	}

	/// <summary>
	/// The level that was quit or lost last.
	/// </summary>
	public int LAST_LEVEL_FAIL_QUIT
	{
		get { return PlayerPrefs.GetInt(kLevelFailQuitKey, 0); }
	}

	#endregion

	#region LIFECYCLE

	private void Awake()
	{
		// Only the first instance survives; a second one destroys its own object.
		if (mGlobalRef != null && mGlobalRef != this)
		{
			Destroy(gameObject);
			return;
		}
		mGlobalRef = this;
		Initialise();
	}

	/// <summary>
	/// Loads the lives (with those refilled while away), then takes the life of a level left by quitting the game.
	/// </summary>
	private void Initialise()
	{
		// AddComponent runs Awake, which already initialises. When SharedInstance calls this
		// again, the guard makes it do nothing.
		if (mEnergyManager != null)
		{
			return;
		}
		mEnergyManager = new RYEnergyManager();
		StartManager();
		// Removing first keeps a single subscription however often this runs.
		GameEventManager.Instance.EventReduceEnergySuccess -= OnReduceEnergy;
		GameEventManager.Instance.EventReduceEnergySuccess += OnReduceEnergy;
		if (RYRemyExtraDataHolderManager.SharedInstance().SET_FULL_ENERGY)
		{
			RYRemyExtraDataHolderManager.SharedInstance().SET_FULL_ENERGY = false;
			SetFullEnergy();
		}
		else if (PlayerPrefs.GetInt("ForceQuit_GamePlay", 0) == 1 && !IsLevelRunning())
		{
			PlayerPrefs.SetInt("ForceQuit_GamePlay", 0);
			if (!RYUnlimitedLivesManager.SharedInstance().IsUnlimitedLivesEnabled())
			{
				TakeLife();
			}
		}
	}

	private void OnDestroy()
	{
		if (mGlobalRef == this)
		{
			SaveState();
			GameEventManager.Instance.EventReduceEnergySuccess -= OnReduceEnergy;
			mGlobalRef = null;
		}
	}

	private void OnApplicationPause(bool inPaused)
	{
		if (inPaused)
		{
			SaveState();
		}
		else if (mEnergyManager != null)
		{
			// On resume the manager is rebuilt from the saved state, so lives refilled while away
			// are counted.
			mEnergyManager = new RYEnergyManager();
			StartManager();
			EnergyChanged();
		}
	}

	private void OnApplicationQuit()
	{
		SaveState();
	}

	private void Update()
	{
		// With unlimited lives the count is topped up on any frame it is not full.
		if (RYUnlimitedLivesManager.SharedInstance().IsUnlimitedLivesEnabled() && !mEnergyManager.IsEnergyFull())
		{
			SetFullEnergy();
			return;
		}
		if (!mIsTimerRunning)
		{
			return;
		}
		mRemainingSeconds -= Time.deltaTime;
		// One long frame can refill several lives. The overshoot carries over: with an 1800 s
		// period, -5 s left becomes 1795 s, not a fresh 1800 s.
		while (mIsTimerRunning && mRemainingSeconds <= 0f)
		{
			mEnergyManager.IncreaseEnergy();
			if (mEnergyManager.IsEnergyFull())
			{
				StopTimer();
			}
			else
			{
				mRemainingSeconds += SecondsPerEnergy();
			}
			EnergyChanged();
		}
		// Text is sent only when the shown whole second changes. CeilToInt shows 0.2 s as 1.
		int shownSecond = Mathf.CeilToInt(mRemainingSeconds);
		if (mIsTimerRunning && shownSecond != mLastShownSecond)
		{
			mLastShownSecond = shownSecond;
			GameEventManager.Instance.OnEventSetEnergyTimerText(RYUtilities.timeDisplay(TimeSpan.FromSeconds(Math.Max(0, shownSecond))));
		}
	}

	#endregion

	#region PUBLIC METHODS

	public int GetCurrentEnergy()
	{
		return mEnergyManager.GetCurrentEnergy();
	}

	public bool IsEnergyFull()
	{
		return mEnergyManager.IsEnergyFull();
	}

	/// <summary>
	/// Enough lives to start a level (always with unlimited lives).
	/// </summary>
	public bool HasSufficientEnergy()
	{
		if (RYUnlimitedLivesManager.SharedInstance().IsUnlimitedLivesEnabled())
		{
			return true;
		}
		if (UsesSpecialEventHearts())
		{
			return RYSpecialEventEnergyController.SharedInstance().GetCurrentEnergy() >= mEnergyManager.GetRequiredMinEnergy();
		}
		return mEnergyManager.GetCurrentEnergy() >= mEnergyManager.GetRequiredMinEnergy();
	}

	/// <summary>
	/// Seconds until every life is back.
	/// </summary>
	public double GetRemainingTimeToFullEnergy()
	{
		int missing = mEnergyManager.GetRemainingEnergyToBeFull();
		if (missing <= 0)
		{
			return 0;
		}
		double current = mIsTimerRunning ? Math.Max(0f, mRemainingSeconds) : SecondsPerEnergy();
		// Example: 3 lives missing, 600 s left, 1800 s period gives 600 + 2 * 1800 = 4200 s.
		return current + (double)(missing - 1) * SecondsPerEnergy();
	}

	/// <summary>
	/// Gives lives (rewards, gifts); the count may go past the maximum. With lives full they wait in the inbox under their source.
	/// </summary>
	public void CreditEnergy(int inCount, NewInboxItemSourceEnum inSource)
	{
		if (inCount <= 0)
		{
			return;
		}
		RYUtilities.LogText("RYEnergyController: " + inCount + " lives from " + inSource);
		// With lives full the gift goes to the inbox and the count is not raised.
		if (mEnergyManager.IsEnergyFull())
		{
			RYUserConfigManager.SharedInstance().AddInboxItemToList(inCount, inSource, NewInboxItemType.eHearts);
			return;
		}
		mEnergyManager.CreditEnergy(inCount);
		if (mEnergyManager.IsEnergyFull())
		{
			StopTimer();
		}
		EnergyChanged();
	}

	public void SetFullEnergy()
	{
		mEnergyManager.SetFullCurrentEnergy();
		StopTimer();
		EnergyChanged();
	}

	public void StopTimer()
	{
		mIsTimerRunning = false;
		mRemainingSeconds = SecondsPerEnergy();
		mLastShownSecond = -1;
		// Lives are full whenever the timer stops, so the quit/lost mark is cleared with it.
		PlayerPrefs.SetInt(kLevelFailQuitKey, 0);
		GameEventManager.Instance.OnEventSetEnergyTimerText(string.Empty);
	}

	/// <summary>
	/// Takes the life count saved in the user details (after they came from the server).
	/// </summary>
	public void SyncCurrentEnergy()
	{
		int savedCount = RYUserConfigManager.SharedInstance().GetHeartCount();
		// A negative saved count means none was saved; an equal count needs nothing.
		if (savedCount < 0 || savedCount == mEnergyManager.GetCurrentEnergy())
		{
			return;
		}
		// Count, timer and time stamp go to PlayerPrefs before a new manager is made and started.
		PlayerPrefs.SetInt("currentEnergy", savedCount);
		PlayerPrefs.SetInt(kTimerRemainingKey, Mathf.CeilToInt(mIsTimerRunning ? mRemainingSeconds : SecondsPerEnergy()));
		PlayerPrefs.SetString("sysString", DateTime.Now.ToBinary().ToString());
		mEnergyManager = new RYEnergyManager();
		StartManager();
		EnergyChanged();
	}

	#endregion

	#region PRIVATE METHODS

	private int SecondsPerEnergy()
	{
		return RYConfigManager.SharedInstance().getRefillMinutesForEachHeart() * RYConstants.kSecondsInMinute;
	}

	private void StartManager()
	{
		int remaining = PlayerPrefs.GetInt(kTimerRemainingKey, SecondsPerEnergy());
		// A saved remainder outside (0, period] becomes a full period, for example after the
		// refill minutes were made smaller.
		if (remaining <= 0 || remaining > SecondsPerEnergy())
		{
			remaining = SecondsPerEnergy();
		}
		if (!PlayerPrefs.HasKey("sysString"))
		{
			PlayerPrefs.SetString("sysString", DateTime.Now.ToBinary().ToString());
		}
		mIsTimerRunning = true;
		mEnergyManager.StartEnergyManager(remaining);
		if (mEnergyManager.IsEnergyFull())
		{
			StopTimer();
		}
		else
		{
			int initial = mEnergyManager.GetInitialTotalSeconds();
			// When the manager reports no initial seconds, the saved remainder is used.
			mRemainingSeconds = initial > 0 ? initial : remaining;
			mIsTimerRunning = true;
		}
		SaveState();
	}

	private static bool IsLevelRunning()
	{
		RYUserInterfaceManager uiManager = RYUserInterfaceManager.SharedInstance();
		return uiManager != null && uiManager.CURRENT_UI != null && uiManager.CURRENT_UI.UI_STATE == Remy.UserInterface.UserInterfaceStates.GameScene;
	}

	private bool UsesSpecialEventHearts()
	{
		if (!RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN)
		{
			return false;
		}
		object heartType = RYSpecialEventDetailManager.SharedInstance().GetDataFromParam(SpecialEventParam.eHeartType);
		return heartType != null && Convert.ToInt32(heartType) == (int)HeartType.eSpecialEventHeart;
	}

	private void OnReduceEnergy()
	{
		if (UsesSpecialEventHearts())
		{
			RYSpecialEventEnergyController.SharedInstance().ReduceEnergy();
			return;
		}
		TakeLife();
		// The level number is stored. Max(1, ...) makes level 0 still read as set in
		// IS_LEVEL_FAIL_QUIT.
		PlayerPrefs.SetInt(kLevelFailQuitKey, Math.Max(1, RYGamePlayer.SharedInstance().CURRENT_LEVEL));
	}

	private void TakeLife()
	{
		mEnergyManager.ReduceEnergy();
		// The countdown is only started when idle, so a running one keeps its progress.
		if (!mEnergyManager.IsEnergyFull() && !mIsTimerRunning)
		{
			mIsTimerRunning = true;
			mRemainingSeconds = SecondsPerEnergy();
		}
		EnergyChanged();
	}

	private void EnergyChanged()
	{
		RYUserConfigManager.SharedInstance().SaveHeartCount(mEnergyManager.GetCurrentEnergy());
		SaveState();
		GameEventManager.Instance.OnEventSetEnergyText(mEnergyManager.GetCurrentEnergy().ToString());
	}

	private void SaveState()
	{
		if (mEnergyManager == null)
		{
			return;
		}
		// Rounded up: 12.3 s left is saved as 13.
		PlayerPrefs.SetInt(kTimerRemainingKey, Mathf.CeilToInt(mIsTimerRunning ? mRemainingSeconds : SecondsPerEnergy()));
		mEnergyManager.ApplicationQuit();
	}

	#endregion
}
