/*
 * Drives the level map's daily spin-wheel countdown, its button handlers, the setup run when the
 * screen starts to appear, and the check for cloud save progress. The spin timer compares server
 * time, stored in PlayerPrefs under "current_time_new" as a tick count in string form, with a
 * target tick count kept in user config. SetTargetTime fetches server time when that key is
 * missing, then calls CheckButtonState once per second. Button handlers act only while
 * m_canTakeButtonsClick is true, play the tap sound, call ResetAnimation and then open a screen
 * through the interface manager. CheckForSync writes any cloud progress into PlayerPrefs flags,
 * and CanDisplaySyncDialogue reads those flags to show the sync dialogue or fall through to
 * PrePointerChecks.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using System.Collections.Generic;
using System.Collections;
using MiniJSON;
using System;
using Remy.UserInterface;
using Remy;
using Spine.Unity;
using DG.Tweening;


public partial class RYLevelMapScreen : RYUserInterface
{
    /// <summary>
    /// Refreshes the timer label and the free-spin indicators. For example, with 3 free trials
    /// configured and a stop count of 1, the timer is hidden. With a subscription adding 2 extra
    /// spins the allowance becomes 5. A free-spin count of 5 then updates the countdown, while a
    /// count of 4 shows the free-spin indicator.
    /// </summary>
    public void CheckButtonState()
    {
        // Convert.ToInt32 throws if the config value is not numeric.
        int iFreeSpinEvery = Convert.ToInt32(RYConfigManager.SharedInstance().GetIngredientsForSpinWheel(SpinWheelConfig.eFreeTrails));
        int totalSpinsUsed = RYUserConfigManager.SharedInstance().GetStopButtonCount();
        if (iFreeSpinEvery > totalSpinsUsed)
        {
            mTimerBackground.SetActive(false);
            mTimer.text = string.Empty;
        }
        else
        {
            mTimer.fontSize = 35;
            mTimerBackground.SetActive(true);
        }

        // Extra spins are added only while a subscription is active, its info is present and its
        // daily extra is zero or more, so a negative extra is ignored.
        if (RYSubscriptionManager.SharedInstance().IS_SUBCRIPTION_ACTIVE && RYSubscriptionManager.SharedInstance().CURRENT_SBCPTN_INFO != null &&
            RYSubscriptionManager.SharedInstance().CURRENT_SBCPTN_INFO.DIALY_EXTRA_SPIN >= 0)
        {
            iFreeSpinEvery += RYSubscriptionManager.SharedInstance().CURRENT_SBCPTN_INFO.DIALY_EXTRA_SPIN;
        }

        int totalSpinsAvailable = RYUserConfigManager.SharedInstance().GetFreeSpinCount();
        // Because of the short-circuit, HasFreeSpin runs only when server time is stored, and it
        // also toggles indicators as a side effect.
        if (PlayerPrefs.HasKey("current_time_new") && HasFreeSpin() == false)
        {
            UpdateExistingRemainingTime();
            GetTimerCountForNDays();
        }

        // When both branches apply, UpdateExistingRemainingTime runs twice in the same pass.
        if (iFreeSpinEvery <= totalSpinsAvailable)
        {
            UpdateExistingRemainingTime();
        }
        else
        {
            mTimerBackground.SetActive(false);
            mTimer.text = string.Empty;
            mFreeSpinAvailableIndicator.SetActive(true);
        }
    }

    /// <summary>
    /// Clears the total spin count, the first-tapped date and the timer_started flag, but only when
    /// the stored server time matches the first-tapped date to the exact tick. A difference of a
    /// single tick skips the reset.
    /// </summary>
    private void GetTimerCountForNDays()
    {
        if (PlayerPrefs.HasKey("current_time_new"))
        {
            // The stored value is a tick count kept as a string, so Convert.ToInt64 throws
            // FormatException if it is not numeric.
            System.DateTime currentTime = new System.DateTime(System.Convert.ToInt64(PlayerPrefs.GetString("current_time_new")));
            long date = RYUserConfigManager.SharedInstance().GetFirstTappedDate();
            System.DateTime expiresDate = new System.DateTime(date);

            if (currentTime.Ticks == expiresDate.Ticks)
            {
                RYUserConfigManager.SharedInstance().SetTotalSpinButtonCount(0);
                RYUserConfigManager.SharedInstance().SetFirstTappedDate(0);
                PlayerPrefs.SetInt("timer_started", 0);
            }
        }
    }

    /// <summary>
    /// Sets the next spin-wheel time to the server day's midnight plus the configured delay in
    /// minutes, or to the same offset on the next day if that moment has already passed. At 14:00
    /// with a 600-minute delay, 10:00 has passed, so the target is 10:00 tomorrow. With a
    /// 900-minute delay the target is 15:00 today.
    /// </summary>
    public void SetTargetTime()
    {
        if (PlayerPrefs.HasKey("current_time_new"))
        {
            System.DateTime currentTime = new System.DateTime(System.Convert.ToInt64(PlayerPrefs.GetString("current_time_new")));
            System.DateTime targetTime = currentTime;
            int spinTimeDelay = Convert.ToInt32(RYConfigManager.SharedInstance().GetIngredientsForSpinWheel(SpinWheelConfig.eSpinWheelTime));
            System.DateTime nextDate = targetTime.Date.AddMinutes(spinTimeDelay);
            // The <= comparison moves the target to the next day even when it equals the current
            // server time exactly.
            if (nextDate <= targetTime)
            {
                nextDate = targetTime.Date.AddDays(1).AddMinutes(spinTimeDelay);
            }

            RYUserConfigManager.SharedInstance().SetTargetTime(nextDate.Ticks);
        }
        else
        {
            // Without a stored server time, the time is requested first. On success SetTargetTime
            // runs again and CheckButtonState is scheduled every second with no initial delay. On
            // failure nothing is scheduled.
            RYUtilityManagerController.getServerTime(delegate (eResponseStatus resp)
            {
                if (resp == eResponseStatus.Success)
                {
                    SetTargetTime();
                    InvokeRepeating("CheckButtonState", 0, 1);
                }
                else
                {
                }
            });
        }
    }

    /// <summary>
    /// Returns true only when the target time is strictly earlier than the stored server time. In
    /// that case it hides the timer and shows the free-spin indicator, and shows the hand hint when
    /// the config and level conditions allow it. Otherwise it hides both indicators. When no server
    /// time is stored it returns false and leaves the indicators untouched.
    /// </summary>
    bool HasFreeSpin()
    {
        bool needDisplayDay = false;
        if (PlayerPrefs.HasKey("current_time_new"))
        {
            System.DateTime currentTime = new System.DateTime(System.Convert.ToInt64(PlayerPrefs.GetString("current_time_new")));
            System.DateTime targetTimer = currentTime;
            long value = RYUserConfigManager.SharedInstance().GetTargetTime();
            var targetDate = new System.DateTime(value);
            System.TimeSpan ts = targetDate.Subtract(targetTimer);
            // This check is strict (< 0), while UpdateExistingRemainingTime uses <= 0. At exactly
            // zero the counters reset but this method still returns false.
            if (ts.Ticks < 0)
            {
                needDisplayDay = true;
                mTimer.text = string.Empty;
                mTimerBackground.SetActive(false);
                bool m_spinButtonRequired = Convert.ToBoolean(RYConfigManager.SharedInstance().GetIngredientsForSpinWheel(SpinWheelConfig.eSpinButtonRequired));
                int m_freeSpinAvailableLevel = Convert.ToInt32(RYConfigManager.SharedInstance().GetIngredientsForSpinWheel(SpinWheelConfig.eFreeSpinAvailable));
                // Levels cleared is the LevelProgress count. With 5 entries and a threshold of 5,
                // the condition is met.
                bool levelCleared = RYUserConfigManager.SharedInstance().LevelProgress.Count >= m_freeSpinAvailableLevel;
                if (m_spinButtonRequired && levelCleared == true)
                {
                    // The hand shows while the stored value is 0 (the default when unset) or 1,
                    // and the value is then fixed at 1. Any other stored value keeps the hand
                    // hidden.
                    if ((PlayerPrefs.GetInt("spinwheel_levelmap_hand_shown", 0) == 0) || (PlayerPrefs.GetInt("spinwheel_levelmap_hand_shown", 0) == 1))
                    {
                        m_spinHandIndicatorShown = true;
                        PlayerPrefs.SetInt("spinwheel_levelmap_hand_shown", 1);
                        mFreeSpinAvailableHandIndicator.SetActive(true);
                    }
                    else
                    {
                        mFreeSpinAvailableHandIndicator.SetActive(false);
                    }
                }
                else
                {
                    mFreeSpinAvailableHandIndicator.SetActive(false);
                }
                mFreeSpinAvailableIndicator.SetActive(true);
            }
            else
            {
                mFreeSpinAvailableHandIndicator.SetActive(false);
                mFreeSpinAvailableIndicator.SetActive(false);
                needDisplayDay = false;

            }
        }
        return needDisplayDay;
    }

    /// <summary>
    /// Calls VideoAdsIndicator first. Once the target time is reached, it zeroes the spin, stop,
    /// gold-stop and free-spin counters and the timer_Completed and free_trail_count prefs. Before
    /// that, it shows the remaining time as hh:mm:ss.
    /// </summary>
    public void UpdateExistingRemainingTime()
    {
        if (PlayerPrefs.HasKey("current_time_new"))
        {
            VideoAdsIndicator();
            System.DateTime currentTimer = new System.DateTime(System.Convert.ToInt64(PlayerPrefs.GetString("current_time_new")));
            System.DateTime targetTimer = currentTimer;
            long value = RYUserConfigManager.SharedInstance().GetTargetTime();
            var targetDate = new System.DateTime(value);
            System.TimeSpan ts = targetDate.Subtract(targetTimer);

            // The reset repeats on every call for as long as the target stays at or behind server
            // time.
            if (ts.Ticks <= 0)
            {
                RYUserConfigManager.SharedInstance().SetSpinButtonCount(0);
                RYUserConfigManager.SharedInstance().SetStopButtonCount(0);
                RYUserConfigManager.SharedInstance().SetGoldStopButtonCount(0);

                mTimer.text = string.Empty;
                PlayerPrefs.SetInt("timer_Completed", 0);
                PlayerPrefs.SetInt("free_trail_count", 0);
                RYUserConfigManager.SharedInstance().SetFreeSpinCount(0);
            }
            else
            {
                // Only the Hours, Minutes and Seconds parts are shown, so a remaining 1 day 2 h 3
                // m 4 s displays as 02:03:04.
                mTimer.text = string.Format("{0}:{1}:{2}", ts.Hours.ToString("00"), ts.Minutes.ToString("00"), ts.Seconds.ToString("00"));
            }
        }
        else
        {

        }

    }

    /// <summary>
    /// Toggles isActiveExtraLevels, tinting the button green when it is on and white when it is
    /// off. Taps are ignored while m_canTakeButtonsClick is false.
    /// </summary>
    public void OnClickExtraLevelButton()
    {
        if (m_canTakeButtonsClick)
        {
            if (isActiveExtraLevels)
            {
                isActiveExtraLevels = false;
                mExtraLevelButton.GetComponent<Image>().color = new Color(1,1,1);
            }
            else
            {
                isActiveExtraLevels = true;
                mExtraLevelButton.GetComponent<Image>().color = new Color(0,1,0);

            }
        }
    }

    public override void OnDialogueExitAnimationCompleted()
    {
        // This calls the screen's own OnDisable method directly, before the base completion
        // handling runs.
        OnDisable();
        base.OnDialogueExitAnimationCompleted();
    }

    /// <summary>
    /// Shows the spin button only when the internet check reports a connection. The check runs as a
    /// coroutine, so visibility changes when its callback fires.
    /// </summary>
    private void CheckForSpinnerVisibility()
    {
        StartCoroutine(RYServerInterface.SharedInstance().CheckForInternet(delegate (bool isNetworkAvailable)
        {
            if (isNetworkAvailable)
            {
                mSpinButton.gameObject.SetActive(true);
            }
            else
            {
                mSpinButton.gameObject.SetActive(false);
            }
        }));
    }

    /// <summary>
    /// Prepares the map each time the screen starts to appear: tournament spines, native ad icon,
    /// hidden special-event icons, chef assets, the heart pulse, texts, lives, subscription UI and
    /// offer timers. The base entry handling runs last.
    /// </summary>
    public override void OnDialogueEntryAnimationStarted()
    {
        m_IntraTournamentSpine.AssignGiftLevelMapProperties();
        m_IntraTournamentSpine.ChangeSkin("yellow");
        m_IntraTournamentSpine.PlaySpineAnimation("Idle", true);

        m_InterTournamentSpine.AssignGiftLevelMapProperties();
        m_InterTournamentSpine.PlaySpineAnimation("Idle", true);

        m_individual_TournamentButton.SetActive(false);
        m_IndividualTournamentSpine.AssignGiftLevelMapProperties();
        m_IndividualTournamentSpine.PlaySpineAnimation("Idle1", true);

        // The intra badge flag is saved before UpdateIntraTournamentTimer and written back after
        // it, so that call cannot leave the flag changed.
        bool tournament_intra_badge_collected = RYRemyExtraDataHolderManager.SharedInstance().TOURNAMENT_INTRA_BADGE_COLLECTED;
        UpdateIntraTournamentTimer(string.Empty);

        RYRemyExtraDataHolderManager.SharedInstance().TOURNAMENT_INTRA_BADGE_COLLECTED = tournament_intra_badge_collected;

        SetOffSpecialEventIndicator();

        m_isDoneUpdatingLevelPointer = false;

        ResetJoincrewDisplayPerdayCount();
        StartCoroutine(fetchUpdatedAnnouncementConfig());

        CheckForTournamentButtons();

        AnnouncementIndicator.SetActive(RYAnnouncementManager.Instance.ShowIndicator);
        iPhonXtapBlockerImage.gameObject.SetActive(RYUtilities.IsDeviceIPhoneX());

        GameObject bannerParent = this.gameObject;
        RYAdsManager.SharedInstance().InitilizeNativeAds(bannerParent.transform.parent);

        OnInternetConnected();
        object remoteConfigObj = null;
        bool isNativeAdsDisplayRequired = false;
        // The ad config maps level numbers, as string keys, to booleans. Consecutive keys in
        // enumeration order form inclusive ranges, and the range's first key decides whether ads
        // are on.
        object nativeAdsDisplayInLevelMap = RYConfigManager.SharedInstance().GetAdsDisplayDetails(AdsDisplayInfo.eLevelRangeForNativeAdsInLevelMap);
        Dictionary<string, object> levelRangeAdsDisplayInLevelMap = new Dictionary<string, object>();
        List<string> listOfLevelRange = new List<string>();
        if (nativeAdsDisplayInLevelMap != null)
        {
            levelRangeAdsDisplayInLevelMap = nativeAdsDisplayInLevelMap as Dictionary<string, object>;
            if (levelRangeAdsDisplayInLevelMap != null)
            {

                listOfLevelRange = new List<string>(levelRangeAdsDisplayInLevelMap.Keys);

            }
        }
        // The current level is LevelProgress.Count + 1. With keys "1", "10", "20" mapped to true,
        // false and any value, level 5 falls in 1–10 and sets islevelSet. Level 15 falls in 10–20,
        // which is false. Level 10 matches the first range and stops the loop. With fewer than two
        // keys the loop does not run, and islevelSet keeps its earlier value.
        for (int index = 0; index < listOfLevelRange.Count - 1; index++)
        {
            int firstLevel = System.Convert.ToInt32(listOfLevelRange[index]);
            int lastLevel = System.Convert.ToInt32(listOfLevelRange[index + 1]);

            if ((RYUserConfigManager.SharedInstance().LevelProgress.Count + 1 >= firstLevel) && (RYUserConfigManager.SharedInstance().LevelProgress.Count + 1 <= lastLevel) && Convert.ToBoolean(levelRangeAdsDisplayInLevelMap[listOfLevelRange[index]]))
            {
                islevelSet = true;
                break;
            }
            else
            {
                islevelSet = false;
            }
        }
        remoteConfigObj = RYConfigManager.SharedInstance().GetAdsDisplayDetails(AdsDisplayInfo.eNativeAdsRequiredInLevelMap);
        // A missing config value counts as false.
        isNativeAdsDisplayRequired = remoteConfigObj != null ? Convert.ToBoolean(remoteConfigObj) : false;
        // The icon needs an available native ad, the config flag, a matching level range and a
        // loaded icon image. adsIndex is kept for OnClickAdsButton.
        if (RYNativeAdsManager.SharedInstance().isNativeAdsAvailable(Remy.AdsDisplayArea.eNativeAdsOnLevelMap) && (isNativeAdsDisplayRequired) && islevelSet)
        {
            adsIndex = RYNativeAdsManager.SharedInstance().GetNativeAdsIndex(Remy.AdsDisplayArea.eNativeAdsOnLevelMap);
            RYNativeAdsLoadandCache nativeAdDetails = RYNativeAdsManager.SharedInstance().GetNativeAdsDetails(adsIndex, Remy.AdsDisplayArea.eNativeAdsOnLevelMap);
            if (nativeAdDetails.isIconImageLoaded())
            {
                mNativeAdsButton.gameObject.SetActive(true);
                mNativeAdsimage.GetComponent<Image>().sprite = nativeAdDetails.GetIconImage();
            }
            else
            {
                mNativeAdsButton.gameObject.SetActive(false);
            }
        }
        else
        {
            mNativeAdsButton.gameObject.SetActive(false);
        }

        mSpecialEventButton.gameObject.SetActive(false);
        isSpecialEventIconDisplay = false;
        mSpecialEventIndicator.gameObject.SetActive(false);
        mSpecialEventHalloweenIndicator.gameObject.SetActive(false);

        // Snapshot of the IAP count at the moment the screen is entered.
        iapCountOfStart = RYUserConfigManager.SharedInstance().GetIAPCount();

        // "SetValue" defaults to 1, so the team-selection coroutine starts on the first entry and
        // then not again while the flag stays 0.
        if (PlayerPrefs.GetInt("SetValue", 1) == 1)
        {
            StartCoroutine(autoOpenTeamSelectionForChefUpgrade());
            PlayerPrefs.SetInt("SetValue", 0);
        }
        List<Languages> languagesList = new List<Languages>();
        languagesList.Add(Languages.eJapanese);
        // Applies the black-border font material to the energy text, passing a list that contains
        // only Japanese.
        RYLocalizationManager.SharedInstance().SetTextMat(currentEnergyText, FontMatType.eBlackBorder, languagesList);
        LoadChefSpineAsset();
        // Handlers that check !isAnimating ignore taps while this stays true.
        isAnimating = true;
        StartHeartAnimation();

        m_TipsString.text = RYLocalizationManager.SharedInstance().getLocalizedString("downloading_new_content");
        m_textNew.text = RYLocalizationManager.SharedInstance().getLocalizedString("newgamealert_icon_new");
        m_isHelpUIFromTutorials = false;

        isChefBoxShow = RYUserConfigManager.SharedInstance().CanShowChefBox();

        CheckForUnlimitedLives();
        m_specialOfferBOBSpine.gameObject.SetActive(false);
        m_specialOfferMelonSpine.gameObject.SetActive(false);
        m_seasonalChefOfferSpine.gameObject.SetActive(false);
        CheckForCustomMaxAttempts();
        UpdateSuppotCount(PlayerPrefs.GetInt("CustomerSupportMailCount", 0));
        mSpecialEventStarsParent.SetActive(false);
        SetRoundRobinStatus();
        RYSpecialOfferManagerBundle.SharedInstance().PAUSE_TIMER_LEVELMAP = false;
        CheckSpecialEvent();
        OnSubscriptionInitialized();
        SetSubscriptionHeartUI();
        RYRalvevioChurnConditionManager.SharedInstance().SetCustomMaxLevelsForRalvevioChurn();
        base.OnDialogueEntryAnimationStarted();
    }

    #region heart animation
    /// <summary>
    /// DOKill(false) stops any running heart tweens without completing them, so restarting does not
    /// stack a second pulse loop.
    /// </summary>
    private void StartHeartAnimation()
    {
        HeartImage.DOKill(false);
        IncreaseHeartSize();
    }

    private void IncreaseHeartSize()
    {
        // Each half hands off to the other in OnComplete, which makes an endless pulse: up to 1.15
        // scale in 0.5 s, then back to 1 over 1 s, for a 1.5 s cycle.
        HeartImage.DOScale(1.15f, 0.5f).OnComplete(DecreaseHeartSize);
    }

    private void DecreaseHeartSize()
    {
        HeartImage.DOScale(1f, 1f).OnComplete(IncreaseHeartSize);
    }
    #endregion
    #region pre point checking
    /// <summary>
    /// If an offer is due for auto display (index &gt; -1), it waits mWait02 and opens that offer.
    /// It then stores today's local device date under RoundRobinDateString and marks the round
    /// robin as shown. Otherwise it goes straight on to PrePointerChecks.
    /// </summary>
    private IEnumerator CheckForOfferPacks()
    {
        bool displayedOfferUI = false;

        int specialOfferIndex = RYSpecialOfferManagerBundle.SharedInstance().GetIndexOfSpecialOfferToAutoDisplay();

        if (specialOfferIndex > -1)
        {
            yield return mWait02;
            displayedOfferUI = true;
            OnClickSpecialOffersButtonAutoLaunch(true, specialOfferIndex);
        }

        if (!displayedOfferUI)
        {
            PrePointerChecks();
        }
        else
        {
            // DateTime.Now is the device's local clock, not the server time used by the spin
            // timer.
            string timeDate = System.DateTime.Now.Date.ToString();
            PlayerPrefs.SetString("RoundRobinDateString", timeDate);
            m_roundRobinShown = true;
        }
    }
    #endregion
    public void OnClickChefCrewButton()
    {
        if (m_canTakeButtonsClick && !isAnimating)
        {
            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01);

            // The current level is Count + 1. With a minimum of 10 and 8 levels cleared, level 9
            // is below the minimum, so a dialogue shows the required level.
            if (RYUserConfigManager.SharedInstance().LevelProgress.Count + 1 < RYConfigManager.SharedInstance().ChefCrewConfig.MinLevelToCreateCrew)
            {
                Dictionary<string, object> simpleDialogueFields = new Dictionary<string, object>();
                simpleDialogueFields["alert_type"] = SimpleAlertTypes.eCommonSlideInPanel;
                simpleDialogueFields["title"] = "crew_min_level_requirement_title";
                simpleDialogueFields["desc"] = string.Format(RYLocalizationManager.SharedInstance().getLocalizedString("crew_min_level_requirement_desc"), RYConfigManager.SharedInstance().ChefCrewConfig.MinLevelToCreateCrew.ToString());
                simpleDialogueFields["bob_animation_name"] = "encouraging";

                RYUserInterfaceManager.SharedInstance().mSimpleDialogue.DisplaySimpleDialogue(simpleDialogueFields);

            }
            else
            {
                ResetAnimation();
                // Players without a crew username enter a name first. Everyone else goes straight
                // to the crew screen.
                if (string.IsNullOrEmpty(RYUserConfigManager.SharedInstance().GetUsernameInCrew()))
                {
                    RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.UICrewEnterName, null);
                }
                else
                {
                    RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.UIChefCrewScreen, null);
                }
            }


        }
    }

    public void OnClickTournamentIntra()
    {
        if (m_canTakeButtonsClick && !isAnimating)
        {
            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01);

            // Does nothing until the intra tournament info is both present and downloaded.
            if (RYTournamentManagerIntra.SharedInstance().CURRENT_INTRA_TOURNAMENT_INFO != null && RYTournamentManagerIntra.SharedInstance().IS_TOURNAMENT_INFO_DOWNLOADED)
            {
                ResetAnimation();


                if (RYTournamentManagerIntra.SharedInstance().IS_TOURNAMENT_FINISHED)
                {
                    RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.Tournament_Intra_Finished, null);
                }
                else
                {
                    // The running screen opens if the player has any badges or has reached the
                    // server target score. Otherwise the intro screen opens.
                    if (RYTournamentManagerIntra.SharedInstance().SELF_TOTAL_BADGES > 0 || RYTournamentManagerIntra.SharedInstance().CURRENT_INTRA_TOURNAMENT_INFO.SERVER_TOURNAMENT_DETAILS.Score >= RYTournamentManagerIntra.SharedInstance().CURRENT_INTRA_TOURNAMENT_INFO.SERVER_TOURNAMENT_DETAILS.Target)
                    {
                        RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.Tournament_Intra_Running, null);
                        m_IntraTournamentSpine.PlaySpineAnimation("Idle", true, null);
                    }

                    else
                    {
                        RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.Tournament_Intra_Intro, null);
                    }
                }
            }
        }
    }

    public void OnClickTournamentInter()
    {
        if (m_canTakeButtonsClick && !isAnimating)
        {
            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01);
            ResetAnimation();
            RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.CrewInterTournamentUI);
        }
    }

    public void OnClickIndividualTournament()
    {
        if (m_canTakeButtonsClick && !isAnimating)
        {
            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01);
            // Without a crew username, the name-entry screen opens with this screen's state as the
            // source. Otherwise the individual tournament opens.
            if (string.IsNullOrEmpty(RYUserConfigManager.SharedInstance().GetUsernameInCrew()))
            {
                ResetAnimation();
                UserInterfaceCommunicationData ui_data = new UserInterfaceCommunicationData(UI_STATE, AlertStatus.eNuetral, true);
                RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.UICrewEnterNameIndividual, ui_data);
            }
            else
            {
                ResetAnimation();
                RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.CrewIndividualTournamentUI);
            }
        }

    }

    public void OnClickBadgeChest()
    {
        if (m_canTakeButtonsClick && !isAnimating)
        {
            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01);
            ResetAnimation();
            RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.BadgeChestScreen);
        }
    }

    public void OnClickAdsButton()
    {
        if (m_canTakeButtonsClick && !isAnimating)
        {
            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01);
            ResetAnimation();

            Dictionary<string, object> ui_params = new Dictionary<string, object>();
            // Passes the adsIndex chosen when the screen was entered, so the pop-up shows the same
            // ad as the level-map icon.
            ui_params["ads_index"] = adsIndex;
            ui_params["ads_display_area"] = Remy.AdsDisplayArea.eNativeAdsOnLevelMap;
            UserInterfaceCommunicationData ui_data = new UserInterfaceCommunicationData(UI_STATE, AlertStatus.eNuetral, ui_params);
            RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.AdsDisplayPopUp, ui_data);

        }
    }
    private void CheckForCustomMaxAttempts()
    {
        RYRalveVioEventManager.SharedInstance().CheckForCustomMaxAttempts();
    }

    /// <summary>
    /// Activates exactly one of the three offer spines according to the current level-map offer
    /// type. Combos use the melon spine, a seasonal chef offer uses the elf chef spine, and any
    /// other type uses the BOB spine.
    /// </summary>
    private void SetUpSpecialOfferSpine()
    {
        if (RYSpecialOfferManagerBundle.SharedInstance().LevelmapOfferToShow().mOfferType == RYSpecialOfferManagerBundle.OfferType.eCombos)
        {
            m_specialOfferBOBSpine.gameObject.SetActive(false);
            m_specialOfferMelonSpine.gameObject.SetActive(true);
            m_seasonalChefOfferSpine.gameObject.SetActive(false);
            m_specialOfferMelonSpine.AssignSpecialOfferUIProperties();
            m_specialOfferMelonSpine.PlayAnimation(RYSpecialOfferManagerBundle.SharedInstance().GetComboPackSkinName(false, true), RYSpecialOfferManagerBundle.SharedInstance().GetComboPackSkinName(true, false));
        }
        else if (RYSpecialOfferManagerBundle.SharedInstance().LevelmapOfferToShow().mOfferType == RYSpecialOfferManagerBundle.OfferType.eSeasonalChef)
        {
            m_specialOfferBOBSpine.gameObject.SetActive(false);
            m_specialOfferMelonSpine.gameObject.SetActive(false);
            m_seasonalChefOfferSpine.gameObject.SetActive(true);
            m_seasonalChefOfferSpine.AssignUISpineProperties(m_ElfChefOfferSkelitonDataAssets);
            m_seasonalChefOfferSpine.PlayAnimation("elf_chef_offer");
        }
        else
        {
            m_specialOfferBOBSpine.gameObject.SetActive(true);
            m_specialOfferMelonSpine.gameObject.SetActive(false);
            m_seasonalChefOfferSpine.gameObject.SetActive(false);
            m_specialOfferBOBSpine.AssignSpecialOfferUIProperties();
            m_specialOfferBOBSpine.PlayAnimation(RYSpecialOfferManagerBundle.SharedInstance().GetSpecialOfferAnimationName(),
                                                RYSpecialOfferManagerBundle.SharedInstance().GetSpecialOfferSkinName());
        }
    }

    /// <summary>
    /// Clears the level-map offer flag and raises the offer-pack event before clearing the local
    /// flag.
    /// </summary>
    public void HideSpecialOfferIcon()
    {
        RYSpecialOfferManagerBundle.SharedInstance().IS_OFFER_SHOWING_LEVELMAP = false;
        GameEventManager.Instance.onEventOfferPackShow();
        isSpecialOfferShow = false;
    }

    /// <summary>
    /// An auto launch bypasses the m_canTakeButtonsClick gate. The level-map offer timer is paused
    /// before the bundle screen opens, and "auto_launch" is added only for auto launches.
    /// </summary>
    public void OnClickSpecialOffersButtonAutoLaunch(bool isFromAutoLaunch, int offerIndex)
    {
        if (m_canTakeButtonsClick || isFromAutoLaunch)
        {
            RYSpecialOfferManagerBundle.SharedInstance().PAUSE_TIMER_LEVELMAP = true;
            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01);

            RYAnalyticsEventManager.SharedInstance().ButtonTaps("StarterPack Button");

            ResetAnimation();

            Dictionary<string, object> data = new Dictionary<string, object>();

            if (isFromAutoLaunch)
            {
                data.Add("auto_launch", true);
            }

            data.Add("offer_index", offerIndex);

            UserInterfaceCommunicationData ui_data = new UserInterfaceCommunicationData(UserInterfaceStates.LevelMap, AlertStatus.eNuetral, data);
            RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.SpecialOfferBundle, ui_data);

        }
    }

    public void OnClickSpecialOffersButton()
    {
        if (m_canTakeButtonsClick)
        {

            RYSpecialOfferManagerBundle.SharedInstance().PAUSE_TIMER_LEVELMAP = true;
            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01);

            RYAnalyticsEventManager.SharedInstance().ButtonTaps("StarterPack Button");

            ResetAnimation();
            Dictionary<string, object> data = new Dictionary<string, object>();

            // A seasonal chef offer (index 0 or more) takes precedence, and the priority offer is
            // used only when none exists.
            int offerIndex = RYSpecialOfferManagerBundle.SharedInstance().GetSeasonalChefOfferIndex();
            if (offerIndex < 0)
            {
                offerIndex = RYSpecialOfferManagerBundle.SharedInstance().GetPriorityOfferIndex();
            }

            data.Add("offer_index", offerIndex);
            UserInterfaceCommunicationData ui_data = new UserInterfaceCommunicationData(UserInterfaceStates.LevelMap, AlertStatus.eNuetral, data);
            RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.SpecialOfferBundle, ui_data);
        }
    }

    private void CheckLoginToGameCenter()
    {
        int isFirstLaunch = PlayerPrefs.GetInt("IsFirstLaunch", 1);

        int iLaunched = PlayerPrefs.GetInt("enable_gc_login", 0);

        // "enable_gc_login" is a one-shot flag. It is reset to 0 whenever it is found set, even
        // when Game Center is not logged in and no sync runs.
        if (iLaunched == 1)
        {
            PlayerPrefs.SetInt("enable_gc_login", 0);
            if (RYGameCenterManager.SharedInstance().IsGameCenterLoggedIn())
            {
                CheckForSync();
            }
            else
            {
            }
        }
        else
        { }
    }

    /// <summary>
    /// Runs only while the continue button has not been recorded and "should_check_sync" is 1. If a
    /// social login exists, it requests the best saved game. The server's quick_data is unpacked
    /// into GameSync_* prefs, and a Failure response posts local progress instead.
    /// </summary>
    public void CheckForSync()
    {
        int iContinueClicked = PlayerPrefs.GetInt("sync_continue_clicked", 0);

        bool shouldDoSync = PlayerPrefs.GetInt("should_check_sync", 0) == 1;

        displayedSyncDialogue = false;
        if (iContinueClicked != 1 && shouldDoSync)
        {
            // && binds tighter than ||, so this reads as (Facebook logged in with a user) or (Game
            // Center logged in with an id).
            bool isAnyNetworkConnected = (RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN && RYFacebookManager.SharedInstance().CurrentUser != null ||
                                          RYGameCenterManager.SharedInstance().IsGameCenterLoggedIn() && RYGameCenterManager.SharedInstance().GetGameCenterId() != null);

            //perform sync only if any of network connected
            if (isAnyNetworkConnected)
            {
                RYServerInterface.SharedInstance().CheckBestGame(delegate (RYServerResponse resp)
                {
                    if (resp.m_status == eResponseStatus.Success)
                    {
                        if (resp.m_data != null)
                        {
                            Dictionary<string, object> respDict = resp.m_data as Dictionary<string, object>;
                            if (respDict != null && respDict.ContainsKey("quick_data"))
                            {
                                // quick_data arrives as a JSON string nested in the response and
                                // is parsed separately. "level" is required, and reading it throws
                                // if it is absent. "star" and "gold" default to 0.
                                Dictionary<string, object> qickData = (Dictionary<string, object>)Json.Deserialize(respDict["quick_data"].ToString());

                                if (qickData != null)
                                {
                                    int cloudLevel = System.Convert.ToInt32(qickData["level"]);

                                    int cloud_stars = qickData.ContainsKey("star") ? Convert.ToInt32(qickData["star"]) : 0;
                                    int cloud_gold = qickData.ContainsKey("gold") ? Convert.ToInt32(qickData["gold"]) : 0;

                                    int localLevel = RYUserConfigManager.SharedInstance().LevelProgress.Count;

                                    PlayerPrefs.SetInt("GameSync_HasCloudProgress", 1);
                                    PlayerPrefs.SetInt("GameSync_CloudLevel", cloudLevel);
                                    PlayerPrefs.SetInt("GameSync_Stars", cloud_stars);
                                    PlayerPrefs.SetInt("GameSync_GOldBars", cloud_gold);
                                }
                            }
                        }
                    }
                    else if (resp.m_status == eResponseStatus.Failure)
                    {

                        // Any status other than Success or Failure leaves the prefs unchanged.
                        GameSyncManager.SharedInstance().PostUserProgressToServer();

                    }

                });
            }
            if (!displayedSyncDialogue)
            {
                // Decides based on the cloud-progress flag held in PlayerPrefs at the moment it
                // runs.
                CanDisplaySyncDialogue();

            }
        }
    }

    /// <summary>
    /// Shows the sync dialogue only when a social login exists, the continue button has not been
    /// recorded, the level map is the current UI and cloud progress is flagged. Without a login or
    /// off the level map, it clears the cloud flag. When called from the pre-pointer path and no
    /// dialogue is shown, it continues with PrePointerChecks.
    /// </summary>
    public void CanDisplaySyncDialogue(bool fromPrePointer = false)
    {
        int iContinueClicked = PlayerPrefs.GetInt("sync_continue_clicked", 0);
        int hasCloudProgress = PlayerPrefs.GetInt("GameSync_HasCloudProgress", 0);

        Remy.UserInterface.RYUserInterface currentUserInteface = RYUserInterfaceManager.SharedInstance().CURRENT_UI;

        bool checkForUIState = iContinueClicked != 1 && currentUserInteface != null && currentUserInteface.UI_STATE == Remy.UserInterface.UserInterfaceStates.LevelMap;

        bool isAnyNetworkConnected = (RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN && RYFacebookManager.SharedInstance().CurrentUser != null ||
                                      RYGameCenterManager.SharedInstance().IsGameCenterLoggedIn() && RYGameCenterManager.SharedInstance().GetGameCenterId() != null);

        if (isAnyNetworkConnected && checkForUIState)
        {
            if (hasCloudProgress == 1)
            {

                // Records whether this dialogue came from the pre-pointer path, for use when the
                // dialogue is handled.
                m_isSyncDialogueFromPrePoiCheck = fromPrePointer;
                Dictionary<string, object> simpleDialogueFields = new Dictionary<string, object>();
                simpleDialogueFields["alert_type"] = SimpleAlertTypes.eGameSyncDialogue;
                simpleDialogueFields["bob_animation_name"] = "choose_01";
                displayedSyncDialogue = true;
                RYUserInterfaceManager.SharedInstance().mSimpleDialogue.DisplaySimpleDialogue(simpleDialogueFields);
            }
            else if (fromPrePointer)
            {
                PrePointerChecks();
            }
        }
        else
        {
            PlayerPrefs.SetInt("GameSync_HasCloudProgress", 0);
            if (fromPrePointer)
            {
                PrePointerChecks();
            }
        }
    }

    /// <summary>
    /// Opens the gift credit screen after mWait02 when credit items exist. Otherwise it continues
    /// with PrePointerChecks.
    /// </summary>
    private IEnumerator DisplayPromotionalIAPDialogue()
    {
        Dictionary<AppleWatchRewardType, int> creditItems = null;

        if (creditItems != null)
        {
            yield return mWait02;
            ResetAnimation();
            RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.GiftFromUsRewardCredit, new UserInterfaceCommunicationData(UI_STATE, AlertStatus.eNuetral, creditItems));
        }
        else
        {
            PrePointerChecks();

        }
    }

    /// <summary>
    /// Loads the BOB spine skeleton data only once more than two levels are cleared.
    /// </summary>
    private void LoadChefSpineAsset()
    {
        if (RYUserConfigManager.SharedInstance().LevelProgress.Count > 2)
            RYCellDisplayManager.SharedInstance().getUIBobSpineData().GetSkeletonData(false);
    }
}
