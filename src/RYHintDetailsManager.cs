/*
 * Lazily created singleton that reads one field of one hint from the config file that
 * RYConfigManager returns for kHintConfig, where hints are keyed by the hint id as a string.
 * GetKeyFromParam gives each HintsParam its field name, and GetHintsDataFromParam returns null if
 * the hint, the field or the mapping is missing, so callers must cast and null-check the result.
 */
using System.Collections.Generic;
using Remy;

/// <summary>
/// The chef hints shown while a level loads (Resources/Configs/hint_details: hint id → type, description key, chef, first level).
/// </summary>
public class RYHintDetailsManager
{
	private const string kHintConfig = "hint_details";
	private static RYHintDetailsManager mGlobalRef;

	private RYHintDetailsManager()
	{
	}

	public static RYHintDetailsManager SharedInstance()
	{
		if (mGlobalRef == null)
		{
			mGlobalRef = new RYHintDetailsManager();
		}
		return mGlobalRef;
	}

	private static string GetKeyFromParam(HintsParam inParam)
	{
		switch (inParam)
		{
			case HintsParam.eHintType: return "hint_type";
			case HintsParam.eDescription: return "description";
			case HintsParam.eChefId: return "chef_id";
			case HintsParam.eStartLevel: return "start_level";
		}
		return null;
	}

	public object GetHintsDataFromParam(int inHintId, HintsParam inParam)
	{
		Dictionary<string, object> hints = RYConfigManager.SharedInstance().GetConfigFile(kHintConfig);
		Dictionary<string, object> hint = hints.ContainsKey(inHintId.ToString()) ? hints[inHintId.ToString()] as Dictionary<string, object> : null;
		string key = GetKeyFromParam(inParam);
		return hint != null && key != null && hint.ContainsKey(key) ? hint[key] : null;
	}
}
