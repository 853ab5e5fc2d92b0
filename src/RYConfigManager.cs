/*
 * Loads config dictionaries by name, caches them, and answers typed questions from the game config
 * and the per-level files. Game config values are reached by dotted paths, walked through nested
 * dictionaries. The typed getters return a default when a key is missing or won't convert. The
 * constructor also reads three saved dictionaries (special offers, offer bundles, items to
 * credit), and every change to one rewrites its whole file. The crew, tournament and badge chest
 * sections are deserialized on first access and cached until ReloadConfigs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using Newtonsoft.Json;
using Remy;

/// <summary>
/// The game config (Resources/Configs/game_config: feature switches, timings, prices, reward tables) and the level configs (Resources/Levels/level_n).
/// </summary>
public class RYConfigManager
{
	#region Constants
	private const string kGameConfig = "game_config";
	private const string kLevelConfigPrefix = "level_";
	private const string kSpecialOfferFile = "special_offer_details";
	private const string kSpecialOfferBundleFile = "special_offer_details_bundle";
	private const string kInAppCreditItemsFile = "inapp_credit_items";
	#endregion

	#region Fields
	private static RYConfigManager mGlobalRef;

	/// <summary>
	/// Parsed config files keyed by file name. GetConfigFile fills the cache lazily and
	/// ReloadConfigs empties it.
	/// </summary>
	private Dictionary<string, Dictionary<string, object>> mConfigFiles = new Dictionary<string, Dictionary<string, object>>();
	private Dictionary<string, object> mGameConfig;
	/// <summary>
	/// -1 means not yet counted. TotalLevelsInConfig fills it and ReloadConfigs resets it.
	/// </summary>
	private int mTotalLevelsInConfig = -1;

	private Dictionary<string, object> mSpecialOfferDetails;
	private Dictionary<string, object> mSpecialOfferDetailsBundle;
	private Dictionary<string, object> mInAppCreditItemsInfo;

	private RYTournamentConfig mTournamentsConfig;
	private RYBadgeChestConfig mBadgeChestConfig;
	private RYChefCrewConfig mChefCrewConfig;
	#endregion

	#region Instance
	private RYConfigManager()
	{
		ReloadConfigs();
		mSpecialOfferDetails = LoadSavedDictionary(kSpecialOfferFile);
		mSpecialOfferDetailsBundle = LoadSavedDictionary(kSpecialOfferBundleFile);
		mInAppCreditItemsInfo = LoadSavedDictionary(kInAppCreditItemsFile);
	}

	public static RYConfigManager SharedInstance()
	{
		if (mGlobalRef == null)
		{
			mGlobalRef = new RYConfigManager();
		}
		return mGlobalRef;
	}

	/// <summary>
	/// Drops every config read so far, so the next access reads the newest files.
	/// </summary>
	public void ReloadConfigs()
	{
		// The level count and the lazy sections are derived from files, so they are reset along
		// with the file cache and rebuilt from the new files on next access.
		mConfigFiles.Clear();
		mTotalLevelsInConfig = -1;
		mTournamentsConfig = null;
		mBadgeChestConfig = null;
		mChefCrewConfig = null;
		// The game config is read again at once, so dotted lookups always have a root after a
		// reload.
		mGameConfig = GetConfigFile(kGameConfig);
	}

	/// <summary>
	/// A config file by name (never null: an empty dictionary when the file is missing).
	/// </summary>
	public Dictionary<string, object> GetConfigFile(string inName)
	{
		if (!mConfigFiles.ContainsKey(inName))
		{
			// A missing file is cached as an empty dictionary. It is not looked up again until
			// ReloadConfigs, and callers can use ContainsKey without a null check.
			mConfigFiles[inName] = RYConfigUpdateManager.SharedInstance().LoadConfig(inName) ?? new Dictionary<string, object>();
		}
		return mConfigFiles[inName];
	}
	#endregion

	#region Config Access
	private object GetEntry(string inPath)
	{
		// Walks one key per dot from the game config root. For example, "dda.churning.enabled"
		// reads ["dda"]["churning"]["enabled"]. A missing key or a step that is not a dictionary
		// gives null.
		object current = mGameConfig;
		foreach (string key in inPath.Split('.'))
		{
			Dictionary<string, object> dict = current as Dictionary<string, object>;
			if (dict == null || !dict.ContainsKey(key))
			{
				return null;
			}
			current = dict[key];
		}
		return current;
	}

	private int GetInt(string inPath, int inDefault)
	{
		object value = GetEntry(inPath);
		// Convert throws on text like "abc", and the catch makes such a value act like a missing
		// one. A stored 2.6 rounds to 3.
		try
		{
			return value != null ? Convert.ToInt32(value) : inDefault;
		}
		catch
		{
			return inDefault;
		}
	}

	private float GetFloat(string inPath, float inDefault)
	{
		object value = GetEntry(inPath);
		try
		{
			return value != null ? Convert.ToSingle(value) : inDefault;
		}
		catch
		{
			return inDefault;
		}
	}

	private bool GetBool(string inPath, bool inDefault)
	{
		object value = GetEntry(inPath);
		try
		{
			// Convert.ToBoolean accepts bools, numbers (0 is false) and the strings "true"/"false"
			// in any case. Anything else gives the default.
			return value != null ? Convert.ToBoolean(value) : inDefault;
		}
		catch
		{
			return inDefault;
		}
	}

	private string GetString(string inPath, string inDefault)
	{
		object value = GetEntry(inPath);
		return value != null ? value.ToString() : inDefault;
	}

	private Dictionary<string, object> GetDict(string inPath)
	{
		return GetEntry(inPath) as Dictionary<string, object>;
	}

	private List<object> GetList(string inPath)
	{
		return GetEntry(inPath) as List<object>;
	}

	private List<int> GetIntList(string inPath)
	{
		// A missing or non-list entry gives an empty list. The items are converted without a
		// catch, so a non-numeric item throws to the caller.
		List<int> retVal = new List<int>();
		List<object> list = GetList(inPath);
		if (list != null)
		{
			foreach (object item in list)
			{
				retVal.Add(Convert.ToInt32(item));
			}
		}
		return retVal;
	}

	private static Dictionary<string, object> LoadSavedDictionary(string inFileName)
	{
		// Anything that doesn't deserialize to a dictionary becomes an empty one, so the three
		// saved fields start non-null.
		return Json.Deserialize(RYUtilities.LoadFromFile(inFileName)) as Dictionary<string, object> ?? new Dictionary<string, object>();
	}

	private static void SaveDictionary(string inFileName, Dictionary<string, object> inData)
	{
		// The whole dictionary is serialized and written under the persistent data path on every
		// save.
		RYUtilities.SaveToFile(inFileName, RYUtilities.GetUTF8EncodedBytes(Json.Serialize(inData)), Application.persistentDataPath, true);
	}

	private static T ReadSection<T>(Dictionary<string, object> inSection) where T : class
	{
		if (inSection == null)
		{
			return null;
		}
		try
		{
			// The section goes through MiniJSON text so Newtonsoft can bind the nested
			// dictionaries to typed fields. A JsonException is logged and gives null, and the
			// callers then use a default-constructed config.
			return JsonConvert.DeserializeObject<T>(Json.Serialize(inSection));
		}
		catch (JsonException e)
		{
			RYUtilities.LogError("RYConfigManager : " + typeof(T).Name + " : " + e.Message);
			return null;
		}
	}
	#endregion

	#region Levels
	/// <summary>
	/// The level file of a level: a dictionary holding "level_n" with the board, goals and moves.
	/// </summary>
	public Dictionary<string, object> GetLevelDetailFileForLevel(int inLevel)
	{
		return GetConfigFile(kLevelConfigPrefix + inLevel);
	}

	private Dictionary<string, object> GetLevelDetails(int inLevel)
	{
		Dictionary<string, object> file = GetLevelDetailFileForLevel(inLevel);
		// A level file wraps its data under its own name: level_12 holds {"level_12": {...}}. A
		// file without that key counts as no level.
		string key = kLevelConfigPrefix + inLevel;
		return file.ContainsKey(key) ? file[key] as Dictionary<string, object> : null;
	}

	public int TotalLevelsInConfig()
	{
		if (mTotalLevelsInConfig < 0)
		{
			// Counts levels from 1 up to the first missing one. A gap at level 40 therefore gives
			// 39, even if later files exist. Each probe caches its file, including the empty one
			// for the first missing level.
			int level = 1;
			while (GetLevelDetails(level) != null)
			{
				level++;
			}
			mTotalLevelsInConfig = level - 1;
		}
		return mTotalLevelsInConfig;
	}

	public int getTotalLevelCount()
	{
		// A "total_levels" entry in the game config takes precedence over the counted files.
		return GetInt("total_levels", TotalLevelsInConfig());
	}

	public int getMaxAttemptsForLevel(int inLevel, bool inWithDDA)
	{
		// Starts at 10 attempts when the level sets none. With DDA the user's offset is added, and
		// the result is floored at 0: 10 + (-12) gives 0.
		int retVal = 10;
		Dictionary<string, object> details = GetLevelDetails(inLevel);
		if (details != null && details.ContainsKey("max_attempts"))
		{
			retVal = Convert.ToInt32(details["max_attempts"]);
		}
		if (inWithDDA && IsEnableDDA())
		{
			retVal += RYUserConfigManager.SharedInstance().getDDAOffsetForMaxAttempts(inLevel);
		}
		return Math.Max(retVal, 0);
	}

	public float getDifficultyStepForLevelFromConfig(int inLevel)
	{
		Dictionary<string, object> details = GetLevelDetails(inLevel);
		// A level with no file or no step gives 0.
		return details != null && details.ContainsKey("difficulty_step") ? Convert.ToSingle(details["difficulty_step"]) : 0f;
	}

	public bool LevelHasTutorial(int inLevel)
	{
		Dictionary<string, object> tutorials = TutorialDetails;
		if (tutorials == null)
		{
			return false;
		}
		// Tutorials are nested as screen → tutorial → details. Any tutorial whose "lvl_no" equals
		// the level counts, whatever screen holds it.
		foreach (KeyValuePair<string, object> screen in tutorials)
		{
			Dictionary<string, object> screenTutorials = screen.Value as Dictionary<string, object>;
			if (screenTutorials == null)
			{
				continue;
			}
			foreach (KeyValuePair<string, object> tutorial in screenTutorials)
			{
				Dictionary<string, object> details = tutorial.Value as Dictionary<string, object>;
				if (details != null && details.ContainsKey("lvl_no") && Convert.ToInt32(details["lvl_no"]) == inLevel)
				{
					return true;
				}
			}
		}
		return false;
	}

	public List<int> getThemeDisplayOrder()
	{
		return GetIntList("theme_display_order");
	}

	public List<int> getCitiesDisplayOrder()
	{
		return GetIntList("cities_display_order");
	}

	public List<object> getDefaultOutOfMovesConfig()
	{
		return GetList("out_of_moves") ?? new List<object>();
	}

	/// <summary>
	/// The goal-specific recipe of a goal (an ingredient, blocker, collectible or hidden object type), or -1.
	/// </summary>
	public int GetGoalSpecificRecipeIdForGoal(Enum inGoal)
	{
		// The key is built from the enum's type name and member name, so one method serves every
		// goal enum. It gives -1 when the entry is absent.
		return GetInt("goal_recipes." + inGoal.GetType().Name + "." + inGoal.ToString(), -1);
	}

	public object GetRecipesBundleDetails(RecipeType inRecipe, RecipeBundleDetails inDetail)
	{
		// Bundles are keyed by the enum's numeric value, not its name.
		Dictionary<string, object> bundle = GetDict("recipe_bundles." + ((int)inRecipe).ToString());
		if (inDetail == RecipeBundleDetails.eVersion)
		{
			// Returns a boxed int for eVersion and a boxed bool for any other detail, so callers
			// must cast to the type that matches the detail they asked for.
			return bundle != null && bundle.ContainsKey("version") ? Convert.ToInt32(bundle["version"]) : 0;
		}
		return bundle != null && bundle.ContainsKey("download") && Convert.ToBoolean(bundle["download"]);
	}

	public object GetIngredientBlockerBundleDetails(IngredientBlockers inBlocker, RecipeBundleDetails inDetail)
	{
		Dictionary<string, object> bundle = GetDict("blocker_bundles." + ((int)inBlocker).ToString());
		if (inDetail == RecipeBundleDetails.eVersion)
		{
			return bundle != null && bundle.ContainsKey("version") ? Convert.ToInt32(bundle["version"]) : 0;
		}
		return bundle != null && bundle.ContainsKey("download") && Convert.ToBoolean(bundle["download"]);
	}

	public float GetComplexityRateForLevel(RecipeComplexityLevel inComplexity)
	{
		return GetFloat("recipe_complexity_rate." + inComplexity.ToString(), 1f);
	}

	public Dictionary<string, object> KITCHEN_SET
	{
		// A missing section yields a new empty dictionary on each access, so changes made to it
		// are not kept.
		get { return GetDict("kitchen_set") ?? new Dictionary<string, object>(); }
	}

	public Dictionary<string, object> TutorialDetails
	{
		get { return GetDict("tutorial_details") ?? new Dictionary<string, object>(); }
	}

	public Dictionary<string, object> ApplianceDetails
	{
		get { return GetDict("appliance_details") ?? new Dictionary<string, object>(); }
	}

	public Dictionary<string, object> ChefJournal
	{
		// Unlike the sections above, this returns null when the entry is missing.
		get { return GetDict("chef_journal"); }
	}
	#endregion

	#region Ingredient Distribution
	public bool IsNewDistributionAlgoEnabled()
	{
		return GetBool("distribution.new_algorithm", false);
	}

	public bool IsRepeatCycleDistributionAlgorithmEnabled(int inLevel)
	{
		// Both the switch and the level threshold must hold. The start level defaults to 1.
		return GetBool("distribution.repeat_cycle", false) && inLevel >= GetInt("distribution.repeat_cycle_start_level", 1);
	}

	public int GetTraingleNoToLoadFinalLayout()
	{
		return GetInt("distribution.triangle_no_final_layout", 3);
	}

	public float GetIncreaseInitialDropPercentageByPercentage()
	{
		return GetFloat("distribution.increase_initial_drop_percentage", 5f);
	}

	public float getPercentageOfClosenessToFinalDistribution(PlayerCategoryType inCategory, int inCurrentAttempt, int inMaxAttempt)
	{
		// From twice the maximum attempts onward the result is 100, whatever the config says. With
		// max 5, attempt 10 returns 100.
		if (inCurrentAttempt >= 2 * inMaxAttempt)
		{
			return 100f;
		}
		return GetFloat("distribution.closeness_to_final." + inCategory.ToString(), 100f);
	}

	public float getPercentageGoalCompletionTobeHardCorePlayer()
	{
		return GetFloat("distribution.hardcore_goal_completion_percentage", 80f);
	}
	#endregion

	#region Dynamic Difficulty
	public bool IsEnableDDA()
	{
		return GetBool("dda.enabled", false);
	}

	public bool IsEnableDDAImpact(int inLevel)
	{
		// DDA applies only when it is enabled and from its start level on. A level can opt out
		// with "dda_impact": false, and a level with no file or no key stays in.
		if (!IsEnableDDA() || inLevel < GetInt("dda.start_level", 1))
		{
			return false;
		}
		Dictionary<string, object> details = GetLevelDetails(inLevel);
		return details == null || !details.ContainsKey("dda_impact") || Convert.ToBoolean(details["dda_impact"]);
	}

	public List<int> DDAPriorityList()
	{
		List<object> list = GetList("dda.priority");
		// A missing list gives null here, unlike GetIntList's empty list, so callers can tell
		// absent from empty.
		return list != null ? GetIntList("dda.priority") : null;
	}

	public int LevelsToAffectDDA(DDAFactors inFactor)
	{
		return GetInt("dda.levels_to_affect." + inFactor.ToString(), 0);
	}

	public bool MakeLevelEasy(DDAFactors inFactor)
	{
		return GetBool("dda.make_easy." + inFactor.ToString(), true);
	}

	public int GetDifficultyChangeSteps(DDAFactors inFactor)
	{
		return GetInt("dda.difficulty_change_steps." + inFactor.ToString(), 0);
	}

	public bool IsEnableInAppPurchaseEffect()
	{
		return GetBool("dda.inapp_purchase_effect", false);
	}

	public bool IsEnableChurning()
	{
		return GetBool("dda.churning.enabled", false);
	}

	public int previousDaysToConsiderForChurning()
	{
		return GetInt("dda.churning.previous_days", 7);
	}

	public int minimumDaysToConsiderForChurning()
	{
		return GetInt("dda.churning.minimum_days", 3);
	}

	public bool IsEnablePlayerSkill()
	{
		return GetBool("dda.player_skill.enabled", false);
	}

	public int LevelsToConsiderForPlayerSkill()
	{
		return GetInt("dda.player_skill.levels", 10);
	}

	public float getPerformancePercentageLow()
	{
		return GetFloat("dda.player_skill.low_percentage", 30f);
	}

	public float getPerformancePercentageHigh()
	{
		return GetFloat("dda.player_skill.high_percentage", 70f);
	}

	public bool IsEnableAddiction()
	{
		return GetBool("dda.addiction.enabled", false);
	}

	public int MinimumReturnTime()
	{
		return GetInt("dda.addiction.minimum_return_minutes", 10);
	}

	public int ThresholdForHeavilyAddicted()
	{
		return GetInt("dda.addiction.heavily_addicted_minutes", 60);
	}

	public int ThresholdForFairlyAddicted()
	{
		return GetInt("dda.addiction.fairly_addicted_minutes", 360);
	}

	public bool IsEnableSpending()
	{
		return GetBool("dda.spending.enabled", false);
	}

	public int BlockerLevelMultiplier()
	{
		return GetInt("dda.spending.blocker_level_multiplier", 3);
	}

	public int BuildUpLevelMultiplier()
	{
		return GetInt("dda.spending.build_up_level_multiplier", 2);
	}

	public int SimpleLevelMultiplier()
	{
		return GetInt("dda.spending.simple_level_multiplier", 1);
	}

	public float NoMoreLivesMultiplier()
	{
		return GetFloat("dda.spending.no_more_lives_multiplier", 1f);
	}

	public float SpecialChefUnlockMultiplier()
	{
		return GetFloat("dda.spending.special_chef_multiplier", 1f);
	}

	public float SpendingPercentageHeavy()
	{
		return GetFloat("dda.spending.heavy_percentage", 100f);
	}

	public float SpendingPercentageMedium()
	{
		return GetFloat("dda.spending.medium_percentage", 50f);
	}

	public float SpendingPercentageLow()
	{
		return GetFloat("dda.spending.low_percentage", 10f);
	}

	public bool IsEnableBoosterAccumulator()
	{
		return GetBool("dda.booster_accumulator.enabled", false);
	}

	public int GetInGameBoosterThresholdCount(VirtualPurchaseItems inBooster)
	{
		return GetInt("dda.booster_accumulator.thresholds." + inBooster.ToString(), 5);
	}
	#endregion

	#region Gameplay
	public int getMaxHeartsCount()
	{
		return GetInt("max_hearts", 5);
	}

	public int getRefillMinutesForEachHeart()
	{
		return GetInt("refill_minutes_per_heart", 30);
	}

	public int GetRefillLivesGoldCost()
	{
		return GetInt("refill_lives_gold", 12);
	}

	public List<int> comboMultiplierLengths()
	{
		List<int> retVal = new List<int>();
		Dictionary<string, object> multipliers = GetDict("combo_multipliers");
		if (multipliers != null)
		{
			foreach (string length in multipliers.Keys)
			{
				// The combo_multipliers keys are match lengths stored as text. They are parsed and
				// sorted ascending so getComboMultipliers can scan from the longest.
				retVal.Add(Convert.ToInt32(length));
			}
		}
		retVal.Sort();
		return retVal;
	}

	/// <summary>
	/// The score multiplier of a match: that of the longest configured length it reaches, else 1.
	/// </summary>
	public float getComboMultipliers(int inMatchLength)
	{
		float retVal = 1f;
		List<int> lengths = comboMultiplierLengths();
		// Takes the first configured length, counting down from the longest, that the match
		// reaches. With keys 4 → 1.5 and 5 → 2, a match of 6 gives 2, a 4 gives 1.5 and a 3 gives
		// 1.
		for (int i = lengths.Count - 1; i >= 0; i--)
		{
			if (inMatchLength >= lengths[i])
			{
				retVal = GetFloat("combo_multipliers." + lengths[i].ToString(), 1f);
				break;
			}
		}
		return retVal;
	}

	public Dictionary<string, object> GetScoreSystemDetails()
	{
		return GetDict("score_system") ?? new Dictionary<string, object>();
	}

	public int MovesIntervalForEncouragement()
	{
		return GetInt("encouragement_moves_interval", 2);
	}

	public int getIntervalTimeForRatChattering()
	{
		return GetInt("rat_chattering_interval", 10);
	}

	public int getLoadingDelay(HintStatus inHintStatus, bool inIsFromTryAgain)
	{
		// A retry has its own delay. Otherwise the delay is keyed by the hint status name.
		if (inIsFromTryAgain)
		{
			return GetInt("loading_delay.try_again", 1);
		}
		return GetInt("loading_delay." + inHintStatus.ToString(), 2);
	}

	public List<object> GetPooledHintIds()
	{
		return GetList("pooled_hints") ?? new List<object>();
	}

	public int GetNumberOfMovesToShowBoosterHighLight()
	{
		return GetInt("booster_highlight.moves_left", 3);
	}

	public int GetMaximumMatchCountToShowBoosterHighLight()
	{
		return GetInt("booster_highlight.max_match_count", 2);
	}

	public int GetMaximumMatchLengthToShowBoosterHighLight()
	{
		return GetInt("booster_highlight.max_match_length", 3);
	}

	public int GetChefUpgradeIngameButtonLevel()
	{
		return GetInt("chef_upgrade_ingame_button_level", 10);
	}

	public int GetTapToSkipLevelNumber()
	{
		return GetInt("tap_to_skip_level", 3);
	}

	public int GetMaxUpgradeLevelByEvolveLevel(int inEvolveLevel)
	{
		List<int> levels = GetIntList("max_upgrade_level_by_evolve");
		if (levels.Count == 0)
		{
			return 0;
		}
		// Evolve level 1 maps to the first entry, and out-of-range levels clamp to the ends. With
		// [5, 10, 15], evolve 0 gives 5 and evolve 7 gives 15.
		return levels[Mathf.Clamp(inEvolveLevel - 1, 0, levels.Count - 1)];
	}

	public List<int> GetChefsForFriendBeaten()
	{
		return GetIntList("chefs_for_friend_beaten");
	}

	public long GetDefaultVirtualItem(VirtualPurchaseItems inItem)
	{
		// The value is read as an int and widened to long. A config value beyond int range fails
		// conversion and yields 0.
		return GetInt("default_virtual_items." + inItem.ToString(), 0);
	}

	public long GetCurrencyDefault(CurrencyType inCurrency)
	{
		return GetInt("default_currencies." + inCurrency.ToString(), 0);
	}

	public int GetChefboxCost(ChefBoxes inBox)
	{
		return GetInt("chef_box_cost." + inBox.ToString(), 0);
	}

	public object GetIngredientsForSpinWheel(SpinWheelConfig inConfig)
	{
		return GetEntry("spin_wheel." + inConfig.ToString());
	}

	public List<string> GetLoadTexts()
	{
		List<string> retVal = new List<string>();
		List<object> texts = GetList("load_texts");
		if (texts != null)
		{
			foreach (object text in texts)
			{
				retVal.Add(text.ToString());
			}
		}
		return retVal;
	}
	#endregion

	#region Features
	public bool checkForOnlineSupport()
	{
		return GetBool("online_support", true);
	}

	public bool IsJournalEnabled()
	{
		return GetBool("journal_enabled", false);
	}

	public bool IsSharingEnabled()
	{
		return GetBool("sharing.enabled", false);
	}

	public int GetFbShareStartLevel()
	{
		return GetInt("sharing.start_level", 5);
	}

	public int GetFbShareReward()
	{
		return GetInt("sharing.reward", 0);
	}

	public int GetFbLevelMapLoginstartLevel()
	{
		return GetInt("fb_level_map_login_level", 5);
	}

	public int getAutoPopUpstartLevel()
	{
		return GetInt("auto_popup_start_level", 8);
	}

	public int ReferAfriendAutoPopUpLevel()
	{
		return GetInt("refer_friend_popup_level", 15);
	}

	public int GetMaxAskFriends()
	{
		return GetInt("max_ask_friends", 5);
	}

	public int getRateUsStartLevel()
	{
		return GetInt("rate_us.start_level", 10);
	}

	public int getRateUsInterval()
	{
		return GetInt("rate_us.interval", 10);
	}

	public int getRateUsRewardCount()
	{
		return GetInt("rate_us.reward", 0);
	}

	public int getPushStartLevel()
	{
		return GetInt("push_prompt.start_level", 6);
	}

	public int getPushInterval()
	{
		return GetInt("push_prompt.interval", 10);
	}

	public int getPushUIRepeatTime()
	{
		return GetInt("push_prompt.repeat_times", 3);
	}

	public int getLevelForNewGameAlert()
	{
		return GetInt("new_game_alert.level", 20);
	}

	public bool isNewGameAlertShow()
	{
		return GetBool("new_game_alert.enabled", false);
	}

	public int AppleWatchRewardsClaimStartLevel()
	{
		return GetInt("apple_watch_rewards_level", 1);
	}

	public bool IsAboveLevelThreshHold()
	{
		// Compares the next playable level (completed levels plus one) with the threshold. Four
		// levels done with threshold 5 gives true.
		return RYUserConfigManager.SharedInstance().LevelProgress.Count + 1 >= GetInt("quit_threshold_level", 5);
	}

	public float GetDailyLoginAutoCollectTime()
	{
		return GetFloat("daily_login_auto_collect_seconds", 3f);
	}

	public int GetDailyLimitTrackerForPushNotification(MessageID inMessage)
	{
		return GetInt("push_notification_daily_limit." + inMessage.ToString(), 5);
	}

	public bool checkSkipButtonRequired()
	{
		return GetBool("skip_level.enabled", false);
	}

	public int getSkipButtonRequiredLevel()
	{
		return GetInt("skip_level.start_level", 20);
	}

	public int FailedAttemptsForSkipLevelOption()
	{
		return GetInt("skip_level.failed_attempts", 5);
	}

	public int getLevelSkipAmount()
	{
		return GetInt("skip_level.price", 50);
	}

	public bool CheckIfCalloutFeatureEnabled()
	{
		return GetBool("callouts.enabled", false);
	}

	private Dictionary<string, object> GetCallout(int inLevel)
	{
		// Callouts are keyed by level number. A level without an entry gets false, 0 or empty text
		// from the getters below.
		return GetDict("callouts.levels." + inLevel.ToString());
	}

	public bool CheckCalloutEnabledForLevel(int inLevel)
	{
		return GetCallout(inLevel) != null;
	}

	public bool CheckForCalloutRepetition(int inLevel)
	{
		Dictionary<string, object> callout = GetCallout(inLevel);
		return callout != null && callout.ContainsKey("repeat") && Convert.ToBoolean(callout["repeat"]);
	}

	public int GetFeatureForCallout(int inLevel)
	{
		Dictionary<string, object> callout = GetCallout(inLevel);
		return callout != null && callout.ContainsKey("feature") ? Convert.ToInt32(callout["feature"]) : 0;
	}

	public string GetFeatureCalloutString(int inLevel)
	{
		Dictionary<string, object> callout = GetCallout(inLevel);
		return callout != null && callout.ContainsKey("text") ? callout["text"].ToString() : string.Empty;
	}

	public int GetChefIdForCalloutDisplay(int inLevel)
	{
		Dictionary<string, object> callout = GetCallout(inLevel);
		return callout != null && callout.ContainsKey("chef_id") ? Convert.ToInt32(callout["chef_id"]) : 0;
	}
	#endregion

	#region Ads
	public object GetAdsDisplayDetails(AdsDisplayInfo inInfo)
	{
		return GetEntry("ads_display." + inInfo.ToString());
	}

	public int GetAdsRequiredLevel(AdsType inType)
	{
		return GetInt("ads_required_level." + inType.ToString(), 10);
	}

	public int NativeAdsRefreshRate()
	{
		return GetInt("native_ads_refresh_minutes", 5);
	}
	#endregion

	#region Notifications
	public float GetTimeOffsetForYellowLabeledNotifications()
	{
		return GetFloat("notifications.yellow_offset_minutes", 60f);
	}

	public float GetTimeOffsetForBlueLabeledNotifications()
	{
		return GetFloat("notifications.blue_offset_minutes", 120f);
	}

	public int GetSpecialEventLastNHoursNotificationTime()
	{
		return GetInt("notifications.special_event_last_minutes", 180);
	}

	public int GetSpecialOfferLastNHoursNotificationTime()
	{
		return GetInt("notifications.special_offer_last_minutes", 180);
	}

	public int GetAfterMinNotificationTime()
	{
		return GetInt("notifications.after_minutes", 1440);
	}
	#endregion

	#region Special Events
	public bool checkSpecialFeatureRequired()
	{
		return GetBool("special_event.enabled", false);
	}

	public int getSpecialEventButtonOnLevel()
	{
		return GetInt("special_event.button_level", 25);
	}

	public string getSpecialEventAssetBundleURL()
	{
		return GetString("special_event.asset_bundle_url", string.Empty);
	}

	public int getSpecialEventTimerDurations()
	{
		return GetInt("special_event.timer_duration", 5);
	}

	public bool ShouldAutoDisplaySpecialEvent()
	{
		return GetBool("special_event.auto_display", false);
	}

	public bool checkIfLeaderBoardButtonRequired()
	{
		return GetBool("special_event.leaderboard", false);
	}

	public bool canShowLeaderBoard(int inLevel)
	{
		return GetBool("leaderboard.enabled", false) && inLevel >= GetInt("leaderboard.start_level", 5);
	}
	#endregion

	#region Crews And Tournaments
	public RYChefCrewConfig ChefCrewConfig
	{
		get
		{
			if (mChefCrewConfig == null)
			{
				// A missing or unreadable chef_crew section gives a default-constructed config, so
				// this property is not null.
				mChefCrewConfig = ReadSection<RYChefCrewConfig>(GetDict("chef_crew")) ?? new RYChefCrewConfig();
			}
			return mChefCrewConfig;
		}
	}

	public int GetCrewRequiredLevel()
	{
		return GetInt("crew.dialogue_level", 15);
	}

	public int GetCrewRequiredIntervel()
	{
		// Floored at 1, so a configured 0 or a negative value reads as 1.
		return Math.Max(GetInt("crew.dialogue_interval", 5), 1);
	}

	public int GetCrewPerDayShowCount()
	{
		return GetInt("crew.dialogue_per_day", 1);
	}

	public int GetRequiredLevelForIndividualCrew()
	{
		return GetInt("crew.individual_level", 15);
	}

	public int GetIndividualTournamentRequiredLevel()
	{
		return GetInt("tournaments_individual_level", 15);
	}

	public bool IsTournamentEnabled()
	{
		return GetBool("tournaments_enabled", false);
	}

	public RYTournamentConfig TournamentsConfig
	{
		get
		{
			if (mTournamentsConfig == null)
			{
				Dictionary<string, object> section = GetDict("tournaments");
				// The section is serialized back to text for FromJson, and a missing section
				// passes null. The result is cached only when non-null, so a null result is built
				// again on each access.
				mTournamentsConfig = RYTournamentConfig.FromJson(section != null ? Json.Serialize(section) : null);
			}
			return mTournamentsConfig;
		}
	}

	public RYBadgeChestConfig BadgeChestConfig
	{
		get
		{
			if (mBadgeChestConfig == null)
			{
				mBadgeChestConfig = ReadSection<RYBadgeChestConfig>(GetDict("badge_chest")) ?? new RYBadgeChestConfig();
			}
			return mBadgeChestConfig;
		}
	}
	#endregion

	#region Store
	public bool IsRalvevioOfferAppendFirstIAPScreen()
	{
		return GetBool("store.ralvevio_offer_first", false);
	}

	public bool ISBundleOfferAppendFirstIAPScreen()
	{
		return GetBool("store.bundle_offer_first", false);
	}

	public bool IsSameIAPOrder()
	{
		return GetBool("store.same_iap_order", true);
	}

	public List<string> getSpecialOfferIAPIds(int inPlatform)
	{
		List<string> retVal = new List<string>();
		// Platform 1 reads the android list. Any other value reads the ios list.
		List<object> ids = GetList("store.special_offer_ids." + (inPlatform == 1 ? "android" : "ios"));
		if (ids != null)
		{
			foreach (object id in ids)
			{
				retVal.Add(id.ToString());
			}
		}
		return retVal;
	}

	public Dictionary<string, object> SpecialOfferDetails
	{
		get { return mSpecialOfferDetails; }
	}

	public void updateSpecialOfferDetails(Dictionary<string, object> inDetails)
	{
		// A null replacement becomes an empty dictionary, and the file is rewritten at once.
		mSpecialOfferDetails = inDetails ?? new Dictionary<string, object>();
		SaveDictionary(kSpecialOfferFile, mSpecialOfferDetails);
	}

	public Dictionary<string, object> SpecialOfferDetailsBundle
	{
		get { return mSpecialOfferDetailsBundle; }
	}

	public void UpdateDataBundleFromRalveVio(KeyValuePair<string, object> inOffer)
	{
		// Adds or replaces one offer, then rewrites the whole bundle file.
		mSpecialOfferDetailsBundle[inOffer.Key] = inOffer.Value;
		SaveDictionary(kSpecialOfferBundleFile, mSpecialOfferDetailsBundle);
	}

	public void updateSpecialOfferDetailsBundle(List<KeyValuePair<string, object>> inOffers)
	{
		foreach (KeyValuePair<string, object> offer in inOffers)
		{
			mSpecialOfferDetailsBundle[offer.Key] = offer.Value;
		}
		SaveDictionary(kSpecialOfferBundleFile, mSpecialOfferDetailsBundle);
	}

	public void RemoveSpecialOfferBundleFor(List<string> inOfferKeys)
	{
		foreach (string key in inOfferKeys)
		{
			// Keys that are not present are skipped by Remove. The file is rewritten once, after
			// all removals.
			mSpecialOfferDetailsBundle.Remove(key);
		}
		SaveDictionary(kSpecialOfferBundleFile, mSpecialOfferDetailsBundle);
	}

	/// <summary>
	/// The items each store product credits once bought (store id → items), kept across restarts so an interrupted purchase still credits.
	/// </summary>
	public Dictionary<string, object> InAppCreditItemsInfo
	{
		get { return mInAppCreditItemsInfo; }
	}

	public void InappCreditItemsSaveToFile(Dictionary<string, object> inItemsToCredit = null)
	{
		// Merges the entries over the saved map, overwriting equal keys, then writes it. With no
		// argument the current map is simply written again.
		if (inItemsToCredit != null)
		{
			foreach (KeyValuePair<string, object> item in inItemsToCredit)
			{
				mInAppCreditItemsInfo[item.Key] = item.Value;
			}
		}
		SaveDictionary(kInAppCreditItemsFile, mInAppCreditItemsInfo);
	}

	/// <summary>
	/// Writes the player-held config data (offers, items waiting to be credited) to their files.
	/// </summary>
	public void WriteConfigFiles(bool inWriteSafely)
	{
		// Writes the same three dictionaries that the update methods save, each as a whole file.
		SaveDictionary(kSpecialOfferFile, mSpecialOfferDetails);
		SaveDictionary(kSpecialOfferBundleFile, mSpecialOfferDetailsBundle);
		SaveDictionary(kInAppCreditItemsFile, mInAppCreditItemsInfo);
	}
	#endregion

	#region Subscriptions
	private List<object> Subscriptions
	{
		// A missing list gives an empty one, so the index lookups and scans below find nothing.
		get { return GetList("subscriptions") ?? new List<object>(); }
	}

	public Dictionary<string, object> GetSubscriptionDetailInfoForIndex(int inIndex)
	{
		List<object> subscriptions = Subscriptions;
		return inIndex >= 0 && inIndex < subscriptions.Count ? subscriptions[inIndex] as Dictionary<string, object> : null;
	}

	private Dictionary<string, object> FindSubscription(string inKey, string inValue)
	{
		foreach (object item in Subscriptions)
		{
			Dictionary<string, object> subscription = item as Dictionary<string, object>;
			// Compares the value's text, so an id stored as the number 3 matches the string "3".
			if (subscription != null && subscription.ContainsKey(inKey) && subscription[inKey] != null && subscription[inKey].ToString() == inValue)
			{
				return subscription;
			}
		}
		return null;
	}

	public Dictionary<string, object> GetSubscriptionDetailInfoForID(int inPackId)
	{
		return FindSubscription("id", inPackId.ToString());
	}

	public Dictionary<string, object> GetSubscriptionDetailInfoForProductID(string inProductId)
	{
		// The lookup uses the "prodct_id_android" key whatever the platform, spelt as in the
		// config.
		return FindSubscription("prodct_id_android", inProductId);
	}

	public List<string> getSubscriptionIAPIds(int inPlatform)
	{
		List<string> retVal = new List<string>();
		foreach (object item in Subscriptions)
		{
			Dictionary<string, object> subscription = item as Dictionary<string, object>;
			// An entry without "platform" is listed for every platform. An entry with it is listed
			// only when it equals inPlatform.
			if (subscription != null && subscription.ContainsKey("prodct_id_android") && (!subscription.ContainsKey("platform") || Convert.ToInt32(subscription["platform"]) == inPlatform))
			{
				retVal.Add(subscription["prodct_id_android"].ToString());
			}
		}
		return retVal;
	}

	public List<object> GetSubscriptionTandC()
	{
		return GetList("subscription_terms") ?? new List<object>();
	}

	public bool CanShowSubscriptionIconInLevelMap()
	{
		return GetBool("subscription_icon.level_map", false);
	}

	public bool CanAllowSubscriptionIconInSettings()
	{
		return GetBool("subscription_icon.settings", false);
	}
	#endregion
}
