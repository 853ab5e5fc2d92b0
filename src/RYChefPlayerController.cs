using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Remy;
using Remy.UserInterface;
using UnityEngine;

/// <summary>
/// The team of chefs in a level (made by GameSceneManager as "Chef_Controller"): one chef for each ingredient
/// colour, which cooks what the player matches, drops its booster on the board when its meter is full, and dances
/// when the level is won.
/// </summary>
public class RYChefPlayerController : MonoBehaviour
{
	#region VARIABLES

	/// <summary>
	/// Chefs sit in one row centred on this object, kChefSpacing apart at height kChefRowY (see
	/// GenerateChefs).
	/// </summary>
	private const float kChefSpacing = 1.6f ;
	private const float kChefRowY = -4.2f ;
	private const float kChefEnableDelay = 0.1f ;
	private const float kChefEnableDuration = 0.3f ;
	private const float kDanceDuration = 2.0f ;
	private const float kLevelEndEffectDuration = 1.5f ;
	private const float kBoosterFallDuration = 0.5f ;
	private const float kGridWaitLimit = 10f ;

	public List< RYChefAnimation > mChefGenerated = new List< RYChefAnimation >();

	private RYChefAnimation	mCurrentChef ;
	private bool			mIsGridOverlayActive ;
	private bool			mAreChefsActive = true ;

	#endregion

	#region PROPERTIES

	/// <summary>
	/// The chef of the last match.
	/// </summary>
	public RYChefAnimation CURRENT_CHEF { get { return mCurrentChef ; } }

	public bool IS_GRID_OVERLAY_ACTIVE
	{
		get{ return mIsGridOverlayActive ;}
		set{ mIsGridOverlayActive = value ;}
	}

	#endregion

	#region TEAM

	/// <summary>
	/// Makes the chefs of the team chosen for the level (the unlocked chefs when none was chosen).
	/// </summary>
	public void GenerateChefs()
	{
		// Only chosen chefs that are unlocked are kept. Locked ones are dropped without a
		// replacement here.
		List< int > chefIds = new List< int >();
		foreach( int chefId in RYGamePlayer.SharedInstance().CurrentChefList )
		{
			if( RYChefDetailManager.SharedInstance().IsCharacterUnlocked( chefId ) )
			{
				chefIds.Add( chefId );
			}
		}
		List< int > unlockedChefs = RYChefDetailManager.SharedInstance().GetUnlcokedChefsTillLevel( RYGamePlayer.SharedInstance().CURRENT_LEVEL );
		// An empty team, or a tutorial-chef level with fewer than six unlocked chefs, takes the
		// unlocked chefs as they are. When there are none the team is empty.
		if( chefIds.Count == 0 || ( RYGridConfigManger.Instance().ShouldHaveTutorialChefCheck() && unlockedChefs != null && unlockedChefs.Count < 6 ) )
		{
			chefIds = unlockedChefs ?? new List< int >();
		}
		else if( unlockedChefs != null )
		{
			// Otherwise the team is filled up with unlocked chefs whose ingredient no member
			// covers yet. Equals compares the boxed ingredient values. chefIds grows inside the
			// loop, so of two unlocked chefs with the same new ingredient only the first joins.
			foreach( int chefId in unlockedChefs )
			{
				object ingredient = RYChefDetailManager.SharedInstance().GetChefDataFromParam( chefId, ChefParam.eIngredientType );
				if( !chefIds.Exists( ( int inId ) => Equals( RYChefDetailManager.SharedInstance().GetChefDataFromParam( inId, ChefParam.eIngredientType ), ingredient ) ) )
				{
					chefIds.Add( chefId );
				}
			}
		}
		// The final team is handed to the player before any chef object exists.
		RYGamePlayer.SharedInstance().UpdateCurrentLevelChefs( chefIds, true );

		for( int i = 0; i < chefIds.Count; i++ )
		{
			GameObject chefObject = new GameObject( "Chef_" + chefIds[ i ] );
			chefObject.transform.SetParent( transform, false );
			// Centred offsets: with 4 chefs, (i - 1.5) * 1.6 gives x = -2.4, -0.8, 0.8, 2.4.
			chefObject.transform.localPosition = new Vector3( ( i - ( chefIds.Count - 1 ) * 0.5f ) * kChefSpacing, kChefRowY, 0f );
			RYChefAnimation chef = chefObject.AddComponent< RYChefAnimation >();
			chef.AssignChef( chefIds[ i ] );
			mChefGenerated.Add( chef );
		}
	}

