using System;
using System.Collections.Generic;
using Remy;

/// <summary>
/// Pay gates: levels the player may only enter after unlocking the gate, by meeting all of its chef-upgrade conditions
/// (or by buying the unlock, which the pay gate screen saves). A gate the player has passed stays open.
/// Gates come from the config "paygate_config" ("paygates": [{"level", "conditions": [{"chef", "upgrade_level"}]}], "unlock_product_id", "unlock_price"),
/// else one gate every kDefaultGateInterval levels asking the starter chefs to be upgraded once more per gate.
/// </summary>
public class RYPayGateManager
{
    #region VARIABLES

    private const string kPayGateConfig = "paygate_config";
    private const int kDefaultFirstGateLevel = 41;
    private const int kDefaultGateInterval = 40;

    private static RYPayGateManager mGlobalRef;

    private static readonly ChefType[] kDefaultGateChefs = { ChefType.eLeo, ChefType.eBob };

    private class PayGate
    {
        public int mLevel;
        public List<KeyValuePair<ChefType, int>> mConditions = new List<KeyValuePair<ChefType, int>>();
    }

    #endregion

    public static RYPayGateManager SharedInstance()
    {
        if (mGlobalRef == null)
        {
            mGlobalRef = new RYPayGateManager();
        }
        return mGlobalRef;
    }

    #region GATES

    List<PayGate> GetPayGates()
    {
        List<PayGate> gates = new List<PayGate>();
        Dictionary<string, object> config = RYConfigManager.SharedInstance().GetConfigFile(kPayGateConfig);
        List<object> configured = config.ContainsKey("paygates") ? config["paygates"] as List<object> : null;
        if (configured != null)
        {
            for (int i = 0; i < configured.Count; i++)
            {
                Dictionary<string, object> gateData = configured[i] as Dictionary<string, object>;
                if (gateData == null || !gateData.ContainsKey("level"))
                {
                    continue;
                }
                PayGate gate = new PayGate();
                gate.mLevel = Convert.ToInt32(gateData["level"]);
                List<object> conditions = gateData.ContainsKey("conditions") ? gateData["conditions"] as List<object> : null;
                if (conditions != null)
                {
                    for (int j = 0; j < conditions.Count; j++)
                    {
                        Dictionary<string, object> condition = conditions[j] as Dictionary<string, object>;
                        if (condition != null && condition.ContainsKey("chef") && condition.ContainsKey("upgrade_level"))
                        {
                            gate.mConditions.Add(new KeyValuePair<ChefType, int>((ChefType)Convert.ToInt32(condition["chef"]), Convert.ToInt32(condition["upgrade_level"])));
                        }
                    }
                }
                gates.Add(gate);
            }
            return gates;
        }
        int totalLevels = RYConfigManager.SharedInstance().getTotalLevelCount();
        for (int level = kDefaultFirstGateLevel, gateIndex = 1; level <= totalLevels; level += kDefaultGateInterval, gateIndex++)
        {
            PayGate gate = new PayGate();
            gate.mLevel = level;
            for (int i = 0; i < kDefaultGateChefs.Length; i++)
            {
                gate.mConditions.Add(new KeyValuePair<ChefType, int>(kDefaultGateChefs[i], gateIndex + 1));
            }
            gates.Add(gate);
        }
        return gates;
    }

    PayGate GetGateAt(int inLevel)
    {
        List<PayGate> gates = GetPayGates();
        for (int i = 0; i < gates.Count; i++)
        {
            if (gates[i].mLevel == inLevel)
            {
                return gates[i];
            }
        }
        return null;
    }

    #endregion

    #region PUBLIC

    /// <summary>
    /// The levels that carry a pay gate, in ascending order.
    /// </summary>
    public List<int> PayGateLevel()
    {
        List<int> levels = new List<int>();
        List<PayGate> gates = GetPayGates();
        for (int i = 0; i < gates.Count; i++)
        {
            levels.Add(gates[i].mLevel);
        }
        levels.Sort();
        return levels;
    }

    /// <summary>
    /// Whether each condition of the gate at inLevel is met (empty when inLevel has no gate).
    /// </summary>
    public List<bool> conditionsStatus(int inLevel)
    {
        List<bool> status = new List<bool>();
        PayGate gate = GetGateAt(inLevel);
        if (gate != null)
        {
            for (int i = 0; i < gate.mConditions.Count; i++)
            {
                status.Add(RYUserConfigManager.SharedInstance().GetChefUpgradeLevel(gate.mConditions[i].Key) + 1 >= gate.mConditions[i].Value);
            }
        }
        return status;
    }

    /// <summary>
    /// The chef and the upgrade level that each condition of the gate at inLevel asks for (empty when inLevel has no gate).
    /// </summary>
    public List<KeyValuePair<ChefType, int>> conditions(int inLevel)
    {
        PayGate gate = GetGateAt(inLevel);
        return gate != null ? gate.mConditions : new List<KeyValuePair<ChefType, int>>();
    }

    /// <summary>
    /// The store product that opens a gate at once, and its price, from the config "paygate_config".
    /// </summary>
    public string UnlockProductID()
    {
        Dictionary<string, object> config = RYConfigManager.SharedInstance().GetConfigFile(kPayGateConfig);
        return config.ContainsKey("unlock_product_id") ? config["unlock_product_id"].ToString() : string.Empty;
    }

    public float UnlockPrice()
    {
        Dictionary<string, object> config = RYConfigManager.SharedInstance().GetConfigFile(kPayGateConfig);
        return config.ContainsKey("unlock_price") ? Convert.ToSingle(config["unlock_price"]) : 0f;
    }

    /// <summary>
    /// Whether the player may enter inLevel: no gate there, the gate was opened before, or all its conditions are met now.
    /// </summary>
    public bool isPaygateUnlocked(int inLevel)
    {
        PayGate gate = GetGateAt(inLevel);
        if (gate == null || RYUserConfigManager.SharedInstance().isPayGateUnlocked(inLevel))
        {
            return true;
        }
        List<bool> status = conditionsStatus(inLevel);
        if (status.Count == 0 || status.Contains(false))
        {
            return false;
        }
        RYUserConfigManager.SharedInstance().saveUnlockedPayGate(inLevel);
        return true;
    }

    #endregion
}
