using DG.Tweening;
using UnityEngine;

/// <summary>
/// The turning circle that marks a blocker a selected booster will hit.
/// </summary>
public class RYCircle : MonoBehaviour
{
	private void OnEnable()
	{
		transform.DOKill();
		transform.DORotate( new Vector3( 0f, 0f, -360f ), 2f, RotateMode.FastBeyond360 ).SetRelative().SetLoops( -1 ).SetEase( Ease.Linear );
	}

	public bool isAvailable()
	{
		return !gameObject.activeSelf ;
	}

	public void Stop()
	{
		transform.DOKill();
		gameObject.SetActive( false );
	}
}
