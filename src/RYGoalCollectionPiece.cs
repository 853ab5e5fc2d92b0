using System;
using System.Collections.Generic;
using DG.Tweening;
using Remy;
using UnityEngine;

/// <summary>
/// Base of the pieces that fly from the board to their goal on the game play screen and then update that goal.
/// </summary>
public abstract class RYGoalCollectionPiece : RYEffectPiece
{
	private const float kFlyDuration = 0.8f ;
	private const float kArcOffset = 0.7f ;

	/// <summary>
	/// Where the goal that inIsGoal picks sits on the goal panel (the first goal's place when it has none).
	/// </summary>
	protected static Vector3 GoalPosition( Predicate< GoalDetail > inIsGoal )
	{
		// Used when there is no game play screen.
		Vector3 position = new Vector3( -2.5f, 5f, 0f );
		RYGamePlayScreen screen = GameSceneManager.SharedInstance() != null ? GameSceneManager.SharedInstance().GAME_PLAY_SCREEN : null ;
		if( screen == null )
		{
			return position ;
		}
		List< GoalDetail > goals = RYGamePlayer.SharedInstance().GOAL_DETAILS ;
		// A recipe goal, if any, takes slot 0 and recipe goals never move the index. For goals
		// [recipe, A, B], B gets slot 2.
		int index = goals.Exists( ( GoalDetail inGoal ) => inGoal.GOAL_TYPE == GoalType.eRecipe ) ? 1 : 0 ;
		for( int i = 0; i < goals.Count; i++ )
		{
			if( inIsGoal( goals[ i ] ) )
			{
				break ;
			}
			if( goals[ i ].GOAL_TYPE != GoalType.eRecipe )
			{
				index++;
			}
		}
		return screen.getGoalPosition( index );
	}

	/// <summary>
	/// Flies along an arc to inDestination after inDelay, shrinking on the way; ends the piece, then calls inOnArrive.
	/// </summary>
	protected void FlyTo( Vector3 inDestination, float inDelay, Action inOnArrive )
	{
		Vector3 start = transform.position ;
		Vector3 middle = ( start + inDestination ) * 0.5f ;
		// The arc bends left or right at random by kArcOffset; Range(0, 2) gives 0 or 1.
		middle.x += UnityEngine.Random.Range( 0, 2 ) == 0 ? -kArcOffset : kArcOffset ;
		// Shrinks to 60% with the same delay and duration as the path.
		transform.DOScale( transform.localScale * 0.6f, kFlyDuration ).SetDelay( inDelay );
		transform.DOPath( new Vector3[] { start, middle, inDestination }, kFlyDuration, PathType.CatmullRom ).SetDelay( inDelay ).SetEase( Ease.InCirc ).OnComplete( () =>
		{
			// The piece is finished before inOnArrive runs.
			Finish();
			if( inOnArrive != null )
			{
				inOnArrive();
			}
		} );
	}

	protected void FlyToGoal( Predicate< GoalDetail > inIsGoal, float inDelay, Action inOnArrive )
	{
		FlyTo( GoalPosition( inIsGoal ), inDelay, inOnArrive );
	}
}
