/*
 * Drives a SkeletonAnimation on the same GameObject for world-space spine objects. The
 * SkeletonAnimation and Renderer are found or added on first use and cached, so no caller has to
 * set them up. Callers assign AnimationModel and call ReInitialize to rebuild the skeleton from
 * it, then PlayAnimation on track 0. The Change methods adjust skin, colour, speed and sorting
 * order, and the name queries return empty arrays while no skeleton data is assigned.
 */
using System;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// Base of the world-space spine objects: plays named animations on the SkeletonAnimation beside it
/// and calls back each time an animation completes.
/// </summary>
public class RYSpineAnimationModel : MonoBehaviour
{
	#region VARIABLES

	private SkeletonAnimation	mSkeletonAnimation ;
	private Renderer			mRenderer ;

	#endregion

	#region PROPERTIES

	protected SkeletonAnimation SKELETON_ANIMATION
	{
		get
		{
			// Looked up once and cached; if the object has no SkeletonAnimation one is added, so
			// this never returns null.
			if( mSkeletonAnimation == null )
			{
				mSkeletonAnimation = GetComponent< SkeletonAnimation >();
				if( mSkeletonAnimation == null )
				{
					mSkeletonAnimation = gameObject.AddComponent< SkeletonAnimation >();
				}
			}
			return mSkeletonAnimation ;
		}
	}

	protected Renderer SPINE_RENDERER
	{
		get
		{
			if( mRenderer == null )
			{
				mRenderer = GetComponent< Renderer >();
				// With no Renderer on the object a MeshRenderer is added, which ChangeSortingOrder
				// then writes to.
				if( mRenderer == null )
				{
					mRenderer = gameObject.AddComponent< MeshRenderer >();
				}
			}
			return mRenderer ;
		}
	}

	/// <summary>
	/// The skeleton data the animations come from.
	/// </summary>
	public SkeletonDataAsset AnimationModel
	{
		get{ return SKELETON_ANIMATION.skeletonDataAsset ;}
		// Only the asset reference changes here; the skeleton is rebuilt from it by ReInitialize,
		// not by this setter.
		set{ SKELETON_ANIMATION.skeletonDataAsset = value ;}
	}

	#endregion

	#region FUNCTIONS

	public void ReInitialize()
	{
		SKELETON_ANIMATION.Initialize( true );
	}

	/// <summary>
	/// Plays an animation on track 0; the callback gets true each time it completes (every cycle when looping).
	/// </summary>
	public void PlayAnimation( string inAnimationName, Action< bool > inCallback = null, bool loop = false, float inTimeScale = 1f, bool inSetUpPose = true, Action< string > inEventCallback = null )
	{
		// An empty or null name plays nothing but still reports false at once, so a caller waiting
		// on the callback always gets a call.
		if( string.IsNullOrEmpty( inAnimationName ) )
		{
			if( inCallback != null )
			{
				inCallback( false );
			}
			return ;
		}
		SkeletonAnimation skeleton = SKELETON_ANIMATION ;
		if( inSetUpPose )
		{
			// Resetting to the setup pose first keeps bones and slots posed by the previous
			// animation from leaking into the new one.
			skeleton.Skeleton.SetToSetupPose();
		}
		skeleton.timeScale = inTimeScale ;
		// SetAnimation replaces whatever runs on track 0, and the handlers below are attached to
		// this entry only, not to the whole AnimationState.
		Spine.TrackEntry entry = skeleton.AnimationState.SetAnimation( 0, inAnimationName, loop );
		if( inCallback != null )
		{
			entry.Complete += ( Spine.TrackEntry inEntry ) => inCallback( true );
		}
		if( inEventCallback != null )
		{
			// The event callback receives just the event's name, not its data.
			entry.Event += ( Spine.TrackEntry inEntry, Spine.Event inEvent ) => inEventCallback( inEvent.Data.Name );
		}
	}

	public string[] GetAnimationNames()
	{
		List< string > names = new List< string >();
		if( AnimationModel == null )
		{
			return names.ToArray();
		}
		// Names come back in the order the skeleton data lists them.
		foreach( Spine.Animation animation in AnimationModel.GetSkeletonData( true ).Animations )
		{
			names.Add( animation.Name );
		}
		return names.ToArray();
	}

	public string[] GetSkinNames()
	{
		List< string > names = new List< string >();
		if( AnimationModel == null )
		{
			return names.ToArray();
		}
		foreach( Spine.Skin skin in AnimationModel.GetSkeletonData( true ).Skins )
		{
			names.Add( skin.Name );
		}
		return names.ToArray();
	}

	public void ChangeSkin( string inSkinName )
	{
		if( string.IsNullOrEmpty( inSkinName ) )
		{
			return ;
		}
		SKELETON_ANIMATION.Skeleton.SetSkin( inSkinName );
		// Slots return to their setup attachments so the new skin's attachments show.
		SKELETON_ANIMATION.Skeleton.SetSlotsToSetupPose();
	}

	public void ChangeColor( Color inColor )
	{
		SKELETON_ANIMATION.Skeleton.SetColor( inColor );
	}

	public void ChangeTimeScale( float inTimeScale )
	{
		SKELETON_ANIMATION.timeScale = inTimeScale ;
	}

	public void ChangeSortingOrder( int inOrder )
	{
		// Sorting order lives on the renderer, not the skeleton, which is why the renderer is
		// fetched or added.
		SPINE_RENDERER.sortingOrder = inOrder ;
	}

	#endregion
}
