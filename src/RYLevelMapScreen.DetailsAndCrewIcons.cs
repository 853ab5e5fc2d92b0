using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using System.Collections;
using System.Collections.Generic;
using Remy;
using Remy.UserInterface;

#if UNITY_ANDROID || UNITY_IOS
using Firebase;
using Firebase.Extensions;
#endif

#if UNITY_ANDROID
using Facebook.Unity;
#endif
using System;
using SimpleFramework.UI;
using ZaldaLia.ClanSystem;
using AccountKitManager;
using TMPro;
using DG.Tweening;
using Spine.Unity;
using Spine;
#if Enable_localPush_Reminder
using Unity.Notifications.Android;
#endif

public partial class RYLevelMapScreen : RYUserInterface
{
    private void OnInternetConnected()
    {
        RYServerInterface.SharedInstance().getCurrentTimeFromServer((resp) =>
        {
            if (resp != null && resp.m_status == eResponseStatus.Success)
            {
                Dictionary<string, object> responseDict = resp.m_data as Dictionary<string, object>;
                double timeStampFromJson = Convert.ToDouble(responseDict["server_time"].ToString());
                System.DateTime responseTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
                //add it to current date to get the actual utc time
                responseTime = responseTime.AddSeconds(timeStampFromJson);
                UnityEngine.PlayerPrefs.DeleteKey("current_time_new");
                UnityEngine.PlayerPrefs.SetString("current_time_new", responseTime.Ticks.ToString());
                RYUserConfigManager.SharedInstance().SaveInstallTime(responseTime);
                CancelInvoke("CheckButtonState");
                InvokeRepeating("CheckButtonState", 0, 1f);
            }
            else
            {
                CustomDebug.Log("SERVER TIMING FAILED!!!");
            }
        });
    }

    void OnDisable()
    {
        RYServerInterface.SharedInstance().OnNetworkNotifier -= NetworkConnectionStatus;
        CancelInvoke("CheckButtonState");
        GameEventManager.Instance.EventOnSimpleDialogueClose -= OnSimpleDialogueClosed;
        GameEventManager.Instance.LevelPressed -= LevelPressed;
        GameEventManager.Instance.EventSetEnergyText -= EventSetEnergyText;
        GameEventManager.Instance.EventSetEnergyTimerText -= EventSetEnergyTimerText;
        GameEventManager.Instance.UpdateStarsCurrency -= UpdateStarsCurrency;
        GameEventManager.Instance.UpdateGoldCurrency -= UpdateGoldCurrency;
        GameEventManager.Instance.EventPlayCityNameAnim -= EventPlayCityNameAnim;
        GameEventManager.Instance.EventUpdateSpecialOfferTimer -= UpdateTimerText;
        GameEventManager.Instance.EventUpdateLocalStarterPackTimer -= UpdateTimerText;
        GameEventManager.Instance.EventCompleateSpecialOfferTimer -= CompletedTimer;
        GameEventManager.Instance.EventCompleateLocalStarterPackTimer -= CompletedTimer;
        GameEventManager.Instance.EventUpdateUnlimitedLivesTimer -= UpdateUnlimitedLivesTimerText;
        GameEventManager.Instance.EventCompleteUnlimitedLivesTimer -= CompleteUnlimitedLivesTimerText;
        GameEventManager.Instance.EventCompletedForSpecialEventTimer -= OnSpecialEventTimerComplete;
        GameEventManager.Instance.SpecialEventTimerText -= OnSpecialEventTimerUpdate;
        GameEventManager.Instance.EventServerTimeUpdated -= CheckSpecialEvent;
        GameEventManager.Instance.EventServerTimeUpdated -= CheckSpinTimer;
        GameEventManager.Instance.EventForcedTutorialClicked -= OnForcedtutClicked;
        GameEventManager.Instance.EventUnlimitedHeartActivated -= CheckForUnlimitedLives;
        GameEventManager.Instance.EventTournamentButtonShow -= OnClanJoinOrLeave;

        GameEventManager.Instance.IntraTournamentTimerUpdate -= UpdateIntraTournamentTimer;

        GameEventManager.Instance.EventSubscriptionInitialized -= OnSubscriptionInitialized;
        GameEventManager.Instance.SubscriptionFreeTrialTimerLevelMap -= OnSubscriptionFreeTrialTimerLevelMap;
        GameEventManager.Instance.SubscriptionFreeTrialTimerFinished -= OnSubscriptionFreeTrialTimerFinished;
        GameEventManager.Instance.EventSubscriptionActivated -= OnEventSubscriptionActivated;

        if (m_spinHandIndicatorShown)
        {
            PlayerPrefs.SetInt("spinwheel_levelmap_hand_shown", 2);
        }
    }

