using UnityEngine;

public class SameIngredientData
{
	public int chefId;
	public bool isUnlock;
	public Sprite ringSprite;
	public bool isSpecialChef;

	/// <summary>
	/// A plain holder: every field stays public and can be changed later.
	/// </summary>
	public SameIngredientData(int inChefId, bool inIsUnlock, Sprite inRingSprite, bool inIsSpecialChef)
	{
		chefId = inChefId;
		isUnlock = inIsUnlock;
		ringSprite = inRingSprite;
		isSpecialChef = inIsSpecialChef;
	}
}
