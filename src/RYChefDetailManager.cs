using System;
using System.Collections.Generic;
using UnityEngine;
using Remy;

/// <summary>
/// The chefs (Resources/Configs/chef_details): what each chef is (name, ingredient, booster, unlock and purchase
/// levels, special or not), what each upgrade step gives and costs, and which chefs the player has.
/// A step is an evolve level (1 to 5) and an upgrade level (0 to the evolve's maximum); its values are the chef's
/// base values plus the step's share of the config's "upgrade_curve", or the chef's own "upgrades" entry "evolve_upgrade".
/// </summary>
public class RYChefDetailManager
{
	#region FIELDS

	private const string kChefConfig = "chef_details";
	private const int kMaxEvolveLevel = 5;

	private static RYChefDetailManager mGlobalRef;

	private Dictionary<string, object> mConfig;
	private Dictionary<int, List<int>> mUpgradeCurrency = new Dictionary<int, List<int>>();

	#endregion

	#region INSTANCE

	private RYChefDetailManager()
	{
	}

	public static RYChefDetailManager SharedInstance()
	{
		if (mGlobalRef == null)
		{
			mGlobalRef = new RYChefDetailManager();
		}
		return mGlobalRef;
	}

	#endregion

	#region CHEF DATA

	private Dictionary<string, object> Config
	{
		get
		{
			if (mConfig == null)
			{
				// Loaded on first use and kept until `GenerateUpgradeCurrencyRequirement` clears
				// it.
				mConfig = RYConfigManager.SharedInstance().GetConfigFile(kChefConfig);
			}
			return mConfig;
		}
	}

	private Dictionary<string, object> Chefs
	{
		// A config without "chefs" acts as having no chefs, so every chef lookup yields null.
		get { return GetDict(Config, "chefs") ?? new Dictionary<string, object>(); }
	}

	private Dictionary<string, object> GetChef(int inChefId)
	{
		return GetDict(Chefs, inChefId.ToString());
	}

	private static string GetKeyFromParam(ChefParam inParam)
	{
		switch (inParam)
		{
			case ChefParam.eChefName: return "name";
			case ChefParam.eChefDesc: return "description";
			case ChefParam.eIngredientType: return "ingredient_type";
			case ChefParam.eBoosterType: return "booster_type";
			case ChefParam.eBoosterRange: return "booster_range";
			case ChefParam.eChefHitPoint: return "hit_point";
			case ChefParam.eChefCurrencyValue: return "currency_value";
			case ChefParam.eChefUnlockLevel: return "unlock_level";
			case ChefParam.eChefPurchaseLevel: return "purchase_level";
			case ChefParam.eChefSpecialType: return "special_type";
		}
		return null;
	}

	/// <summary>
	/// A chef's own value; null when the chef or the value is unknown.
	/// </summary>
	public object GetChefDataFromParam(int inChefId, ChefParam inParam)
	{
		Dictionary<string, object> chef = GetChef(inChefId);
		string key = GetKeyFromParam(inParam);
		if (chef == null || key == null)
		{
			return null;
		}
		if (chef.ContainsKey(key))
		{
			return chef[key];
		}
		// A missing `special_type` or `purchase_level` reads as 0, meaning not special and on sale
		// from level 0. Other missing values read as null.
		return inParam == ChefParam.eChefSpecialType || inParam == ChefParam.eChefPurchaseLevel ? 0 : null;
	}

	/// <summary>
	/// Every chef id, in id order.
	/// </summary>
	public List<int> GetAllChefIds()
	{
		List<int> retVal = new List<int>();
		foreach (string key in Chefs.Keys)
		{
			int id;
			if (int.TryParse(key, out id))
			{
				retVal.Add(id);
			}
		}
		retVal.Sort();
		return retVal;
	}

