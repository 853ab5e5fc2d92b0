/*
 * Runs one multi-cell blocker on the grid, such as a pizza, grocery bag, rainbow cake, essence
 * bottles, a jam jar stack or queue, or icing flowers. initialize reads the per-type state from a
 * details object, then calls updateCellDisplay, which rebuilds the visuals from that state.
 * Matches and picker taps call playCellAnimation with eChop. That lowers counts, reports broken
 * blockers to RYGamePlayer and starts collection effects. When strength reaches zero, it clears
 * every cell registered through addToBottomCells. ENABLE_BLOCKER_DESTRUCTION resets the per-turn
 * guards, and ANIMATION_COMPLETED stays false while a chop is still resolving.
 */
using UnityEngine;
using System.Collections;
using Remy;
using System.Collections.Generic;
using System;
using DG.Tweening;
using Spine.Unity;

public class RYLargeBlocker : MonoBehaviour 
{
	/// <summary>
	/// Copied from the details object in initialize and exposed read-only through UNIQUE_ID.
	/// </summary>
	int m_uniqueId;
	private IngredientBlockers m_cellBlockerType;
	/// <summary>
	/// Remaining hits. Jar and essence types recompute it as the sum of their live bottle counts.
	/// For icing flowers it is the number of empty slots still to fill. Once it is zero or below,
	/// updateCellDisplay hides the whole object.
	/// </summary>
	private int m_blocker_strength;
	/// <summary>
	/// Set false when a chop starts and back to true once that chop has resolved, which for several
	/// types happens inside the animation-complete callback.
	/// </summary>
	private bool isAnimationCompleted = true;

	[SerializeField]
	private cellSpinAnimationModel m_blockerSpinModel;
	[SerializeField]
	ParticleSystem mGroceryBagCollectionEffect;

	[SerializeField]
	private Renderer m_blockerRender;
	[SerializeField]
	private TMPro.TextMeshPro m_BlockerCountText;

	[SerializeField]
	private SpriteRenderer mJamJarStackBG;

	/// <summary>
	/// Per-turn hit guard. Chops on pizza, rainbow cake and essence bottles set it and then refuse
	/// further hits until ENABLE_BLOCKER_DESTRUCTION is set to true.
	/// </summary>
	private bool m_blockerDestroyedInThisTurn;

	[SerializeField]
	private SpriteRenderer mJamJarQueueOverlay;

	/// <summary>
	/// The ingredient the blocker takes. For a rainbow cake it always follows the topmost valid
	/// layer that is left. Jar and essence types set it to eFruits. The grocery bag uses it to pick
	/// its bag skin.
	/// </summary>
	private IngredientsType m_collectibleType;

	[SerializeField]
	private GameObject mRainbowCakeStack;

	[SerializeField]
	private SpriteRenderer mIceCream;

	/// <summary>
	/// The serialized default of six entries is replaced by the details array in initialize when
	/// the type is eEssenceBottle.
	/// </summary>
	[SerializeField]
	EssenceBottle[] mEssenceBottles = new EssenceBottle[6];
	/// <summary>
	/// Used by both the jam jar stack and the jam jar queue. initialize assigns the details'
	/// ESSENCE_BOTTLES array itself, so arrays being reference types means the counts decremented
	/// here are the details' own counts.
	/// </summary>
	EssenceBottle[] mJamJarBottles = new EssenceBottle[6];
	/// <summary>
	/// Rainbow cake: initialize writes indices 0 to 3 as layers, bottom to top. Icing flowers: all
	/// five indices are slots, and eNone marks a slot still waiting for an ingredient.
	/// </summary>
	IngredientsType[] mRainbowCakesOrder = new IngredientsType[5];
	/// <summary>
	/// The icing flower starting layout. It is restored into mRainbowCakesOrder once every empty
	/// slot has been filled.
	/// </summary>
	IngredientsType[] mInitialIngredient=new IngredientsType[5];
	[SerializeField]
	cellSpinAnimationModel[] mRainbowCakesSpines;
	[SerializeField]
	List<RYIngredientBottle> mIngredientBottle;
	[SerializeField]
	SpriteRenderer mJamJarStackBaseImage;
	[SerializeField]
	SpriteRenderer mIcingFlowerSprite;
	[SerializeField]
	Sprite mIcingFlowerBG;
	[SerializeField]
	Sprite mIceCreamSprite;
	[SerializeField]
	GameObject m_RainbowCakeSprite;
	/// <summary>
	/// Grid cells under the blocker. Each destruction path resets them to eNone with strength 0,
	/// and skips this when the list was never created.
	/// </summary>
	private List<RYCell> m_bottomCells;
	/// <summary>
	/// Jam jar queue front: only mJamJarBottles[mCurrentIndex] is targetable. It advances by one
	/// each time a bottle is emptied.
	/// </summary>
	int mCurrentIndex=0;
	/// <summary>
	/// Makes ShakeIcingFlower play only once until ENABLE_BLOCKER_DESTRUCTION is set to true. Chops
	/// on the rainbow cake and icing flowers also set it.
	/// </summary>
	bool mShakeAnimationPlayed = false;
	/// <summary>
	/// Starting count of each jar bottle, by bottle index. It is the denominator for the damage
	/// percentage that picks the jar animation stage.
	/// </summary>
	List<int> mTotalGoals=new List<int>();
	/// <summary>
	/// Footprint of the blocker. It chooses the bottle offsets in getBottleLocalPosition and the
	/// background scales in initialize.
	/// </summary>
	private LargeBlockerSize mBlockerSize;

	/// <summary>
	/// One grid cell's size from initialize. Every bottle offset, scale and tween target here is
	/// derived from it.
	/// </summary>
	private Vector2 mCellSize = new Vector2();

	public bool ANIMATION_COMPLETED
	{
		get{
			return isAnimationCompleted;
		}
	}

	public int UNIQUE_ID
	{
		get{
			return m_uniqueId;
		}
	}

	/// <summary>
	/// The jar types recompute strength from the live counts on every read and store the result
	/// back. Every other type returns the stored value. Example: bottles (red, 3), (eNone, 0),
	/// (green, 2) give 5.
	/// </summary>
	public int STRENGTH
	{
		get{
			if(m_cellBlockerType==IngredientBlockers.eJamJarStack){
				m_blocker_strength = 0;
				for(int i=0;i<mJamJarBottles.Length; i++){
					if(mJamJarBottles[i].mIngType != IngredientsType.eNone){
						m_blocker_strength += mJamJarBottles[i].mCount;
					}
				}
			}
			else if(m_cellBlockerType==IngredientBlockers.eJamJarQueue){
				m_blocker_strength = 0;
				for(int i=0;i<mJamJarBottles.Length; i++){
					if(mJamJarBottles[i].mIngType != IngredientsType.eNone){
						m_blocker_strength += mJamJarBottles[i].mCount;
					}
				}
			}
			return m_blocker_strength;
		}
	}

	public IngredientBlockers LARGE_BLOCKER_TYPE
	{
		get{
			return m_cellBlockerType;
		}
	}

    //adds the cells on which large blocker sits to a array for future update
    public void addToBottomCells(RYCell cell)
    {
        // Created lazily, so a blocker that never gets cells keeps null. The destruction paths
        // null-check before clearing.
        if (m_bottomCells == null)
        {
            m_bottomCells = new List<RYCell>();
        }

        // A cell that is already registered is ignored, so each covered cell is reset only once on
        // destruction.
        if(!m_bottomCells.Contains(cell))
            m_bottomCells.Add(cell);
    }

	/// <summary>
	/// Counts the valid ingredients in the first Length-1 entries, which are indices 0 to 3 and the
	/// four layers initialize fills. Index 4 is never counted. Example: red, green, eNone, eNone
	/// gives 2.
	/// </summary>
	int getStrengthForRainbowCake()
	{
		int empty_count = 0;
		for(int i=0;i<mRainbowCakesOrder.Length-1;i++){
			if(RYGamePlayer.SharedInstance().IsValidIngredient(mRainbowCakesOrder[i])){
				empty_count++;
			}
		}
		return empty_count;
	}
	/// <summary>
	/// Counts the eNone slots in the starting layout, which is how many ingredients must be added
	/// to complete the flower. Both arrays have five entries, so using mRainbowCakesOrder's length
	/// for the bound covers mInitialIngredient too.
	/// </summary>
	int GetStrengthForIcingFlowers()
	{
		int emptyCount = 0;
			for(int i=0;i<mRainbowCakesOrder.Length;i++)
			{
				if(mInitialIngredient[i]==IngredientsType.eNone)
				{
					emptyCount++;
				}
			}
		return emptyCount;
	}
	/// <summary>
	/// Sums the counts of bottles whose type is still set. An emptied bottle has its type cleared
	/// to eNone and drops out. The stack and the queue share mJamJarBottles, and any other block
	/// value returns 0.
	/// </summary>
	int getTotalStrengthBottles(IngredientBlockers block)
	{
		int count = 0;
		if(block == IngredientBlockers.eEssenceBottle){
			for(int i=0; i<mEssenceBottles.Length; i++){
				if(mEssenceBottles[i].mIngType != IngredientsType.eNone){
					count += mEssenceBottles[i].mCount;
				}
			}
		}
		if(block == IngredientBlockers.eJamJarStack){
			for(int i=0; i<mJamJarBottles.Length; i++){
				if(mJamJarBottles[i].mIngType != IngredientsType.eNone){
					count += mJamJarBottles[i].mCount;
				}
			}
		}
		else if(block == IngredientBlockers.eJamJarQueue){
			for(int i=0; i<mJamJarBottles.Length; i++){
				if(mJamJarBottles[i].mIngType != IngredientsType.eNone){
					count += mJamJarBottles[i].mCount;
				}
			}
		}
		return count;
	}

