/// <summary>
/// One upgrade step of a chef: its upgrade and evolve levels and the player level from which the chef holds it.
/// </summary>
public class ChefProDetails
{
	public int upLevel;
	public int evoLevel;
	public int thresholudLevel;
	public int chefId;

	public ChefProDetails(int inUpgradeLevel, int inEvolveLevel, int inThresholdLevel, int inChefId)
	{
		upLevel = inUpgradeLevel;
		evoLevel = inEvolveLevel;
		thresholudLevel = inThresholdLevel;
		chefId = inChefId;
	}
}
