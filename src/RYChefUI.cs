using System;
using Remy;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// A chef (or the chef-like witch of the daily bonus) as a UI spine: takes the chef's skeleton and booster
/// from the chef details and plays the chef animations.
/// </summary>
public class RYChefUI : RYSpineAnimationUIModel
{
	#region VARIABLES

	private IngredientBoosters		mChefBooster ;
	private int						mBoosterRange ;

	#endregion

	#region PROPERTIES

	public IngredientBoosters CHEF_BOOSTER { get { return mChefBooster ; } }

	/// <summary>
	/// The range of the chef's booster at the chef's upgrade and evolve level (1 and up).
	/// </summary>
	public int BOOSTER_RANGE { get { return mBoosterRange ; } }

	#endregion

	#region FUNCTIONS

	/// <summary>
	/// The name of a chef animation in the chef skeletons.
	/// </summary>
	public static string GetChefAnimationName( ChefAnimationStatus inStatus )
	{
		switch( inStatus )
		{
			case ChefAnimationStatus.eBoosterAnim:	return "booster" ;
			case ChefAnimationStatus.eCookingAnim:	return "cooking" ;
			case ChefAnimationStatus.eDanceAnim:	return "dance" ;
			case ChefAnimationStatus.eExcite:		return "excite" ;
			case ChefAnimationStatus.eTutHappy:		return "tut_happy" ;
			default:								return "idle" ;
		}
	}

	public void AssignChefProperties( int inChefId )
	{
		SkeletonDataAsset asset = RYSpineAnimationController.SharedInstance().GetChefSpineAnimationAsset( (ChefType)inChefId );
		AssignSpine( asset );
		object booster = RYChefDetailManager.SharedInstance().GetChefDataFromParam( inChefId, ChefParam.eBoosterType );
		mChefBooster = booster != null ? (IngredientBoosters)Convert.ToInt32( booster ) : IngredientBoosters.eNone ;
		int upgradeLevel = RYUserConfigManager.SharedInstance().GetChefUpgradeLevel( (ChefType)inChefId );
		int evolveLevel = RYUserConfigManager.SharedInstance().GetChefEvolveLevel( (ChefType)inChefId );
		mBoosterRange = RYChefDetailManager.SharedInstance().GetChefUpgradeData( inChefId, ChefParam.eBoosterRange, upgradeLevel, evolveLevel );
	}

	/// <summary>
	/// Shows the ingredient (with its booster look) that a chef works with, in place of a chef.
	/// </summary>
	public void AssignIngredientProperties( IngredientsType inIngredient, ChefType inChef )
	{
		AssignSpine( RYCellDisplayManager.SharedInstance().getSkeletonDataForCell( inIngredient, RYGridConfigManger.Instance().getCurrentLevelIngredientSet() ) );
	}

	public void setSkeletonModelNull()
	{
		AnimationModel = null ;
	}

	public void PlayChefAnimation( ChefAnimationStatus inStatus, bool inLoop = false, float inTimeScale = 1f, Action< bool > inCallback = null, bool inSetUpPose = true )
	{
		PlayAnimation( GetChefAnimationName( inStatus ), inCallback, inLoop, inTimeScale, inSetUpPose );
	}

	/// <summary>
	/// Plays an animation of the skeleton by its own name; inRestart starts it over when it is already playing.
	/// </summary>
	public void PlayIngredientAnimation( string inAnimationName, bool inLoop, float inTimeScale = 1f, Action< bool > inCallback = null, bool inRestart = true, bool inSetUpPose = true )
	{
		if( !inRestart && getCurrentAnimationName() == inAnimationName )
		{
			return ;
		}
		PlayAnimation( inAnimationName, inCallback, inLoop, inTimeScale, inSetUpPose );
	}

	#endregion
}
