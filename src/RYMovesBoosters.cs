using Remy;

/// <summary>
/// Booster bits that change how the cells a move booster reaches are blasted.
/// </summary>
public static class RYMovesBoosters
{
	public const int BLAST_BOOSTER = (int)IngredientBoosters.eBomberBooster;
}
