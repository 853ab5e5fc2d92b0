/*
 * Turns hex strings from the color_data config into Unity colours for each ingredient type. Each
 * public getter names one element and goes through GetColor. GetColor takes the element's
 * dictionary, then the entry named after the ingredient type or else the "default" entry, and
 * parses it. A missing layer or a malformed value gives opaque white. The file comes from the
 * config manager's cache, so it is read again only after a config reload.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Remy;

/// <summary>
/// The chef screens' colours per ingredient family (Resources/Configs/color_data: element → ingredient type → "#RRGGBB" or "#RRGGBBAA").
/// </summary>
public class RYColorDataManager
{
	private const string kColorConfig = "color_data";
	private static RYColorDataManager mGlobalRef;

	private RYColorDataManager()
	{
	}

	public static RYColorDataManager SharedInstance()
	{
		if (mGlobalRef == null)
		{
			mGlobalRef = new RYColorDataManager();
		}
		return mGlobalRef;
	}

	private Color GetColor(string inElement, IngredientsType inType)
	{
		Dictionary<string, object> config = RYConfigManager.SharedInstance().GetConfigFile(kColorConfig);
		Dictionary<string, object> colors = config.ContainsKey(inElement) ? config[inElement] as Dictionary<string, object> : null;
		// The key is the enum member's name, so entries in the file must be spelt exactly like the
		// enum members.
		string key = inType.ToString();
		// A missing element, or a type with neither its own entry nor "default", gives opaque
		// white.
		if (colors == null || (!colors.ContainsKey(key) && !colors.ContainsKey("default")))
		{
			return new Color(1f, 1f, 1f, 1f);
		}
		return ParseColor((colors.ContainsKey(key) ? colors[key] : colors["default"]).ToString());
	}

	private static Color ParseColor(string inHex)
	{
		// Only a leading '#' is removed before parsing.
		string hex = inHex.TrimStart('#');
		uint value;
		// Lengths other than 6 or 8 digits, and non-hex text, give opaque white instead of an
		// exception.
		if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
		{
			return new Color(1f, 1f, 1f, 1f);
		}
		if (hex.Length == 6)
		{
			// A six-digit value is shifted one byte left and gets full alpha. For example,
			// "#FF8000" becomes 0xFF8000FF, giving r 1, g 128/255, b 0, a 1.
			value = (value << 8) | 0xFF;
		}
		return new Color(((value >> 24) & 0xFF) / 255f, ((value >> 16) & 0xFF) / 255f, ((value >> 8) & 0xFF) / 255f, (value & 0xFF) / 255f);
	}

	public Color GetChefScreenCardPanelColor(IngredientsType inType) { return GetColor("chef_screen_card_panel", inType); }

	public Color GetChefScreenDotPatternColor(IngredientsType inType) { return GetColor("chef_screen_dot_pattern", inType); }

	public Color GetChefScreenTextColor(IngredientsType inType) { return GetColor("chef_screen_text", inType); }

	public Color GetChefScreenGradientColor(IngredientsType inType) { return GetColor("chef_screen_gradient", inType); }

	public Color GetCardBasePanelColor(IngredientsType inType) { return GetColor("card_base_panel", inType); }

	public Color GetNewChefOpenGlowOuter(IngredientsType inType) { return GetColor("new_chef_glow_outer", inType); }

	public Color GetNewChefOpenGlowInner(IngredientsType inType) { return GetColor("new_chef_glow_inner", inType); }

	public Color GetNewChefOpenUnlockTextColor(IngredientsType inType) { return GetColor("new_chef_unlock_text", inType); }

	public Color GetNewChefOpenChefNameAtUnlock(IngredientsType inType) { return GetColor("new_chef_name", inType); }

	public Color GetChefInfoAlphaLayerColor(IngredientsType inType) { return GetColor("chef_info_alpha_layer", inType); }

	public Color GetChefDescriptionColor(IngredientsType inType) { return GetColor("chef_description", inType); }

	public Color GetChefBoosterNameColor(IngredientsType inType) { return GetColor("chef_booster_name", inType); }

	public Color GetChefBoosterDescriptionColor(IngredientsType inType) { return GetColor("chef_booster_description", inType); }

	public Color GetChefBgInfoGradient(IngredientsType inType) { return GetColor("chef_bg_info_gradient", inType); }
}
