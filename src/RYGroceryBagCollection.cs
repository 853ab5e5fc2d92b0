/*
 * Plays the flight of a collected grocery bag from the board to its goal slot; the object stays
 * active and is reused while isAvailable reports it free. StartAnimation resets the Spine model
 * and backgrounds and picks a coloured skin from the ingredient type. It then starts a chain of
 * tweens whose completion callbacks run CollectionAnim, pulledOut and moveCompleted. moveCompleted
 * hides the bag, clears m_isInUse and updates the grocery bag goal panel. A second chain,
 * moveItemNew through moveToGoalPanel, parks the bag at a collection slot taken from RYGamePlayer
 * before flying it to the same goal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using Remy;
using Remy.UserInterface;
using UnityEngine;

public class RYGroceryBagCollection : MonoBehaviour
{
	public ParticleSystem m_partSystem;

	private Vector3 m_allocatedPosition;

	[SerializeField]
	private SpriteRenderer m_GroceryBagSprite;

	[SerializeField]
	private SpriteRenderer m_yellowBackground;

	[SerializeField]
	private SpriteRenderer m_redBackground;

	[SerializeField]
	private cellSpinAnimationModel m_cellSpinModel;

	private bool m_isInUse;

	public bool isAvailable()
	{
		return !m_isInUse;
	}

	/// <summary>
	/// Any ingredient type not listed keeps the "default" skin.
	/// </summary>
	private void changeSkin(Remy.IngredientsType ingTyp)
	{
		string skinname = "default";
		switch (ingTyp)
		{
		case Remy.IngredientsType.eFruits:
			skinname = "bag_red";
			break;
		case Remy.IngredientsType.eMilkProducts:
			skinname = "bag_yellow";
			break;
		case Remy.IngredientsType.eSpices:
			skinname = "bag_brown";
			break;
		case Remy.IngredientsType.eMeat:
			skinname = "bag_pink";
			break;
		case Remy.IngredientsType.eVeggies:
			skinname = "bag_green";
			break;
		default:
			skinname = "default";
			break;
		}
		m_cellSpinModel.changeSkin(skinname);
	}

	private void pulledOut()
	{
		m_partSystem.Stop();
		m_yellowBackground.DOFade(0f, 0.01f).OnComplete(animateAlphaComplete);
		m_redBackground.DOFade(0f, 0.01f).OnComplete(animateAlphaComplete);
		Vector3[] path = new Vector3[3];
		path[0] = base.gameObject.transform.position;
		path[2] = destinationPosition();
		path[1] = (path[0] + path[2]) / 2f;
		float x = path[1].x;
		float screenHeight = 2f * Camera.main.orthographicSize;
		float screenWidth = screenHeight * Camera.main.aspect;
		// This is the same curved flight as the generic collection, but with a wider swing of 1.3
		// and no ease. Example: with a half width of 2.8 and midpoint x -2, -1.3 gives 3.3 + 0.5 >
		// 2.8, so the offset flips and x becomes -0.7.
		float offset = ((UnityEngine.Random.Range(0, 2) != 0) ? (-1.3f) : 1.3f);
		if (Mathf.Abs(x + offset) + 0.5f > screenWidth / 2f)
		{
			x += -1f * offset;
		}
		else
		{
			x += offset;
		}
		path[1].x = x;
		base.transform.DOPath(path, 1f, PathType.Linear, PathMode.Full3D).OnComplete(moveCompleted).SetEase(Ease.Linear)
			.SetDelay(0.4f);
	}

	private void CollectionAnim()
	{
		Vector3[] path = new Vector3[3];
		path[0] = base.gameObject.transform.position;
		path[1] = base.gameObject.transform.position;
		path[2] = base.gameObject.transform.position;
		// The first two points are equal, so this is a 0.25 drop over 0.4 s before pulledOut.
		path[2].y -= 0.5f;
		path[2].y += 0.25f;
		animateImageAlpha();
		m_partSystem.Play();
		m_cellSpinModel.gameObject.transform.DOScale(Vector3.one * 1f, 0.2f).SetEase(Ease.Linear);
		base.transform.DOPath(path, 0.4f, PathType.Linear, PathMode.Full3D).OnComplete(pulledOut).SetEase(Ease.Linear);
	}

	public void StartAnimation(Remy.IngredientsType ingTyp)
	{
		m_cellSpinModel.gameObject.transform.DOKill();
		m_cellSpinModel.gameObject.transform.localScale = Vector3.one;
		Color color = m_yellowBackground.color;
		color.a = 0f;
		m_yellowBackground.color = color;
		color = m_redBackground.color;
		color.a = 0f;
		m_redBackground.color = color;
		// The bag stays busy until moveCompleted, so isAvailable reports false for the whole
		// flight.
		m_isInUse = true;
		// Every bag uses the grocery bag skeleton; the ingredient only picks the skin.
		Spine.Unity.SkeletonDataAsset blockerSkeletonData = RYCellDisplayManager.SharedInstance().getBlockerSkeletonData(Remy.IngredientBlockers.eGroceryBag);
		m_cellSpinModel.setSkeletonAsset(blockerSkeletonData);
		changeSkin(ingTyp);
		m_cellSpinModel.GetComponent<Renderer>().sortingOrder = 40;
		m_cellSpinModel.playAnimationNoRandom("finish_c", true);
		CollectionAnim();
		RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_chocolate_collection_01);
	}

	private void itemCollectionAnimation()
	{
		moveItemNew();
	}

	private void moveItemNew()
	{
		// Takes a free parking slot from RYGamePlayer; moveToGoalPanel hands it back with
		// addToAvailablePosition once the bag leaves.
		m_allocatedPosition = RYGamePlayer.SharedInstance().getAvailablePositionForCollection();
		base.transform.DOPath(new Vector3[2]
		{
			base.gameObject.transform.position,
			m_allocatedPosition
		}, 0.4f, PathType.Linear, PathMode.Full3D).OnComplete(moveCompletedNew).SetEase(Ease.Linear);
		base.transform.DOScale(base.gameObject.transform.localScale * 1.1f, 0.2f).SetEase(Ease.Linear);
	}

	private void moveCompletedNew()
	{
		animateImageAlpha();
		m_partSystem.Play();
		base.transform.DOScale(base.gameObject.transform.localScale * 1.8f, 0.6f).SetEase(Ease.Linear);
		StartCoroutine(moveToGoalPanel());
	}

	private void animateImageAlpha()
	{
		m_yellowBackground.DOFade(1f, 0.5f).OnComplete(animateAlphaComplete);
		m_redBackground.DOFade(1f, 0.5f).OnComplete(animateAlphaComplete);
	}

	private void animateAlphaComplete()
	{
	}

	private IEnumerator moveToGoalPanel()
	{
		// The bag stays at its slot for 1.8 s, which covers the 0.6 s grow to 1.8 times its size.
		// Only then is the slot released and the bag sent on.
		yield return new WaitForSeconds(1.8f);
		m_partSystem.Stop();
		RYGamePlayer.SharedInstance().addToAvailablePosition(m_allocatedPosition);
		m_yellowBackground.DOFade(0f, 0.01f).OnComplete(animateAlphaComplete);
		m_redBackground.DOFade(0f, 0.01f).OnComplete(animateAlphaComplete);
		base.transform.DOMove(destinationPosition(), 0.8f).OnComplete(moveCompleted).SetEase(Ease.Linear);
		base.transform.DOScale(new Vector3(0.27f, 0.27f, 0f), 0.6f).SetEase(Ease.Linear);
	}

	private Vector3 destinationPosition()
	{
		Vector3 result = new Vector3(-2.5f, 5f, 0f);
		RYGamePlayScreen gamePlayScreen = RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(UserInterfaceStates.GameScene) as RYGamePlayScreen;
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
			// Uses the same slot count as the generic collection, but matches the blocker goal
			// whose SubType is 33. The index is 1 if any recipe goal exists, plus each non-recipe
			// goal before that one.
			if (goalDetails[j].GOAL_TYPE == Remy.GoalType.eBlockers && goalDetails[j].SubType == 33)
			{
				break;
			}
			if (goalDetails[j].GOAL_TYPE != Remy.GoalType.eRecipe)
			{
				goalIndex++;
			}
		}
		// If getGoalPosition throws, including when no game screen was found and gamePlayScreen is
		// null, the fixed fallback point is returned.
		try
		{
			result = gamePlayScreen.getGoalPosition(goalIndex);
			return result;
		}
		catch
		{
			return result;
		}
	}

	private void moveCompleted()
	{
		// Hides the bag without deactivating it and frees it for isAvailable before the panel
		// update.
		base.gameObject.transform.localScale = Vector3.zero;
		m_isInUse = false;
		RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_collectible_generic_01);
		RYGamePlayer.SharedInstance().updateGroceryBagGoalsPanel();
	}
}
