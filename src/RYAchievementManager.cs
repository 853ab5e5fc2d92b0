/*
 * Every public path goes through a few private helpers. GetProgress and GetClaimedTiers read the
 * user's achievement progress dictionary, and GetEntry turns an entry into its progress/claimed
 * form in place. SetProgress and ClaimAchievement change an entry, then Save writes the whole
 * dictionary back. Entries are keyed by the achievement id as a decimal string, or by a fixed
 * string for totals with no AchievementId. Config lists are read again on each call, so targets
 * and rewards follow the current config. Totals only go up, and each claim advances the claimed
 * count by exactly one tier.
 */
using System;
using System.Collections.Generic;
using Remy;

/// <summary>
/// The player's achievements: a running total for each (items collected, blockers cleared, badges, streaks…),
/// kept in the user's achievement progress (saved to "achievement_progresss"). Each achievement of the
/// achievements config ("achievement_details": "targets" and gold bar "rewards" by tier) is ready to claim
/// once its total reaches the next unclaimed target.
/// </summary>
public class RYAchievementManager
{
	#region FIELDS

	private const string kAchievementConfig = "achievement_details";
	private const string kProgressKey = "progress";
	private const string kClaimedKey = "claimed";
	/// <summary>
	/// These keys have no AchievementId, so IsReadyForClaim and GetUnClaimedCount, which build keys
	/// from ids, never reach them.
	/// </summary>
	private const string kShareWithFriendsKey = "share_with_friends";
	private const string kChefsUnlockedKey = "chefs_unlocked";
	private const string kSpecialChefsEarlyKey = "special_chefs_early_unlock";

	private static RYAchievementManager mGlobalRef;

	#endregion

	#region INSTANCE

	private RYAchievementManager()
	{
	}

	public static RYAchievementManager SharedInstance()
	{
		if (mGlobalRef == null)
		{
			mGlobalRef = new RYAchievementManager();
		}
		return mGlobalRef;
	}

	#endregion

	#region PROGRESS

	public int GetAchievementCurrentProgress(AchievementId inId)
	{
		// The key is the enum's number as a string, for example 7 becomes "7".
		return GetProgress(((int)inId).ToString());
	}