    public void UpdateSuppotCount(int count)
    {
        if (count > 0)
        {
            SupportButtonCountParent.SetActive(true);
        }
        else
        {
            SupportButtonCountParent.SetActive(false);
        }
    }

    private void UpdateAchievementCount()
    {
        AchievementButtonCountParent.SetActive(false);
        int count = RYAchievementManager.SharedInstance().GetUnClaimedCount();
        if (count > 0)
        {
            AchievementButtonCountParent.SetActive(true);
            AchievementButtonCountText.text = count.ToString();
        }
    }

    void UpdateFbMsgCount()
    {

    }

    public bool checkTimeGapBetweenAds(int timeduration)
    {
        bool Ads_showReqd = false;
        m_fromNewWorldUnlock = false;
        if (!PlayerPrefs.HasKey("Ads_LastShownTime_inLevelComplete_INTER"))
        {
            Ads_showReqd = true;
        }
        else
        {
            long ticks = Convert.ToInt64(PlayerPrefs.GetString("Ads_LastShownTime_inLevelComplete_INTER"));
            System.DateTime lastShownAdtime = System.DateTime.FromBinary(ticks);
            double intervalInSec = System.DateTime.Now.Subtract(lastShownAdtime).TotalMinutes;
            if (intervalInSec > timeduration)
            {
                Ads_showReqd = true;
            }
        }
        return Ads_showReqd;
    }

    public override void UpdateDetails(object data)
    {
        mSplashImage.sprite = Resources.Load<Sprite>("Sprites/splash");
        mEventBlocker.raycastTarget = true;
        RYUserInterfaceManager.SharedInstance().mTutorials.CloseTutorials();

        base.UpdateDetails(data);
        m_shouldShowTeamSelection = false;
        m_fromNewWorldUnlock = false;
        m_isMoreLevelsIndication = false;
        if (data != null)
        {
            try
            {
                UserInterfaceCommunicationData uiComData = data as UserInterfaceCommunicationData;
                switch (uiComData.mSourceState)
                {
                    case UserInterfaceStates.LevelComplete:
                        {
                            Dictionary<string, object> otherData = uiComData.mOtherData as Dictionary<string, object>;
                            if (otherData != null && otherData.ContainsKey("newWorldUnlock"))
                            {
                                m_canTakeButtonsClick = false;
                            }
                            object data1 = RYConfigManager.SharedInstance().GetAdsDisplayDetails(AdsDisplayInfo.eInterestitialAdsRequiredInLevelComplete);

                            bool showLvlComplAds = data1 != null ? Convert.ToBoolean(data1) : false;
                            if (!RYAdsManager.SharedInstance().IS_SKIP_BUTTON_CLICKED && RYAdsManager.SharedInstance().IsAdsAvailable(AdsType.eInterstitial, AdsDisplayArea.eInterestitialInLevelCompleteScreen) && showLvlComplAds)
                            {
                                RYAdsManager.SharedInstance().ShowAdsForType(AdsType.eInterstitial, (bool response, bool value) =>
                                {
                                    bool soundEnabled = PlayerPrefs.GetInt("sound_enabled", 1) == 0 ? false : true;
                                    if (soundEnabled)
                                    {
                                        PlayerPrefs.SetInt("music_enabled", 1);
                                        RYSoundManager.SharedInstance().PlayBGMusic(AudioClips.level_map);
                                    }
                                    if (response == true)
                                    {
                                        RYAnalyticsEventManager.SharedInstance().Ads_Interaction(AdsType.eInterstitial, AdsDisplayArea.eInterestitialInLevelCompleteScreen);
                                    }
                                }, AdsDisplayArea.eInterestitialInLevelCompleteScreen, "Levelmap_ReturnLevelUp");
                            }
                            else
                            {
                                CustomDebug.Log("NO ADS AVAILABLE @@@@");
                            }
                            RYAdsManager.SharedInstance().IS_SKIP_BUTTON_CLICKED = false;
                            break;
                        }
                    case UserInterfaceStates.NewWorldUnlocked:
                        {
                            m_fromNewWorldUnlock = true;
                            mNxtDialogue = NextDialogueEnums.eJournalDayComplete;
                            break;
                        }

                    case UserInterfaceStates.NewChefOpenScreen:
                        {
                            Dictionary<string, object> otherData = uiComData.mOtherData as Dictionary<string, object>;
                            if (otherData != null && otherData.ContainsKey("Ads_Display1"))
                            {
                                isChefButtonClosed = false;
                            }
                            break;
                        }
                }
            }
            catch
            {
                CustomDebug.Log("LEVEL MAP SCREEN >>> ERROR >> DATA >> " + data.ToString());
            }
        }

        if (RYJournalManager.SharedInstance().SET_JOURNAL)
        {
            RYJournalManager.SharedInstance().SET_JOURNAL = false;
            RYJournalManager.SharedInstance().JournalSetup();
        }

        SetSubscriptionHeartUI();
    }

