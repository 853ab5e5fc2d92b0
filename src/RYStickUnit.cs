using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A stick lying on the edge between two cells: while it has strength, nothing passes it (no connection, no fall).
/// Every match beside it takes one strength away.
/// </summary>
public class RYStickUnit : MonoBehaviour
{
	private int mStrength;

	public int STRENGTH
	{
		get { return mStrength; }
	}

	public void initialize(int inStrength)
	{
		mStrength = inStrength;
		gameObject.SetActive(mStrength > 0);
	}

	public void playStickDestoryAnimation(Action<bool> callback)
	{
		if (mStrength <= 0)
		{
			callback?.Invoke(false);
			return;
		}
		mStrength--;
		transform.DOKill(true);
		Vector3 scale = transform.localScale;
		if (mStrength > 0)
		{
			transform.DOPunchScale(scale * 0.2f, 0.3f, 6, 0.5f).OnComplete(() => callback?.Invoke(false));
			return;
		}
		transform.DOScale(Vector3.zero, 0.3f).OnComplete(() =>
		{
			gameObject.SetActive(false);
			transform.localScale = scale;
			callback?.Invoke(true);
		});
	}
}
