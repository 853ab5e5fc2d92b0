/*
 * Holds one board cell's state and the gameplay around it: its ingredient, blocker, blocker
 * strength and booster, the data objects of its blocker kinds, and the points it falls or slides
 * through. Most changes go through the four-argument changeCellTypeTo and then updateCellDisplay.
 * Chocolate monsters eat a straight neighbour or jump to any free candy on the grid. While these
 * tweens run, isAnimationCompleted is false, and it is set back in their completion callbacks.
 * Track moves are two calls: addToTrackPath gathers points, then moveOnTrackPath plays them and
 * clears them, and cellMoving stays true meanwhile, so monsters skip that candy.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Remy;
using TMPro;
using UnityEngine;

public partial class RYCell : MonoBehaviour, IRYCell
{
	#region Variables
	[SerializeField] public cellSpinAnimationModel m_cellSpinModel;
	[SerializeField] public cellSpinAnimationModel m_blockerSpinModel;
	[SerializeField] private MeshRenderer m_cellRender;
	[SerializeField] private MeshRenderer m_blockerRender;
	[SerializeField] private TextMeshPro m_CounterBlockerCountText;

	private IngredientsType m_cellIndex = IngredientsType.eNone;
	private IngredientBlockers m_cellBlockerType = IngredientBlockers.eNone;
	private int m_blocker_strength;
	private BoosterData m_booster;
	private bool m_invalidCell;
	private int x_CoOrdinate;
	private int y_CoOrdinate;
	private int m_matchIndex;
	/// <summary>
	/// Stays -1 until some other code sets it, and is only read through CELL_GRID_POSITION_INDEX.
	/// </summary>
	private int m_cellMovedAtGridPosition = -1;
	private IngredientBlockers mSpawnBlocker = IngredientBlockers.eNone;
	private bool mUpdateDisplay;

	/// <summary>
	/// These three data objects are never null: each starts as a fresh instance, and the
	/// Update*Properties setters swap a null argument for a new one.
	/// </summary>
	private ColorEaterData m_colorEaterData = new ColorEaterData();
	private PlantData m_plantData = new PlantData();
	private ChocolateEaterData m_monsterData = new ChocolateEaterData();
	private RYLargeBlocker m_LargeBlocker;
	private IngredientsType mIcingFlowerIngredientType = IngredientsType.eNone;
	private List<int> mJellyAdjacentCellsType;
	private bool mIsAvailableToThrowSeed = true;

	private int mBunnyMoves;
	private int mInitialbunnyMoves;
	private int mInitialBunnyStrength;

	private int mInitialHoneyData = -1;
	private int mInitialHoneyStrength;
	private bool mCanHoneyJarStrengthBeReduced;
	private bool m_canAffectHoneyJar;
	private bool m_canAnimateHoneyJar = true;

	/// <summary>
	/// False only while a monster's eat or jump animation is running.
	/// </summary>
	private bool isAnimationCompleted = true;
	private bool isCustomBoosterActionCompleted = true;
	private bool IsNewBoosterEffectCompleted = true;
	private bool m_allAffectedCellsDestroyed = true;
	private bool m_blockerDestroyedInThisTurn;
	private bool m_allowMultipleBlockerDestruction;
	private bool mAffectedByColorBomb;
	private int mAffectedBooster;
	private bool m_displayBroomStick;
	private bool moveCellEffectStarted;
	/// <summary>
	/// True for the length of a track move, and it makes CANDY_AVAILABLE_TO_EAT false, so a sliding
	/// candy is never picked for eating.
	/// </summary>
	private bool cellMoving;
	private Action<bool> oilSpilled;

	private const float mBoosterSpeed = 0.05f;
	private const float mEachBoosterAffectedCellBlastDelay = 0.05f;

	private List<Vector3> m_path;
	private List<int> m_pathIds;
	private List<Vector3> mTrackPath;
	private bool mTrackPathEndsOutside;
	private bool mIsCellAtEdgeOfTheTrack;
	private Vector3 m_MagicWandItemSourcePos;
	private Vector3 m_MagicWandItemDestination;

	private readonly List<RYCell> cellsAffectedLeftSide = new List<RYCell>();
	private readonly List<RYCell> cellsAffectedRightSide = new List<RYCell>();
	private readonly List<RYCell> cellsAffectedTopSide = new List<RYCell>();
	private readonly List<RYCell> cellsAffectedBottomSide = new List<RYCell>();
	private readonly List<RYCell> cellsAffectedBomberSide = new List<RYCell>();
	private readonly List<RYCell> cellsAffectedBroomStickSide = new List<RYCell>();
	private readonly List<RYCell> cellsAffectedLeftSideCrossBlaster = new List<RYCell>();
	private readonly List<RYCell> cellsAffectedRightSideCrossBlaster = new List<RYCell>();
	private readonly List<RYCell> cellsAffectedTopSideCrossBlaster = new List<RYCell>();
	private readonly List<RYCell> cellsAffectedBottomSideCrossBlaster = new List<RYCell>();
	private readonly List<RYCell> cellsAffectedTopLeftSideDiagonalBlaster = new List<RYCell>();
	private readonly List<RYCell> cellsAffectedTopRightSideDiagonalBlaster = new List<RYCell>();
	private readonly List<RYCell> cellsAffectedBottomLeftSideDiagonalBlaster = new List<RYCell>();
	private readonly List<RYCell> cellsAffectedBottomRightSideDiagonalBlaster = new List<RYCell>();
	#endregion

	/// <summary>
	/// A cell prefab that leaves its spine models or counter text unassigned gets them built as children here.
	/// </summary>
	private void Awake()
	{
		if (m_cellSpinModel == null)
			m_cellSpinModel = createChild("Cell").AddComponent<cellSpinAnimationModel>();
		if (m_blockerSpinModel == null)
			m_blockerSpinModel = createChild("Blocker").AddComponent<cellSpinAnimationModel>();
		// The renderers are looked up on the spin models' objects, so they must come after the
		// models are ensured above.
		if (m_cellRender == null)
			m_cellRender = m_cellSpinModel.GetComponent<MeshRenderer>() ?? m_cellSpinModel.gameObject.AddComponent<MeshRenderer>();
		if (m_blockerRender == null)
			m_blockerRender = m_blockerSpinModel.GetComponent<MeshRenderer>() ?? m_blockerSpinModel.gameObject.AddComponent<MeshRenderer>();
		if (m_CounterBlockerCountText == null)
		{
			m_CounterBlockerCountText = createChild("CounterText").AddComponent<TextMeshPro>();
			// The counter starts hidden, and resetCounterBlockerStrengthDisplay decides later
			// whether to show it.
			m_CounterBlockerCountText.gameObject.SetActive(false);
		}
	}

	private GameObject createChild(string inName)
	{
		GameObject child = new GameObject(inName);
		child.transform.SetParent(transform, false);
		return child;
	}

	#region Cell type
	/// <summary>Keeps only the ingredient and its booster: the blocker goes.</summary>
	public void changeCellTypeTo(IngredientsType index)
	{
		// The blocker strength is also set to 0.
		changeCellTypeTo(index, IngredientBlockers.eNone, 0, m_booster);
	}

	public void changeCellTypeTo(IngredientsType index, IngredientBlockers inBlocker, int inBlockerStrength)
	{
		// Passing null drops any booster the cell had.
		changeCellTypeTo(index, inBlocker, inBlockerStrength, null);
	}

	public int CELL_GRID_POSITION_INDEX
	{
		get { return m_cellMovedAtGridPosition; }
	}

	public void setRenderingOfCell(bool inVisible)
	{
		m_cellRender.enabled = inVisible;
		m_blockerRender.enabled = inVisible;
		// The renderers follow inVisible alone. The cell model's object is active only if it is
		// also loaded with a skeleton and the cell is not empty.
		m_cellSpinModel.gameObject.SetActive(inVisible && m_cellSpinModel.getSkeletonAsset() != null && CELL_TYPE != CellTypes.eEmpty);
	}

	public void resetCounterBlockerStrengthDisplay()
	{
		// Only glaze and basket cells and the two colour-eater blockers show their strength as a
		// number.
		bool showCounter = CELL_TYPE == CellTypes.eGlaze || CELL_TYPE == CellTypes.eBasket
			|| m_cellBlockerType == IngredientBlockers.eSelfSameColorEater || m_cellBlockerType == IngredientBlockers.eColorEater;
		// Killing tweens that target the text first stops a running scale tween from overwriting
		// the 0.6 scale set below.
		DOTween.Kill(m_CounterBlockerCountText);
		m_CounterBlockerCountText.gameObject.SetActive(showCounter);
		if (showCounter)
		{
			m_CounterBlockerCountText.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
			m_CounterBlockerCountText.text = m_blocker_strength.ToString();
		}
	}

	public void playCellAnimation(CellAnimations anim, bool loop = false, float timeScale = 1.0f, Action<bool> callback = null, bool setUpPose = true)
	{
		playCellAnimationNonRandom(anim, loop, timeScale, callback, setUpPose);
	}

	private void rewardFlyAnimation(int inRewardCount)
	{
		// One star flies from the cell to the world origin for each reward. A count of zero or
		// less sends none.
		for (int i = 0; i < inRewardCount; i++)
		{
			RYStarCollection starCollection = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableStarCollection();
			starCollection.StartAnimation(gameObject.transform.position, Vector3.zero, RewardTypes.eStars);
		}
	}
	#endregion

	#region Blocker data
	public ColorEaterData COLOR_EATER_DATA
	{
		get { return m_colorEaterData; }
	}

	public PlantData PLANT_DATA
	{
		get { return m_plantData; }
	}

	public ChocolateEaterData MONSTER_DATA
	{
		get { return m_monsterData; }
	}

	public void UpdateColorEaterProperties(ColorEaterData inData)
	{
		m_colorEaterData = inData ?? new ColorEaterData();
	}

	public void UpdatePlantProperties(PlantData inData)
	{
		m_plantData = inData ?? new PlantData();
	}

	public void UpdateMonsterProperties(ChocolateEaterData inData)
	{
		m_monsterData = inData ?? new ChocolateEaterData();
	}

	public void setRatNoise(bool inIsNoisy)
	{
		m_colorEaterData.m_isNoisyRat = inIsNoisy;
	}

	public void setAssociatedLargeBlocker(RYLargeBlocker inLargeBlocker)
	{
		m_LargeBlocker = inLargeBlocker;
	}
	#endregion

	#region Honey jar
	public int INITIAL_HONEY_DATA
	{
		get { return InitialHoneyData; }
	}

	public bool CAN_HONEYJAR_STRENGTH_REDUCED
	{
		get { return mCanHoneyJarStrengthBeReduced; }
		set { mCanHoneyJarStrengthBeReduced = value; }
	}

	public bool CAN_AFFECT_HONEY_JAR
	{
		get { return m_canAffectHoneyJar; }
		set { m_canAffectHoneyJar = value; }
	}

	public void SetBlockerStrengthForhoneyJar(int inStrength)
	{
		// A negative strength restores the jar's initial strength, so -1 gives
		// mInitialHoneyStrength, while 2 gives 2.
		m_blocker_strength = inStrength < 0 ? mInitialHoneyStrength : inStrength;
		// The animation can be turned off through m_canAnimateHoneyJar, but the display is
		// refreshed either way.
		if (m_canAnimateHoneyJar)
			PlayHoneyAnimation();
		updateCellDisplay(true);
	}
	#endregion

	#region Chocolate monsters
	/// <summary>
	/// Returns the top, bottom, left and right neighbours that hold free candy with no intact stick
	/// between (a stick that is null or has strength 0 or less). Diagonal neighbours never count.
	/// </summary>
	private List<RYCell> adjacentChocolates()
	{
		RYGridManager grid = GameSceneManager.SharedInstance().mGridManager;
		List<RYCell> chocolates = new List<RYCell>();
		List<RYCell> adjacent = grid.getAdjacentCells(this);
		for (int i = 0; i < adjacent.Count; i++)
		{
			Positions side = grid.getCellPosition(adjacent[i], this);
			bool straight = side == Positions.eTop || side == Positions.eBottom || side == Positions.eLeft || side == Positions.eRight;
			RYStickUnit stick = grid.getInBetweenStick(this, adjacent[i]);
			if (straight && adjacent[i].CANDY_AVAILABLE_TO_EAT && (stick == null || stick.STRENGTH <= 0))
				chocolates.Add(adjacent[i]);
		}
		return chocolates;
	}

	public bool CANDY_AVAILABLE_TO_EAT
	{
		// Free candy means a candy cell with no blocker that is not sliding along a track.
		get { return CELL_TYPE == CellTypes.eCandies && m_cellBlockerType == IngredientBlockers.eNone && !cellMoving; }
	}

	public bool chocolateAvailableToEat()
	{
		return m_cellBlockerType == IngredientBlockers.eChocolateMonster && adjacentChocolates().Count > 0;
	}

	public bool IsChocolateMonsterAboutToDie()
	{
		// True when the next chocolate fills the monster: with 2 eaten out of a maximum of 3, 2 +
		// 1 >= 3.
		return m_monsterData.m_totalChocolateAteSoFar + 1 >= m_monsterData.m_maxChocolateToEat;
	}

	public bool IsMonsterActive()
	{
		// A jumping monster wakes once its count of adjacent matches left reaches 0 or below.
		return m_cellBlockerType == IngredientBlockers.eJumpingChocolateMonster && m_monsterData.m_AwakeAdjacentMatchLeft <= 0;
	}

	public void playMonsterActiveAnimation(bool inLoop)
	{
		playCellAnimation(CellAnimations.eMonsterActive, inLoop);
	}

	public void eatMonsterEatChocolate(Action<bool> callback)
	{
		List<RYCell> chocolates = adjacentChocolates();
		// With no neighbour, the callback gets false at once, with no animation and no change to
		// isAnimationCompleted.
		if (chocolates.Count == 0)
		{
			callback?.Invoke(false);
			return;
		}
		// The integer Random.Range excludes its upper bound, so the index lies between 0 and Count
		// - 1.
		RYCell chocolate = chocolates[UnityEngine.Random.Range(0, chocolates.Count)];
		eatChocolateOf(chocolate, callback);
	}

	public void JumpMonsterEatChocolate(Action<bool> callback)
	{
		RYGridManager grid = GameSceneManager.SharedInstance().mGridManager;
		List<RYCell> chocolates = new List<RYCell>();
		// Scans the whole grid, so the jump target can be any free candy, however far away.
		for (int i = 0; i < grid.TOTAL_ROWS; i++)
		{
			for (int j = 0; j < grid.TOTAL_COLUMNS; j++)
			{
				if (grid.CELL_HOLDER[i, j].CANDY_AVAILABLE_TO_EAT)
					chocolates.Add(grid.CELL_HOLDER[i, j]);
			}
		}
		if (chocolates.Count == 0)
		{
			callback?.Invoke(false);
			return;
		}
		RYCell target = chocolates[UnityEngine.Random.Range(0, chocolates.Count)];
		// The monster data and strength are held in locals because the completion callback resets
		// this cell's m_monsterData before the same object is handed to the target.
		ChocolateEaterData monster = m_monsterData;
		int strength = m_blocker_strength;
		// The target's booster is saved so it survives the target becoming the monster's cell.
		BoosterData targetBooster = target.CELL_BOOSTER_DATA;
		isAnimationCompleted = false;
		// Only the blocker model flies to the target. It is snapped back to this cell's origin
		// once the move ends.
		m_blockerSpinModel.transform.DOMove(target.transform.position, 0.4f).SetEase(Ease.OutQuad).OnComplete(() =>
		{
			m_blockerSpinModel.transform.localPosition = Vector3.zero;
			changeCellTypeTo(m_cellIndex, IngredientBlockers.eNone, 0, m_booster);
			m_monsterData = new ChocolateEaterData();
			updateCellDisplay(true);
			// The target's ingredient becomes eNone, since the candy is eaten, and it takes the
			// monster blocker with the carried strength.
			target.changeCellTypeTo(IngredientsType.eNone, IngredientBlockers.eJumpingChocolateMonster, strength, targetBooster);
			monster.m_totalChocolateAteSoFar++;
			// The awake counter goes back to m_awakeMatchCount, so the monster sleeps again until
			// that many adjacent matches are made.
			monster.m_AwakeAdjacentMatchLeft = monster.m_awakeMatchCount;
			monster.m_IsAdjacentMatchMadeInThisTurn = false;
			target.UpdateMonsterProperties(monster);
			target.updateCellDisplay(true);
			isAnimationCompleted = true;
			// The fullness check runs on the target, because the monster now lives there.
			if (monster.m_totalChocolateAteSoFar >= monster.m_maxChocolateToEat)
				target.monsterIsFull();
			callback?.Invoke(true);
		});
	}

	private void eatChocolateOf(RYCell inChocolate, Action<bool> callback)
	{
		isAnimationCompleted = false;
		string eatAnimation = RYCellDisplayManager.SharedInstance().getIngridientAnimationNames(this, CellAnimations.eEat);
		// Two things run side by side: the candy model flies into the monster and is cleared when
		// it lands, while the eat animation plays. The callback waits only for the animation.
		inChocolate.m_cellSpinModel.transform.DOMove(transform.position, 0.3f).OnComplete(() =>
		{
			inChocolate.m_cellSpinModel.transform.localPosition = Vector3.zero;
			inChocolate.changeCellTypeTo(IngredientsType.eNone, IngredientBlockers.eNone, 0);
			inChocolate.updateCellDisplay(true);
		});
		m_blockerSpinModel.playAnimationNoRandom(eatAnimation, false, (bool done) =>
		{
			m_monsterData.m_totalChocolateAteSoFar++;
			isAnimationCompleted = true;
			// monsterIsFull refreshes the display itself, which is why only the else branch calls
			// updateCellDisplay.
			if (m_monsterData.m_totalChocolateAteSoFar >= m_monsterData.m_maxChocolateToEat)
				monsterIsFull();
			else
				updateCellDisplay(true);
			callback?.Invoke(true);
		});
	}

	private void monsterIsFull()
	{
		// The break is reported while m_cellBlockerType still holds the monster's kind, before the
		// cell is changed to no blocker.
		RYGamePlayer.SharedInstance().brokeBlockers(m_cellBlockerType);
		changeCellTypeTo(m_cellIndex, IngredientBlockers.eNone, 0, m_booster);
		m_monsterData = new ChocolateEaterData();
		updateCellDisplay(true);
	}
	#endregion

	#region Magic wand
	public Vector3 MAGIC_WAND_ITEM_SOURCE
	{
		get { return m_MagicWandItemSourcePos; }
	}
	#endregion

	#region Star
	public void playPushAnimationForStar()
	{
		string pushAnimation = RYCellDisplayManager.SharedInstance().getIngridientAnimationNames(this, CellAnimations.ePressed);
		string idleAnimation = RYCellDisplayManager.SharedInstance().getIngridientAnimationNames(this, CellAnimations.eIdle);
		// The pressed animation plays once, then idle loops.
		m_cellSpinModel.playAnimationNoRandom(pushAnimation, false, (bool done) =>
		{
			m_cellSpinModel.playAnimation(idleAnimation, true);
		});
	}
	#endregion

	#region Paths
	/// <summary>The grid ids this cell passes on its fall, from where it starts to where it lands.</summary>
	public List<int> getPathIds()
	{
		// Returns null for no path rather than an empty list.
		if (m_pathIds == null || m_pathIds.Count == 0)
			return null;
		// The stored ids run from the landing spot back to the start. Reversing a copy keeps the
		// stored order intact.
		List<int> ids = new List<int>(m_pathIds);
		ids.Reverse();
		return ids;
	}

	public Vector3[] getPath()
	{
		if (m_path == null || m_path.Count == 0)
			return null;
		return m_path.ToArray();
	}

	public bool IS_AT_END_OF_TRACK
	{
		get { return mIsCellAtEdgeOfTheTrack; }
		set { mIsCellAtEdgeOfTheTrack = value; }
	}

	public void addToTrackPath(Vector3 inPosition, bool inLeavesOrEntersTrack)
	{
		if (mTrackPath == null)
			mTrackPath = new List<Vector3>();
		mTrackPath.Add(inPosition);
		// Only the flag from the last point added counts.
		mTrackPathEndsOutside = inLeavesOrEntersTrack;
	}

	public void moveOnTrackPath()
	{
		if (mTrackPath == null || mTrackPath.Count == 0)
			return;
		// The cell leaves the track only if the last point was marked as leaving or entering the
		// track and the cell is at its edge.
		bool leavesTrack = mTrackPathEndsOutside && mIsCellAtEdgeOfTheTrack;
		Vector3[] path = mTrackPath.ToArray();
		// Cleared before the move starts, so points added during the tween begin a new path.
		mTrackPath = null;
		mTrackPathEndsOutside = false;
		cellMoving = true;
		// DOPath needs at least two points, so a single point uses DOMove. Both take 0.3 seconds.
		Tween move = path.Length > 1 ? transform.DOPath(path, 0.3f, PathType.Linear, PathMode.Full3D) : transform.DOMove(path[0], 0.3f);
		// A cell leaving the track shrinks away. One coming back at zero scale grows back to full
		// size.
		if (leavesTrack)
			transform.DOScale(Vector3.zero, 0.3f);
		else if (transform.localScale == Vector3.zero)
			transform.DOScale(Vector3.one, 0.3f);
		move.OnComplete(() =>
		{
			cellMoving = false;
			if (leavesTrack)
			{
				// After it leaves, the cell is hidden and its scale is set back to one, so it does
				// not reappear at zero size, and its edge flag is cleared.
				setRenderingOfCell(false);
				transform.localScale = Vector3.one;
				mIsCellAtEdgeOfTheTrack = false;
			}
		});
	}
	#endregion
}
