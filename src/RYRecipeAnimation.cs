/*
 * Drives a single recipe vessel on the 2D recipe layer. It loads the Spine asset for a recipe
 * type, caches the asset's animation and skin names, and later turns a game state into an
 * animation name that it plays only if the skeleton has it. AssignRecipeProperties must run first,
 * since it sets mRecipeType, mCurrentRecipeId and the name caches that PlayRecipeAnimation and
 * ChangeRecipeSkin check. ResetRecipeObject drops the vessel in with iTween, whose start and
 * complete messages trigger the environment jump animation and, for fountain cups, a bubble loop.
 * DOTween handles the cut-scene move, the parallax drift and the spinning finish effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using Remy;
using System;
using Remy.SpineController;

// Attached to 2D Recipe Layer
public class RYRecipeAnimation : RYSpineAnimationModel
{
    SkeletonDataAsset mRecipeAsset = null;                  // Recipe datAsset
    public RecipeType mRecipeType;                          // Recipe type
    public string mRecipeName;
    public ParticleSystem mSmoke;                           // Particle System smoke
    public GameObject mBubble;                              // Bubble for special recipes
    public GameObject mFinishEffect;                        // Finish Effect
    [SerializeField] public SpriteRenderer mOverlay;        // Overlay object render
    [SerializeField] public Renderer mRenderer;             // Recipe Render Object

    /// <summary>
    /// Filled by GenerateEllipseCoordinate with points on an ellipse centred on the origin; each
    /// call appends another set.
    /// </summary>
    List<Vector3> mEllipsePositions = new List<Vector3>();  // recipe's bubbles targeted ellipse coordinate to float
    /// <summary>
    /// Controls the startShowingBubbles loop; setting it false ends the loop at its next 1.5 second
    /// check.
    /// </summary>
    bool isBubbleEnable = false;                            // for special effect objects
    /// <summary>
    /// RGB used by changeSmokeAlpha, which replaces only the alpha.
    /// </summary>
    Vector3 mSmokeColorValue = new Vector3(1f, 1f, 1f);     // For Smoke

    [SerializeField] ParticleSystem mBubblePartical;        // bubble effect
    [SerializeField] ParticleSystem mBubbleExploPartical;   // bubble exploded effect

    //List for Animations and Skins Array
    List<string> mAnimations = new List<string>();
    List<string> mSkins = new List<string>();

    public int mCurrentRecipeId;
    /// <summary>
    /// Stored by PlayRecipeAnimation and invoked with true by OnLoopCycleComplete; each play call
    /// replaces it, even with null.
    /// </summary>
    Action<bool> mCallback = null;          // Gets called when cycle animation complete
    #region FUNCTIONS

    /// <summary>
    /// ASSIGN PROPERTIES AND ANIMATIONS TO THE RECIPE
    /// </summary>
    public void AssignRecipeProperties(RecipeType inVesselType, int inID)
    {
        // Fully transparent overlay, so the recipe shows without tint until a caller changes it.
        mOverlay.color = new Color(0f, 0f, 0f, 0f);
        mFinishEffect.SetActive(false);
        // Starts an endless relative spin of -360 degrees every 3 seconds on the hidden effect, so
        // it is already turning when it is shown.
        mFinishEffect.transform.DORotate(new Vector3(0f, 0f, -360f), 3f, RotateMode.Fast).SetRelative().SetLoops(-1);
        mFinishEffect.transform.localPosition = new Vector3(0f, 1f, 0f);
        
        // Cleared before the new asset is assigned, then ReInitialize rebuilds the skeleton so the
        // name lookups below read the new asset.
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
        mRenderer.sortingOrder = 0;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// CHANGES THE CHARACTER SKIN 
    /// </summary>
    public void ChangeRecipeSkin(string inSkin)
    {
        // Does nothing until an asset is assigned or when the skin name is null or empty; a name
        // the skeleton lacks falls back to the skin called "default".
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
    /// GET ANIMATION NAME OF RECIPE WITHOUT CONVENTION
    /// </summary>
    string GetAnimNameWithoutConvention(RecipeAnimationStatus inAnimState)
    {
        // Reads the per-recipe animation name for the state from the recipe detail data for
        // mCurrentRecipeId; any other state, or missing data, yields null, which
        // PlayRecipeAnimation treats as a cue to use the shared name.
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

    /// <summary>
    /// GET ANIMATION NAME OF GOAL SPECIFIC RECIPE
    /// </summary>
    string GetGoalSpecificRecipeAnimationNames(int currentRecipeID, RecipeAnimationStatus inAnimState, string Location, int inTotalCollected, int inTotalAnimationSteps)
    {
        object inAnimName = null;
        float inPercentageOfGoalCompleted = 0f;
        int totalIdleAnimCount = 0;
        int totalDropAnimCount = 0;
        int completedRecipesTillNow = 0;
        string finishAnimName = string.Empty;
        // True unless the recipe type is flagged as non-percentage; it picks between numbering
        // steps by goal percentage or by the collected count modulo the step count.
        bool inGoalRecipeTypePercentage = !RYGamePlayer.SharedInstance().IsNonPercentageSpecificRecipe(mRecipeType);

        // If either count is missing or not convertible, the exception is swallowed and the count
        // stays 0, which makes totalIdleAnimCount - 1 negative in the formulas below.
        try
        {
            totalIdleAnimCount = Convert.ToInt32(RYRecipeDetailManager.SharedInstance().GetRecipeDataFromParam(currentRecipeID, RecipeParam.eRecipeIdleAnimationCount));
            totalDropAnimCount = Convert.ToInt32(RYRecipeDetailManager.SharedInstance().GetRecipeDataFromParam(currentRecipeID, RecipeParam.eRecipeDropAnimationCount));

        }
        catch { }
        
        // A drop may be turned into another state. In percentage mode the level is floor(percent /
        // 100 * (idleCount - 1)); with 5 idle animations and 60 percent that is floor(2.4) = 2,
        // and if the overall percentage yields the same level the drop becomes an idle. In count
        // mode, when the collected count divided by the step count leaves no remainder the drop
        // becomes served, e.g. 6 with 3 steps, while 7 stays a drop.
        if (inAnimState == RecipeAnimationStatus.eRecipeDrop)
        { 
            if (inGoalRecipeTypePercentage)
            {
                 inPercentageOfGoalCompleted = RYGamePlayer.SharedInstance().percentageOfGoalCompletedForItemType(false, mRecipeType);
                 completedRecipesTillNow = Mathf.FloorToInt((inPercentageOfGoalCompleted / 100f) * (totalIdleAnimCount - 1));
                 float inPercentageOfGoalCompletedOverall = RYGamePlayer.SharedInstance().percentageOfGoalCompletedForItemType(true, mRecipeType);
                 int completedRecipesTillNowOverall = Mathf.FloorToInt((inPercentageOfGoalCompletedOverall / 100f) * (totalIdleAnimCount - 1));
                 if(completedRecipesTillNowOverall == completedRecipesTillNow)
                 {
                     inAnimState = RecipeAnimationStatus.eRecipeIdle;
                 }

            }
            else if(inTotalCollected != 0)
            {
                // inTotalAnimationSteps must be nonzero here and in the count-mode formatting
                // below, or the modulo throws.
                int checkForCycleComplete = (inTotalCollected) % inTotalAnimationSteps;

                if(checkForCycleComplete == 0)
                {
                    inAnimState = RecipeAnimationStatus.eRecipeServed;    
                }
                else
                {
                    inAnimState = RecipeAnimationStatus.eRecipeDrop;
                }
            }
        }

        // Served uses the goal finish name from recipe data; if it is missing or empty, the idle
        // name for the current step is used instead.
        if(inAnimState == RecipeAnimationStatus.eRecipeServed)
        {
            object mGoalRecipeFinishAnimName = RYRecipeDetailManager.SharedInstance().GetRecipeDataFromParam(currentRecipeID, RecipeParam.eGoalRecipeFinishAnimName);
            if (mGoalRecipeFinishAnimName != null)
            {
                finishAnimName = mGoalRecipeFinishAnimName.ToString();
                if (String.IsNullOrEmpty(finishAnimName))
                {
                    inAnimState = RecipeAnimationStatus.eRecipeIdle;
                }
            }
            else
            {   
                inAnimState = RecipeAnimationStatus.eRecipeIdle;
            }
        }
            
        switch (inAnimState)
        {
            case RecipeAnimationStatus.eRecipeIdle:
            case RecipeAnimationStatus.eRecipeFinish:
                // The step number is written after a literal 0. Percentage mode adds one because
                // step 1 is the plain idle: with 5 idle animations and 60 percent, floor(2.4) + 1
                // = 3 gives idle_03. Count mode uses remainder + 1, so 7 collected with 3 steps
                // gives idle_02.
                inAnimName = "idle_0{0}";
                
                if(inGoalRecipeTypePercentage)
                {
                    inPercentageOfGoalCompleted = RYGamePlayer.SharedInstance().percentageOfGoalCompletedForItemType(false, mRecipeType);
                    completedRecipesTillNow = Mathf.FloorToInt((inPercentageOfGoalCompleted / 100f) * (totalIdleAnimCount - 1));             // -1 Because the first is idle therefore incrementing till the count-1 
                    completedRecipesTillNow += 1;                                                                                                // Will be helpful Since the first one is idle animation
                    inAnimName = string.Format(inAnimName.ToString(), completedRecipesTillNow);
                    
                }
                else
                {                        
                    inAnimName = string.Format(inAnimName.ToString(), (inTotalCollected % inTotalAnimationSteps) + 1);
                }

                break;

            case RecipeAnimationStatus.eRecipeDrop:
                // Drop numbering has no +1: 60 percent of 5 idle animations gives drop_02, and 7
                // collected with 3 steps gives drop_01.
                inAnimName = "drop_0{0}";
                if(inGoalRecipeTypePercentage){
                inPercentageOfGoalCompleted = RYGamePlayer.SharedInstance().percentageOfGoalCompletedForItemType(false, mRecipeType);
                    completedRecipesTillNow = Mathf.FloorToInt((inPercentageOfGoalCompleted / 100f) * (totalIdleAnimCount - 1));
                    inAnimName = string.Format(inAnimName.ToString(), completedRecipesTillNow);
                }
                else
                {
                    inAnimName = string.Format(inAnimName.ToString(), (inTotalCollected % inTotalAnimationSteps));
                }
                break;

            case RecipeAnimationStatus.eRecipeServed:
                // Known to be non-empty here, since an empty or missing finish name switched the
                // state to idle above.
                inAnimName = finishAnimName;
                break;
        }

        if (inAnimName != null)
        {
            return inAnimName.ToString();
        }
        return null;
    }

    /// <summary>
    /// Play Animation on Recipe Delegated by the recipe manager
    /// </summary>
    public void PlayRecipeAnimation(int currentRecipeID, string Location, RecipeAnimationStatus inAnimState, int inTotalCollected, int inTotalStepCount, bool inLoop = false, float inTimeScale = 1f, Action<bool> inCallback = null, bool shouldSetUpPose = true)
    {
        // Plays nothing while no asset is assigned.
        if (AnimationModel != null)
        {
            // Saved before the name is resolved; if no name is found, the old callback is still
            // replaced and nothing calls the new one.
            mCallback = inCallback;
            string inAnimName = null;
            
            //Logic to check which convention the spine animation follows and play accordingly

            if(RYGamePlayer.SharedInstance().IsGoalSpecificRecipe(mRecipeType))
            {
                inAnimName = GetGoalSpecificRecipeAnimationNames(currentRecipeID, inAnimState , Location,inTotalCollected, inTotalStepCount);
            }
            else if(mRecipeType == RecipeType.eBasket)
            {
                inAnimName = RYSpineAnimationController.SharedInstance().GetRecipeAnimationName(inAnimState); 
            }
            else
            {
                inAnimName = GetAnimNameWithoutConvention(inAnimState);
            }
            
            // A resolved name missing from the skeleton, or no name at all, falls back to the
            // shared name for the state; if the skeleton has neither, nothing plays and the
            // callback is never invoked.
            if (!String.IsNullOrEmpty(inAnimName))
            {
                if (mAnimations.Contains(inAnimName))
                {
                    // OnLoopCycleComplete is passed instead of the caller's callback so it can
                    // forward completion through mCallback.
                    PlayAnimation(inAnimName, OnLoopCycleComplete, inLoop, inTimeScale, shouldSetUpPose);
                }
                else
                {
                    inAnimName = RYSpineAnimationController.SharedInstance().GetRecipeAnimationName(inAnimState);    
                    if(mAnimations.Contains(inAnimName))
                    {
                        PlayAnimation(inAnimName, OnLoopCycleComplete, inLoop, inTimeScale, shouldSetUpPose);
                    }
                }
            }
            else
            {
                inAnimName = RYSpineAnimationController.SharedInstance().GetRecipeAnimationName(inAnimState);   
                if(mAnimations.Contains(inAnimName))
                {
                    PlayAnimation(inAnimName, OnLoopCycleComplete, inLoop, inTimeScale, shouldSetUpPose);
                }
            }
        }
    }
    
    /// <summary>
    /// RESETS THE RECIPE OBJECT TO NORMAL POSE WITH DEFAULT STATE
    /// </summary>
    public IEnumerator ResetRecipeObject(bool isIntroCutScene, bool isCutSceneSecond)
    {
        // Coroutine; one cached wait object is reused while polling every 0.01 seconds.
        WaitForSeconds wait = new WaitForSeconds(0.01f);
        GenerateEllipseCoordinate();    // Generate ellipse coordinate when intialized
        
        // Waits for any iTween still running on this object so the new drop does not overlap it.
        while(iTween.Count(gameObject) > 0)
        {
            yield return wait;
        }

        if(mRecipeType == RecipeType.eBasket)
        {
            // The basket falls without its shadow skin; the shadow skin is set again after
            // landing.
            ChangeSkin("no_shadow");                // Temp hack for juice box
        }

        // The first intro cut-scene places the vessel at 0.7 scale from height 4 to 0.1 with zero
        // tween time; otherwise it falls from 8 to 2 at full scale over 1.3 seconds.
        if (isIntroCutScene && !isCutSceneSecond)
        {
            transform.position = new Vector3(0f, 4f, 0f);
            Vector3 targetPos = new Vector3(0f, 0.1f, 0f);
            transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            // onstart and oncomplete are method names sent to this object, so
            // OnRecipeAnimationStart and OnVesselPlaced must keep those names.
            iTween.MoveTo(gameObject, iTween.Hash("position", targetPos, "time", 0f, "easetype", iTween.EaseType.easeOutBounce, "onstart", "OnRecipeAnimationStart",
                                        "oncomplete", "OnVesselPlaced", "oncompletetarget", gameObject));
        }
        else
        {
            transform.position = new Vector3(0f, 8f, 0f);
            Vector3 targetPos = new Vector3(0f, 0.1f, 0f);
            if (RYUtilities.IsDeviceIPhoneX())
            {
                targetPos = new Vector3(0f, 2f, 0f);
            }
            else
            {
                targetPos = new Vector3(0f, 2f, 0f);
            }
            transform.localScale = Vector3.one;
            float fallTime = 1.3f;
            iTween.MoveTo(gameObject, iTween.Hash("position", targetPos, "time", fallTime, "easetype", iTween.EaseType.easeOutBounce, "onstart", "OnRecipeAnimationStart",
                                        "oncomplete", "OnVesselPlaced", "oncompletetarget", gameObject));
            if(fallTime > 0f)
            {
                // Resumes 1 second into the 1.3 second fall, so the basket shadow returns at that
                // point.
                yield return new WaitForSeconds(fallTime - 0.3f);	// 0.3 is the the time when the object hits the ground
            }
        }

        if(mRecipeType == RecipeType.eBasket)
        {
            ChangeSkin("shadow");                   // Temp hack for juice box
        }
    }

    /// <summary>
    /// display the recipe properly afterthe cutscene
    /// </summary>
    /// <param name="inType">In type.</param>
    /// <param name="inTim">In tim.</param>
    public void MoveRecipeAfterCutScene(Ease inType, float inTim)
    {

        // Kills DOTween tweens on this transform, such as the parallax drift, before moving to the
        // resting point (0, 2, 0) at full scale with the given ease and duration.
        transform.DOKill();
        Vector3 targetPos = new Vector3(0f, 2f, 0f);
        transform.DOMove(targetPos, inTim).SetEase(inType);
        transform.DOScale(Vector3.one, inTim).SetEase(inType);
    }


    /// <summary>
    /// Starts the parallax effect for recipe image
    /// </summary>
    public void StartParallaxEffect(float delayTime)
    {
        // After delayTime, drifts down to y = -0.34 and shrinks to 0.83 scale over 8 seconds;
        // earlier transform tweens are killed first so they do not compete.
        transform.DOKill();
        transform.DOMove(new Vector3(0f, -0.34f, 0f), 8f, false).SetEase(Ease.InOutCubic).SetDelay(delayTime);
        transform.DOScale(new Vector3(0.83f, 0.83f, 0.83f), 8f).SetEase(Ease.InOutCubic).SetDelay(delayTime);
    }

    #endregion

    public void setBubbleEnable(bool isShow)
    {
        isBubbleEnable = isShow;
    }
    
    void OnVesselPlaced()
    {
        // Reads the recipe type from the recipe data for mCurrentRecipeId, not from mRecipeType,
        // and starts the bubble loop only for fountain cups.
        int inID = Convert.ToInt16(RYRecipeDetailManager.SharedInstance().GetRecipeDataFromParam(mCurrentRecipeId, RecipeParam.eRecipeType));
        RecipeType inTypes = (RecipeType)inID;
        if (inTypes == RecipeType.eFountainCup)
        {
            setBubbleEnable(true);
            // Started by name, so the coroutine must keep the name startShowingBubbles.
            StartCoroutine("startShowingBubbles");
        }
    }

    void OnRecipeAnimationStart()
    {
        StartCoroutine("DelayedCallToJumpAnimation");       
    }

    /// <summary>
    /// Runs after the iTween drop starts; after RYConstants.kPointFourSeconds it asks the
    /// environment system to play its item animation, skipping it if the scene manager or that
    /// system is absent.
    /// </summary>
    IEnumerator DelayedCallToJumpAnimation() 
    {
        yield return RYConstants.kPointFourSeconds;
        if(GameSceneManager.SharedInstance() != null && GameSceneManager.SharedInstance().mEnvtSystem != null)
        {
            GameSceneManager.SharedInstance().mEnvtSystem.PlayItemAnimation();
        }
    }

    void showSmoke(bool isShow) 
	{
		mSmoke.gameObject.SetActive(isShow);
    }

    public void changeSmokeAlpha(float newAlphaValue)
    {
        // newAlphaValue is on a 0-255 scale: 128 gives about 0.5 alpha on white smoke.
        mSmoke.startColor = new Color(mSmokeColorValue.x, mSmokeColorValue.y, mSmokeColorValue.z, newAlphaValue/255f);
    }

    public void SetSmokeEnable(bool isVisible)
    {
        mSmoke.gameObject.SetActive(isVisible);
    }
	
    /// <summary>
    /// Used Only For Dispensers where loop is required
    /// </summary>
    void OnLoopCycleComplete(bool inStatus)
    {
        // Ignores the status from the animation and always reports true to the caller's callback,
        // if one is set.
        if (mCallback != null)
        {
            mCallback(true);
        }
    }
	
    IEnumerator startShowingBubbles() 
    {
		WaitForSeconds wait = new WaitForSeconds(1.5f);
		
        // Every 1.5 seconds it moves the bubble to a random spot, x between -0.5 and 0.6 and y
        // between 1 and 1.3, and plays both bubble particle systems. The flag is checked again
        // after each wait, so a disable during the wait stops the loop without one more bubble.
        while (isBubbleEnable)
        {
			yield return wait;
            if (isBubbleEnable)
            {
                mBubble.transform.localPosition = new Vector3(UnityEngine.Random.Range(-0.5f, 0.6f), UnityEngine.Random.Range(1f, 1.3f), 0);

                mBubblePartical.Play();
                mBubbleExploPartical.Play();
            }
        }
        yield return null;
    }
    
    // generate an ellispe coordinate using the rect we made
    void GenerateEllipseCoordinate()
    {
        // Steps of about a tenth of pi give about twenty points. x uses radius 0.5 and y half of
        // that, starting at (0, -0.25) when radians is 0 and reaching (0.5, 0) a quarter turn
        // later.
        float accuracy = 0.31415927f;
        float ellipseCoordX = 0.0f;
        float ellipseCoordY = 0.0f;
        float elipseSize = 0.5f;

        for (float radians = 0f; radians < 2 * Math.PI; radians += accuracy)
        {
            float x = (float)(ellipseCoordX + elipseSize * Math.Sin(radians));
            float y = (float)(ellipseCoordY - 0.5f * elipseSize * Math.Cos(radians));

            mEllipsePositions.Add(new Vector3(x, y, 0f));
        }
    }

    /// <summary>
    /// Change Highlight color Of The Material Color
    /// </summary>
    public void UpdateColor(Color inColor)
    {
        ChangeColor(inColor);
    }

    /// <summary>
    /// Change Time Scale Of The Animation
    /// </summary>
    public void UpdateTimeScale(float inTime)
    {
        ChangeTimeScale(inTime);
    }
}
