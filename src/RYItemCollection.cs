/*
 * Animates a pooled ingredient item flying to its goal slot, with isAvailable telling the pool
 * when it is free. startAnimation resets the item, loads the skeleton for the ingredient type,
 * marks it in use and starts newAnimationSequence. That sequence fades the backgrounds in and
 * drops the item, then waits and flies it along a curve with spin and scale. moveCompleted ends
 * the flight by hiding the item, freeing it and refreshing the goals panel. A second chain,
 * moveItemNew through moveToGoalPanel, stops at m_midPos with particles first.
 */
using UnityEngine;
using DG.Tweening;
using Remy;
using System.Collections;
using System.Collections.Generic;

public class RYItemCollection : MonoBehaviour
{
	//
	// Variables:
	//

	Vector3 mAllocatedPosition;
	/// <summary>
	/// When true, m_midPos was handed out by RYGamePlayer and is given back to it in
	/// moveToGoalPanel.
	/// </summary>
	bool m_IsAllocatedPosition;

	public ParticleSystem m_partSystem;
	public cellSpinAnimationModel m_cellSpinModel;
	private Vector3 m_midPos;
    [SerializeField]
    private SpriteRenderer yellowBackground;
    [SerializeField]
    private SpriteRenderer redBackground;
    public Ease Easee;

    /// <summary>
    /// startAnimation sets this and moveCompleted clears it; isAvailable returns its inverse.
    /// </summary>
    bool m_isInUse = false;

	//
	// Methods:
	//

