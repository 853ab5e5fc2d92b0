using DG.Tweening;
using UnityEngine;

/// <summary>
/// The bonus star of the level-complete blasts that grows in over the board.
/// </summary>
public class RYBonusStar : MonoBehaviour
{
	private const float kScaleDuration = 0.5f ;

	public void scaleUp()
	{
		gameObject.SetActive( true );
		transform.DOKill();
		transform.localScale = Vector3.zero ;
		transform.DOScale( Vector3.one, kScaleDuration ).SetEase( Ease.OutBack );
	}
}
