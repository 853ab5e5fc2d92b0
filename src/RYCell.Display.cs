/*
 * Holds the display and state-changing side of a grid cell. The CELL_TYPE getter works out a cell
 * category from the ingredient, blocker and strength fields. The changeCellTypeTo overloads
 * rewrite those fields. updateCellDisplay and updateSkeletonData then rebuild the Spine skeletons,
 * skins, counter text and sorting order from them. Because the display code reads CELL_TYPE, the
 * fields must be changed before a display update is called. The pop and fly coroutines play
 * effects, spread table cloth through the grid manager, reset the cell to empty and redraw it,
 * setting isAnimationCompleted so other code can wait on them.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Remy;
using Spine.Unity;
using TMPro;
using UnityEngine;

public partial class RYCell : MonoBehaviour, IRYCell
{
    public int BunnyMoves { get { return mBunnyMoves; } set { mBunnyMoves = value; } }
    public int InitialHoneyData { get => mInitialHoneyData; }
    /// <summary>
    /// Sets both the current and the initial bunny moves outright. By contrast,
    /// changeCellTypeTo(RYCellDetails) only ever raises the initial moves.
    /// </summary>
    public void UpdateBunnyData(int inIntialBunnyMoves, int inBunnyMoves)
    {
        mBunnyMoves = inBunnyMoves;
        mInitialbunnyMoves = inIntialBunnyMoves;
    }
    /// <summary>
    /// Overwrites the initial bunny strength unconditionally, whereas the changeCellTypeTo
    /// overloads only raise it while the blocker stays a jumping bunny.
    /// </summary>
    public void SetInitialBlockerStrengthForBunny(int inStrength)
    {
        mInitialBunnyStrength = inStrength;
    }



    /// <summary>
    /// Returns the cell's ingredient type, m_cellIndex; the name does not reflect that.
    /// </summary>
    public IngredientsType CELL_INDEX
    {
        get { return m_cellIndex; }
    }

    

    /// <summary>
    /// Plays a blocker's eating animation. It raises the cell's sorting order and tweens the
    /// ingredient model over 0.2 seconds toward (-0.4, 0.5) while shrinking it to zero. It also
    /// enlarges the blocker model, fires a flash effect and a sound, then plays the eat animation
    /// on the blocker. The callback receives true only after that animation completes.
    /// </summary>
    public void animateColorEaterEatingAnimation(System.Action<bool> callback)
    {
        changeSortingOrder((int)LayerPriorities.eIngredientEater);
        m_cellSpinModel.transform.DOLocalMove(new Vector3(-0.4f, 0.5f, 0), 0.2f);
        m_cellSpinModel.transform.DOScale(new Vector3(0, 0, 0), 0.2f);
        string animationName = RYCellDisplayManager.SharedInstance().getIngridientAnimationNames(this, CellAnimations.eEat);
        // The blocker's 1.2 scale is not put back anywhere in this method, so it persists after
        // the animation.
        m_blockerSpinModel.transform.localScale = Vector3.one * 1.2f;

        RYFlashEffectPiece flashEffectPiece = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableFlashEffectPiece();
        flashEffectPiece.StartAnimation(m_blockerSpinModel.transform.position);
        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_rat_eating_ingredient);
        
        // On completion the ingredient model is restored to unit scale at the origin, because the
        // tweens above left it shrunk to zero and offset.
        m_blockerSpinModel.playAnimationNoRandom(animationName, false, (bool b) => {

            m_cellSpinModel.transform.localScale = Vector3.one;
            m_cellSpinModel.transform.localPosition = Vector3.zero;

            if (callback != null)
            {
                callback.Invoke(true);
            }

        }, 2);
    }

    public IngredientBlockers SPAWN_TYPE
    {
        get
        {
            return mSpawnBlocker;
        }
        set
        {
            mSpawnBlocker = value;
        }
    }
    /// <summary>
    /// Recomputed on every read, with calls into RYGamePlayer and a scan of the item list each
    /// time. Callers that read it several times in one method pay that cost repeatedly.
    /// </summary>
    public CellTypes CELL_TYPE
    {
        get {
            

            // Both flags below are computed before the invalid check, so they are evaluated even
            // for invalid cells.
            bool breakableBlocker = (RYGamePlayer.SharedInstance().IsBreakableBlocker(m_cellBlockerType));
            bool isItemTypePresent = false; 
            
            var itemTypes = RYGamePlayer.SharedInstance().kItemTypesIngredients;
            var count = itemTypes.Count;
            // Linear scan of kItemTypesIngredients for the current ingredient.
            for (int index = 0; index < count; index++)
            {
                if (itemTypes[index] == m_cellIndex)
                {
                    isItemTypePresent = true;
                    break;
                }
            }

            bool isCandyTypeIngredient = (RYGamePlayer.SharedInstance().IsCandyTypeIngredient(m_cellIndex));

            // The checks run in a fixed order and the first match wins. For example, a breakable
            // blocker holding a star returns eBreakableBlocker, not eStar, and an item ingredient
            // under a crate returns eCrate.
            if (m_invalidCell)
                return CellTypes.eInvalid;
            else
            {
                // A cell is empty only when it has neither an ingredient nor a blocker. A blocker
                // alone makes it non-empty.
                if ((m_cellIndex == IngredientsType.eNone) && m_cellBlockerType == IngredientBlockers.eNone)
                {
                    return CellTypes.eEmpty;
                }
                else if (breakableBlocker)
                {
                    return CellTypes.eBreakableBlocker;
                }
                
                else if (m_cellBlockerType == IngredientBlockers.eLargeBlockerBottom)
                {
                    return CellTypes.eLargeBlockerBottom;
                }
                
                else if (m_cellBlockerType == IngredientBlockers.eStagnantCounterBlocker || m_cellBlockerType == IngredientBlockers.eNormalCounterBlocker || m_cellBlockerType == IngredientBlockers.eMovingCounterBlocker
                        || m_cellBlockerType == IngredientBlockers.eColorStagnantCounterBlocker || m_cellBlockerType == IngredientBlockers.eColorNormalCounterBlocker || m_cellBlockerType == IngredientBlockers.eColorMovingCounterBlocker)
                {
                    return CellTypes.eGlaze;
                }
                 
                else if (m_cellBlockerType == IngredientBlockers.eWoodenCrate)
                {
                    return CellTypes.eCrate;
                }
                
                else if (m_cellIndex == IngredientsType.eStar || m_cellIndex == IngredientsType.eBroomStick)
                {
                    return CellTypes.eStar;
                }
                else if (isCandyTypeIngredient)
                {
                    return CellTypes.eCandies;
                }
                else if (isItemTypePresent)
                {
                    return CellTypes.eItem;
                }
                else if (m_cellBlockerType == IngredientBlockers.eCandyBasket)
                {
                    return CellTypes.eBasket;
                }
                else if (m_cellBlockerType == IngredientBlockers.ePlant || m_cellBlockerType == IngredientBlockers.eBreadToaster || m_cellBlockerType == IngredientBlockers.ePopCornMachine)
                {
                    return CellTypes.ePlant;
                }
                else if (m_cellBlockerType == IngredientBlockers.eChocolateMonster)
                {
                    return CellTypes.eChocolateMonster;
                }
                else if (m_cellBlockerType == IngredientBlockers.ePumpkin)
                {
                    return CellTypes.ePumkin;
                }
                else if (m_cellBlockerType == IngredientBlockers.eCrabCrate && m_blocker_strength == 2)
                {
                    return CellTypes.eCrabCrate;
                }
                else if (m_cellBlockerType == IngredientBlockers.eCrabCrate && m_blocker_strength == 1)
                {
                    return CellTypes.eCrab;
                }
                else if (m_cellBlockerType == IngredientBlockers.eBlueberry)
                {
                    return CellTypes.eJar;
                }
                else if (m_cellBlockerType == IngredientBlockers.eJumpingChocolateMonster)
                {
                    return CellTypes.eJumpingMonster;
                }
                else if (m_cellBlockerType == IngredientBlockers.eWobblyJelly)
                {
                    return CellTypes.eJelly;
                }
                else if (m_cellBlockerType == IngredientBlockers.eJumpingBunny)
                {
                    return CellTypes.eJumpingBunny;
                }
                else if (m_cellBlockerType == IngredientBlockers.eHoneyJar)
                {
                    return CellTypes.eHoneyJar;
                }
                
                else
                {
                    return CellTypes.eNormal;
                }
            }

            
        }
        
    }


    public void cellDestroy()
    {
        
    }


    /// <summary>
    /// Stores the given BoosterData reference as-is. It does not touch counter text or models, so
    /// callers must call updateCellDisplay afterwards to show the change.
    /// </summary>
    public void changeCellTypeTo(IngredientsType index, IngredientBlockers inBlocker, int inBlockerStrength, BoosterData boosterData)
    {
        m_cellIndex = index;
        m_booster = boosterData;
        m_cellBlockerType = inBlocker;
        m_blocker_strength = inBlockerStrength;
        // A strength of zero or less clears the noisy-rat flag on the existing color eater data.
        if (m_blocker_strength <= 0)
        {
            m_colorEaterData.m_isNoisyRat = false;
        }

        // Initial bunny strength keeps the highest value seen while the blocker remains a jumping
        // bunny. For example, starting from 3, setting 2 leaves 3 and setting 4 gives 4. Any other
        // blocker resets it to 0.
        if (inBlocker == IngredientBlockers.eJumpingBunny)
        {
            if (mInitialBunnyStrength <= inBlockerStrength)
            {
                mInitialBunnyStrength = inBlockerStrength;
            }
        }
        else
        {
            mInitialBunnyStrength = 0;
        }

    }


    /// <summary>
    /// Instead of replacing m_booster, this edits the existing object in place, creating one only
    /// when none exists. Anything else holding the same BoosterData sees the new index and range.
    /// </summary>
    public void changeCellTypeTo(IngredientsType index, IngredientBlockers inBlocker, int inBlockerStrength, int boosterType, int range)
    {
        m_cellIndex = index;
        if (m_booster == null)
        {
            m_booster = new BoosterData();
        }

        m_booster.m_boosterIndex = boosterType;
        m_booster.m_boosterRange = range;

        m_cellBlockerType = inBlocker;
        m_blocker_strength = inBlockerStrength;
        if (m_blocker_strength <= 0)
        {
            m_colorEaterData.m_isNoisyRat = false;
        }

        if (inBlocker == IngredientBlockers.eJumpingBunny)
        {
            if (mInitialBunnyStrength <= inBlockerStrength)
            {
                mInitialBunnyStrength = inBlockerStrength;
            }
        }
        else
        {
            mInitialBunnyStrength = 0;
        }

    }


    /// <summary>
    /// Loads the cell from level details. A null argument resets the cell to empty with a fresh
    /// booster and hidden counter text. Unlike the other overloads, this one also copies color
    /// eater, plant and monster data and bunny moves, and it updates the counter text itself.
    /// </summary>
    public void changeCellTypeTo(RYCellDetails cellDetails)
    {
        if (cellDetails == null)
        {
            m_cellIndex = IngredientsType.eNone;
            m_blocker_strength = 0;
            m_cellBlockerType = IngredientBlockers.eNone;
            m_booster = new BoosterData();
            m_CounterBlockerCountText.gameObject.SetActive(false);
        }
        else
        {
            m_cellIndex = cellDetails.INGREDIENT_TYPE;
            m_blocker_strength = (int)cellDetails.BLOCKER_STRENGTH;
            if(m_booster == null)
            {
                m_booster = new BoosterData();
            }
            m_booster.m_boosterIndex = (int)cellDetails.BOOSTER_TYPE;
            m_booster.m_boosterRange = (int)cellDetails.BOOSTER_RANGE;
            m_cellBlockerType = cellDetails.INGREDIENT_BLOCKER;
            m_colorEaterData = cellDetails.COLOR_EATER_DATA;
            m_plantData = cellDetails.PLANT_DATA;
            m_monsterData = cellDetails.MONSTER_DATA;
            mBunnyMoves = (int)cellDetails.BUNNY_JUMP_MOVES;

            // This has to come after the field assignments above, because CELL_TYPE is derived
            // from them.
            if (CELL_TYPE == CellTypes.eGlaze || CELL_TYPE == CellTypes.eBasket || m_cellBlockerType == IngredientBlockers.eSelfSameColorEater || m_cellBlockerType == IngredientBlockers.eColorEater)
            {
                RYUtilities.LogText("changeCell");
                m_CounterBlockerCountText.gameObject.SetActive(true);
                m_CounterBlockerCountText.text = m_blocker_strength.ToString();
            }
            else
                m_CounterBlockerCountText.gameObject.SetActive(false);

            // These checks read CELL_BLOCKER, while m_cellBlockerType was taken from
            // INGREDIENT_BLOCKER above. Initial moves and strength are kept at the highest value
            // seen; any other blocker resets both to 0.
            if (cellDetails.CELL_BLOCKER == IngredientBlockers.eJumpingBunny)
            {
                if (mInitialbunnyMoves <= cellDetails.BUNNY_JUMP_MOVES)
                {
                    mInitialbunnyMoves = cellDetails.BUNNY_JUMP_MOVES;
                }

                if (mInitialBunnyStrength <= cellDetails.BLOCKER_STRENGTH)
                {
                    mInitialBunnyStrength = cellDetails.BLOCKER_STRENGTH;
                }
            }
            else
            {
                mInitialBunnyStrength = 0;
                mInitialbunnyMoves = 0;
            }

            // A honey jar records its starting strength and sets the honey flags. Nothing here
            // clears them for other blockers.
            if(cellDetails.CELL_BLOCKER == IngredientBlockers.eHoneyJar)
            {
                mInitialHoneyStrength = cellDetails.BLOCKER_STRENGTH;
                mInitialHoneyData = 1;
                m_canAffectHoneyJar = true;
                if (mInitialHoneyStrength == 1)
                {
                    mCanHoneyJarStrengthBeReduced = true;
                }
                else
                {
                    mCanHoneyJarStrengthBeReduced = true;
                }
            }
        }

    }


    /// <summary>
    /// Chooses the booster skeleton when a booster is set, otherwise the ingredient skeleton for
    /// the current level's ingredient set. Nothing happens unless that skeleton differs from the
    /// one already loaded. The blocker skeleton, skin, sorting order and idle animation are only
    /// refreshed inside that branch.
    /// </summary>
    public void updateSkeletonData()
    {
        SkeletonDataAsset skeleton = null;

        if (m_booster != null && m_booster.m_boosterIndex != (int)Booster.FavouriteBoosterType.eBoosterNone)
        {
            skeleton = RYCellDisplayManager.SharedInstance().getBoosterSkeletonData(m_booster.m_boosterIndex, m_cellIndex);
        }
        else
        {
			skeleton = RYCellDisplayManager.SharedInstance().getSkeletonDataForCell(CELL_INDEX, RYGridConfigManger.Instance().getCurrentLevelIngredientSet());
        }

        if (m_cellSpinModel.getSkeletonAsset() != skeleton)
        {
            // Unlike updateCellDisplay, this keeps the model active for an empty cell even when
            // the skeleton is null.
            m_cellSpinModel.gameObject.SetActive(skeleton != null || CELL_TYPE == CellTypes.eEmpty);
            m_cellSpinModel.setSkeletonAsset(skeleton, this);
            if (m_cellIndex == IngredientsType.eStar)
                m_cellSpinModel.changeSkin("blue");

            // Item ingredients always hide the counter. Glaze, basket and color-eater cells show
            // the strength. Any other cell leaves the counter as it was.
            if (RYGamePlayer.SharedInstance().kItemTypesIngredients.Contains(CELL_INDEX))
            {
                m_CounterBlockerCountText.gameObject.SetActive(false);
            }
            else if (CELL_TYPE == CellTypes.eGlaze || CELL_TYPE == CellTypes.eBasket)
            {
                RYUtilities.LogText("updateSkeleton");
                m_CounterBlockerCountText.text = m_blocker_strength.ToString();
                m_CounterBlockerCountText.gameObject.SetActive(true);
            }
            else if (m_cellBlockerType == IngredientBlockers.eSelfSameColorEater || m_cellBlockerType == IngredientBlockers.eColorEater)
            {
                m_CounterBlockerCountText.text = m_blocker_strength.ToString();
                m_CounterBlockerCountText.gameObject.SetActive(true);
            }

       
   SkeletonDataAsset blockerSkeletonData = RYCellDisplayManager.SharedInstance().getBlockerSkeletonData(m_cellBlockerType);
        m_blockerSpinModel.gameObject.SetActive(blockerSkeletonData != null);
        m_blockerSpinModel.setSkeletonAsset(blockerSkeletonData, this);


            changeBlockerSkin();

            changeSortingOrder((int)LayerPriorities.eIngredients);
            playCellAnimation(CellAnimations.eIdle, true);
        }
    }

    /// <summary>
    /// Picks one of three item idle animations, excluding the one now running; Remove does nothing
    /// if the current one is not in the list. For example, with "item_idle_1" running, the choice
    /// is between "item_idle_2" and "item_pointing". The choice is made before a random 1 to 4
    /// second wait, then the animation is queued.
    /// </summary>
    public IEnumerator randomAnimationForItems()
    {
        List<string> animNames = new List<string>();
        animNames.Add("item_idle_1");
        animNames.Add("item_idle_2");
        animNames.Add("item_pointing");

        animNames.Remove(currentRunningAnimation());

        string animToPlay = animNames[Random.Range(0, animNames.Count)];
        yield return new WaitForSeconds(Random.Range(1f, 4f));

        m_cellSpinModel.AddAnimation(animToPlay);
    }
    void animationStarted()
    {

    }

    public bool FORCE_UPDATE_DISPLAY
    {
        get
        {
            return mUpdateDisplay;
        }
        set
        {
            mUpdateDisplay = value;
        }
    }

    /// <summary>
    /// Waits one frame, then checks the blocker type again, so no sound plays if the color eater
    /// was removed during that frame.
    /// </summary>
    public IEnumerator playIntervalSounds()
    {
        if (m_cellBlockerType == IngredientBlockers.eColorEater || m_cellBlockerType == IngredientBlockers.eSelfSameColorEater)
        {
            yield return null;
            if (m_cellBlockerType == IngredientBlockers.eColorEater || m_cellBlockerType == IngredientBlockers.eSelfSameColorEater)
            {
                RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_mouse_idle);
            }
        }
    }

    /// <summary>
    /// This function updates the cell type based on cell index and booster type. (With or without Animation)
    /// </summary>
    /// <param name="withAnimation"></param>
    public void updateCellDisplay(bool withAnimation = true)
    {
        // Clears any rotation left on the ingredient model, in both world and local space, before
        // the redraw.
        m_cellSpinModel.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        m_cellSpinModel.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        
        // The same skeleton choice as updateSkeletonData: the booster skeleton takes precedence
        // over the ingredient skeleton.
        SkeletonDataAsset skeleton = null;

        if (m_booster != null && m_booster.m_boosterIndex != (int)Booster.FavouriteBoosterType.eBoosterNone)
        {
            skeleton = RYCellDisplayManager.SharedInstance().getBoosterSkeletonData(m_booster.m_boosterIndex, m_cellIndex);
        }
        else
        {
            skeleton = RYCellDisplayManager.SharedInstance().getSkeletonDataForCell(CELL_INDEX, RYGridConfigManger.Instance().getCurrentLevelIngredientSet());
        }

        // The counter visibility is set on every call, before any skeleton comparison, so it
        // tracks the current fields even when no asset changes.
        if (CELL_TYPE == CellTypes.eGlaze || CELL_TYPE == CellTypes.eBasket || m_cellBlockerType == IngredientBlockers.eSelfSameColorEater || m_cellBlockerType == IngredientBlockers.eColorEater)
         {
             RYUtilities.LogText("updateCellDisplat1arg");
           m_CounterBlockerCountText.gameObject.SetActive(true);
           m_CounterBlockerCountText.text = m_blocker_strength.ToString();
        }
        else
            m_CounterBlockerCountText.gameObject.SetActive(false);

        
        

        // The ingredient model is only rebuilt when its skeleton changes. It is shown only for a
        // non-null skeleton on a non-empty cell.
        if (m_cellSpinModel.getSkeletonAsset() != skeleton)
        {
            m_cellSpinModel.setSkeletonAsset(skeleton,this);

            m_cellSpinModel.gameObject.SetActive(skeleton != null && !(CELL_TYPE == CellTypes.eEmpty));

            if (m_cellIndex == IngredientsType.eStar)

                m_cellSpinModel.changeSkin("blue");

            playCellAnimation(CellAnimations.eIdle, true);
            
        }
        
			SkeletonDataAsset blockerSkeletonData = RYCellDisplayManager.SharedInstance().getBlockerSkeletonData(m_cellBlockerType);
        // The blocker's skin and layout below are only applied here when the blocker skeleton
        // actually changes. The withAnimation block repeats them unconditionally.
        if (m_blockerSpinModel.getSkeletonAsset() != blockerSkeletonData)
        {
            m_blockerSpinModel.setSkeletonAsset(blockerSkeletonData,this);
            m_blockerSpinModel.gameObject.SetActive(blockerSkeletonData != null);


            
                

                changeBlockerSkin();
                //if blocker is color eater we have to make cell come in front, so that it doesnt appear to be eaten by cell --- currently we will not give any interactions to colors on the cell
                if (m_cellBlockerType == IngredientBlockers.eColorEater || m_cellBlockerType == IngredientBlockers.eSelfSameColorEater)
                {
                    changeSortingOrder((int)LayerPriorities.eIngredients);
                    // The counter text is drawn on the glaze layer so it stays above the color
                    // eater.
                    positionIngredientForColorEater();
                    m_CounterBlockerCountText.text = (m_blocker_strength).ToString();
                    m_CounterBlockerCountText.sortingOrder = (int)LayerPriorities.eGlaze;
                    m_CounterBlockerCountText.gameObject.SetActive(true);
                }
                else if (m_cellBlockerType == IngredientBlockers.eJumpingBunny)
                {
                    changeSortingOrder((int)LayerPriorities.eIngredients);
                }
                else
                {
                    // Resets the transform that color-eater positioning or the eating animation
                    // may have moved.
                    m_cellSpinModel.transform.localPosition = Vector3.zero;
                    m_cellSpinModel.transform.localScale = Vector3.one;

                    bool isColorSpecificBlocker = RYGamePlayer.SharedInstance().IsColorSpecificBlocker(m_cellBlockerType);
                    // Only blockers outside this list are moved back to the ingredient layer.
                    // Baskets, crabs, crates, eggs, mussels, bunnies and color-specific blockers
                    // keep whatever sorting order they already had.
                    if (CELL_TYPE != CellTypes.eBasket && CELL_TYPE != CellTypes.eCrabCrate && CELL_TYPE != CellTypes.eCrab
                    && CELL_TYPE != CellTypes.eCrate && m_cellBlockerType != IngredientBlockers.eStationaryChickenEgg && isColorSpecificBlocker == false
                    && m_cellBlockerType != IngredientBlockers.eMussels && m_cellBlockerType != IngredientBlockers.eJumpingBunny)
                {

                    changeSortingOrder((int)LayerPriorities.eIngredients);
                }
                }
                
               
            

        }

        // With animation, the display steps are repeated regardless of whether any asset changed,
        // so skins, layout and the idle animation are always reapplied.
        if (withAnimation)
        {
            RYCellDisplayManager.SharedInstance().getSkeletonDataForCell(CELL_INDEX, RYGridConfigManger.Instance().getCurrentLevelIngredientSet());
            if (m_cellSpinModel.getSkeletonAsset() != skeleton) {
                m_cellSpinModel.setSkeletonAsset(skeleton, this);
            }
            m_cellSpinModel.gameObject.SetActive(skeleton != null && !(CELL_TYPE == CellTypes.eEmpty));

            if (m_cellIndex == IngredientsType.eStar)

                m_cellSpinModel.changeSkin("blue");


            if (m_blockerSpinModel.getSkeletonAsset() != blockerSkeletonData)
            {
                m_blockerSpinModel.setSkeletonAsset(blockerSkeletonData, this);
            }

            m_blockerSpinModel.gameObject.SetActive(blockerSkeletonData != null);
            changeBlockerSkin();

            if (m_cellBlockerType == IngredientBlockers.eColorEater || m_cellBlockerType == IngredientBlockers.eSelfSameColorEater)
            {
                changeSortingOrder((int)LayerPriorities.eIngredients);
                positionIngredientForColorEater();
                m_CounterBlockerCountText.text = (m_blocker_strength).ToString();
                m_CounterBlockerCountText.sortingOrder = (int)LayerPriorities.eGlaze;
                m_CounterBlockerCountText.gameObject.SetActive(true);
            }
            else if (m_cellBlockerType == IngredientBlockers.eJumpingBunny)
            {
                changeSortingOrder((int)LayerPriorities.eIngredients);
                // Bunny cells force the ingredient model active even without a skeleton. The eNone
                // check at the end can still hide it.
                m_cellSpinModel.gameObject.SetActive(true);
            }
            else
            {
                m_cellSpinModel.transform.localPosition = Vector3.zero;
                m_cellSpinModel.transform.localScale = Vector3.one;

                bool isColorSpecificBlocker = RYGamePlayer.SharedInstance().IsColorSpecificBlocker(m_cellBlockerType);
                if (CELL_TYPE != CellTypes.eBasket && CELL_TYPE != CellTypes.eCrabCrate && CELL_TYPE != CellTypes.eCrab
                    && CELL_TYPE != CellTypes.eCrate && m_cellBlockerType != IngredientBlockers.eStationaryChickenEgg && isColorSpecificBlocker == false
                    && m_cellBlockerType != IngredientBlockers.eMussels && m_cellBlockerType != IngredientBlockers.eJumpingBunny)
                {

                    changeSortingOrder((int)LayerPriorities.eIngredients);
                }
            }
            playCellAnimation(CellAnimations.eIdle, true);
        }

        // These run last, so they override every earlier visibility decision: a cell with no
        // ingredient or no blocker hides that model.
        if ((int)m_cellIndex == (int)IngredientsType.eNone)
        {
            m_cellSpinModel.gameObject.SetActive(false);
        }

        if ((int)m_cellBlockerType == (int)IngredientBlockers.eNone)
        {
            m_blockerSpinModel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Picks blocker skins in three independent stages: the glaze check, one chain for the listed
    /// blocker types, and the color-specific blocker check. A later stage's changeSkin call in the
    /// same pass overrides an earlier one.
    /// </summary>
    void changeBlockerSkin()
    {
        // Glaze with strength above zero hides the ingredient and colors the glaze by ingredient,
        // for example eFruits gives "red". Glaze at strength 0 leaves both untouched.
        if (CELL_TYPE == CellTypes.eGlaze && m_blocker_strength > 0)
        {

            m_cellSpinModel.gameObject.SetActive(false);
            string skinName = "default";
            switch (m_cellIndex)
            {
                case IngredientsType.eFruits:
                    skinName = "red";
                    break;
                case IngredientsType.eVeggies:
                    skinName = "green";
                    break;
                case IngredientsType.eMeat:
                    skinName = "pink";
                    break;
                case IngredientsType.eMilkProducts:
                    skinName = "yellow";
                    break;
                case IngredientsType.eSpices:
                    skinName = "brown";
                    break;

            }

            m_blockerSpinModel.changeSkin(skinName);
            
        }

        // Self-same color eaters take their color from the cell ingredient, falling back to
        // "universal" for other ingredients.
        if (m_cellBlockerType == IngredientBlockers.eSelfSameColorEater)
        {
            string skinName = "universal";
            switch (m_cellIndex)
            {
                case IngredientsType.eFruits:
                    skinName = "red";
                    break;
                case IngredientsType.eVeggies:
                    skinName = "green";
                    break;
                case IngredientsType.eMeat:
                    skinName = "pink";
                    break;
                case IngredientsType.eMilkProducts:
                    skinName = "yellow";
                    break;
                case IngredientsType.eSpices:
                    skinName = "brown";
                    break;

            }
            m_blockerSpinModel.changeSkin(skinName);
        }
        else if (m_cellBlockerType == IngredientBlockers.eColorEater)
        {
            string skinName = "universal";
            m_blockerSpinModel.changeSkin(skinName);
        }

        else if (m_cellBlockerType == IngredientBlockers.ePlant)
        {
            // Plant skin depends on the level's ingredient set, not on the cell's ingredient.
            string skinName = "tomato";
            if(RYGridConfigManger.Instance().getCurrentLevelIngredientSet() == IngredientSet.eFruits)
            {
                skinName = "strawbery";
                
            }
            m_blockerSpinModel.changeSkin(skinName);
        }
        else if (m_cellBlockerType == IngredientBlockers.eBreadToaster)
        {
            string skinName = "grey";
            // Toasters and popcorn machines are colored from the plant data's ingredient type, not
            // the cell ingredient. Unmatched types fall back to "grey" and "generic" respectively.
            switch (m_plantData.m_ingredientType)
            {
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
                    skinName = "grey";
                    break;
            }


            m_blockerSpinModel.changeSkin(skinName);
        }
        else if (m_cellBlockerType == IngredientBlockers.ePopCornMachine)
        {
            string skinName = "generic";
            switch (m_plantData.m_ingredientType)
            {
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
                    skinName = "generic";
                    break;
            }
            m_blockerSpinModel.changeSkin(skinName);
        }
        else if (m_cellBlockerType == IngredientBlockers.eWobblyJelly)
        {
            string jellySetName = "gray";
            switch (m_cellIndex)
            {
                case IngredientsType.eFruits:
                    jellySetName = "red";
                    break;
                case IngredientsType.eVeggies:
                    jellySetName = "green";
                    break;
                case IngredientsType.eMeat:
                    jellySetName = "pink";
                    break;
                case IngredientsType.eMilkProducts:
                    jellySetName = "yellow";
                    break;
                case IngredientsType.eSpices:
                    jellySetName = "brown";
                    break;
            }
            m_blockerSpinModel.changeSkin(jellySetName);

        }

        // Color-specific blockers take their skin from the pot color. A color-specific blocker not
        // listed here gets "green".
        bool isColoSpecificBlocker = RYGamePlayer.SharedInstance().IsColorSpecificBlocker(m_cellBlockerType);
        if (isColoSpecificBlocker)
        {
            string setName = "green";
            switch(m_cellBlockerType)
            {
                case IngredientBlockers.eBrownPot:
                    setName = "brown";
                    break;
                case IngredientBlockers.eRedPot:
                    setName = "red";
                    break;
                case IngredientBlockers.eGreenPot:
                    setName = "green";
                    break;
                case IngredientBlockers.ePinkPot:
                    setName = "pink";
                    break;
                case IngredientBlockers.eYellowPot:
                    setName = "yellow";
                    break;
            }
            m_blockerSpinModel.changeSkin(setName);
        }

        
    }

    /// <summary>
    /// This function updates the cell based on booster type
    /// </summary>
    public void mashRoomZeroAnimation () {
        // Loads the booster skeleton for index 256 and plays "ex0_selected". It neither compares
        // assets nor changes model visibility.
        SkeletonDataAsset skeleton;
        skeleton = RYCellDisplayManager.SharedInstance().getBoosterSkeletonData (256, m_cellIndex);
        m_cellSpinModel.setSkeletonAsset (skeleton);
        m_cellSpinModel.playAnimation ("ex0_selected");
    }

    
   
	#region POPFLY_ANIMATION
	/// <summary>
	/// Ends a pop. When there is no blocker it first waits 0.2 seconds, a single cycle because
	/// check1Count is 1. When setNone is true it spreads table cloth and clears the cell.
	/// isAnimationCompleted turns true before the last 0.2 second delay, so waiters resume before
	/// the redraw.
	/// </summary>
	IEnumerator poperFlyAnimation(bool setNone)
	{
		int cycleCount = 0;
		int check1Count = 1;
		isAnimationCompleted = false;


		if (m_cellBlockerType == IngredientBlockers.eNone)
		{
			for (cycleCount = 0; cycleCount < check1Count; cycleCount++)
			{
				yield return new WaitForSeconds(0.2f);
			}
		}
        
		if (setNone)
		{
            var grid = GameSceneManager.SharedInstance().mGridManager;
            // If this cell has table cloth, the grid-wide flag is set. While that flag stays set,
            // this cell and later cells reaching this step receive table cloth.
            bool allow_tableCloth = grid.HasTableCloth(x_CoOrdinate, y_CoOrdinate);
            if(allow_tableCloth)
            {
                grid.CAN_SPRED_TABLECLOTH = true;
            }
            if(grid.CAN_SPRED_TABLECLOTH)
            {
                grid.SetTableCloth(x_CoOrdinate, y_CoOrdinate);
            }

			// Clears the ingredient and blocker but passes the current booster back in, so the
			// booster reference is kept.
			changeCellTypeTo (IngredientsType.eNone, IngredientBlockers.eNone, 0, m_booster);

		}

		isAnimationCompleted = true;
		changeSortingOrder((int)LayerPriorities.eIngredients);
		yield return new WaitForSeconds(0.2f);
		updateCellDisplay();
	}
	/// <summary>
	/// Plays the pop of a plain ingredient, meaning one with no blocker that is neither eNone nor
	/// an item type. It then finishes one of three ways. A blocker cell is handed to
	/// boosterAffectedBlocker without clearing. An item cell keeps its ingredient and loses its
	/// blocker. Any other cell is cleared after a delay.
	/// </summary>
	IEnumerator playPieceFly()
	{

        
		int cycleCount = 0;
		int check1Count = 1;
		isAnimationCompleted = false;

        if (m_cellBlockerType == IngredientBlockers.eNone && m_cellIndex != IngredientsType.eNone 
            && RYGamePlayer.SharedInstance().kItemTypesIngredients.Contains(m_cellIndex) == false)
        {
            for (cycleCount = 0; cycleCount < check1Count; cycleCount++)
            {
               
                if (m_cellIndex == IngredientsType.eStar)
                {
                    RYStarCollection starcollection = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableStarCollection();
                    starcollection.StartAnimation(gameObject.transform.position, Vector3.zero, RewardTypes.eStars);
                }
               
               
                // The pop sound is skipped after level completion, for color bomb hits, or when
                // the bomber bit is set in the mAffectedBooster bitmask.
                if (!RYGamePlayer.SharedInstance().LEVEL_COMPLETE_SHOWN && !mAffectedByColorBomb && (mAffectedBooster & (int)Booster.FavouriteBoosterType.eBoosterBomber) == 0)
                    RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_ingredient_pop);
                blastMove();

                // A missing booster is passed as index 0.
                StartCoroutine(eachCellBlast(m_booster == null ? 0 : m_booster.m_boosterIndex));

                var grid = GameSceneManager.SharedInstance().mGridManager;
                bool allow_tableCloth = grid.HasTableCloth(x_CoOrdinate, y_CoOrdinate);
                if (allow_tableCloth)
                {
                    grid.CAN_SPRED_TABLECLOTH = true;
                }
                if (grid.CAN_SPRED_TABLECLOTH)
                {
                    grid.SetTableCloth(x_CoOrdinate, y_CoOrdinate);
                }

                animateScoreValueOnIngredient();
                // Polled each frame. The loop does not continue until the booster effect flag
                // reports completion.
                yield return new WaitUntil(() => { return this.IsNewBoosterEffectCompleted == true; });
            }
        }

        if (m_cellBlockerType != IngredientBlockers.eNone)
		{
			isAnimationCompleted = true;
            boosterAffectedBlocker();
			changeSortingOrder((int)LayerPriorities.eIngredients);
		}
        else if(RYGamePlayer.SharedInstance().kItemTypesIngredients.Contains(m_cellIndex))
        {
            changeCellTypeTo(m_cellIndex, IngredientBlockers.eNone, 0, m_booster);
            isAnimationCompleted = true;
            changeSortingOrder((int)LayerPriorities.eIngredients);
            yield return new WaitForSeconds(0.2f);
            updateCellDisplay();
        }
        else
		{
            // The delay is 0.5 seconds when a booster is present and the level-complete screen is
            // not shown, and 0.2 seconds otherwise.
            bool boosterExist = (m_booster != null && m_booster.m_boosterIndex != (int)Booster.FavouriteBoosterType.eBoosterNone);

            changeSortingOrder((int)LayerPriorities.eIngredients);
            if (boosterExist && RYGamePlayer.SharedInstance().LEVEL_COMPLETE_SHOWN == false)
            {
                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                yield return new WaitForSeconds(0.2f);
            }
			
			if (m_displayBroomStick)
			{
				yield return new WaitUntil(() => {
					//Since RYCell is one of RYObservGrids it needs to wait for other RYCell's animation as well.
					return !broomstickCellAnimationCompleted();
				});
			
                
                    // Clearing happens only after the wait above, so the broomstick stays
                    // displayed while other cells finish.
                    changeCellTypeTo(IngredientsType.eNone, IngredientBlockers.eNone, 0, m_booster);
                    updateCellDisplay();
                    m_displayBroomStick = false;
                    isAnimationCompleted = true;
            }
			else
			{
                changeCellTypeTo(IngredientsType.eNone, IngredientBlockers.eNone, 0, m_booster);
                updateCellDisplay();
                isAnimationCompleted = true;
            }
        }

        // Reset on every path so the next pop decides its sound afresh.
        mAffectedByColorBomb = false;
        
            

		
	}
	#endregion


}
