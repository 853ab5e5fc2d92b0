/*
 * Reads one level's settings from a dictionary supplied by RYConfigManager and turns them into
 * goals, counters, grid layouts and spawn instructions for gameplay. A single shared instance,
 * returned by Instance(), caches the dictionary of one level in mLevelDetails. Methods that take a
 * level number first call updateDetails when that number differs from m_currentLevel. Methods
 * without a level number read whatever level was loaded last, so a level-taking call must come
 * first. Most getters wrap each key lookup in try/catch and return a fixed default when the key is
 * missing or its value cannot be converted. Layout methods unpack flat lists into 7-wide arrays,
 * switch to "_final" variants once CanLoadFinalLayout reports the attempt limit is reached, and
 * trim empty border rows and columns down to the measured grid size.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Remy;

/// <summary>
/// Holds the data of one level at a time. Loading another level overwrites the cached dictionary,
/// so results from earlier calls are not tied to the level now loaded.
/// </summary>
public class RYLevelConfig : IDisposable
{
    /// <summary>
    /// Backing field for Instance(). It is created on first use and then reused for the rest of the
    /// run.
    /// </summary>
    private static RYLevelConfig global_ref = null;
    /// <summary>
    /// The "level_N" sub-dictionary of the loaded level. It is null until updateDetails succeeds.
    /// Getters that call ContainsKey or the indexer on it outside a try need it loaded first, or
    /// they throw NullReferenceException.
    /// </summary>
    private Dictionary<string, object> mLevelDetails;
    /// <summary>
    /// The raw grid is 7 by 7 cells. Horizontal stick layouts use one extra row (8 by 7) and
    /// vertical stick layouts use one extra column (7 by 8).
    /// </summary>
    private const int MAX_ROW_COUNT		=7;
	private const int MAX_COL_COUNT		=7;
	/// <summary>
	/// Holds -1 until a level loads. Every level-taking method compares its argument with this
	/// value to decide whether to reload.
	/// </summary>
	private int m_currentLevel = -1;
	
	/// <summary>
	/// Key names looked up in mLevelDetails by the getters below.
	/// </summary>
	private string kMaxAttemptsKey = "max_attempts";
	private string kStickSkin = "stick_skin";
	private string ingredientTypeKey = "ingredient_type";
	private string ingredientBlockerTypeKey = "blocker_id";
	private string blockerStrengthKey = "blocker_strength";
	private string boosterKey = "booster";
	private string boosterStrengthKey = "booster_level";
	private string collectibleKey = "collectible";
	private string portalTypeKey = "portal_type";
	private string portalIdKey = "portal_id";
	private string dynamicBlockersKey = "dynamic_blockers";
	private string kMovesToJump = "move_jump";
	private string kMaxCells = "max_cells";
	private string kIngredientToSpawn = "ingredient_spawn_count";
	private string kMaxChocolateCount = "max_chocolate_count";
	private string gridStyleKey = "grid_style";
	private string customOutOfMovesKey = "custom_out_moves";
	private string outOfMovesConfigKey = "out_of_moves_config";
	
	public RYLevelConfig ()
	{
	}
	
    /// <summary>
    /// Fetches the config file for the level and keeps the entry stored under "level_" plus the
    /// number; for example, level 12 reads key "level_12". If the file is null, or the key is
    /// missing and the indexer throws, both fields keep their previous values, so getters go on
    /// reading the earlier level. If the entry exists but is not a dictionary, `as` stores null
    /// while m_currentLevel still advances.
    /// </summary>
    private void updateDetails(int inLevel)
	{
		try
		{
			Dictionary<string,object> configDict			=  RYConfigManager.SharedInstance().GetLevelDetailFileForLevel(inLevel);
			if(configDict != null)
			{
				mLevelDetails = configDict["level_" + inLevel.ToString()] as Dictionary<string,object>;
				m_currentLevel	= inLevel;
			}
		}
		catch
		{
			
		}
	}
	
	/// <summary>
	/// Builds goals in a fixed order: recipes, then ingredients, blockers, collectibles and hidden
	/// objects. Each non-recipe entry must be a dictionary holding "id" and "count". Recipe goals
	/// always get count 1, and the last GoalDetail argument is always 0.
	/// </summary>
	public List<GoalDetail> GetLevelGoals(int inLevel)
	{
		
        List<GoalDetail> retVal                         = new List<GoalDetail>();

		if(m_currentLevel == -1 || m_currentLevel != inLevel)
		{
			updateDetails(inLevel);
		}
        int recipeCount                                 = Instance().GetTargetRecipeCount(inLevel);
        List<int> recipeIDs                             = new List<int>();
        recipeIDs                                       = Instance().GetTargetRecipeIds(inLevel);
        bool showDummyRecipes                           = Instance().canShowDummyRecipes(inLevel);

        // When the level shows dummy recipes, no recipe goals are added. The remaining goal types
        // are still collected.
        if (!showDummyRecipes)
		{
            for (int i=0;i < recipeIDs.Count;i++)
            {
                GoalDetail recipeDetail                         = new GoalDetail(GoalType.eRecipe, recipeIDs[i], 1, 0);
                retVal.Add(recipeDetail);
            }
		}
		List<object> ingredientArray                    = Instance().getTargetIngredients(inLevel);
		// A missing target list comes back empty, so the loop does nothing. An entry that is not a
		// dictionary makes itemDict null, and the "id" lookup then throws.
		foreach (object item in ingredientArray)
		{
			Dictionary<string,object> itemDict          = item as Dictionary<string, object>;
			GoalDetail ingrDetail                       = new GoalDetail(GoalType.eIngredient, Convert.ToInt32(itemDict["id"]), Convert.ToInt32(itemDict["count"]), 0);
			retVal.Add(ingrDetail);
		}
		
		List<object> blockerArray                   = Instance().getTargetBlockers(inLevel);
		GridStyle currentStyle                      = Instance().getCurrentGridStyle();
		foreach (object item in blockerArray)
		{
			Dictionary<string,object> itemDict      = item as Dictionary<string,object>;
			// Only blocker goals are filtered by count. Entries with count 0 or less are left out
			// of the goal list.
			if (Convert.ToInt32(itemDict["count"])> 0)
			{
				IngredientBlockers blocker              = (IngredientBlockers)Convert.ToInt32(itemDict["id"]);
				// In theme-based grids the stored id is remapped to the variant for the level's
				// theme. The theme comes from the level number, so a remapped id can differ
				// between levels that share the same config.
				if (currentStyle == GridStyle.eThemeBased)
				{
					blocker = Instance().getBlockerIdForTheme((IngredientBlockers)Convert.ToInt32(itemDict["id"]), Instance().getGridThemeForLevel(inLevel));
				}
				GoalDetail blockerDetail                = new GoalDetail(GoalType.eBlockers, (int)blocker, Convert.ToInt32(itemDict["count"]), 0);
				retVal.Add(blockerDetail);
			}
		}
		
		List<object> collectibleArray = Instance().getTargetCollectible(inLevel);
		foreach (object item in collectibleArray)
		{
			Dictionary<string,object> itemDict = item as Dictionary<string, object>;
			GoalDetail collectibleDetail = new GoalDetail(GoalType.eCollectible, Convert.ToInt32(itemDict["id"]), Convert.ToInt32(itemDict["count"]), 0);
			retVal.Add(collectibleDetail);
		}
		List<object> hiddenObjectArray = Instance().getTargetHiddenObject(inLevel);
		foreach (object item in hiddenObjectArray)
		{
			Dictionary<string,object> itemDict = item as Dictionary<string, object>;
			GoalDetail hiddenDetail = new GoalDetail(GoalType.eHiddenObject, Convert.ToInt32(itemDict["id"]), Convert.ToInt32(itemDict["count"]), 0);
			retVal.Add(hiddenDetail);
		}
		
		return retVal;
	}
		
	/// <summary>
	/// Returns null, not an empty list, when "level_badges" is missing, is not a list, or has no
	/// entries, because retVal is only created inside the loop. Entries that fail conversion are
	/// stored as 0, so positions stay aligned with the badge order.
	/// </summary>
	public List<int> getBadgeScores()
	{
		List<object> badgesArray					= new List<object>();
		try{
			badgesArray							= mLevelDetails["level_badges"] as List<object>;
		}
		catch
		{
			
		}
		List<int> retVal							= null;
		if(badgesArray != null)
		{
			for(int i = 0; i < badgesArray.Count; i++)
			{
				if(retVal == null)
				{
					retVal 							= new List<int>();
				}
				try
				{
					retVal.Add(Convert.ToInt32(badgesArray[i]));
				}
				catch
				{
					retVal.Add (0);
				}
			}
		}
		
		return retVal;
	}
	
	/// <summary>
	/// Falls back to eNo when the stick_skin key is missing or its value does not convert to an
	/// integer.
	/// </summary>
	public SideBlockerSkin getSideBlockerSkin()
	{
		SideBlockerSkin retVal				= SideBlockerSkin.eNo;
		try{
			retVal							= (SideBlockerSkin)Convert.ToInt32(mLevelDetails[kStickSkin]);
		}
		catch{
			
			retVal							= SideBlockerSkin.eNo;
		}
		
		return retVal;
	}
	
	/// <summary>
	/// Defaults to 1 when "track_counter" is absent or not numeric.
	/// </summary>
	public int getMoveTrackCounter()
	{
		int retVal							= 1;
		try{
			retVal							= Convert.ToInt32(mLevelDetails["track_counter"]);
		}
		catch{}

		return retVal;
	}

	/// <summary>
	/// The value must be stored as a real boolean. A numeric 1 cannot be unboxed to bool, so the
	/// cast throws and the method returns false.
	/// </summary>
	public bool canShowDummyRecipes(int inLevel)
	{
		//Check if the level is the same and update required properties
		if(m_currentLevel == -1 || m_currentLevel != inLevel)
		{
			updateDetails(inLevel);
		}		
		bool retVal							= false;
		try{
			retVal							= (bool)mLevelDetails["show_dummy_recipes"];
		}
		catch{}
		
		return retVal;
	}
	
	/// <summary>
	/// Defaults to 1 when "fungus_counter" is absent or not numeric.
	/// </summary>
	public int getFungusCounter()
	{
		int retVal							= 1;
		try{
			retVal							= Convert.ToInt32(mLevelDetails["fungus_counter"]);
		}
		catch{}

		return retVal;
	}
	
	/// <summary>
	/// Falls back to [10, 20, 30] when "badge_percentages" is missing, is not a list, or has fewer
	/// than three entries. Lists of three or more are returned whole. An entry that cannot convert
	/// throws from the final loop, which has no catch.
	/// </summary>
	public List<int> getBadgePercentages()
	{
		List<object> badgesArray			= new List<object>();
		try
		{
			badgesArray						= mLevelDetails["badge_percentages"] as List<object>;
		}
		catch
		{
			// Only reached when the key lookup throws. The length check below would also build the
			// same default list, so this branch and that one give the same result.
			badgesArray.Add(10);
			badgesArray.Add(20);
			badgesArray.Add(30);
		}
		if(badgesArray == null || badgesArray.Count < 3)
		{
			badgesArray						= new List<object>();
			badgesArray.Add(10);
			badgesArray.Add(20);
			badgesArray.Add(30);
		}
		List<int> retVal					= new List<int>();
		for(int i = 0; i < badgesArray.Count; i++)
		{
			retVal.Add(Convert.ToInt32(badgesArray[i]));
		}
		return retVal;
	}
	
	/// <summary>
	/// Defaults to eNone and logs when "cut_scene_type" is missing or not numeric.
	/// </summary>
	public CutSceneType getCutSceneType()
	{
		CutSceneType retVal             = CutSceneType.eNone;
        try
        {
            retVal                        = (CutSceneType)Convert.ToInt32(mLevelDetails["cut_scene_type"]);
        }
        catch
        {
            RYUtilities.LogText("cut_scene_type key doesnt exist");
        }
		
		return retVal;
	}	
	
	/// <summary>
	/// Defaults to true, so the skip button shows unless "cut_scene_skip" is stored as boolean
	/// false.
	/// </summary>
	public bool canShowSkipButton()
	{
		bool retVal = true;
		try
		{
			retVal = (bool)mLevelDetails["cut_scene_skip"];
		} 
		catch
		{
			RYUtilities.LogText("cut_scene_skip key doesnt exist");
		}
		return retVal;
	}
	
	/// <summary>
	/// Reads target_goals.target_ingredient. Returns an empty list when target_goals is missing or
	/// is not a dictionary, because the null dereference is caught. Returns null when
	/// target_ingredient exists but is not a list.
	/// </summary>
	public List<object> getTargetIngredients(int inlevel)
	{
		if(m_currentLevel == -1 || m_currentLevel != inlevel)
		{
			updateDetails(inlevel);
		}		
		
		Dictionary<string, object> targetDetails		= new Dictionary<string, object>();
		List<object> retVal								= new List<object>();
		
		try{
			
			targetDetails								= mLevelDetails["target_goals"] as Dictionary<string, object>;
			try
			{
				retVal									= targetDetails["target_ingredient"] as List<object>;
			}
			catch{
			}
			
		}
		catch
		{
			
		}		
		
		return retVal;
	}
	
	/// <summary>
	/// Defaults to true. Only a stored boolean false turns repetition off.
	/// </summary>
	public bool IsTutorialRepetitive()
	{
		bool retVal					= true;
		
		try
		{
			retVal					= (bool)mLevelDetails["is_repetitive"];
		}
		catch
		{
			
		}		
	
		return retVal;
	}
	
	/// <summary>
	/// Same lookup and fallbacks as getTargetIngredients, reading the "target_collectibles" list.
	/// </summary>
	public List<object> getTargetCollectible(int inlevel)
	{
		if(m_currentLevel == -1 || m_currentLevel != inlevel)
		{
			updateDetails(inlevel);
		}		
		
		Dictionary<string, object> targetDetails		= new Dictionary<string, object>();
		List<object> retVal								= new List<object>();
		
		try{
			
			targetDetails								= mLevelDetails["target_goals"] as Dictionary<string, object>;
			try
			{
				retVal									= targetDetails["target_collectibles"] as List<object>;
			}
			catch{
			}
		}
		catch
		{
			
		}		
		
		return retVal;
	}
	
	/// <summary>
	/// Same lookup and fallbacks as getTargetIngredients, reading the "target_hidden_objects" list.
	/// </summary>
	public List<object> getTargetHiddenObject(int inlevel)
	{
		if(m_currentLevel == -1 || m_currentLevel != inlevel)
		{
			updateDetails(inlevel);
		}		
		
		Dictionary<string, object> targetDetails		= new Dictionary<string, object>();
		List<object> retVal								= new List<object>();
		
		try{
			
			targetDetails								= mLevelDetails["target_goals"] as Dictionary<string, object>;
			try
			{
				retVal									= targetDetails["target_hidden_objects"] as List<object>;
			}
			catch{
			}
		}
		catch
		{
			
		}		
		
		return retVal;
	}
	
	/// <summary>
	/// Same lookup and fallbacks as getTargetIngredients, reading the "target_blockers" list.
	/// </summary>
	public List<object> getTargetBlockers(int inlevel)
	{
		if(m_currentLevel == -1 || m_currentLevel != inlevel)
		{
			updateDetails(inlevel);
		}		
		
		Dictionary<string, object> targetDetails		= new Dictionary<string, object>();
		List<object> retVal								= new List<object>();
		
		try{
			
			targetDetails								= mLevelDetails["target_goals"] as Dictionary<string, object>;
			try{
				retVal									= targetDetails["target_blockers"] as List<object>;
			}
			catch{
			}
		}
		catch{	}
		
		return retVal;
	}
	
	/// <summary>
	/// Defaults to 10 moves when "total_moves" is absent or not numeric.
	/// </summary>
	public int getMovesCountForLevel(int inlevel)
	{
		if(m_currentLevel == -1 || m_currentLevel != inlevel)
		{
			updateDetails(inlevel);
		}
		
		int retVal						= 10;
		try
		{
			retVal						= Convert.ToInt32(mLevelDetails["total_moves"]);
		}
		catch
		{
		}
		
		return retVal;
	}
	
	/// <summary>
	/// Returns 1 once failed attempts on RYGamePlayer's CURRENT_LEVEL reach the computed maximum,
	/// and 0 otherwise. For example, a maximum of 5 with 5 failures gives 1, and 4 failures give 0.
	/// </summary>
	public int getAdditionalMovesAfterAttempts()
	{
		int retVal = 0;
		
		int attempts = RYUserConfigManager.SharedInstance().getFailedAttemptCountForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
		int totalAttempts = Int32.MaxValue;
		totalAttempts = getMaxAttemptsForLevelFromConfig();
		
		if(totalAttempts != -1 && attempts >= totalAttempts)
		{
			retVal = 1;
		}
		return retVal;
	}
	
	/// <summary>
	/// Defaults to 3 recipes when "total_recipes" is absent or not numeric.
	/// </summary>
	public int getRecipeCountForLevel(int inlevel)
	{
		if(m_currentLevel == -1 || m_currentLevel != inlevel)
		{
			updateDetails(inlevel);
		}		
		
		int retVal							= 3;
		try
		{
			retVal							= Convert.ToInt32(mLevelDetails["total_recipes"]);
		}
		catch
		{
		}

		return retVal;
	}
	
	/// <summary>
	/// Defaults to 1 heart when "hearts_required" is absent or not numeric.
	/// </summary>
	public int getRequiredEnergyCount()
	{
		int retVal							= 1;
		try
		{
			retVal							= Convert.ToInt32(mLevelDetails["hearts_required"]);
		}
		catch
		{
		}

		return retVal;
	}
	
    private bool HasAlreadyCompletedTheLevel()
    {
		int replayCount = RYUserConfigManager.SharedInstance().getReplayCount(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
		return false;
    }
	
	/// <summary>
	/// Starts from max_attempts (default 10). A custom maximum lowers the value but never raises
	/// it. The player's per-level offset is then added and negatives are floored to 0. For example,
	/// config 8, custom 6 and offset +2 give min(6, 8) + 2 = 8, while offset -9 on 6 floors to 0.
	/// </summary>
	public int getMaxAttemptsForLevelFromConfig()
	{
		int retVal							= 10;
		try
		{
			retVal							= Convert.ToInt32(mLevelDetails[kMaxAttemptsKey]);
		}
		catch
		{
		}
		
		if(RYGamePlayer.SharedInstance().IS_CUSTOM_MAX_ATTEMPTS)
		{
			retVal = (RYRalveVioConfigManager.SharedInstance().currentCustomMaxAttempts() < retVal)?RYRalveVioConfigManager.SharedInstance().currentCustomMaxAttempts():retVal;
		}
		
		retVal		+= RYUserConfigManager.SharedInstance().getDDAOffsetForMaxAttempts(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
		int replayCount = RYUserConfigManager.SharedInstance().getReplayCount(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
		if (retVal < 0)
			retVal = 0;	
		
		return retVal;	
	}
	
	/// <summary>
	/// Replays count failures with the replay counter; first plays use the normal counter. The
	/// result is true when failures reach the maximum, so a maximum of 0 makes it true even with no
	/// failures. This decides whether the "_final" layouts and hit-point values are used.
	/// </summary>
	public bool CanLoadFinalLayout()
	{
		bool retVal = false;
		int replayCount = RYUserConfigManager.SharedInstance().getReplayCount(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
		int attemptCount = 0;
		if (replayCount > 0)
			attemptCount = RYUserConfigManager.SharedInstance().getFailedAttemptCountForLevelOnReplay(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
		else
		    attemptCount = RYUserConfigManager.SharedInstance().getFailedAttemptCountForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
		    
		
		int maxAttempts = getMaxAttemptsForLevelFromConfig();
		
		if (attemptCount >= maxAttempts)
		{
			retVal = true;
		}
		
		return retVal;
	}

    /// <summary>
    /// Shrinks the limit linearly as attempts grow and rounds up: limit × (1 − attempt / max). For
    /// example, max 9 gives limit 3; attempt 4 then gives 3 − 12/9 ≈ 1.67, which rounds up to 2.
    /// </summary>
    private int getOutOfMovesLimitForCurrentAttempt(int attempt)
	{
		int maxAttempts                     = getMaxAttemptsForLevelFromConfig();
		int totalLimit                      = getOutOfMovesLimit();
		float remainingAmount               = totalLimit - (float)(totalLimit * attempt)/(float)maxAttempts;
		int retVal                          = 0;
		retVal                              = Mathf.CeilToInt(remainingAmount);
		return retVal;
	}
	
	/// <summary>
	/// Uses one third of the maximum attempts, rounded to the nearest integer. For example, 10
	/// attempts give 3.33, which rounds to 3.
	/// </summary>
	private int getOutOfMovesLimit()
	{
		int retVal							= 0;
		int maxAttempts						= getMaxAttemptsForLevelFromConfig();
		retVal								= Mathf.RoundToInt((float)maxAttempts/3.0f);
		return retVal;	
	}
	
	/// <summary>
	/// Defaults to move 1 when "candy_start_spawn_move" is absent or not numeric.
	/// </summary>
	private int getCandySpawnMove()
	{
		int retVal						= 1;
		try
		{
			retVal						= Convert.ToInt32(mLevelDetails["candy_start_spawn_move"]);	
		}
		catch{
			
		}
		
		return retVal;
	}
	
	/// <summary>
	/// Both a missing key and an explicit eNone resolve to eCookingDishes. Callers therefore never
	/// receive eNone from this method.
	/// </summary>
	public ContextGoalType GetContextGoalType()
	{
		ContextGoalType retVal	=	ContextGoalType.eCookingDishes;
		try
		{
			retVal						= (ContextGoalType)Convert.ToInt32(mLevelDetails["context_goal_type"]);	
		}
		catch{
			retVal						= ContextGoalType.eCookingDishes;
		}	
		if (retVal == ContextGoalType.eNone)
			retVal						= ContextGoalType.eCookingDishes;
		return retVal;
	}
	
	/// <summary>
	/// Defaults to move 1 when "item_start_spawn_move" is absent or not numeric.
	/// </summary>
	private int getItemSpawnMove()
	{
		int retVal						= 1;
		try
		{
			retVal						= Convert.ToInt32(mLevelDetails["item_start_spawn_move"]);
		}
		catch
		{
			
		}
		return retVal;
	}
	/// <summary>
	/// Creates the shared object on the first call and returns the same object afterwards. The
	/// constructor loads nothing; data arrives on the first level-taking call.
	/// </summary>
	public static RYLevelConfig Instance()
	{
		if(global_ref == null)
		{
			global_ref = new RYLevelConfig();
		}
		
		return global_ref;
	}
	
	/// <summary>
	/// Indexes the "rewards" list by the currency's offset from eSpatula. For example, eSpatula
	/// reads index 0 and the next enum value reads index 1. When the key is missing, [2, 0, 0] is
	/// used, so eSpatula yields 2 and the next two yield 0. Offsets past the list's end throw.
	/// </summary>
	public int getRewardCountForLevel(int inLevel, CurrencyType type)
	{
		int retVal = 2;
		if(m_currentLevel == -1 || m_currentLevel != inLevel)
		{
			updateDetails(inLevel);
		}
		
		List<object> rewardArray = null;
		try
		{
			rewardArray					= mLevelDetails["rewards"] as List<object>;
			
		}
		catch
		{
			rewardArray					= new List<object>();
			rewardArray.Add(2);
			rewardArray.Add(0);
			rewardArray.Add(0);
		}
		retVal								= Convert.ToInt32(rewardArray[(int)type - (int)CurrencyType.eSpatula]);
		return retVal;
	}

	/// <summary>
	/// Uses ContainsKey checks instead of try/catch. It returns 0 when mLevelDetails, target_goals
	/// or target_recipe_count is missing.
	/// </summary>
	public int GetTargetRecipeCount(int inLevel)
	{
        if (m_currentLevel == -1 || m_currentLevel != inLevel)
        {
            updateDetails(inLevel);
        }
		int retVal = 0;
		
		if (mLevelDetails != null)
		{
			Dictionary<string,object> goalsDict		= mLevelDetails.ContainsKey("target_goals")?mLevelDetails["target_goals"] as Dictionary<string,object>:null;
			if(goalsDict != null)
			{
				retVal								= goalsDict.ContainsKey("target_recipe_count")?Convert.ToInt32(goalsDict["target_recipe_count"]):0;
            }
		}
		
		return retVal;
	}
	
	/// <summary>
	/// Returns recipe ids in the order of "recipe_visual_order", skipping entries without
	/// "recipe_id". Each entry must be a dictionary. Convert.ToInt16 throws OverflowException for
	/// ids outside -32768..32767.
	/// </summary>
	public List<int> GetTargetRecipeIds(int inLevel)
	{
        if (m_currentLevel == -1 || m_currentLevel != inLevel)
        {
            updateDetails(inLevel);
        }

		List<int> retVal = new List<int>();
		
		if (mLevelDetails != null)
		{
			List<object> recipeVisualOrd		= mLevelDetails.ContainsKey("recipe_visual_order")?mLevelDetails["recipe_visual_order"] as List<object>:null;

            if (recipeVisualOrd != null)
            {
                for (int i=0;i<recipeVisualOrd.Count;i++)
                {
                    Dictionary<string, object> recipeDictionary     = recipeVisualOrd[i] as Dictionary<string, object>;
                    if(recipeDictionary.ContainsKey("recipe_id"))
                    {
                        int recipeID                                = Convert.ToInt16(recipeDictionary["recipe_id"]);
                        retVal.Add(recipeID);
                    }
                }
            }
		}
		
		return retVal;
	}

	/// <summary>
	/// Reads "kitchen_id" from the same visual-order list but does not reload the level, so it
	/// relies on the level already loaded. Entries without the key are skipped.
	/// </summary>
	public List<int> GetKitchenThemeIdsForCurrentLevel()
	{
		List<int> retVal = new List<int>();

		List<object> recipeVisualOrd = mLevelDetails.ContainsKey("recipe_visual_order") ? mLevelDetails["recipe_visual_order"] as List<object> : null;

		if (recipeVisualOrd != null)
		{
			for (int i = 0; i < recipeVisualOrd.Count; i++)
			{
				Dictionary<string, object> recipeDictionary = recipeVisualOrd[i] as Dictionary<string, object>;
				if (recipeDictionary.ContainsKey("kitchen_id"))
				{
					int recipeID = Convert.ToInt16(recipeDictionary["kitchen_id"]);
					retVal.Add(recipeID);
				}
			}
		}
		return retVal;	
	}

    /// <summary>
    /// Returns the indoor or outdoor floor entries of "kitchen_env" as strings. Any other theme
    /// type, or missing data, gives an empty list.
    /// </summary>
    public List<string> GetFloorDataForLevel(ThemeType inType)
    {
		Dictionary<string, object> kitchenEnvDictionary = mLevelDetails.ContainsKey("kitchen_env") ? mLevelDetails["kitchen_env"] as Dictionary<string, object> : null;
		List<string> retVal = new List<string>();

		if (kitchenEnvDictionary != null)
		{
			switch(inType)
			{
				case ThemeType.eIndoor:
                    List<object> floorData = kitchenEnvDictionary.ContainsKey("indoor") ? kitchenEnvDictionary["indoor"] as List<object> : null;
                    if (floorData != null)
                        floorData.ForEach(x => { retVal.Add(x.ToString()); });
                    break;
                case ThemeType.eOutdoor:
                    floorData = kitchenEnvDictionary.ContainsKey("outdoor") ? kitchenEnvDictionary["outdoor"] as List<object> : null;
                    if (floorData != null)
                        floorData.ForEach(x => { retVal.Add(x.ToString()); }); 
					break;
			}
		}
		return retVal;
    }
	
	/// <summary>
	/// Maps each recipe id to its appliance id and keeps the input order, so index i of the result
	/// belongs to inList[i]. Values must fit in a 16-bit integer.
	/// </summary>
	public List<int> GetApplianceList(List<int> inList)
	{
		List<int> retVal = new List<int>();
		for (int i=0;i<inList.Count;i++)
		{
			int recipeid = inList[i];
			int applianceId = Convert.ToInt16(RYRecipeDetailManager.SharedInstance().GetRecipeDataFromParam(recipeid , RecipeParam.eRecipeApplianceId));
			retVal.Add(applianceId);
		}
        return retVal;
	}
	
	/// <summary>
	/// Starts from target_hitpoints, or 0x1000 when absent. On the final layout, a positive
	/// target_hitpoints_final replaces it. If this is a chef-upgrade level and the chefs meet the
	/// requirement, the value is cut by the clamped percentage; for example, 2000 with 25% gives
	/// 2000 × 0.75 = 1500. The result is never negative.
	/// </summary>
	public long GetTargetHitPoint()
	{
		long retVal = 0;
				
		retVal		= mLevelDetails.ContainsKey("target_hitpoints")?Convert.ToInt64(mLevelDetails["target_hitpoints"]):0x1000;
		if (CanLoadFinalLayout() && mLevelDetails.ContainsKey("target_hitpoints_final"))
		{
			retVal	= Convert.ToInt64(mLevelDetails["target_hitpoints_final"]);
			if (retVal <= 0)
			{
				retVal	= mLevelDetails.ContainsKey("target_hitpoints")?Convert.ToInt64(mLevelDetails["target_hitpoints"]):0x1000;
			}
		}
		
		if (IsChefUpgradeLevel())
		{
			bool isUpgraded = false;
			isUpgraded = RYUserConfigManager.SharedInstance().AreChefsUpgradeAsExpected(GetUpgradeCheckChefIDs(), m_currentLevel);
			if (isUpgraded)
			{
				int reductionPercentage = GetHitPointReductionPercentage();

				if (retVal <= 0)
				{
					retVal	= 0;
				}
				retVal	= (long)((float)retVal * (1.0f - ((float)reductionPercentage/100.0f)));				
			}
		}
		
		if (retVal <= 0)
		{
			retVal	= 0;
		}
		
		return retVal;
	}
	

	
	/// <summary>
	/// Unpacks the flat list row by row into a 7×8 array, 8 entries per row. For example, index 10
	/// lands at row 1, column 2. Cells past the list's end stay 0. A list longer than 56 entries
	/// throws outside the try. Returns null when the layout is missing.
	/// </summary>
	private int[,] getCompleteVerticalSticksLayout(int inLevel)
    {    
        
        if(m_currentLevel == -1 || m_currentLevel != inLevel)
        {
            updateDetails(inLevel);
        }
        List<object> layOutArray    = null;
        try
        {
            layOutArray             = mLevelDetails["vertical_sticks_layout"] as List<object>;
			// The final layout replaces the base layout only when it exists, is a list and is
			// non-empty. An empty final list keeps the base layout.
			if (CanLoadFinalLayout())
			{
				if (mLevelDetails != null && mLevelDetails.ContainsKey("vertical_sticks_layout_final") )
				{
					List<object> finalArray = mLevelDetails["vertical_sticks_layout_final"] as List<object>;
					if (finalArray != null && finalArray.Count > 0)
					{
						layOutArray = finalArray;
					}
				}
			}
        }
        catch
        {
           
        }
        int[,] retVal               = new int[MAX_ROW_COUNT,MAX_COL_COUNT + 1];
        int row                     = 0;
        int col                     = 0;
        if (layOutArray != null)
        {
            for(int i = 0;i < layOutArray.Count;i++)
            {
                row                 = i / (MAX_COL_COUNT + 1);
                col                 = i % (MAX_COL_COUNT + 1);
                int cellVal         = Convert.ToInt32(layOutArray[i]);
                retVal[row,col]     = cellVal;
                retVal[row, col] = cellVal;
            }        
        }
        else
        {
            return null;
        }

        return retVal;
    }


    /// <summary>
    /// Unpacks the flat list into an 8×7 array, 7 entries per row. For example, index 10 lands at
    /// row 1, column 3. As with the vertical layout, a non-empty final list replaces the base, and
    /// a missing layout returns null.
    /// </summary>
    private int[,] getCompleteHorizontalSticksLayout(int inLevel)
    {        
        if(m_currentLevel == -1 || m_currentLevel != inLevel)
        {
            updateDetails(inLevel);
        }
        List<object> layOutArray                = null;
        try
        {
            layOutArray                                 = mLevelDetails["horizontal_sticks_layout"] as List<object>;
            if (CanLoadFinalLayout())
            {
                if (mLevelDetails != null && mLevelDetails.ContainsKey("horizontal_sticks_layout_final"))
                {
                    List<object> finalArray = mLevelDetails["horizontal_sticks_layout_final"] as List<object>;
                    if (finalArray != null && finalArray.Count > 0)
                    {
                        layOutArray = finalArray;
                    }
                }
            }
        }
        catch
        {            
            
        }

        int[,] retVal                = new int[MAX_ROW_COUNT + 1, MAX_COL_COUNT];
        int row                     = 0;
        int col                     = 0;
        if (layOutArray != null)
        {
            for(int i = 0;i < layOutArray.Count;i++)
            {
                row                 = i / MAX_COL_COUNT;
                col                 = i % MAX_COL_COUNT;
                
                int cellVal                 = Convert.ToInt32(layOutArray[i]);
                retVal[row,col]             = cellVal;
                retVal[row,col]         = cellVal;
            }
        }
        else
        {
            return null;
        }
        
        return retVal;
    }

	/// <summary>
	/// Reads "grid_color" from the loaded level and defaults to eNormalBlue. The level argument
	/// does not trigger a reload.
	/// </summary>
	public GridColor getGridColorForLevel(int level)
	{
		GridColor retVal	= GridColor.eNormalBlue;
		try{
			retVal			= (GridColor)Convert.ToInt32(mLevelDetails["grid_color"]);
		}
		catch
		{
			
		}
		
		
		return retVal;
	}
	
	/// <summary>
	/// Themes advance every 20 levels. Levels 1–20 use order index 0, 21–40 use index 1, and level
	/// 45 gives (45 − 1) / 20 = 2. A level past the end of the display order falls back to eGrass.
	/// </summary>
	public GridTheme getGridThemeForLevel(int level)
	{
		List<int> themeDisplayOrder		= RYConfigManager.SharedInstance().getThemeDisplayOrder();
		int levelCounter				= (level - 1)/20;
		GridTheme theme					= GridTheme.eGrass;
		if(themeDisplayOrder.Count > levelCounter)
		{
			theme						= (GridTheme)themeDisplayOrder[levelCounter];
		}		
		return theme;
	}

	/// <summary>
	/// Only the five listed blocker ids are remapped. An id's position in its own theme list picks
	/// the same position in the target theme's list. For example, eGarabage sits at index 1 of the
	/// normal list, so for eDesert it becomes desertBlockerArray[1]. eGrinder is in no theme list,
	/// so it keeps index -1 and is returned unchanged.
	/// </summary>
	public IngredientBlockers getBlockerIdForTheme(IngredientBlockers blockerId, GridTheme gridTheme)
	{
		IngredientBlockers retVal			= blockerId;
		
		List<IngredientBlockers> validIDs	= new List<IngredientBlockers>{IngredientBlockers.eWaterSink4, 
											IngredientBlockers.eGarabage, 
											IngredientBlockers.eDesert, 
											IngredientBlockers.eGarden,
											IngredientBlockers.eGrinder};
											
		if(validIDs.Contains(blockerId))
		{
			List<IngredientBlockers> gardenBlockerArray	= new List<IngredientBlockers>{IngredientBlockers.eGarden,
																IngredientBlockers.eGarden};
			List<IngredientBlockers> desertBlockerArray = new List<IngredientBlockers>
										{IngredientBlockers.eDesert,IngredientBlockers.eDesert};
			List<IngredientBlockers> normalBlockerArray = new List<IngredientBlockers>
										{IngredientBlockers.eWaterSink4,IngredientBlockers.eGarabage};
																
			GridTheme currentTheme						= GridTheme.eGrass;
			int index									= -1;
			if(gardenBlockerArray.Contains(blockerId))
			{
				index									= gardenBlockerArray.FindIndex(a => a == blockerId);
			}
			else if(desertBlockerArray.Contains(blockerId))
			{
				index									= desertBlockerArray.FindIndex(a => a == blockerId);
			}
			else if(normalBlockerArray.Contains(blockerId))
			{
				index									= normalBlockerArray.FindIndex(a => a == blockerId);
			}
			else
			{
				currentTheme						= GridTheme.eGrass;
			}
			
			if(currentTheme != gridTheme && index != -1)
			{
				switch (gridTheme) {
				
					case GridTheme.eGrass:
						retVal	= gardenBlockerArray[index];
						break;
					case GridTheme.eDesert:
						retVal	= desertBlockerArray[index];
						break;
					case GridTheme.eNormal:
						retVal	= normalBlockerArray[index];
						break;
				}
			}
		}
		
		return retVal;
	}
	
	/// <summary>
	/// Defaults to eThemeBased, which makes GetLevelGoals remap blocker ids when "grid_style" is
	/// missing.
	/// </summary>
	public GridStyle getCurrentGridStyle()
	{
		GridStyle retVal        = GridStyle.eThemeBased;
		try
		{ 
			retVal=(GridStyle)Convert.ToInt32(mLevelDetails[gridStyleKey]);
			
		}
		catch
		{
			
		}


		return retVal;
	}
	
	/// <summary>
	/// Builds a 7×7 grid from the flat list. A boxed Int64 0 becomes null (a plain cell), and any
	/// other Int64 becomes a boxed Int32 -1 marker. Dictionaries become RYLargeBlockerDetails. The
	/// trimming methods later rely on Int32 to tell markers apart from details.
	/// </summary>
	private object[,] getCompleteLargeBlockerLayOut(int inLevel)
    {
        if(m_currentLevel == -1 || m_currentLevel != inLevel)
        {
            updateDetails(inLevel);
        }

        List<object> layOutArray    = null;
        try
        {
            layOutArray		        = mLevelDetails["large_blocker_layout"] as List<object>;
        }
        catch
        {
            
        }
		
        if(layOutArray != null)
        {
			object[,] retVal	= new object[MAX_ROW_COUNT,MAX_COL_COUNT];
			int row				= 0;
			int col				= 0;
			for(int i = 0; i < layOutArray.Count; i++)
			{
				object cellLayOut	= layOutArray[i];
				RYLargeBlockerDetails celldetail	= null;
				
				row							= i / MAX_COL_COUNT;
                col							= i % MAX_COL_COUNT;
				//If long, then it is a blank or thats it				
				if(cellLayOut != null && cellLayOut.GetType() == typeof(Int64))
				{
					int cellVal          	= Convert.ToInt32(cellLayOut);
					if(cellVal ==  0)
					{
						retVal[row,col]		= null;
					}
					else
					{
						retVal[row,col]		= -1;
					}
				}
				else
				{
					//If its a dictionary, then its a blocker entry.
					if(cellLayOut != null)
					{
						Dictionary<string, object> cellInfo		= cellLayOut as Dictionary<string, object>;
						IngredientBlockers blockerType			= (IngredientBlockers)Convert.ToUInt32(cellInfo["id"]);
						int count								= Convert.ToInt32(cellInfo["count"]);
						int strength							= Convert.ToInt32(cellInfo["strength"]);
						IngredientsType collectibleType			= IngredientsType.eNone;
						// Optional fields have defaults: collectible type eNone, size eTwoTwo, and
						// null for each order list that is absent or not a list.
						if (cellInfo.ContainsKey("collectible_type"))
						{
							collectibleType						= (IngredientsType)Convert.ToUInt32(cellInfo["collectible_type"]);
						}
						
						List<object> collectibleOrder			= null;
						List<object> blockerTypeOrder			= null;
						List<object> blockerStrengthOrder		= null;
						
						if (cellInfo.ContainsKey ("ing_order"))
						{
							collectibleOrder					= cellInfo["ing_order"] as List<object>;
						}
						if (cellInfo.ContainsKey ("btl_order"))
						{
							blockerTypeOrder					= cellInfo["btl_order"] as List<object>;
						}
						if (cellInfo.ContainsKey ("btl_str_order"))
						{
							blockerStrengthOrder				= cellInfo["btl_str_order"] as List<object>;
						}
						
						LargeBlockerSize size					= LargeBlockerSize.eTwoTwo;
						if (cellInfo.ContainsKey ("sz"))
						{
							size								= (LargeBlockerSize)Convert.ToInt32(cellInfo["sz"]);
						}
						
						celldetail								= new RYLargeBlockerDetails(blockerType, strength, count, collectibleType, collectibleOrder, blockerTypeOrder, blockerStrengthOrder, size);
					}
					retVal[row,col]				= celldetail;
				}
			}
			return retVal;
        }
        else
        {
            return null;
        }
    }
	
    /// <summary>
    /// Same encoding as the large-blocker layout. Int64 0 becomes null, other Int64 values become
    /// an Int32 -1 marker, and a dictionary becomes an RYHiddenObjectDetail built from "id" and
    /// "count".
    /// </summary>
    private object[,] getCompleteHiddenObjectCellLayOut(int inLevel)
    {
        if(m_currentLevel == -1 || m_currentLevel != inLevel)
        {
            updateDetails(inLevel);
        }

        List<object> layOutArray    = null;
        try
        {
            layOutArray             = mLevelDetails["hidden_layout"] as List<object>;
        }
        catch
        {
        }
        if (layOutArray != null)
        {

            object[,] retVal = new object[MAX_ROW_COUNT,MAX_COL_COUNT];
            int row = 0;
            int col = 0;
            for (int i = 0; i < layOutArray.Count; i++)
            {
                object cellLayOut = layOutArray[i];
				RYHiddenObjectDetail cellDetail = null;
                
				row = i / MAX_COL_COUNT;
                col = i % MAX_COL_COUNT;
                //If long, then it is a blank or thats it				
                if (cellLayOut != null && cellLayOut.GetType() == typeof(Int64))
                {
                    int cellVal = Convert.ToInt32(cellLayOut);
                    if (cellVal == 0)
                    {
                        retVal[row,col] = null;
                    }
                    else
                    {
                        retVal[row,col] = -1;
                    }
                }
                else
                {
                    //If its a dictionary, then its a hidden object entry.
                    if (cellLayOut != null)
                    {
                        Dictionary<string, object> cellInfo = cellLayOut as Dictionary<string, object>;
                        HiddenObjectTypes objectType        =(HiddenObjectTypes)Convert.ToUInt32(cellInfo["id"]);
                        int count                           = Convert.ToInt32(cellInfo["count"]);
                        cellDetail = new RYHiddenObjectDetail(objectType,count);
                    }
                    retVal[row,col] = cellDetail;
                }
            }
            return retVal;
        }
        else
        {
            return null;
        }
    }
	

	
	/// <summary>
	/// Defaults to eDefault when "balancing_method" is absent. Unlike most getters it has no try,
	/// so a loaded level is required.
	/// </summary>
	private Remy.BalancinMethods getCurrentBalancingMethod()
	{
		Remy.BalancinMethods retVal						= Remy.BalancinMethods.eDefault;
		if(mLevelDetails.ContainsKey("balancing_method"))
		{
			retVal										= (Remy.BalancinMethods)(int)Convert.ToInt32(mLevelDetails["balancing_method"]);
		}
		return retVal;
	}
	
	/// <summary>
	/// Trims the 8×7 raw horizontal layout to (measured rows + 1) by measured columns. A null raw
	/// layout returns null even though retVal was already allocated.
	/// </summary>
	public int[,] getTheHorizontalStickForLevel(int inLevel)
	{
		if(m_currentLevel == -1 || m_currentLevel != inLevel)
        {
            updateDetails(inLevel);
        }
		
			int[,] temp					= getCompleteHorizontalSticksLayout(inLevel);
			
			int maxRows					= gridMaxRowCount(inLevel)+1;
				
			int maxCols					= gridMaxColumnCount(inLevel);
			
			int[,] retVal				= new int[maxRows, maxCols];
			
			if(temp != null)
			{
				int[,] postRowRemoval	= new int[maxRows,MAX_COL_COUNT];
				int counter				= 0;
				int lineNum				= 0;
				// Skips leading rows whose every entry is -1, then copies the following rows in
				// order until maxRows are filled. For example, with raw row 0 empty and maxRows 7,
				// result rows 0–6 are raw rows 1–7.
				while(counter < MAX_ROW_COUNT + 1 && lineNum < maxRows)
				{
					//Check if the line has atleast a single entry, else ignore the line.
					bool computeRow		= false;
					for(int j = 0; j<MAX_COL_COUNT; j++)
					{
						if(temp[counter, j] != -1)
						{
							computeRow	= true;
							break;
						}
					}
					
					if(computeRow)
					{
						for(int k = counter; k < MAX_ROW_COUNT+1; k++)
						{
							if(lineNum < maxRows)
							{
								for(int m = 0; m<MAX_COL_COUNT; m++)
								{
									postRowRemoval[lineNum, m] = temp[k, m];
								}
								lineNum++;
							}
						}
					}
					else
					{
						counter++;
					}
				}
				
				//Remove the column

				int colCounter			= 0;
				int colNum				= 0;
				// Repeats the same skip-and-copy on leading all -1 columns of the row-trimmed
				// array, filling maxCols columns of the result.
				while(colCounter < MAX_COL_COUNT + 1 && colNum < maxCols)
				{
					//Check if the line has atleast a single entry, else ignore the line.
					bool computeCol		= false;
					for(int j = 0; j < maxRows; j++)
					{
						if(postRowRemoval[j, colCounter] != -1)
						{
							computeCol	= true;
							break;
						}
					}
					
					if(computeCol)
					{
						for(int k = colCounter; k < MAX_COL_COUNT + 1; k++)
						{
							if(colNum < maxCols)
							{
								for(int m = 0; m< (maxRows); m++)
								{
									retVal[m,colNum] = postRowRemoval[m, k];
									
								}
								colNum++;
							}
						}
					}
					else
					{
						colCounter++;
					}
				}
				
			}
			else
			{
				retVal						= null;
			}

		return retVal;
	}

	/// <summary>
	/// Mirrors getTheHorizontalStickForLevel for the 7×8 vertical layout. The result has measured
	/// rows by (measured columns + 1), with leading empty rows and columns skipped the same way.
	/// </summary>
	public int[,] getTheVerticalStickForLevel(int inLevel)
	{
		
		if(m_currentLevel == -1 || m_currentLevel != inLevel)
        {
            updateDetails(inLevel);
        }
		
			int[,] temp					= getCompleteVerticalSticksLayout(inLevel);
			
			int maxRows					= gridMaxRowCount(inLevel);
				
			int maxCols					= gridMaxColumnCount(inLevel)+1;
			
			int[,] retVal				= new int[maxRows, maxCols];

			if(temp != null)
			{
				int[,] postRowRemoval	= new int[maxRows,MAX_COL_COUNT + 1];
				int counter				= 0;
				int lineNum				= 0;
				while(counter < MAX_ROW_COUNT && lineNum < maxRows)
				{
					//Check if the line has atleast a single entry, else ignore the line.
					bool computeRow		= false;
					for(int j = 0; j<MAX_COL_COUNT+1; j++)
					{
						if(temp[counter, j] != -1)
						{
							computeRow	= true;
							break;
						}
					}
					
					if(computeRow)
					{
						for(int k = counter; k < MAX_ROW_COUNT; k++)
						{
							if(lineNum < maxRows)
							{
								for(int m = 0; m<MAX_COL_COUNT+1; m++)
								{
									postRowRemoval[lineNum, m] = temp[k, m];
								}
								lineNum++;
							}
						}
					}
					else
					{
						counter++;
					}
				}
				
				//Remove the column

				int colCounter			= 0;
				int colNum				= 0;
				while(colCounter < MAX_COL_COUNT && colNum < maxCols)
				{
					//Check if the line has atleast a single entry, else ignore the line.
					bool computeCol		= false;
					for(int j = 0; j < maxRows; j++)
					{
						if(postRowRemoval[j, colCounter] != -1)
						{
							computeCol	= true;
							break;
						}
					}
					
					if(computeCol)
					{
						for(int k = colCounter; k < MAX_COL_COUNT+1; k++)
						{
							if(colNum < maxCols)
							{
								for(int m = 0; m< (maxRows); m++)
								{
									retVal[m,colNum] = postRowRemoval[m, k];
									
								}
								colNum++;
							}
						}
					}
					else
					{
						colCounter++;
					}
				}
				
			}
			else
			{
				retVal						= null;
			}

		return retVal;
	}
		
	/// <summary>
	/// Trims the 7×7 large-blocker grid to the measured grid size. A row or column is kept once it
	/// holds any null cell or any detail; only all-marker lines are treated as leading blanks. For
	/// example, rows [−1 ×7] then [null, detail, …] start the copy at the second row.
	/// </summary>
	public RYLargeBlockerDetails[,] getLargeBlockerLayoutForLevel(int inLevel)
	{
		if(m_currentLevel == -1 || m_currentLevel != inLevel)
        {
            updateDetails(inLevel);
        }
		
		object[,] temp				= getCompleteLargeBlockerLayOut(inLevel);
		
		if (temp != null)
		{
			int maxRows					= gridMaxRowCount(inLevel);
			
			int maxCols					= gridMaxColumnCount(inLevel);
			
			object[,] postRowRemoval	= new object[maxRows,MAX_COL_COUNT];
			int counter					= 0;
			int lineNum					= 0;
			while(counter < MAX_ROW_COUNT && lineNum < maxRows)
			{
				//Check if the line has atleast a single entry, else ignore the line.
				bool computeRow		= false;
				for(int j = 0; j<MAX_COL_COUNT; j++)
				{
					if(temp[counter, j] == null || temp[counter, j].GetType() != typeof(Int32))
					{
						computeRow	= true;
						break;
					}
				}
				
				if(computeRow)
				{
					for(int k = counter; k < MAX_ROW_COUNT; k++)
					{
						if(lineNum < maxRows)
						{
							for(int m = 0; m<MAX_COL_COUNT; m++)
							{
								postRowRemoval[lineNum, m] = temp[k, m];
							}
							lineNum++;
						}
					}
				}
				else
				{
					counter++;
				}
			}
			
			//Remove the column
			
			object[,] finalArray= new object[maxRows,maxCols];
			int colCounter		= 0;
			int colNum			= 0;
			while(colCounter < MAX_COL_COUNT && colNum < maxCols)
			{
				//Check if the line has atleast a single entry, else ignore the line.
				bool computeCol	= false;
				for(int j = 0; j < maxRows; j++)
				{
					if(postRowRemoval[j, colCounter] == null || postRowRemoval[j, colCounter].GetType() != typeof(Int32))
					{
						computeCol	= true;
						break;
					}
				}
				
				if(computeCol)
				{
					for(int k = colCounter; k < MAX_COL_COUNT; k++)
					{
						if(colNum < maxCols)
						{
							for(int m = 0; m< (maxRows); m++)
							{
								finalArray[m,colNum] = postRowRemoval[m, k];
								
							}
							colNum++;
						}
					}
				}
				else
				{
					colCounter++;
				}
			}
			// Converts the trimmed object grid to typed details. Int32 markers and nulls both
			// become null, so the result only tells blocker cells apart from everything else.
			RYLargeBlockerDetails[,] retVal = new RYLargeBlockerDetails[maxRows,maxCols];
			for(int i = 0; i < maxRows; i++)
			{
				for(int j = 0; j< maxCols; j++)
				{
					RYLargeBlockerDetails cellVal		= null;
					if(finalArray[i,j] != null)
					{
						if(finalArray[i,j].GetType() == typeof(Int32))
						{
							
						}
						else
						{
							cellVal						= (RYLargeBlockerDetails)finalArray[i,j];
						}
					}
					retVal[i,j]	= cellVal;
				}
			}
			return retVal;
		}
		return null;
			
	}
	
	/// <summary>
	/// Same trimming and conversion as getLargeBlockerLayoutForLevel, applied to the hidden-object
	/// grid. Markers and blanks become null entries.
	/// </summary>
	public RYHiddenObjectDetail[,] getHiddenObjectForLevel(int inLevel)
    {
        if(m_currentLevel == -1 || m_currentLevel != inLevel)
        {
            updateDetails(inLevel);
        }

        object[,] temp              = getCompleteHiddenObjectCellLayOut(inLevel);

        if (temp != null)
        {
            int maxRows             = gridMaxRowCount(inLevel);

            int maxCols             = gridMaxColumnCount(inLevel);

            object[,] postRowRemoval = new object[maxRows, MAX_COL_COUNT];
            int counter = 0;
            int lineNum = 0;
            while (counter < MAX_ROW_COUNT && lineNum < maxRows)
            {
                //Check if the line has atleast a single entry, else ignore the line.
                bool computeRow = false;
                for (int j = 0; j < MAX_COL_COUNT; j++)
                {
                    if (temp[counter, j] == null || temp[counter, j].GetType() != typeof(Int32))
                    {
                        computeRow = true;
                        break;
                    }
                }

                if (computeRow)
                {
                    for (int k = counter; k < MAX_ROW_COUNT; k++)
                    {
                        if (lineNum < maxRows)
                        {
                            for (int m = 0; m < MAX_COL_COUNT; m++)
                            {
                                postRowRemoval[lineNum, m] = temp[k, m];
                            }
                            lineNum++;
                        }
                    }
                }
                else
                {
                    counter++;
                }
            }

            //Remove the column

            object[,] finalArray = new object[maxRows, maxCols];
            int colCounter = 0;
            int colNum = 0;
            while (colCounter < MAX_COL_COUNT && colNum < maxCols)
            {
                //Check if the line has atleast a single entry, else ignore the line.
                bool computeCol = false;
                for (int j = 0; j < maxRows; j++)
                {
                    if (postRowRemoval[j, colCounter] == null || postRowRemoval[j, colCounter].GetType() != typeof(Int32))
                    {
                        computeCol = true;
                        break;
                    }
                }

                if (computeCol)
                {
                    for (int k = colCounter; k < MAX_COL_COUNT; k++)
                    {
                        if (colNum < maxCols)
                        {
                            for (int m = 0; m < (maxRows); m++)
                            {
                                finalArray[m, colNum] = postRowRemoval[m, k];

                            }
                            colNum++;
                        }
                    }
                }
                else
                {
                    colCounter++;
                }
            }
            RYHiddenObjectDetail[,] retVal = new RYHiddenObjectDetail[maxRows, maxCols];
            for (int i = 0; i < maxRows; i++)
            {
                for (int j = 0; j < maxCols; j++)
                {
                    RYHiddenObjectDetail cellVal = null;
                    if (finalArray[i, j] != null)
                    {
                        if (finalArray[i, j].GetType() == typeof(Int32))
                        {

                        }
                        else
                        {
                            cellVal = (RYHiddenObjectDetail)finalArray[i, j];
                        }
                    }
                    retVal[i, j] = cellVal;
                }
            }
            return retVal;
        }
        return null;

    }

    /// <summary>
    /// Emits spawns only on the move whose number equals an entry's move_spawn, and nothing at move
    /// 0. Each matching entry adds count identical infos. For example, move_spawn 5 with count 2
    /// yields two entries at move 5. Note that "ingredient_type" supplies the collectible type and
    /// "blocker_id" supplies the blocker type.
    /// </summary>
    public List<ColorEaterSpawnInfo> getColorEatersToGenerate()
    {
        string spawnBlockersOrder                   = "color_eaters_spawn_order";
        string strengthKey                          = "strength";
        string maxCellsKey                          = "max_cells";
        string moveJumpKey                          = "move_jump";
        string moveSpawnKey                         = "move_spawn";
        string collectibleTypeKey                   = "ingredient_type";
        string ingredientTypeKey                    = "blocker_id";
        string ingredientCount                      = "count";
        List<ColorEaterSpawnInfo> retVal            = new List<ColorEaterSpawnInfo>();
        
        List<object> spawnBlockerArray              = null;
        try
        {
            spawnBlockerArray                       = mLevelDetails[spawnBlockersOrder] as List<object>;
        }
        catch
        {
          
        }
        if (spawnBlockerArray != null && RYGamePlayer.SharedInstance().TOTAL_MOVES_MADE > 0)
        {
            for (int i = 0;i < spawnBlockerArray.Count;i++)
            {
                Dictionary<string, object> cellInfo     = spawnBlockerArray[i] as Dictionary<string, object>;
                int movesToSpawn                        = Convert.ToInt32(cellInfo[moveSpawnKey]);
                int count                               = Convert.ToInt32(cellInfo[ingredientCount]);

                if (movesToSpawn == RYGamePlayer.SharedInstance().TOTAL_MOVES_MADE)
				{
					for (int j=0;j<count;j++)
					{
                        IngredientBlockers blockerToSpawn       = (IngredientBlockers)Convert.ToInt32(cellInfo[ingredientTypeKey]);
                        IngredientsType collectibleType         = (IngredientsType)Convert.ToInt32(cellInfo[collectibleTypeKey]);
						int strength							= Convert.ToInt32(cellInfo[strengthKey]);
						ColorEaterSpawnInfo spawnInfo			= new ColorEaterSpawnInfo(blockerToSpawn, strength, collectibleType, Convert.ToInt32(cellInfo[moveJumpKey]), Convert.ToInt32(cellInfo[maxCellsKey]), false);
						retVal.Add(spawnInfo);
						
					}
				}
            }
        }
        
        return retVal;
    }
    
    /// <summary>
    /// Returns the raw dynamic_blockers list, or null when it is missing or not a list.
    /// </summary>
    public List<object> getDynamicBlockerConfig()
    {
        List<object> retVal = null;
        
        try
        {
            retVal                  = mLevelDetails[dynamicBlockersKey] as List<object>;
        }
        catch
        {
            
        }
        
        return retVal;
    }
    
    /// <summary>
    /// Each entry is a list of [id, move, count]. The defaults are id -1 and count 1, and id is
    /// forced back to -1 at move 0.
    /// </summary>
    public void getDynamicBlockerIdAndCount(out int id, out int count)
    {
        id                      = -1;
        count                   = 1 ;
        List<object> blockerArray         = null;
        try
        {
            blockerArray                  = mLevelDetails[dynamicBlockersKey] as List<object>;
        }
        catch
        {
            
        }
        
        
        //Check based on hitpoint decrease. Use hitpoint decrease to see where we should be at a certain move.
        if (blockerArray != null)
        {
			if (RYGamePlayer.SharedInstance().TOTAL_MOVES_MADE > 0)
			{
	            long targetHP       = GetTargetHitPoint();
	            // Target hit points is a long and the move count an int, so this divides in whole
	            // numbers before widening to double. For example, 1000 / 30 gives 33, not 33.33.
	            double idealHPAtMove    = targetHP / getMovesCountForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
	            
	            double currentHP    = (double)(targetHP - RYGamePlayer.SharedInstance().REMAINING_HITPOINTS);
	            
	            // The player must have removed at least the ideal amount times the moves made. For
	            // example, at move 6 the player needs 198 or more removed. If several entries
	            // match the current move, the last one wins.
	            if (currentHP >= idealHPAtMove * RYGamePlayer.SharedInstance().TOTAL_MOVES_MADE)
	            {
					
					for (int i=0;i<blockerArray.Count;i++)
					{
						
						List<object> cellInfo						= blockerArray[i] as List<object>;
						
						int moveCount								= Convert.ToInt32(cellInfo[1]);
						if(moveCount == RYGamePlayer.SharedInstance().TOTAL_MOVES_MADE)
						{
							id                      = Convert.ToInt32(cellInfo[0]);
			                count                   = Convert.ToInt32(cellInfo[2]);
						}
					}
	            }
	            else
	            {
	                //This means the user is over performing. Return blocker id as -1 
	                
	            }
				
			}
			
        }
		
		if (RYGamePlayer.SharedInstance().TOTAL_MOVES_MADE == 0)
		{
			id	= -1;
		}
		
    }
    
    public void Dispose()
    {
        
    }
    
    /// <summary>
    /// Unpacks grid_layout, or its non-empty final variant, into 7×7. It then counts 7 minus the
    /// leading and trailing columns whose cells are all -1. For example, with only columns 0 and 6
    /// empty, the result is 5. Cells past the list's end stay 0 and count as used. A missing
    /// grid_layout throws.
    /// </summary>
    public int gridMaxColumnCount(int level)
	{
		//Check if the level is the same and update required properties
		if(m_currentLevel == -1 || m_currentLevel != level)
		{
			updateDetails(level);
		}
		
		List<object> temp = mLevelDetails["grid_layout"] as List<object>;
        if (CanLoadFinalLayout())
        {
            if (mLevelDetails != null && mLevelDetails.ContainsKey("grid_layout_final"))
            {
                List<object> finalArray = mLevelDetails["grid_layout_final"] as List<object>;
                if (finalArray != null && finalArray.Count > 0)
                {
                    temp = finalArray;
                }
            }
        }

        int[,] retVal               = new int[MAX_ROW_COUNT,MAX_COL_COUNT];
        int row                     = 0;
        int col                     = 0;

        for(int i = 0;i < temp. Count;i++)
        {
            row                     = i / MAX_COL_COUNT;
            col                     = i % MAX_COL_COUNT;

            int val                 = Convert.ToInt32(temp[i]);
            retVal[row, col]        = val;
            retVal[row, col]        = val;
        }

		int returnValue						= MAX_COL_COUNT;
		
		for(int i=0; i<MAX_COL_COUNT; i++)
		{
			bool firstLineFound				= false;
			for(int j=0;j<MAX_COL_COUNT;j++)
			{
				if(retVal[j,i] != -1)
				{
					firstLineFound			= true;
					break;
				}
			}
			
			if(!firstLineFound)
			{
				returnValue					--;
			}
			else
			{
				break;
			}
		}
		
		for(int i=MAX_COL_COUNT-1; i >= 0; i--)
		{
			bool lastLineFound				= false;
			for(int j=0;j<MAX_COL_COUNT;j++)
			{
				if(retVal[j,i] != -1)
				{
					lastLineFound			= true;
					break;
				}
			}
			
			if(!lastLineFound)
			{
				returnValue					--;
			}
			else
			{
				break;
			}
		}
		
		return returnValue;
	}
	
	/// <summary>
	/// Row counterpart of gridMaxColumnCount. It subtracts the leading and trailing rows whose
	/// cells are all -1 from 7. For example, with only row 0 empty, the result is 6.
	/// </summary>
	public int gridMaxRowCount(int level)
	{
		if(m_currentLevel == -1 || m_currentLevel != level)
		{
			updateDetails(level);
		}
		
		List<object> temp = mLevelDetails["grid_layout"] as List<object>;
        if (CanLoadFinalLayout())
        {
            if (mLevelDetails != null && mLevelDetails.ContainsKey("grid_layout_final"))
            {
                List<object> finalArray = mLevelDetails["grid_layout_final"] as List<object>;
                if (finalArray != null && finalArray.Count > 0)
                {
                    temp = finalArray;
                }
            }
        }
        int[,] retVal               = new int[MAX_ROW_COUNT,MAX_COL_COUNT];
        int row                     = 0;
        int col                     = 0;

        for(int i = 0;i < temp. Count;i++)
        {
            row                     = i / MAX_COL_COUNT;
            col                     = i % MAX_COL_COUNT;

            int val                 = Convert.ToInt32(temp[i]);
            retVal[row,col]         = val;
            retVal[row,col]         = val;

        }
		int returnValue						= MAX_ROW_COUNT;
		
		for(int i=0; i<MAX_ROW_COUNT; i++)
		{
			bool firstLineFound				= false;
			for(int j=0;j<MAX_ROW_COUNT;j++)
			{
				if(retVal[i,j] != -1)
				{
					firstLineFound			= true;
					break;
				}
			}
			
			if(!firstLineFound)
			{
				returnValue					--;
			}
			else
			{
				break;
			}
		}
		
		for(int i=MAX_ROW_COUNT-1; i >= 0; i--)
		{
			bool lastLineFound				= false;
			for(int j=0;j<MAX_ROW_COUNT;j++)
			{
				if(retVal[i,j] != -1)
				{
					lastLineFound			= true;
					break;
				}
			}
			
			if(!lastLineFound)
			{
				returnValue					--;
			}
			else
			{
				break;
			}
		}
		
		return returnValue;
	}

	/// <summary>
	/// Defaults to HintStatus.OFF when "hint_status" is absent.
	/// </summary>
	public HintStatus GetLevelHintstatus()
	{
		HintStatus retVal = (HintStatus)(mLevelDetails.ContainsKey("hint_status") ? Convert.ToInt32(mLevelDetails["hint_status"]) : (int)HintStatus.OFF);		
		return retVal;
	}

	/// <summary>
	/// Returns null when "level_hints" is absent or is not a list.
	/// </summary>
	public List<object> GetLevelHints()
	{
		List<object> retVal = mLevelDetails.ContainsKey("level_hints") ? mLevelDetails["level_hints"] as List<object> : null;
			
		return retVal;
	}


	/// <summary>
	/// Checks RYGamePlayer's CURRENT_LEVEL, not the level held in mLevelDetails.
	/// </summary>
	public bool LevelHasTutorial()
	{
		bool retVal = RYConfigManager.SharedInstance().LevelHasTutorial(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
		return retVal;
	}
	
	/// <summary>
	/// Any non-zero "display_tutorial_chefs" value means true; a missing key means false.
	/// </summary>
	public bool ShouldHaveTutorialChefCheck()
	{
		int chefStatus		= mLevelDetails.ContainsKey("display_tutorial_chefs")?Convert.ToInt32(mLevelDetails["display_tutorial_chefs"]):0;
			
		bool retVal = chefStatus == 0 ? false:true;
		return retVal;
	}
	
	/// <summary>
	/// Uses the level's own out_of_moves_config when custom_out_moves is non-zero, and the global
	/// default list otherwise. The entry at purchaseCount is picked, clamped to the last one; for
	/// example, 3 entries with purchaseCount 5 use index 2. An empty list leaves index at -1, and
	/// the lookup throws.
	/// </summary>
	public Dictionary<string, object> getCurrentOutOfMovesConfig(int purchaseCount)
	{
		List<object> outOfMovesArray							= new List<object>();
		int customOutOfMoves									= 0;
		
		try
		{
			customOutOfMoves									= Convert.ToInt32(mLevelDetails[customOutOfMovesKey]);
		}
		catch
		{
			RYUtilities.LogError(customOutOfMovesKey +" key not found");
		}
		
		if(customOutOfMoves != 0 )
		{
			outOfMovesArray										= mLevelDetails[outOfMovesConfigKey] as List<object>;
		}
		else
		{
			outOfMovesArray										= RYConfigManager.SharedInstance().getDefaultOutOfMovesConfig();
		}
		
		int index												= purchaseCount;
		if(index >= outOfMovesArray.Count)
		{
			index												= outOfMovesArray.Count - 1;
		}
		Dictionary<string, object> moveConfig 					= outOfMovesArray[index] as Dictionary<string, object>;
		return moveConfig;
	}

	/// <summary>
	/// Defaults to 4 when "reminder_interval" is absent, and also replaces zero or negative values
	/// with 4.
	/// </summary>
	public int getReminderInterval()
	{
		int retVal												= 4;
		if(mLevelDetails.ContainsKey("reminder_interval"))
		{
			retVal												= Convert.ToInt32(mLevelDetails["reminder_interval"]);
			if(retVal <= 0)
			{
				retVal											= 4;
			}
		}
		return retVal;
	}
	
	/// <summary>
	/// The value must be a stored boolean. A number fails the unboxing cast and leaves the result
	/// false.
	/// </summary>
	public bool IsCustomEasyFallLevel()
	{
		bool retVal												= false;
		if(mLevelDetails.ContainsKey("custom_easy_fall"))
		{
			try{
				retVal											= (bool)mLevelDetails["custom_easy_fall"];
			}
			catch{
				
			}
		}
		return retVal;
	}

	/// <summary>
	/// Convert.ToBoolean accepts booleans, numbers (non-zero means true) and the strings "true" or
	/// "false". This decides whether GetTargetHitPoint applies the reduction.
	/// </summary>
	public bool IsChefUpgradeLevel()
	{
        bool retVal = false;
		string key																= "chef_upgrade_level";
		if (mLevelDetails != null && mLevelDetails.ContainsKey(key))
		{
			retVal = Convert.ToBoolean (mLevelDetails [key]);
		}
		
		return retVal;	
	}
	
    /// <summary>
    /// Clamped to 0..100, so the hit-point multiplier stays between 1 and 0. For example, 150
    /// becomes 100 and reduces the target to zero.
    /// </summary>
    public int GetHitPointReductionPercentage()
    {
		int retVal																= 0;
		string key																= "hitpoint_reduction_percentage";
		if (mLevelDetails != null && mLevelDetails.ContainsKey(key))
		{
			retVal																= Convert.ToInt32 (mLevelDetails [key]);
		}
        retVal                                                                  = Mathf.Clamp(retVal, 0, 100);
		return retVal;
    }
	
	/// <summary>
	/// Returns an empty list when "desired_chef_IDs" is absent or not a list. Every entry must
	/// convert to an integer.
	/// </summary>
	public List<int> GetUpgradeCheckChefIDs()
	{
		List<int> retVal														= new List<int>();
		string key																= "desired_chef_IDs";
		
		List<object> chefList													= new List<object>();
		
		if (mLevelDetails != null && mLevelDetails.ContainsKey(key))
		{
			chefList															= mLevelDetails [key] as List<object>;
		}
		
		if (chefList != null)
		{
			for(int i = 0; i < chefList.Count; i++)
			{
				retVal.Add(Convert.ToInt32(chefList[i]));
			}
		}
		return retVal;
		
	}
	
	/// <summary>
	/// Defaults to false when mLevelDetails or "portal_cells_exists" is missing. Otherwise it uses
	/// Convert.ToBoolean rules.
	/// </summary>
	public bool IsPortalCellsAvailable()
	{
		bool retVal												= false;
		string key  											= "portal_cells_exists";
		if(mLevelDetails != null && mLevelDetails.ContainsKey(key))
		{
			retVal												= Convert.ToBoolean(mLevelDetails[key]);
		}
		return retVal;
	}
}
