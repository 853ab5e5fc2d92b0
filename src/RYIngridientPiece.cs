using DG.Tweening;
using Remy;
using UnityEngine;

/// <summary>
/// A matched ingredient flying from its cell to the chef who cooks it (the recipe when no chef is there),
/// or to the grocery bag or jam jar that collects it.
/// </summary>
public class RYIngridientPiece : RYEffectPiece
{
	private const float kFlyDuration = 0.5f ;

	/// <summary>
	/// Flies to the current chef, or to the recipe; the chopped ingredient then counts as fallen into the recipe.
	/// </summary>
	public void startAnimation( Vector3 inFrom, RYCell inCell )
	{
		GameSceneManager scene = GameSceneManager.SharedInstance();
		// Flies to the chef only when a chef controller exists and has a current chef; otherwise
		// it flies to the recipe position.
		Vector3 destination = scene.mChefController != null && scene.mChefController.CURRENT_CHEF != null
			? scene.mChefController.GetPositionOfCurrentChef().position
			: scene.mRecipeController.GetPositionOfCurrentRecipe();
		Fly( inFrom, inCell, destination, true );
	}

	/// <summary>
	/// Flies to a collecting blocker (grocery bag, jam jar).
	/// </summary>
	public void startAnimation( Vector3 inFrom, RYCell inCell, Vector3 inDestination )
	{
		Fly( inFrom, inCell, inDestination, false );
	}

	private void Fly( Vector3 inFrom, RYCell inCell, Vector3 inDestination, bool inIntoRecipe )
	{
		Begin( inFrom );
		// A missing cell flies as eNone.
		IngredientsType ingredient = inCell != null ? inCell.CELL_INDEX : IngredientsType.eNone ;
		SPINE.setSkeletonAsset( RYCellDisplayManager.SharedInstance().getSkeletonDataForFlying( ingredient, RYGridConfigManger.Instance().getCurrentLevelIngredientSet() ), inCell );
		SPINE.playAnimationNoRandom( RYCellDisplayManager.SharedInstance().getIngridientFlyingAnimationName( ingredient ), true );
		SPINE.ChangeOrder( 40 );
		transform.DOMove( inDestination, kFlyDuration ).SetEase( Ease.InQuad ).OnComplete( () =>
		{
			Finish();
			// Only recipe flights report a finished piece fall. Flights to a bag or jar end
			// without an event.
			if( inIntoRecipe )
			{
				GameEventManager.Instance.onEventPieceFallCompleted();
			}
		} );
	}
}
