using System.Collections.Generic;
using Remy;

/// <summary>
/// The recipes of the game (Resources/Configs/recipe_details: recipe id → type, complexity, appliance and animation names).
/// </summary>
public class RYRecipeDetailManager
{
	private const string kRecipeConfig = "recipe_details";
	private static RYRecipeDetailManager mGlobalRef;

	private RYRecipeDetailManager()
	{
	}

	public static RYRecipeDetailManager SharedInstance()
	{
		if (mGlobalRef == null)
		{
			mGlobalRef = new RYRecipeDetailManager();
		}
		return mGlobalRef;
	}

	private static string GetKeyFromParam(RecipeParam inParam)
	{
		switch (inParam)
		{
			case RecipeParam.eRecipeType: return "recipe_type";
			case RecipeParam.eRecipeComplexityLevel: return "complexity";
			case RecipeParam.eRecipeApplianceId: return "appliance_id";
			case RecipeParam.eRecipeSkinName: return "skin_name";
			case RecipeParam.eRecipeIdleAnimName: return "idle_anim";
			case RecipeParam.eRecipeIdleAnimationCount: return "idle_anim_count";
			case RecipeParam.eRecipeDropAnimName: return "drop_anim";
			case RecipeParam.eRecipeDropAnimationCount: return "drop_anim_count";
			case RecipeParam.eRecipeServedAnimName: return "served_anim";
			case RecipeParam.eRecipeFinishAnimName: return "finish_anim";
			case RecipeParam.eGoalRecipeFinishAnimName: return "goal_finish_anim";
		}
		return null;
	}

	/// <summary>
	/// One value of a recipe, or null when the recipe or the value is not in the config.
	/// </summary>
	public object GetRecipeDataFromParam(int inRecipeId, RecipeParam inParam)
	{
		Dictionary<string, object> recipes = RYConfigManager.SharedInstance().GetConfigFile(kRecipeConfig);
		Dictionary<string, object> recipe = recipes.ContainsKey(inRecipeId.ToString()) ? recipes[inRecipeId.ToString()] as Dictionary<string, object> : null;
		string key = GetKeyFromParam(inParam);
		return recipe != null && key != null && recipe.ContainsKey(key) ? recipe[key] : null;
	}
}
