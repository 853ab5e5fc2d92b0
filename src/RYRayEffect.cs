using DG.Tweening;
using Remy;
using UnityEngine;

/// <summary>
/// The two rays of a line booster (row, column or diagonal) that run from the cell to the ends of the line;
/// each effect is made for one blast and goes away after it.
/// </summary>
public class RYRayEffect : MonoBehaviour
{
	[ SerializeField ] private Transform mFirstRay ;
	[ SerializeField ] private Transform mSecondRay ;

	public void StartAnimation( Vector3 inFirstEnd, float inFirstTime, Vector3 inSecondEnd, float inSecondTime, IngredientsType inIngredient, IngredientBoosters inBooster, bool inDestroyOnEnd )
	{
		gameObject.SetActive( true );
		Transform first = Ray( ref mFirstRay, "FirstRay" );
		Transform second = Ray( ref mSecondRay, "SecondRay" );
		first.DOMove( inFirstEnd, Mathf.Max( inFirstTime, 0.01f ) ).SetEase( Ease.Linear );
		second.DOMove( inSecondEnd, Mathf.Max( inSecondTime, 0.01f ) ).SetEase( Ease.Linear );
		float duration = Mathf.Max( inFirstTime, inSecondTime ) + 0.1f ;
		DOVirtual.DelayedCall( duration, () =>
		{
			if( this == null )
			{
				return ;
			}
			if( inDestroyOnEnd )
			{
				Destroy( gameObject );
			}
			else
			{
				gameObject.SetActive( false );
			}
		}, false );
	}

	private Transform Ray( ref Transform inRay, string inName )
	{
		if( inRay == null )
		{
			inRay = new GameObject( inName ).transform ;
			inRay.SetParent( transform, false );
		}
		inRay.DOKill();
		inRay.position = transform.position ;
		return inRay ;
	}
}
