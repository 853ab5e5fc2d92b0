/*
 * Sizes a goal bar fill and a half-transparent preview along x, shows a hit-point counter that can
 * fade out, and pops a combo badge. SetGoalBarScale should run first in a level, because it picks
 * mMaxScale from the recipe complexity and empties both bars, and every later width is clamped to
 * mMaxScale. SetComboAnimData stores the combo for the next StartComboAnim, which plays it once.
 */
using DG.Tweening;
using Remy;
using TMPro;
using UnityEngine;

/// <summary>
/// The recipe's health bar over the kitchen: its fill, the faint preview of the fill a match will bring, the hit-point
/// text and the combo badge.
/// </summary>
public class RYGoalBarController : MonoBehaviour
{
	[SerializeField] private Transform mGoalBarFill;
	[SerializeField] private SpriteRenderer mGoalBarPreview;
	[SerializeField] private TextMeshPro mHitPointText;
	[SerializeField] private TextMeshPro mComboText;
	[SerializeField] private float mFullScale = 1f;

	private float mMaxScale = 1f;
	/// <summary>
	/// -1 means no combo is pending, so StartComboAnim does nothing.
	/// </summary>
	private int mComboLevel = -1;
	private float mComboMultiplier = 1f;

	public void SetGoalBarScale(RecipeComplexityLevel inComplexity, RecipeType inRecipeType)
	{
		switch (inComplexity)
		{
			case RecipeComplexityLevel.eHard: mMaxScale = mFullScale; break;
			// With mFullScale 2, a medium recipe caps the bar at 1.7 and any complexity other than
			// hard or medium caps it at 1.4.
			case RecipeComplexityLevel.eMedium: mMaxScale = mFullScale * 0.85f; break;
			default: mMaxScale = mFullScale * 0.7f; break;
		}
		updateGoalBar(0f);
		updateGoalBarAlpha(0f);
	}

	public float GetMaxScale()
	{
		return mMaxScale;
	}

	public void updateGoalBar(float inScale)
	{
		if (mGoalBarFill == null)
			return;
		Vector3 scale = mGoalBarFill.localScale;
		scale.x = Mathf.Clamp(inScale, 0f, mMaxScale);
		mGoalBarFill.localScale = scale;
	}

	public void updateGoalBarAlpha(float inScale)
	{
		if (mGoalBarPreview == null)
			return;
		Vector3 scale = mGoalBarPreview.transform.localScale;
		scale.x = Mathf.Clamp(inScale, 0f, mMaxScale);
		mGoalBarPreview.transform.localScale = scale;
		Color color = mGoalBarPreview.color;
		// Any positive preview width shows at half alpha, and zero or less hides it.
		color.a = inScale > 0f ? 0.5f : 0f;
		mGoalBarPreview.color = color;
	}

	public void UpdateHitPointAnimationText(float inCurrent, float inMax)
	{
		// Both values are rounded up and current is capped at max, so 3.1 of 10 shows "4/10" and
		// 12.2 of 10 shows "10/10".
		if (mHitPointText != null)
			mHitPointText.text = Mathf.Min(Mathf.CeilToInt(inCurrent), Mathf.CeilToInt(inMax)) + "/" + Mathf.CeilToInt(inMax);
	}

	public void FadeHitPointAnim(bool inKeepShowing)
	{
		if (mHitPointText == null)
			return;
		// A running fade is killed so the text is fully opaque again; without inKeepShowing it
		// then fades out over 0.5 s after a 0.5 s delay.
		mHitPointText.DOKill();
		Color color = mHitPointText.color;
		color.a = 1f;
		mHitPointText.color = color;
		if (!inKeepShowing)
			mHitPointText.DOFade(0f, 0.5f).SetDelay(0.5f);
	}

	/// <summary>The combo badge a match earns: its level in the configured combo lengths (-1 none) and its multiplier.</summary>
	public void SetComboAnimData(int inComboLevel, float inMultiplier)
	{
		mComboLevel = inComboLevel;
		mComboMultiplier = inMultiplier;
	}

	public void StartComboAnim()
	{
		if (mComboText == null || mComboLevel < 0)
			return;
		mComboText.text = "x" + mComboMultiplier.ToString("0.#");
		mComboText.gameObject.SetActive(true);
		Transform badge = mComboText.transform;
		badge.DOKill(true);
		badge.localScale = Vector3.zero;
		DOTween.Sequence()
			.Append(badge.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack))
			.AppendInterval(0.6f)
			.Append(badge.DOScale(Vector3.zero, 0.2f))
			.OnComplete(() => mComboText.gameObject.SetActive(false));
		// Clearing the level makes each SetComboAnimData play only once.
		mComboLevel = -1;
	}
}
