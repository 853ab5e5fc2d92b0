/*
 * Pooled candy trail: startAnimation moves it along the given points, and onComplete hides, clears
 * and frees it for isAvailable.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using DG.Tweening;

public class RYCandyTrail : MonoBehaviour
{
	public bool mIsInUse = false;
	public TrailRenderer mTail;
	public int ORRRRR = 40;

	public bool isAvailable()
	{
		return !mIsInUse;
	}

	public void startAnimation(List<Vector3> positions, float time)
	{
		gameObject.transform.position = positions[0];
		// Zero trail time plus Clear stops the jump to positions[0] drawing a streak; SetTrailTime
		// restores 0.5 seconds after 0.05 seconds.
		mTail.time = 0;
		mTail.Clear();

		gameObject.SetActive(true);

		mTail.sortingOrder = ORRRRR;

		mIsInUse = true;

		StartCoroutine(SetTrailTime());

		// With SetSpeedBased, DOTween reads time as speed in units per second.
		gameObject.transform.DOPath(positions.ToArray(), time, PathType.Linear, PathMode.Full3D).SetEase(Ease.Linear).SetSpeedBased(true).OnComplete(() =>
		{ onComplete(); });
	}

	private void onComplete()
	{
		mTail.Clear();
		mIsInUse = false;
		mTail.time = 0;
		gameObject.SetActive(false);
		gameObject.transform.localScale = Vector3.zero;
	}

	IEnumerator SetTrailTime()
	{
		yield return new WaitForSeconds(0.05f);
		mTail.time = 0.50f;
	}
}
