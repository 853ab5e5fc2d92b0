/*
 * Drives the level map screen: serialized references tie the component to its buttons, labels,
 * Spine animations and layout panels, and the plain fields hold per-screen state. On enable it
 * re-registers handlers on GameEventManager so that energy, currency, offer, unlimited-lives,
 * subscription, tournament and special-event updates reach the labels. It then seeds those labels
 * with current values, starts level-map music when allowed, decides how the spin button is shown
 * and shifts panel offsets on certain devices. Special-event timer ticks show the timer text, and
 * the completion event hides the event button and may show a dialog and delete the event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;
using Remy.UserInterface;
using UnityEngine.EventSystems;
using Remy;
using Newtonsoft.Json.Linq;
using Remy.liveops.Core.schema;
using Facebook.Unity;
using ZaldaLia.ClanSystem;
using ZaldaLia.ClanSystem.Helpers;
using ZaldaLia.ClanSystem.Constants;
using UnityEngine.Purchasing;
using AppsFlyerSDK;
using System.Security.Cryptography;
using TMPro;

public partial class RYLevelMapScreen : RYUserInterface
{
    [SerializeField]
    private GameObject mBadgeChest;
    [SerializeField]
    private RYSpineLevelMapGiftBoxUI  mBadgeChestSpine;
    [SerializeField]
    private Image mBadgeChestProgress;
    [SerializeField]
    private TextMeshProUGUI mBadgeChestProgressCount;

    // Tournament Buttons
    [SerializeField]
    private RYSpineLevelMapGiftBoxUI m_IntraTournamentSpine;
    [SerializeField]
    private RYSpineLevelMapGiftBoxUI m_InterTournamentSpine;
    [SerializeField]
    private RYSpineLevelMapGiftBoxUI m_IndividualTournamentSpine;

    [SerializeField]
    private Image iPhonXtapBlockerImage;

    [SerializeField]
    private GameObject mNativeAdsButton;
    [SerializeField]
    private GameObject mNativeAdsimage;
    [SerializeField]
    private GameObject mSpecialEventButton;
    [SerializeField]
    private GameObject mSpecialEventIndicator;
    [SerializeField]
    private Transform mSpecialEventIndicatorAnimator;
    [SerializeField]
    private TextMeshProUGUI mSpecialEventIndicatorText;
    [SerializeField]
    private TextMeshProUGUI mSpecialEventNameText;
    [SerializeField]
    private Image mSpecialEventButtonImage;
    [SerializeField]
    private Image mSpecialEventNamePanelImage;
    [SerializeField]
    private GameObject mSpecialEventStarsParent;
    [SerializeField]
    private Image[] mSpecialEventStars;
    [SerializeField]
    private GameObject mSpecialEventHalloweenIndicator;
    [SerializeField]
    public Image mEventBlocker;
    [SerializeField]
    private TextMeshProUGUI mSpecialEventTimer;
    [SerializeField]
    private GameObject mFreeSpinAvailableIndicator;
    [SerializeField]
    private GameObject mFreeSpinAvailableHandIndicator;
    [SerializeField]
    private GameObject mSpinButton;
    [SerializeField]
    private GameObject mTimerBackground;
    [SerializeField]
    private Button starButton;
    [SerializeField]
    private Button GoldButton;
    [SerializeField]
    private Button HeartButton;
    [SerializeField]
    private RectTransform HeartImage;
    [SerializeField]
    private Image MeButton;
    [SerializeField]
    private Button SettingButton;
    [SerializeField]
    private Button AchivementButton;
    [SerializeField]
    private GameObject AchievementButtonCountParent;
    [SerializeField]
    private TextMeshProUGUI AchievementButtonCountText;
    [SerializeField]
    private Button SupportButton;
    [SerializeField]
    private GameObject SupportButtonCountParent;
    [SerializeField]
    private Button FBMsgButton;
    [SerializeField]
    private GameObject AnnouncementIndicator;

    [SerializeField]
    private TextMeshProUGUI FbMsgButtonCountText;
    [SerializeField]
    private TextMeshProUGUI mFreeSpinText;
    [SerializeField]
    private TextMeshProUGUI mTimer;
    [SerializeField]
    private TextMeshProUGUI mTimerText;
    [SerializeField]
    private TextMeshProUGUI currentEnergyText;
    [SerializeField]
    private TextMeshProUGUI timeText;
    [SerializeField]
    private TextMeshProUGUI StarCurrencyText;
    [SerializeField]
    private TextMeshProUGUI GoldCurrencyText;
    [SerializeField]
    private GameObject mProgressButton;
    [SerializeField]
    private GameObject mExtraLevelButton;
    [SerializeField]
    private Button SpecialOfferButton;
    private bool isFBShow = true;
    [SerializeField]
    private Button FBButton;
    [SerializeField]
    private RYSpineUISocialLogin FBButtonSpine;

    [SerializeField]
    private TextMeshProUGUI     m_CityTitleText;
    [SerializeField]
    private GameObject          m_SplashScreen;
    [SerializeField]
    public Image                mSplashImage;
    [SerializeField]
    private GameObject[]        m_LoadingBlocks;

    [SerializeField]
    private TextMeshProUGUI     m_unlimitedText;    
    [SerializeField]
    private TextMeshProUGUI     m_unlimitedLivesTimerText;
    private Vector3             m_CityTitleTextPos;

    [SerializeField]
    private TextMeshProUGUI     m_specialOfferTimerText;
    [SerializeField]
    private RYSpineUISpecialOfferBOB    m_specialOfferBOBSpine;
    [SerializeField]
    private RYSpineUISpecialOfferMelon  m_specialOfferMelonSpine;
    [SerializeField]
    private RYGenericUISpineAnimation   m_seasonalChefOfferSpine;

    [SerializeField]
    private TextMeshProUGUI     m_TipsString;

    [SerializeField]
    private TextMeshProUGUI m_loadingPercentageValue;
    [SerializeField]
    private TextMeshProUGUI m_loadingCountWithOutOfCount;
    [SerializeField]
    private GameObject m_goldCurrencyIcon;
    [SerializeField]
    private GameObject m_starCurrencyIcon;

    [SerializeField]
    private GameObject m_ScreenShotButtonEnglish;
    [SerializeField]
    private GameObject m_ScreenShotButtonOther;

    [SerializeField]
    private GameObject m_JournalButton;

    /// <summary>
    /// These two panels, and the bottom background and four corner buttons below, have their
    /// RectTransform offsets rewritten in OnEnable on some devices, so any offsets set on them in
    /// the editor are replaced there.
    /// </summary>
    [SerializeField]
    private RectTransform m_topPanelLevelMap;
    [SerializeField]
    private RectTransform m_bottomPanelChefHat;

    [SerializeField]
    private SkeletonDataAsset m_ElfChefOfferSkelitonDataAssets;


    [SerializeField]
    private GameObject m_individual_TournamentButton;
    [SerializeField]
    private GameObject m_interTournamentButton;
    [SerializeField]
    private GameObject m_intraTournamentButton;

    [SerializeField]
    private GameObject m_individual_tournament_rank_text_base;   
    [SerializeField]
    private TextMeshProUGUI m_individual_tournament_rank_text;    

    [SerializeField]
    private TextMeshProUGUI m_tournamentIndiviTimerText;
    [SerializeField]
    private TextMeshProUGUI m_tournamentIntraTimerText;
    [SerializeField]
    private TextMeshProUGUI m_tournamentInterTimerText;
    [SerializeField]
    private TextMeshProUGUI mTournamentInterCrewRankText;

    private bool isEventOffershow, isSpecialOfferShow, isChefBoxShow;
    private bool isNameAnimating = false;
    private bool m_isHelpUIFromTutorials = false;
    private bool m_roundRobinShown = false;
    private bool m_specialEventPrePointerMove = false;
    private bool m_isSpecialEventAssetBundleDownloadError = false;
    private bool m_shouldShowTeamSelection = false;
    private bool isDialogueDisplayed = false;
    private bool m_simpleDialogueClosePressed = false;
    private bool m_fromSpecialEventAutoOpen = false;
    private bool m_spinHandIndicatorShown = false;
    private bool m_canTakeButtonsClick = true;
    public int LEVEL = 1;
    private int prevMsgCount = -1;
    private bool m_prePointerCheckExecuting = false;
    private bool m_isPrepointerPauseCalled = false;
    private bool isAnimating = true;
    private int timeLeft = 15;
    private UserInterfaceStates m_offerScreen;
    private List<GeneralLeaderboard> SortedList = new List<GeneralLeaderboard>();
    [SerializeField]
    private GameObject mBottomPanel;
    [SerializeField]
    private GameObject mBottomBGPanel;
    [SerializeField]
    private GameObject mExclamationMark;
    [SerializeField]
    private TextMeshProUGUI m_textNew;
    [SerializeField]
    private RectTransform mBottomBGLevelMap;
    [SerializeField]
    private RectTransform mSupportLevelMap;
    [SerializeField]
    private RectTransform mAnnouncementLevelMap;
    [SerializeField]
    private RectTransform mAchievementLevelMap;
    [SerializeField]
    private RectTransform mSettingLevelMap;



    [SerializeField]
    private GameObject m_subscriptionButton;
    [SerializeField]
    private TextMeshProUGUI m_sub_mode_text;
    [SerializeField]
    private TextMeshProUGUI m_sub_freetrial_timer_text;
    [SerializeField]
    private GameObject m_sub_freetrial_timer_bg;
    [SerializeField]
    private GameObject m_Heart_Subs_Parent;
    [SerializeField]
    private GameObject m_Heart_Normal_Parent;
    [SerializeField]
    private TextMeshProUGUI m_Heart_Sub_Value_text;
    [SerializeField]
    private GameObject m_Heart_Sub_Unlimited;
    /// <summary>
    /// Hidden at the start of every OnEnable and shown again only by OnSpecialEventTimerUpdate when
    /// it receives a non-empty timer string.
    /// </summary>
    [SerializeField]
    private GameObject m_Special_Event_background;

    [SerializeField]
    private Transform mCrewIconNotification;

    private bool isActiveExtraLevels;
    private bool isSpinButtonRequired;
    /// <summary>
    /// Static reference handed out by SharedInstance; in the shown code it is assigned only inside
    /// that method.
    /// </summary>
    private static RYLevelMapScreen mGlobalRef;

    private bool m_fromTimeExpiredDialoge;
    private int iapCountOfStart;
    private object m_adDisplayDetails;
    private bool islevelSet;
    private bool AdsRequiredInIap;
    private bool m_isMoreLevelsIndication;
    private bool m_isDoneUpdatingLevelPointer;
    private bool isSpecialEventIconDisplay;
    private bool isReferFriendIconDisplay;
    private bool isJournalIconDisplay;
    private int m_templateID;
    private TournamentReward[] rewardList;
    private bool m_playerHasParticipated;
    private bool m_fromNewWorldUnlock;
    private int m_referFriendAnimCount;
    private bool m_isSyncDialogueFromPrePoiCheck;
    private RYUserInterface.UserInterfaceCommunicationData m_teamSelectionUserData;
    private int adsIndex;
    private int dummyDays;
    private bool displayedSyncDialogue;
    private int curMsgCount;
    private float mUpdateTime;
    private float mUpdateInterval = 1f;
    private TimeSpan remTimeForInter;
    private TimeSpan remTimeForIndivi;
    private bool canUpdateInterTimer;
    private bool canUpdateIndiviTimer;
    private bool isChefButtonClosed;
    private int iapCountOfStartOnPopUpClosed;
    private bool shouldEnableInbox;
    private NextDialogueEnums mNxtDialogue;
    private long lastAdOpendDate;
    private Transform mButtonParent;
    private int mButtonIndex;
    private TournamentState tounamentState;
    private TournamentFinishedStateLevelMap tournamentFinishedState;

    #region LevelMapScreen Methods
    /// <summary>
    /// Cached waits, named by delay: mWait01 is 0.1 s, mWait002 is 0.02 s, mWait3Sec is 3 s.
    /// Coroutines can yield the same instance repeatedly instead of allocating a new WaitForSeconds
    /// on every wait, and being readonly each keeps its delay for the component's lifetime.
    /// </summary>
    private readonly WaitForSeconds mWait01 = new WaitForSeconds(0.1f);
    private readonly WaitForSeconds mWait02 = new WaitForSeconds(0.2f);
    private readonly WaitForSeconds mWait002 = new WaitForSeconds(0.02f);
    private readonly WaitForSeconds mWait03 = new WaitForSeconds(0.3f);
    private readonly WaitForSeconds mWait04 = new WaitForSeconds(0.4f);
    private readonly WaitForSeconds mWait3Sec = new WaitForSeconds(3f);
    private readonly WaitForSeconds mWait07 = new WaitForSeconds(0.7f);
    private readonly WaitForSeconds mWait06 = new WaitForSeconds(0.6f);
    private readonly WaitForSeconds mWait05 = new WaitForSeconds(0.5f);
    private readonly WaitForSeconds mWait1Sec = new WaitForSeconds(1f);
    /// <summary>
    /// Returns mGlobalRef, creating it with new on the first call when it is still null; every
    /// later call returns that same reference.
    /// </summary>
    public static RYLevelMapScreen SharedInstance()
    {
        if (mGlobalRef == null)
        {
            mGlobalRef = new RYLevelMapScreen();
        }

        return mGlobalRef;
    }

    /// <summary>
    /// Runs each time the component becomes active, so every subscription below first removes the
    /// handler and then adds it. Removal with a freshly built delegate works because delegates
    /// compare equal by target and method. Without it, a second enable would attach the handler
    /// twice and each event would update the UI twice.
    /// </summary>
    private void OnEnable()
    {
        // Both backgrounds start hidden on every enable; the free-trial timer background is not
        // turned on anywhere in the shown code.
        m_Special_Event_background.SetActive(false);
        m_sub_freetrial_timer_bg.gameObject.SetActive(false);
        GameEventManager.Instance.LevelPressed -= new GameEventManager.GameEventInt(LevelPressed);
        GameEventManager.Instance.LevelPressed += new GameEventManager.GameEventInt(LevelPressed);
        GameEventManager.Instance.EventSetEnergyText -= new GameEventManager.GameEventString(EventSetEnergyText);
        GameEventManager.Instance.EventSetEnergyText += new GameEventManager.GameEventString(EventSetEnergyText);
        GameEventManager.Instance.EventSetEnergyTimerText -= new GameEventManager.GameEventString(EventSetEnergyTimerText);
        GameEventManager.Instance.EventSetEnergyTimerText += new GameEventManager.GameEventString(EventSetEnergyTimerText);
        GameEventManager.Instance.UpdateStarsCurrency -= new GameEventManager.GameEventLong(UpdateStarsCurrency);
        GameEventManager.Instance.UpdateStarsCurrency += new GameEventManager.GameEventLong(UpdateStarsCurrency);
        GameEventManager.Instance.UpdateGoldCurrency -= new GameEventManager.GameEventLong(UpdateGoldCurrency);
        GameEventManager.Instance.UpdateGoldCurrency += new GameEventManager.GameEventLong(UpdateGoldCurrency);
        GameEventManager.Instance.EventPlayCityNameAnim -= new GameEventManager.GameEventString(EventPlayCityNameAnim);
        GameEventManager.Instance.EventPlayCityNameAnim += new GameEventManager.GameEventString(EventPlayCityNameAnim);
        // The special offer and the local starter pack feed the same UpdateTimerText handler and,
        // below, the same CompletedTimer handler, so both timers drive one set of UI updates.
        GameEventManager.Instance.EventUpdateSpecialOfferTimer -= new GameEventManager.GameEventString(UpdateTimerText);
        GameEventManager.Instance.EventUpdateSpecialOfferTimer += new GameEventManager.GameEventString(UpdateTimerText);
        GameEventManager.Instance.EventUpdateLocalStarterPackTimer -= new GameEventManager.GameEventString(UpdateTimerText);
        GameEventManager.Instance.EventUpdateLocalStarterPackTimer += new GameEventManager.GameEventString(UpdateTimerText);
        // The handler is run once directly with an empty string, so it executes on enable even
        // before any offer timer event has fired.
        UpdateTimerText(string.Empty);
        GameEventManager.Instance.EventCompleateSpecialOfferTimer -= new GameEventManager.GameEvent(CompletedTimer);
        GameEventManager.Instance.EventCompleateSpecialOfferTimer += new GameEventManager.GameEvent(CompletedTimer);
        GameEventManager.Instance.EventCompleateLocalStarterPackTimer -= new GameEventManager.GameEvent(CompletedTimer);
        GameEventManager.Instance.EventCompleateLocalStarterPackTimer += new GameEventManager.GameEvent(CompletedTimer);
        GameEventManager.Instance.EventUpdateUnlimitedLivesTimer -= new GameEventManager.GameEventString(UpdateUnlimitedLivesTimerText);
        GameEventManager.Instance.EventUpdateUnlimitedLivesTimer += new GameEventManager.GameEventString(UpdateUnlimitedLivesTimerText);
        GameEventManager.Instance.EventCompleteUnlimitedLivesTimer -= new GameEventManager.GameEvent(CompleteUnlimitedLivesTimerText);
        GameEventManager.Instance.EventCompleteUnlimitedLivesTimer += new GameEventManager.GameEvent(CompleteUnlimitedLivesTimerText);
        GameEventManager.Instance.EventOnSimpleDialogueClose -= new GameEventManager.GameEventInt(OnSimpleDialogueClosed);
        GameEventManager.Instance.EventOnSimpleDialogueClose += new GameEventManager.GameEventInt(OnSimpleDialogueClosed);
        GameEventManager.Instance.EventCompletedForSpecialEventTimer -= new GameEventManager.GameEvent(OnSpecialEventTimerComplete);
        GameEventManager.Instance.EventCompletedForSpecialEventTimer += new GameEventManager.GameEvent(OnSpecialEventTimerComplete);
        GameEventManager.Instance.SpecialEventTimerTextWithDHM -= new GameEventManager.GameEventString(OnSpecialEventTimerUpdate);
        GameEventManager.Instance.SpecialEventTimerTextWithDHM += new GameEventManager.GameEventString(OnSpecialEventTimerUpdate);
        GameEventManager.Instance.EventForcedTutorialClicked -= new GameEventManager.GameEventInt(OnForcedtutClicked);
        GameEventManager.Instance.EventForcedTutorialClicked += new GameEventManager.GameEventInt(OnForcedtutClicked);
        GameEventManager.Instance.EventUnlimitedHeartActivated -= new GameEventManager.GameEvent(CheckForUnlimitedLives);
        GameEventManager.Instance.EventUnlimitedHeartActivated += new GameEventManager.GameEvent(CheckForUnlimitedLives);
        GameEventManager.Instance.IntraTournamentTimerUpdate -= new GameEventManager.GameEventString(UpdateIntraTournamentTimer);
        GameEventManager.Instance.IntraTournamentTimerUpdate += new GameEventManager.GameEventString(UpdateIntraTournamentTimer);


        GameEventManager.Instance.EventSubscriptionInitialized -= new GameEventManager.GameEvent(OnSubscriptionInitialized);
        GameEventManager.Instance.EventSubscriptionInitialized += new GameEventManager.GameEvent(OnSubscriptionInitialized);

        GameEventManager.Instance.SubscriptionFreeTrialTimerLevelMap -= new GameEventManager.GameEventString(OnSubscriptionFreeTrialTimerLevelMap);
        GameEventManager.Instance.SubscriptionFreeTrialTimerLevelMap += new GameEventManager.GameEventString(OnSubscriptionFreeTrialTimerLevelMap);

        GameEventManager.Instance.SubscriptionFreeTrialTimerFinished -= new GameEventManager.GameEvent(OnSubscriptionFreeTrialTimerFinished);
        GameEventManager.Instance.SubscriptionFreeTrialTimerFinished += new GameEventManager.GameEvent(OnSubscriptionFreeTrialTimerFinished);

        GameEventManager.Instance.EventSubscriptionActivated += new GameEventManager.GameEventBool(OnEventSubscriptionActivated);
        GameEventManager.Instance.EventSubscriptionActivated -= OnEventSubscriptionActivated;

        GameEventManager.Instance.EventTournamentButtonShow -= new GameEventManager.GameEventBool(OnClanJoinOrLeave);
        GameEventManager.Instance.EventTournamentButtonShow += new GameEventManager.GameEventBool(OnClanJoinOrLeave);

        // Invoked directly right after its event is wired, so whatever state it sets is applied on
        // enable as well as whenever the free-trial timer finishes later.
        OnSubscriptionFreeTrialTimerFinished();

        // Seeds the energy, timer and currency labels through the same handlers the events use, so
        // the screen shows current values as soon as it is enabled instead of waiting for the next
        // event.
        EventSetEnergyText(RYEnergyController.SharedInstance().GetCurrentEnergy().ToString());
        EventSetEnergyTimerText(string.Empty);
        UpdateStarsCurrency(RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eStars));
        UpdateGoldCurrency(RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars));

        // The key defaults to 1, so a missing key counts as enabled. Example: key absent, GetInt
        // returns 1, isMusicEnabled is true, the key is written as 1 and the level-map music
        // starts; a stored 0 skips both the write and the music.
        bool isMusicEnabled = PlayerPrefs.GetInt("music_enabled", 1) == 0 ? false : true;
        if (isMusicEnabled)
        {
            PlayerPrefs.SetInt("music_enabled", 1);
            RYSoundManager.SharedInstance().PlayBGMusic(AudioClips.level_map, false, 0f, 0.6f);
        }

        // The config value is converted to bool and immediately controls the spin button's
        // visibility; the branch below may still hide it again.
        isSpinButtonRequired = Convert.ToBoolean(RYConfigManager.SharedInstance().GetIngredientsForSpinWheel(SpinWheelConfig.eSpinButtonRequired));
        mSpinButton.gameObject.SetActive(isSpinButtonRequired);
        // With the stored "current_time_new" key present, CheckButtonState is called at once and
        // then every second for as long as the repeat runs; without it, the button is hidden and
        // the screen waits for a server-time update instead.
        if (PlayerPrefs.HasKey("current_time_new"))
        {
            InvokeRepeating("CheckButtonState", 0f, 1f);
        }
        else
        {
            mSpinButton.gameObject.SetActive(false);
            // Registered only in this branch, so CheckSpinTimer runs on server-time updates only
            // when the key was missing at enable time.
            GameEventManager.Instance.EventServerTimeUpdated -= new GameEventManager.GameEvent(CheckSpinTimer);
            GameEventManager.Instance.EventServerTimeUpdated += new GameEventManager.GameEvent(CheckSpinTimer);
        }
        // The journal icon flag needs both the config switch and the journal manager's own check;
        // either returning false leaves it false.
        bool isJournalAvailable = RYConfigManager.SharedInstance().IsJournalEnabled() && RYJournalManager.SharedInstance().CanShowJournal();
        isJournalIconDisplay = isJournalAvailable;

        // Free spin counts as available once the number of level progress entries reaches the
        // configured threshold. Example: threshold 5 with 7 entries gives true, 4 entries gives
        // false. The result replaces the value read at the start of this method, but the button's
        // active state set from that earlier value is left as it was.
        bool isFreeSpinSpinAvailable = RYUserConfigManager.SharedInstance().LevelProgress.Count >= Convert.ToInt32(RYConfigManager.SharedInstance().GetIngredientsForSpinWheel(SpinWheelConfig.eFreeSpinAvailable));
        isSpinButtonRequired = isFreeSpinSpinAvailable;

        // On iPhone X-class devices the top panel is pushed 80 units down and the bottom
        // background and corner buttons are shifted, moving these elements in from the screen
        // edges.
        if (RYUtilities.IsDeviceIPhoneX())
        {
            m_topPanelLevelMap.offsetMax = new Vector2(0f, -80f);
            m_bottomPanelChefHat.offsetMin = new Vector2(-8f, 130f);
            m_bottomPanelChefHat.offsetMax = new Vector2(-16f, 22f);
            mBottomBGLevelMap.offsetMax = new Vector2(0f, 70f);
            mSupportLevelMap.offsetMax = new Vector2(0f, -10f);
            mSupportLevelMap.offsetMin = new Vector2(0f, 80f);
            mAnnouncementLevelMap.offsetMax = new Vector2(0f, -10f);
            mAnnouncementLevelMap.offsetMin = new Vector2(0f, 80f);
            mAchievementLevelMap.offsetMax = new Vector2(0f, -10f);
            mAchievementLevelMap.offsetMin = new Vector2(0f, 80f);
            mSettingLevelMap.offsetMax = new Vector2(0f, -10f);
            mSettingLevelMap.offsetMin = new Vector2(0f, 80f);
        }
        // Checked after the iPhone X block, so on a device that passes both checks these two chef
        // hat offsets replace the ones set above.
        if(RYUtilities.IsHighDisplayAndroidDevice())
         {
             m_bottomPanelChefHat.offsetMin = new Vector2(-44f, 0f);
             m_bottomPanelChefHat.offsetMax = new Vector2(-4f, 0f);
         }
    }

    /// <summary>
    /// Handler for server-time updates, registered only when OnEnable found no "current_time_new"
    /// key. It shows the spin button once that key exists and does nothing otherwise. It stays
    /// subscribed after the first success, so later updates set the button active again.
    /// </summary>
    private void CheckSpinTimer()
    {
        if (PlayerPrefs.HasKey("current_time_new"))
        {
            mSpinButton.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Always hides the event button and clears its display flag; whether the event is also deleted
    /// depends on the two PlayerPrefs flags below, both read with a default of 0.
    /// </summary>
    private void OnSpecialEventTimerComplete()
    {
        mSpecialEventButton.gameObject.SetActive(false);
        isSpecialEventIconDisplay = false;

        // When the event info has been shown before, the player gets a thank-you info dialog
        // before the event is deleted.
        if (PlayerPrefs.GetInt("specialEventInfoShownOnce", 0) == 1)
        {
            Dictionary<string, object> details = new Dictionary<string, object>();
            details["alert_type"] = SimpleAlertTypes.eInfoScreen;
            details["title"] = "thank_you";
            // The event type picks the description key. Example: a stored type equal to e2D_Event
            // selects the Halloween time-over text, and any other type selects the generic one.
            SpecialEventType evenType = (SpecialEventType)Convert.ToInt32(RYSpecialEventDetailManager.SharedInstance().GetDataFromParam(SpecialEventParam.eEventtype));
            if (evenType == SpecialEventType.e2D_Event)
            {
                details["desc"] = "halloween_event_desc_time_over";
            }
            else
            {
                details["desc"] = "event_desc_time_over";
            }

            details["ok_btn_text"] = "continue";
            RYUserInterfaceManager.SharedInstance().mSimpleDialogue.DisplaySimpleDialogue(details);
            // Set once the dialog has been requested, marking that the expiry dialog path was
            // taken before the event is removed.
            m_fromTimeExpiredDialoge = true;
            RYSpecialEventManager.SharedInstance().DeleteSpecialEvent();
        }
        else if (PlayerPrefs.GetInt("SpecialEventTimer") == 1)
        {
            m_fromTimeExpiredDialoge = true;
            RYSpecialEventManager.SharedInstance().DeleteSpecialEvent();
        }
    }

    /// <summary>
    /// Null or empty timer strings are ignored, leaving both the background and the old timer text
    /// untouched; the first non-empty value reveals the background that OnEnable hid.
    /// </summary>
    private void OnSpecialEventTimerUpdate(string timerValue)
    {
        if (!string.IsNullOrEmpty(timerValue))
        {
            m_Special_Event_background.SetActive(true);
            mSpecialEventTimer.text = timerValue;
        }
    }
    #endregion
}
