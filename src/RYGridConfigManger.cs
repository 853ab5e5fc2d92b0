using System;
using System.Collections.Generic;
using Remy;
using UnityEngine;
/// <summary>
/// All level data sits in mLevelDetails and is looked up by string key on each call, except for the
/// few values that updateDetails caches in fields.
/// </summary>
public class RYGridConfigManger : IDisposable {

    /// <summary>
    /// Dictionary for the level last loaded by updateDetails, keyed by setting name; null until a
    /// load succeeds. Most getters wrap their lookups in try/catch, so a missing key, a wrong type
    /// or a null dictionary falls back to the getter's default instead of throwing.
    /// </summary>
    private Dictionary<string,System.Object> mLevelDetails = null;

	private const int MAX_ROW_COUNT = 7;
	private const int MAX_COL_COUNT = 7;

    /// <summary>
    /// Key of the kitchen environment entry, a dictionary holding "indoor" and "outdoor" lists that
    /// GetFloorDataForLevel reads.
    /// </summary>
    private string keyKitchenEnvironment = "kitchen_env";

    /// <summary>
    /// Level number that mLevelDetails belongs to; -1 until the first load. Getters that take a
    /// level compare against it and reload on a mismatch.
    /// </summary>
    private int m_currentLevel = -1;
	/// <summary>
	/// Top-level key for max attempts, read only by the private
	/// GetMaxAttemptsForLevelFromConfig(bool).
	/// </summary>
	private string kMaxAttemptsKey = "max_attempts";
	private string kStickSkin = "stick_skin";
	/// <summary>
	/// This key and the blocker, strength, booster, collectible and portal keys that follow are
	/// looked up inside each per-cell dictionary of the cell layout by getCompleteCellLayOut, not
	/// in the level dictionary.
	/// </summary>
	private string ingredientTypeKey = "ingredient_type";
	private string ingredientBlockerTypeKey = "blocker_id";
	private string blockerStrengthKey = "blocker_strength";
	private string boosterKey =  "booster";
	private string boosterStrengthKey =  "booster_level";
	private string collectibleKey =  "collectible";
	private string portalTypeKey = "portal_type";
	private string portalIdKey = "portal_id";
	/// <summary>
	/// Top-level list of [id, move, count] entries for blockers that appear mid-level; read by
	/// getDynamicBlockerIdAndCount and getDynamicBlockerConfig.
	/// </summary>
	private string dynamicBlockersKey = "dynamic_blockers";

	/// <summary>
	/// Per-cell options for colour-eater blockers: moves between jumps and cells to eat, each
	/// defaulting to 1 when the cell does not set it.
	/// </summary>
	private string kMovesToJump = "move_jump";
	private string kMaxCells = "max_cells";

	/// <summary>
	/// Per-cell options for spawning blockers (3 ingredients by default) and for chocolate monsters
	/// (3 chocolates and 1 awake match by default).
	/// </summary>
	private string kIngredientToSpawn = "ingredient_spawn_count";
	private string kMaxChocolateCount = "max_chocolate_count";
	private string kAwakeMatchCount =  "awake_match_count";

	/// <summary>
	/// Per-cell options for the jumping bunny (3 moves by default) and the honey jar (strength 1 by
	/// default).
	/// </summary>
	private string kBunnyJumpMoves = "bunny_jump";
	private string kHoneyStrength = "honey_val";
	/// <summary>
	/// Cached result of GetMaxAttemptsForLevelFromConfig(true), refreshed by updateDetails; it
	/// stays 10 until the first load.
	/// </summary>
	private int mMaxAttemptsForLevelFromConfig = 10;

	/// <summary>
	/// Top-level key read by getCurrentGridStyle.
	/// </summary>
	private string gridStyleKey = "grid_style";


	/// <summary>
	/// Set by the two attempt-based distribution builders when goal completion has passed the
	/// easing threshold. It is read and reset through DropPercentageReached and cleared by
	/// GetCurrentPercentageDistribution.
	/// </summary>
	private bool mIsDistributionDropped = false;

	/// <summary>
	/// Width and height of the grid after empty outer columns and rows are trimmed. updateDetails
	/// caches them, and gridMaxColumnCount and gridMaxRowCount return them.
	/// </summary>
	private int mCurrentLevelColumnCount;
	private int mCurrentLevelRowCount;

	/// <summary>
	/// Balancing method of the loaded level. It picks the distribution path, and eMoves turns off
	/// several steps of the newer distribution algorithm.
	/// </summary>
	private BalancinMethods mCurrentBalancingMethod;
	/// <summary>
	/// Cell details trimmed to the grid's rows and columns; null when the level has no cell layout.
	/// </summary>
	private RYCellDetails[,] mInitialGridLayout = null;
	/// <summary>
	/// Five fractions for ingredient types 1 to 5, chosen when the level was loaded; other code
	/// indexes it with (int)type - 1.
	/// </summary>
	private float[] mIntialDistributionFromConfigForLevel = null;

	/// <summary>
	/// Top-level flag and list that getCurrentOutOfMovesConfig uses to prefer per-level
	/// out-of-moves offers over the global defaults.
	/// </summary>
	private string customOutOfMovesKey = "custom_out_moves";
	private string outOfMovesConfigKey = "out_of_moves_config";

	/// <summary>
	/// Repeat-cycle helper rebuilt on every call to generateIngredientBasedOnDistribution.
	/// GetPercentageCapWhereToDrop uses the latest one and returns 0 before any exists.
	/// </summary>
	private RYRepeatCycleDistribution mRepeatCycleDist = null;

    public RYGridConfigManger(){
	}

	/// <summary>
	/// Loads the "level_N" entry and refreshes every cached value. Any exception is swallowed. If
	/// the level key is missing, the lookup throws before any field changes, so the previous
	/// level's data stays in place.
	/// </summary>
	public void updateDetails(int inLevel){
		try{
            Dictionary<string,System.Object> levelInfoDic = RYConfigManager.SharedInstance().GetLevelDetailFileForLevel(inLevel);
            mLevelDetails = levelInfoDic["level_" + inLevel] as Dictionary<string,System.Object>;
            // Set before the helpers below run; otherwise their own level checks would call
            // updateDetails again.
            m_currentLevel = inLevel;
			// Cached first because the row and column counts call CanLoadFinalLayout, which reads
			// this value.
			mMaxAttemptsForLevelFromConfig = GetMaxAttemptsForLevelFromConfig(true);
			mCurrentLevelColumnCount = gridMaxColumnCountFromConfig(m_currentLevel);
			mCurrentLevelRowCount = gridMaxRowCountFromConfig(m_currentLevel);
			// Cached before the initial distribution two steps later, which reads it.
			mCurrentBalancingMethod = getCurrentBalancingMethod();
			// Runs after the row and column counts are cached, because the trimmed layout is sized
			// from them.
			getIntialCellLayoutForLevelFromConfig(inLevel);
			mIntialDistributionFromConfigForLevel = GetIntialDistributionFromConfigForLevel(true);
			
		}catch{
		}
	}

	/// <summary>
	/// Reads the ingredient set as an enum from its stored integer. A missing key, unloaded data or
	/// an unconvertible value all leave eVegetable.
	/// </summary>
	public IngredientSet getCurrentLevelIngredientSet()
	{
		IngredientSet retVal = IngredientSet.eVegetable;

		try{
			retVal = (IngredientSet)Convert.ToInt32(mLevelDetails["ingredient_set"]);
		}catch{
		}
		
		return retVal;
	}

	/// <summary>
	/// Seconds before a hint appears; 5 when the level does not set it.
	/// </summary>
	public float getHintTimeInSeconds(){
		float retVal = 5f;
		try{
			retVal = Convert.ToSingle(mLevelDetails["hint_dur"]);
		}catch{
		}
		return retVal;
	}

	/// <summary>
	/// Cloth animation time with a floor of 3 seconds: a configured 1.5 returns 3 and a configured
	/// 4 returns 4. A missing value also returns 3.
	/// </summary>
	public float GetTableClothAnimationTime(){
		float retVal = 3f;

		try{
			retVal = Convert.ToSingle(mLevelDetails["cloth_dur"]);
			if(retVal < 3f){
				retVal = 3f;
			}
		}catch{
		}
		return retVal;
	} 	

	/// <summary>
	/// Integer type id read from gingy_type, 0 when absent or unconvertible.
	/// </summary>
	public int GetGingyType() {
	    int retVal = 0;
	    try{
	        retVal = Convert.ToInt32(mLevelDetails["gingy_type"]);
	    }catch{
	    }
	    return retVal; 
	}

	/// <summary>
	/// True once the failed attempts on RYGamePlayer's CURRENT_LEVEL reach two beyond max attempts.
	/// With max attempts 5 it turns true at the seventh failure.
	/// </summary>
	public bool overrideWithEasyDistribution(){
		bool retVal = false;
		
		int failedAttempt = RYUserConfigManager.SharedInstance().getFailedAttemptCountForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
		int maxAttempt = GetMaxAttemptsForLevelFromConfig();
		if(failedAttempt >= maxAttempt + 2){
			retVal = true;
		}
		
		return retVal;
	}

	/// <summary>
	/// The direct (bool) cast needs a stored boolean. A stored number or string throws, the
	/// exception is caught, and the default true is kept.
	/// </summary>
	public bool getAutoFillForLevel(){
		bool retVal = true;

		try{
			retVal = (bool)mLevelDetails["auto_fill"];
		}catch{
		}

		return retVal;
	}

	public bool checkIfMagicWandAffects() {
		bool retVal = true;
		retVal = true;

		return retVal;
	}
	

	/// <summary>
	/// Returns Type2 when failures reach the threshold, or when the special-event screen is open
	/// after moves were bought. startingLevel is fixed at 100, so the threshold equals max
	/// attempts: with max attempts 6, the sixth failure switches to Type2.
	/// </summary>
	public PlayerBehaviourType getPlayerCurrentBehaviourType() {
		PlayerBehaviourType behaviourType = PlayerBehaviourType.Type1;
		int startingLevel = 100;

		int failedAttempt = RYUserConfigManager.SharedInstance().getFailedAttemptCountForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
		int maxAttempt = GetMaxAttemptsForLevelFromConfig();
		int adjustedFailedAttemptCount = Mathf.RoundToInt(maxAttempt * (startingLevel / 100f));
		if( (failedAttempt >= adjustedFailedAttemptCount && startingLevel != 0)
			|| (RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN && RYGamePlayer.SharedInstance().MOVES_PURCHASE_COUNT > 0))
			{
			behaviourType = PlayerBehaviourType.Type2;
		}

		return behaviourType;
	}
	
	/// <summary>
	/// Convert.ToBoolean accepts booleans, numbers (nonzero is true) and the strings "True" and
	/// "False" in any case. Anything else, or a missing key, leaves false.
	/// </summary>
	public bool CanUseLevelDefinedBadgeSystem(){
		bool retVal = false;

		try{
			retVal = Convert.ToBoolean(mLevelDetails["use_lvl_badge_score"]);
		}catch{
		}

		return retVal;
	}

	/// <summary>
	/// Badge score by 1-based position in level_badges_new: for [100, 250, 400] and badgeCount 2 it
	/// returns 250. A list that is missing, not a list, or shorter than badgeCount returns 0.
	/// </summary>
	public int getBadgeScores(int badgeCount){
		int retVal = 0;
		List<System.Object> badgeScoreList = new List<System.Object>();

		try{
			badgeScoreList = mLevelDetails["level_badges_new"] as List<System.Object>;
		}catch{
		}

		if(badgeScoreList != null && badgeScoreList.Count > 0 && badgeScoreList.Count >= badgeCount){
			retVal = Convert.ToInt32(badgeScoreList[badgeCount - 1]);
		}

		return retVal;
	}

	/// <summary>
	/// Converts every entry of level_badges to int and substitutes 0 for any entry that will not
	/// convert. Returns null, not an empty list, when the key is missing or the list is empty,
	/// because the result list is only created inside the loop.
	/// </summary>
	public List<int> getBadgeScores(){
        List<System.Object> badgeScores = new List<System.Object>();
		try{
			badgeScores = mLevelDetails["level_badges"] as List<System.Object>;
		}catch{
		}

		List<int> retVal = null;
        if(badgeScores != null){
			for (int i = 0; i < badgeScores.Count; i++) {
			    if( retVal == null ){
                    retVal = new List<int>();
                }

                try{
					retVal.Add(Convert.ToInt32(badgeScores[i]));
				} catch{
					retVal.Add(0);
				}
			}
        }
		
		return retVal;
	}

	/// <summary>
	/// Side-stick skin enum read from stick_skin; eNo when missing or unconvertible.
	/// </summary>
	public SideBlockerSkin getSideBlockerSkin(){
		SideBlockerSkin retVal = SideBlockerSkin.eNo;

		try{
			retVal = (SideBlockerSkin)Convert.ToInt32(mLevelDetails[kStickSkin]);
		}catch{
			retVal = SideBlockerSkin.eNo;
		}

		return retVal;
	}

	/// <summary>
	/// track_counter value, 1 when missing.
	/// </summary>
	public int getMoveTrackCounter(){
		int retVal = 1;

		try{
			retVal = Convert.ToInt32(mLevelDetails["track_counter"]);
		}catch{
		}

		return retVal;
	}

	/// <summary>
	/// Uses the same strict (bool) cast as getAutoFillForLevel, so only a stored boolean true turns
	/// this on.
	/// </summary>
	public bool canShowDummyRecipes(){
		bool retVal = false;
		
		try{
			retVal = (bool)mLevelDetails["show_dummy_recipes"];
		}catch{
		}
		
		return retVal;
	}

	/// <summary>
	/// fungus_counter value, 1 when missing.
	/// </summary>
	public int getFungusCounter(){
		int retVal = 1;

		try{
			retVal = Convert.ToInt32(mLevelDetails["fungus_counter"]);
		}catch{
		}
		
		return retVal;
	}

	/// <summary>
	/// Badge thresholds as ints. Falls back to 10, 20, 30 when the key is missing, is not a list,
	/// or holds fewer than three entries; longer lists are returned whole.
	/// </summary>
	public List<int> getBadgePercentages(){
		List<System.Object> badgePercentageList = new List<System.Object>();
		try{
			badgePercentageList = mLevelDetails["badge_percentages"] as List<System.Object>;
		}catch{
			badgePercentageList.Add(10);
			badgePercentageList.Add(20);
			badgePercentageList.Add(30);
		}

		if(badgePercentageList == null || badgePercentageList.Count < 3){
			badgePercentageList = new List<System.Object>();
			badgePercentageList.Add(10);
			badgePercentageList.Add(20);
			badgePercentageList.Add(30);
		}

		List<int> retVal = new List<int>();
		for (int i = 0; i < badgePercentageList.Count; i++) {
			retVal.Add(Convert.ToInt32(badgePercentageList[i]));
		}

		return retVal;
	}

	/// <summary>
	/// Cut-scene type enum. When the key is missing, the failure is logged and eNone is returned.
	/// </summary>
	public CutSceneType getCutSceneType(){
		CutSceneType retVal = CutSceneType.eNone;

		try{
			retVal = (CutSceneType)Convert.ToInt32(mLevelDetails["cut_scene_type"]);
		}catch{
			//no cut scene type specified for the level
			RYUtilities.LogText("cut_scene_type key doesnt exist");
		}

		return retVal;
	}

	/// <summary>
	/// The skip button is shown unless cut_scene_skip holds boolean false. A missing key is logged
	/// and keeps true.
	/// </summary>
	public bool canShowSkipButton(){
		bool retVal = true;

		try{
			retVal = (bool)mLevelDetails["cut_scene_skip"];
		}catch{
			RYUtilities.LogText("cut_scene_skip key doesnt exist");
		}

		return retVal;
	}
	
	/// <summary>
	/// Reloads if another level is asked for, then returns target_goals["target_ingredient"]. A
	/// missing target_goals or target_ingredient key is caught and yields the empty list created
	/// here. null comes back only when the value exists but is not a list, and callers in this
	/// class test for null.
	/// </summary>
	public List<System.Object> getTargetIngredients(int inlevel){
		if( m_currentLevel == -1 || (m_currentLevel != inlevel)){
			updateDetails(inlevel);
		}
		Dictionary<string, System.Object> targetInfo = new Dictionary<string, System.Object>();
		List<System.Object> mtargetIngredientsDetails = new List<System.Object>();
		
		try{
			targetInfo = mLevelDetails["target_goals"] as Dictionary<string, System.Object>;
			try{
				mtargetIngredientsDetails = targetInfo["target_ingredient"] as List<System.Object>;
			}catch{
				
			}
		}catch{
		}

		return mtargetIngredientsDetails;
	}

	/// <summary>
	/// is_repetitive flag; true unless a stored boolean false is found.
	/// </summary>
	public bool IsTutorialRepetitive(){
		bool retVal = true;

		try{
			retVal = (bool)mLevelDetails["is_repetitive"];
		}catch{
		}

		return retVal;
	}

	/// <summary>
	/// Builds "move_i" keys for moves 1 up to, but not including, TARGET_MOVES, each mapped to the
	/// item types from items_spawn for that move; moves with nothing to spawn get no key. An entry
	/// [type, 3, 2] whose type is an item yields "move_3" mapped to two copies of that type.
	/// </summary>
	public Dictionary<string,System.Object> itemSpawningSequenceForLevel(){
		Dictionary<string, System.Object> retVal = new Dictionary<string, System.Object>();
		string moveKey = "move_{0}";
		for (int i = 1; i < RYGamePlayer.SharedInstance().TARGET_MOVES; i++) {
			List<IngredientsType> itemTypeList = getItemTypeToSpawn(i,true);
			if(itemTypeList != null && itemTypeList.Count > 0){
				retVal.Add(string.Format(moveKey, i), itemTypeList);
			}
		}
		
		return retVal;
	}

	/// <summary>
	/// Each items_spawn entry is a list [type id, move number, count]. An entry for movesCount adds
	/// its type count times. isAItem keeps only the types in RYGamePlayer's kItemTypesIngredients;
	/// otherwise only broom sticks are kept.
	/// </summary>
	private List<IngredientsType> getItemTypeToSpawn(int movesCount,bool isAItem){
		List<IngredientsType> retVal = new List<IngredientsType>();
		
		List<System.Object> itemSpawnList = null;
		try{
			itemSpawnList = mLevelDetails["items_spawn"] as List<System.Object>;
		}catch{
		}
		
		if( itemSpawnList != null ){
			for (int i = 0; i < itemSpawnList.Count; i++) {
				List<System.Object> itemSpawnInfo = itemSpawnList[i] as List<System.Object>;
				int currentMovesItemShouldSpawn = Convert.ToInt32(itemSpawnInfo[1]);
				if( currentMovesItemShouldSpawn == movesCount ){
					int totalItemToSpawnCurrentMoves = 0;
					totalItemToSpawnCurrentMoves = Convert.ToInt32(itemSpawnInfo[2]);

					for (int j = 0; j < totalItemToSpawnCurrentMoves; j++) {
						IngredientsType itemType = (IngredientsType)Convert.ToInt32(itemSpawnInfo[0]);
						if(isAItem)
						{
							if(RYGamePlayer.SharedInstance().kItemTypesIngredients.Contains(itemType))
							{
								retVal.Add(itemType);	
							}
						}else
						{
							if(itemType == IngredientsType.eBroomStick)
							{
								retVal.Add(itemType);	
							}
						}
					}
				}
			}
		}
		
		return retVal;
	}

	
	/// <summary>
	/// Sums the counts of items_spawn entries whose type matches and whose move equals
	/// RYGamePlayer's TOTAL_MOVES_MADE. Two entries [type, 4, 1] and [type, 4, 2] give 3 on move 4.
	/// </summary>
	private int getItemCountToGenerate(IngredientsType type){
		int retVal = 0;
		List<System.Object> itemSpawnList = null;
		try{
			itemSpawnList = mLevelDetails["items_spawn"] as List<System.Object>;
		}catch{
		}

		if( itemSpawnList != null ){
			for (int i = 0; i < itemSpawnList.Count; i++) {
				List<System.Object> itemSpawnInfo = itemSpawnList[i] as List<System.Object>;
				int currentMovesItemShouldSpawn = Convert.ToInt32(itemSpawnInfo[1]);
				IngredientsType itemType = (IngredientsType)Convert.ToInt32(itemSpawnInfo[0]);
				if( currentMovesItemShouldSpawn == RYGamePlayer.SharedInstance().TOTAL_MOVES_MADE && itemType == type){
					retVal += Convert.ToInt32(itemSpawnInfo[2]);
				}
			}
		}

		return retVal;
	}
	
	private int getStarCountToGenerate(){
		return 0;
	}


	/// <summary>
	/// Same reload, lookup and fallbacks as getTargetIngredients, for
	/// target_goals["target_collectibles"].
	/// </summary>
	public List<System.Object> getTargetCollectible(int inlevel){
		if( m_currentLevel == -1 || (m_currentLevel != inlevel)){
			updateDetails(inlevel);
		}
		Dictionary<string, System.Object> targetInfo = new Dictionary<string, System.Object>();
		List<System.Object> mTargetCollectibleDetails = new List<System.Object>();

		try{
			targetInfo = mLevelDetails["target_goals"] as Dictionary<string, System.Object>;
			try{
				mTargetCollectibleDetails = targetInfo["target_collectibles"] as List<System.Object>;
			}catch{
				
			}
		}catch{
		}
		
		return mTargetCollectibleDetails;
	}

	/// <summary>
	/// Same reload, lookup and fallbacks as getTargetIngredients, for
	/// target_goals["target_hidden_objects"].
	/// </summary>
	public List<System.Object> getTargetHiddenObject(int inlevel){
		if( m_currentLevel == -1 || (m_currentLevel != inlevel)){
			updateDetails(inlevel);
		}
		Dictionary<string, System.Object> targetInfo = new Dictionary<string, System.Object>();
		List<System.Object> mTargetHiddenObjectDetails = new List<System.Object>();

		try{
			targetInfo = mLevelDetails["target_goals"] as Dictionary<string, System.Object>;
			try{
				mTargetHiddenObjectDetails = targetInfo["target_hidden_objects"] as List<System.Object>;
			}catch{
				
			}
		}catch{
		}
		
		
		return mTargetHiddenObjectDetails;
	}

	/// <summary>
	/// Same reload, lookup and fallbacks as getTargetIngredients, for
	/// target_goals["target_blockers"].
	/// </summary>
	public List<System.Object> getTargetBlockers(int inlevel){
		if( m_currentLevel == -1 || (m_currentLevel != inlevel)){
			updateDetails(inlevel);
		}
		Dictionary<string, System.Object> targetInfo = new Dictionary<string, System.Object>();
		List<System.Object> mtargetBlockerDetails = new List<System.Object>();

		try{
			targetInfo = mLevelDetails["target_goals"] as Dictionary<string, System.Object>;
			try{
				mtargetBlockerDetails = targetInfo["target_blockers"] as List<System.Object>;
			}catch{
				
			}
		}catch{
		}
		
		return mtargetBlockerDetails;
	}
		