	/// <summary>
	/// How many achievements have a reached target not claimed yet.
	/// </summary>
	public int GetUnClaimedCount()
	{
		int count = 0;
		// Reads the config and progress once for each enum value, so the cost grows with the
		// number of achievements.
		foreach (AchievementId id in Enum.GetValues(typeof(AchievementId)))
		{
			if (IsReadyForClaim(id))
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// After the progress came from the server: puts every entry in the stored form and saves it.
	/// </summary>
	public void UpdateAchievementData()
	{
		Dictionary<string, object> progress = RYUserConfigManager.SharedInstance().AchievementProgress;
		// Looping over a copy of the keys lets the loop replace values without changing the
		// collection it enumerates.
		foreach (string key in new List<string>(progress.Keys))
		{
			// A flat entry such as "7": 5 becomes {"progress": 5, "claimed": 0}; entries already
			// in that form are left as they are.
			if (!(progress[key] is Dictionary<string, object>))
			{
				Dictionary<string, object> entry = new Dictionary<string, object>();
				entry[kProgressKey] = ToInt(progress[key]);
				entry[kClaimedKey] = 0;
				progress[key] = entry;
			}
		}
		RYUserConfigManager.SharedInstance().SaveAchievementProgress(progress);
		RYUserConfigManager.SharedInstance().SaveUpdatedAchievementProgress();
	}

	#endregion

	#region CLAIMS

	/// <summary>
	/// The next target of an achievement (the last one once every tier is claimed); 0 when the config has none.
	/// </summary>
	public int GetCurrentTarget(AchievementId inId)
	{
		List<object> targets = GetConfigList(inId, "targets");
		if (targets == null || targets.Count == 0)
		{
			return 0;
		}
		int claimed = GetClaimedTiers(inId);
		// With targets [10, 50, 100], one claimed tier gives 50; three claimed tiers clamp the
		// index to 2 and give 100.
		return ToInt(targets[Math.Min(claimed, targets.Count - 1)]);
	}

	public bool IsReadyForClaim(AchievementId inId)
	{
		List<object> targets = GetConfigList(inId, "targets");
		int claimed = GetClaimedTiers(inId);
		// With claimed equal to the target count, every tier is done and the result is false. With
		// targets [10, 50], claimed 1 and progress 60, the result is true.
		return targets != null && claimed < targets.Count && GetAchievementCurrentProgress(inId) >= ToInt(targets[claimed]);
	}

	/// <summary>
	/// Claims the reached tier: its gold bars go to the player; false when nothing is ready.
	/// </summary>
	public bool ClaimAchievement(AchievementId inId)
	{
		if (!IsReadyForClaim(inId))
		{
			return false;
		}
		int claimed = GetClaimedTiers(inId);
		List<object> rewards = GetConfigList(inId, "rewards");
		// The reward is read by the same tier index as the target; a missing reward gives 0, and
		// the tier is still marked claimed.
		int reward = rewards != null && claimed < rewards.Count ? ToInt(rewards[claimed]) : 0;
		Dictionary<string, object> entry = GetEntry(((int)inId).ToString());
		// The claimed count is saved before gold is credited and before the event fires, so
		// handlers see the new tier state.
		entry[kClaimedKey] = claimed + 1;
		Save();
		if (reward > 0)
		{
			long balance = RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars);
			RYUserConfigManager.SharedInstance().SetUserBalance(CurrencyType.eGoldBars, balance + reward, true);
		}
		// Raised even when the reward is 0.
		GameEventManager.Instance.OnEventAchievementClaimed((int)inId);
		return true;
	}

	#endregion

	#region CHECKS

	/// <summary>
	/// Each check passes a running total; SetProgress keeps it only when it is higher than the
	/// saved one.
	/// </summary>
	public void AchievementCheckForWinStreak(int inValue) { SetProgress(AchievementId.eWinStreak, inValue); }
	public void AchievementCheckForHighestScoreInLevels(int inValue) { SetProgress(AchievementId.eHighest_Score_In_Level_x, inValue); }
	public void AchievementCheckForCleaningDayComplete(int inValue) { SetProgress(AchievementId.eCleaning_Days_Complete_x, inValue); }
	public void AchievementCheckForStarsCollection(int inValue) { SetProgress(AchievementId.eCollect_Stars_x, inValue); }
	public void AchievementCheckForYummiesCollection(int inValue) { SetProgress(AchievementId.eCollect_Yummies_x, inValue); }
	public void AchievementCheckForChocolatesCollect(int inValue) { SetProgress(AchievementId.eCollect_Chocolates_x, inValue); }
	public void AchievementCheckForCookiesCollection(int inValue) { SetProgress(AchievementId.eCollect_Cookies_x, inValue); }
	public void AchievementCheckForHiddenCandiesCollect(int inValue) { SetProgress(AchievementId.eCollect_Hidden_Candies_x, inValue); }
	public void AchievementCheckForCupcakesCollect(int inValue) { SetProgress(AchievementId.eCollect_Cupcakes_x, inValue); }
	public void AchievementCheckForChicksCollection(int inValue) { SetProgress(AchievementId.eCollect_Chicks_x, inValue); }
	public void AchievementCheckForCrabsCollection(int inValue) { SetProgress(AchievementId.eCollect_Crabs_x, inValue); }
	public void AchievementCheckForPumpkinsCollection(int inValue) { SetProgress(AchievementId.eCollect_Pumpkins_x, inValue); }
	public void AchievementCheckForPizzaSlicesCollection(int inValue) { SetProgress(AchievementId.eCollect_Pizza_Slices_x, inValue); }
	public void AchievementCheckForBlueberryJamCollection(int inValue) { SetProgress(AchievementId.eCollect_Blueberry_Jam_x, inValue); }
	public void AchievementCheckForGroceryBagsCollection(int inValue) { SetProgress(AchievementId.eCollect_Grocery_Bags_x, inValue); }
	public void AchievementCheckForDonutsCollection(int inValue) { SetProgress(AchievementId.eCollect_Donuts_x, inValue); }
	public void AchievementCheckForWobblyJellyCollection(int inValue) { SetProgress(AchievementId.eCollect_Wobbly_Jelly_x, inValue); }
	public void AchievementCheckForJamJarsCollection(int inValue) { SetProgress(AchievementId.eCollect_Jam_Jars_x, inValue); }
	public void AchievementCheckForBreadToastCollection(int inValue) { SetProgress(AchievementId.eCollect_Bread_Toast_x, inValue); }
	public void AchievementCheckForPopcornsBoxesCollection(int inValue) { SetProgress(AchievementId.eCollect_Popcorn_Boxes_x, inValue); }
	public void AchievementCheckForFungusBlobsClear(int inValue) { SetProgress(AchievementId.eRemove_Fungus_Blogs_x, inValue); }
	public void AchievementCheckForRatsClear(int inValue) { SetProgress(AchievementId.eRemove_Rats_x, inValue); }
	public void AchievementCheckForSpiderClear(int inValue) { SetProgress(AchievementId.eClear_Spiders_x, inValue); }
	public void AchievementCheckForGarabageClear(int inValue) { SetProgress(AchievementId.eClear_Garabage_x, inValue); }
	public void AchievementCheckForWaterSinkClear(int inValue) { SetProgress(AchievementId.eClear_Water_Sink_Blockers_x, inValue); }
	public void AchievementCheckForCactusClear(int inValue) { SetProgress(AchievementId.eClear_Cactus_Blockers_x, inValue); }
	public void AchievementCheckForFlowerBedClear(int inValue) { SetProgress(AchievementId.eClear_Flower_Bed_Blockers_x, inValue); }
	public void AchievementCheckForCharcoalClear(int inValue) { SetProgress(AchievementId.eClear_Charcoal_x, inValue); }

	/// <summary>
	/// At the end of a won level: the badges earned in all levels.
	/// </summary>
	public void AchievementCheckAfterLevelCompleate(int inTotalBadges)
	{
		// Expects the badge total across all levels, not the badges from this level alone.
		SetProgress(AchievementId.eEarn_Badges_x, inTotalBadges);
	}

	public void AchievementCheckForShareWithFriends(int inShareCount)
	{
		SetProgress(kShareWithFriendsKey, inShareCount);
	}

	/// <summary>
	/// Counts the chefs the player has, and the special chefs bought before their sale level.
	/// </summary>
	public void AchievementCheckForChefUnlockAndEarlyUnlockSpecialChef()
	{
		int unlocked = 0;
		// Counts every chef id that CanDisplayChef accepts.
		foreach (int chefId in RYChefDetailManager.SharedInstance().GetAllChefIds())
		{
			if (RYChefDetailManager.SharedInstance().CanDisplayChef(chefId))
			{
				unlocked++;
			}
		}
		int early = 0;
		foreach (KeyValuePair<string, object> purchase in RYUserConfigManager.SharedInstance().GetChefPurchasedChefData() ?? new Dictionary<string, object>())
		{
			int chefId;
			// Purchase entries are keyed by chef id; a key that is not a number is skipped.
			if (int.TryParse(purchase.Key, out chefId))
			{
				int saleLevel = ToInt(RYChefDetailManager.SharedInstance().GetChefDataFromParam(chefId, ChefParam.eChefPurchaseLevel));
				// Counted as early when the stored value is below the chef's sale level; for
				// example, 12 against 20 counts.
				if (ToInt(purchase.Value) < saleLevel)
				{
					early++;
				}
			}
		}
		SetProgress(kChefsUnlockedKey, unlocked);
		SetProgress(kSpecialChefsEarlyKey, early);
	}

	/// <summary>
	/// Works out again what the level progress tells (badges of every level, chefs); the others keep their totals.
	/// </summary>
	public void AchievementCheckForAllAchivements()
	{
		int badges = 0;
		foreach (string key in RYUserConfigManager.SharedInstance().LevelProgress.Keys)
		{
			int level;
			// "level_7" gives 7, because Substring(6) drops the six characters of "level_"; a key
			// like "level_x" is skipped.
			if (key.StartsWith("level_", StringComparison.Ordinal) && int.TryParse(key.Substring(6), out level))
			{
				badges += RYUserConfigManager.SharedInstance().getUserBadgeCountForLevel(level);
			}
		}
		// A recount lower than the saved total leaves the saved total in place.
		SetProgress(AchievementId.eEarn_Badges_x, badges);
		AchievementCheckForChefUnlockAndEarlyUnlockSpecialChef();
	}

	#endregion

	#region PRIVATE METHODS

	private Dictionary<string, object> GetEntry(string inKey)
	{
		Dictionary<string, object> progress = RYUserConfigManager.SharedInstance().AchievementProgress;
		// A missing or flat entry is replaced in the live dictionary with the progress/claimed
		// form, with claimed set to 0. Callers that change it must call Save afterwards.
		Dictionary<string, object> entry = progress.ContainsKey(inKey) ? progress[inKey] as Dictionary<string, object> : null;
		if (entry == null)
		{
			entry = new Dictionary<string, object>();
			entry[kProgressKey] = progress.ContainsKey(inKey) ? ToInt(progress[inKey]) : 0;
			entry[kClaimedKey] = 0;
			progress[inKey] = entry;
		}
		return entry;
	}

	private int GetProgress(string inKey)
	{
		Dictionary<string, object> progress = RYUserConfigManager.SharedInstance().AchievementProgress;
		if (!progress.ContainsKey(inKey))
		{
			return 0;
		}
		Dictionary<string, object> entry = progress[inKey] as Dictionary<string, object>;
		// Reads both stored forms: the "progress" field of a dictionary entry, or a bare number.
		return entry != null ? (entry.ContainsKey(kProgressKey) ? ToInt(entry[kProgressKey]) : 0) : ToInt(progress[inKey]);
	}

	private int GetClaimedTiers(AchievementId inId)
	{
		string key = ((int)inId).ToString();
		Dictionary<string, object> progress = RYUserConfigManager.SharedInstance().AchievementProgress;
		Dictionary<string, object> entry = progress.ContainsKey(key) ? progress[key] as Dictionary<string, object> : null;
		// A flat or missing entry counts as zero tiers claimed.
		return entry != null && entry.ContainsKey(kClaimedKey) ? ToInt(entry[kClaimedKey]) : 0;
	}

	private void SetProgress(AchievementId inId, int inValue)
	{
		SetProgress(((int)inId).ToString(), inValue);
	}

	/// <summary>
	/// Keeps a new total (never below the saved one) and saves the progress when it changed.
	/// </summary>
	private void SetProgress(string inKey, int inValue)
	{
		// With 40 saved, a new value of 35 or 40 is ignored and nothing is written, while 45 is
		// stored and saved.
		if (inValue <= GetProgress(inKey))
		{
			return;
		}
		GetEntry(inKey)[kProgressKey] = inValue;
		Save();
	}

	private void Save()
	{
		// Writes the whole progress dictionary, then calls the second save, the same pair used by
		// UpdateAchievementData.
		RYUserConfigManager.SharedInstance().SaveAchievementProgress(RYUserConfigManager.SharedInstance().AchievementProgress);
		RYUserConfigManager.SharedInstance().SaveUpdatedAchievementProgress();
	}

	private static List<object> GetConfigList(AchievementId inId, string inKey)
	{
		Dictionary<string, object> config = RYConfigManager.SharedInstance().GetConfigFile(kAchievementConfig);
		Dictionary<string, object> achievement = config.ContainsKey(((int)inId).ToString()) ? config[((int)inId).ToString()] as Dictionary<string, object> : null;
		// "targets" and "rewards" must be lists; any other value type gives null.
		return achievement != null && achievement.ContainsKey(inKey) ? achievement[inKey] as List<object> : null;
	}

	private static int ToInt(object inValue)
	{
		try
		{
			// Convert.ToInt32 accepts numeric types and numeric strings, and rounds a double to
			// the nearest int (halves go to the even one). Text that is not a number gives 0,
			// while a value outside int range throws OverflowException to the caller.
			return inValue != null ? Convert.ToInt32(inValue) : 0;
		}
		catch (FormatException)
		{
			return 0;
		}
	}

	#endregion
}
