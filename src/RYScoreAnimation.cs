using DG.Tweening;
using Remy;
using TMPro;
using UnityEngine;

/// <summary>
/// The score (or a word) that rises from a matched ingredient in the ingredient's colour and fades.
/// </summary>
public class RYScoreAnimation : RYEffectPiece
{
	private const float kRiseDuration = 0.8f ;

	public void StartAnimation( Vector3 inPosition, Vector3 inRise, int inScore, Color inColor, IngredientsType inIngredient )
	{
		StartTextAnimation( inPosition, inRise, inScore.ToString(), inColor, inIngredient );
	}

	public void StartTextAnimation( Vector3 inPosition, Vector3 inRise, string inText, Color inColor, IngredientsType inIngredient )
	{
		Begin( inPosition );
		TextMeshPro text = Need< TextMeshPro >();
		text.DOKill();
		text.text = inText ;
		text.color = inColor ;
		text.sortingOrder = 50 ;
		transform.DOMove( inPosition + inRise * 0.2f, kRiseDuration ).SetEase( Ease.OutQuad ).OnComplete( Finish );
		text.DOFade( 0f, kRiseDuration * 0.5f ).SetDelay( kRiseDuration * 0.5f );
	}
}
