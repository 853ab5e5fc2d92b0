/*
 * A reusable particle effect that is moved to a position, tinted by ingredient type and played,
 * then after a fixed wait runs the caller's callback, hides itself and marks itself free.
 * StartEffect sets the in-use flag that the coroutine clears, so isAvailable reports false for the
 * whole run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Remy;
using UnityEngine;

public class RYSpiralEffect : MonoBehaviour
{
	[SerializeField] private ParticleSystem mParticleTail;

	[SerializeField] private ParticleSystem mParticleMain;

	private bool m_isInUse;
	private Action m_callback;

	public bool isAvailable()
	{
		return !m_isInUse;
	}

	/// <summary>
	/// Types with no case here keep white.
	/// </summary>
	Color getColorByType(IngredientsType type)
	{
		var cr = Color.white;

		switch (type)
		{
			case IngredientsType.eMeat:
				cr = new Color(245f/255,115f/255,136f/255);
				break;
			case IngredientsType.eFruits:
				cr = Color.red;
				break;
			case IngredientsType.eMilkProducts:
				cr = Color.yellow;
				break;
			case IngredientsType.eSpices:
				cr = new Color(190f/255,92f/255,47f/255);
				break;
			case IngredientsType.eVeggies:
				cr = new Color(65f/255,142f/255,27f/255);
				break;
		}

		return cr;
	}

	public void StartEffect(Vector3 pos,IngredientsType convToIngType ,Action callcak =null)
	{
		m_callback = callcak;

		m_isInUse = true;
		gameObject.transform.position = pos;
		gameObject.SetActive(true);

		var main = mParticleTail.main;
		main.startColor = new ParticleSystem.MinMaxGradient(getColorByType(convToIngType));

		var mainMain = mParticleMain.main;
		mainMain.startColor = new ParticleSystem.MinMaxGradient(getColorByType(convToIngType));

		mParticleMain.Play();
		// Unity will not start a coroutine on an inactive object, which is why SetActive(true)
		// comes before this call.
		StartCoroutine(waitAndDisable());
	}

	IEnumerator waitAndDisable()
	{
		yield return RYConstants.kPointFourSeconds;

		if (m_callback != null)
		{
			m_callback();
		}

		gameObject.SetActive(false);
		mParticleMain.Play(false);
		m_isInUse = false;
	}
}
