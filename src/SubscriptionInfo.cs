/*
 * Builds one subscription pack's settings from a string-keyed dictionary of config values and
 * exposes them through read-only properties. The dictionary comes from RYConfigManager, looked up
 * by pack index or by product ID, or is passed in directly; all three constructors then run the
 * same field-by-field parse. If the dictionary is null, every field keeps its initializer. Only
 * the subscription duration can be changed after construction.
 */
using System.Collections.Generic;
using Remy;

public class SubscriptionInfo
{
#region PRIVATE VARS
    /// <summary>
    /// Stays -1 only when no dictionary was found, because a dictionary without an "id" key yields
    /// 1 instead. Callers can check PACK_ID == -1 to tell that the config lookup failed.
    /// </summary>
    private int                 m_packId = -1;
    private string              m_packName = string.Empty;
    private int                 m_heartRefilePercent;
    private int                 m_extraHeartCapacity;
    private int                 m_dialyExtraSpin;
    private int                 m_dialyExtraGold;
    /// <summary>
    /// Starts at 1, and a missing "rewrd_mul" key also gives 1, so both failure paths agree on this
    /// value.
    /// </summary>
    private int                 m_spinRewardMul = 1;
    private ChefType            m_chefAvailable = ChefType.eNone;
    private double              m_freeTrialDuration;
    private double              m_subDuration;
    /// <summary>
    /// Used as-is only when the dictionary is null; a dictionary without "pack_type" casts 2
    /// instead, which need not equal this initializer.
    /// </summary>
    private SubscriptionPackType m_packType = SubscriptionPackType.eLagePack;
    private AnnouncementPlatform m_platForm;
    private string              m_productID;
    private float               m_productPrice;
    private string              m_analyticsName;
    private string              m_chefDescString;
#endregion

    /// <summary>
    /// Loads the pack at a config index from the shared RYConfigManager instance. Any change to key
    /// names or defaults must be repeated in the other two constructors, which copy this body.
    /// </summary>
    public SubscriptionInfo(int packIndex)
    {
        Dictionary<string, object> subDetail = RYConfigManager.SharedInstance().GetSubscriptionDetailInfoForIndex(packIndex);

        // A null lookup result is not an error here; the object is simply left at its field
        // initializers, with PACK_ID -1.
        if(subDetail != null)
        {
            // Each ternary checks for the key first, so a missing key never throws. A key that is
            // present but holds text Convert cannot parse throws FormatException. A null value
            // gives 0 for the numeric fields but throws on ToString for the string fields.
            // Convert.ToInt32 rounds fractions to the nearest even integer: 2.5 gives 2 and 3.5
            // gives 4.
            m_packId                = subDetail.ContainsKey("id") ? System.Convert.ToInt32(subDetail["id"]) : 1;
            m_packName              = subDetail.ContainsKey("name") ? subDetail["name"].ToString() : "mini_pack";
            m_heartRefilePercent    = subDetail.ContainsKey("h_refil_perc") ? System.Convert.ToInt32(subDetail["h_refil_perc"]) : 0;
            m_extraHeartCapacity    = subDetail.ContainsKey("h_extra_capcty") ? System.Convert.ToInt32(subDetail["h_extra_capcty"]) : 0;
            m_dialyExtraSpin        = subDetail.ContainsKey("dialy_spin") ? System.Convert.ToInt32(subDetail["dialy_spin"]) : 0;
            m_dialyExtraGold        = subDetail.ContainsKey("dialy_gold") ? System.Convert.ToInt32(subDetail["dialy_gold"]) : 0;
            m_spinRewardMul         = subDetail.ContainsKey("rewrd_mul") ? System.Convert.ToInt32(subDetail["rewrd_mul"]) : 1;
            // When "chef" is absent, -1 is cast to ChefType. The cast does not check that the
            // number names a defined member; the same holds for the platform and pack_type casts.
            m_chefAvailable         = (ChefType)(subDetail.ContainsKey("chef") ? System.Convert.ToInt32(subDetail["chef"]) : -1);
            m_chefDescString        = subDetail.ContainsKey("chef_desc") ? subDetail["chef_desc"].ToString() : string.Empty;
            m_freeTrialDuration     = subDetail.ContainsKey("free_trial_min") ? System.Convert.ToDouble(subDetail["free_trial_min"]) : 0;
            m_subDuration           = subDetail.ContainsKey("sub_duration_min") ? System.Convert.ToDouble(subDetail["sub_duration_min"]) : 0;
            // The default platform is whatever AnnouncementPlatform value 0 is.
            m_platForm              = (AnnouncementPlatform)(subDetail.ContainsKey("platform") ? System.Convert.ToInt32(subDetail["platform"]) : 0);
            // Convert.ToSingle narrows to float, so a double price can lose precision past about
            // seven significant digits.
            m_productPrice          = subDetail.ContainsKey("prodct_price") ? System.Convert.ToSingle(subDetail["prodct_price"]) : 0;
            m_analyticsName         = subDetail.ContainsKey("analytics_name") ? subDetail["analytics_name"].ToString() : "mini [ack";
            m_packType              = (SubscriptionPackType)(subDetail.ContainsKey("pack_type") ? System.Convert.ToInt32(subDetail["pack_type"]) : 2);
            // The product ID is taken only from the "prodct_id_android" key; no other key in the
            // dictionary is consulted for it.
            m_productID             = subDetail.ContainsKey("prodct_id_android") ? subDetail["prodct_id_android"].ToString() : string.Empty;
        }
    }