	/// <summary>
	/// Finds the first bottle of this ingredient that still has a count and returns its world
	/// position. Returns the blocker's own position when nothing matches or the type has no
	/// bottles. It relies on mIngredientBottle being indexed like the bottle arrays.
	/// </summary>
	public Vector3 GetIngredientBottlePosition(IngredientsType ing){
		Vector3 pos = this.transform.position;
		if(m_cellBlockerType == IngredientBlockers.eJamJarStack){
			for(int i=0;i<mJamJarBottles.Length;i++){
				if(mJamJarBottles[i].mIngType == ing && mJamJarBottles[i].mCount > 0){
					pos = mIngredientBottle[i].transform.position;
					break;
				}
			}
		}
		else if(m_cellBlockerType == IngredientBlockers.eEssenceBottle){
			for(int i=0;i<mEssenceBottles.Length;i++){
				if(mEssenceBottles[i].mIngType == ing && mEssenceBottles[i].mCount > 0){
					pos = mIngredientBottle[i].transform.position;
					break;
				}
			}
		}
		else if(m_cellBlockerType == IngredientBlockers.eJamJarQueue){
			for(int i=0;i<mJamJarBottles.Length;i++){
				if(mJamJarBottles[i].mIngType == ing && mJamJarBottles[i].mCount > 0){
					pos = mIngredientBottle[i].transform.position;
					break;
				}
			}
		}
		return pos;
	}

	/// <summary>
	/// Valid ingredients only. Cake and bag match their single collectible. Essence bottles and the
	/// jar stack match any bottle of that type with a count left. The queue matches only the front
	/// bottle's type. Icing flowers accept an ingredient not already in any slot, so each
	/// ingredient fills at most one slot.
	/// </summary>
	public bool IsTargettedIngredient(IngredientsType ing)
	{
		bool tRet = false;

		if(RYGamePlayer.SharedInstance().IsValidIngredient(ing)){
			if(m_cellBlockerType == IngredientBlockers.eRainbowCake || m_cellBlockerType == IngredientBlockers.eGroceryBag) {
				tRet = m_collectibleType == ing;
			}
			else if(m_cellBlockerType == IngredientBlockers.eEssenceBottle){
				for(int i=0;i<mEssenceBottles.Length;i++){
					if(mEssenceBottles[i].mIngType == ing && mEssenceBottles[i].mCount > 0){
						tRet = true;
						break;
					}
				}
			}
			else if(m_cellBlockerType == IngredientBlockers.eJamJarStack){
				for(int i=0;i<mJamJarBottles.Length;i++){
					if(mJamJarBottles[i].mIngType == ing && mJamJarBottles[i].mCount > 0){
						tRet = true;
						break;
					}
				}
			}
			else if(m_cellBlockerType == IngredientBlockers.eJamJarQueue){
				// The guard stops the read once every queue bottle is used up and mCurrentIndex
				// has moved past the end.
				if(mCurrentIndex < mJamJarBottles.Length){
					if(mJamJarBottles[mCurrentIndex].mIngType == ing){
						tRet = true;
					}
				}
			}
			else if(m_cellBlockerType == IngredientBlockers.eIcingFlowers)
			{
				int i=0;
				for(i=0;i<mRainbowCakesOrder.Length;i++)
				{
					if(mRainbowCakesOrder[i]==ing)
					{
						tRet=false;
						break;
					}
				}
				// i only reaches the array length when the loop finished without a break, that is,
				// no slot already holds this ingredient.
				if(i>=mRainbowCakesOrder.Length)
					tRet=true;
			}
		}
		return tRet;
	}

	/// <summary>
	/// The same "not already placed" test as the icing flower branch of IsTargettedIngredient, but
	/// without the validity check.
	/// </summary>
	bool IsIcingFlowerIngredient(IngredientsType ing)
	{
		bool tRet=false;
		int i=0;

		for(i=0;i<mRainbowCakesOrder.Length;i++)
		{
			if(mRainbowCakesOrder[i]==ing)
			{
				tRet=false;
				break;
			}
		}
		if(i >= mRainbowCakesOrder.Length)
			tRet = true;
		
		return tRet;
	}
	/// <summary>
	/// Plays a one-second punch rotation of 20 degrees about z on each cake or flower spine and on
	/// the ice cream or cake sprite. The cake sprite starts 0.2 s later. mShakeAnimationPlayed
	/// limits it to once until the guard is reset.
	/// </summary>
	public void ShakeIcingFlower()
	{
		bool allValid = true;
		if(mShakeAnimationPlayed == false){
			mShakeAnimationPlayed=true;
			if(m_cellBlockerType == IngredientBlockers.eIcingFlowers  && allValid)
			{
				Vector3 punch_rotation = new Vector3(0,0,20);
				for(int i=0; i < mRainbowCakesSpines.Length; i++ )
				{
					mRainbowCakesSpines[i].transform.DOPunchRotation(punch_rotation,1).From().SetLoops(1,LoopType.Yoyo);
				}
				mIceCream.transform.DOPunchRotation(punch_rotation,1).From().SetLoops(1,LoopType.Yoyo);
			}
			else if(m_cellBlockerType == IngredientBlockers.eRainbowCake)
			{
				Vector3 punch_rotation = new Vector3(0,0,20);
				for(int i=0; i < mRainbowCakesSpines.Length; i++ )
				{
					mRainbowCakesSpines[i].transform.DOPunchRotation(punch_rotation,1).From().SetLoops(1,LoopType.Yoyo);
				}
				m_RainbowCakeSprite.transform.DOPunchRotation(punch_rotation,1).From().SetLoops(1,LoopType.Yoyo).SetDelay(0.2f);
			}
		}
	}