	/// <summary>
	/// total_moves for the level, 10 when absent. Reloads first if another level is asked for.
	/// </summary>
	public int getMovesCountForLevel(int inlevel){
		if( m_currentLevel == -1 || (m_currentLevel != inlevel)){
			updateDetails(inlevel);
		}
		int mMovesCount = 10;
		try{
			mMovesCount = Convert.ToInt32(mLevelDetails["total_moves"]);
		}catch{
		}


		return mMovesCount;
	}
	
	/// <summary>
	/// Returns 1 once failures on RYGamePlayer's current level reach max attempts, else 0; with max
	/// attempts 4, the fourth failure returns 1. Max attempts is clamped at 0 or above, so a max of
	/// 0 returns 1 from the first play.
	/// </summary>
	public int getAdditionalMovesAfterAttempts(){
		int retVal = 0;
		int retryCount = RYUserConfigManager.SharedInstance().getFailedAttemptCountForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
		int maxAttempt = int.MaxValue;
		maxAttempt = GetMaxAttemptsForLevelFromConfig();
		if( maxAttempt != -1 && retryCount >= maxAttempt){
			retVal = 1;
		}
		
		return retVal;
	}

	/// <summary>
	/// total_recipes for the level, 3 when absent, after reloading for another level.
	/// </summary>
	public int getRecipeCountForLevel(int inlevel){

		if( m_currentLevel == -1 || (m_currentLevel != inlevel)){
			updateDetails(inlevel);
		}
		int recipeCount = 3;
		try{
			recipeCount = Convert.ToInt32(mLevelDetails["total_recipes"]);
		}catch{
		}
		return recipeCount;
	}

	/// <summary>
	/// hearts_required for the level, 1 when absent.
	/// </summary>
	public int getRequiredEnergyCount(){
		int retVal = 1;

		try{
			retVal = Convert.ToInt32(mLevelDetails["hearts_required"]);
		}catch{
		}

		return retVal;
	}

	/// <summary>
	/// Returns the floor list for theamType from GetFloorDataForLevel. Any exception on the way is
	/// logged with the level number and leaves the empty list.
	/// </summary>
	public List<string> getEnvironmentDataForLevel(int inLevel, ThemeType theamType){
		List<string> retVal = new List<string>();
		
		if( m_currentLevel == -1 || (m_currentLevel != inLevel)){
			updateDetails(inLevel);
		}

		List<System.Object> environmentData = null;
		try{
			environmentData = mLevelDetails[keyKitchenEnvironment] as List<System.Object>;
			retVal = GetFloorDataForLevel(theamType);
		}catch{
			RYUtilities.LogError("Kitchen environment not specified for level "+ inLevel);
		}
	
		return retVal;
	}
	
	/// <summary>
	/// Kitchen set id as a string. Returns "101" when data is unloaded, when the key is absent or
	/// null, or when its value is 0.
	/// </summary>
	public string getCurrentLevelKitchenSet(){
		string retVal = "101";
		if(mLevelDetails != null){
			if(mLevelDetails.ContainsKey("kitchen_set") && mLevelDetails["kitchen_set"] != null){
				int kitchenSetValue = Convert.ToInt32(mLevelDetails["kitchen_set"]);
				if(kitchenSetValue != 0){//never gave higher preference to user config manager , because in all other level that key should not exist
					retVal = Convert.ToInt32(mLevelDetails["kitchen_set"]).ToString();
				}		
			}
		}
		return retVal;
	}

	/// <summary>
	/// Ease-in sine with t = attempts, d = maxAttempt, b = minValue and c = the span. t = 0 gives
	/// minValue, t = d gives maxValue, and t = d/2 gives minValue plus about 0.29 of the span.
	/// </summary>
	private float easeInSine(float attempts, float maxAttempt, float minValue, float maxValue)
	{
		float t = attempts;
		float b = minValue;
		float c = maxValue - minValue;
		float d = maxAttempt;
		return -c * Mathf.Cos(t/d * (Mathf.PI/2)) + c + b;
	}

	/// <summary>
	/// Maps attempts/maxAttempt through the level's attempts curve, held by the grid manager, and
	/// scales the 0–1 result between minValue and maxValue. With min 0.2, max 0.4 and a curve value
	/// of 0.5, it returns 0.3. When maxAttempt is 0, x is replaced by 1 after the float division
	/// has produced infinity or NaN.
	/// </summary>
	private float customCurve(float attempts, float maxAttempt, float minValue, float maxValue){

		float xValue = (attempts / maxAttempt);      
		if(maxAttempt == 0){

			xValue = 1.0f;
		}
		float yValue =  GameSceneManager.SharedInstance().mGridManager.getValueForCurve(xValue,getLevelsAttemptsCurve());

		return (maxValue-minValue) * yValue + minValue;
	}