    /// <summary>
    /// Parses a dictionary the caller already holds, without going through RYConfigManager. Its key
    /// list and defaults mirror the index-based constructor line for line.
    /// </summary>
    public SubscriptionInfo(Dictionary<string, object> subscriptionDetail)
    {
       // A null argument leaves every field at its initializer, as in the lookup constructors.
       if(subscriptionDetail != null)
       {
            m_packId                = subscriptionDetail.ContainsKey("id") ? System.Convert.ToInt32(subscriptionDetail["id"]) : 1;
            m_packName              = subscriptionDetail.ContainsKey("name") ? subscriptionDetail["name"].ToString() : "mini_pack";
            m_heartRefilePercent    = subscriptionDetail.ContainsKey("h_refil_perc") ? System.Convert.ToInt32(subscriptionDetail["h_refil_perc"]) : 0;
            m_extraHeartCapacity    = subscriptionDetail.ContainsKey("h_extra_capcty") ? System.Convert.ToInt32(subscriptionDetail["h_extra_capcty"]) : 0;
            m_dialyExtraSpin        = subscriptionDetail.ContainsKey("dialy_spin") ? System.Convert.ToInt32(subscriptionDetail["dialy_spin"]) : 0;
            m_dialyExtraGold        = subscriptionDetail.ContainsKey("dialy_gold") ? System.Convert.ToInt32(subscriptionDetail["dialy_gold"]) : 0;
            m_spinRewardMul         = subscriptionDetail.ContainsKey("rewrd_mul") ? System.Convert.ToInt32(subscriptionDetail["rewrd_mul"]) : 1;
            m_chefAvailable         = (ChefType)(subscriptionDetail.ContainsKey("chef") ? System.Convert.ToInt32(subscriptionDetail["chef"]) : -1);
            m_chefDescString        = subscriptionDetail.ContainsKey("chef_desc") ? subscriptionDetail["chef_desc"].ToString() : string.Empty;
            m_freeTrialDuration     = subscriptionDetail.ContainsKey("free_trial_min") ? System.Convert.ToDouble(subscriptionDetail["free_trial_min"]) : 0;
            m_subDuration           = subscriptionDetail.ContainsKey("sub_duration_min") ? System.Convert.ToDouble(subscriptionDetail["sub_duration_min"]) : 0;
            m_platForm              = (AnnouncementPlatform)(subscriptionDetail.ContainsKey("platform") ? System.Convert.ToInt32(subscriptionDetail["platform"]) : 0);
            m_productPrice          = subscriptionDetail.ContainsKey("prodct_price") ? System.Convert.ToSingle(subscriptionDetail["prodct_price"]) : 0;
            m_analyticsName         = subscriptionDetail.ContainsKey("analytics_name") ? subscriptionDetail["analytics_name"].ToString() : "mini [ack";
            m_packType              = (SubscriptionPackType)(subscriptionDetail.ContainsKey("pack_type") ? System.Convert.ToInt32(subscriptionDetail["pack_type"]) : 2);
            m_productID             = subscriptionDetail.ContainsKey("prodct_id_android") ? subscriptionDetail["prodct_id_android"].ToString() : string.Empty;
        }
    }

