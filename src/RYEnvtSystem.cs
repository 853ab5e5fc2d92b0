/*
 * Runs the kitchen scene shown beside the board. It loads kitchen-set pattern prefabs from asset
 * bundles, places them on a six-column grid, and moves two kitchen-set instances from stand to
 * stand as recipes finish. StartEnvtSystem loads the config and prefabs, then SetUpKitchenSet
 * builds the per-recipe appliance data, camera stops and wall tints, and creates the current set,
 * the next set and the goal bar. During play, SetHealthPoint and the event handlers fill the goal
 * bar through coroutines, and a full bar plus a finished chop animation completes the recipe.
 * StartUpdating, MoveCameraToNextRecipe and EventCompleateCameraMove share applincePossitonIndex,
 * so the order the caller uses decides which stand the camera target and next tint refer to.
 * resetValue undoes all of this before another session.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using I2.Loc;
using Remy;
using UnityEngine;
/// <summary>
/// Coroutines are started on this MonoBehaviour, so they stop if its GameObject is disabled or
/// destroyed mid-animation.
/// </summary>
public class RYEnvtSystem : MonoBehaviour
{
    /// <summary>
    /// Kitchen set managers that ResetAllFlames turns dark and whose GameObjects resetValue
    /// destroys.
    /// </summary>
    List<RYKitchenSetManager> mKitchenSetGenerated = new List<RYKitchenSetManager>();

    /// <summary>
    /// Sprite, item-position and animation tables indexed by the appliance and item ids. If the
    /// inspector leaves it empty, StartEnvtSystem loads it from Resources. resetValue nulls it, so
    /// the next start reloads it.
    /// </summary>
    [SerializeField]
    private RYEnvtScriptableHolder envtScriptableHolder;
    /// <summary>
    /// Template cloned by CreateKitchenSet for both the current and the next set; each clone must
    /// carry a RYKitchenSetManager component.
    /// </summary>
    public GameObject m_KitchenSet;
    public GameObject goalBarPrefeb;
    /// <summary>
    /// Points gathered toward the current recipe's max health. When the bar overflows, the excess
    /// is kept here for the next recipe. For goal-specific recipes it is overwritten with the
    /// achieved goal count.
    /// </summary>
    float currentHealth;
    GameObject GoalBar;
    RYGoalBarController ryGoalBarController;
    /// <summary>
    /// Seconds elapsed in the running UpdateAlpha cross-fade.
    /// </summary>
    float totalTime;
    /// <summary>
    /// Health added per frame while updateHealth animates the bar; computed in SetHealthPoint from
    /// score, duration and frame time.
    /// </summary>
    float inTimeHealth;
    /// <summary>
    /// ChopAnimationComplete finishes a recipe only when both isGoalBarFull and isChopAnimCompleate
    /// are set. isLoop stays true while IncreaseHealthBar still has health left to add.
    /// </summary>
    bool isGoalBarFull;
    bool isChopAnimCompleate;
    bool isLoop;
    /// <summary>
    /// Index into ApplinceCenterIdList for the recipe now on screen. Only EventCompleateCameraMove
    /// advances it, and it is used to decide whether the flame burns.
    /// </summary>
    int compleateRecipeIndex;
    /// <summary>
    /// Wall tints that UpdateAlpha cross-fades between: current fades out, next fades in.
    /// </summary>
    Color currentFloorColor;
    Color nextFloorColor;

    /// <summary>
    /// Two instances that take turns: the next set is prepared at the following stand while the
    /// current one is shown.
    /// </summary>
    GameObject currentSet = null;
    GameObject nextSet = null;
    RYKitchenSetManager currentManager = null;
    RYKitchenSetManager nextManager = null;
    /// <summary>
    /// Offset subtracted from a stand position to get the camera position.
    /// </summary>
    Vector3 camDistance;

    /// <summary>
    /// Number of recipe entries, including the trailing completion entry. currentKitchenSetIndex is
    /// the next entry to apply and is clamped at the last one.
    /// </summary>
    int totalKitchenSet;
    int currentKitchenSetIndex;

    /// <summary>
    /// AlphaBg_1 is the wall that fades out and AlphaBg_2 the wall that fades in. They are swapped
    /// after each camera move.
    /// </summary>
    SpriteRenderer AlphaBg_1;
    SpriteRenderer AlphaBg_2;
    /// <summary>
    /// Full wall tint alpha on a 0–255 scale; it is divided by 255 wherever it is applied.
    /// </summary>
    int AlphaValue = 96;

    /// <summary>
    /// True while a recipe with a health goal is active. It gates the bar filling in SetHealthPoint
    /// and the handling in EventChopAnimationComplete.
    /// </summary>
    bool isShowHealthBar;

    /// <summary>
    /// These five lists run in parallel, with one entry per appliance in the player's list plus a
    /// final completion entry. Index i describes the kitchen set for the i-th recipe.
    /// </summary>
    List<int> ApplinceBaseIdList = new List<int>();
    List<int> ApplinceTopIdList = new List<int>();
    List<int> ApplinceCenterIdList = new List<int>();
    List<List<int>> ApplinceLeftItemList = new List<List<int>>();
    List<List<int>> ApplinceRightItemList = new List<List<int>>();
    /// <summary>
    /// Pattern prefab names and the grid cells where they are placed, read from the config in the
    /// same order.
    /// </summary>
    List<String> PatternNameList = new List<String>();
    List<int> PatternLocation = new List<int>();
    /// <summary>
    /// defaultStandList holds the config path of grid cells. CameraMoveList holds the cell picked
    /// from that path for each recipe entry.
    /// </summary>
    List<int> defaultStandList = new List<int>();
    List<int> CameraMoveList = new List<int>();
    /// <summary>
    /// PatternListResource holds the loaded prefabs; PatternList and setManagerList hold their
    /// instances and SetManager components at matching indexes.
    /// </summary>
    List<GameObject> PatternListResource = new List<GameObject>();
    List<GameObject> PatternList = new List<GameObject>();
    List<SetManager> setManagerList = new List<SetManager>();
    /// <summary>
    /// World positions of the stands matched to CameraMoveList cells, with TintColorList holding
    /// each stand's color at the same index.
    /// </summary>
    private List<Vector3> KitchenStandList = new List<Vector3>();
    private List<Color> TintColorList = new List<Color>();
    /// <summary>
    /// Index in KitchenStandList and TintColorList of the stand where the next set was last placed.
    /// </summary>
    int applincePossitonIndex;
    /// <summary>
    /// Last hideOverlay value passed to SetHealthPoint; it is forwarded with every
    /// onEventCompleateEnvtScene.
    /// </summary>
    private bool mHideOverlay;

    /// <summary>
    /// Written by GetAFunction and read straight after it in SetLocalApplianceData.
    /// </summary>
    int aIndex = 0;
    /// <summary>
    /// Suffix for generated kitchen set names. resetValue does not reset it, so names keep counting
    /// up across sessions.
    /// </summary>
    int count = 0;

    /// <summary>
    /// Both visible sets receive the call. It needs SetUpKitchenSet to have run, because the
    /// managers are null before that and after resetValue.
    /// </summary>
    public void setApplFalseForCutscenePlay()
    {
        currentManager.setApplFalse();
        nextManager.setApplFalse();
    }

    public void resetApplFalseForCutscenePlay()
    {
        currentManager.resetApplFalse();
        nextManager.resetApplFalse();
    }

    /******Event********/
    public void setEvents()
    {
        // Each handler is removed before it is added, so repeated setEvents calls leave a single
        // subscription instead of firing handlers twice.
        GameEventManager.Instance.EventChopAnimationComplete -= this.EventChopAnimationComplete;
        GameEventManager.Instance.EventChopAnimationComplete += this.EventChopAnimationComplete;
        GameEventManager.Instance.EventItemCollected -= OnItemsCollected;
        GameEventManager.Instance.EventItemCollected += OnItemsCollected;
        GameEventManager.Instance.EventGridCurrentActionCompleted -= OnGridActionCompleteEvent;
        GameEventManager.Instance.EventGridCurrentActionCompleted += OnGridActionCompleteEvent;
        GameEventManager.Instance.EventBlockerItemCollected -= OnBlockerCollected;
        GameEventManager.Instance.EventBlockerItemCollected += OnBlockerCollected;
    }

    /// <summary>
    /// Reads the first six characters as hex pairs for red, green and blue, with alpha fixed at
    /// 255. For example, "FF8000" gives (255,128,0). A shorter or non-hex string throws.
    /// </summary>
    Color HexToColor(string hex)
    {
        byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        return new Color32(r, g, b, 255);
    }

    /****************/
    public void UpdateRecipieHealth(int health, RecipeComplexityLevel eComplexityLevel, RecipeType eRecipeType)
    {
        // Basket recipes, a health of -999, or a missing current set skip the bar. In that case
        // the bar is hidden and the scene is reported complete at once. Otherwise the max health
        // is set, the bar is scaled for the recipe's complexity, and showHealthBar is started.
        if (eRecipeType != RecipeType.eBasket && this.currentManager != null && health != -999)
        {
            this.currentManager.SetMaxHealth(health);
            this.ryGoalBarController.SetGoalBarScale(eComplexityLevel, eRecipeType);
            this.isShowHealthBar = true;
            // A true CanShowDummyRecipe is passed as isDummy, which keeps the bar hidden while
            // showHealthBar still does its health checks.
            StartCoroutine(this.showHealthBar(this.isShowHealthBar, RYGamePlayer.SharedInstance().CanShowDummyRecipe));
        }
        else
        {
            this.isShowHealthBar = false;
            this.GoalBar.SetActive(this.isShowHealthBar);
            //Call Envt complete
            GameEventManager.Instance.onEventCompleateEnvtScene(this.mHideOverlay);
        }
    }
    // Use this function to Change recpies health after the recipe level is increase beacuse it will only change data not going to update the goalbar in the UI  
    public void ChangerecipiesHealthAfterChefUpgrade(int recipeHealth)
    {
        // Only non-goal recipes have their max health replaced. The goal bar is not redrawn here,
        // so the new maximum shows on the next bar update.
        if (this.currentManager != null && !RYGamePlayer.SharedInstance().IsGoalSpecificRecipe(GameSceneManager.SharedInstance().mRecipeController.CURRENT_RECIPE.mRecipeType))
        {
            this.currentManager.SetMaxHealth(recipeHealth);
        }
    }

    /// <summary>
    /// Reads the current level's kitchen-set entry from config, falling back to key "101" when the
    /// level gives none. It appends to defaultStandList, PatternNameList and PatternLocation
    /// without clearing them, so resetValue must run between sessions.
    /// </summary>
    void LoadValidKitchenList()
    {
        string CurrentLevelKitchenSet = RYGridConfigManger.Instance().getCurrentLevelKitchenSet();
        if (string.IsNullOrEmpty(CurrentLevelKitchenSet))
        {
            CurrentLevelKitchenSet = "101";
        }

        Dictionary<string, object> KitchenSetData = RYConfigManager.SharedInstance().KITCHEN_SET;
        // The indexer throws if the key is absent. The entry must be a dictionary holding a "path"
        // list and a "kitchen_set" list.
        KitchenSetData = KitchenSetData[CurrentLevelKitchenSet] as Dictionary<string, object>;
        List<object> path = KitchenSetData["path"] as List<object>;
        for (int data = 0; data < path.Count; data++)
        {
            // Convert.ToInt32 accepts any boxed numeric type, so the path works whether the parser
            // produced long, double or int values.
            defaultStandList.Add(Convert.ToInt32(path[data]));
        }
        List<object> kitchenSet = KitchenSetData["kitchen_set"] as List<object>;
        for (int patternIndex = 0; patternIndex < kitchenSet.Count; patternIndex++)
        {
            // Each kitchen_set item gives a pattern prefab name and the grid cell where that
            // prefab is placed.
            KitchenSetData = kitchenSet[patternIndex] as Dictionary<string, object>;
            string patterName = KitchenSetData["pattern_id"] as string;
            int location = Convert.ToInt32(KitchenSetData["grid_index"]);
            PatternNameList.Add(patterName);
            PatternLocation.Add(location);
        }
    }

    /// <summary>
    /// Walks the object and all its children depth-first and sets the Sprites/Default shader on
    /// each sprite's sharedMaterial. Because that material is shared, every renderer using it
    /// changes too.
    /// </summary>
    void ChangeShaderForGameObject(GameObject g)
    {
        if (g != null)
        {
            SpriteRenderer thisSpriteRenderer = g.GetComponent<SpriteRenderer>();
            if (thisSpriteRenderer != null && thisSpriteRenderer.sharedMaterial != null)
            {
                thisSpriteRenderer.sharedMaterial.shader = UnityEngine.Shader.Find("Sprites/Default");
            }
            int totalGameObject = g.transform.childCount;
            for (int i = 0; i < totalGameObject; i++)
            {
                ChangeShaderForGameObject(g.transform.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// Starts one asynchronous load per pattern name. inLoaded(true) is raised only by the callback
    /// for the final index, and it is never raised when PatternNameList is empty or when that
    /// pattern's load fails.
    /// </summary>
    void LoadFromResorce(Action<bool> inLoaded)
    {
        LoadValidKitchenList();
        for (int patternIndex = 0; patternIndex < PatternNameList.Count; patternIndex++)
        {
            string rc = string.Format("KitchenSetPrefabs/{0}", PatternNameList[patternIndex]);
            // The loop variable is shared by all iterations of a C# for loop, so each callback
            // needs its own copy. Without it, every callback would read PatternNameList.Count.
            int index = patternIndex;
            GameObject finalPrefab = null;

            string currentUrl = RYAssetBundleManager.SharedInstance().GetPathForAssetBundle(RemyAssetBundleType.ekitchensetprefabs);
            // If the kitchen-set bundle is not available, it is downloaded first and then loaded.
            // Otherwise the cached bundle is loaded directly.
            if (!RYAssetBundleManager.SharedInstance().checkIfAssetAvailable(currentUrl, 25))
            {
                RYAssetBundleManager.SharedInstance().downloadAssetBundles(RemyAssetBundleType.ekitchensetprefabs, 25, currentUrl, null, (resp) =>
                {
                    // A failed download ends the chain here, so no prefab is added and inLoaded is
                    // not called for this pattern.
                    if (resp == true)
                    {
                        RYAssetBundleManager.SharedInstance().loadCachedAssetBundleFromStream(currentUrl, RemyAssetBundleType.ekitchensetprefabs, (bool obj) =>
                        {
                            {
                                finalPrefab = RYAssetBundleManager.SharedInstance().getAssetFromAssetBundle(RemyAssetBundleType.ekitchensetprefabs, PatternNameList[index]) as GameObject;
                                LoadFromDownloadedAsset(PatternNameList[index], finalPrefab, (data) =>
                                {
                                    if (inLoaded != null && index == PatternNameList.Count - 1)
                                    {
                                        inLoaded(true);
                                    }
                                });
                            }
                        }, null);
                    }
                });
            }
            else
            {
                RYAssetBundleManager.SharedInstance().loadCachedAssetBundleFromStream(currentUrl, RemyAssetBundleType.ekitchensetprefabs, (bool obj) =>
                {
                    // A missing asset gives null, which LoadFromDownloadedAsset treats as the cue
                    // to search the level map bundles.
                    finalPrefab = RYAssetBundleManager.SharedInstance().getAssetFromAssetBundle(RemyAssetBundleType.ekitchensetprefabs, PatternNameList[index]) as GameObject;
                    LoadFromDownloadedAsset(PatternNameList[index], finalPrefab, (data) =>
                    {
                        if (inLoaded != null && index == PatternNameList.Count - 1)
                        {
                            inLoaded(true);
                        }
                    });
                }, null);
            }
        }
    }

    /// <summary>
    /// Adds the prefab to PatternListResource and calls inLoaded once. If the kitchen-set bundle
    /// gave null, it searches the level map bundles in a fixed order: After100, After180, After300,
    /// After380, After500. Each later bundle is tried only if the earlier one lacked the prefab and
    /// has a non-empty URL. If every bundle fails, nothing is added and inLoaded is not called.
    /// </summary>
    void LoadFromDownloadedAsset(string patterName, GameObject finalPrefab, Action<bool> inLoaded)
    {
        if (finalPrefab != null)
        {
            PatternListResource.Add(finalPrefab);
            if (inLoaded != null)
            {
                inLoaded(true);
            }
        }
        else
        {
            // First fallback bundle; an empty URL ends the search.
            string currentUrl = RYAssetBundleManager.SharedInstance().GetURLForAsset(RemyAssetBundleType.eLevelMapBundle, RemyAssetBundle.eAssetBundleAfter100);
            if (!string.IsNullOrEmpty(currentUrl))
            {
                RYAssetBundleManager.SharedInstance().loadCachedAssetBundle(currentUrl, RemyAssetBundle.eAssetBundleAfter100, (status) =>
                {
                    {
                        finalPrefab = RYAssetBundleManager.SharedInstance().getPrefebByName(patterName, RemyAssetBundle.eAssetBundleAfter100);
                        if (finalPrefab != null)
                        {
                            PatternListResource.Add(finalPrefab);
                            if (inLoaded != null)
                            {
                                inLoaded(true);
                            }
                        }
                        else
                        {
                            // The prefab was not in After100, so try After180.
                            currentUrl = RYAssetBundleManager.SharedInstance().GetURLForAsset(RemyAssetBundleType.eLevelMapBundle, RemyAssetBundle.eAssetBundleAfter180);
                            if (!string.IsNullOrEmpty(currentUrl))
                            {
                                RYAssetBundleManager.SharedInstance().loadCachedAssetBundle(currentUrl, RemyAssetBundle.eAssetBundleAfter180, (bool resp180) =>
                                    {
                                        finalPrefab = RYAssetBundleManager.SharedInstance().getPrefebByName(patterName, RemyAssetBundle.eAssetBundleAfter180);
                                        if (finalPrefab != null)
                                        {
                                            PatternListResource.Add(finalPrefab);
                                            if (inLoaded != null)
                                            {
                                                inLoaded(true);
                                            }
                                        }
                                        else
                                        {
                                            if (finalPrefab == null)
                                            {
                                                // Not found in After180, so try After300.
                                                currentUrl = RYAssetBundleManager.SharedInstance().GetURLForAsset(RemyAssetBundleType.eLevelMapBundle, RemyAssetBundle.eAssetBundleAfter300);
                                                if (!string.IsNullOrEmpty(currentUrl))
                                                {
                                                    RYAssetBundleManager.SharedInstance().loadCachedAssetBundle(currentUrl, RemyAssetBundle.eAssetBundleAfter300, (bool resp300) =>
                                                        {
                                                            finalPrefab = RYAssetBundleManager.SharedInstance().getPrefebByName(patterName, RemyAssetBundle.eAssetBundleAfter300);

                                                            if (finalPrefab != null)
                                                            {
                                                                PatternListResource.Add(finalPrefab);
                                                                if (inLoaded != null)
                                                                {
                                                                    inLoaded(true);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                if (finalPrefab == null)
                                                                {
                                                                    // Not found in After300, so try After380.
                                                                    currentUrl = RYAssetBundleManager.SharedInstance().GetURLForAsset(RemyAssetBundleType.eLevelMapBundle, RemyAssetBundle.eAssetBundleAfter380);
                                                                    if (!string.IsNullOrEmpty(currentUrl))
                                                                    {
                                                                        RYAssetBundleManager.SharedInstance().loadCachedAssetBundle(currentUrl, RemyAssetBundle.eAssetBundleAfter380, (bool resp380) =>
                                                                            {
                                                                                finalPrefab = RYAssetBundleManager.SharedInstance().getPrefebByName(patterName, RemyAssetBundle.eAssetBundleAfter380);

                                                                                if (finalPrefab != null)
                                                                                {
                                                                                    PatternListResource.Add(finalPrefab);
                                                                                    if (inLoaded != null)
                                                                                    {
                                                                                        inLoaded(true);
                                                                                    }

                                                                                }
                                                                                else
                                                                                {
                                                                                    if (finalPrefab == null)
                                                                                    {
                                                                                        // Last fallback; if After500 also lacks the prefab,
                                                                                        // the search ends silently.
                                                                                        currentUrl = RYAssetBundleManager.SharedInstance().GetURLForAsset(RemyAssetBundleType.eLevelMapBundle, RemyAssetBundle.eAssetBundleAfter500);
                                                                                        if (!string.IsNullOrEmpty(currentUrl))
                                                                                        {
                                                                                            RYAssetBundleManager.SharedInstance().loadCachedAssetBundle(currentUrl, RemyAssetBundle.eAssetBundleAfter500, (bool resp500) =>
                                                                                                {
                                                                                                    finalPrefab = RYAssetBundleManager.SharedInstance().getPrefebByName(patterName, RemyAssetBundle.eAssetBundleAfter500);
                                                                                                    if (finalPrefab != null)
                                                                                                    {
                                                                                                        PatternListResource.Add(finalPrefab);
                                                                                                        if (inLoaded != null)
                                                                                                        {
                                                                                                            inLoaded(true);
                                                                                                        }
                                                                                                    }
                                                                                                });
                                                                                        }
                                                                                    }
                                                                                }
                                                                            });
                                                                    }
                                                                }
                                                            }
                                                        });
                                                }
                                            }
                                        }
                                    });
                            }
                        }
                    }
                });
            }
        }
    }

    /// <summary>
    /// Converts a cell number to a world position on a six-column grid of 32-unit cells. For
    /// example, cell 14 gives x = (14 % 6) × 32 = 64 and z = (14 / 6) × 32 = 64.
    /// </summary>
    Vector3 getVector3Possition(int locationNo)
    {
        int xIndex = locationNo % 6;
        int zIndex = locationNo / 6;
        Vector3 standPos = new Vector3(xIndex * 32, 0, zIndex * 32);
        return standPos;
    }

    /// <summary>
    /// Reverses getVector3Possition. The -16 shift lets any point within ±16 of a cell center map
    /// back to that cell. For example, (64, y, 64) gives (64+16)/32 = 2 on both axes, so 2 × 6 + 2
    /// = 14.
    /// </summary>
    int getGridNo(Vector3 standPos)
    {
        int xIndex = (int)((standPos.x - (-16)) / 32);
        int zIndex = (int)((standPos.z - (-16)) / 32);
        int gridLocation = (zIndex * 6) + xIndex;
        return gridLocation;
    }

    /// <summary>
    /// SetUpKitchenSet runs only from the load callback, so nothing is built until the final
    /// pattern's load reports back.
    /// </summary>
    public void StartEnvtSystem()
    {
        if (envtScriptableHolder == null)
        {
            envtScriptableHolder = Resources.Load("ScriptableObjects/ApplianceDetails") as RYEnvtScriptableHolder;
        }

        LoadFromResorce(status =>
        {
            // The status argument is ignored, so setup runs whenever the callback fires.
            SetUpKitchenSet();
        });
    }

    void SetUpKitchenSet()
    {
        // Handlers are subscribed before any set exists, so events must not arrive until setup
        // finishes.
        setEvents();

        GameEventManager.Instance.onUpdateRemainingMoves(RYGamePlayer.SharedInstance().REMAINING_MOVES);
        GameEventManager.Instance.onInitializeObjectives(RYGamePlayer.SharedInstance().GOAL_DETAILS);

        // Needs defaultStandList, which LoadValidKitchenList filled during LoadFromResorce.
        SetLocalApplianceData();
        // Includes the completion entry, so with three appliances this is 4.
        totalKitchenSet = ApplinceBaseIdList.Count;
        currentKitchenSetIndex = 0;

        /*******************Location Predefine******************/

        for (int i = 0; i < PatternListResource.Count; i++)
        {
            // Each pattern is placed at its config cell, keeping the prefab's own height and
            // rotation.
            Vector3 locationPosition = getVector3Possition(PatternLocation[i]);
            locationPosition = new Vector3(locationPosition.x, PatternListResource[i].transform.position.y, locationPosition.z);
            PatternList.Add(Instantiate(PatternListResource[i], locationPosition, PatternListResource[i].transform.rotation));
            // Every pattern prefab must carry a SetManager component, because its kitchensets and
            // colorList are searched below.
            setManagerList.Add(PatternList[i].GetComponent<SetManager>());
        }

        bool isCameraMove = false;

        // For each camera stop cell, searches the patterns in order for the first stand whose
        // position maps to that cell, then records the stand position and its color. A cell with
        // no matching stand adds nothing, so KitchenStandList can be shorter than CameraMoveList.
        for (int i = 0; i < CameraMoveList.Count; i++)
        {
            for (int j = 0; j < PatternList.Count; j++)
            {
                for (int k = 0; k < setManagerList[j].kitchensets.Length; k++)
                {
                    if (CameraMoveList[i] == getGridNo(setManagerList[j].kitchensets[k].position))
                    {
                        KitchenStandList.Add(setManagerList[j].kitchensets[k].position);
                        TintColorList.Add(setManagerList[j].colorList[k]);
                        // Setting k to the length ends the stand loop after the first match.
                        k = setManagerList[j].kitchensets.Length;
                        isCameraMove = true;
                    }
                }

                // After a match, j is set past the end so the next camera cell starts a fresh
                // search.
                if (isCameraMove)
                {
                    isCameraMove = false;
                    j = PatternList.Count;
                }
            }
        }


        /*******************************************************/


        camDistance = new Vector3(0.0f, -1.3f, 9.6f);
        /*******************First Kichen Set*******************/
        currentSet = CreateKitchenSet();
        // The first set goes to stand 0, and the camera sits at the stand minus camDistance. For
        // example, stand (64,0,64) gives a camera at (64,1.3,54.4).
        currentManager = currentSet.GetComponent<RYKitchenSetManager>();
        applincePossitonIndex = 0;
        Vector3 currenExgridPosition = KitchenStandList[applincePossitonIndex];
        currentSet.transform.position = currenExgridPosition;
        Vector3 cameraPossition = currenExgridPosition - camDistance;

        RYEnvtCamController.SharedInstance().setEnvtCamPossition(cameraPossition);
        updateKitchenSet(currentManager, ApplinceBaseIdList[currentKitchenSetIndex], ApplinceTopIdList[currentKitchenSetIndex], ApplinceCenterIdList[currentKitchenSetIndex], ApplinceLeftItemList[currentKitchenSetIndex], ApplinceRightItemList[currentKitchenSetIndex]);
        currentManager.setAllOrderLayer();
        // Center ids -1, -100 and 1 leave the flame off, and -100 marks the completion entry.
        // compleateRecipeIndex is still 0 here after construction or resetValue.
        int checkFlame = ApplinceCenterIdList[compleateRecipeIndex];
        if (checkFlame == -1 || checkFlame == -100 || checkFlame == 1)
        {
            currentManager.SetActiveFlame(false);
        }
        else
        {
            currentManager.SetActiveFlame(true);
        }
        // Moves to entry 1 for the second set, unless there is only one entry.
        increasekitchenSetIndex();

        currentFloorColor = TintColorList[applincePossitonIndex];
        AlphaBg_1 = currentManager.getBgWallSpriteRenderer();
        // The shown wall starts at full tint alpha, for example 96/255 ≈ 0.38 on a first run.
        AlphaBg_1.color = new Color(currentFloorColor.r, currentFloorColor.g, currentFloorColor.b, AlphaValue / 255.0f);
        /*********************End*********************/

        /*******************Second Kichen Set*******************/
        nextSet = CreateKitchenSet();
        nextManager = nextSet.GetComponent<RYKitchenSetManager>();
        // Moves applincePossitonIndex to 1, or wraps it to 0 when there is only one stand.
        SetKitchenSetPossition(nextSet);
        updateKitchenSet(nextManager, ApplinceBaseIdList[currentKitchenSetIndex], ApplinceTopIdList[currentKitchenSetIndex], ApplinceCenterIdList[currentKitchenSetIndex], ApplinceLeftItemList[currentKitchenSetIndex], ApplinceRightItemList[currentKitchenSetIndex]);
        nextManager.setAllOrderLayer();
        // The next set's flame stays off until EventCompleateCameraMove makes it the current set.
        nextManager.SetActiveFlame(false);
        increasekitchenSetIndex();
        nextFloorColor = TintColorList[applincePossitonIndex];
        AlphaBg_2 = nextManager.getBgWallSpriteRenderer();
        // The next wall starts fully transparent, and UpdateAlpha later fades it in.
        AlphaBg_2.color = new Color(nextFloorColor.r, nextFloorColor.g, nextFloorColor.b, 0.0f);
        /*********************End*********************/

        currentHealth = 0;

        // The bar is created hidden; UpdateRecipieHealth decides whether a recipe shows it.
        GoalBar = Instantiate(goalBarPrefeb, goalBarPrefeb.transform.position, goalBarPrefeb.transform.rotation);
        isShowHealthBar = false;
        GoalBar.SetActive(isShowHealthBar);
        ryGoalBarController = GoalBar.GetComponent<RYGoalBarController>();

        compleateRecipeIndex = 0;
    }

    /// <summary>
    /// Needs a current set, so it is valid only between setup and resetValue.
    /// </summary>
    public int GetApplinceOrderLayer()
    {
        return currentManager.GetTopApplinceOrder();
    }

    /// <summary>
    /// Removes all four handlers, clears every list so the next LoadValidKitchenList and
    /// SetLocalApplianceData start empty, and destroys the pattern instances, both sets, the goal
    /// bar and the generated sets.
    /// </summary>
    public void resetValue()
    {
        //Events
        GameEventManager.Instance.EventChopAnimationComplete -= this.EventChopAnimationComplete;
        GameEventManager.Instance.EventItemCollected -= OnItemsCollected;
        GameEventManager.Instance.EventBlockerItemCollected -= OnBlockerCollected;
        GameEventManager.Instance.EventGridCurrentActionCompleted -= OnGridActionCompleteEvent;

        ApplinceBaseIdList.Clear();
        ApplinceTopIdList.Clear();
        ApplinceCenterIdList.Clear();
        ApplinceLeftItemList.Clear();
        ApplinceRightItemList.Clear();
        defaultStandList.Clear();
        PatternNameList.Clear();
        PatternLocation.Clear();
        CameraMoveList.Clear();
        PatternListResource.Clear();
        for (int i = 0; i < PatternList.Count; i++)
        {
            // Destroy takes effect at the end of the frame, so the instances stay briefly after
            // PatternList is cleared.
            Destroy(PatternList[i]);
        }
        PatternList.Clear();
        setManagerList.Clear();
        KitchenStandList.Clear();
        TintColorList.Clear();
        totalKitchenSet = 0;
        compleateRecipeIndex = 0;
        currentKitchenSetIndex = 0;
        currentManager = null;
        Destroy(currentSet);
        nextManager = null;
        Destroy(nextSet);
        currentHealth = 0;
        ryGoalBarController = null;
        Destroy(GoalBar);
        totalTime = 0;
        inTimeHealth = 0;
        // From here on the wall tint alpha is 160 rather than the initial 96.
        AlphaValue = 160;
        isGoalBarFull = false;
        isChopAnimCompleate = false;
        isLoop = false;
        AlphaBg_1 = null;
        AlphaBg_2 = null;
        // Nulling the holder makes the next StartEnvtSystem load it from Resources again.
        envtScriptableHolder = null;

        // The camera goes back to the origin, and its movement state is reset.
        RYEnvtCamController.SharedInstance().setEnvtCamPossition(Vector3.zero);
        RYEnvtCamController.SharedInstance().ResetEnvtCamera();

        for (int i = 0; i < mKitchenSetGenerated.Count; i++)
        {
            GameObject.Destroy(mKitchenSetGenerated[i].gameObject);
        }
        mKitchenSetGenerated.Clear();
    }

    /// <summary>
    /// Fills an array with values from UnityEngine.Random.Range(Min, Max), where Max is exclusive,
    /// redrawing a value and rescanning when it matches an earlier one. The range needs at least
    /// size distinct values, or the redraw loop never ends.
    /// </summary>
    int[] UniqeRandomArray(int size, int Min, int Max)
    {
        int[] array = new int[size];
        int randomNumber;
        for (int i = 0; i < size; i++)
        {
            randomNumber = UnityEngine.Random.Range(Min, Max);
            for (int j = i; j >= 0; j--)
            {
                if (array[j] == randomNumber)
                {
                    randomNumber = UnityEngine.Random.Range(Min, Max);
                    j = i;
                }
            }
            array[i] = randomNumber;
        }
        return array;
    }

    /// <summary>
    /// Looks up the base, top and center ids and the left and right item lists for each of the
    /// player's appliances. It appends them to the parallel lists and picks a camera stop cell for
    /// each entry. It then adds a completion entry with base 0, top 0, center -100 and no items, so
    /// every list ends up with ApplianceList.Count + 1 entries.
    /// </summary>
    void SetLocalApplianceData()
    {
        List<int> ApplianceList = RYGamePlayer.SharedInstance().ApplianceList;
        int BaseId;
        int TopId;
        int CenterId;
        List<int> LeftItems;
        List<int> RightItems;
        for (int i = 0; i < ApplianceList.Count; i++)
        {
            BaseId = Convert.ToInt32(RYApplianceDetailManager.SharedInstance().GetApplianceDataFromParam(ApplianceList[i], ApplianceParam.eApplianceBaseId));
            TopId = Convert.ToInt32(RYApplianceDetailManager.SharedInstance().GetApplianceDataFromParam(ApplianceList[i], ApplianceParam.eApplianceTopId));
            CenterId = Convert.ToInt32(RYApplianceDetailManager.SharedInstance().GetApplianceDataFromParam(ApplianceList[i], ApplianceParam.eApplianceCenterId));
            LeftItems = RYApplianceDetailManager.SharedInstance().GetApplianceItems(ApplianceList[i], ApplianceItemType.eLeftItems);
            RightItems = RYApplianceDetailManager.SharedInstance().GetApplianceItems(ApplianceList[i], ApplianceItemType.eRightItems);

            ApplinceBaseIdList.Add(BaseId);
            ApplinceTopIdList.Add(TopId);
            ApplinceCenterIdList.Add(CenterId);
            ApplinceLeftItemList.Add(LeftItems);
            ApplinceRightItemList.Add(RightItems);

            // A path of one cell sends every recipe to it. An empty path makes
            // defaultStandList[aIndex] throw, so the config path must not be empty.
            if (defaultStandList.Count - 1 > 0)
            {
                GetAFunction(defaultStandList.Count - 1, i);
            }
            else
            {
                aIndex = 0;
            }

            CameraMoveList.Add(defaultStandList[aIndex]);
        }

        //Add Compleate Recipe
        BaseId = 0;
        TopId = 0;
        CenterId = -100;
        LeftItems = new List<int>();
        RightItems = new List<int>();

        ApplinceBaseIdList.Add(BaseId);
        ApplinceTopIdList.Add(TopId);
        ApplinceCenterIdList.Add(CenterId);
        ApplinceLeftItemList.Add(LeftItems);
        ApplinceRightItemList.Add(RightItems);

        if (defaultStandList.Count - 1 > 0)
        {
            // The completion entry uses index ApplianceList.Count, continuing the same
            // back-and-forth sequence.
            GetAFunction(defaultStandList.Count - 1, ApplianceList.Count);
        }
        else
        {
            aIndex = 0;
        }

        CameraMoveList.Add(defaultStandList[aIndex]);
    }

    /// <summary>
    /// Computes aIndex = ||i − n| − n| with n = count − 1, repeating on the result while it exceeds
    /// n. This bounces back and forth across the path. With n = 3, i = 0…7 gives 0,1,2,3,2,1,0,1,
    /// and i = 10 gives 7, then 4, then a recursion to 2.
    /// </summary>
    void GetAFunction(int countLessOne, int i)
    {
        aIndex = GetDiff(i, countLessOne);
        aIndex = GetDiff(aIndex, countLessOne);
        if (aIndex > countLessOne)
        {
            GetAFunction(countLessOne, aIndex);
        }
    }

    /// <summary>
    /// Absolute difference of the two values.
    /// </summary>
    int GetDiff(int a, int b)
    {
        int diff = a - b;
        if (diff < 0)
        {
            diff = -diff;
        }
        return diff;
    }

    /// <summary>
    /// Stops at the last entry, so once the completion entry is reached, later refills keep reusing
    /// it. For example, with a total of 4 the index stops at 3.
    /// </summary>
    void increasekitchenSetIndex()
    {
        if (currentKitchenSetIndex < totalKitchenSet - 1)
        {
            currentKitchenSetIndex++;
        }
    }

    public GameObject getCurrentKitchenSet()
    {
        return currentSet;
    }

    public GameObject getNextKitchenSet()
    {
        return nextSet;
    }

    /// <summary>
    /// Waits 1.2 s before updating the bar. Goal-specific recipes take their health from the goal
    /// count and keep the bar hidden. Below max health, it draws the proportional bar and reports
    /// the scene complete. At or above max, it finishes the recipe at once and carries over the
    /// excess. Any exception is logged and the coroutine ends normally. The false branch empties
    /// and hides the bar.
    /// </summary>
    IEnumerator showHealthBar(bool isShow, bool isDummy = false)
    {

        if (isShow)
        {
            yield return new WaitForSeconds(1.2f);

            try
            {
                if (RYGamePlayer.SharedInstance().IsGoalSpecificRecipe(GameSceneManager.SharedInstance().mRecipeController.CURRENT_RECIPE.mRecipeType))
                {
                    this.currentHealth = RYGamePlayer.SharedInstance().AchievedGoalCountForRecipeHealth(GameSceneManager.SharedInstance().mRecipeController.CURRENT_RECIPE.mRecipeType);
                    isDummy = true;

                }
                else
                {
                    // Abs keeps a negative carry-over from drawing a bar below zero.
                    this.currentHealth = Mathf.Abs(this.currentHealth);
                }
                GoalBar.SetActive(isShow && !isDummy);

                ryGoalBarController.UpdateHitPointAnimationText(this.currentHealth, this.currentManager.GetMaxHealth());
                if (this.currentHealth < this.currentManager.GetMaxHealth())
                {
                    // The bar scale is proportional to health. For example, health 30 and max 120
                    // give 25%, so the scale is GetMaxScale() × 0.25.
                    float goalValue = (currentHealth * 100) / currentManager.GetMaxHealth();
                    float goalBarSacle = ryGoalBarController.GetMaxScale() * goalValue / 100.0f;
                    ryGoalBarController.updateGoalBar(goalBarSacle);
                    ryGoalBarController.updateGoalBarAlpha(goalBarSacle);

                    GameEventManager.Instance.onEventCompleateEnvtScene(mHideOverlay);
                }
                else
                {
                    GameEventManager.Instance.onEventGoalBarFull();
                    // The excess goes to the next recipe; for example, health 130 with max 120
                    // leaves 10.
                    this.currentHealth = this.currentHealth - this.currentManager.GetMaxHealth();
                    ryGoalBarController.updateGoalBar(ryGoalBarController.GetMaxScale());
                    GameEventManager.Instance.onEventSmokeChange(50);
                    isShowHealthBar = false;
                    GoalBar.SetActive(isShowHealthBar);
                    currentManager.SetActiveFlame(false);

                    // call this method to update the goal list if required
                    /***********************************************/
                    RYRecipePlayController reciepeController = GameSceneManager.SharedInstance().mRecipeController;
                    if (reciepeController != null)
                    {
                        reciepeController.UpdateReciepeObjectives();
                    }
                    /***********************************************/

                    GameEventManager.Instance.onEventFinishRecipie();

                    // The level finish animation plays only once per level. Otherwise a recipe
                    // finish animation plays at the current set.
                    if (RYGamePlayer.SharedInstance().isGoalCleared())
                    {
                        if (!RYGamePlayer.SharedInstance().LEVEL_COMPLETE_SHOWN)
                        {
                            RYEffectManager.SharedInstance().createLevelFinishAnimation(getCurrentKitchenSet().transform.position);
                        }
                    }
                    else
                    {
                        RYEffectManager.SharedInstance().createRecipeFinishAnimation(getCurrentKitchenSet().transform.position);
                    }
                }
            }
            catch
            {

                RYUtilities.LogText("Remy : Unity Reporting : RyEnvtSystem : showHealthBar 1: NullReferenceException");//use this to log in case of crashes occurs due to null reference exception
            }


        }
        else
        {
            try
            {
                // Hiding also zeroes the bar and its text, so the next recipe starts from an empty
                // display.
                ryGoalBarController.updateGoalBar(0);
                ryGoalBarController.UpdateHitPointAnimationText(0, this.currentManager.GetMaxHealth());
                GoalBar.SetActive(isShow);
            }
            catch
            {
                RYUtilities.LogText("Remy : Unity Reporting : showHealthBar 2: NullReferenceException");//use this to log in case of crashes occurs due to null reference exception
            }
        }
        yield return null;
    }

    public GameObject GetGoadBarGameObject()
    {
        return this.GoalBar;
    }

    public void AdjustFlame(bool isAdjust)
    {
        // Needs a current set; the argument is passed straight to the set manager.
        currentManager.FlameReposition(isAdjust);
    }

    public void UpdateKetchenSetForCutscean(bool isBasket)
    {
        // Basket cutscenes remove the center appliance sprite and flame. Other cutscenes show
        // center sprite 0 with the flame lit.
        if (isBasket)
        {
            currentManager.setAppliancesCenter(null);
            currentManager.SetActiveFlame(false);
        }
        else
        {
            currentManager.setAppliancesCenter(envtScriptableHolder.m_Appliances_center_Sprite[0]);
            currentManager.SetActiveFlame(true);
        }
    }

    public void UpdateKetchenSetForGingiManCutscene(bool isCutsceneStart)
    {
        // Start and end of the cutscene pick fixed entries from the base and top sprite tables.
        if (isCutsceneStart)
        {
            currentManager.setAppliancesBase(envtScriptableHolder.m_Appliances_base_Sprite[0]);
            currentManager.setAppliancesTop(envtScriptableHolder.m_Appliances_top_Sprite[0]);
        }
        else
        {
            currentManager.setAppliancesBase(envtScriptableHolder.m_Appliances_base_Sprite[2]);
            currentManager.setAppliancesTop(envtScriptableHolder.m_Appliances_top_Sprite[1]);
        }
    }

    public void SetActiveStatusOfItems(bool isActive)
    {
        currentManager.SetActiveStatusOfItems(isActive);
    }

    /// <summary>
    /// Applies one recipe entry to a set. Base and top ids index the sprite tables directly. A
    /// negative center id removes the center sprite, and -100 also marks the set as the last
    /// recipe. The flag is cleared first so a reused set drops it.
    /// </summary>
    void updateKitchenSet(RYKitchenSetManager kitchenManager, int appliancesBaseIndex, int appliancesTopIndex, int appliancesCenterIndex, List<int> leftItemIndex, List<int> rightItemIndex)
    {
        kitchenManager.SetAsLastRecipe(false);

        kitchenManager.setAppliancesBase(envtScriptableHolder.m_Appliances_base_Sprite[appliancesBaseIndex]);
        kitchenManager.setAppliancesTop(envtScriptableHolder.m_Appliances_top_Sprite[appliancesTopIndex]);
        if (appliancesCenterIndex < 0)
        {
            kitchenManager.setAppliancesCenter(null);
            if (appliancesCenterIndex == -100)
            {
                kitchenManager.SetAsLastRecipe(true);

            }
        }
        else
        {
            kitchenManager.setAppliancesCenter(envtScriptableHolder.m_Appliances_center_Sprite[appliancesCenterIndex]);
        }

        // Each side has six item slots. Item ids count from 1, so id 3 uses table index 2, and ids
        // must be 1 or more. Slots beyond the list are cleared.
        for (int i = 0; i < 6; i++)
        {
            if (i < leftItemIndex.Count)
            {
                int LIndex = leftItemIndex[i] - 1;
                // Left items mirror the shared position table in x, so one table serves both
                // sides.
                Vector3 newPosition = new Vector3(-(envtScriptableHolder.m_ItemPossition[LIndex].transform.localPosition.x), envtScriptableHolder.m_ItemPossition[LIndex].transform.localPosition.y, envtScriptableHolder.m_ItemPossition[LIndex].transform.localPosition.z);
                kitchenManager.setLeftItemPossition(i, newPosition);
                kitchenManager.setLeftItemSprite(i, envtScriptableHolder.m_Items_Sprite[LIndex]);
                kitchenManager.setItemAnimation(i, envtScriptableHolder.m_ItemAnimationController[LIndex], true);
            }
            else
            {
                kitchenManager.setLeftItemSprite(i, null);
                kitchenManager.setItemAnimation(i, null, true);
            }
        }

        for (int i = 0; i < 6; i++)
        {
            if (i < rightItemIndex.Count)
            {
                int RIndex = rightItemIndex[i] - 1;
                kitchenManager.setRightItemPossition(i, envtScriptableHolder.m_ItemPossition[RIndex].transform.localPosition);
                kitchenManager.setRightItemSprite(i, envtScriptableHolder.m_Items_Sprite[RIndex]);
                kitchenManager.setItemAnimation(i, envtScriptableHolder.m_ItemAnimationController[RIndex], false);
            }
            else
            {
                kitchenManager.setRightItemSprite(i, null);
                kitchenManager.setItemAnimation(i, null, false);
            }
        }
    }

    /// <summary>
    /// Turns off the flame on every generated set.
    /// </summary>
    public void ResetAllFlames()
    {
        if (mKitchenSetGenerated != null && mKitchenSetGenerated.Count > 0)
        {
            for (int i = 0; i < mKitchenSetGenerated.Count; i++)
            {
                mKitchenSetGenerated[i].SetActiveFlame(false);
            }
        }
    }

    GameObject CreateKitchenSet()
    {
        // The clone is placed at the template's position, and callers move it to a stand
        // afterward.
        GameObject kitchenSet = (GameObject)Instantiate(this.m_KitchenSet, this.m_KitchenSet.transform.position, this.m_KitchenSet.transform.rotation);
        kitchenSet.name = "KitchenSet_" + this.count++;
        return kitchenSet;
    }

    /// <summary>
    /// Clamps the index to the last stand so a KitchenStandList shorter than the recipe count does
    /// not index out of range. It returns the stand minus camDistance.
    /// </summary>
    Vector3 getKetchenSetCameraPossition()
    {
        if (applincePossitonIndex > KitchenStandList.Count - 1)
        {
            applincePossitonIndex = KitchenStandList.Count - 1;
        }

        Vector3 cameraPossition = KitchenStandList[applincePossitonIndex] - camDistance;
        return cameraPossition;
    }

    /// <summary>
    /// Advances and wraps the stand index, so with three stands the next set lands on 1, 2, 0, 1
    /// and so on.
    /// </summary>
    void SetKitchenSetPossition(GameObject kitcheSet)
    {
        applincePossitonIndex++;

        if (applincePossitonIndex >= KitchenStandList.Count)
        {
            applincePossitonIndex = 0;
        }

        kitcheSet.transform.position = KitchenStandList[applincePossitonIndex];
    }

    void updateNewData()
    {
        // Animation is reset on the outgoing set before the swap, while it is still the current
        // set.
        currentManager.resetAnimation();
        GameObject tempSet = currentSet;
        currentSet = nextSet;
        nextSet = tempSet;
        tempSet = null;

        RYKitchenSetManager tempManager = currentManager;
        currentManager = nextManager;
        nextManager = tempManager;
        tempManager = null;

        // The outgoing set moves to the following stand and is filled with the entry at
        // currentKitchenSetIndex, which then advances.
        SetKitchenSetPossition(nextSet);
        updateKitchenSet(nextManager, ApplinceBaseIdList[currentKitchenSetIndex], ApplinceTopIdList[currentKitchenSetIndex], ApplinceCenterIdList[currentKitchenSetIndex], ApplinceLeftItemList[currentKitchenSetIndex], ApplinceRightItemList[currentKitchenSetIndex]);
        nextManager.setAllOrderLayer();
        increasekitchenSetIndex();
    }
    public void EventCompleateCameraMove()
    {
        // Both sets get their sorting layers refreshed once the camera has arrived.
        currentManager.setAllOrderLayer();
        nextManager.setAllOrderLayer();

        // After the fade, AlphaBg_2 is the visible wall, so the swap makes AlphaBg_1 name the
        // shown wall again for the next fade.
        SpriteRenderer tempBg = AlphaBg_1;
        AlphaBg_1 = AlphaBg_2;
        AlphaBg_2 = tempBg;

        // Takes the tint of the stand where the next set was last placed.
        nextFloorColor = TintColorList[applincePossitonIndex];
        // The completion entry ends the scene with the flame off. Otherwise compleateRecipeIndex
        // advances and the flame follows the same center-id rule used in SetUpKitchenSet.
        if (currentManager.IsLastRecipe())
        {
            currentManager.SetActiveFlame(false);
            GameEventManager.Instance.onEventCompleateEnvtScene(mHideOverlay);
        }
        else
        {
            compleateRecipeIndex++;
            int checkFlame = ApplinceCenterIdList[compleateRecipeIndex];
            if (checkFlame == -1 || checkFlame == -100 || checkFlame == 1)
            {
                currentManager.SetActiveFlame(false);
            }
            else
            {
                currentManager.SetActiveFlame(true);
            }
        }
    }

    public void StartUpdating()
    {
        // Swaps the sets and prepares the next one.
        updateNewData();
    }

    public void PlayItemAnimation()
    {
        // Does nothing before setup or after resetValue.
        if (this.currentManager != null)
        {
            this.currentManager.StartItemAnimation();
        }
    }

    void OnItemsCollected(IngredientsType inItem)
    {
        // For goal-specific recipes, each collected ingredient triggers a health update with score
        // 0 over 0.4 s, with the overlay hidden.
        if (RYGamePlayer.SharedInstance().IsGoalSpecificRecipe(GameSceneManager.SharedInstance().mRecipeController.CURRENT_RECIPE.mRecipeType))
            SetHealthPoint(0, 0.4f, 0, true, false, 1.0f);
    }
    void OnBlockerCollected(IngredientBlockers inItem)
    {
        // Collected blockers are handled the same way as ingredients.
        if (RYGamePlayer.SharedInstance().IsGoalSpecificRecipe(GameSceneManager.SharedInstance().mRecipeController.CURRENT_RECIPE.mRecipeType))
            SetHealthPoint(0, 0.4f, 0, true, false, 1.0f);
    }

    public void SetHealthPoint(int score, float inTime, int matchCount, bool hideOverlay, bool isInGameBoosterUsed, float multiplerCombo)
    {
        int iMultiplier = 1;

        // for goal oriented recipes, a fruit counts as 1. So multiplier should be 1 for goal oriented recipe no matter what the actual multiplier for this turn is
        if (RYGamePlayer.SharedInstance().IsGoalSpecificRecipe(GameSceneManager.SharedInstance().mRecipeController.CURRENT_RECIPE.mRecipeType))
        {
            // Progress for goal-specific recipes comes from the achieved goal count, not from
            // score. With score 0, inTimeHealth is 0, and updateHealth reaches its target on its
            // first frame.
            score = 0;
            iMultiplier = 1;
            currentHealth = RYGamePlayer.SharedInstance().AchievedGoalCountForRecipeHealth(GameSceneManager.SharedInstance().mRecipeController.CURRENT_RECIPE.mRecipeType);
        }

        mHideOverlay = hideOverlay;
        if (isShowHealthBar)
        {
            // Picks the highest of the first three thresholds that matchCount reaches. For
            // example, thresholds [4,6,9] give tier 1 for a matchCount of 7 and -1 for a
            // matchCount of 3.
            List<int> comboMultipliers = RYConfigManager.SharedInstance().comboMultiplierLengths();

            if (comboMultipliers.Count >= 3 && matchCount >= comboMultipliers[2])
            {
                ryGoalBarController.SetComboAnimData(2, multiplerCombo);
            }
            else if (comboMultipliers.Count >= 2 && matchCount >= comboMultipliers[1])
            {
                ryGoalBarController.SetComboAnimData(1, multiplerCombo);
            }
            else if (comboMultipliers.Count >= 1 && matchCount >= comboMultipliers[0])
            {
                ryGoalBarController.SetComboAnimData(0, multiplerCombo);
            }
            else
            {
                ryGoalBarController.SetComboAnimData(-1, multiplerCombo);
            }

            RYGamePlayer.SharedInstance().removeHealthPointsFromRecipeSequence(score);
            // The target is the current health plus the score, and it is truncated to an int when
            // passed to updateHealth.
            float NewHealth = (score) * iMultiplier;
            NewHealth = (currentHealth + NewHealth);

            // An inTime of 0 becomes 0.1 so the division below cannot divide by zero.
            if (inTime == 0)
            {
                inTime = 0.1f;
            }

            // This is the per-frame step. For example, score 50, inTime 0.5 and deltaTime 0.02
            // give 2 per frame, about 25 frames.
            inTimeHealth = ((score) / inTime) * Time.deltaTime;
            StartCoroutine(updateHealth((int)(NewHealth)));
            GameEventManager.Instance.onEventSmokeChange(100);
        }
        else
        {
            //Recipe HealthPoint
            if (!RYGamePlayer.SharedInstance().IsGoalSpecificRecipe(GameSceneManager.SharedInstance().mRecipeController.CURRENT_RECIPE.mRecipeType))
                GameEventManager.Instance.onEventRecipeHealthFilled(true);
        }

        // Encouragement text is considered on every call, whether or not the bar is shown.
        displayEncouragingText(matchCount, RYGamePlayer.SharedInstance().TOTAL_RECIPES_COMPLETED_THIS_TURN, isInGameBoosterUsed);
    }
    public void OnGridActionCompleteEvent()
    {
        // For goal-specific recipes, health is reported filled when the grid finishes its action
        // rather than after a bar animation.
        if (RYGamePlayer.SharedInstance().IsGoalSpecificRecipe(GameSceneManager.SharedInstance().mRecipeController.CURRENT_RECIPE.mRecipeType))
        {
            //Recipe HealthPoint
            GameEventManager.Instance.onEventRecipeHealthFilled(true);
        }
    }

    public bool IsGoalOrientedDishCompleted()
    {
        bool isGoalCompleted = false;
        if (RYGamePlayer.SharedInstance().IsGoalSpecificRecipe(GameSceneManager.SharedInstance().mRecipeController.CURRENT_RECIPE.mRecipeType))
        {
            // Completed only when the achieved goal count reaches the current set's max health;
            // non-goal recipes always return false.
            if (RYGamePlayer.SharedInstance().AchievedGoalCountForRecipeHealth(GameSceneManager.SharedInstance().mRecipeController.CURRENT_RECIPE.mRecipeType) >= currentManager.GetMaxHealth())
            {
                isGoalCompleted = true;
            }
        }

        return isGoalCompleted;
    }

    private void displayEncouragingTextSubConditons(int completedDishCount, bool isInGameBoosterUsed)
    {
        Dictionary<string, object> tempData = new Dictionary<string, object>();

        bool isStarOrGingyGettingCollected = RYGamePlayer.SharedInstance().isStarOrGingyGettingCollected;
        float extraTimeAddedByPowerUps = isStarOrGingyGettingCollected ? 1.7f : 0f;
    }

    void displayEncouragingText(int matchCount, int completedDishCount, bool isInGameBoosterUsed)
    {
        List<int> comboMultipliers = RYConfigManager.SharedInstance().comboMultiplierLengths();

        // Suppressed when text was shown last move and too few moves have passed. For example,
        // text shown at move 10 with an interval of 3 blocks it through move 13 and allows it
        // again at move 14.
        if (RYGamePlayer.SharedInstance().IS_ENCOURAGEMENT_TEXT_SHOWN_FOR_PREVIOUS_MOVE &&
            (RYGamePlayer.SharedInstance().TOTAL_MOVES_MADE - RYGamePlayer.SharedInstance().MOVE_AT_WHICH_ENCOURAGEMENT_TEXT_SHOWN <= RYConfigManager.SharedInstance().MovesIntervalForEncouragement()))
        {
            return;
        }

        // Matches of 15 or more alternate between two lines based on the previous voice-over.
        if (matchCount >= 15)
        {
            if (RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER == AudioClips.VO_AWESOME)
            {
                RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER = AudioClips.VO_WELLDONE;
                GameSceneManager.SharedInstance().mGridManager.AnimateTextEffect(RYLocalizationManager.SharedInstance().getLocalizedString("match_15_plus_alternate"), AudioClips.VO_WELLDONE);
            }
            else
            {
                RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER = AudioClips.VO_AWESOME;
                GameSceneManager.SharedInstance().mGridManager.AnimateTextEffect(RYLocalizationManager.SharedInstance().getLocalizedString("match_15_plus"), AudioClips.VO_AWESOME);
            }
        }
        else if (matchCount >= 8)
        {
            // Matches of 8 to 14 pick a pair of lines by whether the move count is even, then
            // alternate within that pair.
            if (RYGamePlayer.SharedInstance().TOTAL_MOVES_MADE % 2 == 0)
            {
                if (RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER == AudioClips.VO_TASTY)
                {
                    RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER = AudioClips.VO_NICEMOVE;
                    GameSceneManager.SharedInstance().mGridManager.AnimateTextEffect(RYLocalizationManager.SharedInstance().getLocalizedString("match_8_plus_alternate"), AudioClips.VO_NICEMOVE);
                }
                else
                {
                    RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER = AudioClips.VO_TASTY;
                    GameSceneManager.SharedInstance().mGridManager.AnimateTextEffect(RYLocalizationManager.SharedInstance().getLocalizedString("match_8_plus"), AudioClips.VO_TASTY);
                }
            }
            else
            {
                if (RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER == AudioClips.VO_GOODJOB)
                {
                    RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER = AudioClips.VO_WELLDONE;
                    GameSceneManager.SharedInstance().mGridManager.AnimateTextEffect(RYLocalizationManager.SharedInstance().getLocalizedString("match_8_plus_good_job_alternate"), AudioClips.VO_WELLDONE);
                }
                else
                {
                    RYGamePlayer.SharedInstance().PREVIOUS_VOICE_OVER = AudioClips.VO_GOODJOB;
                    GameSceneManager.SharedInstance().mGridManager.AnimateTextEffect(RYLocalizationManager.SharedInstance().getLocalizedString("match_8_plus_good_job"), AudioClips.VO_GOODJOB);
                }
            }
        }
        else
        {
            displayEncouragingTextSubConditons(completedDishCount, isInGameBoosterUsed);
        }
    }

    IEnumerator updateHealth(int NewHealth)
    {
        // WaitUntil checks its predicate once per frame, so IncreaseHealthBar runs every frame
        // until it returns false. Health filled is reported after that.
        yield return new WaitUntil(() => !IncreaseHealthBar(inTimeHealth, NewHealth));
        GameEventManager.Instance.onEventRecipeHealthFilled(true);
        yield return null;
    }

    /// <summary>
    /// Returns true while more frames are needed. Below max, reaching the target snaps health to
    /// it, draws the bar, reports the scene complete and starts the combo animation. Short of the
    /// target, it draws the current level. At or over max, it fills the bar, keeps the excess, and
    /// tries to finish the recipe.
    /// </summary>
    bool IncreaseHealthBar(float fillSpeed, float NewHealth)
    {
        if (RYGamePlayer.SharedInstance().IsGoalSpecificRecipe(GameSceneManager.SharedInstance().mRecipeController.CURRENT_RECIPE.mRecipeType))
        {
            // Goal-specific recipes restart from the goal count each frame, so the step adds to
            // that count, not to the previous frame's value.
            this.currentHealth = RYGamePlayer.SharedInstance().AchievedGoalCountForRecipeHealth(GameSceneManager.SharedInstance().mRecipeController.CURRENT_RECIPE.mRecipeType);
        }
        this.currentHealth = this.currentHealth + fillSpeed;
        ryGoalBarController.UpdateHitPointAnimationText(this.currentHealth, this.currentManager.GetMaxHealth());
        if (this.currentHealth < this.currentManager.GetMaxHealth())
        {

            if (this.currentHealth >= NewHealth)
            {
                float goalValue = (NewHealth * 100) / currentManager.GetMaxHealth();
                float goalBarSacle = ryGoalBarController.GetMaxScale() * goalValue / 100.0f;
                ryGoalBarController.updateGoalBar(goalBarSacle);
                isLoop = false;
                isChopAnimCompleate = false;
                this.currentHealth = NewHealth;

                GameEventManager.Instance.onEventCompleateEnvtScene(mHideOverlay);
                GameEventManager.Instance.onEventSmokeChange(50);

                ryGoalBarController.StartComboAnim();
            }
            else
            {
                float goalValue = (currentHealth * 100) / this.currentManager.GetMaxHealth();
                float goalBarSacle = ryGoalBarController.GetMaxScale() * goalValue / 100.0f;
                ryGoalBarController.updateGoalBar(goalBarSacle);
                isLoop = true;
            }
        }
        else
        {
            GameEventManager.Instance.onEventGoalBarFull();
            isLoop = false;
            isGoalBarFull = true;
            // The excess is carried over; for example, target 130 with max 120 leaves 10.
            this.currentHealth = NewHealth - this.currentManager.GetMaxHealth();
            ryGoalBarController.updateGoalBar(ryGoalBarController.GetMaxScale());
            // This finishes the recipe only if the chop animation has already completed; otherwise
            // EventChopAnimationComplete finishes it later.
            ChopAnimationComplete();

        }

        // The hit-point fade follows isLoop, so it stops when the animation ends.
        ryGoalBarController.FadeHitPointAnim(isLoop);
        return isLoop;

    }

    void EventChopAnimationComplete()
    {
        // With the bar shown, a completed goal recipe counts as a full bar, and the chop is marked
        // done before the recipe tries to finish. Without the bar, the chop either triggers the
        // level finish or reports the scene complete.
        if (isShowHealthBar)
        {
            if (IsGoalOrientedDishCompleted())
            {
                isGoalBarFull = true;
            }
            isChopAnimCompleate = true;
            ChopAnimationComplete();

            // Dummy recipes keep the bar hidden, so the level finish is started here when the
            // goals are cleared.
            if (RYGamePlayer.SharedInstance().CanShowDummyRecipe && RYGamePlayer.SharedInstance().isGoalCleared() && !RYGamePlayer.SharedInstance().LEVEL_COMPLETE_SHOWN)
            {
                RYEffectManager.SharedInstance().createLevelFinishAnimation(getCurrentKitchenSet().transform.position);
            }
        }
        else
        {
            if (RYGamePlayer.SharedInstance().isGoalCleared())
            {
                if (!RYGamePlayer.SharedInstance().LEVEL_COMPLETE_SHOWN)
                {
                    RYEffectManager.SharedInstance().createLevelFinishAnimation(getCurrentKitchenSet().transform.position);
                }
            }
            else
            {
                GameEventManager.Instance.onEventCompleateEnvtScene(mHideOverlay);
            }
        }
    }


    public void MoveCameraToNextRecipe()
    {
        // This local shadows the field and sets the camera move to 0.7 s. The wall fade runs in
        // half that, 0.35 s.
        float totalTime = 0.7f;
        RYEnvtCamController.SharedInstance().startMoveCamera(getKetchenSetCameraPossition(), totalTime);
        // StartCoroutine by name finds the method by its string name, so renaming UpdateAlpha
        // stops the fade without a compile error.
        StartCoroutine("UpdateAlpha", totalTime / 2);
    }

    public void ChopAnimationComplete()
    {
        // Goal-specific recipes refresh health from the goal count before the check.
        if (RYGamePlayer.SharedInstance().IsGoalSpecificRecipe(GameSceneManager.SharedInstance().mRecipeController.CURRENT_RECIPE.mRecipeType))
        {
            this.currentHealth = RYGamePlayer.SharedInstance().AchievedGoalCountForRecipeHealth(GameSceneManager.SharedInstance().mRecipeController.CURRENT_RECIPE.mRecipeType);
        }
        // Both the bar and the chop must be done. Whichever finishes second calls this and
        // completes the recipe: it updates objectives, hides the bar, turns off the flame and
        // plays the finish animation.
        if (isGoalBarFull && isChopAnimCompleate)
        {
            isGoalBarFull = false;
            isChopAnimCompleate = false;
            // call this method to update the goal list if required
            /***********************************************/
            RYRecipePlayController reciepeController = GameSceneManager.SharedInstance().mRecipeController;
            if (reciepeController != null)
            {
                reciepeController.UpdateReciepeObjectives();
            }
            /***********************************************/

            GameEventManager.Instance.onEventSmokeChange(50);
            isShowHealthBar = false;
            StartCoroutine(showHealthBar(isShowHealthBar));
            currentManager.SetActiveFlame(false);

            GameEventManager.Instance.onEventFinishRecipie();

            if (RYGamePlayer.SharedInstance().isGoalCleared())
            {
                if (!RYGamePlayer.SharedInstance().LEVEL_COMPLETE_SHOWN)
                {
                    RYEffectManager.SharedInstance().createLevelFinishAnimation(getCurrentKitchenSet().transform.position);
                }
            }
            else
            {
                RYEffectManager.SharedInstance().createRecipeFinishAnimation(getCurrentKitchenSet().transform.position);
            }
        }
        else if (!isLoop)
        {
            isChopAnimCompleate = false;
        }
    }

    /// <summary>
    /// Each frame, ramps AlphaBg_2 from 0 up to AlphaValue and AlphaBg_1 down to 0, then snaps to
    /// the end values. For example, with AlphaValue 96 and alphaTime 0.35, both walls are at 48/255
    /// after 0.175 s. An exception is logged and ends the loop.
    /// </summary>
    IEnumerator UpdateAlpha(float alphaTime)
    {
        totalTime = 0.0f;
        bool isLooping = true;
        Color tempColor = Color.white;
        while (isLooping)
        {
            try
            {
                totalTime += Time.deltaTime;
                if (totalTime < alphaTime)
                {
                    float currentAlpha = (AlphaValue / alphaTime) * totalTime;
                    tempColor.r = nextFloorColor.r;
                    tempColor.g = nextFloorColor.g;
                    tempColor.b = nextFloorColor.b;
                    tempColor.a = currentAlpha / 255.0f;
                    AlphaBg_2.color = tempColor;


                    currentAlpha = AlphaValue - currentAlpha;
                    tempColor.r = currentFloorColor.r;
                    tempColor.g = currentFloorColor.g;
                    tempColor.b = currentFloorColor.b;
                    tempColor.a = currentAlpha / 255.0f;
                    AlphaBg_1.color = tempColor;
                }
                else
                {
                    tempColor.r = nextFloorColor.r;
                    tempColor.g = nextFloorColor.g;
                    tempColor.b = nextFloorColor.b;
                    tempColor.a = AlphaValue / 255.0f;
                    AlphaBg_2.color = tempColor;


                    tempColor.r = currentFloorColor.r;
                    tempColor.g = currentFloorColor.g;
                    tempColor.b = currentFloorColor.b;
                    tempColor.a = 0;
                    AlphaBg_1.color = tempColor;
                    isLooping = false;
                }
            }
            catch
            {

                RYUtilities.LogText("Remy : Unity Reporting : RyEnvtSystem : UpdateAlpha : NullReferenceException");//use this to log in case of crashes occurs due to null reference exception
                isLooping = false;
            }
            yield return null;
        }
        yield return null;
    }
    /// <summary>
    /// Previews a pending score on the bar's alpha layer without changing currentHealth. For
    /// example, health 40, score 20 and max 120 give 50% of the max scale. The preview is capped at
    /// full scale, and exceptions are ignored.
    /// </summary>
    public void setHealthPointAlpha(int score)
    {
        try
        {
            if (isShowHealthBar && this.currentManager != null)
            {
                float NewHealth = this.currentHealth + score;
                if (NewHealth < this.currentManager.GetMaxHealth())
                {
                    float goalValue = (NewHealth * 100) / currentManager.GetMaxHealth();
                    float goalBarSacle = ryGoalBarController.GetMaxScale() * goalValue / 100.0f;
                    ryGoalBarController.updateGoalBarAlpha(goalBarSacle);
                }
                else
                {
                    ryGoalBarController.updateGoalBarAlpha(ryGoalBarController.GetMaxScale());
                }
            }
        }
        catch
        {

        }
    }
}
