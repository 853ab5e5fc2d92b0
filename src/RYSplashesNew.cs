using DG.Tweening;
using Remy;
using UnityEngine;

/// <summary>
/// The splash an ingredient leaves where it is matched, in its colour (a hat or elf booster leaves its own).
/// </summary>
public class RYSplashesNew : RYEffectPiece
{
	private const float kSplashDuration = 0.6f ;

	public void displaySplash( Vector3 inPosition, IngredientsType inIngredient, IngredientSet inSet, IngredientBoosters inBooster, bool inRandomRotation )
	{
		Begin( inPosition );
		SpriteRenderer splash = Need< SpriteRenderer >();
		splash.sprite = RYCellDisplayManager.SharedInstance().getSplashesSprite();
		Color color = RYCellDisplayManager.SharedInstance().getScoreTextColor( inIngredient );
		if( inBooster == IngredientBoosters.eMagicalHatBooster || inBooster == IngredientBoosters.eElfBooster )
		{
			color = Color.white ;
		}
		splash.color = color ;
		splash.sortingOrder = 5 ;
		transform.rotation = inRandomRotation ? Quaternion.Euler( 0f, 0f, Random.Range( 0f, 360f ) ) : Quaternion.identity ;
		splash.DOKill();
		splash.DOFade( 0f, kSplashDuration ).SetDelay( kSplashDuration ).OnComplete( () =>
		{
			splash.color = color ;
			Finish();
		} );
	}
}