    /// <summary>
    /// Loads the pack whose config entry matches a store product ID. PRODUCT_ID is read back from
    /// the dictionary's own key rather than from this argument, so the two can differ.
    /// </summary>
    public SubscriptionInfo(string productID)
    {
        Dictionary<string, object> subDetail = RYConfigManager.SharedInstance().GetSubscriptionDetailInfoForProductID(productID);

        // If the ID matches no entry, the lookup yields null and nothing is overwritten.
        if(subDetail != null)
        {
            m_packId                = subDetail.ContainsKey("id") ? System.Convert.ToInt32(subDetail["id"]) : 1;
            m_packName              = subDetail.ContainsKey("name") ? subDetail["name"].ToString() : "mini_pack";
            m_heartRefilePercent    = subDetail.ContainsKey("h_refil_perc") ? System.Convert.ToInt32(subDetail["h_refil_perc"]) : 0;
            m_extraHeartCapacity    = subDetail.ContainsKey("h_extra_capcty") ? System.Convert.ToInt32(subDetail["h_extra_capcty"]) : 0;
            m_dialyExtraSpin        = subDetail.ContainsKey("dialy_spin") ? System.Convert.ToInt32(subDetail["dialy_spin"]) : 0;
            m_dialyExtraGold        = subDetail.ContainsKey("dialy_gold") ? System.Convert.ToInt32(subDetail["dialy_gold"]) : 0;
            m_spinRewardMul         = subDetail.ContainsKey("rewrd_mul") ? System.Convert.ToInt32(subDetail["rewrd_mul"]) : 1;
            m_chefAvailable         = (ChefType)(subDetail.ContainsKey("chef") ? System.Convert.ToInt32(subDetail["chef"]) : -1);
            m_chefDescString        = subDetail.ContainsKey("chef_desc") ? subDetail["chef_desc"].ToString() : string.Empty;
            m_freeTrialDuration     = subDetail.ContainsKey("free_trial_min") ? System.Convert.ToDouble(subDetail["free_trial_min"]) : 0;
            m_subDuration           = subDetail.ContainsKey("sub_duration_min") ? System.Convert.ToDouble(subDetail["sub_duration_min"]) : 0;
            m_platForm              = (AnnouncementPlatform)(subDetail.ContainsKey("platform") ? System.Convert.ToInt32(subDetail["platform"]) : 0);
            m_productPrice          = subDetail.ContainsKey("prodct_price") ? System.Convert.ToSingle(subDetail["prodct_price"]) : 0;
            m_analyticsName         = subDetail.ContainsKey("analytics_name") ? subDetail["analytics_name"].ToString() : "mini [ack";
            m_packType              = (SubscriptionPackType)(subDetail.ContainsKey("pack_type") ? System.Convert.ToInt32(subDetail["pack_type"]) : 2);
            m_productID             = subDetail.ContainsKey("prodct_id_android") ? subDetail["prodct_id_android"].ToString() : string.Empty;
        }
    }
    
    /// <summary>
    /// These accessors only return fields set during construction. Nothing in this class changes
    /// them later, so values fixed at construction stay the same for the object's lifetime.
    /// </summary>
    public int PACK_ID      {   get { return m_packId;     } }
    public string PACK_NAME {   get { return m_packName;   }}
    public SubscriptionPackType PACK_TYPE   { get { return m_packType; }}
    public int HEART_REFIL_PERCNT { get { return m_heartRefilePercent; }}
    public int HEART_EXTRA_CAPACITY { get { return m_extraHeartCapacity; }}
    public int DIALY_EXTRA_SPIN { get { return m_dialyExtraSpin; }}
    public int DIALY_EXTRA_GOLD { get { return m_dialyExtraGold; }}
    public int   SPIN_REWARD_MUL { get { return m_spinRewardMul; }}
    public ChefType CHEF_AVAILABLE_TYPE { get { return m_chefAvailable; }}
    public string CHEF_DESC_STRING { get { return m_chefDescString; }}
    public string PRODUCT_ID { get { return m_productID; }}
    public float PRODUCT_PRICE { get { return m_productPrice; }}
    public string ANALYTICS_NAME { get { return m_analyticsName; }}
    public double FREE_TRIAL_DURATION { get { return m_freeTrialDuration; }}

    /// <summary>
    /// This is the one writable property. A caller can replace the configured "sub_duration_min"
    /// value after construction, and later reads return the new value.
    /// </summary>
    public double SUBSCRIPTN_DURATION 
    { 
        get { return m_subDuration; }
        set { m_subDuration = value; }
    }
}
