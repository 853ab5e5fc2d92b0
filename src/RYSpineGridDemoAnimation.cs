using Remy;

/// <summary>
/// A small grid that shows what a chef's booster does, played on the ingredient the chef works with.
/// </summary>
public class RYSpineGridDemoAnimation : RYSpineAnimationUIModel
{
	/// <summary>
	/// The skin names the ingredient, the animation the booster (as IngredientBoosters names it).
	/// </summary>
	public void PlayBoosterAnimation( IngredientBoosters inBooster, IngredientsType inIngredient )
	{
		AssignSpine();
		ChangeSkin( inIngredient.ToString() );
		PlayAnimation( inBooster.ToString(), null, true );
	}
}
