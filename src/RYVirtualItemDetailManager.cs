/*
 * Lazily created singleton that looks booster data up in the virtual_items config on every call,
 * through GetSection and GetItem, without caching it. Items are keyed by the booster enum's
 * integer value as text and booster lengths by enum names; a missing key or section gives null, -1
 * or a length of 1.
 */
using System;
using System.Collections.Generic;
using Remy;

/// <summary>
/// The boosters the player can hold and buy (Resources/Configs/virtual_items: "items": booster id → name, description, currency, unlock level,
/// packs [price, count, discount %]; "booster_length": ingredient booster → length, by ingredient type or "default").
/// </summary>
public class RYVirtualItemDetailManager
{
	private const string kVirtualItemConfig = "virtual_items";
	private static RYVirtualItemDetailManager mGlobalRef;

	private RYVirtualItemDetailManager()
	{
	}

	public static RYVirtualItemDetailManager SharedInstance()
	{
		if (mGlobalRef == null)
		{
			mGlobalRef = new RYVirtualItemDetailManager();
		}
		return mGlobalRef;
	}

	private static Dictionary<string, object> GetSection(string inKey)
	{
		Dictionary<string, object> config = RYConfigManager.SharedInstance().GetConfigFile(kVirtualItemConfig);
		return config.ContainsKey(inKey) ? config[inKey] as Dictionary<string, object> : null;
	}

	private static Dictionary<string, object> GetItem(VirtualPurchaseItems inItem)
	{
		Dictionary<string, object> items = GetSection("items");
		// An item whose enum value is 3 is looked up under the key "3".
		string key = ((int)inItem).ToString();
		return items != null && items.ContainsKey(key) ? items[key] as Dictionary<string, object> : null;
	}

	private static string GetKeyFromParam(VirtualItemsParam inParam)
	{
		switch (inParam)
		{
			case VirtualItemsParam.eName: return "name";
			case VirtualItemsParam.eDescription: return "description";
			case VirtualItemsParam.eCurrencyType: return "currency_type";
			case VirtualItemsParam.eUnlockLevel: return "unlock_level";
		}
		// Any other parameter maps to no key, so getVirtualCurrencyParam returns null for it.
		return null;
	}

	public object getVirtualCurrencyParam(VirtualPurchaseItems inItem, VirtualItemsParam inParam)
	{
		Dictionary<string, object> item = GetItem(inItem);
		string key = GetKeyFromParam(inParam);
		return item != null && key != null && item.ContainsKey(key) ? item[key] : null;
	}

	/// <summary>
	/// The packs a booster is sold in: a list of [price, count, discount percent].
	/// </summary>
	public object GetInGameBoosterPacksDetails(VirtualPurchaseItems inItem)
	{
		Dictionary<string, object> item = GetItem(inItem);
		return item != null && item.ContainsKey("packs") ? item["packs"] : null;
	}

	/// <summary>
	/// The booster unlocked on reaching a level, or -1.
	/// </summary>
	public int GetBoosterUnlockedAtLevel(int inLevel)
	{
		Dictionary<string, object> items = GetSection("items");
		if (items != null)
		{
			// Returns the first item whose unlock level matches in the dictionary's enumeration
			// order, turning its key back into the booster's number.
			foreach (KeyValuePair<string, object> item in items)
			{
				Dictionary<string, object> details = item.Value as Dictionary<string, object>;
				if (details != null && details.ContainsKey("unlock_level") && Convert.ToInt32(details["unlock_level"]) == inLevel)
				{
					return Convert.ToInt32(item.Key);
				}
			}
		}
		return -1;
	}

	public int getBoosterLength(IngredientBoosters inBooster, IngredientsType inIngredient)
	{
		Dictionary<string, object> lengths = GetSection("booster_length");
		// Booster and ingredient keys here are the enum names, not their numbers.
		Dictionary<string, object> booster = lengths != null && lengths.ContainsKey(inBooster.ToString()) ? lengths[inBooster.ToString()] as Dictionary<string, object> : null;
		if (booster == null)
		{
			return 1;
		}
		if (booster.ContainsKey(inIngredient.ToString()))
		{
			return Convert.ToInt32(booster[inIngredient.ToString()]);
		}
		// Fallback order: the ingredient's own length, then "default", then 1; a booster missing
		// from the section is also 1. E.g. {"default": 3} gives 3 for any ingredient not listed.
		return booster.ContainsKey("default") ? Convert.ToInt32(booster["default"]) : 1;
	}
}