	/// <summary>
	/// The booster's name, description or strength ("boosters" of the config), localized; inRangeIndex is the range less one.
	/// </summary>
	public string GetBoosterDetails(IngredientBoosters inBooster, BoosterParam inParam, int inRangeIndex)
	{
		Dictionary<string, object> booster = GetDict(GetDict(Config, "boosters"), inBooster.ToString());
		string key = null;
		switch (inParam)
		{
			case BoosterParam.eName:
				key = GetString(booster, "name", "booster_name_" + inBooster);
				break;
			case BoosterParam.eDescription:
				key = GetString(booster, "description", "booster_desc_" + inBooster);
				break;
			case BoosterParam.eStrengthDisplay:
				List<object> strengths = booster != null && booster.ContainsKey("strength") ? booster["strength"] as List<object> : null;
				if (strengths != null && strengths.Count > 0)
				{
					// The index is clamped to the list. Without a strength list the text is built
					// directly and not localized; for example, index 2 gives "x3".
					key = Convert.ToString(strengths[Mathf.Clamp(inRangeIndex, 0, strengths.Count - 1)]);
				}
				else
				{
					return "x" + (Math.Max(0, inRangeIndex) + 1);
				}
				break;
		}
		return RYLocalizationManager.SharedInstance().getLocalizedString(key);
	}

	#endregion

	#region UPGRADES

	private static int MaxUpgradeLevel(int inEvolveLevel)
	{
		// A negative maximum from the config counts as 0, which leaves one step in that evolve
		// level.
		return Math.Max(0, RYConfigManager.SharedInstance().GetMaxUpgradeLevelByEvolveLevel(inEvolveLevel));
	}

	private static bool IsValidStep(int inUpgradeLevel, int inEvolveLevel)
	{
		return inEvolveLevel >= 1 && inEvolveLevel <= kMaxEvolveLevel && inUpgradeLevel >= 0 && inUpgradeLevel <= MaxUpgradeLevel(inEvolveLevel);
	}

	/// <summary>
	/// How many steps come before a step (evolve 1, upgrade 0 is step 0).
	/// </summary>
	private static int StepIndex(int inUpgradeLevel, int inEvolveLevel)
	{
		// For example, with evolve 1 maximum 3 and evolve 2 maximum 4, evolve 2 upgrade 1 is step
		// 4 + 1 = 5.
		int index = 0;
		for (int evolve = 1; evolve < inEvolveLevel; evolve++)
		{
			index += MaxUpgradeLevel(evolve) + 1;
		}
		return index + inUpgradeLevel;
	}

	private int GetCurveValue(string inKey, int inDefault)
	{
		return GetInt(GetDict(Config, "upgrade_curve"), inKey, inDefault);
	}

	/// <summary>
	/// A value of a step (inKey: hit_point, booster_range, currency_value, available_level, threshold_level); -1 for an unknown chef or step.
	/// </summary>
	private int GetStepValue(int inChefId, string inKey, int inUpgradeLevel, int inEvolveLevel)
	{
		Dictionary<string, object> chef = GetChef(inChefId);
		if (chef == null || !IsValidStep(inUpgradeLevel, inEvolveLevel))
		{
			return -1;
		}
		// A chef's own entry, keyed as evolve_upgrade such as "2_3", wins over the curve for that
		// key only.
		Dictionary<string, object> own = GetDict(GetDict(chef, "upgrades"), inEvolveLevel + "_" + inUpgradeLevel);
		if (own != null && own.ContainsKey(inKey))
		{
			return Convert.ToInt32(own[inKey]);
		}
		int step = StepIndex(inUpgradeLevel, inEvolveLevel);
		// A step opens the level after the unlock level; a negative unlock level counts as 0.
		int unlockLevel = Math.Max(0, GetInt(chef, "unlock_level", 0)) + 1;
		switch (inKey)
		{
			case "hit_point":
				return GetInt(chef, "hit_point", 1) + step * GetCurveValue("hit_point_per_step", 1);
			case "booster_range":
				// Range grows once per evolve level and never with upgrades. For example, a base
				// of 2 at evolve 3 gives 2 + 2 × 1 = 4.
				return GetInt(chef, "booster_range", 1) + (inEvolveLevel - 1) * GetCurveValue("booster_range_per_evolve", 1);
			case "currency_value":
				return GetUpgradeCurrency(inChefId, step);
			case "available_level":
				// With unlock level 10, `levels_per_step` 5 and step 3, this gives 11 + 15 = 26.
				// The threshold adds `expected_delay_levels`, giving 36 by default.
				return step == 0 ? unlockLevel : unlockLevel + step * GetCurveValue("levels_per_step", 5);
			case "threshold_level":
				return (step == 0 ? unlockLevel : unlockLevel + step * GetCurveValue("levels_per_step", 5)) + GetCurveValue("expected_delay_levels", 10);
		}
		return -1;
	}

