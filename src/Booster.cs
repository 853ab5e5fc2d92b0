/*
 * Favourite booster choices, each equal to an IngredientBoosters value, so casting between the two
 * keeps the value.
 */
using Remy;

public class Booster
{
	public enum FavouriteBoosterType
	{
		eBoosterNone = IngredientBoosters.eNone,
		eBoosterBomber = IngredientBoosters.eBomberBooster
	}
}
