/*
 * Holds the grid manager's scene references, gameplay flags, tutorial focus overlays and
 * level-complete sequence. Balancing values come from AnimationCurves in a LevelBalancingData
 * asset. The combo multiplier is worked out from the current match length whenever a recipe goal
 * is still open. When a level ends, startBlastingBoosters launches blastCellBoosterAllAtOnce,
 * which runs once per component instance. It first fires every cell carrying one of six booster
 * flags, then flies every other cell away row by row, then fades the black overlay and reports
 * completion to GameSceneManager, running the tablecloth fly-out first when the level has one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Remy;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using AOT;
public partial class RYGridManager : MonoBehaviour
{
	[SerializeField]
	RYHintTrail					mHintTrail;
	/// <summary>
	/// Alpha the black overlay fades down from at the end of the level-complete sequence, over
	/// m_overlayTime seconds.
	/// </summary>
	[SerializeField] private float	m_finalAlpha = 0.6f;
	[SerializeField] private float	m_overlayTime = 0.25f;

	/// <summary>
	/// Countdown in seconds, set from outside through HINT_REMAING_TIME.
	/// </summary>
	float 						m_hintRemainingTime = 5.0f;
	float 						mTableClothRemaingTime = 5.0f;
	GameObject 					mBaseHolder;
	GameObject					mCellHolder;
	public GameObject 			m_GridBaseUnitOrth;
	public GameObject 			m_GridPanelOrth;
	public GameObject 			m_GridBackground;
	public GameObject 			m_GridBackground_top;
	public GameObject 			m_GridBackground_gradient;
	public RYPiecesMechanism 	m_piecesMechanism;
	/// <summary>
	/// Defaults to 3 but is public, so a scene or prefab value can replace it.
	/// </summary>
	public int 					m_validMatchLength = 3;
	public GameObject			m_cellUnit;

	[SerializeField] UnityEngine.GameObject pSpawnIndicator;
	/// <summary>
	/// The array size of 3 is only the default; a serialized inspector array replaces it.
	/// </summary>
	[SerializeField] private SpriteRenderer[] m_TotalBorderRenderer = new SpriteRenderer[3];
	[SerializeField] UnityEngine.GameObject m_GridBackground_gradient_top;
	[SerializeField] GameObject p_colorCandy;
	[SerializeField] GameObject p_BonusStar;

	SpriteRenderer	mNewTopGradient;
	
	[SerializeField] private List<RYCell> m_rewardSelectedCells = new List<RYCell>();
	[SerializeField] RYGridTrackManager mTrackManager;
	[SerializeField] private RYBoosterSelectionManager mBoosterSelectionManager;
	[SerializeField] RYGridHiddenObjectManager mHiddenObjectManager;
	[SerializeField] public RYGridLargeBlockerManager mLargeBlockerObjectManager;
	private List<GameObject> 	mPooledMusroomConnections;

	private bool mTutorialInViewWhenPointerUp;
	public bool		TutorialMatchWhenPointerUp{get{return mTutorialInViewWhenPointerUp;}}
	private bool              mCellsAreAdjacent                        = false;

	private bool              m_hintShowing;

	private bool              mIsTableClothAnimating;

	/// <summary>
	/// Read from RYGridConfigManger on every access, so a config change is picked up without
	/// caching.
	/// </summary>
	private float HINT_TIME {
		
		get { 		
				    float lHintTime = RYGridConfigManger.Instance().getHintTimeInSeconds();
				    return lHintTime;
							
			}
		}
	/// <summary>
	/// Write-only; nothing here reads the remaining hint time back through this property.
	/// </summary>
	public float  HINT_REMAING_TIME
	{
		set{m_hintRemainingTime = value;}
	}

	[HideInInspector]
	public GameObject m_currentGrid;
	[HideInInspector]
	public GameObject m_currentGridParent;
	[HideInInspector]
	public GameObject m_currentGridBackground;

	[SerializeField]
	GridGamePlayState	mGridGamePlayState;

	/// <summary>
	/// Like HINT_TIME, this asks the config manager each time it is read.
	/// </summary>
	float TABLE_CLOTH_TIME {
			get { 		
					float lTableClothAnimationTime = RYGridConfigManger.Instance().GetTableClothAnimationTime();
					return lTableClothAnimationTime;
							
				}
		}

	[SerializeField]
	GameObject			p_collectible;
	
	[SerializeField]
	GameObject			p_portal;

	[SerializeField]
	LevelBalancingData levelBalanceData;

	int					mMagicWandMatchCount = 0;

	/// <summary>
	/// Looks up the attempt curve at index and samples it at time. An index past the end wraps to
	/// curve 0, so with 3 curves index 5 evaluates attemptCurve[0]. A negative index is not
	/// remapped.
	/// </summary>
	public float getValueForCurve(float time, int index)
	{
		if(index >= levelBalanceData.attemptCurve.Length)
		{
			index = 0;
		}
		return levelBalanceData.attemptCurve[index].Evaluate(time);
	}


	/// <summary>
	/// The enum value is cast straight to an array index, so moveCurve must have at least as many
	/// entries as the largest GameBalancingMovesCurve value used.
	/// </summary>
	public float getValueFormMoveCurve(float time, GameBalancingMovesCurve curve = GameBalancingMovesCurve.eDefault)
	{	
		return levelBalanceData.moveCurve[(int)curve].Evaluate(time);
	}

	/// <summary>
	/// Always samples the first curve of moveCurveAfterMaxAttempts.
	/// </summary>
	public float getValueFormMoveCurveAfterMaxAttempts(float time)
	{	
		return levelBalanceData.moveCurveAfterMaxAttempts[0].Evaluate(time);
	}

	public GridGamePlayState GRID_PLAY_STATE
	{
		get { return mGridGamePlayState; }
		set { mGridGamePlayState = value; }
	}

	public GameObject[,]	GRID_POSITIONS
	{
		get
		{
			return m_gridPositions;
		}
	}

	/// <summary>
	/// True while cells are falling and also after they land until postCellFallComplete is set
	/// again, so callers wait for the whole post-fall step.
	/// </summary>
	public bool INGREDIENTS_FALLING
	{
		get
		{
			return m_isCellsFalling || !postCellFallComplete;
		}
	}
	
	[SerializeField]
	private
	 RYCellDetails[,]          	m_intial_cells_state;

	
	[SerializeField]
	private
	 List<RYCell>               m_matchedCells;

	[SerializeField]
	private
	 List<RYCell>               m_boosterSelectedCells;

	[SerializeField]
	private bool postCellFallComplete = true;

	/// <summary>
	/// Lookup list of cell types; the list is readonly but its contents could still be changed.
	/// </summary>
	private readonly List<CellTypes> kIntractableCells = new List<CellTypes>
	{
		CellTypes.eNormal,
		CellTypes.eGlaze,
		CellTypes.eCandies
	};

	private bool m_isGridBusy;

	private bool mCanSpredTablelCloth;
	public  bool	CAN_SPRED_TABLECLOTH
	{
		get
		{
			return mCanSpredTablelCloth;
		}
		set
		{
			mCanSpredTablelCloth = value;
		}
	}


	[SerializeField]
	private List<RYStickUnit> m_allAffecteSticks;

	public RYCell[,] CELL_HOLDER
	{
		get
		{
			return m_cells;
		}
	}

	public int TOTAL_ROWS
	{
		get
		{
			return m_GridRowCount;
		}
	}

	public int TOTAL_COLUMNS
	{
		get
		{
			return m_GridColumnCount;
		}
	}


	private Collectibles		mTableClothId;

	private float m_baseWidth;
	private float m_baseHeight;
	private float m_gridBaseLeftMostPos;
	private float m_gridBaseRightMostPos;
	private float m_gridBaseTopMostPos;
	private float m_gridBaseBottomMostPos;

	/// <summary>
	/// Lazily creates the black overlay and circular focus from their prefabs on first use, then
	/// reuses them. Both are parented to the current grid and placed at local y = -2.4, and the
	/// focus ring is moved onto the target cell. The cell is found by splitting cellId into row and
	/// column.
	/// </summary>
	public void focusOnCellWithOverLay(int cellId, int tutId)
	{

		if (m_blckOvelay == null)
		{
			m_blckOvelay = GameObject.Instantiate(p_blckOverLay) as GameObject;
		}

		m_blckOvelay.transform.localScale = Vector3.one;

		// An orthographic camera's size is half its visible height. For example, size 5 and aspect
		// 0.5625 give a height of 10 and a width of 5.625, so the overlay is scaled to 8.775 by
		// 7.68.
		float cameraHeight          = 2f * Camera.main.orthographicSize;
		float cameraWidth           = cameraHeight * Camera.main.aspect;
		float gridHeightToCameraRatio       =  cameraHeight * 0.48f / m_GridRowCount;

		m_blckOvelay.transform.localScale = new Vector3(cameraWidth * 1.56f, cameraHeight * 0.48f * 1.6f, 1f);

		m_blckOvelay.gameObject.SetActive(true);
		m_blckOvelay.transform.SetParent(m_currentGrid.transform);
		m_blckOvelay.transform.localPosition = new Vector3(0 , -2.4f, 0);

		if(m_circularFocus == null)
		{
			m_circularFocus = GameObject.Instantiate(p_circularFocus);
		}
		m_circularFocus.transform.SetParent(m_currentGrid.transform);
		m_circularFocus.transform.localPosition = new Vector3(0 , -2.4f, 0);
		m_circularFocus.SetActive(true);

		int rowIdin = getRowIndexById(cellId);
		int columnIdin = getColumnIndexById(cellId);
		// Only tutorial 378 lifts the focused cell to sorting order 30 so it draws above the
		// overlay.
		if (tutId == 378)
		{
			m_cells[rowIdin, columnIdin].changeSortingOrder(30);
		}
		m_circularFocus.transform.position = m_cells[rowIdin, columnIdin].gameObject.transform.position;
	}

	/// <summary>
	/// Hides whichever overlay objects exist. For tutorial 121 it also sets its highlighted cells
	/// back to sorting order 12 and every move arrow back to 14.
	/// </summary>
	public void hideFocusOverlay()
	{
		if (m_blckOvelay != null)
		{
			m_blckOvelay.gameObject.SetActive(false);
		}
		if(m_circularFocus != null)
		{
			m_circularFocus.SetActive(false);
		}
        if (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL != null)
        {
            if (RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.TUTORIAL_ID == 121)
            {
                List<object> highlightedCells = RYTutorialManager.SharedInstance().CURRENT_TUTORIAL.MATCH_CELLS;
                for (int i = 0; i < highlightedCells.Count; i++)
                {
                    // MATCH_CELLS holds boxed objects, so each id is converted to int before it is
                    // split into row and column.
                    int cellId = Convert.ToInt32(highlightedCells[i]);
                    int rowIndex = getRowIndexById(cellId);
                    int columnIndex = getColumnIndexById(cellId);
                    m_cells[rowIndex, columnIndex].changeSortingOrder(12);
                }

                for (int i = 0; i < mMoveArrows.Count; i++)
                {
                    mMoveArrows[i].ChangeSortingOrder(14);
                }
            }
        }
	}

	private List<RYCell> swapCell = new List<RYCell>();
	private bool         mInGameBoosterUsageDone = true;
	private List<RYCell> replacerCell = new List<RYCell>();
	

	[SerializeField] UnityEngine.GameObject m_blckOvelay;	
	[SerializeField] UnityEngine.GameObject m_circularFocus;	
	[SerializeField] private UnityEngine.GameObject p_blckOverLay;
	[SerializeField] private UnityEngine.GameObject p_circularFocus;

	private SpriteRenderer GradientSprite;
	private SpriteRenderer GradientSpriteChild;
	private bool alternateCredit;

	float             mRatChatteringTimeRemaining = 6.0f;

	List<RYCell>      	m_MusselsCells                        = new List<RYCell>();

	int[]              mBoosterAffectCellsCount = new int[6];
	int[]              mMatchedCellsCountByIngredientType = new int[6];
	/// <summary>
	/// Lookup list of blocker kinds used by name as a membership table; the order of entries
	/// carries no meaning here.
	/// </summary>
	IngredientBlockers[]    mBlockerReqCircularSelectionAnim = new IngredientBlockers[]
	{
			IngredientBlockers.eMovingCounterBlocker,
			IngredientBlockers.eNormalCounterBlocker,
			IngredientBlockers.eStagnantCounterBlocker,
			IngredientBlockers.eChocolateMonster,
			IngredientBlockers.ePumpkin,
			IngredientBlockers.eColorMovingCounterBlocker,
			IngredientBlockers.eColorNormalCounterBlocker,
			IngredientBlockers.eColorStagnantCounterBlocker,
			IngredientBlockers.eJumpingChocolateMonster,
			IngredientBlockers.ePlant,
			IngredientBlockers.eJumpingBunny,
			IngredientBlockers.eLargeBlockerBottom
	};
	IngredientBlockers[] mUnshakableBlockers = new IngredientBlockers[]
	{
		IngredientBlockers.eMovingCounterBlocker,
		IngredientBlockers.eNormalCounterBlocker,
		IngredientBlockers.eStagnantCounterBlocker,
		IngredientBlockers.eChocolateMonster,
		IngredientBlockers.ePumpkin,
		IngredientBlockers.eCandyBasket,
		IngredientBlockers.eCrabCrate,
		IngredientBlockers.eWoodenCrate,
		IngredientBlockers.eColorMovingCounterBlocker,
		IngredientBlockers.eColorNormalCounterBlocker,
		IngredientBlockers.eColorStagnantCounterBlocker,
		IngredientBlockers.eJumpingChocolateMonster,
		IngredientBlockers.eBreadToaster,
		IngredientBlockers.ePopCornMachine,
		IngredientBlockers.eJumpingBunny
	};

	int                m_SpawnOilOnBooster = 0;
	[SerializeField] private GameObject p_stick;
	[SerializeField] private GameObject p_verstick;


	bool               m_tutorialForwadMatching = true;

	private List<RYMoveArrow>  mMoveArrows = new List<RYMoveArrow>();

	Positions[,]           mTableClothAnimationPos;

	private List<Positions> mInvalidPositionsForStar = new List<Positions> {
		Positions.eBottomLeft,
		Positions.eBottomRight,
		Positions.eTopLeft,
		Positions.eTopRight
	};

	/// <summary>
	/// Starts at -1.
	/// </summary>
	public int 				mTelePortIndex = -1;

	private bool              m_canMoveCounterBlockers = true;

	/// <summary>
	/// Public list of blocker kinds; because it is a public array, other code can change its
	/// entries.
	/// </summary>
	public IngredientBlockers[]     blockerWithColor = new IngredientBlockers[]
	{
		IngredientBlockers.eNormalCounterBlocker,
		IngredientBlockers.eStagnantCounterBlocker,
		IngredientBlockers.eMovingCounterBlocker,
		IngredientBlockers.eColorNormalCounterBlocker,
		IngredientBlockers.eColorStagnantCounterBlocker,
		IngredientBlockers.eColorMovingCounterBlocker,
		IngredientBlockers.eWobblyJelly
	};

	private bool              m_CanMoveCellEaters;

	private bool              m_canSpawnColorEaters = true;

	private bool              m_CanMoveChocolateMonster;

	private bool              m_CanChocolateMonsterJump;

	private bool              m_canChangeCupcakeType = true;

	private bool              m_IsNeutralJellyActive;

	private bool              m_rotateCells;

	private bool              m_CanMoveTrack;

	private bool              mCanHoneyMove = true;

	private bool              mCanBunnyMove;


	[SerializeField] UnityEngine.GameObject p_SwapperPrefab;
	private RYSwapperRing m_currentSwapperRing;
	public bool m_introCompleted = false;
	private bool              mIsIphoneX = false;
	private GameObject m_TopGridBackground;

	Vector3 m_firstCellPosition;
	
	private int        m_moveTrackCounter;
	private int        m_moveFungusCounter;
	private bool       m_gridStarted;
	public bool        mIsBasketCollectionExists;
	private bool 	   mCollectibleExistForCurrentGrid;
	private bool 	   mStarExistForCurrentGrid;
	private Vector3 mgridLocalPosForAnimation;
	public bool mIsVirtualItemUsed = false;
	private RYCollectible[,]  m_collectiblesLayout;
	private bool       mCellSpawnAnimationCompleted = false;

	private GameObject mHorizontalStickHolder;
	private GameObject mVerticalStickHolder;
	private int m_consecutiveMovesMadeWithoutFungusRemoval;
	private int m_consecutiveMovesMadeAwayFromMussels;
	private bool 	   m_allMoveEffectsCompleted = false;
	private bool 	   m_kitchenActivityCompleted = false;
	private bool       m_canSpawnOilSpill;

	[SerializeField]  private RYBonusStar m_bonusStar;
	private bool 	  m_isCoroutineAlreadyStarted = false;
	public bool 	  m_recipeCompleted = false;
	private bool	  m_stopThrowingRewards = false;
	private bool 	  m_boardShuffling = false;
	private bool      m_forceMatch = false;
	private bool      m_adjcentWrongMatchForSpider = false;
	private bool       m_adjecentWrongMatchForMussels = false;
	private bool mSeedsFalling;
	private List<RYCell> m_forceMatchCells = new List<RYCell>();
	private List<RYCell> adjcentCellCaculation = new List<RYCell>();
	public List<RYCell> magicalHatSelectedCells = new List<RYCell>();
	// Tutorial 
	private List<Track> mCurrentTracks;
	private List<int> mTrackLayout;
	
	private Vector3 		m_trackerCellLocalScale;

	bool spawnFungusForNextMove = false;

	bool invalidTutorialShown;

	int mCurrentBreadSpawnPointIndex = 0;
	int mCurrentPopCornSpawnPointIndex = 0;
	List<RYCell> mBreadSpawnPoints = new List<RYCell>();
	List<RYCell> mPopCornSpawnPoints = new List<RYCell>();
	bool m_napkinAnimating = false;
	#region Tutorial Methods
	private float mWaitTimeForTutorials =7.0f;
	[SerializeField] private UnityEngine.GameObject pTutorialBlackPanel;
	[SerializeField] private UnityEngine.GameObject pTutorialWhitePanel;
	[SerializeField] private UnityEngine.GameObject pTutorialHand;
	[SerializeField] private UnityEngine.GameObject pBlackOverlay;

	UnityEngine.GameObject mTutorialBlackPanel;
	UnityEngine.GameObject mTutorialWhitePanel;
	UnityEngine.GameObject mTutorialGoalPanel;
	UnityEngine.GameObject mTutorialMovesPanel;
	UnityEngine.GameObject mTutorialHand;
	UnityEngine.GameObject mTutorialPart;
	SpriteRenderer mBlackOverlayRender;

	#endregion

	RYMagicBowlAlgo mMagicBowlAlgo = new RYMagicBowlAlgo();

	[SerializeField] UnityEngine.GameObject p_arrow;

	public float ScaleFact = 1.0f;

	List<RYCell>       mTrackCells = new List<RYCell>();

	float                  mTutorialWaitTime = 20.0f;

	public void scaleUpLevelCompleteStar()
	{
		if(m_bonusStar != null)
		{
			m_bonusStar.scaleUp();
		}
	}
	public void hideBonusStar()
	{
		if(m_bonusStar != null)
		{
			m_bonusStar.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Returns 1.0 unless a recipe goal with a positive count exists and there are matched cells.
	/// The configured lengths are scanned from last to first, and the multiplier for the first
	/// length not greater than the match count is used. With lengths [4, 6, 8] and 7 matched cells,
	/// 8 is skipped and the multiplier for 6 is returned. If no length fits, it stays 1.0.
	/// </summary>
	private float getComboMultiplier()
	{
		float multiplier = 1.0f;

		List<GoalDetail> goalDet = RYGamePlayer.SharedInstance().GOAL_DETAILS;
		bool recipeGoalExist = false;
		for (int index = 0; index < goalDet.Count; index++)
		{
			if ((goalDet[index].COUNT > 0)&&(goalDet[index].GOAL_TYPE == GoalType.eRecipe))
			{
				recipeGoalExist = true;
				break;
			}
		}

		if ((recipeGoalExist) && (m_matchedCells != null))
		{
			if (m_matchedCells.Count > 0)
			{
				int currentMatchCnt = m_matchedCells.Count; 

				List<int> matchLengths = RYConfigManager.SharedInstance().comboMultiplierLengths(); 
				for(int matchIndex = matchLengths.Count - 1; matchIndex >= 0; matchIndex--)
				{
					if(currentMatchCnt >= matchLengths[matchIndex])
					{
						multiplier = RYConfigManager.SharedInstance().getComboMultipliers(matchLengths[matchIndex]);
						break;
					}
				}
			}
		}
		return multiplier;
	}
	
	/// <summary>
	/// Waits one frame, then applies the same recipe-goal check as getComboMultiplier. The popup
	/// and sound play only when the match count equals a configured length exactly, so 7 cells with
	/// lengths [4, 6, 8] show nothing.
	/// </summary>
	private IEnumerator playComboMultiplier()
	{
		yield return null;
		List<GoalDetail> goalDet = RYGamePlayer.SharedInstance().GOAL_DETAILS;
		bool recipeGoalExist = false;
		for (int index = 0; index < goalDet.Count; index++)
		{
			if ((goalDet[index].COUNT > 0)&&(goalDet[index].GOAL_TYPE == GoalType.eRecipe))
			{
				recipeGoalExist = true;
				break;
			}
		}

		if ((recipeGoalExist) && (m_matchedCells != null))
		{
			if (m_matchedCells.Count > 0)
			{
				int currentMatchCnt = m_matchedCells.Count; 
				List<int> matchLengths = RYConfigManager.SharedInstance().comboMultiplierLengths(); 
				if(matchLengths.Contains(currentMatchCnt))
				{
					float multiplierVal = RYConfigManager.SharedInstance().getComboMultipliers(currentMatchCnt);	
					RYComboMultiplierPiece	piece = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableComboMultiplierPiece();
					// The popup starts at the last matched cell, is offset 3.5 units up, and takes
					// its text colour from the first matched cell's ingredient.
					piece.StartAnimation(m_matchedCells[m_matchedCells.Count - 1].gameObject.transform.position,
					                     new Vector3 (0, 3.5f, 0.0f), 
					                     multiplierVal,
					                     RYCellDisplayManager.SharedInstance().getScoreTextColor(m_matchedCells[0].CELL_INDEX)); 
					RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_combo_multiplier);		
				}
			}
		}
	}
	/// <summary>
	/// When inIsOverlayRequired is set, the black overlay is faded as well. In every case
	/// changeAlphaOfOverLay is tweened from fromAlpha to toAlpha over inTime with DOTween.
	/// </summary>
	private void animateOverLay(float fromAlpha, float toAlpha, float inTime, bool hasCallback = true, bool inIsOverlayRequired = false )
	{
		if(inIsOverlayRequired)
		{
			animateBlackOverlay(fromAlpha,toAlpha,inTime);
		}
		if(hasCallback)
		{
			DOTween.To(changeAlphaOfOverLay, fromAlpha,toAlpha, inTime);
		}else
		{
			DOTween.To(changeAlphaOfOverLay, fromAlpha,toAlpha, inTime);	
		}
	}
	
	/// <summary>
	/// The parameter is not used; any call starts the booster blast after a short delay.
	/// </summary>
	private void rewardLastFallAnimCompleted(int i)
	{
		RYUtilities.LogText("last reward animation completed start blasting booster");
		StartCoroutine(startBlastingBoosters());
	}

	/// <summary>
	/// An index of -1 means no cell. Otherwise the chosen reward cell is raised to sorting order
	/// 16, punched in scale and redrawn. Any exception inside, such as an index outside
	/// m_rewardSelectedCells, is caught and ignored.
	/// </summary>
	private void rewardFallAnimCompleted(int i)
	{
		if (i != -1)
		{
			try
			{
				m_rewardSelectedCells[i].changeSortingOrder(16);
				m_rewardSelectedCells[i].gameObject.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 2.0f, 0, 0f);
				m_rewardSelectedCells[i].updateCellDisplay(true);
			}
			catch
			{
				
			}
		}
	}

	private IEnumerator startBlastingBoosters()
	{
		yield return new WaitForSeconds(0.1f);
		// Started by name, so it can also be stopped by name with StopCoroutine.
		StartCoroutine("blastCellBoosterAllAtOnce");
	}

	/// <summary>
	/// Cycles the three move-drop clips across rows: rows 0, 3, 6 get clip 01, rows 1, 4, 7 get 02
	/// and so on. A negative row gives a negative remainder in C# and plays nothing.
	/// </summary>
	private void playLevelCompleteSFXForEachRow(int row)
	{	
		switch(row%3)
		{
		case 0: RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_level_complete_movesdrop_01);
			break;
		case 1: RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_level_complete_movesdrop_02);			
			break;
		case 2: RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_level_complete_movesdrop_03);			
			break;
		default:
			break;
		}
	}
	private IEnumerator blastCellBoosterAllAtOnce()
	{
		
		// The flag is set here and never cleared in this method, so any later start of the
		// coroutine on the same instance does nothing.
		if (m_isCoroutineAlreadyStarted == false)
		{
			m_isCoroutineAlreadyStarted = true;
			WaitForSeconds delayTime = new WaitForSeconds(0.5f);
			WaitForSeconds delayOf02 = new WaitForSeconds(0.2f);
			RYCell cellToBlast = null;
			if (m_cells != null)
			{
				for (int rowIndex = 0; rowIndex < m_GridRowCount; rowIndex++)
				{
					bool isSFXPlayed = false;
					// Each row plays its level-complete sound at most once, on the first cell that
					// is blasted.
					for (int columnIndex = 0; columnIndex < m_GridColumnCount; columnIndex++)
					{

						m_cells[rowIndex, columnIndex].changeCellTypeTo(m_cells[rowIndex,columnIndex].CELL_INDEX);
						if(
								((m_cells[rowIndex, columnIndex].CELL_BOOSTER & 256) != 0)
							||	((m_cells[rowIndex, columnIndex].CELL_BOOSTER & 2048) != 0)
							||	((m_cells[rowIndex, columnIndex].CELL_BOOSTER & 128) != 0)
						    ||  ((m_cells[rowIndex, columnIndex].CELL_BOOSTER & 8) != 0)
						    ||  ((m_cells[rowIndex, columnIndex].CELL_BOOSTER & 4) != 0)
						    ||  ((m_cells[rowIndex, columnIndex].CELL_BOOSTER & 4096) != 0)
							)
						{
							m_cells[rowIndex, columnIndex].changeCellTypeTo(m_cells[rowIndex,columnIndex].CELL_INDEX);
						}						
						if(m_cells[rowIndex,columnIndex].CELL_BLOCKER != IngredientBlockers.eNone)
						{
							m_cells[rowIndex,columnIndex].changeCellTypeTo(m_cells[rowIndex,columnIndex].CELL_INDEX);
						}
						// First pass: every cell with a non-zero booster is made busy, flown off
						// and posted as a single match. The cells held by every booster-selected
						// cell are cleared, with per-cell failures logged and skipped. Each
						// booster cell then waits 0.2 s before the next.
						if (m_cells[rowIndex, columnIndex].CELL_BOOSTER != 0)
						{
							m_isGridBusy = true;

							cellToBlast = m_cells[rowIndex, columnIndex];
							if (cellToBlast != null)
							{
								m_allMoveEffectsCompleted = false;
								m_kitchenActivityCompleted = false;
								int count = 0;
								if(m_matchedCells != null)
								{
									count = m_matchedCells.Count;
								}else
								{
									RYUtilities.LogText(" m_matchedCells is Null ***********************************************");
								}
								if(isSFXPlayed == false)
								{
									playLevelCompleteSFXForEachRow(rowIndex);
									isSFXPlayed = true;
								}
								cellToBlast.playFlyAnimation(0, 0, 1);
								GameSceneManager.SharedInstance().PostMatch(cellToBlast.CELL_INDEX, 1);
								
								int respectiveCounts = 0;

								if(m_boosterSelectedCells != null)
								{
									respectiveCounts = m_boosterSelectedCells.Count;
								}                     			
								else
								{
									RYUtilities.LogText(" m_boosterSelectedCellsCount is Null ***********************************************");
								}
								for(int i = 0; i < respectiveCounts; i++)
								{
									try
									{
										m_boosterSelectedCells[i].clearAffectedCells();
									}
									catch
									{
										RYUtilities.LogText("there may be  chances that same cell is selected by multiple boosters");
									}
								}                     		
								cellToBlast.clearAffectedCells();
								GameEventManager.Instance.onEventChopAnimationComplete();
								yield return delayOf02;
							}
						}

					}
				}
			}
			int starRewardCount = 0;
			int round = 0;
			yield return delayTime;
			if (m_cells != null)
			{
				for (int rowIndex = 0; rowIndex < m_GridRowCount; rowIndex++)
				{
					bool isSFXPlayed = false;

					for (int columnIndex = 0; columnIndex < m_GridColumnCount; columnIndex++)
					{
						// Second pass skips cells carrying any of the six booster flags tested
						// above. Cells with other booster bits, or none, are shrunk to zero over
						// 0.3 s and flown off.
						if(
								((m_cells[rowIndex, columnIndex].CELL_BOOSTER & 256) != 0)
							||	((m_cells[rowIndex, columnIndex].CELL_BOOSTER & 2048) != 0)
							||	((m_cells[rowIndex, columnIndex].CELL_BOOSTER & 128) != 0)
						    || ((m_cells[rowIndex, columnIndex].CELL_BOOSTER & 8) != 0)
						    || ((m_cells[rowIndex, columnIndex].CELL_BOOSTER & 4) != 0)
						    ||  ((m_cells[rowIndex, columnIndex].CELL_BOOSTER & 4096) != 0)
							)
						{
							continue;
						}
						m_isGridBusy = true;
						
						cellToBlast = m_cells[rowIndex, columnIndex];
						if (cellToBlast != null)
						{
							IngredientsType cellIndexInIngredients = cellToBlast.CELL_INDEX;
							if(isSFXPlayed == false)
							{
								playLevelCompleteSFXForEachRow(rowIndex);
								isSFXPlayed = true;
							}
							m_kitchenActivityCompleted = false;
							m_allMoveEffectsCompleted = false;
							int Count = 0;
							if(m_matchedCells != null)
							{
								Count = m_matchedCells.Count;
							}else
							{
								RYUtilities.LogText(" m_matchedCells Bottom is Null ***********************************************");
							}
							// The counter runs 1, 2, 3, 4, 0 in turn, so starRewardCount / 4 is 1
							// only on the 4th, 9th, 14th cell and so on, and 0 otherwise.
							starRewardCount = (starRewardCount + 1)%5;
							cellToBlast.setAnimationState(true);
							cellToBlast.gameObject.transform.DOScale(Vector3.zero, 0.3f);
							cellToBlast.playFlyAnimation(0, 0, starRewardCount / 4);
							GameSceneManager.SharedInstance().PostMatch(cellToBlast.CELL_INDEX, 1);
							GameEventManager.Instance.onEventChopAnimationComplete();
						}
					}
					// The round counter reaches 2 after rows 1, 4, 7 and so on, so the pass pauses
					// 0.5 s after every third row, starting with the second.
					round = (round + 1 ) % 3;
					if(round == 2 )
					{
						yield return delayTime;
					}
				}
			}
			yield return delayTime;
			// Both branches wait one second and fade the black overlay from m_finalAlpha to 0. A
			// tablecloth level then runs the collectible fly-out, which reports completion itself.
			if(mTableClothId == Collectibles.eNone)//Level is not tablecloth
			{
				yield return new WaitForSeconds(1.0f);
				animateBlackOverlay(m_finalAlpha,0,m_overlayTime);
				GameSceneManager.SharedInstance().OnLevelBlastAnimationComplete();
			}
			else //Table cloth level fly animation
			{
				yield return new WaitForSeconds(1.0f);
				animateBlackOverlay(m_finalAlpha,0,m_overlayTime);
				StartCoroutine(StartTableClothAnimation());
			}
		}

	}

	/// <summary>
	/// Plays the tablecloth fly animation on every non-null collectible slot, waits
	/// RYConstants.kOneSeconds, then reports the level blast as complete. Nothing is flown when
	/// there is no collectible layout, but completion is still reported.
	/// </summary>
	private IEnumerator StartTableClothAnimation()
	{
		if (m_collectiblesLayout != null)
		{
			for (int rowIndex = 0; rowIndex < m_GridRowCount; rowIndex++)
			{
				for (int columnIndex = 0; columnIndex < m_GridColumnCount; columnIndex++)
				{
					if (m_collectiblesLayout[rowIndex, columnIndex] != null)
					{
						m_collectiblesLayout[rowIndex, columnIndex].PlayFlyAnimationForTableCloth();
					}
				}
			}
		}
		yield return RYConstants.kOneSeconds;
		GameSceneManager.SharedInstance().OnLevelBlastAnimationComplete();
	}

	public void stopBlackOverlay()
	{
		if(mBlackOverlayRender != null)
		{
			// Passing false kills running tweens without jumping them to their end, so the alpha
			// is forced to zero by hand afterwards.
			mBlackOverlayRender.DOKill(false);
			Color tempCol = mBlackOverlayRender.color;
			tempCol.a = 0.0f;
			mBlackOverlayRender.color = tempCol;
		}
	}
}
