/*
 * Names the booster bits of a cell as the booster pop-up calls them. Each equals an
 * IngredientBoosters value, so the two enums can be cast into each other.
 */
using Remy;

public class RYBoosterPopup
{
	/// <summary>
	/// The booster bits of a cell (BoosterData.m_boosterIndex) by the names the booster pop-up gives them.
	/// </summary>
	[System.Flags]
	public enum RYBoosterIndexes
	{
		Booster_RowBooster = IngredientBoosters.eHorizontalBooster,
		Booster_ColummBooster = IngredientBoosters.eVerticalBooster,
		Booster_Bomber = IngredientBoosters.eBomberBooster,
		/// <summary>
		/// Shares its value with Booster_Bomber, so Enum.ToString may print either name for that
		/// bit and the two can't be told apart.
		/// </summary>
		Booster_Marmalade_CandyBooster = IngredientBoosters.eBomberBooster,
		Booster_CrossBlaster = IngredientBoosters.eCrossBlaster,
		Booster_SideBlaster = IngredientBoosters.eDiagonalBooster,
		Booster_QuaffleBooster = IngredientBoosters.eExtraMatchBooster,
		Booster_Magical_Hat = IngredientBoosters.eMagicalHatBooster,
		Booster_Elf = IngredientBoosters.eElfBooster,
		Booster_Marmalade_DoubleCandyBooster = IngredientBoosters.eCrossBooster,
		Booster_WaffleBooster = IngredientBoosters.eXcrossBooster,
		Booster_BlastBooster = IngredientBoosters.eBomberEffect,
		Booster_BroomStick = IngredientBoosters.eWildCard
	}
}
