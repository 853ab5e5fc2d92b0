/*
 * A colour eater to spawn: its blocker id, strength, ingredient, moves per jump, ingredient
 * maximum and noisy flag. The constructor sets them all, and outside code can only read them.
 */
using Remy;

public class ColorEaterSpawnInfo
{
	public IngredientBlockers BLOCKER_ID { get; private set; }
	public int STRENGTH { get; private set; }
	public IngredientsType INGREDIENT_TYPE { get; private set; }
	public int MOVE_TO_JUMP { get; private set; }
	public int MAX_INGREDIENT { get; private set; }
	public bool NOISY { get; private set; }

	public ColorEaterSpawnInfo(IngredientBlockers inBlocker, int inStrength, IngredientsType inIngredient, int inMovesToJump, int inMaxIngredients, bool inNoisy)
	{
		BLOCKER_ID = inBlocker;
		STRENGTH = inStrength;
		INGREDIENT_TYPE = inIngredient;
		MOVE_TO_JUMP = inMovesToJump;
		MAX_INGREDIENT = inMaxIngredients;
		NOISY = inNoisy;
	}
}
