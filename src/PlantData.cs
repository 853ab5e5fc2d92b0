/*
 * State of one plant: no ingredient, strength 3 and 3 tomatoes to spawn by default, and not grown.
 */
using Remy;

public class PlantData
{
	public IngredientsType m_ingredientType = IngredientsType.eNone;
	public int m_totalStrength = 3;
	public int m_totalTomatoToSpawn = 3;
	public bool m_grownUp;
}