	/// <summary>
	/// Like customCurve, but uses the level's moves curve. Once failures on RYGamePlayer's current
	/// level reach max attempts, it switches to the grid manager's after-max-attempts curve.
	/// </summary>
	private float customCurveWithnMoves(float attempts, float maxAttempt, float minValue, float maxValue){

		float xValue = (attempts / maxAttempt);      
		if(maxAttempt == 0){

			xValue = 1.0f;
		}
		float yValue = GameSceneManager.SharedInstance().mGridManager.getValueFormMoveCurve(xValue,getLevelsMoveCurve());
		if(RYUserConfigManager.SharedInstance().getFailedAttemptCountForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL) >= GetMaxAttemptsForLevelFromConfig()){//if it crosses the maxattempt difference curve will be applied  
			yValue = GameSceneManager.SharedInstance().mGridManager.getValueFormMoveCurveAfterMaxAttempts(xValue);
		}
		return (maxValue-minValue) * yValue + minValue;
	}

	/// <summary>
	/// Moves curve enum read from moves_curve; eDefault when missing.
	/// </summary>
	private GameBalancingMovesCurve getLevelsMoveCurve(){
		GameBalancingMovesCurve retVal = GameBalancingMovesCurve.eDefault;
		try{
			retVal = (GameBalancingMovesCurve)Convert.ToInt32(mLevelDetails["moves_curve"]);
		}catch{
			retVal = GameBalancingMovesCurve.eDefault;
		}
		return retVal;
	}
	
	/// <summary>
	/// attempts_curve as an int, 0 when missing; passed as is to the grid manager's curve lookup.
	/// </summary>
	private int getLevelsAttemptsCurve(){
		int curveType = 0;

		try{
			curveType = Convert.ToInt32(mLevelDetails["attempts_curve"]);
		}catch{
		}

		return curveType;
	}

	/// <summary>
	/// Returns one fraction, not an array: the share of magical pieces for this refill. After
	/// buying extra moves, closeness is (5 - remaining) / 5, so 2 remaining give 0.6. Otherwise
	/// remaining moves are capped at maxMoves and closeness is (maxMoves - remaining) / maxMoves,
	/// so 5 of 20 remaining give 0.75. That closeness, as a percentage of 100, moves the value
	/// along the moves curve from the attempt-based start toward the purchase-adjusted end.
	/// </summary>
	private float getMagicalPercentageDistributionForMoves(int remaingMoves, int maxMoves, int attempt, int noOutOfMovesPurchased){
		int improvedQualityOfTheProduct = 5;
		float magicalIntialDistribution = getPercentageDistributionForMagical(attempt, noOutOfMovesPurchased);
		float magicalNewFinalDistribution = getMagicalNewFinalDistributionForLevel(attempt, noOutOfMovesPurchased);

		float percentageOfCloseness = 0.0f;
		int usedMoves = remaingMoves;
		if (noOutOfMovesPurchased > 0) {
			percentageOfCloseness = ((float)(improvedQualityOfTheProduct - usedMoves) / (float)improvedQualityOfTheProduct);	
		}else {
			
			if(usedMoves > maxMoves){
				usedMoves = maxMoves;
			}
			percentageOfCloseness = ((float)(maxMoves - usedMoves) / (float)maxMoves);
		}
		

		float crrValue = 0.0f;
		crrValue = customCurveWithnMoves(percentageOfCloseness * 100f, 100f, magicalIntialDistribution, magicalNewFinalDistribution);
		return crrValue;
	}

	/// <summary>
	/// Initial drop percentage as a whole number, 5 when missing. Convert.ToInt32 rounds a
	/// fractional numeric value to the nearest integer with halves going to even, so 12.5 becomes
	/// 12.
	/// </summary>
	public float GetIntialPercentageDropFromConfig(){
		float intialPercentageDrop = 0f;
		try{
			intialPercentageDrop = Convert.ToInt32(mLevelDetails["initial_drop_percentage"]);
		}catch{
			intialPercentageDrop = 5f;
		}
		return intialPercentageDrop;
	}

	/// <summary>
	/// Uses in_dis_over instead of the normal initial drop when the level sets ovr_percent and the
	/// final layout is active. Any failure gives 5.
	/// </summary>
	public float GetIntialPercentageDrop(){
		float intialPercentageDrop = 0f;
		try{
			if(IsDropPercentageAfterMaxAttemptOverriden() && CanLoadFinalLayout()){
				intialPercentageDrop = Convert.ToInt32(mLevelDetails["in_dis_over"]);
			}else{
				intialPercentageDrop = GetIntialPercentageDropFromConfig();
			}
		}catch{
			intialPercentageDrop = 5f;
		}
		return intialPercentageDrop;
	}

	/// <summary>
	/// Final drop percentage, 80 when missing, rounded to an integer in the same way as the initial
	/// drop.
	/// </summary>
	public float GetFinalPercentageDropFromConfig(){
		float finalPercentageDrop = 0f;
		try{
			finalPercentageDrop = Convert.ToInt32(mLevelDetails["final_drop_percentage"]);
		}catch{
			finalPercentageDrop = 80f;
		}
		return finalPercentageDrop;
	}


	/// <summary>
	/// Uses final_dis_over under the same override condition as GetIntialPercentageDrop. Any
	/// failure gives 80.
	/// </summary>
	public float GetFinalPercentageDrop(){
		float finalPercentageDrop = 0f;
		try{
			if(IsDropPercentageAfterMaxAttemptOverriden() && CanLoadFinalLayout()){
				finalPercentageDrop = Convert.ToInt32(mLevelDetails["final_dis_over"]);
			}else {
				finalPercentageDrop = GetFinalPercentageDropFromConfig();
			}
		}catch{
			finalPercentageDrop = 80f;
		}
		return finalPercentageDrop;
	}


	/// <summary>
	/// Straight line from the initial drop to the final drop over max attempts minus one steps, and
	/// 2000 at or beyond max attempts. With initial 5, final 80 and max 4, the step is 25, so
	/// attempts 0 to 3 give 5, 30, 55 and 80. The divisor is forced to at least 1, so max attempts
	/// of 0 or 1 do not divide by zero.
	/// </summary>
	private float GetPercentageCapWhereDropHasToBeMade(int currentAttempt, bool dda){
		//not in use as DDA is removed***********
		float intialDrop = GetIntialPercentageDrop();
		float finalDrop = GetFinalPercentageDrop();
		int maxAttemptCount = GetMaxAttemptsForLevelFromConfig();
		int maxAttemptMinusOne = maxAttemptCount - 1;
		maxAttemptMinusOne = maxAttemptMinusOne <= 0 ? 1 : maxAttemptMinusOne;
		float percentageDropForEachAttempt = (finalDrop-intialDrop) / maxAttemptMinusOne;
		
		float dropM = 0f;
		if(currentAttempt < maxAttemptCount){
			dropM = intialDrop + currentAttempt * percentageDropForEachAttempt;
		}
		else{
			dropM = 2000f;
		}

		return dropM;
	}


	
	/// <summary>
	/// Routes to the repeat-cycle helper when that algorithm is enabled for m_currentLevel;
	/// otherwise the single-argument call binds to the public
	/// GetPercentageCapWhereDropHasToBeMade(int) below. In the repeat-cycle case it returns 0 until
	/// generateIngredientBasedOnDistribution has built the helper.
	/// </summary>
	public float GetPercentageCapWhereToDrop(int currentAttempt){
		float retVal = 0f;
		if(RYConfigManager.SharedInstance().IsRepeatCycleDistributionAlgorithmEnabled(m_currentLevel)){
			if(mRepeatCycleDist != null){
				retVal = mRepeatCycleDist.GetPercentageCapWhereDropHasToBeMade(currentAttempt);
			}
		} else{
			retVal = GetPercentageCapWhereDropHasToBeMade(currentAttempt);
		}
		return retVal;
		
	}
	
	/// <summary>
	/// Goal-completion percentage at which target ingredients start to be dropped. Before max
	/// attempts, the cap climbs linearly from the initial drop to the final drop. Past that point
	/// it walks back down, clamped at 0, under the new algorithm with a non-moves method; otherwise
	/// it returns 2000. Trace with initial 5, final 80, max 4 (step 25) and the new algorithm on:
	/// attempts 0–3 give 5, 30, 55, 80; attempts 4–7 give 80, 55, 30, 5; attempt 8 gives 0.
	/// </summary>
	public float GetPercentageCapWhereDropHasToBeMade(int currentAttempt){

		float intialDrop = GetIntialPercentageDrop();
		float finalDrop = GetFinalPercentageDrop();
		int maxAttemptCount = 0;
		if(RYConfigManager.SharedInstance().IsEnableDDA()){
			int levelNumber = RYGamePlayer.SharedInstance().CURRENT_LEVEL;
			int ddaOffsetValue = RYUserConfigManager.SharedInstance().getDDAOffsetForMaxAttempts(levelNumber);
			// A negative DDA offset means max attempts was shortened. The count without DDA is
			// used instead and the attempt is moved forward by the offset, so an offset of -2
			// turns attempt 3 into attempt 5 against the unadjusted max.
			if(ddaOffsetValue < 0){
				maxAttemptCount = RYConfigManager.SharedInstance().getMaxAttemptsForLevel(levelNumber,false);//withoutDDA
				currentAttempt -= ddaOffsetValue;
			}else
			{
				maxAttemptCount = GetMaxAttemptsForLevelFromConfig();//withDDA
			}
		}else{
			maxAttemptCount = GetMaxAttemptsForLevelFromConfig();
		}
		// The divisor is floored at 1, so a max of 0 or 1 gives a step equal to the whole gap
		// between the initial and final drops.
		int maxAttemptMinusOne = maxAttemptCount - 1;
		maxAttemptMinusOne = maxAttemptMinusOne <= 0 ? 1 : maxAttemptMinusOne;
		float percentageDropForEachAttempt = (finalDrop-intialDrop) / maxAttemptMinusOne;

		float retVal = 0f;
		int atmptCurrentAttemp = currentAttempt;
		bool diversoinStarted = false;
		// Past max attempts under the new algorithm, the attempt index restarts from 0 at max
		// attempts, so the cap can walk back down from the final drop.
		if(RYConfigManager.SharedInstance().IsNewDistributionAlgoEnabled() && mCurrentBalancingMethod != BalancinMethods.eMoves && currentAttempt >= maxAttemptCount){
			diversoinStarted = true;
			if(maxAttemptCount == 0){
				atmptCurrentAttemp = 0;
			}else{
				atmptCurrentAttemp = currentAttempt - maxAttemptCount;
			}
		}

		if(atmptCurrentAttemp < maxAttemptCount || RYConfigManager.SharedInstance().IsNewDistributionAlgoEnabled()){
			if( diversoinStarted && RYConfigManager.SharedInstance().IsNewDistributionAlgoEnabled()){

				//***********************most important ******************
				retVal = finalDrop - ( atmptCurrentAttemp ) * percentageDropForEachAttempt;


				// With a max of 1 the divisor is still 1, so the step stays the full gap. Attempt
				// 1 gives 80, and attempt 2 is moved to index 3, so initial 5 and final 80 give 80
				// - 3 × 75, clamped to 0.
				if(maxAttemptCount == 1){
					//experimental logic
					if(currentAttempt == 2){
						atmptCurrentAttemp = 3;
					}
					maxAttemptMinusOne = maxAttemptCount;
					maxAttemptMinusOne = maxAttemptMinusOne <= 0 ? 1 : maxAttemptMinusOne;
					percentageDropForEachAttempt = (finalDrop-intialDrop) / maxAttemptMinusOne;
					retVal = finalDrop - ( atmptCurrentAttemp ) * percentageDropForEachAttempt;
				}

				// A zero step means the initial and final drops are equal, so walking down never
				// changes the cap. These checks force it to 0 from attempt 4 when max is 1, and
				// from twice max attempts otherwise.
				if(percentageDropForEachAttempt == 0f){//for the second diversion after maxattempt
					if(maxAttemptCount == 1 && currentAttempt >= 4){
						retVal = 0f;
					}else if(currentAttempt >= (2 * maxAttemptCount)){//to show full scale diversion
						retVal = 0f;
					}
				}

				if(retVal < 0){
					retVal = 0f;
				}
			}else{
				retVal = intialDrop + ( atmptCurrentAttemp ) * percentageDropForEachAttempt;

			}
		}
		else{
			retVal = 2000f;
		}


			
		return retVal;
	}

	/// <summary>
	/// Amount to subtract from one target ingredient's fraction once its goal completion reaches
	/// the cap; otherwise 0. The gap is 1/(max attempts + 1) of the initial fraction, and each
	/// bought extra move removes one more gap. Initial 0.3 with max 4 gives a gap of 0.06, so the
	/// drop is 0.24 with no purchases and 0.18 after one. The +1 keeps max attempts of 0 from
	/// dividing by zero, and position maps ingredient types 1–5 to array slots 0–4.
	/// </summary>
	float dropTargetIngredientPercentageBy(IngredientsType ingType, float percentageCompleted, int currentAttempt){
		float retVal = 0.0f;
		float finalPrecentageCap = GetPercentageCapWhereDropHasToBeMade(currentAttempt);
		int maxAttempt = GetMaxAttemptsForLevelFromConfig();
		float [] intialDistribution = GetIntialDistributionFromConfigForLevel();
		int position = (int)ingType - 1;
		
		float eachAttemptGap = (1.0f / (maxAttempt + 1) ) * intialDistribution[position];
		
		float finalPercentageDrop = intialDistribution[position] - eachAttemptGap;
		
		if (percentageCompleted >= finalPrecentageCap) {
			//I need to switch it off now..
			retVal = finalPercentageDrop - RYGamePlayer.SharedInstance().MOVES_PURCHASE_COUNT * eachAttemptGap;
		}
		else {
			retVal = 0.0f;
		}

		
		return retVal;
	}

	/// <summary>
	/// Only the completion-versus-cap test decides the result. It is the yes/no counterpart of
	/// dropTargetIngredientPercentageBy and uses the same cap, so both agree on whether easing
	/// applies.
	/// </summary>
	bool dropTargetIngredientPercentageByHappening(IngredientsType ingType, float percentageCompleted, int currentAttempt){
		bool retVal = false;
		
		float finalPrecentageCap = GetPercentageCapWhereDropHasToBeMade(currentAttempt);
		int maxAttempt = GetMaxAttemptsForLevelFromConfig();
		float [] intialDistribution = GetIntialDistributionFromConfigForLevel();
		int position = (int)ingType - 1;
		
		float eachAttemptGap = (1.0f / (maxAttempt + 1) ) * intialDistribution[position];
		
		float finalPercentageDrop = intialDistribution[position] - eachAttemptGap;
		
		if (percentageCompleted >= finalPrecentageCap) {
			retVal = true;
		}

		
		return retVal;
	}

	/// <summary>
	/// Same threshold test as dropTargetIngredientPercentageByHappening, used by the
	/// non-ingredient-based path with cumulative goal completion.
	/// </summary>
	bool dropTargetIngredientPercentageByForNonIngredientTypeHappening(IngredientsType ingType, float percentageCompleted, int currentAttempt){
		bool retVal = false;
		
		float finalPrecentageCap = GetPercentageCapWhereDropHasToBeMade(currentAttempt);
		int maxAttempt = GetMaxAttemptsForLevelFromConfig();
		float [] intialDistribution = GetIntialDistributionFromConfigForLevel();
		float [] finalDistribution = getFinalDistributionFromConfigForLevel(RYUserConfigManager.SharedInstance().getSavedPlayerCategoryTypeForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL),currentAttempt,maxAttempt);
		int position = (int)ingType - 1;
		
		float eachAttemptGap = (1.0f / (maxAttempt + 1) ) * intialDistribution[position];
		
		float finalPercentageDrop = intialDistribution[position] - finalDistribution[position];
		
		if (percentageCompleted >= finalPrecentageCap) {
			retVal = true;
		}
		
		return retVal;
	}

	/// <summary>
	/// Drop amount for the non-ingredient-based path: the gap between the initial fraction and the
	/// interpolated final fraction for the saved player category, less one initial-based gap per
	/// bought extra move. Initial 0.3, final 0.1, max 4 and one purchase give 0.2 - 0.06 = 0.14.
	/// Below the cap it returns 0.
	/// </summary>
	float dropTargetIngredientPercentageByForNonIngredientType(IngredientsType ingType, float percentageCompleted, int currentAttempt){
		float retVal = 0.0f;
		
		float finalPrecentageCap = GetPercentageCapWhereDropHasToBeMade(currentAttempt);
		int maxAttempt = GetMaxAttemptsForLevelFromConfig();
		float [] intialDistribution = GetIntialDistributionFromConfigForLevel();
		float [] finalDistribution = getFinalDistributionFromConfigForLevel(RYUserConfigManager.SharedInstance().getSavedPlayerCategoryTypeForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL),currentAttempt,maxAttempt);
		int position = (int)ingType - 1;
		
		float eachAttemptGap = (1.0f / (maxAttempt + 1) ) * intialDistribution[position];
		
		float finalPercentageDrop = intialDistribution[position] - finalDistribution[position];
		
		if (percentageCompleted >= finalPrecentageCap) {
			//I need to switch it off now..
			retVal = finalPercentageDrop - RYGamePlayer.SharedInstance().MOVES_PURCHASE_COUNT * eachAttemptGap;
		}
		else {
			retVal = 0.0f;
		}
		
		return retVal;
	}

	
	/// <summary>
	/// Fall types from cell_fall_pattern, in order. The value is read without a try, so a value
	/// that is not a list gives an empty result, which then receives the single eRandomFall
	/// fallback.
	/// </summary>
	public List<CellFallTypes> getCellFallPatternForLevel() {
		List<CellFallTypes> retVal = new List<CellFallTypes>();

		if(mLevelDetails != null && mLevelDetails.ContainsKey("cell_fall_pattern")){
			List<System.Object> cellFallPatternInfo = mLevelDetails["cell_fall_pattern"] as List<System.Object>;
			if( cellFallPatternInfo != null ){
				for (int i = 0; i < cellFallPatternInfo.Count; i++) {
					CellFallTypes temp = (CellFallTypes)Convert.ToInt32(cellFallPatternInfo[i]);
					retVal.Add(temp);
				}
			}
		}

		if(retVal.Count == 0){//you can't get list count as zero for any below algorthim
			retVal.Add(CellFallTypes.eRandomFall);
		}
		return retVal;
	}

	/// <summary>
	/// Distribution for levels balanced on overall goal progress. It returns six slots indexed by
	/// ingredient type, with slot 0 for the empty type, starting from the cached initial fractions.
	/// Once cumulative completion reaches the cap, each valid ingredient on the board is lowered,
	/// negative values are clamped to 0, and the missing share is spread evenly over the non-target
	/// slots. It also picks this refill's cell-fall type and advances RYGamePlayer's fall counter,
	/// so each call changes shared state.
	/// </summary>
	private float[] getPercentageDistributionForNonIngredientBased(int currentAttempt){
		float [] retVal = null;
		float[] intialPercentage = GetIntialDistributionFromConfigForLevel();
		//since configurations are done for total ingredients more than the total number of ingredients for specific level we will need to reconstruct the percentage and split it accordingly.
		//Convert the intialpercentage distribution from xml to list
		
		retVal = new float[6];
		retVal[0] = 0.0f;
		for (int i = 0; i < intialPercentage.Length; i++) {
			retVal[i+1] = intialPercentage[i];
		}
		
		int maxAttemptCount = GetMaxAttemptsForLevelFromConfig();
		
		//Get the target ingredient from the editor
		List<IngredientsType> targetIngredients = RYGamePlayer.SharedInstance().targetIngredientsTypesForLevel();
		
		// Keeps only targets that are among the level's valid ingredients. Walking backwards lets
		// RemoveAt run without skipping entries.
		for (int j = targetIngredients.Count - 1; j >= 0; j--) {
			bool targetUsed = false;
			for (int k = 0; k < RYGamePlayer.SharedInstance().mValidIngredients.Length; k++) {
				if (RYGamePlayer.SharedInstance().mValidIngredients[k] == targetIngredients[j]) {
					targetUsed = true;
					break;
				}
			}
			if (!targetUsed) {
				targetIngredients.RemoveAt(j);
			}
		}
		// find out the total among target ingredient. meaning what will be the add up value if u don't support all ingredients 
		//in the level, if you don't it is equal to 100.
		List<int> listOfIngredients = new List<int>();
		for (int i = 0; i < targetIngredients.Count; i++) {
			listOfIngredients.Add((int)targetIngredients[i]);
		}
		// we always have the none ingredient value added in this list, for convenience sake
		//and only need to adjust this value below as per their state
		listOfIngredients.Add(0);
		
		
		float percentageGoalComplted = RYGamePlayer.SharedInstance().cumulativePercentageOfGoalCompletion(false);
		
		bool doesFinalPercentageDropedMadeBefore = false;
		// Easing counts as started if any valid ingredient passes the threshold. The cap and the
		// cumulative completion are the same for every ingredient, so the first check already
		// decides the result; with no valid ingredients it stays false.
		for (int j = 0; j < RYGamePlayer.SharedInstance().mValidIngredients.Length; j++) {
			doesFinalPercentageDropedMadeBefore = dropTargetIngredientPercentageByForNonIngredientTypeHappening(RYGamePlayer.SharedInstance().mValidIngredients[j], percentageGoalComplted, currentAttempt);
			if(doesFinalPercentageDropedMadeBefore){
				break;
			}
		}

		mIsDistributionDropped = doesFinalPercentageDropedMadeBefore;
		
		// Under the new algorithm with a non-moves method, the easy-fall region starts at twice
		// max attempts, in step with the walk-down of the drop cap.
		int maxAttempt = GetMaxAttemptsForLevelFromConfig();
		if(RYConfigManager.SharedInstance().IsNewDistributionAlgoEnabled() && mCurrentBalancingMethod != BalancinMethods.eMoves){
			maxAttempt = 2 * maxAttempt;
		}
		// From this point hard falls are never chosen. A replayed level gets random falls, random
		// falls are also used while TOTAL_CELL_FALL_COUNT is 0, and later falls are easy or custom
		// easy.
		if( currentAttempt >= maxAttempt ){		
			//show easy fall or random , never show hard , user scored badge few times, and doesn't have bunny all the time in the first time
			if (HasAlreadyCompletedTheLevel()) {
				RYGamePlayer.SharedInstance().CELL_FALL_TYPE = CellFallTypes.eRandomFall;
			}
			else {
				if (RYGamePlayer.SharedInstance().TOTAL_CELL_FALL_COUNT == 0) {
					RYGamePlayer.SharedInstance().CELL_FALL_TYPE = CellFallTypes.eRandomFall;
				}
				else {
					if (IsCustomEasyFallLevel()) {
						RYGamePlayer.SharedInstance().CELL_FALL_TYPE = CellFallTypes.eCustomEasyFall;
					}
					else {
						RYGamePlayer.SharedInstance().CELL_FALL_TYPE = CellFallTypes.eEasyFall;
					}
				}
			}			
		}
		else {
			// After the threshold, with bought moves the counter is advanced first and the pattern
			// entry at the new position is used, with hard turned to random under the new
			// algorithm. Without purchases, a first-time play gets a hard fall. A replayed level
			// always gets random falls.
			if (doesFinalPercentageDropedMadeBefore) {
				//just to make sure that we are displaying a easy fall every 3nd time
				// this was removed to make sure that easy fall shows everytime after the target goal percentage threshold  has been reached
				// this is being done so that the end tip sequence is of a lower difficulty than user played one
					if (RYGamePlayer.SharedInstance().MOVES_PURCHASE_COUNT > 0) {
						List<CellFallTypes> cellFallPattern = getCellFallPatternForLevel();
						RYGamePlayer.SharedInstance().CELL_FALL_COUNTER = (RYGamePlayer.SharedInstance().CELL_FALL_COUNTER + 1) % cellFallPattern.Count;
						if (HasAlreadyCompletedTheLevel()) {
							RYGamePlayer.SharedInstance().CELL_FALL_TYPE = CellFallTypes.eRandomFall;

						}
						else {
							CellFallTypes currentFallType = cellFallPattern[RYGamePlayer.SharedInstance().CELL_FALL_COUNTER];
							if(RYConfigManager.SharedInstance().IsNewDistributionAlgoEnabled() && mCurrentBalancingMethod != BalancinMethods.eMoves && currentFallType == CellFallTypes.eHardFall){
								currentFallType = CellFallTypes.eRandomFall; 
							}
							RYGamePlayer.SharedInstance().CELL_FALL_TYPE = currentFallType;
						}
					}
					else {
						if (HasAlreadyCompletedTheLevel()) {
							RYGamePlayer.SharedInstance().CELL_FALL_TYPE = CellFallTypes.eRandomFall;
						}
						else {
							RYGamePlayer.SharedInstance().CELL_FALL_TYPE = CellFallTypes.eHardFall;

						}
					}

			}
			else {
				// Before the threshold, the pattern is read at the current counter and the counter
				// is then advanced, wrapping at the pattern length; with a three-entry pattern the
				// counter runs 0, 1, 2, 0.
				List<CellFallTypes> cellFallPattern = getCellFallPatternForLevel();
				if (HasAlreadyCompletedTheLevel()) {
					RYGamePlayer.SharedInstance().CELL_FALL_TYPE = CellFallTypes.eRandomFall;
				}
				else {
					CellFallTypes currentFallType = cellFallPattern[RYGamePlayer.SharedInstance().CELL_FALL_COUNTER];
					if(RYConfigManager.SharedInstance().IsNewDistributionAlgoEnabled() && mCurrentBalancingMethod != BalancinMethods.eMoves && currentFallType == CellFallTypes.eHardFall){
						currentFallType = CellFallTypes.eRandomFall; 
					}
					RYGamePlayer.SharedInstance().CELL_FALL_TYPE = currentFallType;
					RYGamePlayer.SharedInstance().CELL_FALL_COUNTER = (RYGamePlayer.SharedInstance().CELL_FALL_COUNTER + 1) % cellFallPattern.Count;
				}
			}
		}
		
		
		
		// Indexes by enum value, so ingredient type 3 lowers slot 3; slot 0 is never lowered.
		for (int l = 0; l < RYGamePlayer.SharedInstance().mValidIngredients.Length; l++) {
			IngredientsType ingType = RYGamePlayer.SharedInstance().mValidIngredients[l];
			retVal[(int)ingType] -= dropTargetIngredientPercentageByForNonIngredientType(ingType, percentageGoalComplted, currentAttempt);
		}
		for (int m= 0; m < retVal.Length; m++) {
			retVal[m] = retVal[m] < 0.0f ? 0.0f : retVal[m];
		}
		// Total of the clamped slots as a percentage; 100 minus this is the share handed back to
		// non-target slots. If drops leave 0.86 and only type 1 is a target, the 14 missing points
		// are split over slots 2–5, adding 0.035 to each. When nothing was dropped, this step
		// still corrects initial fractions that do not sum to exactly 1.
		float increasedPercentage = 0.0f;
		for (int n = 0; n < retVal.Length; n++) {
			increasedPercentage += retVal[n] * 100.0f;
		}
		
		float percentageToBeAdded = 100.0f - increasedPercentage;
		
		int noneIngredientCount = 0;
		for (int o = 0; o < retVal.Length; o++) {
			if (!listOfIngredients.Contains(o)) {
				noneIngredientCount += 1;
			}
		}
		float percentageToRedistributeForEachIngredient = percentageToBeAdded / noneIngredientCount;
		
		for (int p = 0; p < retVal.Length; p++) {
			if (!listOfIngredients.Contains(p)) {
				retVal[p] += (percentageToRedistributeForEachIngredient / 100.0f);
			}
		}
		
		return retVal;
	}
	
	/// <summary>
	/// A replay count above 0 is taken to mean the current level was finished before; those plays
	/// only ever get random falls.
	/// </summary>
	private bool HasAlreadyCompletedTheLevel() {
		int replayCount = RYUserConfigManager.SharedInstance().getReplayCount(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
		return replayCount > 0;
	}
	
	/// <summary>
	/// Exposes the flag set by the last attempt-based distribution build; the setter lets callers
	/// clear it between refills.
	/// </summary>
	public bool DropPercentageReached {
		get {
			return mIsDistributionDropped;
		}
		set {
			mIsDistributionDropped = value;
		}
	}

	


	/// <summary>
	/// Distribution for levels balanced per target ingredient. It differs from the non-ingredient
	/// path in five ways: targets are filtered to the five basic ingredient types; the threshold
	/// uses each target's own goal completion; only target slots are lowered; the lowering comes
	/// from dropTargetIngredientPercentageBy; and the bought-moves branch reads the fall pattern
	/// without advancing the counter. Clamping, and handing the missing share to non-target slots,
	/// work the same way.
	/// </summary>
	private float[] getPercentageDistributionForIngredientBased(int currentAttempt){
		float [] retVal = null;
		float[] intialPercentage = GetIntialDistributionFromConfigForLevel();
		//since configurations are done for total ingredients more than the total number of ingredients for specific level we will need to reconstruct the percentage and split it accordingly.
		//Convert the intialpercentage distribution from xml to list

		retVal = new float[6];
		retVal[0] = 0.0f;
		for (int i = 0; i < intialPercentage.Length; i++) {
			retVal[i+1] = intialPercentage[i];
		}

		int maxAttemptCount = GetMaxAttemptsForLevelFromConfig();

		//Get the target ingredient from the editor
		List<IngredientsType> targetIngredients = RYGamePlayer.SharedInstance().targetIngredientsTypesForLevel();

		//save broacast , we wont remove the items set, items set can have 1 more ingredient with same percentage distribution

		List<IngredientsType> ingredientsSetIncludeBroadcast = new List<IngredientsType>();
		ingredientsSetIncludeBroadcast.Add(IngredientsType.eFruits);
		ingredientsSetIncludeBroadcast.Add(IngredientsType.eMeat);
		ingredientsSetIncludeBroadcast.Add(IngredientsType.eVeggies);
		ingredientsSetIncludeBroadcast.Add(IngredientsType.eMilkProducts);
		ingredientsSetIncludeBroadcast.Add(IngredientsType.eSpices);


		// Only the five types listed above survive as targets; anything else is removed, walking
		// backwards so RemoveAt does not skip entries.
		for (int j = targetIngredients.Count - 1; j >= 0; j--) {
			bool targetUsed = false;
			for (int k = 0; k < ingredientsSetIncludeBroadcast.Count; k++) {
				if (ingredientsSetIncludeBroadcast[k] == targetIngredients[j]) {
					targetUsed = true;
					break;
				}
			}
			if (!targetUsed) {
				targetIngredients.RemoveAt(j);
			}
		}
		// find out the total among target ingredient. meaning what will be the add up value if u don't support all ingredients 
		//in the level, if you don't it is equal to 100.
		List<int> listOfIngredients = new List<int>();
		for (int i = 0; i < targetIngredients.Count; i++) {
			listOfIngredients.Add((int)targetIngredients[i]);
		}
		// we always have the none ingredient value added in this list, for convenience sake
		//and only need to adjust this value below as per their state
		listOfIngredients.Add(0);

		
		
		
		// Stops at the first target whose own completion has reached the shared cap. With no
		// targets left after filtering, this stays false and nothing is lowered.
		bool percentageDroppedBefore = false;
		for (int j = 0; j < targetIngredients.Count; j++) {
			percentageDroppedBefore = dropTargetIngredientPercentageByHappening(targetIngredients[j], RYGamePlayer.SharedInstance().percentageOfGoalCompleted(targetIngredients[j]),currentAttempt);
			if(percentageDroppedBefore){
				break;
			}
		}
		mIsDistributionDropped = percentageDroppedBefore;
		
		
		int maxAttempt = GetMaxAttemptsForLevelFromConfig();
		if(RYConfigManager.SharedInstance().IsNewDistributionAlgoEnabled() && mCurrentBalancingMethod != BalancinMethods.eMoves){
			maxAttempt = 2 * maxAttempt;
		}
		
		if (currentAttempt >= maxAttempt) {
			//show easy fall or random , never show hard , user scored badge few times, and doesn't have bunny all the time in the first time
			if (HasAlreadyCompletedTheLevel()) {
				RYGamePlayer.SharedInstance().CELL_FALL_TYPE = CellFallTypes.eRandomFall;
			}else {
				if (RYGamePlayer.SharedInstance().TOTAL_CELL_FALL_COUNT == 0) {
					RYGamePlayer.SharedInstance().CELL_FALL_TYPE = CellFallTypes.eRandomFall;
				}else {
					if (IsCustomEasyFallLevel()) {
						RYGamePlayer.SharedInstance().CELL_FALL_TYPE = CellFallTypes.eCustomEasyFall;
					}
					else {
						RYGamePlayer.SharedInstance().CELL_FALL_TYPE = CellFallTypes.eEasyFall;
					}
				}
			}
			
		}
		else {
			if (percentageDroppedBefore) {
				//just to make sure that we are displaying a easy fall every 3nd time
				// this was removed to make sure that easy fall shows everytime after the target goal percentage threshold  has been reached
				// this is being done so that the end tip sequence is of a lower difficulty than user played one
					if (RYGamePlayer.SharedInstance().MOVES_PURCHASE_COUNT > 0) {
						List<CellFallTypes> cellFallPattern = getCellFallPatternForLevel();
						if (HasAlreadyCompletedTheLevel()) {
							RYGamePlayer.SharedInstance().CELL_FALL_TYPE = CellFallTypes.eRandomFall;
						}else {
							CellFallTypes currentFallType = cellFallPattern[RYGamePlayer.SharedInstance().CELL_FALL_COUNTER];
							if(RYConfigManager.SharedInstance().IsNewDistributionAlgoEnabled() && mCurrentBalancingMethod != BalancinMethods.eMoves && currentFallType == CellFallTypes.eHardFall){
								currentFallType = CellFallTypes.eRandomFall; 
							}
							RYGamePlayer.SharedInstance().CELL_FALL_TYPE = currentFallType;
						}

					}
					else {
						if (HasAlreadyCompletedTheLevel()) {
							RYGamePlayer.SharedInstance().CELL_FALL_TYPE = CellFallTypes.eRandomFall;
						}
						else {
							RYGamePlayer.SharedInstance().CELL_FALL_TYPE = CellFallTypes.eHardFall;
						}
					}

			}else {
				
				List<CellFallTypes> cellFallPattern = getCellFallPatternForLevel();
				if (HasAlreadyCompletedTheLevel()) {
					RYGamePlayer.SharedInstance().CELL_FALL_TYPE = CellFallTypes.eRandomFall;
				}else {
					CellFallTypes currentFallType = cellFallPattern[RYGamePlayer.SharedInstance().CELL_FALL_COUNTER];
					if(RYConfigManager.SharedInstance().IsNewDistributionAlgoEnabled() && mCurrentBalancingMethod != BalancinMethods.eMoves && currentFallType == CellFallTypes.eHardFall){
						currentFallType = CellFallTypes.eRandomFall; 
					}
					RYGamePlayer.SharedInstance().CELL_FALL_TYPE = currentFallType;
					RYGamePlayer.SharedInstance().CELL_FALL_COUNTER = (RYGamePlayer.SharedInstance().CELL_FALL_COUNTER + 1) % cellFallPattern.Count;
				}
			}
			
		}
		
		
		// Each target slot loses its drop amount; the amount is 0 for targets whose completion is
		// still under the cap.
		for (int l = 0; l < targetIngredients.Count; l++) {
			retVal[(int)targetIngredients[l]] -= dropTargetIngredientPercentageBy(targetIngredients[l], RYGamePlayer.SharedInstance().percentageOfGoalCompleted(targetIngredients[l]),currentAttempt);
		}
		for (int m= 0; m < retVal.Length; m++) {
			retVal[m] = retVal[m] < 0.0f ? 0.0f : retVal[m];
		}
		float increasedPercentage = 0.0f;
		for (int n = 0; n < retVal.Length; n++) {
			increasedPercentage += retVal[n] * 100.0f;
		}
		
		float percentageToBeAdded = 100.0f - increasedPercentage;
		
		int noneIngredientCount = 0;
		for (int o = 0; o < retVal.Length; o++) {
			if (!listOfIngredients.Contains(o)) {
				noneIngredientCount += 1;
			}
		}
		float percentageToRedistributeForEachIngredient = percentageToBeAdded / noneIngredientCount;
		
		for (int p = 0; p < retVal.Length; p++) {
			if (!listOfIngredients.Contains(p)) {
				retVal[p] += (percentageToRedistributeForEachIngredient / 100.0f);
			}
		}
		
		return retVal;
	}
	
	
	/// <summary>
	/// Moves-balanced distribution. Closeness is computed as in
	/// getMagicalPercentageDistributionForMoves, then each of the five types moves from its
	/// attempt-based fraction toward its purchase-adjusted final fraction along the moves curve.
	/// Every slot uses the same curve value, so the result sums to 1 whenever both endpoint
	/// distributions do. Slot 0 stays 0.
	/// </summary>
	private float[] getPercentageDistributionForMoves(int remaingMoves, int maxMoves, int attempt, int noOutOfMovesPurchased){
		int improvedQualityOfTheProduct = 5;
		float [] intialDistribution = getPercentageDistribution(attempt, noOutOfMovesPurchased);
		float [] finalDistribution = getNewFinalDistributionForLevel(attempt, noOutOfMovesPurchased);
		float percentageOfCloseness = 0.0f;
		int usedMoves = remaingMoves;
		if (noOutOfMovesPurchased > 0) {
			percentageOfCloseness = ((float)(improvedQualityOfTheProduct - usedMoves) / (float)improvedQualityOfTheProduct);	
		}else {
			
			if(usedMoves > maxMoves){
				usedMoves = maxMoves;
			}

			percentageOfCloseness = ((float)(maxMoves - usedMoves) / (float)maxMoves);
		}

		float [] retVal = new float[6];
		retVal[0] = 0.0f;
		for (int i = 0; i < 5; i++) {
			retVal[i+1] = customCurveWithnMoves(percentageOfCloseness * 100f, 100f, intialDistribution[i], finalDistribution[i]);
		}
		
		return retVal;
	}
	
	/// <summary>
	/// Returns the array cached by updateDetails itself, not a copy, so callers must not write into
	/// it; the builders here copy it before changing any value.
	/// </summary>
	public float [] GetIntialDistributionFromConfigForLevel(){
		return mIntialDistributionFromConfigForLevel;
	}


	/// <summary>
	/// Reads initial_distribution_final only when the repeat-cycle algorithm is off for
	/// m_currentLevel and the final layout is active. Otherwise it returns five equal fractions of
	/// 0.2.
	/// </summary>
	private float [] GetIntialDistributionAfterMaxAttemptLevel(){
		float[] retVal = new float[5];
		
		List<System.Object> defaultIngredientList = null;
		
		if(!RYConfigManager.SharedInstance().IsRepeatCycleDistributionAlgorithmEnabled(m_currentLevel) && CanLoadFinalLayout()){
			try{
				defaultIngredientList = mLevelDetails["initial_distribution_final"] as List<System.Object>;
			}catch{
			}	
		}
		
		if( defaultIngredientList != null ){
			for (int i = 0; i < 5; i++) {
				retVal[i] = (float)Convert.ToDecimal(defaultIngredientList[i]);
			}
		}else{
			//all the ingredients should be present in a level even its just negligible values, can't make any assumptions, but tablet magic has changed to updated version magic, so for backward compactiblity there are two config for intial distribution
			for (int i = 0; i < 5; i++) {
				retVal[i] = 1f / 5f;
			}
		}
		
		
		return retVal;
	}
	
	
	/// <summary>
	/// Prefers initial_distribution_final, then initial_distribution, then five equal fractions of
	/// 0.2; values pass through decimal before becoming float. This is the post-max distribution
	/// handed to the repeat-cycle helper.
	/// </summary>
	private float [] GetIntialDistributionAfterMaxFromConfigForLevel(){
		float[] retVal = new float[5];
		List<System.Object> defaultIngredientList = null;
		try{
			defaultIngredientList = mLevelDetails["initial_distribution_final"] as List<System.Object>;
		}catch{
		}	
		
		if(defaultIngredientList == null){
			try{
				defaultIngredientList = mLevelDetails["initial_distribution"] as List<System.Object>;
			}catch{
			}	
		}
		if( defaultIngredientList != null ){
			for (int i = 0; i < 5; i++) {
				retVal[i] = (float)Convert.ToDecimal(defaultIngredientList[i]);
			}
		}else{
			//all the ingredients should be present in a level even its just negligible values, can't make any assumptions, but tablet magic has changed to updated version magic, so for backward compactiblity there are two config for intial distribution
			for (int i = 0; i < 5; i++) {
				retVal[i] = 1f / 5f;
			}
		}
		
		
		return retVal;
	}
	
	/// <summary>
	/// Gets new magic is called the initial distribution will be the final distribution followed?(3rd setp)
	/// the final distribution will be the end of the setp distribution
	/// </summary>
	/// <returns>The intial distribution from config for level.</returns>
	/// <param name="firstTime">If set to <c>true</c> first content will be seen only the first time.</param>

	private float [] GetIntialDistributionFromConfigForLevel(bool firstTime){//the techique for custom diversion forms setps, so that we can put use this as the logic for the step, kind of mimic the effect
		float[] retVal = new float[5];
		List<System.Object> defaultIngredientList = null;
		
		if(CanLoadFinalLayout()){
			try{
				if((!RYConfigManager.SharedInstance().IsRepeatCycleDistributionAlgorithmEnabled(m_currentLevel) && !RYConfigManager.SharedInstance().IsNewDistributionAlgoEnabled()) || mCurrentBalancingMethod == BalancinMethods.eMoves){
					defaultIngredientList = mLevelDetails["initial_distribution_final"] as List<System.Object>;
				}else{
					defaultIngredientList = mLevelDetails["initial_distribution"] as List<System.Object>;
				}
			}catch{
			}	
		}

		if(defaultIngredientList == null){
			try{
				defaultIngredientList = mLevelDetails["initial_distribution"] as List<System.Object>;
			}catch{
			}	
		}
		if( defaultIngredientList != null ){
			for (int i = 0; i < 5; i++) {
				retVal[i] = (float)Convert.ToDecimal(defaultIngredientList[i]);
			}
		}else{
			//all the ingredients should be present in a level even its just negligible values, can't make any assumptions, but tablet magic has changed to updated version magic, so for backward compactiblity there are two config for intial distribution
			for (int i = 0; i < 5; i++) {
				retVal[i] = 1f / 5f;
			}
		}
		
		
		return retVal;
	}

	/// <summary>
	/// Integer percentage turned into a fraction, so 25 becomes 0.25; a missing value gives 0.
	/// </summary>
	private float getMagicalIntialDistributionFromConfigForLevel(){
		float retVal = 0f;

		try{
			retVal = Convert.ToInt32(mLevelDetails["magical_initial_distribution"]);
		}catch{
		}

		retVal /= 100f;//because convert form percentage to 100 base value

		return retVal;
	}
	
	/// <summary>
	/// Under the new algorithm with a non-moves method, each type's final fraction is pulled from
	/// the initial fraction toward the configured final by the closeness percentage: initial 0.3,
	/// final 0.1 and closeness 50 give 0.2. Otherwise the configured final distribution is returned
	/// unchanged.
	/// </summary>
	public float[] getFinalDistributionFromConfigForLevel(PlayerCategoryType playerType,int currentAttempt,int maxattmept){
		float[] retVal = new float[5];
		if(RYConfigManager.SharedInstance().IsNewDistributionAlgoEnabled() && mCurrentBalancingMethod != BalancinMethods.eMoves){
			float[] intialDistribution = GetIntialDistributionFromConfigForLevel();
			float[] finalDistribution = getFinalDistributionFromConfigForLevel();
			float percentageOfClosenessToFinalDistribution = getPercentageOfClosenessToFinalDistribution(playerType,currentAttempt,maxattmept);
			percentageOfClosenessToFinalDistribution = percentageOfClosenessToFinalDistribution /100f;
			for (int i = 0; i < intialDistribution.Length; i++) {		
				retVal[i] = (finalDistribution[i] - intialDistribution[i]) * percentageOfClosenessToFinalDistribution + intialDistribution[i];		
			}
		}else{
			retVal = getFinalDistributionFromConfigForLevel();
		}
		return retVal;
	}


	/// <summary>
	/// ovr_close flag; false unless present and convertible.
	/// </summary>
	private bool IsPercentageOfClosenessOverriden(){
		bool retVal = false;
		
		try{
			retVal = Convert.ToBoolean(mLevelDetails["ovr_close"]);
		}catch{
		}
		
		return retVal;
	}

	/// <summary>
	/// ovr_percent flag; when true and the final layout is active, the drop getters switch to
	/// in_dis_over and final_dis_over.
	/// </summary>
	private bool IsDropPercentageAfterMaxAttemptOverriden(){
		bool retVal = false;
		
		try{
			retVal = Convert.ToBoolean(mLevelDetails["ovr_percent"]);
		}catch{
		}
		
		return retVal;		
	}
	
	/// <summary>
	/// With the level override on, it uses nw_per_dist (100 if missing or unconvertible), except
	/// that player category 0 and attempts at twice max or beyond get 100. Without the override,
	/// the global config decides.
	/// </summary>
	private float getPercentageOfClosenessToFinalDistribution(PlayerCategoryType playerCat,int currentAttempt,int maxattempt){
		float retVal = 100f;
		if(IsPercentageOfClosenessOverriden()){
			try{
				retVal = Convert.ToInt32(mLevelDetails["nw_per_dist"]);
			}catch{
			}
			if((int)playerCat == 0){
				retVal = 100f;
			}else if(currentAttempt >= 2 * maxattempt){
				retVal = 100f;
			}
		}else{
			retVal = RYConfigManager.SharedInstance().getPercentageOfClosenessToFinalDistribution(playerCat,currentAttempt,maxattempt);
		}
		return retVal;
	}

	
	/// <summary>
	/// Target distribution. Under the new algorithm with a non-moves method and the final layout
	/// active, it is initial_distribution_final. Otherwise it is final_distribution, or five
	/// fractions of 0.2 if neither list is found.
	/// </summary>
	public float[] getFinalDistributionFromConfigForLevel(){
		float[] retVal = new float[5];
		
		List<System.Object> defaultIngredientList = null;
		if(RYConfigManager.SharedInstance().IsNewDistributionAlgoEnabled() && mCurrentBalancingMethod != BalancinMethods.eMoves && CanLoadFinalLayout()){
			try{
				defaultIngredientList = mLevelDetails["initial_distribution_final"] as List<System.Object>;
			}catch{
			}	
		}
		if(defaultIngredientList == null){
			try{
				defaultIngredientList = mLevelDetails["final_distribution"] as List<System.Object>;
			}catch{
			}	
		}
		if( defaultIngredientList != null ){
			for (int i = 0; i < 5; i++) {
				retVal[i] = (float)Convert.ToDecimal(defaultIngredientList[i]);
			}
		}else{
			for (int i = 0; i < 5; i++) {
				retVal[i] = 1f / 5f;
			}	
		}
		return retVal;
	}
	
	/// <summary>
	/// Same percentage-to-fraction conversion as the magical initial value, read from
	/// magical_final_distribution.
	/// </summary>
	private float getMagicalFinalDistributionFromConfigForLevel(){
		float retVal = 0f;
		try{
			retVal = Convert.ToInt32(mLevelDetails["magical_final_distribution"]);
		}catch{
		}
		retVal /= 100f;
		return retVal;
	}
	
	
	public void testPercentage(int levl){
		RYGamePlayer.SharedInstance().CURRENT_LEVEL = levl;
		
		float [] finalDistribution = getFinalDistributionFromConfigForLevel();
		float totalPercentage = 0.0f;
		for (int i = 0; i < finalDistribution.Length; i++) {
			totalPercentage += finalDistribution[i] * 100.0f;
		}
		if (totalPercentage < 100.0f) {
		}


		float [] initialDistribution = GetIntialDistributionFromConfigForLevel();
		
		float totalPercentage1 = 0.0f;
		for (int i = 0; i < initialDistribution.Length; i++) {
			totalPercentage1 += initialDistribution[i] * 100.0f;
		}
		if( totalPercentage1 < 100.0f ){
		}
	}

	/// <summary>
	/// Max attempts cached by the last updateDetails; never negative.
	/// </summary>
	public int GetMaxAttemptsForLevelFromConfig(){
		return mMaxAttemptsForLevelFromConfig;
	}
	
	/// <summary>
	/// Starts at max_attempts, or 10 if missing. A custom max from RYRalveVioConfigManager can only
	/// lower it, a first play (replay count 0) adds the saved DDA offset, and the result is clamped
	/// at 0. Config 6, custom 4 and offset -2 give 2; offset -7 would give 0. Replay count and
	/// offset are read for RYGamePlayer's CURRENT_LEVEL, not for the level being loaded.
	/// </summary>
	private int GetMaxAttemptsForLevelFromConfig(bool firstTime){
		int maxAttempts = 10;
		
		try{
			maxAttempts = Convert.ToInt32(mLevelDetails[kMaxAttemptsKey]);
		}catch{
			//not configured in xml
		}

		if(RYGamePlayer.SharedInstance().IS_CUSTOM_MAX_ATTEMPTS){//for crafting order: highest prioiru 
			maxAttempts = RYRalveVioConfigManager.SharedInstance().currentCustomMaxAttempts() < maxAttempts ? RYRalveVioConfigManager.SharedInstance().currentCustomMaxAttempts() : maxAttempts;
		}
		int currentLevelReplayCount = RYUserConfigManager.SharedInstance().getReplayCount(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
		if(currentLevelReplayCount == 0){
			maxAttempts = maxAttempts + RYUserConfigManager.SharedInstance().getDDAOffsetForMaxAttempts(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
		}
		if(maxAttempts < 0){
			maxAttempts = 0;
		}
		return maxAttempts;
	}

	/// <summary>
	/// Decides whether the *_final layouts, distributions and hit points apply. Under the
	/// repeat-cycle algorithm, a fresh helper is asked using the replay-aware failure count.
	/// Otherwise it is true once failures (replay failures on a replayed level) reach max attempts,
	/// which with a max of 0 is true from the first play. It is evaluated on every call, so results
	/// change as failures are recorded.
	/// </summary>
	public bool CanLoadFinalLayout(){
		bool canLoad = false;
		int currLvl = RYGamePlayer.SharedInstance().CURRENT_LEVEL;
		if(RYConfigManager.SharedInstance().IsRepeatCycleDistributionAlgorithmEnabled(currLvl)){
			int currentAttempt = GetCurrentFailedAttemptCount(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
			// The helper receives the triangle number and drop increase from RYConfigManager, plus
			// this level's max attempts, initial and final drops, three distributions and fall
			// pattern.
			RYRepeatCycleDistribution cycleDist = new RYRepeatCycleDistribution(RYConfigManager.SharedInstance().GetTraingleNoToLoadFinalLayout(),GetMaxAttemptsForLevelFromConfig(),GetIntialPercentageDropFromConfig(),
			                                RYConfigManager.SharedInstance().GetIncreaseInitialDropPercentageByPercentage(),GetFinalPercentageDropFromConfig(),GetIntialDistributionFromConfigForLevel(),GetIntialDistributionAfterMaxFromConfigForLevel(),
			                                getFinalDistributionFromConfigForLevel(),getCellFallPatternForLevel());
			return cycleDist.CanLoadFinalLayout(currentAttempt);
		}else{
			int currReplayCount = RYUserConfigManager.SharedInstance().getReplayCount(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
			int currentAttempt = 0;
			if(currReplayCount > 0){
				currentAttempt = RYUserConfigManager.SharedInstance().getFailedAttemptCountForLevelOnReplay(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
			}else{
				currentAttempt = RYUserConfigManager.SharedInstance().getFailedAttemptCountForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
			}
			int maxAttemptCount = GetMaxAttemptsForLevelFromConfig();
			if(currentAttempt >= maxAttemptCount){
				canLoad = true;
			}
		}
		return canLoad;
	}
	/// <summary>
	/// Gets the out of moves limit for current attempt.
	/// </summary>
	/// <returns>The out of moves limit for current attempt.</returns>
	/// <param name="attempt">Attempt.</param>
	private int getOutOfMovesLimitForCurrentAttempt(int attempt){
		// Ceiling of limit × (1 - attempt / max). With max 9 the limit is 3, and attempt 4 gives 3
		// - 12/9 = 1.67, rounded up to 2.
		int maxAtempts = GetMaxAttemptsForLevelFromConfig();
		int limit = getOutOfMovesLimit();
		float limitForLevel =  limit - ((float)(limit * attempt)/ (float)maxAtempts);
		int retVal = 0;
		retVal = Mathf.CeilToInt(limitForLevel);
		return retVal;
	}

	/// <summary>
	/// Gets the out of moves limit.
	/// </summary>
	/// <returns>The out of moves limit.</returns>
	private int getOutOfMovesLimit(){
		// One third of max attempts, rounded to nearest: 10 gives 3, 8 gives 3 (from 2.67), and 4
		// gives 1.
		int retVal = 0;
		int attempts = GetMaxAttemptsForLevelFromConfig();
		retVal = Mathf.RoundToInt(attempts/3f);
		return retVal;
	}

	/// <summary>
	/// No spaces - for myself
	/// </summary>
	/// <returns>The new  magic final distribution for level.</returns>
	/// <param name="attempt">Attempt.</param>
	private float  getMagicalNewFinalDistributionForLevel(int attempt,int outOfMovesPurchaseCount){
		// Closeness starts at 80 and rises by 20 × purchases / weight, reaching 100 once purchases
		// reach the weight (which is floored at 1); a weight of 2 and one purchase give 90. At or
		// past max attempts, the configured final value is returned directly. Otherwise
		// customCurve maps the closeness between the magical initial and final values.
		int outOfMovesWeightage = getOutOfMovesLimitForCurrentAttempt(attempt);
		
		outOfMovesWeightage = outOfMovesWeightage <= 0 ? 1 :outOfMovesWeightage;


		float magicalIntialDistribution = getMagicalIntialDistributionFromConfigForLevel();
		float magicalFinalDistribution = getMagicalFinalDistributionFromConfigForLevel();

		float closenessPercentage = 80f;
		if(outOfMovesPurchaseCount >= outOfMovesWeightage){
			closenessPercentage = 100f;
		}else{
			closenessPercentage += (20f * ((float)outOfMovesPurchaseCount / (float)outOfMovesWeightage));
		}
		int maxAttempt = GetMaxAttemptsForLevelFromConfig();
		float retVal = 0f;
		if( attempt >= maxAttempt ){
			retVal = magicalFinalDistribution;
		}else{
			retVal = customCurve(closenessPercentage,100f,magicalIntialDistribution,magicalFinalDistribution);
		}

		return retVal;
	}

	// dont put space since in future can used in tablet
	// this method will provide the new final distributoin , when out of move is pirhcased ,using the weightage mehtod and out of the limit
	// which is the nmajor factor this techniuqe in technique , take from above method
	private float [] getNewFinalDistributionForLevel(int attempt,int outOfMovesPurchaseCount){
		int outOfMovesWeightage = getOutOfMovesLimitForCurrentAttempt(attempt);
		
		outOfMovesWeightage = outOfMovesWeightage <= 0 ? 1 :outOfMovesWeightage;

		float [] intialDistribution = GetIntialDistributionFromConfigForLevel();
		float [] finalDistribution = getFinalDistributionFromConfigForLevel();
		//restirct too to 100.
		float closenessPercentage = 80f;
		if(outOfMovesPurchaseCount >= outOfMovesWeightage){
			closenessPercentage = 100f;
		}else{
			closenessPercentage += (20f * ((float)outOfMovesPurchaseCount / (float)outOfMovesWeightage));
		}
		int maxAttempt = GetMaxAttemptsForLevelFromConfig();
		float[] retVal = new float[5];
		if( attempt >= maxAttempt ){
			for (int i = 0; i < 5; i++) {
				retVal[i] = finalDistribution[i];
			}
		}else{
			for (int j = 0; j < 5; j++) {
				retVal[j] = customCurve(closenessPercentage,100f,intialDistribution[j],finalDistribution[j]);
			}
		}
		return retVal;
	}

	/// <summary>
	/// Starting point for moves balancing. Before max attempts, each type sits on the attempts
	/// curve at attempt / max, between the initial and the purchase-adjusted final. At or past max
	/// attempts it is the adjusted final.
	/// </summary>
	private float[] getPercentageDistribution(int attempt , int noOutOfMovesPurchased){
		float [] intialDistribution = GetIntialDistributionFromConfigForLevel();
		//Same lines are there for all the calculation of the new final distribution, and think of it as a check point to see where the user travelled till now

		float [] finalDistribution = getNewFinalDistributionForLevel(attempt,noOutOfMovesPurchased);
		int maxattmept = GetMaxAttemptsForLevelFromConfig();
		float[] retVal = new float[5];
		if( attempt >= maxattmept ){
			for (int i = 0; i < 5; i++) {
				retVal[i] = finalDistribution[i];
			}
		}
		else {
			for (int j = 0; j < 5; j++) {
				retVal[j] = customCurve(attempt,maxattmept,intialDistribution[j],finalDistribution[j]);
			}
		}
		return retVal;
	}

	/// <summary>
	/// Always evaluates customCurve at attempt / max between the magical initial value and the
	/// purchase-adjusted final, including at or past max attempts, where the curve input exceeds 1.
	/// </summary>
	private float getPercentageDistributionForMagical(int attempt , int noOutOfMovesPurchased){

		//Same lines are there for all the calculation of the new final distribution, and think of it as a check point to see where the user travelled till now
		float magicalIntialDistribution = getMagicalIntialDistributionFromConfigForLevel();
		float magicalFinalDistribution = getMagicalNewFinalDistributionForLevel(attempt,noOutOfMovesPurchased);
		int maxattmept = GetMaxAttemptsForLevelFromConfig();
		float retVal = 0f;
		retVal = magicalFinalDistribution;
		retVal = customCurve(attempt,maxattmept,magicalIntialDistribution,magicalFinalDistribution);
		return retVal;
	}

	/// <summary>
	/// Uses the replay failure count whenever the level has been replayed; otherwise the normal
	/// failed-attempt count.
	/// </summary>
	public int GetCurrentFailedAttemptCount(int level){//even if it is replaytimes , the system can capture it , so no need for any seperate method
		int retVal = RYUserConfigManager.SharedInstance().getFailedAttemptCountForLevel(level);
		int replay = RYUserConfigManager.SharedInstance().getReplayCount(level);
		if(replay > 0){
			retVal = RYUserConfigManager.SharedInstance().getFailedAttemptCountForLevelOnReplay(level);
		}
		return retVal;
	}
	
	//For debug
	public float [] GetCurrentPercentageDistribution(){
		// Recomputes the distribution the next refill would use, skipping the repeat-cycle path.
		// The attempt-based builders it calls still set the drop flag and the cell-fall type and
		// counter in RYGamePlayer.
		float [] percentageDistributioin = null;
		
		mIsDistributionDropped = false;
		int level = RYGamePlayer.SharedInstance().CURRENT_LEVEL;
		BalancinMethods balancinType = this.mCurrentBalancingMethod;
		int currentAttempt = GetCurrentFailedAttemptCount(level);
		if (balancinType == BalancinMethods.eMoves) {
			int remainingMoves = RYGamePlayer.SharedInstance().REMAINING_MOVES;
			int maxMoves = RYGridConfigManger.Instance().getMovesCountForLevel(level);
			percentageDistributioin = getPercentageDistributionForMoves(remainingMoves, maxMoves, currentAttempt , RYGamePlayer.SharedInstance().TOTAL_EXTRA_MOVES_PURCHASE_COUNT);
		}else if (balancinType == BalancinMethods.eIngredientBased) {
			
			percentageDistributioin = getPercentageDistributionForIngredientBased(currentAttempt);
		}else {
			percentageDistributioin = getPercentageDistributionForNonIngredientBased(currentAttempt);
		}	
		
		return percentageDistributioin;
	}

	public BalancinMethods CurrentBalancingMethod {
		get {
			return mCurrentBalancingMethod;
		}
	}

	/// <summary>
	/// Generates the ingredients to spawn based on the current distribution.
	/// </summary>
	/// <returns>The ingredient based on distribution.</returns>
	/// <param name="total">Total.</param>
	/// <param name="level">Level.</param>
	public List<IngredientsType> generateIngredientBasedOnDistribution(int total, int level, int alreadyExistedItemCount, int alreadyExistedCandiesCount){
		// Fills total board slots. Failures are replay-aware. The balancing method picks the
		// distribution, and ingredient-based and non-ingredient-based levels use the repeat-cycle
		// helper when that algorithm is on for RYGamePlayer's current level. Fractions become
		// counts through BresenhamDistribution, and the list holds each type count times, in type
		// order.
		float [] currentDistribution = null;
		BalancinMethods balancingMethod = this.mCurrentBalancingMethod;
		int currentAttempt = RYUserConfigManager.SharedInstance().getFailedAttemptCountForLevel(level);
		int replay = RYUserConfigManager.SharedInstance().getReplayCount(level);
		if(replay > 0){
			currentAttempt = RYUserConfigManager.SharedInstance().getFailedAttemptCountForLevelOnReplay(level);
		}
		// Stored on every call, so later cap queries through GetPercentageCapWhereToDrop see this
		// level's current values.
		mRepeatCycleDist = new RYRepeatCycleDistribution(RYConfigManager.SharedInstance().GetTraingleNoToLoadFinalLayout(),GetMaxAttemptsForLevelFromConfig(),GetIntialPercentageDropFromConfig(),
			                                                RYConfigManager.SharedInstance().GetIncreaseInitialDropPercentageByPercentage(),GetFinalPercentageDropFromConfig(),GetIntialDistributionFromConfigForLevel(),GetIntialDistributionAfterMaxFromConfigForLevel(),
			                                                getFinalDistributionFromConfigForLevel(),getCellFallPatternForLevel());
		int level1 = RYGamePlayer.SharedInstance().CURRENT_LEVEL;
		bool isRepeatCycleEnabled = RYConfigManager.SharedInstance().IsRepeatCycleDistributionAlgorithmEnabled(level1);
		
		if (balancingMethod == BalancinMethods.eMoves) {
			int remainingMoves = RYGamePlayer.SharedInstance().REMAINING_MOVES;
			int maxMoves = RYGridConfigManger.Instance().getMovesCountForLevel(level);//getMovesCountForLevel is not level specific for later level
			
			currentDistribution = getPercentageDistributionForMoves(remainingMoves, maxMoves, currentAttempt , RYGamePlayer.SharedInstance().TOTAL_EXTRA_MOVES_PURCHASE_COUNT);
		}else if (balancingMethod == BalancinMethods.eIngredientBased) {
			//we do get the count finally for the Ingredient, but we consider the percentage offset in non ingredient type , and change the final distributiotn with is done in non
			if(isRepeatCycleEnabled){
				currentDistribution = mRepeatCycleDist.getPercentageDistributionByRepeatTraingle(CurrentBalancingMethod,currentAttempt);
			}else{
				currentDistribution =  getPercentageDistributionForIngredientBased(currentAttempt);
			}
		}else {
			// we have to simulte ingredient based result in non ingredient based, any calcuation done in ingredietn we have to do it for both all the time

			if(isRepeatCycleEnabled){
				currentDistribution = mRepeatCycleDist.getPercentageDistributionByRepeatTraingle(CurrentBalancingMethod,currentAttempt);
			}else{
				currentDistribution =  getPercentageDistributionForNonIngredientBased(currentAttempt);
			} 
		}

		// Counts per slot. The loop below starts at slot 1, so the count for slot 0 never reaches
		// the list, and the list length is the sum of slots 1–5.
		int [] ingredientsCountArray = BresenhamDistribution(currentDistribution, total);
		
		List<IngredientsType> retVal = new List<IngredientsType>();
		int fruitCount = 0;
		int veggieCount = 0;
		int meatCount = 0;
		int milkCount = 0;
		int spiceCount = 0;
		for (int i = 1; i < ingredientsCountArray.Length; i++) {
			for (int j = 0; j < ingredientsCountArray[i]; j++) {
				switch ((IngredientsType)i) {
				case IngredientsType.eFruits:
					fruitCount++;
					break;
				case IngredientsType.eVeggies:
					veggieCount++;
					break;
				case IngredientsType.eMilkProducts:
					milkCount++;
					break;
				case IngredientsType.eSpices:
					spiceCount++;
					break;
				case IngredientsType.eMeat:
					meatCount++;
					break;
				case IngredientsType.eBroomStick:
					
					break;
				default:
					break;
				}
				retVal.Add((IngredientsType)i);
			}
		}

		// With random falls the list stays grouped by type. Other fall types shuffle it in place,
		// so shuffledList and retVal are the same list either way.
		List<IngredientsType> shuffledList = retVal;
		if (RYGamePlayer.SharedInstance().CELL_FALL_TYPE != CellFallTypes.eRandomFall){
			shuffledList = shuffleTheList(retVal);
		}
		
		
		//total received is 35 now we can adjust the count of the item to be generated
		if (RYGamePlayer.SharedInstance().isBroomStickAlreadySpawnedForTheMove(RYGamePlayer.SharedInstance().TOTAL_MOVES_MADE) == false) {
			int totalItemAtThisMove = getItemCountToGenerate(IngredientsType.eBroomStick);
			if (totalItemAtThisMove > 0) {
				List<IngredientsType> itemTypeToSpawnList = getItemTypeToSpawn(RYGamePlayer.SharedInstance().TOTAL_MOVES_MADE, false);
				for (int i = 0; i < itemTypeToSpawnList.Count; i++) {
					if(shuffledList.Count > i)
					{
						shuffledList.RemoveAt(shuffledList.Count - 1);
						shuffledList.Insert(0, itemTypeToSpawnList[i]);
					}
				}
			}
			RYGamePlayer.SharedInstance().addBroomStickForTheMove(RYGamePlayer.SharedInstance().TOTAL_MOVES_MADE);
		}
		//for adding Item always at every level till the count is reacehd we will use this line to spawn item
		if ( RYGamePlayer.SharedInstance().INITIAL_ITEMS_COUNT > 0 && (RYGamePlayer.SharedInstance().INITIAL_ITEMS_COUNT > alreadyExistedItemCount))
		{
			// At most one item per refill: while fewer items exist than the initial count, or once
			// the item start move is reached with no item on the board, the next item type
			// replaces the last entry and goes to the front. eNone or an empty list skips the
			// swap.
			IngredientsType itemType = RYGamePlayer.SharedInstance().itemTypeToSpawnNext();
			if(itemType != IngredientsType.eNone && shuffledList.Count > 0)
			{
				shuffledList.RemoveAt(shuffledList.Count - 1);
				shuffledList.Insert(0, itemType);
			}
		}
		else if(RYGamePlayer.SharedInstance().TOTAL_MOVES_MADE >= getItemSpawnMove() && alreadyExistedItemCount == 0)
		{
			IngredientsType itemType = RYGamePlayer.SharedInstance().itemTypeToSpawnNext();
			if(itemType != IngredientsType.eNone && shuffledList.Count > 0)
			{
				shuffledList.RemoveAt(shuffledList.Count - 1);
				shuffledList.Insert(0, itemType);
			}
		}
		
		//this is to spawn candies to user, if exists in game config
		if ( RYGamePlayer.SharedInstance().INITIAL_CANDIES_COUNT > 0 && (RYGamePlayer.SharedInstance().INITIAL_CANDIES_COUNT > alreadyExistedCandiesCount))
		{
			// Candies follow the same one-per-refill rule, using INITIAL_CANDIES_COUNT, the candy
			// start move and candyTypeToSpawnNext.
			IngredientsType itemType = RYGamePlayer.SharedInstance().candyTypeToSpawnNext();
			if(itemType != IngredientsType.eNone && shuffledList.Count > 0)
			{
				shuffledList.RemoveAt(shuffledList.Count - 1);
				shuffledList.Insert(0, itemType);
			}
		}
		else if(RYGamePlayer.SharedInstance().TOTAL_MOVES_MADE >= getCandySpawnMove() && alreadyExistedCandiesCount == 0)
		{
			IngredientsType itemType = RYGamePlayer.SharedInstance().candyTypeToSpawnNext();
			if(itemType != IngredientsType.eNone && shuffledList.Count > 0)
			{
				shuffledList.RemoveAt(shuffledList.Count - 1);
				shuffledList.Insert(0, itemType);
			}
		}

		return shuffledList;
	}

	/// <summary>
	/// Number of magical pieces among total: the fraction from
	/// getMagicalPercentageDistributionForMoves times total, rounded to nearest with halves to even
	/// and capped at total. 0.3 of 35 gives 10 (10.5 rounds to even), and any fraction above 1
	/// gives total.
	/// </summary>
	public int generateMagicalIngredientBasedOnDistribution(int total, int level, int alreadyExistedItemCount, int alreadyExistedCandiesCount){
		int remainingMoves = RYGamePlayer.SharedInstance().REMAINING_MOVES;
		int maxMoves = RYGridConfigManger.Instance().getMovesCountForLevel(level);//getMovesCountForLevel is not level specific for later level
		int currentAttempt = RYUserConfigManager.SharedInstance().getFailedAttemptCountForLevel(level);
		int replay = RYUserConfigManager.SharedInstance().getReplayCount(level);
		if(replay > 0){
			currentAttempt = RYUserConfigManager.SharedInstance().getFailedAttemptCountForLevelOnReplay(level);
		}
		float currentPercentageOfMagic = getMagicalPercentageDistributionForMoves(remainingMoves, maxMoves, currentAttempt , RYGamePlayer.SharedInstance().TOTAL_EXTRA_MOVES_PURCHASE_COUNT);
		//From Curve value will be 0f to 1f(percentage)
		int magicalNeedBasedOnCurve = Mathf.RoundToInt(currentPercentageOfMagic * total);
		if(magicalNeedBasedOnCurve > total){
			magicalNeedBasedOnCurve = total;
		}
		return magicalNeedBasedOnCurve;
	}


	/// <summary>
	/// Move from which a candy is added when none is on the board; 1 when unset.
	/// </summary>
	private int getCandySpawnMove(){
		int candySpawnMove = 1;

		try{
			candySpawnMove = Convert.ToInt32(mLevelDetails["candy_start_spawn_move"]);
		}catch{
		}

		return candySpawnMove;
	}

	/// <summary>
	/// eNone is mapped to eCookingDishes, as are missing or unconvertible values.
	/// </summary>
	public ContextGoalType GetContextGoalType (){
		ContextGoalType retVal = ContextGoalType.eCookingDishes;
		try{
			retVal = (ContextGoalType)Convert.ToInt32(mLevelDetails["context_goal_type"]);
		}catch{
			retVal = ContextGoalType.eCookingDishes;
		}

		if(retVal == ContextGoalType.eNone){//we dont desire to support this right now
			retVal = ContextGoalType.eCookingDishes;
		}
		return retVal;
	}

	/// <summary>
	/// Item counterpart of getCandySpawnMove, read from item_start_spawn_move; 1 when unset.
	/// </summary>
	private int getItemSpawnMove(){
		int candySpawnMove = 1;
		try{
			candySpawnMove = Convert.ToInt32(mLevelDetails["item_start_spawn_move"]);
		}catch{
		}

		return candySpawnMove;
	}


	/// <summary>
	/// Swaps in place from the last index down and returns the same list instance, so the caller's
	/// list is reordered as well.
	/// </summary>
	public List<IngredientsType> shuffleTheList(List<IngredientsType> input){
		for (int i = input.Count - 1; i >= 1; i--) {//here we iterate from end , otherwise worng , check time complexicty , read once
			IngredientsType temp = input[i];
			int randomId = UnityEngine.Random.Range(0, input.Count);
			input[i] = input[randomId];
			input[randomId] = temp;
		}
		return input;
	}

	/// <summary>
	/// Converts fractions into whole counts, carrying each slot's rounding error into the next so
	/// the counts stay close to fraction × total. Three slots of 1/3 with total 4: 1.33 rounds to 1
	/// (carry 0.33), 1.67 rounds to 2 (carry -0.33), and 1.0 rounds to 1, giving 4.
	/// Mathf.RoundToInt sends exact halves to the even integer.
	/// </summary>
	private int[] BresenhamDistribution(float[] percentage,int total){
		int [] retVal = new int[percentage.Length];
		
		float filler = 0f;
		int roundIndicator = 0;
		float distributor = 0f;
		for (int i = 0; i < percentage.Length; i++) {
			filler = percentage[i] * total;
			filler = filler + distributor;
			roundIndicator = Mathf.RoundToInt(filler);
			retVal[i] = roundIndicator;
			distributor = filler - roundIndicator;
		}
		return retVal;
	}
	
	private static RYGridConfigManger global_ref = null;

	/// <summary>
	/// Creates the shared instance on the first call. The constructor is public, so other instances
	/// can still be made, and each keeps its own level cache.
	/// </summary>
	public static RYGridConfigManger Instance(){
		if( global_ref == null ){
			global_ref = new RYGridConfigManger();
		}else{

		}
		return global_ref;
	}

	
	/// <summary>
	/// Reloads for another level, then picks the rewards entry for the currency type. With the
	/// rewards key missing, the fallback list gives 2 for the first position and 0 for the next
	/// two.
	/// </summary>
	public int getRewardCountForLevel(int inLevel,CurrencyType type){
		int count = 2;//multiple price
		if( m_currentLevel == -1 || (m_currentLevel != inLevel)){
			updateDetails(inLevel);
		}
		List<System.Object> rewardList = null;
		try{
			rewardList = mLevelDetails["rewards"] as List<System.Object>;
		}catch{
			rewardList = new List<System.Object>();
			rewardList.Add(2);
			rewardList.Add(0);
			rewardList.Add(0);
		}
		count = Convert.ToInt32(rewardList[(int)type - 21]);

		return count;
	}

	/// <summary>
	/// target_recipe_count inside target_goals; 0 when either is missing or the data is unloaded.
	/// </summary>
	public int GetTargetRecipeCount(){
		int recipeCount = 0;
		
		if(mLevelDetails != null){
			Dictionary<string, System.Object> targetInfo = mLevelDetails.ContainsKey("target_goals") ? mLevelDetails["target_goals"] as Dictionary<string, System.Object> : null;
			if(targetInfo != null)
			{
				recipeCount = targetInfo.ContainsKey("target_recipe_count") ? Convert.ToInt32(targetInfo["target_recipe_count"]) : 0;
			}
		}
		return recipeCount;
	}
	
	/// <summary>
	/// Recipe ids in recipe_visual_order order, skipping entries that are not dictionaries or that
	/// lack recipe_id.
	/// </summary>
	public List<int> GetTargetRecipeIds(){
		List<int> retVal = new List<int>();
		
		if(mLevelDetails != null){
			List<System.Object> recipeItemOrder = mLevelDetails.ContainsKey("recipe_visual_order") ? mLevelDetails["recipe_visual_order"] as List<System.Object> : null; 
			
			if(recipeItemOrder != null){
				for (int i = 0; i < recipeItemOrder.Count; i++) {
					Dictionary<string ,System.Object> recipeDetailInfo = recipeItemOrder[i] as Dictionary<string, System.Object>;
					if(recipeDetailInfo != null && recipeDetailInfo.ContainsKey("recipe_id")){
						int recipeId = Convert.ToInt16(recipeDetailInfo["recipe_id"]);
						retVal.Add(recipeId);
					}	
				}
			}
		}
		
		return retVal;
	}
	
	/// <summary>
	/// Kitchen ids in the same visual order, skipping entries without kitchen_id; expects
	/// mLevelDetails to be loaded.
	/// </summary>
	public List<int> GetKitchenThemeIdsForCurrentLevel(){
		List<int> retVal = new List<int>();
		List<System.Object> recipeItemOrder = mLevelDetails.ContainsKey("recipe_visual_order") ? mLevelDetails["recipe_visual_order"] as List<System.Object> : null; 
		if(recipeItemOrder != null){
			for (int i = 0; i < recipeItemOrder.Count; i++) {
				Dictionary<string ,System.Object> recipeDetailInfo = recipeItemOrder[i] as Dictionary<string, System.Object>;
				if(recipeDetailInfo.ContainsKey("kitchen_id")){
					int recipeId = Convert.ToInt16(recipeDetailInfo["kitchen_id"]);
					retVal.Add(recipeId);
				}	
			}
		}
		
		
		return retVal;
	}

	/// <summary>
	/// kitchen_env is a dictionary of "indoor" and "outdoor" lists. The list for the requested
	/// theme is turned into strings; any other theme, or a missing environment, returns an empty
	/// list.
	/// </summary>
	public List<string> GetFloorDataForLevel(ThemeType inType)
	{
		Dictionary<string,System.Object> environmentData = mLevelDetails.ContainsKey(keyKitchenEnvironment) ? mLevelDetails[keyKitchenEnvironment] as Dictionary<string,System.Object> : null ;   
		List<string> retVal = new List<string>() ;
		if(environmentData != null)
		{
			switch(inType)
			{
				case ThemeType.eIndoor:
					List<System.Object> indoorData = environmentData.ContainsKey("indoor") ? environmentData["indoor"] as List<System.Object> : null;
					indoorData.ForEach(x=>retVal.Add(x.ToString()));
					break;

				case ThemeType.eOutdoor:
					List<System.Object> outdoorData = environmentData.ContainsKey("outdoor") ? environmentData["outdoor"] as List<System.Object> :null;
					outdoorData.ForEach(x=>retVal.Add(x.ToString()));
					break;
			}
		}
		return retVal;
	}
	
	
	/// <summary>
	/// Maps each recipe id to its appliance id through RYRecipeDetailManager, keeping order and
	/// duplicates.
	/// </summary>
	public List<int> GetApplianceList(List<int> inList){
		List<int> retVal = new List<int>();
		
		for (int i = 0; i < inList.Count; i++) {
			int recipeId = inList[i];
			int applianceId = Convert.ToInt16(RYRecipeDetailManager.SharedInstance().GetRecipeDataFromParam(recipeId, Remy.RecipeParam.eRecipeApplianceId));
			retVal.Add(applianceId);
		}
		
		return retVal;
	}
	
	/// <summary>
	/// Target hit points are target_hitpoints, or 4096 by default. When the final layout is active
	/// and target_hitpoints_final exists, that value replaces the base (falling back to the base if
	/// it is 0 or less) and the chef-upgrade discount is skipped. Otherwise, on a chef-upgrade
	/// level whose listed chefs are upgraded, the value is cut by the reduction percentage. The
	/// result is never negative, and unloaded data gives 4096.
	/// </summary>
	public long GetTargetHitPoint(){
		long retVal = 0;
		bool overridenWithFinalLayout = false;
		if(mLevelDetails != null){
			retVal = mLevelDetails.ContainsKey("target_hitpoints") ? Convert.ToInt64(mLevelDetails["target_hitpoints"]) : 4096L;

			if(CanLoadFinalLayout() && mLevelDetails.ContainsKey("target_hitpoints_final")){
				retVal = Convert.ToInt64(mLevelDetails["target_hitpoints_final"]);
				if(retVal <= 0)
				{
					retVal = mLevelDetails.ContainsKey("target_hitpoints") ? Convert.ToInt64(mLevelDetails["target_hitpoints"]) : 4096L;
				}
				overridenWithFinalLayout = true;
			}

			if( IsChefUpgradeLevel() && !overridenWithFinalLayout){//safeGuard
				//No need to check this everywhere , lets dynamically check before accessing this method itself
				//As soon as we enter level if upgrade did not happen , then we will not change chefID and commit , that is it
				//this method will be accssessed afterwards with the same chefId , no point in checking which is the default chef , when you access
				//base it from  the same day scenairo, which for sure sepcifies that it got updated

				bool arePrimaryChefsUpgraded = false;
				arePrimaryChefsUpgraded = RYUserConfigManager.SharedInstance().AreChefsUpgradeAsExpected(GetUpgradeCheckChefIDs(), m_currentLevel);
				if(arePrimaryChefsUpgraded){
					int discountPercentage = GetHitPointReductionPercentage();
					if(retVal <= 0){
						retVal = 0;//check the lvl 220 , in ralvevio PLAY tbale without banker, it would break
					}
					// The discount is applied through a float product and truncated toward zero:
					// 5000 at 20% gives 4000, and 999 at 15% gives 849.15, stored as 849.
					retVal = (long)(retVal*( 1 - discountPercentage / 100f ));
				}
			}
			if(retVal <= 0){
				retVal = 0;
			}
		}else{
			retVal = 4096L;
		}
		return retVal;
	}
	/// <summary>
	/// True only on a chef-upgrade level whose listed chefs pass the upgrade check for
	/// m_currentLevel, the same check that enables the hit-point discount.
	/// </summary>
	public bool CanShowChefUpgradeTutorial(){
		bool retVal = false;
		if(IsChefUpgradeLevel()){
			retVal = RYUserConfigManager.SharedInstance().AreChefsUpgradeAsExpected(GetUpgradeCheckChefIDs(),m_currentLevel);
		}
		return retVal;
	}
#region stickPart
	
	
	/// <summary>
	/// Vertical sticks are read 8 values per row into a 7×8 array, one column more than the grid's
	/// seven. A non-empty vertical_sticks_layout_final replaces the list once the final layout is
	/// active. Returns null when the level has no stick data.
	/// </summary>
	private int[,] getCompleteVerticalSticksLayout(int inLevel){
		if( m_currentLevel == -1 || (m_currentLevel != inLevel)){
			updateDetails(inLevel);
		}
		List<System.Object> gridInfo = null;
		try{
			gridInfo = mLevelDetails["vertical_sticks_layout"] as List<System.Object>;

			if(CanLoadFinalLayout() && mLevelDetails != null && mLevelDetails.ContainsKey("vertical_sticks_layout_final")){
				List<System.Object> gridInfoFinal = mLevelDetails["vertical_sticks_layout_final"] as List<System.Object>;
				if(gridInfoFinal != null && gridInfoFinal.Count > 0){
					gridInfo = gridInfoFinal;
				}
			}
		}
		catch{
		}

		// Positions beyond the list stay 0; the entry at index 10 lands at row 1, column 2.
		int [,] retVal = new int[7,8];
		int level = 0;
		int index = 0;
		if(gridInfo != null){
			for (int i = 0; i < gridInfo.Count; i++) {
				level = i / 8;
				index = i % 8;
				int cellNumber = Convert.ToInt32(gridInfo[i]);
				retVal[level,index] = cellNumber;
				retVal[level,index] = cellNumber;
			}
			
		}else{
			retVal = null;
		}

		return retVal;
	}

	/// <summary>
	/// Horizontal counterpart: values are read 7 per row into an 8×7 array, one row more than the
	/// grid's seven, with the same final-layout override and null when absent.
	/// </summary>
	private int[,] getCompleteHorizontalSticksLayout(int inLevel){
		if( m_currentLevel == -1 || (m_currentLevel != inLevel)){
			updateDetails(inLevel);
		}
		List<System.Object> gridInfo = null;
		try{
			gridInfo = mLevelDetails["horizontal_sticks_layout"] as List<System.Object>;
			
			if(CanLoadFinalLayout() && mLevelDetails != null && mLevelDetails.ContainsKey("horizontal_sticks_layout_final")){
				List<System.Object> gridInfoFinal = mLevelDetails["horizontal_sticks_layout_final"] as List<System.Object>;
				if(gridInfoFinal != null && gridInfoFinal.Count > 0){
					gridInfo = gridInfoFinal;
				}
			}

		}catch{
		}
		
		// Here the entry at index 10 lands at row 1, column 3, since each row holds 7 values.
		int [,] retVal = new int[8,7];
		int level = 0;
		int index = 0;
		if(gridInfo != null){
			for (int i = 0; i < gridInfo.Count; i++) {
				level = i / 7;
				index = i % 7;
				int cellNumber = Convert.ToInt32(gridInfo[i]);
				retVal[level,index] = cellNumber;
				retVal[level,index] = cellNumber;
			}
			
		}
		else{
			retVal = null;
		}
		return retVal;
	}

	/// <summary>
	/// grid_color enum, eNormalBlue when missing or unconvertible.
	/// </summary>
	public GridColor getGridColorForLevel(int level){
		GridColor gridColor = GridColor.eNormalBlue;
		
		try{
			gridColor = (GridColor)Convert.ToInt32(mLevelDetails["grid_color"]);
		} catch {
		}

		return gridColor;
	}

	/// <summary>
	/// Themes change every 20 levels: levels 1–20 use the first entry of the theme display order,
	/// and levels 21–40 use the second. A level past the end of the list gets eGrass.
	/// </summary>
	public GridTheme getGridThemeForLevel(int level){
		List<int> displayOrder = RYConfigManager.SharedInstance().getThemeDisplayOrder();
		int themeIndex = (level - 1) / 20;
		GridTheme retVal = GridTheme.eGrass;

		if(displayOrder.Count > themeIndex){
			retVal = (GridTheme)displayOrder[themeIndex];
		}

		return retVal;
	}

	/// <summary>
	/// Swaps a themed blocker for its counterpart in the grid theme. Each theme has a two-entry
	/// table, a blocker's offset is its position in the first table that contains it, and the
	/// blocker is replaced by the entry at that offset in the target theme's table. eGarabage
	/// (offset 1 in the normal table) becomes eDesert on a desert grid, and eGarden becomes
	/// eWaterSink4 on a normal grid. eGrinder is convertible but in no table, so it comes back
	/// unchanged.
	/// </summary>
	public IngredientBlockers getBlockerIdForTheme(IngredientBlockers blockerId, GridTheme gridTheme){
		IngredientBlockers retVal = blockerId;
		bool canProceedWithConverting = false;

		IngredientBlockers[] convertibleBlockers = {IngredientBlockers.eWaterSink4,IngredientBlockers.eGarabage,IngredientBlockers.eDesert,IngredientBlockers.eGarden,IngredientBlockers.eGrinder};
		for (int i = 0; i < convertibleBlockers.Length; i++) {
			if (convertibleBlockers[i] == blockerId) {
				canProceedWithConverting = true;
				break;
			}
		}
		
		if( canProceedWithConverting ){
			IngredientBlockers[] garden = {IngredientBlockers.eGarden,IngredientBlockers.eGarden};
			IngredientBlockers[] desert = {IngredientBlockers.eDesert,IngredientBlockers.eDesert};
			IngredientBlockers[] normal = {IngredientBlockers.eWaterSink4,IngredientBlockers.eGarabage};
			GridTheme themeOfBlocker = GridTheme.eGrass;

			//below alot of variables are used for understanding purpose, but can be removed to just one int
			int blockerOffset = -1;
			bool isGardenBlocker = false;
			bool isDesertBlocker = false;
			bool isNormalBlocker = false;
			if(blockerOffset == -1){
				for (int i = 0; i < garden.Length; i++) {
				if (garden[i] == blockerId) {
					blockerOffset = i;
					isGardenBlocker = true;
					break;
				}
	    	 }}	
			
			if(blockerOffset == -1){
				for (int i = 0; i < desert.Length; i++) {
					if (desert[i] == blockerId) {
						blockerOffset = i;
						isDesertBlocker = true;
						break;
					}
				}}
			
			if(blockerOffset == -1){
				for (int i = 0; i < normal.Length; i++) {
					if (normal[i] == blockerId) {
						blockerOffset = i;
						isNormalBlocker = true;
						break;
					}
				}}
			
			if(isGardenBlocker){
				themeOfBlocker = GridTheme.eGrass;
			}else if (!isDesertBlocker && !isNormalBlocker){
				themeOfBlocker = GridTheme.eGrass;
			}
			
			if(themeOfBlocker != gridTheme && blockerOffset != -1){
				switch(gridTheme){
				case GridTheme.eGrass:
					retVal = garden[blockerOffset];
					break;
				case GridTheme.eDesert:
					retVal = desert[blockerOffset];
					break;
				case GridTheme.eNormal:
					retVal = normal[blockerOffset];
					break;
				default:
					break;
				}
			}else{
			}
		}
		else{
		}
		return retVal;
	}
	#endregion
	// will not add this to temporary objects , it adds overhead to managegd languges ,level config manager is HUGE speacilly for this game
	// as suggested by above line will write all the conditions in separate file for ryloader , that will be clean and good approach
	public GridStyle getCurrentGridStyle() {
		// grid_style enum, eThemeBased when missing. Theme-based levels map target blockers
		// through getBlockerIdForTheme.
		GridStyle gridColor = GridStyle.eThemeBased;
		try{
			gridColor = (GridStyle)Convert.ToInt32(mLevelDetails[gridStyleKey]);
		} catch {
		}
		return gridColor;
	}


	/// <summary>
	/// Reads large_blocker_layout as entries 7 per row. Only numbers stored as long count as
	/// numbers: 0 becomes null and any other number the boxed int -1. The trimming in
	/// getLargeBlockerLayoutForLevel keeps null positions and treats boxed ints as empty.
	/// Dictionaries become RYLargeBlockerDetails, with id, count and strength required, and
	/// collectible type, orders and size (eTwoTwo by default) optional. Returns null when the key
	/// is missing.
	/// </summary>
	private object[,] getCompleteLargeBlockerLayOut(int inLevel){
		if( m_currentLevel == -1 || (m_currentLevel != inLevel)){
			updateDetails(inLevel);
		}
		
		List<System.Object> gridInfo = null;
		try{
			gridInfo = mLevelDetails["large_blocker_layout"] as List<System.Object>;

			
		}
		catch{
		}

		
		if(gridInfo != null){
			object [,] retVal = new object[7,7];
			
			int level = 0;
			int index = 0;
			for (int i = 0; i < gridInfo.Count; i++) {
				System.Object byObject = gridInfo[i];
				RYLargeBlockerDetails blocker = null;
				level = i / 7;
				index = i % 7;

				if(byObject != null && byObject.GetType() == typeof(long)){
					int byNumber = Convert.ToInt32(byObject);
					
					if (byNumber == 0) {                        
						retVal[level,index] = null;
					}else{
						retVal[level,index] = -1;
					}
				}else{
					if(byObject == null){
					}else{
						Dictionary<String,System.Object> infoDic = byObject as Dictionary<string,System.Object>; 

						// The id and the collectible type are read through UInt32 before the enum
						// cast.
						IngredientBlockers matchTag = (IngredientBlockers)(System.Convert.ToUInt32(infoDic["id"]));
						int count = Convert.ToInt32(infoDic["count"]);
						int strength = Convert.ToInt32(infoDic["strength"]);
						IngredientsType collType = IngredientsType.eNone;
						List<System.Object> itemOrder = null;
						List<System.Object> blockerOrder = null;
						List<System.Object> blockerStrengthOrder = null;
						if(infoDic.ContainsKey("collectible_type")){
							collType = (IngredientsType)(System.Convert.ToUInt32(infoDic["collectible_type"]));
						}
						if(infoDic.ContainsKey("ing_order")){
							itemOrder = infoDic["ing_order"] as List<System.Object>;
						}
						if(infoDic.ContainsKey("btl_order")){
							blockerOrder = infoDic["btl_order"] as List<System.Object>;
						}
						if(infoDic.ContainsKey("btl_str_order")){
							blockerStrengthOrder = infoDic["btl_str_order"] as List<System.Object>;
						}
						LargeBlockerSize bSize = LargeBlockerSize.eTwoTwo;
						if(infoDic.ContainsKey("sz"))
						{
							bSize = (LargeBlockerSize)Convert.ToInt32(infoDic["sz"]);
						}
						blocker = new RYLargeBlockerDetails(matchTag,strength,count,collType,itemOrder,blockerOrder,blockerStrengthOrder,bSize);
						retVal[level,index] = blocker;
					}
				}
			}
			
			return retVal;
		}
		
		return null;
	}

	/// <summary>
	/// Same entry scheme as getCompleteLargeBlockerLayOut, applied to hidden_layout and building
	/// RYHiddenObjectDetail from id and count.
	/// </summary>
	private object[,] getCompleteHiddenObjectCellLayOut(int inLevel){
		if( m_currentLevel == -1 || (m_currentLevel != inLevel)){
			updateDetails(inLevel);
		}
		
		List<System.Object> gridInfo = null;
		try{
			gridInfo = mLevelDetails["hidden_layout"] as List<System.Object>;
			
			
		}
		catch{
		}
		
		
		if(gridInfo != null){
			object [,] retVal = new object[7,7];
			
			int level = 0;
			int index = 0;
			for (int i = 0; i < gridInfo.Count; i++) {
				System.Object byObject = gridInfo[i];
				RYHiddenObjectDetail hiddenObject = null;
				level = i / 7;
				index = i % 7;
				
				if(byObject != null && byObject.GetType() == typeof(long)){
					int byNumber = Convert.ToInt32(byObject);
					
					if (byNumber == 0) {                        
						retVal[level,index] = null;
					}else{
						retVal[level,index] = -1;
					}
				}else{
					if(byObject == null){
					}else{
						Dictionary<String,System.Object> infoDic = byObject as Dictionary<string,System.Object>; 
						
						HiddenObjectTypes matchTag = (HiddenObjectTypes)(System.Convert.ToUInt32(infoDic["id"]));
						int count = Convert.ToInt32(infoDic["count"]);
						hiddenObject = new RYHiddenObjectDetail(matchTag,count);
						retVal[level,index] = hiddenObject;
					}
				}
			}
			
			return retVal;
		}
		
		return null;
	}

	/// <summary>
	/// balancing_method as an enum, eDefault when the key is absent.
	/// </summary>
	private BalancinMethods getCurrentBalancingMethod(){
		BalancinMethods retVal = BalancinMethods.eDefault;
		if(mLevelDetails.ContainsKey("balancing_method")){
			retVal = (BalancinMethods)Convert.ToInt32(mLevelDetails["balancing_method"]);
		}
		
		return retVal;
	}

	/// <summary>
	/// Rebuilds the cached cell layout for the loaded level without a full reload, so a switch to
	/// cell_layout_final after failures are recorded can be picked up. Row and column counts are
	/// not recomputed.
	/// </summary>
	public void ForceUpdateGridConfigData(){
		getIntialCellLayoutForLevelFromConfig(m_currentLevel);
	}

	/// <summary>
	/// Reads cell_layout, or a non-empty cell_layout_final once the final layout is active, as
	/// entries 7 per row. null stays null, and any long, including 0 unlike in the large-blocker
	/// layout, becomes the boxed int -1 marker for an empty position. Each dictionary becomes an
	/// RYCellDetails: blocker_strength, collectible, booster and ingredient_type must be present,
	/// and the per-blocker extras take defaults when absent.
	/// </summary>
	private object[,] getCompleteCellLayOut(int inLevel){
		if( m_currentLevel == -1 || (m_currentLevel != inLevel)){
			updateDetails(inLevel);
		}
		
		List<System.Object> gridInfo = null;
		try{
			gridInfo = mLevelDetails["cell_layout"] as List<System.Object>;//cell layout

			if(CanLoadFinalLayout() && mLevelDetails != null && mLevelDetails.ContainsKey("cell_layout_final")){
				List<System.Object> gridInfoFinal = mLevelDetails["cell_layout_final"] as List<System.Object>;
				if(gridInfoFinal != null && gridInfoFinal.Count > 0){
					gridInfo = gridInfoFinal;
				}
			}
		
		}
		catch{
		}
		
		if(gridInfo != null){
			object [,] retVal = new object[7,7];

			int level = 0;
			int index = 0;
			for (int i = 0; i < gridInfo.Count; i++) {
				System.Object byObject = gridInfo[i];
				RYCellDetails cell_detail = null;
				level = i / 7;
				index = i % 7;

				if(byObject == null){
					retVal[level,index] = cell_detail;
				}
				else if(byObject.GetType() == typeof(long)){
						retVal[level,index] = -1;
				}else {
					if(byObject == null){
					}else{
						Dictionary<String,System.Object> infoDic = byObject as Dictionary<string,System.Object>; 
						IngredientBlockers blockerType = (IngredientBlockers)System.Convert.ToInt32(infoDic[ingredientBlockerTypeKey]);
						ColorEaterData colorEaterData = new ColorEaterData();
						PlantData plantDetails = new PlantData();
						ChocolateEaterData chocolateEaterData = new ChocolateEaterData();
						int bunnyJumpMoves = 0;
						int honeyStrength = 0;
						// Colour eaters start with their move countdown equal to the jump
						// interval.
						if(blockerType == IngredientBlockers.eColorEater || blockerType == IngredientBlockers.eSelfSameColorEater){
							int moveJump = 1;
							int cellEaten = 1;
								if(infoDic.ContainsKey(kMovesToJump)){
									moveJump = Convert.ToInt32(infoDic[kMovesToJump]);
								}
								if(infoDic.ContainsKey(kMaxCells)){
									cellEaten = Convert.ToInt32(infoDic[kMaxCells]);
								}

							colorEaterData.m_movesToJump = moveJump;
							colorEaterData.m_remainingIngredientLeftToEat = cellEaten;
							colorEaterData.m_remainingMovesToBlockerUpdate = moveJump;

						}else if(blockerType == IngredientBlockers.ePlant || blockerType == IngredientBlockers.eBreadToaster || blockerType == IngredientBlockers.ePopCornMachine){
							// Plants, toasters and popcorn machines spawn the cell's
							// ingredient_type, 3 pieces unless set. Strength is 3, except 1 for
							// the toaster.
							int ingToSpawn = 3;
							if(infoDic.ContainsKey(kIngredientToSpawn)){
								ingToSpawn = Convert.ToInt32(infoDic[kIngredientToSpawn]);
							}
							plantDetails.m_ingredientType = (IngredientsType)Convert.ToInt32(infoDic[ingredientTypeKey]);
							plantDetails.m_totalStrength = 3;
							if(blockerType == IngredientBlockers.eBreadToaster)
							{
								plantDetails.m_totalStrength = 1;
							}else if(blockerType == IngredientBlockers.ePopCornMachine)
							{
								plantDetails.m_totalStrength = 3;
							}
							plantDetails.m_totalTomatoToSpawn = ingToSpawn;
						}else if(blockerType == IngredientBlockers.eChocolateMonster)
						{
							int maxChocolate = 3;
							if(infoDic.ContainsKey(kMaxChocolateCount)){
								maxChocolate = Convert.ToInt32(infoDic[kMaxChocolateCount]);
							}
							chocolateEaterData.m_maxChocolateToEat = maxChocolate;
						}else if(blockerType == IngredientBlockers.eJumpingChocolateMonster)
						{
							int maxChocolate = 3;
							// The jumping monster's remaining adjacent-match count starts at its
							// awake match count.
							int awakeMatchCount = 1;
							if(infoDic.ContainsKey(kMaxChocolateCount)){
								maxChocolate = Convert.ToInt32(infoDic[kMaxChocolateCount]);
							}
							if(infoDic.ContainsKey(kAwakeMatchCount)){
								awakeMatchCount = Convert.ToInt32(infoDic[kAwakeMatchCount]);
							}
							chocolateEaterData.m_maxChocolateToEat = maxChocolate;
							chocolateEaterData.m_awakeMatchCount = awakeMatchCount;
							chocolateEaterData.m_AwakeAdjacentMatchLeft = awakeMatchCount;
						}else if(blockerType == IngredientBlockers.eJumpingBunny){
							bunnyJumpMoves = 3;
							if(infoDic.ContainsKey(kBunnyJumpMoves)){
								bunnyJumpMoves = Convert.ToInt32(infoDic[kBunnyJumpMoves]);
								
							}
						}else if(blockerType == IngredientBlockers.eHoneyJar){
							honeyStrength = 1;
							if(infoDic.ContainsKey(kHoneyStrength)){
								honeyStrength = Convert.ToInt32(infoDic[kHoneyStrength]);
								
							}							
						}
						int trackId = 0;
						if(infoDic.ContainsKey("track_id"))
						{
							trackId = Convert.ToInt32(infoDic["track_id"]);
						}
						int blockerStrength = Convert.ToInt32(infoDic[blockerStrengthKey]);
						int boosterStrength = 0;
						if(infoDic.ContainsKey(boosterStrengthKey) && infoDic[boosterStrengthKey] != string.Empty ){
							boosterStrength = Convert.ToInt32(infoDic[boosterStrengthKey]);
						}
						int portalId = 0;
						CellPortalType portalType = CellPortalType.eNone;
						// Portal fields are read only when the level sets portal_cells_exists;
						// otherwise every cell gets eNone and id 0.
						if(IsPortalCellsAvailable()){
							if(infoDic.ContainsKey(portalTypeKey) && infoDic[portalTypeKey] != string.Empty ){
								portalType = (CellPortalType)Convert.ToInt32(infoDic[portalTypeKey]);
							}
							if(infoDic.ContainsKey(portalIdKey) && infoDic[portalIdKey] != string.Empty ){
								portalId = Convert.ToInt32(infoDic[portalIdKey]);
							}
						}

						IngredientBlockers spawnId = IngredientBlockers.eNone;
						if(infoDic.ContainsKey("spwn_t"))
						{
							spawnId = (IngredientBlockers)Convert.ToInt32(infoDic["spwn_t"]);
						}

						cell_detail = new RYCellDetails((IngredientsType)Convert.ToInt32(infoDic[ingredientTypeKey]),blockerType,blockerStrength,Convert.ToInt32(infoDic[collectibleKey]),Convert.ToInt32(infoDic[boosterKey]),
						                               boosterStrength,colorEaterData,plantDetails,chocolateEaterData,trackId,portalType,portalId,spawnId,bunnyJumpMoves,honeyStrength);
						retVal[level,index] = cell_detail;
					}
				}
			}
			
			return retVal;
		}
		
		return null;
	}

	/// <summary>
	/// grid_layout, or a non-empty grid_layout_final once the final layout is active, as integers 7
	/// per row, where -1 marks a position with no cell. Unlike the other layout readers this one
	/// has no try, so missing data throws to the caller.
	/// </summary>
	private int[,] getCompleteLayOut(int inLevel){

		if( m_currentLevel == -1 || (m_currentLevel != inLevel)){
			updateDetails(inLevel);
		}
		List<System.Object> gridInfo = mLevelDetails["grid_layout"] as List<System.Object>;

		if(CanLoadFinalLayout() && mLevelDetails != null && mLevelDetails.ContainsKey("grid_layout_final")){
			List<System.Object> gridInfoFinal = mLevelDetails["grid_layout_final"] as List<System.Object>;
			if(gridInfoFinal != null && gridInfoFinal.Count > 0){
				gridInfo = gridInfoFinal;
			}
		}
		int [,] retVal = new int[7,7];
		int level = 0;
		int index = 0;
		for (int i = 0; i < gridInfo.Count; i++) {
			level = i / 7;
			index = i % 7;
			int cellNumber = Convert.ToInt32(gridInfo[i]);
			retVal[level,index] = cellNumber;
			retVal[level,index] = cellNumber;
		}
		
		return retVal;
	}

	/// <summary>
	/// tracks or tracks_final, with the same override rule. With no data a 7×7 grid of zeros is
	/// used, so the result always exists.
	/// </summary>
	private int[,] getCompleteTrackLayOut(){
		List<System.Object> gridInfo = null;
		try{
		
			gridInfo = mLevelDetails["tracks"] as List<System.Object>;
			
			if(CanLoadFinalLayout() && mLevelDetails != null && mLevelDetails.ContainsKey("tracks_final")){
				List<System.Object> gridInfoFinal = mLevelDetails["tracks_final"] as List<System.Object>;
				if(gridInfoFinal != null && gridInfoFinal.Count > 0){
					gridInfo = gridInfoFinal;
				}
			}
		}
		catch{
		}

		if(gridInfo == null || gridInfo.Count == 0){
			gridInfo = new List<System.Object>();
			for (int i = 0; i < 49; i++) {
				gridInfo.Add(0);
			}
		}
	
		int [,] retVal = new int[7,7];
		int level = 0;
		int index = 0;
		for (int i = 0; i < gridInfo.Count; i++) {
			level = i / 7;
			index = i % 7;
			int cellNumber = Convert.ToInt32(gridInfo[i]);
			retVal[level,index] = cellNumber;
			retVal[level,index] = cellNumber;
		}
		
		return retVal;
	}

	/// <summary>
	/// Horizontal sticks trimmed to the grid: rowCount + 1 rows by colCount columns. Rows of the
	/// raw 8×7 array are copied starting at the first row holding any value other than -1, then
	/// columns starting at the first non-empty column. Rows and columns beyond the counts are cut,
	/// positions never filled stay 0, and the result is null when the level has no horizontal
	/// sticks.
	/// </summary>
	public int[,] getTheHorizontalStickForLevel(int inLevel){
		if( m_currentLevel == -1 || (m_currentLevel != inLevel)){
			updateDetails(inLevel);
		}

		int[,] tempHorizontalStick = getCompleteHorizontalSticksLayout(inLevel);
		
		int rowCount = gridMaxRowCount(inLevel) + 1;
		int colCount = gridMaxColumnCount(inLevel);
		int [,] horizontalStick = new int[rowCount,colCount];
		if(tempHorizontalStick != null){
			
			int [,] tempHrztlStickrows = new int[rowCount,7];
			int hrtlLvl = 0;
			int hrtlIndx = 0;
			// If the first non-empty row leaves fewer rows than needed, the copy runs again from
			// the same row until rowCount rows are filled.
			while (hrtlLvl < 8 && hrtlIndx < rowCount) {
				bool hrtlStckExist = false;
				for (int hrtlIndex = 0; hrtlIndex < 7; hrtlIndex++) {
					if (tempHorizontalStick[hrtlLvl, hrtlIndex] != -1) {
						hrtlStckExist = true;
						break;
					}
				}
				
				if (hrtlStckExist) {
					for (int hrtlIndex = hrtlLvl; hrtlIndex < 8; hrtlIndex++) {
						if (hrtlIndx < rowCount) {
							for (int subIndex = 0; subIndex < 7; subIndex++) {
								tempHrztlStickrows[hrtlIndx,subIndex] = tempHorizontalStick[hrtlIndex,subIndex];
							}
							hrtlIndx++;
						}
					}        
				}else {
					hrtlLvl++;
				}
				
				
			}
			int hrztlLvl = 0;
			int hrztlIndx = 0;
			while (hrztlLvl < 8 && hrztlIndx < colCount) {
				bool hrztlStckExist = false;
				for (int rwColumn = 0; rwColumn < rowCount; rwColumn++) {
					if (tempHrztlStickrows[rwColumn, hrztlLvl] != -1) {
						hrztlStckExist = true;
						break;
					}
				}
				
				if (hrztlStckExist) {
					for (int rwIndex = hrztlLvl; rwIndex < 8; rwIndex++) {
						if (hrztlIndx < colCount) {
							for (int colIndex = 0; colIndex < rowCount; colIndex++) {
								horizontalStick[colIndex,hrztlIndx] = tempHrztlStickrows[colIndex,rwIndex];
							}
							hrztlIndx++;
						}
					}        
				}else {
					hrztlLvl++;
				}
			}
			
		}else {
			horizontalStick = null;//if there is no stick in any level
		}
		
		
		
		return horizontalStick;
	}
	
	/// <summary>
	/// Vertical counterpart: rowCount rows by colCount + 1 columns, trimmed in the same way from
	/// the raw 7×8 array.
	/// </summary>
	public int[,] getTheVerticalStickForLevel(int inLevel){
		
		
		if( m_currentLevel == -1 || (m_currentLevel != inLevel)){
			updateDetails(inLevel);
		}
		int[,] tempVerticalStick = getCompleteVerticalSticksLayout(inLevel);
		
		int rowCount = gridMaxRowCount(inLevel);
		int colCount = gridMaxColumnCount(inLevel) + 1;
		int [,] verticalStick = new int[rowCount,colCount];
		if(tempVerticalStick != null){
			
			int [,] tempVrtlStckclmns = new int[rowCount,8];
			int vrtlRwLvl = 0;
			int vrtlRwIndx = 0;
			while (vrtlRwLvl < 7 && vrtlRwIndx < rowCount) {
				bool vrtlStckExist = false;
				for (int vrtlRwIndex = 0; vrtlRwIndex < 8; vrtlRwIndex++) {
					if (tempVerticalStick[vrtlRwLvl, vrtlRwIndex] != -1) {
						vrtlStckExist = true;
						break;
					}
				}
				
				if (vrtlStckExist) {
					for (int vrtlRwIndex = vrtlRwLvl; vrtlRwIndex < 7; vrtlRwIndex++) {
						if (vrtlRwIndx < rowCount) {
							for (int vrtlSubIndex = 0; vrtlSubIndex < 8; vrtlSubIndex++) {
								tempVrtlStckclmns[vrtlRwIndx,vrtlSubIndex] = tempVerticalStick[vrtlRwIndex,vrtlSubIndex];
							}
							vrtlRwIndx++;
						}
					}        
				}
				else {
					vrtlRwLvl++;
				}
			}
			int vrtlclmnLvl = 0;
			int vrtlclmnIndx = 0;
			while (vrtlclmnLvl < 7 && vrtlclmnIndx < colCount) {
				bool vrtlclmnStckExist = false;
				for (int vrtlclmnColumn = 0; vrtlclmnColumn < rowCount; vrtlclmnColumn++) {
					if (tempVrtlStckclmns[vrtlclmnColumn, vrtlclmnLvl] != -1) {
						vrtlclmnStckExist = true;
						break;
					}
				}
				
				if (vrtlclmnStckExist) {
					for (int vrtlclmnIndex = vrtlclmnLvl; vrtlclmnIndex < 8; vrtlclmnIndex++) {
						if (vrtlclmnIndx < colCount) {
							for (int vrtlColIndex = 0; vrtlColIndex < rowCount; vrtlColIndex++) {
								verticalStick[vrtlColIndex,vrtlclmnIndx] = tempVrtlStckclmns[vrtlColIndex,vrtlclmnIndex];
							}
							vrtlclmnIndx++;
						}
					}        
				} else {
					vrtlclmnLvl++;
				}
			}
			
		}else {
			verticalStick = null;//if there is no stick in any level
		}
		
		return verticalStick;
	}

	/// <summary>
	/// Large blockers are trimmed like the grid. Rows and columns are kept from the first one that
	/// holds a null or a detail object; boxed int markers and nulls then both come out as null,
	/// leaving RYLargeBlockerDetails only where a blocker was set.
	/// </summary>
	public RYLargeBlockerDetails[,] getLargeBlockerLayoutForLevel(int inLevel){
		if( m_currentLevel == -1 || (m_currentLevel != inLevel)){
			updateDetails(inLevel);
		}

		object [,] largeBlockerDetailsArrayTemp = getCompleteLargeBlockerLayOut(inLevel);
		if(largeBlockerDetailsArrayTemp != null){

			int rowCount = gridMaxRowCount(inLevel);
			int colCount = gridMaxColumnCount(inLevel);
			
			object [,] tempHrztlStickrows = new object[rowCount,7];
			int hrtlLvl = 0;
			int hrtlIndx = 0;
			while (hrtlLvl < 7 && hrtlIndx < rowCount) {
				bool hrtlStckExist = false;
				for (int hrtlIndex = 0; hrtlIndex < 7; hrtlIndex++) {
					// A row is kept if any position is null or a detail object; rows made only of
					// boxed int markers are skipped.
					if (largeBlockerDetailsArrayTemp[hrtlLvl, hrtlIndex] == null || largeBlockerDetailsArrayTemp[hrtlLvl, hrtlIndex].GetType() != typeof(int)) {
						hrtlStckExist = true;
						break;
					}
				}
				
				if (hrtlStckExist) {
					for (int hrtlIndex = hrtlLvl; hrtlIndex < 7; hrtlIndex++) {
						if (hrtlIndx < rowCount) {
							for (int subIndex = 0; subIndex < 7; subIndex++) {
								tempHrztlStickrows[hrtlIndx,subIndex] = largeBlockerDetailsArrayTemp[hrtlIndex,subIndex];
							}
							hrtlIndx++;
						}
					}        
				}else {
					hrtlLvl++;
				}
				
				
			}
			object [,] horizontalStick = new object[rowCount,colCount];
			int hrztlLvl = 0;
			int hrztlIndx = 0;
			while (hrztlLvl < 7 && hrztlIndx < colCount) {
				bool hrztlStckExist = false;
				for (int rwColumn = 0; rwColumn < rowCount; rwColumn++) {
					if (tempHrztlStickrows[rwColumn, hrztlLvl] == null || tempHrztlStickrows[rwColumn, hrztlLvl].GetType() != typeof(int)) {
						hrztlStckExist = true;
						break;
					}
				}
				
				if (hrztlStckExist) {
					for (int rwIndex = hrztlLvl; rwIndex < 7; rwIndex++) {
						if (hrztlIndx < colCount) {
							for (int colIndex = 0; colIndex < rowCount; colIndex++) {
								horizontalStick[colIndex,hrztlIndx] = tempHrztlStickrows[colIndex,rwIndex];
							}
							hrztlIndx++;
						}
					}        
				}else {
					hrztlLvl++;
				}
			}
			
			RYLargeBlockerDetails[,] retData = new RYLargeBlockerDetails[rowCount,colCount];
			for (int row = 0; row < rowCount; row++) {
				for (int column = 0; column < colCount; column++) {
					RYLargeBlockerDetails temp = null;
					if (horizontalStick[row,column] == null || horizontalStick[row,column].GetType() == typeof(int)) {
						temp = null;
					}else {
						temp = (RYLargeBlockerDetails)horizontalStick[row,column];
					}
					retData[row,column] = temp;
				}
			}
			return retData;
		}
		return null;
	}

	/// <summary>
	/// Same trimming for hidden objects, returning RYHiddenObjectDetail where one is set and null
	/// elsewhere.
	/// </summary>
	public RYHiddenObjectDetail[,] getHiddenObjectForLevel(int inLevel){
		if( m_currentLevel == -1 || (m_currentLevel != inLevel)){
			updateDetails(inLevel);
		}
		
		object [,] hiddenObjectArrayTemp = getCompleteHiddenObjectCellLayOut(inLevel);
		if(hiddenObjectArrayTemp != null){
			
			int rowCount = gridMaxRowCount(inLevel);
			int colCount = gridMaxColumnCount(inLevel);
			
			object [,] tempHrztlStickrows = new object[rowCount,7];
			int hrtlLvl = 0;
			int hrtlIndx = 0;
			while (hrtlLvl < 7 && hrtlIndx < rowCount) {
				bool hrtlStckExist = false;
				for (int hrtlIndex = 0; hrtlIndex < 7; hrtlIndex++) {
					if (hiddenObjectArrayTemp[hrtlLvl, hrtlIndex] == null || hiddenObjectArrayTemp[hrtlLvl, hrtlIndex].GetType() != typeof(int)) {
						hrtlStckExist = true;
						break;
					}
				}
				
				if (hrtlStckExist) {
					for (int hrtlIndex = hrtlLvl; hrtlIndex < 7; hrtlIndex++) {
						if (hrtlIndx < rowCount) {
							for (int subIndex = 0; subIndex < 7; subIndex++) {
								tempHrztlStickrows[hrtlIndx,subIndex] = hiddenObjectArrayTemp[hrtlIndex,subIndex];
							}
							hrtlIndx++;
						}
					}        
				}else {
					hrtlLvl++;
				}
				
				
			}
			object [,] horizontalStick = new object[rowCount,colCount];
			int hrztlLvl = 0;
			int hrztlIndx = 0;
			while (hrztlLvl < 7 && hrztlIndx < colCount) {
				bool hrztlStckExist = false;
				for (int rwColumn = 0; rwColumn < rowCount; rwColumn++) {
					if (tempHrztlStickrows[rwColumn, hrztlLvl] == null || tempHrztlStickrows[rwColumn, hrztlLvl].GetType() != typeof(int)) {
						hrztlStckExist = true;
						break;
					}
				}
				
				if (hrztlStckExist) {
					for (int rwIndex = hrztlLvl; rwIndex < 7; rwIndex++) {
						if (hrztlIndx < colCount) {
							for (int colIndex = 0; colIndex < rowCount; colIndex++) {
								horizontalStick[colIndex,hrztlIndx] = tempHrztlStickrows[colIndex,rwIndex];
							}
							hrztlIndx++;
						}
					}        
				}else {
					hrztlLvl++;
				}
			}
			
			RYHiddenObjectDetail[,] retData = new RYHiddenObjectDetail[rowCount,colCount];
			for (int row = 0; row < rowCount; row++) {
				for (int column = 0; column < colCount; column++) {
					RYHiddenObjectDetail temp = null;
					if (horizontalStick[row,column] == null) {
					}else {
						if(horizontalStick[row,column].GetType() == typeof(int)){
						}else {
							temp = (RYHiddenObjectDetail)horizontalStick[row,column];
						}
					}
					retData[row,column] = temp;
				}
			}
			return retData;
		}
		return null;
	}

	/// <summary>
	/// Returns the layout cached by the last updateDetails or ForceUpdateGridConfigData; inLevel
	/// does not trigger a reload.
	/// </summary>
	public RYCellDetails[,] getIntialCellLayoutForLevel(int inLevel){
		return mInitialGridLayout;
	}
	
	/// <summary>
	/// Trims the raw cell layout to the cached row and column counts and stores it in
	/// mInitialGridLayout. A row or column is kept from the first one holding a null or a cell
	/// detail, since only the boxed int markers count as empty. Cells only in rows 2–5 and columns
	/// 1–4 give a 4×4 result whose [0,0] is raw [2,1].
	/// </summary>
	private void getIntialCellLayoutForLevelFromConfig(int inLevel){
		
		object[,] tempCellDetails = getCompleteCellLayOut(inLevel);
		if(tempCellDetails != null){
			int rowCount = gridMaxRowCount(inLevel);
			int colCount = gridMaxColumnCount(inLevel);

			object[,] tempHrztlrowreadjustment = new object[rowCount,7];

			int hrizntlLvl = 0;
			int hrizntlIndx = 0;
			while (hrizntlLvl < 7 && hrizntlIndx < rowCount) {
				bool hrizntStckExist = false;
				for (int hrztlIndex = 0; hrztlIndex < 7; hrztlIndex++) {
					if (tempCellDetails[hrizntlLvl, hrztlIndex] == null || (tempCellDetails[hrizntlLvl, hrztlIndex].GetType() != typeof(int))) {
						hrizntStckExist = true;
						break;
					}
				}

				if (hrizntStckExist) {
					for (int hrztlIndex = hrizntlLvl; hrztlIndex < 7; hrztlIndex++) {
						if (hrizntlIndx < rowCount) {
							for (int rwIndex = 0; rwIndex < 7; rwIndex++) {
								tempHrztlrowreadjustment[hrizntlIndx,rwIndex] = tempCellDetails[hrztlIndex,rwIndex];
							}
							hrizntlIndx++;
						}
					}        
				}else {
					hrizntlLvl++;
				}
				
				
			}
			object [,] tempHrztlcolumnreadjustment = new object[rowCount,colCount];
			int hrztlLvl = 0;
			int hrztlIndx = 0;
			while (hrztlLvl < 7 && hrztlIndx < colCount) {
				bool hrztlStckExist = false;
				for (int rwColumn = 0; rwColumn < rowCount; rwColumn++) {
					if (tempHrztlrowreadjustment[rwColumn, hrztlLvl] == null || tempHrztlrowreadjustment[rwColumn, hrztlLvl].GetType() != typeof(int)) {
						hrztlStckExist = true;
						break;
					}
				}
				
				if (hrztlStckExist) {
					for (int rwIndex = hrztlLvl; rwIndex < 7; rwIndex++) {
						if (hrztlIndx < colCount) {
							for (int colIndex = 0; colIndex < rowCount; colIndex++) {
								tempHrztlcolumnreadjustment[colIndex,hrztlIndx] = tempHrztlrowreadjustment[colIndex,rwIndex];
							}
							hrztlIndx++;
						}
					}        
				}else {
					hrztlLvl++;
				}
			}

			mInitialGridLayout = new RYCellDetails[rowCount,colCount];
			for (int row = 0; row < rowCount; row++) {
				for (int column = 0; column < colCount; column++) {
					RYCellDetails temp = null;
					if (tempHrztlcolumnreadjustment[row,column] == null) {
					}else {
						if(tempHrztlcolumnreadjustment[row,column].GetType() == typeof(int)){
						}else {
							temp = (RYCellDetails)tempHrztlcolumnreadjustment[row,column];
						}
					}
					mInitialGridLayout[row,column] = temp;
				}
			}
		}else {
			mInitialGridLayout = null;
		}
	}

	/// <summary>
	/// Colour eaters due on this move from color_eaters_spawn_order, each entry repeated count
	/// times. Nothing is returned before the first move unless ignoreMovesMade is set. That flag
	/// returns every entry regardless of its move_spawn, which is how
	/// GetBlockersWhichAreAppearInThisLevel lists all of them.
	/// </summary>
	public List<ColorEaterSpawnInfo> getColorEatersToGenerate(bool ignoreMovesMade = false){
		string colorEatersSequence = "color_eaters_spawn_order";
		string kKeyStrength = "strength";
		string kMaxCellsKey = "max_cells";
		string kMovesToJumpKey = "move_jump";
		string keyMoveSpawn = "move_spawn";
		string keyIngredientType = "ingredient_type";
		string keyBlockerId = "blocker_id";
		string keyCount = "count";
		List<ColorEaterSpawnInfo> retVal = new List<ColorEaterSpawnInfo>();
		
		List<System.Object> sequenceList = null;
		try{
			sequenceList = mLevelDetails[colorEatersSequence] as List<System.Object>;
		}catch{
		}
		
		if( sequenceList != null ){
			if(ignoreMovesMade || RYGamePlayer.SharedInstance().TOTAL_MOVES_MADE > 0){
				for (int i = 0; i < sequenceList.Count; i++) {
					Dictionary<string,System.Object> currDic = sequenceList[i] as Dictionary<string,System.Object>;
					int moveSpawn = Convert.ToInt32(currDic[keyMoveSpawn]);
					int count = Convert.ToInt32(currDic[keyCount]);
					if(moveSpawn == RYGamePlayer.SharedInstance().TOTAL_MOVES_MADE || ignoreMovesMade){
						for (int j = 0; j < count; j++) {
							IngredientBlockers bk = (IngredientBlockers)Convert.ToInt32(currDic[keyBlockerId]);
							IngredientsType ing = (IngredientsType)Convert.ToInt32(currDic[keyIngredientType]);
							ColorEaterSpawnInfo info = new ColorEaterSpawnInfo(bk,Convert.ToInt32(currDic[kKeyStrength]),ing,Convert.ToInt32(currDic[kMovesToJumpKey]),Convert.ToInt32(currDic[kMaxCellsKey]),false);
							retVal.Add(info);
						}
					}
				}
			}
		}
		
		return retVal;
	}

	/// <summary>
	/// Raw dynamic_blockers list; null when missing or not a list.
	/// </summary>
	public List<System.Object> getDynamicBlockerConfig(){
		List<System.Object> sequenceList = null;
		try{
			sequenceList = mLevelDetails[dynamicBlockersKey] as List<System.Object>;
		}catch{
		}
		return sequenceList;
	}

	/// <summary>
	/// Sets id and count from the dynamic_blockers entry whose move equals TOTAL_MOVES_MADE, but
	/// only when the player is on pace: damage dealt must be at least the per-move share times
	/// moves made. With 1000 hit points over 20 moves the share is 50, so after move 4 at least 200
	/// must be dealt. The share is divided as integers before becoming a double, so 1000 over 30
	/// moves gives 33. If several entries match, the last one wins.
	/// </summary>
	public void getDynamicBlockerIdAndCount(out int id, out int count){
		id = -1;
		count = 1;
		List<System.Object> sequenceList = null;
		try{
			sequenceList = mLevelDetails[dynamicBlockersKey] as List<System.Object>;
		}catch{
		}
		
		if( sequenceList != null && RYGamePlayer.SharedInstance().TOTAL_MOVES_MADE > 0){
			long targetHp = GetTargetHitPoint();
			double HpPerMove = (targetHp) / getMovesCountForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
			double currentHp = targetHp - RYGamePlayer.SharedInstance().REMAINING_HITPOINTS;
			if(currentHp >= (HpPerMove * RYGamePlayer.SharedInstance().TOTAL_MOVES_MADE)){
				for (int i = 0; i < sequenceList.Count; i++) {
					List<System.Object> currDic = sequenceList[i] as List<System.Object>;
					int moveSpawn = Convert.ToInt32(currDic[1]);
					if(moveSpawn == RYGamePlayer.SharedInstance().TOTAL_MOVES_MADE){
						id = Convert.ToInt32(currDic[0]);
						count = Convert.ToInt32(currDic[2]);
					}
				}
			}else{
			}
		}else{
			id = -1;//-1 ---> no blocker, 0 ---> pop corn, 1 ----> random objects, 2 -----> toast, 3 ---> bomb
		}
	}
	
	/// <summary>
	/// Playable grid trimmed to the counted rows and columns. Leading rows and columns holding only
	/// -1 are skipped, then rowCount × colCount values are copied, so rows 2–5 and columns 1–4 of
	/// the raw grid become a 4×4 result. Interior rows that are all empty are kept, since only
	/// leading ones are skipped.
	/// </summary>
	public int[,] getTheGridForLevel(int inLevel){
		if( m_currentLevel == -1 || (m_currentLevel != inLevel)){
			updateDetails(inLevel);
		}
		int[,] tempGrid = getCompleteLayOut(inLevel);
		int rowCount = gridMaxRowCount(inLevel);
		int colCount = gridMaxColumnCount(inLevel);
		int [,] tempGridforCalculation = new int[rowCount,7];
		
		int tempLevel = 0;
		int tempIndex = 0;
		while (tempLevel < 7 && tempIndex < rowCount) {
			bool isCellPresent = false;
			for (int subIndex = 0; subIndex < 7; subIndex++) {
				if (tempGrid[tempLevel, subIndex] != -1) {
					isCellPresent = true;
					break;
				}
			}
			
			if (isCellPresent) {
				for (int index = tempLevel; index < 7; index++) {
					if (tempIndex < rowCount) {
						
						for (int subIndex = 0; subIndex < 7; subIndex++) {
							tempGridforCalculation[tempIndex,subIndex] = tempGrid[index,subIndex];
						}
						tempIndex++;
					}
				}        
			}else {
				tempLevel++;
			}
			
			
		}
		int[,] finalGrid = new int[rowCount,colCount];
		int finalGridLevel = 0;
		int finalGridIndex = 0;
		while (finalGridLevel < 7 && finalGridIndex < colCount) {
			bool isCellPresent = false;
			for (int subIndex = 0; subIndex < rowCount; subIndex++) {
				if (tempGridforCalculation[subIndex, finalGridLevel] != -1) {
					isCellPresent = true;
					break;
				}
			}
			
			if (isCellPresent) {
				for (int index = finalGridLevel; index < 7; index++) {
					if (finalGridIndex < colCount) {
						for (int subIndex = 0; subIndex < rowCount; subIndex++) {
							finalGrid[subIndex,finalGridIndex] = tempGridforCalculation[subIndex,index];
						}
						finalGridIndex++;
					}
				}        
			}else {
				finalGridLevel++;
			}
		}
		return finalGrid;
	}

	public void Dispose(){
		
	}


	/// <summary>
	/// Width from the first to the last column holding a value other than -1. Empty columns are
	/// counted off from the left and then from the right, so content in columns 1–4 gives 7 - 1 - 2
	/// = 4, and empty interior columns still count. It uses the final grid layout when active,
	/// which is why updateDetails caches max attempts before calling it.
	/// </summary>
	private int gridMaxColumnCountFromConfig(int level){
		if( m_currentLevel == -1 || (m_currentLevel != level)){
			updateDetails(level);
		}
		List<System.Object> gridInfo = mLevelDetails["grid_layout"] as List<System.Object>;//why is this not ingred_layout, because it is for cell
		if(CanLoadFinalLayout() && mLevelDetails != null && mLevelDetails.ContainsKey("grid_layout_final")){
			List<System.Object> gridInfoFinal = mLevelDetails["grid_layout_final"] as List<System.Object>;
			if(gridInfoFinal != null && gridInfoFinal.Count > 0){
				gridInfo = gridInfoFinal;
			}
		}
		// Holes are marked -1; positions the list does not cover stay 0 and count as occupied.
		int [,] retVal = new int[7,7];
		int levelNumber = 0;
		int indexNumber = 0;
		for (int i = 0; i < gridInfo.Count; i++) {
			levelNumber = i / 7;
			indexNumber = i % 7;
			int cellNumber = Convert.ToInt32(gridInfo[i]);
			retVal[levelNumber,indexNumber] = cellNumber;
			retVal[levelNumber,indexNumber] = cellNumber;
		}
		// maxValue starts at the full width of 7 and loses one for each empty column at either
		// edge.
		int maxValue = 7;
		for (int column = 0; column < 7; column++) {
			bool GridIsThere = false;
			for (int row = 0; row < 7; row++) {
				if (retVal[row, column] != -1) {
					GridIsThere = true;
					break;
				}
			}
			if (!GridIsThere) {
				maxValue -= 1;
			}else {
				break;
			}
		}
		for (int column = 6; column >= 0; column--) {
			bool GridIsThere = false;
			for (int row = 0; row < 7; row++) {
				if (retVal[row, column] != -1) {
					GridIsThere = true;
					break;
				}
			}
			if (!GridIsThere) {
				maxValue -= 1;
			}else {
				break;
			}
		}
		return maxValue;
	}
	
	
	/// <summary>
	/// Cached width; reloads only when asked about another level.
	/// </summary>
	public int gridMaxColumnCount(int level){
		if( m_currentLevel == -1 || (m_currentLevel != level)){
			updateDetails(level);
		}
		
		
		return mCurrentLevelColumnCount;
	}
	
	
	/// <summary>
	/// Height counted the same way over rows: empty rows at the top and bottom are subtracted from
	/// 7.
	/// </summary>
	private int gridMaxRowCountFromConfig(int level){
		if( m_currentLevel == -1 || (m_currentLevel != level)){
			updateDetails(level);
		}
		List<System.Object> gridInfo = mLevelDetails["grid_layout"] as List<System.Object>;
		if(CanLoadFinalLayout() && mLevelDetails != null && mLevelDetails.ContainsKey("grid_layout_final")){
			List<System.Object> gridInfoFinal = mLevelDetails["grid_layout_final"] as List<System.Object>;
			if(gridInfoFinal != null && gridInfoFinal.Count > 0){
				gridInfo = gridInfoFinal;
			}
		}
		int [,] retVal = new int[7,7];
		int levelNumber = 0;
		int indexNumber = 0;
		for (int i = 0; i < gridInfo.Count; i++) {
			levelNumber = i / 7;
			indexNumber = i % 7;
			int cellNumber = Convert.ToInt32(gridInfo[i]);
			retVal[levelNumber,indexNumber] = cellNumber;
			retVal[levelNumber,indexNumber] = cellNumber;
		}
		int maxValue = 7;
		for (int row = 0; row < 7; row++) {
			bool GridIsThere = false;
			for (int column = 0; column < 7; column++) {
				if (retVal[row, column] != -1) {
					GridIsThere = true;
					break;
				}
			}
			if (!GridIsThere) {
				maxValue -= 1;
			}else {
				break;
			}
		}
		for (int row = 6; row >= 0; row--) {
			bool GridIsThere = false;
			for (int column = 0; column < 7; column++) {
				if (retVal[row, column] != -1) {
					GridIsThere = true;
					break;
				}
			}
			if (!GridIsThere) {
				maxValue -= 1;
			}else {
				break;
			}
			
		}
		return maxValue;
	}
	
	
	/// <summary>
	/// Cached height; reloads only when asked about another level.
	/// </summary>
	public int gridMaxRowCount(int level){
		if( m_currentLevel == -1 || (m_currentLevel != level)){
			updateDetails(level);
		}
		
		
		return mCurrentLevelRowCount;
	}

	/// <summary>
	/// hint_status as an enum. A missing key gives value 0, and any exception, such as unloaded
	/// data, gives eNoHint.
	/// </summary>
	public HintStatus GetLevelHintstatus(){
		try{
			HintStatus hintstatus = (HintStatus)(mLevelDetails.ContainsKey("hint_status") ? Convert.ToInt32(mLevelDetails["hint_status"]) : 0);
			return hintstatus;
		}catch{
			return HintStatus.eNoHint;
		}
	}

	/// <summary>
	/// level_hints list; null when absent or not a list.
	/// </summary>
	public List<System.Object> GetLevelHints(){
		List<System.Object> hints = mLevelDetails.ContainsKey("level_hints") ? mLevelDetails["level_hints"] as List<System.Object> : null;
		return hints;
	}

	public bool LevelHasTutorial(){
		bool retVal = RYConfigManager.SharedInstance().LevelHasTutorial(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
		return retVal;
	}
	
	/// <summary>
	/// Any nonzero display_tutorial_chefs value means true; a missing key means false.
	/// </summary>
	public bool ShouldHaveTutorialChefCheck(){
		int shouldDisplay = mLevelDetails.ContainsKey("display_tutorial_chefs") ? Convert.ToInt32(mLevelDetails["display_tutorial_chefs"]) : 0;
		bool shouldDisplayBool = shouldDisplay == 0 ? false : true;
		return shouldDisplayBool;
	}
	
	
	/// <summary>
	/// Chooses the level's out_of_moves_config list when custom_out_moves is nonzero, otherwise the
	/// global default list, and returns the entry for the purchase count, clamped to the last
	/// entry. A missing flag is logged and treated as 0.
	/// </summary>
	public Dictionary<string,System.Object> getCurrentOutOfMovesConfig(int purchaseCount){
		List<System.Object> configList = new List<System.Object>();
		int customConfigExist = 0;

		try{
			customConfigExist = Convert.ToInt32(mLevelDetails[customOutOfMovesKey]);
		}catch{
			RYUtilities.LogError(customOutOfMovesKey + " key not found");
		}

		if(customConfigExist != 0){
			configList = mLevelDetails[outOfMovesConfigKey] as List<System.Object>;
		}else{
			configList = RYConfigManager.SharedInstance().getDefaultOutOfMovesConfig();
		}

		int adictedIndex = purchaseCount;
		if(adictedIndex >= configList.Count){//reduced to one for level 4, now it will be 0 ->1, 1 ->2, 2 ->2
			adictedIndex = configList.Count - 1;
		}

		Dictionary<string,System.Object> retVal = configList[adictedIndex] as Dictionary<string,System.Object>;
		return retVal;
	}
	
	
	/// <summary>
	/// Track ids trimmed like the grid to the given counts, then flattened row by row, with -1
	/// positions written as 0. rowCount and columnCount come from the caller, not from the cache.
	/// </summary>
	public List<int> getCurrentTrackLayout(int rowCount, int columnCount){
		List<int> retVal = new List<int>();
		int[,] tempGrid = getCompleteTrackLayOut();
		int [,] tempGridforCalculation = new int[rowCount,7];
		
		int tempLevel = 0;
		int tempIndex = 0;
		while (tempLevel < 7 && tempIndex < rowCount) {
			bool isCellPresent = false;
			for (int subIndex = 0; subIndex < 7; subIndex++) {
				if (tempGrid[tempLevel, subIndex] != -1) {
					isCellPresent = true;
					break;
				}
			}
			
			if (isCellPresent) {
				for (int index = tempLevel; index < 7; index++) {
					if (tempIndex < rowCount) {
						
						for (int subIndex = 0; subIndex < 7; subIndex++) {
							tempGridforCalculation[tempIndex,subIndex] = tempGrid[index,subIndex];
						}
						tempIndex++;
					}
				}        
			}else {
				tempLevel++;
			}
			
			
		}
		int[,] finalGrid = new int[rowCount,columnCount];
		int finalGridLevel = 0;
		int finalGridIndex = 0;
		while (finalGridLevel < 7 && finalGridIndex < columnCount) {
			bool isCellPresent = false;
			for (int subIndex = 0; subIndex < rowCount; subIndex++) {
				if (tempGridforCalculation[subIndex, finalGridLevel] != -1) {
					isCellPresent = true;
					break;
				}
			}
			
			if (isCellPresent) {
				for (int index = finalGridLevel; index < 7; index++) {
					if (finalGridIndex < columnCount) {
						for (int subIndex = 0; subIndex < rowCount; subIndex++) {
							finalGrid[subIndex,finalGridIndex] = tempGridforCalculation[subIndex,index];
						}
						finalGridIndex++;
					}
				}        
			}else {
				finalGridLevel++;
			}
		}


		for (int row = 0; row < rowCount; row++) {
			for (int column = 0; column < columnCount; column++) {
				if (finalGrid[row, column] == -1) {
					retVal.Add(0);
				}else {
					retVal.Add(finalGrid[row,column]);
				}
			}
		}

		return retVal;
	}

	#region remind me logic
	/// <summary>
	/// reminder_interval, 4 when missing or not positive.
	/// </summary>
	public int getReminderInterval(){
		int retVal = 4;
		if (mLevelDetails.ContainsKey("reminder_interval")) {
			retVal = Convert.ToInt32(mLevelDetails["reminder_interval"]);
			if (retVal <= 0) {
				retVal = 4;
			}
		}
		return retVal;
	}
	
	/// <summary>
	/// attempts_for_reminder, 4 when missing or not positive. With DDA on, users in the listed
	/// addiction and spending groups get 2 instead, whatever the config says.
	/// </summary>
	public int getAttemptsForReminderAppearance(){
		int retVal = 4;
		if (mLevelDetails.ContainsKey("attempts_for_reminder")) {
			retVal = Convert.ToInt32(mLevelDetails["attempts_for_reminder"]);
			if (retVal <= 0) {
				retVal = 4;
			}
		}
		
		if (RYConfigManager.SharedInstance().IsEnableDDA()) {
			List<DDAFactors> ddaGroup = new List<DDAFactors>() {
				DDAFactors.eHeavilyAddicted,
				DDAFactors.eFairlyAddicted,
				DDAFactors.eHeavySpender,
				DDAFactors.eMediumSpender,
				DDAFactors.eBoosterAccumulator
			};
			if (ddaGroup.Contains(RYUserConfigManager.SharedInstance().USER_DDA_FACTOR)) {
				retVal = 2;
			}
		}

		return retVal;
	}

	/// <summary>
	/// Shows the reminder at the appearance attempt and at every interval after it: appearance 4
	/// and interval 3 give attempts 4, 7 and 10. An attempt of 0 or less never shows it.
	/// </summary>
	public bool CanShowReminderDialog(int inAttempt){
		bool retVal = false;
		if(inAttempt > 0){
			int attemptsForReminderAppearance = getAttemptsForReminderAppearance();
			
			int attemptDiffForReminder = inAttempt - attemptsForReminderAppearance;
			if(attemptDiffForReminder == 0){
				retVal = true;
			}
			else if(attemptDiffForReminder > 0){
				int reminderInterval = getReminderInterval();
				if(attemptDiffForReminder % reminderInterval == 0){
					retVal = true;
				}
			}
		}
		return retVal;
	}

	#endregion

	/// <summary>
	/// custom_easy_fall needs a stored boolean; other types are caught and leave false. It is read
	/// when the easy-fall branch of the distribution builders runs.
	/// </summary>
	public bool IsCustomEasyFallLevel(){
		bool retVal = false;
		if(mLevelDetails.ContainsKey("custom_easy_fall")){
			try{
				retVal = (bool)mLevelDetails["custom_easy_fall"];
			}catch{
			}
		}
		return retVal;
	}

	/// <summary>
	/// chef_upgrade_level read through Convert.ToBoolean; false when absent or data is unloaded.
	/// </summary>
	public bool IsChefUpgradeLevel(){
		bool retVal = false;
		string key = "chef_upgrade_level";
		if(mLevelDetails != null && mLevelDetails.ContainsKey(key))
		{
			retVal = Convert.ToBoolean(mLevelDetails[key]);
		}
		return retVal;
	}
	
	/// <summary>
	/// Reduction percentage clamped to 0–100, so 150 acts as 100 and -5 as 0.
	/// </summary>
	public int GetHitPointReductionPercentage(){
		int retVal = 0;
		string key = "hitpoint_reduction_percentage";
		if(mLevelDetails != null && mLevelDetails.ContainsKey(key))
		{
			retVal = Convert.ToInt32(mLevelDetails[key]);
		}
		retVal = Mathf.Clamp(retVal,0, 100);
		return retVal;
	}
	
	/// <summary>
	/// desired_chef_IDs as ints; an empty list when missing or not a list.
	/// </summary>
	public List<int> GetUpgradeCheckChefIDs(){
		List<int> retVal = new List<int>();
		string key = "desired_chef_IDs";
		
		List<System.Object> upgradeChefIDs = new List<System.Object>();
		if(mLevelDetails != null && mLevelDetails.ContainsKey(key))
		{
			upgradeChefIDs = mLevelDetails[key] as List<System.Object>;
		}
		
		if(upgradeChefIDs != null){
			for (int i = 0; i < upgradeChefIDs.Count; i++) {
				retVal.Add(Convert.ToInt32(upgradeChefIDs[i]));
			}
		}
		return retVal;
	}
	
	/// <summary>
	/// portal_cells_exists flag; it gates the portal fields read in getCompleteCellLayOut.
	/// </summary>
	public bool IsPortalCellsAvailable(){
		bool retVal = false;
		string key = "portal_cells_exists";
		
		if(mLevelDetails != null && mLevelDetails.ContainsKey(key))
		{
			retVal = Convert.ToBoolean(mLevelDetails[key]);
		}
		return retVal;
	}

	// Script Controlled Debugging
	public bool LongMatchHintRequired(){
		// long_match_hint flag; false when missing.
		bool retVal = false;
		string key = "long_match_hint";
		if(mLevelDetails != null && mLevelDetails.ContainsKey(key))
		{
			retVal = Convert.ToBoolean(mLevelDetails[key]);
		}
		return retVal;
	}
	
	public int LongMatchHintLength(){
		int retVal = 10;//this key should exists only if LongMatchHintRequired is true , since no checking is done with LongMatchHintRequired
		string key = "hint_len";
		
		if(mLevelDetails != null && mLevelDetails.ContainsKey(key))
		{
			retVal = Convert.ToInt32(mLevelDetails[key]);
		}
		return retVal;
	}
	#region //chef hint
	/// <summary>
	/// Returns (chef id, hint text) when callouts are enabled and the failure count hits
	/// ch_failed_count or a later step of ch_repete_rate: start 3 and rate 2 fire at 3, 5 and 7.
	/// The loop steps the start up until it reaches or passes the count, and only an exact hit
	/// fires, so a rate of 0 or less fires only at the start. Otherwise, or on any missing key,
	/// (-1, empty string) is returned.
	/// </summary>
	public KeyValuePair<int,string> GetChefHintForGameplay(){
		KeyValuePair<int,string> retVal = new KeyValuePair<int, string>(-1,string.Empty);
		try{
			if(Convert.ToBoolean(mLevelDetails["ch_callout_enabled"])){
				int startingCount = Convert.ToInt32(mLevelDetails["ch_failed_count"]);
				int currentCount = RYUserConfigManager.SharedInstance().getFailedAttemptCountForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
				
				if(currentCount == startingCount){
					retVal = new KeyValuePair<int, string>(Convert.ToInt32(mLevelDetails["ch_chef_id"]),(string )(mLevelDetails["ch_hint_string"].ToString()));
				}else if(currentCount > startingCount){
					int repeatRate = Convert.ToInt32(mLevelDetails["ch_repete_rate"]);
					while(repeatRate > 0 && currentCount > startingCount){
						startingCount += repeatRate;
					}
					if (currentCount == startingCount) {
						retVal = new KeyValuePair<int, string>(Convert.ToInt32(mLevelDetails["ch_chef_id"]),(string )(mLevelDetails["ch_hint_string"].ToString()));
					}
				}
			}
		}catch{
		}
		return retVal;
	}

	#endregion

	/// <summary>
	/// Collects each blocker type that can appear in the level: cell blockers, plus bread or
	/// popcorn for toasters and popcorn machines; blueberries for blueberry-jam collectibles; large
	/// blockers; dynamic blockers; and every configured colour eater. Duplicates are filtered out.
	/// </summary>
	public List<IngredientBlockers> GetBlockersWhichAreAppearInThisLevel(int level){
		List<IngredientBlockers> retVal = new List<IngredientBlockers>();
		
		// The reload runs on the shared instance, even for the level already loaded, while the
		// layouts below are read from this object, so the two must be the same object for the
		// reload to take effect.
		Instance().updateDetails(level);
		RYCellDetails[,] cellDetails = getIntialCellLayoutForLevel(level);
		RYLargeBlockerDetails[,] largeBlockerLayout = getLargeBlockerLayoutForLevel(level);
		int row = gridMaxRowCount(level);
		int column = gridMaxColumnCount(level);
		if (cellDetails != null) {
			for (int i = 0; i < row; i++) {
				for (int j = 0; j < column; j++) {
					if(cellDetails[i,j] != null){
						if(cellDetails[i,j].INGREDIENT_BLOCKER != IngredientBlockers.eNone && !retVal.Contains(cellDetails[i,j].INGREDIENT_BLOCKER)){
							retVal.Add(cellDetails[i,j].INGREDIENT_BLOCKER);
							if(cellDetails[i,j].INGREDIENT_BLOCKER == IngredientBlockers.eBreadToaster){
								retVal.Add(IngredientBlockers.eBread);
							}
							if(cellDetails[i,j].INGREDIENT_BLOCKER == IngredientBlockers.ePopCornMachine){
								retVal.Add(IngredientBlockers.ePopCorn);
							}
						}
						
						if(cellDetails[i,j].COLLECTIBLE_ID == Collectibles.eBlueberryJam && !retVal.Contains(IngredientBlockers.eBlueberry)){
							retVal.Add(IngredientBlockers.eBlueberry);
						}
					}
				}
			}
		}
		if (largeBlockerLayout != null) {
			for (int i = 0; i < row; i++) {
				for (int j = 0; j < column; j++) {
					if(largeBlockerLayout[i,j] != null  && largeBlockerLayout[i,j].ID != IngredientBlockers.eNone && !retVal.Contains(largeBlockerLayout[i,j].ID)){
						retVal.Add(largeBlockerLayout[i,j].ID);
					}
				}
			}
		}
		
		
		List<System.Object> dynamicBlockers = Instance().getDynamicBlockerConfig();
		if( dynamicBlockers != null ){
			for (int i = 0; i < dynamicBlockers.Count; i++) {
				List<System.Object> dyamicConfig = dynamicBlockers[i] as List<System.Object>;
				// The configured dynamic id is integer-divided by 10 to get the blocker enum
				// value, so 25 and 29 both give 2.
				IngredientBlockers availableBlocker = (IngredientBlockers)(Convert.ToInt32(dyamicConfig[0]) / 10);
				if(!retVal.Contains(availableBlocker)){
					retVal.Add(availableBlocker);
				}
			}
		}
		
		List<ColorEaterSpawnInfo> colorEaterConfig = Instance().getColorEatersToGenerate(true);
		if( colorEaterConfig != null && colorEaterConfig.Count > 0){
			for (int i = 0; i < colorEaterConfig.Count; i++) {
				IngredientBlockers availableBlocker = colorEaterConfig[i].BLOCKER_ID;
				if(!retVal.Contains(availableBlocker)){
					retVal.Add(availableBlocker);
				}
			}
		}
		
		
		
		return retVal;
	}
	
	/// <summary>
	/// Recipe types tied to the level's goals. Target ingredients, collectibles, hidden objects and
	/// blockers with a count above 0 are each mapped to a goal-specific recipe id, ids of -1 and
	/// repeats are dropped, and the recipe types of the remaining ids are returned without
	/// duplicates.
	/// </summary>
	public List<RecipeType> GetGoalSpecificRecipesInThisLevel(int level){
		List<RecipeType> retVal = new List<RecipeType>();
		
		Instance().updateDetails(level);
		
		List<IngredientsType> ingredientTypes = new List<IngredientsType>();
		List<IngredientBlockers> blockerTypes = new List<IngredientBlockers>();
		List<Collectibles> gateTypes = new List<Collectibles>();
		List<HiddenObjectVariations> hiddenObjectTypes = new List<HiddenObjectVariations>();
		List<int> recipeIdList = new List<int>();

		List<System.Object> targetIngredients = getTargetIngredients(level);
		if(targetIngredients != null){
			foreach (System.Object item in targetIngredients) {
				Dictionary<string, System.Object> ingredientInfo = item as Dictionary<string,System.Object>;
				ingredientTypes.Add((IngredientsType)Convert.ToInt32(ingredientInfo["id"]));
			}
		}

		List<System.Object> targetBlockers = getTargetBlockers(level);
		GridStyle  gridStyle = Instance().getCurrentGridStyle();
		if(targetBlockers != null){
			foreach (System.Object item in targetBlockers) {
				Dictionary<string, System.Object> blockerInfo = item as Dictionary<string,System.Object>;
				if(Convert.ToInt32(blockerInfo["count"]) > 0){
					IngredientBlockers blockerId = (IngredientBlockers)Convert.ToInt32(blockerInfo["id"]);//to itself
					// On theme-based grids blockers are converted first, using the theme for
					// RYGamePlayer's current level rather than the level argument.
					if(gridStyle == GridStyle.eThemeBased){
						blockerId = Instance().getBlockerIdForTheme((IngredientBlockers)Convert.ToInt32(blockerInfo["id"]),Instance().getGridThemeForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL));
					}
					blockerTypes.Add(blockerId);
				}
			}
		}
		
		List<System.Object> targetCollectibles = getTargetCollectible(level);
		if(targetCollectibles != null){
			foreach (System.Object item in targetCollectibles) {
				Dictionary<string, System.Object> collectibleInfo = item as Dictionary<string,System.Object>;
				gateTypes.Add((Collectibles)Convert.ToInt32(collectibleInfo["id"]));
			}
		}

		
		List<System.Object> targetHiddenObjects = getTargetHiddenObject(level);
		
		if(targetHiddenObjects != null){
			foreach (System.Object item in targetHiddenObjects) {
				Dictionary<string, System.Object> hiddenObjectInfo = item as Dictionary<string,System.Object>;
				hiddenObjectTypes.Add((HiddenObjectVariations)Convert.ToInt32(hiddenObjectInfo["id"]));
			}
		}
		
		for (int i = 0; i < ingredientTypes.Count; i++) {
			int recipeId = RYConfigManager.SharedInstance().GetGoalSpecificRecipeIdForGoal(ingredientTypes[i]);
			if(recipeId != -1 && !recipeIdList.Contains(recipeId)){
				recipeIdList.Add(recipeId);
			}
		}
		
		for (int i = 0; i < gateTypes.Count; i++) {
			int recipeId = RYConfigManager.SharedInstance().GetGoalSpecificRecipeIdForGoal(gateTypes[i]);
			if(recipeId != -1  && !recipeIdList.Contains(recipeId)){
				recipeIdList.Add(recipeId);
			}
		}
		
		for (int i = 0; i < hiddenObjectTypes.Count; i++) {
			int recipeId = RYConfigManager.SharedInstance().GetGoalSpecificRecipeIdForGoal(hiddenObjectTypes[i]);
			if(recipeId != -1  && !recipeIdList.Contains(recipeId)){
				recipeIdList.Add(recipeId);
			}
		}
		
		for (int i = 0; i < blockerTypes.Count; i++) {
			int recipeId = RYConfigManager.SharedInstance().GetGoalSpecificRecipeIdForGoal(blockerTypes[i]);
			if(recipeId != -1 && !recipeIdList.Contains(recipeId)){
				recipeIdList.Add(recipeId);
			}
		}
		
		for (int i = 0; i < recipeIdList.Count; i++) {
			RecipeType recipeType = (RecipeType)Convert.ToInt32(RYRecipeDetailManager.SharedInstance().GetRecipeDataFromParam(recipeIdList[i], RecipeParam.eRecipeType));
			if( !retVal.Contains(recipeType) ){
				retVal.Add(recipeType);
			}
		}

		return retVal;
	}
	#region ralveVioRepeatCycle
	/// <summary>
	/// On repeat-cycle levels, a fresh helper fed the plain failed-attempt count is asked for the
	/// attempt at which the final distribution comes back. Otherwise the result is
	/// RYConfigManager's getMaxAttemptsForLevel called with true.
	/// </summary>
	public int GetNextAttemptForFinalDistibution(){
		int retVal = -1;
		int currLvl = RYGamePlayer.SharedInstance().CURRENT_LEVEL;
		int maxAttemptForLevel = RYConfigManager.SharedInstance().getMaxAttemptsForLevel(currLvl,true);
		if(RYConfigManager.SharedInstance().IsRepeatCycleDistributionAlgorithmEnabled(currLvl)){
			int currentAttempt = RYUserConfigManager.SharedInstance().getFailedAttemptCountForLevel(currLvl);
			RYRepeatCycleDistribution cycleDist = new RYRepeatCycleDistribution(RYConfigManager.SharedInstance().GetTraingleNoToLoadFinalLayout(),GetMaxAttemptsForLevelFromConfig(),GetIntialPercentageDropFromConfig(),
			                                                                    RYConfigManager.SharedInstance().GetIncreaseInitialDropPercentageByPercentage(),GetFinalPercentageDropFromConfig(),GetIntialDistributionFromConfigForLevel(),GetIntialDistributionAfterMaxFromConfigForLevel(),
			                                                                    getFinalDistributionFromConfigForLevel(),getCellFallPatternForLevel());
			retVal = cycleDist.GetNextAttemptForFinalDistibution(currentAttempt);
			if(retVal <= maxAttemptForLevel){//this means final distribution will not come, default final distribution will take center stage, there is some difference between both, so hacking
				retVal += 1;
			}
		}else{
			retVal = maxAttemptForLevel;
		}
		return retVal;
	}
	
	/// <summary>
	/// Current triangle index from a fresh repeat-cycle helper using the plain failed-attempt
	/// count; -1 when the algorithm is off for the current level.
	/// </summary>
	public int GetRepeatCycleCount(){
		int retVal = -1;
		int currLvl = RYGamePlayer.SharedInstance().CURRENT_LEVEL;
		if(RYConfigManager.SharedInstance().IsRepeatCycleDistributionAlgorithmEnabled(currLvl)){
			int currentAttempt = RYUserConfigManager.SharedInstance().getFailedAttemptCountForLevel(currLvl);
			RYRepeatCycleDistribution cycleDist = new RYRepeatCycleDistribution(RYConfigManager.SharedInstance().GetTraingleNoToLoadFinalLayout(),GetMaxAttemptsForLevelFromConfig(),GetIntialPercentageDropFromConfig(),
			                                                                    RYConfigManager.SharedInstance().GetIncreaseInitialDropPercentageByPercentage(),GetFinalPercentageDropFromConfig(),GetIntialDistributionFromConfigForLevel(),GetIntialDistributionAfterMaxFromConfigForLevel(),
			                                                                    getFinalDistributionFromConfigForLevel(),getCellFallPatternForLevel());
			retVal = cycleDist.GetCurrentTriangleIndex(currentAttempt);
		}else{
			retVal = -1;
		}
		return retVal;
	}
	#endregion
}