	/// <summary>
	/// Offset from the blocker centre for bottle slot index. Example: eTwoTwo with a 1x1 cell puts
	/// slot 0 at (-0.5, 0.5) and slot 3 at (0.5, -0.5). eTwoThree has columns at -x, 0 and +x with
	/// rows at ±y/2. eThreeTwo has columns at ±x/2 with rows at y, 0 and -y. Unlisted sizes or
	/// indices give the centre.
	/// </summary>
	Vector3 getBottleLocalPosition(int index){
		Vector3 tRet = Vector3.zero;

		float offsetX = 0, offsetY = 0;

		switch (mBlockerSize) {
		case LargeBlockerSize.eTwoTwo:
		{
			switch (index){
			case 0: 
				offsetX = -1 * mCellSize.x/2;
				offsetY = 1 * mCellSize.y/2;
				break;
			case 1: 
				offsetX = 1 * mCellSize.x/2;
				offsetY = 1 * mCellSize.y/2;
				break;
			case 2: 
				offsetX = -1 * mCellSize.x/2;
				offsetY = -1 * mCellSize.y/2;
				break;
			case 3: 
				offsetX = 1 * mCellSize.x/2;
				offsetY = -1 * mCellSize.y/2;
				break;
			default: 
				break;
			}
			break;
		} 
		case LargeBlockerSize.eTwoThree:
		{
			switch (index){
			case 0:
				offsetX = -1 * mCellSize.x;
				offsetY = 1 * mCellSize.y/2;
				break;
			case 1: 
				offsetX = 0;
				offsetY = 1 * mCellSize.y/2;
				break;
			case 2: 
				offsetX = 1 * mCellSize.x;
				offsetY = 1 * mCellSize.y/2;
				break;
			case 3: 
				offsetX = -1 * mCellSize.x;
				offsetY = -1 * mCellSize.y/2;
				break;
			case 4: 
				offsetX = 0;
				offsetY = -1 * mCellSize.y/2;
				break;
			case 5: 
				offsetX = 1 * mCellSize.x;
				offsetY = -1 * mCellSize.y/2;
				break;
			default: 
				break;
			}
			break;
		} 
		case LargeBlockerSize.eThreeTwo:
		{
			switch (index){
			case 0:
				offsetX = -0.5f * mCellSize.x;
				offsetY = 1 * mCellSize.y;
				break;
			case 1: 
				offsetX = 0.5f * mCellSize.x;
				offsetY = 1 * mCellSize.y;
				break;
			case 2: 
				offsetX = -0.5f * mCellSize.x;
				offsetY = 0 * mCellSize.y;
				break;
			case 3: 
				offsetX = 0.5f * mCellSize.x;
				offsetY = 0 * mCellSize.y;
				break;
			case 4: 
				offsetX = -0.5f * mCellSize.x;
				offsetY = -1 * mCellSize.y;
				break;
			case 5: 
				offsetX = 0.5f * mCellSize.x;
				offsetY = -1 * mCellSize.y;
				break;
			default: 
				break;
			}
			break;
		}
		}

		tRet.x += offsetX;
		tRet.y += offsetY;

		return tRet;
	}
    /// <summary>
    /// Must run before any display or chop call, because it sets the type, size, cell size and
    /// per-type counts, then finishes by calling updateCellDisplay.
    /// </summary>
    public void initialize(RYLargeBlockerDetails blckDet, Vector2 eachCellSize)
	{

		mCellSize = eachCellSize;
		m_cellBlockerType = blckDet.ID;
		m_uniqueId = blckDet.UNIQUE_ID;

		mBlockerSize = blckDet.BLOCKER_SIZE;

		if(blckDet.ID == IngredientBlockers.eRainbowCake){
			// Copies at most four layers and pads missing ones with eNone. When INGREDIENT_ORDER
			// is null, the array keeps whatever it held.
			if(blckDet.INGREDIENT_ORDER != null){
				for(int i=0;i<4;i++){
					if(i < blckDet.INGREDIENT_ORDER.Count){
						mRainbowCakesOrder[i] = blckDet.INGREDIENT_ORDER[i];
					}
					else {
						mRainbowCakesOrder[i] = IngredientsType.eNone;
					}
				}
			}
			m_blocker_strength = getStrengthForRainbowCake();
			// Scans from the top index down, so the collectible is the topmost valid layer.
			// Example: red, green, yellow gives strength 3 and collectible yellow.
			for(int i=mRainbowCakesOrder.Length-1; i>=0; i--){
				if(RYGamePlayer.SharedInstance().IsValidIngredient(mRainbowCakesOrder[i])){
					m_collectibleType = mRainbowCakesOrder[i];
					break;
				}
			}
		}
		else if(blckDet.ID == IngredientBlockers.eEssenceBottle){
			mEssenceBottles = blckDet.ESSENCE_BOTTLES;
			m_blocker_strength = getTotalStrengthBottles(IngredientBlockers.eEssenceBottle);
			m_collectibleType = IngredientsType.eFruits;
		}
		else  if(blckDet.ID == IngredientBlockers.eJamJarStack){
			mJamJarBottles = blckDet.ESSENCE_BOTTLES;
			for(int i=0;i<mJamJarBottles.Length; i++)
			{
				// Records each starting count at the bottle's own index, so later percentage steps
				// divide by the right total.
				mTotalGoals.Add(mJamJarBottles[i].mCount);
				RYUtilities.LogText(mTotalGoals[i].ToString());
			}
			m_blocker_strength =getTotalStrengthBottles(IngredientBlockers.eJamJarStack);
			m_collectibleType = IngredientsType.eFruits;
			mJamJarStackBaseImage.gameObject.SetActive(true);
			mJamJarStackBG.gameObject.SetActive(true);
			Vector3 bg_position = Vector3.zero;
			// Both images start at one cell in size. eTwoTwo makes the background 2x2 cells and
			// the base 0.73 of a cell, raised by 8% of the cell width. bg_position.z = 1 places
			// the background behind the bottles.
			Vector3 bg_scale = eachCellSize;
			bg_position.z = 1;
			Vector3 base_position = Vector3.zero;
			Vector3 base_scale = eachCellSize;
			switch (mBlockerSize) {
			case LargeBlockerSize.eTwoTwo:
				{
					base_scale *= 0.73f;
					bg_scale *= 2;
					base_position.y = eachCellSize.x*0.08f;
					break;
				}
			case LargeBlockerSize.eTwoThree:
				{
					bg_scale.x *= 3;
					bg_scale.y = bg_scale.y * 2;
					// The base is widened by 1.5 to span three columns while keeping the 0.73
					// factor.
					base_scale.x = base_scale.x * 0.73f*1.5f;
					base_scale.y = base_scale.y * 0.73f;
					base_position.y = eachCellSize.x*0.08f;
					break;
				}
			case LargeBlockerSize.eThreeTwo:
				{
					bg_scale.x = 2*base_scale.x;
					bg_scale.y = bg_scale.y * 3;
					base_scale *= 0.73f;
					base_position.y = eachCellSize.y*0.6f;
					break;
				}
			}
			mJamJarStackBG.transform.localPosition = bg_position;
			mJamJarStackBG.transform.localScale = bg_scale;
			mJamJarStackBG.sortingOrder = 10;
			mJamJarStackBaseImage.transform.localPosition = base_position;
			mJamJarStackBaseImage.transform.localScale = base_scale;
			mJamJarStackBaseImage.sortingOrder = 11;
			// A three-row footprint gets a second copy of the base, placed 0.35 cell widths below
			// the centre.
			if (mBlockerSize == LargeBlockerSize.eThreeTwo) 
			{
				GameObject obj = Instantiate (mJamJarStackBaseImage.gameObject, gameObject.transform);
				obj.transform.SetParent(gameObject.transform);
				Vector3 pos = Vector3.zero;
				pos.y = -eachCellSize.x * 0.35f;
				obj.transform.localPosition = pos;
			} 
		}
		else if(blckDet.ID == IngredientBlockers.eJamJarQueue){
			mJamJarBottles = blckDet.ESSENCE_BOTTLES;
			for(int i=0;i<mJamJarBottles.Length; i++)
			{
				mTotalGoals.Add(mJamJarBottles[i].mCount);
			}
			m_blocker_strength = getTotalStrengthBottles(IngredientBlockers.eJamJarQueue);
			m_collectibleType = IngredientsType.eFruits;
			mJamJarStackBG.transform.localPosition = Vector3.zero;
			// The queue background covers 2 cells and its overlay 2.8 cells, both centred.
			mJamJarStackBG.transform.localScale = 2*eachCellSize;
			mJamJarStackBG.sortingOrder = 11;
			mJamJarStackBG.gameObject.SetActive(true);
			mJamJarQueueOverlay.gameObject.SetActive(true);
			mJamJarQueueOverlay.transform.localPosition = Vector2.zero;
			mJamJarQueueOverlay.transform.localScale = eachCellSize*2.8f;
		}
		else if(blckDet.ID==IngredientBlockers.eIcingFlowers)
		{
			// Fills all five slots in both the current and the initial arrays. Slots the details
			// do not supply become eNone, meaning empty.
			if(blckDet.INGREDIENT_ORDER != null){
				for(int i= 0 ;i < mRainbowCakesOrder.Length; i++)
				{
					if(i < blckDet.INGREDIENT_ORDER.Count){
						
						mRainbowCakesOrder[i] = blckDet.INGREDIENT_ORDER[i];
						mInitialIngredient[i] = blckDet.INGREDIENT_ORDER[i];
						}
						else {
						mRainbowCakesOrder[i] = IngredientsType.eNone;
						mInitialIngredient[i] = IngredientsType.eNone;
					}
					}
				}
			mIcingFlowerSprite.transform.localPosition = Vector3.zero;
			mIcingFlowerSprite.sprite = mIcingFlowerBG;
			// The flower background is 0.65 of a cell in size, with 0.05 added to its height.
			Vector3 bg_scale = mCellSize*0.65f;
			bg_scale.y = bg_scale.y+0.05f;
			mIcingFlowerSprite.transform.localScale = bg_scale;
			mIceCream.sprite=mIceCreamSprite;
			mIceCream.transform.localPosition = Vector3.zero;
			mIceCream.gameObject.SetActive(true);
			mIceCream.sortingOrder=28;
			m_blocker_strength=GetStrengthForIcingFlowers();
			AnimateIcingFlower();
		}
		else{
			// Pizza, grocery bag and other plain types take their strength and collectible
			// straight from the details.
			m_blocker_strength = blckDet.STRENGTH;
			m_collectibleType = blckDet.COLLLECTIBLE_TYPE;
		}
		updateCellDisplay ();
	}
	/// <summary>
	/// Fans the spines around the centre by rotating spine i by i*72 degrees (0, 72, 144, 216,
	/// 288), so five spines close the circle. A zero duration applies the rotation at once.
	/// </summary>
	void AnimateIcingFlower()
	{
		Vector3 rotation=Vector3.zero;
		for(int i=0; i < mRainbowCakesSpines.Length ; i++)
		{
			mRainbowCakesSpines[i].gameObject.SetActive(true);
			mRainbowCakesSpines[i].gameObject.transform.localScale = mCellSize*0.7f;
			mRainbowCakesSpines[i].gameObject.transform.localPosition = Vector3.zero;
			rotation.z=i*72;
			mRainbowCakesSpines[i].gameObject.transform.DOLocalRotate(rotation,0,RotateMode.Fast);
		
		}
	}
	/// <summary>
	/// Waits RYConstants.kPointTwoSeconds, then stops the effect with its children and plays it
	/// again, so it always restarts from the beginning.
	/// </summary>
	IEnumerator waitAndShowParticleEffect()
	{
		yield return RYConstants.kPointTwoSeconds;
		mGroceryBagCollectionEffect.Stop(true);
		mGroceryBagCollectionEffect.Play(true);
	}

	bool mBlockerStrengthTextAnimating = false;
	/// <summary>
	/// Lowers only the number shown on the count text, not m_blocker_strength. It parses the
	/// current text, falling back to the stored strength if the text does not parse, then clamps at
	/// 0. Example: "5" with removeCount 2 shows "3". While a punch tween runs, later calls only
	/// change the text, so scale punches never overlap.
	/// </summary>
	public void UpdateCellBlockerDisplay(int removeCount)
	{
		if(!mBlockerStrengthTextAnimating){
			mBlockerStrengthTextAnimating = true;
			StartCoroutine(waitAndShowParticleEffect());
			// Kills any leftover tween and resets the scale, so the relative punch always starts
			// from the rest size.
			m_BlockerCountText.transform.DOKill(false);
			m_BlockerCountText.transform.localScale = Vector3.one;
			int val = m_blocker_strength;
			try{
				val = Convert.ToInt32(m_BlockerCountText.text);
			}catch(Exception){
			}
			val = val - removeCount;
			if(val < 0){
				val = 0; //ensure no negative count
			}
			m_BlockerCountText.text = val.ToString();
			m_BlockerCountText.transform.DOPunchScale(Vector3.one,0.6f,0,0).SetRelative().OnComplete( () => { 
				mBlockerStrengthTextAnimating = false;	
			});
		}
		else{
			//skip animation because ping pong animation is going on
			int val = m_blocker_strength;
			try{
				val = Convert.ToInt32(m_BlockerCountText.text);
			}catch(Exception){
			}
			val = val - removeCount;
			if(val < 0){
				val = 0; //ensure no negative count
			}
			m_BlockerCountText.text = val.ToString();
		}
	}

