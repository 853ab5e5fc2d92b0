using DG.Tweening;
using UnityEngine;

/// <summary>
/// The blast of a cell at the level-complete booster blasts: grows and fades.
/// </summary>
public class RYFireBlast : RYEffectPiece
{
	private const float kBlastDuration = 0.4f ;

	public void scales( Vector3 inPosition )
	{
		Begin( inPosition );
		transform.localScale = Vector3.one * 0.2f ;
		transform.DOScale( Vector3.one * 1.2f, kBlastDuration ).SetEase( Ease.OutQuad ).OnComplete( Finish );
	}
}
