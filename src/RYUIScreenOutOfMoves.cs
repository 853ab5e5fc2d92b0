using DG.Tweening;
using Remy;
using Remy.UserInterface;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RYUIScreenOutOfMoves : RYUserInterface
{
    //--------------------------
    // LEVEL SKIP 
    //--------------------------

    [SerializeField] private TextMeshProUGUI                mSkipButtonText;

    //---------------------------
    // General Game Info
    //---------------------------
    [SerializeField] private TextMeshProUGUI m_moveCost;

    [SerializeField] private RYSpineUIBOB m_rySpineUIBOB;
    [SerializeField] private UnityEngine.UI.Button  mSkipLevelButton;
    [SerializeField] private UnityEngine.UI.Image   mSkipLevelButtonDisableImage;
    [SerializeField] private Material               m_grayScaleMaterial;
    [SerializeField] private TextMeshProUGUI        m_LevelSkipAmountText;
    [SerializeField] private TextMeshProUGUI        m_goldBarCount;
    [SerializeField] private TextMeshProUGUI        m_SkipLevelTextLine2;

    [SerializeField] private GameObject             m_warningCallOut;
    [SerializeField] private GameObject             m_featureCallout;
    [SerializeField] private Image                  m_calloutFeatureImage;

    [SerializeField] private GameObject             m_closeButton;
   


    //--------------------------
    // Single Item Credit
    //--------------------------
    [Header("Single Credit")]
    [SerializeField] private GameObject             m_singleCreditHolder;
    [SerializeField] private TextMeshProUGUI        m_singleExtraMovesCountText;

    //---------------------------
    // Multiple Credit Section
    //---------------------------
    [Header("Multiple Credit")]
    [SerializeField] private GameObject             m_multipleCreditHolder;
    [SerializeField] private GameObject[]           m_plusTextItems;

    //--------------------
    // Extra moves
    //--------------------
    [SerializeField] private GameObject             m_extraMovesObject;
    [SerializeField] private TextMeshProUGUI        m_multipleExtraMovesCountText;

    //------------------
    // Booster Count
    //-------------------
    [SerializeField] private OutOfMovesBoosterCredit[] m_boosterObjectsArray;

    //-----------------
    // UNLIMITED
    //-----------------
    [SerializeField] private GameObject             m_unlimitedLivesObject;
    [SerializeField] private TextMeshProUGUI        m_unlimitedLivesDurationText;


    //---------------
    // Active items
    //----------------
    private List<GameObject> m_activeItems = new List<GameObject>();
    private List<BoosterToCredit> m_boosterToCredit = new List<BoosterToCredit>();

    //------------------------
    // Localization Text
    //------------------------
    [Header("Localization_Text")]
    [SerializeField] private TextMeshProUGUI        m_outOfMovesText;
    [SerializeField] private TextMeshProUGUI        m_add5movesToText;
    [SerializeField] private TextMeshProUGUI        m_playOnText;
    [SerializeField] private TextMeshProUGUI        m_extraMovesInnerText;
    [SerializeField] private TextMeshProUGUI        m_unlimitedText;
    [SerializeField] private TextMeshProUGUI        m_warningText;
    [SerializeField] private TextMeshProUGUI        m_calloutText;

    private string                  m_extraMovesdFormat;
    private int                     m_extraMovesCount;
    private int                     m_extraMovesCost;

    private RYGamePlayScreen        m_gamePlayScreen;
    private float                   m_rectWidth;

    //----------------------
    // Internal
    //-----------------------
    private int                     m_movesQuantity;
    private bool                    m_isGotoLevelFail;
    private int                     m_unlimitedLifeDuration;
    private bool                    m_unlimitedLivesAvailable;
    private bool                    m_isFiveMovesPurchased;

    private void OnEnable()
    {
        GameEventManager.Instance.UpdateGoldCurrency -= UpdateGoldCurrency;
        GameEventManager.Instance.UpdateGoldCurrency += UpdateGoldCurrency;

        UpdateGoldCurrency(RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars));

        m_featureCallout.SetActive(false);

    }

    private void OnDisable()
    {
        GameEventManager.Instance.UpdateGoldCurrency -= UpdateGoldCurrency;
    }

    private void UpdateGoldCurrency(long totalGoldbars)
    {
        if (m_goldBarCount != null)
        {
            m_goldBarCount.text = totalGoldbars.ToString("n0");
        }
    }

    private void AssignLocalizedText()
    {
        m_outOfMovesText.text = RYLocalizationManager.SharedInstance().getLocalizedString("out_of_moves");
        m_extraMovesdFormat = RYLocalizationManager.SharedInstance().getLocalizedString("add_{0}_moves_to");
        m_playOnText.text = RYLocalizationManager.SharedInstance().getLocalizedString("play_on");
        m_extraMovesInnerText.text = RYLocalizationManager.SharedInstance().getLocalizedString("moves");
        m_unlimitedText.text = RYLocalizationManager.SharedInstance().getLocalizedString("unlimited");
        m_warningText.text = RYLocalizationManager.SharedInstance().getLocalizedString("event_out_of_move_alert");
        
    }

    private void InitializeScreen()
    {

        RYSoundManager.SharedInstance().PlayBGMusic(AudioClips.mx_outofmoves, true, 0.0f, 0.6f);

        // For reanimation of zoom button
        m_rySpineUIBOB.gameObject.SetActive(false);
        m_rySpineUIBOB.gameObject.SetActive(true);

        m_isFiveMovesPurchased = false;

        if (m_gamePlayScreen == null)
        {
            m_gamePlayScreen = RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(UserInterfaceStates.GameScene).gameObject.GetComponent<RYGamePlayScreen>();
        }
        m_gamePlayScreen.OutOfMovesShown(true);
        m_gamePlayScreen.setMovesPanleVisibility(false);

        m_rySpineUIBOB.AssignUIBOBProperties();
        m_isGotoLevelFail = false;
        AssignLocalizedText();

        SetUpSkipButtonStates();

        //------------------
        // CallOut Logic
        //------------------
        int level1 = RYGamePlayer.SharedInstance().CURRENT_LEVEL;
        int failedAttemptCount = RYUserConfigManager.SharedInstance().getFailedAttemptCountForLevel(level1) + 1;             // adding +1 to the user level because the failed count for the level is 0 after _ move completion

            // Check TOTAL_EXTRA_MOVES_PURCHASE_COUNT for already shown.
            int extra5MovesCount = PlayerPrefs.GetInt("Apsalar_Extra5MovesCount", 0);

            // Check enabled for perticular level  and Callout not Showed Already
            if (RYConfigManager.SharedInstance().CheckIfCalloutFeatureEnabled()
                && RYConfigManager.SharedInstance().CheckCalloutEnabledForLevel(level1))
            {
                bool repeat = RYConfigManager.SharedInstance().CheckForCalloutRepetition(level1);
                if (extra5MovesCount < 1 || repeat)
                {
                    if (failedAttemptCount == 1 || repeat)
                    {
                        m_featureCallout.SetActive(true);
                        int feature = RYConfigManager.SharedInstance().GetFeatureForCallout(level1);
                        string calloutString = RYConfigManager.SharedInstance().GetFeatureCalloutString(level1);
                        if (feature == 0) {
                            m_featureCallout.SetActive(false);
                        }
                        m_calloutText.text = RYLocalizationManager.SharedInstance().getLocalizedString(calloutString);
                        switch ((GameFeatureType)feature)
                        {
                            case GameFeatureType.eIcePops:
                            case GameFeatureType.eFrenchFries:
                            case GameFeatureType.eDonut:
                            case GameFeatureType.eFungus:
                            case GameFeatureType.eConeGirl:
                            case GameFeatureType.eRats:
                            case GameFeatureType.eCupcakes:
                            case GameFeatureType.eSpiders:
                            case GameFeatureType.ePumpkins:
                            case GameFeatureType.eChocolateBox:
                            case GameFeatureType.eChocolateMonsters:
                            case GameFeatureType.eCrab:
                            case GameFeatureType.eBlueBerryJam:
                            case GameFeatureType.ePizzaBlocker:
                            case GameFeatureType.ePortalCells:
                            case GameFeatureType.eSpecialEvents:
                            case GameFeatureType.eTomotoPlantIntro:
                            case GameFeatureType.eGroceryBagIntro:
                            case GameFeatureType.eWobblyJellyIntro:
                            case GameFeatureType.eMagicIngredientsIntro:
                            case GameFeatureType.eBreadToasterIntro:
                            case GameFeatureType.eJamJarStachIntro:
                            case GameFeatureType.ePopcornIntro:
                            case GameFeatureType.eMussels:
                            case GameFeatureType.eIcingFlowers:
                            case GameFeatureType.eCarrotBunny:
                            case GameFeatureType.eTableCloth:
                                m_calloutFeatureImage.sprite = RYCellDisplayManager.SharedInstance().GetFeatureCalloutSprite(feature);
                                break;
                            case GameFeatureType.eNewWorldUnlock:
                                m_calloutFeatureImage.sprite = RYCellDisplayManager.SharedInstance().GetWorldUnlockForFeatureCallout(level1);
                                break;
                            case GameFeatureType.eNewChefUnloack:
                                int chefId = RYConfigManager.SharedInstance().GetChefIdForCalloutDisplay(level1);
                                ChefType chefType = (ChefType)chefId;
                                m_calloutFeatureImage.sprite = RYCellDisplayManager.SharedInstance().getChefDiscoverSprite(chefType);
                                break;
                            default:
                                m_calloutFeatureImage.sprite = RYCellDisplayManager.SharedInstance().GetFeatureCalloutSprite(feature);
                                break;
                        }
                    }
                }
            }

        RYAnalyticsEventManager.SharedInstance().OutOfMoves(RYGamePlayer.SharedInstance().CURRENT_LEVEL);        
        RYUserConfigManager.SharedInstance().AddGamePlayThrough("31");
        SetUpElements();
    }

    private void ToggleSkipProperties(bool inStatus)
    {
        if (!inStatus) mSkipLevelButton.gameObject.SetActive(inStatus);

        mSkipLevelButtonDisableImage.material = inStatus ? null : m_grayScaleMaterial;
    }

    private void SetUpSkipButtonStates()
    {
        bool skipAvalaible = (RYConfigManager.SharedInstance().checkSkipButtonRequired()) && (RYUserConfigManager.SharedInstance().GetIAPCount() > 0);

        int skipButtonRequiredLevel = RYConfigManager.SharedInstance().getSkipButtonRequiredLevel();
        int userLevel = RYUserConfigManager.SharedInstance().LevelProgress.Count + 1;
        int level = RYGamePlayer.SharedInstance().CURRENT_LEVEL;

        int replayCount = RYUserConfigManager.SharedInstance().getReplayCount(level);       // if the user already played the level and stuck then the skip button will not display even if the user purchased anything

        int currentLevelFailedCount = RYUserConfigManager.SharedInstance().getFailedAttemptCountForLevel(level);
        int failedCountForSkip = RYConfigManager.SharedInstance().FailedAttemptsForSkipLevelOption();

        if (!RYGridConfigManger.Instance().LevelHasTutorial() && skipAvalaible && userLevel >= skipButtonRequiredLevel && replayCount == 0 && currentLevelFailedCount >= failedCountForSkip && !RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN)
        {
            int levelSkipAmount = RYConfigManager.SharedInstance().getLevelSkipAmount();
            m_LevelSkipAmountText.text = levelSkipAmount.ToString();

            mSkipButtonText.text = RYLocalizationManager.SharedInstance().getLocalizedString("skip");
            m_SkipLevelTextLine2.text = RYLocalizationManager.SharedInstance().getLocalizedString("skip_this_level");

            ToggleSkipProperties(true);

            return;
            
        }

        ToggleSkipProperties(false);        
    }

    private void ResetAllGlobalVariables()
    {
        m_activeItems.Clear();
        m_boosterToCredit.Clear();

        m_unlimitedLivesAvailable = false;
        m_unlimitedLifeDuration = 0;

        m_movesQuantity = 0;
    }
    
    public void OnClickSkipLevelButton()
    {
        long curGoldBarCount = RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars);
        int amountRequired = RYConfigManager.SharedInstance().getLevelSkipAmount();
        if (curGoldBarCount >= amountRequired)
        {

            RYUserConfigManager.SharedInstance().SetUserBalance(CurrencyType.eGoldBars, curGoldBarCount - amountRequired, true);
            m_LevelSkipAmountText.text = amountRequired.ToString();

            int replayCount = RYUserConfigManager.SharedInstance().getReplayCount(RYGamePlayer.SharedInstance().CURRENT_LEVEL);

            replayCount++;

            RYAnalyticsEventManager.SharedInstance().GoldSinkByLevel(amountRequired, "skip_level_outofmoves");
            RYUserConfigManager.SharedInstance().SetGoldSinkTimesAtLocation(Remy.GoldSinkLocation.eSkipALevel);
            RYUserConfigManager.SharedInstance().SaveLevelProgress(RYGamePlayer.SharedInstance().CURRENT_LEVEL, replayCount, RYGamePlayer.SharedInstance().SCORE, 0, true, false);
            RYUserConfigManager.SharedInstance().writeUserPlayDataToFile(RYGamePlayer.SharedInstance().CURRENT_LEVEL, false);
            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01, false, 0f, 1f, 1f);
            base.OnBackButtonClick();
            GameSceneManager.SharedInstance().OnSkipToLevelComplete(0.3f);
            RYAnalyticsEventManager.SharedInstance().SkipLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL, "out_of_moves");
        }

        else
        {
            // If enough gold is not availble for skip show shopping ;
            UserInterfaceCommunicationData communicationData = new UserInterfaceCommunicationData(UserInterfaceStates.OutOfMovesPopUp, AlertStatus.eNuetral, null);
            RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.ShopGoldbarUIScreen, communicationData);
        }    
    }

    #region Setup_All_Elements

    private void SetUpElements()
    {
        ResetAllGlobalVariables();

        m_singleCreditHolder.SetActive(false);
        m_multipleCreditHolder.SetActive(false);
        m_boosterObjectsArray[0].m_mainGameObject.SetActive(false);
        m_boosterObjectsArray[1].m_mainGameObject.SetActive(false);
        m_unlimitedLivesObject.gameObject.SetActive(false);

        for (int i = 0; i < m_plusTextItems.Length; i++)
        {
            m_plusTextItems[i].SetActive(false);
        }

        // unlimited life check
        m_unlimitedLivesAvailable = RYUnlimitedLivesManager.SharedInstance().IsRalveVioUnlimitedLivesAvailable();

        Dictionary<string, object> configDict = RYGridConfigManger.Instance().getCurrentOutOfMovesConfig(RYGamePlayer.SharedInstance().MOVES_PURCHASE_COUNT);

        // Extra Move Section
        if (configDict.ContainsKey("moves_count"))
        {
            m_activeItems.Add(m_extraMovesObject);

            m_movesQuantity = System.Convert.ToInt32(configDict["moves_count"]);

            m_add5movesToText.text = string.Format(m_extraMovesdFormat, m_movesQuantity);
            m_singleExtraMovesCountText.text = "+" + m_movesQuantity.ToString();
            m_multipleExtraMovesCountText.text = "+" + m_movesQuantity.ToString();

            m_multipleExtraMovesCountText.color = (m_movesQuantity > 5) ? new Color(1, 0.95f, 0.21f, 1) : Color.white;
        }

        //-----------------------
        // Booster To Credit
        //----------------------
        if (configDict.ContainsKey("boosters"))
        {
                var boosterDict = configDict["boosters"] as Dictionary<string, object>;
                if (boosterDict != null)
                {
                    List<OutOfMovesBoosterCredit> m_boosterDisplayData = new List<OutOfMovesBoosterCredit>();
                    int index = 0;

                    foreach (var item in boosterDict)
                    {
                        VirtualPurchaseItems type = (VirtualPurchaseItems)System.Convert.ToInt32(item.Key);
                        int count = System.Convert.ToInt32(item.Value);

                        if (count > 0 && RYUserConfigManager.SharedInstance().isBoosterUnlocked(type))
                        {
                            m_boosterObjectsArray[index].m_boosterImage.sprite = RYCellDisplayManager.SharedInstance().getSpriteForVirtualItem(type);

                            if (count > 1)
                            {
                                m_boosterObjectsArray[index].m_boosterCount.text = "x" + count.ToString();
                            }
                            else
                            {
                                m_boosterObjectsArray[index].m_boosterCount.text = string.Empty;
                            }

                            m_boosterDisplayData.Add(m_boosterObjectsArray[index]);
                            m_boosterToCredit.Add(new BoosterToCredit(type, count));

                            index++;
                            index = Mathf.Clamp(index, 0, 1);
                        }
                    }

                    for (int i = 0; i < Mathf.Clamp(m_boosterDisplayData.Count, 0, 2); i++)
                    {
                        m_activeItems.Add(m_boosterDisplayData[i].m_mainGameObject);
                    }
                }
        }

        if (configDict.ContainsKey("gold_count")) {
            m_extraMovesCost = System.Convert.ToInt32(configDict["gold_count"]);
            m_moveCost.text = m_extraMovesCost.ToString();
        }

        // unlimited lives
        if (m_unlimitedLivesAvailable)
        {

            m_unlimitedLifeDuration = RYUnlimitedLivesManager.SharedInstance().RalveVioUnlimitedLivesDuration();

            if (m_unlimitedLifeDuration > 0)
            {
                m_activeItems.Add(m_unlimitedLivesObject);
                m_unlimitedLivesDurationText.text = RYUtilities.GetTotalTimerForTimedGift(m_unlimitedLifeDuration);

                // send anaytics here, after the data is been set
                RYUnlimitedLivesManager.SharedInstance().LivesOfferViewd();
            }

            else
            {
                m_unlimitedLivesAvailable = false;
            }
        }

        DisplayElements();
    }

    private void DisplayElements()
    {
        int count = m_activeItems.Count;

        if (count == 1)
        {
            m_singleCreditHolder.SetActive(true);
        }
        else if (count > 1)
        {
            m_multipleCreditHolder.SetActive(true);

            int m_plusItemIndex = 0;

            for (int i = count - 1; i > 0; i--)
            {
                m_activeItems.Insert(i, m_plusTextItems[m_plusItemIndex]);
                m_plusItemIndex++;
            }

            float[] positions = GetPredefiendPositoion(m_activeItems.Count);

            for (int i = 0; i < positions.Length; i++)
            {
                m_activeItems[i].transform.localPosition = new Vector3(positions[i], 0, 0);
                m_activeItems[i].SetActive(true);
            }
        }
    }

    private float[] GetPredefiendPositoion(int elementCount)
    {
        float[] temp = null;

        switch (elementCount)
        {
            case 3:
                temp = new float[3] { -150.0f, 0, 150 };
                break;
            case 5:
                temp = new float[5] { -260.0f, -128, 0, 128, 260 };
                break;
            case 7:
                temp = new float[7] { -390.0f, -260.0f, -130, 0, 130, 260, 390 };
                break;
        }

        return temp;
    }

    #endregion

    public override void OnDialogueEntryAnimationCompleted()
    {
        m_rySpineUIBOB.PlayUIBOBAnimation("sad", true, null);

        if (RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN)
        {
            bool resetLevelOnFail = (bool)RYSpecialEventDetailManager.SharedInstance().GetDataFromParam(SpecialEventParam.eResetLevelOnFail);
            int level = RYGamePlayer.SharedInstance().CURRENT_LEVEL - (RYSpecialEventDetailManager.SharedInstance().GetTotalLevelCountTillCurrentStage() - RYSpecialEventDetailManager.SharedInstance().GetTotalLevelCountInStage(RYSpecialEventManager.SharedInstance().SELECTED_STAGE_INDEX));
            level -= 10000;
            int replayCount = RYUserConfigManager.SharedInstance().getReplayCount(RYGamePlayer.SharedInstance().CURRENT_LEVEL);

            if (resetLevelOnFail && (level > 1 || replayCount > 0))
            {
                m_rySpineUIBOB.transform.localPosition = new Vector3(250, 50, 0);
                m_warningCallOut.SetActive(true);
                m_warningCallOut.transform.DOScale(new Vector3(0.2f, 0.2f, 0.2f), 1).SetDelay(1).SetEase(Ease.OutBack).OnComplete(() =>
                {
                    m_closeButton.transform.DOScale(Vector3.one, 0.5f).SetDelay(0.5f);
                });

            }
            else
            {
                m_rySpineUIBOB.transform.localPosition = new Vector3(0, 50, 0);
                m_warningCallOut.SetActive(false);
                m_closeButton.transform.localScale = Vector3.one;
            }
        }
        else if (RYConfigManager.SharedInstance().CheckIfCalloutFeatureEnabled())
        {
            int level = RYGamePlayer.SharedInstance().CURRENT_LEVEL;
            int failedAttemptCount = RYUserConfigManager.SharedInstance().getFailedAttemptCountForLevel(level) + 1;
            bool repeat = RYConfigManager.SharedInstance().CheckForCalloutRepetition(level);
            if (RYConfigManager.SharedInstance().CheckCalloutEnabledForLevel(level))
            {
                int extra5MovesCount = PlayerPrefs.GetInt("Apsalar_Extra5MovesCount", 0);
                if (extra5MovesCount < 1 || repeat)
                {
                    if (failedAttemptCount == 1 || repeat)
                    {
                        m_rySpineUIBOB.transform.localPosition = new Vector3(250, 50, 0);

                    }
                }
                else
                {
                    m_rySpineUIBOB.transform.localPosition = new Vector3(0, 50, 0);
                    m_warningCallOut.SetActive(false);
                }
            }
        }
        else
        {
            m_rySpineUIBOB.transform.localPosition = new Vector3(0, 50, 0);
            m_warningCallOut.SetActive(false);
        }

        base.OnDialogueEntryAnimationCompleted();
    }

    public override void OnDialogueExitAnimationCompleted()
    {
        base.OnDialogueExitAnimationCompleted();

        if (m_isGotoLevelFail)
        {
            OnGiveUpClicked();
        }

        if (m_isFiveMovesPurchased)
        {
            Debug.Log(" ************ OUT OF MOVES Exit Animation : GRID PLAY STATE ************");
            GameSceneManager.SharedInstance().mGridManager.GRID_PLAY_STATE = GridGamePlayState.ePlay;
        }
    }

    public override void OnDialogueEntryAnimationStarted()
    {
        RYUserInterfaceManager.SharedInstance().mTutorials.CloseTutorials();
        m_warningCallOut.SetActive(false);

        if (RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN)
        {
            m_warningCallOut.transform.localScale = Vector3.zero;
            m_closeButton.transform.localScale = Vector3.zero;
        }

        InitializeScreen();
        base.OnDialogueEntryAnimationStarted();
    }

    #region Close_Pannel

    private void CloseEndGamePannel(bool val, Dictionary<int, BoosterToCredit> mBoosterStatusDict = null)
    {
        m_isGotoLevelFail = val;
        m_gamePlayScreen.setMovesPanleVisibility(true);

        if (val == false && mBoosterStatusDict != null)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();

            int index = 0;
            int boosterCount = mBoosterStatusDict.Count;
            data["totalBoosterCount"] = boosterCount;

            foreach (var item in mBoosterStatusDict)
            {
                data["boosterAddedCount_" + index] = item.Value.m_boosterCount;
                data["boosteType_" + index] = item.Value.m_boosterType;
                index++;
            }

            UserInterfaceCommunicationData g_failCommunicationData = new UserInterfaceCommunicationData(UI_STATE, AlertStatus.eNuetral, data);
            SetPopUpCloseCallbackData(g_failCommunicationData);
        }
        else
        {
            UserInterfaceCommunicationData communicationData = new UserInterfaceCommunicationData(UI_STATE, AlertStatus.eNuetral, null);
            SetPopUpCloseCallbackData(communicationData);
        }

        base.OnBackButtonClick();
    }

    #endregion


    private void OnGiveUpClicked()
    {
        RYTutorialManager.SharedInstance().EndTutorial(false);

        RYGamePlayer.SharedInstance().updateNearMissState();
        RYUserConfigManager.SharedInstance().updateFailedAttemptsCountForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL, RYGamePlayer.SharedInstance().IS_NEAR_MISS, RYGamePlayer.SharedInstance().GetPlayerCategoryType());

        if (RYUserConfigManager.SharedInstance().hasAlreadyPlayedLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL))
        {
            int mExistingRanalyticsFailCount = RYUserConfigManager.SharedInstance().getFailedAttemptCountForLevelOnReplay(RYGamePlayer.SharedInstance().CURRENT_LEVEL);

            mExistingRanalyticsFailCount++;
            RYUserConfigManager.SharedInstance().setBalancingFailedAttemptsCountForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL, mExistingRanalyticsFailCount);
        }

        RYUserConfigManager.SharedInstance().writeUserPlayDataToFile(RYGamePlayer.SharedInstance().CURRENT_LEVEL, false);
        GameFailReason reason;
        UserInterfaceStates targetState = UserInterfaceStates.LevelFail;
        Dictionary<string, object> data = new Dictionary<string, object>();

        if (RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN)
        {
            reason = GameFailReason.eNone;
        }
        else
        {
            reason = RYGamePlayer.SharedInstance().getLevelFailReason();

            int failedCount = RYUserConfigManager.SharedInstance().getFailedAttemptCountForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL);

            PlayerPrefs.SetInt("can_show_boosterReminderDialogue", -1);

            if (RYGridConfigManger.Instance().CanShowReminderDialog(failedCount))
            {
                PlayerPrefs.SetInt("can_show_boosterReminderDialogue", 0);
            }
            else
            {
                reason = GameFailReason.eNone;
            }
        }

        UserInterfaceCommunicationData alertTypeOK = null;
        switch (reason)
        {
            case GameFailReason.eNone:
                targetState = UserInterfaceStates.LevelFail;
                break;

            case GameFailReason.eNearMissGoal:
                // alternatively show the other boosters upselling if both eSwapper and eSmasher is unlocked !
                if (PlayerPrefs.GetInt("boosterTurn_may18", 0) == 0)
                {
                    if (RYUserConfigManager.SharedInstance().isBoosterUnlocked(VirtualPurchaseItems.eSmasher))
                    {
                        PlayerPrefs.SetInt("boosterTurn_may18", 1);
                    }
                    else if (RYUserConfigManager.SharedInstance().isBoosterUnlocked(VirtualPurchaseItems.eSwapper))
                    {
                        PlayerPrefs.SetInt("boosterTurn_may18", 0);
                    }
                }
                else
                {
                    if (RYUserConfigManager.SharedInstance().isBoosterUnlocked(VirtualPurchaseItems.eSwapper))
                    {
                        PlayerPrefs.SetInt("boosterTurn_may18", 0);
                    }
                    else if (RYUserConfigManager.SharedInstance().isBoosterUnlocked(VirtualPurchaseItems.eSmasher))
                    {
                        PlayerPrefs.SetInt("boosterTurn_may18", 1);
                    }
                }
                break;

            case GameFailReason.eIngredientGoalFail:
                if (RYUserConfigManager.SharedInstance().isBoosterUnlocked(VirtualPurchaseItems.eColorBomb))
                {
                    PlayerPrefs.SetInt("can_show_boosterReminderDialogue", 1);
                }
                break;

            case GameFailReason.eHitPoints:
                PlayerPrefs.SetInt("can_show_boosterReminderDialogue", -1);
                targetState = UserInterfaceStates.AutoChefUpgrade;
                int chefID = RYChefDetailManager.SharedInstance().GetChefForAutoUpgradeForLevelHitPoint(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
                if (chefID != -1)
                {
                    alertTypeOK = new UserInterfaceCommunicationData(UI_STATE, AlertStatus.eOk, chefID);
                }
                else
                {
                    targetState = UserInterfaceStates.LevelFail;
                }
                break;

            default:
                break;
        }

        if (alertTypeOK == null)
        {
            alertTypeOK = new UserInterfaceCommunicationData(UI_STATE, AlertStatus.eNuetral, data);
        }

        RYUserInterfaceManager.SharedInstance().DisplayUserInterface(targetState, alertTypeOK);
    }

    public void OnAddFiveMovesBtnClick()
    {
        int extraMoveCount = 0;

        long curGoldBarCount = RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars);

        Dictionary<int, BoosterToCredit> mBoosterStatusDict = new Dictionary<int, BoosterToCredit>();

        curGoldBarCount -= m_extraMovesCost;

        if (curGoldBarCount >= 0)
        {
            RYUserConfigManager.SharedInstance().SetUserBalance(CurrencyType.eGoldBars, curGoldBarCount, true);

            RYGamePlayer.SharedInstance().addToTheRemainingMove(m_movesQuantity);

            Dictionary<VirtualPurchaseItems, int> temp = new Dictionary<VirtualPurchaseItems, int>();

            for (int i = 0; i < m_boosterToCredit.Count; i++)
            {
                extraMoveCount = RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(m_boosterToCredit[i].m_boosterType);
                RYUserConfigManager.SharedInstance().SetUserInGameBoosterCount(m_boosterToCredit[i].m_boosterType, extraMoveCount + m_boosterToCredit[i].m_boosterCount, true);

                mBoosterStatusDict[i] = m_boosterToCredit[i];
                temp.Add(m_boosterToCredit[i].m_boosterType, m_boosterToCredit[i].m_boosterCount);
            }

            if (temp.Count > 0)
            {
                RYAnalyticsEventManager.SharedInstance().BoosterSources("extra_moves", temp);
            }

            if (m_unlimitedLivesAvailable)
            {
                RYUnlimitedLivesManager.SharedInstance().AddUnlimitedLives(m_unlimitedLifeDuration, true, 0);
                RYUnlimitedLivesManager.SharedInstance().LivesOfferPurchased();
            }

            RYGamePlayer.SharedInstance().TOTAL_EXTRA_MOVES_PURCHASE_COUNT++;
            GameEventManager.Instance.onUpdateRemainingMoves(RYGamePlayer.SharedInstance().REMAINING_MOVES);

            m_isFiveMovesPurchased = true;
            GameSceneManager.SharedInstance().mGridManager.GRID_PLAY_STATE = GridGamePlayState.ePlay;

            Debug.Log(" ************ OUT OF MOVES : GRID PLAY STATE ************");


            RYGamePlayer.SharedInstance().updateMovesPurchaseCount();

            //Analytics
            int extra5MovesCount = PlayerPrefs.GetInt("Apsalar_Extra5MovesCount", 0);
            extra5MovesCount++;
            PlayerPrefs.SetInt("Apsalar_Extra5MovesCount", extra5MovesCount);
            RYAnalyticsEventManager.SharedInstance().PlusFiveMovesPurchased(extra5MovesCount);

            RYUserConfigManager.SharedInstance().AddGamePlayThrough("35");
            RYAnalyticsEventManager.SharedInstance().GoldSinkByLevel(m_extraMovesCost, "Extra Moves");
            RYUserConfigManager.SharedInstance().SetGoldSinkTimesAtLocation(Remy.GoldSinkLocation.eExtraMoves);

            CloseEndGamePannel(false, mBoosterStatusDict);
            RYSoundManager.SharedInstance().PlayBGMusic(AudioClips.mx_ingame, false, 0f, 0.6f);
        }
        else
        {
            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01, false, 0f, 1f, 1f);
            UserInterfaceCommunicationData communicationData = new UserInterfaceCommunicationData(UserInterfaceStates.OutOfMovesPopUp, AlertStatus.eNuetral, null);
            RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.ShopGoldbarUIScreen, communicationData);
        }
    }

    public override void OnBackButtonClick()
    {
        PlayerPrefs.SetInt("ForceQuit_GamePlay", 0);

        if (RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN)
            PlayerPrefs.SetInt("SpecialEvent_EnergyReducedOnPause", 0);

        CloseEndGamePannel(true);
    }

    private struct BoosterToCredit
    {
        public VirtualPurchaseItems m_boosterType;
        public int m_boosterCount;

        public BoosterToCredit(VirtualPurchaseItems boosterType, int boosterCount)
        {
            m_boosterType = boosterType;
            m_boosterCount = boosterCount;
        }
    }

    [System.Serializable]
    public struct OutOfMovesBoosterCredit
    {
        public GameObject m_mainGameObject;
        public Image m_boosterImage;
        public TextMeshProUGUI m_boosterCount;
    }
}