	/// <summary>
	/// Find returns the first chef of the ingredient, or null when the team has none.
	/// </summary>
	public RYChefAnimation GetChefObjectFronIngredient( IngredientsType inIngredient )
	{
		return mChefGenerated.Find( ( RYChefAnimation inChef ) => inChef != null && inChef.INGREDIENT_TYPE == inIngredient );
	}

	public Transform GetPositionOfCurrentChef()
	{
		// Before any match there is no current chef, so the team's own transform stands in.
		return mCurrentChef != null ? mCurrentChef.transform : transform ;
	}

	public void setAllChefsVisiblity( bool inVisible )
	{
		ForEachChef( ( RYChefAnimation inChef ) => inChef.gameObject.SetActive( inVisible ) );
	}

	/// <summary>
	/// Greys a chef out for a tutorial step, or brings it back; inChefIdOrIngredient is a chef id or an ingredient type.
	/// </summary>
	public void DeactivateChefForCurrentLevel( int inChefIdOrIngredient, bool inActive )
	{
		ForEachChef( ( RYChefAnimation inChef ) =>
		{
			// The value is compared both as a chef id and as an ingredient number, so it greys
			// every chef that matches either way.
			if( inChef.CHEF_ID == inChefIdOrIngredient || (int)inChef.INGREDIENT_TYPE == inChefIdOrIngredient )
			{
				inChef.UpdateColorOfChef( inActive ? Color.white : Color.gray );
			}
		} );
	}

	/// <summary>
	/// The level is over for the chefs: they all play inStatus and take no more matches.
	/// </summary>
	public void DeactivateAllChefs( ChefAnimationStatus inStatus, bool inLoop )
	{
		// Nothing in this class sets this back to true. The team lives only as long as the level
		// (see DeleteAllBoosterMeter).
		mAreChefsActive = false ;
		ForEachChef( ( RYChefAnimation inChef ) => inChef.PlayChefAnimation( inStatus, inLoop ) );
	}

	#endregion

	#region MATCHES

	/// <summary>
	/// A match of inCount ingredients: their chef cooks them and its booster meter fills; a full meter drops its
	/// booster once the board has settled (CheckForBoosterFall, from the grid's post-fall actions).
	/// </summary>
	public void OnMakingMatch( IngredientsType inIngredient, int inCount )
	{
		RYChefAnimation chef = GetChefObjectFronIngredient( inIngredient );
		// A match of an ingredient with no chef, or after the level ended, changes nothing, not
		// even the current chef.
		if( chef == null || !mAreChefsActive )
		{
			return ;
		}
		mCurrentChef = chef ;
		chef.PlayChefAnimationThenIdle( ChefAnimationStatus.eCookingAnim );
		// The meter grows by the whole match size. The display then reads the new total back from
		// the chef.
		chef.UpdateBoosterProgressCount( chef.BOOSTER_PROGRESS + inCount );
		chef.UpdateProgressiveMeter( chef.BOOSTER_PROGRESS );
	}

	/// <summary>
	/// While the player drags over cells of an ingredient, its chef looks on.
	/// </summary>
	public void PlayChefAttentiveAnimation( IngredientsType inIngredient )
	{
		RYChefAnimation chef = GetChefObjectFronIngredient( inIngredient );
		if( chef != null && mAreChefsActive )
		{
			chef.PlayChefAnimation( ChefAnimationStatus.eExcite, true );
		}
	}