	/// <summary>
	/// Rebuilds the visuals from the current state. It is called from initialize and after chops
	/// resolve, including after changeCellProperty(eNone, 0), which leads to the object being
	/// hidden.
	/// </summary>
	public void updateCellDisplay()
	{
		m_blockerSpinModel.transform.rotation = Quaternion.Euler (new Vector3(0, 0, 0));
		m_blockerSpinModel.transform.localRotation = Quaternion.Euler (new Vector3(0, 0, 0));
		m_BlockerCountText.sortingOrder = 20;

		SkeletonDataAsset cellAsset = null;

		cellAsset = RYCellDisplayManager.SharedInstance().getBlockerSkeletonData(m_cellBlockerType);
		// The single skeleton is swapped only for the types drawn by one model, and only when the
		// asset actually differs, so a repeated refresh does not restart the idle animation.
		if(m_blockerSpinModel.getSkeletonAsset() != cellAsset && m_cellBlockerType != IngredientBlockers.eEssenceBottle &&
			m_cellBlockerType != IngredientBlockers.eJamJarStack && m_cellBlockerType != IngredientBlockers.eJamJarQueue && m_cellBlockerType!=IngredientBlockers.eIcingFlowers){
            m_blockerSpinModel.setSkeletonAsset(cellAsset);
            changeSkin();
			m_blockerSpinModel.ChangeOrder(19);
			playCellAnimation(CellAnimations.eIdle,true,1,IngredientsType.eNone);
		}

		// The count text is visible only for types in neither list, such as the grocery bag. For
		// those it shows m_blocker_strength.
		if( m_cellBlockerType == IngredientBlockers.ePizza || m_cellBlockerType == IngredientBlockers.eRainbowCake || m_cellBlockerType == IngredientBlockers.eIcingFlowers){
			m_BlockerCountText.gameObject.SetActive (false);
		}
		else if( m_cellBlockerType == IngredientBlockers.ePizza || m_cellBlockerType == IngredientBlockers.eEssenceBottle ||
			m_cellBlockerType == IngredientBlockers.eJamJarStack || m_cellBlockerType == IngredientBlockers.eJamJarQueue){
			m_BlockerCountText.gameObject.SetActive (false);
		}
		else {
			m_BlockerCountText.gameObject.SetActive (true);
			m_BlockerCountText.text = m_blocker_strength.ToString();
		}

		mRainbowCakeStack.gameObject.SetActive(m_cellBlockerType == IngredientBlockers.eRainbowCake
			|| m_cellBlockerType == IngredientBlockers.eIcingFlowers);
		int highRenderOrder=21;
		if(m_cellBlockerType == IngredientBlockers.eRainbowCake){
			m_blockerSpinModel.gameObject.SetActive(false);
			// Layers are hidden by index against the remaining count, so the lowest layers stay
			// visible. Chops clear the highest valid layer first, which keeps this consistent.
			// Example: strength 2 shows spines 0 and 1.
			for(int i=0;i<4;i++){
				mRainbowCakesSpines[i].gameObject.SetActive(true);
				if(mRainbowCakesSpines[i].getSkeletonAsset() != cellAsset){
					mRainbowCakesSpines[i].setSkeletonAsset(cellAsset);
					mRainbowCakesSpines[i].ChangeOrder(highRenderOrder+i);
				}
				if(i >= getStrengthForRainbowCake()) {
					mRainbowCakesSpines[i].gameObject.SetActive(false);
				}
				else {
					string skinName = "default";
					switch (mRainbowCakesOrder [i]) {
						case IngredientsType.eFruits:
						skinName = "red";
						break;
						case IngredientsType.eMeat:
						skinName = "pink";
						break;
						case IngredientsType.eMilkProducts:
						skinName = "yellow";
						break;
						case IngredientsType.eVeggies:
						skinName = "green";
						break;
						case IngredientsType.eSpices:
						skinName = "brown";
						break;
						default:
						skinName = "default";
						break;
					}
					mRainbowCakesSpines[i].gameObject.SetActive(true);
					mRainbowCakesSpines[i].changeSkin(skinName);
				}
			}
			playCellAnimation(CellAnimations.eIdle, true, 1, IngredientsType.eNone);
		}
		else if(m_cellBlockerType == IngredientBlockers.eEssenceBottle){
			m_blockerSpinModel.gameObject.SetActive(false);
			// mIngredientBottle must have an entry for every essence bottle index, because it is
			// indexed without a length check. Empty bottles are hidden.
			for(int i=0;i<mEssenceBottles.Length;i++){
				if(mEssenceBottles[i].mIngType != IngredientsType.eNone && mEssenceBottles[i].mCount > 0){
					mIngredientBottle[i].gameObject.SetActive(true);
					mIngredientBottle[i].spinModel.setSkeletonAsset(cellAsset);
					mIngredientBottle[i].ChangeOrder(highRenderOrder);
					string skinName = "default";
					switch (mEssenceBottles[i].mIngType) {
						case IngredientsType.eFruits:
						skinName = "red";
						break;
						case IngredientsType.eMeat:
						skinName = "pink";
						break;
						case IngredientsType.eMilkProducts:
						skinName = "yellow";
						break;
						case IngredientsType.eVeggies:
						skinName = "green";
						break;
						case IngredientsType.eSpices:
						skinName = "brown";
						break;
						default:
						skinName = "default";
						break;
					}
					mIngredientBottle[i].spinModel.changeSkin(skinName);
				}
				else {
					mIngredientBottle[i].gameObject.SetActive(false);
				}
			}
			playCellAnimation(CellAnimations.eIdle, true, 1, IngredientsType.eNone);
		}
		else if(m_cellBlockerType == IngredientBlockers.eJamJarStack){
			m_blockerSpinModel.gameObject.SetActive(false);
			for(int i=0;i<mJamJarBottles.Length;i++){
				if(mJamJarBottles[i].mIngType != IngredientsType.eNone && mJamJarBottles[i].mCount > 0){
					if(mIngredientBottle == null) {
						mIngredientBottle = new List<RYIngredientBottle> ();
					}
					// The list has no entry at index i yet, so a pooled bottle is taken, parented
					// here and sized to 0.23 of a cell width, with its count text moved below it.
					if((mIngredientBottle.Count - 1) < i) {
						RYIngredientBottle temp = RYCellDisplayManager.SharedInstance ().GetIngredientBottle ();
						mIngredientBottle.Add (temp);
						temp.gameObject.transform.parent = gameObject.transform;
						temp.gameObject.transform.localPosition = Vector3.zero;
						Vector2 scale = Vector2.zero;
						scale.x = mCellSize.x * 0.23f;
						scale.y = scale.x;
						temp.gameObject.transform.localScale = scale;
						temp.m_BlockerCountText.gameObject.transform.localPosition = new Vector2 (0f, -0.3f);
						temp.m_BlockerCountText.gameObject.transform.localScale = Vector3.one*4 ;
					}
					mIngredientBottle[i].gameObject.SetActive(true);
					mIngredientBottle[i].spinModel.setSkeletonAsset(cellAsset);
					mIngredientBottle[i].ChangeOrder(highRenderOrder);
					string skinName = "default";
					switch (mJamJarBottles[i].mIngType) {
						case IngredientsType.eFruits:
						skinName = "red";
						break;
						case IngredientsType.eMeat:
						skinName = "pink";
						break;
						case IngredientsType.eMilkProducts:
						skinName = "yellow";
						break;
						case IngredientsType.eVeggies:
						skinName = "green";
						break;
						case IngredientsType.eSpices:
						skinName = "brown";
						break;
						default:
						skinName = "default";
						break;
					}
					mIngredientBottle[i].spinModel.changeSkin(skinName);
					// Each stack bottle is placed at its own slot from getBottleLocalPosition for
					// the current footprint.
					mIngredientBottle[i].transform.localPosition = getBottleLocalPosition(i);
				}
				else {
					if(mIngredientBottle.Count > i&& mIngredientBottle[i] != null){
						mIngredientBottle[i].gameObject.SetActive(false);

					}
				}
			}
			playCellAnimation(CellAnimations.eIdle, true, 1, IngredientsType.eNone);
		}
		else if(m_cellBlockerType == IngredientBlockers.eGroceryBag){
			playCellAnimation(CellAnimations.eIdle, true, 1, IngredientsType.eNone);
		}
		else if(m_cellBlockerType == IngredientBlockers.eJamJarQueue){
			// The queue draws bottle i at order 28 minus i, so the front is on top. The overlay
			// sits one below the front bottle. Example: front 0 gives bottles 28, 27, 26 and
			// overlay 27.
			highRenderOrder = 28;
			m_blockerSpinModel.gameObject.SetActive(false);
			for(int i=0;i<mJamJarBottles.Length;i++){
				if(mJamJarBottles[i].mIngType != IngredientsType.eNone && mJamJarBottles[i].mCount > 0){
					if(mIngredientBottle == null) {
						mIngredientBottle = new List<RYIngredientBottle> ();
					}
					if((mIngredientBottle.Count - 1) < i) {
						RYIngredientBottle temp = RYCellDisplayManager.SharedInstance ().GetIngredientBottle ();
						mIngredientBottle.Add (temp);
						temp.gameObject.transform.parent = gameObject.transform;
						temp.gameObject.transform.localPosition = Vector3.zero;
						Vector2 scale = Vector2.zero;
						scale.x = mCellSize.x * 0.4f;
						scale.y = scale.x;
						temp.gameObject.transform.localScale = scale;
                        temp.m_BlockerCountText.gameObject.transform.localPosition = new Vector2(0f, -0.3f);
                        temp.m_BlockerCountText.gameObject.transform.localScale = Vector3.one * 4;
                        // A newly created bottle at the front is placed at (0, -0.1), the front
                        // spot that SetBottlePosition never moves.
                        if (i == mCurrentIndex) {
							temp.transform.localPosition = new Vector2 (0,-0.1f);
						}
					}

					mJamJarQueueOverlay.sortingOrder = highRenderOrder-mCurrentIndex-1;
					mIngredientBottle[i].gameObject.SetActive(true);
					mIngredientBottle[i].spinModel.setSkeletonAsset(cellAsset);
					mIngredientBottle[i].ChangeOrder(highRenderOrder-i);
					string skinName = "default";
					switch (mJamJarBottles[i].mIngType) {
						case IngredientsType.eFruits:
						skinName = "red";
						break;
						case IngredientsType.eMeat:
						skinName = "pink";
						break;
						case IngredientsType.eMilkProducts:
						skinName = "yellow";
						break;
						case IngredientsType.eVeggies:
						skinName = "green";
						break;
						case IngredientsType.eSpices:
						skinName = "brown";
						break;
						default:
						skinName = "default";
						break;
					}
					mIngredientBottle[i].spinModel.changeSkin(skinName);
					SetBottlePosition();
				}
				else {
					if(mIngredientBottle.Count > i && mIngredientBottle[i] != null){
						mIngredientBottle[i].gameObject.SetActive(false);
					}
				}
			}
			playCellAnimation(CellAnimations.eIdle, true, 1, IngredientsType.eNone);
		}
		if(m_cellBlockerType == IngredientBlockers.eIcingFlowers)
		{
			gameObject.SetActive(true);
			m_blockerSpinModel.gameObject.SetActive(false);
			for(int i=0;i<mRainbowCakesOrder.Length;i++){
				mRainbowCakesSpines[i].gameObject.SetActive(true);
				if(mRainbowCakesSpines[i].getSkeletonAsset() != cellAsset){
					mRainbowCakesSpines[i].setSkeletonAsset(cellAsset);
					mRainbowCakesSpines[i].ChangeOrder(25-i);
				}
					string skineName = "default";
					switch (mRainbowCakesOrder [i]) {
					case IngredientsType.eFruits:
						skineName = "red";
						break;
					case IngredientsType.eMeat:
						skineName = "pink";
						break;
					case IngredientsType.eMilkProducts:
						skineName = "yellow";
						break;
					case IngredientsType.eVeggies:
						skineName = "green";
						break;
					case IngredientsType.eSpices:
						skineName = "brown";
						break;
					default:
						skineName = "default";
						break;
					}
					mRainbowCakesSpines[i].gameObject.SetActive(true);
					mRainbowCakesSpines[i].changeSkin(skineName);
				
			}
			playCellAnimation(CellAnimations.eIdle, true, 1, IngredientsType.eNone);
		}

		// Covers both a destroyed blocker and an icing flower or bottle set whose strength starts
		// at zero.
		if(m_blocker_strength <= 0){
			gameObject.SetActive(false);
		}

		updateBlockerDisplayForBottles();
	}

