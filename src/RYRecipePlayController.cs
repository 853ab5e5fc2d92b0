using System;
using System.Collections.Generic;
using DG.Tweening;
using Remy;
using UnityEngine;

/// <summary>
/// The recipes of a level, one after another on the kitchen appliance (made by GameSceneManager as
/// "Recipe_Controller"): sets each recipe up with the hit points it needs, plays its drops as ingredients fall in,
/// and serves it when the kitchen says it is cooked.
/// </summary>
public class RYRecipePlayController : MonoBehaviour
{
	#region VARIABLES

	private const string kRecipePrefabPath = "GamePlay/Recipe" ;
	private const float kDropDuration = 0.6f ;
	private const float kServeDuration = 1.0f ;

	private RYRecipeAnimation	mCurrentRecipe ;
	private int					mCurrentRecipeId = -1 ;
	private bool				mIsGoalOrientedDropPlaying ;
	private readonly List< RYRecipeAnimation > mRecipes = new List< RYRecipeAnimation >();

	#endregion

	#region PROPERTIES

	public RYRecipeAnimation CURRENT_RECIPE { get { return mCurrentRecipe ; } }

	/// <summary>
	/// The level ends on a basket (collect) recipe: nothing is left to cook after it.
	/// </summary>
	public bool BASKET_IS_LAST
	{
		get{ return mCurrentRecipe != null && mCurrentRecipe.mRecipeType == RecipeType.eBasket && RYGamePlayer.SharedInstance().getCurrentRecipe() == null ;}
	}

	public bool IS_GOAL_ORIENTED_DROP_PLAYING { get { return mIsGoalOrientedDropPlaying ; } }

	#endregion

	#region SETUP

	/// <summary>
	/// Puts the level's first recipe on the appliance; in the intro cut scene it drops in differently.
	/// </summary>
	public void InitializeRecipe( bool inIsIntroCutScene = false, bool inIsCutSceneSecond = false )
	{
		GoalDetail recipeGoal = RYGamePlayer.SharedInstance().getCurrentRecipe();
		if( recipeGoal == null )
		{
			List< int > recipeIds = RYGamePlayer.SharedInstance().GetAllRecipesIDsOfCurrentLevel();
			if( recipeIds == null || recipeIds.Count == 0 )
			{
				return ;
			}
			ShowRecipe( recipeIds[ 0 ], inIsIntroCutScene, inIsCutSceneSecond );
			return ;
		}
		ShowRecipe( recipeGoal.SubType, inIsIntroCutScene, inIsCutSceneSecond );
	}

	private void ShowRecipe( int inRecipeId, bool inIsIntroCutScene, bool inIsCutSceneSecond )
	{
		mCurrentRecipeId = inRecipeId ;
		RecipeType recipeType = (RecipeType)ToInt( RYRecipeDetailManager.SharedInstance().GetRecipeDataFromParam( inRecipeId, RecipeParam.eRecipeType ), (int)RecipeType.eBasket );
		RYRecipeAnimation recipe = CreateRecipe( inRecipeId );
		recipe.AssignRecipeProperties( recipeType, inRecipeId );
		object skin = RYRecipeDetailManager.SharedInstance().GetRecipeDataFromParam( inRecipeId, RecipeParam.eRecipeSkinName );
		if( skin != null )
		{
			recipe.ChangeRecipeSkin( skin.ToString() );
		}
		mCurrentRecipe = recipe ;
		StartCoroutine( recipe.ResetRecipeObject( inIsIntroCutScene, inIsCutSceneSecond ) );
		PlayIdleOnCurrentRecipe();

		GameSceneManager scene = GameSceneManager.SharedInstance();
		if( scene != null && scene.mEnvtSystem != null )
		{
			RecipeComplexityLevel complexity = (RecipeComplexityLevel)ToInt( RYRecipeDetailManager.SharedInstance().GetRecipeDataFromParam( inRecipeId, RecipeParam.eRecipeComplexityLevel ), 0 );
			scene.mEnvtSystem.UpdateRecipieHealth( RecipeHealth( inRecipeId ), complexity, recipeType );
		}
	}

	/// <summary>
	/// The hit points a recipe needs: the level's target hit points shared among its recipes by their complexity.
	/// </summary>
	private static int RecipeHealth( int inRecipeId )
	{
		List< int > recipeIds = RYGamePlayer.SharedInstance().GetAllRecipesIDsOfCurrentLevel();
		double totalRate = 0 ;
		for( int i = 0; recipeIds != null && i < recipeIds.Count; i++ )
		{
			totalRate += ComplexityRate( recipeIds[ i ] );
		}
		if( totalRate <= 0 )
		{
			totalRate = 1 ;
		}
		double health = RYGridConfigManger.Instance().GetTargetHitPoint() * ComplexityRate( inRecipeId ) / totalRate ;
		return Mathf.Max( 1, (int)Math.Round( health ) );
	}

	private static double ComplexityRate( int inRecipeId )
	{
		RecipeComplexityLevel complexity = (RecipeComplexityLevel)ToInt( RYRecipeDetailManager.SharedInstance().GetRecipeDataFromParam( inRecipeId, RecipeParam.eRecipeComplexityLevel ), 0 );
		return RYConfigManager.SharedInstance().GetComplexityRateForLevel( complexity );
	}

