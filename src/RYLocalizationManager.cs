using System.Collections.Generic;
using UnityEngine;
using TMPro;
using MiniJSON;
using Remy;

/// <summary>
/// The game's own strings (Resources/Localization/&lt;language code&gt;: key → text) in the player's language, and the title fonts that go with it.
/// </summary>
public class RYLocalizationManager
{
	#region Constants
	private const string kLanguageKey = "selected_language";
	private const string kLocalizationFolder = "Localization/";
	private const string kFontMaterialFolder = "Fonts/";
	#endregion

	#region Fields
	private static RYLocalizationManager mGlobalRef;
	private Languages mCurrentLanguage;
	private Dictionary<string, string> mStrings;
	private Dictionary<string, string> mFallbackStrings;
	private Dictionary<string, Material> mFontMaterials = new Dictionary<string, Material>();
	#endregion

	#region Instance
	private RYLocalizationManager()
	{
		Languages systemLanguage = RYUtilities.GetUserLanguage() == SystemLanguage.Japanese ? Languages.eJapanese : Languages.eEnglish;
		mCurrentLanguage = (Languages)PlayerPrefs.GetInt(kLanguageKey, (int)systemLanguage);
		mFallbackStrings = LoadStrings(Languages.eEnglish);
		mStrings = mCurrentLanguage == Languages.eEnglish ? mFallbackStrings : LoadStrings(mCurrentLanguage);
	}

	public static RYLocalizationManager SharedInstance()
	{
		if (mGlobalRef == null)
		{
			mGlobalRef = new RYLocalizationManager();
		}
		return mGlobalRef;
	}
	#endregion

	#region Strings
	private static string GetLanguageCode(Languages inLanguage)
	{
		return inLanguage == Languages.eJapanese ? "ja" : "en";
	}

	private static Dictionary<string, string> LoadStrings(Languages inLanguage)
	{
		Dictionary<string, string> retVal = new Dictionary<string, string>();
		TextAsset asset = Resources.Load<TextAsset>(kLocalizationFolder + GetLanguageCode(inLanguage));
		Dictionary<string, object> table = asset != null ? Json.Deserialize(asset.text) as Dictionary<string, object> : null;
		if (table != null)
		{
			foreach (KeyValuePair<string, object> entry in table)
			{
				if (entry.Value != null)
				{
					retVal[entry.Key] = entry.Value.ToString();
				}
			}
		}
		return retVal;
	}

	/// <summary>
	/// The text of a key in the current language, else in English, else the key itself.
	/// </summary>
	public string getLocalizedString(string inKey)
	{
		if (string.IsNullOrEmpty(inKey))
		{
			return string.Empty;
		}
		string text;
		if (mStrings.TryGetValue(inKey, out text) || mFallbackStrings.TryGetValue(inKey, out text))
		{
			return text;
		}
		return inKey;
	}

	public void SetLocalizationLanguage(Languages inLanguage)
	{
		mCurrentLanguage = inLanguage;
		PlayerPrefs.SetInt(kLanguageKey, (int)inLanguage);
		PlayerPrefs.Save();
		mStrings = inLanguage == Languages.eEnglish ? mFallbackStrings : LoadStrings(inLanguage);
		mFontMaterials.Clear();
	}
	#endregion

	#region Fonts
	/// <summary>
	/// Gives a text the font material of its style for the current language (Resources/Fonts/&lt;code&gt;/&lt;style&gt;), when the language is one of
	/// inLanguages (all languages when null) and such a material ships; otherwise the text keeps its own.
	/// </summary>
	public void SetTextMat(TMP_Text inText, FontMatType inType, List<Languages> inLanguages = null)
	{
		if (inText == null || (inLanguages != null && !inLanguages.Contains(mCurrentLanguage)))
		{
			return;
		}
		string path = kFontMaterialFolder + GetLanguageCode(mCurrentLanguage) + "/" + inType.ToString();
		Material material;
		if (!mFontMaterials.TryGetValue(path, out material))
		{
			material = Resources.Load<Material>(path);
			mFontMaterials[path] = material;
		}
		if (material != null)
		{
			inText.fontSharedMaterial = material;
		}
	}
	#endregion
}
