/*
 * Drives the level map's special-event icon, the loading splash and bar, the offer and lives
 * timers, and what happens when a level is tapped. CheckSpecialEvent judges the event from the
 * stored server time and the event managers: it shows the event icon, an indicator or a "time
 * over" dialog, or, with no server time stored, subscribes itself to the server-time update and
 * waits. Asset bundle callbacks drive the progress bar, and on success DisplaySpecialEventIcon
 * builds sprites from the bundle and lays out the stage stars. LevelPressed checks the UI state
 * and energy, sets the current level, then opens the paygate, team selection, game scene or lives
 * popup. OnTestDailyLoginUIClick advances the daily login day by the calendar days elapsed and
 * opens the daily login screen, otherwise falling through to PrePointerChecks.
 */
using DG.Tweening;
using Facebook.Unity;
using Remy;
using Remy.UserInterface;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public partial class RYLevelMapScreen : RYUserInterface
{
	private void CheckSpecialEvent()
	{

		// The button and stars start hidden on every call; only the paths that reach
		// DisplaySpecialEventIcon turn the button back on.
		mSpecialEventButton.gameObject.SetActive(false);
		mSpecialEventStarsParent.SetActive(false);
		isSpecialEventIconDisplay = false;
		// "current_time_new" holds the server time as a tick count, parsed as Int64 in
		// OnTestDailyLoginUIClick. Without it the event state cannot be judged, so the else branch
		// waits for the server time.
		if (PlayerPrefs.HasKey("current_time_new"))
		{
			if (RYSpecialEventManager.SharedInstance().IsSpecialEventActive())
			{
				string assetBundleURL = RYConfigManager.SharedInstance().getSpecialEventAssetBundleURL();
				if (!string.IsNullOrEmpty(assetBundleURL))
				{
					if (!RYSpecialEventManager.SharedInstance().EventOver())
					{
						// The event is still running, so the icon is shown from the loaded bundle.
						LoadAssetBundleForSpecialEvent(true);
					}
					else if (PlayerPrefs.GetInt("specialEventInfoShownOnce", 0) == 1)
					{
						// The event is over and its info was already shown once: show a thank-you
						// dialog whose description depends on the event type, flag that the dialog
						// came from expiry, and delete the event.
						Dictionary<string, object> userData = new Dictionary<string, object>();
						userData["alert_type"] = SimpleAlertTypes.eInfoScreen;
						userData["title"] = "thank_you";
						SpecialEventType eventtype = (SpecialEventType)Convert.ToInt32(RYSpecialEventDetailManager.SharedInstance().GetDataFromParam(SpecialEventParam.eEventtype));
						if (eventtype == SpecialEventType.e2D_Event)
						{
							userData["desc"] = "halloween_event_desc_time_over";
						}
						else
						{
							userData["desc"] = "event_desc_time_over";
						}
						userData["ok_btn_text"] = "continue";
						RYUserInterfaceManager.SharedInstance().mSimpleDialogue.DisplaySimpleDialogue(userData);
						m_fromTimeExpiredDialoge = true;
						RYSpecialEventManager.SharedInstance().DeleteSpecialEvent();
					}
					else if (PlayerPrefs.GetInt("SpecialEventTimer") == 1)
					{
						// With the "SpecialEventTimer" flag set, the expired event is deleted
						// without any dialog.
						m_fromTimeExpiredDialoge = true;
						RYSpecialEventManager.SharedInstance().DeleteSpecialEvent();
					}
					else if (Convert.ToBoolean(RYConfigManager.SharedInstance().checkSpecialFeatureRequired()))
					{
						// This path only logs when the number of progressed levels is above 8 and
						// below the configured level; it changes no UI.
						int levelFromCfg = Convert.ToInt16(RYConfigManager.SharedInstance().getSpecialEventButtonOnLevel());
						if (RYUserConfigManager.SharedInstance().LevelProgress.Count > 8 && RYUserConfigManager.SharedInstance().LevelProgress.Count < levelFromCfg)
						{
							RYUtilities.LogText("Eligible to show the levels");
						}
					}
				}
			}
			else
			{
				if (RYSpecialEventManager.SharedInstance().ShowSpecialEventIndicator())
				{
					mSpecialEventHalloweenIndicator.SetActive(false);
					// The generic indicator is shown only when the user has not already finished
					// the event with this ID.
					if (!RYUserConfigManager.SharedInstance().IsSpecialEventOverForID(RYSpecialEventDetailManager.SharedInstance().GetDataFromParam(SpecialEventParam.eEventID).ToString()))
					{
						mSpecialEventIndicator.SetActive(true);
						mSpecialEventIndicatorText.text = RYLocalizationManager.SharedInstance().getLocalizedString("generic_special_event");
					}
					else
					{
						mSpecialEventIndicator.SetActive(false);
					}
				}
				else
				{
					mSpecialEventIndicator.SetActive(false);
					if (RYSpecialEventManager.SharedInstance().CanShowHalloweenIndicator())
					{
						mSpecialEventHalloweenIndicator.SetActive(true);
					}
				}
				// The same expiry dialog is shown when the event is not active, provided its info
				// was seen once and a bundle URL is configured.
				if (PlayerPrefs.GetInt("specialEventInfoShownOnce", 0) == 1)
				{
					string assetBundleURL = RYConfigManager.SharedInstance().getSpecialEventAssetBundleURL();
					if (!string.IsNullOrEmpty(assetBundleURL))
					{
						Dictionary<string, object> userData = new Dictionary<string, object>();
						userData["alert_type"] = SimpleAlertTypes.eInfoScreen;
						userData["title"] = "thank_you";
						SpecialEventType eventtype = (SpecialEventType)Convert.ToInt32(RYSpecialEventDetailManager.SharedInstance().GetDataFromParam(SpecialEventParam.eEventtype));
						if (eventtype == SpecialEventType.e2D_Event)
						{
							userData["desc"] = "halloween_event_desc_time_over";
						}
						else
						{
							userData["desc"] = "event_desc_time_over";
						}
						userData["ok_btn_text"] = "continue";
						RYUserInterfaceManager.SharedInstance().mSimpleDialogue.DisplaySimpleDialogue(userData);
						m_fromTimeExpiredDialoge = true;
						RYSpecialEventManager.SharedInstance().DeleteSpecialEvent();
					}
				}
			}
		}
		else
		{
			// Removing before adding keeps exactly one subscription. Repeated calls before the
			// server time arrives would otherwise stack handlers, and removing a handler that is
			// not subscribed does nothing.
			GameEventManager.Instance.EventServerTimeUpdated -= new GameEventManager.GameEvent(CheckSpecialEvent);
			GameEventManager.Instance.EventServerTimeUpdated += new GameEventManager.GameEvent(CheckSpecialEvent);
		}
	}

	public void SetOffSpecialEventIndicator()
	{
		mSpecialEventIndicator.SetActive(false);
		// Hides both the generic and the 2D-event indicators.
		mSpecialEventHalloweenIndicator.gameObject.SetActive(false);
	}

	private void NetworkConnectionStatus(bool isOnline)
	{
		if (!isOnline)
		{
			// Saves the connection state as 0 (offline) or 1 (online).
			PlayerPrefs.SetInt("ntwrk_status", 0);
		}
		else
		{
			PlayerPrefs.SetInt("ntwrk_status", 1);
		}
	}

    /// <summary>
    /// Lays out the stage stars only when the event has more than one stage. Two stages sit at x =
    /// -50 and 50; three or more form an arc at (-75,-10), (0,10) and (75,-10). The array must hold
    /// at least three images.
    /// </summary>
    void SetUpStarsOnAssetBundleLoad()
    {
        int count = RYSpecialEventDetailManager.SharedInstance().GetSpecialEventStageCount();
        Vector3 localPos = new Vector3(0f, 0f, 0f);
        if (count > 1)
        {
            // The stored selected stage is the number of filled stars. For example, 2 fills stars
            // 0 and 1 and leaves star 2 empty.
            int starCount = PlayerPrefs.GetInt("specialEventSelectedStage", 0);
            mSpecialEventStarsParent.SetActive(true);
            if (count == 2)
            {
                mSpecialEventStars[0].gameObject.SetActive(true);
                mSpecialEventStars[1].gameObject.SetActive(true);
                mSpecialEventStars[2].gameObject.SetActive(false);

                localPos.x = -50f;
                localPos.y = 0f;
                mSpecialEventStars[0].transform.localPosition = localPos;

                localPos.x = 50f;
                localPos.y = 0f;
                mSpecialEventStars[1].transform.localPosition = localPos;
            }
            else
            {
                mSpecialEventStars[0].gameObject.SetActive(true);
                mSpecialEventStars[1].gameObject.SetActive(true);
                mSpecialEventStars[2].gameObject.SetActive(true);
                localPos.x = -75f;
                localPos.y = -10f;
                mSpecialEventStars[0].transform.localPosition = localPos;

                localPos.x = 0f;
                localPos.y = 10f;
                mSpecialEventStars[1].transform.localPosition = localPos;

                localPos.x = 75f;
                localPos.y = -10f;
                mSpecialEventStars[2].transform.localPosition = localPos;
            }
            // All three sprites are set even when the third star is hidden for a two-stage event.
            for (int i = 0; i < 3; i++)
            {
                if (starCount > i)
                {
                    mSpecialEventStars[i].sprite = RYCellDisplayManager.SharedInstance().m_starsFill;
                }
                else
                {
                    mSpecialEventStars[i].sprite = RYCellDisplayManager.SharedInstance().m_starsEmpty;
                }
            }
        }
    }

	/// <summary>
	/// Callback for the bundle download. Success shows the icon. Failure resets the bar, runs any
	/// PrePointerChecks deferred while downloading, and records the error.
	/// </summary>
	private void AssetBundleLoadSuccess(bool isSuccess)
    {
		if (isSuccess)
		{
			LoadAssetBundleForSpecialEvent(true);
			m_specialEventPrePointerMove = false;
		}
		else
		{
			EventProgressLoadingBar(0f);
			if (m_specialEventPrePointerMove)
			{
				m_specialEventPrePointerMove = false;
				PrePointerChecks();
			}
			m_isSpecialEventAssetBundleDownloadError = true;
		}
		// Both outcomes clear the downloading flag; LevelPressed ignores taps while that flag is
		// set.
		RYSpecialEventManager.SharedInstance().IS_ASSET_BUNDLE_DOWNLOADING = false;
	}

	private void LoadAssetBundleForSpecialEvent(bool shouleDisplayEvent)
	{
		shouleDisplayEvent = true;
		string assetBundleURL = RYConfigManager.SharedInstance().getSpecialEventAssetBundleURL();
		// Clears the downloading flag before deciding whether to show the icon.
		RYSpecialEventManager.SharedInstance().IS_ASSET_BUNDLE_DOWNLOADING = false;
		if (shouleDisplayEvent)
		{
			// The icon is shown only when server time is stored and either the event is not in the
			// not-started-and-expired state or its timer is running.
			if (PlayerPrefs.HasKey("current_time_new") && !RYSpecialEventManager.SharedInstance().IsEventNotStartedAndExipred())
			{
				DisplaySpecialEventIcon(true);
			}
			else if (PlayerPrefs.HasKey("current_time_new") && RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_TIMER_RUNNING)
			{
				DisplaySpecialEventIcon(true);
			}
		}
	}

	void displayCheckYourMobileDataorProxy()
	{
		// Shows a common-failure dialog with the mobile data/proxy title and description keys.
		Dictionary<string, object> userData = new Dictionary<string, object>();
		userData["alert_type"] = SimpleAlertTypes.eCommonFailure;
		userData["title"] = "no_mobile_data_proxy_title";
		userData["desc"] = "no_mobile_data_proxy_desc";
		RYUserInterfaceManager.SharedInstance().mSimpleDialogue.DisplaySimpleDialogue(userData);
	}

	/// <summary>
	/// Only a true argument does anything. The event type picks the bundle: an e2D_Event uses the
	/// Halloween bundle and leaves the name text empty; any other type shows the localized event
	/// name.
	/// </summary>
	private void DisplaySpecialEventIcon(bool isLoaded)
    {
		if (isLoaded)
        {
            mSpecialEventButton.gameObject.SetActive(true);
			mSpecialEventHalloweenIndicator.SetActive(false);
			mSpecialEventIndicator.gameObject.SetActive(false);
            SpecialEventType specialEventType = (SpecialEventType)Convert.ToInt32(RYSpecialEventDetailManager.SharedInstance().GetDataFromParam(SpecialEventParam.eEventtype));
            Texture2D mSpecialEventExpireTimerObject = null;
            RemyAssetBundleType bundleType = RemyAssetBundleType.eSpecialEventAssetBundle;
            if (specialEventType == SpecialEventType.e2D_Event)
            {
                bundleType = RemyAssetBundleType.eHalloweenEventAssetBundle;
                mSpecialEventNameText.text = string.Empty;
            }
            else
            {
                mSpecialEventNameText.text = RYLocalizationManager.SharedInstance().getLocalizedString(RYSpecialEventDetailManager.SharedInstance().GetDataFromParam(SpecialEventParam.eEventName).ToString());
            }

			// The "as" cast yields null if the asset is missing or is not a texture, so both
			// "level_map_icon" and "level_name_panel" must exist in the chosen bundle. Each sprite
			// covers the whole texture with a centred pivot.
			mSpecialEventExpireTimerObject = RYAssetBundleManager.SharedInstance().getAssetFromAssetBundle(bundleType, "level_map_icon") as Texture2D;
			mSpecialEventButtonImage.sprite = Sprite.Create(mSpecialEventExpireTimerObject, new Rect(0, 0, mSpecialEventExpireTimerObject.width, mSpecialEventExpireTimerObject.height), new Vector2(0.5f, 0.5f));

			mSpecialEventExpireTimerObject = RYAssetBundleManager.SharedInstance().getAssetFromAssetBundle(bundleType, "level_name_panel") as Texture2D;
			mSpecialEventNamePanelImage.sprite = Sprite.Create(mSpecialEventExpireTimerObject, new Rect(0, 0, mSpecialEventExpireTimerObject.width, mSpecialEventExpireTimerObject.height), new Vector2(0.5f, 0.5f));
			isSpecialEventIconDisplay = true;
            // Resetting the scale first makes the punch start from normal size, so a repeat call
            // cannot leave the button scaled.
            mSpecialEventButton.transform.localScale = Vector3.one;

            if (PlayerPrefs.GetInt("specialEventInfoShownOnce", 0) == 0)
            {
                // The punch runs only until the event info has been shown once: 0.1 scale, 1
                // second, vibrato 10, elasticity 1.
                mSpecialEventButton.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 1f, 10, 1).OnComplete(() =>
				{
					SpecialEventType eventtype = (SpecialEventType)Convert.ToInt32(RYSpecialEventDetailManager.SharedInstance().GetDataFromParam(SpecialEventParam.eEventtype));
				});
            }
            SetUpStarsOnAssetBundleLoad();
        }
	}
    
	/// <summary>
	/// Forwards bundle download progress, expected from 0 to 1, to the loading bar.
	/// </summary>
	private void AssetBundleLoadingInProgress(float value)
	{
		EventProgressLoadingBar(value);
	}

	#region Loading Functions
	/// <summary>
	/// preDummyLoad and inDownload are checked in that order, so preDummyLoad wins when both are
	/// set. The splash sprite is loaded from Resources only when needed and released when the
	/// splash is hidden.
	/// </summary>
	public void ShowSplashScreenInLevelMap(bool isActive, bool preDummyLoad = false, bool inDownload = false)
	{
		if (preDummyLoad)
		{
			int index = PlayerPrefs.GetInt("loaded_tip", 0);
			// The stored "loaded_tip" index must be within the configured load texts.
			m_TipsString.text = RYLocalizationManager.SharedInstance().getLocalizedString(RYConfigManager.SharedInstance().GetLoadTexts()[index]);
			m_loadingCountWithOutOfCount.text = string.Empty;
			m_loadingPercentageValue.enabled = false;
			// Passing 2 gives 200, which is capped to 100, so all ten blocks are lit.
			EventProgressLoadingBar(2);
		}
		else if (inDownload)
		{
			m_loadingCountWithOutOfCount.text = string.Empty;
			EventProgressLoadingBar(0);
			m_loadingPercentageValue.enabled = true;
			m_TipsString.text = RYLocalizationManager.SharedInstance().getLocalizedString("downloading_new_content");
		}
		if (isActive)
		{
			if (mSplashImage.sprite == null)
			{
				mSplashImage.sprite = Resources.Load<Sprite>("Sprites/splash");
			}
			m_loadingCountWithOutOfCount.text = string.Empty;
		}
		else
		{
			mSplashImage.sprite = null;
		}
		m_SplashScreen.gameObject.SetActive(isActive);
	}

	/// <summary>
	/// Scales a 0–1 value to a whole percent, capped only at the top. For example, 0.57 gives "57%"
	/// and 5 blocks, and 0.999 truncates to 99 and 9 blocks. m_LoadingBlocks must hold ten entries.
	/// </summary>
	public void EventProgressLoadingBar(float value)
	{
		int ToBeValue = ((int)(value * 100));
		if (ToBeValue > 100)
			ToBeValue = 100;

		m_loadingPercentageValue.text = ToBeValue + "%";

		int blockToShow = ToBeValue / 10;
		for (int count = 0; count < 10; count++)
		{
			if (count < blockToShow)
			{
				m_LoadingBlocks[count].SetActive(true);
			}
			else
			{
				m_LoadingBlocks[count].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Shows progress as "current/total", for example "3/12". A positive total also sets
	/// LEVELMAP_LEVEL to -1; zero or less clears the text.
	/// </summary>
	public void EventToShowLoadingCount(int currentCount, int outOfCount)
	{
		if (outOfCount > 0)
		{
			m_loadingCountWithOutOfCount.text = (currentCount.ToString() + "/" + outOfCount.ToString());
			RYGamePlayer.SharedInstance().LEVELMAP_LEVEL = -1;
		}
		else
		{
			m_loadingCountWithOutOfCount.text = string.Empty;
		}
	}
	#endregion

	#region Special Offer Methods/Functions
	void UpdateTimerText(string timerText)
	{
		m_specialOfferTimerText.text = timerText;
	}

	/// <summary>
	/// When the offer timer ends, the offer animation is set up again if the icon can still show;
	/// otherwise the button is scaled to zero and hidden.
	/// </summary>
	void CompletedTimer()
	{
		if (CanShowSpecialOfferIcon(true))
		{
			SetUpSpecialOfferSpine();
		}
		else
		{
			SpecialOfferButton.transform.localScale = Vector3.zero;
			HideSpecialOfferIcon();
		}
	}
	#endregion Special Offer

	#region Unlimited Lives Timer Methods/Functions
	void UpdateUnlimitedLivesTimerText(string val)
	{
		m_unlimitedLivesTimerText.text = val;
	}

	/// <summary>
	/// Restores the normal energy display: hides the unlimited UI, shows the energy count and timer
	/// text, clears the timer text and shows the current energy.
	/// </summary>
	void CompleteUnlimitedLivesTimerText()
	{
		m_unlimitedText.gameObject.SetActive(false);
		m_Heart_Sub_Unlimited.SetActive(false);
		m_unlimitedLivesTimerText.text = string.Empty;
		m_unlimitedLivesTimerText.gameObject.SetActive(false);
		timeText.gameObject.SetActive(true);
		EventSetEnergyTimerText(string.Empty);
		currentEnergyText.gameObject.SetActive(true);
		m_Heart_Sub_Value_text.gameObject.SetActive(true);
		EventSetEnergyText(RYEnergyController.SharedInstance().GetCurrentEnergy().ToString());
	}

	/// <summary>
	/// With unlimited lives on, the energy count and timer are replaced by the localized
	/// "unlimited" label and the countdown.
	/// </summary>
	void CheckForUnlimitedLives()
	{
		if (RYUnlimitedLivesManager.SharedInstance().IsUnlimitedLivesEnabled())
		{
			currentEnergyText.gameObject.SetActive(false);
			m_Heart_Sub_Value_text.gameObject.SetActive(false);
			timeText.gameObject.SetActive(false);
			m_unlimitedText.gameObject.SetActive(true);
			m_unlimitedText.text = RYLocalizationManager.SharedInstance().getLocalizedString("unlimited");
			m_unlimitedLivesTimerText.gameObject.SetActive(true);
			m_Heart_Sub_Unlimited.SetActive(true);
		}
		else
		{
			CompleteUnlimitedLivesTimerText();
		}
	}
	#endregion Unlimited Lives

	#region Level Click Methods/Functions
	/// <summary>
	/// Stores the badge count earned on this level in the shared extra-data holder.
	/// </summary>
	private void TournamentRelatedActions(int levelNo)
	{
		int levelNo1 = levelNo;
		int levelNo2 = levelNo;
		int realReplayCount = RYUserConfigManager.SharedInstance().getReplayCount(levelNo2);
		int badgesCount = RYUserConfigManager.SharedInstance().getUserBadgeCountForLevel(levelNo1);
		RYRemyExtraDataHolderManager.SharedInstance().m_tournamentBadgeCount = badgesCount;
	}

	private void LevelPressed(int levelNo)
	{
		// In extra-level mode, taps are offset by 180, so level 5 becomes 185. Any result above
		// 192 falls back to the tapped number, so 15 stays 15 rather than becoming 195.
		if (isActiveExtraLevels)
		{
			int newStageNo = (levelNo + 180);
			if (newStageNo > 192)
				newStageNo = levelNo;
			levelNo = newStageNo;
		}
		// Taps count only while the level map is current, no tutorial, simple dialog or progress
		// editor is open, and no event bundle is downloading.
		if (RYUserInterfaceManager.SharedInstance().CURRENT_UI != null
			&& RYUserInterfaceManager.SharedInstance().CURRENT_UI.UI_STATE == UserInterfaceStates.LevelMap
			&& !RYUserInterfaceManager.SharedInstance().mTutorials.gameObject.activeSelf
			&& !RYUserInterfaceManager.SharedInstance().mSimpleDialogue.gameObject.activeSelf
			&& !RYUserInterfaceManager.SharedInstance().mProgressEditUI.gameObject.activeSelf
			&& !RYSpecialEventManager.SharedInstance().IS_ASSET_BUNDLE_DOWNLOADING)
		{
			int minMovesReq = RYGridConfigManger.Instance().getMovesCountForLevel(levelNo);

			if (RYEnergyController.SharedInstance().HasSufficientEnergy())
			{
				// setLevel may cap the level at the configured total, so the branch below reads
				// CURRENT_LEVEL rather than levelNo.
				setLevel(levelNo);
				TournamentRelatedActions(levelNo);

				if (RYGamePlayer.SharedInstance().CURRENT_LEVEL > 1)
				{
					ResetAnimation();
					// When a gift opens on this level, no other screen is opened here.
					if (!RYChunkManager.SharedInstance().OpenGiftOnThatLevel(levelNo))
					{
						List<int> lockedPaygateLevelList = RYPayGateManager.SharedInstance().PayGateLevel();
						// The next unplayed level is the number of progressed levels plus one.
						int curPlayedLevel = RYUserConfigManager.SharedInstance().LevelProgress.Count + 1;

						// Paygate rules apply only to levels at or beyond the next unplayed level
						// whose paygate is not unlocked.
						if (!RYPayGateManager.SharedInstance().isPaygateUnlocked(levelNo) && levelNo >= curPlayedLevel)
						{
							if (lockedPaygateLevelList.Count > 0)
							{
								// Each list entry that does not match sets the flag, and a match
								// opens the paygate (passing true when the level is beyond the
								// next level) and clears it. For example, with list [20, 40] and
								// level 30, no entry matches, so team selection opens after the
								// loop.
								for (int index = 0; index < lockedPaygateLevelList.Count; index++)
								{
									if (levelNo == lockedPaygateLevelList[index])
									{
										if (levelNo > curPlayedLevel)
										{
											RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.PayGate, true);
											isDialogueDisplayed = false;
											break;
										}
										else
										{
											RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.PayGate, null);
											isDialogueDisplayed = false;
											break;
										}
									}
									else
									{
										isDialogueDisplayed = true;
									}
								}
							}
							else
							{
								// With no paygate levels configured, team selection opens straight
								// away.
								RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.TeamSelectionWithGoal, m_teamSelectionUserData);
							}

							if (isDialogueDisplayed)
							{
								RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.TeamSelectionWithGoal, m_teamSelectionUserData);
								isDialogueDisplayed = false;
							}
						}
						else
						{
							RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.TeamSelectionWithGoal, m_teamSelectionUserData);
						}
					}
				}
				else
				{
					// Level 1 skips team selection: chunk values are reset, the game scene opens,
					// and then the base class's back handling runs, not this class's override.
					ResetAnimation();
					RYChunkManager.SharedInstance().ResetValues(false);
					RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.GameScene, null);
					base.OnBackButtonClick();
				}
			}
			else
			{
				ResetAnimation();
				if (!RYChunkManager.SharedInstance().OpenGiftOnThatLevel(levelNo))
				{
					// Without energy, unless a gift opens, play-through "28" is recorded and the
					// get-more-lives popup is shown.
					RYUserConfigManager.SharedInstance().AddGamePlayThrough("28");
					RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.GetMoreLivesPopUp, null);
				}
			}

			// If a simple dialog ended up open and team selection is pending, the pointer checks
			// run again.
			if (RYUserInterfaceManager.SharedInstance().mSimpleDialogue.gameObject.activeSelf)
			{
				if (m_shouldShowTeamSelection)
				{
					PrePointerChecks();
				}
			}
		}
	}

	public override void OnBackButtonClick()
	{
		// Back is ignored while another screen is current. The quit dialog appears only when
		// buttons are accepted and the splash is hidden.
		if (RYUserInterfaceManager.SharedInstance().CURRENT_UI != null && RYUserInterfaceManager.SharedInstance().CURRENT_UI.UI_STATE != UserInterfaceStates.LevelMap)
		{
			return;
		}
		if (m_canTakeButtonsClick && !m_SplashScreen.gameObject.activeSelf)
		{
			RYUserInterfaceManager.SharedInstance().displayApplicationQuitDialogue();
		}
	}
	#endregion Level Click Methods/Functions

	#region Users Pointer Handling
	public void glowMoveAnimationCompleted()
	{
		// Clears the team-selection data so the auto-opened level gets none, then opens the next
		// level after a short wait.
		m_teamSelectionUserData = null;
		StartCoroutine(autoOpenTeamSelection());
	}

	private IEnumerator autoOpenTeamSelectionForChefUpgrade()
	{
		m_teamSelectionUserData = null;
		yield return mWait3Sec;
		// The next level is computed after the wait, so it reflects progress at that moment.
		int currentLevel = RYUserConfigManager.SharedInstance().LevelProgress.Count + 1;
		LevelPressed(currentLevel);
		yield return null;
	}

	private IEnumerator autoOpenTeamSelection()
	{
		yield return mWait01;
		int currentLevel = RYUserConfigManager.SharedInstance().LevelProgress.Count + 1;
		LevelPressed(currentLevel);
		yield return null;
	}
	#endregion Users Pointer Handling

	/// <summary>
	/// Caps the level at the configured total; for example, with 500 levels, 520 becomes 500. Any
	/// exception is logged and swallowed, so if it happens before the assignment, CURRENT_LEVEL
	/// keeps its old value.
	/// </summary>
	private void setLevel(int inlevel)
	{
		try
		{
			int totalLevelInConfig = RYConfigManager.SharedInstance().TotalLevelsInConfig();
			if (inlevel <= totalLevelInConfig)
			{
				RYGamePlayer.SharedInstance().CURRENT_LEVEL = inlevel;
			}
			else
			{
				RYGamePlayer.SharedInstance().CURRENT_LEVEL = totalLevelInConfig;
			}
			GameEventManager.Instance.onInitializeObjectives(RYGamePlayer.SharedInstance().GOAL_DETAILS);
		}
		catch
		{
			RYUtilities.LogText("Almevia : Unity Reporting : RYLevelMapScreen : setLevel : NullReferenceException");
		}
	}

	#region Login Popup Functions
	public void OnDummyAddDays()
	{
		// Test helper that only increments the day counter.
		dummyDays++;
	}

	/// <summary>
	/// Test setup for the last day: days 0–5 claimed, day 6 claimable, the saved date set to
	/// yesterday, the index set to 6, and today marked unclaimed.
	/// </summary>
	public void OnDummyFinalDay()
	{
		for (int i = 0; i < 6; i++)
		{
			RYUserConfigManager.SharedInstance().SetLoginRewardClaimStatusForDay(i, RewardClaimStatus.eClaimed);
		}
		RYUserConfigManager.SharedInstance().SetLoginRewardClaimStatusForDay(6, RewardClaimStatus.eClaimmable);
		RYUserConfigManager.SharedInstance().SetDailyLoginSavedDate(DateTime.Now.AddDays(-1).ToString());
		RYUserConfigManager.SharedInstance().SetCurrentDailyLoginIndex(6);
		RYUserConfigManager.SharedInstance().SetDailyLoginClaimedForToday(false);
		dummyDays = 0;
	}

	/// <summary>
	/// Test reset: all seven days set to cannot-claim-yet, the saved date and index cleared, and
	/// the intro marked not done.
	/// </summary>
	public void OnDummyReset()
	{
		for (int i = 0; i < 7; i++)
		{
			RYUserConfigManager.SharedInstance().SetLoginRewardClaimStatusForDay(i, RewardClaimStatus.eCannotClaimYet);
		}
		RYUserConfigManager.SharedInstance().SetDailyLoginSavedDate(string.Empty);
		RYUserConfigManager.SharedInstance().SetCurrentDailyLoginIndex(0);
		RYUserConfigManager.SharedInstance().SetDailyLoginClaimedForToday(false);
		RYUserConfigManager.SharedInstance().SetDailyLoginIntroDone(false);
		dummyDays = 0;
	}

	private IEnumerator CheckForDailyLogin()
	{
		// Waits on mWait05 before running the daily login check.
		yield return mWait05;
		OnTestDailyLoginUIClick();
	}

	public void OnTestDailyLoginUIClick()
	{
		bool proceedWithDailyLogin = false;
		// Daily login starts only once the next level reaches the configured level.
		if (RYUserConfigManager.SharedInstance().LevelProgress.Count + 1 >= RYDailyLoginConfig.SharedInstance().GetLevelNumber())
		{
			int curDayIndex = 0;
			int maxDayIndex = RYDailyLoginConfig.SharedInstance().GetMaxNumberOfDays();
			string pastDate = RYUserConfigManager.SharedInstance().GetDailyLoginSavedDate();
			if (string.IsNullOrEmpty(pastDate))
			{
				curDayIndex = 0;
			}
			else
			{
				curDayIndex = RYUserConfigManager.SharedInstance().GetCurrentDailyLoginIndex();
			}
			int prevIndex = RYUserConfigManager.SharedInstance().GetPrevDailyLoginIndex();
			if (PlayerPrefs.HasKey("current_time_new"))
			{
				proceedWithDailyLogin = true;
				// The stored server time is a tick count saved as a string.
				DateTime CurrentDate = new System.DateTime(System.Convert.ToInt64(PlayerPrefs.GetString("current_time_new")));

				bool installTimeFetched = false;
				// The install time must be known and at least the configured number of days old,
				// or the screen is not shown.
				DateTime installTime = RYUserConfigManager.SharedInstance().GetInstallTime(out installTimeFetched);
				if (!installTimeFetched)
				{
					proceedWithDailyLogin = false;
				}
				else
				{
					TimeSpan installDateSpan = CurrentDate - installTime;
					int checkInstallDays = RYDailyLoginConfig.SharedInstance().GetNumberOfDaysAfterInstall();
					if (installDateSpan.Days < checkInstallDays)
					{
						proceedWithDailyLogin = false;
					}
				}

				TimeSpan dateSpan = TimeSpan.Zero;

				// Both dates are cut to midnight so the span counts calendar days. For example,
				// saved at 23:00 on one day and checked at 01:00 the next gives 1.
				if (!string.IsNullOrEmpty(pastDate))
				{
					DateTime savedDate = DateTime.Parse(pastDate);
					CurrentDate = new System.DateTime(CurrentDate.Year, CurrentDate.Month, CurrentDate.Day);
					savedDate = new System.DateTime(savedDate.Year, savedDate.Month, savedDate.Day);
					dateSpan = CurrentDate - savedDate;
				}

				bool dailyLoginClaimedToday = RYUserConfigManager.SharedInstance().IsDailyLoginClaimedForToday();
				// Continues when nothing was saved yet, a new day has started, or today's reward
				// is not yet claimed.
				if (string.IsNullOrEmpty(pastDate) || dateSpan.Days > 0 || !dailyLoginClaimedToday)
				{
					if (proceedWithDailyLogin)
					{
						int pastDayindex = curDayIndex;

						// Advances by the days elapsed, capped at the last day. For example, with
						// 7 days, index 2 plus 3 days gives 5, and index 5 plus 4 days gives 6.
						curDayIndex = curDayIndex + dateSpan.Days;
						if (curDayIndex >= maxDayIndex)
						{
							curDayIndex = maxDayIndex-1;
						}

						// Days skipped between the old and new index that were not claimed become
						// missed; moving from 2 to 5 checks days 2, 3 and 4.
						for (int i = pastDayindex; i < curDayIndex; i++)
						{
							if (RYUserConfigManager.SharedInstance().GetLoginRewardClaimStatusForDay(i) != RewardClaimStatus.eClaimed)
							{
								RYUserConfigManager.SharedInstance().SetLoginRewardClaimStatusForDay(i, RewardClaimStatus.eMissed);
							}
						}

						bool hasMissed = false;
						// A gap of more than one day always counts as missed. Otherwise any
						// unclaimed earlier day, or staying on the last day after one day, counts
						// as missed. A stored index of -1 restarts at day 0.
						if (pastDayindex != -1)
						{
							if(dateSpan.Days > 1)
							{
								hasMissed = true;
							}
							else
							{
								for (int i = 0; i < curDayIndex; i++)
								{
									if (RYUserConfigManager.SharedInstance().GetLoginRewardClaimStatusForDay(i) != RewardClaimStatus.eClaimed)
									{
										hasMissed = true;
										break;
									}
								}
								if(curDayIndex == (maxDayIndex-1) && curDayIndex == pastDayindex && dateSpan.Days == 1)
								{
									hasMissed = true;
								}
							}
						}
						else
						{
							curDayIndex = 0;
						}
						// The screen receives the current day, the missed flag, the current date,
						// the previously saved index and the index after it.
						Dictionary<string, object> userData = new Dictionary<string, object>();
						userData.Add("curDayIndex", curDayIndex);
						userData.Add("hasMissed", hasMissed);
						userData.Add("dateTime", CurrentDate);
						userData.Add("savedDayIndex", prevIndex);
						userData.Add("regainNextOnly", prevIndex + 1);
						RYUserConfigManager.SharedInstance().SetCurrentDailyLoginIndex(curDayIndex);
						ResetAnimation();
						RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.DailyLoginScreen, userData);
						RYUserConfigManager.SharedInstance().SetDailyLoginClaimedForToday(false);
						// The date is saved except when the index stays on the last day; in that
						// case the earlier saved date is kept.
						if (curDayIndex != (maxDayIndex-1))
						{
							RYUserConfigManager.SharedInstance().SetDailyLoginSavedDate(CurrentDate.ToString());
						}
						else if(curDayIndex != pastDayindex)
						{
							RYUserConfigManager.SharedInstance().SetDailyLoginSavedDate(CurrentDate.ToString());
						}
						// Returning skips PrePointerChecks, because the daily login screen is now
						// open.
						return;
					}
				}
				proceedWithDailyLogin = false;
			}

		}
		// PrePointerChecks runs whenever the daily login screen was not shown, including when the
		// level is too low or no server time is stored.
		if(!proceedWithDailyLogin)
		{
			PrePointerChecks();
		}
	}
	#endregion Login Popup Functions

	#region Progress Popup Functions
	public void OnProgressButtonClick()
	{
		// Opens the progress editor only while buttons are accepted.
		if(m_canTakeButtonsClick)
		{
			RYUserInterfaceManager.SharedInstance().mProgressEditUI.gameObject.SetActive(true);
		}
	}
	#endregion Progress Popup Functions

	#region No Network
	private void displayNoNetworkDialogue()
	{
		Dictionary<string, object> userData = new Dictionary<string, object>();
		// Shows the no-network dialog with its title and description keys.
		userData["alert_type"] = SimpleAlertTypes.eNoNetwork;
		userData["title"] = "no_network_title";
		userData["desc"] = "no_network_desc";
		RYUserInterfaceManager.SharedInstance().mSimpleDialogue.DisplaySimpleDialogue(userData);
	}
	#endregion No Network

	#region Spin Wheel
	private void VideoAdsIndicator()
	{
		System.Object value = null;
		bool adsRewardVideoRequiredInSpinWheel = false;
		int levelReqForrewardVideo = 0;

		// Missing config means no ad is required and the level threshold is 10.
		value = RYConfigManager.SharedInstance().GetAdsDisplayDetails(AdsDisplayInfo.eRewardedAdsRequiredInSpinWheel);
		adsRewardVideoRequiredInSpinWheel = (value != null) ? Convert.ToBoolean(value) : false;
		value = RYConfigManager.SharedInstance().GetAdsDisplayDetails(AdsDisplayInfo.eRewardedAdsRequiredLevelInSpinWheel);
		levelReqForrewardVideo = (value != null) ? Convert.ToInt32(value) : 10;

		if (RYAdsManager.SharedInstance().IsAdsAvailable(AdsType.eRewardedVideo, AdsDisplayArea.eSpinWheel) && 
			adsRewardVideoRequiredInSpinWheel && !RYAdsManager.SharedInstance().IS_SPINWHEEL_ADS_NOT_SHOWN)
		{
			// With 9 levels progressed, the next level is 10, which meets the default threshold,
			// so the indicator shows.
			if (RYUserConfigManager.SharedInstance().LevelProgress.Count + 1 >= levelReqForrewardVideo)
			{
				mFreeSpinAvailableIndicator.SetActive(true);
			}
			else
			{
				mFreeSpinAvailableIndicator.SetActive(false);
			}
		}
		else
		{
			mFreeSpinAvailableIndicator.SetActive(false);
		}
	}

	public void OnSpinButtonClick()
	{
		if(m_canTakeButtonsClick)
		{
			// Counts spin button taps, opens the spin wheel, sets the hand hint state to 2 and
			// hides the hand.
			int count = RYUserConfigManager.SharedInstance().GetSpinButtonCount();
			count++;
			RYUserConfigManager.SharedInstance().SetSpinButtonCount(count);
			ResetAnimation();
			RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.SpinWheel, null);
			PlayerPrefs.SetInt("spinwheel_levelmap_hand_shown", 2);
			mFreeSpinAvailableHandIndicator.SetActive(false);

		}
	}
	#endregion Spin Wheel

	private void OnApplicationPause(bool pauseStatus)
	{
		// On resume while the level map is current, the connection check and the map animations
		// restart.
		if (!pauseStatus && RYUserInterfaceManager.SharedInstance().CURRENT_UI.UI_STATE == UserInterfaceStates.LevelMap)
		{
			OnInternetConnected();
			StartAnimation();
		}
	}
}