	/// <summary>
	/// The player let go: the chefs stop looking on (a valid match leaves its chef to cook).
	/// </summary>
	public void ResetAllChefs( bool inIsValidMatch )
	{
		if( !mAreChefsActive )
		{
			return ;
		}
		ForEachChef( ( RYChefAnimation inChef ) =>
		{
			// mCurrentChef is set by OnMakingMatch, so that call must come before
			// ResetAllChefs(true) for the cooking chef to be spared.
			if( !inIsValidMatch || inChef != mCurrentChef )
			{
				inChef.PlayChefAnimation( ChefAnimationStatus.eIdleAnim, true );
			}
		} );
	}

	public float GetBoosterMeterValue( IngredientsType inIngredient )
	{
		RYChefAnimation chef = GetChefObjectFronIngredient( inIngredient );
		return chef != null ? chef.GetBoosterMeterValue() : 0f ;
	}

	/// <summary>
	/// Each chef whose meter is full drops its booster on a free cell of its ingredient, once the grid is no longer busy;
	/// then inOnComplete hears whether any booster fell.
	/// </summary>
	public IEnumerator CheckForBoosterFall( Action< bool > inOnComplete )
	{
		RYGridManager grid = GameSceneManager.SharedInstance() != null ? GameSceneManager.SharedInstance().mGridManager : null ;
		float waited = 0f ;
		// Waits for a busy grid for at most kGridWaitLimit (10 s) of frame time, then goes on
		// anyway. With no grid it goes on at once.
		while( grid != null && grid.GRID_BUSY && waited < kGridWaitLimit )
		{
			waited += Time.deltaTime ;
			yield return null ;
		}
		bool anyFell = false ;
		for( int i = 0; i < mChefGenerated.Count; i++ )
		{
			RYChefAnimation chef = mChefGenerated[ i ];
			if( chef == null || !chef.IS_BOOSTER_READY )
			{
				continue ;
			}
			// A chef with no free cell of its ingredient keeps its full meter and is tried again
			// on the next check.
			RYCell cell = FindCellForBooster( grid, chef.INGREDIENT_TYPE );
			if( cell == null )
			{
				continue ;
			}
			chef.PlayChefAnimationThenIdle( ChefAnimationStatus.eBoosterAnim );
			// The booster range is never passed below 1.
			cell.changeBoosterType( (int)chef.mChefModel.CHEF_BOOSTER, Mathf.Max( 1, chef.mChefModel.BOOSTER_RANGE ) );
			cell.updateCellDisplay( true );
			// The meter is emptied only after the booster is on the board.
			chef.UpdateBoosterProgressCount( 0 );
			chef.UpdateProgressiveMeter( 0 );
			anyFell = true ;
			// Boosters drop one at a time, kBoosterFallDuration apart: three ready chefs take 1.5
			// s.
			yield return new WaitForSeconds( kBoosterFallDuration );
		}
		// The callback runs even when nothing fell, so the caller always gets an answer.
		if( inOnComplete != null )
		{
			inOnComplete( anyFell );
		}
	}

	private static RYCell FindCellForBooster( RYGridManager inGrid, IngredientsType inIngredient )
	{
		if( inGrid == null || inGrid.CELL_HOLDER == null )
		{
			return null ;
		}
		List< RYCell > candidates = new List< RYCell >();
		foreach( RYCell cell in inGrid.CELL_HOLDER )
		{
			// A candidate is a normal cell of the chef's own ingredient, with no blocker and no
			// booster yet.
			if( cell != null && cell.CELL_TYPE == CellTypes.eNormal && cell.CELL_INDEX == inIngredient
				&& cell.CELL_BLOCKER == IngredientBlockers.eNone && cell.CELL_BOOSTER == 0 )
			{
				candidates.Add( cell );
			}
		}
		// Random.Range with ints excludes the upper bound, so any candidate can be picked.
		return candidates.Count > 0 ? candidates[ UnityEngine.Random.Range( 0, candidates.Count ) ] : null ;
	}

	#endregion

	#region METERS

	public void DisableAllBoosterMeters()
	{
		ForEachChef( ( RYChefAnimation inChef ) => inChef.SetBoosterMeterVisible( false ) );
	}