	/// <summary>
	/// Works out, for every chef, the stars each upgrade step costs: the chef's currency value grown by
	/// the curve's percentage each step, an evolve step costing "evolve_cost_multiplier" times more.
	/// </summary>
	public void GenerateUpgradeCurrencyRequirement()
	{
		// Both the cached config and the costs are dropped, so this recomputes from a fresh read
		// of the config.
		mConfig = null;
		mUpgradeCurrency.Clear();
		int growth = GetCurveValue("currency_growth_percent", 20);
		int evolveMultiplier = GetCurveValue("evolve_cost_multiplier", 3);
		foreach (int chefId in GetAllChefIds())
		{
			List<int> costs = new List<int>();
			// Held at 1 or more so that percentage growth never stays stuck at zero.
			double cost = Math.Max(1, GetInt(GetChef(chefId), "currency_value", 100));
			for (int evolve = 1; evolve <= kMaxEvolveLevel; evolve++)
			{
				for (int upgrade = 0; upgrade <= MaxUpgradeLevel(evolve); upgrade++)
				{
					if (evolve == 1 && upgrade == 0)
					{
						costs.Add(0);
						continue;
					}
					// The first step is free and does not grow the cost. With `currency_value`
					// 100, growth 20, multiplier 3 and evolve 1's maximum of 2, the costs are 0,
					// 100, 120; evolve 2 upgrade 0 then costs 144 × 3 = 432.
					costs.Add((int)Math.Round(upgrade == 0 ? cost * evolveMultiplier : cost));
					// Growth applies after every paid step, evolve steps included, so the next
					// step after 432 costs round(172.8) = 173.
					cost = cost * (100 + growth) / 100.0;
				}
			}
			mUpgradeCurrency[chefId] = costs;
		}
	}

	private int GetUpgradeCurrency(int inChefId, int inStep)
	{
		// Costs are built on first need. A chef still missing afterwards gets -1.
		if (!mUpgradeCurrency.ContainsKey(inChefId))
		{
			GenerateUpgradeCurrencyRequirement();
		}
		List<int> costs;
		return mUpgradeCurrency.TryGetValue(inChefId, out costs) && inStep >= 0 && inStep < costs.Count ? costs[inStep] : -1;
	}

	/// <summary>
	/// A chef's hit points, booster range or step cost at an upgrade and evolve level.
	/// </summary>
	public int GetChefUpgradeData(int inChefId, ChefParam inParam, int inUpgradeLevel, int inEvolveLevel)
	{
		// Out-of-range levels are clamped here, so these three values are -1 only for an unknown
		// chef.
		int evolve = Mathf.Clamp(inEvolveLevel, 1, kMaxEvolveLevel);
		int upgrade = Mathf.Clamp(inUpgradeLevel, 0, MaxUpgradeLevel(evolve));
		switch (inParam)
		{
			case ChefParam.eChefHitPoint:
				return GetStepValue(inChefId, "hit_point", upgrade, evolve);
			case ChefParam.eBoosterRange:
				return GetStepValue(inChefId, "booster_range", upgrade, evolve);
			case ChefParam.eChefCurrencyValue:
				return GetStepValue(inChefId, "currency_value", upgrade, evolve);
		}
		object value = GetChefDataFromParam(inChefId, inParam);
		return value != null ? Convert.ToInt32(value) : 0;
	}