	/// <summary>
	/// Leaves the front bottle where it is and slides the next two into raised back slots over 0.5
	/// s. Every other bottle is hidden. Example: with a 1-wide cell, bottle i+2 goes to (0.225,
	/// 0.125) at alpha 0.7 and bottle i+1 to (-0.225, 0.125) at alpha 0.75.
	/// </summary>
	void SetBottlePosition()
	{
		for(int i=0;i<mIngredientBottle.Count;i++)
		{
			if(i==mCurrentIndex)
			{
				if(i+2<mIngredientBottle.Count)
				{
					Vector2 tempPos=new Vector2();
					float magnitude=mCellSize.x*0.5f;
					tempPos.x=magnitude*0.45f;
					tempPos.y=magnitude*0.25f;
					mIngredientBottle[i+2].transform.DOLocalMove(tempPos,0.5f).SetEase(Ease.Linear);
					mIngredientBottle[i+2].spinModel.ChangeAlpha(0.7f);
					tempPos.x=-(magnitude*0.45f);
					mIngredientBottle[i+1].transform.DOLocalMove(tempPos,0.5f).SetEase(Ease.Linear);
					mIngredientBottle[i+1].spinModel.ChangeAlpha(0.75f);
					mIngredientBottle[i+2].gameObject.SetActive(true);
					mIngredientBottle[i+1].gameObject.SetActive(true);
					// Skips past the followers so the else branch does not hide them in this same
					// pass.
					i=i+2;
				}
				else if(i+1<mIngredientBottle.Count)
				{
					Vector2 tempPos=new Vector2();
					float magnitude=mCellSize.x*0.5f;
					tempPos.x=-magnitude*0.45f;
					tempPos.y=magnitude*0.25f;
					mIngredientBottle[i+1].transform.DOLocalMove(tempPos,0.5f).SetEase(Ease.Linear);
					mIngredientBottle[i+1].gameObject.SetActive(true);
					i=i+1;
				}

			}
			else{
					mIngredientBottle[i].gameObject.SetActive(false);
			}
		}
	}
	/// <summary>
	/// Called with (eNone, 0) to mark the blocker destroyed. The next updateCellDisplay then hides
	/// it because its strength is 0.
	/// </summary>
	private void changeCellProperty(IngredientBlockers blocker, int strength){
		m_cellBlockerType = blocker;
		m_blocker_strength = strength;
	}

	/// <summary>
	/// Only the grocery bag changes skin here, picking a coloured bag from its collectible. Other
	/// types keep their skin or colour their own bottles and spines.
	/// </summary>
	private void changeSkin()
	{
		if(m_cellBlockerType == IngredientBlockers.eGroceryBag) {
			string skin = "default";
			switch (m_collectibleType) {
				case IngredientsType.eFruits:
				skin = "bag_red";
				break;
				case IngredientsType.eMilkProducts:
				skin = "bag_yellow";
				break;
				case IngredientsType.eSpices:
				skin = "bag_brown";
				break;
				case IngredientsType.eMeat:
				skin = "bag_pink";
				break;
				case IngredientsType.eVeggies:
				skin = "bag_green";
				break;
				default:
				skin = "default";
				break;
			}
			m_blockerSpinModel.changeSkin(skin);
		}
	}

	/// <summary>
	/// Setting true clears both per-turn guards. Setting false sets them, which blocks further
	/// guarded chops and shakes.
	/// </summary>
	public bool ENABLE_BLOCKER_DESTRUCTION
	{
		set{
			m_blockerDestroyedInThisTurn= !value;
			mShakeAnimationPlayed = !value;
		}
	}

