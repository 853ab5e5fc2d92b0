/*
 * A pooled spatula that is shown and plays lifting_c drawn at sorting order 23, then on completion
 * runs the caller's callback, marks itself free and hides itself, so isAvailable can report it
 * idle again.
 */
using System;
using Remy;
using UnityEngine;

public class RYSpatula : RYSpineAnimationModel
{
	private Action m_callback;
	private bool m_IsInUse;
	[SerializeField] private Renderer m_renderer;
	public cellSpinAnimationModel m_cellSpinModel;

	private void onAnimationComplete(bool val)
	{
		if (m_callback != null)
		{
			m_callback();
		}

		m_IsInUse = false;

		gameObject.SetActive(false);
	}

	public void startPickAnimation(Action onComplete)
	{
		gameObject.SetActive(true);
		m_IsInUse = true;
		m_renderer.sortingOrder = 23;

		m_callback = onComplete;
		PlayAnimation("lifting_c", onAnimationComplete);
	}

	private void OnEnable()
	{
		try
		{
			// Any exception here, such as a missing SkeletonAnimation, is swallowed.
			AnimationModel = GetComponent<Spine.Unity.SkeletonAnimation>().skeletonDataAsset;
		}
		catch (Exception)
		{
		}
	}

	public bool isAvailable()
	{
		return !m_IsInUse;
	}
}
