using System.Collections.Generic;

/// <summary>
/// Store promotions: products the store offers outside the game's shop (promo codes, promoted purchases).
/// Their ids come from the config "inapp_promotions" (key "product_ids"); a promotional purchase is kept for the promotion flow to credit.
/// </summary>
public class RYInappPromotionManager
{
    private const string kPromotionConfig = "inapp_promotions";
    private const string kProductIdsKey = "product_ids";

    private static RYInappPromotionManager mGlobalRef;

    public static RYInappPromotionManager SharedInstance()
    {
        if (mGlobalRef == null)
        {
            mGlobalRef = new RYInappPromotionManager();
        }
        return mGlobalRef;
    }

    public bool IsPromotionalID(string inStoreId)
    {
        if (string.IsNullOrEmpty(inStoreId))
        {
            return false;
        }
        List<object> promotionalIds = RYConfigManager.SharedInstance().GetConfigFile(kPromotionConfig).ContainsKey(kProductIdsKey)
            ? RYConfigManager.SharedInstance().GetConfigFile(kPromotionConfig)[kProductIdsKey] as List<object>
            : null;
        if (promotionalIds == null)
        {
            return false;
        }
        for (int i = 0; i < promotionalIds.Count; i++)
        {
            if (inStoreId == promotionalIds[i] as string)
            {
                return true;
            }
        }
        return false;
    }
}
