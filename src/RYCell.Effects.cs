/*
 * Runs the visual effects of one grid cell. It layers the cell, blocker and counter renderers by
 * sorting order, plays Spine animations for the pressed, normal, disabled and honey states, and
 * drives DOTween shakes, tilts, punches and curved moves. The magic-bowl moves read positions that
 * SaveItemMovementDetailsToMagicBowl must store first. The shake and tilt methods call each other
 * in an endless loop until stopAnimations or resetBlockerSelectionAnimation kills the tweens. The
 * moveCellEffectStarted flag keeps a second moveCellEffect from starting while one is still
 * running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using DG.Tweening;
using Remy;

public partial class RYCell : MonoBehaviour,IRYCell
{	
	//***************PUBLIC METHODS*****************//
	IEnumerator throwSeeds(List<RYCell> cells)
	{
		// Coroutine. For each target cell it takes a seed from the pieces mechanism and throws it
		// from this cell to the target.
		float throwTime = 0.5f;
		yield return null;

		for(int i=0;i<cells.Count;i++)
		{
			RYIngredientSeed ingredientMove = GameSceneManager.SharedInstance ().mGridManager.m_piecesMechanism.getAvailableIngredientSeed();
			ingredientMove.transform.position = this.gameObject.transform.position;
			// Toaster cells throw bread and popcorn machines throw popcorn. Any other blocker
			// throws the plant data's ingredient.
			if (m_cellBlockerType == IngredientBlockers.eBreadToaster) {
				ingredientMove.startAnimation (IngredientBlockers.eBread, this.gameObject.transform.position, cells [i].transform.position, throwTime, cells [i], delegate(bool val) {	
				});
			} else if (m_cellBlockerType == IngredientBlockers.ePopCornMachine) {
				ingredientMove.startAnimation (IngredientBlockers.ePopCorn, this.gameObject.transform.position, cells [i].transform.position, throwTime, cells [i], delegate(bool val) {	
				});
			} else {
				ingredientMove.startAnimation (m_plantData.m_ingredientType, this.gameObject.transform.position, cells [i].transform.position, throwTime, cells [i], delegate(bool val) {	
				});
			}
		}
		yield return null;
		// Target cell types change one frame after the throws start, while the seeds are still in
		// flight. For blockers other than toaster, popcorn machine or plant, only the flag is set.
		for(int i=0;i<cells.Count;i++)
		{
			cells[i].IS_AVAILABLE_TO_THROW_SEED = true;
			if (m_cellBlockerType == IngredientBlockers.eBreadToaster) {
				cells [i].changeCellTypeTo (IngredientsType.eNone, IngredientBlockers.eBread, 1, null);
			} else if (m_cellBlockerType == IngredientBlockers.ePopCornMachine) {
				cells [i].changeCellTypeTo (IngredientsType.eNone, IngredientBlockers.ePopCorn, 1, null);
			} else if (m_cellBlockerType == IngredientBlockers.ePlant) {
				cells [i].changeCellTypeTo (m_plantData.m_ingredientType, IngredientBlockers.eNone, 0, 0, 0);
			}
		}

		// Waits 0.5 + 0.1 = 0.6 seconds so the refreshed display appears after the seeds have
		// landed.
		yield return new WaitForSeconds (throwTime + 0.1f);

		for(int i=0;i<cells.Count;i++)
		{
			cells[i].updateCellDisplay(true);
		}	
	}

	public void changeSortingOrder(int order)
	{
		m_cellRender.sortingOrder = order;
		// Eater blockers draw one layer below the cell, with the counter level with it. Other
		// blockers draw above the cell: for order 12, the blocker gets 13 and the counter gets 14.
		if(m_cellBlockerType==IngredientBlockers.eColorEater || m_cellBlockerType==IngredientBlockers.eSelfSameColorEater)
		{
			m_blockerRender.sortingOrder = order-1;
			m_CounterBlockerCountText.sortingOrder = order;
			// GetChild(0) throws when the text has no child, and the catch keeps that from
			// escaping. The TMP sub-mesh renderer is set to the same order as the text.
			try
			{
				Transform t = m_CounterBlockerCountText.transform.GetChild(0);
				if(t!=null)
				{
					t.GetComponent<TMPro.TMP_SubMesh>().renderer.sortingOrder = order;
				}
			}
			catch
			{
				
			}
		}
		else
		{
			m_blockerRender.sortingOrder = order+1;
			m_CounterBlockerCountText.sortingOrder = order+2;
			try
			{
				Transform t = m_CounterBlockerCountText.transform.GetChild(0);
				if(t!=null)
				{
					t.GetComponent<TMPro.TMP_SubMesh>().renderer.sortingOrder = order+2;
				}
			}
			catch
			{
				
			}
		}

	}

	public void enteredPressedState()
	{
		// Raises the cell to layer 13, above the layer 12 that normal cells use.
		changeSortingOrder(13);
		string pressedString = RYCellDisplayManager.SharedInstance().getIngridientAnimationNames(this, CellAnimations.ePressed, false);
		string pressedLoopString = RYCellDisplayManager.SharedInstance().getIngridientAnimationNames(this, CellAnimations.ePressedLoop, false);
		bool boosterValue = CELL_BOOSTER != 0;
		m_cellSpinModel.playAnimation(pressedLoopString, true, null, 1.0f, boosterValue);
		// Glaze cells that still have blocker strength also play the pressed animation on the
		// blocker model.
		if(CELL_TYPE == CellTypes.eGlaze && m_blocker_strength > 0)
		{
			string honeyPressedString = RYCellDisplayManager.SharedInstance().getIngridientAnimationNames(this, CellAnimations.ePressed, false);
			m_blockerSpinModel.playAnimation(honeyPressedString, true, null, 1.0f, false);
		}
	}
	public void animateAlpha(float from , float to , float inTime)
	{
		// On each tween step, changeAlpha keeps the Spine colour's RGB and replaces only its
		// alpha.
		DOTween.To(changeAlpha,from  , to , inTime);
	}

	private void changeAlpha(float alpha)
	{
		Color color = m_cellSpinModel.SPINE_COLOR;
		color.a = alpha;
		m_cellSpinModel.ChangeColor(color);
	}

	public void enteredNormalState()
	{
		// Restores layer 12 unless the current tutorial has ID 388, in which case the sorting
		// order is left unchanged.
		if (RYTutorialManager.SharedInstance ().CURRENT_TUTORIAL == null || RYTutorialManager.SharedInstance ().CURRENT_TUTORIAL.TUTORIAL_ID != 388) {
			changeSortingOrder(12);
		}
		string idleAnimation = RYCellDisplayManager.SharedInstance().getIngridientAnimationNames(this, CellAnimations.eIdle, false);
		string currentAnimation = currentRunningAnimation();
		// Idle is replayed only when it is not already running, so a looping idle is not
		// restarted.
		if(currentAnimation != idleAnimation)
		{
			playCellAnimation(CellAnimations.eIdle, true, 1.0f, null, true);
		}
	}

	string currentRunningAnimation()
	{
		// When the cell has a blocker, the running animation is read from the blocker model
		// instead of the cell model.
		if(CELL_BLOCKER == IngredientBlockers.eNone)
		{
			return m_cellSpinModel.getCurrentAnimationName();
		}
		else
		{
			return m_blockerSpinModel.getCurrentAnimationName();
		}
	}
	
	public void enteredDisabledState()
	{
		playCellAnimation (CellAnimations.eInActive, true, 1.0f, null, true);
	}
	
	public void enableConnector(Remy.Positions p)
	{
	}

	public void disableConnector(Remy.Positions p)
	{
	}

	public void disableAllConnectors()
	{	
	}

	public void stopAnimations()
	{
		changeSortingOrder(12);
		// Kills every tween on the transform, which ends the endless shakeLeft/shakeRight loop.
		// Rotation is then reset to identity.
		base.gameObject.transform.DOKill ();
		Vector3 scale = base.gameObject.transform.localScale;
		float factor = 1.0f;

		scale.x /= factor;
		scale.y /= factor;
		scale.z /= factor;

		base.gameObject.transform.localScale = scale;

		base.gameObject.transform.localRotation = Quaternion.identity;
	}
	void shakeLeft()
	{
		// Each call adds a rotation over 0.05s and then starts the opposite one. From 0°,
		// shakeIngredient's first step reaches 30° and the next returns to 0°, so the cell swings
		// between 0° and 30°.
		base.gameObject.transform.DORotate (new Vector3 (0, 0, -30.0f), 0.05f,RotateMode.LocalAxisAdd).OnComplete (delegate {
			shakeRight();
		});
	}
	void shakeRight()
	{
		base.gameObject.transform.DORotate (new Vector3 (0, 0, 30.0f), 0.05f,RotateMode.LocalAxisAdd).OnComplete (delegate {
			shakeLeft();
		});
	}

	public void blockerSelectionThroughBooster()
	{
		tiltBlockerRight(10.0f);
	}

	public void resetBlockerSelectionAnimation()
	{
		// Stops the endless tilt loop and zeroes the blocker's rotation.
		m_blockerSpinModel.transform.DOKill();
		m_blockerSpinModel.transform.localRotation = Quaternion.Euler(Vector3.zero);
	}

	void tiltBlockerRight(float val)
	{
		// The first tilt adds 10°, and each later one adds ∓20°, so the blocker swings between
		// +10° and −10°.
		m_blockerSpinModel.transform.DORotate (new Vector3 (0, 0, val), 0.1f,RotateMode.LocalAxisAdd).OnComplete (delegate {
			tiltBlockerLeft(-20.0f);
		});
	}
	void tiltBlockerLeft(float val)
	{
		m_blockerSpinModel.transform.DORotate (new Vector3 (0, 0, val), 0.1f,RotateMode.LocalAxisAdd).OnComplete (delegate {
			tiltBlockerRight(20.0f);
		});
	}

	public void shakeIngredient()
	{
		// Layer 24 puts the shaking cell above the cells at 12 or 13.
		changeSortingOrder(24);
		Vector3 scale = base.gameObject.transform.localScale;
		float factor = 1.0f;
		
		scale.x *= factor;
		scale.y *= factor;
		scale.z *= factor;
		
		base.gameObject.transform.localScale = scale;
		shakeRight ();
	}

	void blastMove()
	{

		// Skipped once the level-complete screen is shown, or when there is no grid manager.
		if (!RYGamePlayer.SharedInstance ().LEVEL_COMPLETE_SHOWN) 
		{
			RYGridManager gridManager = GameSceneManager.SharedInstance ().mGridManager;
			if (gridManager != null)
				gridManager.ingredientMoveEffect (this, true);
		}
	}

	public void moveCellEffect(Vector3 scaleExplode,float awayTime, float returnTime, Vector3 pos, float delay)
	{
		if(!moveCellEffectStarted)
		{
		
		moveCellEffectStarted = true;
		// Shake strength is the larger of |x| and |y|. For pos (0.3, −0.5) it is 0.5°.
		float posVal = Mathf.Abs(pos.x) >Mathf.Abs(pos.y)?Mathf.Abs(pos.x):Mathf.Abs(pos.y);
		// From() makes the model start at scaleExplode and tween back to its current scale over
		// the whole away-plus-return time.
		m_cellSpinModel.transform.DOScale (scaleExplode, awayTime + returnTime).From();
		m_cellSpinModel.transform.DOShakeRotation(awayTime,new Vector3(0,0,posVal),10,0.0f,true);
		// Moves by pos relative to the current position after the delay, then returns to local
		// zero. Only then is the flag cleared for the next call.
		m_cellSpinModel.transform.DOMove (pos, awayTime, false).SetDelay (delay).SetRelative().
		SetEase (Ease.InOutBounce).OnComplete (delegate {
				m_cellSpinModel.transform.DOLocalMove (Vector3.zero, returnTime, false).OnComplete (delegate {
					moveCellEffectStarted = false;
				});
			});
		}
	}

	public void shakeBlocker()
	{
		// Loops without end, with vibrato 0. Nothing in these methods kills it except a DOKill on
		// the blocker transform.
		m_blockerSpinModel.transform.DOShakeRotation (1.0f, new Vector3 (0, 0, 90f), 0, 0.0f, false).SetLoops(-1);
	}

	public int SORTING_ORDER
	{
		get{return m_cellRender.sortingOrder;}
	}

	public void converterEffect()
	{
		// After the punch, scale is forced back to one, whatever scale the model had before.
		m_cellSpinModel.gameObject.transform.DOPunchScale(new Vector3(0.4f,0.4f,1.0f), 0.5f, 4, 0.0f).OnComplete(delegate {
			m_cellSpinModel.gameObject.transform.localScale = Vector3.one;
		});
	}

	public void MoveItemToMagicBowl()
	{
		// Layer 17 keeps the flying item above the grid.
		m_cellRender.sortingOrder = 17;
		Vector3 magicBowlPos = GameSceneManager.SharedInstance().mGridManager.transform.position;
		Vector3 itemSourcePos = m_MagicWandItemSourcePos;
		// The path's control point sits 4 units above the bowl (the grid manager's position),
		// pushed outward by a quarter of the horizontal offset. Source x=2 with bowl x=0 gives
		// control x = 2.5.
		itemSourcePos.y = magicBowlPos.y + 4;
		itemSourcePos.x = m_MagicWandItemSourcePos.x + (m_MagicWandItemSourcePos.x - magicBowlPos.x)/(4);
		Vector3 itemTargetPos = magicBowlPos;
		itemTargetPos.y = magicBowlPos.y + 1;

		Vector3[] ItemMovementPath = new Vector3[3];
		ItemMovementPath[0] = m_MagicWandItemSourcePos;
		ItemMovementPath[1] = itemSourcePos;
		ItemMovementPath[2] = itemTargetPos;

		transform.DOPath(ItemMovementPath, 1.0f, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(Ease.InCirc);
		// Child 0 shrinks to nothing during the same one-second flight.
		transform.GetChild(0).DOScale (Vector3.zero, 1.0f).SetEase (Ease.InExpo);
	}

	public void SaveItemMovementDetailsToMagicBowl(Vector3 inSourcePos, Vector3 inDestinationPos)
	{
		m_MagicWandItemSourcePos = inSourcePos;
		m_MagicWandItemDestination = inDestinationPos;
	}

	public void MoveItemFromMagicBowl()
	{
		Vector3 magicBowlPos = GameSceneManager.SharedInstance().mGridManager.transform.position;
		// Mirrors MoveItemToMagicBowl. The item starts 1 unit above the bowl, passes the outward
		// control point and lands on the saved destination, while child 0 grows back.
		Vector3 itemSourcePos = m_MagicWandItemDestination;
		itemSourcePos.y = magicBowlPos.y + 4;
		itemSourcePos.x = m_MagicWandItemDestination.x + (m_MagicWandItemDestination.x - magicBowlPos.x)/(4);
		Vector3 magicBowlItemSourcePos = magicBowlPos;
		magicBowlItemSourcePos.y = magicBowlPos.y + 1;
		Vector3[] ItemMovementPath = new Vector3[3];
		ItemMovementPath[0] = magicBowlItemSourcePos;
		ItemMovementPath[1] = itemSourcePos;
		ItemMovementPath[2] = m_MagicWandItemDestination;
		transform.DOPath(ItemMovementPath, 1.0f, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(Ease.OutCirc).OnComplete(delegate {
			// Layer 12 is restored only once the item has landed.
			m_cellRender.sortingOrder = 12;
		});
		
		transform.GetChild(0).DOScale (Vector3.one, 1.0f).SetEase (Ease.OutExpo);
	}

	public void AnimateLargeBlockerForPicker()
	{
		m_LargeBlocker.PickerUsageOnLargeBlocker (this.transform.localPosition);
	}

	public IEnumerator ThrowHoney(System.Action<bool> callback)
	{
		// isAnimationCompleted stays false from the start of the drop until the idle loop is set.
		isAnimationCompleted = false;
		m_blockerSpinModel.playAnimationNoRandom ("drop3", false, delegate(bool b) {
			updateCellDisplay (true);
		}, 1.0f, false);
		// Yields the kPointEightSeconds object between the drop and the looping idle.
		yield return RYConstants.kPointEightSeconds;
		string blockerName = RYCellDisplayManager.SharedInstance().getIngridientAnimationNames(this, CellAnimations.eIdle, true);
		m_blockerSpinModel.playAnimationNoRandom (blockerName, true, delegate(bool c) {
			updateCellDisplay (true);
		}, 1.0f, true);
		// Update(0) applies the new pose in this frame, so the old pose does not show for one
		// frame.
		m_blockerSpinModel.GetComponent<SkeletonAnimation>().Update(0);
		isAnimationCompleted = true;

		// The callback may be null and is then skipped.
		if(callback != null)
		{
			callback(true);
		}
	}

	public void SetBlockerScale(bool toZero)
	{
		if(toZero)
		{
			m_blockerSpinModel.transform.localScale = Vector3.zero;
		}
		else
		{
			m_blockerSpinModel.transform.localScale = Vector3.one;
		}
	}

	public void ChageHoneyAnimation()
	{
		string blockerName = RYCellDisplayManager.SharedInstance().getIngridientAnimationNames(this, CellAnimations.eIdle, false);
		// The same as ThrowHoney's idle step, but without the drop and with the last argument of
		// getIngridientAnimationNames set to false.
		m_blockerSpinModel.playAnimationNoRandom (blockerName, true, delegate(bool c) {
			updateCellDisplay (true);
		}, 1.0f, true);
		m_blockerSpinModel.GetComponent<SkeletonAnimation>().Update(0);
	}

	public void PlayHoneyAnimation()
	{
		// Plays grow once on the blocker. Its completion callback puts the cell into its looping
		// idle.
		m_blockerSpinModel.playAnimationNoRandom ("grow", false, delegate(bool b) {
			this.playCellAnimation (CellAnimations.eIdle, true, 1.0f, null, true);
		}, 1.0f, false);
	}
}
