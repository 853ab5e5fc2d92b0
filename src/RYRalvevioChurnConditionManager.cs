/*
 * Turns the churn gift stored in RYUserConfigManager into game effects, but only for players whose
 * churn type is not eNonChurning. GetAutoOpenSpinnerType only reads the gift.
 * SetCustomMaxLevelsForRalvevioChurn moves the gift's attempt fields into the custom_max_attempts
 * section of ralvevio_config, then strips them from the gift so they are applied once.
 */
using System;
using System.Collections.Generic;
using Remy;

/// <summary>
/// What a RalveVio churn gift (RYUserConfigManager's ralvevio churn gift details) grants a player who is churning:
/// a spin wheel that opens by itself ("spinner_type") and custom maximum attempts for the next levels
/// ("custom_max_attempts" over "custom_max_levels" levels), moved into the config "ralvevio_config" when applied.
/// </summary>
public class RYRalvevioChurnConditionManager
{
    #region VARIABLES

    /// <summary>
    /// The values 0 to 2 are the numbers a gift may send as spinner_type.
    /// </summary>
    public enum SpinnerAutoOpenType
    {
        SPINNER_AUTO_OPEN_NONE = 0,
        SPINNER_AUTO_OPEN_FREE_SPIN,
        SPINNER_AUTO_OPEN_GUARANTEED_REWARD
    }

    private const string kRalveVioConfig = "ralvevio_config";
    private const string kCustomMaxAttemptsSection = "custom_max_attempts";
    private const string kSpinnerTypeKey = "spinner_type";
    private const string kCustomMaxAttemptsKey = "custom_max_attempts";
    private const string kCustomMaxLevelsKey = "custom_max_levels";
    private const string kCampaignIdKey = "campaign_id";

    private static RYRalvevioChurnConditionManager mGlobalRef;

    #endregion

    public static RYRalvevioChurnConditionManager SharedInstance()
    {
        if (mGlobalRef == null)
        {
            mGlobalRef = new RYRalvevioChurnConditionManager();
        }
        return mGlobalRef;
    }

    /// <summary>
    /// Returns null for non-churning players, so both public methods then behave as if no gift
    /// exists.
    /// </summary>
    Dictionary<string, object> GetChurnGiftForChurningPlayer()
    {
        if (RYUserConfigManager.SharedInstance().USER_CHURN_TYPE == ChurnType.eNonChurning)
        {
            return null;
        }
        return RYUserConfigManager.SharedInstance().GetRalvevioChurnGiftDetails();
    }

    public SpinnerAutoOpenType GetAutoOpenSpinnerType()
    {
        Dictionary<string, object> gift = GetChurnGiftForChurningPlayer();
        if (gift == null || !gift.ContainsKey(kSpinnerTypeKey))
        {
            return SpinnerAutoOpenType.SPINNER_AUTO_OPEN_NONE;
        }
        int spinnerType = Convert.ToInt32(gift[kSpinnerTypeKey]);
        // Numbers outside the enum fall back to NONE: spinner_type 2 gives GUARANTEED_REWARD,
        // while 5 gives NONE.
        return Enum.IsDefined(typeof(SpinnerAutoOpenType), spinnerType) ? (SpinnerAutoOpenType)spinnerType : SpinnerAutoOpenType.SPINNER_AUTO_OPEN_NONE;
    }

    /// <summary>
    /// Starts the churn gift's custom maximum attempts unless a custom-attempts campaign already runs.
    /// </summary>
    public void SetCustomMaxLevelsForRalvevioChurn()
    {
        Dictionary<string, object> gift = GetChurnGiftForChurningPlayer();
        if (gift == null || !gift.ContainsKey(kCustomMaxAttemptsKey) || RYRalveVioConfigManager.SharedInstance().currentCustomMaxAttempts() >= 0)
        {
            return;
        }
        Dictionary<string, object> section = new Dictionary<string, object>();
        section["attempts"] = Convert.ToInt32(gift[kCustomMaxAttemptsKey]);
        // custom_max_levels defaults to 1, so a gift {custom_max_attempts: 30} becomes the section
        // {attempts: 30, levels: 1}.
        section["levels"] = gift.ContainsKey(kCustomMaxLevelsKey) ? Convert.ToInt32(gift[kCustomMaxLevelsKey]) : 1;
        if (gift.ContainsKey(kCampaignIdKey))
        {
            section[kCampaignIdKey] = gift[kCampaignIdKey];
        }
        Dictionary<string, object> config = RYConfigManager.SharedInstance().GetConfigFile(kRalveVioConfig);
        // The whole custom_max_attempts section is replaced, not merged.
        config[kCustomMaxAttemptsSection] = section;
        RYConfigUpdateManager.SharedInstance().SaveConfig(kRalveVioConfig, config);

        // The config is saved before the gift is trimmed. Once both keys are gone and the gift is
        // stored back, later calls stop at the ContainsKey check, while spinner_type and any other
        // keys stay.
        gift.Remove(kCustomMaxAttemptsKey);
        gift.Remove(kCustomMaxLevelsKey);
        RYUserConfigManager.SharedInstance().SetRalvevioChurnGiftDetails(gift);
    }
}
