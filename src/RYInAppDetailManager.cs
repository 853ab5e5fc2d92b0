/*
 * Reads store products from the inapp_details config, which holds one nested dictionary per
 * currency type, keyed by product id strings. Every lookup goes through GetProducts and then
 * GetProduct. A missing currency, product or key gives null, zero or an empty result. Product id
 * lists are split by whether a product has a boosters entry, and are returned sorted ascending.
 */
using System;
using System.Collections.Generic;
using Remy;

/// <summary>
/// The store's products (Resources/Configs/inapp_details: currency type → product id → name, price, store ids, count, bonus, combo boosters).
/// </summary>
public class RYInAppDetailManager
{
	private const string kInAppConfig = "inapp_details";
	/// <summary>
	/// Created on the first SharedInstance call; the private constructor keeps other code from
	/// making more.
	/// </summary>
	private static RYInAppDetailManager mGlobalRef;

	private RYInAppDetailManager()
	{
	}

	public static RYInAppDetailManager SharedInstance()
	{
		if (mGlobalRef == null)
		{
			mGlobalRef = new RYInAppDetailManager();
		}
		return mGlobalRef;
	}

	private static Dictionary<string, object> GetProducts(CurrencyType inType)
	{
		Dictionary<string, object> config = RYConfigManager.SharedInstance().GetConfigFile(kInAppConfig);
		// The currency is looked up by its enum member name; a value that is not a dictionary also
		// yields null.
		return config.ContainsKey(inType.ToString()) ? config[inType.ToString()] as Dictionary<string, object> : null;
	}

	private static Dictionary<string, object> GetProduct(CurrencyType inType, int inProductId)
	{
		Dictionary<string, object> products = GetProducts(inType);
		return products != null && products.ContainsKey(inProductId.ToString()) ? products[inProductId.ToString()] as Dictionary<string, object> : null;
	}

	private static string GetKeyFromParam(InAppParam inParam)
	{
		switch (inParam)
		{
			case InAppParam.eProductName: return "name";
			case InAppParam.eProductDesc: return "description";
			case InAppParam.eProductPriceString: return "price_string";
			case InAppParam.eProductPrice: return "price";
			case InAppParam.eGoogleStoreId: return "google_store_id";
			case InAppParam.eAppleStoreId: return "apple_store_id";
			case InAppParam.eProductCount: return "count";
			case InAppParam.eProductTagName: return "tag";
			case InAppParam.eUnlimitedLivesDurationHours: return "unlimited_lives_hours";
			case InAppParam.eComboPackName: return "combo_name";
		}
		// An unmapped parameter gives a null key, which GetInAppData treats like a missing value.
		return null;
	}

	public object GetInAppData(int inProductId, CurrencyType inType, InAppParam inParam)
	{
		Dictionary<string, object> product = GetProduct(inType, inProductId);
		string key = GetKeyFromParam(inParam);
		if (product == null || key == null || !product.ContainsKey(key))
		{
			// Count and unlimited-lives hours fall back to a boxed 0, so callers converting them
			// to a number get 0; every other parameter falls back to null.
			return inParam == InAppParam.eUnlimitedLivesDurationHours || inParam == InAppParam.eProductCount ? 0 : null;
		}
		return product[key];
	}

	private static List<int> GetProductIds(CurrencyType inType, bool inCombo)
	{
		List<int> retVal = new List<int>();
		Dictionary<string, object> products = GetProducts(inType);
		if (products != null)
		{
			foreach (KeyValuePair<string, object> product in products)
			{
				Dictionary<string, object> details = product.Value as Dictionary<string, object>;
				// A product counts as a combo exactly when its details contain a boosters key;
				// entries whose value is not a dictionary are left out of both lists.
				bool isCombo = details != null && details.ContainsKey("boosters");
				if (details != null && isCombo == inCombo)
				{
					retVal.Add(Convert.ToInt32(product.Key));
				}
			}
		}
		// Keys are parsed before sorting, so keys "10", "2" and "5" come back numerically as 2, 5,
		// 10.
		retVal.Sort();
		return retVal;
	}

	public List<int> GetAllProductsOfCurrencyType(CurrencyType inType)
	{
		return GetProductIds(inType, false);
	}

	public List<int> GetAllComboProductsOfCurrencyType(CurrencyType inType)
	{
		return GetProductIds(inType, true);
	}

	/// <summary>
	/// The boosters a combo pack adds (combo item id → count).
	/// </summary>
	public Dictionary<string, object> GetBoostersFromComboPack(CurrencyType inType, int inProductId)
	{
		Dictionary<string, object> product = GetProduct(inType, inProductId);
		Dictionary<string, object> boosters = product != null && product.ContainsKey("boosters") ? product["boosters"] as Dictionary<string, object> : null;
		// A new dictionary is returned, so callers can change it without touching the config; a
		// product with no boosters gives an empty one.
		return boosters != null ? new Dictionary<string, object>(boosters) : new Dictionary<string, object>();
	}

	public int GetExtraCurrencyCount(CurrencyType inType, int inProductId)
	{
		Dictionary<string, object> product = GetProduct(inType, inProductId);
		// A product without extra_count gives 0.
		return product != null && product.ContainsKey("extra_count") ? Convert.ToInt32(product["extra_count"]) : 0;
	}
}
