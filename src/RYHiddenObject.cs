/*
 * Plays the collect sequence for a hidden board object and defines the small record that describes
 * one. initialize copies the type and count from an RYHiddenObjectDetail and gives both sprite
 * halves the shared sprite. collectionAnimation marks the object collected, waits a second and
 * raises its sorting order. For the four rotated types it first turns the object back to zero,
 * then starts the animator and waitAndMove. waitAndMove grows the object, shrinks it to nothing
 * and flies it to the hidden-object goal slot, after which animComplete plays a sound, refreshes
 * the goals panel and deactivates the object.
 */
using Remy;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

public class RYHiddenObject : MonoBehaviour {

	[SerializeField] private SpriteRenderer mLeftSpriteRenderer = null;
	[SerializeField] private SpriteRenderer mRightSpriteRenderer = null;
	[SerializeField] private Animator mAnimator;
	private HiddenObjectTypes mId;

	private bool mCollected = false;
	private int mCountId = 0; 
	private int mTotalSwings = 2;
	private float mEachSwingTime = 0.24f;


	public HiddenObjectTypes ID {
		get{ return mId; }
	}

	/// <summary>
	/// Both renderers receive the same sprite from the display manager.
	/// </summary>
	public void initialize(RYHiddenObjectDetail obj){
		mId = obj.ID;
		mCountId = obj.COUNT;
		mLeftSpriteRenderer.sprite = RYCellDisplayManager.SharedInstance().getHiddenObjectSprite();
		mRightSpriteRenderer.sprite = RYCellDisplayManager.SharedInstance().getHiddenObjectSprite();
	}

	public int COUNT_ID {
		get { return mCountId; }
	}

	/// <summary>
	/// Runs as a coroutine; COLLECTED reports true from the first step, before the one-second wait.
	/// </summary>
	public IEnumerator collectionAnimation(){
		mCollected = true;
		yield return new WaitForSeconds (1.0f);
		// Order 20 keeps both halves above lower-ordered sprites in the same layer while the
		// object flies to the panel.
		mLeftSpriteRenderer.sortingOrder = 20;
		mRightSpriteRenderer.sortingOrder = 20;
		bool isRotated = false;
		// These four types are turned back to zero rotation over 0.5 s before the shake starts;
		// every other type shakes at once.
		switch (ID) {
		case HiddenObjectTypes.eTwoOne:
		case HiddenObjectTypes.eThreeTwo:
		case HiddenObjectTypes.eFourThree:
		case HiddenObjectTypes.eFiveFour:
			isRotated = true;
			break;
		}

		mTotalSwings = 1;
		if (isRotated) {
			gameObject.transform.DOLocalRotate (Vector3.zero, 0.5f)
				.OnComplete (()=>shakeRotation ()).SetEase (Ease.OutExpo);
		} else {
			shakeRotation ();
		}
		RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_chocolate_collection_01, false);
	}
	void shakeRotation(){
		mAnimator.enabled = true;
		mAnimator.Play(0);

		StartCoroutine(waitAndMove());
	}

	/// <summary>
	/// The growth phase takes 0.8 s and adds 0.15 on each axis. The next 1 s runs together: the
	/// first 0.3 s grows the object to +0.18, the last 0.7 s shrinks it to zero, and the move to
	/// the goal slot spans the whole second before calling animComplete.
	/// </summary>
	IEnumerator waitAndMove(){
		Vector3 prevScale = gameObject.transform.localScale;

		float totalTime = 1.0f;
		gameObject.transform.DOScale (prevScale + (Vector3.one * 0.15f), 0.8f);
		yield return new WaitForSeconds (0.8f);
		gameObject.transform.DOScale (prevScale + (Vector3.one * 0.18f), totalTime*0.3f).SetEase (Ease.Linear);
		gameObject.transform.DOScale (Vector3.zero, totalTime*0.7f).SetDelay(totalTime*0.3f).SetEase (Ease.Linear);
		gameObject.transform.DOMove (destinationPosition (), totalTime).SetEase (Ease.Linear).OnComplete (()=>animComplete ()).SetEase (Ease.InCubic);

	}

	void animComplete(){
		RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_collectible_generic_01, false);
		RYGamePlayer.SharedInstance().updateHiddenObjectGoalsPanel ();
		gameObject.SetActive (false);
	}

	public bool COLLECTED {
		get { return mCollected; }
	}

	//-2.5f, 5f
	Vector3 destinationPosition(){
		Vector3 pos1 = new Vector3 (-2.5f, 5f, 0);

		RYGamePlayScreen screen = RYUserInterfaceManager.SharedInstance ().GetAnyUSerInterfaceInHierarchy (Remy.UserInterface.UserInterfaceStates.GameScene) as RYGamePlayScreen;
		int index = 0;
		List<GoalDetail> goalDetails = RYGamePlayer.SharedInstance ().GOAL_DETAILS;
		//check for recipe goal.
		for (int i = 0; i < goalDetails.Count; i++) {
			if (goalDetails [i].GOAL_TYPE == GoalType.eRecipe) {
				index++;
				break;
			}
		}
		// Counts the non-recipe goals listed before the first hidden-object goal; goals [Recipe,
		// Score, HiddenObject] give 1 + 1 = 2.
		for (int i = 0; i < goalDetails.Count; i++) {
			if (goalDetails [i].GOAL_TYPE == GoalType.eHiddenObject) {
				break;
			}
			if (goalDetails [i].GOAL_TYPE != GoalType.eRecipe) {
				index++;
			}
		}
		// If the screen is absent or the lookup throws, the fixed position above is returned.
		try{
			pos1 = screen.getGoalPosition (index);
		}catch{

		}
		return pos1;
	}


}

/// <summary>
/// Holds a hidden-object type and count that initialize on RYHiddenObject and RYIceCover copy.
/// </summary>
public class RYHiddenObjectDetail{
	private HiddenObjectTypes mId;
	private int mCount;

	public RYHiddenObjectDetail(HiddenObjectTypes id, int count){
		mId = id;
		mCount = count;
	}

	public HiddenObjectTypes ID {
		get{ return mId; }
	}
	public int COUNT {
		get{ return mCount; }
	}
}
