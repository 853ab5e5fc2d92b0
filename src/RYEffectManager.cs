/*
 * Plays the end-of-level and end-of-recipe effects. Each create method starts a coroutine that
 * waits two 1.5-second steps, 3 seconds in all, and then tells GameEventManager the animation
 * finished. The static reference is set while the component is enabled and cleared when it is
 * disabled. SharedInstance falls back to the component on the environment system's object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Remy;

public class RYEffectManager : MonoBehaviour
{
	private bool IsActiveImpressiveAnimation;

	public bool CanPlayDropAnimation
	{
		get
		{
			return IsActiveImpressiveAnimation;
		}
	}

	void OnEnable()
	{
		m_globalManger = this;
	}

	void OnDisable()
	{
		m_globalManger = null;
	}

	private static RYEffectManager m_globalManger = null;

	public static RYEffectManager SharedInstance()
	{
		if (m_globalManger == null)
		{
			m_globalManger = GameSceneManager.SharedInstance().mEnvtSystem.gameObject.GetComponent<RYEffectManager>();
		}
		return m_globalManger;
	}

	public void createLevelFinishAnimation(Vector3 currentSetPos)
	{
		RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_level_complete_purplerays_01, false);
		// The coroutine is started by name, so renaming LevelFinishAnimation breaks this call
		// silently. The level-complete check below runs at once, before either wait ends.
		StartCoroutine("LevelFinishAnimation");

		GameSceneManager.SharedInstance().CheckForLevelComplete();
	}

	public void createRecipeFinishAnimation(Vector3 currentSetPos)
	{
		StartCoroutine("RecipeFinishAnimation");
	}

	private IEnumerator LevelFinishAnimation()
	{
		yield return new WaitForSeconds(1.5f);
		RYSoundManager.SharedInstance().PlaySFX(AudioClips.sx_level_complete_stars_01, false);
		
		yield return new WaitForSeconds(1.5f);
		GameEventManager.Instance.onEventBackAnimationFinish();
		yield return null;
	}

	private IEnumerator RecipeFinishAnimation()
	{
		yield return new WaitForSeconds(1.5f);

		yield return new WaitForSeconds(1.5f);

		GameEventManager.Instance.onEventBackAnimationFinish();
		yield return null;
	}
}
