/*
 * Runs the level map screen's setup on arrival, its periodic refresh, its recovery after pop-ups,
 * and its button taps. When the entry animation ends, music and several managers are started, and
 * the rest of the setup waits for the chunk manager's StartGame callback. Update counts frame time
 * and, once per mUpdateInterval, recomputes tournament button visibility from PlayerPrefs flags
 * and remaining time, the inbox button animation and the tournament countdowns. OnPopUpClosed
 * restores the map after any pop-up and reads the source state and mOtherData to decide on an
 * automatic level launch or an interstitial ad. The tap handlers share the m_canTakeButtonsClick
 * gate (most also check isAnimating), call ResetAnimation and open another interface, and
 * OnPopUpClosed later calls StartAnimation again.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;
using ZaldaLia.ClanSystem;
using Remy;
using Remy.ExtendedData.RemyObjectInterface;
using Remy.Logging.EventGenerator;
using Remy.UserInterface;
using UnityEngine;
using UnityEngine.UI;
using RYSpecialEvent;

public partial class RYLevelMapScreen : RYUserInterface
{
    public override void OnDialogueEntryAnimationCompleted()
    {
        base.OnDialogueEntryAnimationCompleted();
        
        // Checking first keeps the level map track from restarting when it is already playing.
        if(RYSoundManager.SharedInstance().IsBGMusicPlaying(AudioClips.level_map) == false)
        {
            RYSoundManager.SharedInstance().PlayBGMusic(AudioClips.level_map, true, 0f, 0.6f);
        }
		
		RYUserInterfaceManager.SharedInstance().SetCommonSplashActive(false);

		// Run before the game start so the referral badge shows cached reward values at once; the
		// fetch callback refreshes it again later.
		CheckForRewardsByReferral();

        // Everything in this callback waits for StartGame to report back, but the code after this
        // StartCoroutine call does not wait for it: the pay gate, offer and subscription steps
        // below can run before this callback does.
        StartCoroutine(RYChunkManager.SharedInstance().StartGame((resp) => {
            // OnEnable is called directly here, repeating whatever it sets up, now that the game
            // start data is in.
            OnEnable();
            
            bool dataAvailable = RYConfigManager.SharedInstance().checkForOnlineSupport();
            
            if(dataAvailable)
            {
                // The repeated network check runs only when the config reports online support.
                RYServerInterface.SharedInstance().CheckRepetiveNetwork();
            }

            CheckForSync();
            CheckLoginToGameCenter();

            m_CityTitleTextPos = m_CityTitleText.transform.position;
            // Unless the map was reached from a new world unlock, the next queued dialogue is set
            // to the rate-us prompt; after an unlock, mNxtDialogue keeps its current value.
            if (!m_fromNewWorldUnlock)
            {
                mNxtDialogue = NextDialogueEnums.eRateUs;    
            }
            // Cancelling first leaves at most one pending PrePointerChecks call, which then runs
            // half a second later.
            CancelInvoke("PrePointerChecks"); 
            Invoke("PrePointerChecks", 0.5f);

            // Reset comes before start so the map animation begins again from its initial state.
            ResetAnimation();
            StartAnimation();
        }));
		
		// The value is the number of progress entries plus one: with 12 recorded levels it is 13.
		int levelCompleted = RYUserConfigManager.SharedInstance().LevelProgress.Count + 1;
		
		//Show play gate sprite before pay gate unlocked
		List<int> gateLevelList = RYPayGateManager.SharedInstance().PayGateLevel();
		// Each pay gate level at or below that value gets a play gate sprite check; with gates
		// [20, 40] and a value of 25, only gate 20 is checked.
		for (int i = 0; i < gateLevelList.Count; i++)
		{
			
			if (levelCompleted >= gateLevelList[i])
			{
				RYChunkManager.SharedInstance().checkForShowPlayGateSprite(gateLevelList[i]);
			}
			
		}
		
		RYRalveVioEventManager.SharedInstance().SendUserEvent();
		RYSpecialOfferManagerBundle.SharedInstance().CheckForSpecialOffers();
		WatchSDK_UI.SharedInstance().SendAppleWatchDeviceToken();
        RYLocalNotificationDetails.SharedInstance();
		
		// One-shot flag: it is cleared before the dialogue is shown, so the subscription login
		// prompt appears once each time the flag is set.
		if(RYRemyExtraDataHolderManager.SharedInstance().SHOULD_DISPLAY_SUBSCRIPTION_LOGIN_PROMPT)
		{
			RYRemyExtraDataHolderManager.SharedInstance().SHOULD_DISPLAY_SUBSCRIPTION_LOGIN_PROMPT = false ;
			RYSubscriptionManager.SharedInstance().DisplaySubscriptionLoginDialogue();
		}
			
    }

	/// <summary>
	/// Refreshes the referral badge twice: at once from the current reward values, and again when
	/// FetchCreditRewards reports true; on false, the badge stays as the immediate call set it.
	/// </summary>
	private void CheckForRewardsByReferral()
	{
		RYReferralLinkManager.SharedInstance().FetchCreditRewards((resp) =>
		{
			if(resp)
			{
				CheckForReferralNotificationHighlight();
			}
			else
			{
			}
		});

		CheckForReferralNotificationHighlight();
	}

	private void CheckForReferralNotificationHighlight()
	{
		// The badge is visible when either the install reward or the referral reward is above
		// zero; when both are zero or negative, it is hidden.
		if(RYReferralLinkManager.SharedInstance().GET_INSTALL_REWARD > 0 || RYReferralLinkManager.SharedInstance().GET_REFERRAL_REWARD > 0)
		{
			SupportButtonCountParent.gameObject.SetActive(true);
		}
		else
		{
			SupportButtonCountParent.gameObject.SetActive(false);
		}
	}
    
    /// <summary>
    /// When a timed gift box is available, LAST_GIFT_LEVEL is read, and then the loop yields
    /// mWait1Sec forever, so the coroutine runs until it is stopped or its GameObject is
    /// deactivated or destroyed.
    /// </summary>
    private IEnumerator executeEveryOneMin()
    {
        if(RYGiftManager.SharedInstance().IsTimedGiftBoxIsAvailable())
        {
            int originalLastgiftLevel = RYGiftManager.SharedInstance().LAST_GIFT_LEVEL;
        }   
        while (true)
        {
            yield return mWait1Sec;
        }
    }

    /// <summary>
    /// Updates FB, Inter and Indi Tournament Messages.<br> 
    /// Called every mUpdateInterval.
    /// </summary>
    public void Update()
    {
        // Frame time accumulates until it reaches mUpdateInterval. The body then runs and resets
        // the sum to 0 at the end of the tournament section, dropping any excess, so with a 1 s
        // interval at 60 fps it runs about every 60th frame.
        mUpdateTime += UnityEngine.Time.deltaTime;

        if (mUpdateTime >= mUpdateInterval)
        {
            var currentInterCrewTournament = RYTournmentManager.Instance.CurrentInterCrewTournament;
            // The inter tournament button stays eligible by default. It is ruled out only when a
            // current tournament has no time left and the player's score is zero or less, so a
            // finished tournament with a positive score still shows.
            var shouldShowInterTournament = true;
            if (currentInterCrewTournament != null && currentInterCrewTournament.TournamentDetail != null)
            {
                var timeLeft = RYTournmentManager.Instance.GetRemainingTime(currentInterCrewTournament.TournamentDetail.TournamentTemplateID);

                if(timeLeft.TotalSeconds <= 0 && RYTournmentManager.Instance.GetTournamentScore(currentInterCrewTournament.TournamentDetail.TournamentID) <= 0)
                    shouldShowInterTournament = false;
            }

            // Writing 0 to the persistent inter_trn flag keeps the button hidden on later passes
            // and in InterTournamentCheck, even after membership or the tournament changes, until
            // the flag is set to non-zero again.
            if (!ClanManager.Instance.IsMemberOfClan || !shouldShowInterTournament)
                PlayerPrefs.SetInt("inter_trn", 0);

            var isInterCrewTournamentParticipated = PlayerPrefs.GetInt("inter_trn", 0) != 0;
            // Both the participation flag and an ntwrk_status of exactly 1 are needed.
            m_interTournamentButton.SetActive(isInterCrewTournamentParticipated && PlayerPrefs.GetInt("ntwrk_status", 0) == 1);

            var currentIndividualCrewTournament = RYIndividualTournamentManager.Instance.CurrentIndividualCrewTournament;
            var shouldShowIndiTournament = true;
            if (currentIndividualCrewTournament != null && currentIndividualCrewTournament.TournamentDetail != null)
            {
                var timeLeft = RYIndividualTournamentManager.Instance.GetRemainingTime(currentIndividualCrewTournament.TournamentDetail.TournamentTemplateID);

                if(timeLeft.TotalSeconds <= 0 && RYIndividualTournamentManager.Instance.GetTournamentScore(currentIndividualCrewTournament.TournamentDetail.TournamentID) <= 0)
                    shouldShowIndiTournament = false;
            }

            // Unlike the inter tournament, the individual tournament flag does not depend on clan
            // membership.
            if (!shouldShowIndiTournament)
                PlayerPrefs.SetInt("indi_trn", 0);
            var isIndividualTournamentParticipated = PlayerPrefs.GetInt("indi_trn", 0) != 0;
            
            // The player's level, which is progress count plus one, must also reach the configured
            // requirement; with a requirement of 30 and 28 progress entries, 29 < 30 hides the
            // button.
            bool shouldEnable_individual_TournamentBtn = isIndividualTournamentParticipated && (PlayerPrefs.GetInt("ntwrk_status", 0) == 1) && !(RYUserConfigManager.SharedInstance().LevelProgress.Count + 1 < RYConfigManager.SharedInstance().GetIndividualTournamentRequiredLevel());

            m_individual_TournamentButton.SetActive(shouldEnable_individual_TournamentBtn);

            mUpdateTime = 0;

            // The inbox button animates only while the inbox is enabled and energy is not full;
            // otherwise it is set back to idle.
            if (shouldEnableInbox && !RYEnergyController.SharedInstance().IsEnergyFull())
            {
                // Both counters take the stored temp_msg_count: a count of 0 selects the idle
                // animation, and any other value selects animation_1.
                curMsgCount = PlayerPrefs.GetInt("temp_msg_count", 0);
                prevMsgCount = curMsgCount;

                if (prevMsgCount == 0)
                {
                    // The spine object is toggled off and on at every pass, but the animation is
                    // reassigned only when its current name differs, so a running animation of the
                    // right kind is not replayed.
                    FBButtonSpine.gameObject.SetActive(false);
                    FBButtonSpine.gameObject.SetActive(true);
                    if (FBButtonSpine.getCurrentAnimationName() != "idle")
                    {
                        FBButtonSpine.AssignSocialLoginUIProperties();
                        FBButtonSpine.PlayJumpAnimation("idle");
                    }
                    FBButton.gameObject.transform.localScale = Vector3.one;
                }
                else
                {
                    FBButtonSpine.gameObject.SetActive(false);
                    FBButtonSpine.gameObject.SetActive(true);
                    if (FBButtonSpine.getCurrentAnimationName() != "animation_1")
                    {
                        FBButtonSpine.AssignSocialLoginUIProperties();
                        FBButtonSpine.PlayJumpAnimation("animation_1");
                    }
                    FBButton.gameObject.transform.localScale = Vector3.one;
                }
            }
            else
            {
                if (FBButtonSpine.getCurrentAnimationName() != "idle")
                {
                    FBButtonSpine.AssignSocialLoginUIProperties();
                    FBButtonSpine.PlayJumpAnimation("idle");
                }
            }

            // The countdown runs only while the button is active and canUpdateInterTimer is true.
            // At zero remaining time, the flag turns false and the text shows the localized
            // tour_finished string, and nothing in this file turns the flag back on.
            if (m_interTournamentButton.activeSelf && canUpdateInterTimer && RYTournmentManager.Instance.CurrentInterCrewTournament != null)
            {
                remTimeForInter = RYTournmentManager.Instance.GetRemainingTime(RYTournmentManager.Instance.CurrentInterCrewTournament.TournamentDetail.TournamentTemplateID);

                if (remTimeForInter.TotalSeconds <= 0)
                {
                    canUpdateInterTimer = false;
                    m_tournamentInterTimerText.text = RYLocalizationManager.SharedInstance().getLocalizedString("tour_finished");
                }
                else
                    m_tournamentInterTimerText.text = RYUtilities.timeDisplayWithDHMS(remTimeForInter, true);
            }

            // Same countdown logic as the inter tournament, using the individual tournament
            // manager and its own canUpdateIndiviTimer flag.
            if (m_individual_TournamentButton.activeSelf && canUpdateIndiviTimer && RYIndividualTournamentManager.Instance.CurrentIndividualCrewTournament != null)
            {
                remTimeForIndivi = RYIndividualTournamentManager.Instance.GetRemainingTime(RYIndividualTournamentManager.Instance.CurrentIndividualCrewTournament.TournamentDetail.TournamentTemplateID);

                if (remTimeForIndivi.TotalSeconds <= 0)
                {
                    canUpdateIndiviTimer = false;
                    m_tournamentIndiviTimerText.text = RYLocalizationManager.SharedInstance().getLocalizedString("tour_finished");
                }
                else
                    m_tournamentIndiviTimerText.text = RYUtilities.timeDisplayWithDHMS(remTimeForIndivi, true);
            }
        }
    }

    /// <summary>
    /// Opens the inbox screen.
    /// </summary>
    public void onClickFbMsgButton()
    {
        if (m_canTakeButtonsClick)
        {
            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01);
            // ResetAnimation before leaving pairs with the StartAnimation call in OnPopUpClosed
            // when the inbox closes.
            ResetAnimation();
            RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.NewInboxScreen);
        }
    }

    public void onClickAnnouncementButton()
    {
        // Unlike the shop and settings buttons, this button does not check isAnimating.
        if (m_canTakeButtonsClick)
        {
            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01);
            ResetAnimation();
            RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.Annoucements);
        }
    }

    /// <summary>
    ///     Opens the Facebook invite dialogue.
    /// </summary>
    public void onClickFbInviteButton()
    {
        if (m_canTakeButtonsClick)
        {
            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01);
            ResetAnimation();
            RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.FBInviteDialogue);
        }
    }

    /// <summary>
    /// Update Star Currency.
    /// </summary>
    /// <param name="totalStars">Total stars.</param>
    private void UpdateStarsCurrency(long totalStars)
    {
        if (StarCurrencyText != null)
        {
            // "n0" adds group separators and no decimals for the current culture, so 1234567
            // becomes "1,234,567" under en-US.
            StarCurrencyText.text = totalStars.ToString("n0");
        }
        // Punch of 0.3 on each axis over 1 s with 10 vibrations and elasticity 1; OnComplete puts
        // the icon back to scale one once the punch ends.
        m_starCurrencyIcon.transform.DOPunchScale(new Vector3(0.3f, 0.3f, 0.3f), 1.0f, 10, 1.0f).OnComplete(() =>
        {
            m_starCurrencyIcon.transform.localScale = Vector3.one;
        });
    }

    /// <summary>
    /// Update Gold Currency.
    /// </summary>
    /// <param name="totalGoldbars">Total gold bars.</param>
    private void UpdateGoldCurrency(long totalGoldbars)
    {
        if (GoldCurrencyText != null)
        {
            GoldCurrencyText.text = totalGoldbars.ToString("n0");
        }
        // Same punch and scale reset as the star icon, applied to the gold icon.
        m_goldCurrencyIcon.transform.DOPunchScale(new Vector3(0.3f, 0.3f, 0.3f), 1.0f, 10, 1.0f).OnComplete(() =>
        {
            m_goldCurrencyIcon.transform.localScale = Vector3.one;
        });
    }

    private void EventSetEnergyText(String value)
    {
        // The same energy string is written to both the main and the sub heart labels.
        currentEnergyText.text = value;
        m_Heart_Sub_Value_text.text = value;
    }

    private void EventSetEnergyTimerText(String value)
    {
        // A null or empty timer string means energy is full: the heart button is disabled and the
        // localized "full" text is shown.
        if (string.IsNullOrEmpty(value))
        {
            HeartButton.interactable = false;
            timeText.text = RYLocalizationManager.SharedInstance().getLocalizedString("full");
        }
        else
        {
            HeartButton.interactable = true;
            timeText.text = value;
        }
    }

    public override void OnPopUpClosed(UserInterfaceCommunicationData inData)
    {
        // The progress and extra level buttons are hidden on every return from a pop-up.
        mProgressButton.SetActive(false);
        mExtraLevelButton.SetActive(false);
        AnnouncementIndicator.SetActive(RYAnnouncementManager.Instance.ShowIndicator);
        // This snapshot is compared with iapCountOfStart below; equal counts, such as 3 and 3,
        // mean no purchase happened while the shop was open, which is required for the shop
        // interstitials.
        iapCountOfStartOnPopUpClosed = RYUserConfigManager.SharedInstance().GetIAPCount();
        
		RYSpecialOfferManagerBundle.SharedInstance().PAUSE_TIMER_LEVELMAP = false;

        // The special offer button is hidden by scaling it to zero, so its GameObject stays
        // active.
        if (CanShowSpecialOfferIcon(false))
        {
            SetUpSpecialOfferSpine();
            GameEventManager.Instance.onEventOfferPackShow();
            SpecialOfferButton.gameObject.transform.localScale = Vector3.one;
        }
        else
        {
            SpecialOfferButton.gameObject.transform.localScale = Vector3.zero;
        }

        RYEnvtCamController.SharedInstance().resetValues();
        isChefBoxShow = RYUserConfigManager.SharedInstance().CanShowChefBox();
		// Game Center login and sync are skipped only on a return from TeamSelectionWithGoal with
		// non-null mOtherData; a null inData or any other source runs them.
		bool isOtherDataContainSubscription = true;
		if(inData != null)
		{		
			switch(inData.mSourceState)
			{
				case UserInterfaceStates.TeamSelectionWithGoal:
				{
					if(inData.mOtherData != null)
					{
						isOtherDataContainSubscription = false ;
					}
				}
				break;
			}			
			
		}   
		if(isOtherDataContainSubscription)
		{		
			CheckLoginToGameCenter();
			CheckForSync();
		}
		CheckForUnlimitedLives();
        StartAnimation();
        RYChunkManager.SharedInstance().UpdateFbData();
        RYChunkManager.SharedInstance().EventAfterGiftClameClosed();
		
		//twonky ad
		if ((inData != null) && (inData.mOtherData !=null)  && inData.mSourceState != UserInterfaceStates.ChefDescriptionScreen)
        {
            Dictionary<String, System.Object> data = inData.mOtherData as Dictionary<String, System.Object>;
            if (data.ContainsKey("sucessfulUnlock"))
            {
                // Convert.ToInt32 takes a boxed number or a numeric string; any result other than
                // 1 does nothing.
                int successfultwonkyAdUnlock = Convert.ToInt32(data["sucessfulUnlock"]);
                if (successfultwonkyAdUnlock == 1)
                {
                    int levelCompleted = RYUserConfigManager.SharedInstance().LevelProgress.Count + 1;
                    //Show play gate sprite before pay gate unlocked
                    List<int> gateLevelList = RYPayGateManager.SharedInstance().PayGateLevel();
                    for (int tmp = 0; tmp < gateLevelList.Count; tmp++)
                    {
                        if (levelCompleted >= gateLevelList[tmp])
                        {
                            RYChunkManager.SharedInstance().checkForShowPlayGateSprite(gateLevelList[tmp]);
                        }
                    }
                    StartCoroutine(autoClickOnLevel());
                }
            }
        }
        
        if ((inData != null) && (inData.mOtherData !=null) && inData.mSourceState == UserInterfaceStates.ChefDescriptionScreen)
        {
            Dictionary<String, System.Object> data = inData.mOtherData as Dictionary<String, System.Object>;
            // With Ads_Display present, isChefButtonClosed becomes true for 1 and false for any
            // other value; with the key absent, the field keeps its previous value.
            if (data.ContainsKey("Ads_Display"))
            {
                if (Convert.ToInt32(data["Ads_Display"]) == 1)
                {
                    bool ScreenOne = true;
                    isChefButtonClosed = ScreenOne;
                }
                else
                {
                    isChefButtonClosed = false;
                }
            }
        }
        
        object objTemp = null;
        m_adDisplayDetails = RYConfigManager.SharedInstance().GetAdsDisplayDetails(AdsDisplayInfo.eInterestitialAdsRequiredInIapGold);
        // Missing config values (null) count as false; otherwise Convert.ToBoolean decides.
        AdsRequiredInIap = m_adDisplayDetails != null ? Convert.ToBoolean(m_adDisplayDetails) : false;

        objTemp = RYConfigManager.SharedInstance().GetAdsDisplayDetails(AdsDisplayInfo.eInterestitialAdsRequiredInChefScreen);
        bool isChefAdsRequired = objTemp != null ? Convert.ToBoolean(objTemp) : false;
        
        // At most one of the three ad branches runs. The gold and star shop branches both require
        // that no purchase happened, that AdsRequiredInIap is true (read from the
        // eInterestitialAdsRequiredInIapGold setting), and that the last IAP did not fail.
        if(inData!= null && inData.mSourceState == UserInterfaceStates.ShopGoldbarUIScreen && iapCountOfStart == iapCountOfStartOnPopUpClosed && AdsRequiredInIap && !RYAdsManager.SharedInstance().IS_IAP_PURCHASE_FAIL)
        {
            if(RYAdsManager.SharedInstance().IsAdsAvailable(AdsType.eInterstitial,AdsDisplayArea.eInterestitialInIAPScreen))
            {
                // After the ad, the level map music is restarted unless music_enabled is stored as
                // 0, and the ad interaction is logged only when the response is true; the last
                // argument is this placement's label.
                RYAdsManager.SharedInstance().ShowAdsForType(AdsType.eInterstitial,(response,value) =>
                                                          {
                    bool isMusicEnabled = (PlayerPrefs.GetInt("music_enabled", 1) == 0) ? false : true;
                    if (isMusicEnabled)
                    {
                        PlayerPrefs.SetInt("music_enabled", 1);
                        RYSoundManager.SharedInstance().PlayBGMusic(AudioClips.level_map, false, 0f, 0.6f);
                    }
                    if (response)
                    {
                        RYAnalyticsEventManager.SharedInstance().Ads_Interaction(AdsType.eInterstitial, AdsDisplayArea.eInterestitialInIAPScreen);
                    }
                }, AdsDisplayArea.eInterestitialInIAPScreen, "Levelmap_IAP_GoldCancel");
            }
        }
        else if(inData!= null && inData.mSourceState == UserInterfaceStates.ShopStarUIScreen && iapCountOfStart == iapCountOfStartOnPopUpClosed && AdsRequiredInIap && !RYAdsManager.SharedInstance().IS_IAP_PURCHASE_FAIL)
        {
            if(RYAdsManager.SharedInstance().IsAdsAvailable(AdsType.eInterstitial,AdsDisplayArea.eInterestitialInIAPScreen))
            {
                RYAdsManager.SharedInstance().ShowAdsForType(AdsType.eInterstitial,(response,value) =>
                                                          {
                    bool isMusicEnabled = (PlayerPrefs.GetInt("music_enabled", 1) == 0) ? false : true;
                    if (isMusicEnabled)
                    {
                        PlayerPrefs.SetInt("music_enabled", 1);
                        RYSoundManager.SharedInstance().PlayBGMusic(AudioClips.level_map, false, 0f, 0.6f);
                    }
                    if (response)
                    {
                        RYAnalyticsEventManager.SharedInstance().Ads_Interaction(AdsType.eInterstitial, AdsDisplayArea.eInterestitialInIAPScreen);
                    }
                }, AdsDisplayArea.eInterestitialInIAPScreen, "Levelmap_IAP_StarCancel");
            }
        }
        else if(inData!= null && inData.mOtherData != null && inData.mSourceState == UserInterfaceStates.ChefDescriptionScreen && isChefAdsRequired && isChefButtonClosed && !RYAdsManager.SharedInstance().IS_CHEF_PURCHASED_IN_CHEFSCREEN)
        {
            if (RYAdsManager.SharedInstance().IsAdsAvailable(AdsType.eInterstitial, AdsDisplayArea.eInterestitialInChefScreen))
            {
                RYAdsManager.SharedInstance().ShowAdsForType(AdsType.eInterstitial, (response, value) =>
                {
                    bool isMusicEnabled =
                        (PlayerPrefs.GetInt("music_enabled", 1) == 0) ? false : true;
                    if (isMusicEnabled)
                    {
                        PlayerPrefs.SetInt("music_enabled", 1);
                        RYSoundManager.SharedInstance().PlayBGMusic(AudioClips.level_map, false, 0f, 0.6f);
                    }

                    if (response)
                    {
                        RYAnalyticsEventManager.SharedInstance().Ads_Interaction(AdsType.eInterstitial,
                            AdsDisplayArea.eInterestitialInChefScreen);
                    }
                }, AdsDisplayArea.eInterestitialInChefScreen, "Levelmap_ChefScreen");
            }
        }
        // The chef purchase flag is cleared after every close, so it affects only the one return
        // that follows the purchase.
        RYAdsManager.SharedInstance().IS_CHEF_PURCHASED_IN_CHEFSCREEN = false;
        // The snapshot becomes the baseline for the next shop return.
        iapCountOfStart = iapCountOfStartOnPopUpClosed;
        
		//referral implementation
	    CheckForReferralNotificationHighlight();
	    
	    OnSubscriptionInitialized();

	    // The base handler runs last, after the map state has been restored.
	    base.OnPopUpClosed(inData);
    }

    private IEnumerator autoClickOnLevel()
    {
        // Waits mWait07 so the map can settle, then opens the current level as if it had been
        // tapped.
        yield return mWait07;

        LevelPressed(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
    }

    /// <summary>
    /// Displaies the mail configure.
    /// </summary>
    private void displayMailConfigure()
    {
        // Sends a common-failure simple dialogue with mail_failed as the title and
        // mail_failed_desc as the description.
        Dictionary<String, System.Object> args = new Dictionary<String, System.Object>();
        args["alert_type"] = SimpleAlertTypes.eCommonFailure;
        args["title"] = "mail_failed";
        args["desc"] = "mail_failed_desc";
        RYUserInterfaceManager.SharedInstance().mSimpleDialogue.DisplaySimpleDialogue(args);
    }

    /// <summary>
    /// Opens the mail app.
    /// </summary>
    /// <param name="inID">In I.</param>
    /// <param name="inSubject">In subject.</param>
    /// <param name="inMessage">In message.</param>
    private void openMailApp(String inID, String inSubject, String inMessage)
    {
        String subject = WWW.EscapeURL(inSubject).Replace("+", "%20");
        String body = WWW.EscapeURL(inMessage).Replace("+", "%20");
        // The recipient is inserted without escaping; only the subject and body are encoded.
        string url = string.Format("mailto:{0}?subject={1}&body={2}", inID, subject, body);
        Application.OpenURL(url);
    }

	/// <summary>
	/// Raises the on click chef upgrade UI button event.
	/// </summary>
	public void OnClickChefUpgradeUIButton()
	{
	    if (m_canTakeButtonsClick && !isAnimating)
	    {
	        // Loads interstitials before the chef screen opens, for the chef-screen ad branch in
	        // OnPopUpClosed.
	        RYAdsManager.SharedInstance().loadInterestitialAds();
	        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01);
	        var currentTutorial = RYTutorialManager.SharedInstance().CURRENT_TUTORIAL;
	        if (currentTutorial != null)
	        {
	            var tutorialId = currentTutorial.TUTORIAL_ID;
	            // When the current tutorial ID is 42 or 44, TutorialWasInView is called before the
	            // map is left.
	            if (tutorialId == 42 || tutorialId == 44)
	            {
	                TutorialWasInView();
	            }
	        }

	        RYAnalyticsEventManager.SharedInstance().ButtonTaps("ChefUI Button");
	        ResetAnimation();
	        RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.ChefDescriptionScreen, new UserInterfaceCommunicationData(UI_STATE, AlertStatus.eNuetral, null));
	    }
	}

	/// <summary>
	/// Raises the on click star button event.
	/// </summary>
	public void OnClickStarButton()
    {
        if(m_canTakeButtonsClick && !isAnimating)
        {
            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01);
            RYAnalyticsEventManager.SharedInstance().ButtonTaps("ShopStar Button");
            ResetAnimation();
            
            RYAdsManager.SharedInstance().loadInterestitialAds();

            // LevelMap is passed as the source state for the star shop.
            UserInterfaceCommunicationData data = new UserInterfaceCommunicationData(UserInterfaceStates.LevelMap, AlertStatus.eNuetral);
            RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.ShopStarUIScreen, data);
        }
    }
    
    /// <summary>
    /// Raises the on click gold button event.
    /// </summary>
    public void OnClickGoldButton()
    {
        if(m_canTakeButtonsClick && !isAnimating)
        {
            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01);
            RYAnalyticsEventManager.SharedInstance().ButtonTaps("ShopGold Button");
            ResetAnimation();
            
            RYAdsManager.SharedInstance().loadInterestitialAds();
            
            // LevelMap is passed as the source state for the gold shop.
            UserInterfaceCommunicationData data = new UserInterfaceCommunicationData(UserInterfaceStates.LevelMap, AlertStatus.eNuetral);
            RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.ShopGoldbarUIScreen, data);
        }
    }
    
    /// <summary>
    /// Raises the on click health button event.
    /// </summary>
    public void OnClickHealthButton()
    {
        if(m_canTakeButtonsClick)
        {
            // No tap sound plays here, and taps are ignored while animating or while the splash
            // screen is active.
            if(isAnimating || m_SplashScreen.gameObject.activeSelf)
            {
                return;
            }
            
            // With full energy nothing opens; the heart button is also disabled then by
            // EventSetEnergyTimerText.
            if(!RYEnergyController.SharedInstance().IsEnergyFull())
            {
                RYAnalyticsEventManager.SharedInstance().ButtonTaps("Lives Button");
                ResetAnimation();
                RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.GetMoreLivesPopUp, "OnClickHealthButton");
            }
        }
    }


    /// <summary>
    /// Same gating as OnClickHealthButton, but it opens the special event lives pop-up with null
    /// data.
    /// </summary>
    public void OnClickSpecialEventHealthButton()
    {
        if (m_canTakeButtonsClick)
        {            
            if (isAnimating || m_SplashScreen.gameObject.activeSelf)
            {
                return;
            }
            if(!RYEnergyController.SharedInstance().IsEnergyFull())
            {
                RYAnalyticsEventManager.SharedInstance().ButtonTaps("Lives Button");
                ResetAnimation();
                RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.SpecialEventGetMoreLivesPopUp, null);
            }

        }
    }

    /// <summary>
    /// Raises the on click achivement button event.
    /// </summary>
    public void OnClickAchivementButton()
    {
        if(m_canTakeButtonsClick && !isAnimating)
        {
            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01);
            RYAnalyticsEventManager.SharedInstance().ButtonTaps("Achivement Button");
            ResetAnimation();
            RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.AchievementUIScreen);
        }
    }

    /// <summary>
    ///     Raises the settings button click event.
    /// </summary>
    public void OnClickSettingButton()
    {
        if (m_canTakeButtonsClick && !isAnimating)
        {
            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01);
            RYAnalyticsEventManager.SharedInstance().ButtonTaps("Settings Button");
            ResetAnimation();
            RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.Settings);
        }
    }

    /// <summary>
    ///     Raises the support button click event: opens a mail to customer support.
    /// </summary>
    public void OnClickSupportButton()
    {
        if (m_canTakeButtonsClick && !isAnimating)
        {
            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01);
            RYAnalyticsEventManager.SharedInstance().ButtonTaps("Support Button");
            // The stored support mail count and the badge are reset to 0 before the mail is
            // attempted, whether or not the mail then opens.
            PlayerPrefs.SetInt("CustomerSupportMailCount", 0);
            UpdateSuppotCount(0);
            try
            {
                // The mail body is the device identifier; any exception while building or opening
                // the mailto URL shows the mail failure dialogue instead.
                openMailApp(RYLocalizationManager.SharedInstance().getLocalizedString("support_mail_id"), RYLocalizationManager.SharedInstance().getLocalizedString("support_mail_subject"), RYUtilities.GetDeviceIdentifier());
            }
            catch (Exception)
            {
                displayMailConfigure();
            }
        }
    }

    /// <summary>
    /// Raises the on click FB button event.
    /// </summary>
    public void OnClickFBButton()
    {
        if (m_canTakeButtonsClick)
        {
            // Forwards to onClickFbMsgButton, which checks the same gate again.
            onClickFbMsgButton();
        }
    }

    /// <summary>
    /// Raises the on click new game event.
    /// </summary>
    public void OnClickNewGame()
    {
        if(m_canTakeButtonsClick && !isAnimating)
        {
            ResetAnimation();
            RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.NewGameAlertScreen);
        }
    }
	
	private IEnumerator InterTournamentCheck()
	{
		// The button is first set at once from the stored flags and clan membership. For clan
		// members it is then rechecked after the tournament manager is ready, and for non-members
		// the inter_trn flag is cleared.
		bool show = PlayerPrefs.GetInt("inter_trn", 0) != 0
					&& PlayerPrefs.GetInt("ntwrk_status", 0) != 0
					&& ClanManager.Instance.IsMemberOfClan;

		m_interTournamentButton.SetActive(show);

		if(ClanManager.Instance.IsMemberOfClan)
		{
			// The loop polls Ready, yielding RYConstants.kPointOneSeconds on each pass.
			while(!RYTournmentManager.Instance.Ready)
			{
				yield return RYConstants.kPointOneSeconds;
			}

			bool hasTournament = RYTournmentManager.Instance.CurrentInterCrewTournament != null;
			// The button is hidden when there is no current tournament, even if the stored flags
			// allow it.
			m_interTournamentButton.SetActive(hasTournament && show);
		}
		else
		{
			PlayerPrefs.SetInt("inter_trn", 0);
		}
		
		// InterCrewIconAnimation runs on both paths, after the button state is final.
		InterCrewIconAnimation();
	}
	
	private IEnumerator IndividualTournamentCheck()
	{
		// Any non-zero ntwrk_status counts here, while Update requires exactly 1.
		bool show = PlayerPrefs.GetInt("indi_trn", 0) != 0
					&& PlayerPrefs.GetInt("ntwrk_status", 0) != 0;

		while (!RYIndividualTournamentManager.Instance.Ready)
		{
			yield return RYConstants.kPointOneSeconds;
		}
		
		// Needs a current tournament and a player level of at least the configured requirement,
		// with the same progress-plus-one arithmetic as Update.
		bool hasTournament = RYIndividualTournamentManager.Instance.CurrentIndividualCrewTournament != null && !(RYUserConfigManager.SharedInstance().LevelProgress.Count + 1 < RYConfigManager.SharedInstance().GetIndividualTournamentRequiredLevel());
		m_individual_TournamentButton.SetActive(hasTournament && show);
		
		IndividualCrewIconAnimation();
	}

	void CheckForCrewIconNotification()
	{
		// Because the loop breaks at the first qualifying message, the count is only ever 0 or 1.
		int totalUnreadMsgs = 0;

		if(ClanManager.Instance.IsMemberOfClan)
		{			
			var msgs = ClanManager.Instance.CachedMessages;
			if(msgs != null)
			{
				for (int i=0; i<msgs.Length; i++)
				{
					// A message qualifies only if it has a sender, player info is loaded, the
					// sender is someone else, and its timestamp is not before the join time; with
					// a join time of 1000, a message stamped 999 is ignored. Convert.ToInt64 needs
					// a numeric TimeStamp.
					if(msgs[i].SenderID != null
						&& ClanManager.Instance.CurrentPlayerInfo != null
					   						&& !msgs[i].SenderID.Equals(ClanManager.Instance.PlayerID) 
					   						&& Convert.ToInt64(msgs[i].TimeStamp) >= ClanManager.Instance.CurrentPlayerInfo.JoinedOn)
					{
						// Resource requests count only when not yet helped; join requests always
						// count.
						if(msgs[i].MessageType == ChatMessageType.eRequestedResource 
						   && !RYUserConfigManager.SharedInstance().isCrewRequestAlreadyHelped(msgs[i].MessageID))
						{
							totalUnreadMsgs++;
							break;
						}
						else if(msgs[i].MessageType == ChatMessageType.eWantsToJoinClan)
						{
							totalUnreadMsgs++;
							break;
						}
					}
				}
			}
		}

		mCrewIconNotification.gameObject.SetActive(totalUnreadMsgs > 0);
	}

    private void CheckForBadgeChest()
    {
        // The chest is hidden first and shown again only when the feature is enabled and the
        // player level, progress count plus one, reaches the configured level.
        mBadgeChest.SetActive(false);

        if (RYConfigManager.SharedInstance().BadgeChestConfig.IsBadgeChestEnabled && RYUserConfigManager.SharedInstance().LevelProgress.Count + 1 >= RYConfigManager.SharedInstance().BadgeChestConfig.Level)
        {
            mBadgeChest.SetActive(true);
            // Scales from its current scale to one over 0.8 s, after a 0.7 s delay, with an
            // elastic ease.
            mBadgeChest.gameObject.transform.DOScale(Vector3.one, 0.8f).SetDelay(0.7f).SetEase(Ease.OutElastic);

            int badgeChestProgress = RYUserConfigManager.SharedInstance().GetBadgeChestProgress();
            int badgeChestTarget = RYConfigManager.SharedInstance().BadgeChestConfig.Target;

            // Progress above the target is clamped and saved; with a target of 10, a stored 12
            // becomes 10.
            if (badgeChestProgress > badgeChestTarget)
            {
                badgeChestProgress = badgeChestTarget;
                RYUserConfigManager.SharedInstance().SetBadgeChestProgress(badgeChestProgress);
            }

            mBadgeChestProgressCount.text = badgeChestProgress + "/" + badgeChestTarget;
            // Multiplying by 1f forces float division: 7 out of 10 gives 0.7, where integer
            // division would give 0.
            mBadgeChestProgress.fillAmount = badgeChestProgress / (badgeChestTarget * 1f);
            mBadgeChestSpine.AssignGiftLevelMapProperties();
            mBadgeChestSpine.ChangeSkin("blue");

            // A full chest loops the ready animation. Progress above the remembered
            // mBadgeChestProgress plays Update3 once and then loops Idle2, and recording the new
            // value keeps that update animation to one play per increase. Any other case just
            // loops Idle2.
            if (badgeChestProgress >= badgeChestTarget)
            {
                mBadgeChestSpine.PlaySpineAnimation("Target Achieved_Ready to Open", true);
            }
            else if (badgeChestProgress > RYRemyExtraDataHolderManager.SharedInstance().mBadgeChestProgress)
            {
                RYRemyExtraDataHolderManager.SharedInstance().mBadgeChestProgress = badgeChestProgress;
                mBadgeChestSpine.PlaySpineAnimation("Update3", false, complete =>
                    mBadgeChestSpine.PlaySpineAnimation("Idle2", true));
            }
            else
            {
                mBadgeChestSpine.PlaySpineAnimation("Idle2", true);
            }
        }
    }
}
