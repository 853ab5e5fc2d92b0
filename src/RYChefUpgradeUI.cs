/*
 * Shows one chef on the upgrade panel. InitializeScreen records the chef, picks between this panel
 * and the info panel, loads the chef into the centre spine and fills the texts. RefreshDetails
 * takes the level, cooking speed, booster name, next upgrade cost and the upgrade button's
 * visibility from RYUserConfigManager and RYChefDetailManager. It runs again after an upgrade or a
 * closed pop-up. OnClickUpgrade spends stars, saves the new level and reloads the chef, and
 * mIsAnimating keeps it from acting while the panel scales in.
 */
using System.Collections.Generic;
using DG.Tweening;
using Remy;
using Remy.UserInterface;
using TMPro;
using UnityEngine;

/// <summary>
/// The upgrade panel of the chef screen: the chosen chef in the centre, its level, cooking speed and booster,
/// and the button that upgrades it for stars.
/// </summary>
public class RYChefUpgradeUI : MonoBehaviour
{
	#region VARIABLES

	private const float kPanelDuration = 0.3f ;

	[ SerializeField ] private RYChefUI			mCenterChef ;
	[ SerializeField ] private RectTransform	mPanel ;
	[ SerializeField ] private GameObject		mUpgradeButton ;
	[ SerializeField ] private TextMeshProUGUI	mLevelText ;
	[ SerializeField ] private TextMeshProUGUI	mCookingSpeedText ;
	[ SerializeField ] private TextMeshProUGUI	mBoosterText ;
	[ SerializeField ] private TextMeshProUGUI	mUpgradeCostText ;
	[ SerializeField ] private RYChefInfoUI		mChefInfoUI ;

	/// <summary>
	/// -1 means no chef yet; OnPopUpClosed and OnClickUpgrade do nothing while it holds.
	/// </summary>
	private int				mChefId = -1 ;
	private bool			mIsAnimating ;

	#endregion

	public int CURRENT_CHEF { get { return mChefId ; } }

	/// <summary>
	/// Uses the assigned chef, else the first RYChefUI among the children with inactive ones
	/// included, else creates one, so callers always get a spine to load.
	/// </summary>
	private RYChefUI CENTER_CHEF
	{
		get
		{
			if( mCenterChef == null )
			{
				mCenterChef = GetComponentInChildren< RYChefUI >( true );
				if( mCenterChef == null )
				{
					GameObject chef = new GameObject( "CenterChef" );
					chef.transform.SetParent( transform, false );
					mCenterChef = chef.AddComponent< RYChefUI >();
				}
			}
			return mCenterChef ;
		}
	}

	public void InitializeScreen( int inChefId, IngredientsType inIngredient, bool inIsBypass )
	{
		mChefId = inChefId ;
		// Bypass shows the info panel in place of this one and sets its IS_BYPASS flag.
		gameObject.SetActive( !inIsBypass );
		if( mChefInfoUI != null )
		{
			mChefInfoUI.IS_BYPASS = inIsBypass ;
			mChefInfoUI.gameObject.SetActive( inIsBypass );
		}
		CENTER_CHEF.AssignChefProperties( inChefId );
		RefreshDetails();
	}

	/// <summary>
	/// The panel comes in under the chef (or the info panel opens, when bypassing).
	/// </summary>
	public void CenterImageAnimated( bool inIsBypassToInfoScreen, bool inInstant )
	{
		KillAllTweens();
		if( inIsBypassToInfoScreen )
		{
			if( mChefInfoUI != null )
			{
				mChefInfoUI.gameObject.SetActive( true );
			}
			return ;
		}
		gameObject.SetActive( true );
		if( inInstant )
		{
			mPanel.localScale = Vector3.one ;
			return ;
		}
		// Set before the tween and cleared when it completes; KillAllTweens also clears it,
		// because a killed tween does not complete here.
		mIsAnimating = true ;
		mPanel.localScale = Vector3.zero ;
		mPanel.DOScale( Vector3.one, kPanelDuration ).SetEase( Ease.OutBack ).OnComplete( () => mIsAnimating = false );
	}

	public void EnableCenterChef( bool inIsBypass )
	{
		CENTER_CHEF.gameObject.SetActive( true );
		CENTER_CHEF.PlayChefAnimation( ChefAnimationStatus.eIdleAnim, true );
	}

	public RYChefUI GetChefForTut()
	{
		return CENTER_CHEF ;
	}

