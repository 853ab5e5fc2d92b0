/*
 * Runs the first scene: clears stale local data on a build change, asks for privacy-policy
 * acceptance on first run, then starts ten asset-bundle loads, each of which sets its own
 * completion flag through a callback. LaunchGamePlayer sets up the loading screen and calls
 * CutSceneOrLoadGame, which either plays the intro cutscene or sets m_shouldLoadGame straight
 * away. Update waits until m_shouldLoadGame and every bundle flag are true, then loads the next
 * scene asynchronously and fills m_LoadingBlocks in step with its progress. Taps or the Escape key
 * can skip the cutscene, which sets m_shouldLoadGame through BobSpinCallback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ZaldaLia.ClanSystem;
using Spine.Unity;
using TMPro;
using UnityEngine;
using Remy;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RYFirstSceneManager : MonoBehaviour
{
    /// <summary>
    /// Progress indicators indexed directly by this class: 0 to 3 on the privacy path, 4 to 6 from
    /// the load-progress fill, and 0 to 9 in the pre-cutscene sequence, so the array needs at least
    /// ten entries.
    /// </summary>
    [SerializeField]
    private GameObject[] m_LoadingBlocks;
    [SerializeField]
    private Image mSplashScreen;
    [SerializeField]
    private TextMeshProUGUI m_LoadingText;
    [SerializeField]
    private TextMeshProUGUI m_tapToPlayText;
    [SerializeField]
    private RYBobCutSceneSpineAnimation m_BobCutScene;
    [SerializeField]
    private AudioSource m_BobCutSceneAudioSource;
    [SerializeField]
    private TextMeshProUGUI mCutSceneTextFx;
    [SerializeField]
    private Image ZaldaLiaBrandImage;
    [SerializeField]
    RectTransform m_bobCutScenePanel;
    [SerializeField]
    GameObject mSkipButtonTextObject;
    [SerializeField]
    GameObject mCutsceneTextObject;
    [SerializeField]
    GameObject mUtilityManager;
    [SerializeField]
    private Transform mPrivacyPolicy;
    [SerializeField]
    private Button mPrivacyPolicyConfirmBtn;

    /// <summary>
    /// Counts Update frames on which every load condition holds; the scene load starts when it
    /// reaches 1, which is the second such frame.
    /// </summary>
    int i = 0;
    /// <summary>
    /// Stays null until the scene load starts, so the progress fill in Update does nothing before
    /// then.
    /// </summary>
    private AsyncOperation async = null;

    List<string> loadTextStrings = new List<string>();

    /// <summary>
    /// Gates the scene load in Update; it is set directly when no cutscene plays, otherwise only
    /// when the cutscene ends or is skipped.
    /// </summary>
    bool m_shouldLoadGame = false;
    /// <summary>
    /// 0 before the first tap or Escape press, 1 after it; the next tap skips the cutscene.
    /// </summary>
    int m_tapCount = 0;
    public bool m_isSfxEnabled = true;

    /// <summary>
    /// One flag per bundle, each set from that bundle's load callback; Update waits for all ten.
    /// </summary>
    bool mJournalBundleDownloaded = false;
    bool mAchievementBundleDownload = false;
    bool mChefsAssetDownload = false;
    bool mChefsTextureDownload = false;
    bool mContextSpinesDownload = false;
    bool mAudioAssetDownload = false;
    bool mSpecialEventDownload = false;
    bool mHalloweenEventDownload = false;
    bool mPreviewAssetBundleDownload = false;
    bool mKitchensetprefabAssetBundleDownload = false;

    /// <summary>
    /// First loading block the progress fill lights: 0 by default, 4 after the privacy screen,
    /// because blocks 0 to 3 are already lit by then.
    /// </summary>
    int mStartIndex;
    bool forcePush = false;


    /// <summary>
    /// The version check runs before preferences are read from file, so data it deletes is not read
    /// first.
    /// </summary>
    void Start()
    {
        // These network and transition preference keys are cleared on every launch.
        PlayerPrefs.DeleteKey("ntwrk_status");
        PlayerPrefs.DeleteKey("inter_trn");
        PlayerPrefs.DeleteKey("indi_trn");
        ForcePerformActionForNewVersionUpdate();
        RYUtilities.SetUpPreferenceFromFile();
        RYUtilities.GetAndroidSDKLevel();
        PreLoadAssetsForCutScene();
        RYWebViewManager.SharedInstance();
        mPrivacyPolicyConfirmBtn.onClick.AddListener(OnTermsOfServiceAccepted);
        // With acceptance stored, loading begins at once; otherwise the privacy screen is shown
        // and loading waits for OnTermsOfServiceAccepted.
        if (PlayerPrefs.GetInt("gdpr_accepted",0) == 1)
        {
            StartCoroutine(LaunchGamePlayer());
        }
        else
        {
            // Blocks 0 and 1 are lit by EnableDummyLoading and 2 and 3 by
            // SimulateDummyProgressAfterPrivacy, so the progress fill starts after them.
            mStartIndex = 4;
            StartCoroutine(EnableDummyLoading());
        }
        // Sets forcePush after ten seconds, whichever branch ran.
        StartCoroutine(ForceLoad());
    }

    /// <summary>
    /// Clears the asset cache once per install, and deletes the recipe asset info and game settings
    /// files whenever the stored build number is missing or differs from the value this code
    /// writes.
    /// </summary>
    private void ForcePerformActionForNewVersionUpdate()
    {
        // The preference flag keeps the cache clear to the first launch that runs this code.
        if (PlayerPrefs.GetInt("has_cleared_cache_2017", 0) != 1)
        {
            Caching.ClearCache();
            PlayerPrefs.SetInt("has_cleared_cache_2017", 1);
        }
        // A missing build number takes the same path as a different one: both delete the two files
        // and store the current value, so the deletion happens only once per build change.
        string buildNumber = PlayerPrefs.GetString("build_number", string.Empty);
        if (!string.IsNullOrEmpty(buildNumber))
        {
            if (string.Equals(buildNumber, "211"))
            {

            }
            else
            { //Delete local Serialization File
                RYUtilities.Delete("recipe_asset_info");
                RYUtilities.Delete("game_settings");
                PlayerPrefs.SetString("build_number", "211");
            }
        }
        else
        {

            //Delete local Serialization File
            RYUtilities.Delete("recipe_asset_info");
            RYUtilities.Delete("game_settings");
            PlayerPrefs.SetString("build_number", "211");
        }
    }

    /// <summary>
    /// Flips forcePush after ten seconds of scene time.
    /// </summary>
    IEnumerator ForceLoad()
    {
         yield return new WaitForSeconds(10.0f);
         forcePush = true;
    }

    /// <summary>
    /// Loads the cutscene skeleton and audio from Resources and hands them to the cutscene
    /// component, only while the first-launch preference is still 0.
    /// </summary>
    private void PreLoadAssetsForCutScene()
    {
      int val =  PlayerPrefs.GetInt("Analytics_FirstLaunch");

      if(PlayerPrefs.GetInt("Analytics_FirstLaunch", 0) == 0)
      {
        SkeletonDataAsset skeletonData = Resources.Load("Initial_CutScene/bob_cut_scene_SkeletonData") as SkeletonDataAsset;
        AudioClip introAudio = Resources.Load("Initial_CutScene/IntroAudio") as AudioClip;
        m_BobCutSceneAudioSource.clip = introAudio;
        m_BobCutSceneAudioSource.volume = 1;
        m_BobCutScene.AssignSpine(skeletonData);
        m_BobCutScene.AssignSpineProperties();
      }
    }

    /// <summary>
    /// Starts every bundle load, adjusts the cutscene layout for certain screens, shows a rotating
    /// loading tip, then decides between cutscene and direct load.
    /// </summary>
    IEnumerator LaunchGamePlayer(bool shouldWait = false)
    {
        RYUtilities.SetGraphicSettings();
        // Only the post-privacy path passes true, adding a short pause after the accept animation.
        if (shouldWait)
        {
            yield return new WaitForSeconds(0.2f);
        }
        RYUtilityManagerController.GetController();
        LoadJournalAssetBundle();
        LoadAchievementsAssetBundle();
        LoadChefsAssetBundle();
        LoadChefsTextureBundle();
        LoadPreviewBoosterAssetBundle();
        LoadKitchenSetPrefabsAssetBundle();
        LoadAudioAssetBundle();
        LoadSpecialEventAssetBundle();
        LoadHalloweenEventAssetBundle();

        // Low-end devices never load the context spines bundle, so its flag is set here to keep
        // Update's check from waiting on it.
        if (!RYUtilities.IS_LOW_END)
        {
            LoadContextSpinesBundle();
        }
        else
        {
            mContextSpinesDownload = true;
        }

        ZaldaLiaBrandImage.gameObject.SetActive(false);

        // The panel's top offset and the skip and story text positions are moved on these devices
        // to fit the screen.
        if (RYUtilities.IsDeviceIPhoneX())
        {
            m_bobCutScenePanel.offsetMax = new Vector2(0, -350);

            Vector3 skipText = mSkipButtonTextObject.transform.localPosition;

            Vector3 storyText = mCutsceneTextObject.transform.localPosition;

            mSkipButtonTextObject.transform.localPosition = new Vector3(skipText.x, -750, skipText.z);

            mCutsceneTextObject.transform.localPosition = new Vector3(storyText.x, -470, storyText.z);
        }

        if (RYUtilities.IsHighDisplayAndroidDevice())
        {
            m_bobCutScenePanel.offsetMax = new Vector2(0, -250);
        }

        PlayerPrefs.SetInt("SetValue", 0);
        // Load tips come from config and rotate across launches, using the index stored under
        // "LoadFirst".
        loadTextStrings = RYConfigManager.SharedInstance().GetLoadTexts();
        int stringListCount = loadTextStrings.Count;
        // Index of the next tip to show; 0 on a first launch.
        int count = PlayerPrefs.GetInt("LoadFirst");

        if (loadTextStrings != null && loadTextStrings.Count > 0)
        {
            // Shows the tip at the stored index, stores index plus one, and wraps to 0 once the
            // index reaches the list length; with three tips the stored value goes 1, 2, 3, then
            // back to 1, showing tips 0, 1, 2, 0.
            if (count == 0)
            {

                m_LoadingText.text = RYLocalizationManager.SharedInstance().getLocalizedString(loadTextStrings[count]);
                count++;
                PlayerPrefs.SetInt("LoadFirst", count);

            }
            else if (count < loadTextStrings.Count)
            {

                for (int i = 0; i < loadTextStrings.Count; i++)
                {
                    if (i == count)
                    {
                        m_LoadingText.text = RYLocalizationManager.SharedInstance().getLocalizedString(loadTextStrings[i]);
                        count++;
                        PlayerPrefs.SetInt("LoadFirst", count);
                        break;
                    }
                }
            }
            else
            {
                // The stored index has run past the list, so the rotation starts again at the
                // first tip.
                count = 0;
                m_LoadingText.text = RYLocalizationManager.SharedInstance().getLocalizedString(loadTextStrings[count]);
                count++;
                PlayerPrefs.SetInt("LoadFirst", count);
            }

        }
        else
        {
            m_LoadingText.text = "";
        }

        RYAnalyticsEventManager.SharedInstance().SplashLoadingOnce(false);

        m_tapToPlayText.text = "";
        // Sound defaults to enabled when the preference is absent; only a stored 0 turns it off.
        m_isSfxEnabled = PlayerPrefs.GetInt("sound_enabled", 1) == 0 ? false : true;

        // Runs while the bundle loads are still in flight; Update will not load the scene until
        // they all finish.
        CutSceneOrLoadGame();
       
    }


    #region Downloading Assets Before CutScene
    /// <summary>
    /// Each bundle loader follows this pattern: if the bundle file is not available it downloads it
    /// with a completion callback, otherwise it calls the same callback with true.
    /// </summary>
    private void LoadJournalAssetBundle()
    {
        string filePath = RYAssetBundleManager.SharedInstance().GetPathForAssetBundle(RemyAssetBundleType.eJournalAssetBundle);
        if (!RYAssetBundleManager.SharedInstance().checkIfAssetAvailable(filePath, (int)RY_SERVER_API.API_GET_ASSET_BUNDLE))
        {
            RYAssetBundleManager.SharedInstance().downloadAssetBundles(RemyAssetBundleType.eJournalAssetBundle, (int)RY_SERVER_API.API_GET_ASSET_BUNDLE, filePath, null, CompletionHandler);
        }
        else
        {
            CompletionHandler(true);
        }
    }

    /// <summary>
    /// Loads the journal bundle from its cached file and sets the flag to the download result only
    /// inside the load callback, so the flag stays false until the load reports back.
    /// </summary>
    private void CompletionHandler(bool val)
    {
        string path = RYAssetBundleManager.SharedInstance().GetPathForAssetBundle(RemyAssetBundleType.eJournalAssetBundle);
        // A false result from the download still triggers the cached load, but the flag is then
        // set to false and Update never proceeds.
        RYAssetBundleManager.SharedInstance().loadCachedAssetBundleFromStream(path, RemyAssetBundleType.eJournalAssetBundle, obj =>
        {
            mJournalBundleDownloaded = val;
        });
    }

    private void LoadAchievementsAssetBundle()
    {
        string filePath = RYAssetBundleManager.SharedInstance().GetPathForAssetBundle(RemyAssetBundleType.eAchievementsAssetBundle);
        if (!RYAssetBundleManager.SharedInstance().checkIfAssetAvailable(filePath, (int)RY_SERVER_API.API_GET_ASSET_BUNDLE))
        {
            RYAssetBundleManager.SharedInstance().downloadAssetBundles(RemyAssetBundleType.eAchievementsAssetBundle, (int)RY_SERVER_API.API_GET_ASSET_BUNDLE, filePath, null, AchievementLoadSuccess);
        }
        else
        {
            AchievementLoadSuccess(true);
        }
    }

    private void AchievementLoadSuccess(bool val)
    {
        string path = RYAssetBundleManager.SharedInstance().GetPathForAssetBundle(RemyAssetBundleType.eAchievementsAssetBundle);
        RYAssetBundleManager.SharedInstance().loadCachedAssetBundleFromStream(path, RemyAssetBundleType.eAchievementsAssetBundle, obj =>
        {
            mAchievementBundleDownload = val;
        });
    }

    private void LoadChefsAssetBundle()
    {
        string filePath = RYAssetBundleManager.SharedInstance().GetPathForAssetBundle(RemyAssetBundleType.eChefSkeletonDataAssetBundle);
        if (!RYAssetBundleManager.SharedInstance().checkIfAssetAvailable(filePath, (int)RY_SERVER_API.API_GET_ASSET_BUNDLE))
        {
            RYAssetBundleManager.SharedInstance().downloadAssetBundles(RemyAssetBundleType.eChefSkeletonDataAssetBundle, (int)RY_SERVER_API.API_GET_ASSET_BUNDLE, filePath, null, ChefsLoadSuccess);
        }
        else
        {
            ChefsLoadSuccess(true);
        }
    }

    private void ChefsLoadSuccess(bool val)
    {
        string path = RYAssetBundleManager.SharedInstance().GetPathForAssetBundle(RemyAssetBundleType.eChefSkeletonDataAssetBundle);
        RYAssetBundleManager.SharedInstance().loadCachedAssetBundleFromStream(path, RemyAssetBundleType.eChefSkeletonDataAssetBundle, obj =>
        {
            mChefsAssetDownload = val;
        });
    }

    private void LoadChefsTextureBundle()
    {
        string filePath = RYAssetBundleManager.SharedInstance().GetPathForAssetBundle(RemyAssetBundleType.eChefTextureAssetBundle);
        if (!RYAssetBundleManager.SharedInstance().checkIfAssetAvailable(filePath, (int)RY_SERVER_API.API_GET_ASSET_BUNDLE))
        {
            RYAssetBundleManager.SharedInstance().downloadAssetBundles(RemyAssetBundleType.eChefTextureAssetBundle, (int)RY_SERVER_API.API_GET_ASSET_BUNDLE, filePath, null, ChefTextureLoadSuccess);
        }
        else
        {
            ChefTextureLoadSuccess(true);
        }
    }

    private void ChefTextureLoadSuccess(bool val)
    {
        string path = RYAssetBundleManager.SharedInstance().GetPathForAssetBundle(RemyAssetBundleType.eChefTextureAssetBundle);
        RYAssetBundleManager.SharedInstance().loadCachedAssetBundleFromStream(path, RemyAssetBundleType.eChefTextureAssetBundle, obj =>
        {
            mChefsTextureDownload = val;
        });
    }


    private void LoadPreviewBoosterAssetBundle()
    {
        string filePath = RYAssetBundleManager.SharedInstance().GetPathForAssetBundle(RemyAssetBundleType.epreviewbooster);
        if (!RYAssetBundleManager.SharedInstance().checkIfAssetAvailable(filePath, (int)RY_SERVER_API.API_GET_ASSET_BUNDLE))
        {
            RYAssetBundleManager.SharedInstance().downloadAssetBundles(RemyAssetBundleType.epreviewbooster, (int)RY_SERVER_API.API_GET_ASSET_BUNDLE, filePath, null, previewBoosterAssetBundleLoaded);
        }
        else
        {
            previewBoosterAssetBundleLoaded(true);
        }
    }

    private void LoadKitchenSetPrefabsAssetBundle()
    {
        string filePath = RYAssetBundleManager.SharedInstance().GetPathForAssetBundle(RemyAssetBundleType.ekitchensetprefabs);
        if (!RYAssetBundleManager.SharedInstance().checkIfAssetAvailable(filePath, (int)RY_SERVER_API.API_GET_ASSET_BUNDLE))
        {
            RYAssetBundleManager.SharedInstance().downloadAssetBundles(RemyAssetBundleType.ekitchensetprefabs, (int)RY_SERVER_API.API_GET_ASSET_BUNDLE, filePath, null, kitchensetPrefabsBundleLoaded);
        }
        else
        {
            kitchensetPrefabsBundleLoaded(true);
        }
    }

	
	private void LoadSpecialEventAssetBundle()
    {
        string filePath = RYAssetBundleManager.SharedInstance().GetPathForAssetBundle(RemyAssetBundleType.eSpecialEventAssetBundle);
        if (!RYAssetBundleManager.SharedInstance().checkIfAssetAvailable(filePath, (int)RY_SERVER_API.API_GET_ASSET_BUNDLE))
        {
            RYAssetBundleManager.SharedInstance().downloadAssetBundles(RemyAssetBundleType.eSpecialEventAssetBundle, (int)RY_SERVER_API.API_GET_ASSET_BUNDLE, filePath, null, SpecialEventLoadSuccess);
        }
        else
        {
            SpecialEventLoadSuccess(true);
        }
		
    }

    private void LoadHalloweenEventAssetBundle()
    {

        string filePath = RYAssetBundleManager.SharedInstance().GetPathForAssetBundle(RemyAssetBundleType.eHalloweenEventAssetBundle);
        if (!RYAssetBundleManager.SharedInstance().checkIfAssetAvailable(filePath, (int)RY_SERVER_API.API_GET_ASSET_BUNDLE))
        {
            RYAssetBundleManager.SharedInstance().downloadAssetBundles(RemyAssetBundleType.eHalloweenEventAssetBundle, (int)RY_SERVER_API.API_GET_ASSET_BUNDLE, filePath, null, HalloweenEventLoadSuccess);
        }
        else
        {
            HalloweenEventLoadSuccess(true);
        }

    }

    private void previewBoosterAssetBundleLoaded(bool val)
    {
        string path = RYAssetBundleManager.SharedInstance().GetPathForAssetBundle(RemyAssetBundleType.epreviewbooster);
        RYAssetBundleManager.SharedInstance().loadCachedAssetBundleFromStream(path, RemyAssetBundleType.epreviewbooster, obj =>
        {
            mPreviewAssetBundleDownload = val;
        });
    }

    private void kitchensetPrefabsBundleLoaded(bool val)
    {
        string path = RYAssetBundleManager.SharedInstance().GetPathForAssetBundle(RemyAssetBundleType.ekitchensetprefabs);
        RYAssetBundleManager.SharedInstance().loadCachedAssetBundleFromStream(path, RemyAssetBundleType.ekitchensetprefabs, obj =>
        {
            mKitchensetprefabAssetBundleDownload = val;
        });
    }
    private void LoadAudioAssetBundle()
    {
        string filePath = RYAssetBundleManager.SharedInstance().GetPathForAssetBundle(RemyAssetBundleType.eAudioAssetBundle);
        if (!RYAssetBundleManager.SharedInstance().checkIfAssetAvailable(filePath, (int)RY_SERVER_API.API_GET_ASSET_BUNDLE))
        {
            RYAssetBundleManager.SharedInstance().downloadAssetBundles(RemyAssetBundleType.eAudioAssetBundle, (int)RY_SERVER_API.API_GET_ASSET_BUNDLE, filePath, null, AudioLoadSuccess);
        }
        else
        {
            AudioLoadSuccess(true);
        }
    }

    private void AudioLoadSuccess(bool val)
    {
        string path = RYAssetBundleManager.SharedInstance().GetPathForAssetBundle(RemyAssetBundleType.eAudioAssetBundle);
        RYAssetBundleManager.SharedInstance().loadCachedAssetBundleFromStream(path, RemyAssetBundleType.eAudioAssetBundle, obj =>
        {
            mAudioAssetDownload = val;
        });
    }

    private void SpecialEventLoadSuccess(bool val)
    {
        string path = RYAssetBundleManager.SharedInstance().GetPathForAssetBundle(RemyAssetBundleType.eSpecialEventAssetBundle);
        RYAssetBundleManager.SharedInstance().loadCachedAssetBundleFromStream(path, RemyAssetBundleType.eSpecialEventAssetBundle, obj =>
        {
            mSpecialEventDownload = val;
        });
    }

    private void HalloweenEventLoadSuccess(bool val)
    {
        string path = RYAssetBundleManager.SharedInstance().GetPathForAssetBundle(RemyAssetBundleType.eHalloweenEventAssetBundle);
        RYAssetBundleManager.SharedInstance().loadCachedAssetBundleFromStream(path, RemyAssetBundleType.eHalloweenEventAssetBundle, obj =>
        {
            mHalloweenEventDownload = val;
        });
    }

    /// <summary>
    /// Called only on devices that are not low-end; see LaunchGamePlayer.
    /// </summary>
    private void LoadContextSpinesBundle()
    {
        string filePath = RYAssetBundleManager.SharedInstance().GetPathForAssetBundle(RemyAssetBundleType.eContextSpinesAssetBundle);
        if (!RYAssetBundleManager.SharedInstance().checkIfAssetAvailable(filePath, (int)RY_SERVER_API.API_GET_ASSET_BUNDLE))
        {
            RYAssetBundleManager.SharedInstance().downloadAssetBundles(RemyAssetBundleType.eContextSpinesAssetBundle, (int)RY_SERVER_API.API_GET_ASSET_BUNDLE, filePath, null, ContextSpinesLoadSuccess);
        }
        else
        {
            ContextSpinesLoadSuccess(true);
        }
    }

    private void ContextSpinesLoadSuccess(bool val)
    {
        string path = RYAssetBundleManager.SharedInstance().GetPathForAssetBundle(RemyAssetBundleType.eContextSpinesAssetBundle);
        RYAssetBundleManager.SharedInstance().loadCachedAssetBundleFromStream(path, RemyAssetBundleType.eContextSpinesAssetBundle, obj =>
        {
            mContextSpinesDownload = val;
        });
    }
    #endregion

    #region PLAY BRANDING AND CUTSCENE ORLOAD THE GAME

    /// <summary>
    /// Shows the brand image for three seconds, with sound when enabled, then hides it and moves on
    /// to the cutscene-or-load decision.
    /// </summary>
    private IEnumerator PlayBrandSound()
    {
        ZaldaLiaBrandImage.gameObject.SetActive(true);
        if (m_isSfxEnabled)
            RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_nn_brandSound);
        yield return new WaitForSeconds(3);
        ZaldaLiaBrandImage.gameObject.SetActive(false);
        CutSceneOrLoadGame();
    }

    /// <summary>
    /// Cut scene or load game.
    /// Play WHen tutorial not played Else load the Game Directly.
    /// </summary>
    private void CutSceneOrLoadGame()
    {
        
        // The cutscene plays only when the first-launch preference equals the skipped status
        // value; any other value updates config if needed and lets Update load the scene.
        if (PlayerPrefs.GetInt("Analytics_FirstLaunch", 0) == (int)CutSceneStatus.Status.eSkipped)
        {
            m_shouldLoadGame = false;
            StartCoroutine(ShowBobInitialAnimation());
        }
        else
        {
            RYConfigUpdateManager.SharedInstance().UpdateGameConfigIfRequired();
            m_shouldLoadGame = true;
        }
    }
    #endregion
    #region Mandatory Privacy Policy Screen
    /// <summary>
    /// Lights the first two loading blocks half a second apart, then scales the privacy panel in
    /// from zero.
    /// </summary>
    IEnumerator EnableDummyLoading()
    {
        m_LoadingBlocks[0].SetActive(true);
        yield return new WaitForSeconds(0.5f);
        m_LoadingBlocks[1].SetActive(true);
        mPrivacyPolicy.gameObject.SetActive(true);
        // Stops any running tween first so it cannot fight the new scale animation.
        mPrivacyPolicy.DOKill();
        mPrivacyPolicy.localScale = Vector3.zero;
        mPrivacyPolicy.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// Stores acceptance so later launches skip the screen, initialises the utility manager, then
    /// scales the panel out before loading begins.
    /// </summary>
    private void OnTermsOfServiceAccepted()
    {
        PlayerPrefs.SetInt("gdpr_accepted", 1);
        mPrivacyPolicy.DOKill();
        // Resets the scale so the 0.2-second shrink always starts from full size, even if the
        // intro tween was still running.
        mPrivacyPolicy.localScale = Vector3.one;        
        RYUtilityManagerController.GetController().GetComponent<RYUtilityManagerController>().Initialise();
		
        // Loading starts only after the shrink completes, so the panel is hidden before the
        // loading blocks and LaunchGamePlayer run.
        mPrivacyPolicy.DOScale(Vector3.zero, 0.2f).OnComplete(() =>
        {
            StartCoroutine(SimulateDummyProgressAfterPrivacy());
            mPrivacyPolicy.gameObject.SetActive(false);
            StartCoroutine(LaunchGamePlayer(true));
        });
    }

    /// <summary>
    /// Lights blocks 2 and 3, so together with EnableDummyLoading blocks 0 to 3 are lit before the
    /// real progress fill, which starts at mStartIndex 4.
    /// </summary>
    IEnumerator SimulateDummyProgressAfterPrivacy()
    {       
        m_LoadingBlocks[2].SetActive(true);
        yield return new WaitForSeconds(0.4f);
        m_LoadingBlocks[3].SetActive(true);
    }
    #endregion

    /// <summary>
    /// Each frame, checks the load gate and drives the loading bar, and handles Escape as quit on
    /// the privacy screen or as a tap otherwise.
    /// </summary>
    void Update()
    {
        if (m_shouldLoadGame && mJournalBundleDownloaded && mAchievementBundleDownload && mChefsAssetDownload && mChefsTextureDownload &&
            mContextSpinesDownload && mAudioAssetDownload && mSpecialEventDownload && mHalloweenEventDownload && mPreviewAssetBundleDownload && mKitchensetprefabAssetBundleDownload)
        {     
            if (i == 1)
            {
                async = SceneManager.LoadSceneAsync("SelreBexcene1", LoadSceneMode.Single);

                // Initialising Clan Manager
                ClanManager.Instance.Initialize(new RYChefCrewDataHandler(), RYServerInterface.SharedInstance().GetCommonData(), "https://game-server.example/clans/api/common.php");
            }

            // After the load starts, this keeps counting, so the load is started only once.
            i++;
            if (async != null)
            {
                // Scene loading progress stops at 0.9 until activation, so dividing by 0.9 maps it
                // to 0 to 100; for example 0.45 gives 50 and 0.9 gives 100.
                float progress = async.progress * 100;
                progress /= 0.9f;

                // Maps 0 to 100 onto 0 to 6 blocks; progress 50 gives (int)3, so blocks
                // mStartIndex to 3 are lit, and full progress reaches block 6.
                int blockCount = (int)(6 * progress / 100);

                // This loop variable hides the field i, so the frame counter is not changed here.
                for (int i = mStartIndex; i < blockCount + 1; i++)
                {
                    m_LoadingBlocks[i].SetActive(true);
                }
            }
        }

        // Escape on the privacy screen quits the app unless a web view is showing; anywhere else
        // it acts like a screen tap.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (mPrivacyPolicy.gameObject.activeInHierarchy)
            {
                if (RYWebViewManager.SharedInstance().IS_WEBVIEW_IN_VIEW)
                {
                }
                else
                {

                    Application.Quit();
                }
            }
            else
            {
                // A first press shows the skip prompt; a second press skips the cutscene.
                OnClickFirstTapOnScreen();
            }
        }
    }

    /// <summary>
    /// Shows six localized captions, each fading in from zero alpha to the text's original color
    /// over two seconds: at about 1, 4.5 and 7.5 seconds, hidden at 12.5, then at 16.5, 19.5 and
    /// 22.5 seconds.
    /// </summary>
    IEnumerator CutSceneTextDisplay()
    {


        int fillDuration = 2;
        // The text's starting color is the fade target, and the same color with alpha 0 is the
        // hidden state.
        Color finalColor = mCutSceneTextFx.color;
        Color initialColor = finalColor;
        initialColor.a = 0;

        mCutSceneTextFx.text = "";
        mCutSceneTextFx.color = initialColor;
        mCutSceneTextFx.text = RYLocalizationManager.SharedInstance().getLocalizedString("intro_cutscene1");
        // Each wait is at least three seconds, longer than the two-second fade, so every fade ends
        // before the color is reset.
        yield return new WaitForSeconds(1.0f);
        mCutSceneTextFx.DOColor(finalColor, fillDuration);
        yield return new WaitForSeconds(3.5f);
        mCutSceneTextFx.color = initialColor;
        mCutSceneTextFx.text = RYLocalizationManager.SharedInstance().getLocalizedString("intro_cutscene2");
        mCutSceneTextFx.DOColor(finalColor, fillDuration);
        yield return new WaitForSeconds(3.0f);
        mCutSceneTextFx.color = initialColor;
        mCutSceneTextFx.text = RYLocalizationManager.SharedInstance().getLocalizedString("intro_cutscene3");
        mCutSceneTextFx.DOColor(finalColor, fillDuration);
        yield return new WaitForSeconds(5.0f);
        mCutSceneTextFx.color = initialColor;
        yield return new WaitForSeconds(4.0f);
        mCutSceneTextFx.text = RYLocalizationManager.SharedInstance().getLocalizedString("intro_cutscene4");
        mCutSceneTextFx.DOColor(finalColor, fillDuration);
        yield return new WaitForSeconds(3.0f);
        mCutSceneTextFx.color = initialColor;
        mCutSceneTextFx.text = RYLocalizationManager.SharedInstance().getLocalizedString("intro_cutscene5");
        mCutSceneTextFx.DOColor(finalColor, fillDuration);
        yield return new WaitForSeconds(3.0f);
        mCutSceneTextFx.color = initialColor;
        mCutSceneTextFx.text = RYLocalizationManager.SharedInstance().getLocalizedString("intro_cutscene6");
        mCutSceneTextFx.DOColor(finalColor, fillDuration);

    }

    /// <summary>
    /// Hides the cutscene, lights blocks 0 to 9 one at a time with random 0.2 to 0.5 second gaps,
    /// then starts the cutscene.
    /// </summary>
    IEnumerator ShowBobInitialAnimation()
    {
        m_BobCutScene.gameObject.SetActive(false);
        for (int i = 0; i < 10; i++)
        {
            m_LoadingBlocks[i].SetActive(true);
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 0.5f));
        }

        // Starts only after all ten blocks are lit, roughly two to five seconds.
        PlayCutSceneFromResource();

    }

    private void PlayCutSceneFromResource()
    {
        m_BobCutScene.gameObject.SetActive(true);
        m_BobCutScene.gameObject.SetActive(false);
        m_BobCutScene.gameObject.SetActive(true);
        m_BobCutSceneAudioSource.Play();
        StartCoroutine(CutSceneTextDisplay());
        // A true callback value records the skipped status and finishes the cutscene the same way
        // a second tap does.
        m_BobCutScene.PlayBobCutSceneAnimation((val) =>
        {
            if (val)
            {
                RYAnalyticsEventManager.SharedInstance().InitialCutSceneVideoStatus((int)CutSceneStatus.Status.eSkipped);
                BobSpinCallback();
            }
        });

    }

    /// <summary>
    /// Ends the cutscene: shows the splash screen, lets Update load the scene, marks the story as
    /// seen, and updates config if needed.
    /// </summary>
    void BobSpinCallback()
    {
        m_BobCutScene.gameObject.SetActive(false);
        mSplashScreen.gameObject.SetActive(true);

        // Blocks 7 to 9 were lit only by the pre-cutscene sequence; the progress fill reaches at
        // most block 6, so these are turned off.
        m_LoadingBlocks[7].SetActive(false);
        m_LoadingBlocks[8].SetActive(false);
        m_LoadingBlocks[9].SetActive(false);

        m_shouldLoadGame = true;
        PlayerPrefs.SetInt("launch_story_seen", 1);
        RYConfigUpdateManager.SharedInstance().UpdateGameConfigIfRequired();
    }

    /// <summary>
    /// The first call only shows the localized skip prompt; any later call records the seen status
    /// and ends the cutscene through BobSpinCallback.
    /// </summary>
    public void OnClickFirstTapOnScreen()
    {
        if (m_tapCount == 0)
        {
            m_tapCount = 1;
            m_tapToPlayText.text = RYLocalizationManager.SharedInstance().getLocalizedString("tap_to_skip");
        }
        else
        {
            RYAnalyticsEventManager.SharedInstance().InitialCutSceneVideoStatus((int)CutSceneStatus.Status.eSeen);
            BobSpinCallback();
        }
    }
}
