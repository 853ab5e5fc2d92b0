/*
 * Two pooled visual effects for a cell-based board. The ripple effect plays a particle system and
 * frees itself after one second. The flying effect shows a booster sprite that arcs from its own
 * position to a target cell in one second. When that booster is the multiple-ingredient converter,
 * it then sets off dust, move, flash and blast effects on the cell. Both mark themselves busy
 * while playing and hide by shrinking to zero scale rather than deactivating.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class RYPestBusterCenterParticle : MonoBehaviour
{
	/// <summary>
	/// Pool flag: set when the effect starts and cleared one second later, so callers pick only
	/// idle instances.
	/// </summary>
	public bool mIsInUse = false;
	public ParticleSystem rippleSystem;

	public bool isAvailable ()
	{
		return !mIsInUse;
	}

	public void startAnimation ()
	{
		rippleSystem.Play();
		// Scale is restored here because the coroutine shrinks the object to zero to hide it.
		this.gameObject.transform.localScale = Vector3.one;
		mIsInUse = true;
		this.gameObject.SetActive( true );

		StartCoroutine(onComplete());
	}

	IEnumerator onComplete ()
	{
		// The object stays active at zero scale, so only mIsInUse marks it as reusable.
		yield return new WaitForSeconds(1);
		mIsInUse = false;
		this.gameObject.transform.localScale = Vector3.zero;
	}
}

public class RYPestBusterParticle : MonoBehaviour 
{
	public bool mIsInUse = false;

	[SerializeField] private SpriteRenderer mSprite;
	[SerializeField] private Renderer mRenderer;
	private RYCell mAffectedCell;
	Remy.IngredientBoosters mBoosterType;

	public bool isAvailable ()
	{
		return !mIsInUse;
	}

	public void startAnimation (RYCell affectedCell, Remy.IngredientBoosters booster, Remy.IngredientsType ingType, Remy.IngredientSet inSet)
	{
		mBoosterType = booster;
		mAffectedCell = affectedCell;

		// The cell is kept so the completion step can place follow-up effects on it.
		Vector3 endPosition = affectedCell.transform.position;

		// The midpoint is horizontally centred but raised one unit above the higher endpoint: from
		// (0,0) to (4,2) it becomes (2,3), forcing an upward arc.
		Vector3 middlePoint = new Vector3((this.gameObject.transform.position.x + endPosition.x)/2, (this.gameObject.transform.position.y + endPosition.y)/2 , 0);

		middlePoint.y = this.gameObject.transform.position.y > endPosition.y ? this.gameObject.transform.position.y : endPosition.y;
		middlePoint.y++; // to ensure curve

		Vector3[] path = { this.gameObject.transform.position , middlePoint, endPosition};
		mSprite.sprite = RYCellDisplayManager.SharedInstance().getBoosterSprite( booster, ingType, inSet);

		this.gameObject.transform.localScale = Vector3.one;
		// Drawn above the board.
		mRenderer.sortingOrder = 80;
		mIsInUse = true;
		this.gameObject.SetActive( true );

		// do animation
		this.transform.DOPath(path, 1f, PathType.CatmullRom, PathMode.Full3D, 10 ).OnComplete(onComplete);
	}

	void onComplete ()
	{
		mIsInUse = false;
		// Other boosters only free and hide the particle.
		if (mAffectedCell != null && mBoosterType == Remy.IngredientBoosters.eMultipleIngredientConverter)
		{

			RYDustEffect dustEffect = GameSceneManager.SharedInstance ().mGridManager.m_piecesMechanism.getAvailableDustEffect ();
			dustEffect.startAnimation (mAffectedCell.gameObject.transform.position, Remy.IngredientsType.eVeggies);

			GameSceneManager.SharedInstance().mGridManager.ingredientMoveEffect(mAffectedCell, true);

			RYFlashEffectPiece flashEffect = GameSceneManager.SharedInstance ().mGridManager.m_piecesMechanism.getAvailableFlashEffectPiece ();
			flashEffect.StartAnimation (mAffectedCell.transform.position);

			RYFireBlast blastEffect = GameSceneManager.SharedInstance ().mGridManager.m_piecesMechanism.getAvailableBlastPiece ();
			blastEffect.scales (mAffectedCell.gameObject.transform.position);

		}

		this.gameObject.transform.localScale = Vector3.zero;
	}
}