	/// <summary>
	/// The game level from which a chef may take that step.
	/// </summary>
	public int GetChefUpgradeAvailableLevel(int inChefId, int inUpgradeLevel, int inEvolveLevel)
	{
		int level = GetStepValue(inChefId, "available_level", inUpgradeLevel, inEvolveLevel);
		// An unknown chef or step can never be taken, because no level reaches `int.MaxValue`.
		return level < 0 ? int.MaxValue : level;
	}

	/// <summary>
	/// The game level by which a player is expected to have taken that step; -1 for no such step.
	/// </summary>
	public int GetChefUpgradeCardsThrushHold(int inChefId, int inUpgradeLevel, int inEvolveLevel)
	{
		return GetStepValue(inChefId, "threshold_level", inUpgradeLevel, inEvolveLevel);
	}

	private void GetExpectedStepAtLevel(int inChefId, int inLevel, out int outEvolve, out int outUpgrade)
	{
		outEvolve = 1;
		outUpgrade = 0;
		// This keeps the last step, in step order, whose threshold has been reached. With none
		// reached it stays at evolve 1, upgrade 0.
		for (int evolve = 1; evolve <= kMaxEvolveLevel; evolve++)
		{
			for (int upgrade = 0; upgrade <= MaxUpgradeLevel(evolve); upgrade++)
			{
				int threshold = GetChefUpgradeCardsThrushHold(inChefId, upgrade, evolve);
				if (threshold >= 0 && threshold <= inLevel)
				{
					outEvolve = evolve;
					outUpgrade = upgrade;
				}
			}
		}
	}

	public int GetExpectedEvolveLevelForChefAtLevel(int inChefId, int inLevel)
	{
		int evolve, upgrade;
		GetExpectedStepAtLevel(inChefId, inLevel, out evolve, out upgrade);
		return evolve;
	}

	public int GetExpectedUpgradeLevelForChefAtLevel(int inChefId, int inLevel)
	{
		int evolve, upgrade;
		GetExpectedStepAtLevel(inChefId, inLevel, out evolve, out upgrade);
		return upgrade;
	}

	public bool IsChefMaxUpgradedForSpecialEvent(int inChefId)
	{
		return RYUserConfigManager.SharedInstance().GetEvolveLevelForSpecialEventTeamSelection((ChefType)inChefId) >= kMaxEvolveLevel;
	}

	/// <summary>
	/// A chef the player owns that is behind the upgrade expected at the present level and may take its next step, taken in turn; -1 for none.
	/// </summary>
	public int GetChefForAutoUpgrade()
	{
		// The present level is the number of finished levels plus one.
		int level = RYUserConfigManager.SharedInstance().LevelProgress.Count + 1;
		List<int> chefs = GetAllChefIds();
		// Chefs are tried in turn starting after the last one picked. The stored index may equal
		// the count, and the modulo wraps it back to 0.
		int start = PlayerPrefs.GetInt("auto_upgrade_chef_index", 0);
		for (int i = 0; i < chefs.Count; i++)
		{
			int index = (start + i) % chefs.Count;
			if (CanAutoUpgrade(chefs[index], level))
			{
				PlayerPrefs.SetInt("auto_upgrade_chef_index", index + 1);
				return chefs[index];
			}
		}
		return -1;
	}

