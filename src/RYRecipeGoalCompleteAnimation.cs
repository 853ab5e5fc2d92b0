using Remy;
using Remy.SpineController;
using Spine.Unity;
using UnityEngine;

// Attached to Recipe Celebratory Spine Object
public class RYRecipeGoalCompleteAnimation : RYSpineAnimationModel {
	
	#region Properties
	[SerializeField] SkeletonDataAsset mAsset = null; //Reference to Asset Animation for respective Recipe
	[SerializeField] Renderer mRenderer;                                    // Renderer attached to this skeletalanimation object to adjust sorting orders

	#endregion

	#region Functions
	// Use this for initialization
	void OnEnable () 
	{
		// Set on every enable, so this renderer always uses order 40 above lower orders on its
		// sorting layer.
		mRenderer.sortingOrder = 40;
	}

	#endregion
}
