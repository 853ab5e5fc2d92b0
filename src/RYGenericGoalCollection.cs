/*
 * Animates a collected board blocker: first a short dip in place, then a curved flight to its slot
 * in the goal panel, which is updated on arrival. startAnimation loads the blocker's Spine
 * skeleton, skin and loop. Then CollectionAnim, pulledOut and moveCompleted run in turn as
 * completion callbacks of DOTween path tweens. m_blockerId links the steps: it picks the loop
 * name, the goal slot the flight aims at and the panel entry updated at the end. m_isInUse stays
 * true until an animation's last tween ends, and isAvailable reports its inverse.
 */
using System.Collections.Generic;
using DG.Tweening;
using Remy.UserInterface;
using UnityEngine;
using Remy;

public class RYGenericGoalCollection : MonoBehaviour
{
	private Vector3 mAllocatedPosition;

	public ParticleSystem m_partSystem;

	public cellSpinAnimationModel m_cellSpinModel;

	[SerializeField]
	private SpriteRenderer yellowBackground;

	[SerializeField]
	private SpriteRenderer redBackground;

	private Remy.IngredientBlockers m_blockerId;

	private bool m_isInUse;

	public void startAnimation(Vector3 pos, Remy.IngredientBlockers type, Remy.IngredientsType typeIng)
	{
		m_cellSpinModel.gameObject.transform.DOKill();
		// The model starts small because CollectionAnim adds 0.3 to this scale as a relative
		// tween, growing it to 0.5.
		m_cellSpinModel.gameObject.transform.localScale = Vector3.one * 0.2f;
		base.gameObject.SetActive(true);
		// Scale is chosen from the type as passed, before the remap below, so only a real jam jar
		// stack is drawn at 0.75.
		base.gameObject.transform.localScale = getLocalScale(type);
		Color color = yellowBackground.color;
		color.a = 0f;
		yellowBackground.color = color;
		color = redBackground.color;
		color.a = 0f;
		redBackground.color = color;
		Spine.Unity.SkeletonDataAsset blockerSkeletonData = RYCellDisplayManager.SharedInstance().getBlockerSkeletonData(type);
		m_blockerId = type;
		m_cellSpinModel.setSkeletonAsset(blockerSkeletonData);
		// Icing flowers and both jam jar kinds count as a jam jar stack from here on. That gives
		// them a colour skin by ingredient, the larger dip and the non-pumpkin sound. m_blockerId
		// keeps the original type, so the loop name, goal slot and panel update still follow it.
		if (type == Remy.IngredientBlockers.eIcingFlowers || type == Remy.IngredientBlockers.eJamJarQueue || type == Remy.IngredientBlockers.eJamJarStack)
		{
			type = Remy.IngredientBlockers.eJamJarStack;
		}
		string skinName = getSkinName(type, typeIng);
		m_cellSpinModel.changeSkin(skinName);
		m_cellSpinModel.GetComponent<Renderer>().sortingOrder = 40;
		m_cellSpinModel.playAnimationNoRandom(getCollectionAnimationNameForBlocker(), true);
		m_isInUse = true;
		CollectionAnim(type);
		if (type == Remy.IngredientBlockers.eMussels)
		{
			RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_pumpkin_collection);
		}
		else
		{
			RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_chocolate_collection_01);
		}
	}

	private Vector3 getLocalScale(Remy.IngredientBlockers type)
	{
		Vector3 a = Vector3.one;
		if (type == Remy.IngredientBlockers.eJamJarStack)
		{
			a = Vector3.one * 0.75f;
		}
		else
		{
			a = Vector3.one;
		}
		return a;
	}

	private string getSkinName(Remy.IngredientBlockers blocker, Remy.IngredientsType ingType)
	{
		string text = "default";
		// Only jam jar stacks get colour skins; every other blocker, and any unlisted ingredient
		// type, gets "default".
		if (blocker == Remy.IngredientBlockers.eJamJarStack)
		{
			switch (ingType)
			{
			case Remy.IngredientsType.eFruits:
				text = "red";
				break;
			case Remy.IngredientsType.eVeggies:
				text = "green";
				break;
			case Remy.IngredientsType.eMeat:
				text = "pink";
				break;
			case Remy.IngredientsType.eMilkProducts:
				text = "yellow";
				break;
			case Remy.IngredientsType.eSpices:
				text = "brown";
				break;
			default:
				text = "default";
				break;
			}
		}
		return text;
	}

	private string getCollectionAnimationNameForBlocker()
	{
		string text = string.Empty;
		// This reads m_blockerId, so callers must set it first; types not listed give an empty
		// name.
		switch (m_blockerId)
		{
		case Remy.IngredientBlockers.eBread:
			text = "b_lvl_1_idle";
			break;
		case Remy.IngredientBlockers.ePopCorn:
			text = "finish";
			break;
		case Remy.IngredientBlockers.eCrabCrate:
			text = "crab_bounce";
			break;
		case Remy.IngredientBlockers.eJamJarStack:
			text = "j_lvl_1_idle";
			break;
		case Remy.IngredientBlockers.eJamJarQueue:
			text = "j_lvl_1_idle";
			break;
		case Remy.IngredientBlockers.eMussels:
			text = "b_lvl_1_idle";
			break;
		case Remy.IngredientBlockers.eIcingFlowers:
			text = "idle";
			break;
		case Remy.IngredientBlockers.eJumpingBunny:
			text = "b_lvl_1_idle";
			break;
		case Remy.IngredientBlockers.eHoneyJar:
			text = "idle_0";
			break;
		case Remy.IngredientBlockers.eHoney:
			text = "idle_0";
			break;
		default:
			text = string.Empty;
			break;
		}
		return text;
	}

	private void animateImageAlpha()
	{
		yellowBackground.DOFade(1f, 0.5f).OnComplete(animateAlphaComplete);
		redBackground.DOFade(1f, 0.5f).OnComplete(animateAlphaComplete);
	}

	private void animateAlphaComplete()
	{
	}

	public bool isAvailable()
	{
		return !m_isInUse;
	}

	private void moveCompleted()
	{
		// Scale zero hides the object while it stays active, and clearing m_isInUse lets
		// isAvailable report it free again.
		base.gameObject.transform.localScale = Vector3.zero;
		m_isInUse = false;
		RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_collectible_generic_01);
		RYGamePlayer.SharedInstance().updateBlockerGoalsPanel(m_blockerId);
	}

	private Vector3 destinationPosition()
	{
		Vector3 result = new Vector3(-2.5f, 5f, 0f);
		RYGamePlayScreen gamePlayScreen = RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(UserInterfaceStates.GameScene) as RYGamePlayScreen;
		// The slot index is 1 if any recipe goal exists, plus each non-recipe goal before the
		// first blocker goal for m_blockerId. For example, goals [blocker A, recipe, blocker
		// m_blockerId] give 1 + 1 = 2, wherever the recipe sits in the list. If no goal matches,
		// every non-recipe goal is counted.
		int goalIndex = 0;
		List<GoalDetail> goalDetails = RYGamePlayer.SharedInstance().GOAL_DETAILS;
		for (int i = 0; i < goalDetails.Count; i++)
		{
			if (goalDetails[i].GOAL_TYPE == Remy.GoalType.eRecipe)
			{
				goalIndex++;
				break;
			}
		}
		for (int j = 0; j < goalDetails.Count; j++)
		{
			if (goalDetails[j].GOAL_TYPE == Remy.GoalType.eBlockers && goalDetails[j].SubType == (int)m_blockerId)
			{
				break;
			}
			if (goalDetails[j].GOAL_TYPE != Remy.GoalType.eRecipe)
			{
				goalIndex++;
			}
		}
		// Without the game screen, the fixed fallback point is kept.
		if (gamePlayScreen != null)
		{
			result = gamePlayScreen.getGoalPosition(goalIndex);
		}
		return result;
	}

	private void CollectionAnim(Remy.IngredientBlockers type)
	{
		Vector3[] path = new Vector3[3];
		// The first two points are equal, so the tween is a straight drop over 0.4 s before
		// pulledOut runs: net 0.05 down for popcorn and bread, and 0.25 down for the rest.
		if (type == Remy.IngredientBlockers.ePopCorn || type == Remy.IngredientBlockers.eBread)
		{
			path[0] = base.gameObject.transform.position;
			path[1] = base.gameObject.transform.position;
			path[2] = base.gameObject.transform.position;
			path[2].y -= 0.1f;
			path[2].y += 0.05f;
		}
		else
		{
			path[0] = base.gameObject.transform.position;
			path[1] = base.gameObject.transform.position;
			path[2] = base.gameObject.transform.position;
			path[2].y -= 0.5f;
			path[2].y += 0.25f;
		}
		animateImageAlpha();
		m_partSystem.Play();
		m_cellSpinModel.gameObject.transform.DOScale(Vector3.one * 0.3f, 0.2f).SetRelative().SetEase(Ease.Linear);
		base.transform.DOPath(path, 0.4f, PathType.Linear, PathMode.Full3D).OnComplete(pulledOut).SetEase(Ease.Linear);
	}

	private void pulledOut()
	{
		m_partSystem.Stop();
		// The fade-in lasts 0.5 s but the dip ends after 0.4 s, so the fade-in is still running.
		// Killing it first stops it from overriding this near-instant fade-out.
		yellowBackground.DOKill();
		redBackground.DOKill();
		yellowBackground.DOFade(0f, 0.01f).OnComplete(animateAlphaComplete);
		redBackground.DOFade(0f, 0.01f).OnComplete(animateAlphaComplete);
		Vector3[] path = new Vector3[3];
		path[0] = base.gameObject.transform.position;
		path[2] = destinationPosition();
		path[1] = (path[0] + path[2]) / 2f;
		float x = path[1].x;
		float screenHeight = 2f * Camera.main.orthographicSize;
		float screenWidth = screenHeight * Camera.main.aspect;
		// The arc's midpoint is pushed 0.7 left or right at random, and flipped if it would come
		// within 0.5 of the screen edge. Example: orthographic size 5 and aspect 0.5625 give a
		// half width of 2.81. With midpoint x 2.5, +0.7 gives 3.2 + 0.5 > 2.81, so x becomes 1.8.
		float offset = ((Random.Range(0, 2) != 0) ? (-0.7f) : 0.7f);
		if (Mathf.Abs(x + offset) + 0.5f > screenWidth / 2f)
		{
			x += -1f * offset;
		}
		else
		{
			x += offset;
		}
		path[1].x = x;
		// The flight waits 0.4 s, then takes 0.8 s and accelerates with InCirc; moveCompleted then
		// updates the goal panel.
		base.transform.DOPath(path, 0.8f, PathType.Linear, PathMode.Full3D).OnComplete(moveCompleted).SetEase(Ease.InCirc)
			.SetDelay(0.4f);
	}

	/// <summary>
	/// Plays the "stretch" loop while moving to pos. callback must not be null; it gets true when
	/// the move ends, before the object is hidden and freed.
	/// </summary>
	public void startOtherAnimation(Vector3 pos, Remy.IngredientBlockers type, System.Action<bool> callback)
	{
		UpdateData(type, true);
		m_isInUse = true;
		base.transform.DOMove(pos, 0.5f).SetEase(Ease.OutBack).OnComplete(delegate
		{
			callback(true);
			this.gameObject.transform.localScale = Vector3.zero;
			m_isInUse = false;
		});
	}

	public void StartAnimation(float pos, Remy.IngredientBlockers type)
	{
		UpdateData(type);
		m_isInUse = true;
		base.transform.DOMoveY(pos, 0.5f).SetEase(Ease.Unset).OnComplete(delegate
		{
			base.gameObject.transform.localScale = Vector3.zero;
			m_isInUse = false;
		});
	}

	/// <summary>
	/// Shared reset for the two move-only animations. m_blockerId is set before the loop name is
	/// looked up because getCollectionAnimationNameForBlocker reads it. Unlike startAnimation, this
	/// returns the spin model to full scale.
	/// </summary>
	public void UpdateData(Remy.IngredientBlockers type, bool isStrech = false)
	{
		m_cellSpinModel.gameObject.transform.DOKill();
		m_cellSpinModel.transform.localScale = Vector3.one;
		base.gameObject.SetActive(true);
		Color color = yellowBackground.color;
		color.a = 0f;
		yellowBackground.color = color;
		color = redBackground.color;
		color.a = 0f;
		redBackground.color = color;
		m_blockerId = type;
		Spine.Unity.SkeletonDataAsset blockerSkeletonData = RYCellDisplayManager.SharedInstance().getBlockerSkeletonData(type);
		m_cellSpinModel.setSkeletonAsset(blockerSkeletonData);
		if (isStrech)
		{
			m_cellSpinModel.playAnimationNoRandom("stretch", true, null, 0.5f);
		}
		else
		{
			m_cellSpinModel.playAnimationNoRandom(getCollectionAnimationNameForBlocker(), true, null, 0.5f);
		}
		m_cellSpinModel.GetComponent<Renderer>().sortingOrder = 40;
	}
}
