using DG.Tweening;
using UnityEngine;

/// <summary>
/// The magic wand booster over the board: it waves, then its bowl turns while the board's colours change.
/// </summary>
public class RYMagicWand : RYEffectPiece
{
	private const float kWaveDuration = 1.0f ;
	private const float kBowlDuration = 1.0f ;

	public void StartMagicWandAnimation()
	{
		Begin( new Vector3( 0f, 3.5f, 0f ) );
		SPINE.ChangeOrder( 60 );
		SPINE.playAnimationNoRandom( "wave", true );
	}

	/// <summary>
	/// The bowl turns once, then the wand leaves.
	/// </summary>
	public void PlayBowlRotateAnimation()
	{
		SPINE.playAnimationNoRandom( "bowl_rotate", false );
		transform.DORotate( new Vector3( 0f, 0f, -360f ), kBowlDuration, RotateMode.FastBeyond360 ).SetRelative().OnComplete( () =>
		{
			transform.rotation = Quaternion.identity ;
			transform.DOScale( Vector3.zero, kWaveDuration * 0.3f ).OnComplete( () =>
			{
				transform.localScale = Vector3.one ;
				Finish();
			} );
		} );
	}
}