	/// <summary>
	/// The level is left (GameSceneManager.ResetGameScene): the meters go, and with them this team; the next level makes its own.
	/// </summary>
	public void DeleteAllBoosterMeter()
	{
		ForEachChef( ( RYChefAnimation inChef ) => inChef.DeleteBoosterMeter() );
		// This object goes too, so no call may follow on this team.
		Destroy( gameObject );
	}

	#endregion

	#region LEVEL FLOW

	/// <summary>
	/// The chefs come in one after another; then the level's intro ends (its tutorial, if any, starts) and play begins.
	/// </summary>
	public IEnumerator PlayChefEnableAnimation()
	{
		for( int i = 0; i < mChefGenerated.Count; i++ )
		{
			RYChefAnimation chef = mChefGenerated[ i ];
			if( chef == null )
			{
				continue ;
			}
			chef.gameObject.SetActive( true );
			// Any running scale tween is stopped first so it cannot fight the scale-up from zero.
			chef.transform.DOKill();
			chef.transform.localScale = Vector3.zero ;
			chef.transform.DOScale( Vector3.one, kChefEnableDuration ).SetEase( Ease.OutBack );
			chef.PlayChefAnimation( ChefAnimationStatus.eIdleAnim, true );
			// Each chef starts kChefEnableDelay after the previous one. With 5 chefs the tutorial
			// starts after 0.5 s, while the last chef's 0.3 s scale-up runs until 0.7 s.
			yield return new WaitForSeconds( kChefEnableDelay );
		}
		GameSceneManager scene = GameSceneManager.SharedInstance();
		// Unity will not start a coroutine on an inactive object, so the tutorial is skipped when
		// the scene is inactive.
		if( scene != null && scene.gameObject.activeInHierarchy )
		{
			// The coroutine runs on the scene, so destroying this team does not stop it.
			scene.StartCoroutine( scene.StartTutorial() );
		}
	}

	public void StartTheCoroutin()
	{
		StartCoroutine( PlayChefEnableAnimation() );
	}

	/// <summary>
	/// The goals are met: the chefs dance, then the level is complete.
	/// </summary>
	public IEnumerator PlayDanceAnimationOnAllChefs()
	{
		ForEachChef( ( RYChefAnimation inChef ) => inChef.PlayChefAnimation( ChefAnimationStatus.eDanceAnim, true ) );
		yield return new WaitForSeconds( kDanceDuration );
		if( GameSceneManager.SharedInstance() != null )
		{
			GameSceneManager.SharedInstance().LevelCompleted();
		}
	}

	/// <summary>
	/// After the level-complete blasts: the level end effect plays, then the level complete screen opens.
	/// </summary>
	public IEnumerator PlayLevelEndEffect()
	{
		yield return PlayLevelEnd( kLevelEndEffectDuration );
	}

	/// <summary>
	/// The same as PlayLevelEndEffect without waiting on the effect (skipped level, low-end devices).
	/// </summary>
	public IEnumerator PlayLevelEndEffectOnSkipLevel()
	{
		yield return PlayLevelEnd( 0f );
	}

	private IEnumerator PlayLevelEnd( float inEffectDuration )
	{
		GameSceneManager scene = GameSceneManager.SharedInstance();
		// There is no wait at zero duration, with no scene or with no effect. The complete screen
		// still opens.
		bool effectDone = inEffectDuration <= 0f || scene == null || scene.mLevelEndEffect == null ;
		if( !effectDone )
		{
			// The loop below checks every frame until this callback sets effectDone.
			scene.mLevelEndEffect.PlayLevelEndEffect( inEffectDuration, () => effectDone = true );
		}
		while( !effectDone )
		{
			yield return null ;
		}
		RYUserInterfaceManager.SharedInstance().DisplayUserInterface( UserInterfaceStates.LevelComplete );
	}

	#endregion

	private void ForEachChef( Action< RYChefAnimation > inAction )
	{
		// Destroyed chefs compare equal to null in Unity and are skipped.
		for( int i = 0; i < mChefGenerated.Count; i++ )
		{
			if( mChefGenerated[ i ] != null )
			{
				inAction( mChefGenerated[ i ] );
			}
		}
	}
}
