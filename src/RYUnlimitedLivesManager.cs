/*
 * Tracks a timed unlimited-lives period saved in PlayerPrefs and an unlimited-lives offer from the
 * RalveVio config. The enabled flag, end time and start time are stored as keys, with times saved
 * as DateTime.ToBinary strings. IsUnlimitedLivesEnabled reloads endDate and sets m_updateTimer,
 * which UpdateUnlimitedLivesTimer reads to post countdown or completion events. AddUnlimitedLives
 * extends a running period or starts a new one with full energy.
 */
using UnityEngine;
using System;
using Remy;
using Remy.UserInterface;

public class RYUnlimitedLivesManager : IDisposable {

	private static RYUnlimitedLivesManager m_manger = null;



	private bool m_updateTimer = false;
	private TimeSpan remainingDays;
	private DateTime endDate;
	private bool m_isLivesAvailable = false;
	private int m_livesDuration = 0;
	private int m_campaignID = 0;

	public RYUnlimitedLivesManager () {

	}

	public static RYUnlimitedLivesManager SharedInstance(){

		if (m_manger == null) {
			m_manger = new RYUnlimitedLivesManager ();
		}
		return m_manger;
	}

	public void CheckForUnlimitedLives() {
		// An offer is considered only when no period is running. A positive duration makes it
		// available with its campaign id; otherwise the event manager is asked to check.
		m_isLivesAvailable = false;
		if(!IsUnlimitedLivesEnabled()) {
			m_livesDuration = RYRalveVioConfigManager.SharedInstance().unlimitedLivesDuration();
			if(m_livesDuration > 0) {
				m_isLivesAvailable = true;
				m_campaignID = RYRalveVioConfigManager.SharedInstance().getCampaignId(RalveVioConfigType.eUnlimitedLives);
			} else {
				RYRalveVioEventManager.SharedInstance().CheckForUnlimitedLives();
			}
		}
	}

	public void LivesOfferViewd() {
		RYRalveVioEventManager.SharedInstance().OfferSeen(m_campaignID);
	}

	public void LivesOfferPurchased() {
		// Removing the config entry means later checks no longer find this offer.
		RYRalveVioConfigManager.SharedInstance().removeDataOfType(RalveVioConfigType.eUnlimitedLives);
		RYRalveVioEventManager.SharedInstance().OfferPurchased(m_campaignID);
		m_isLivesAvailable = false;
	}

	public bool IsRalveVioUnlimitedLivesAvailable() {
		return m_isLivesAvailable;
	}

	public int RalveVioUnlimitedLivesDuration() {
		return m_livesDuration;
	}

	public bool IsUnlimitedLivesEnabled() {
		bool isEnabled = false;
		// -1 or a missing key means disabled. An expired period is switched off here: an end of
		// 10:00 checked at 10:05 gives a negative span and writes -1.
		if (PlayerPrefs.GetInt ("UnlimitedLives_IsEnabled", -1) != -1) {

			string inTiming = PlayerPrefs.GetString ("UnlimitedLives_EndTime");
			
			Int64 dueDateSeconds = Convert.ToInt64 (inTiming);
			
			endDate = DateTime.FromBinary (dueDateSeconds);
			
			if (endDate.Subtract (DateTime.Now).TotalSeconds > 0) {
				isEnabled = true;
			} else {
				PlayerPrefs.SetInt ("UnlimitedLives_IsEnabled", -1);
			}
		}
		m_updateTimer = isEnabled;
		return isEnabled;
	}

	/// <summary>
	/// The m_campaignID parameter hides the field, so the offer reported as seen is the argument,
	/// not the stored campaign.
	/// </summary>
	public void AddUnlimitedLives(float durationInMinuts, bool isFromRalveVio = false, int m_campaignID = 0) {
		remainingDays = TimeSpan.FromMinutes (durationInMinuts);
		// A running period is extended from its saved end: an end of 10:30 plus 60 minutes is
		// saved as 11:30.
		if (IsUnlimitedLivesEnabled()) {
			
			string inTiming = PlayerPrefs.GetString ("UnlimitedLives_EndTime");
			
			Int64 dueDateSeconds = Convert.ToInt64 (inTiming);
			
			endDate = DateTime.FromBinary (dueDateSeconds);

			DateTime newDate = endDate.Add (remainingDays);
			PlayerPrefs.SetString ("UnlimitedLives_EndTime", newDate.ToBinary ().ToString ());
		} else {
			// Energy is filled directly when the controller exists; otherwise a flag on the data
			// holder records the request.
			if(RYEnergyController.SharedInstance ()!=null) {
				RYEnergyController.SharedInstance().SetFullEnergy ();
			} else {
				RYRemyExtraDataHolderManager.SharedInstance().SET_FULL_ENERGY = true;
			}
			DateTime newDate = DateTime.Now.Add (remainingDays);
			PlayerPrefs.SetString ("UnlimitedLives_EndTime", newDate.ToBinary ().ToString ());
			PlayerPrefs.SetString ("UnlimitedLives_StartTime", DateTime.Now.ToBinary ().ToString ());
			PlayerPrefs.SetInt ("UnlimitedLives_IsEnabled", 1);
			if(isFromRalveVio) {
				RYRalveVioEventManager.SharedInstance().OfferSeen(m_campaignID);
			}
		}

		m_updateTimer = true;

		GameEventManager.Instance.OnEventUnlimitedHeartActivated();
	}

	/// <summary>
	/// Counts down to endDate as last loaded. The countdown is posted only outside GameScene; on
	/// expiry the completion event fires once and the timer stops.
	/// </summary>
	public void UpdateUnlimitedLivesTimer() {
		
		if (m_updateTimer) {
			remainingDays = endDate.Subtract (DateTime.Now);
			if(remainingDays.TotalSeconds > 0) {
				if(RYUserInterfaceManager.SharedInstance() != null &&
				   RYUserInterfaceManager.SharedInstance().CURRENT_UI != null &&
				   RYUserInterfaceManager.SharedInstance().CURRENT_UI.UI_STATE != UserInterfaceStates.GameScene ) {
					GameEventManager.Instance.OnEventUpdateUnlimitedLivesTimer (RYUtilities.timeDisplay (remainingDays));
				}
			}  else {
				GameEventManager.Instance.OnEventCompleteUnlimitedLivesTimer ();
				m_updateTimer = false;
			}
		}
	}
	
	public void OnPauseApplication ()
	{
		// A start time later than now, for example after the clock was moved back, disables the
		// period and fires completion; otherwise the start time is moved to now.
		if (PlayerPrefs.GetInt ("UnlimitedLives_IsEnabled", -1) != -1 && PlayerPrefs.HasKey("UnlimitedLives_StartTime")) {
			string inTiming = PlayerPrefs.GetString ("UnlimitedLives_StartTime");

			Int64 dueDateSeconds = Convert.ToInt64 (inTiming);
			
			DateTime saveDate = DateTime.FromBinary (dueDateSeconds);
			
			TimeSpan total = DateTime.Now.Subtract(saveDate);
			
			if(total.TotalSeconds > 0) {
				PlayerPrefs.SetString ("UnlimitedLives_StartTime", DateTime.Now.ToBinary ().ToString ());
			} else {
				PlayerPrefs.SetInt ("UnlimitedLives_IsEnabled", -1);
				GameEventManager.Instance.OnEventCompleteUnlimitedLivesTimer ();
				m_updateTimer = false;
			}
		}
	}

	#region DISPOSAL
	public void Dispose ()
	{
	}
	#endregion
}