	/// <summary>
	/// After a level lost for want of hit points: the chef of the team most behind its expected upgrade; -1 for none.
	/// </summary>
	public int GetChefForAutoUpgradeForLevelHitPoint(int inLevel)
	{
		int retVal = -1;
		// Starting at 0 means a chef must be strictly behind to be picked; ties keep the earlier
		// chef.
		int bestGap = 0;
		foreach (int chefId in RYGamePlayer.SharedInstance().CurrentChefList)
		{
			if (!CanAutoUpgrade(chefId, inLevel))
			{
				continue;
			}
			int expected = StepIndex(GetExpectedUpgradeLevelForChefAtLevel(chefId, inLevel), GetExpectedEvolveLevelForChefAtLevel(chefId, inLevel));
			int present = StepIndex(RYUserConfigManager.SharedInstance().GetChefUpgradeLevel((ChefType)chefId), RYUserConfigManager.SharedInstance().GetChefEvolveLevel((ChefType)chefId));
			if (expected - present > bestGap)
			{
				bestGap = expected - present;
				retVal = chefId;
			}
		}
		return retVal;
	}

	private bool CanAutoUpgrade(int inChefId, int inLevel)
	{
		if (!CanDisplayChef(inChefId) || RYUserConfigManager.SharedInstance().ISChefUpgradeAsExpected(inChefId, inLevel))
		{
			return false;
		}
		int evolve = RYUserConfigManager.SharedInstance().GetChefEvolveLevel((ChefType)inChefId);
		int upgrade = RYUserConfigManager.SharedInstance().GetChefUpgradeLevel((ChefType)inChefId);
		if (evolve >= kMaxEvolveLevel && upgrade >= MaxUpgradeLevel(kMaxEvolveLevel))
		{
			return false;
		}
		List<int> next = RYUserConfigManager.SharedInstance().GetChefNextUpgradeLevel((ChefType)inChefId);
		// `next` holds the evolve level first, then the upgrade level.
		return GetChefUpgradeAvailableLevel(inChefId, next[1], next[0]) <= inLevel;
	}

	/// <summary>
	/// The range of the booster that a team chef of the cell's ingredient (or with that booster) gives; 0 when no such chef.
	/// </summary>
	public int GetChefBoosterRangeByIngredientType(IngredientBoosters inBooster, IngredientsType inIngredientType)
	{
		int chefId = -1;
		foreach (int id in RYGamePlayer.SharedInstance().CurrentChefList)
		{
			object ingredient = GetChefDataFromParam(id, ChefParam.eIngredientType);
			object booster = GetChefDataFromParam(id, ChefParam.eBoosterType);
			// A chef matching the ingredient wins at once. A booster match is only a fallback, and
			// the first one found is kept.
			if (ingredient != null && Convert.ToInt32(ingredient) == (int)inIngredientType)
			{
				chefId = id;
				break;
			}
			if (chefId == -1 && booster != null && Convert.ToInt32(booster) == (int)inBooster)
			{
				chefId = id;
			}
		}
		if (chefId == -1)
		{
			return 0;
		}
		int range = GetChefUpgradeData(chefId, ChefParam.eBoosterRange, RYUserConfigManager.SharedInstance().GetChefUpgradeLevel((ChefType)chefId), RYUserConfigManager.SharedInstance().GetChefEvolveLevel((ChefType)chefId));
		return Math.Max(0, range);
	}

	#endregion

	#region OWNERSHIP

	private bool IsSpecialChef(int inChefId)
	{
		object type = GetChefDataFromParam(inChefId, ChefParam.eChefSpecialType);
		return type != null && Convert.ToInt32(type) == (int)ChefSpecialType.eSpecial;
	}

	/// <summary>
	/// The player has the chef: a special chef once bought, another once its unlock level is finished.
	/// </summary>
	public bool CanDisplayChef(int inChefId)
	{
		if (GetChef(inChefId) == null)
		{
			return false;
		}
		if (IsSpecialChef(inChefId))
		{
			return RYUserConfigManager.SharedInstance().IsChefPurchased(inChefId);
		}
		// A missing unlock level reads as `int.MaxValue`, so such a chef is never owned.
		return RYUserConfigManager.SharedInstance().LevelProgress.Count >= GetUnlockLevel(inChefId);
	}

