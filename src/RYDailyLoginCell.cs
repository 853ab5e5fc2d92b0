/*
 * Drives one cell of the daily login screen. Init reads the day's gold count and box category from
 * RYDailyLoginConfig, and the category picks the basket or the individual sprite set. The screen's
 * controller then sets texts, interactability, material and alpha through the setters. Claiming a
 * day credits its gold bars and, for any cell other than the giant one, adds one gold entry to the
 * giant cell's cumulative list. That list is read as a copy and emptied by
 * AnimateAndResetCumilitiveRewards. Each tween method kills earlier tweens on the same transform
 * before starting, so repeated calls do not stack.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DG.Tweening;
using Remy;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One day of the daily login screen: its reward, its claim state, and for the giant (last) day the cauldron
/// that gathers the rewards of the days before.
/// </summary>
public class RYDailyLoginCell : MonoBehaviour
{
	#region VARIABLES

	/// <summary>
	/// Used by the check mark pop, the click and cauldron punches, and doubled (0.8 s) for each
	/// half of the reward image pulse.
	/// </summary>
	private const float kPunchDuration = 0.4f ;
	/// <summary>
	/// One full turn every 4 s, which is 90 degrees per second.
	/// </summary>
	private const float kRayTurnDuration = 4f ;

	[ SerializeField ] private TextMeshProUGUI			mDayNumberText ;
	[ SerializeField ] private TextMeshProUGUI			mClaimText ;
	[ SerializeField ] private TextMeshProUGUI			mRewardCountText ;
	[ SerializeField ] private Image					mRewardImage ;
	[ SerializeField ] private Image					mCellBackground ;
	[ SerializeField ] private GameObject				mCheckMark ;
	[ SerializeField ] private GameObject				mClaimBackground ;
	[ SerializeField ] private RectTransform			mRays ;
	[ SerializeField ] private ParticleSystem			mStarParticles ;
	[ SerializeField ] private Button					mButton ;
	[ SerializeField ] private CanvasGroup				mCanvasGroup ;
	[ SerializeField ] private RectTransform			mDayPanel ;
	[ SerializeField ] private RYSpineAnimationUIModel	mCauldronSpine ;
	/// <summary>
	/// Applied only by AdjustRectTransformForGiantCell.
	/// </summary>
	[ SerializeField ] private Vector2					mGiantCellSize = new Vector2( 600f, 400f );

	/// <summary>
	/// The config day index, set in Init and reused by OnClickClaim to look up the gold count
	/// again.
	/// </summary>
	private int								mDay ;
	/// <summary>
	/// One entry per reward unit added through CreateReward with inAddToBasket set. In practice
	/// only the giant cell fills it.
	/// </summary>
	private readonly List< DailyLoginRewardType >	mCumulativeRewards = new List< DailyLoginRewardType >();

	#endregion

	#region SETUP

	public void Init( int inDay, ReadOnlyCollection< Sprite > inBasketSprites, ReadOnlyCollection< Sprite > inIndividualSprites )
	{
		mDay = inDay ;
		int gold = RYDailyLoginConfig.SharedInstance().GetBonusRewardCountForDay( inDay, DailyLoginRewardType.eGold );
		// "n0" gives a whole number with group separators, e.g. 1500 becomes "1,500" in an English
		// culture. A zero or missing count leaves the text empty.
		mRewardCountText.text = gold > 0 ? gold.ToString( "n0" ) : string.Empty ;
		bool isGiant = RYDailyLoginConfig.SharedInstance().GetRewardBoxTypeForDay( inDay ) == DailyLoginRewardCategory.eGiant ;
		ReadOnlyCollection< Sprite > sprites = isGiant ? inBasketSprites : inIndividualSprites ;
		// The sprite is picked by the integer value of eGold. If the list is null or too short,
		// the prefab's sprite stays.
		int index = (int)DailyLoginRewardType.eGold ;
		if( sprites != null && index < sprites.Count )
		{
			mRewardImage.sprite = sprites[ index ];
		}
		// Always hidden here; the caller shows it for claimed days with ShowCheckMark or
		// AnimateCheckMark.
		mCheckMark.SetActive( false );
	}

	public void AdjustRectTransformForGiantCell()
	{
		RectTransform rect = transform as RectTransform ;
		if( rect != null )
		{
			rect.sizeDelta = mGiantCellSize ;
		}
	}

	public void SetDayNumberText( string inText )
	{
		mDayNumberText.text = inText ;
	}

	public void SetClaimText( string inText )
	{
		mClaimText.text = inText ;
	}

	public void SetInteractable( bool inInteractable )
	{
		mButton.interactable = inInteractable ;
	}

	public void SetClaimBGVisibility( bool inVisible )
	{
		mClaimBackground.SetActive( inVisible );
	}

	public void SetClaimBGActiveWithDelay( float inDelay )
	{
		// The delay follows Time.timeScale (last argument false). The this != null check skips the
		// call if the cell was destroyed before the delay ran out.
		DOVirtual.DelayedCall( inDelay, () =>
		{
			if( this != null )
			{
				SetClaimBGVisibility( true );
			}
		}, false );
	}

	public void SetMaterialForCell( Material inMaterial )
	{
		mCellBackground.material = inMaterial ;
		mRewardImage.material = inMaterial ;
	}

	public void SetCellAlpha( float inAlpha )
	{
		mCanvasGroup.alpha = inAlpha ;
	}

	public Vector3 GetDayPanelPosition()
	{
		return mDayPanel != null ? mDayPanel.position : transform.position ;
	}

	public RYSpineAnimationUIModel GetCauldronSpine()
	{
		if( mCauldronSpine == null )
		{
			// Searches inactive children too. Failing that, it creates an empty "Cauldron" child,
			// so callers always get a component.
			mCauldronSpine = GetComponentInChildren< RYSpineAnimationUIModel >( true );
			if( mCauldronSpine == null )
			{
				GameObject cauldron = new GameObject( "Cauldron" );
				cauldron.transform.SetParent( transform, false );
				mCauldronSpine = cauldron.AddComponent< RYSpineAnimationUIModel >();
			}
		}
		return mCauldronSpine ;
	}

	#endregion

	#region ANIMATIONS

	public void ShowCheckMark( bool inShow )
	{
		mCheckMark.SetActive( inShow );
	}

	public void AnimateCheckMark( Action inOnComplete )
	{
		mCheckMark.SetActive( true );
		// Killing first keeps an earlier pop from fighting the reset to zero scale.
		mCheckMark.transform.DOKill();
		mCheckMark.transform.localScale = Vector3.zero ;
		mCheckMark.transform.DOScale( Vector3.one, kPunchDuration ).SetEase( Ease.OutBack ).OnComplete( () =>
		{
			if( inOnComplete != null )
			{
				inOnComplete();
			}
		} );
	}

	public void AnimateRays()
	{
		mRays.gameObject.SetActive( true );
		mRays.DOKill();
		// SetRelative with FastBeyond360 adds a further -360 degrees each loop, and -1 loops run
		// until StopRayAnimation kills the tween.
		mRays.DORotate( new Vector3( 0f, 0f, -360f ), kRayTurnDuration, RotateMode.FastBeyond360 ).SetRelative().SetLoops( -1 ).SetEase( Ease.Linear );
	}

	public void StopRayAnimation( bool inHide )
	{
		mRays.DOKill();
		if( inHide )
		{
			mRays.gameObject.SetActive( false );
		}
	}

	public void AnimateStarParticles()
	{
		mStarParticles.Play( true );
	}

	public void AnimateRewardImage()
	{
		mRewardImage.transform.DOKill();
		mRewardImage.transform.localScale = Vector3.one ;
		// Pulses between scale 1 and 1.1 forever. Only a later DOKill on this transform stops it.
		mRewardImage.transform.DOScale( Vector3.one * 1.1f, kPunchDuration * 2f ).SetLoops( -1, LoopType.Yoyo );
	}

	public void OnClickAnimation()
	{
		// DOKill(true) completes the running punch first, so the scale is back at rest before the
		// next punch starts and repeated taps cannot leave it enlarged.
		transform.DOKill( true );
		transform.DOPunchScale( Vector3.one * 0.2f, kPunchDuration );
	}

	/// <summary>
	/// A reward flew into the cauldron; a skipped animation just ends there.
	/// </summary>
	public void AnimateCollectionEffect( ref bool inSkip )
	{
		// The flag is only read, never changed.
		if( inSkip )
		{
			return ;
		}
		GetCauldronSpine().transform.DOKill( true );
		GetCauldronSpine().transform.DOPunchScale( Vector3.one * 0.1f, kPunchDuration );
	}

	#endregion

	#region REWARDS

	/// <summary>
	/// Adds a reward to the cauldron of the giant day (inAddToBasket) and shows it; inOnComplete follows its animation.
	/// </summary>
	public void CreateReward( int inDay, bool inAnimate, DailyLoginRewardType inType, Sprite inSprite, bool inAddToBasket, Action inOnComplete, int inCount, string inLabel, bool inShow )
	{
		if( inAddToBasket )
		{
			// At least one entry is added per call: an inCount of 0 or below adds one entry, while
			// 3 adds three.
			for( int i = 0; i < Mathf.Max( 1, inCount ); i++ )
			{
				mCumulativeRewards.Add( inType );
			}
		}
		if( inShow && inSprite != null )
		{
			mRewardImage.sprite = inSprite ;
		}
		if( inAnimate )
		{
			OnClickAnimation();
		}
		// inOnComplete runs at once, before the punch tween has finished.
		if( inOnComplete != null )
		{
			inOnComplete();
		}
	}

	public List< DailyLoginRewardType > GetTypesOfCumilitiveRewards()
	{
		// A copy, so callers cannot change the cauldron's list.
		return new List< DailyLoginRewardType >( mCumulativeRewards );
	}

	public void AnimateAndResetCumilitiveRewards()
	{
		mCumulativeRewards.Clear();
		GetCauldronSpine().transform.DOKill( true );
		GetCauldronSpine().transform.DOPunchScale( Vector3.one * 0.2f, kPunchDuration );
	}

	/// <summary>
	/// Claims this day: its gold goes to the player; a common day's reward also joins the giant day's cauldron.
	/// </summary>
	public void OnClickClaim( RYDailyLoginCell inGiantCell, ReadOnlyCollection< Sprite > inSprites )
	{
		int gold = RYDailyLoginConfig.SharedInstance().GetBonusRewardCountForDay( mDay, DailyLoginRewardType.eGold );
		// Uses the gold count from the config, not the entry count sent to the giant cell.
		if( gold > 0 )
		{
			long balance = RYUserConfigManager.SharedInstance().GetUserBalance( CurrencyType.eGoldBars );
			RYUserConfigManager.SharedInstance().SetUserBalance( CurrencyType.eGoldBars, balance + gold, true );
		}
		// When the giant cell claims itself, nothing is added to its own cauldron.
		if( inGiantCell != null && inGiantCell != this )
		{
			int index = (int)DailyLoginRewardType.eGold ;
			Sprite sprite = inSprites != null && index < inSprites.Count ? inSprites[ index ] : null ;
			// Always adds exactly one eGold entry, whatever the gold amount. inShow is false, so
			// the giant cell keeps its own image.
			inGiantCell.CreateReward( mDay, true, DailyLoginRewardType.eGold, sprite, true, null, 1, string.Empty, false );
		}
		ShowCheckMark( true );
	}

	#endregion
}
