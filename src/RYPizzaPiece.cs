/*
 * Animates a collected pizza blocker piece from its cell to the goals panel using DOTween.
 * StartAnimation resets the spin model and backgrounds, plays the blocker's finish animation and
 * marks the piece in use. CollectionAnim then nudges the piece along a short path, and pulledOut
 * sends it on a curved path to the goal slot that destinationPosition computes. moveCompleted
 * hides the piece, clears the in-use flag so isAvailable reports true again, and refreshes the
 * pizza goals panel. moveItemNew and moveToGoalPanel form a second route that borrows a collection
 * slot from RYGamePlayer and returns it before flying to the goal.
 */
using UnityEngine;
using System.Collections;
using Remy;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class RYPizzaPiece : MonoBehaviour {

	public ParticleSystem m_partSystem;

	[SerializeField]
	private SpriteRenderer m_PizzaSprite;

	[SerializeField]
	private SpriteRenderer yellowBackground;

	[SerializeField]
	private SpriteRenderer redBackground;
	
	/// <summary>
	/// Slot taken from RYGamePlayer in moveItemNew; moveToGoalPanel hands the same value back
	/// through addToAvailablePosition, so the two calls must stay paired.
	/// </summary>
	private Vector3 mAllocatedPosition;

	[SerializeField]
	private cellSpinAnimationModel m_cellSpinModel;

	/// <summary>
	/// Set in StartAnimation and cleared only in moveCompleted; isAvailable reports its inverse.
	/// </summary>
	private bool m_isInUse;


	public bool isAvailable()
	{
		return !m_isInUse;
	}

	public void StartAnimation()
	{
		m_PizzaSprite.gameObject.SetActive(false);
		// Killing running tweens first stops an earlier scale tween from overriding the reset
		// scale of 0.6.
		m_cellSpinModel.gameObject.transform.DOKill();
		m_cellSpinModel.gameObject.transform.localScale =  Vector3.one * 0.6f;
		// Both backgrounds start fully transparent, so the later 0.5 s fades rise from 0 to 0.1
		// alpha.
		Color tempColor = yellowBackground.color;
		tempColor.a = 0;
		yellowBackground.color = tempColor;
		tempColor = redBackground.color;
		tempColor.a = 0;
		redBackground.color = tempColor;

		Spine.Unity.SkeletonDataAsset skeldata =  RYCellDisplayManager.SharedInstance().getBlockerSkeletonData(IngredientBlockers.ePizza);
		m_cellSpinModel.setSkeletonAsset(skeldata);
		m_isInUse = true;
		m_cellSpinModel.GetComponent<Renderer>().sortingOrder = 40;
		m_cellSpinModel.playAnimationNoRandom("finish",true);

		CollectionAnim();
		RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_chocolate_collection_01);
	}

	void itemCollectionAnimation()
	{
		moveItemNew();
	}

	void moveItemNew()
	{
		mAllocatedPosition = RYGamePlayer.SharedInstance().getAvailablePositionForCollection();
		
		transform.DOPath(new Vector3[2]{transform.gameObject.transform.position,mAllocatedPosition}, 0.4f, PathType.CatmullRom, 
		                 PathMode.Full3D, 10, null).SetEase(Ease.Linear)
			.OnComplete(moveCompletedNew);
		
		transform.DOScale(gameObject.transform.localScale * 1.1f , 0.2f).SetEase(Ease.Linear);

		
	}


	void moveCompletedNew()
	{
		animateImageAlpha();
		m_partSystem.Play();
		transform.DOScale(gameObject.transform.localScale * 1.8f, 0.6f).SetEase(Ease.Linear);
		StartCoroutine(moveToGoalPanel());
		
	}


	void animateImageAlpha()
	{
		yellowBackground.DOFade(0.1f,0.5f).OnComplete(animateAlphaComplete);
		redBackground.DOFade(0.1f,0.5f).OnComplete(animateAlphaComplete);
	}


	void animateAlphaComplete()
	{

	}

	
	IEnumerator moveToGoalPanel()
	{
		yield return new WaitForSeconds(1.8f);
		m_partSystem.Stop();

		RYGamePlayer.SharedInstance().addToAvailablePosition(mAllocatedPosition);

		yellowBackground.DOFade(0.0f,0.01f).OnComplete(animateAlphaComplete);
		redBackground.DOFade(0.0f,0.01f).OnComplete(animateAlphaComplete);

		transform.DOMove(destinationPosition(),0.8f,false).SetEase(Ease.Linear).
		OnComplete(moveCompleted);

		transform.DOScale(new Vector3(0.27f, 0.27f, 0 ), 0.6f).SetEase(Ease.Linear);

		
	}

	Vector3 destinationPosition()
	{

		// Fallback used when getGoalPosition throws, for example when no RYGamePlayScreen is found
		// and gameScreen is null, because the empty catch swallows every exception.
		Vector3 _goalPostion = new Vector3(-2.5f,5.0f,0);

		RYGamePlayScreen gameScreen = RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(Remy.UserInterface.UserInterfaceStates.GameScene) as RYGamePlayScreen;
		// Slot index: one if any recipe goal exists, plus one for each non-recipe goal listed
		// before the first blocker goal with SubType 27. For goals [recipe, blocker subtype 5,
		// blocker subtype 27], the first loop gives 1 and the second adds 1 and stops, giving 2.
		int incrementVariable = 0;
		List<GoalDetail> tempGoalDetailList = RYGamePlayer.SharedInstance().GOAL_DETAILS;
		for(int index = 0; index < tempGoalDetailList.Count; index++)
		{
			if(tempGoalDetailList[index].GOAL_TYPE == GoalType.eRecipe)
			{
				incrementVariable++;
				break;
			}
		}

		for(int index = 0; index < tempGoalDetailList.Count; index++)
		{
			if(tempGoalDetailList[index].GOAL_TYPE == GoalType.eBlockers && tempGoalDetailList[index].SubType == 27)
				break;
			if(tempGoalDetailList[index].GOAL_TYPE != GoalType.eRecipe)
				incrementVariable++;
				
		}

		try
		{

			_goalPostion = gameScreen.getGoalPosition(incrementVariable);


		}
		catch {}

		return _goalPostion;




	}

	void moveCompleted()
	{
		// Scaling to zero hides the piece without deactivating it before it is marked free.
		gameObject.transform.localScale = Vector3.zero;	
		m_isInUse = false;
		RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_collectible_generic_01);
		
		RYGamePlayer.SharedInstance().updatePizzaGoalsPanel();
	}
	
	void CollectionAnim()
	{
		
		RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_chocolate_collection_01);
		
		Vector3[] animPosition = new Vector3[3];
		animPosition[0] = gameObject.transform.position;
		animPosition[1] = gameObject.transform.position;
		animPosition[2] = gameObject.transform.position;
		// The net result puts the end point 0.25 below the start; the first two points are
		// identical.
		animPosition[2].y -= 0.5f;
		animPosition[2].y += 0.25f;

		animateImageAlpha();
		m_partSystem.Play();

		// SetRelative adds 0.3 to the 0.6 set in StartAnimation, so the spin model grows to 0.9.
		m_cellSpinModel.gameObject.transform.DOScale(Vector3.one * 0.3f, 0.2f).SetRelative().SetEase(Ease.Linear); 
		transform.DOPath(animPosition, 0.4f, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(Ease.Linear).OnComplete(pulledOut);
	}
	
	
	void pulledOut()
	{

		m_partSystem.Stop();

		yellowBackground.DOKill();
		redBackground.DOKill();
		yellowBackground.DOFade(0.0f,0.01f).OnComplete(animateAlphaComplete);
		redBackground.DOFade(0.0f,0.01f).OnComplete(animateAlphaComplete);
		Vector3[] movePosition = new Vector3[3];
		movePosition[0] = gameObject.transform.position;	
		movePosition[2] = destinationPosition();
		// The control point starts at the midpoint of start and goal and is pushed 0.7 left or
		// right at random to bend the curve.
		movePosition[1] = (movePosition[0] + movePosition[2])/2;

		float xPos = movePosition[1].x;

		float panelHeight = 2f * Camera.main.orthographicSize;
		float panelWide = panelHeight * Camera.main.aspect;
		float xRange = UnityEngine.Random.Range(0,2) == 0 ? 0.7f :  -0.7f;
		// If the pushed point plus a 0.5 margin would pass half the visible width, the push is
		// reversed. With orthographicSize 5 and aspect 0.5625, half the width is 2.8125; a
		// midpoint x of 2.5 pushed +0.7 gives 3.7, so it moves to 1.8 instead.
		if(Mathf.Abs(xPos + xRange) + 0.5f > panelWide/2)
		{
			xPos +=  -1 * xRange;
		}
		else
		{
			xPos +=   xRange;
		}

		movePosition[1].x = xPos;

		// Starts after a 0.4 s delay and accelerates with InCirc over 0.8 s; moveCompleted runs at
		// the end.
		transform.DOPath(movePosition, 0.8f ,PathType.CatmullRom).SetDelay(0.4f).SetEase(Ease.InCirc).
			OnComplete(moveCompleted);
	}
	
}
