using DG.Tweening;
using Remy;
using TMPro;
using UnityEngine;

/// <summary>
/// The "+N" moves that fly from a moves booster to the moves counter (the moves are already added).
/// </summary>
public class RY3MovesPiece : RYEffectPiece
{
	private const float kFlyDuration = 0.8f ;

	public void StartAnimation( Vector3 inFrom, Vector3 inFallbackTarget, int inMovesAdded, int inRemainingMoves, int inBoosterIndex, IngredientsType inIngredient )
	{
		Begin( inFrom );
		TextMeshPro text = Need< TextMeshPro >();
		// For example, 3 moves shows "+3".
		text.text = "+" + inMovesAdded ;
		text.color = RYCellDisplayManager.SharedInstance().getScoreTextColor( inIngredient );
		text.sortingOrder = 50 ;
		RYGamePlayScreen screen = GameSceneManager.SharedInstance().GAME_PLAY_SCREEN ;
		// inFallbackTarget is used when there is no game play screen.
		Vector3 target = screen != null ? screen.getMovesPosition() : inFallbackTarget ;
		// InQuad starts slowly and speeds up towards the target; Finish runs after the 0.8 s
		// flight.
		transform.DOMove( target, kFlyDuration ).SetEase( Ease.InQuad ).OnComplete( Finish );
	}
}
