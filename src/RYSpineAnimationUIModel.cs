using System;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// Base of the spine objects of the UI: plays named animations on the SkeletonGraphic beside it
/// and calls back each time an animation completes.
/// </summary>
public class RYSpineAnimationUIModel : MonoBehaviour
{
	#region VARIABLES

	private SkeletonGraphic		mSkeletonGraphic ;
	private string				mCurrentAnimationName = string.Empty ;

	#endregion

	#region PROPERTIES

	protected SkeletonGraphic SKELETON_GRAPHIC
	{
		get
		{
			if( mSkeletonGraphic == null )
			{
				mSkeletonGraphic = GetComponent< SkeletonGraphic >();
				if( mSkeletonGraphic == null )
				{
					mSkeletonGraphic = gameObject.AddComponent< SkeletonGraphic >();
				}
			}
			return mSkeletonGraphic ;
		}
	}

	/// <summary>
	/// The skeleton data the animations come from.
	/// </summary>
	public SkeletonDataAsset AnimationModel
	{
		get{ return SKELETON_GRAPHIC.skeletonDataAsset ;}
		set
		{
			if( SKELETON_GRAPHIC.skeletonDataAsset != value )
			{
				SKELETON_GRAPHIC.skeletonDataAsset = value ;
				SKELETON_GRAPHIC.Initialize( true );
			}
		}
	}

	#endregion

	#region FUNCTIONS

	/// <summary>
	/// Takes the skeleton data wired on the SkeletonGraphic (or the one given) and starts it afresh.
	/// </summary>
	public void AssignSpine( SkeletonDataAsset inAsset = null )
	{
		if( inAsset != null )
		{
			SKELETON_GRAPHIC.skeletonDataAsset = inAsset ;
		}
		SKELETON_GRAPHIC.Initialize( true );
		mCurrentAnimationName = string.Empty ;
	}

	/// <summary>
	/// Plays an animation on track 0; the callback gets true each time it completes (every cycle when looping).
	/// </summary>
	public void PlayAnimation( string inAnimationName, Action< bool > inCallback = null, bool loop = false, float playSpeedFactor = 1f, bool inSetUpPose = true )
	{
		if( string.IsNullOrEmpty( inAnimationName ) )
		{
			if( inCallback != null )
			{
				inCallback( false );
			}
			return ;
		}
		SkeletonGraphic graphic = SKELETON_GRAPHIC ;
		if( inSetUpPose )
		{
			graphic.Skeleton.SetToSetupPose();
		}
		graphic.timeScale = playSpeedFactor ;
		mCurrentAnimationName = inAnimationName ;
		Spine.TrackEntry entry = graphic.AnimationState.SetAnimation( 0, inAnimationName, loop );
		if( inCallback != null )
		{
			entry.Complete += ( Spine.TrackEntry inEntry ) => inCallback( true );
		}
	}

	public string getCurrentAnimationName()
	{
		Spine.TrackEntry current = SKELETON_GRAPHIC.AnimationState.GetCurrent( 0 );
		return current != null ? current.Animation.Name : mCurrentAnimationName ;
	}

	public void ChangeSkin( string inSkinName )
	{
		if( string.IsNullOrEmpty( inSkinName ) )
		{
			return ;
		}
		SKELETON_GRAPHIC.Skeleton.SetSkin( inSkinName );
		SKELETON_GRAPHIC.Skeleton.SetSlotsToSetupPose();
	}

	#endregion
}
