/*
 * Runs the in-level HUD: the booster tray scroll view, the moves counter, three goal slots, the
 * pause menu, the hint splash and the pre-level cutscene with its optional TV frame. UpdateDetails
 * picks a hint. OnDialogueEntryAnimationStarted builds the boosters and pause elements.
 * OnDialogueEntryAnimationCompleted resets the goals, reads the cutscene type and starts bundle
 * loading. Loaded bundles lead either into the cutscene chain, which ends in
 * LoadGameAfterCutScene, or into the LoadGame coroutine; both end with DisplayGoalPanel and
 * StartPlay. While enabled, it listens to GameEventManager for moves and objective changes. All
 * goal updaters share prevCountValue and a slot index that skips slot 0 when a recipe goal exists.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Remy;
using Remy.UserInterface;
using FancyScrollView;
using UnityEngine.Playables;
using Remy.SpineController;
using TextFx;

/// <summary>
/// Screen subclass of RYUserInterface; the entry, exit, popup-closed and UpdateDetails overrides
/// below do their own work and then forward to the base.
/// </summary>
public class RYGamePlayScreen : RYUserInterface
{
	#region Public Instances

	public GameObject myPanel;

	#endregion

	#region Serialized Private Instances
	[SerializeField]
	Material m_grayScaleMat;

	#region Panels
	[SerializeField]
	CanvasGroup mHintPanel;
	[SerializeField]
	CanvasGroup mLeftPanel;
	[SerializeField]
	CanvasGroup mCenterPanel;
	[SerializeField]
	CanvasGroup mRightPanel;
	#endregion
	#region InGameBoosterPosition
	[SerializeField]
	Transform[] m_inGameBoostersPositions;
	#endregion
	
	[SerializeField]
	private GameObject mMovesPanel = null;

	[SerializeField]
	GameObject m_leftPanel = null;

	/// <summary>
	/// Booster cell views taken from the scroll view in InitializeBoosters; the per-frame Update
	/// and most booster methods here iterate this list.
	/// </summary>
	List<RYInGameUI> currentInGameBoosterUI;

	#region Hint UI
	[SerializeField]
	RYHintUITemplate mHintTemplate;
	#endregion

	[SerializeField]
	RYLoadingDotAnimation[] mLoadindTextAnimation;

	[SerializeField]
	GameObject m_centeredPanel;

	[SerializeField]
	RYGoalsPanelScreen m_goalScreen;

	[SerializeField]
	RYLevelCompleteAlertScreen m_lvlCmpltAlertScreen;

	[SerializeField]
	private GameObject m_wrapZone;

	[SerializeField]
	private GameObject m_chefUpgradeButton;
	[SerializeField]
	private TextMeshProUGUI m_chefUpgradeButtonText;
	[SerializeField]
	private Image m_scrollPanelImage;
	[SerializeField]
	private RectTransform m_gamePlayPanel;
	[SerializeField]
	private Image m_topOverlayPanel;
	[SerializeField]
	private GameObject m_topOverlayPanelObject;

	[SerializeField]
	private GameObject mBoosterTrayImage;
	[SerializeField]
	private Sprite iPhoneXtraySprite;
	#endregion

	#region Public Instances

	public RYBoosterMeter mProgressBarCollections;
	public Image[] CompleateImg;
	public TextMeshProUGUI[] textObjective_Count = new TextMeshProUGUI[3];
	public TextMeshProUGUI textMoveCount;
	public Image[] objGoals;
	public Image[] objGoalsBorder;
	public Image[] objGoalsBase;
	public GameObject[] BaseGoals;


	#endregion

	#region Private Instances

	[SerializeField]
	private TextMeshProUGUI m_movesText;
	[SerializeField]
	private RectTransform m_pauseBg;
	[SerializeField]
	private Button m_pauseBtnMusic;
	[SerializeField]
	private Button m_pauseBtnSound;
	[SerializeField]
	private RectTransform m_pauseBtnEndGame;
	[SerializeField]
	private RectTransform m_pauseBtnImage;
	[SerializeField]
	private Animator m_movePanelAnimator;
	[SerializeField]
	private Image m_moveCountBG;
	[SerializeField]
	private GameObject m_moveTextObj;
	[SerializeField]
	private Image m_parentPanelImage;
	[SerializeField]
	private TextMeshProUGUI m_CutSceneTextFx;
	[SerializeField]
	private TextMeshProUGUI m_SkipText;
	[SerializeField]
	private GameObject mSplashScreen;
	[SerializeField]
	private RYBoosterRadialEffect m_boosterGlowParticle;

	[SerializeField]
	private Sprite[] m_TvOnOffSprites;
	[SerializeField]
	private Image m_TvOnOffImage;
	[SerializeField]
	private TVBorderData[] m_TvBorders;
	[SerializeField]
	private Image[] m_MaskGridImg;
	[SerializeField]
	private GameObject m_TvImage;
	[SerializeField]
	private Image m_TvImageLeft;
	[SerializeField]
	private Image m_TvImageRight;
	[SerializeField]
	private Image m_TVImageShine;
	[SerializeField]
	private Image m_TvBorderGradient;
	[SerializeField]
	private GameObject m_TvMaskParent;
	[SerializeField]
	private Image m_TvBorderExtraLeft;
	[SerializeField]
	private Image m_TvBorderExtraRight;
	[SerializeField]
	private GameObject m_FullSkipButtonObj;
	[SerializeField]
	private TextMeshProUGUI m_TapToSkipText;
	[SerializeField]
	private GameObject m_TapToSkipTextParent;
	[SerializeField]
	private TextFxTextMeshProUGUI m_NewDishCookedText;
	[SerializeField]
	private TextFxTextMeshProUGUI m_ShuffleTextEffect;

	[SerializeField]
	public ScrollView m_scrollView;
	[SerializeField]
	public ScrollPositionController m_scrollController;

	List<CellData> m_boosterCellData;
	ScrollViewContext context;

	[SerializeField]
	private RectTransform m_boosterPanelHighlight;

	/// <summary>
	/// Master list of in-game boosters in tray order. InitializeBoosters filters it by unlock
	/// state, so this order decides the cell order and the order of UnlockedBoosters.
	/// </summary>
	private List<VirtualPurchaseItems> m_totalInGameBoosters = new List<VirtualPurchaseItems>(){VirtualPurchaseItems.eSmasher, VirtualPurchaseItems.eColorBomb, VirtualPurchaseItems.eSwapper, VirtualPurchaseItems.eMagicWand};
	bool m_outOfMovesShown = false;
	bool m_isPaused = false;
	bool m_isPauseBtnAnimating = false;
	bool m_isSoundOn = false;
	bool m_isMusicOn = false;
	bool m_isAnimatingMovePanel = false;
	bool isInitialWaiting = false;
	/// <summary>
	/// Moves threshold at or below which UpdateRemainingMoves starts the low-moves animation; with
	/// 5, the panel starts animating when 5 moves remain.
	/// </summary>
	int m_animateFromMoveCount = 5;
	bool m_shouldShowTV = false;
	int lastMoveCount;

	/// <summary>
	/// Last displayed count for each of the three goal slots. Updaters compare against it to decide
	/// whether a slot changed, and setDefaultGoalsImg zeroes it before objectives are initialised.
	/// </summary>
	int[] prevCountValue = new int[3];

	/// <summary>
	/// Moves background colour at rest; InitializePauseElements replaces it with the colour for the
	/// level's grid.
	/// </summary>
	Color m_startColor = new Color(0.341f, 0.353f, 0.553f, 1f);
	/// <summary>
	/// Middle and final colours of the two-step low-moves tween that UpdateRemainingMoves starts
	/// and TransitionColorComplete continues.
	/// </summary>
	Color m_transitionColor = new Color(0.084f, 0.066f, 0.309f, 1f);
	Color m_endColor = new Color(1f, 0f, 0.431f, 1f);

	bool isCutSceneBeforePlay = false;
	string[] totalCutsceneLines;
	CutSceneType cutSceneType;
	bool isFromTryAgain = false;
	Vector3 cutSceneTextPrevPos;
	/// <summary>
	/// Hint ID chosen by CheckForHints, or -1 when no hint should show; DisplayHintDetails reads it
	/// later in the entry sequence.
	/// </summary>
	int mHintSelectedForDisplay = -1;
	/// <summary>
	/// When false, EnableUpgradeChefButton keeps the chef upgrade button hidden; set through
	/// PauseResumTutorialUpgradeChefButton and reset to true in UpdateDetails.
	/// </summary>
	bool m_chefEvlBtnFromPauseToResume = true;
	bool m_isEnabledByForce = false;

    Hashtable tweenEffect = null;

    List<GameObject> uiRefForAnim;

	/// <summary>
	/// Cached yield instruction shared by every goal punch animation; created in
	/// OnDialogueEntryAnimationStarted before any goal update can start one.
	/// </summary>
	WaitForSeconds delayTimeForGoal;

	public Text TESTTEXT;

	Color m_bgColor;

	[SerializeField]
	private GameObject pBoosterUsageWhitePanel;
	private GameObject mBoosterUsageWhitePanel;

	/// <summary>
	/// Blocker goal subtypes whose slot UpdateObjectives leaves alone (checked through
	/// DoesntRequireImmediateUpdateInGoalUI); their slots change through the other updaters in this
	/// class, such as UpdateBlockerObjectives, which step the shown count down one at a time.
	/// </summary>
	IngredientBlockers[] mBlockerDoesntRequireImmediateGoalUpdate = { IngredientBlockers.eWobblyJelly, IngredientBlockers.eRainbowCake,IngredientBlockers.eGroceryBag,
	IngredientBlockers.ePizza, IngredientBlockers.eCrabCrate, IngredientBlockers.eMovingCounterBlocker, IngredientBlockers.eStagnantCounterBlocker, IngredientBlockers.eNormalCounterBlocker, IngredientBlockers.eColorMovingCounterBlocker, IngredientBlockers.eColorStagnantCounterBlocker, IngredientBlockers.eColorNormalCounterBlocker,
	IngredientBlockers.eStationaryChickenEgg, IngredientBlockers.ePumpkin, IngredientBlockers.eBread, IngredientBlockers.eEssenceBottle, IngredientBlockers.eJamJarStack, IngredientBlockers.ePopCorn, IngredientBlockers.eMussels, IngredientBlockers.eJamJarQueue, IngredientBlockers.eIcingFlowers, IngredientBlockers.eJumpingBunny, IngredientBlockers.eHoney};

	// asset loading params

	private float mCurrentDisplayedPercentage;
	/// <summary>
	/// Target percentage set by DownloadProgressUpdate; displayProgress eases
	/// mCurrentDisplayedPercentage toward it. LoadGame sets it above 100 so the shown value reaches
	/// its cap of 100.
	/// </summary>
	private float mCurrentAssetBundleProgress;
	private int mTotalAssetsDownloadedSoFar;
	private int mTotalAssetsToDownload;
	private bool mAssetDownloadComplete;
	private float mLoadProgress;
	/// <summary>
	/// Frame time accumulated across LoadGame's stages, compared with the configured loading delay
	/// to decide how long to hold the splash; reset to 0 when LoadGame ends.
	/// </summary>
	private float totalTime;
	/// <summary>
	/// Ease speed for the shown percentage: set to 1 when loading starts and to 3 once LoadGame has
	/// finished its stages.
	/// </summary>
	private float mDisplayProgressSpeed = 0.1f;

	#endregion

	#region Booster Usage UI

	[SerializeField]
	private GameObject pBoosterpanel;
	/// <summary>
	/// Built from pBoosterpanel on the first call to displayBoosterUsageUI and reused after that;
	/// hideBoosterUsageUI checks it for null because it may never have been created.
	/// </summary>
	private GameObject mBoosterpanel;
	[SerializeField]
	private Image mMainBoosterSprite;
	[SerializeField]
	private Image mMainBoosterBackgroundSprite;
	[SerializeField]
	private TextMeshProUGUI mMainBoosterDescription;
	/// <summary>
	/// Set only when displayBoosterUsageUI hides a goal bar that was visible, so hideBoosterUsageUI
	/// restores the bar only in that case.
	/// </summary>
	private bool mDisplayHealthBar;
	private InGameUIDisplay mCurrentSelectedBoosterType = InGameUIDisplay.eNone;

	#endregion

	#region Core Functions
	/// <summary>
	/// Unlocked booster IDs as ints, in master-list order; null until InitializeBoosters has run.
	/// </summary>
	public List<int> UnlockedBoosters
	{
		get { return m_unlockedInGameBoosterIds; }
	}

	List<VirtualPurchaseItems> m_unlockedInGameBoosters;
	List<int> m_unlockedInGameBoosterIds;

	/// <summary>
	/// Rebuilds the unlocked-booster lists, feeds them into the scroll view, then chooses looping
	/// or elastic scrolling and cell spacing by count and assigns a display type to each cell view.
	/// It replaces currentInGameBoosterUI, so it must run before the other booster methods.
	/// </summary>
	public void InitializeBoosters()
	{
		m_unlockedInGameBoosters = new List<VirtualPurchaseItems>();
		m_unlockedInGameBoosterIds = new List<int>();

		foreach (var item in m_totalInGameBoosters)
		{
			if (IsBoosterUnlocked(item))
			{
				m_unlockedInGameBoosters.Add(item);
			}
		}
		
		foreach (var item in m_unlockedInGameBoosters)
		{
			int temp = (int)item;
			m_unlockedInGameBoosterIds.Add(temp);
		}
		
		// One CellData per unlocked booster, carrying its VirtualPurchaseItems value as cellID.
		m_boosterCellData = Enumerable.Range(0, m_unlockedInGameBoosterIds.Count)
			.Select(i => new CellData() { cellID = m_unlockedInGameBoosterIds[i]}).ToList();
		currentInGameBoosterUI = new List<RYInGameUI>();
		// Replaces the list just created with the scroll view's own cell list, so the number of
		// booster views comes from the scroll view, not from the unlocked count.
		currentInGameBoosterUI = m_scrollView.getList();
		
		context = new ScrollViewContext();
		// Selection changes reported by the scroll view go to HandleSelectedIndexChanged.
		context.OnSelectedIndexChanged = HandleSelectedIndexChanged;
		
		m_scrollView.UpdateData(m_boosterCellData, context);
		m_scrollView.UpdateSelection(context.SelectedIndex);

		// More than three boosters use a looping tray with free movement; three or fewer use a
		// non-looping elastic tray whose cells updateInGameBoosterPosition pins to fixed anchors.
		if (m_unlockedInGameBoosterIds.Count > 3)
		{
			m_scrollView.loop = true;
			m_scrollController.movementType = ScrollPositionController.MovementType.Unrestricted;
		}
		else
		{
			m_scrollView.loop = false;
			m_scrollController.movementType = ScrollPositionController.MovementType.Elastic;
		}
		
		// The cell offset centres the fixed layouts: 0.5 for zero or one booster, 0.38 for two and
		// 0.26 for three. Four or more also show the tray background and set a 0.21 interval.
		switch (m_unlockedInGameBoosterIds.Count)
		{
			case 0:
				m_scrollPanelImage.enabled = false;
				m_scrollView.cellOffset = 0.5f;
				break;
			case 1:
				m_scrollPanelImage.enabled = false;
				m_scrollView.cellOffset = 0.5f;
				break;
			case 2:
				m_scrollPanelImage.enabled = false;
				m_scrollView.cellOffset = 0.38f;
				break;
			case 3:
				m_scrollPanelImage.enabled = false;
				m_scrollView.cellOffset = 0.26f;
				break;
			default:
				m_scrollPanelImage.enabled = true;
				m_scrollView.cellOffset = 0.5f;
				m_scrollView.cellInterval = 0.21f;
				break;
		}

		// Gives every cell view a display type by cycling through the unlocked IDs; k wraps to 0
		// after the last one, so with two unlocked boosters A and B and five views the types run
		// A, B, A, B, A.
		int k = 0;
		if (m_unlockedInGameBoosterIds.Count > 0)
		{
			for (int i = 0; i < currentInGameBoosterUI.Count; i++)
			{
				switch ((VirtualPurchaseItems) m_unlockedInGameBoosterIds[k])
				{
					case VirtualPurchaseItems.eSmasher:
						currentInGameBoosterUI[i].m_currentInGameType = InGameUIDisplay.ePicker;
						break;
					case VirtualPurchaseItems.eColorBomb:
						currentInGameBoosterUI[i].m_currentInGameType = InGameUIDisplay.eColorBomb;
						break;
					case VirtualPurchaseItems.eSwapper:
						currentInGameBoosterUI[i].m_currentInGameType = InGameUIDisplay.eSwapper;
						break;
					case VirtualPurchaseItems.eMagicWand:
						currentInGameBoosterUI[i].m_currentInGameType = InGameUIDisplay.eMagicWand;
						break;
				}
                if (k < m_unlockedInGameBoosterIds.Count - 1)
				{
					k++;
				}
				else
				{
					k = 0;
				}
			}
		}
		
		for (int i = 0; i < currentInGameBoosterUI.Count; i++)
		{
			currentInGameBoosterUI[i].gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Passes the index to that cell's picker click only while the scroll view reports that
	/// scrolling is not allowed; the index goes straight into currentInGameBoosterUI.
	/// </summary>
	private void HandleSelectedIndexChanged(int index)
	{
		if (!m_scrollView.IsScrollingAllowed)
		{
			currentInGameBoosterUI[index].OnBooster_PickerClicked();
		}
	}

	public bool IsBoosterUnlocked(VirtualPurchaseItems item)
	{
		return RYUserConfigManager.SharedInstance().isBoosterUnlocked(item);
	}

	public bool PAUSED
	{
		get { return m_isPaused; }
	}


	/// <summary>
	/// Returns the first booster view of the given type. When gb is given, the view must also be
	/// that exact GameObject. Returns null when nothing matches.
	/// </summary>
	public GameObject getInGameBoosterUI(InGameUIDisplay item, GameObject gb = null)
	{
		GameObject temp = null;

		for (int i = 0; i < currentInGameBoosterUI.Count; i++)
		{
			bool specificObject = true;
			if (gb == null)
			{
				specificObject = false;
			}
			
			if (currentInGameBoosterUI[i].INGAME_BOOSTER_TYPE == item)
			{
				if (!specificObject || currentInGameBoosterUI[i].transform.transform.gameObject == gb)
				{
					temp = currentInGameBoosterUI[i].gameObject;
					break;
				}
			}
		}

		return temp;
	}


	/// <summary>
	/// Dims every booster view of another type to 0.13 alpha through the CanvasGroup on its first
	/// child; getShowAllBoosters puts every view back to 1.
	/// </summary>
	public void getHideAllExcept(InGameUIDisplay item)
	{
		for (int i = 0; i < currentInGameBoosterUI.Count; i++)
		{
			if (currentInGameBoosterUI[i].INGAME_BOOSTER_TYPE != item)
			{
				currentInGameBoosterUI[i].gameObject.transform.GetChild(0).GetComponent<CanvasGroup>().alpha = 0.13f;
			}
		}
	}

	public void getShowAllBoosters()
	{
		for (int i = 0; i < currentInGameBoosterUI.Count; i++)
		{
			currentInGameBoosterUI[i].gameObject.transform.GetChild(0).GetComponent<CanvasGroup>().alpha = 1;
		}
	}

	/// <summary>
	/// Highlights one booster. The item is mapped to its display type and tray index, and the tray
	/// scrolls there only if no glow is already running. The glow particle is then attached to each
	/// matching active view unless the out-of-moves state is on. Items outside the four cases fall
	/// back to the picker type with index 2.
	/// </summary>
	public void animateBoosterUsagePrompt(VirtualPurchaseItems item)
	{
		InGameUIDisplay currentBoosterType = InGameUIDisplay.ePicker;

		var scrollPositionIndex = 2;
		switch (item)
		{
			case VirtualPurchaseItems.eColorBomb:
				currentBoosterType = InGameUIDisplay.eColorBomb;
				scrollPositionIndex = 1;
				break;
			case VirtualPurchaseItems.eSmasher:
				currentBoosterType = InGameUIDisplay.ePicker;
				scrollPositionIndex = 0;
				break;
			case VirtualPurchaseItems.eSwapper:
				currentBoosterType = InGameUIDisplay.eSwapper;
				scrollPositionIndex = 2;
				break;
			case VirtualPurchaseItems.eMagicWand:
				currentBoosterType = InGameUIDisplay.eMagicWand;
				scrollPositionIndex = 3;
				break;
		}

		// This shared flag stops repeated prompts from scrolling the tray again. It is cleared in
		// OnDialogueEntryAnimationStarted and when the out-of-moves popup closes.
		if (!RYRemyExtraDataHolderManager.SharedInstance().BOOSTER_GLOW_ANIMATING)
		{
			m_scrollView.UpdateSelection(scrollPositionIndex);
			RYRemyExtraDataHolderManager.SharedInstance().BOOSTER_GLOW_ANIMATING = true;
		}
		
		for (int i = 0; i < currentInGameBoosterUI.Count; i++)
		{
			// Every view's inner scale goes back to one before the matching view is animated
			// again.
			currentInGameBoosterUI[i].transform.GetChild(0).transform.localScale = Vector3.one;
				
			if (currentInGameBoosterUI[i].INGAME_BOOSTER_TYPE == currentBoosterType
				&& !m_outOfMovesShown
				&& currentInGameBoosterUI[i].gameObject.activeSelf)
			{
				m_boosterGlowParticle.Initialize(currentInGameBoosterUI[i].transform.GetChild(0).GetChild(0));
				m_boosterGlowParticle.gameObject.SetActive(true);
				m_boosterGlowParticle.Play(true);
				currentInGameBoosterUI[i].animateHintOnBooster();
			}
		}
	}
	
	/// <summary>
	/// Hides the glow while the out-of-moves state is on; the stored flag also stops
	/// animateBoosterUsagePrompt from starting a new glow.
	/// </summary>
	public void OutOfMovesShown(bool val)
	{
		m_boosterGlowParticle.gameObject.SetActive(!val);
		m_outOfMovesShown = val;
	}

	public void animateInGameBoosterCountText(InGameUIDisplay item)
	{
		for (int i = 0; i < currentInGameBoosterUI.Count; i++)
		{
			if (currentInGameBoosterUI[i].INGAME_BOOSTER_TYPE == item)
			{
				currentInGameBoosterUI[i].animateCountOnce();
			}
		}
	}

	/// <summary>
	/// Resets pause and hint state, then subscribes the moves, objective, dialogue-close and
	/// cutscene handlers. Each handler is removed before it is added, so repeated enables never
	/// attach it twice; OnDisable removes them.
	/// </summary>
	private void OnEnable()
	{
		m_isPaused = false;
		changeHintPanelAlpha(0);
		mLoadProgress = 0;
		m_centeredPanel.gameObject.SetActive(true);

		m_wrapZone.SetActive(false);

		GameEventManager.Instance.UpdateRemainingMoves -= UpdateRemainingMoves;
		GameEventManager.Instance.UpdateRemainingMoves += UpdateRemainingMoves;

		GameEventManager.Instance.UpdateObjectives -= UpdateObjectives;
		GameEventManager.Instance.UpdateObjectives += UpdateObjectives;

		GameEventManager.Instance.EventOnSimpleDialogueClose -= OnCloseSimpleDialogue;
		GameEventManager.Instance.EventOnSimpleDialogueClose += OnCloseSimpleDialogue;

		GameEventManager.Instance.ItemObjectivesUpdate -= UpdateItemObjectives;
		GameEventManager.Instance.ItemObjectivesUpdate += UpdateItemObjectives;

		GameEventManager.Instance.CollectibleObjectivesUpdate -= UpdateCollectibleObjectives;
		GameEventManager.Instance.CollectibleObjectivesUpdate += UpdateCollectibleObjectives;

		GameEventManager.Instance.CounterBlockerObjectivesUpdate -= UpdateCounterBlockerObjectives;
		GameEventManager.Instance.CounterBlockerObjectivesUpdate += UpdateCounterBlockerObjectives;

		GameEventManager.Instance.ChickenEggObjectiveUpdate -= UpdateChickenEggBlockerObjectives;
		GameEventManager.Instance.ChickenEggObjectiveUpdate += UpdateChickenEggBlockerObjectives;
		
		GameEventManager.Instance.StarsObjectivesUpdate -= UpdateStarsObjectives;
		GameEventManager.Instance.StarsObjectivesUpdate += UpdateStarsObjectives;

		GameEventManager.Instance.InitializeObjectives -= initializeObjectives;
		GameEventManager.Instance.InitializeObjectives += initializeObjectives;

		GameEventManager.Instance.EventCutSceneCompleate -= EventCutSceneCompleate;
		GameEventManager.Instance.EventCutSceneCompleate += EventCutSceneCompleate;

		// When IsDeviceIPhoneX is true, the top edge of the gameplay panel is pulled down by 80
		// units.
		if (RYUtilities.IsDeviceIPhoneX() && m_gamePlayPanel != null)
		{
			m_gamePlayPanel.offsetMax = new Vector2(0f, -80f);
		}
	}
#endregion

	#region Public Methods

	/// <summary>
	/// Resets the scroll view and rebuilds the boosters, then positions the tray. On levels without
	/// auto-fill and before the first move, the tray is laid out and placed raised at y 250.
	/// Otherwise it slides down at once.
	/// </summary>
	private void InitialiseBoosterSetUp()
	{
		m_scrollController.enabled = true;

		m_scrollView.ResetScrollView();
		
		InitializeBoosters();

		boosterTrayMovedUp = false;

		// boosterTrayMovedUp must still be false during this first updateInGameBoosterPosition so
		// the fixed slots get laid out. It becomes true afterwards so that a later
		// MoveBoostersPanelDown runs its slide.
		if (!RYGridConfigManger.Instance().getAutoFillForLevel() && RYGamePlayer.SharedInstance().TOTAL_MOVES_MADE < 1)
		{
			updateInGameBoosterPosition();
			boosterTrayMovedUp = true;
			mBoosterTray.anchoredPosition = new Vector2(0f, 250f);
		}
		else
		{
			// Setting the flag first lets MoveBoostersPanelDown pass its guard and slide the tray
			// down right away.
			boosterTrayMovedUp = true;
			MoveBoostersPanelDown();
		}
	}
	
	/// <summary>
	/// True while the tray sits raised. updateInGameBoosterPosition repositions the fixed slots
	/// only while it is false.
	/// </summary>
	public bool boosterTrayMovedUp = false;
	
	[SerializeField] public RectTransform mBoosterTray;

	[SerializeField] private RectTransform mHintLoadingTextObject;
	[SerializeField] private RectTransform mNewSplashHintTextObject;
	
	/// <summary>
	/// Slides the tray to its rest position over one second with OutExpo, once per raise. The flag
	/// is cleared first so the fixed layout is applied before the tween and again when it
	/// completes. The rest x is 30 when IsDeviceIPhoneX is true, otherwise 0.
	/// </summary>
	public void MoveBoostersPanelDown(bool isAfterFirstMatch = false)
	{
		if (boosterTrayMovedUp)
		{
			boosterTrayMovedUp = false;
			updateInGameBoosterPosition();
			if (RYUtilities.IsDeviceIPhoneX())
			{
				mBoosterTray.DOAnchorPos(new Vector2(30, 0), 1).SetEase(Ease.OutExpo).OnComplete(updateInGameBoosterPosition);
			}
			else
			{
				mBoosterTray.DOAnchorPos(Vector2.zero, 1).SetEase(Ease.OutExpo).OnComplete(updateInGameBoosterPosition);
			}
		}
	}

	/// <summary>
	/// Puts the pause menu in its collapsed state: background height 0, buttons at scale 0,
	/// backdrop transparent. It takes the moves background colour from the level's grid colour,
	/// sets the music and sound icons from PlayerPrefs and starts PauseClickWait.
	/// </summary>
	void InitializePauseElements()
	{
		StartCoroutine(PauseClickWait());

		m_startColor = RYCellDisplayManager.SharedInstance().getMovesPanelColor(RYGridConfigManger.Instance().getGridColorForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL));

		m_movesText.text = RYLocalizationManager.SharedInstance().getLocalizedString("moves");
		m_isAnimatingMovePanel = false;
		m_isPauseBtnAnimating = false;
		m_moveCountBG.color = m_startColor;
		m_pauseBg.localScale = new Vector3(1f, 0f, 1f);
		m_pauseBtnMusic.transform.localScale = new Vector3(0f, 0f, 0f);
		m_pauseBtnSound.transform.localScale = new Vector3(0f, 0f, 0f);
		m_pauseBtnEndGame.localScale = new Vector3(0f, 0f, 0f);
		m_parentPanelImage.color = new Color(0f, 0f, 0f, 0f);

		// A missing key reads as 1, so music counts as on; sprite index 0 is the on icon and 1 the
		// off icon, as in OnClickMusicBtn.
		m_isMusicOn = PlayerPrefs.GetInt("music_enabled", 1) == 0 ? false : true;

		if(m_isMusicOn)
		{
			m_pauseBtnMusic.image.sprite = RYCellDisplayManager.SharedInstance().m_musicSprite[0];
		}
		else
		{
			m_pauseBtnMusic.image.sprite = RYCellDisplayManager.SharedInstance().m_musicSprite[1];
		}

		m_isSoundOn = PlayerPrefs.GetInt("sound_enabled", 1) == 0 ? false : true;

		if(m_isSoundOn)
		{
			m_pauseBtnSound.image.sprite = RYCellDisplayManager.SharedInstance().m_soundSprite[0];
		}
		else
		{
			m_pauseBtnSound.image.sprite = RYCellDisplayManager.SharedInstance().m_soundSprite[1];
		}
		// Resets a PlayerPrefs counter to 0 each time the level screen is set up.
		PlayerPrefs.SetInt("Apsalar_Extra5MovesCount", 0);
	}

	/// <summary>
	/// Holds isInitialWaiting true for 11.5 seconds after the pause elements are set up.
	/// </summary>
	IEnumerator PauseClickWait()
	{
		isInitialWaiting = true;
		yield return new WaitForSeconds(11.5f);
		isInitialWaiting = false;
	}

	/// <summary>
	/// Expands the pause menu: the background scales up, the pause icon spins from 0 to 360
	/// degrees, and the three buttons pop in at delays of 0.1, 0.2 and 0.3 s. m_isPauseBtnAnimating
	/// stays true until the end-game button finishes, so OnPauseClicked ignores taps until then.
	/// </summary>
	void ShowPauseMenu()
	{
		m_isPauseBtnAnimating = true;

		m_pauseBg.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
		DOVirtual.Float(0, 360, 0.5f, UpdatePauseRotation);
		m_pauseBtnMusic.transform.DOScale(Vector3.one, 0.5f).SetDelay(0.1f).SetEase(Ease.OutBack);
		m_pauseBtnSound.transform.DOScale(Vector3.one, 0.5f).SetDelay(0.2f).SetEase(Ease.OutBack);

		// Paused is set at once, not when the tweens end; m_isPauseBtnAnimating still blocks
		// further pause taps until the last button tween completes.
		m_isPaused = true;

		m_pauseBtnEndGame.DOScale(Vector3.one, 0.5f).SetDelay(0.3f).SetEase(Ease.OutBack).OnComplete(() => { m_isPauseBtnAnimating = false;
		});

		m_parentPanelImage.color = new Color(0f, 0f, 0f, 0.5f);

		if(RYUtilities.IsDeviceIPhoneX())
		{
			m_topOverlayPanelObject.SetActive(true);
			m_topOverlayPanel.color = new Color(0f,0f,0f,0.5f);
		}
	}

	/// <summary>
	/// Collapses the menu in 0.3 s and turns the icon back from 180 to 0 degrees. Paused is cleared
	/// only when the end-game button tween completes. Unless the close came from ending the game,
	/// booster animations are then reset and the usage hint checked again, because BoosterUsageHint
	/// returns early while paused.
	/// </summary>
	void HidePauseMenu(bool fromEndGame)
	{
		m_isPauseBtnAnimating = true;
		m_pauseBg.DOScale(Vector3.zero, 0.3f);
		DOVirtual.Float(180, 0, 0.3f, UpdatePauseRotation);

		m_pauseBtnMusic.transform.DOScale(Vector3.zero, 0.3f).SetDelay(0.1f);
		m_pauseBtnSound.transform.DOScale(Vector3.zero, 0.3f).SetDelay(0.1f);
		m_pauseBtnEndGame.DOScale(Vector3.zero, 0.3f).SetDelay(0.1f).OnComplete(() =>
		{
			m_isPaused = false;
			m_isPauseBtnAnimating = false;
			if (!fromEndGame)
			{
				ResetBoostersAnimations();
				BoosterUsageHint();
			}
		});
		
		m_parentPanelImage.color = new Color(0f, 0f, 0f, 0f);

		if(RYUtilities.IsDeviceIPhoneX())
		{
			m_topOverlayPanelObject.SetActive(false);
			m_topOverlayPanel.color = new Color(1f,1f,1f,0f);
		}
	}

	/// <summary>
	/// Tween callback that applies the value as a z rotation in degrees.
	/// </summary>
	private void UpdatePauseRotation(float val)
	{
		m_pauseBtnImage.localRotation = Quaternion.Euler(new Vector3(0f, 0f, val));
	}


	/// <summary>
	/// Toggles music from the stored PlayerPrefs value, not from m_isMusicOn. When on: stop
	/// background music, show the off sprite (index 1) and store 0. When off: show index 0, store 1
	/// and restart the in-game track.
	/// </summary>
	public void OnClickMusicBtn()
	{
		RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01);
		m_isMusicOn = PlayerPrefs.GetInt("music_enabled", 1) == 0 ? false : true;

		if(m_isMusicOn)
		{
			RYSoundManager.SharedInstance().StopAllBGMusic();
			
			m_pauseBtnMusic.image.sprite = RYCellDisplayManager.SharedInstance().m_musicSprite[1];
			m_isMusicOn = false;
			PlayerPrefs.SetInt("music_enabled", 0);
		}
		else
		{
			m_pauseBtnMusic.image.sprite = RYCellDisplayManager.SharedInstance().m_musicSprite[0];
			m_isMusicOn = true;
			PlayerPrefs.SetInt("music_enabled", 1);
			RYSoundManager.SharedInstance().PlayBGMusic(AudioClips.mx_ingame);
		}
	}

	/// <summary>
	/// Same toggle for sound effects; here only the icon and the stored flag change.
	/// </summary>
	public void OnClickSoundBtn()
	{
		RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01);
		m_isSoundOn = PlayerPrefs.GetInt("sound_enabled", 1) == 0 ? false : true;

		if(m_isSoundOn)
		{
			m_pauseBtnSound.image.sprite = RYCellDisplayManager.SharedInstance().m_soundSprite[1];
			m_isSoundOn = false;
			PlayerPrefs.SetInt("sound_enabled", 0);
		}
		else
		{
			m_pauseBtnSound.image.sprite = RYCellDisplayManager.SharedInstance().m_soundSprite[0];
			m_isSoundOn = true;
			PlayerPrefs.SetInt("sound_enabled", 1);
		}
	}

	/// <summary>
	/// Ignored while the end-game popup is already the current UI. Otherwise it closes the pause
	/// menu without the booster hint, collapses the HUD, caches the tray scroll position and opens
	/// the end-game popup. OnPopUpClosed later restores the scroll position and runs
	/// StartAnimation.
	/// </summary>
	public void OnClickEndGame()
	{
		if (RYUserInterfaceManager.SharedInstance().CURRENT_UI != null && RYUserInterfaceManager.SharedInstance().CURRENT_UI.UI_STATE == UserInterfaceStates.EndGamePopUp)
		{
			return;
		}
		
		RYSoundManager.SharedInstance().StopLoopedSFX();
		RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01);
		HidePauseMenu(true);
		ResetAnimation();
		DisableInGameAnimation();
		RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.EndGamePopUp, null);
	}

	/// <summary>
	/// Tapping the dimmed backdrop while paused works like pressing pause again, which resumes play
	/// under the same guards.
	/// </summary>
	public void OnParentPanelClick()
	{
		if(m_isPaused)
		{
			OnPauseClicked();
		}
	}

	/// <summary>
	/// Punches the moves panel scale by 0.2 over 2 seconds.
	/// </summary>
	public void AnimateBoosterMovesAdd()
	{
		iTween.PunchScale(m_movePanelAnimator.gameObject, new Vector3(0.2f,0.2f,0.2f),2);
	}

	public void setLeftPanelVisibility(bool val)
	{
		m_leftPanel.SetActive(val);
	}
	
	public bool getLeftPanelVisibility()
	{
		return mLeftPanel.gameObject.activeSelf;
	}
	
	public void setCenterPanleVisibility(bool val)
	{
		m_centeredPanel.gameObject.SetActive(val);
	}

	/// <summary>
	/// Scrolls to the first cell only when the tray is in its scrolling mode (more than three
	/// boosters).
	/// </summary>
	public void tutorialBoosterPosition()
	{
		if (UnlockedBoosters.Count > 3)
		{
			m_scrollView.UpdateSelection(0);
		}
	}
	
	
	public void setMovesPanleVisibility(bool val)
	{
		mMovesPanel.gameObject.SetActive(val);
	}	

	public void slideInGoalPanel()
	{
		m_goalScreen.displayGoalPanel();
	}

	/// <summary>
	/// Prepares the HUD before the entry animation: boosters, goal and alert panels, pause
	/// elements, localised effect texts and the chef upgrade button. uiRefForAnim is rebuilt with
	/// the goal bases in reverse slot order followed by the booster views, which PlayUIElementEntry
	/// relies on. The base call comes last.
	/// </summary>
	public override void OnDialogueEntryAnimationStarted()
	{
		InitialiseBoosterSetUp();
		UpgradeButtonCanTakeTap(false);
		// A near-zero wait, so each goal punch animation begins on a following frame rather than
		// in the same call.
		delayTimeForGoal  = new WaitForSeconds(0.001f);
		FetchLeaderboardForFriendsBeat();
		
		m_FullSkipButtonObj.SetActive(false);
		m_TapToSkipTextParent.SetActive(false);
		m_outOfMovesShown = false;
		hideBoosterUsageUI(false);

		m_boosterGlowParticle.Stop(true);
		m_boosterGlowParticle.gameObject.SetActive(false);
		InitializeAnimation();
		for (int i = 0; i < currentInGameBoosterUI.Count; i++)
		{
			currentInGameBoosterUI[i].deSelect();
			currentInGameBoosterUI[i].updateInGameBoosterCount();
		}

		mLoadProgress = 0f;

		m_goalScreen.initializeGoalPanel();
		m_lvlCmpltAlertScreen.initializeAlertPanel();
		if (uiRefForAnim != null && uiRefForAnim.Count > 0)
		{
			uiRefForAnim.Clear();
		}

		if (RYGamePlayer.SharedInstance().CURRENT_LEVEL == 1)
		{
			setLeftPanelVisibility(true);
		}
		else
		{
			setLeftPanelVisibility(false);
		}

		// Goal bases go first in the order 2, 1, 0. PlayUIElementEntry snaps the first three
		// entries and tweens only entries after index 2, so these three must stay at the front.
		uiRefForAnim = new List<GameObject>()
		{BaseGoals[2].gameObject, BaseGoals[1].gameObject,BaseGoals[0].gameObject};

		for (int i = 0; i < currentInGameBoosterUI.Count; i++)
		{
			uiRefForAnim.Add(currentInGameBoosterUI[i].gameObject);
		}

		InitializePauseElements();
		for (int i = 0; i < currentInGameBoosterUI.Count; i++)
		{
			currentInGameBoosterUI[i].gameObject.SetActive(true);
		}
		// The fixed-slot layout applies only to three or fewer boosters; with more, the scroll
		// view places the cells.
		if (UnlockedBoosters.Count < 4)
		{
			updateInGameBoosterPosition();
		}

		RYLocalizationManager.SharedInstance().SetTextMat((TextMeshProUGUI) m_NewDishCookedText, FontMatType.eTextEffect);
		m_NewDishCookedText.text = RYLocalizationManager.SharedInstance().getLocalizedString("new_dish");
		m_NewDishCookedText.gameObject.SetActive(false);
		
		RYLocalizationManager.SharedInstance().SetTextMat((TextMeshProUGUI) m_ShuffleTextEffect, FontMatType.eTextEffect);
		m_ShuffleTextEffect.text = RYLocalizationManager.SharedInstance().getLocalizedString("no_more_matches");
		m_ShuffleTextEffect.gameObject.SetActive(false);

		RYUnlimitedLivesManager.SharedInstance().CheckForUnlimitedLives();
		m_chefUpgradeButtonText.text = RYLocalizationManager.SharedInstance().getLocalizedString("chef_change_evolve_title");
		EnableUpgradeChefButton(false);
		// Records the button's parent and sibling index so OnclickUpgradeChefButton can return it
		// after SetUpChefUpgradeButtonTut moves it under the tutorial layer.
		SaveChefUpgradeButtonTutorialInfo();
		
		// When IsDeviceIPhoneX is true, the booster highlight is shifted down by 71 units.
		if (RYUtilities.IsDeviceIPhoneX())
		{
			m_boosterPanelHighlight.offsetMax = new Vector2(0, -71f);
			m_boosterPanelHighlight.offsetMin = new Vector2(0, -71f);
		}
		RYRemyExtraDataHolderManager.SharedInstance().BOOSTER_GLOW_ANIMATING = false;
		RYRalveVioEventManager.SharedInstance().CheckForRalvevioFreeCredits();
		
		base.OnDialogueEntryAnimationStarted();
	}
	
	public void setGoalPanelDetails()
	{
		m_goalScreen.initializeGoalPanel();
	}

	/// <summary>
	/// Switches off the chef booster meters, when a chef controller exists, before the alert text
	/// starts animating.
	/// </summary>
	public void ShowLevelCompleteAlert()
	{
		if (GameSceneManager.SharedInstance().mChefController != null)
		{
			GameSceneManager.SharedInstance().mChefController.DisableAllBoosterMeters();
		}
		
		m_lvlCmpltAlertScreen.startTextAnimation();
	}

	/// <summary>
	/// Places booster views on fixed anchors when the tray is not raised and one to three boosters
	/// are unlocked; four or more leave the layout to the scroll view. Each placed view has its
	/// animator disabled and its inner child moved onto an anchor, with a scale that is the inverse
	/// of the parent's so it appears at unit size. A zero parent scale falls back to one. Example:
	/// a parent scale of 0.8 gives a child scale of 1.25.
	/// </summary>
	void updateInGameBoosterPosition()
	{
		int unlockedBoosterLength = 0;
		if (UnlockedBoosters != null)
		{
			unlockedBoosterLength = UnlockedBoosters.Count;

			if (!boosterTrayMovedUp)
			{
				switch (unlockedBoosterLength)
				{
					case 1:
						// One booster: the first unlocked view among the first two cells goes on
						// the centre anchor, then the loop stops.
						for (int i = 0; i < currentInGameBoosterUI.Count && i < 2; i++)
						{
							if (currentInGameBoosterUI[i].IS_UNLOCKED)
							{
								currentInGameBoosterUI[i].DisableAnimator();
								currentInGameBoosterUI[i].transform.GetChild(0).gameObject.transform.position = m_inGameBoostersPositions[2].position;
								if (currentInGameBoosterUI[i].transform.localScale.x == 0f || currentInGameBoosterUI[i].transform.localScale.y == 0f)
								{
									currentInGameBoosterUI[i].transform.GetChild(0).gameObject.transform.localScale = Vector3.one;
								}
								else
								{
									currentInGameBoosterUI[i].transform.GetChild(0).gameObject.transform.localScale = new Vector3(1f / currentInGameBoosterUI[i].transform.localScale.x, 1f / currentInGameBoosterUI[i].transform.localScale.y, 1f);
								}
                                break;
                            }
						}
						break;
					case 2:
						List<Transform> inGameBoosterPositions = new List<Transform>();
						inGameBoosterPositions.Add(m_inGameBoostersPositions[1]);
						inGameBoosterPositions.Add(m_inGameBoostersPositions[3]);
						int posIndex = 0;
						// Two boosters: unlocked views among the first two cells take anchors 1
						// and 3 in that order.
						for (int i = 0; i < currentInGameBoosterUI.Count && i < inGameBoosterPositions.Count; i++)
						{
							if (currentInGameBoosterUI[i].IS_UNLOCKED)
							{
								currentInGameBoosterUI[i].DisableAnimator();
								currentInGameBoosterUI[i].transform.GetChild(0).gameObject.transform.position = inGameBoosterPositions[posIndex++].position;
								if (currentInGameBoosterUI[i].transform.localScale.x == 0f || currentInGameBoosterUI[i].transform.localScale.y == 0f)
								{
									currentInGameBoosterUI[i].transform.GetChild(0).gameObject.transform.localScale = Vector3.one;
								}
								else
								{
									currentInGameBoosterUI[i].transform.GetChild(0).gameObject.transform.localScale = new Vector3(1f / currentInGameBoosterUI[i].transform.localScale.x, 1f / currentInGameBoosterUI[i].transform.localScale.y, 1f);
								}
							}
						}
						break;
					case 3:
						List<Transform> k = new List<Transform>();
						k.Add(m_inGameBoostersPositions[0]);
						k.Add(m_inGameBoostersPositions[2]);
						k.Add(m_inGameBoostersPositions[4]);
						int m = 0;
						// Three boosters: unlocked views among the first three cells take anchors
						// 0, 2 and 4 in that order.
						for (int i = 0; i < currentInGameBoosterUI.Count && i < k.Count; i++)
						{
							if (currentInGameBoosterUI[i].IS_UNLOCKED)
							{
								currentInGameBoosterUI[i].DisableAnimator();
								currentInGameBoosterUI[i].transform.GetChild(0).gameObject.transform.position = k[m++].position;
								if (currentInGameBoosterUI[i].transform.localScale.x == 0f || currentInGameBoosterUI[i].transform.localScale.y == 0f)
								{
									currentInGameBoosterUI[i].transform.GetChild(0).gameObject.transform.localScale = Vector3.one;
								}
								else
								{
									currentInGameBoosterUI[i].transform.GetChild(0).gameObject.transform.localScale = new Vector3(1f / currentInGameBoosterUI[i].transform.localScale.x, 1f / currentInGameBoosterUI[i].transform.localScale.y, 1f);
								}
							}
						}
						break;
				}
			}
		}
	}

	public void onWarpZoneClick()
	{
	}

	/// <summary>
	/// Flips STOP_CELL_FALL on the scene manager and writes TRUE or FALSE into TESTTEXT to show the
	/// new value.
	/// </summary>
	public void TEstFall()
	{
		GameSceneManager.SharedInstance().STOP_CELL_FALL = !GameSceneManager.SharedInstance().STOP_CELL_FALL;

		if (GameSceneManager.SharedInstance().STOP_CELL_FALL)
		{
			TESTTEXT.text = "TRUE";
		}
		else
		{
			TESTTEXT.text = "FALSE";
		}
	}

	/// <summary>
	/// Tray scroll position cached when the HUD is paused or collapsed and restored by
	/// EnableInGameAnimation.
	/// </summary>
	private float CachedScrollPosition;

	/// <summary>
	/// Only caches the scroll position; ResetAnimation does the hiding of the HUD.
	/// </summary>
	public void DisableInGameAnimation()
	{
		CachedScrollPosition = m_scrollController.currentScrollPosition;
	}

	void EnableInGameAnimation()
	{
		m_scrollController.UpdatePosition(CachedScrollPosition);
	}

	#endregion

	#region Pause And Mute/Soud Functions

	/// <summary>
	/// Toggles pause after several guards. It does nothing while the pause tween runs, after level
	/// complete, with a booster selected, with no moves left, once goals are cleared, while items
	/// fall, while the new-recipe effect runs, when the settings button can't take taps, or during
	/// some tutorial dialogues. Opening also needs an idle grid; it marks the grid busy, pauses the
	/// timer and closes tutorials. Closing reverses these steps.
	/// </summary>
	public void OnPauseClicked()
	{
		if (m_isPauseBtnAnimating ||
			RYGamePlayer.SharedInstance().LEVEL_COMPLETE_SHOWN ||
				isAnyInGameUISelected() || RYGamePlayer.SharedInstance().REMAINING_MOVES <= 0 || GameSceneManager.SharedInstance() == null)
		{
			return;
		}

		if (
			RYGamePlayer.SharedInstance().isGoalCleared() ||
			RYGamePlayer.SharedInstance().m_itemsFalling ||
			GameSceneManager.SharedInstance().mNewRecipeEffect.mRecipeEffectRunning)
		{
			return;
		}

		if (!GameSceneManager.SharedInstance().CAN_SETTING_BUTTON_TAKE_TAP)
		{
			return;
		}

		if (RYUserInterfaceManager.SharedInstance().mTutorials.isDialogueAnimating && RYTutorialManager.SharedInstance().CURRENT_TUTORIAL != null
			&& (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_TYPE == TutorialType.eRecipeTutorial || RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_TYPE == TutorialType.eMovesType || RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_TYPE == TutorialType.eChefEvolvAndUpgradeTutorial))
		{
			return;
		}

		RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ui_default_tap_01);

		RYGridManager gridManager = GameSceneManager.SharedInstance().mGridManager;

		if (!m_isPaused)
		{
			DisableInGameAnimation();
			EnableUpgradeChefButton(false);
			// Opening is allowed outside the tutorial flow and, inside it, only while the tutorial
			// with ID 350 is current.
			bool nextCondition = !RYGamePlayer.SharedInstance().HAS_TUT_FLOW_STARTED;
			if (!nextCondition && RYTutorialManager.SharedInstance().CURRENT_TUTORIAL != null &&
				RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_ID == 350)
			{
				nextCondition = true; //Continue
			}

			// The grid must exist and be neither busy nor dropping ingredients before the menu can
			// open.
			bool condition = gridManager != null && !gridManager.GRID_BUSY && !gridManager.INGREDIENTS_FALLING;
			condition = condition && nextCondition;

			if (condition)
			{
				// The grid stays busy while the menu is open; the resume branch below clears it.
				gridManager.GRID_BUSY = true;
				RYGamePlayer.SharedInstance().PauseLevelTimer();
				RYUserInterfaceManager.SharedInstance().mTutorials.CloseTutorials();
				ShowPauseMenu();
			}
		}
		else
		{
			EnableUpgradeChefButton(true);

			// The tutorial overlay is shown again on resume unless the grid is in swapper-selected
			// state.
			if (gridManager.GRID_PLAY_STATE != GridGamePlayState.eSwapperSelected)
			{
				RYUserInterfaceManager.SharedInstance().mTutorials.gameObject.SetActive(true);
			}

			gridManager.GRID_BUSY = false;
			RYGamePlayer.SharedInstance().startLevelTimer(false);
			HidePauseMenu(false);
			EnableInGameAnimation();
		}
	}

	public override void OnBackButtonClick()
	{
		OnPauseClicked();
	}

	public void deselectInGameBooster(InGameUIDisplay item)
	{
		for (int i = 0; i < currentInGameBoosterUI.Count; i++)
		{
			if (item == currentInGameBoosterUI[i].INGAME_BOOSTER_TYPE )
			{
				currentInGameBoosterUI[i].deSelect();
			}
		}
	}

	#endregion

	#region Goal UI

	/// <summary>
	/// Waits delayTimeForGoal, then scales the goal icon from 1.7 back to its size in 0.1 s. When a
	/// tick image is passed, it is activated and scaled too, and the goal-complete sound plays.
	/// </summary>
	IEnumerator PlayGoalPunchAnimation(GameObject targetObj, GameObject tickImageObject = null)
	{
		yield return delayTimeForGoal;
		targetObj.transform.localScale = Vector3.one;
		Hashtable timeBuild = new Hashtable();
		timeBuild.Add("time", 0.1f);
		timeBuild.Add("easetype", iTween.EaseType.linear);
		timeBuild.Add("x", 1.7f);
		timeBuild.Add("y", 1.7f);
		
		iTween.ScaleFrom(targetObj, timeBuild);

		if (tickImageObject != null)
		{
			tickImageObject.transform.localScale = Vector3.one;
			Hashtable timeBuild1 = new Hashtable();
			tickImageObject.SetActive(true);
			timeBuild1.Add("time", 2f);
			timeBuild1.Add("easetype", iTween.EaseType.linear);
			timeBuild1.Add("x", 2f);
			timeBuild1.Add("y", 2f);
		    RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_goal_complete_01);
			iTween.ScaleFrom(tickImageObject, timeBuild);
		}
	}

	/// <summary>
	/// At or below the threshold, and before level complete, the first call starts the panel
	/// animator and the colour tween. Each such call then sets the animator speed to 1 plus 0.15
	/// per move under the threshold; with threshold 5 and 2 moves left the speed is 1.45. Above the
	/// threshold or after level complete, the colour, animator and scales return to rest. The count
	/// text is always updated.
	/// </summary>
	void UpdateRemainingMoves(int moveCount)
	{
		if (moveCount <= m_animateFromMoveCount && !RYGamePlayer.SharedInstance().LEVEL_COMPLETE_SHOWN)
		{
			if (!m_isAnimatingMovePanel)
			{
				m_isAnimatingMovePanel = true;
				m_moveCountBG.transform.localScale = Vector3.one;
				m_moveTextObj.transform.localScale = Vector3.one;
				m_movePanelAnimator.speed = 1f;
				m_movePanelAnimator.enabled = true;
				// iTween calls TweenUpdateAlpha on each step and TransitionColorComplete at the
				// end by method name, so these names must stay as written.
				iTween.ValueTo(gameObject, iTween.Hash("from", (m_startColor), "to", m_transitionColor, "time", 0.5f, "onupdate", "TweenUpdateAlpha", "oncomplete", "TransitionColorComplete"));
			}
			m_movePanelAnimator.speed = 1f + ((m_animateFromMoveCount - moveCount) * 0.15f);
		}
		else
		{
			m_moveCountBG.color = m_startColor;
			m_isAnimatingMovePanel = false;
			m_movePanelAnimator.enabled = false;
			m_moveCountBG.transform.localScale = Vector3.one;
			m_moveTextObj.transform.localScale = Vector3.one;
		}
		
		textMoveCount.text = string.Empty + moveCount;
	}

	/// <summary>
	/// Second leg of the colour tween, from the transition colour to the end colour; it has no
	/// completion callback.
	/// </summary>
	void TransitionColorComplete()
	{
		iTween.ValueTo(gameObject, iTween.Hash("from", (m_transitionColor), "to", m_endColor, "time", 0.5f, "onupdate", "TweenUpdateAlpha"));
	}

	/// <summary>
	/// iTween update callback that applies the tweened colour to the moves background.
	/// </summary>
	void TweenUpdateAlpha(Color val)
	{
		m_moveCountBG.color = val;
	}

	/// <summary>
	/// Advances item-goal slots whose subtype is 7 or more. The slot index j starts at 1 when any
	/// recipe goal exists and steps once per non-recipe goal, matching the order
	/// initializeObjectives used. A changed slot shows one less than its last value, never below 0,
	/// rather than the reported COUNT. Reaching 0 hides the number and passes the tick image to the
	/// punch animation.
	/// </summary>
	void UpdateItemObjectives(List<GoalDetail> objectives)
	{
		bool hasRecipes = false;
		for (int i = 0; i < objectives.Count; i++)
		{
			if (objectives[i].GOAL_TYPE == GoalType.eRecipe)
			{
				hasRecipes = true;
				break;
			}
		}

		int j = 0;
		if (hasRecipes)
		{
			j = 1;
		}

		for (int i = 0; i < objectives.Count; i++)
		{
			if (objectives[i].GOAL_TYPE != GoalType.eRecipe)
			{
				if (objectives[i].GOAL_TYPE == GoalType.eBlockers)
				{
					j = j + 1;
				}
				else if (objectives[i].GOAL_TYPE == GoalType.eItems && objectives[i].SubType >= 7)
				{
					// Comparing with COUNT only detects that something changed; the shown value
					// drops by one per call, whatever the size of the change.
					if (prevCountValue[j] != objectives[i].COUNT)
					{
						textObjective_Count[j].text = (prevCountValue[j] - 1) > 0 ? (prevCountValue[j] - 1).ToString() : 0.ToString();

						GameObject tempTickImage = null;
						Boolean runAnim = false; //Checks whether the Goal Tick animation needs to Start or not

						if (prevCountValue[j] - 1 == 0)
						{
							tempTickImage = CompleateImg[j].gameObject;
							runAnim = true;
							textObjective_Count[j].gameObject.SetActive(false);
						}
						else
						{
							textObjective_Count[j].gameObject.SetActive(true);
							objGoals[j].gameObject.SetActive(true);
							objGoalsBase[j].gameObject.SetActive(true);
							BaseGoals[j].gameObject.SetActive(true);
							objGoals[j].sprite = RYCellDisplayManager.SharedInstance().getGoalSprites(GoalType.eIngredient, objectives[i].SubType, RYGridConfigManger.Instance().getCurrentLevelIngredientSet());
						}
						prevCountValue[j]--;
						prevCountValue[j] = prevCountValue[j] >= 0 ? prevCountValue[j] : 0;

						// Animations run only while the screen object is active, since Unity
						// cannot start a coroutine on an inactive object.
						if (this.gameObject.activeSelf)
						{
							var gridManager = GameSceneManager.SharedInstance().mGridManager;
							// The HUD fly-in plays only during live play, with the splash and hint
							// hidden and the left panel active and fully opaque; the punch
							// animation plays either way.
							if (gridManager != null && gridManager.GRID_PLAY_STARTED && !mSplashScreen.activeSelf && !mHintTemplate.gameObject.activeSelf
								&& m_leftPanel.activeSelf && mLeftPanel.alpha == 1)
							{
								RYHudEffect mHudEffect = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableHudEffect();
								// Subtype 7 flies the moves icon; other item subtypes fly the
								// copper ingredient icon.
								mHudEffect.startAnimation(objGoals[j].transform.gameObject.transform.position, objectives[i].SubType == 7 ? IngredientsType.eMoves : IngredientsType.eIngredientCopper, runAnim);
							}

							StartCoroutine(PlayGoalPunchAnimation(objGoals[j].transform.gameObject, tempTickImage));
						}
					}
					j = j + 1;
				}
				else
				{
					j = j + 1;
				}
			}
		}
	}
	
	/// <summary>
	/// Same one-step decrement as UpdateItemObjectives, applied to pizza blocker slots with the
	/// blocker sprite. Every non-recipe goal still advances j so the slot indices line up.
	/// </summary>
	public void UpdatePizzaBlockerObjectives(List<GoalDetail> objectives)
	{
		bool hasRecipes = false;
		for (int i = 0; i < objectives.Count; i++)
		{
			if (objectives[i].GOAL_TYPE == GoalType.eRecipe)
			{
				hasRecipes = true;
				break;
			}
		}

		int j = 0;
		if (hasRecipes)
		{
			j = 1;
		}

		for (int i = 0; i < objectives.Count; i++)
		{
			if (objectives[i].GOAL_TYPE != GoalType.eRecipe)
			{
				if (objectives[i].GOAL_TYPE == GoalType.eBlockers)
				{
					IngredientBlockers blocker =
						(IngredientBlockers) objectives[i].SubType;

					if (blocker == IngredientBlockers.ePizza && prevCountValue[j] != objectives[i].COUNT)
					{
						textObjective_Count[j].text = (prevCountValue[j] - 1) > 0 ? (prevCountValue[j] - 1).ToString() : 0.ToString();

						GameObject tempTickImage = null;
						Boolean runAnim = false; //Checks whether the Goal Tick animation needs to Start or not

						if (prevCountValue[j] - 1 == 0)
						{
							tempTickImage = CompleateImg[j].gameObject;
							runAnim = true;
							textObjective_Count[j].gameObject.SetActive(false);
						}
						else
						{
							textObjective_Count[j].gameObject.SetActive(true);
							objGoals[j].gameObject.SetActive(true);
							objGoalsBase[j].gameObject.SetActive(true);
							BaseGoals[j].gameObject.SetActive(true);
							objGoals[j].sprite = RYCellDisplayManager.SharedInstance().getGoalSprites(GoalType.eBlockers, objectives[i].SubType, RYGridConfigManger.Instance().getCurrentLevelIngredientSet());
						}
						prevCountValue[j]--;
						prevCountValue[j] = prevCountValue[j] >= 0 ? prevCountValue[j] : 0;

						if (this.gameObject.activeSelf)
						{
							var gridManager = GameSceneManager.SharedInstance().mGridManager;
							if (gridManager != null && gridManager.GRID_PLAY_STARTED && !mSplashScreen.activeSelf && !mHintTemplate.gameObject.activeSelf
								&& m_leftPanel.activeSelf && mLeftPanel.alpha == 1)
							{
								RYHudEffect mHudEffect = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableHudEffect();
								mHudEffect.startAnimation(objGoals[j].transform.gameObject.transform.position, IngredientsType.eNone, runAnim);
							}

							StartCoroutine(PlayGoalPunchAnimation(objGoals[j].transform.gameObject, tempTickImage));
						}
					}
					j = j + 1;
				}
				else if (objectives[i].GOAL_TYPE == GoalType.eCollectible)
				{
					j = j + 1;
				}
				else
				{
					j = j + 1;
				}
			}
		}
	}

	/// <summary>
	/// One-step decrement for rainbow cake blocker slots; the slot walk and guards are the same as
	/// in UpdatePizzaBlockerObjectives.
	/// </summary>
	public void UpdateRainbowCakeObjectives(List<GoalDetail> objectives)
	{
		bool hasRecipes = false;
		for (int i = 0; i < objectives.Count; i++)
		{
			if (objectives[i].GOAL_TYPE == GoalType.eRecipe)
			{
				hasRecipes = true;
				break;
			}
		}

		int j = 0;
		if (hasRecipes)
		{
			j = 1;
		}
		
		for (int i = 0; i < objectives.Count; i++)
		{
			if (objectives[i].GOAL_TYPE != GoalType.eRecipe)
			{
				if (objectives[i].GOAL_TYPE == GoalType.eBlockers)
				{
					IngredientBlockers blocker =
						(IngredientBlockers) objectives[i].SubType;

					if (blocker == IngredientBlockers.eRainbowCake && prevCountValue[j] != objectives[i].COUNT)
					{
						textObjective_Count[j].text = (prevCountValue[j] - 1) > 0 ? (prevCountValue[j] - 1).ToString() : 0.ToString();

						GameObject tempTickImage = null;
						Boolean runAnim = false; //Checks whether the Goal Tick animation needs to Start or not

						if (prevCountValue[j] - 1 == 0)
						{
							tempTickImage = CompleateImg[j].gameObject;
							runAnim = true;
							textObjective_Count[j].gameObject.SetActive(false);
						}
						else
						{
							textObjective_Count[j].gameObject.SetActive(true);
							objGoals[j].gameObject.SetActive(true);
							objGoalsBase[j].gameObject.SetActive(true);
							BaseGoals[j].gameObject.SetActive(true);
							objGoals[j].sprite = RYCellDisplayManager.SharedInstance().getGoalSprites(GoalType.eBlockers, objectives[i].SubType, RYGridConfigManger.Instance().getCurrentLevelIngredientSet());
						}
						prevCountValue[j]--;
						prevCountValue[j] = prevCountValue[j] >= 0 ? prevCountValue[j] : 0;

						if (this.gameObject.activeSelf)
						{
							var gridManager = GameSceneManager.SharedInstance().mGridManager;
							if (gridManager != null && gridManager.GRID_PLAY_STARTED && !mSplashScreen.activeSelf && !mHintTemplate.gameObject.activeSelf
								&& m_leftPanel.activeSelf && mLeftPanel.alpha == 1)
							{
								RYHudEffect mHudEffect = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableHudEffect();
								mHudEffect.startAnimation(objGoals[j].transform.gameObject.transform.position, IngredientsType.eNone, runAnim);
							}

							StartCoroutine(PlayGoalPunchAnimation(objGoals[j].transform.gameObject, tempTickImage));
						}
					}
					j = j + 1;
				}
				else if (objectives[i].GOAL_TYPE == GoalType.eCollectible)
				{
					j = j + 1;
				}
				else
				{
					j = j + 1;
				}
			}
		}
	}

	/// <summary>
	/// One-step decrement for grocery bag blocker slots; the slot walk and guards are the same as
	/// in UpdatePizzaBlockerObjectives.
	/// </summary>
	public void UpdateGroceryBagObjectives(List<GoalDetail> objectives)
	{
		bool hasRecipes = false;
		for (int i = 0; i < objectives.Count; i++)
		{
			if (objectives[i].GOAL_TYPE == GoalType.eRecipe)
			{
				hasRecipes = true;
				break;
			}
		}

		int j = 0;
		if (hasRecipes)
		{
			j = 1;
		}
		
		for (int i = 0; i < objectives.Count; i++)
		{
			if (objectives[i].GOAL_TYPE != GoalType.eRecipe)
			{
				if (objectives[i].GOAL_TYPE == GoalType.eBlockers)
				{
					IngredientBlockers blocker =
						(IngredientBlockers) objectives[i].SubType;

					if (blocker == IngredientBlockers.eGroceryBag && prevCountValue[j] != objectives[i].COUNT)
					{
						textObjective_Count[j].text = (prevCountValue[j] - 1) > 0 ? (prevCountValue[j] - 1).ToString() : 0.ToString();

						GameObject tempTickImage = null;
						Boolean runAnim = false; //Checks whether the Goal Tick animation needs to Start or not

						if (prevCountValue[j] - 1 == 0)
						{
							tempTickImage = CompleateImg[j].gameObject;
							runAnim = true;
							textObjective_Count[j].gameObject.SetActive(false);
						}
						else
						{
							textObjective_Count[j].gameObject.SetActive(true);
							objGoals[j].gameObject.SetActive(true);
							objGoalsBase[j].gameObject.SetActive(true);
							BaseGoals[j].gameObject.SetActive(true);
							objGoals[j].sprite = RYCellDisplayManager.SharedInstance().getGoalSprites(GoalType.eBlockers, objectives[i].SubType, RYGridConfigManger.Instance().getCurrentLevelIngredientSet());
						}
						prevCountValue[j]--;
						prevCountValue[j] = prevCountValue[j] >= 0 ? prevCountValue[j] : 0;

						if (this.gameObject.activeSelf)
						{
							var gridManager = GameSceneManager.SharedInstance().mGridManager;
							if (gridManager != null && gridManager.GRID_PLAY_STARTED && !mSplashScreen.activeSelf && !mHintTemplate.gameObject.activeSelf
								&& m_leftPanel.activeSelf && mLeftPanel.alpha == 1)
							{
								RYHudEffect mHudEffect = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableHudEffect();
								mHudEffect.startAnimation(objGoals[j].transform.gameObject.transform.position, IngredientsType.eNone, runAnim);
							}

							StartCoroutine(PlayGoalPunchAnimation(objGoals[j].transform.gameObject, tempTickImage));
						}
					}
					j = j + 1;
				}
				else if (objectives[i].GOAL_TYPE == GoalType.eCollectible)
				{
					j = j + 1;
				}
				else
				{
					j = j + 1;
				}
			}
		}
	}

	/// <summary>
	/// One-step decrement for stationary chicken egg blocker slots; OnEnable subscribes it to
	/// ChickenEggObjectiveUpdate.
	/// </summary>
	void UpdateChickenEggBlockerObjectives(List<GoalDetail> objectives)
	{
		bool hasRecipes = false;
		for(int i=0; i<objectives.Count; i++)
		{
			if(objectives[i].GOAL_TYPE == GoalType.eRecipe)
			{
				hasRecipes = true;
				break;
			}
		}
		
		int j = 0;
		if(hasRecipes)
		{
			j = 1;
		}
		
		for(int i=0; i<objectives.Count; i++)
		{
			if(objectives[i].GOAL_TYPE != GoalType.eRecipe)
			{
				if(objectives[i].GOAL_TYPE == GoalType.eBlockers)
				{
					IngredientBlockers blocker =
						(IngredientBlockers)objectives[i].SubType;

					if (blocker == IngredientBlockers.eStationaryChickenEgg && prevCountValue[j] != objectives[i].COUNT)
					{
						textObjective_Count[j].text = (prevCountValue[j] - 1) > 0 ? (prevCountValue[j] - 1).ToString() : 0.ToString();

						GameObject tempTickImage = null;
						Boolean runAnim = false; //Checks whether the Goal Tick animation needs to Start or not

						if (prevCountValue[j] - 1 == 0)
						{
							tempTickImage = CompleateImg[j].gameObject;
							runAnim = true;
							textObjective_Count[j].gameObject.SetActive(false);
						}
						else
						{
							textObjective_Count[j].gameObject.SetActive(true);
							objGoals[j].gameObject.SetActive(true);
							objGoalsBase[j].gameObject.SetActive(true);
							BaseGoals[j].gameObject.SetActive(true);
							objGoals[j].sprite = RYCellDisplayManager.SharedInstance().getGoalSprites(GoalType.eBlockers, objectives[i].SubType, RYGridConfigManger.Instance().getCurrentLevelIngredientSet());
						}
						prevCountValue[j]--;
						prevCountValue[j] = prevCountValue[j] >= 0 ? prevCountValue[j] : 0;

						if (this.gameObject.activeSelf)
						{
							var gridManager = GameSceneManager.SharedInstance().mGridManager;
							if (gridManager != null && gridManager.GRID_PLAY_STARTED && !mSplashScreen.activeSelf && !mHintTemplate.gameObject.activeSelf
								&& m_leftPanel.activeSelf && mLeftPanel.alpha == 1)
							{
								RYHudEffect mHudEffect = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableHudEffect();
								mHudEffect.startAnimation(objGoals[j].transform.gameObject.transform.position, IngredientsType.eNone, runAnim);
							}

							StartCoroutine(PlayGoalPunchAnimation(objGoals[j].transform.gameObject, tempTickImage));
						}
					}
					j = j + 1;
				}
				else if(objectives[i].GOAL_TYPE == GoalType.eCollectible)
				{
					j = j + 1;
				}
				else
				{
					j = j + 1;
				}
			}
		}
	}

	/// <summary>
	/// General form of the per-blocker updaters, with the blocker to step down passed in; any other
	/// goal only advances j.
	/// </summary>
	public void UpdateBlockerObjectives(List<GoalDetail> objectives, IngredientBlockers blockerType)
	{
		bool hasRecipes = false;
		for(int i=0; i<objectives.Count; i++)
		{
			if(objectives[i].GOAL_TYPE == GoalType.eRecipe)
			{
				hasRecipes = true;
				break;
			}
		}
		
		int j = 0;
		if(hasRecipes)
		{
			j = 1;
		}
		
		for(int i=0; i<objectives.Count; i++)
		{
			if(objectives[i].GOAL_TYPE != GoalType.eRecipe)
			{
				if(objectives[i].GOAL_TYPE == GoalType.eBlockers)
				{
					IngredientBlockers blocker =
						(IngredientBlockers)objectives[i].SubType;

					if (blocker == blockerType && prevCountValue[j] != objectives[i].COUNT)
					{
						textObjective_Count[j].text = (prevCountValue[j] - 1) > 0 ? (prevCountValue[j] - 1).ToString() : 0.ToString();

						GameObject tempTickImage = null;
						Boolean runAnim = false; //Checks whether the Goal Tick animation needs to Start or not

						if (prevCountValue[j] - 1 == 0)
						{
							tempTickImage = CompleateImg[j].gameObject;
							runAnim = true;
							textObjective_Count[j].gameObject.SetActive(false);
						}
						else
						{
							textObjective_Count[j].gameObject.SetActive(true);
							objGoals[j].gameObject.SetActive(true);
							objGoalsBase[j].gameObject.SetActive(true);
							BaseGoals[j].gameObject.SetActive(true);
							objGoals[j].sprite = RYCellDisplayManager.SharedInstance().getGoalSprites(GoalType.eBlockers, objectives[i].SubType, RYGridConfigManger.Instance().getCurrentLevelIngredientSet());
						}
						prevCountValue[j]--;
						prevCountValue[j] = prevCountValue[j] >= 0 ? prevCountValue[j] : 0;

						if (this.gameObject.activeSelf)
						{
							var gridManager = GameSceneManager.SharedInstance().mGridManager;
							if (gridManager != null && gridManager.GRID_PLAY_STARTED && !mSplashScreen.activeSelf && !mHintTemplate.gameObject.activeSelf
								&& m_leftPanel.activeSelf && mLeftPanel.alpha == 1)
							{
								RYHudEffect mHudEffect = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableHudEffect();
								mHudEffect.startAnimation(objGoals[j].transform.gameObject.transform.position, IngredientsType.eNone, runAnim);
							}

							StartCoroutine(PlayGoalPunchAnimation(objGoals[j].transform.gameObject, tempTickImage));
						}
					}
					j = j + 1;
				}
				else if(objectives[i].GOAL_TYPE == GoalType.eCollectible)
				{
					j = j + 1;
				}
				else
				{
					j = j + 1;
				}
			}
		}
	}

	/// <summary>
	/// One-step decrement for pumpkin blocker slots; the slot walk and guards are the same as in
	/// UpdatePizzaBlockerObjectives.
	/// </summary>
	public void UpdatePumpkinBlockerObjectives(List<GoalDetail> objectives)
	{
		bool hasRecipes = false;
		for(int i=0; i<objectives.Count; i++)
		{
			if(objectives[i].GOAL_TYPE == GoalType.eRecipe)
			{
				hasRecipes = true;
				break;
			}
		}
		
		int j = 0;
		if(hasRecipes)
		{
			j = 1;
		}
		
		for(int i=0; i<objectives.Count; i++)
		{
			if(objectives[i].GOAL_TYPE != GoalType.eRecipe)
			{
				if(objectives[i].GOAL_TYPE == GoalType.eBlockers)
				{
					IngredientBlockers blocker =
						(IngredientBlockers)objectives[i].SubType;

					if (blocker == IngredientBlockers.ePumpkin && prevCountValue[j] != objectives[i].COUNT)
					{
						textObjective_Count[j].text = (prevCountValue[j] - 1) > 0 ? (prevCountValue[j] - 1).ToString() : 0.ToString();

						GameObject tempTickImage = null;
						Boolean runAnim = false; //Checks whether the Goal Tick animation needs to Start or not

						if (prevCountValue[j] - 1 == 0)
						{
							tempTickImage = CompleateImg[j].gameObject;
							runAnim = true;
							textObjective_Count[j].gameObject.SetActive(false);
						}
						else
						{
							textObjective_Count[j].gameObject.SetActive(true);
							objGoals[j].gameObject.SetActive(true);
							objGoalsBase[j].gameObject.SetActive(true);
							BaseGoals[j].gameObject.SetActive(true);
							objGoals[j].sprite = RYCellDisplayManager.SharedInstance().getGoalSprites(GoalType.eBlockers, objectives[i].SubType, RYGridConfigManger.Instance().getCurrentLevelIngredientSet());
						}
						prevCountValue[j]--;
						prevCountValue[j] = prevCountValue[j] >= 0 ? prevCountValue[j] : 0;

						if (this.gameObject.activeSelf)
						{
							var gridManager = GameSceneManager.SharedInstance().mGridManager;
							if (gridManager != null && gridManager.GRID_PLAY_STARTED && !mSplashScreen.activeSelf && !mHintTemplate.gameObject.activeSelf
								&& m_leftPanel.activeSelf && mLeftPanel.alpha == 1)
							{
								RYHudEffect mHudEffect = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableHudEffect();
								mHudEffect.startAnimation(objGoals[j].transform.gameObject.transform.position, IngredientsType.eNone, runAnim);
							}

							StartCoroutine(PlayGoalPunchAnimation(objGoals[j].transform.gameObject, tempTickImage));
						}
					}
					j = j + 1;
				}
				else if(objectives[i].GOAL_TYPE == GoalType.eCollectible)
				{
					j = j + 1;
				}
				else
				{
					j = j + 1;
				}
			}
		}
	}
	
	/// <summary>
	/// Steps hidden-object slots down by one, only for the candy and marshmallow variations, using
	/// the hidden-object goal sprite; other hidden objects only advance j.
	/// </summary>
	public void updateHiddenObjectGoalsPanel(List<GoalDetail> objectives)
	{
		bool hasRecipes = false;
		for(int i=0; i<objectives.Count; i++)
		{
			if(objectives[i].GOAL_TYPE == GoalType.eRecipe)
			{
				hasRecipes = true;
				break;
			}
		}
		
		int j = 0;
		if(hasRecipes)
		{
			j = 1;
		}
		
		for(int i=0; i<objectives.Count; i++)
		{
			if(objectives[i].GOAL_TYPE != GoalType.eRecipe)
			{
				if(objectives[i].GOAL_TYPE == GoalType.eHiddenObject)
				{
					HiddenObjectVariations hiddenObject =
						(HiddenObjectVariations)objectives[i].SubType;

					if (hiddenObject == HiddenObjectVariations.eCandy ||
					    hiddenObject == HiddenObjectVariations.eMarshamallow)
					{
						if (prevCountValue[j] != objectives[i].COUNT)
						{
							textObjective_Count[j].text = (prevCountValue[j] - 1) > 0 ? (prevCountValue[j] - 1).ToString() : 0.ToString();

							GameObject tempTickImage = null;
							Boolean runAnim = false; //Checks whether the Goal Tick animation needs to Start or not

							if (prevCountValue[j] - 1 == 0)
							{
								tempTickImage = CompleateImg[j].gameObject;
								runAnim = true;
								textObjective_Count[j].gameObject.SetActive(false);
							}
							else
							{
								textObjective_Count[j].gameObject.SetActive(true);
								objGoals[j].gameObject.SetActive(true);
								objGoalsBase[j].gameObject.SetActive(true);
								BaseGoals[j].gameObject.SetActive(true);
								objGoals[j].sprite = RYCellDisplayManager.SharedInstance().getGoalSprites(GoalType.eHiddenObject, objectives[i].SubType, RYGridConfigManger.Instance().getCurrentLevelIngredientSet());
							}
							prevCountValue[j]--;
							prevCountValue[j] = prevCountValue[j] >= 0 ? prevCountValue[j] : 0;

							if (this.gameObject.activeSelf)
							{
								var gridManager = GameSceneManager.SharedInstance().mGridManager;
								if (gridManager != null && gridManager.GRID_PLAY_STARTED && !mSplashScreen.activeSelf && !mHintTemplate.gameObject.activeSelf
									&& m_leftPanel.activeSelf && mLeftPanel.alpha == 1)
								{
									RYHudEffect mHudEffect = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableHudEffect();
									mHudEffect.startAnimation(objGoals[j].transform.gameObject.transform.position, IngredientsType.eNone, runAnim);
								}

								StartCoroutine(PlayGoalPunchAnimation(objGoals[j].transform.gameObject, tempTickImage));
							}
						}
					}
					j = j + 1;
				}
				else if(objectives[i].GOAL_TYPE == GoalType.eCollectible)
				{
					j = j + 1;
				}
				else
				{
					j = j + 1;
				}
			}
		}
	}
	
	/// <summary>
	/// One-step decrement for candy basket blocker slots; the slot walk and guards are the same as
	/// in UpdatePizzaBlockerObjectives.
	/// </summary>
	public void UpdateBasketBlockerObjectives(List<GoalDetail> objectives)
	{
		bool hasRecipes = false;
		for(int i=0; i<objectives.Count; i++)
		{
			if(objectives[i].GOAL_TYPE == GoalType.eRecipe)
			{
				hasRecipes = true;
				break;
			}
		}
		
		int j = 0;
		if(hasRecipes)
		{
			j = 1;
		}
		
		for(int i=0; i<objectives.Count; i++)
		{
			if(objectives[i].GOAL_TYPE != GoalType.eRecipe)
			{
				if(objectives[i].GOAL_TYPE == GoalType.eBlockers)
				{
					IngredientBlockers blocker =
						(IngredientBlockers)objectives[i].SubType;

					if (blocker == IngredientBlockers.eCandyBasket && prevCountValue[j] != objectives[i].COUNT)
					{
						textObjective_Count[j].text = (prevCountValue[j] - 1) > 0 ? (prevCountValue[j] - 1).ToString() : 0.ToString();

						GameObject tempTickImage = null;
						Boolean runAnim = false; //Checks whether the Goal Tick animation needs to Start or not

						if (prevCountValue[j] - 1 == 0)
						{
							tempTickImage = CompleateImg[j].gameObject;
							runAnim = true;
							textObjective_Count[j].gameObject.SetActive(false);
						}
						else
						{
							textObjective_Count[j].gameObject.SetActive(true);
							objGoals[j].gameObject.SetActive(true);
							objGoalsBase[j].gameObject.SetActive(true);
							BaseGoals[j].gameObject.SetActive(true);
							objGoals[j].sprite = RYCellDisplayManager.SharedInstance().getGoalSprites(GoalType.eBlockers, objectives[i].SubType, RYGridConfigManger.Instance().getCurrentLevelIngredientSet());
						}
						prevCountValue[j]--;
						prevCountValue[j] = prevCountValue[j] >= 0 ? prevCountValue[j] : 0;

						if (this.gameObject.activeSelf)
						{
							var gridManager = GameSceneManager.SharedInstance().mGridManager;
							if (gridManager != null && gridManager.GRID_PLAY_STARTED && !mSplashScreen.activeSelf && !mHintTemplate.gameObject.activeSelf
								&& m_leftPanel.activeSelf && mLeftPanel.alpha == 1)
							{
								RYHudEffect mHudEffect = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableHudEffect();
								mHudEffect.startAnimation(objGoals[j].transform.gameObject.transform.position, IngredientsType.eNone, runAnim);
							}

							StartCoroutine(PlayGoalPunchAnimation(objGoals[j].transform.gameObject, tempTickImage));
						}
					}
					j = j + 1;
				}
				else if(objectives[i].GOAL_TYPE == GoalType.eCollectible)
				{
					j = j + 1;
				}
				else
				{
					j = j + 1;
				}
			}
		}
	}

	/// <summary>
	/// Steps down any slot whose blocker is one of the six counter-blocker kinds; OnEnable
	/// subscribes it to CounterBlockerObjectivesUpdate.
	/// </summary>
	void UpdateCounterBlockerObjectives(List<GoalDetail> objectives)
	{
		bool hasRecipes = false;
		for (int i = 0; i < objectives.Count; i++)
		{
			if (objectives[i].GOAL_TYPE == GoalType.eRecipe)
			{
				hasRecipes = true;
				break;
			}
		}

		int j = 0;
		if (hasRecipes)
		{
			j = 1;
		}

		for (int i = 0; i < objectives.Count; i++)
		{
			if (objectives[i].GOAL_TYPE != GoalType.eRecipe)
			{
				if (objectives[i].GOAL_TYPE == GoalType.eBlockers)
				{
					IngredientBlockers blocker =
						(IngredientBlockers) objectives[i].SubType;

					if (blocker == IngredientBlockers.eMovingCounterBlocker ||
					    blocker == IngredientBlockers.eStagnantCounterBlocker ||
					    blocker == IngredientBlockers.eNormalCounterBlocker
					    || blocker == IngredientBlockers.eColorMovingCounterBlocker ||
					    blocker == IngredientBlockers.eColorStagnantCounterBlocker ||
					    blocker == IngredientBlockers.eColorNormalCounterBlocker)
					{
						if (prevCountValue[j] != objectives[i].COUNT)
						{
							textObjective_Count[j].text = (prevCountValue[j] - 1) > 0
								? (prevCountValue[j] - 1).ToString()
								: 0.ToString();

							GameObject tempTickImage = null;
							Boolean runAnim = false; //Checks whether the Goal Tick animation needs to Start or not

							if (prevCountValue[j] - 1 == 0)
							{
								tempTickImage = CompleateImg[j].gameObject;
								runAnim = true;
								textObjective_Count[j].gameObject.SetActive(false);
							}
							else
							{
								textObjective_Count[j].gameObject.SetActive(true);
								objGoals[j].gameObject.SetActive(true);
								objGoalsBase[j].gameObject.SetActive(true);
								BaseGoals[j].gameObject.SetActive(true);
								objGoals[j].sprite = RYCellDisplayManager.SharedInstance().getGoalSprites(GoalType.eBlockers, objectives[i].SubType, RYGridConfigManger.Instance().getCurrentLevelIngredientSet());
							}

							prevCountValue[j]--;
							prevCountValue[j] = prevCountValue[j] >= 0
								? prevCountValue[j]
								: 0;

							if (this.gameObject.activeSelf)
							{
								var gridManager = GameSceneManager.SharedInstance().mGridManager;
								if (gridManager != null && gridManager.GRID_PLAY_STARTED && !mSplashScreen.activeSelf && !mHintTemplate.gameObject.activeSelf
									&& m_leftPanel.activeSelf && mLeftPanel.alpha == 1)
								{
									RYHudEffect mHudEffect = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableHudEffect();
									mHudEffect.startAnimation(objGoals[j].transform.gameObject.transform.position, IngredientsType.eNone, runAnim);
								}

								StartCoroutine(PlayGoalPunchAnimation(objGoals[j].transform.gameObject, tempTickImage));
							}
						}
					}
					j = j + 1;
				}
				else if (objectives[i].GOAL_TYPE == GoalType.eCollectible)
				{
					j = j + 1;
				}
				else
				{
					j = j + 1;
				}
			}
		}
	}

	/// <summary>
	/// Steps collectible slots down by one with the collectible sprite; OnEnable subscribes it to
	/// CollectibleObjectivesUpdate.
	/// </summary>
	void UpdateCollectibleObjectives(List<GoalDetail> objectives)
	{
		bool hasRecipes = false;
		for(int i=0; i<objectives.Count; i++)
		{
			if(objectives[i].GOAL_TYPE == GoalType.eRecipe)
			{
				hasRecipes = true;
				break;
			}
		}
		
		int j = 0;
		if(hasRecipes)
		{
			j = 1;
		}
		
		for(int i=0; i<objectives.Count; i++)
		{
			if(objectives[i].GOAL_TYPE != GoalType.eRecipe)
			{
				if(objectives[i].GOAL_TYPE == GoalType.eBlockers)
				{
					j = j+1;
				}
				else if(objectives[i].GOAL_TYPE == GoalType.eCollectible)
				{
					if (prevCountValue[j] != objectives[i].COUNT)
					{
						textObjective_Count[j].text = (prevCountValue[j] - 1) > 0 ? (prevCountValue[j] - 1).ToString() : 0.ToString();

						GameObject tempTickImage = null;
						Boolean runAnim = false; //Checks whether the Goal Tick animation needs to Start or not

						if (prevCountValue[j] - 1 == 0)
						{
							tempTickImage = CompleateImg[j].gameObject;
							runAnim = true;
							textObjective_Count[j].gameObject.SetActive(false);
						}
						else
						{
							textObjective_Count[j].gameObject.SetActive(true);
							objGoals[j].gameObject.SetActive(true);
							objGoalsBase[j].gameObject.SetActive(true);
							BaseGoals[j].gameObject.SetActive(true);
							objGoals[j].sprite = RYCellDisplayManager.SharedInstance().getGoalSprites(GoalType.eCollectible, objectives[i].SubType, RYGridConfigManger.Instance().getCurrentLevelIngredientSet());
						}
						prevCountValue[j]--;
						prevCountValue[j] = prevCountValue[j] >= 0 ? prevCountValue[j] : 0;

						if (this.gameObject.activeSelf)
						{
							var gridManager = GameSceneManager.SharedInstance().mGridManager;
							if (gridManager != null && gridManager.GRID_PLAY_STARTED && !mSplashScreen.activeSelf && !mHintTemplate.gameObject.activeSelf
								&& m_leftPanel.activeSelf && mLeftPanel.alpha == 1)
							{
								RYHudEffect mHudEffect = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableHudEffect();
								mHudEffect.startAnimation(objGoals[j].transform.gameObject.transform.position, IngredientsType.eNone, runAnim);
							}

							StartCoroutine(PlayGoalPunchAnimation(objGoals[j].transform.gameObject, tempTickImage));
						}
					}
					j = j+1;
				}
				else
				{
					j = j+1;
				}
			}
		}
	}

	#endregion
	
	/// <summary>
	/// Fills the goal slots at level start. All recipe goals add up into slot 0 with the recipe
	/// sprite. Other goals take the next slots in list order through SetObjGoals, which shows their
	/// real COUNT. Every border is turned on first, then collectible slots have their border turned
	/// off.
	/// </summary>
	void initializeObjectives(List<GoalDetail> objectives)
	{
		int recipeGoalCount = 0;
		bool recipeAvailable = false;
		for (int i = 0; i < objectives.Count; i++)
		{
			if (objectives[i].GOAL_TYPE == GoalType.eRecipe)
			{
				// Example: two recipe goals with counts 2 and 1 show 3 in slot 0.
				recipeGoalCount = recipeGoalCount + objectives[i].COUNT;
				recipeAvailable = true;
				textObjective_Count[0].gameObject.SetActive(true);
				objGoals[0].gameObject.SetActive(true);
				objGoalsBase[0].gameObject.SetActive(true);
				BaseGoals[0].gameObject.SetActive(true);
				objGoals[0].sprite = RYCellDisplayManager.SharedInstance().getGoalSprites(GoalType.eRecipe, 0, RYGridConfigManger.Instance().getCurrentLevelIngredientSet());
				
			}
		}

		int j = 0;
		if (recipeAvailable)
		{
			GameObject tempTickImage = null;

			if (recipeGoalCount <= 0)
			{
				tempTickImage = CompleateImg[0].gameObject;
				textObjective_Count[0].gameObject.SetActive(false);
			}
			else
			{
				textObjective_Count[0].gameObject.SetActive(true);
			}
			
			// After setDefaultGoalsImg has zeroed prevCountValue, a positive recipe total differs
			// from it, so it is written and punched.
			if (prevCountValue[0] != recipeGoalCount)
			{
				textObjective_Count[0].text = recipeGoalCount.ToString();
				prevCountValue[0] = recipeGoalCount;
				if (this.gameObject.activeSelf)
				{
					StartCoroutine(PlayGoalPunchAnimation(objGoals[0].transform.gameObject, tempTickImage));
				}
			}
			j = 1;
		}

		for (int k = 0; k < 3; k++)
		{
			objGoalsBorder[k].enabled = true;
		}

		for (int i = 0; i < objectives.Count; i++)
		{
			if (objectives[i].GOAL_TYPE != GoalType.eRecipe)
			{
				if (objectives[i].GOAL_TYPE == GoalType.eBlockers)
				{
					SetObjGoals(objectives, i, j, RYCellDisplayManager.SharedInstance().getGoalSprites(GoalType.eBlockers, objectives[i].SubType, RYGridConfigManger.Instance().getCurrentLevelIngredientSet()));
					j++;
				}
				else if (objectives[i].GOAL_TYPE == GoalType.eHiddenObject)
				{
					SetObjGoals(objectives, i, j, RYCellDisplayManager.SharedInstance().getGoalSprites(GoalType.eHiddenObject, objectives[i].SubType, RYGridConfigManger.Instance().getCurrentLevelIngredientSet()));
					j++;
				}
				else if (objectives[i].GOAL_TYPE == GoalType.eCollectible)
				{
					objGoalsBorder[j].enabled = false;
					SetObjGoals(objectives, i, j, RYCellDisplayManager.SharedInstance().getGoalSprites(GoalType.eCollectible, objectives[i].SubType, RYGridConfigManger.Instance().getCurrentLevelIngredientSet()));
					j++;
				}
				else
				{
					SetObjGoals(objectives, i, j, RYCellDisplayManager.SharedInstance().getGoalSprites(GoalType.eIngredient, objectives[i].SubType, RYGridConfigManger.Instance().getCurrentLevelIngredientSet()));
					j++;
				}
			}
		}
	}

	/// <summary>
	/// Refreshes only non-blocker, non-collectible goals whose subtype is 6, showing their real
	/// COUNT through SetObjGoals; every other non-recipe goal only advances j.
	/// </summary>
	void UpdateStarsObjectives(List<GoalDetail> objectives)
	{
		bool hasRecipes = false;
		for (int i = 0; i < objectives.Count; i++)
		{
			if (objectives[i].GOAL_TYPE == GoalType.eRecipe)
			{
				hasRecipes = true;
				break;
			}
		}

		int j = 0;
		if (hasRecipes)
		{
			j = 1;
		}
		
		for (int i = 0; i < objectives.Count; i++)
		{
			if (objectives[i].GOAL_TYPE != GoalType.eRecipe)
			{
				if (objectives[i].GOAL_TYPE == GoalType.eBlockers)
				{
					j = j + 1;
				}
				else if (objectives[i].GOAL_TYPE == GoalType.eCollectible)
				{
					j = j + 1;
				}
				else
				{
					if (objectives[i].SubType == 6)
					{
						SetObjGoals(objectives, i, j, RYCellDisplayManager.SharedInstance().getGoalSprites(GoalType.eIngredient, objectives[i].SubType, RYGridConfigManger.Instance().getCurrentLevelIngredientSet()));
					}
					j = j + 1;
				}
			}
		}
	}
	/// <summary>
	/// Linear search of mBlockerDoesntRequireImmediateGoalUpdate for the given blocker.
	/// </summary>
	private bool DoesntRequireImmediateUpdateInGoalUI(IngredientBlockers blocker)
	{
		bool DoesntRequireImmediateUpdate = false;
		for(int i=0; i< mBlockerDoesntRequireImmediateGoalUpdate.Length; i++)
		{
			if( mBlockerDoesntRequireImmediateGoalUpdate[i] == blocker)
			{
				DoesntRequireImmediateUpdate = true; 
				break;
			}
		}
		return DoesntRequireImmediateUpdate;
	}
	/// <summary>
	/// General refresh for recipe, blocker and ingredient slots. Recipe counts add up into slot 0,
	/// with a fly-in and punch when the total changes. Blockers in the deferred list are skipped,
	/// and so are ingredient goals with subtype 6 or a type in kItemTypesIngredients, which are
	/// left to other updaters. Collectible and hidden-object goals only advance j.
	/// </summary>
	void UpdateObjectives(List<GoalDetail> objectives)
	{
		int recipeGoalCount = 0;
		bool recipeAvailable = false;
		for (int i = 0; i < objectives.Count; i++)
		{
			if (objectives[i].GOAL_TYPE == GoalType.eRecipe)
			{
				recipeGoalCount = recipeGoalCount + objectives[i].COUNT;
				recipeAvailable = true;
				textObjective_Count[0].gameObject.SetActive(true);
				objGoals[0].gameObject.SetActive(true);
				objGoalsBase[0].gameObject.SetActive(true);
				BaseGoals[0].gameObject.SetActive(true);
			}
		}

		int j = 0;
		if (recipeAvailable)
		{
			GameObject tempTickImage = null;
			bool runAnim = false;

			if (recipeGoalCount <= 0)
			{
				runAnim = true;
				tempTickImage = CompleateImg[0].gameObject;
				textObjective_Count[0].gameObject.SetActive(false);
			}
			else
			{
				textObjective_Count[0].gameObject.SetActive(true);
			}

			if (prevCountValue[0] != recipeGoalCount)
			{
				textObjective_Count[0].text = recipeGoalCount.ToString();
				prevCountValue[0] = recipeGoalCount;
				if (this.gameObject.activeSelf)
				{
					var gridManager = GameSceneManager.SharedInstance().mGridManager;
					if (gridManager != null && gridManager.GRID_PLAY_STARTED && !mSplashScreen.activeSelf && !mHintTemplate.gameObject.activeSelf
						&& m_leftPanel.activeSelf && mLeftPanel.alpha == 1)
					{
						RYHudEffect mHudEffect = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableHudEffect();
						// j is still 0 here, so the fly-in targets the recipe slot.
						mHudEffect.startAnimation(objGoals[j].transform.gameObject.transform.position, IngredientsType.eNone, runAnim);
					}

					StartCoroutine(PlayGoalPunchAnimation(objGoals[0].transform.gameObject, tempTickImage));
				}
			}

			j = 1;
		}

		for (int i = 0; i < objectives.Count; i++)
		{
			if (objectives[i].GOAL_TYPE != GoalType.eRecipe)
			{
				if (objectives[i].GOAL_TYPE == GoalType.eBlockers)
				{
					IngredientBlockers blocker =
						(IngredientBlockers)objectives[i].SubType;
					if (!DoesntRequireImmediateUpdateInGoalUI(blocker))
					{
						SetObjGoals(objectives, i, j, RYCellDisplayManager.SharedInstance().getGoalSprites(GoalType.eBlockers, objectives[i].SubType, RYGridConfigManger.Instance().getCurrentLevelIngredientSet()));
					}

					j++;
				}
				else if (objectives[i].GOAL_TYPE == GoalType.eCollectible)
				{
					j++;
				}
				else if (objectives[i].GOAL_TYPE == GoalType.eHiddenObject)
				{
					j++;
				}
				else
				{
					if (objectives[i].SubType != 6 && !RYGamePlayer.SharedInstance().kItemTypesIngredients.Contains((IngredientsType)objectives[i].SubType))
					{
						SetObjGoals(objectives,i,j,RYCellDisplayManager.SharedInstance().getGoalSprites(GoalType.eIngredient,objectives[i].SubType,RYGridConfigManger.Instance().getCurrentLevelIngredientSet()));
					}

					j++;
				}
			}
        }
	}

	/// <summary>
	/// Writes a slot straight from objectives[i].COUNT when it differs from prevCountValue. A zero
	/// count hides the number and passes the tick image; any other count activates the slot visuals
	/// and sets mySprite. Ingredient goals pass their type to the HUD effect, others pass eNone. A
	/// null list throws ArgumentException.
	/// </summary>
	void SetObjGoals(List<GoalDetail> objectives, int i, int index, Sprite mySprite)
	{
		if (objectives != null)
		{
			if (prevCountValue[index] != objectives[i].COUNT)
			{
				textObjective_Count[index].text = objectives[i].COUNT.ToString();
				GameObject tempTickImage = null;

				Boolean
					runAnim = false; //Checks whether the Goal Tick animation needs to Start or not

				IngredientsType currentGoalType = IngredientsType.eNone;
				if (objectives[i].GOAL_TYPE == GoalType.eIngredient)
				{
					currentGoalType = (IngredientsType) objectives[i].SubType;
				}
				
				if (objectives[i].COUNT == 0)
				{
					tempTickImage = CompleateImg[index].gameObject;
					runAnim = true;
					textObjective_Count[index].gameObject.SetActive(false);
				}
				else
				{
					textObjective_Count[index].gameObject.SetActive(true);
					objGoals[index].gameObject.SetActive(true);
					objGoalsBase[index].gameObject.SetActive(true);
					BaseGoals[index].gameObject.SetActive(true);
					objGoals[index].sprite = mySprite;
				}
				prevCountValue[index] = objectives[i].COUNT;
				if (this.gameObject.activeSelf)
				{
					var gridManager = GameSceneManager.SharedInstance().mGridManager;
					if (gridManager != null && gridManager.GRID_PLAY_STARTED && !mSplashScreen.activeSelf && !mHintTemplate.gameObject.activeSelf
						&& m_leftPanel.activeSelf && mLeftPanel.alpha == 1 &&
					    GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism != null)
					{
						RYHudEffect mHudEffect = GameSceneManager.SharedInstance()
										 .mGridManager.m_piecesMechanism.getAvailableHudEffect();
						if (mHudEffect != null)
						{
							mHudEffect.startAnimation(objGoals[index].transform.gameObject.transform.position, currentGoalType, runAnim);
						}
					}

					StartCoroutine(PlayGoalPunchAnimation(objGoals[index].transform.gameObject, tempTickImage));
				}
			}
		}
		else
		{
			throw new System.ArgumentException("objectives NULL");
		}
    }

    /// <summary>
    /// After 0.2 s, scrolls the tray to position 2 over 0.6 s; LoadGame starts it only when the
    /// tray is in scrolling mode.
    /// </summary>
    public IEnumerator animateBoosters()
	{
		yield return new WaitForSeconds(0.2f);
		m_scrollController.ScrollTo(2, 0.6f);
	}

	/// <summary>
	/// Waits one frame, then activates the white panel and moves it to the given object's position;
	/// displayBoosterUsageUI has already placed it there while it was hidden.
	/// </summary>
	IEnumerator resetWhitePanelPos(GameObject obj)
	{
		yield return null;
		mBoosterUsageWhitePanel.gameObject.SetActive(true);
		mBoosterUsageWhitePanel.transform.position = obj.transform.position;
	}

	#region Update Functions

	/// <summary>
	/// Eases the shown percentage toward the bundle progress using Lerp with deltaTime times speed,
	/// rounded to an integer and capped at 100, then pushes it to every loading text. It never
	/// moves down. Example: shown 40, target 100, speed 1, deltaTime 0.02 gives Lerp 41.2, rounded
	/// to 41.
	/// </summary>
	void displayProgress()
	{
		if (mCurrentDisplayedPercentage <= mCurrentAssetBundleProgress)
		{
			mCurrentDisplayedPercentage = Mathf.RoundToInt(Mathf.Lerp(mCurrentDisplayedPercentage,
				mCurrentAssetBundleProgress, Time.deltaTime * mDisplayProgressSpeed));
			if (mCurrentDisplayedPercentage > 100)
			{
				mCurrentDisplayedPercentage = 100f;
			}
		}

		if (mLoadindTextAnimation != null)
		{
			for (int i = 0; i < mLoadindTextAnimation.Length; i++)
			{
				if (mLoadindTextAnimation != null)
				{
					mLoadindTextAnimation[i].UpdateLoadingText(mCurrentDisplayedPercentage);
				}
			}
		}
	}

	/// <summary>
	/// Every frame: updates the loading text, sets PAUSE_ON_VIEW to true whenever the pause
	/// background has any non-zero scale (including mid-tween), and refreshes each booster's
	/// display.
	/// </summary>
	public void Update()
	{
		displayProgress();

		if (m_pauseBg.transform.localScale == Vector3.zero)
		{
			RYGamePlayer.SharedInstance().PAUSE_ON_VIEW = false;
		}
		else
		{
			RYGamePlayer.SharedInstance().PAUSE_ON_VIEW = true;
		}

		updateInGameBoostersDisplay();
	}

	void updateInGameBoostersDisplay()
	{
		for (int i = 0; i < currentInGameBoosterUI.Count; i++)
		{
			currentInGameBoosterUI[i].updateInGameBoostersDisplay();
		}
	}

	#endregion

	#region Assets Download

	/// <summary>
	/// Shows a no-network simple dialogue without a close button; its close comes back through
	/// OnCloseSimpleDialogue, which retries the download.
	/// </summary>
	void displayNoNetworkDialogueForAssetDownload()
	{
		Debug.Log("Display No Network Dialog");
		Dictionary<string, object> type = new Dictionary<string, object>();
		type["alert_type"] = SimpleAlertTypes.eNoNetwork;
		type["title"] = "asset_download_title";
		type["should_enable_closebtn"] = false;
		type["desc"] = "asset_download_desc";

		if (RYUserInterfaceManager.SharedInstance() != null)
		{
			RYUserInterfaceManager.SharedInstance().mSimpleDialogue.DisplaySimpleDialogue(type);
		}
	}

	/// <summary>
	/// Blockers of the current level that come from asset bundles, without duplicates.
	/// </summary>
	List<IngredientBlockers> GetBlockerInLevelAssetBundle()
	{
		List<IngredientBlockers> allBlockersAndReturnFromBundle = new List<IngredientBlockers>();

		List<IngredientBlockers> allBlockers =
			RYGridConfigManger.Instance()
				.GetBlockersWhichAreAppearInThisLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL);

		for (int i = 0; i < allBlockers.Count; i++)
		{
			if (RYAssetBundleManager.SharedInstance().IsBlockerFromBundle(allBlockers[i]))
			{
				if (!allBlockersAndReturnFromBundle.Contains(allBlockers[i]))
				{
					allBlockersAndReturnFromBundle.Add(allBlockers[i]);
				}
			}
		}

		return allBlockersAndReturnFromBundle;
	}

	/// <summary>
	/// Collects the level's distinct recipe types plus the basket bundle and the level's bundle
	/// blockers. When more than five recipe bundles are loaded, it unloads all but these. It then
	/// decides whether any needed bundle is missing and would be requested, which switches the
	/// loading percentage on. Recipe bundles load first and, on success, blocker bundles. When both
	/// succeed, the cutscene path or LoadGame starts; any failure shows the no-network dialogue.
	/// </summary>
	private void downloadRecipeAssets()
	{
		mCurrentAssetBundleProgress = 0f;
		mLoadProgress = 0f;
		List<int> recipeIDs = RYGamePlayer.SharedInstance().GetAllRecipesIDsOfCurrentLevel();
		List<RecipeType> recipeTypes = new List<RecipeType>();
		if (recipeIDs != null)
		{
			for (int i = 0; i < recipeIDs.Count; i++)
			{
				RecipeType recipeType =
					(RecipeType)
					Convert.ToInt32(RYRecipeDetailManager.SharedInstance().GetRecipeDataFromParam(recipeIDs[i],
						RecipeParam.eRecipeType));
				if (!recipeTypes.Contains(recipeType))
				{
					recipeTypes.Add(recipeType);
				}
			}
		}

		// The basket bundle is always added, so the total below is at least one and
		// DownloadProgressUpdate never divides by zero.
		recipeTypes.Add(RecipeType.eBasket); //loading the Basket bundle too
		if (RYAssetBundleManager.SharedInstance().TotalRecipeBundleLoadedCount() > 5)
		{
			RYAssetBundleManager.SharedInstance().UnloadRecipesAssetBundlesExceptThese(recipeTypes);
		}

		List<IngredientBlockers> blockersAssets = GetBlockerInLevelAssetBundle();

		mTotalAssetsDownloadedSoFar = 0;
		// Denominator for the progress; each successful bundle callback adds one to the numerator
		// in DownloadProgressUpdate.
		mTotalAssetsToDownload = recipeTypes.Count + blockersAssets.Count;
		bool shouldDisplayLoading = false;
		if (mTotalAssetsToDownload > 0)
		{
			for (int i = 0; i < recipeTypes.Count; i++)
			{
				RemyAssetBundleType tempRecipeBundle = (RemyAssetBundleType)(Convert.ToInt32(recipeTypes[i]));
				string tempBundlePath = RYAssetBundleManager.SharedInstance().GetPathForAssetBundle(tempRecipeBundle);
				int version = Convert.ToInt32(RYConfigManager.SharedInstance().GetRecipesBundleDetails(recipeTypes[i],
					RecipeBundleDetails.eVersion));
				// A bundle switches the loading display on only if it isn't cached at its
				// configured version and its config marks it as a bundle to request; the first
				// such bundle ends the scan.
				if (!RYAssetBundleManager.SharedInstance().checkIfAssetAvailable(tempBundlePath, version))
				{
					bool willGenerateARequest = (bool) RYConfigManager.SharedInstance()
						.GetRecipesBundleDetails(recipeTypes[i], RecipeBundleDetails.eBundle);
					if (willGenerateARequest)
					{
						shouldDisplayLoading = true;
						break;
					}
				}
			}

			if (!shouldDisplayLoading)
			{
				for (int i = 0; i < blockersAssets.Count; i++)
				{
					if (RYAssetBundleManager.SharedInstance().IsBlockerFromBundle(blockersAssets[i]))
					{
						RemyAssetBundleType tempAssetType =
							RYAssetBundleManager.SharedInstance().GetAssetBundleType(blockersAssets[i]);
						string tempBundlePath =
							RYAssetBundleManager.SharedInstance()
								.GetPathForAssetBundle(
									RYAssetBundleManager.SharedInstance()
										.GetAssetBundleType(blockersAssets[i]));
						int version = Convert.ToInt32(RYConfigManager.SharedInstance()
							.GetIngredientBlockerBundleDetails(blockersAssets[i], RecipeBundleDetails.eVersion));
						if (!RYAssetBundleManager.SharedInstance().checkIfAssetAvailable(tempBundlePath, version))
						{
							bool willGenerateARequest = (bool) RYConfigManager.SharedInstance()
								.GetIngredientBlockerBundleDetails(blockersAssets[i], RecipeBundleDetails.eBundle);
							if (willGenerateARequest)
							{
								shouldDisplayLoading = true;
								break;
							}
						}
					}
				}
			}
		}
		else
		{
			shouldDisplayLoading = false;
		}

		RYGamePlayer.SharedInstance().SetShowLoadingPrecentage(shouldDisplayLoading);
		RYAssetBundleManager.SharedInstance()
			.LoadAllRequiredRecipeTypeBundles(recipeTypes,
				(val) => {
				if (val)
				{
					RYAssetBundleManager.SharedInstance().LoadAllRequiredIngredientBlockerBundles(blockersAssets,
						(val1) => {

							if (val1)
							{
								// The cutscene plays only on a first attempt; a try-again entry
								// goes straight to LoadGame.
								if (cutSceneType != CutSceneType.eNoCutScene && !isFromTryAgain)
								{
									setMovesPanleVisibility(false);
									// The tray is hidden by alpha, not deactivated; setTvStatusOff
									// sets the alpha back to 1.
									m_scrollView.gameObject.GetComponent<CanvasGroup>().alpha = 0f;
									isCutSceneBeforePlay = true;
									RYAnalyticsEventManager.SharedInstance().CutSceneEvent("cutscene_start");
									m_shouldShowTV = false;
									if (cutSceneType == CutSceneType.eCutScene_GingiMan)
									{
										// The TV frame is used only for this cutscene type, and
										// only when the journal feature is off.
										m_shouldShowTV = !RYConfigManager.SharedInstance().IsJournalEnabled();
									}

									prepareCutScene();
									StartCoroutine(setTvStatusOn());
								}
								else
								{
									StartCoroutine(LoadGame());
								}
							}
							else
							{
								displayNoNetworkDialogueForAssetDownload();
							}
						},
						(assetType, val1) => {
							DownloadProgressUpdate(assetType, val1);
						});
				}
				else
				{
					displayNoNetworkDialogueForAssetDownload();
				}
			}, (assetType, val) => { DownloadProgressUpdate(assetType, val); });
	}

	/// <summary>
	/// Subscribes the cutscene-complete handler again, because EventCutSceneCompleate removes it
	/// after each run. It then resets the goal slots and reads the level's cutscene type. With no
	/// cutscene, or on try-again, it hides the TV elements and shows the hint. Finally it resets
	/// the shown percentage and starts bundle loading.
	/// </summary>
	public override void OnDialogueEntryAnimationCompleted()
	{
		GameEventManager.Instance.EventCutSceneCompleate -= EventCutSceneCompleate;
		GameEventManager.Instance.EventCutSceneCompleate += EventCutSceneCompleate;
		m_CutSceneTextFx.gameObject.SetActive(false);
		RYSoundManager.SharedInstance().PlayBGMusic(AudioClips.mx_ingame);
		
		base.OnDialogueEntryAnimationCompleted();

		setDefaultGoalsImg();
		
		cutSceneType = RYGridConfigManger.Instance().getCutSceneType();
		
		if (cutSceneType == CutSceneType.eNoCutScene || isFromTryAgain)
		{
			isCutSceneBeforePlay = false;
			m_FullSkipButtonObj.SetActive(false);
            m_TapToSkipTextParent.SetActive(false);
            deactiveTvElement();
			mHintTemplate.gameObject.SetActive(false);
			m_scrollController.ScrollTo(0,0);
			updateInGameBoosterPosition();
			DisplayHintDetails();
		}

		mDisplayProgressSpeed = 1f;
		mCurrentDisplayedPercentage = 0;

		mAssetDownloadComplete = false;
		downloadRecipeAssets();
	}

	/// <summary>
	/// Failed callbacks leave the count as it is but still recompute the percentage. Example: 2 of
	/// 5 bundles done gives 40.
	/// </summary>
	void DownloadProgressUpdate(RemyAssetBundleType assetType, bool val)
	{
		if (val)
		{
			mTotalAssetsDownloadedSoFar = mTotalAssetsDownloadedSoFar + 1;
		}

		mCurrentAssetBundleProgress =
			((float) mTotalAssetsDownloadedSoFar / ((float) (mTotalAssetsToDownload))) * 100.0f;
	}

	/// <summary>
	/// Retries bundle loading only when a grid exists and loading hasn't completed; LoadGame sets
	/// mAssetDownloadComplete as soon as it starts.
	/// </summary>
	void OnConnectedToInternet()
	{
		if ((GameSceneManager.SharedInstance().mGridManager != null) && (!mAssetDownloadComplete))
		{
			downloadRecipeAssets();
		}
	}

	/// <summary>
	/// Only the no-network alert triggers a retry; other alert types are ignored.
	/// </summary>
	void OnCloseSimpleDialogue(int inType)
	{
		SimpleAlertTypes type = (SimpleAlertTypes) inType;
		switch (type)
		{
			case SimpleAlertTypes.eNoNetwork:
				OnConnectedToInternet();
				break;
			default:
				break;
		}
	}
	#endregion

	/// <summary>
	/// Sets the scene up for the cutscene. It hides the hint and splash and splits the localised
	/// cutscene text into lines. It starts the environment with its items hidden, adjusts the
	/// kitchen set for the cutscene type, and builds the grid in cutscene mode with its gradient
	/// faded to 0. When the TV is used, every TV border and mask takes the level's grid background.
	/// Every type except GingiMan creates its recipe here.
	/// </summary>
	void prepareCutScene()
	{
		mHintTemplate.gameObject.SetActive(false);
		m_scrollController.ScrollTo(0,0);
		updateInGameBoosterPosition();
		mSplashScreen.SetActive(false);
		var localizedCutSceneRawTextString = RYLocalizationManager.SharedInstance().getLocalizedString(m_lvlCmpltAlertScreen.GetCutSceneStringKey(cutSceneType));
		string[] separator = {"\r\n"};
		// Only CRLF separators split the text, and empty entries are dropped; text stored with
		// bare LF stays on one line.
		totalCutsceneLines = localizedCutSceneRawTextString.Split(separator, StringSplitOptions.RemoveEmptyEntries);
		m_SkipText.text = RYLocalizationManager.SharedInstance().getLocalizedString("skip");
		RYEnvtCamController.SharedInstance().setCameraState(RYEnvtCamController.CameraState.eGamePlay, isCutSceneBeforePlay);
		GameSceneManager.SharedInstance().mEnvtSystem.StartEnvtSystem();
		GameSceneManager.SharedInstance().mEnvtSystem.SetActiveStatusOfItems(false);
		if (cutSceneType == CutSceneType.eCutSceneLvl_1)
		{
			GameSceneManager.SharedInstance().mEnvtSystem.UpdateKetchenSetForCutscean(false);
		}
		
		if (cutSceneType == CutSceneType.eCutScene_GingiMan)
		{
			GameSceneManager.SharedInstance().mEnvtSystem.UpdateKetchenSetForGingiManCutscene(true);
		}
		
		if (cutSceneType == CutSceneType.eCutsceneBunny)
		{
			GameSceneManager.SharedInstance().mEnvtSystem.UpdateKetchenSetForGingiManCutscene(true);
		}
		GameSceneManager.SharedInstance().mEnvtSystem.AdjustFlame(true);
		RYAssetBundleManager.SharedInstance().UnloadAllComicStripAssetBundles();
		GameSceneManager.SharedInstance().mGridManager.StartGrid(isCutSceneBeforePlay);
		GameSceneManager.SharedInstance().mGridManager.createGridBackGround(isCutSceneBeforePlay);
		GameSceneManager.SharedInstance().mGridManager.ChangeGradientAlpha(0f, 0.1f);

		if (m_shouldShowTV)
		{
			m_TvBorderGradient.gameObject.SetActive(true);
			m_TvImage.SetActive(true);
			m_TvOnOffImage.gameObject.SetActive(true);
			m_TvImage.transform.localScale = Vector3.one;
			m_TvImageLeft.color = new Color(1f, 1f, 1f, 1f);
			m_TvImageRight.color = new Color(1f, 1f, 1f, 1f);
			m_TVImageShine.gameObject.SetActive(true);

			SetDefaultTopSideTvBorder();
			GridColor color = RYGridConfigManger.Instance().getGridColorForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL);

			for (int i = 0; i < m_TvBorders.Length; i++)
			{
				m_TvBorders[i].mRect.gameObject.SetActive(true);
				m_TvBorders[i].mImage.color = RYCellDisplayManager.SharedInstance().getGridBackgroundSpriteColor(color);
				m_TvBorders[i].mImage.sprite = RYCellDisplayManager.SharedInstance().getGridBackgroundSprite(color);
			}

			m_TvMaskParent.SetActive(true);
			m_MaskGridImg[0].gameObject.SetActive(true);
			m_MaskGridImg[0].color = RYCellDisplayManager.SharedInstance().getGridBackgroundSpriteColor(color);
			m_MaskGridImg[0].sprite = RYCellDisplayManager.SharedInstance().getGridBackgroundSprite(color);
			m_MaskGridImg[1].gameObject.SetActive(true);
			m_MaskGridImg[1].color = RYCellDisplayManager.SharedInstance().getGridBackgroundSpriteColor(color);
			m_MaskGridImg[1].sprite = RYCellDisplayManager.SharedInstance().getGridBackgroundSprite(color);

			float cameraRatio = Camera.main.aspect;
			// The extra side borders appear only on wider screens, with an aspect of 0.75 or more;
			// a 3:4 screen is exactly 0.75.
			if (cameraRatio >= 0.75f)
			{
				m_TvBorderExtraLeft.color = RYCellDisplayManager.SharedInstance().getGridBackgroundSpriteColor(color);
				m_TvBorderExtraLeft.sprite = RYCellDisplayManager.SharedInstance().getGridBackgroundSprite(color);
				m_TvBorderExtraRight.color = RYCellDisplayManager.SharedInstance().getGridBackgroundSpriteColor(color);
				m_TvBorderExtraRight.sprite = RYCellDisplayManager.SharedInstance().getGridBackgroundSprite(color);
				m_TvBorderExtraLeft.gameObject.SetActive(true);
				m_TvBorderExtraRight.gameObject.SetActive(true);
			}
			else
			{
				m_TvBorderExtraLeft.gameObject.SetActive(false);
				m_TvBorderExtraRight.gameObject.SetActive(false);
			}
		}

		if (cutSceneType != CutSceneType.eCutScene_GingiMan)
		{
			GameSceneManager.SharedInstance().CreateRecipe(isCutSceneBeforePlay,false);
		}
	}

	/// <summary>
	/// Hides every TV-frame element that prepareCutScene may have shown.
	/// </summary>
	void deactiveTvElement()
	{
		m_TvBorderGradient.gameObject.SetActive(false);
		m_TvImage.SetActive(false);
		m_TvOnOffImage.gameObject.SetActive(false);
		for (int i = 0; i < m_TvBorders.Length; i++)
		{
			m_TvBorders[i].mRect.gameObject.SetActive(false);
		}
		m_TvMaskParent.SetActive(false);
		m_MaskGridImg[0].gameObject.SetActive(false);
		m_MaskGridImg[1].gameObject.SetActive(false);
		m_TvBorderExtraLeft.gameObject.SetActive(false);
		m_TvBorderExtraRight.gameObject.SetActive(false);
	}


	/// <summary>
	/// Two-tap skip. The first tap shows the tap-to-skip prompt. A second tap while the prompt is
	/// visible stops the cutscene, runs the completion path as skipped, and logs a skip event
	/// instead of an end event.
	/// </summary>
	public void OnClickedFullSkipButton()
	{
		if (m_TapToSkipTextParent.activeSelf)
		{
			m_TapToSkipTextParent.SetActive(false);
			m_FullSkipButtonObj.SetActive(false);
			m_lvlCmpltAlertScreen.StopPlayCutScene();
			EventCutSceneCompleate(true);
			RYAnalyticsEventManager.SharedInstance().CutSceneEvent("cutscene_skip");
		}
		else
		{
			m_TapToSkipText.text = RYLocalizationManager.SharedInstance().getLocalizedString("tap_to_skip");
			m_TapToSkipTextParent.SetActive(true);
			m_TapToSkipText.color = new Color(42f / 255f, 206 / 255f, 203 / 255f, 1f);
		}
	}

	/// <summary>
	/// With the TV: plays the sound, shows frames 0 and 1 for 0.2 s each, then flips frame 2
	/// vertically 14 times at 0.02 s steps. It then starts the cutscene animation and hides the
	/// overlay before playCutScene. Without the TV: starts the animation, waits 0.02 s and plays.
	/// </summary>
	IEnumerator setTvStatusOn()
	{
		if (m_shouldShowTV)
		{
			RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_tv_start_end);
			float waitTime = 0.5f;
			m_TvOnOffImage.sprite = m_TvOnOffSprites[0];
			waitTime = 0.2f;
			yield return new WaitForSeconds(waitTime);

			m_TvOnOffImage.sprite = m_TvOnOffSprites[1];
			yield return new WaitForSeconds(waitTime);

			m_TvOnOffImage.sprite = m_TvOnOffSprites[2];

			float filpValue = 1f;

			for (int i = 0; i < 14; i++)
			{
				m_TvOnOffImage.transform.localScale = new Vector3(1f, filpValue, 1f);
				filpValue = -filpValue;
				yield return new WaitForSeconds(0.02f);
			}

			m_lvlCmpltAlertScreen.StartCutSceneAnimation(cutSceneType);
			yield return new WaitForSeconds(0.02f);
			m_TvOnOffImage.gameObject.SetActive(false);

			playCutScene();
			yield return null;
		}
		else
		{
			m_lvlCmpltAlertScreen.StartCutSceneAnimation(cutSceneType);
			yield return new WaitForSeconds(0.02f);
			playCutScene();
		}
	}

	/// <summary>
	/// Shows the skip button and starts the camera parallax: 1.3 and 3 plus recipe parallax for
	/// most cutscenes, 1.3 and 1.8 without recipe parallax for GingiMan. It then makes the text
	/// fully transparent and starts the line sequence.
	/// </summary>
	void playCutScene()
	{
		m_FullSkipButtonObj.SetActive(true);
		if (cutSceneType != CutSceneType.eCutScene_GingiMan)
		{
			GameSceneManager.SharedInstance().mRecipeController.StartParallaxEffect(1.3f);
			RYEnvtCamController.SharedInstance().StartParallaxEffect(1.3f,3f);
		}
		else
		{
			RYEnvtCamController.SharedInstance().StartParallaxEffect(1.3f,1.8f);
		}
		

		Color tempColorFx = m_CutSceneTextFx.color;
		m_CutSceneTextFx.color = new Color(tempColorFx.r, tempColorFx.g, tempColorFx.b, 0f);
		StartCoroutine(startCutSceneText());
	}

	IEnumerator startCutSceneText()
	{
		Invoke("ShowSkipButton", 3f);
		m_CutSceneTextFx.gameObject.SetActive(true);
		float fadeTime = 0.8f;
		float stayTime = 1.5f;
		cutSceneTextPrevPos = new Vector3(0, -2.9f, 90);
		yield return new WaitForSeconds(1.8f);

		int TotalLines = totalCutsceneLines.Length;

		if (TotalLines < 3)
		{
			fadeTime = 1.8f;
			stayTime = 2.5f;
		}

		for (int i = 0; i < TotalLines; i++)
		{
			m_CutSceneTextFx.transform.position = new Vector3(cutSceneTextPrevPos.x, cutSceneTextPrevPos.y - ((i + 1) * 0.4f), cutSceneTextPrevPos.z);
			m_CutSceneTextFx.text = totalCutsceneLines[i];
			m_CutSceneTextFx.DOFade(1f, fadeTime);

			if (cutSceneType == CutSceneType.eCutScene_GingiMan && i == (TotalLines - 1))
			{
				stayTime = stayTime + 1;
			}
			
			m_CutSceneTextFx.DOFade(0f, fadeTime).SetDelay(stayTime);
			float nextLineWaitTime = (fadeTime * 2) + 0.5f;
			yield return new WaitForSeconds(nextLineWaitTime);
		}
		
		yield return null;
	}
	
	/// <summary>
	/// Removes itself from the event first, so after a skip a later completion event does not run
	/// the close sequence again. It then hides the skip UI, logs an end event unless skipped, and
	/// starts setTvStatusOff.
	/// </summary>
	void EventCutSceneCompleate(bool isSkip = false)
	{
		GameEventManager.Instance.EventCutSceneCompleate -= EventCutSceneCompleate;

		m_TapToSkipTextParent.SetActive(false);
		m_FullSkipButtonObj.SetActive(false);

		if (!isSkip)
		{
			RYAnalyticsEventManager.SharedInstance().CutSceneEvent("cutscene_end");
		}

		StartCoroutine(setTvStatusOff());
	}

	/// <summary>
	/// With the TV: after 0.25 s it plays the sound and flickers frame 2 six times, restores the
	/// kitchen through curtainClosed, shows frame 1 for 0.1 s, then starts ResetCutScenePos.
	/// Without the TV: waits 1 s, restores, waits 0.1 s and resets. Both paths end by restoring the
	/// tray alpha and the moves panel.
	/// </summary>
	IEnumerator setTvStatusOff()
	{
		if (m_shouldShowTV)
		{
			yield return new WaitForSeconds(0.25f);
			RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_tv_start_end);
			m_TvOnOffImage.sprite = m_TvOnOffSprites[2];
			m_TvOnOffImage.gameObject.SetActive(true);

			float filpValue = 1f;
			for (int i = 0; i < 6; i++)
			{
				m_TvOnOffImage.transform.localScale = new Vector3(1f, filpValue, 1f);
				filpValue = -filpValue;
				yield return new WaitForSeconds(0.02f);
			}

			curtainClosed();
			m_TvOnOffImage.sprite = m_TvOnOffSprites[1];

			yield return new WaitForSeconds(0.1f);
			m_TvOnOffImage.gameObject.SetActive(false);
			ResetCutScenePos();
			yield return null;
		}
		else
		{
			yield return new WaitForSeconds(1f);
			curtainClosed();
			yield return new WaitForSeconds(0.1f);
			ResetCutScenePos();
		}

		m_scrollView.gameObject.GetComponent<CanvasGroup>().alpha = 1f;
		setMovesPanleVisibility(true);
	}

	/// <summary>
	/// Undoes the environment changes from prepareCutScene: shows the items again, destroys the
	/// cutscene recipe controller and restores the kitchen set for level-1 cutscenes, resets the
	/// set for GingiMan and bunny cutscenes, and lowers the flame.
	/// </summary>
	void curtainClosed()
	{
		GameSceneManager.SharedInstance().mEnvtSystem.SetActiveStatusOfItems(true);
		if (cutSceneType == CutSceneType.eCutSceneLvl_1)
		{
			Destroy(GameSceneManager.SharedInstance().mRecipeController.gameObject);
			GameSceneManager.SharedInstance().mEnvtSystem.UpdateKetchenSetForCutscean(true);
		}

		if (cutSceneType == CutSceneType.eCutScene_GingiMan)
		{
			GameSceneManager.SharedInstance().mEnvtSystem.UpdateKetchenSetForGingiManCutscene(false);
		}
		
		if (cutSceneType == CutSceneType.eCutsceneBunny)
		{
			GameSceneManager.SharedInstance().mEnvtSystem.UpdateKetchenSetForGingiManCutscene(false);
		}
		GameSceneManager.SharedInstance().mEnvtSystem.AdjustFlame(false);
		m_lvlCmpltAlertScreen.ResetBob();
	}

	/// <summary>
	/// Sets the offsets of every TV border back to zero before the frame is shown.
	/// </summary>
	void SetDefaultTopSideTvBorder()
	{
		for (int i = 0; i < m_TvBorders.Length; i++)
		{
			var rect = m_TvBorders[i].mRect;
			rect.offsetMin = new Vector2(0, 0);
			rect.offsetMax = new Vector2(0, 0);
		}
	}

	/// <summary>
	/// DOTween setter that shifts border 1 by +value and border 2 by -value on x.
	/// </summary>
	void SetSideTvBorderPos(float value)
	{
		var rect1 = m_TvBorders[1].mRect;
		rect1.offsetMax = new Vector2(value, 0);
		rect1.offsetMin = new Vector2(value, 0);
		var rect2 = m_TvBorders[2].mRect;
		rect2.offsetMax = new Vector2(-value, 0);
		rect2.offsetMin = new Vector2(-value, 0);
	}

	/// <summary>
	/// DOTween setter that shifts border 0 on y.
	/// </summary>
	void SetTopTvBorderPos(float value)
	{
		var rect = m_TvBorders[0].mRect;
		rect.offsetMax = new Vector2(0, value);
		rect.offsetMin = new Vector2(0, value);
	}

	/// <summary>
	/// Returns from the cutscene view to the play view over 0.4 s with InOutCubic. With the TV,
	/// border 0 moves 360 on y, the side borders shift 125, the TV image scales to 5 and its halves
	/// fade. The grid gradient, camera and background then animate back, and non-GingiMan recipes
	/// reset. ResetCutScenePosCompleate runs when the background animation ends.
	/// </summary>
	private void ResetCutScenePos()
	{
		float cutSceneResetDuration = 0.4f;

		Ease cutSceneResetEase = Ease.InOutCubic;

		if (m_shouldShowTV)
		{
			DOTween.To(SetTopTvBorderPos, 0, 360, 0.1f)
				.SetEase(cutSceneResetEase);
			DOTween.To(SetSideTvBorderPos, 0, 125, 0.1f)
				.SetEase(cutSceneResetEase);
			m_TvImage.transform.DOScale(new Vector3(5f, 5f, 5f), cutSceneResetDuration)
				.SetEase(cutSceneResetEase);
			m_TvImageLeft.DOFade(0f, 0.3f)
				.SetEase(cutSceneResetEase);
			m_TvImageRight.DOFade(0f, 0.3f)
				.SetEase(cutSceneResetEase);
			m_TVImageShine.gameObject.SetActive(false);
			m_TvBorderGradient.gameObject.SetActive(false);
			m_TvMaskParent.SetActive(false);
			m_TvBorderExtraLeft.gameObject.SetActive(false);
			m_TvBorderExtraRight.gameObject.SetActive(false);
		}

		GameSceneManager.SharedInstance().mGridManager.ChangeGradientAlpha(1f, cutSceneResetDuration);
		RYEnvtCamController.SharedInstance().ResetCamHintToPlay(cutSceneResetDuration, cutSceneResetEase);
		GameSceneManager.SharedInstance().mGridManager.animateBackGround(cutSceneResetDuration, cutSceneResetEase, ResetCutScenePosCompleate);
		
		if (cutSceneType != CutSceneType.eCutScene_GingiMan)
		{
			GameSceneManager.SharedInstance().mRecipeController.ResetRecipeAfterCutScene(cutSceneResetEase, cutSceneResetDuration);
		}

		m_CutSceneTextFx.gameObject.SetActive(false);
	}

	/// <summary>
	/// Final cutscene step: restores the text anchor, creates the recipe for level-1 and GingiMan
	/// cutscenes, clears the TV elements and starts the game.
	/// </summary>
	private void ResetCutScenePosCompleate()
	{
		m_CutSceneTextFx.transform.position = cutSceneTextPrevPos;
		if (cutSceneType == CutSceneType.eCutSceneLvl_1)
		{
			GameSceneManager.SharedInstance().CreateRecipe(isCutSceneBeforePlay,true);
		}
		if (cutSceneType == CutSceneType.eCutScene_GingiMan)
		{
			GameSceneManager.SharedInstance().CreateRecipe(false, false);
		}

		if (m_shouldShowTV)
		{
			deactiveTvElement();
		}
		LoadGameAfterCutScene();
	}

	/// <summary>
	/// Shorter counterpart of LoadGame for the cutscene path: saves user data, rebuilds pooled
	/// objects and starts the game and play without the loading wait.
	/// </summary>
	void LoadGameAfterCutScene()
	{
		RYUserConfigManager.SharedInstance().SaveUpdatedUserData();

		GameSceneManager.SharedInstance().clearPoolObjects();
		GameSceneManager.SharedInstance().poolObjects();
		
		GameSceneManager.SharedInstance().StartGame(isCutSceneBeforePlay);

		HidePauseMenu(false);
		GameSceneManager.SharedInstance().DisplayGoalPanel();
		GameSceneManager.SharedInstance().StartPlay();
	}

	/// <summary>
	/// Spreads level startup over several frames with a yield after each stage: unload comic
	/// bundles and unused assets, build the grid, save data and load chef skeleton data, rebuild
	/// pools, then start the game. It holds the splash until the total time reaches the configured
	/// loading delay; a delay of 3 with 0.4 s spent waits 2.6 s. It then hides the hint and splash,
	/// shows goals, starts play and, in scrolling mode, animates the tray.
	/// </summary>
	IEnumerator LoadGame()
	{
		// Set at the start, so a no-network dialogue closed during loading does not start the
		// downloads again.
		mAssetDownloadComplete = true;
		yield return null;

		totalTime = totalTime + Time.deltaTime;

		mLoadProgress = 0.05f; // progress  = .05
		RYAssetBundleManager.SharedInstance().UnloadAllComicStripAssetBundles();
		Resources.UnloadUnusedAssets();
		yield return null;
		totalTime = totalTime + Time.deltaTime;
		mLoadProgress = 0.1f; //progress = 0.1
		GameSceneManager.SharedInstance().mGridManager.StartGrid(false);
		GameSceneManager.SharedInstance().mGridManager.createGridBackGround(false);
		yield return null;
		totalTime = totalTime + Time.deltaTime;
		mLoadProgress = 0.3f; //progress = 0.3
		RYUserConfigManager.SharedInstance().SaveUpdatedUserData();
		LoadChefSpineAsset();
		GameSceneManager.SharedInstance().clearPoolObjects();
		yield return null;
		totalTime = totalTime + Time.deltaTime;
		GameSceneManager.SharedInstance().poolObjects();
		mLoadProgress = 0.5f; //progress = 0.5
		yield return null;
		totalTime = totalTime + Time.deltaTime;
		GameSceneManager.SharedInstance().StartGame(false);
		
		HidePauseMenu(false);
		mLoadProgress = 0.8f; // progress = 0.8
		yield return null;
		totalTime = totalTime + Time.deltaTime;

		RYCellDisplayManager.SharedInstance().loadsAssetsSmartly();
		mLoadProgress = 1f; // progress = 1
		yield return null;
		totalTime = totalTime + Time.deltaTime;
		HintStatus hintStatus = RYGridConfigManger.Instance().GetLevelHintstatus();
		int loadingTime = RYConfigManager.SharedInstance().getLoadingDelay(hintStatus, isFromTryAgain);
		// A target above 100 lets the rounded ease in displayProgress reach its cap: from 99 with
		// speed 3 and deltaTime 0.02, Lerp to 110.01 gives 99.66, which rounds to 100, while a
		// target of exactly 100 would round back to 99.
		mCurrentAssetBundleProgress = 110.01f;
		mDisplayProgressSpeed = 3f;
		// Time Delay
		if (totalTime < loadingTime)
		{
			float waittime = loadingTime - totalTime;
			waittime = waittime < 0 ? 0 : waittime;
			yield return new WaitForSeconds((waittime));
		}

		mHintTemplate.gameObject.SetActive(false);
		updateInGameBoosterPosition();
		mSplashScreen.gameObject.SetActive(false);
		totalTime = 0.0f;

		GameSceneManager.SharedInstance().DisplayGoalPanel();
		GameSceneManager.SharedInstance().StartPlay();
		
		m_scrollController.ScrollTo(0,0);
		if (UnlockedBoosters.Count > 3)
		{
			StartCoroutine(animateBoosters());
		}
	}

	/// <summary>
	/// Asks for the skeleton data of each current chef during the loading stages.
	/// </summary>
	void LoadChefSpineAsset()
	{
		List<int> chefIDs = RYGamePlayer.SharedInstance().CurrentChefList;
		if (chefIDs != null)
		{
			for(int i=0; i< chefIDs.Count; i++)
			{
				RYSpineAnimationController.SharedInstance().GetChefSpineAnimationAsset((ChefType)chefIDs[i]).GetSkeletonData(false);
			}
		}
	}

	/// <summary>
	/// Hides every goal slot, its base and its tick, and zeroes prevCountValue, so the next
	/// initializeObjectives treats every count as a change. The loop uses textObjective_Count's
	/// length, so the other goal arrays need at least as many entries.
	/// </summary>
	void setDefaultGoalsImg()
	{
		for(int i=0; i<textObjective_Count.Length; i++)
		{
			textObjective_Count[i].gameObject.SetActive(false);
			objGoals[i].gameObject.SetActive(false);
			objGoalsBase[i].gameObject.SetActive(false);
			BaseGoals[i].gameObject.SetActive(false);
			CompleateImg[i].gameObject.SetActive(false);

			prevCountValue[i] = 0;
		}
	}

	#region UI ENTRY AND EXIT FUNCTIONS 
	/// <summary>
	/// Stops running tweens on all entry objects, snaps the first three entries (the goal bases) to
	/// full size, then pops each later entry (the booster views) with an elastic scale 0.15 s
	/// apart.
	/// </summary>
	IEnumerator PlayUIElementEntry()
	{
		WaitForSeconds delayTime = new WaitForSeconds(0.15f);
		for (int i = 0; i < uiRefForAnim.Count; i++)
		{
			uiRefForAnim[i].gameObject.transform.DOKill(false);
		}

		for (int i = 0; i < uiRefForAnim.Count; i++)
		{
			if (i > 2)
			{
				yield return delayTime;
				Hashtable objectB = new Hashtable();
				objectB.Add("easetype", iTween.EaseType.easeInOutElastic);
				objectB.Add("time", 0.8f);
				objectB.Add("scale", Vector3.one);
				uiRefForAnim[i].gameObject.transform.DOScale(Vector3.one, 0.8f).SetEase(Ease.OutElastic);
			}
			else
			{
				uiRefForAnim[i].gameObject.transform.localScale = Vector3.one;
			}
		}
	}


	#endregion
	
	public void updateInGameBoosterCount()
	{
		for (int i = 0; i < currentInGameBoosterUI.Count; i++)
		{
			currentInGameBoosterUI[i].updateInGameBoosterCount();
		}
	}

	#region Overriden Functions
	/// <summary>
	/// Entry point for screen data. It applies the IsDeviceIPhoneX layout, makes all three HUD
	/// panels opaque and resets the chef-button flags. GameScreenUIRelatedData runs a screen
	/// command; anything else, including null, picks a hint through CheckForHints. A
	/// Dictionary&lt;string,int&gt; with the FromTryAgainScreen key marks a try-again entry, which
	/// later skips the cutscene and sets the loading delay.
	/// </summary>
	public override void UpdateDetails(object data)
	{
		if (RYUtilities.IsDeviceIPhoneX())
		{
            var x = mBoosterTray.gameObject.transform.localPosition;
            mBoosterTray.gameObject.transform.localPosition = new Vector3(30f,x.y,x.z);
			
			// The hint and splash text objects move up by 145 (95 + 50).
			mHintLoadingTextObject.offsetMax = new Vector2(0, (95 + 50));
			mHintLoadingTextObject.offsetMin = new Vector2(0, (95 + 50));
			
			mNewSplashHintTextObject.offsetMax = new Vector2(0, (95 + 50));
			mNewSplashHintTextObject.offsetMin = new Vector2(0, (95 + 50));

			var c = mBoosterTrayImage.transform.localPosition;
			mBoosterTrayImage.transform.localPosition = new Vector3(c.x, 100f, c.z);
			mBoosterTrayImage.transform.localScale = new Vector3(1f, 1.15f, 1f);
			RectTransform uiTrayImage = (RectTransform)mBoosterTrayImage.transform;
			float defaultSize = 200f;
			uiTrayImage.sizeDelta = new Vector2(uiTrayImage.rect.width, defaultSize);
			mBoosterTrayImage.GetComponent<Image>().sprite = iPhoneXtraySprite;
		}
		
		m_isEnabledByForce = false;
		m_chefEvlBtnFromPauseToResume = true;
		mLeftPanel.alpha = 1f;
		mCenterPanel.alpha = 1f;
		mRightPanel.alpha = 1f;
		bool isGameScreenUIRelatedDataType = false;
		
		if (data != null)
		{
			// Exact type match, so subclasses of GameScreenUIRelatedData fall through to
			// CheckForHints.
			isGameScreenUIRelatedDataType = (data.GetType() == typeof(GameScreenUIRelatedData));
		}
		
		if (isGameScreenUIRelatedDataType)
		{
			if (data != null)
			{
				ExecuteSreenCommand((GameScreenUIRelatedData)data);
			}
		}
		else
		{
			CheckForHints();
		}
		
		isFromTryAgain = false;
		if (data != null && data.GetType() == typeof(Dictionary<string,int>))
		{
			var receivedDetail = data as Dictionary<string,int>;
			if (receivedDetail != null)
			{
				if (receivedDetail.ContainsKey("FromTryAgainScreen"))
				{
					isFromTryAgain = true;
				}
			}
		}
		
		base.UpdateDetails(data);
	}

	/// <summary>
	/// Acts only while the game scene is the current UI; the mixer-frenzy case has no body.
	/// </summary>
	private void ExecuteSreenCommand(GameScreenUIRelatedData data)
	{
		if (RYUserInterfaceManager.SharedInstance().CURRENT_UI.UI_STATE == UserInterfaceStates.GameScene)
		{
			GameScreenCommand command = data.mType;
			switch (command)
			{
				case GameScreenCommand.eMixerFrenzyComplete:
				{
					break;
				}
			}
		}
	}

	/// <summary>
	/// Returns the moves panel to rest before leaving, so the low-moves animation does not carry
	/// over to the next entry.
	/// </summary>
	public override void OnDialogueExitAnimationStarted()
	{
		m_moveCountBG.color = m_startColor;
		m_movePanelAnimator.enabled = false;
		m_moveCountBG.gameObject.transform.localScale = Vector3.one;
		m_moveTextObj.transform.localScale = Vector3.one;
		base.OnDialogueExitAnimationStarted();
	}

	public Vector3 getMovesPosition()
	{
		return textMoveCount.gameObject.transform.position;
	}

	/// <summary>
	/// Falls back to slot 0's position when the index is outside objGoals, because the exception is
	/// caught.
	/// </summary>
	public Vector3 getGoalPosition(int index)
	{
		Vector3 temp = objGoals[0].transform.position;
		try
		{
			temp = objGoals[index].transform.position;
		}
		catch
		{
			temp = objGoals[0].transform.position;
		}

		return temp;
	}

	/// <summary>
	/// True if any booster view of a different type is selected.
	/// </summary>
	public bool isAnyOtherInGameUISelected(InGameUIDisplay exceptThis)
	{
		bool isSelected = false;
		for (int i = 0; i < currentInGameBoosterUI.Count; i++)
		{
			if (currentInGameBoosterUI[i].INGAME_BOOSTER_TYPE != exceptThis && currentInGameBoosterUI[i].IS_SELECTED)
			{
				isSelected = true;
				break;
			}
		}

		return isSelected;
	}

	public bool isAnyInGameUISelected()
	{
		bool isSelected = false;
		for (int i = 0; i < currentInGameBoosterUI.Count; i++)
		{
			if (currentInGameBoosterUI[i].IS_SELECTED)
			{
				isSelected = true;
				break;
			}
		}

		return isSelected;
	}

	/// <summary>
	/// Leaves booster-usage mode. It clears the selected type and shows all booster views and the
	/// left and moves panels. It hides the main booster preview, restores the grid top and chefs,
	/// fades or hides the dim panel, hides the white panel, and restores the goal bar if it was
	/// hidden.
	/// </summary>
	public void hideBoosterUsageUI(bool animate = true)
	{
		RYGamePlayer.SharedInstance().CurrentSelectedBoosterType = InGameUIDisplay.eNone;
		for (int i = 0; i < currentInGameBoosterUI.Count; i++)
		{
			currentInGameBoosterUI[i].transform.GetChild(0).gameObject.SetActive(true);
		}

		m_leftPanel.SetActive(true);
		setMovesPanleVisibility(true);
		mMainBoosterSprite.gameObject.SetActive(false);
		mMainBoosterBackgroundSprite.gameObject.SetActive(false);
		mMainBoosterDescription.gameObject.SetActive(false);

		if (GameSceneManager.SharedInstance() != null && GameSceneManager.SharedInstance().mChefController != null)
		{
			GameSceneManager.SharedInstance().mGridManager.setTopGridBackgroundVisibility(true);
			GameSceneManager.SharedInstance().mChefController.setAllChefsVisiblity(true);
		}

		if (mBoosterpanel != null)
		{
			if (!animate)
			{
				mBoosterpanel.gameObject.SetActive(false);
			}
			else
			{
				SpriteRenderer panelRenderer = mBoosterpanel.GetComponent<SpriteRenderer>();
				// An animated close only fades the sprite; the panel object stays active until a
				// later non-animated call hides it.
				panelRenderer.DOFade(0f, 0.4f);
			}
		}

		if (mBoosterUsageWhitePanel != null)
		{
			mBoosterUsageWhitePanel.gameObject.SetActive(false);
		}

		if (mDisplayHealthBar && GameSceneManager.SharedInstance() != null)
		{
			GameObject goalBar = GameSceneManager.SharedInstance().mEnvtSystem.GetGoadBarGameObject();
			goalBar.SetActive(true);
			mDisplayHealthBar = false;
		}
	}

	/// <summary>
	/// Enters booster-usage mode for one item. It hides the left and moves panels and the grid top
	/// and shows the booster sprite and localised description, with a background only for the
	/// swapper. It records the selected type, hides the other booster views and the chefs, shows
	/// the dim panel at 150/255 alpha and puts the white panel over the chosen booster's inner
	/// child. A visible goal bar is hidden and remembered.
	/// </summary>
	public void displayBoosterUsageUI(VirtualPurchaseItems item, GameObject gb)
	{
		m_leftPanel.SetActive(false);
		setMovesPanleVisibility(false);

		if (item == VirtualPurchaseItems.eSwapper)
		{
			mMainBoosterBackgroundSprite.gameObject.SetActive(true);
		}
		else
		{
			mMainBoosterBackgroundSprite.gameObject.SetActive(false);
		}

		GameSceneManager.SharedInstance().mGridManager.setTopGridBackgroundVisibility(false);
		mMainBoosterSprite.gameObject.SetActive(true);
		mMainBoosterDescription.gameObject.SetActive(true);
		mMainBoosterSprite.sprite = RYCellDisplayManager.SharedInstance().getSpriteForVirtualItem(item);
		mMainBoosterDescription.text = RYLocalizationManager.SharedInstance().getLocalizedString(RYVirtualItemDetailManager.SharedInstance().getVirtualCurrencyParam(item, VirtualItemsParam.eDescription).ToString());

		InGameUIDisplay boosterType = InGameUIDisplay.ePicker;
		switch (item)
		{
			case VirtualPurchaseItems.eColorBomb:
				boosterType = InGameUIDisplay.eColorBomb;
				break;
			case VirtualPurchaseItems.eSmasher:
				boosterType = InGameUIDisplay.ePicker;
				break;
			case VirtualPurchaseItems.eSwapper:
				boosterType = InGameUIDisplay.eSwapper;
				break;
			case VirtualPurchaseItems.eMagicWand:
				boosterType = InGameUIDisplay.eMagicWand;
				break;
		}

		RYGamePlayer.SharedInstance().CurrentSelectedBoosterType = boosterType;
		GameObject selectedBooster = getInGameBoosterUI(boosterType, gb).transform.gameObject;

		for (int i = 0; i < currentInGameBoosterUI.Count; i++)
		{
			if (currentInGameBoosterUI[i].transform.gameObject != selectedBooster)
			{
				// A view is hidden when it isn't the selected one and differs from it in type or
				// is not gb; a view that matches both stays visible.
				if (currentInGameBoosterUI[i].m_currentInGameType != boosterType || gb != currentInGameBoosterUI[i].transform.gameObject)
				{
					currentInGameBoosterUI[i].transform.GetChild(0).gameObject.SetActive(false);
				}
			}
		}

		GameSceneManager.SharedInstance().mChefController.setAllChefsVisiblity(false);

		if (mBoosterpanel == null)
		{
			mBoosterpanel = Instantiate(pBoosterpanel);
			mBoosterpanel.gameObject.transform.SetParent(gameObject.transform);
			mBoosterpanel.transform.localScale = new Vector3(4096f, 4096f, 10f);
		}

		mBoosterpanel.gameObject.SetActive(true);
		// A zero-duration fade sets the alpha straight to 150/255, about 0.59.
		mBoosterpanel.GetComponent<SpriteRenderer>().DOFade(150f / 255f, 0f);

		if (mBoosterUsageWhitePanel == null)
		{
			mBoosterUsageWhitePanel = Instantiate(pBoosterUsageWhitePanel);
			mBoosterUsageWhitePanel.gameObject.transform.SetParent(gameObject.transform);
		}

		mBoosterUsageWhitePanel.gameObject.SetActive(false);
		mBoosterUsageWhitePanel.transform.position = selectedBooster.transform.GetChild(0).transform.GetChild(0).gameObject.transform.position;
		StartCoroutine(resetWhitePanelPos(selectedBooster.transform.GetChild(0).transform.GetChild(0).gameObject));

		GameObject goalBar = GameSceneManager.SharedInstance().mEnvtSystem.GetGoadBarGameObject();
		if (goalBar.activeSelf)
		{
			mDisplayHealthBar = true;
			goalBar.SetActive(false);
		}
	}

	/// <summary>
	/// Handles the return from popups. Out-of-moves replays the add animation for each booster
	/// listed in the data and clears the glow flag. The level-fail reminder scrolls the tray to a
	/// given index. Team selection assigns chef models in order and frees the grid. Cancelling the
	/// end-game popup resumes the grid, tutorials and timer. Then the HUD animates back, the tray
	/// scroll position is restored, and booster counts and the chef button refresh.
	/// </summary>
	public override void OnPopUpClosed(Remy.UserInterface.RYUserInterface.UserInterfaceCommunicationData inData)
	{
		bool shouldReanimate = true;

		if (inData != null && inData.mOtherData != null)
		{
			// Cast with as, so the out-of-moves and reminder cases expect the data to be a
			// Dictionary<string,object>.
			Dictionary<string,object>	tempDictionary = inData.mOtherData as Dictionary<string,object>;
			switch (inData.mSourceState)
			{
				case UserInterfaceStates.InGameBoosterShop:
					break;
				case UserInterfaceStates.OutOfMovesPopUp:
				{
					if (tempDictionary.ContainsKey("totalBoosterCount"))
					{
						int  totalContent = Convert.ToInt32(tempDictionary["totalBoosterCount"]);
						for (int booster = 0; booster < totalContent; booster++)
						{
							if (tempDictionary.ContainsKey("boosterAddedCount_" + booster) &&
								tempDictionary.ContainsKey("boosteType_" + booster))
							{
								// The stored type is unboxed straight to VirtualPurchaseItems, so
								// it must have been stored boxed as that enum.
								InGameUIDisplay type = getInGameUIDisplayTypeByUI((VirtualPurchaseItems)tempDictionary["boosteType_" + booster]);
								getInGameBoosterUI(type).GetComponent<RYInGameUI>().ShowBoosterAddAnimation(
										Convert.ToInt32(tempDictionary["boosterAddedCount_" + booster]));
							}
						}
					}

					RYRemyExtraDataHolderManager.SharedInstance().BOOSTER_GLOW_ANIMATING = false;
					break;
				}
				case UserInterfaceStates.LevelFailReminderScreen:
				{
					if (tempDictionary.ContainsKey("boosterMoveIndex"))
					{
						int boosterUpdateMoveIndex =
							Convert.ToInt32(tempDictionary["boosterMoveIndex"]);

						m_scrollView.UpdateSelection(boosterUpdateMoveIndex);
					}

					break;
				}
				case UserInterfaceStates.TeamSelectionInGameplay:
				{
					List<int> idsList = GetListOfValidChefs();
					int count = idsList.Count;
					// Chef slot i gets the i-th valid chef ID, so mChefGenerated must hold at
					// least as many entries as the list.
					for (int i = 0; i < count; i++)
					{
						GameSceneManager.SharedInstance().mChefController.mChefGenerated[i]
							.mChefModel.AssignChefProperties(idsList[i]);
						GameSceneManager.SharedInstance().mChefController.mChefGenerated[i]
							.mChefModel.PlayChefAnimation(ChefAnimationStatus.eIdleAnim, true, 1f);
					}

					GameSceneManager.SharedInstance().mGridManager.GRID_BUSY = false;
				}
				break;
			}
		}

		if ((inData != null) && ((inData.mOtherData == null) && inData.mSourceState == UserInterfaceStates.OutOfMovesPopUp))
		{
			shouldReanimate = true;
		}

		// Any end-game result other than eOk counts as a cancel and resumes play.
		if (inData != null && inData.mSourceState == UserInterfaceStates.EndGamePopUp && inData.mAlertStatus != AlertStatus.eOk)
		{
			RYUserInterfaceManager.SharedInstance().mTutorials.gameObject.SetActive(true);
			GameSceneManager.SharedInstance().mGridManager.GRID_BUSY = false;
			RYGamePlayer.SharedInstance().startLevelTimer(false);
		}

		if (shouldReanimate)
		{
			StartAnimation();
		}

		EnableInGameAnimation();
		updateInGameBoosterCount();
		EnableUpgradeChefButton(true);
		
		base.OnPopUpClosed(inData);
	}

	/// <summary>
	/// Waits the shared one-second constant, then selects tray index 3.
	/// </summary>
	IEnumerator BoosterMoveUpdate()
	{
		yield return Remy.RYConstants.kOneSeconds;
		m_scrollView.UpdateSelection(3);
	}

	/// <summary>
	/// Maps a purchase item to its tray display type; items outside the four cases map to ePicker.
	/// </summary>
	InGameUIDisplay getInGameUIDisplayTypeByUI(VirtualPurchaseItems type)
	{
		InGameUIDisplay value = InGameUIDisplay.ePicker;
		switch (type)
		{
			case VirtualPurchaseItems.eSmasher:
				value = InGameUIDisplay.ePicker;
				break;
			case VirtualPurchaseItems.eColorBomb:
				value = InGameUIDisplay.eColorBomb;
				break;

			case VirtualPurchaseItems.eSwapper:
				value = InGameUIDisplay.eSwapper;
				break;
			
			case VirtualPurchaseItems.eMagicWand:
				value = InGameUIDisplay.eMagicWand;
				break;
        }

		return value;
	}

	/// <summary>
	/// Snaps the goal bases, booster inner views, tray and moves panel to a visible, full-size
	/// state without tweens.
	/// </summary>
	void InitializeAnimation()
	{
		int totalCount = BaseGoals.Length;
		

		for (int i = 0; i < totalCount; i++)
		{
			BaseGoals[i].transform.localScale = Vector3.one;
		}
		
		totalCount = currentInGameBoosterUI.Count;
		mBoosterTray.gameObject.SetActive(true);
		for (int i = 0; i < totalCount; i++)
		{
			currentInGameBoosterUI[i].transform.GetChild(0).gameObject.SetActive(true);
		}

		mMovesPanel.transform.localScale = Vector3.one;
	}
	
	/// <summary>
	/// Tweened counterpart of InitializeAnimation that brings back what ResetAnimation collapsed.
	/// It also resets booster animations, runs the usage hint again and clears the out-of-moves
	/// state.
	/// </summary>
	public void StartAnimation()
	{
		int totalCount = BaseGoals.Length;
		for (int i = 0; i < totalCount; i++)
		{
			BaseGoals[i].transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutExpo);
		}

		totalCount = currentInGameBoosterUI.Count;

		for (int i = 0; i < totalCount; i++)
		{
			currentInGameBoosterUI[i].transform.GetChild(0).gameObject.SetActive(true);
		}
		
		mBoosterTray.gameObject.SetActive(true);
		mMovesPanel.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutExpo);

		ResetBoostersAnimations();
		
		BoosterUsageHint();

		OutOfMovesShown(false);
	}

	/// <summary>
	/// Stops the glow and resets each view's animation. When customCall is false and three or fewer
	/// boosters are unlocked, it also applies the fixed-slot layout again.
	/// </summary>
	public void ResetBoostersAnimations(bool customCall = false)
	{
		m_boosterGlowParticle.Stop(true);
		m_boosterGlowParticle.gameObject.SetActive(false);
		
		if (!customCall && UnlockedBoosters.Count < 4)
		{
			updateInGameBoosterPosition();
		}
	
		int totalCount = currentInGameBoosterUI.Count;
		for (int i = 0; i < totalCount; i++)
		{
			currentInGameBoosterUI[i].resetAnimation(customCall);
		}
	}
	
	/// <summary>
	/// Stops tweens and collapses the goal bases and moves panel to zero scale, then hides the
	/// booster inner views and the tray; StartAnimation brings them back.
	/// </summary>
	public void ResetAnimation()
	{
		int totalCount = BaseGoals.Length;

		for (int i = 0; i < totalCount; i++)
		{
			BaseGoals[i].transform.DOKill(false);
			BaseGoals[i].transform.localScale = Vector3.zero;
		}

		totalCount = currentInGameBoosterUI.Count;

		for (int i = 0; i < totalCount; i++)
		{
			currentInGameBoosterUI[i].transform.DOKill(false);
			currentInGameBoosterUI[i].transform.GetChild(0).gameObject.SetActive(false);
		}

		mBoosterTray.gameObject.SetActive(false);
		mMovesPanel.transform.DOKill(false);
		mMovesPanel.transform.localScale = Vector3.zero;
	}


	/// <summary>
	/// Chooses this entry's hint from the level's hint status. No hint shows the plain splash.
	/// Level-specific picks from the level's hint list. Pooled picks from hints whose start level
	/// is within the number of LevelProgress entries. If the pick equals the last shown hint
	/// (PlayerPrefs last_hint), the first different ID in the list replaces it. The choice is kept
	/// and saved only if the hint has a description.
	/// </summary>
	void CheckForHints()
	{
		mHintSelectedForDisplay = -1;
		HintStatus hintStatus = RYGridConfigManger.Instance().GetLevelHintstatus();
		int	randomlyPickedValue = -1;
		int lastDisplayedValue = PlayerPrefs.GetInt("last_hint", -1);
		switch (hintStatus)
		{
			case HintStatus.eNoHint:
				mSplashScreen.gameObject.SetActive(true);
				mHintTemplate.gameObject.SetActive(false);
				m_scrollController.ScrollTo(0,0);
				updateInGameBoosterPosition();
				break;
			case HintStatus.eLevelSpecific:
				changeHintPanelAlpha(1f);
				mHintTemplate.gameObject.SetActive(true);
				List<object> hintIds = RYGridConfigManger.Instance().GetLevelHints();
				if (hintIds != null && hintIds.Count > 0)
				{
					int hintIndex = UnityEngine.Random.Range(0, hintIds.Count - 1);
					randomlyPickedValue = Convert.ToInt32(hintIds[hintIndex]);
				}

				if (randomlyPickedValue != -1 && lastDisplayedValue != -1)
				{
					if (lastDisplayedValue == randomlyPickedValue)
					{
						for (int i = 0; i < hintIds.Count; i++)
						{
							int currValue = Convert.ToInt32(hintIds[i]);
							if (randomlyPickedValue != currValue)
							{
								randomlyPickedValue = currValue;
								break;
							}
						}

						// A one-entry list keeps its only hint even if it repeats the last one
						// shown.
						if (hintIds != null && hintIds.Count == 1)
						{
							randomlyPickedValue = Convert.ToInt32(hintIds[0]);
						}
					}
				}
				
				break;
			case HintStatus.ePooledHints:
				mHintTemplate.gameObject.SetActive(true);
				changeHintPanelAlpha(1f);
				List<object> pooledHints = RYConfigManager.SharedInstance().GetPooledHintIds();
				List<int> acceptedHint = new List<int>();
				int totalLevelsUnlocked = RYUserConfigManager.SharedInstance().LevelProgress.Count;
				if (pooledHints != null)
				{
					for (int i = 0; i < pooledHints.Count; i++)
					{
						int hintID = Convert.ToInt32(pooledHints[i]);
						int unlockLevel = Convert.ToInt32(RYHintDetailsManager.SharedInstance().GetHintsDataFromParam(hintID, HintsParam.eStartLevel));
						// Example: with 12 LevelProgress entries, a pooled hint with start level
						// 12 is eligible and one with start level 13 is not.
						if (totalLevelsUnlocked >= unlockLevel && acceptedHint != null)
						{
							acceptedHint.Add(hintID);
						}
					}
				}

				if (acceptedHint != null && acceptedHint.Count > 0)
				{
					int hintIndex = UnityEngine.Random.Range(0, acceptedHint.Count - 1);
					randomlyPickedValue = Convert.ToInt32(acceptedHint[hintIndex]);
				}
				
				if (randomlyPickedValue != -1 && lastDisplayedValue != -1)
				{
					if (lastDisplayedValue == randomlyPickedValue)
					{
						for (int i = 0; i < acceptedHint.Count; i++)
						{
							int currValue = Convert.ToInt32(acceptedHint[i]);
							if (randomlyPickedValue != currValue)
							{
								randomlyPickedValue = currValue;
								break;
							}
						}

						if (acceptedHint != null && acceptedHint.Count == 1)
						{
							randomlyPickedValue = Convert.ToInt32(acceptedHint[0]);
						}
					}
				}
				break;
		}

		if (randomlyPickedValue != -1)
		{
			object data = RYHintDetailsManager.SharedInstance().GetHintsDataFromParam(randomlyPickedValue, HintsParam.eDescription);
			if (data != null)
			{
				mHintSelectedForDisplay = randomlyPickedValue;
				PlayerPrefs.SetInt("last_hint", randomlyPickedValue);
			}
		}
	}

	void changeHintPanelAlpha(float alpha)
	{
		mHintPanel.alpha = alpha;
	}

	/// <summary>
	/// Shows the chosen hint or, when there is none or it has no description, the plain splash. The
	/// hint type decides which template parts show. Chef hints show the chef image, ingredient
	/// holder and background. Image hints, also used for eNone, show the holder and background.
	/// Plain hints show only the holder. The bulb fades in a loop and the template is told whether
	/// this is a try-again entry.
	/// </summary>
	void DisplayHintDetails()
	{
		if (mHintSelectedForDisplay != -1)
		{
			object data = RYHintDetailsManager.SharedInstance().GetHintsDataFromParam(mHintSelectedForDisplay, HintsParam.eDescription);
			if (data == null)
			{
				mHintTemplate.gameObject.SetActive(false);
				m_scrollController.ScrollTo(0,0);
				mSplashScreen.gameObject.SetActive(true);
				updateInGameBoosterPosition();
				RYConfigUpdateManager.SharedInstance().SaveUpdatedConfigToFile();
				return;
			}
		}
		else
		{
			mHintTemplate.gameObject.SetActive(false);
			m_scrollController.ScrollTo(0,0);
			mSplashScreen.gameObject.SetActive(true);
			updateInGameBoosterPosition();
			RYConfigUpdateManager.SharedInstance().SaveUpdatedConfigToFile();
			return;
		}

		object desc = RYHintDetailsManager.SharedInstance().GetHintsDataFromParam(mHintSelectedForDisplay, HintsParam.eDescription);
		string string1 = desc != null ? RYLocalizationManager.SharedInstance()
			.getLocalizedString(desc.ToString()) : "Description Not Defined";
	
			object tempObj = RYHintDetailsManager.SharedInstance().GetHintsDataFromParam(mHintSelectedForDisplay, HintsParam.eHintType);
			HintType hintType =
				(HintType)(tempObj != null ? Convert.ToInt32(tempObj) : 2);
			
		mHintTemplate.gameObject.SetActive(true);
		mHintTemplate.mIngredientHintHolder.gameObject.SetActive(false);
		mHintTemplate.mChefimage.gameObject.SetActive(false);
			mHintTemplate.mBgHolder.gameObject.SetActive(false);
		RYConfigUpdateManager.SharedInstance().SaveUpdatedConfigToFile();
		string filePath1 = string.Format("Hints/{0}", mHintSelectedForDisplay.ToString());

		if (hintType == HintType.eNone)
		{
			hintType = HintType.eImageHint;
		}
		
		switch (hintType)
		{
			case HintType.eChefHint:
				tempObj =
					RYHintDetailsManager.SharedInstance().GetHintsDataFromParam(mHintSelectedForDisplay,
						HintsParam.eChefId);
				int chefId = tempObj != null ? Convert.ToInt32(tempObj) : -1;
				filePath1 = string.Format("Hints/{0}", mHintSelectedForDisplay.ToString());
				mHintTemplate.mChefimage.gameObject.SetActive(true);
				mHintTemplate.mIngredientHintHolder.gameObject.SetActive(true);
				mHintTemplate.mBgHolder.gameObject.SetActive(true);
				break;
			case HintType.eImageHint:
				filePath1 = string.Format("Hints/{0}", mHintSelectedForDisplay.ToString());
				mHintTemplate.mIngredientHintHolder.gameObject.SetActive(true);
				mHintTemplate.mBgHolder.gameObject.SetActive(true);
				break;
			case HintType.ePlainHint:
				mHintTemplate.mIngredientHintHolder.gameObject.SetActive(true);
				filePath1 = string.Format("Hints/{0}", "default");
				break;
		}

		string filePath2 = string.Format("Hints/{0}", "default");
		mHintTemplate.mDescriptionText.alpha = 1f;

		mHintTemplate.mDescriptionText.gameObject.SetActive(true);
		mHintTemplate.mDescriptionTextFx.gameObject.SetActive(false);
		mHintTemplate.mDescriptionText.SetText(string1);

		// Fades the bulb to 0 over 0.5 s after a 1 s delay, ten times in yoyo; an even loop count
		// ends on the starting alpha.
		mHintTemplate.mBulbImageImage.DOFade(0f, 0.5f).SetEase(Ease.Linear).SetDelay(1).SetLoops(10, LoopType.Yoyo);

		changeHintPanelAlpha(1f);
		mHintTemplate.TryAgainClick(RYRemyExtraDataHolderManager.SharedInstance().IS_TRY_AGAIN_CLICK);
	}

	/// <summary>
	/// Removes the handlers that OnEnable attached, so a disabled screen stops reacting to game
	/// events.
	/// </summary>
	void OnDisable()
	{
		GameEventManager.Instance.EventOnSimpleDialogueClose -= OnCloseSimpleDialogue;
		GameEventManager.Instance.UpdateRemainingMoves -= UpdateRemainingMoves;
		GameEventManager.Instance.UpdateObjectives -= UpdateObjectives;
		GameEventManager.Instance.ItemObjectivesUpdate -= UpdateItemObjectives;
		GameEventManager.Instance.CollectibleObjectivesUpdate -= UpdateCollectibleObjectives;
		GameEventManager.Instance.ChickenEggObjectiveUpdate -= UpdateChickenEggBlockerObjectives;
		GameEventManager.Instance.CounterBlockerObjectivesUpdate -= UpdateCounterBlockerObjectives;
		GameEventManager.Instance.StarsObjectivesUpdate -= UpdateStarsObjectives;
		GameEventManager.Instance.InitializeObjectives -= initializeObjectives;
		GameEventManager.Instance.EventCutSceneCompleate -= EventCutSceneCompleate;
	}
	#endregion
	#region Boosters Hint

	/// <summary>
	/// Chooses one booster to glow once remaining moves drop to the configured threshold; it does
	/// nothing while paused or above the threshold. A given previous booster is highlighted again
	/// directly. With one unlocked booster it glows that one. Otherwise the rules run in order:
	/// smasher, then colour bomb or smasher, then magic wand, then colour bomb, each with its own
	/// board or goal check below. animateSmasher marks that a rule fired and stops the later ones.
	/// </summary>
	public void BoosterUsageHint(VirtualPurchaseItems prevHIghtedBooster = VirtualPurchaseItems.eNone)
	{
		if (m_isPaused)
		{
			return;
		}
		
		List<VirtualPurchaseItems> boosters = new List<VirtualPurchaseItems>();
		boosters.Add(VirtualPurchaseItems.eColorBomb);
		boosters.Add(VirtualPurchaseItems.eSmasher);
		boosters.Add(VirtualPurchaseItems.eSwapper);
		boosters.Add(VirtualPurchaseItems.eMagicWand);
		RYGridManager gridManager = GameSceneManager.SharedInstance().mGridManager;

		RYCell[,] cells = gridManager.CELL_HOLDER;
		if (RYGamePlayer.SharedInstance().REMAINING_MOVES <= RYConfigManager.SharedInstance().GetNumberOfMovesToShowBoosterHighLight())
		{
			if (prevHIghtedBooster != VirtualPurchaseItems.eNone)
			{
				if (prevHIghtedBooster == VirtualPurchaseItems.eColorBomb)
				{
					animateBoosterUsagePrompt(VirtualPurchaseItems.eColorBomb);
				}
				else if (prevHIghtedBooster == VirtualPurchaseItems.eSmasher)
				{
					animateBoosterUsagePrompt(VirtualPurchaseItems.eSmasher);
				}
				else if (prevHIghtedBooster == VirtualPurchaseItems.eSwapper)
				{
					animateBoosterUsagePrompt(VirtualPurchaseItems.eSwapper);
				}
				else if (prevHIghtedBooster == VirtualPurchaseItems.eMagicWand)
				{
					animateBoosterUsagePrompt(VirtualPurchaseItems.eMagicWand);
				}

				return;
			}

			int totalBoostersUnlocked = 0;
			for (int i = 0; i < boosters.Count; i++)
			{
				if (RYUserConfigManager.SharedInstance().isBoosterUnlocked(boosters[i]))
				{
					totalBoostersUnlocked++;
				}
			}

			if (totalBoostersUnlocked > 0)
			{
				if (totalBoostersUnlocked == 1)
				{
					if (RYUserConfigManager.SharedInstance().isBoosterUnlocked(VirtualPurchaseItems.eColorBomb))
					{
						animateBoosterUsagePrompt(VirtualPurchaseItems.eColorBomb);
					}
					else if (RYUserConfigManager.SharedInstance().isBoosterUnlocked(VirtualPurchaseItems.eSmasher))
					{
						animateBoosterUsagePrompt(VirtualPurchaseItems.eSmasher);
					}
					else if (RYUserConfigManager.SharedInstance().isBoosterUnlocked(VirtualPurchaseItems.eSwapper))
					{
						animateBoosterUsagePrompt(VirtualPurchaseItems.eSwapper);
					}
					else if (RYUserConfigManager.SharedInstance().isBoosterUnlocked(VirtualPurchaseItems.eMagicWand))
					{
						animateBoosterUsagePrompt(VirtualPurchaseItems.eMagicWand);
					}
				}
				else
				{
					bool hasIngrediensAsGoal = false;
					bool animateSmasher = false;
					if (RYGamePlayer.SharedInstance().GOAL_DETAILS != null)
					{
						for (int i = 0; i < RYGamePlayer.SharedInstance().GOAL_DETAILS.Count; i++)
						{
							GoalDetail currentGoal = RYGamePlayer.SharedInstance().GOAL_DETAILS[i];
							if (currentGoal.GOAL_TYPE == GoalType.eItems && currentGoal.COUNT > 0 &&
								RYGamePlayer.SharedInstance().kItemTypesIngredients.Contains((IngredientsType) currentGoal.SubType))
							{
								hasIngrediensAsGoal = true;
								break;
							}
						}
					}

					if (hasIngrediensAsGoal)
					{
						List<int> rowsFound = new List<int>();
						for (int i = 0; i < gridManager.TOTAL_ROWS; i++)
						{
							for (int j = 0; j < gridManager.TOTAL_COLUMNS; j++)
							{
								// Records the row of each cell holding a goal-type ingredient;
								// duplicate rows don't matter because only Contains is used.
								if (RYGamePlayer.SharedInstance().kItemTypesIngredients.Contains(cells[i, j].CELL_INDEX))
								{
									rowsFound.Add(i);
								}
							}
						}

						// Checks rows TOTAL_ROWS - 2 and TOTAL_ROWS - 3; with 9 rows these are
						// rows 7 and 6.
						if (rowsFound.Contains(gridManager.TOTAL_ROWS - 2) ||
							rowsFound.Contains(gridManager.TOTAL_ROWS - 3))
						{
							animateSmasher = true;
							if (RYUserConfigManager.SharedInstance().isBoosterUnlocked(VirtualPurchaseItems.eSmasher))
							{
								animateBoosterUsagePrompt(VirtualPurchaseItems.eSmasher);
							}
							else
							{
								animateSmasher = false;
							}
						}
					}

					if (!animateSmasher)
					{
						int totalDishBlockers = 0;
						for (int i = 0; i < gridManager.TOTAL_ROWS; i++)
						{
							for (int j = 0; j < gridManager.TOTAL_COLUMNS; j++)
							{
								if (cells[i, j].CELL_TYPE == CellTypes.eBreakableBlocker && cells[i, j].BLOCKER_STRENGTH > 0)
								{
									totalDishBlockers++;
								}
							}
						}

						// More than four breakable blockers still at non-zero strength prefer the
						// colour bomb, then the smasher.
						if (totalDishBlockers > 4)
						{
							animateSmasher = true;

							if (RYUserConfigManager.SharedInstance().isBoosterUnlocked(VirtualPurchaseItems.eColorBomb))
							{
								animateBoosterUsagePrompt(VirtualPurchaseItems.eColorBomb);
							}
							else if (RYUserConfigManager.SharedInstance().isBoosterUnlocked(VirtualPurchaseItems.eSmasher))
							{
								animateBoosterUsagePrompt(VirtualPurchaseItems.eSmasher);
							}
							else
							{
								animateSmasher = false;
							}
						}
					}

					if (!animateSmasher)
					{
						// The magic wand rule fires when it is unlocked and the grid manager's
						// board condition holds for the configured match count and length.
						if (RYUserConfigManager.SharedInstance().isBoosterUnlocked(VirtualPurchaseItems.eMagicWand) && gridManager.IsBoardConditonMet(RYConfigManager.SharedInstance().GetMaximumMatchCountToShowBoosterHighLight(), RYConfigManager.SharedInstance().GetMaximumMatchLengthToShowBoosterHighLight()))
						{
							animateSmasher = true;
							if (RYUserConfigManager.SharedInstance().isBoosterUnlocked(VirtualPurchaseItems.eMagicWand))
							{
								animateBoosterUsagePrompt(VirtualPurchaseItems.eMagicWand);
							}
							else
							{
								animateSmasher = false;
							}
						}
						else
						{
							animateSmasher = false;
						}
					}

					if (!animateSmasher)
					{
						int totalGoalsLeft = 0;
						for (int i = 0; i < RYGamePlayer.SharedInstance().GOAL_DETAILS.Count; i++)
						{
							GoalDetail currentGoal = RYGamePlayer.SharedInstance().GOAL_DETAILS[i];
							if (currentGoal.GOAL_TYPE == GoalType.eItems
								|| currentGoal.GOAL_TYPE == GoalType.eCollectible
								|| currentGoal.GOAL_TYPE == GoalType.eBlockers)
							{
								totalGoalsLeft += currentGoal.COUNT;
							}
						}

						// Example: goal counts of 2 and 2 give 4, which passes; 2 and 1 give 3,
						// which does not.
						if (totalGoalsLeft > 3)
						{
							animateSmasher = true;
							if (RYUserConfigManager.SharedInstance().isBoosterUnlocked(VirtualPurchaseItems.eColorBomb))
							{
								animateBoosterUsagePrompt(VirtualPurchaseItems.eColorBomb);
							}
							else
							{
								animateSmasher = false;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Fades the three HUD panels to the given alpha over 0.5 s.
	/// </summary>
	public void UpdateAlpha(float inAlpha)
	{
		mLeftPanel.DOFade(inAlpha, .5f);
		mCenterPanel.DOFade(inAlpha,.5f);
		mRightPanel.DOFade(inAlpha,.5f);
	}
	
	/// <summary>
	/// Resets USER_PREV_INDEX to int.MaxValue, then, when logged in with a current user, sets it in
	/// the callback to the user's position in the fetched leaderboard. It stays int.MaxValue on
	/// failure or when the user is not in the list.
	/// </summary>
	void FetchLeaderboardForFriendsBeat()
	{
		bool isFBLogin = RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN;
		RYGamePlayer.SharedInstance().USER_PREV_INDEX = int.MaxValue;

		if (isFBLogin)
		{
			FacebookUserDetails fbUser = RYFacebookManager.SharedInstance().CurrentUser;

			if (fbUser != null)
			{
				RYSocialItemManager.SharedInstance().GetUserLeaderboard((response, friendInfo) =>
				{
					if (response)
					{
						for (int i = 0; i < friendInfo.Count; i++)
						{
							if (fbUser.mFbID.Equals(friendInfo[i].GetFbId))
							{
								RYGamePlayer.SharedInstance().USER_PREV_INDEX = i;
								break;
							}
						}
					}
				});
			}
		}
	}

	/// <summary>
	/// Consumes the new-dish flag: returns true once when the journal is enabled and can be shown
	/// and the flag is set, clearing the flag.
	/// </summary>
	public bool NewDishCooked()
	{
		bool cooked = false;
		if (RYConfigManager.SharedInstance().IsJournalEnabled() && RYJournalManager.SharedInstance().CanShowJournal() && RYJournalManager.SharedInstance().NEW_DISH_COOKED)
		{
			cooked = true;
			RYJournalManager.SharedInstance().NEW_DISH_COOKED = false;
		}

		return cooked;
	}

	/// <summary>
	/// Resets and replays the TextFx animation from the start each time it is shown.
	/// </summary>
	public void PlayNewDishAnimation()
	{
		m_NewDishCookedText.gameObject.SetActive(true);
		m_NewDishCookedText.AnimationManager.ResetAnimation();
		m_NewDishCookedText.AnimationManager.PlayAnimation(0.0f, 0);
	}
	
	public void DisplayShuffleTextEffect()
	{
		m_ShuffleTextEffect.gameObject.SetActive(true);
		m_ShuffleTextEffect.AnimationManager.ResetAnimation();
		m_ShuffleTextEffect.AnimationManager.PlayAnimation(0.0f, 0);
	}

	public void PauseResumTutorialUpgradeChefButton(bool shouldShow = false)
	{
		m_chefEvlBtnFromPauseToResume = shouldShow;
	}

	/// <summary>
	/// Outside special events, the button shows only when the user hasn't moved, the pause flag
	/// allows it and the current level has reached the configured button level; isForcedEnabled
	/// then overrides with isActive. In special events the level check is skipped and
	/// basket-upgrade events always hide it. When IsDeviceIPhoneX is true the button sits at y 57
	/// when active, otherwise at 0; in special events it is placed at 0.
	/// </summary>
	public void EnableUpgradeChefButton(bool isActive , bool isForcedEnabled = false)
	{
		if (RYUtilities.IsDeviceIPhoneX())
		{
			m_chefUpgradeButton.transform.localPosition = new Vector3(0, 57f, 0);
		}
		
		if (!RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN)
		{
			bool ActivateButtonValue = RYConfigManager.SharedInstance().GetChefUpgradeIngameButtonLevel() <=
			                           RYGamePlayer.SharedInstance().CURRENT_LEVEL ? true : false;
			
			if (RYGamePlayer.SharedInstance().USER_MADE_MOVE || !ActivateButtonValue || !m_chefEvlBtnFromPauseToResume)
			{
				m_chefUpgradeButton.SetActive(false);
			}
			else
			{
				m_chefUpgradeButton.SetActive(isActive);
			}

			if (isForcedEnabled)
			{
				m_isEnabledByForce = true;
				m_chefUpgradeButton.SetActive(isActive);
			}

			if (RYUtilities.IsDeviceIPhoneX())
			{
				if (m_chefUpgradeButton.activeInHierarchy)
				{
					m_chefUpgradeButton.transform.localPosition = new Vector3(0, 57f, 0);
				}
				else
				{
					m_chefUpgradeButton.transform.localPosition = new Vector3(0, 0, 0);
				}
			}
		}
		else
		{
			if (RYUtilities.IsDeviceIPhoneX())
			{
				m_chefUpgradeButton.transform.localPosition = new Vector3(0, 0, 0);
			}
			
			bool ActivateButtonValue = true;
			if (RYGamePlayer.SharedInstance().USER_MADE_MOVE || !ActivateButtonValue || !m_chefEvlBtnFromPauseToResume)
			{
				m_chefUpgradeButton.SetActive(false);
			}
			else
			{
				m_chefUpgradeButton.SetActive(isActive);
			}
			if (isForcedEnabled)
			{
				m_isEnabledByForce = true;
				m_chefUpgradeButton.SetActive(isActive);
			}
			SpecialEventType mode = (SpecialEventType)
				(Convert.ToInt32(RYSpecialEventDetailManager.SharedInstance().GetDataFromParam(SpecialEventParam.eEventtype)));

			if (mode == SpecialEventType.eBasketUpgrade)
			{
				m_chefUpgradeButton.SetActive(false);
			}
		}
	}

	bool mChefUpgradeBtnDisabledForBoosterUsage = false;
	/// <summary>
	/// Hides the button for booster use and remembers doing so, so
	/// EnableChefUpgradeButtonOnBoosterUsage shows again only a button that this method hid.
	/// </summary>
	public void DisableChefUpgradeButtonOnBoosterUsage()
	{
		if (m_chefUpgradeButton.activeSelf)
		{
			mChefUpgradeBtnDisabledForBoosterUsage = true;
			m_chefUpgradeButton.SetActive(false);
		}
	}

	public void EnableChefUpgradeButtonOnBoosterUsage()
	{
		if (mChefUpgradeBtnDisabledForBoosterUsage)
		{
			mChefUpgradeBtnDisabledForBoosterUsage = false;
			m_chefUpgradeButton.SetActive(true);
		}
	}

	private Transform m_chefUpgradeButtonParent;
	private int m_chefUpgradeButtonSiblingIndex;

	public void SaveChefUpgradeButtonTutorialInfo()
	{
		m_chefUpgradeButtonParent = m_chefUpgradeButton.transform.parent;
		m_chefUpgradeButtonSiblingIndex = m_chefUpgradeButton.transform.GetSiblingIndex();
	}

	bool m_canUpgradeBtnTakeTap;

	public void UpgradeButtonCanTakeTap(bool canTakeTap)
	{
		m_canUpgradeBtnTakeTap = canTakeTap;
	}
	
	/// <summary>
	/// Ignored on tutorial levels until UpgradeButtonCanTakeTap(true) is called. During tutorials
	/// 401 or 403, it completes the tutorial, returns the button to its saved parent and sibling
	/// index, and sets the play state. It then marks the grid busy and opens team selection, whose
	/// close OnPopUpClosed handles.
	/// </summary>
	public void OnclickUpgradeChefButton()
	{
		if (RYGridConfigManger.Instance().LevelHasTutorial() && !m_canUpgradeBtnTakeTap)
		{
			return;
		}
		
		if (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL != null)
		{
			if (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_ID == 401 || RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_ID == 403)
			{
				RYTutorialManager.SharedInstance().TriggerCurrentTutorialExecuted();
				m_chefUpgradeButton.transform.SetParent(m_chefUpgradeButtonParent);
				m_chefUpgradeButton.transform.SetSiblingIndex(m_chefUpgradeButtonSiblingIndex);
				GameSceneManager.SharedInstance().mGridManager.GRID_PLAY_STATE = GridGamePlayState.ePlay;
			}
		}
		GameSceneManager.SharedInstance().mGridManager.GRID_BUSY = true;
		RYUserInterfaceManager.SharedInstance().DisplayUserInterface(UserInterfaceStates.TeamSelectionInGameplay, null);
	}

	/// <summary>
	/// For tutorials 401 or 403, moves the button under the tutorial layer;
	/// OnclickUpgradeChefButton puts it back.
	/// </summary>
	public void SetUpChefUpgradeButtonTut()
	{
		if (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL != null)
		{
			if (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_ID == 401 || RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_ID == 403)
			{
				m_chefUpgradeButton.transform.SetParent(RYUserInterfaceManager.SharedInstance().mTutorials.transform);
			}
		}
	}

	/// <summary>
	/// Returns the chefs unlocked up to the current level when the level needs a tutorial chef and
	/// fewer than six chefs are unlocked; otherwise returns a copy of the current chef list.
	/// </summary>
	List<int> GetListOfValidChefs()
	{
		List<int> validChefs = new List<int>();
		List<int> unlockedChefs = RYChefDetailManager.SharedInstance().GetUnlcokedChefsTillLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
		bool shoulHaveTutorialChef = RYGridConfigManger.Instance().ShouldHaveTutorialChefCheck();
		List<int> currentChefs = new List<int>(RYGamePlayer.SharedInstance().CurrentChefList);
		if (currentChefs != null)
		{
			for (int i = 0; i < currentChefs.Count; i++)
			{
				bool isCharacterUnlocked = RYChefDetailManager.SharedInstance().IsCharacterUnlocked(currentChefs[i]);
				if (isCharacterUnlocked)
				{
					validChefs.Add(currentChefs[i]);
				}
			}
		}

		if (shoulHaveTutorialChef && unlockedChefs != null && unlockedChefs.Count < 6)
		{
			validChefs = unlockedChefs;
		}
		else
		{
			validChefs = currentChefs;
		}

		return validChefs;
	}

	/// <summary>
	/// Displays Magic Wand tutorial for old users
	/// </summary>
	/// <returns></returns>
	public IEnumerator DisplayMagicWandTutForOldUsers()
	{
		// Runs only when no tutorial is active, the magic wand is unlocked at a level below the
		// current one, and its tutorial hasn't been shown. After one second it hides the chefs and
		// the upgrade button, opens the in-game chef hint popup, grants magic wand boosters and
		// marks the tutorial as shown.
		if (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL == null &&
			RYUserConfigManager.SharedInstance().isBoosterUnlocked(VirtualPurchaseItems.eMagicWand) &&
			RYUserConfigManager.SharedInstance().GetBoosterUnLockLevel(VirtualPurchaseItems.eMagicWand) <
			RYGamePlayer.SharedInstance().CURRENT_LEVEL && !RYUserConfigManager.SharedInstance().IsMagicWandTutorialShown())
		{
			yield return Remy.RYConstants.kOneSeconds;
			Dictionary<string,object> otherData = new Dictionary<string,object>();
			otherData.Add("isMagicWandTut", true);
			otherData.Add("chef_id", 202);
			otherData.Add("hint_string", "Bob_New_MagicBowl_Booster_Popout");
			
			GameSceneManager.SharedInstance().mChefController.setAllChefsVisiblity(false);
			GameSceneManager.SharedInstance().GAME_PLAY_SCREEN.EnableUpgradeChefButton(false);
			
			UserInterfaceCommunicationData uiData = new UserInterfaceCommunicationData(UserInterfaceStates.GameScene,
				AlertStatus.eNuetral, otherData);
			RYUserInterfaceManager.SharedInstance()
				.DisplayUserInterface(UserInterfaceStates.ChefHintInGame, uiData);
			int prevCount = RYUserConfigManager.SharedInstance().GetUserInGameBoosterCount(VirtualPurchaseItems.eMagicWand);
			int count = 3;
			List<object> units =
				RYVirtualItemDetailManager.SharedInstance().GetInGameBoosterPacksDetails(VirtualPurchaseItems.eMagicWand) as
					List<object>;
			if (units != null)
			{
				List<object> tempArray = units[0] as List<object>;
				count = Convert.ToInt32(tempArray[1]);
				// The grant is the first pack's amount minus one, kept as is if that would be 0,
				// or 3 with no pack data. Example: a pack of 5 grants 4, a pack of 1 grants 1.
				count = ((count - 1) > 0 ? (count - 1) : count);
			}

			RYUserConfigManager.SharedInstance()
				.SetUserInGameBoosterCount(VirtualPurchaseItems.eMagicWand, (prevCount + count), true);
			RYUserConfigManager.SharedInstance().SetMagicWandTutorialShown();
		}
	}

	public void DisableSkipText()
	{
		m_lvlCmpltAlertScreen.DisableSkipText();
	}
	
	#endregion
	/// <summary>
	/// Serializable pair of a TV border's RectTransform and Image so both can be set in the
	/// inspector; prepareCutScene colours the images and the offset setters move the rects.
	/// </summary>
	[System.Serializable]
	public class TVBorderData
	{
		public RectTransform mRect;
		public Image mImage;
	}
}
