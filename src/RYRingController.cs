/*
 * Fills one ring of the chef screen either with a chef through SetRingData or with a coming-soon
 * state through SetCommingSoonData, and forwards taps to the RYChefDescriptionScreen above it. The
 * shared fields mChefId and mIsUnlocked record what SetRingData or SetCommingSoonData last set,
 * and ResetRingController and OnClickRing read them later. A chef id of -1 marks a ring with no
 * chef. Scaling and resetting both stop running tweens before they set a new scale.
 */
using DG.Tweening;
using Remy;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One ring of the chef screen: a chef of the chosen ingredient (greyed while locked), or "coming soon";
/// tapping it opens the chef.
/// </summary>
public class RYRingController : MonoBehaviour
{
	#region VARIABLES

	[ SerializeField ] private Image		mRingImage ;
	[ SerializeField ] private RYChefUI		mChefSpine ;
	[ SerializeField ] private GameObject	mLockIcon ;
	[ SerializeField ] private GameObject	mComingSoon ;

	private int		mChefId = -1 ;
	private bool	mIsUnlocked ;
	private bool	mIsSpecialChef ;

	#endregion

	/// <summary>
	/// Uses the serialized reference if set, otherwise the first RYChefUI among the children
	/// (inactive ones included), otherwise a new empty "ChefSpine" child, so every caller gets a
	/// chef object.
	/// </summary>
	private RYChefUI CHEF_SPINE
	{
		get
		{
			if( mChefSpine == null )
			{
				mChefSpine = GetComponentInChildren< RYChefUI >( true );
				if( mChefSpine == null )
				{
					GameObject chef = new GameObject( "ChefSpine" );
					chef.transform.SetParent( transform, false );
					mChefSpine = chef.AddComponent< RYChefUI >();
				}
			}
			return mChefSpine ;
		}
	}

	public void SetRingData( Sprite inRingSprite, bool inIsUnlocked, int inChefId, bool inIsSpecialChef, IngredientsType inIngredient, Material inDefaultMaterial, Material inGrayScaleMaterial )
	{
		mChefId = inChefId ;
		mIsUnlocked = inIsUnlocked ;
		mIsSpecialChef = inIsSpecialChef ;
		mRingImage.sprite = inRingSprite ;
		mComingSoon.SetActive( false );
		mLockIcon.SetActive( !inIsUnlocked );
		CHEF_SPINE.gameObject.SetActive( true );
		CHEF_SPINE.AssignChefProperties( inChefId );
		CHEF_SPINE.PlayChefAnimation( ChefAnimationStatus.eIdleAnim, inIsUnlocked, inIsUnlocked ? 1f : 0f );
		CHEF_SPINE.GetComponent< Spine.Unity.SkeletonGraphic >().material = inIsUnlocked ? inDefaultMaterial : inGrayScaleMaterial ;
	}

	public void SetCommingSoonData( Sprite inLockRingSprite )
	{
		// -1 makes OnClickRing ignore taps on this ring and makes ResetRingController skip the
		// idle animation.
		mChefId = -1 ;
		mIsUnlocked = false ;
		mRingImage.sprite = inLockRingSprite ;
		mComingSoon.SetActive( true );
		mLockIcon.SetActive( false );
		CHEF_SPINE.gameObject.SetActive( false );
	}

	public void ScaleRing( Vector3 inScale, float inDuration, bool inHideWhenDone )
	{
		// Stops an earlier scale tween so that its completion callback cannot hide the ring after
		// this newer call.
		transform.DOKill();
		// A zero or negative duration sets the scale at once and hides the ring right away when
		// asked.
		if( inDuration <= 0f )
		{
			transform.localScale = inScale ;
			if( inHideWhenDone )
			{
				gameObject.SetActive( false );
			}
			return ;
		}
		transform.DOScale( inScale, inDuration ).OnComplete( () =>
		{
			if( inHideWhenDone )
			{
				gameObject.SetActive( false );
			}
		} );
	}

	public void ResetRingController()
	{
		transform.localScale = Vector3.one ;
		gameObject.SetActive( true );
		CHEF_SPINE.transform.DOKill();
		CHEF_SPINE.transform.localScale = Vector3.one ;
		if( mChefId != -1 )
		{
			CHEF_SPINE.PlayChefAnimation( ChefAnimationStatus.eIdleAnim, mIsUnlocked );
		}
	}

	public GameObject GetSpineObj()
	{
		return CHEF_SPINE.gameObject ;
	}

	/// <summary>
	/// The ring's button: opens its chef on the chef screen, a locked chef straight on its info panel.
	/// </summary>
	public void OnClickRing()
	{
		RYChefDescriptionScreen screen = GetComponentInParent< RYChefDescriptionScreen >();
		if( mChefId == -1 || screen == null || !screen.CAN_ALLOW_RING_CLICK )
		{
			return ;
		}
		// The same bypass value goes to all three screen calls below.
		bool isBypass = !mIsUnlocked ;
		// The sibling index is this ring's position among the rings under the same parent.
		screen.SelectChefButton( transform.GetSiblingIndex(), mChefId, GetSpineObj(), mIsSpecialChef, RYUserConfigManager.SharedInstance().IsChefPurchased( mChefId ), isBypass );
		screen.FinishIdleAnimationChef( isBypass );
		screen.FinishChefMove( isBypass );
	}
}
