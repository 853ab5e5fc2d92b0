/*
 * Drives an instantiated Spine recipe object. AssignRecipeProperties loads the Spine asset for a
 * recipe type and caches its animation and skin names, and PlayRecipeAnimation and
 * ChangeRecipeSkin then check those caches before asking the skeleton. Names are resolved as in
 * RYRecipeAnimation, without goal-step numbering or completion callbacks. AssignRecipeProperties
 * has to run before the other calls, since it sets the asset, type and recipe id they read.
 */
using System.Collections.Generic;
using Remy;
using Remy.SpineController;
using Spine.Unity;
using UnityEngine;
using System;

//Attached to Spine Recipe Object, Which is Instantiated
//Contains Most of The Functions Which Play Animation on Recipe

public class RYRecipeSpine:RYSpineAnimationModel{

    SkeletonDataAsset mRecipeAsset = null;                  // Recipe datAsset
    RecipeType mRecipeType;                                 // Recipe type

    //List for Animations and Skins Array
    List<string> mAnimations = new List<string>();
    List<string> mSkins = new List<string>();
    
    /// <summary>
    /// Recipe data key used by GetAnimNameWithoutConvention.
    /// </summary>
    int mCurrentRecipeId;

    #region FUNCTIONS

    /// <summary>
    /// CHANGE RECIPE SKIN
    /// </summary>
    public void ChangeRecipeSkin(string inSkin)
    {
        // No-op before an asset is assigned or for a null or empty name; a name not in mSkins
        // falls back to the "default" skin.
        if (AnimationModel != null)
        {
            if(!String.IsNullOrEmpty(inSkin))
            {
                string skinName = inSkin;
                if (mSkins.Contains(skinName))
                {
                    ChangeSkin(skinName);
                }
                else
                {
                    ChangeSkin("default");
                }
            }
        }
    }

    /// <summary>
    /// FOr Some Spine Objects Animation Naming convention is different
    /// This Function is to handle those
    /// </summary>
    /// <returns>The animation name.</returns>
    string GetAnimNameWithoutConvention(RecipeAnimationStatus inAnimState)
    {
        // Unlisted states or missing data return null, which makes PlayRecipeAnimation use the
        // shared name for the state.
        object inAnimName = null;
        switch (inAnimState)
        {
            case RecipeAnimationStatus.eRecipeIdle:
                inAnimName = RYRecipeDetailManager.SharedInstance().GetRecipeDataFromParam(mCurrentRecipeId, RecipeParam.eRecipeIdleAnimName);
                break;
                
            case RecipeAnimationStatus.eRecipeFinish:
                inAnimName = RYRecipeDetailManager.SharedInstance().GetRecipeDataFromParam(mCurrentRecipeId, RecipeParam.eRecipeFinishAnimName);
                break;

            case RecipeAnimationStatus.eRecipeDrop:
                inAnimName = RYRecipeDetailManager.SharedInstance().GetRecipeDataFromParam(mCurrentRecipeId, RecipeParam.eRecipeDropAnimName);
                break;

            case RecipeAnimationStatus.eRecipeServed:
                inAnimName = RYRecipeDetailManager.SharedInstance().GetRecipeDataFromParam(mCurrentRecipeId, RecipeParam.eRecipeServedAnimName);
                break;
        }

        if (inAnimName != null)
        {
            return inAnimName.ToString();
        }
        return null;
    }

    //Play Recipe Animations Using Asset
    public void PlayRecipeAnimation(RecipeAnimationStatus inAnimState, bool inLoop = false, float inTimeScale = 1f, bool shouldSetUpPose = true)
    {
        if (AnimationModel != null)
        {
            string inAnimName = null;
            // Baskets always use the shared name; other types first try the name stored for
            // mCurrentRecipeId.
            if(mRecipeType == RecipeType.eBasket)
            {
                inAnimName = RYSpineAnimationController.SharedInstance().GetRecipeAnimationName(inAnimState);  
            }
            else
            {
                inAnimName = GetAnimNameWithoutConvention(inAnimState);
            }

            if(!String.IsNullOrEmpty(inAnimName))
            {
                // The skeleton is reinitialized before every play with a non-empty resolved name,
                // but not on the path that starts without a name.
                ReInitialize();
                // If the resolved name is not in the skeleton, the shared name is tried; if that
                // is missing too, nothing plays.
                if (mAnimations.Contains(inAnimName))
                {
                    PlayAnimation(inAnimName, null, inLoop, inTimeScale, shouldSetUpPose, null);
                }
                else
                {
                    inAnimName = RYSpineAnimationController.SharedInstance().GetRecipeAnimationName(inAnimState);    
                    if(mAnimations.Contains(inAnimName))
                    {
                        PlayAnimation(inAnimName, null, inLoop, inTimeScale, shouldSetUpPose, null);
                    }
                }
            }
            else
            {
                inAnimName = RYSpineAnimationController.SharedInstance().GetRecipeAnimationName(inAnimState);   
                if(mAnimations.Contains(inAnimName))
                {
                    PlayAnimation(inAnimName, null, inLoop, inTimeScale, shouldSetUpPose, null);
                }
            }
        }
    }

    //Assign Recipe Properties
    public void AssignRecipeProperties(RecipeType inVesselType, int inID)
    {
        // AnimationModel is cleared and then set to the new asset, and ReInitialize is called, so
        // the name lookups below read the new skeleton.
        AnimationModel = null;
        mRecipeAsset = RYSpineAnimationController.SharedInstance().GetRecipeSpineAnimationAsset(inVesselType);
        AnimationModel = mRecipeAsset;
        ReInitialize();
        if (GetAnimationNames() == null)
        {
            Debug.Log("ASSET IS INVALID " + inVesselType.ToString());
        }
        //Assigning all the animations to the list
        string[] inAnimNames = new string[GetAnimationNames().Length];
        string[] inSkinNames = new string[GetSkinNames().Length];

        // Both caches are cleared before refilling, so reassigning a different recipe type leaves
        // only the new asset's names.
        if(mAnimations != null)
        {
            mAnimations.Clear();
        }

        if(mSkins != null)
        {
            mSkins.Clear();
        }

        inAnimNames = GetAnimationNames();
        inSkinNames = GetSkinNames();

        for (int i = 0; i < inAnimNames.Length; i++)
        {
            mAnimations.Add(inAnimNames[i]);
        }
        for (int j = 0; j < inSkinNames.Length; j++)
        {
            mSkins.Add(inSkinNames[j]);
        }
        mRecipeType = inVesselType;
        mCurrentRecipeId = inID;
    }

    #endregion
}