	public void startAnimation (Vector3 pos, IngredientsType type, Vector3 midPos, bool allocated, Vector3 scale)
	{
		gameObject.SetActive (true);
		// Kills tweens left from an earlier use of this pooled item so they cannot fight the new
		// animation.
		transform.DOKill ();

		m_IsAllocatedPosition = allocated;

        Color co = yellowBackground.color;
        co.a = 0;
        yellowBackground.color = co;
        co = redBackground.color;
        co.a = 0;
        redBackground.color = co;

		Spine.Unity.SkeletonDataAsset cellSD = RYCellDisplayManager.SharedInstance ().getSkeletonDataForCell (type, IngredientSet.eFruits);
		m_midPos = midPos;
        
		m_cellSpinModel.setSkeletonAsset (cellSD);
        m_cellSpinModel.GetComponent<Renderer>().sortingOrder = 40;
		m_cellSpinModel.playAnimationNoRandom ("item_bounce", false);
		m_isInUse = true;
		gameObject.transform.localScale = scale;
		this.transform.transform.localRotation = Quaternion.identity;
		newAnimationSequence();
        RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_dropping_collectibles_collection);
	}

	public void AnimationSequence(float time)
	{
		this.transform.DORotate(new Vector3(0, 0, 360), time, RotateMode.Fast).SetEase (Ease.InExpo).SetRelative();
	}
    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.J))
        {
            AnimationSequence(0.0f);
        }
    }
	
	private void newAnimationSequence()
	{
        animateImageAlpha();
		Vector3 pos = gameObject.transform.localPosition;
		// A 0.25 unit drop over 0.13 seconds with an OutBounce ease gives a short landing bounce
		// before the flight.
		pos.y -= 0.25f;
		this.transform.DOLocalMove (pos, 0.13f).SetEase (Ease.OutBounce).OnComplete (() => {
			StartCoroutine(newAnimationSequence2());
		});
		this.transform.DOScale (gameObject.transform.localScale * 1.5f, 0.12f).SetEase (Ease.Linear);
	}
	System.Collections.IEnumerator newAnimationSequence2()
	{
		yield return Remy.RYConstants.kPointFiveSeconds;
		
		float time = 1f;
        this.yellowBackground.DOKill();
        this.redBackground.DOKill();
        this.yellowBackground.DOFade(0, 0.5f).OnComplete(animateAlphaComplete);
        this.redBackground.DOFade(0, 0.5f).OnComplete(animateAlphaComplete);

		Vector3[] path = new Vector3[3];

		path [0] = this.gameObject.transform.position;
        path[2] = destinationPosition();
		path[2].z = 0;
		bool reverse = true;
		if (reverse)
		{
			// The control point takes 25 percent of the x distance and 75 percent of the y
			// distance. From (0, 0) to (4, 8) it is (1, 6), so the curve climbs before it swings
			// across.
			float path1 = 0.25f * (path[2].x - path[0].x) + path[0].x;
			float path11 = 0.75f * (path[2].y - path[0].y) + path[0].y;
			path[1] = new Vector3 (path1, path11, 0);
		}
		else
		{
			float path11 = 0.75f * (path[2].x - path[0].x) + path[0].x;
			float path1 = 0.25f * (path[2].y - path[0].y) + path[0].y;
			path[1] = new Vector3 (path11, path1, 0);
		}
		Sequence animationSeq = DOTween.Sequence ();

		// The path takes 1 second, so the spin is inserted at 0.4 seconds and lasts 1 second,
		// which stretches the sequence to 1.4 seconds. moveCompleted runs when the path itself
		// ends, at 1 second.
		animationSeq.Append (this.transform.DOPath (path, time, PathType.CatmullRom, PathMode.TopDown2D, 10).OnComplete (moveCompleted).SetEase (Ease.InOutFlash));
		animationSeq.Insert (animationSeq.Duration () * 0.4f, this.transform.DORotate (new Vector3 (0, 0, 360), animationSeq.Duration (), RotateMode.Fast).SetEase (Ease.InOutFlash).SetRelative ());

		// With the sequence at 1.4 seconds, x and y grow by 0.6 over the first 0.7 seconds and
		// shrink by 1 over the last 0.7.
		animationSeq.Insert (0, this.transform.DOScale (new Vector3 (0.6f, 0.6f, 1), animationSeq.Duration (false) * 0.5f).SetRelative ().SetEase (Ease.Linear));
		animationSeq.Insert (animationSeq.Duration (false) * 0.5f, this.transform.DOScale (new Vector3 (-1, -1, 1), animationSeq.Duration (false) / 2).SetRelative ().SetEase (Ease.Linear)); 
	}
	private void itemCollectionAnimation (Vector3 pos)
	{
		moveItemNew ();
	}

	void animateImageAlpha()
	{
        this.yellowBackground.DOFade(1, 0.5f).OnComplete(animateAlphaComplete);
        this.redBackground.DOFade(1, 0.5f).OnComplete(animateAlphaComplete);
    }
	void animateAlphaComplete()
	{

	}
    private void moveItemNew()
    {
        gameObject.transform.DOPath(new[] { gameObject.transform.position, m_midPos }, 0.4f, PathType.CatmullRom, PathMode.Full3D).OnComplete(moveCompletedNew).SetEase(Ease.Linear);
        this.transform.DOScale(gameObject.transform.localScale * 1.5f, 0.2f).SetEase (Ease.Linear);
    }

	private void moveCompletedNew()
	{
        animateImageAlpha();

		m_partSystem.Play (true);
		this.transform.DOScale (gameObject.transform.localScale * 1.8f, 0.6f).SetEase (Ease.Linear);
		StartCoroutine (moveToGoalPanel ());
	}
	private System.Collections.IEnumerator moveToGoalPanel ()
	{
        
        yield return new WaitForSeconds(1.8f);
		m_partSystem.Stop (true);
		// The middle position goes back to RYGamePlayer only when it was allocated for this item.
		if (m_IsAllocatedPosition) 
		{
				RYGamePlayer.SharedInstance().addToAvailablePosition(m_midPos);
		}
        this.yellowBackground.DOFade(0, 0.1f).OnComplete(animateAlphaComplete);
        this.redBackground.DOFade(0, 0.1f).OnComplete(animateAlphaComplete);
		this.transform.DOMove (destinationPosition (), 0.8f).OnComplete (moveCompleted).SetEase(Ease.Linear);
		this.transform.DOScale (new Vector3 (0.27f, 0.27f, 0), 0.6f).SetEase(Ease.Linear);
	}

	public bool isAvailable ()
	{
		return !m_isInUse;
	}

	private void moveCompleted ()
	{
		gameObject.SetActive (false);
		gameObject.transform.localScale = Vector3.zero;
		m_isInUse = false;
		RYSoundManager.SharedInstance ().PlaySFX (AudioClips.sx_collectible_generic_01);
		RYGamePlayer.SharedInstance ().updateItemsGoalsPanel ();
	}
    /// <summary>
    /// Picks the goal slot index. It starts at 1 if any recipe goal exists, otherwise 0. Each
    /// non-recipe goal before the first eFruitsJuiced goal with a SubType of 7 or more adds one.
    /// For eRecipe, eIngredient, then eFruitsJuiced with SubType 8, the index is 2.
    /// </summary>
    private Vector3 destinationPosition()
    {
        Vector3 movesTarget = new Vector3(-2.5f, 5f, 0f);
        RYGamePlayScreen gameScreen = RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(Remy.UserInterface.UserInterfaceStates.GameScene) as RYGamePlayScreen;
        int reqArrayPos = 0;
        List<GoalDetail> goalsDetails = RYGamePlayer.SharedInstance().GOAL_DETAILS;
        foreach (GoalDetail goalDetail in goalsDetails)
        {
            if (goalDetail.GOAL_TYPE == GoalType.eRecipe)
            {
                reqArrayPos++;
                break;
            }
        }

        foreach (GoalDetail goalDetail in goalsDetails)
        {
            if (goalDetail.GOAL_TYPE == GoalType.eFruitsJuiced && goalDetail.SubType >= 7)
                break;

            if (goalDetail.GOAL_TYPE != GoalType.eRecipe)
                reqArrayPos++;
        }

        try
        {
            // If there is no game screen, or getGoalPosition throws, the fixed fallback point is
            // kept.
            movesTarget = gameScreen.getGoalPosition(reqArrayPos);
        }
        catch
        {

        }
        return movesTarget;

    }
}
