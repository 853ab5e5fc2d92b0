/*
 * Pooled blast effect: startAnimation places it at a point and plays the non-looping clip while
 * flagged in use; the completion callback pieceAnimComp clears the flag and hides it, so
 * isAvailable reports it free again.
 */
using UnityEngine;

public class RYBlastPiece : RYSpineAnimationModel
{
	private bool isInUse = false;

	[SerializeField]
	private Spine.Unity.SkeletonDataAsset mSkeletonAsset;
	[SerializeField]
	private Renderer m_blastRender;

	private void OnEnable()
	{
		AnimationModel = mSkeletonAsset;
	}

	private void pieceAnimComp(bool v)
	{
		isInUse = false;
		transform.gameObject.SetActive(false);
	}

	public void startAnimation(Vector3 srcPos)
	{
        m_blastRender.sortingOrder = 9;
		transform.gameObject.SetActive(true);

		isInUse = true;
		gameObject.transform.position = srcPos;

		string animation_name = "animation";
		PlayAnimation(animation_name, pieceAnimComp, loop: false);
	}

	public bool isAvailable()
	{
		return !isInUse;
	}
}
