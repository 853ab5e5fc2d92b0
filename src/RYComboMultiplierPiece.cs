using DG.Tweening;
using TMPro;
using UnityEngine;

/// <summary>
/// The "x1.5"-like combo multiplier text that rises from the last matched cell.
/// </summary>
public class RYComboMultiplierPiece : RYEffectPiece
{
	private const float kRiseDuration = 1.0f ;

	public void StartAnimation( Vector3 inPosition, Vector3 inRise, float inMultiplier, Color inColor )
	{
		Begin( inPosition );
		TextMeshPro text = Need< TextMeshPro >();
		text.text = "x" + inMultiplier ;
		text.color = inColor ;
		text.sortingOrder = 50 ;
		transform.DOMove( inPosition + inRise * 0.3f, kRiseDuration ).SetEase( Ease.OutQuad ).OnComplete( Finish );
	}
}
