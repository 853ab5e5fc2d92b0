/*
 * Runs the visual and bookkeeping side of removing ("chopping") a grid cell. It spawns pooled
 * blast, splash, trail and collection effects at the cell's position, and it lowers blocker
 * strength and reports goal, booster and achievement progress to the RYGamePlayer and
 * RYAchievementManager singletons. playChopAnimation is the entry point. It uses
 * isAnimationCompleted so a cell is processed once, and it hands control back by calling the
 * grid's nextCellToChop with the stored match index. The coroutines use
 * IsNewBoosterEffectCompleted and m_allAffectedCellsDestroyed to tell other code when their
 * staggered effects have finished. Candy cells follow their own path: moveCandy, then the
 * collection effect, then collectedCandy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
using Remy;

public partial class RYCell : MonoBehaviour, IRYCell
{   
    /// <summary>
    /// Plays the cell's shrink-and-blast effect and clears IsNewBoosterEffectCompleted until
    /// waitForEffect sets it again. Callers can poll that flag to know when the effect is over.
    /// </summary>
    void newCircularBlastEffect(bool val, int inBooster)
	{
		IsNewBoosterEffectCompleted = false;

		Sequence sequence = DOTween.Sequence();
		// The tween target stays at zero, which shrinks the cell away, unless the ingredient is
		// not valid and is not eNone. In that case it tweens to its current scale, so the cell
		// keeps its size and only the 0.1s delay and 0.1s duration elapse.
		Vector3 originalScale = Vector3.zero;
		if(RYGamePlayer.SharedInstance().IsValidIngredient(m_cellIndex)==false && m_cellIndex!=IngredientsType.eNone) {
			originalScale = this.gameObject.transform.localScale;
		}

		// OnComplete is attached to the whole sequence, so the particles and the wait start only
		// after the delay and the scale tween have both finished.
		sequence.Append(transform.DOScale(originalScale, 0.1f).SetEase(Ease.Linear).SetDelay(0.1f)).OnComplete(delegate () {
            
			//Booster Index is handled inside the EachCellBlast Function
			if((inBooster & RYMovesBoosters.BLAST_BOOSTER)==0 &&
				(mAffectedBooster & RYMovesBoosters.BLAST_BOOSTER)==0)
			{
				RYEachCellblastEffect cellBlastEffect = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getCellBlastEffect();
   			    cellBlastEffect.gameObject.transform.position = this.gameObject.transform.position;
                cellBlastEffect.StartParticleAnimation(val);
            }
            StartCoroutine(waitForEffect(inBooster));
        });
	}

    /// <summary>
    /// Ends the effect. A cell hit by a blast booster waits the shared kPointOneTwoSeconds delay,
    /// while any other cell resumes after a near-zero WaitForSeconds, which is about one frame.
    /// Both paths then clear mAffectedBooster and raise IsNewBoosterEffectCompleted, so the booster
    /// mark lasts only for one blast.
    /// </summary>
    IEnumerator waitForEffect(int boosterIndex)
	{
        if ((mAffectedBooster & RYMovesBoosters.BLAST_BOOSTER) != 0)
		{
			
            yield return RYConstants.kPointOneTwoSeconds;
            // mAffectedBooster must be cleared before the flag is raised, so that a later blast on
            // this cell does not see a stale BLAST_BOOSTER bit.
            mAffectedBooster = 0;
            IsNewBoosterEffectCompleted = true;
        }
		else
		{
            yield return new WaitForSeconds(0.00001f);
            mAffectedBooster = 0;
            IsNewBoosterEffectCompleted = true;
        }
    }
    #region BOOSTERS
    /// <summary>
    /// Coroutine run when a candy booster chops this cell. It delays the blast, plays it, feeds any
    /// matching large blocker, then shows either the end-of-level fire blast or the normal splash.
    /// </summary>
    IEnumerator eachCellBlast(int boosterIndex)
	{
		IsNewBoosterEffectCompleted = false;
		// A cell already marked by a blast booster waits kPointEightSeconds before blasting; any
		// other cell waits a single frame.
		if ((mAffectedBooster & RYMovesBoosters.BLAST_BOOSTER) != 0)
		{
			yield return RYConstants.kPointEightSeconds;
		}
		else
		{
			yield return null;
		}
		
		// Only unblocked cells get the circular blast. A blocked cell raises the completion flag
		// at once because no effect will raise it later.
		if (m_cellBlockerType == IngredientBlockers.eNone)
		{
			newCircularBlastEffect(false, boosterIndex);
		}
		else
		{
			IsNewBoosterEffectCompleted = true;
		}

		// Each lookup searches by this cell's ingredient type. If several large blockers match,
		// the grocery bag wins, then the jam jar stack, then the jam jar queue, and only one of
		// them plays the chop animation. The final argument is true only for the grocery bag.
		RYLargeBlocker collectibbleGroceryBag = GameSceneManager.SharedInstance().mGridManager.mLargeBlockerObjectManager.GetGroceryBagOfCollectibleType(m_cellIndex);
		Vector3 position;
		RYLargeBlocker jamjarStack = GameSceneManager.SharedInstance().mGridManager.mLargeBlockerObjectManager.GetJamJarStackOfCollectibleType(m_cellIndex, out position);
		RYLargeBlocker jamjarQueue = GameSceneManager.SharedInstance().mGridManager.mLargeBlockerObjectManager.GetJamJarQueueCollectableTypes(m_cellIndex);
		if (collectibbleGroceryBag != null) {
			collectibbleGroceryBag.playCellAnimation (CellAnimations.eChop, false, 1f, m_cellIndex, null, true);
		}else if (jamjarStack != null) {
			jamjarStack.playCellAnimation (CellAnimations.eChop, false, 1f, m_cellIndex, null, false);
		}else if (jamjarQueue != null) {
			jamjarQueue.playCellAnimation (CellAnimations.eChop, false, 1f, m_cellIndex, null, false);
		}
		RYGridManager gridManager=GameSceneManager.SharedInstance().mGridManager;
		
		// After the level-complete screen is up, a pooled fire blast replaces the splash. If the
		// pool returns null, nothing is shown.
		if(RYGamePlayer.SharedInstance().LEVEL_COMPLETE_SHOWN)
		{
			RYFireBlast fireBlast	= gridManager.m_piecesMechanism.getAvailableBlastPiece();
			if(fireBlast != null)
			fireBlast.scales(this.gameObject.transform.position);
		}

		if(!RYGamePlayer.SharedInstance().LEVEL_COMPLETE_SHOWN)
		{
			RYSplashesNew splashNew = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableSplashesNewPiece();
			IngredientBoosters ingredientBooster = IngredientBoosters.eNone;

			// The splash style comes from this cell's own booster. If the index carries both bits,
			// Magical Hat takes precedence over Elf; any other booster leaves it at eNone.
			if (m_booster != null)
			{
				if ((m_booster.m_boosterIndex & (int)RYBoosterPopup.RYBoosterIndexes.Booster_Magical_Hat) != 0)
				{
					ingredientBooster = IngredientBoosters.eMagicalHatBooster;
				}
				else if ((m_booster.m_boosterIndex & (int)RYBoosterPopup.RYBoosterIndexes.Booster_Elf) != 0)
				{
					ingredientBooster = IngredientBoosters.eElfBooster;
				}
			}

			splashNew.displaySplash(this.gameObject.transform.position,m_cellIndex, RYGridConfigManger.Instance().getCurrentLevelIngredientSet(), ingredientBooster, true);
		}
		
	}
	/// <summary>
	/// Reports booster use for this cell. The full index goes to usedBoostersCount once, then
	/// userUsedTheBooster is called once for every listed flag that is set. For example, an index
	/// with both the Bomber and Elf bits makes two calls with the same CELL_INDEX.
	/// </summary>
	void userUsedBooster(int boosterIndex)
	{
		
		RYGamePlayer.SharedInstance().usedBoostersCount(boosterIndex);                      
		if((boosterIndex & (int)RYBoosterPopup.RYBoosterIndexes.Booster_Bomber)!=0)
		{
			RYGamePlayer.SharedInstance().userUsedTheBooster(this.CELL_INDEX);
		}
		if((boosterIndex & (int)RYBoosterPopup.RYBoosterIndexes.Booster_CrossBlaster) != 0)
		{
			RYGamePlayer.SharedInstance().userUsedTheBooster(this.CELL_INDEX);
		}
		if((boosterIndex & (int)RYBoosterPopup.RYBoosterIndexes.Booster_Magical_Hat) != 0)
		{
			RYGamePlayer.SharedInstance().userUsedTheBooster(this.CELL_INDEX);
		}
		if((boosterIndex & (int)RYBoosterPopup.RYBoosterIndexes.Booster_SideBlaster) != 0)
		{
			RYGamePlayer.SharedInstance().userUsedTheBooster(this.CELL_INDEX);
		}
		if((boosterIndex & (int)RYBoosterPopup.RYBoosterIndexes.Booster_RowBooster) != 0)
		{
			RYGamePlayer.SharedInstance().userUsedTheBooster(this.CELL_INDEX);
		}
		if((boosterIndex & (int)RYBoosterPopup.RYBoosterIndexes.Booster_ColummBooster) != 0)
		{
			RYGamePlayer.SharedInstance().userUsedTheBooster(this.CELL_INDEX);
		}
		if((boosterIndex & (int)RYBoosterPopup.RYBoosterIndexes.Booster_BroomStick) != 0)
		{
			RYGamePlayer.SharedInstance().userUsedTheBooster(this.CELL_INDEX);
		}
		if((boosterIndex & (int)RYBoosterPopup.RYBoosterIndexes.Booster_BlastBooster) != 0)
		{
			RYGamePlayer.SharedInstance().userUsedTheBooster(this.CELL_INDEX);
		}
		if((boosterIndex & (int)RYBoosterPopup.RYBoosterIndexes.Booster_Marmalade_CandyBooster) != 0)
		{
			RYGamePlayer.SharedInstance().userUsedTheBooster(this.CELL_INDEX);
		}
		if((boosterIndex & (int)RYBoosterPopup.RYBoosterIndexes.Booster_Marmalade_DoubleCandyBooster) != 0)
		{
			RYGamePlayer.SharedInstance().userUsedTheBooster(this.CELL_INDEX);
		}
		if((boosterIndex & (int)RYBoosterPopup.RYBoosterIndexes.Booster_WaffleBooster) != 0)
		{
			RYGamePlayer.SharedInstance().userUsedTheBooster(this.CELL_INDEX);
		}
		if((boosterIndex & (int)RYBoosterPopup.RYBoosterIndexes.Booster_QuaffleBooster) != 0)
		{
			RYGamePlayer.SharedInstance().userUsedTheBooster(this.CELL_INDEX);
		}
		if((boosterIndex & (int)RYBoosterPopup.RYBoosterIndexes.Booster_Elf) != 0)
		{
			RYGamePlayer.SharedInstance().userUsedTheBooster(this.CELL_INDEX);
		}
	}

    #endregion

    /// <summary>
    /// Flies this cell along the given path and calls back with true when it arrives. A pooled
    /// candy trail follows the same points. SetSpeedBased makes the 7f a speed, not a duration, so
    /// longer paths take longer.
    /// </summary>
    public void moveCandy(List<Vector3> positions, bool isCollected, Action<bool> callback)
	{
		// Sorting order 23 draws the moving candy above the neighbouring cells it passes over.
		changeSortingOrder(23);
		RYCandyTrail candyTrail = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableCandyTrail();
		candyTrail.transform.localScale = Vector3.one;
		candyTrail.transform.position = this.gameObject.transform.position;
		candyTrail.startAnimation(positions, 7f);
		if (isCollected == true)
		{
			// On arrival, a collected candy starts the collection effect on the next frame. It
			// then spins in an endless relative loop and snaps its scale to zero. The callback
			// runs from the zero-duration scale tween's OnComplete.
			gameObject.transform.DOPath(positions.ToArray(), 7f, PathType.Linear).SetEase(Ease.Linear).SetSpeedBased().OnComplete(() => 
			{
				StartCoroutine(waitAndShowCandyCollectEffect());
                // The "rotateCandy" and "scaleCandy" ids exist so collectedCandy can kill these
                // tweens. Without that kill, the infinite rotation would keep running on the
                // reused spin model.
                m_cellSpinModel.transform.DOLocalRotate(new Vector3(0, 0, 50), 0).SetLoops(-1, LoopType.Incremental).SetRelative(true).SetId("rotateCandy");
				m_cellSpinModel.transform.DOScale(new Vector3(0, 0, 0), 0).SetId("scaleCandy").OnComplete(() =>
				{
					if (callback != null)
					{
						callback(true);
					}
				});
			});
		}
		else
		{
			gameObject.transform.DOPath(positions.ToArray(), 7f, PathType.Linear).SetEase(Ease.Linear).SetSpeedBased().OnComplete(() => 
			{
				if (callback != null)
				{
					callback(true);
				}
			});
		}
	}

	/// <summary>
	/// Delays the candy collection effect by one frame after the path tween ends.
	/// </summary>
	IEnumerator waitAndShowCandyCollectEffect()
	{
		yield return null;
        candyCollectionAnimation();
	}
	
	/// <summary>
	/// Called when a candy reaches its basket. It adds one to the chocolate achievement progress
	/// and resets the candy's spin model and booster. It then takes one point of basket strength,
	/// clamped so it never goes below zero.
	/// </summary>
	public void collectedCandy()
	{
        var candyCollected=RYAchievementManager.SharedInstance().GetAchievementCurrentProgress(AchievementId.eCollect_Chocolates_x);
		candyCollected += 1;
		RYAchievementManager.SharedInstance().AchievementCheckForChocolatesCollect(candyCollected);

		RYGamePlayer.SharedInstance().CHOCOLATE_COLLECTED = true;
		// These tweens must be killed before the scale and rotation are reset below; otherwise the
		// looping rotation would overwrite the reset on the next frame.
		DOTween.Kill("rotateCandy");
		DOTween.Kill("scaleCandy");
		m_booster = new BoosterData();
		m_cellSpinModel.transform.localScale = Vector3.one;
		m_cellSpinModel.transform.rotation = UnityEngine.Quaternion.Euler(new Vector3(0,0,0));
		m_cellSpinModel.transform.localRotation = UnityEngine.Quaternion.Euler(new Vector3(0, 0, 0));
		m_blocker_strength --;
		m_blocker_strength = m_blocker_strength < 0 ? 0 : m_blocker_strength;
		// At zero strength the basket flies off and the cell loses its blocker. Otherwise the goal
		// panel is refreshed and the basket plays its close animation. For example, strength 2
		// becomes 1, so the basket closes and stays.
		if(m_blocker_strength <= 0)
		{
			basketCollectionAnimation();
			changeCellTypeTo(m_cellIndex, IngredientBlockers.eNone, m_blocker_strength,null);
			updateCellDisplay();
		}
		else
		{
			RYGamePlayer.SharedInstance().updateBasketBlockerGoalsPanel();
			StartCoroutine(CloseCandyBasket());
		}
	}

    /// <summary>
    /// Waits kPointTwoSeconds, then plays the basket closing. When that finishes, it re-applies the
    /// current blocker and its lowered strength, so the cell's visuals match the new count.
    /// </summary>
    IEnumerator CloseCandyBasket()
    {
        yield return RYConstants.kPointTwoSeconds;
        m_blockerSpinModel.playAnimationNoRandom("basket_close", false, (bool val) => 
        {
            changeCellTypeTo(m_cellIndex, m_cellBlockerType, m_blocker_strength, null);
            updateCellDisplay();
        }, 2f, true);
    }

	/// <summary>
	/// Plays the flip for the cell's current ingredient: the name is that ingredient's display name
	/// with "rt_blur_flip" appended. Only after the flip completes is the ingredient swapped to
	/// toChange. The blocker, strength and booster stay the same, and the idle loop resumes.
	/// </summary>
	public void rotatorAnimation(IngredientsType toChange)
	{
		string animationName = RYCellDisplayManager.SharedInstance().m_IngridientTypeName[(int)m_cellIndex];
		animationName += "rt_blur_flip";
		// Sorting order 20 keeps the flipping piece drawn above its neighbours during the
		// animation.
		changeSortingOrder(20);
		m_cellSpinModel.playAnimationNoRandom(animationName, false, (bool val) => 
		{
			changeCellTypeTo(toChange, CELL_BLOCKER, BLOCKER_STRENGTH, CELL_BOOSTER_DATA);
			updateCellDisplay();
            playCellAnimation(CellAnimations.eIdle, true);
        });
	}

	#region MOVES_BOOSTERS_ANIMATION
	/// <summary>
	/// Entry point for chopping this cell as part of match number index. The isAnimationCompleted
	/// guard means a repeat call while a chop is in progress does nothing. Each cell-type branch
	/// either finishes the chop itself and calls nextCellToChop, or leaves that to playPiece.
	/// </summary>
	public void playChopAnimation(int index)
	{
		int boosterIndex = 0;
		if(m_booster != null)
		{
			boosterIndex = m_booster.m_boosterIndex;
		}
		if(isAnimationCompleted == true)
		{

			m_cellSpinModel.gameObject.SetActive(false);
			isAnimationCompleted = false;
			movesBoosterAnimation();
			customBoosterActions();
			// An ingredient counts toward goals and collectibles only if no blocker covers it.
			if (m_cellIndex != IngredientsType.eNone && m_cellBlockerType == IngredientBlockers.eNone)
			{
				RYGamePlayer.SharedInstance().collectedIngredients(m_cellIndex, 1);

				GameSceneManager.SharedInstance().mGridManager.collectCollectible(this);
			}

			// Only a candy booster triggers the extra blast move and the eachCellBlast coroutine.
			// The score pop-up plays in both branches.
			if ((boosterIndex & (int)RYBoosterPopup.RYBoosterIndexes.Booster_Marmalade_CandyBooster) != 0)
			{
				blastMove();
				StartCoroutine(eachCellBlast(m_booster == null ? 0 : m_booster.m_boosterIndex));
				animateScoreValueOnIngredient();
			}
			else
			{
				animateScoreValueOnIngredient();
			}
			// m_matchIndex is kept so that nextCellToChop resumes the same match once this cell
			// finishes.
			m_matchIndex = index;
			isAnimationCompleted = false;

			// Booster use, affected cells, adjacent cells and sticks are all processed before the
			// cell-type branch, so they run even for cells whose chop is delegated to playPiece.
			userUsedBooster(boosterIndex);
			animateAffectedCellsList(boosterIndex);
			affectedAdjcentCellsAnimations();
			animateAffectedSticks();
			if(CELL_TYPE == CellTypes.eGlaze)
			{
				RYGridManager grid=GameSceneManager.SharedInstance().mGridManager;
				isAnimationCompleted = false;
				if(m_cellBlockerType == IngredientBlockers.eOilSpill || m_cellBlockerType == IngredientBlockers.eFungus ||
					m_cellBlockerType == IngredientBlockers.eCharcoal)
				{
					animateBlockerPieces();
					RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_oildrop_fungus_removal_01, false, 0.0f, 1, 1.0f);
				}
				else if(m_cellBlockerType != IngredientBlockers.eNone)
				{
					animateBlockerPieces();
					RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_blocker_removal_01, false, 0.0f, 1, 1.0f);
				}
				string spinAnimationName = RYCellDisplayManager.SharedInstance().getIngridientAnimationNames(this, CellAnimations.eChop);
				m_blockerSpinModel.playAnimation(spinAnimationName, false, (bool val) => {});
				// A glaze cell inside the current match loses one strength point per
				// same-ingredient cell in the match plus those hit by boosters; otherwise it loses
				// one. For example, 3 matched plus 1 boosted takes strength 5 down to 1.
				List<RYCell> matchedCells_chocolate = grid.MATCHED_CELLS;
				if (matchedCells_chocolate != null && matchedCells_chocolate.Contains(this))
				{
					int totalInMatch = 0;
					totalInMatch = grid.totalCellsOfTypeInMatch(this.CELL_INDEX) +
						grid.totalCellsAffectedByBooster (this.CELL_INDEX);
					m_blocker_strength-=((totalInMatch));
				}
				else
				{
					m_blocker_strength--;
				}


				// The lowered strength is written back before the zero check, so a glaze that
				// survives shows its reduced state.
				changeCellTypeTo(m_cellIndex, m_cellBlockerType, m_blocker_strength,null);
				// A negative strength also counts as broken. The blocker is reported, its
				// collection effect plays by blocker kind, and the cell is cleared to no blocker
				// while keeping its booster.
				if(m_blocker_strength <= 0)
				{
					RYGamePlayer.SharedInstance().brokeBlockers(m_cellBlockerType,1);
					if (m_cellBlockerType == IngredientBlockers.eMovingCounterBlocker || m_cellBlockerType == IngredientBlockers.eStagnantCounterBlocker || m_cellBlockerType == IngredientBlockers.eNormalCounterBlocker ||
							m_cellBlockerType == IngredientBlockers.eColorStagnantCounterBlocker || m_cellBlockerType == IngredientBlockers.eColorNormalCounterBlocker || m_cellBlockerType == IngredientBlockers.eColorMovingCounterBlocker)
					{
						cupcakeCollectionAnimation();
					}
					else if(m_cellBlockerType == IngredientBlockers.eStationaryChickenEgg)
					{
						chickEggCollectionAnimation();
					}
					else if (m_cellBlockerType == IngredientBlockers.eBread || m_cellBlockerType == IngredientBlockers.ePopCorn || m_cellBlockerType == IngredientBlockers.eMussels)
					{
						genericCollectionAnimation();
					}
					changeCellTypeTo(m_cellIndex, IngredientBlockers.eNone,0,m_booster);
				}
				updateCellDisplay();
				isAnimationCompleted = true;
				GameSceneManager.SharedInstance().mGridManager.nextCellToChop(m_matchIndex);
			}
			else if(CELL_TYPE == CellTypes.eBasket)
			{
                isAnimationCompleted = false;
                RYGamePlayer.SharedInstance().brokeBlockers(IngredientBlockers.eCandyBasket, 1);
                if (m_cellBlockerType == IngredientBlockers.eOilSpill || m_cellBlockerType == IngredientBlockers.eFungus ||
                    m_cellBlockerType == IngredientBlockers.eCharcoal)
                {
                    animateBlockerPieces();
                    RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_oildrop_fungus_removal_01, false, 0.0f, 1, 1.0f);
                }
                else if (m_cellBlockerType != IngredientBlockers.eNone)
                {
                    RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_blocker_removal_01, false, 0.0f, 1, 1.0f);
                }

                string spinAnimationName = RYCellDisplayManager.SharedInstance().getIngridientAnimationNames(this, CellAnimations.eChop);
				m_blockerSpinModel.playAnimation(spinAnimationName, false, (bool val) => {});
                isAnimationCompleted = true;
				GameSceneManager.SharedInstance().mGridManager.nextCellToChop(m_matchIndex);
			}
			else if(CELL_TYPE == CellTypes.eCandies)
			{
				isAnimationCompleted = false;
				if(m_cellBlockerType == IngredientBlockers.eOilSpill || m_cellBlockerType == IngredientBlockers.eFungus ||
					m_cellBlockerType == IngredientBlockers.eCharcoal)
				{
					animateBlockerPieces();
					RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_oildrop_fungus_removal_01, false, 0.0f, 1, 1.0f);
				}
				else if(m_cellBlockerType != IngredientBlockers.eNone)
				{
					animateBlockerPieces();
					RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_blocker_removal_01, false, 0.0f, 1, 1.0f);
				}
				if (m_blocker_strength <= 0)
				{
					RYGamePlayer.SharedInstance().brokeBlockers(m_cellBlockerType, 1);
					changeCellTypeTo(m_cellIndex, IngredientBlockers.eNone, 0, m_booster);
				}
				updateCellDisplay();
				isAnimationCompleted = true;
				GameSceneManager.SharedInstance().mGridManager.nextCellToChop(m_matchIndex);
			}
			else
			{
				// For any other cell type, isAnimationCompleted stays false here and the rest of
				// the chop is left to the playPiece coroutine.
				StartCoroutine(playPiece());
			}
		}
	}

	/// <summary>
	/// Each collection helper takes an effect from the grid's pool and copies this cell's scale and
	/// position to it before starting it, so the effect starts exactly over the cell.
	/// </summary>
	void cupcakeCollectionAnimation()
	{
		RYCupCakeCollection cupCakeCollection = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableCupCake();
		cupCakeCollection.transform.localScale = this.gameObject.transform.localScale;
		cupCakeCollection.transform.position = this.gameObject.transform.position;
		cupCakeCollection.startAnimation(this.gameObject.transform.position, m_cellBlockerType, m_cellIndex,this);
	}

	void basketCollectionAnimation()
	{
		RYBasketCollection basketCollection = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableBasket();
		basketCollection.transform.localScale = this.gameObject.transform.localScale;
		basketCollection.transform.position = this.gameObject.transform.position;
		basketCollection.startAnimation(this.gameObject.transform.position, IngredientBlockers.eCandyBasket, IngredientsType.eCandy, this);
	}
	void candyCollectionAnimation()
    {
		RYCandyCollection candyCollection = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableCandyCollection();
		candyCollection.transform.localScale = this.gameObject.transform.localScale;
		candyCollection.transform.position = this.gameObject.transform.position;
		candyCollection.startAnimation(this.gameObject.transform.position, IngredientBlockers.eCandyBasket, IngredientsType.eCandy, this);
	}
	void chickEggCollectionAnimation()
	{
		RYChickeEggCollection chickCollection = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableChickenEgg();
		chickCollection.transform.localScale = this.gameObject.transform.localScale;
		chickCollection.transform.position = this.gameObject.transform.position;
		chickCollection.startAnimation(this.gameObject.transform.position, m_cellBlockerType);
	}

	/// <summary>
	/// Honey first records its jar destruction turn at this cell's coordinates. A blocker that is
	/// part of the level goals gets a flying collection effect; any other blocker only updates the
	/// panel.
	/// </summary>
	void genericCollectionAnimation()
	{
        if (m_cellBlockerType == IngredientBlockers.eHoney)
        {
            RYGridManager grid = GameSceneManager.SharedInstance().mGridManager;
            grid.SetHoneyJarDestroyTurn(x_CoOrdinate, y_CoOrdinate);
        }
		if(RYGamePlayer.SharedInstance().IsBlockerTypeExistInGoal(m_cellBlockerType))
		{
            RYGenericGoalCollection genericGoalCollection = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableGenericCollection();
			genericGoalCollection.transform.localScale = this.gameObject.transform.localScale;
			genericGoalCollection.transform.position = this.gameObject.transform.position;
			genericGoalCollection.startAnimation(this.gameObject.transform.position, m_cellBlockerType, m_cellIndex);
		}
		else
		{
			// this is done to reduce the goal count.
			RYGamePlayer.SharedInstance().updateBlockerGoalsPanel(m_cellBlockerType);
		}
	}

    #region BROOMSTICK
    /// <summary>
    /// Coroutine that staggers the break animations of cells hit by this cell's booster, one
    /// direction group at a time. It holds m_allAffectedCellsDestroyed false until every group and
    /// the broom sweep have finished.
    /// </summary>
    IEnumerator playAnimationForAffectedCells()
    {
        m_allAffectedCellsDestroyed = false;
        // Each pass plays item i from both lists if present, so the loop runs for the sum of the
        // counts. The per-cell delay is (i + 1) times the base delay; for a base of 0.1 that gives
        // 0.1, 0.2, 0.3. This loop and the next wait on every pass, even after both lists run out,
        // so 3 right and 2 left cells give 5 waits.
        for (var i = 0; i < cellsAffectedLeftSide.Count + cellsAffectedRightSide.Count; i++)
        {
            if (i <= cellsAffectedRightSide.Count - 1)
            {
                cellsAffectedRightSide[i].playFlyAnimation(i == 0 ? mEachBoosterAffectedCellBlastDelay : (i + 1) * mEachBoosterAffectedCellBlastDelay, this.CELL_BOOSTER);
            }
            if(i <= cellsAffectedLeftSide.Count - 1)
            {
                cellsAffectedLeftSide[i].playFlyAnimation(i == 0 ? mEachBoosterAffectedCellBlastDelay : (i + 1) * mEachBoosterAffectedCellBlastDelay, this.CELL_BOOSTER);
            }
			yield return RYConstants.kPointTwoSeconds;
        }
        for (var i = 0; i < cellsAffectedTopSide.Count + cellsAffectedBottomSide.Count; i++)
        {
            if (i <= cellsAffectedTopSide.Count - 1)
            {
                cellsAffectedTopSide[i].playFlyAnimation(i == 0 ? mEachBoosterAffectedCellBlastDelay : (i + 1) * mEachBoosterAffectedCellBlastDelay, this.CELL_BOOSTER);
            }
            if (i <= cellsAffectedBottomSide.Count - 1)
            {
                cellsAffectedBottomSide[i].playFlyAnimation(i == 0 ? mEachBoosterAffectedCellBlastDelay : (i + 1) * mEachBoosterAffectedCellBlastDelay, this.CELL_BOOSTER);
            }
			yield return RYConstants.kPointTwoSeconds;
        }

		// Unlike the row and column loops, the cross and diagonal loops only wait on passes where
		// at least one cell played. Passes beyond the longest list therefore cost no time.
		for (var i = 0; i < cellsAffectedTopSideCrossBlaster.Count + cellsAffectedBottomSideCrossBlaster.Count + cellsAffectedRightSideCrossBlaster.Count + cellsAffectedLeftSideCrossBlaster.Count; i++)
        {
            bool isBlasted = false;
            if (i <= cellsAffectedTopSideCrossBlaster.Count - 1)
            {
                isBlasted = true;
                cellsAffectedTopSideCrossBlaster[i].playFlyAnimation(i == 0 ? mEachBoosterAffectedCellBlastDelay : (i + 1) * mEachBoosterAffectedCellBlastDelay, this.CELL_BOOSTER);
            }
            if (i <= cellsAffectedBottomSideCrossBlaster.Count - 1)
            {
                isBlasted = true;
                cellsAffectedBottomSideCrossBlaster[i].playFlyAnimation(i == 0 ? mEachBoosterAffectedCellBlastDelay : (i + 1) * mEachBoosterAffectedCellBlastDelay, this.CELL_BOOSTER);
            }
            if (i <= cellsAffectedRightSideCrossBlaster.Count - 1)
            {
                isBlasted = true;
                cellsAffectedRightSideCrossBlaster[i].playFlyAnimation(i == 0 ? mEachBoosterAffectedCellBlastDelay : (i + 1) * mEachBoosterAffectedCellBlastDelay, this.CELL_BOOSTER);
            }
            if (i <= cellsAffectedLeftSideCrossBlaster.Count - 1)
            {
                isBlasted = true;
                cellsAffectedLeftSideCrossBlaster[i].playFlyAnimation(i == 0 ? mEachBoosterAffectedCellBlastDelay : (i + 1) * mEachBoosterAffectedCellBlastDelay, this.CELL_BOOSTER);
            }
            if (isBlasted)
			{
				yield return RYConstants.kPointTwoSeconds;
			}
        }

        for (var i = 0; i < cellsAffectedBottomLeftSideDiagonalBlaster.Count + cellsAffectedBottomRightSideDiagonalBlaster.Count + cellsAffectedTopRightSideDiagonalBlaster.Count + cellsAffectedTopLeftSideDiagonalBlaster.Count; i++)
        {
            bool isBlasted = false;
            if (i <= cellsAffectedBottomLeftSideDiagonalBlaster.Count - 1)
            {
                isBlasted = true;
                cellsAffectedBottomLeftSideDiagonalBlaster[i].playFlyAnimation(i == 0 ? mEachBoosterAffectedCellBlastDelay : (i + 1) * mEachBoosterAffectedCellBlastDelay, this.CELL_BOOSTER);
            }
            if (i <= cellsAffectedBottomRightSideDiagonalBlaster.Count - 1)
            {
                isBlasted = true;
                cellsAffectedBottomRightSideDiagonalBlaster[i].playFlyAnimation(i == 0 ? mEachBoosterAffectedCellBlastDelay : (i + 1) * mEachBoosterAffectedCellBlastDelay, this.CELL_BOOSTER);
            }
            if (i <= cellsAffectedTopRightSideDiagonalBlaster.Count - 1)
            {
                isBlasted = true;
                cellsAffectedTopRightSideDiagonalBlaster[i].playFlyAnimation(i == 0 ? mEachBoosterAffectedCellBlastDelay : (i + 1) * mEachBoosterAffectedCellBlastDelay, this.CELL_BOOSTER);
            }
            if (i <= cellsAffectedTopLeftSideDiagonalBlaster.Count - 1)
            {
                isBlasted = true;
                cellsAffectedTopLeftSideDiagonalBlaster[i].playFlyAnimation(i == 0 ? mEachBoosterAffectedCellBlastDelay : (i + 1) * mEachBoosterAffectedCellBlastDelay, this.CELL_BOOSTER);
            }
            if (isBlasted)
            {
                yield return RYConstants.kPointTwoSeconds;
            }
        }

        // All bomber-hit cells start together with a fixed 0.2 delay, and nothing waits before the
        // broom stick step.
        for (var i = 0; i < cellsAffectedBomberSide.Count; i++)
        {
            if (i <= cellsAffectedBomberSide.Count - 1)
            {
                cellsAffectedBomberSide[i].playFlyAnimation(i == 0 ? 0.2f : 0.2f, this.CELL_BOOSTER);
            }
        }
        if (cellsAffectedBroomStickSide.Count > 0 && m_displayBroomStick)
        {

            // The broom path zigzags: even rows add their first column and odd rows their last
            // column. With 4 rows, the path goes to column 0, the last column, column 0, and the
            // last column. The broom starts from this cell's position.
            List<Vector3> sweepPoses = new List<Vector3>();
            RYCell[,] cellHolder = GameSceneManager.SharedInstance().mGridManager.CELL_HOLDER;
            int totalRows = GameSceneManager.SharedInstance().mGridManager.TOTAL_ROWS;
            int totalCols = GameSceneManager.SharedInstance().mGridManager.TOTAL_COLUMNS;
            for (var i = 0; i < totalRows; i++)
            {
                if (i % 2 == 0)
                {
                    sweepPoses.Add(cellHolder[i, 0].gameObject.transform.position);
                }
                else
                {
                    sweepPoses.Add(cellHolder[i, totalCols - 1].gameObject.transform.position);
                }
            }
            Vector3[] poses = sweepPoses.ToArray();
            RYBroomStick broomSticke = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableBroomStick();
            broomSticke.gameObject.transform.position = this.gameObject.transform.position;
            broomSticke.startSweeping(poses);

        }
        int t_totalRows = GameSceneManager.SharedInstance().mGridManager.TOTAL_ROWS;
        int t_totalCols = GameSceneManager.SharedInstance().mGridManager.TOTAL_COLUMNS;

        for (var i = 0; i < cellsAffectedBroomStickSide.Count; i++)
        {
            if (cellsAffectedBroomStickSide[i].CELL_BOOSTER == 0)			// Chocolate splash and Broom Stick	
            {
                cellsAffectedBroomStickSide[i].setAnimationState(false);
            }
        }
        // Rows are swept in pairs, k and k + 1, with one kPointEightSeconds wait per pair whenever
        // any broom cells exist. With 5 rows, the pairs are (0,1), (2,3) and (4).
        for (var k = 0; k < t_totalRows; k = k + 2)
        {
            for (var i = 0; i < cellsAffectedBroomStickSide.Count; i++)
            {
                if (cellsAffectedBroomStickSide[i].X == k)
                {
                    cellsAffectedBroomStickSide[i].playFlyAnimationBroomStick(1.0f);
                }
                if (k + 1 < t_totalRows)
                {
                    if (cellsAffectedBroomStickSide[i].X == k + 1)
                    {
                        cellsAffectedBroomStickSide[i].playFlyAnimationBroomStick(1.0f);
                    }
                }
            }

            if (cellsAffectedBroomStickSide == null || cellsAffectedBroomStickSide.Count > 0)
            {
                yield return RYConstants.kPointEightSeconds;
            }
        }

        // A final one-second wait lets the last swept cells finish. The list is then cleared, so a
        // later sweep does not replay these cells, before the completion flag is raised.
        if (cellsAffectedBroomStickSide == null || cellsAffectedBroomStickSide.Count > 0)
        {
            yield return RYConstants.kOneSeconds;
        }

        if (cellsAffectedBroomStickSide != null) cellsAffectedBroomStickSide.Clear();
        m_allAffectedCellsDestroyed = true;
	}
	#endregion
	#endregion
}
