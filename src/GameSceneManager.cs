/*
 * Runs one level of the match-grid gameplay scene. StartGame resets the per-level flags, refreshes
 * the gameplay screen reference, subscribes to GameEventManager events, creates the chef and
 * recipe controllers and fills a pool of connection objects. The StartTutorial coroutine then
 * chooses a tutorial, a chef hint or neither, and ends by releasing the grid for play. Tutorial
 * steps pass between CheckForTutorials, OnTutorialDialogueEntryCompleted and OnForcedtutClicked,
 * which share a snapshot of where the booster scroll view was before it was moved under the
 * tutorial layer. Recipe and grid events lead to level completion, the dance animation or the
 * out-of-moves popup. ResetGameScene tears the level down again.
 */
using DG.Tweening;
using Remy;
using Remy.UserInterface;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameSceneManager : MonoBehaviour
{
    #region Variables
    public bool STOP_CELL_FALL = false;
    /// <summary>
    /// Cached instance returned by SharedInstance. OnEnable sets it, SharedInstance finds it by tag
    /// when it is null, and ResetGameScene clears it unless the reset is for a replay. Many methods
    /// here reach their own fields through SharedInstance(), so they read whichever instance this
    /// static holds.
    /// </summary>
    private static GameSceneManager mGlobalRef = null;

    // these variables is our object references
    [SerializeField]
    private RYGamePlayScreen mGamePlayScreen = null;

    // gameObjects
    public RYChefPlayerController mChefController = null;
    /// <summary>
    /// Each call to CreateRecipe or CreateChefNRecipeManager with isCutScene false replaces this
    /// with a new controller on a new GameObject. ResetGameScene destroys it and sets it to null,
    /// which is why most readers check for null first.
    /// </summary>
    public RYRecipePlayController mRecipeController = null;
    public GameObject mConnectionPrefab = null;
    public GameObject mConnectionBoosterPrefab = null;
    public RYGridManager mGridManager = null;
    public RYBorderDisplayManager mBorderDisplayManger = null;
    public RYGridBaseManager mGridBaseManager = null;
    public RYEnvtSystem mEnvtSystem = null;
    public RYLevelEndEffect mLevelEndEffect = null;
    public RYNewRecipeEffect mNewRecipeEffect = null;
    /// <summary>
    /// GenerateObjectsForConnection rebuilds this list with 15 inactive instances of
    /// mConnectionPrefab. ResetGameScene sets it to null, so until the next StartGame it holds no
    /// list.
    /// </summary>
    [SerializeField]
    public List<GameObject> mPooledObjectsForConnection = null;

    /// <summary>
    /// Parent GameObject of the pooled connection objects. Destroying it in ResetGameScene also
    /// destroys every pooled child under it.
    /// </summary>
    private GameObject mConnectionObject = null;
    /// <summary>
    /// mButtonParent, mButtonIndex and mLocalPosition record where the booster scroll view sat
    /// before a booster tutorial moved it under the tutorial layer. OnForcedtutClicked and
    /// OnGamePlayExit restore the parent and sibling index from these values. mButtonParent stays
    /// null until the first booster tutorial step, and OnGamePlayExit uses that to skip restoring.
    /// </summary>
    private Transform mButtonParent = null;
    private int mButtonIndex;
    private Vector3 mLocalPosition;
    /// <summary>
    /// Exposed through RUNNING_GRID_ANIMATION so other components can read and set whether grid
    /// match animations are running.
    /// </summary>
    private bool mRunningMatchAnimations = false;
    /// <summary>
    /// StartGame sets this to false. StartTutorial sets it to true when the level has no tutorial,
    /// or when the current tutorial's ID is anything other than 401.
    /// </summary>
    private bool mCanSettingButtonTakeTap = false;

    private DateTime christmasDate = new DateTime(DateTime.Now.Year, 12, 25);
    private bool m_isNewReciepeEffectRunning = false;

    [SerializeField]
    private ParticleSystem mSnowEffect = null;
    /// <summary>
    /// mPreviousScreenOrientation and mTotalDeviceRotation are compared and updated only in
    /// StartGame. The stored orientation starts at the enum's default value, so the first StartGame
    /// counts a change unless the device reports that same default orientation.
    /// </summary>
    DeviceOrientation mPreviousScreenOrientation;
    public int mTotalDeviceRotation = 0;
    #endregion

    /// <summary>
    /// Makes OnLevelBlastAnimationComplete run its body only once per level. StartGame resets it to
    /// false.
    /// </summary>
    private bool m_isBlastCompleted = false;

    public bool CAN_SETTING_BUTTON_TAKE_TAP
    {
        get => mCanSettingButtonTakeTap;
        set => mCanSettingButtonTakeTap = value;
    }

    public bool RUNNING_GRID_ANIMATION
    {
        get => mRunningMatchAnimations;
        set => mRunningMatchAnimations = value;
    }

    /// <summary>
    /// Read-only view of mGamePlayScreen. StartGame refreshes the value from the UI manager's
    /// hierarchy, so code that reads it before StartGame gets the serialized reference.
    /// </summary>
    public RYGamePlayScreen GAME_PLAY_SCREEN
    {
        get => mGamePlayScreen;
    }
    public bool IS_NEW_RECIEPE_EFFECT_RUNNING
    {
        set
        {
            m_isNewReciepeEffectRunning = value;
        }
        get
        {
            return m_isNewReciepeEffectRunning;
        }
    }

    /// <summary>
    /// Returns the cached instance if there is one. Otherwise it looks up a GameObject tagged
    /// "GameSceneManager" and takes its component. If no such object is found, it returns null and
    /// tries the lookup again on the next call.
    /// </summary>
    public static GameSceneManager SharedInstance()
    {
        if (mGlobalRef == null)
        {
            // FindGameObjectWithTag returns only active objects and returns null when none carries
            // the tag, so an inactive scene manager is not found here.
            GameObject mGameObject = GameObject.FindGameObjectWithTag("GameSceneManager");
            if (mGameObject != null)
            {
                mGlobalRef = mGameObject.GetComponent<GameSceneManager>();
            }
        }
        return mGlobalRef;
    }

    #region Standard Methods

    /// <summary>
    /// Registering as the global reference on enable means SharedInstance returns this component as
    /// soon as it is active. Each handler is removed before it is added so that it is attached at
    /// most once, because StartGame subscribes the same two handlers again and removing a handler
    /// that is not attached has no effect.
    /// </summary>
    private void OnEnable()
    {
        mGlobalRef = this;
        GameEventManager.Instance.EventForcedTutorialClicked -= OnForcedtutClicked;
        GameEventManager.Instance.EventForcedTutorialClicked += OnForcedtutClicked;
        GameEventManager.Instance.EventTutorialDialogAnimationCompleted -= OnTutorialDialogueEntryCompleted;
        GameEventManager.Instance.EventTutorialDialogAnimationCompleted += OnTutorialDialogueEntryCompleted;

    }

    /// <summary>
    /// Disables Recipe If Type Is New  RecipeCutScene (RYNewRecipe Class)
    /// </summary>
    public void DisableRecipeForCutSceneType()
    {
        // Only the controller is checked for null; CURRENT_RECIPE must already be set when a cut
        // scene calls this.
        if (mRecipeController != null)
        {
            mRecipeController.CURRENT_RECIPE.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Enables Recipe After CutScene Hides (RYNewRecipe Class)
    /// </summary>
    public void EnableRecipeAfterCutScenePlay()
    {
        if (mRecipeController != null)
        {
            mRecipeController.CURRENT_RECIPE.gameObject.SetActive(true);
        }
    }



    /// <summary>
    /// Passes the environment system's appliance order layer on unchanged; mEnvtSystem must be
    /// assigned before this is called.
    /// </summary>
    public int GetApplinceOrder()
    {
        return mEnvtSystem.GetApplinceOrderLayer();
    }
    #endregion

    #region ClientModule Methods
    /// <summary>
    /// Prepares a level for play. When isHintBeforePlay is true, the environment system is not
    /// started and no recipe controller is created, because the flag is passed to
    /// CreateChefNRecipeManager as isCutScene. The remaining setup runs in both cases, so chefs,
    /// the connection pool and event subscriptions are always rebuilt.
    /// </summary>
    public void StartGame(bool isHintBeforePlay)
    {
        // references
        RYGamePlayScreen gamePlayScreen = SharedInstance().GAME_PLAY_SCREEN;

        // variable creation
        mNewRecipeEffect.mRecipeEffectRunning = false; ;

        // Per-level flags are cleared here so that completion guards and effect states left over
        // from the previous level do not block this one.
        m_isBlastCompleted = false;
        // set up
        mCanSettingButtonTakeTap = false;
        m_isNewReciepeEffectRunning = false;
        mNewRecipeEffect.IS_SKIP_BUTTON_PRESSED = false;
        // On iPhone X class devices the manager's transform is moved back to the origin before
        // layout. Later in this method only the y value is zeroed again.
        if (RYUtilities.IsDeviceIPhoneX())
        {
            transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        }

        // The ForceQuit_GamePlay key is written only while unlimited lives are off. The
        // special-event key just below is written only while the special event screen is active.
        if (!RYUnlimitedLivesManager.SharedInstance().IsUnlimitedLivesEnabled())
        {
            PlayerPrefs.SetInt("ForceQuit_GamePlay", 1);
        }

        if (RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN)
        {
            PlayerPrefs.SetInt("SpecialEvent_EnergyReducedOnPause", 1);
        }



        // functions calls
        RYSoundManager.SharedInstance().PauseSFXSound();
        // The gameplay screen is looked up again on every start. If the lookup throws, the
        // exception is swallowed and mGamePlayScreen keeps its earlier value. The local
        // gamePlayScreen variable was captured before this refresh, so the booster-count check at
        // the end of the method uses the reference held on entry.
        try
        {
            mGamePlayScreen = RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(Remy.UserInterface.UserInterfaceStates.GameScene).GetComponent<RYGamePlayScreen>();
        }
        catch (System.Exception e1)
        {
        }
        // These are the same two tutorial handlers OnEnable attaches. They are removed first so
        // that a restart without a disable does not attach them twice.
        RYGamePlayer.SharedInstance().HAS_TUT_FLOW_STARTED = false;
        GameEventManager.Instance.EventForcedTutorialClicked -= OnForcedtutClicked;
        GameEventManager.Instance.EventForcedTutorialClicked += OnForcedtutClicked;
        GameEventManager.Instance.EventTutorialDialogAnimationCompleted -= OnTutorialDialogueEntryCompleted;
        GameEventManager.Instance.EventTutorialDialogAnimationCompleted += OnTutorialDialogueEntryCompleted;

        // Sets the level-end background colour to black with zero alpha, which makes it fully
        // transparent at the start of the level.
        mLevelEndEffect.mBackGroundBg.color = new Color(0, 0, 0, 0);

        RYAnalyticsEventManager.SharedInstance().LevelBeginEvent();

        if (!isHintBeforePlay)
        {
            mEnvtSystem.StartEnvtSystem();
        }
        // Subscribes the recipe, chop, piece-fall and back-animation handlers. OnDisable removes
        // these four along with the two tutorial handlers.
        AssignEvents();
        if (RYUtilities.IsDeviceIPhoneX())
        {
            Vector3 position = transform.localPosition;
            position.y = 0.0f;
            transform.localPosition = position;
        }
        // Chefs are always created. A recipe controller is created here only for normal starts,
        // and cut-scene flows create it later through CreateRecipe.
        CreateChefNRecipeManager(isHintBeforePlay);
        // Each call makes a new container with 15 pooled objects. ResetGameScene is what destroys
        // the previous container.
        GenerateObjectsForConnection();
        mGridManager.updateGridPosition();

        // Counts orientation changes between starts, not every rotation during play: two starts in
        // the same orientation add nothing, and a start after turning the device adds one.
        if(mPreviousScreenOrientation != Input.deviceOrientation)
        {
            mPreviousScreenOrientation = Input.deviceOrientation;
            mTotalDeviceRotation++;
        }
        // Scrolling of the booster bar is switched off when fewer than four boosters are unlocked.
        // For example, with 3 unlocked boosters the sensitivity is 0, and with 4 or more it is 2.
        int isUnlockedBoosters = gamePlayScreen.UnlockedBoosters.Count;
        if (isUnlockedBoosters < 4)
        {
            gamePlayScreen.m_scrollController.SetScrollSensitivity(0);
        }
        else
        {
            gamePlayScreen.m_scrollController.SetScrollSensitivity(2);
        }
    }


    public void CheckForEffect()
    {

    }

    /// <summary>
    /// Marks the grid busy. StartTutorial clears GRID_BUSY once its tutorial handling finishes.
    /// </summary>
    void keepGrodBusy()
    {
        mGridManager.GRID_BUSY = true;
    }

    /// <summary>
    /// Returns 3 whatever asType is.
    /// </summary>
    public int GetRecipeAssetBundleVersion(RemyAssetBundleType asType)
    {
        // hardcoded as of now
        int mVersion = 3;
        return mVersion;
    }

    /// <summary>
    /// Writes the config files before starting the grid intro animation. It then sets
    /// from_skip_level back to 0, undoing the 1 that the skip-to-complete paths store.
    /// </summary>
    public void StartPlay()
    {
        writeToFiles();

        mGridManager.gridStartAnimation();
        PlayerPrefs.SetInt("from_skip_level", 0);
    }

    private void writeToFiles()
    {
        RYConfigManager.SharedInstance().WriteConfigFiles(true);
    }

    /// <summary>
    /// After a 1.3 second wait it fills in and slides in the goal panel. Unlike DisplayGoalPanel,
    /// it does not check the level number or whether the object is active.
    /// </summary>
    IEnumerator delayedCall()
    {
        yield return new WaitForSeconds(1.3f);
        mGamePlayScreen.setGoalPanelDetails();
        mGamePlayScreen.slideInGoalPanel();
    }

    public void DisplayGoalPanel()
    {
        // The goal panel is shown only when the manager's own GameObject is active and the current
        // level is above 1, so level 1 never gets it from this call.
        if (gameObject.activeSelf && RYGamePlayer.SharedInstance().CURRENT_LEVEL > 1)
        {
            mGamePlayScreen.setGoalPanelDetails();
            mGamePlayScreen.slideInGoalPanel();
        }
    }



    /// <summary>
    /// Removes all six handlers added by OnEnable and AssignEvents. ResetGameScene also calls this
    /// directly, so the subscriptions end even while the component stays enabled.
    /// </summary>
    private void OnDisable()
    {
        GameEventManager.Instance.EventTutorialDialogAnimationCompleted -= OnTutorialDialogueEntryCompleted;
        GameEventManager.Instance.EventForcedTutorialClicked -= OnForcedtutClicked;
        GameEventManager.Instance.EventRecipeHealthFilled -= checkForLevelFail;
        GameEventManager.Instance.EventChopAnimationComplete -= OnChopComplete;
        GameEventManager.Instance.EventPieceFallCompleted -= OnEachChoopedPieceFalllComplete;
        GameEventManager.Instance.EventBackAnimationFinish -= EventBackAnimationFinish;
    }
    /// <summary>
    /// Coroutine that runs after the grid intro. It waits briefly, turns the UI event system back
    /// on and, if the level has a tutorial, starts it and branches on its type and ID. Otherwise it
    /// may show a chef hint. Every branch, including the ones that yield, ends at the shared tail
    /// that clears GRID_BUSY and marks the intro complete.
    /// </summary>
    public IEnumerator StartTutorial()
    {
        // The wait length depends on the unlock level stored for chef 202. For example, if that
        // unlock level is 10, levels 10 and above wait 0.5 seconds and lower levels wait 0.3
        // seconds. Convert.ToInt32 throws if the stored value cannot be converted.
        int unlockLevel = Convert.ToInt32(RYChefDetailManager.SharedInstance().GetChefDataFromParam(202, ChefParam.eChefUnlockLevel));
        if (RYGamePlayer.SharedInstance().CURRENT_LEVEL >= unlockLevel)
        {
            yield return new WaitForSeconds(0.5f);
        }
        else
        {
            yield return new WaitForSeconds(0.3f);
        }
        RYUserInterfaceManager.SharedInstance().EVENT_SYSTEM.enabled = true;
        // check if this level has tutorial or not. If no tutorial detail found, then just skip everything and proceed
        if (RYGridConfigManger.Instance().LevelHasTutorial())
        {
            // The tutorial manager must be set up for this level before CURRENT_TUTORIAL is read
            // on the next line. That property can still be null, which is why every use of cuDet
            // below checks it first.
            RYTutorialManager.SharedInstance().InitiateTutorialForLevel(Remy.UserInterface.UserInterfaceStates.GameScene,
                                                                        RYGamePlayer.SharedInstance().CURRENT_LEVEL);
            RYTutorialDetail cuDet = RYTutorialManager.SharedInstance().CURRENT_TUTORIAL;
            if (cuDet!=null && cuDet.TUTORIAL_ID == 401)
            {
                mCanSettingButtonTakeTap = false;
            }
            else mCanSettingButtonTakeTap = true;

            if (cuDet != null)
            {
                // Tutorial types outside this list get the generic path: the upgrade-chef button
                // is disabled and the tutorial is displayed at once. eBoosterFall, and
                // eInvalidIngredientTutorial with ID 390, have their own branches below. Every
                // other listed type reaches the final branch, where chef evolve tutorials are
                // handled specially and the rest go through CheckForTutorials.
                if (cuDet.TUTORIAL_TYPE != Remy.TutorialType.eRecipeTutorial &&
                    cuDet.TUTORIAL_TYPE != Remy.TutorialType.eInvalidIngredientTutorial &&
                    cuDet.TUTORIAL_TYPE != Remy.TutorialType.eColorBomb &&
                    cuDet.TUTORIAL_TYPE != Remy.TutorialType.eSwapper &&
                    cuDet.TUTORIAL_TYPE != Remy.TutorialType.ePicker &&
                    cuDet.TUTORIAL_TYPE != Remy.TutorialType.eMagicWandTutorial &&
                    cuDet.TUTORIAL_TYPE != Remy.TutorialType.eCollectible &&
                    cuDet.TUTORIAL_TYPE != Remy.TutorialType.eChefEvolvAndUpgradeTutorial &&
                    cuDet.TUTORIAL_TYPE != Remy.TutorialType.eBoosterFall)
                {
                    GAME_PLAY_SCREEN.EnableUpgradeChefButton(false);
                    GAME_PLAY_SCREEN.UpgradeButtonCanTakeTap(false);
                    GAME_PLAY_SCREEN.PauseResumTutorialUpgradeChefButton(false);
                    RYTutorialManager.SharedInstance().DisplayTheCurrentTutorial();
                }
                else if (cuDet.TUTORIAL_TYPE == Remy.TutorialType.eBoosterFall)
                {
                    GAME_PLAY_SCREEN.EnableUpgradeChefButton(false);
                    GAME_PLAY_SCREEN.UpgradeButtonCanTakeTap(false);
                    GAME_PLAY_SCREEN.PauseResumTutorialUpgradeChefButton(false);
                    RYTutorialManager.SharedInstance().DisplayTheCurrentTutorial();
                    // The chef is found from the tutorial's chef ID through its ingredient type.
                    // Both its booster progress and its meter are then set to that chef's own
                    // trigger count before CheckForBoosterFall runs.
                    Remy.IngredientsType inType1 = (Remy.IngredientsType)Convert.ToInt32(RYChefDetailManager.SharedInstance().GetChefDataFromParam(cuDet.CHEF_ID, ChefParam.eIngredientType));
                    RYChefAnimation chef = SharedInstance().mChefController.GetChefObjectFronIngredient(inType1);
                    chef.UpdateBoosterProgressCount(chef.BOOSTER_TRIGGER_COUNT);
                    chef.UpdateProgressiveMeter(chef.BOOSTER_TRIGGER_COUNT);
                    // The short wait lets the meter updates take effect before the booster fall.
                    // The active check that follows stops the coroutine from starting after the
                    // scene has been left during the wait.
                    yield return new WaitForSeconds(0.2f);
                    if (gameObject.activeSelf)
                    {
                        // When the booster fall finishes, its callback marks the tutorial step
                        // executed and displays the next one through OnCompletingTutorialTrigger.
                        StartCoroutine(SharedInstance().mChefController.CheckForBoosterFall((obj) =>
                        {
                            OnCompletingTutorialTrigger();
                        }));
                    }
                }
                else if (cuDet.TUTORIAL_TYPE == Remy.TutorialType.eInvalidIngredientTutorial &&
                         cuDet.TUTORIAL_ID == 390)
                {
                    GAME_PLAY_SCREEN.UpgradeButtonCanTakeTap(true);
                    GAME_PLAY_SCREEN.EnableUpgradeChefButton(true);
                    if (RYGridConfigManger.Instance().CanShowChefUpgradeTutorial())
                    {
                        RYTutorialManager.SharedInstance().DisplayTheCurrentTutorial();
                    }
                }
                else
                {
                    if (cuDet.TUTORIAL_TYPE == Remy.TutorialType.eChefEvolvAndUpgradeTutorial)
                    {
                        // IDs 401 and 403 show the upgrade tutorial only on the first retry:
                        // exactly one failed attempt and no replays. For example, one failure and
                        // zero replays enters the block below. Zero failures with ID 401 takes the
                        // else-if path, and any other count with ID 403 takes the final else.
                        if (cuDet.TUTORIAL_ID == 401 || cuDet.TUTORIAL_ID == 403)
                        {
                            // Reads the evolve and upgrade levels of the eBob chef type. ID 401
                            // uses them to decide whether the upgrade tutorial still applies.
                            int curLevel = RYUserConfigManager.SharedInstance().GetChefEvolveLevel(Remy.ChefType.eBob);
                            int curUpgradeLevel = RYUserConfigManager.SharedInstance().GetChefUpgradeLevel(Remy.ChefType.eBob);
                            if (RYUserConfigManager.SharedInstance().getFailedAttemptCountForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL) == 1 && RYUserConfigManager.SharedInstance().getReplayCount(RYGamePlayer.SharedInstance().CURRENT_LEVEL) == 0)
                            {
                                // For ID 401 with evolve level 2 or below and upgrade level 0, the
                                // upgrade tutorial is shown. With evolve level 3, or any upgrade
                                // above 0, the chain falls through to the final else and the
                                // tutorial ends.
                                if (cuDet.TUTORIAL_ID == 401 && curLevel <= 2 && curUpgradeLevel == 0)
                                {
                                    // The button is enabled first and only accepts taps after 0.5
                                    // seconds. The overlay, hand animation and pausing of the grid
                                    // follow, so the only input the player can give is the upgrade
                                    // button.
                                    GAME_PLAY_SCREEN.EnableUpgradeChefButton(true, true);
                                    yield return new WaitForSeconds(0.5f);
                                    GAME_PLAY_SCREEN.UpgradeButtonCanTakeTap(true);
                                    RYTutorialManager.SharedInstance().DisplayTheCurrentTutorial();
                                    RYUserInterfaceManager.SharedInstance().mTutorials.EnableOverlay(1.0f);
                                    GAME_PLAY_SCREEN.SetUpChefUpgradeButtonTut();
                                    RYUserInterfaceManager.SharedInstance().mTutorials.AnimateHand(new Vector3(400, 0, 0), TutorialHandAnimElements.eChefEvolvChangeButton);
                                    mGridManager.GRID_PLAY_STATE = Remy.GridGamePlayState.ePause;
                                    GAME_PLAY_SCREEN.ResetAnimation();
                                }
                                else if (cuDet.TUTORIAL_ID == 403)
                                {
                                    // retVal becomes true only if the first current chef with the
                                    // eFruits ingredient type has ID 201. The loop stops at the
                                    // first fruits chef whatever its ID. For example, a list with
                                    // a non-fruits chef and then 201 gives true, while a list
                                    // where another fruits chef comes before 201 gives false.
                                    bool retVal = false;
                                    var chefCurrentIds = RYGamePlayer.SharedInstance().CurrentChefList;
                                    for (int i = 0; i < chefCurrentIds.Count; i++)
                                    {
                                        Remy.IngredientsType ingredientType = (Remy.IngredientsType)Convert.ToInt16(RYChefDetailManager.SharedInstance().GetChefDataFromParam(chefCurrentIds[i], ChefParam.eIngredientType));
                                        if(ingredientType == IngredientsType.eFruits)
                                        {
                                            if(chefCurrentIds[i] == 201)
                                            {
                                                retVal = true;
                                            }
                                            break;
                                        }
                                    }
                                    
                                    // When that chef is not in place, the same upgrade tutorial
                                    // sequence as for ID 401 runs. Otherwise the button is left
                                    // usable and the tutorial ends without being shown.
                                    if(!retVal)
                                    {
                                        GAME_PLAY_SCREEN.EnableUpgradeChefButton(true, true);
                                        yield return new WaitForSeconds(0.5f);
                                        GAME_PLAY_SCREEN.UpgradeButtonCanTakeTap(true);
                                        RYTutorialManager.SharedInstance().DisplayTheCurrentTutorial();
                                        RYUserInterfaceManager.SharedInstance().mTutorials.EnableOverlay(1.0f);
                                        GAME_PLAY_SCREEN.SetUpChefUpgradeButtonTut();
                                        RYUserInterfaceManager.SharedInstance().mTutorials.AnimateHand(new Vector3(400, 0, 0), TutorialHandAnimElements.eChefEvolvChangeButton);
                                        mGridManager.GRID_PLAY_STATE = Remy.GridGamePlayState.ePause;
                                        GAME_PLAY_SCREEN.ResetAnimation();
                                    }
                                    else
                                    {
                                        GAME_PLAY_SCREEN.UpgradeButtonCanTakeTap(true);
                                        GAME_PLAY_SCREEN.EnableUpgradeChefButton(true);
                                        RYTutorialManager.SharedInstance().EndTutorial();
                                    }
                                }
                                else
                                {
                                   RYTutorialManager.SharedInstance().EndTutorial();
                                }

                            }
                            else if(cuDet.TUTORIAL_ID == 401)
                            {
                                // On a first attempt with no replays, the upgrade button is paused
                                // and hidden. On any other attempt it is enabled and tappable. The
                                // tutorial ends in both cases.
                                if(RYUserConfigManager.SharedInstance().getFailedAttemptCountForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL) == 0 && RYUserConfigManager.SharedInstance().getReplayCount(RYGamePlayer.SharedInstance().CURRENT_LEVEL) == 0)
                                {
                                    GAME_PLAY_SCREEN.PauseResumTutorialUpgradeChefButton(false);
                                    GAME_PLAY_SCREEN.EnableUpgradeChefButton(false);
                                }
                                else
                                {
                                    GAME_PLAY_SCREEN.UpgradeButtonCanTakeTap(true);
                                    GAME_PLAY_SCREEN.EnableUpgradeChefButton(true);
                                }
                                
                                RYTutorialManager.SharedInstance().EndTutorial();
                            }
                            else
                            {
                                // ID 403 on any attempt other than the first retry: the button is
                                // resumed and enabled, and the tutorial ends.
                                GAME_PLAY_SCREEN.PauseResumTutorialUpgradeChefButton(true);
                                GAME_PLAY_SCREEN.UpgradeButtonCanTakeTap(true);
                                GAME_PLAY_SCREEN.EnableUpgradeChefButton(true);
                                RYTutorialManager.SharedInstance().EndTutorial();
                            }
                            
                        }
                        else
                        {
                            // Chef evolve tutorials with other IDs hide the upgrade button and
                            // hand over to CheckForTutorials, which acts only on the IDs it lists.
                            GAME_PLAY_SCREEN.EnableUpgradeChefButton(false);
                            GAME_PLAY_SCREEN.UpgradeButtonCanTakeTap(false);
                            CheckForTutorials();
                        }
                    }
                    else
                    {
                        GAME_PLAY_SCREEN.EnableUpgradeChefButton(false);
                        GAME_PLAY_SCREEN.UpgradeButtonCanTakeTap(false);
                        CheckForTutorials();
                    }
                }
            }
            else
            {
                // The level is marked as having a tutorial but none became current, so the upgrade
                // button is simply made usable.
                GAME_PLAY_SCREEN.UpgradeButtonCanTakeTap(true);
                GAME_PLAY_SCREEN.EnableUpgradeChefButton(true);
            }
        }
        else
        {
            GAME_PLAY_SCREEN.UpgradeButtonCanTakeTap(true);
            GAME_PLAY_SCREEN.EnableUpgradeChefButton(true);
            mCanSettingButtonTakeTap = true;
            // Check whether to show chef hint
            KeyValuePair<int, string> mKeypair = RYGridConfigManger.Instance().GetChefHintForGameplay();
            // A key above 0 means the grid config supplied a chef hint. All chefs and the upgrade
            // button are hidden and the ChefHintInGame screen opens, receiving the chef ID and
            // hint text in a dictionary.
            if (mKeypair.Key > 0)
            {
                Dictionary<string, object> mDataDict = new Dictionary<string, object>();
                mDataDict.Add("isChefHint", true);
                mDataDict.Add("chef_id", mKeypair.Key);
                mDataDict.Add("hint_string", mKeypair.Value);
                SharedInstance().mChefController.setAllChefsVisiblity(false);
                SharedInstance().GAME_PLAY_SCREEN.EnableUpgradeChefButton(false);
                Remy.UserInterface.RYUserInterface.UserInterfaceCommunicationData mData = new RYUserInterface.UserInterfaceCommunicationData(Remy.UserInterface.UserInterfaceStates.GameScene,
                                                                                                                                   Remy.UserInterface.AlertStatus.eNuetral,
                                                                                                                                   mDataDict);
                RYUserInterfaceManager.SharedInstance().DisplayUserInterface(Remy.UserInterface.UserInterfaceStates.ChefHintInGame, mData);
            }
        }
        // after tutorial completion
        SharedInstance().mGridManager.GRID_BUSY = false;
        // Reached after every branch above, including those that displayed a tutorial. The grid is
        // marked not busy and the intro complete whatever the tutorial is still showing.
        SharedInstance().mGridManager.m_introCompleted = true;
        RYGamePlayScreen screen = SharedInstance().GAME_PLAY_SCREEN;
        // The boosters panel is moved only when the current tutorial is one of the four booster
        // types: picker, magic wand, swapper or colour bomb.
        bool canshownInGameBooster = false;
        if (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL != null)
        {
            canshownInGameBooster = (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_TYPE == Remy.TutorialType.ePicker ||
                                            RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_TYPE == Remy.TutorialType.eMagicWandTutorial ||
                                            RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_TYPE == Remy.TutorialType.eSwapper ||
                                            RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_TYPE == Remy.TutorialType.eColorBomb);
        }

        if (canshownInGameBooster)
        {
            screen.MoveBoostersPanelDown(false);
        }
    }

    /// <summary>
    /// Callback for the booster-fall tutorial. It marks the current step executed and then displays
    /// the tutorial again, showing whatever the manager holds after that call.
    /// </summary>
    private void OnCompletingTutorialTrigger()
    {
        RYUtilities.LogText("Triggerred tutorial");
        RYTutorialManager.SharedInstance().TriggerCurrentTutorialExecuted();
        RYTutorialManager.SharedInstance().DisplayTheCurrentTutorial();
    }

    /// <summary>
    /// Runs when a tutorial dialog finishes its entry animation. For the booster steps 101, 111,
    /// 347 and 251 it hides every other booster, records the scroll view's parent, sibling index
    /// and local position, and moves the scroll view under the tutorial object. The hand is then
    /// animated over the booster and its count text.
    /// </summary>
    void OnTutorialDialogueEntryCompleted()
    {
        RYTutorialDetail detail = RYTutorialManager.SharedInstance().CURRENT_TUTORIAL;
        if (detail != null)
        {
            switch (detail.TUTORIAL_ID)
            {
                // picker
                case 101:
                    {
                        // animate the booster button. Store the original parent of button to be brought back
                        if (mGamePlayScreen != null)
                        {
                            var mObject = mGamePlayScreen.getInGameBoosterUI(InGameUIDisplay.ePicker);
                            mGamePlayScreen.getHideAllExcept(InGameUIDisplay.ePicker);
                            mButtonParent = mGamePlayScreen.m_scrollView.transform.parent;
                            mButtonIndex = mGamePlayScreen.m_scrollView.transform.GetSiblingIndex();
                            mLocalPosition = mGamePlayScreen.m_scrollView.transform.localPosition;
                            // SetParent without a second argument keeps the world position, so the
                            // localPosition read on the next line is relative to the tutorial
                            // transform. That is the space the hand animation uses.
                            mGamePlayScreen.m_scrollView.transform.SetParent(RYUserInterfaceManager.SharedInstance().mTutorials.transform);
                            RYUserInterfaceManager.SharedInstance().mTutorials.AnimateHand(mGamePlayScreen.m_scrollView.transform.localPosition, TutorialHandAnimElements.PickerBooster);
                            mGamePlayScreen.animateInGameBoosterCountText(InGameUIDisplay.ePicker);
                        }
                    }
                    break;
                case 111:
                    {
                        // animate the booster button. Store the original parent of button to be brought back
                        if (mGamePlayScreen != null)
                        {
                            var mObject = mGamePlayScreen.getInGameBoosterUI(InGameUIDisplay.eColorBomb);
                            mGamePlayScreen.getHideAllExcept(InGameUIDisplay.eColorBomb);
                            mButtonParent = mGamePlayScreen.m_scrollView.transform.parent;
                            mButtonIndex = mGamePlayScreen.m_scrollView.transform.GetSiblingIndex();
                            mLocalPosition = mGamePlayScreen.m_scrollView.transform.localPosition;
                            mGamePlayScreen.m_scrollView.transform.SetParent(RYUserInterfaceManager.SharedInstance().mTutorials.transform);
                            RYUserInterfaceManager.SharedInstance().mTutorials.AnimateHand(mGamePlayScreen.m_scrollView.transform.localPosition, TutorialHandAnimElements.ColorBombBooster);
                            mGamePlayScreen.animateInGameBoosterCountText(InGameUIDisplay.eColorBomb);
                        }
                    }
                    break;
                case 347:
                    {
                        // animate the booster button. Store the original parent of button to be brought back
                        if (mGamePlayScreen != null)
                        {
                            var mObject = mGamePlayScreen.getInGameBoosterUI(InGameUIDisplay.eSwapper);
                            mGamePlayScreen.getHideAllExcept(InGameUIDisplay.eSwapper);
                            mButtonParent = mGamePlayScreen.m_scrollView.transform.parent;
                            mButtonIndex = mGamePlayScreen.m_scrollView.transform.GetSiblingIndex();
                            mLocalPosition = mGamePlayScreen.m_scrollView.transform.localPosition;
                            mGamePlayScreen.m_scrollView.transform.SetParent(RYUserInterfaceManager.SharedInstance().mTutorials.transform);
                            RYUserInterfaceManager.SharedInstance().mTutorials.AnimateHand(mGamePlayScreen.m_scrollView.transform.localPosition, TutorialHandAnimElements.eSwapperBooster);
                            mGamePlayScreen.animateInGameBoosterCountText(InGameUIDisplay.eSwapper);
                        }
                    }
                    break;
                case 251:
                    {
                        // animate the booster button. Store the original parent of button to be brought back
                        if (mGamePlayScreen != null)
                        {
                            var mObject = mGamePlayScreen.getInGameBoosterUI(InGameUIDisplay.eMagicWand);
                            mGamePlayScreen.getHideAllExcept(InGameUIDisplay.eMagicWand);
                            mButtonParent = mGamePlayScreen.m_scrollView.transform.parent;
                            mButtonIndex = mGamePlayScreen.m_scrollView.transform.GetSiblingIndex();
                            mLocalPosition = mGamePlayScreen.m_scrollView.transform.localPosition;
                            mGamePlayScreen.m_scrollView.transform.SetParent(RYUserInterfaceManager.SharedInstance().mTutorials.transform);
                            RYUserInterfaceManager.SharedInstance().mTutorials.AnimateHand(mGamePlayScreen.m_scrollView.transform.localPosition, TutorialHandAnimElements.eMagicWandBooster);
                            mGamePlayScreen.animateInGameBoosterCountText(InGameUIDisplay.eMagicWand);
                        }
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Sets up the next tutorial step. Booster-button steps (101, 111, 347, 251) use a fully opaque
    /// overlay and switch touch off on the grid. Match steps (102, 112, 348, 349, 252) use a
    /// half-opaque overlay and animate a match on the grid. Any other ID does nothing.
    /// </summary>
    void CheckForTutorials()
    {
        // check if any tutorial is there at this level. If any, check whether this is the tutorial that needs to be shown now. in that case, show. Otherwise no
        // check whether this screen has tutorial
        RYTutorialDetail detail = RYTutorialManager.SharedInstance().CURRENT_TUTORIAL;

        if (detail != null)
        {

            switch (detail.TUTORIAL_ID)
            {

                // picker
                case 101:
                    // enable wetbg overlay
                    // enable dialog screen
                    // highlight the booster. add text to inner button (change text name)
                    RYUserInterfaceManager.SharedInstance().mTutorials.EnableOverlay(1.0f);
                    RYTutorialManager.SharedInstance().DisplayTheCurrentTutorial();
                    RYGamePlayer.SharedInstance().m_disableTouch = true;
                    break;
                // match with picker
                case 102:
                    // enable wetbg overlay
                    // enable dialog screen
                    RYUserInterfaceManager.SharedInstance().mTutorials.EnableOverlay(0.5f);
                    RYTutorialManager.SharedInstance().DisplayTheCurrentTutorial();
                    mGridManager.animateMatchForTutorial();
                    StartCoroutine(RYUserInterfaceManager.SharedInstance().mTutorials.AnimateMatch());
                    break;
                // color bomb
                case 111:
                    // enable wetbg overlay
                    // enable dialog screen
                    // highlight the booster. add text to inner button (change text name)
                    RYUserInterfaceManager.SharedInstance().mTutorials.EnableOverlay(1.0f);
                    RYTutorialManager.SharedInstance().DisplayTheCurrentTutorial();
                    RYGamePlayer.SharedInstance().m_disableTouch = true;
                    break;
                // match with coloebomb
                case 112:
                    // enable wetbg overlay
                    // enable dialog screen
                    RYUserInterfaceManager.SharedInstance().mTutorials.EnableOverlay(0.5f);
                    RYTutorialManager.SharedInstance().DisplayTheCurrentTutorial();
                    mGridManager.animateMatchForTutorial();
                    StartCoroutine(RYUserInterfaceManager.SharedInstance().mTutorials.AnimateMatch());
                    break;
                // swap match booster
                case 121:

                    // enable wetbg overlay
                    // enable dialog screen
                    if (RYUtilities.IsDeviceIPhoneX())
                    {
                        RYUserInterfaceManager.SharedInstance().mTutorials.EnableOverlay(0.383f);
                    }
                    else
                    {
                        RYUserInterfaceManager.SharedInstance().mTutorials.EnableOverlay(0.345f);
                    }

                    RYTutorialManager.SharedInstance().DisplayTheCurrentTutorial();
                    mGridManager.animateMatchForTutorial();
                    break;
                // swapper
                case 347:
                    // enable wetbg overlay
                    // enable dialog screen
                    // highlight the booster. add text to inner button (change text name)
                    RYUserInterfaceManager.SharedInstance().mTutorials.EnableOverlay(1.0f);
                    RYTutorialManager.SharedInstance().DisplayTheCurrentTutorial();
                    RYGamePlayer.SharedInstance().m_disableTouch = true;
                    break;

                // match after swapper
                case 348:
                    // enable wetbg overlay
                    // enable dialog screen
                    RYUserInterfaceManager.SharedInstance().mTutorials.EnableOverlay(0.5f);
                    RYTutorialManager.SharedInstance().DisplayTheCurrentTutorial();
                    mGridManager.animateMatchForTutorial();
                    StartCoroutine(RYUserInterfaceManager.SharedInstance().mTutorials.AnimateMatch());
                    break;

                case 349:
                    // enable wetbg overlay
                    // enable dialog screen
                    RYUserInterfaceManager.SharedInstance().mTutorials.EnableOverlay(0.5f);
                    RYTutorialManager.SharedInstance().DisplayTheCurrentTutorial();
                    mGridManager.animateMatchForTutorial();
                    StartCoroutine(RYUserInterfaceManager.SharedInstance().mTutorials.AnimateMatch());
                    break;
                // magic wand
                case 251:
                    // enable wetbg overlay
                    // enable dialog screen
                    // highlight the booster. add text to inner button (change text name)
                    RYUserInterfaceManager.SharedInstance().mTutorials.EnableOverlay(1.0f);
                    // The magic wand step also sets booster bar scrolling to zero, so the
                    // highlighted button cannot be scrolled away.
                    GAME_PLAY_SCREEN.m_scrollController.SetScrollSensitivity(0);
                    RYTutorialManager.SharedInstance().DisplayTheCurrentTutorial();
                    RYGamePlayer.SharedInstance().m_disableTouch = true;
                    break;
                // match with magic wand
                case 252:
                    // enable wetbg overlay
                    // enable dialog screen
                    RYUserInterfaceManager.SharedInstance().mTutorials.EnableOverlay(0.5f);
                    RYTutorialManager.SharedInstance().DisplayTheCurrentTutorial();
                    mGridManager.animateMatchForTutorial();
                    StartCoroutine(RYUserInterfaceManager.SharedInstance().mTutorials.AnimateMatch());
                    break;
            }
        }
    }
    /// <summary>
    /// Advances a tutorial step, but only while a tutorial is current and in view. For
    /// booster-button steps it shows all boosters again, marks the step executed, puts the scroll
    /// view back under its recorded parent at its recorded index and removes the overlay.
    /// CheckForTutorials then reads CURRENT_TUTORIAL again, after the step was marked executed, to
    /// set up what follows.
    /// </summary>
    void OnForcedtutClicked(int f)
    {
        if (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL != null && RYTutorialManager.SharedInstance().TUTORIAL_IN_VIEW)
        {
            switch (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_ID)
            {
                case 101:
                    // pickers
                    var mObject = mGamePlayScreen.getInGameBoosterUI(InGameUIDisplay.ePicker);
                    mGamePlayScreen.getShowAllBoosters();
                    RYTutorialManager.SharedInstance().TriggerCurrentTutorialExecuted();
                    mGamePlayScreen.m_scrollView.transform.SetParent(mButtonParent);
                    mGamePlayScreen.m_scrollView.transform.SetSiblingIndex(mButtonIndex);
                    RYUserInterfaceManager.SharedInstance().mTutorials.DiableOverlay();
                    CheckForTutorials();
                    break;
                // Match steps only remove the overlay and mark the step executed. Step 348 also
                // chains into CheckForTutorials, and step 252 records in the user config that the
                // magic wand tutorial was shown.
                case 102:
                    // picker match
                    RYUserInterfaceManager.SharedInstance().mTutorials.DiableOverlay();
                    RYTutorialManager.SharedInstance().TriggerCurrentTutorialExecuted();
                    break;
                case 111:
                    // color bomb
                    var mObject1 = mGamePlayScreen.getInGameBoosterUI(InGameUIDisplay.eColorBomb);
                    mGamePlayScreen.getShowAllBoosters();
                    RYTutorialManager.SharedInstance().TriggerCurrentTutorialExecuted();
                    mGamePlayScreen.m_scrollView.transform.SetParent(mButtonParent);
                    mGamePlayScreen.m_scrollView.transform.SetSiblingIndex(mButtonIndex);
                    RYUserInterfaceManager.SharedInstance().mTutorials.DiableOverlay();
                    CheckForTutorials();
                    break;
                case 112:
                    // color bomb match
                    RYUserInterfaceManager.SharedInstance().mTutorials.DiableOverlay();
                    RYTutorialManager.SharedInstance().TriggerCurrentTutorialExecuted();
                    break;
                case 348:
                    // swapper match
                    RYUserInterfaceManager.SharedInstance().mTutorials.DiableOverlay();
                    RYTutorialManager.SharedInstance().TriggerCurrentTutorialExecuted();
                    CheckForTutorials();
                    break;
                case 349:
                    // swapper match
                    RYUserInterfaceManager.SharedInstance().mTutorials.DiableOverlay();
                    RYTutorialManager.SharedInstance().TriggerCurrentTutorialExecuted();
                    break;
                case 347:
                    // swapper
                    var mObject2 = mGamePlayScreen.getInGameBoosterUI(InGameUIDisplay.eSwapper);
                    mGamePlayScreen.getShowAllBoosters();
                    RYTutorialManager.SharedInstance().TriggerCurrentTutorialExecuted();
                    mGamePlayScreen.m_scrollView.transform.SetParent(mButtonParent);
                    mGamePlayScreen.m_scrollView.transform.SetSiblingIndex(mButtonIndex);
                    RYUserInterfaceManager.SharedInstance().mTutorials.DiableOverlay();
                    CheckForTutorials();
                    break;
                case 251:
                    // magic wand
                    var mObject3 = mGamePlayScreen.getInGameBoosterUI(InGameUIDisplay.eMagicWand);
                    mGamePlayScreen.getShowAllBoosters();
                    RYTutorialManager.SharedInstance().TriggerCurrentTutorialExecuted();
                    mGamePlayScreen.m_scrollView.transform.SetParent(mButtonParent);
                    mGamePlayScreen.m_scrollView.transform.SetSiblingIndex(mButtonIndex);
                    RYUserInterfaceManager.SharedInstance().mTutorials.DiableOverlay();
                    CheckForTutorials();
                    break;
                case 252:
                    // magic wand match
                    RYUserInterfaceManager.SharedInstance().mTutorials.DiableOverlay();
                    RYTutorialManager.SharedInstance().TriggerCurrentTutorialExecuted();
                    RYUserConfigManager.SharedInstance().SetMagicWandTutorialShown();
                    break;
            }
        }
    }
    /// <summary>
    /// Used by ResetGameScene. If a booster tutorial is current and the scroll view was moved
    /// before, the scroll view goes back under its recorded parent at its recorded index, so it is
    /// not left under the tutorial layer when the level closes.
    /// </summary>
    void OnGamePlayExit()
    {
        RYTutorialDetail detail = RYTutorialManager.SharedInstance().CURRENT_TUTORIAL;
        if(detail!= null && mButtonParent!=null)
        {
            switch (detail.TUTORIAL_TYPE)
            {
                case Remy.TutorialType.eColorBomb:
                    {
                        var mObject = mGamePlayScreen.getInGameBoosterUI(InGameUIDisplay.eColorBomb);
                        mGamePlayScreen.m_scrollView.transform.SetParent(mButtonParent);
                        mGamePlayScreen.m_scrollView.transform.SetSiblingIndex(mButtonIndex);
                    }
                    break;
                case Remy.TutorialType.eSwapper:
                    {
                        var mObject1 = mGamePlayScreen.getInGameBoosterUI(InGameUIDisplay.eSwapper);
                        mGamePlayScreen.m_scrollView.transform.SetParent(mButtonParent);
                        mGamePlayScreen.m_scrollView.transform.SetSiblingIndex(mButtonIndex);
                    }
                    break;
                case Remy.TutorialType.ePicker:
                    {
                        var mObject2 = mGamePlayScreen.getInGameBoosterUI(InGameUIDisplay.ePicker);
                        mGamePlayScreen.m_scrollView.transform.SetParent(mButtonParent);
                        mGamePlayScreen.m_scrollView.transform.SetSiblingIndex(mButtonIndex);
                    }
                    break;
                case Remy.TutorialType.eMagicWandTutorial:
                    {
                        var mObject3 = mGamePlayScreen.getInGameBoosterUI(InGameUIDisplay.eMagicWand);
                        mGamePlayScreen.m_scrollView.transform.SetParent(mButtonParent);
                        mGamePlayScreen.m_scrollView.transform.SetSiblingIndex(mButtonIndex);
                    }
                    break;
            }
        }
      
    }
    /// <summary>
    /// The booster button handlers below pass a tap on to OnForcedtutClicked only when the current
    /// tutorial ID matches that booster's step, so outside tutorials they do nothing.
    /// </summary>
    public void OnPickerClicked()
    {
        if (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL != null)
        {
            if (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_ID == 101)
            {
                OnForcedtutClicked(1);
            }

        }

    }
    public void OnColorBombClicked()
    {
        if (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL != null)
        {
            if (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_ID == 111)
            {
                OnForcedtutClicked(1);
            }

        }

    }
    /// <summary>
    /// The swapper button accepts steps 347 and 348. OnSwapperUserd accepts 348 and 349, so step
    /// 348 can be completed either by tapping the button or by using the swapper.
    /// </summary>
    public void OnSwapperClicked()
    {
        if (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL != null)
        {
            if (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_ID == 347 ||
                RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_ID == 348)
            {
                OnForcedtutClicked(1);
            }
        }

    }
    public void OnMagicWandClicked()
    {
        if (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL != null)
        {
            if (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_ID == 251)
            {
                OnForcedtutClicked(1);
            }
        }

    }

    public void OnSwapperUserd()
    {
        if (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL != null)
        {
            if (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_ID == 348 ||
                RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_ID == 349)
            {
                OnForcedtutClicked(1);
            }
        }

    }
    public void OnPickerUserd()
    {
        if (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL != null)
        {
            if (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_ID == 102)
            {
                OnForcedtutClicked(1);
            }

        }

    }
    public void OnColorUserd()
    {
        if (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL != null)
        {
            if (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_ID == 112)
            {
                OnForcedtutClicked(1);
            }

        }

    }
    public void OnMagicWandUsed()
    {
        if (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL != null)
        {
            if (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_ID == 252)
            {
                OnForcedtutClicked(1);
            }
        }

    }
    /// <summary>
    /// Each call creates a new root GameObject named Chef_Controller with a fresh
    /// RYChefPlayerController, replaces mChefController with it and generates its chefs.
    /// </summary>
    void CreateChefs()
    {
        // game object
        GameObject mObject = new GameObject("Chef_Controller");

        // add component
        mChefController = mObject.AddComponent<RYChefPlayerController>();
        mChefController.GenerateChefs();
    }

    /// <summary>
    /// Common Function For Creating CHef & Recipe Controller At Starting Of Game Scene
    /// </summary>
    /// <param name="isCutScene"></param>
    void CreateChefNRecipeManager(bool isCutScene)
    {
        CreateChefs();
        // The recipe controller is placed under the object tagged "Player". FindWithTag returns
        // null when no such object exists, and reading .transform on that null would throw.
        if (!isCutScene)
        {
            GameObject mObject1 = new GameObject("Recipe_Controller");

            // add component
            mRecipeController = mObject1.AddComponent<RYRecipePlayController>();
            mRecipeController.transform.SetParent(GameObject.FindWithTag("Player").transform);
            mRecipeController.InitializeRecipe();
        }
    }
    /// <summary>
    /// Public way for cut-scene flows to create the recipe controller after a start that skipped
    /// it, passing the intro and second cut-scene flags to InitializeRecipe. mRecipeController then
    /// points at the new controller.
    /// </summary>
    public void CreateRecipe(bool isIntroCutScene = false, bool isCutSceneSecond = false)
    {
        GameObject mObject1 = new GameObject("Recipe_Controller");

        // add component
        mRecipeController = mObject1.AddComponent<RYRecipePlayController>();
        mRecipeController.transform.SetParent(GameObject.FindWithTag("Player").transform);
        mRecipeController.InitializeRecipe(isIntroCutScene, isCutSceneSecond);
    }

    /// <summary>
    /// Builds a container named ConnectionObjects under this manager and fills the list with 15
    /// inactive copies of mConnectionPrefab. The objects stay inactive until other code takes them
    /// from mPooledObjectsForConnection.
    /// </summary>
    void GenerateObjectsForConnection()
    {
        GameObject mGameObject = new GameObject();
        mConnectionObject = mGameObject;
        mConnectionObject.transform.SetParent(this.transform);
        mPooledObjectsForConnection = new List<GameObject>();
        mGameObject.name = "ConnectionObjects";
        mGameObject.transform.SetParent(this.transform);
        mConnectionObject = mGameObject;
        // final
        for (int i = 0; i < 15; i++)
        {
            GameObject mSingleObject = GameObject.Instantiate(mConnectionPrefab);
            mSingleObject.transform.SetParent(mGameObject.transform);
            mPooledObjectsForConnection.Add(mSingleObject);
            mSingleObject.SetActive(false);
        }
    }
    public void poolObjects()
    {
        mGridManager.m_piecesMechanism.poolAllPieces();
    }
    public void clearPoolObjects()
    {
        mGridManager.m_piecesMechanism.clearPool();
    }
    #endregion

    #region ChefPlayerController methods



    public void PostMatch(Remy.IngredientsType inType, int count)
    {
        mChefController.OnMakingMatch(inType, count);
    }

    /// <summary>
    /// Mirrors isValid into the chef controller's grid overlay flag. The chefs are reset with the
    /// same value unless the current tutorial is one of IDs 333, 336, 327, 324 or 330. A failure
    /// while reading the tutorial is logged, and the chefs are then reset as if no tutorial were
    /// running.
    /// </summary>
    public void OnUserPointerUp(bool isValid)
    {
        bool isBonusLevelTut = false;
        try
        {
            RYTutorialDetail detail = RYTutorialManager.SharedInstance().CURRENT_TUTORIAL;
            if (detail != null)
            {
                isBonusLevelTut = isBonusLevelTut || (detail != null && (detail.TUTORIAL_ID == 333 || detail.TUTORIAL_ID == 336 || detail.TUTORIAL_ID == 327
                                                                                            || detail.TUTORIAL_ID == 324 || detail.TUTORIAL_ID == 330));
            }
        }
        catch
        {
            RYUtilities.LogError("current tutorial is probably null");
        }
        if (isValid)
        {
            mChefController.IS_GRID_OVERLAY_ACTIVE = true;

        }
        else
        {
            mChefController.IS_GRID_OVERLAY_ACTIVE = false;

        }
        if (!isBonusLevelTut)
        {
            mChefController.ResetAllChefs(isValid);
        }
    }
    #endregion

    #region RecipeAnimatorController
    /// <summary>
    /// Runs on the back-animation event. It disables the recipe only when the basket is the last
    /// one, and does nothing when there is no recipe controller.
    /// </summary>
    void EventBackAnimationFinish()
    {
        if (mRecipeController != null)
        {
            if (mRecipeController.BASKET_IS_LAST)
            {
                mRecipeController.DisableRecipe();
            }

        }
    }
    /// <summary>
    /// Disables the finished recipe before checking for level completion, so the next recipe or the
    /// dance animation starts from a hidden recipe.
    /// </summary>
    public void OnRecipeAnimationFinished()
    {
        if (mRecipeController != null)
        {
            mRecipeController.DisableRecipe();
        }
        CheckForLevelComplete();
    }
    /// <summary>
    /// When the goal is cleared, it updates the goals panel and starts the dance on all chefs.
    /// Otherwise it moves the camera on to the next recipe.
    /// </summary>
    public void CheckForLevelComplete()
    {
        // To check if this is a goal level after the recipe cleared
        if (RYGamePlayer.SharedInstance().isGoalCleared())
        {
            RYGamePlayer.SharedInstance().updateItemsGoalsPanel();
            if (mChefController != null)
            {
                StartCoroutine(mChefController.PlayDanceAnimationOnAllChefs());
            }
        }
        else
        {
            // Move Camera
            if (mEnvtSystem != null)
            {
                mEnvtSystem.MoveCameraToNextRecipe();
            }
        }
    }
    /// <summary>
    /// Handler for the recipe-health-filled event. It defers the win or fail decision to
    /// waitForItemsToFall instead of deciding at once.
    /// </summary>
    private void checkForLevelFail(bool hideOverlay)
    {
        StartCoroutine(waitForItemsToFall());
    }

    /// <summary>
    /// Waits until items stop falling and then until the grid action completes, so the decision
    /// uses the final board state. If the goal is cleared, touch is disabled and the dance plays
    /// after 2 seconds. If not and remaining moves are 0 or fewer, the level fails. With, for
    /// example, 3 moves left and the goal not cleared, nothing happens.
    /// </summary>
    IEnumerator waitForItemsToFall()
    {
        yield return new WaitUntil(() =>
        {
            return !RYGamePlayer.SharedInstance().m_itemsFalling;
        });
        if (mGridManager != null)
        {
            // The lambda checks mGridManager for null again on each frame, so a destroyed grid
            // manager gives false instead of throwing.
            yield return new WaitUntil(() =>
            {
                bool value = true;
                return (mGridManager != null && mGridManager.GRID_ACTION_COMPLETED == value);
            });
            // this != null uses Unity's overloaded equality, which catches a manager destroyed
            // during the wait. The activeSelf check keeps the dance from starting after the scene
            // was hidden.
            if (this != null && RYGamePlayer.SharedInstance().isGoalCleared() && gameObject.activeSelf)
            {
                RYGamePlayer.SharedInstance().m_disableTouch = true;
                yield return new WaitForSeconds(2.0f);
                if (mChefController != null)
                {
                    StartCoroutine(mChefController.PlayDanceAnimationOnAllChefs());
                }

            }
            else if (RYGamePlayer.SharedInstance().REMAINING_MOVES <= 0)
            {
                LevelFailed();
            }
        }
    }

    void LevelFailed()
    {
        StartCoroutine(waitAndFail());
    }

    /// <summary>
    /// Waits for the grid action to complete before failing the level. The popup is skipped when
    /// OutOfMovesPopUp is already the current UI, so a second fail signal does not open it twice.
    /// The grid is paused before the popup is shown.
    /// </summary>
    IEnumerator waitAndFail()
    {
        yield return new WaitUntil(() =>
        {
            bool value = true;
            return mGridManager.GRID_ACTION_COMPLETED == value;
        });
        if (RYUserInterfaceManager.SharedInstance().CURRENT_UI == null || RYUserInterfaceManager.SharedInstance().CURRENT_UI.UI_STATE != Remy.UserInterface.UserInterfaceStates.OutOfMovesPopUp)
        {
            mGridManager.GRID_PLAY_STATE = Remy.GridGamePlayState.ePause;
            mGamePlayScreen.DisableInGameAnimation();
            RYUserInterfaceManager.SharedInstance().DisplayUserInterface(Remy.UserInterface.UserInterfaceStates.OutOfMovesPopUp, null);
            mGamePlayScreen.ResetAnimation();
        }
    }

    #region LevelWillEnd


    /// <summary>
    /// The LEVEL_COMPLETE_SHOWN flag makes this run once: a second call after the flag is set does
    /// nothing. The chefs are stopped before the completion screen is built.
    /// </summary>
    public void LevelCompleted()
    {

        // stop all chef main animation
        if (!RYGamePlayer.SharedInstance().LEVEL_COMPLETE_SHOWN)
        {
            mChefController.DeactivateAllChefs(Remy.ChefAnimationStatus.eDanceAnim, true);
            RYGamePlayer.SharedInstance().LEVEL_COMPLETE_SHOWN = true;
            RYUserConfigManager.SharedInstance().CheckDDAFactorConsidered(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
            showLevelCompleteUI();
        }
    }

    /// <summary>
    /// Guarded by m_isBlastCompleted so it runs once per level. On low-end devices it uses the
    /// skip-level end effect instead of the full one.
    /// </summary>
    public void OnLevelBlastAnimationComplete()
    {
        if(!m_isBlastCompleted)
        {
            m_isBlastCompleted = true;
            SharedInstance().mGridManager.hideBonusStar();
            mGamePlayScreen.ResetAnimation();
            if (mChefController != null)
            {
                if (RYUtilities.IS_LOW_END)
                {
                    StartCoroutine(mChefController.PlayLevelEndEffectOnSkipLevel());
                }
                else
                {
                    StartCoroutine(mChefController.PlayLevelEndEffect());
                }
            }
        }
    }

    /// <summary>
    /// With a positive waitTime, saving and the end effect are deferred to WaitForMedalAnim.
    /// Otherwise they run at once: progress is saved with a badge value of 3 and the current replay
    /// count, not increased. The journal checks below run straight away in both cases. For example,
    /// with a stored replay count of 1 they still run, and with 2 they are skipped.
    /// </summary>
    public void OnSkipToLevelComplete(float waitTime=0.0f)
    {
        if(mGridManager != null)
        {
            // Cell sorting orders are reset before any effect runs, whether or not the end effect
            // is delayed.
            mGridManager.resetSortingOrderForCells();
        }
        if(waitTime > 0)
        {
            StartCoroutine (WaitForMedalAnim(waitTime));
        }
        else
        {
            PlayerPrefs.SetInt("from_skip_level", 1);
            RYUserConfigManager.SharedInstance().SaveLevelProgress(RYGamePlayer.SharedInstance().CURRENT_LEVEL,
            RYUserConfigManager.SharedInstance().getReplayCount(RYGamePlayer.SharedInstance().CURRENT_LEVEL),
            RYGamePlayer.SharedInstance().SCORE,
            3, true, false);
            RYGamePlayer.SharedInstance().updateScoreForSkipLevel();
            SharedInstance().mGridManager.hideBonusStar();
            mGamePlayScreen.ResetAnimation();
            if (mChefController != null)
            {
                StartCoroutine(mChefController.PlayLevelEndEffectOnSkipLevel());
            }
        }

        int replayCount = RYUserConfigManager.SharedInstance().getReplayCount(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
        if(replayCount <= 1 && RYConfigManager.SharedInstance().IsJournalEnabled() && RYJournalManager.SharedInstance().CanShowJournal())
        {
            RYJournalManager.SharedInstance().CheckLevelTask(RYGamePlayer.SharedInstance().CURRENT_LEVEL, RYGamePlayer.SharedInstance().TARGET_GOALS);
            RYJournalManager.SharedInstance().CheckNonLevelTask(JournalTaskType.eTravelNewPlace);
            RYJournalManager.SharedInstance().CheckIntroductionTask();
        }
    }

    /// <summary>
    /// Deferred copy of the immediate branch of OnSkipToLevelComplete. It reads the replay count
    /// after the wait, so a change made during the wait is the one saved.
    /// </summary>
    IEnumerator WaitForMedalAnim(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        PlayerPrefs.SetInt("from_skip_level", 1);
        int replayCount = RYUserConfigManager.SharedInstance().getReplayCount(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
        RYUserConfigManager.SharedInstance().SaveLevelProgress(RYGamePlayer.SharedInstance().CURRENT_LEVEL,
        replayCount,
        RYGamePlayer.SharedInstance().SCORE,
        3, true, false);
        RYGamePlayer.SharedInstance().updateScoreForSkipLevel();
        SharedInstance().mGridManager.hideBonusStar();
        mGamePlayScreen.ResetAnimation();
        if (mChefController != null)
        {
            StartCoroutine(mChefController.PlayLevelEndEffectOnSkipLevel());
        }
    }

    /// <summary>
    /// Saves the level result and opens the completion alert. The stored replay count is increased
    /// by one before saving, so a first completion saves 1. Badges won this play are BADGE_COUNT
    /// minus the level's stored badges. For example, 3 earned with 1 stored adds 2 to the
    /// achievement total, and a result of 0 or below adds nothing.
    /// </summary>
    public void showLevelCompleteUI()
    {
        // calculate points based on those values
        RYGamePlayer.SharedInstance().isInGridGamePlay = false;
        int replayCount = RYUserConfigManager.SharedInstance().getReplayCount(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
        replayCount++;
        RYGamePlayer.SharedInstance().updateScoreForRemaingMoves();
        int badgePerLevel = RYGamePlayer.SharedInstance().BADGE_COUNT;
        int prevBadgeCount = RYUserConfigManager.SharedInstance().getUserBadgeCountForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
        int badgesWonInPlay = badgePerLevel - prevBadgeCount;
        int totalBadgeCount = RYAchievementManager.SharedInstance().GetAchievementCurrentProgress(AchievementId.eEarn_Badges_x);


        if (badgesWonInPlay > 0)
        {
            totalBadgeCount += badgesWonInPlay;
        }

        // Progress is saved before the alert opens. The level is saved with the full badge count
        // for this play, not only the badges newly won.
        RYUserConfigManager.SharedInstance().SaveLevelProgress(RYGamePlayer.SharedInstance().CURRENT_LEVEL, replayCount,
               RYGamePlayer.SharedInstance().SCORE,
                                              badgePerLevel, true, false);

        // condition when special event ends
        if (RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN)
        {
        }
        else
        {
            RYUserConfigManager.SharedInstance().writeUserPlayDataToFile(RYGamePlayer.SharedInstance().CURRENT_LEVEL, true);
            // After the increment, replayCount of 1 or less means the stored count was 0, so
            // journal tasks are checked only on the first completion of the level.
            if (replayCount <= 1 && RYConfigManager.SharedInstance().IsJournalEnabled() && RYJournalManager.SharedInstance().CanShowJournal())
            {
                RYJournalManager.SharedInstance().CheckLevelTask(RYGamePlayer.SharedInstance().CURRENT_LEVEL, RYGamePlayer.SharedInstance().TARGET_GOALS);
                RYJournalManager.SharedInstance().CheckNonLevelTask(JournalTaskType.eTravelNewPlace);
                RYJournalManager.SharedInstance().CheckIntroductionTask();
            }
        }

        RYAchievementManager.SharedInstance().AchievementCheckAfterLevelCompleate(totalBadgeCount);

        mGamePlayScreen.ShowLevelCompleteAlert();

        // Only levels flagged with custom maximum attempts update that counter, and only after the
        // completion alert has been requested.
        if (RYGamePlayer.SharedInstance().IS_CUSTOM_MAX_ATTEMPTS)
        {
            RYRalveVioConfigManager.SharedInstance().updateCustomMaxAttempts();
        }
    }
    void OnFinishAnimComplete(bool inStatus)
    {
    }
    #endregion
    #region ChefResetEvent
    /// <summary>
    /// Handler for the chop-animation event. The current recipe goes back to idle only when nothing
    /// should go to the chef and no goal-oriented drop is playing.
    /// </summary>
    public void OnChopComplete()
    {
        // handle from recipeController here. wheteher to play idle or to finish animation
        if (mRecipeController != null)
        {
            if (!ShouldGotoChef() && !mRecipeController.IS_GOAL_ORIENTED_DROP_PLAYING)
            {
                mRecipeController.PlayIdleOnCurrentRecipe();
            }
        }
    }

    /// <summary>
    /// Both flags must hold, which comes down to this: the current chef and current recipe exist,
    /// the recipe is not a basket, and the chef controller exists and is active. For example, a
    /// basket recipe gives false, a missing chef gives false, and an active controller with a chef
    /// and a non-basket recipe gives true.
    /// </summary>
    public bool ShouldGotoChef()
    {
        RYChefAnimation chef = SharedInstance().mChefController.CURRENT_CHEF;
        RYRecipeAnimation rec = SharedInstance().mRecipeController.CURRENT_RECIPE;
        RYChefPlayerController controller = SharedInstance().mChefController;
        bool mBasketShouldGoToChef = (rec != null && rec.mRecipeType == Remy.RecipeType.eBasket) || (controller != null && !(controller.gameObject.activeSelf) ||
                                     (chef == null)) ? false : true;
        bool mRecipeShouldGoToChef = (chef != null) && (rec != null) && ((rec.mRecipeType != Remy.RecipeType.eBasket) && (controller != null) &&
                                    (controller.gameObject.activeSelf)) ? true : false;
        bool mCommonResult = mBasketShouldGoToChef && mRecipeShouldGoToChef;
        return mCommonResult;
    }

    /// <summary>
    /// Handler for the piece-fall event. It plays the drop animation on the current recipe after
    /// each chopped piece lands.
    /// </summary>
    void OnEachChoopedPieceFalllComplete()
    {
        mRecipeController.PlayDropAnimOnCurrentRecipe();
    }
    #endregion

    /// <summary>
    /// Maps a chef type to its booster sound effect. Some types share a clip, and several types, as
    /// well as any type not listed, play nothing.
    /// </summary>
    public void PlayBoosterSfx(Remy.ChefType cheftype)
    {
        switch (cheftype)
        {
            case ChefType.eAmy:
                {
                    RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_lady_baker_booster_01);
                }
                break;
            case ChefType.eBallet:
                {
                    RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_balletgirl_booster_01);
                }
                break;
            case ChefType.eBob:
                {
                    RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_bob_booster_01);
                }
                break;
            case ChefType.eCowBoy:
                {
                    RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_cowboy_booster_01);
                }
                break;
            case ChefType.eGrandMa:
                {
                    RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_grandma_booster_01);
                }
                break;
            case ChefType.eJake:
                {
                    RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_bartender_booster_01);
                }
                break;
            case ChefType.eKhufu:
                {
                    RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_khufu_booster_01);
                }
                break;
            case ChefType.eLeo:
                {
                    RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_leo_booster_01);
                }
                break;
            case ChefType.eLily:
                {
                    RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_lily_booster_01);
                }
                break;
            case ChefType.ePainter:
                {
                    RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_painter_booster_01);
                }
                break;
            case ChefType.ePirate:
                {
                    RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_pirate_booster_01);
                }
                break;
            case ChefType.ePops:
                {

                }
                break;
            case ChefType.eTapDancer:
                {
                    RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_pirate_booster_01);
                }
                break;
            case ChefType.eViking:
                {
                    RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_viking_booster_01);
                }
                break;
            case ChefType.eClown:
                {
                    RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_clown_booster_01);
                }
                break;
            case ChefType.eHula:
                {
                    RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_hula_booster_01);
                }
                break;
            case ChefType.eKung_fu_master:
                {
                    RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_kung_fu_master_booster_01);
                }
                break;
            case ChefType.eMagician:
                {
                    RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_magician_booster_01);
                }
                break;
            case ChefType.eMonk:
                {
                    RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_monk_booster_01);
                }
                break;
            case ChefType.eNinja:
                {
                    RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ninja_booster_01);
                }
                break;
            case ChefType.eRockstar:
                {
                    RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_rockstar_booster);
                }
                break;
            case ChefType.eSumowrestler:
                {
                    RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_sumowrestler_booster);
                }
                break;
            case ChefType.eFootballer:
                {
                }
                break;
            case ChefType.eThaikon:
                {
                }
                break;
            case ChefType.eZombie:
                {
                }
                break;
            case ChefType.eWitch:
                {
                    RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_witch_booster);
                }
                break;
            case ChefType.eElf:
                {
                }
                break;
        }
    }
    /// <summary>
    /// After a 0.4 second wait it sends an eAnimateUI command to the current UI. The command is
    /// sent only when that UI is the game scene, so if the player has moved to another screen the
    /// animation is dropped.
    /// </summary>
    public IEnumerator OnGridLoadAnimation()
    {
        // boosters moving
        yield return new WaitForSeconds(0.4f);

        // triggering event
        GameScreenUIRelatedData mData = new GameScreenUIRelatedData(GameScreenCommand.eAnimateUI, null);

        if (mData != null && RYUserInterfaceManager.SharedInstance().CURRENT_UI.UI_STATE == Remy.UserInterface.UserInterfaceStates.GameScene)
        {
            RYUserInterfaceManager.SharedInstance().CURRENT_UI.UpdateDetails(mData);
        }
    }
    /// <summary>
    /// Tears the level down in order. The scroll view is reset and moved back from any tutorial
    /// parent first, then the effect and environment state, the booster meters and the connection
    /// pool are cleared. The grid is reset before its objects are destroyed, and then the recipes
    /// go. Finally events are unsubscribed, the matched cell is cleared and unused assets are
    /// unloaded.
    /// </summary>
    public void ResetGameScene(bool fromReplay = false)
    {
        GAME_PLAY_SCREEN.m_scrollView.ResetScrollView();
        OnGamePlayExit();
        mLevelEndEffect.mBackGroundBg.gameObject.SetActive(false);
        if (mEnvtSystem != null)
        {
            mEnvtSystem.resetValue();
        }
        if (mChefController != null)
        {
            mChefController.DeleteAllBoosterMeter();
        }
        // Destroying the container also removes its 15 pooled children.
        // mPooledObjectsForConnection is set to null further down, so the list does not keep
        // references to destroyed objects.
        if (mConnectionObject != null)
        {
            Destroy(mConnectionObject.gameObject);
        }
        else
        {
        }
        // The grid is reset before the null check, so it runs even when no grid object is loaded.
        mGridManager.resetGrid();
        // Grid Removal
        if (mGridManager.m_currentGrid != null)
        {
            // Grid spines are cleared and the grid is nulled before its GameObjects are destroyed,
            // and the pieces pool is cleared before the grid objects go, so no pooled piece is
            // left pointing into destroyed objects.
            RYCellDisplayManager.SharedInstance().clearGridSpines();
            mGridManager.nullGrid();
            mGridManager.m_piecesMechanism.clearPool();
            Destroy(mGridManager.m_currentGrid);
            Destroy(mGridManager.m_currentGridParent);
            mGridBaseManager.clearCurrentBaseSetup();
            Destroy(mGridManager.m_currentGridBackground);
        }
        else
        {
        }



        // Recipe Removal
        if (mRecipeController != null)
        {
            // Recipes are reset before their controller object is destroyed, and the field is set
            // to null so later null checks see that no recipe controller exists.
            mRecipeController.ResetAllRecipes();
            Destroy(mRecipeController.gameObject);
            mRecipeController = null;
        }
        else
        {
        }
        mGridManager.m_currentGrid = null;
        mPooledObjectsForConnection = null;
        mGamePlayScreen.OnBackButtonClick();
        // Called directly because the component stays enabled after a reset, and the six event
        // handlers must not keep firing into a level that has been torn down.
        OnDisable();
        RYGamePlayer.SharedInstance().MATCHED_CELL = null;
        // For a replay the static reference is kept, so SharedInstance keeps returning this
        // instance without a tag lookup. Otherwise it is cleared, and the next call searches by
        // tag.
        if (!fromReplay)
        {
            mGlobalRef = null;
        }
       else
        {
        }
        if (RYUtilities.IsDeviceIPhoneX())
        {
            transform.localPosition = new Vector3(0, 0, 0);
        }
        // Runs last, after every Destroy above, so assets that only the destroyed grid, recipe and
        // connection objects used can be released.
        Resources.UnloadUnusedAssets();
    }

    #endregion

    #region Common Methods

    /// <summary>
    /// Each handler is removed before it is added so that calling StartGame again never attaches a
    /// handler twice. Removing a handler that was never attached has no effect.
    /// </summary>
    private void AssignEvents()
    {
        // assign checking event
        GameEventManager.Instance.EventRecipeHealthFilled -= checkForLevelFail;
        GameEventManager.Instance.EventRecipeHealthFilled += checkForLevelFail;
        GameEventManager.Instance.EventChopAnimationComplete -= OnChopComplete;
        GameEventManager.Instance.EventPieceFallCompleted -= OnEachChoopedPieceFalllComplete;
        GameEventManager.Instance.EventBackAnimationFinish -= EventBackAnimationFinish;
        GameEventManager.Instance.EventChopAnimationComplete += OnChopComplete;
        GameEventManager.Instance.EventPieceFallCompleted += OnEachChoopedPieceFalllComplete;
        GameEventManager.Instance.EventBackAnimationFinish += EventBackAnimationFinish;

    }

    /// <summary>
    /// Returns the hit point of the chef that handles this ingredient, or 50 when no chef is found.
    /// Zero and negative values become 10, and the result is rounded with Mathf.RoundToInt, which
    /// rounds halves to the even number. For example, 0 gives 10, -5 gives 10, 12.6 gives 13 and
    /// 12.5 gives 12.
    /// </summary>
    public int getIngredientBaseValue(Remy.IngredientsType type)
    {
        // get chef animation
        RYChefAnimation chef = null;
        chef = SharedInstance().mChefController.GetChefObjectFronIngredient(type);
        float mBaseValue = (chef != null) ? chef.CHEF_HIT_POINT : 50;
        mBaseValue = (mBaseValue == 0) ? 10 : mBaseValue;
        mBaseValue = mBaseValue > 0 ? mBaseValue : 10;
        return Mathf.RoundToInt(mBaseValue);

    }

    #endregion
}
