using Remy;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// Finds the spine data of chefs (chef skeleton bundle) and recipes (each recipe's bundle), falling back on Resources,
/// and names the recipe animations of the common naming convention.
/// </summary>
public class RYSpineAnimationController
{
    #region VARIABLES

    private const string kSkeletonDataSuffix = "_SkeletonData";
    private const string kChefResourceFolder = "Chefs/";
    private const string kRecipeResourceFolder = "Recipes/";

    private static RYSpineAnimationController mGlobalRef;

    #endregion

    public static RYSpineAnimationController SharedInstance()
    {
        if (mGlobalRef == null)
        {
            mGlobalRef = new RYSpineAnimationController();
        }
        return mGlobalRef;
    }

    static string AssetName(string inEnumName)
    {
        return inEnumName.Substring(1).ToLowerInvariant() + kSkeletonDataSuffix;
    }

    SkeletonDataAsset FindSkeletonData(RemyAssetBundleType inBundle, string inAssetName, string inResourceFolder)
    {
        SkeletonDataAsset asset = RYAssetBundleManager.SharedInstance().getAssetFromAssetBundle(inBundle, inAssetName) as SkeletonDataAsset;
        if (asset == null)
        {
            asset = Resources.Load<SkeletonDataAsset>(inResourceFolder + inAssetName);
        }
        return asset;
    }

    public SkeletonDataAsset GetChefSpineAnimationAsset(ChefType inChef)
    {
        return FindSkeletonData(RemyAssetBundleType.eChefSkeletonDataAssetBundle, AssetName(inChef.ToString()), kChefResourceFolder);
    }

    public SkeletonDataAsset GetRecipeSpineAnimationAsset(RecipeType inRecipe)
    {
        return FindSkeletonData((RemyAssetBundleType)(int)inRecipe, AssetName(inRecipe.ToString()), kRecipeResourceFolder);
    }

    /// <summary>
    /// The animation of a recipe state under the common convention: idle, drop, served, finish.
    /// </summary>
    public string GetRecipeAnimationName(RecipeAnimationStatus inState)
    {
        switch (inState)
        {
            case RecipeAnimationStatus.eRecipeDrop:
                return "drop";
            case RecipeAnimationStatus.eRecipeServed:
                return "served";
            case RecipeAnimationStatus.eRecipeFinish:
                return "finish";
            default:
                return "idle";
        }
    }
}
