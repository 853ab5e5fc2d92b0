/*
 * Plays a falling copy of a cell's content after a popper hits it. startAnimation activates the
 * object, marks it in use and picks a Spine skeleton and frame for the cell: a blocker skeleton
 * for the listed blocker kinds, no change for large blocker bottoms and jumping bunnies, and the
 * ingredient skeleton otherwise. moveItem then lifts the object and drops it below the screen
 * while scaleUp enlarges it. moveCompleted clears the in-use flag when the path ends.
 */
using UnityEngine;
using System.Collections;
using Remy;
using System.Collections.Generic;
using DG.Tweening;

public class RYPopperItemFall : RYSpineAnimationModel {

	public cellSpinAnimationModel m_cellSpinModel;

	private bool m_isInUse;

	public void startAnimation(RYCell inCell)
	{

		gameObject.SetActive(true);
		m_isInUse = true;
		// Blocker kinds in this list get their own skeleton and a frame chosen by
		// BLOCKER_STRENGTH. Every other cell, except the two kinds checked below, uses the
		// ingredient skeleton for its CELL_INDEX and the level's ingredient set.
		List<IngredientBlockers> blockers = new List<IngredientBlockers>();
		blockers.Add(IngredientBlockers.eBreakableBlocker);
		blockers.Add(IngredientBlockers.eGrinder);
		blockers.Add(IngredientBlockers.eGarabage);
		blockers.Add(IngredientBlockers.eGarden);
		blockers.Add(IngredientBlockers.eWaterSink4);
		blockers.Add(IngredientBlockers.eRedPot);
		blockers.Add(IngredientBlockers.ePinkPot);
		blockers.Add(IngredientBlockers.eYellowPot);
		blockers.Add(IngredientBlockers.eBrownPot);
		blockers.Add(IngredientBlockers.eGreenPot);
		blockers.Add(IngredientBlockers.eCandyBasket);
		blockers.Add(IngredientBlockers.ePlant);
		blockers.Add(IngredientBlockers.eBreadToaster);
		blockers.Add(IngredientBlockers.eChocolateMonster);
		blockers.Add(IngredientBlockers.eDesert);
		blockers.Add(IngredientBlockers.eBread);
		blockers.Add(IngredientBlockers.ePopCorn);
		blockers.Add(IngredientBlockers.ePumpkin);
		blockers.Add(IngredientBlockers.eStationaryChickenEgg);
		blockers.Add(IngredientBlockers.eBlueberry);
		blockers.Add(IngredientBlockers.eJumpingChocolateMonster);
		blockers.Add(IngredientBlockers.eWobblyJelly);
		blockers.Add(IngredientBlockers.ePopCornMachine);
		blockers.Add(IngredientBlockers.eMussels);
		blockers.Add(IngredientBlockers.eHoneyJar);
		blockers.Add(IngredientBlockers.eIceCube);


		if(blockers.Contains(inCell.CELL_BLOCKER))
		{
			Spine.Unity.SkeletonDataAsset skeldata =  RYCellDisplayManager.SharedInstance().
				getBlockerSkeletonData(inCell.CELL_BLOCKER);
			m_cellSpinModel.setSkeletonAsset(skeldata);
			string frameName = RYCellDisplayManager.SharedInstance().getBlockerFrameNameForPopper(inCell.CELL_BLOCKER,inCell.BLOCKER_STRENGTH);
			PlayAnimation(frameName, null, true, 0.5f);
		}
		else if(inCell.CELL_BLOCKER == IngredientBlockers.eLargeBlockerBottom ||
			inCell.CELL_BLOCKER == IngredientBlockers.eJumpingBunny)
		{

		}
		else
		{
			Spine.Unity.SkeletonDataAsset skeldata =  RYCellDisplayManager.SharedInstance().
				getSkeletonDataForCell(inCell.CELL_INDEX,RYGridConfigManger.Instance().getCurrentLevelIngredientSet());
			m_cellSpinModel.setSkeletonAsset(skeldata);
			string frameName = RYCellDisplayManager.SharedInstance().getIngridientFrameNameForPopper(inCell.CELL_INDEX);
			PlayAnimation(frameName, null, true, 0.5f);
		

		}      
		itemCollectionAnimation();
	}

	void itemCollectionAnimation()
	{


		moveItem();
		
	}

	void OnEnable(){
		try
		{
			// Caches the attached skeleton asset. Any exception, such as a missing
			// SkeletonAnimation component, is swallowed, and AnimationModel keeps its previous
			// value.
			this.AnimationModel = this.GetComponent<Spine.Unity.SkeletonAnimation>().skeletonDataAsset;
		}
		catch{

		}
	}


	void moveItem()
	{
		Vector3 popperPosWorld = gameObject.transform.position;
		Vector3 upPosition = gameObject.transform.position;
		// The path rises 0.8 above the start, then falls to y = -7, taking 0.6 s in total.
		upPosition.y += 0.8f;

		popperPosWorld.y = -7f;

		Vector3[] movePoints = new Vector3[2];
		movePoints[0] = upPosition;
		movePoints[1] = popperPosWorld;
		
		gameObject.transform.DOPath(movePoints, 0.6f, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(Ease.Linear)
			.OnComplete(moveCompleted);


		scaleUp();
	}

	void scaleUp()
	{
		Hashtable h1 = new Hashtable();
		h1["time"] = 0.4f;
		// Grows x and y by a factor of 1.5 over 0.4 s through iTween while z is set to 0; this
		// runs alongside the DOTween path.
		h1["scale"] = new Vector3(transform.localScale.x * 1.5f,transform.localScale.y * 1.5f,0);
		h1["islocal"] = true;
		iTween.ScaleTo(gameObject,h1);
	}


	public bool isAvailable()
	{
		return !m_isInUse;
	}

	void moveCompleted()
	{
		// The only place the flag is reset, so isAvailable stays false until the fall finishes.
		m_isInUse = false;
	}
}
