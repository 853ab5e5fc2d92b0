using System;
using DG.Tweening;
using Remy;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A chef of the team at work in a level: cooks the ingredient of its colour, and fills its booster meter with
/// each matched ingredient until its booster falls onto the board.
/// </summary>
public class RYChefAnimation : MonoBehaviour
{
	#region VARIABLES

	private const float kMeterFillDuration = 0.3f ;
	private const int kDefaultBoosterTriggerCount = 15 ;

	public RYChefUI mChefModel ;

	[ SerializeField ] private Image	mBoosterMeterFill ;
	[ SerializeField ] private int		mBoosterTriggerCount = kDefaultBoosterTriggerCount ;

	private int				mChefId = -1 ;
	private IngredientsType	mIngredientType = IngredientsType.eNone ;
	private float			mHitPoint ;
	private int				mEvolveLevel ;
	private int				mBoosterProgress ;

	#endregion

	#region PROPERTIES

	public int CHEF_ID { get { return mChefId ; } }

	public IngredientsType INGREDIENT_TYPE { get { return mIngredientType ; } }

	/// <summary>
	/// The chef's cooking speed: the hit points one matched ingredient deals to the recipe.
	/// </summary>
	public float CHEF_HIT_POINT { get { return mHitPoint ; } }

	public int EVOLVE_LEVEL { get { return mEvolveLevel ; } }

	/// <summary>
	/// How many matched ingredients fill the booster meter.
	/// </summary>
	public int BOOSTER_TRIGGER_COUNT { get { return Mathf.Max( 1, mBoosterTriggerCount ); } }

	public int BOOSTER_PROGRESS { get { return mBoosterProgress ; } }

	public bool IS_BOOSTER_READY { get { return mBoosterProgress >= BOOSTER_TRIGGER_COUNT ; } }

	#endregion

	#region SETUP

	private RYChefUI CHEF_MODEL
	{
		get
		{
			if( mChefModel == null )
			{
				GameObject model = new GameObject( "ChefModel" );
				model.transform.SetParent( transform, false );
				mChefModel = model.AddComponent< RYChefUI >();
			}
			return mChefModel ;
		}
	}

	private Image METER_FILL
	{
		get
		{
			if( mBoosterMeterFill == null )
			{
				GameObject meter = new GameObject( "BoosterMeter" );
				meter.transform.SetParent( transform, false );
				mBoosterMeterFill = meter.AddComponent< Image >();
				mBoosterMeterFill.type = Image.Type.Filled ;
			}
			return mBoosterMeterFill ;
		}
	}

	/// <summary>
	/// Takes a chef of the team: its skeleton, its ingredient and its strength at its upgrade and evolve level.
	/// </summary>
	public void AssignChef( int inChefId )
	{
		mChefId = inChefId ;
		object ingredient = RYChefDetailManager.SharedInstance().GetChefDataFromParam( inChefId, ChefParam.eIngredientType );
		mIngredientType = ingredient != null ? (IngredientsType)Convert.ToInt32( ingredient ) : IngredientsType.eNone ;
		int upgradeLevel = RYUserConfigManager.SharedInstance().GetChefUpgradeLevel( (ChefType)inChefId );
		mEvolveLevel = RYUserConfigManager.SharedInstance().GetChefEvolveLevel( (ChefType)inChefId );
		mHitPoint = RYChefDetailManager.SharedInstance().GetChefUpgradeData( inChefId, ChefParam.eChefHitPoint, upgradeLevel, mEvolveLevel );
		CHEF_MODEL.AssignChefProperties( inChefId );
		PlayChefAnimation( ChefAnimationStatus.eIdleAnim, true );
		UpdateBoosterProgressCount( 0 );
		UpdateProgressiveMeter( 0 );
	}

	#endregion

	#region ANIMATION

	public void PlayChefAnimation( ChefAnimationStatus inStatus, bool inLoop, Action< bool > inCallback = null )
	{
		CHEF_MODEL.PlayChefAnimation( inStatus, inLoop, 1f, inCallback );
	}

	/// <summary>
	/// Plays an animation once and goes back to idle.
	/// </summary>
	public void PlayChefAnimationThenIdle( ChefAnimationStatus inStatus )
	{
		bool backToIdle = false ;
		PlayChefAnimation( inStatus, false, ( bool inDone ) =>
		{
			if( !backToIdle )
			{
				backToIdle = true ;
				PlayChefAnimation( ChefAnimationStatus.eIdleAnim, true );
			}
		} );
	}

	public void UpdateColorOfChef( Color inColor )
	{
		SkeletonGraphic graphic = CHEF_MODEL.GetComponent< SkeletonGraphic >();
		if( graphic != null )
		{
			graphic.color = inColor ;
		}
	}

	#endregion

	#region BOOSTER METER

	public void UpdateBoosterProgressCount( int inCount )
	{
		mBoosterProgress = Mathf.Clamp( inCount, 0, BOOSTER_TRIGGER_COUNT );
	}

	/// <summary>
	/// Fills the meter to inCount of BOOSTER_TRIGGER_COUNT.
	/// </summary>
	public void UpdateProgressiveMeter( int inCount )
	{
		Image fill = METER_FILL ;
		fill.DOKill();
		float target = Mathf.Clamp01( (float)inCount / BOOSTER_TRIGGER_COUNT );
		DOTween.To( () => fill.fillAmount, ( float inValue ) => fill.fillAmount = inValue, target, kMeterFillDuration ).SetTarget( fill );
	}

	public float GetBoosterMeterValue()
	{
		return (float)mBoosterProgress / BOOSTER_TRIGGER_COUNT ;
	}

	public void SetBoosterMeterVisible( bool inVisible )
	{
		METER_FILL.gameObject.SetActive( inVisible );
	}

	public void DeleteBoosterMeter()
	{
		if( mBoosterMeterFill != null )
		{
			Destroy( mBoosterMeterFill.gameObject );
			mBoosterMeterFill = null ;
		}
	}

	#endregion
}
