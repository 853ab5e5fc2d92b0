/*
 * A count of one ingredient type, copied by value.
 */
using Remy;

public struct EssenceBottle
{
	public IngredientsType mIngType;
	public int mCount;

	public EssenceBottle(IngredientsType inIngType, int inCount)
	{
		mIngType = inIngType;
		mCount = inCount;
	}
}