	public GameObject GetUpgradeButton()
	{
		return mUpgradeButton ;
	}

	public bool IsAnimationRunning()
	{
		return mIsAnimating ;
	}

	public void KillAllTweens()
	{
		mPanel.DOKill();
		mIsAnimating = false ;
	}

	/// <summary>
	/// A pop-up over the chef screen closed (a purchase may have changed the stars or the chef).
	/// </summary>
	public void OnPopUpClosed()
	{
		if( mChefId != -1 )
		{
			RefreshDetails();
		}
	}

	/// <summary>
	/// The upgrade button: spends the stars of the next upgrade step and upgrades the chef.
	/// </summary>
	public void OnClickUpgrade()
	{
		if( mChefId == -1 || mIsAnimating )
		{
			return ;
		}
		// next[1] goes where the upgrade level is passed and next[0] where the evolve level is
		// passed, the same argument order RefreshDetails uses with the current levels.
		List< int > next = RYUserConfigManager.SharedInstance().GetChefNextUpgradeLevel( (ChefType)mChefId );
		int cost = RYChefDetailManager.SharedInstance().GetChefUpgradeData( mChefId, ChefParam.eChefCurrencyValue, next[ 1 ], next[ 0 ] );
		long stars = RYUserConfigManager.SharedInstance().GetUserBalance( CurrencyType.eStars );
		// Short of stars: the star shop opens with the chef screen as its return state, and
		// nothing is saved or spent.
		if( stars < cost )
		{
			RYUserInterfaceManager.SharedInstance().DisplayUserInterface( UserInterfaceStates.ShopStarUIScreen, new RYUserInterface.UserInterfaceCommunicationData( UserInterfaceStates.ChefDescriptionScreen, AlertStatus.eNuetral ) );
			return ;
		}
		// The level is saved before AssignChefProperties, so the reloaded booster range uses it,
		// and before RefreshDetails, so the texts show the new level and the following cost.
		RYUserConfigManager.SharedInstance().SaveChefUpgradeLevel( (ChefType)mChefId, next[ 1 ], next[ 0 ] );
		RYUserConfigManager.SharedInstance().SetUserBalance( CurrencyType.eStars, stars - cost, true );
		CENTER_CHEF.AssignChefProperties( mChefId );
		CENTER_CHEF.PlayChefAnimation( ChefAnimationStatus.eDanceAnim, false, 1f, ( bool inDone ) => CENTER_CHEF.PlayChefAnimation( ChefAnimationStatus.eIdleAnim, true ) );
		RefreshDetails();
		RYChefDescriptionScreen screen = GetComponentInParent< RYChefDescriptionScreen >();
		if( screen != null )
		{
			screen.OnPromoteClicked();
		}
	}

	private void RefreshDetails()
	{
		int upgradeLevel = RYUserConfigManager.SharedInstance().GetChefUpgradeLevel( (ChefType)mChefId );
		int evolveLevel = RYUserConfigManager.SharedInstance().GetChefEvolveLevel( (ChefType)mChefId );
		// Shown one-based: a stored level of 0 reads 1.
		mLevelText.text = ( upgradeLevel + 1 ).ToString();
		mCookingSpeedText.text = RYChefDetailManager.SharedInstance().GetChefUpgradeData( mChefId, ChefParam.eChefHitPoint, upgradeLevel, evolveLevel ).ToString();
		// A booster range of 1 maps to detail index 0, and the clamp keeps a range of 0 from
		// giving -1. This needs CENTER_CHEF already loaded, which InitializeScreen and
		// OnClickUpgrade do before calling here.
		int rangeIndex = Mathf.Max( 0, CENTER_CHEF.BOOSTER_RANGE - 1 );
		mBoosterText.text = RYChefDetailManager.SharedInstance().GetBoosterDetails( CENTER_CHEF.CHEF_BOOSTER, BoosterParam.eName, rangeIndex );
		List< int > next = RYUserConfigManager.SharedInstance().GetChefNextUpgradeLevel( (ChefType)mChefId );
		mUpgradeCostText.text = RYChefDetailManager.SharedInstance().GetChefUpgradeData( mChefId, ChefParam.eChefCurrencyValue, next[ 1 ], next[ 0 ] ).ToString();
		// The upgrade button shows only for an unlocked chef.
		mUpgradeButton.SetActive( RYChefDetailManager.SharedInstance().IsCharacterUnlocked( mChefId ) );
	}
}
