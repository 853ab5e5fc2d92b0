/*
 * Shows text at a spot with a sound, growing from zero with an overshoot for 0.3 s, holding 0.8 s
 * and shrinking for 0.2 s before the object is switched off.
 */
using DG.Tweening;
using Remy;
using TMPro;
using UnityEngine;

/// <summary>
/// The encouragement text that pops over the board after a good move.
/// </summary>
public class RYTextEffect : MonoBehaviour
{
	[SerializeField] private TextMeshPro mText;

	public void displayEffect(string inText, Vector3 inPosition, AudioClips inSound)
	{
		// If no TextMeshPro is wired, one is added on the first call and kept.
		if (mText == null)
		{
			mText = gameObject.AddComponent<TextMeshPro>();
		}
		mText.text = inText;
		transform.position = inPosition;
		transform.localScale = Vector3.zero;
		RYSoundManager.SharedInstance().PlaySFX(inSound);
		DOTween.Sequence()
			.Append(transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack))
			.AppendInterval(0.8f)
			.Append(transform.DOScale(Vector3.zero, 0.2f))
			.OnComplete(() => gameObject.SetActive(false));
	}
}