	/// <summary>
	/// A recipe object from the recipe prefab, or built with the parts RYRecipeAnimation uses when there is none.
	/// </summary>
	private RYRecipeAnimation CreateRecipe( int inRecipeId )
	{
		GameObject prefab = Resources.Load< GameObject >( kRecipePrefabPath );
		GameObject recipeObject ;
		if( prefab != null && prefab.GetComponent< RYRecipeAnimation >() != null )
		{
			recipeObject = Instantiate( prefab, transform );
		}
		else
		{
			recipeObject = new GameObject();
			recipeObject.transform.SetParent( transform, false );
			recipeObject.AddComponent< Spine.Unity.SkeletonAnimation >();
			RYRecipeAnimation built = recipeObject.AddComponent< RYRecipeAnimation >();
			built.mRenderer = recipeObject.GetComponent< MeshRenderer >() ?? recipeObject.AddComponent< MeshRenderer >();
			built.mOverlay = Child( recipeObject, "Overlay" ).AddComponent< SpriteRenderer >();
			built.mSmoke = Child( recipeObject, "Smoke" ).AddComponent< ParticleSystem >();
			built.mBubble = Child( recipeObject, "Bubble" );
			built.mFinishEffect = Child( recipeObject, "FinishEffect" );
		}
		recipeObject.name = "Recipe_" + inRecipeId ;
		RYRecipeAnimation recipe = recipeObject.GetComponent< RYRecipeAnimation >();
		mRecipes.Add( recipe );
		return recipe ;
	}

	private static GameObject Child( GameObject inParent, string inName )
	{
		GameObject child = new GameObject( inName );
		child.transform.SetParent( inParent.transform, false );
		return child ;
	}

	private static int ToInt( object inValue, int inDefault )
	{
		return inValue != null ? Convert.ToInt32( inValue ) : inDefault ;
	}

	public Vector3 GetPositionOfCurrentRecipe()
	{
		return mCurrentRecipe != null ? mCurrentRecipe.transform.position : transform.position ;
	}

	#endregion

	#region ANIMATIONS

	public void PlayIdleOnCurrentRecipe()
	{
		PlayOnCurrentRecipe( RecipeAnimationStatus.eRecipeIdle, true, null );
	}

	/// <summary>
	/// An ingredient fell into the recipe: it plays its drop and goes back to idle.
	/// </summary>
	public void PlayDropAnimOnCurrentRecipe()
	{
		if( mCurrentRecipe == null )
		{
			return ;
		}
		mIsGoalOrientedDropPlaying = RYGamePlayer.SharedInstance().IsGoalSpecificRecipe( mCurrentRecipe.mRecipeType );
		PlayOnCurrentRecipe( RecipeAnimationStatus.eRecipeDrop, false, null );
		RYRecipeAnimation recipe = mCurrentRecipe ;
		DOVirtual.DelayedCall( kDropDuration, () =>
		{
			mIsGoalOrientedDropPlaying = false ;
			if( recipe != null && recipe == mCurrentRecipe )
			{
				PlayIdleOnCurrentRecipe();
			}
		}, false );
	}

	private void PlayOnCurrentRecipe( RecipeAnimationStatus inStatus, bool inLoop, Action< bool > inCallback )
	{
		if( mCurrentRecipe == null )
		{
			return ;
		}
		RecipeType recipeType = mCurrentRecipe.mRecipeType ;
		int collected = RYGamePlayer.SharedInstance().AchievedGoalCountForRecipeHealth( recipeType );
		int steps = Mathf.Max( 1, ToInt( RYRecipeDetailManager.SharedInstance().GetRecipeDataFromParam( mCurrentRecipeId, RecipeParam.eRecipeDropAnimationCount ), 1 ) );
		mCurrentRecipe.PlayRecipeAnimation( mCurrentRecipeId, string.Empty, inStatus, collected, steps, inLoop, 1f, inCallback );
	}

	public void ResetRecipeAfterCutScene( Ease inEase, float inDuration )
	{
		if( mCurrentRecipe != null )
		{
			mCurrentRecipe.MoveRecipeAfterCutScene( inEase, inDuration );
		}
	}

	public void StartParallaxEffect( float inDelay )
	{
		if( mCurrentRecipe != null )
		{
			mCurrentRecipe.StartParallaxEffect( inDelay );
		}
	}

	#endregion

	#region OBJECTIVES

	/// <summary>
	/// The kitchen finished cooking the current recipe: it is served (its recipe goal goes down) and the next
	/// recipe of the level drops in in its place.
	/// </summary>
	public void UpdateReciepeObjectives()
	{
		if( mCurrentRecipe == null )
		{
			return ;
		}
		RYRecipeAnimation served = mCurrentRecipe ;
		PlayOnCurrentRecipe( RecipeAnimationStatus.eRecipeServed, false, null );
		GameEventManager.Instance.onEventRecipeServed( mCurrentRecipeId );
		GoalDetail next = RYGamePlayer.SharedInstance().getCurrentRecipe();
		if( next == null )
		{
			return ;
		}
		DOVirtual.DelayedCall( kServeDuration, () =>
		{
			if( served != null )
			{
				served.gameObject.SetActive( false );
			}
		}, false );
		ShowRecipe( next.SubType, false, false );
	}

	public void DisableRecipe()
	{
		if( mCurrentRecipe != null )
		{
			mCurrentRecipe.gameObject.SetActive( false );
		}
	}

	public void ResetAllRecipes()
	{
		for( int i = 0; i < mRecipes.Count; i++ )
		{
			if( mRecipes[ i ] != null )
			{
				mRecipes[ i ].transform.DOKill();
				Destroy( mRecipes[ i ].gameObject );
			}
		}
		mRecipes.Clear();
		mCurrentRecipe = null ;
		mCurrentRecipeId = -1 ;
	}

	#endregion
}
