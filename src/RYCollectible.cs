/*
 * Holds one cell's collectible kind and drives its sprite with DOTween. setCollectible sets the
 * kind and sprite, and can pop it in from zero scale. collectCollectible clears the kind, reports
 * it to the game player, then pulses and shrinks the sprite before hiding it. The wave and
 * table-cloth fly animations run only while a kind is held.
 */
using DG.Tweening;
using Remy;
using UnityEngine;

/// <summary>
/// What lies under a cell: a napkin or jam to collect, or a piece of table cloth that spreads where the player matches.
/// </summary>
public class RYCollectible : MonoBehaviour
{
	[SerializeField] private SpriteRenderer mCollectibleRenderer;

	private Collectibles mCollectibleId = Collectibles.eNone;

	public Collectibles COLLECTIBLE_ID
	{
		get { return mCollectibleId; }
	}

	private SpriteRenderer RENDERER
	{
		get
		{
			// With no serialized renderer, the one on this object is used, or one is added, so
			// callers get a renderer either way.
			if (mCollectibleRenderer == null)
			{
				mCollectibleRenderer = GetComponent<SpriteRenderer>();
				if (mCollectibleRenderer == null)
					mCollectibleRenderer = gameObject.AddComponent<SpriteRenderer>();
			}
			return mCollectibleRenderer;
		}
	}

	public void setCollectible(Collectibles inCollectibleId, bool inAnimate)
	{
		mCollectibleId = inCollectibleId;
		gameObject.SetActive(true);
		RENDERER.sprite = inCollectibleId == Collectibles.eNone ? null : RYCellDisplayManager.SharedInstance().getSpriteForCollectible(inCollectibleId);
		RENDERER.enabled = inCollectibleId != Collectibles.eNone;
		if (inAnimate && inCollectibleId != Collectibles.eNone)
		{
			// The current scale is kept as the tween target, so the pop grows from zero back to
			// the object's own scale.
			Vector3 scale = transform.localScale;
			transform.localScale = Vector3.zero;
			transform.DOScale(scale, 0.3f).SetEase(Ease.OutBack);
		}
	}

	public void SetOrderInLayer(int inOrder)
	{
		RENDERER.sortingOrder = inOrder;
	}

	/// <summary>Table cloth unrolls from the side the match came from.</summary>
	public void SetAnimation(Positions inFrom, bool inAnimate)
	{
		if (!inAnimate)
			return;
		Vector3 target = transform.localPosition;
		Vector3 offset = Vector3.zero;
		switch (inFrom)
		{
			case Positions.eLeft: case Positions.eTopLeft: case Positions.eBottomLeft: offset.x = -0.5f; break;
			case Positions.eRight: case Positions.eTopRight: case Positions.eBottomRight: offset.x = 0.5f; break;
			case Positions.eTop: offset.y = 0.5f; break;
			case Positions.eBottom: offset.y = -0.5f; break;
		}
		// The start offset is half a unit toward the source side, times the object's scale. For
		// example, eTopLeft at scale 2 starts 1 unit left. Diagonals shift only on x, and unlisted
		// positions get no offset.
		transform.localPosition = target + Vector3.Scale(offset, transform.localScale);
		transform.DOLocalMove(target, 0.25f);
	}

	public void collectCollectible()
	{
		if (mCollectibleId == Collectibles.eNone)
			return;
		// The kind is cleared before reporting, so a second call during the animation returns
		// early and the collectible is counted once.
		Collectibles collected = mCollectibleId;
		mCollectibleId = Collectibles.eNone;
		RYGamePlayer.SharedInstance().collectedCollectible(collected, 1);
		Vector3 scale = transform.localScale;
		transform.DOScale(scale * 1.3f, 0.15f).OnComplete(() =>
		{
			transform.DOScale(Vector3.zero, 0.2f).OnComplete(() =>
			{
				RENDERER.enabled = false;
				// The scale is restored so a later setCollectible reuses the object at its normal
				// size.
				transform.localScale = scale;
			});
		});
	}

	public void playWaveAnimation()
	{
		if (mCollectibleId == Collectibles.eNone)
			return;
		// DOKill(true) completes running tweens first, so the punch starts from their end scale.
		transform.DOKill(true);
		transform.DOPunchScale(transform.localScale * 0.1f, 0.6f, 4, 0.5f);
	}

	public void PlayFlyAnimationForTableCloth()
	{
		if (mCollectibleId == Collectibles.eNone)
			return;
		transform.DOKill(true);
		transform.DOMoveY(transform.position.y + 1f, 0.6f).SetEase(Ease.InBack);
		transform.DOScale(Vector3.zero, 0.6f).OnComplete(() => gameObject.SetActive(false));
	}
}
