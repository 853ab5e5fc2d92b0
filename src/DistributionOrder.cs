/*
 * Pairs a position in a list with the ingredient to place there.
 */
using Remy;

public class DistributionOrder
{
	public int m_indexInList;
	public IngredientsType m_ingredientToPlace;

	public DistributionOrder(int inIndexInList, IngredientsType inIngredient)
	{
		m_indexInList = inIndexInList;
		m_ingredientToPlace = inIngredient;
	}
}