	/*
	 * We must actually use the separate bottle for the spine objects
	 * so that the bottle can be controlled in a better way, otherwise
	 * issue regarding skining arises which might not support the 
	 * different render order in same material.
	 */
	public void updateBlockerDisplayForBottles()
	{
		// mIngredientBottle needs at least as many entries as mEssenceBottles, since this loop
		// does no length check.
		if(m_cellBlockerType == IngredientBlockers.eEssenceBottle){
			for(int i=0;i<mEssenceBottles.Length; i++){
				mIngredientBottle[i].m_BlockerCountText.text = mEssenceBottles[i].mCount.ToString();
			}
		}
		if(m_cellBlockerType == IngredientBlockers.eJamJarStack){
			for(int i=0;i<mJamJarBottles.Length; i++){
				if(mIngredientBottle.Count > i){
					mIngredientBottle[i].m_BlockerCountText.text = mJamJarBottles[i].mCount.ToString();
				}
			}
		}
		// In the queue, only the front bottle shows its count. Bottles other than the front and
		// its two followers are hidden, matching what SetBottlePosition shows.
		if(m_cellBlockerType == IngredientBlockers.eJamJarQueue){
			for(int i=0;i<mJamJarBottles.Length; i++){
				if(mIngredientBottle.Count > i && i== mCurrentIndex)
				{
					mIngredientBottle[i].gameObject.SetActive(true);
					mIngredientBottle[i].m_BlockerCountText.text = mJamJarBottles[i].mCount.ToString();
				}
				else if(mIngredientBottle.Count > i && i!= mCurrentIndex+2 && i!= mCurrentIndex+1){
					mIngredientBottle[i].gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// The central dispatcher, branching on blocker type. The callback receives true when the
	/// blocker has reached zero strength. A non-chop animation just plays and reports false. Where
	/// several spines play at once, the callback is set to null after its first call, so it fires
	/// only once.
	/// </summary>
	public void playCellAnimation(CellAnimations anim, bool loop, float timeScale, IngredientsType affectedIngredient, Action<bool> callback = null, bool setUpPose = true)
	{
		// This default name uses the stored strength. The bottle and flower branches replace it
		// with a per-bottle count or a damage stage.
		string animationName = RYCellDisplayManager.SharedInstance().getLargeBlockerAnimationNames(m_cellBlockerType,m_blocker_strength, anim);

		if(m_cellBlockerType == IngredientBlockers.ePizza){
			if(anim == CellAnimations.eChop){
				isAnimationCompleted = false;
				// Pizza takes one hit per turn. Above zero, the break is reported and the callback
				// runs straight away. At zero, completion waits for the animation. Example:
				// strength 2 loses one on the first turn, reports it and calls back with false. A
				// later turn takes it to 0.
				if(!m_blockerDestroyedInThisTurn){
					m_blockerDestroyedInThisTurn = true;
					m_blocker_strength--;
					bool proceed=false;
					isAnimationCompleted = true;

					if(m_blocker_strength <=0){
						proceed = true;
						isAnimationCompleted = false;
						// A pizza piece flies out on every hit when pizza is a goal, whether or
						// not this hit destroys the blocker.
						if(RYGamePlayer.SharedInstance().IS_PIZZA_BLOCKER_GOAL) {
							RYPizzaPiece piece = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailablePizzaPiece();
							piece.transform.position = this.gameObject.transform.position;
							piece.transform.localScale = this.gameObject.transform.localScale;
							piece.StartAnimation();
						}
					}
					else {
						RYGamePlayer.SharedInstance().brokeBlockers(m_cellBlockerType, 1);
						if(RYGamePlayer.SharedInstance().IS_PIZZA_BLOCKER_GOAL) {
							RYPizzaPiece piece = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailablePizzaPiece();
							piece.transform.position = this.gameObject.transform.position;
							piece.transform.localScale = this.gameObject.transform.localScale;
							piece.StartAnimation();
						}
						if(callback != null){
							callback.Invoke(m_blocker_strength == 0);
						}
					}
					// The final hit resolves here: report the break, clear the blocker and its
					// cells, then mark it complete and call back with true.
					m_blockerSpinModel.playAnimationNoRandom(animationName, loop, (bool val)=>{
						if(proceed){
							proceed = false;
							RYGamePlayer.SharedInstance().brokeBlockers(m_cellBlockerType, 1);
							changeCellProperty(IngredientBlockers.eNone, 0);
							updateCellDisplay();
							if(m_bottomCells!=null){
								for (int i=0; i<m_bottomCells.Count; i++) {
									m_bottomCells[i].changeCellTypeTo(IngredientsType.eNone,IngredientBlockers.eNone,0);
								}
							}
							isAnimationCompleted = true;
							if(callback != null){
								callback.Invoke(m_blocker_strength == 0);
							}
						}
						else {
							updateCellDisplay();
						}
					},timeScale,setUpPose);
				}
				else{
					isAnimationCompleted = true;
					if(callback != null){
						callback.Invoke(false);
					}
				}
			}
			else{
				m_blockerSpinModel.playAnimation(animationName, loop, (bool val)=>{
					if(callback != null){
						callback.Invoke(false);
					}
				},timeScale,setUpPose);
			}
		}
		else if(m_cellBlockerType == IngredientBlockers.eRainbowCake) {
			m_blockerSpinModel.gameObject.SetActive(false);
			mRainbowCakeStack.gameObject.SetActive(true);
			if(anim == CellAnimations.eChop){
				mShakeAnimationPlayed=true;
				isAnimationCompleted = false;
				if(!m_blockerDestroyedInThisTurn){
					m_blockerDestroyedInThisTurn = true;
					cellSpinAnimationModel spinModelObj=null;
						// The spine is chosen before its layer is cleared, so the chop animation
						// plays on the layer being removed.
						for(int i=3;i>=0;i--)
						{
						if(RYGamePlayer.SharedInstance().IsValidIngredient(mRainbowCakesOrder[i]))
						{
							spinModelObj=mRainbowCakesSpines[i];
							break;
						}
						}
					m_blocker_strength--;
					for(int i=3; i>=0; i--){
						if(RYGamePlayer.SharedInstance().IsValidIngredient(mRainbowCakesOrder[i])){
							mRainbowCakesOrder[i] = IngredientsType.eNone;
							break;
						}
					}
					// prevTyp keeps the removed layer's colour for the flying piece after
					// m_collectibleType has moved down a layer. Example: red, green, yellow
					// becomes red, green, with strength 2, collectible green and a yellow piece.
					IngredientsType prevTyp = m_collectibleType;
					m_blocker_strength = getStrengthForRainbowCake();	
					for(int i=mRainbowCakesOrder.Length-1; i>=0; i--){
						if(RYGamePlayer.SharedInstance().IsValidIngredient(mRainbowCakesOrder[i])){
							m_collectibleType = mRainbowCakesOrder[i];
							break;
						}
					}
					bool proceed = false;
					isAnimationCompleted = true;
					if(m_blocker_strength <=0){
						proceed = true;
						isAnimationCompleted = false;
					}
					else {
						if(RYGamePlayer.SharedInstance().IS_RAINBOW_CAKE_GOAL) {
							RYRainboCakePiece piece = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableRainbowCakePiece();
							piece.transform.position = this.gameObject.transform.position;
							piece.transform.localScale = this.gameObject.transform.localScale;
							piece.StartAnimation(prevTyp);
						}
						RYGamePlayer.SharedInstance().brokeBlockers(m_cellBlockerType, 1);
						if(callback != null){
							callback.Invoke(m_blocker_strength == 0);
						}
					}
					// When proceed is set, the last layer is gone. The object then shrinks to zero
					// over 0.8 s before updateCellDisplay hides it.
					spinModelObj.playAnimationNoRandom(animationName,loop,(bool val)=>{
						if(proceed){
							RYGamePlayer.SharedInstance().brokeBlockers(m_cellBlockerType, 1);

							if(RYGamePlayer.SharedInstance().IS_RAINBOW_CAKE_GOAL) {
								RYRainboCakePiece piece = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableRainbowCakePiece();
								piece.transform.position = this.gameObject.transform.position;
								piece.transform.localScale = this.gameObject.transform.localScale;
								piece.StartAnimation(prevTyp);
							}
							proceed = false;
							changeCellProperty(IngredientBlockers.eNone, 0);
							if(m_bottomCells!=null){
								for (int i=0; i<m_bottomCells.Count; i++) {
									m_bottomCells[i].changeCellTypeTo(IngredientsType.eNone,IngredientBlockers.eNone,0);
								}
							}
							this.gameObject.transform.DOScale(Vector3.zero,0.8f).OnComplete(()=>{updateCellDisplay();});
							isAnimationCompleted = true;
							if(callback != null){
								callback.Invoke(m_blocker_strength == 0);
							}
						}
						else {
							updateCellDisplay();
						}
					},timeScale,setUpPose);
				}
				else{
					isAnimationCompleted = true;
					if(callback != null){
						callback.Invoke(false);
					}
				}
			}
			else{
				// The idle animation plays on each layer that still holds a valid ingredient.
				for(int i=0;i<4;i++){
				if(RYGamePlayer.SharedInstance().IsValidIngredient(mRainbowCakesOrder[i])){
					mRainbowCakesSpines[i].playAnimationNoRandom(animationName, loop, (bool val)=>{
							if(callback != null){
								callback.Invoke(false);
								callback = null;
							}
						},timeScale,setUpPose);
					}
				}
			}
		}
		else if(m_cellBlockerType == IngredientBlockers.eGroceryBag) {
			// The bag has no per-turn guard, so every chop removes one. Its animation always runs
			// at time scale 2.5 and ignores timeScale.
			if(anim == CellAnimations.eChop){
				isAnimationCompleted = false;
				m_blocker_strength--;
				m_blockerSpinModel.playAnimationNoRandom(animationName, loop, (bool val)=>{
					// Strength is checked after the animation. At zero or below it is clamped to
					// 0, the break is reported, the cells are cleared and, if bags are a goal, a
					// collection in the bag's colour flies out.
					if(m_blocker_strength <= 0) {
						m_blocker_strength = 0;
						RYGamePlayer.SharedInstance().brokeBlockers(m_cellBlockerType, 1);
						changeCellProperty(IngredientBlockers.eNone, 0);
						updateCellDisplay();
						if(m_bottomCells!=null){
							for (int i=0; i<m_bottomCells.Count; i++) {
								m_bottomCells[i].changeCellTypeTo(IngredientsType.eNone,IngredientBlockers.eNone,0);
							}
						}
						if(RYGamePlayer.SharedInstance().IS_GROCERYBAG_BLOCKER_GOAL) {
							RYGroceryBagCollection collection = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableGroceryBag();
							collection.transform.position = this.gameObject.transform.position;
							collection.transform.localScale = this.gameObject.transform.localScale;
							collection.StartAnimation(m_collectibleType);
						}
					}
					else {
						updateCellDisplay();
					}
					isAnimationCompleted = true;
					if(callback != null){
						callback.Invoke(m_blocker_strength == 0);
					}
				},2.5f,setUpPose);
			}
			else{
				m_blockerSpinModel.playAnimation(animationName, loop, (bool val)=>{
					if(callback != null){
						callback.Invoke(false);
					}
				},timeScale,setUpPose);
			}
		}
		else if(m_cellBlockerType == IngredientBlockers.eEssenceBottle) {
			m_blockerSpinModel.gameObject.SetActive(false);
			mRainbowCakeStack.gameObject.SetActive(false);
			if(anim == CellAnimations.eChop){
				isAnimationCompleted= false;
				if(!m_blockerDestroyedInThisTurn){
					m_blockerDestroyedInThisTurn = true;
					cellSpinAnimationModel spinModelObj = null;
					// The target bottle comes from the first matched cell's ingredient, not from
					// affectedIngredient. The animation name uses that bottle's current count.
					IngredientsType matchedIngredient = RYGamePlayer.SharedInstance().getMatchedCellsDetail()[0].INGREDIENT_TYPE;
					int currentBottleIndex = -1;
					if (RYGamePlayer.SharedInstance ().IsValidIngredient (matchedIngredient)) {
						for (int i = 0; i < mEssenceBottles.Length; i++) {
							if (mEssenceBottles [i].mIngType == matchedIngredient && mEssenceBottles [i].mCount > 0) {
								spinModelObj = mIngredientBottle [i].spinModel;
								currentBottleIndex = i;
								break;
							}
						}
					}
					animationName = RYCellDisplayManager.SharedInstance().getLargeBlockerAnimationNames(m_cellBlockerType,mEssenceBottles[currentBottleIndex].mCount, anim);

					spinModelObj.playAnimationNoRandom(animationName, loop, (bool val)=>{
							// The count drops only when the animation finishes, so strength and
							// labels update afterwards. An emptied bottle loses its type, which
							// removes it from both totals and targeting.
							mEssenceBottles[currentBottleIndex].mCount--;
							if(mEssenceBottles[currentBottleIndex].mCount <= 0){
								mEssenceBottles[currentBottleIndex].mIngType = IngredientsType.eNone;
							}
							m_blocker_strength = getTotalStrengthBottles(m_cellBlockerType);
							// Whenever essence bottles are a goal, a rainbow cake piece coloured
							// with the matched ingredient flies out.
							if(RYGamePlayer.SharedInstance().IsBlockerTypeExistInGoal(IngredientBlockers.eEssenceBottle)) {
								RYRainboCakePiece piece = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableRainbowCakePiece();
								piece.transform.position = this.gameObject.transform.position;
								piece.transform.localScale = this.gameObject.transform.localScale;
								piece.StartAnimation(matchedIngredient);
							}
							RYGamePlayer.SharedInstance().brokeBlockers(m_cellBlockerType, 1);

							if(m_blocker_strength <= 0){
								changeCellProperty(IngredientBlockers.eNone,0);
								if(m_bottomCells!=null){
									for (int i=0; i<m_bottomCells.Count; i++) {
										m_bottomCells[i].changeCellTypeTo(IngredientsType.eNone,IngredientBlockers.eNone,0);
									}
								}
								this.gameObject.transform.DOScale(Vector3.zero,0.8f).OnComplete(()=>{updateCellDisplay();});
							}
							else {
								updateCellDisplay();
							}
							isAnimationCompleted = true;
							if(callback != null){
								callback.Invoke(m_blocker_strength == 0);
							}
					},timeScale,setUpPose);
				}
				else{
					isAnimationCompleted = true;
					if(callback != null){
						callback.Invoke(false);
					}
				}
			}
			else{
				for(int i=0;i<mEssenceBottles.Length; i++){
					if(mEssenceBottles[i].mIngType != IngredientsType.eNone && mEssenceBottles[i].mCount > 0){
						animationName = RYCellDisplayManager.SharedInstance().getLargeBlockerAnimationNames(m_cellBlockerType, mEssenceBottles[i].mCount, anim);
						mIngredientBottle[i].gameObject.SetActive(true);
						mIngredientBottle[i].spinModel.playAnimationNoRandom(animationName, loop, (bool val)=>{
								if(callback != null){
									callback.Invoke(false);
									callback = null;
								}
							},timeScale,setUpPose);
					}
					else {
						mIngredientBottle[i].gameObject.SetActive(false);
					}
				}
			}
		}

		else if(m_cellBlockerType == IngredientBlockers.eJamJarStack) {
			m_blockerSpinModel.gameObject.SetActive(false);
			mRainbowCakeStack.gameObject.SetActive(false);
			if(anim == CellAnimations.eChop){
				isAnimationCompleted = false;
			
					// Unlike the guarded branches, this one never reads
					// m_blockerDestroyedInThisTurn, so every chop lands a hit on the bottle that
					// matches affectedIngredient.
					m_blockerDestroyedInThisTurn = true;
					RYIngredientBottle spinModelObj = null;
					IngredientsType matchedIngredient = affectedIngredient;
					int currentBottleIndex = -1;
					if (RYGamePlayer.SharedInstance ().IsValidIngredient (matchedIngredient)) {
						for (int i = 0; i < mJamJarBottles.Length; i++) {
							if (mJamJarBottles[i].mIngType == matchedIngredient && mJamJarBottles[i].mCount > 0) {
								
							spinModelObj = mIngredientBottle [i];
								currentBottleIndex = i;
								break;
							}
						}
					}

					bool removeWholeBottle = false;
					IngredientsType bottleType = IngredientsType.eNone;
					// Records whether this hit empties the bottle before the decrement changes the
					// count.
					if(mJamJarBottles[currentBottleIndex].mCount == 1){
						removeWholeBottle = true;
					}
					mJamJarBottles[currentBottleIndex].mCount--;
					if(mJamJarBottles[currentBottleIndex].mCount <= 0){
						bottleType = mJamJarBottles[currentBottleIndex].mIngType;
						mJamJarBottles[currentBottleIndex].mIngType = IngredientsType.eNone;
					}
					spinModelObj.m_BlockerCountText.text = mJamJarBottles [currentBottleIndex].mCount.ToString ();
					m_blocker_strength = getTotalStrengthBottles(m_cellBlockerType);

					// The share already removed picks the damage stage. Example: goal 4 with count
					// 3 is 25% removed, which is not under 25 but under 50, so stage 3. Count 0 is
					// 100%, which gives stage 1.
					float percentage = (((float)mJamJarBottles[currentBottleIndex].mCount / (float)mTotalGoals[currentBottleIndex]) * 100);
					percentage = 100 - percentage;
					int animCounter=0;
					if(percentage < 25)
					{
						animCounter=4;
					}
					else if(percentage < 50)
					{
						animCounter=3;
					}

					else if(percentage < 75)
					{
						animCounter=2;
					}
					else if(percentage < 100)
					{
						animCounter=2;
					}
					else{
						animCounter=1;
					}

			

					// An emptied bottle always reports a break. When jam jars are a goal, a
					// generic collection flies from the bottle's position and the bottle shrinks
					// to zero.
					if(removeWholeBottle) {
						RYGamePlayer.SharedInstance().brokeBlockers(m_cellBlockerType, 1);
						if(RYGamePlayer.SharedInstance().IsBlockerTypeExistInGoal(IngredientBlockers.eJamJarStack)) {
							RYGenericGoalCollection genericCollection = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableGenericCollection();
							genericCollection.transform.localScale = gameObject.transform.localScale;
							genericCollection.transform.position = spinModelObj.spinModel.gameObject.transform.position;
							genericCollection.startAnimation(spinModelObj.spinModel.gameObject.transform.position, m_cellBlockerType, bottleType);
							mIngredientBottle[currentBottleIndex].transform.localScale = Vector3.zero;
						}
					}

					animationName = RYCellDisplayManager.SharedInstance().getLargeBlockerAnimationNames(m_cellBlockerType,animCounter, anim);
					// The count and label have already changed, so this callback only refreshes
					// the visuals, or shrinks and clears the blocker once the total is zero. It
					// always runs at time scale 3.
					spinModelObj.spinModel.playAnimationNoRandom(animationName, loop, (bool val)=>{
						if(m_blocker_strength <= 0){
							changeCellProperty(IngredientBlockers.eNone,0);
							if(m_bottomCells!=null){
								for (int i=0; i<m_bottomCells.Count; i++) {
									m_bottomCells[i].changeCellTypeTo(IngredientsType.eNone,IngredientBlockers.eNone,0);
								}
							}
							this.gameObject.transform.DOScale(Vector3.zero,0.8f).OnComplete(()=>{updateCellDisplay();});
						}
						else {
							updateCellDisplay();
						}
						isAnimationCompleted = true;
						if(callback != null){
							callback.Invoke(m_blocker_strength == 0);
						}
					},3,setUpPose);
				
			}
			else{
					for(int i=0;i<mJamJarBottles.Length; i++){
					if(mJamJarBottles[i].mIngType != IngredientsType.eNone && mJamJarBottles[i].mCount > 0){
						// The same removed-share mapping as the chop, except that 50% up to just
						// under 100% all use stage 2.
						float percentage = (((float)mJamJarBottles[i].mCount / (float)mTotalGoals[i]) * 100);
						percentage = 100 - percentage;
						int animCounter=0;
						if(percentage < 25)
						{
							animCounter=4;
						}
						else if(percentage < 50)
						{
							animCounter=3;
						}
						
						else if(percentage < 100)
						{
							animCounter=2;
						}
						else{
							animCounter=1;
						}
						animationName = RYCellDisplayManager.SharedInstance().getLargeBlockerAnimationNames(m_cellBlockerType,animCounter, anim);
						mIngredientBottle[i].gameObject.SetActive(true);
						mIngredientBottle[i].spinModel.playAnimation(animationName, loop, (bool val)=>{
								if(callback != null){
									callback.Invoke(false);
									callback = null;
								}
							},1,setUpPose);
						// Advances the skeleton by zero time, so the new animation's pose is
						// applied at once instead of on the next frame.
						mIngredientBottle[i].GetComponent<Spine.Unity.SkeletonAnimation>().Update(0);
					}
				}
			}
		}

		else if(m_cellBlockerType == IngredientBlockers.eJamJarQueue) {
			m_blockerSpinModel.gameObject.SetActive(false);
			mRainbowCakeStack.gameObject.SetActive(false);
			if(anim == CellAnimations.eChop){
				isAnimationCompleted = false;
				// Like the stack, the queue has no per-turn check, and it targets the bottle that
				// matches affectedIngredient.
				m_blockerDestroyedInThisTurn = true;
				RYIngredientBottle spinModelObj = null;
				IngredientsType matchedIngredient = affectedIngredient;
				int currentBottleIndex = -1;
				if (RYGamePlayer.SharedInstance ().IsValidIngredient (matchedIngredient)) {
					for (int i = 0; i < mJamJarBottles.Length; i++) {
						if (mJamJarBottles[i].mIngType == matchedIngredient && mJamJarBottles[i].mCount > 0) {

							spinModelObj = mIngredientBottle [i];
							currentBottleIndex = i;
							break;
						}
					}
				}

				bool removeWholeBottle = false;
				IngredientsType bottleType = IngredientsType.eNone;
				if(mJamJarBottles[currentBottleIndex].mCount == 1){
					removeWholeBottle = true;
				}
				mJamJarBottles[currentBottleIndex].mCount--;
				if(mJamJarBottles[currentBottleIndex].mCount <= 0){
					bottleType = mJamJarBottles[currentBottleIndex].mIngType;
					mJamJarBottles[currentBottleIndex].mIngType = IngredientsType.eNone;
				}
				spinModelObj.m_BlockerCountText.text = mJamJarBottles [currentBottleIndex].mCount.ToString ();
				m_blocker_strength = getTotalStrengthBottles(m_cellBlockerType);

				float percentage = (((float)mJamJarBottles[currentBottleIndex].mCount / (float)mTotalGoals[currentBottleIndex]) * 100);
				percentage = 100 - percentage;
				int animCounter=0;
				if(percentage < 25)
				{
					animCounter=4;
				}
				else if(percentage < 50)
				{
					animCounter=3;
				}

				else if(percentage < 75)
				{
					animCounter=2;
				}
				else if(percentage < 100)
				{
					animCounter=2;
				}
				else{
					animCounter=1;
				}



				// Emptying a bottle moves the queue front forward before the goal effects run, so
				// mCurrentIndex - 1 is the bottle just emptied.
				if(removeWholeBottle) {
					mCurrentIndex++;
					RYGamePlayer.SharedInstance().brokeBlockers(m_cellBlockerType, 1);
					if(RYGamePlayer.SharedInstance().IsBlockerTypeExistInGoal(IngredientBlockers.eJamJarQueue)) {
						RYGenericGoalCollection genericCollection = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableGenericCollection();
						genericCollection.transform.localScale = gameObject.transform.localScale;
						genericCollection.transform.position = spinModelObj.spinModel.gameObject.transform.position;
						genericCollection.startAnimation(spinModelObj.spinModel.gameObject.transform.position, m_cellBlockerType, bottleType);
						// The emptied bottle shrinks to zero. The new front slides to (0, -0.1)
						// after a 1 s delay and returns to full alpha. This only happens when jam
						// jar queues are a goal.
						if(mCurrentIndex <= mIngredientBottle.Count){
							mIngredientBottle[mCurrentIndex-1].transform.localScale = Vector3.zero;
							if(mCurrentIndex<mIngredientBottle.Count)
							{
								mIngredientBottle[mCurrentIndex].transform.DOLocalMove(new Vector2(0,-0.1f), 0.5f).SetEase(Ease.Linear).SetDelay(1);
								mIngredientBottle[mCurrentIndex].spinModel.ChangeAlpha(1);
							}
						}
					}
				}

				animationName = RYCellDisplayManager.SharedInstance().getLargeBlockerAnimationNames(m_cellBlockerType,animCounter, anim);
				spinModelObj.spinModel.playAnimationNoRandom(animationName, loop, (bool val)=>{
					if(m_blocker_strength <= 0){
						changeCellProperty(IngredientBlockers.eNone,0);
						if(m_bottomCells!=null){
							for (int i=0; i<m_bottomCells.Count; i++) {
								m_bottomCells[i].changeCellTypeTo(IngredientsType.eNone,IngredientBlockers.eNone,0);
							}
						}
						this.gameObject.transform.DOScale(Vector3.zero,0.8f).OnComplete(()=>{updateCellDisplay();});
					}
					else {
						updateCellDisplay();
					}
					isAnimationCompleted = true;
					if(callback != null){
						callback.Invoke(m_blocker_strength == 0);
					}
				},3,setUpPose);
				
			}
			else{
				// Loops over the bottles that actually exist. Each idle bottle gets time scale 0.1
				// before its stage animation starts.
				for(int i=0;i<mIngredientBottle.Count; i++){
					if(mJamJarBottles[i].mIngType != IngredientsType.eNone && mJamJarBottles[i].mCount>0){
						float percentage = (((float)mJamJarBottles[i].mCount / (float)mTotalGoals[i]) * 100);
						percentage = 100 - percentage;
						int animCounter=0;
						if(percentage < 25)
						{
							animCounter=4;
						}
						else if(percentage < 50)
						{
							animCounter=3;
						}
						
						else if(percentage < 100)
						{
							animCounter=2;
						}
						else{
							animCounter=1;
						}
						animationName = RYCellDisplayManager.SharedInstance().getLargeBlockerAnimationNames(m_cellBlockerType,animCounter, anim);
						mIngredientBottle[i].gameObject.SetActive(true);
						mIngredientBottle[i].spinModel.ChangeTimeScale(0.1f);
						mIngredientBottle[i].spinModel.playAnimation(animationName, loop, (bool val)=>{
								if(callback != null){
									callback.Invoke(false);
									callback = null;
								}
							},1,setUpPose);
						mIngredientBottle[i].GetComponent<Spine.Unity.SkeletonAnimation>().Update(0);
					}
				}
			}
		}

		else if(m_cellBlockerType == IngredientBlockers.eIcingFlowers) {
			// Icing flowers: a targeted ingredient, meaning a valid one not already in any slot,
			// fills the first empty slot. That slot takes its colour and plays stage 0.
			bool ingredientSame = true;
			m_blockerSpinModel.gameObject.SetActive(false);
			mRainbowCakeStack.gameObject.SetActive(true);
			int animCounter = 0;
			bool last_ing_broken = false;
			if(anim == CellAnimations.eChop){
				isAnimationCompleted = false;
				if(!m_blockerDestroyedInThisTurn){
					mShakeAnimationPlayed = true;
					cellSpinAnimationModel spinModelObj=null;
					if(IsTargettedIngredient(affectedIngredient))
					{
					int lastIng=0;
					for(lastIng=0; lastIng < mRainbowCakesOrder.Length; lastIng++)
					{
						if(mRainbowCakesOrder[lastIng]==IngredientsType.eNone)
						{
							spinModelObj=mRainbowCakesSpines[lastIng];
							mRainbowCakesOrder[lastIng] = affectedIngredient;
							animCounter=lastIng;
							ingredientSame=true;
							break;
						}
					}
					// The last-slot flag is set only when the slot just filled is index 4, the
					// final one.
					if(lastIng == mRainbowCakesOrder.Length - 1)
					{
						last_ing_broken =true;
					}
					}
					else
						ingredientSame=false;

					if(ingredientSame)
					{
						animationName= RYCellDisplayManager.SharedInstance().getLargeBlockerAnimationNames(m_cellBlockerType, 0,anim);
						spinModelObj.changeSkin(GetSkinName(mRainbowCakesOrder[animCounter]));
						spinModelObj.playAnimationNoRandom(animationName,loop,(bool val)=>{
							updateCellDisplay ();
						}
						,timeScale,true);
						// One hit is one filled slot. Example: red, eNone, eNone, eNone, eNone
						// starts at strength 4, so four new distinct ingredients complete it.
						m_blocker_strength--;
						RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_pumpkin_collection);
						if(last_ing_broken)
						{
							last_ing_broken = false;
							// Filling the final slot flies an ice cream collection that carries
							// the spines and slot order, and reports a break. Both happen only
							// when icing flowers are a goal.
							if(RYGamePlayer.SharedInstance().IsBlockerTypeExistInGoal(IngredientBlockers.eIcingFlowers))
							{
								RYIcingFlowerCollection IceCream = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.GetAvailableIcingFlowers();
								IceCream.transform.localScale = gameObject.transform.localScale;
								IceCream.transform.position = this.gameObject.transform.position;
								IceCream.startAnimation(transform.localPosition, mRainbowCakesSpines,mIceCream,mRainbowCakesOrder);
								RYGamePlayer.SharedInstance().brokeBlockers(m_cellBlockerType, 1);
							}
						}
						// When every empty slot is full, the flower resets: strength goes back to
						// the empty count, the slots return to the starting layout, and the spines
						// shrink to zero. They then grow back one by one, 0.2 s apart, starting 2
						// s later.
						if(m_blocker_strength<=0)
						{
							// The per-turn guard is set only on reset, so several slots can fill
							// in one turn, but none can fill after a reset in that same turn.
							m_blockerDestroyedInThisTurn=true;
							m_blocker_strength=GetStrengthForIcingFlowers();
							for(int i=0;i<mInitialIngredient.Length;i++)
							{
								mRainbowCakesSpines[i].transform.localScale = Vector3.zero;
								mRainbowCakesOrder[i] = mInitialIngredient[i];
							}
							for(int i=0;i<mInitialIngredient.Length;i++)
							{
								mRainbowCakesSpines[i].transform.DOScale(mCellSize*0.7f,0.2f).SetEase(Ease.Linear).SetDelay((i*0.2f)+2);

								RYUtilities.LogText(mRainbowCakesOrder[i].ToString());
								if(i==mInitialIngredient.Length-1)
								{
									updateCellDisplay ();
								}
							}
						}
						// The callback runs immediately rather than after the animation. Because
						// it is checked after the reset, it reports false whenever the starting
						// layout has empty slots.
						isAnimationCompleted = true;
						if(callback != null){
							callback.Invoke(m_blocker_strength == 0);
						}
					}
					else{
						isAnimationCompleted = true;
						if(callback != null){
							callback.Invoke(false);
						}
					}
				}
				else{
					isAnimationCompleted = true;
					if(callback != null){
						callback.Invoke(false);
					}
				}
			}
			else{
					// Idle stage per slot: empty slots use stage 2 and filled ones use stage 0.
					int animationCounter=0;
					for(int i=0;i<mRainbowCakesOrder.Length;i++){
						if(mRainbowCakesOrder[i] == IngredientsType.eNone)
						{
							animationCounter=2;
						}
						else
							animationCounter=0;
					animationName = RYCellDisplayManager.SharedInstance().getLargeBlockerAnimationNames(m_cellBlockerType, animationCounter, anim);
					mRainbowCakesSpines[i].playAnimationNoRandom(animationName, loop, (bool val)=>{
							
							if(callback != null){
								callback.Invoke(false);
								callback = null;
							}
						},timeScale,setUpPose);
					}
			}
		}

		else{
			// Types without a branch only call back with false.
			if(callback != null){
				callback.Invoke(false);
			}
		}
	}
	/// <summary>
	/// Maps an ingredient to its colour skin. It is the same mapping that updateCellDisplay writes
	/// out inline, and unknown types get "default".
	/// </summary>
	string GetSkinName(IngredientsType inIngredientType)
	{
		string skinName = "default";
		switch (inIngredientType) {
		case IngredientsType.eFruits:
			skinName = "red";
			break;
		case IngredientsType.eMeat:
			skinName = "pink";
			break;
		case IngredientsType.eMilkProducts:
			skinName = "yellow";
			break;
		case IngredientsType.eVeggies:
			skinName = "green";
			break;
		case IngredientsType.eSpices:
			skinName = "brown";
			break;
		default:
			skinName = "default";
			break;
		}

		return skinName;
	}

	/// <summary>
	/// Works out which ingredient a picker tap at inPos affects, then runs a chop. Essence bottles
	/// have no branch here, so a tap on them does nothing.
	/// </summary>
	public void PickerUsageOnLargeBlocker(Vector3 inPos)
	{
		if(m_cellBlockerType==IngredientBlockers.eGroceryBag)
		{
			playCellAnimation(CellAnimations.eChop,false,3,m_collectibleType);
		}else if(m_cellBlockerType == IngredientBlockers.eRainbowCake){
			playCellAnimation(CellAnimations.eChop,false,6,m_collectibleType);
		}

		else if(m_cellBlockerType == IngredientBlockers.ePizza){
			playCellAnimation(CellAnimations.eChop,false,1,m_collectibleType);
		}
		else if(m_cellBlockerType == IngredientBlockers.eJamJarQueue){
			// The queue always takes the front bottle's ingredient, wherever the tap landed.
			playCellAnimation(CellAnimations.eChop,false,1,mJamJarBottles[mCurrentIndex].mIngType);
		}
		else if(m_cellBlockerType == IngredientBlockers.eIcingFlowers)
		{
			int noOfIngre=RYGamePlayer.SharedInstance().mValidIngredients.Length;
			IngredientsType ingType=IngredientsType.eNone;
			IngredientsType[] validIngredient=RYGamePlayer.SharedInstance().mValidIngredients;
			// Finds the first valid ingredient that is not yet in any slot. A match breaks the
			// inner loop. Reaching the last slot without a match takes the ingredient and sets i
			// so the outer loop ends. Example: valid red, green, yellow with slots red, eNone, and
			// so on gives green.
			for(int i=0;i<noOfIngre;i++)
			{
				for(int j=0; j< mRainbowCakesOrder.Length;j++)
				{
					if(validIngredient[i]==mRainbowCakesOrder[j])
					{break;}
					if(j==mRainbowCakesOrder.Length-1)
					{
						ingType=validIngredient[i];
						i=noOfIngre;
					}
				}
			}
			playCellAnimation(CellAnimations.eChop,false,1,ingType);
		}
		else if(m_cellBlockerType == IngredientBlockers.eJamJarStack)
		{
			IngredientsType affectedIng = IngredientsType.eNone;
			// Compares each bottle's squared distance from the world origin with that of inPos. A
			// bottle counts as tapped when the difference rounds to 0.00, and the last such bottle
			// wins.
			for(int i=0;i<mIngredientBottle.Count;i++){
				Vector3 bottlePos = mIngredientBottle[i].transform.position;
				float m1 = Vector3.SqrMagnitude(bottlePos);
				float m2 = Vector3.SqrMagnitude(inPos);
				float val = m1-m2;
				val = Convert.ToSingle(string.Format("{0:0.00}",val));
				if(val == 0){
					affectedIng = mJamJarBottles[i].mIngType;
				}
			}
			if(affectedIng != IngredientsType.eNone){
				playCellAnimation(CellAnimations.eChop, false, 1, affectedIng);
			}
			else {
				// With no match, the first active bottle's ingredient is used instead.
				for(int i=0;i<mIngredientBottle.Count;i++){
					if(mIngredientBottle[i].isActiveAndEnabled){
						affectedIng = mJamJarBottles[i].mIngType;
						break;
					}
				}
				playCellAnimation(CellAnimations.eChop, false, 1, affectedIng);
			}
		}
	}
}
