/*
 * Gets the level map screen ready each time it is shown. StartAnimation syncs volatile user data
 * with the server, refreshes tournament, clan and crew-message state, and brings the HUD buttons
 * from zero scale to full size: on low-end devices it sets the scales directly, and otherwise it
 * runs staggered elastic tweens. ResetAnimation is its counterpart: it kills those tweens,
 * collapses the buttons to zero and sets isAnimating, which StartAnimation clears again. A
 * separate chain, EventPlayCityNameAnim → ColorUpdate → NameAtCenter → NameAnimnConmpleate, fades
 * a city title in, drifts it upward and fades it out, with isNameAnimating guarding the chain.
 */
using System;
using System.Collections.Generic;
using Remy;
using Remy.UserInterface;
using RemyGraphs;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class RYLevelMapScreen : RYUserInterface
{
    /// <summary>
    /// Keeps the cached volatile user data in step with the server. With nothing cached, it fetches
    /// the data. A successful response always stores an object, either the parsed one or an empty
    /// one, so later calls take the Dirty branch. A failed response stores nothing, so the next
    /// call fetches again.
    /// </summary>
    public void CustomDataCheck()
    {
        if (RYGamePlayer.SharedInstance().VolatileUserData==null)
        {
            RYServerInterface.SharedInstance().GetVolatileUserData((obj) =>
            {
                if(obj!=null && obj.m_status == eResponseStatus.Success)
                {
                    JsonWrapper deserializer = new JsonWrapper();
                    RYVolatileUserData tempUserVolatileData = null;
                    Dictionary<string, object> response =
                        obj.m_data as Dictionary<string, object>;
                    string user_data = null;
                    // Only a dictionary holding a "game_data" key yields a string. In any other
                    // case user_data stays null and the empty fallback object below is stored.
                    if (response != null && response is Dictionary<string, object>)
                        if (response.ContainsKey("game_data"))
                        {
                            user_data = response["game_data"].ToString();
                        }

                    if (!string.IsNullOrEmpty(user_data))
                    {
                        tempUserVolatileData = deserializer.Deserialize<RYVolatileUserData>(user_data);
                        Debug.Log(tempUserVolatileData.UID+ "--------------------------------user_data");

                    }

                    // A missing or unparsable payload still ends with a non-null cache, so callers
                    // never have to handle a null after a successful fetch.
                    if (tempUserVolatileData != null)
                    {
                        RYGamePlayer.SharedInstance().VolatileUserData =
                            tempUserVolatileData;

                    }
                    else
                    {
                        RYGamePlayer.SharedInstance().VolatileUserData = new RYVolatileUserData();
                    }
                    
                }
            });

        }
        else if (RYGamePlayer.SharedInstance().VolatileUserData.Dirty)
        {
            // Dirty data is pushed to the server, and Dirty is cleared only when the push
            // succeeds, so a failed save is tried again on the next call.
            RYServerInterface.SharedInstance().SetVolatileUserData((obj) =>
            {
                if (obj != null && obj.m_status == eResponseStatus.Success)
                {
                    RYGamePlayer.SharedInstance().VolatileUserData.Dirty = false;
                }
            }); 
        }
    }
    /// <summary>
    /// Runs the show-sequence for the screen. It expects ResetAnimation to have zeroed the button
    /// scales first, because every branch here only ever raises scales to Vector3.one.
    /// </summary>
    private void StartAnimation()
    {            
        CustomDataCheck();
        RYTournamentManagerIntra.SharedInstance().UpdateCurrentTournamentInfo();
        ZaldaLia.ClanSystem.ClanManager.Instance.GetCurrentClanDetails(null);
        ZaldaLia.ClanSystem.ClanManager.Instance.JoinAcknowledgement(null);
		
		// In C#, removing a delegate that is not attached does nothing, so removing before adding
		// keeps exactly one subscription however many times the screen is shown.
		RYServerInterface.SharedInstance().OnNetworkNotifier -= NetworkConnectionStatus;
		RYServerInterface.SharedInstance().OnNetworkNotifier +=  NetworkConnectionStatus;
		
        canUpdateInterTimer = true;
        if (RYTournmentManager.Instance != null)
        {
            RYTournmentManager.Instance.FetchUpdatedTournamentDetails();
            // Stopping by name before starting keeps a single running InterTournamentCheck
            // coroutine. Unity's string-based StopCoroutine affects only coroutines started with
            // the string overload, which is the overload used here.
            StopCoroutine("InterTournamentCheck");
            StartCoroutine("InterTournamentCheck");  
        }
		
		prevMsgCount = -1;
		RYUserInterfaceManager.SharedInstance().GetClaimMessgesForCrew();
		
        // The bottom panel starts hidden. The branches below restore it only when CanShowChefBox
        // is true.
        mBottomBGPanel.transform.localScale = Vector3.zero;
        mExclamationMark.gameObject.SetActive(false);
        // The inbox is enabled once the count of LevelProgress entries reaches the configured
        // level. For example, a config value of 10 with 10 entries gives true, and with 9 entries
        // gives false.
        shouldEnableInbox = RYConfigManager.SharedInstance().GetFbLevelMapLoginstartLevel() <= RYUserConfigManager.SharedInstance().LevelProgress.Count;
        CheckForBadgeChest();
        CheckForCrewIconNotification();
        canUpdateIndiviTimer = true;
        if (RYIndividualTournamentManager.Instance != null)
        {
            RYIndividualTournamentManager.Instance.FetchUpdatedTournamentDetails();
            StopCoroutine("IndividualTournamentCheck");
            StartCoroutine("IndividualTournamentCheck");
        }
		// On low-end devices the scales are snapped to full size with no tweens, so isAnimating is
		// cleared at the end of this block rather than in a tween callback.
		if (RYUtilities.IS_LOW_END)
        {
            mProgressButton.SetActive (false);
		    mExtraLevelButton.SetActive(false);
            if (RYUserConfigManager.SharedInstance().CanShowChefBox())
            {
                starButton.gameObject.transform.localScale = Vector3.one;
                GoldButton.gameObject.transform.localScale = Vector3.one;
                HeartButton.gameObject.transform.localScale = Vector3.one;
                mBottomBGPanel.transform.localScale = Vector3.one;
                MeButton.gameObject.transform.localScale = Vector3.one;
                // Called here before m_isHelpUIFromTutorials is cleared further down, so
                // playOpenSound still sees the flag's incoming value.
                playOpenSound();
                SettingButton.gameObject.transform.localScale = Vector3.one;
                UpdateAchievementCount();
                AchivementButton.gameObject.transform.localScale = Vector3.one;
                UpdateFbMsgCount();
                FBMsgButton.gameObject.transform.localScale = Vector3.one;
                FBButton.gameObject.transform.localScale = Vector3.one;
                SupportButton.gameObject.transform.localScale = Vector3.one;
            }

            if (IsShowExclamationMark())
            {
                mExclamationMark.gameObject.SetActive(true);
                // Both device checks run in order, so if both report true the Android position,
                // set second, is the one that remains.
                if (RYUtilities.IsDeviceIPhoneX())
                {
                    mExclamationMark.transform.localPosition = new Vector3(71, 76, 0);
                }
                if (RYUtilities.IsHighDisplayAndroidDevice())
                {
                    mExclamationMark.transform.localPosition = new Vector3(65, -76, 0);
                }
            }

            if (shouldEnableInbox)
            {
                FBButtonSpine.gameObject.SetActive(true);
            }
            else
            {
                FBButtonSpine.gameObject.SetActive(false);
            }

            if (CanShowSpecialOfferIcon(false))
            {
                SetUpSpecialOfferSpine();
                GameEventManager.Instance.onEventOfferPackShow();
                SpecialOfferButton.gameObject.transform.localScale = Vector3.one;
            }

            if (isSpecialEventIconDisplay)
            {
                mSpecialEventButton.transform.localScale = Vector3.one;
                SpecialEventType eventType = (SpecialEventType)Convert.ToInt32(RYSpecialEventDetailManager.SharedInstance().GetDataFromParam(SpecialEventParam.eEventtype));
            }

            if (isJournalIconDisplay)
            {
                m_JournalButton.transform.localScale =Vector3.one;
            }

            if (isSpinButtonRequired)
            {
                mSpinButton.gameObject.transform.localScale = Vector3.one;
            }

            // The ads and subscription buttons are shown no matter which flags are set.
            mNativeAdsButton.transform.localScale = Vector3.one;
            m_subscriptionButton.transform.localScale = Vector3.one;
            
            m_isHelpUIFromTutorials = false;
            isAnimating = false;
        }
        else
        {
        mProgressButton.SetActive (false);
        mExtraLevelButton.SetActive(false);
        float animDelay = 0f;		
		 if (RYUserConfigManager.SharedInstance().CanShowChefBox())
        {
            // The star, gold and heart buttons start at once with no delay, each tweening over 1
            // second.
            starButton.gameObject.transform.DOScale(Vector3.one, 1.0f).SetEase (Ease.OutElastic);
            GoldButton.gameObject.transform.DOScale(Vector3.one, 1.0f).SetEase (Ease.OutElastic);
            HeartButton.gameObject.transform.DOScale(Vector3.one, 1.0f).SetEase (Ease.OutElastic);
            mBottomBGPanel.transform.localScale = Vector3.one;
            animDelay += 0.2f;
            // OnStart fires after the 0.2 s delay, so the sound lines up with the first staggered
            // button rather than with the call.
            MeButton.gameObject.transform.DOScale(Vector3.one, 0.40f).SetDelay(animDelay).SetEase (Ease.OutElastic).OnStart(playOpenSound);
            animDelay += 0.1f;
            SettingButton.gameObject.transform.DOScale(Vector3.one, 0.4f).SetDelay(animDelay).SetEase (Ease.OutElastic);
            UpdateAchievementCount();
            animDelay += 0.1f;
            AchivementButton.gameObject.transform.DOScale(Vector3.one, 0.4f).SetDelay(animDelay).SetEase (Ease.OutElastic);
            animDelay += 0.1f;
            FBMsgButton.gameObject.transform.DOScale(Vector3.one, 0.4f).SetDelay(animDelay).SetEase (Ease.OutElastic);
            UpdateFbMsgCount();
            animDelay += 0.1f;
            // isAnimating is cleared only when SupportButton, the last staggered tween, completes.
            // DOTween's DOKill does not fire OnComplete by default, so if ResetAnimation cuts this
            // tween short, isAnimating stays true until the next full run.
            SupportButton.gameObject.transform.DOScale(Vector3.one, 0.4f).SetDelay(animDelay).SetEase (Ease.OutElastic).OnComplete(()=> {
                m_isHelpUIFromTutorials = false;
                isAnimating = false;
            });
            if (IsShowExclamationMark())
            {
                mExclamationMark.gameObject.SetActive(true);
                if (RYUtilities.IsDeviceIPhoneX())
                {
                mExclamationMark.transform.localPosition = new Vector3(71, 76, 0);
                }
                if (RYUtilities.IsHighDisplayAndroidDevice())
                {
                mExclamationMark.transform.localPosition = new Vector3(65, 76, 0);
                }
            }
        }
        else
        {
            // With no chef box there are no staggered tweens to wait on, so both flags are cleared
            // at once.
            m_isHelpUIFromTutorials = false;
                isAnimating = false;
            if (IsShowExclamationMark())
            {
                mExclamationMark.gameObject.SetActive(true);
                if (RYUtilities.IsDeviceIPhoneX())
                {
                mExclamationMark.transform.localPosition = new Vector3(71, 76, 0);
                }
                if (RYUtilities.IsHighDisplayAndroidDevice())
                {
                mExclamationMark.transform.localPosition = new Vector3(65, 76, 0);
                }
            }
        }
        animDelay += 0.1f;
        if (CanShowSpecialOfferIcon(false))
        {
            SetUpSpecialOfferSpine();
            GameEventManager.Instance.onEventOfferPackShow();
            SpecialOfferButton.gameObject.transform.DOScale(Vector3.one, 1.0f).SetDelay(animDelay).SetEase (Ease.OutElastic);
        }

        if (shouldEnableInbox)
        {
            FBButtonSpine.gameObject.SetActive(true);
            int totalItemCount = RYUserConfigManager.SharedInstance().GetTotalInboxItemCount(NewInboxItemType.eHearts);
            if (totalItemCount > 0)
            {
                // Deactivating and then reactivating the object makes Unity run its OnDisable and
                // OnEnable again before the animation is chosen.
                FBButtonSpine.gameObject.SetActive(false);
                FBButtonSpine.gameObject.SetActive(true);
                // The jump animation is restarted only if a different one is playing.
                // "animation_1" is used when heart inbox items exist, and "idle" otherwise.
                if (FBButtonSpine.getCurrentAnimationName() != "animation_1")
                {
                        FBButtonSpine.AssignSocialLoginUIProperties();
                        FBButtonSpine.PlayJumpAnimation("animation_1", null);
                }
                // FBButton is scaled up only when the inbox is enabled. Otherwise it keeps the
                // zero scale that ResetAnimation gave it.
                FBButton.gameObject.transform.DOScale(Vector3.one, 1.0f).SetDelay(animDelay).SetEase (Ease.OutElastic);
            }
            else
            {
                FBButtonSpine.gameObject.SetActive(false);
                FBButtonSpine.gameObject.SetActive(true);
                if (FBButtonSpine.getCurrentAnimationName() != "idle")
                {
                        FBButtonSpine.AssignSocialLoginUIProperties();
                        FBButtonSpine.PlayJumpAnimation("idle", null);
                }
                FBButton.gameObject.transform.DOScale(Vector3.one, 1.0f).SetDelay(animDelay).SetEase (Ease.OutElastic);
            }
        }
        else
        {
            FBButtonSpine.gameObject.SetActive(false);
        }
		
		if (isSpecialEventIconDisplay)
        {
            mSpecialEventButton.transform.DOScale(Vector3.one, 1.0f).SetDelay(animDelay).SetEase (Ease.OutElastic).OnComplete(()=> { });
        }	

		if (isJournalIconDisplay)
        {
            m_JournalButton.transform.DOScale(Vector3.one, 1.0f).SetDelay(animDelay).SetEase (Ease.OutElastic);
        }
		
        if (isSpinButtonRequired)
        {
            mSpinButton.gameObject.transform.DOScale(Vector3.one, 1.0f).SetDelay(animDelay).SetEase (Ease.OutElastic);
        }
		
        mNativeAdsButton.transform.DOScale(Vector3.one, 1.0f).SetDelay(animDelay).SetEase (Ease.OutElastic);
        m_subscriptionButton.transform.DOScale(Vector3.one, 1.0f).SetDelay(animDelay).SetEase (Ease.OutElastic);
        }
    // Paired with the true argument passed in ResetAnimation, this runs at the end of both the
    // low-end and the tweened paths.
    RYChunkManager.SharedInstance().AnimateGiftAndFBpicIcon(false);


    }

    /// <summary>
    /// StartAnimation passes false, and the decision rests entirely with
    /// RYSpecialOfferManagerBundle.
    /// </summary>
    private bool CanShowSpecialOfferIcon(bool LoadNewAd)
    {
        return RYSpecialOfferManagerBundle.SharedInstance().CanShowOfferInLevelMap(LoadNewAd);

    }
    void playOpenSound()
    {
        // The tap sound plays only while the bottom panel is active and m_isHelpUIFromTutorials is
        // set. In the tweened path the flag is cleared at about 1.0 s, after MeButton starts at
        // 0.2 s, so the check still sees the value the flag had before this run.
        if(mBottomPanel.activeSelf && 
            m_isHelpUIFromTutorials)
        {
            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01);
        }
        
    }

    /// <summary>
    /// DOKill stops tweens targeting each transform without completing them, so each scale stays
    /// wherever the tween left it until ResetAnimation overwrites it.
    /// </summary>
    void stopTweenOnUIComponents()
    {
        starButton.gameObject.transform.DOKill();
        GoldButton.gameObject.transform.DOKill();
        HeartButton.gameObject.transform.DOKill();
        MeButton.gameObject.transform.DOKill();
        SettingButton.gameObject.transform.DOKill();
        AchivementButton.gameObject.transform.DOKill();
        SupportButton.gameObject.transform.DOKill();
        FBMsgButton.gameObject.transform.DOKill();
        SpecialOfferButton.gameObject.transform.DOKill();
        mSpecialEventButton.transform.DOKill();
        mSpinButton.gameObject.transform.DOKill();
        FBButton.gameObject.transform.DOKill();
        FBMsgButton.gameObject.transform.DOKill();
        m_JournalButton.gameObject.transform.DOKill();
        mNativeAdsButton.gameObject.transform.DOKill();
        m_subscriptionButton.transform.DOKill();
        m_CityTitleText.gameObject.transform.DOKill();
    }

    /// <summary>
    /// Collapses the HUD ahead of StartAnimation. isAnimating is set first, tweens are killed so
    /// they cannot push scales back up, and the city title is returned to its stored position with
    /// alpha 0 and hidden. Resetting isNameAnimating lets the next EventPlayCityNameAnim call start
    /// a fresh sequence.
    /// </summary>
    public void ResetAnimation()
    {
        isAnimating = true;
        stopTweenOnUIComponents();

        starButton.transform.localScale = Vector3.zero;
        GoldButton.transform.localScale = Vector3.zero;
        HeartButton.transform.localScale = Vector3.zero;
        mSpecialEventButton.transform.localScale = Vector3.zero;
        MeButton.transform.localScale = Vector3.zero;
        SettingButton.transform.localScale = Vector3.zero;
        AchivementButton.transform.localScale = Vector3.zero;

        SupportButton.transform.localScale = Vector3.zero;
        FBMsgButton.transform.localScale = Vector3.zero;
        GameEventManager.Instance.onEventOfferPackShow();
        SpecialOfferButton.transform.localScale = Vector3.zero;
        mSpinButton.transform.localScale = Vector3.zero;
        FBButton.transform.localScale = Vector3.zero;
        FBMsgButton.transform.localScale = Vector3.zero;
        m_JournalButton.transform.localScale = Vector3.zero;       
        mNativeAdsButton.transform.localScale = Vector3.zero;
        mBottomBGPanel.transform.localScale = Vector3.zero;
        m_CityTitleText.transform.position = new Vector3(m_CityTitleTextPos.x,m_CityTitleTextPos.y,m_CityTitleTextPos.z);
        m_CityTitleText.color = new Color(1,0.84f,0,0);
        m_CityTitleText.gameObject.SetActive(false);
        m_subscriptionButton.transform.localScale = Vector3.zero;
        
        mBadgeChest.transform.localScale = Vector3.zero;
       
        isNameAnimating = false;
        // The chunk manager is checked for null before calling into it.
        if(RYChunkManager.SharedInstance()!=null)
        {
            RYChunkManager.SharedInstance().AnimateGiftAndFBpicIcon(true);
        }
    }
    

    /// <summary>
    /// Acts as a toggle. If no title animation is running, it shows cityTitleKey and fades it in
    /// over 0.5 s, then hands off to NameAtCenter. If one is running, it resets and hides the title
    /// instead. DOVirtual.Float tweens have no target, so DOKill on the transform stops only the
    /// movement tween.
    /// </summary>
    private void EventPlayCityNameAnim(string cityTitleKey)
	{
        if(!isNameAnimating)
        {
            isNameAnimating = true;
            m_CityTitleText.gameObject.transform.DOKill(); 
            m_CityTitleText.gameObject.SetActive(true);
            m_CityTitleText.transform.position = new Vector3(m_CityTitleTextPos.x,m_CityTitleTextPos.y,m_CityTitleTextPos.z);
            m_CityTitleText.text = cityTitleKey;
            DOVirtual.Float(0, 1, 0.5f, ColorUpdate).OnComplete(NameAtCenter);
        }
        else
        {
            m_CityTitleText.gameObject.transform.DOKill(); 
			m_CityTitleText.transform.position = new Vector3(m_CityTitleTextPos.x,m_CityTitleTextPos.y,m_CityTitleTextPos.z);
			m_CityTitleText.gameObject.SetActive(false);
            isNameAnimating = false;
        }
    }
    /// <summary>
    /// val runs from 0 to 1 or from 1 to 0 and is used only as alpha; the RGB stays fixed.
    /// </summary>
    private void ColorUpdate(float val)
    {
        m_CityTitleText.color = new Color(1, 0.84f, 0, val);
    }

    /// <summary>
    /// After a 1 s hold, the title rises 2 world units over 1.5 s while its alpha fades over 1 s.
    /// The fade ends at 2 s and calls NameAnimnConmpleate, which kills the move that would
    /// otherwise run until 2.5 s, so the title is hidden partway up.
    /// </summary>
    private void NameAtCenter()
    {
        Vector3 movePosNameText = new Vector3(m_CityTitleTextPos.x,m_CityTitleTextPos.y+2,m_CityTitleTextPos.z);
        m_CityTitleText.gameObject.transform.DOMove(movePosNameText, 1.5f).SetDelay(1f).SetEase(Ease.Linear);
        DOVirtual.Float(1, 0, 1f, ColorUpdate).SetDelay(1f).OnComplete(NameAnimnConmpleate);
    }

    /// <summary>
    /// Clearing isNameAnimating lets the next EventPlayCityNameAnim call start a new sequence
    /// instead of acting as a cancel.
    /// </summary>
    private void NameAnimnConmpleate()
    {
        m_CityTitleText.gameObject.transform.DOKill(); 
        m_CityTitleText.gameObject.SetActive(false);
        isNameAnimating = false; 
    }

    /// <summary>
    /// Returns true at the first displayable chef that has not yet been shown once, or whose next
    /// upgrade opens below the current level while its evolve level is under 5. An empty chef list
    /// returns false.
    /// </summary>
    private bool IsShowExclamationMark()
    {
        bool returnVal = false;
        List<int> chefsIdlist = RYChefDetailManager.SharedInstance().GetAllChefIds();

        for (int i = 0; i < chefsIdlist.Count; i++)
        {
            if (RYChefDetailManager.SharedInstance().CanDisplayChef(chefsIdlist[i]))
            {
                List<int> upgradeList = new List<int>(); 
                upgradeList = RYUserConfigManager.SharedInstance().GetChefNextUpgradeLevel((ChefType)chefsIdlist[i]);
                // GetChefNextUpgradeLevel must return at least two entries. Index 0 is read as the
                // upgrade type and index 1 as the level, and a shorter list throws here.
                int level = upgradeList[1];
                int type = upgradeList[0];

                // The current level is one past the number of completed levels. For example, 12
                // completed levels give 13, so an upgrade available at level 10 with evolve level
                // 3 returns true.
                int currentLevel = RYUserConfigManager.SharedInstance().LevelProgress.Count + 1;
                int availableLevel = RYChefDetailManager.SharedInstance().GetChefUpgradeAvailableLevel(chefsIdlist[i], level, type);
                int evolveLevel = RYUserConfigManager.SharedInstance().GetChefEvolveLevel((ChefType)chefsIdlist[i]);
                if (!RYUserConfigManager.SharedInstance().GetChefDisplayForOneTime(chefsIdlist[i])
                    || ((currentLevel > availableLevel) && evolveLevel < 5 ))
                {
                    returnVal = true;
                    break;
                }

            }
        }
        return returnVal;
    }
}
