/*
 * Holds the fixed data of one large blocker, built from config lists of boxed numbers that are
 * converted to IngredientsType values and counts. The constructor always fills exactly kMaxBottles
 * essence bottles.
 */
using System;
using System.Collections.Generic;
using Remy;

public class RYLargeBlockerDetails
{
	private const int kMaxBottles = 6;

	private EssenceBottle[] mEssenceBottles;

	public IngredientBlockers ID { get; private set; }
	public int STRENGTH { get; private set; }
	public int UNIQUE_ID { get; private set; }
	public IngredientsType COLLLECTIBLE_TYPE { get; private set; }
	public List<IngredientsType> INGREDIENT_ORDER { get; private set; }
	public LargeBlockerSize BLOCKER_SIZE { get; private set; }

	public EssenceBottle[] ESSENCE_BOTTLES
	{
		// Returns a new array on each call, so replacing an element in it leaves this object's
		// bottles unchanged.
		get { return (EssenceBottle[])mEssenceBottles.Clone(); }
	}

	public RYLargeBlockerDetails(IngredientBlockers inId, int inStrength, int inUniqueId, IngredientsType inCollectibleType, List<object> inIngredientOrder,
		List<object> inBottleOrder, List<object> inBottleStrengthOrder, LargeBlockerSize inSize)
	{
		ID = inId;
		STRENGTH = inStrength;
		UNIQUE_ID = inUniqueId;
		COLLLECTIBLE_TYPE = inCollectibleType;
		BLOCKER_SIZE = inSize;
		// With no ingredient order in the config, INGREDIENT_ORDER stays null.
		if (inIngredientOrder != null)
		{
			INGREDIENT_ORDER = new List<IngredientsType>();
			for (int i = 0; i < inIngredientOrder.Count; i++)
			{
				INGREDIENT_ORDER.Add((IngredientsType)Convert.ToInt32(inIngredientOrder[i]));
			}
		}
		mEssenceBottles = new EssenceBottle[kMaxBottles];
		for (int i = 0; i < kMaxBottles; i++)
		{
			IngredientsType bottleType = (inBottleOrder != null && i < inBottleOrder.Count) ? (IngredientsType)Convert.ToInt32(inBottleOrder[i]) : IngredientsType.eNone;
			int bottleCount = (inBottleStrengthOrder != null && i < inBottleStrengthOrder.Count) ? Convert.ToInt32(inBottleStrengthOrder[i]) : 0;
			// Slots past the end of either list become eNone or 0, and an eNone bottle always gets
			// 0: types [3] with strengths [] give bottle 0 type 3 with count 0, and five empty
			// bottles.
			mEssenceBottles[i] = new EssenceBottle(bottleType, bottleType == IngredientsType.eNone ? 0 : bottleCount);
		}
	}
}