    public void PointerMoveCompleted()
    {
        m_canTakeButtonsClick = true;
    }

    public void OnClickJournalButtonClick()
    {
        if (RYConfigManager.SharedInstance().IsJournalEnabled())
        {
            ResetAnimation();
            RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.ChefJournal, null);
        }
    }

    IEnumerator JournalAutoOpenCheck()
    {
        if (RYConfigManager.SharedInstance().IsJournalEnabled() && RYJournalManager.SharedInstance().CanShowJournal())
        {
            var currentLevel = RYUserConfigManager.SharedInstance().LevelProgress.Count + 1;
            if (!RYJournalManager.SharedInstance().IsDayCleared() && RYJournalManager.SharedInstance().IsLastLevelOfDayCrossed(currentLevel))
            {
                RYJournalManager.SharedInstance().ForceUpdateTask();
            }

            if (RYJournalManager.SharedInstance().TASK_CLEARED || RYJournalManager.SharedInstance().IsDayCleared())
            {
                yield return mWait05;
                RYJournalManager.SharedInstance().JOURNAL_AUTO_OPENED = true;
                RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.ChefJournal, null);
            }
            else
            {
                PrePointerChecks();
            }
        }
        else
        {
            PrePointerChecks();
        }

        yield return null;
    }


    void TeamSelectionFromWorldUnlock()
    {
        if (m_shouldShowTeamSelection && !RYUserInterfaceManager.SharedInstance().mSimpleDialogue.gameObject.activeSelf)
        {
            m_teamSelectionUserData = new UserInterfaceCommunicationData(UI_STATE, AlertStatus.eNuetral, true);
            StartCoroutine(autoOpenTeamSelection());

        }
        else
        {
            mNxtDialogue = (NextDialogueEnums)((int)NextDialogueEnums.eTeamSelectionFromWorldUnlock + 1);
            PrePointerChecks();
        }
    }

    void CheckForDeeplinkRewardDialogue()
    {
        int testId = PlayerPrefs.GetInt("deepLink_id", -1);
        RYUtilities.LogText("deepLink_id : " + testId);
        if (testId != -1)
        {
            RYFacebookManager.SharedInstance().CheckIfDeeplinkOfferDisplay(testId, isOfferDisplayed =>
            {
                if (!isOfferDisplayed)
                {
                    PrePointerChecks();
                }
            });
        }
        else
        {
            PrePointerChecks();
        }

    }

    void OnDestroy()
    {
        RYServerInterface.SharedInstance().OnNetworkNotifier -= NetworkConnectionStatus;

    }

    public void OnClickSpecialEventButton()
    {
        PlayerPrefs.SetInt("specialEventAutoPopUpShownOnce", 1);

        if (RYSpecialEventManager.SharedInstance().IsSpecialEventActive() &&
            !RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_TIMER_RUNNING) 
        {
            PlayerPrefs.SetInt("specialEventInfoShownOnce", 0);
        }

        if (PlayerPrefs.GetInt("specialEventInfoShownOnce", 0) == 0)
        {
            if (!m_fromTimeExpiredDialoge)
            {
                m_specialEventPrePointerMove = false;
                PlayerPrefs.SetInt("specialEventSelectedLevel", 0);

                //Reset failed attempts before starting event
                PlayerPrefs.SetInt("specialEventIsFailed", 0);
                PlayerPrefs.SetInt("specialEventFailCount", 0);

                PlayerPrefs.SetInt("specialEventInfoShownOnce", 1);
                SpecialEventType eVentType = (SpecialEventType)Convert.ToInt32(RYSpecialEventDetailManager.SharedInstance().GetDataFromParam(SpecialEventParam.eEventtype));
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict["alert_type"] = SimpleAlertTypes.eInfoScreen;
                if (eVentType == SpecialEventType.e2D_Event)
                {
                    dict["title"] = "halloween_event_title";
                    dict["desc"] = "halloween_event_desc";
                }
                else
                {
                    dict["title"] = "event_title";
                    dict["desc"] = "event_desc";
                }
                dict["ok_btn_text"] = "spinner_start";
                dict["showTimer"] = true;
                dict["should_enable_closebtn"] = true;

                HeartType splHeartType = (HeartType)Convert.ToInt32(RYSpecialEventDetailManager.SharedInstance().GetDataFromParam(SpecialEventParam.eHeartType));
                if (splHeartType == HeartType.eSpecialEventHeart)
                {
                    RYSpecialEventEnergyController.SharedInstance().SetFullEnergy();
                }

                RYUserInterfaceManager.SharedInstance().mSimpleDialogue.DisplaySimpleDialogue(dict);

                RYAnalyticsEventManager.SharedInstance().SpecialEventStart(RYSpecialEventDetailManager.SharedInstance().GetDataFromParam(SpecialEventParam.eEventName).ToString());
            }

            if (m_fromTimeExpiredDialoge == true && m_specialEventPrePointerMove == true)
            {
                m_specialEventPrePointerMove = false;
                PrePointerChecks();
            }

            m_fromTimeExpiredDialoge = false;
        }
        else
        {
            if (!RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_TIMER_RUNNING) return;

            if (m_specialEventPrePointerMove)
            {
                m_specialEventPrePointerMove = false;
                PrePointerChecks();
            }
            else
            {
                RYChunkManager.SharedInstance().ResetValues(false);
                RYSpecialEventManager.SharedInstance().SHOULD_SHOW_SPAN_ANIMATION = true;
                RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.SpecialEventScreen);
            }
        }
    }

    public void OnClickSpecialEventIndicatorButton()
    {
        if(m_canTakeButtonsClick && !isAnimating)
        {
            Dictionary<string, System.Object> dict = new Dictionary<string, System.Object>();
            dict["alert_type"] = SimpleAlertTypes.eCommonSlideInPanel;
            dict["title"] = "hlween_special_event_indication_title";
            dict["desc"] = string.Format(RYLocalizationManager.SharedInstance().getLocalizedString("hlween_special_event_indication_desc"),RYConfigManager.SharedInstance().getSpecialEventButtonOnLevel().ToString());
            dict["bob_animation_name"] = "encouraging";
            RYUserInterfaceManager.SharedInstance().mSimpleDialogue.DisplaySimpleDialogue(dict);
        }
    }

    public bool IsPrePointerExecuting()
    {
        return m_prePointerCheckExecuting;
    }

    IEnumerator fetchUpdatedAnnouncementConfig()
    {
        yield return null;

        if (RYAnnouncementManager.Instance.IsUpdateAnnouncementConfigRequired)
        {
            RYAnnouncementManager.Instance.UpdateAnnoucemntConfig((val) =>
            {
                if (val)
                {
                    var updatedIds = RYAnnouncementManager.Instance.GetAllAnnoucementsIds();
                    var currentIds = RYUserConfigManager.SharedInstance().GetListOfViewedAnnouncementIds();

                    for (int i = 0; i < updatedIds.Count; i++)
                    {
                        bool found = false;
                        if (currentIds != null)
                        {
                            for (int j = 0; j < currentIds.Count; j++)
                            {
                                if (currentIds[j] == updatedIds[i])
                                {
                                    found = true;
                                    break;
                                }
                            }
                        }

                        if (!found)
                        {
                            RYAnnouncementManager.Instance.ShowIndicator = true;
                            try
                            {
                                AnnouncementIndicator.SetActive(RYAnnouncementManager.Instance.ShowIndicator);
                            }
                            catch
                            {

                            }
                            break;
                        }
                    }
                }
            }, true);
        }
    }

    public void OnCLickSubscriptionBtton()
    {
        ResetAnimation();
        RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.SubscriptionAllScreen);
    }

    void OnSubscriptionInitialized()
    {

        if (RYConfigManager.SharedInstance().CanShowSubscriptionIconInLevelMap() && RYSubscriptionManager.SharedInstance().IS_SUB_INITIALIZED)
        {
            if (RYSubscriptionManager.SharedInstance().IS_SUBCRIPTION_ACTIVE && RYSubscriptionManager.SharedInstance().HAS_FREE_TRIAL)
            {
                m_sub_mode_text.text = RYLocalizationManager.SharedInstance().getLocalizedString("subscription_lvlmap_freetrial");
                m_subscriptionButton.SetActive(true);
            }
            else if (!RYSubscriptionManager.SharedInstance().IS_SUBCRIPTION_ACTIVE)
            {
                m_sub_mode_text.text = RYLocalizationManager.SharedInstance().getLocalizedString("subscription_lvlmap_nofreetrial");
                m_subscriptionButton.SetActive(true);
            }
            else
            {
                m_subscriptionButton.SetActive(false);
            }
        }
        else
        {
            m_subscriptionButton.SetActive(false);
        }

        SetSubscriptionHeartUI();
    }

    void OnSubscriptionFreeTrialTimerLevelMap(string timerVal)
    {
        m_sub_freetrial_timer_bg.gameObject.SetActive(true);
        m_sub_freetrial_timer_text.text = timerVal;
    }

    void OnSubscriptionFreeTrialTimerFinished()
    {
        m_sub_freetrial_timer_bg.gameObject.SetActive(false);
        m_sub_freetrial_timer_text.text = string.Empty;
    }

    void OnEventSubscriptionActivated(bool activeStatus)
    {
        SetSubscriptionHeartUI();
    }

    void SetSubscriptionHeartUI()
    {
        if (RYSubscriptionManager.SharedInstance().IS_SUBCRIPTION_ACTIVE && !RYUnlimitedLivesManager.SharedInstance().IsUnlimitedLivesEnabled())
        {
            if ((RYSubscriptionManager.SharedInstance().CURRENT_SBCPTN_INFO.HEART_REFIL_PERCNT > 1 ||
                RYSubscriptionManager.SharedInstance().CURRENT_SBCPTN_INFO.HEART_EXTRA_CAPACITY > 0))
            {
                m_Heart_Normal_Parent.SetActive(false);
                m_Heart_Subs_Parent.SetActive(true);
            }
            else
            {
                m_Heart_Normal_Parent.SetActive(true);
                m_Heart_Subs_Parent.SetActive(false);
            }
        }
        else
        {
            m_Heart_Normal_Parent.SetActive(true);
            m_Heart_Subs_Parent.SetActive(false);
        }
    }

    public int GetRankById(string inId, List<GeneralLeaderboard> leaderboard)
    {
        int id = 0;
        for (int i = 0; i < leaderboard.Count; i++)
        {
            GeneralLeaderboard currentLeaderboard = leaderboard[i];
            GeneralLeaderboard previousLeaderboard = null;
            if (i - 1 >= 0)
                previousLeaderboard = leaderboard[i - 1];
            if (previousLeaderboard != null)
            {
                if (previousLeaderboard.Score != currentLeaderboard.Score)
                    id++;
            }

            if (leaderboard[i].ID == inId)
            {
                break;
            }
        }

        ++id;

        return id;
    }

    private void IndividualCrewIconAnimation()
    {
        int prevRank = RYGamePlayer.SharedInstance().individualLeaderboardPrevRank;

        var tourDetailsIndividual = RYIndividualTournamentManager.Instance.CurrentIndividualCrewTournament;

        if (tourDetailsIndividual != null && tourDetailsIndividual.TournamentDetail != null)
        {
            if (!tourDetailsIndividual.TournamentDetail.Expired)
            {
                var leaderboard = RYIndividualTournamentManager.Instance.GetCurrentCrewLeaderBoard(tourDetailsIndividual.TournamentDetail.TournamentID);
                long score = 0;
                if (leaderboard != null)
                {
                    int rank = 0;
                    int pos = leaderboard.FindIndex(lb => lb.ID == RYIndividualTournamentManager.Instance.GetUID()) + 1;

                    for (int i = 0; i < leaderboard.Count; i++)
                    {
                        if (leaderboard[i].ID.Equals(RYIndividualTournamentManager.Instance.GetUID()))
                        {
                            rank = GetRankById(leaderboard[i].ID, leaderboard);
                            score = leaderboard[i].Score;

                            if (pos == 0 || score <= 0)
                            {
                                m_individual_tournament_rank_text_base.SetActive(false);
                                m_individual_tournament_rank_text.gameObject.SetActive(false);
                            }
                            else
                            {
                                m_individual_tournament_rank_text_base.SetActive(true);
                                m_individual_tournament_rank_text.gameObject.SetActive(true);
                                m_individual_tournament_rank_text.text = "#" + pos;
                            }
                        }
                    }

                    var rewardsList = RYConfigManager.SharedInstance().TournamentsConfig.GetTournamentReward(rank, tourDetailsIndividual.TournamentDetail.TournamentTemplateID, true);
                    if (pos != 0)
                    {
                        if (prevRank != pos)
                        {
                            if (pos < prevRank)
                            {
                                if (rewardsList != null)
                                {
                                    if (score > 0)
                                    {
                                        m_IndividualTournamentSpine.PlaySpineAnimation("claim", true);
                                    }
                                    else
                                    {
                                        m_IndividualTournamentSpine.PlaySpineAnimation("idle1", true);
                                    }
                                }
                                else
                                {
                                    if (score > 0)
                                    {
                                        m_IndividualTournamentSpine.PlaySpineAnimation("update", true);
                                    }
                                    else
                                    {
                                        m_IndividualTournamentSpine.PlaySpineAnimation("idle1", true);
                                    }
                                }
                            }
                            else
                            {
                                if (rewardsList != null)
                                {
                                    if (score > 0)
                                    {
                                        m_IndividualTournamentSpine.PlaySpineAnimation("idle2", true);
                                    }
                                    else
                                    {
                                        m_IndividualTournamentSpine.PlaySpineAnimation("idle1", true);
                                    }
                                }
                                else
                                {
                                    m_IndividualTournamentSpine.PlaySpineAnimation("idle1", true);
                                }
                            }
                        }
                        else
                        {
                            if (rewardsList != null)
                            {
                                if (score > 0)
                                {
                                    m_IndividualTournamentSpine.PlaySpineAnimation("idle2", true);
                                }
                                else
                                {
                                    m_IndividualTournamentSpine.PlaySpineAnimation("idle1", true);
                                }
                            }
                            else
                            {
                                m_IndividualTournamentSpine.PlaySpineAnimation("idle1", true);
                            }
                        }
                    }
                    else
                    {
                        m_IndividualTournamentSpine.PlaySpineAnimation("idle1", true);
                    }
                }
                else
                {
                    m_IndividualTournamentSpine.PlaySpineAnimation("idle1", true);
                }
            }
            else
            {
                if (!RYIndividualTournamentManager.Instance.IsRewardClaimed(tourDetailsIndividual.TournamentDetail.TournamentTemplateID))
                {
                    var hasTournament = RYIndividualTournamentManager.Instance.CurrentIndividualCrewTournament != null;
                    if (hasTournament)
                    {
                        var leaderboard = RYIndividualTournamentManager.Instance.GetCurrentCrewLeaderBoard(RYIndividualTournamentManager.Instance.CurrentIndividualCrewTournament.TournamentDetail.TournamentID);
                        int rankFromScore = -1;
                        if (leaderboard != null)
                        {
                            for (int i = 0; i < leaderboard.Count; i++)
                            {
                                if (leaderboard[i].ID.Equals(RYIndividualTournamentManager.Instance.GetUID())
                                    && leaderboard[i].Score > 0)
                                {
                                    rankFromScore = (i + 1);
                                    break;
                                }
                            }

                            if (rankFromScore != -1)
                            {
                                var hasReward = RYConfigManager.SharedInstance().TournamentsConfig.HasReward(rankFromScore, RYIndividualTournamentManager.Instance.CurrentIndividualCrewTournament.TournamentDetail.TournamentTemplateID);
                                if (!hasReward)
                                {
                                    m_IndividualTournamentSpine.PlaySpineAnimation("idle1", true);
                                }
                                else
                                {
                                    m_IndividualTournamentSpine.PlaySpineAnimation("claim", true);
                                }
                            }
                        }
                    }
                }
                else
                {
                    m_IndividualTournamentSpine.PlaySpineAnimation("idle2", true);
                }
            }
        }
        else
        {
            m_IndividualTournamentSpine.PlaySpineAnimation("idle1", true);
        }
    }

    private void InterCrewIconAnimation()
    {
        var prevRank = RYGamePlayer.SharedInstance().InterCrewLeaderboardPrevRank;

        var tourDetails = RYTournmentManager.Instance.CurrentInterCrewTournament;

        if (tourDetails != null && tourDetails.TournamentDetail != null)
        {
            if (!tourDetails.TournamentDetail.Expired)
            {
                var leaderboard = RYTournmentManager.Instance.GetCurrentCrewLeaderBoard(tourDetails.TournamentDetail.TournamentID, LeaderBoardType.eInterClanLeaderBoard);
                if (leaderboard != null)
                {
                    var pos = leaderboard.FindIndex(lb => lb.ClanID == ClanManager.Instance.ClanID) + 1;
                    if (pos != 0)
                    {
                        if (prevRank != pos)
                        {
                            if (pos == 1)
                            {
                                m_InterTournamentSpine.PlaySpineAnimation("target", true);
                            }
                            else if (pos < prevRank)
                            {
                                m_InterTournamentSpine.PlaySpineAnimation("update", true);
                            }
                            else
                            {
                                m_InterTournamentSpine.PlaySpineAnimation("idle", true);
                            }
                        }
                        else
                        {
                            m_InterTournamentSpine.PlaySpineAnimation("idle", true);
                        }
                    }
                    else
                    {
                        m_InterTournamentSpine.PlaySpineAnimation("idle", true);
                    }
                }
                else
                {
                    m_InterTournamentSpine.PlaySpineAnimation("idle", true);
                }
            }
            else
            {
                if (!RYTournmentManager.Instance.IsRewardClaimed(tourDetails.TournamentDetail.TournamentTemplateID))
                {
                    var hasTournament = RYTournmentManager.Instance.CurrentInterCrewTournament != null;
                    if (hasTournament)
                    {
                        var leaderboard = RYTournmentManager.Instance.GetCurrentCrewLeaderBoard(RYTournmentManager.Instance.CurrentInterCrewTournament.TournamentDetail.TournamentID, LeaderBoardType.eInterClanLeaderBoard);
                        int rankFromScore = -1;
                        if (leaderboard != null)
                        {
                            for (int i = 0; i < leaderboard.Count; i++)
                            {
                                if (leaderboard[i].ID.Equals(ClanManager.Instance.ClanID)
                                    && leaderboard[i].Score > 0)
                                {
                                    rankFromScore = (i + 1);
                                    break;
                                }
                            }

                            if (rankFromScore != -1)
                            {
                                var hasReward = RYConfigManager.SharedInstance().TournamentsConfig.HasReward(rankFromScore, RYTournmentManager.Instance.CurrentInterCrewTournament.TournamentDetail.TournamentTemplateID);
                                if (!hasReward)
                                {
                                    m_InterTournamentSpine.PlaySpineAnimation("idle", true);
                                }
                                else
                                {
                                    m_InterTournamentSpine.PlaySpineAnimation("open", true);
                                }
                            }
                        }
                    }
                }
                else
                {
                    m_InterTournamentSpine.PlaySpineAnimation("idle2", true);
                }
            }
        }
        else
        {
            m_InterTournamentSpine.PlaySpineAnimation("idle", true);
        }
    }

    public void OnGameResumeRunPrepointerCheck(bool shouldCallPrepointerCheck)
    {
        if (!m_SplashScreen.gameObject.activeSelf)
        {
            if (shouldCallPrepointerCheck && !m_prePointerCheckExecuting)
            {
                mNxtDialogue = NextDialogueEnums.eRateUs;
                PrePointerChecks();
            }
            else
            {
                m_isPrepointerPauseCalled = true;
            }
        }
    }

    public void OnClickSplEvntHalloweenIndicator()
    {
        RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.HalloweenIndicatorScreen);
    }
}
