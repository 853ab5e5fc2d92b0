/*
 * Drives the spine skeleton on the same object. It sets the skeleton data and skin, plays
 * animations on track 0, and changes time scale, tint and draw order. Every member reaches the
 * skeleton and renderer through lazy getters that find or add the component, so no setup order is
 * needed. Both play methods go through startAnimation, which resets the pose, records the name and
 * hooks a once-only completion callback; playAnimation then moves a looping animation to a random
 * start.
 */
using System;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// The spine model of a grid piece: plays named animations on the skeleton beside it and reports their end.
/// </summary>
public class cellSpinAnimationModel : MonoBehaviour
{
	private SkeletonAnimation mSkeletonAnimation;
	private MeshRenderer mMeshRenderer;
	private string mCurrentAnimationName = string.Empty;

	private SkeletonAnimation SKELETON
	{
		get
		{
			// Found or added on first use, then cached. Unity makes a destroyed component compare
			// equal to null, so it would be looked up again.
			if (mSkeletonAnimation == null)
			{
				mSkeletonAnimation = GetComponent<SkeletonAnimation>();
				if (mSkeletonAnimation == null)
				{
					mSkeletonAnimation = gameObject.AddComponent<SkeletonAnimation>();
				}
			}
			return mSkeletonAnimation;
		}
	}

	private MeshRenderer MESH_RENDERER
	{
		get
		{
			if (mMeshRenderer == null)
			{
				mMeshRenderer = GetComponent<MeshRenderer>();
				if (mMeshRenderer == null)
				{
					mMeshRenderer = gameObject.AddComponent<MeshRenderer>();
				}
			}
			return mMeshRenderer;
		}
	}

	public Color SPINE_COLOR
	{
		get
		{
			Spine.Skeleton skeleton = SKELETON.Skeleton;
			return new Color(skeleton.R, skeleton.G, skeleton.B, skeleton.A);
		}
	}

	#region Skeleton
	public SkeletonDataAsset getSkeletonAsset()
	{
		return SKELETON.skeletonDataAsset;
	}

	public void setSkeletonAsset(SkeletonDataAsset inAsset, RYCell inCell = null)
	{
		SKELETON.skeletonDataAsset = inAsset;
		// Initialize(true) rebuilds the skeleton from the new asset, so the recorded animation
		// name is cleared to match.
		SKELETON.Initialize(true);
		mCurrentAnimationName = string.Empty;
	}

	public void changeSkin(string inSkinName)
	{
		if (!string.IsNullOrEmpty(inSkinName))
		{
			SKELETON.Skeleton.SetSkin(inSkinName);
		}
	}
	#endregion

	#region Animations
	/// <summary>Plays an animation; a looping one starts at a random point so that neighbours do not move in step.</summary>
	public void playAnimation(string inAnimationName, bool inLoop = false, Action<bool> inCallback = null, float inTimeScale = 1f, bool inSetUpPose = true)
	{
		Spine.TrackEntry entry = startAnimation(inAnimationName, inLoop, inCallback, inTimeScale, inSetUpPose);
		if (entry != null && inLoop)
		{
			// Picks a start between 0 and the animation's length; for a clip spanning 0 to 1.5
			// seconds, the loop begins anywhere in that range. Max keeps the upper bound from
			// going negative.
			entry.TrackTime = UnityEngine.Random.Range(0f, Mathf.Max(0f, entry.AnimationEnd - entry.AnimationStart));
		}
	}

	public void playAnimationNoRandom(string inAnimationName, bool inLoop, Action<bool> inCallback = null, float inTimeScale = 1f, bool inSetUpPose = true)
	{
		startAnimation(inAnimationName, inLoop, inCallback, inTimeScale, inSetUpPose);
	}

	public void AddAnimation(string inAnimationName)
	{
		if (string.IsNullOrEmpty(inAnimationName))
			return;
		// Queues a looping animation on track 0 after the current one, with no delay. It does not
		// update mCurrentAnimationName or the time scale.
		SKELETON.AnimationState.AddAnimation(0, inAnimationName, true, 0f);
	}

	public string getCurrentAnimationName()
	{
		Spine.TrackEntry current = SKELETON.AnimationState.GetCurrent(0);
		// Prefers what track 0 is actually playing, and falls back to the last name set when the
		// track is empty.
		return current != null && current.Animation != null ? current.Animation.Name : mCurrentAnimationName;
	}

	private Spine.TrackEntry startAnimation(string inAnimationName, bool inLoop, Action<bool> inCallback, float inTimeScale, bool inSetUpPose)
	{
		if (string.IsNullOrEmpty(inAnimationName))
		{
			// An empty name reports failure at once and leaves the current animation, pose and
			// name untouched.
			inCallback?.Invoke(false);
			return null;
		}
		if (inSetUpPose)
		{
			// Resets bones and slots so values keyed by the previous animation do not linger where
			// the new one has no keys.
			SKELETON.Skeleton.SetToSetupPose();
		}
		mCurrentAnimationName = inAnimationName;
		// The time scale belongs to the component, so it stays in force for later animations until
		// changed again.
		SKELETON.timeScale = inTimeScale;
		Spine.TrackEntry entry = SKELETON.AnimationState.SetAnimation(0, inAnimationName, inLoop);
		if (inCallback != null)
		{
			// Complete fires at the end of every loop, so this flag limits the callback to the
			// first one. An animation replaced before completing never reports.
			bool reported = false;
			entry.Complete += (Spine.TrackEntry completed) =>
			{
				if (reported)
					return;
				reported = true;
				inCallback(true);
			};
		}
		return entry;
	}
	#endregion

	#region Look
	public void ChangeTimeScale(float inTimeScale)
	{
		SKELETON.timeScale = inTimeScale;
	}

	public void ChangeAlpha(float inAlpha)
	{
		// Changes only the alpha and keeps the current RGB tint.
		SKELETON.Skeleton.A = inAlpha;
	}

	public void ChangeColor(Color inColor)
	{
		Spine.Skeleton skeleton = SKELETON.Skeleton;
		skeleton.R = inColor.r;
		skeleton.G = inColor.g;
		skeleton.B = inColor.b;
		skeleton.A = inColor.a;
	}

	public void ChangeOrder(int inOrder)
	{
		MESH_RENDERER.sortingOrder = inOrder;
	}
	#endregion
}