	/// <summary>
	/// The player may play the chef: owned, or one of the special event's chefs while in the event.
	/// </summary>
	public bool IsCharacterUnlocked(int inChefId)
	{
		if (RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN && RYSpecialEventDetailManager.SharedInstance().IsSpecialEventChef((ChefType)inChefId))
		{
			return true;
		}
		return CanDisplayChef(inChefId);
	}

	private int GetUnlockLevel(int inChefId)
	{
		object level = GetChefDataFromParam(inChefId, ChefParam.eChefUnlockLevel);
		return level != null ? Convert.ToInt32(level) : int.MaxValue;
	}

	/// <summary>
	/// The chefs (not special) that can play a level (their unlock level comes before it), by unlock level.
	/// </summary>
	public List<int> GetUnlcokedChefsTillLevel(int inLevel)
	{
		List<int> retVal = new List<int>();
		foreach (int chefId in GetAllChefIds())
		{
			if (!IsSpecialChef(chefId) && GetUnlockLevel(chefId) < inLevel)
			{
				retVal.Add(chefId);
			}
		}
		retVal.Sort((a, b) => GetUnlockLevel(a).CompareTo(GetUnlockLevel(b)));
		return retVal;
	}

	/// <summary>
	/// The chef (not special) whose unlock level is inLevel - inLevelsBack: by default the chef that finishing inLevel brings,
	/// with 1 the chef new to inLevel; -1 for none.
	/// </summary>
	public int GetUnlcokedChefUnlockedAtLevel(int inLevel, int inLevelsBack = 0)
	{
		foreach (int chefId in GetAllChefIds())
		{
			if (!IsSpecialChef(chefId) && GetUnlockLevel(chefId) == inLevel - inLevelsBack)
			{
				return chefId;
			}
		}
		return -1;
	}

	/// <summary>
	/// The special (not seasonal) chefs put on sale when the player reaches inLevel.
	/// </summary>
	public List<int> GetChefAvailableForPurchaseByLevel(int inLevel)
	{
		List<int> retVal = new List<int>();
		foreach (int chefId in GetAllChefIds())
		{
			// A missing `purchase_level` counts as 0.
			if (IsSpecialChef(chefId) && !GetBool(GetChef(chefId), "seasonal") && GetInt(GetChef(chefId), "purchase_level", 0) == inLevel)
			{
				retVal.Add(chefId);
			}
		}
		return retVal;
	}

	/// <summary>
	/// The seasonal chef put on sale when the player reaches inLevel; -1 for none.
	/// </summary>
	public int GetSeasonalChefAvailableForPurchaseByLevel(int inLevel)
	{
		foreach (int chefId in GetAllChefIds())
		{
			if (IsSpecialChef(chefId) && GetBool(GetChef(chefId), "seasonal") && GetInt(GetChef(chefId), "purchase_level", 0) == inLevel)
			{
				return chefId;
			}
		}
		return -1;
	}

	#endregion

	#region HELPERS

	private static Dictionary<string, object> GetDict(Dictionary<string, object> inDict, string inKey)
	{
		// A value that is not a dictionary also gives null.
		return inDict != null && inDict.ContainsKey(inKey) ? inDict[inKey] as Dictionary<string, object> : null;
	}

	private static int GetInt(Dictionary<string, object> inDict, string inKey, int inDefault)
	{
		return inDict != null && inDict.ContainsKey(inKey) && inDict[inKey] != null ? Convert.ToInt32(inDict[inKey]) : inDefault;
	}

	private static bool GetBool(Dictionary<string, object> inDict, string inKey)
	{
		return inDict != null && inDict.ContainsKey(inKey) && inDict[inKey] != null && Convert.ToBoolean(inDict[inKey]);
	}

	private static string GetString(Dictionary<string, object> inDict, string inKey, string inDefault)
	{
		return inDict != null && inDict.ContainsKey(inKey) && inDict[inKey] != null ? inDict[inKey].ToString() : inDefault;
	}

	#endregion
}
