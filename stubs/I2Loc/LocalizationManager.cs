// Stand-in for I2 Localization (I2.Loc): a plain table of terms per language; a missing term translates to itself.
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        public static readonly Dictionary<string, Dictionary<string, string>> Sources = new Dictionary<string, Dictionary<string, string>>();
        public static string CurrentLanguage = "English";
        public static string CurrentLanguageCode = "en";

        static LocalizationManager() { EngineLoop.OnReset += () => { Sources.Clear(); CurrentLanguage = "English"; CurrentLanguageCode = "en"; }; }

        public static bool HasLanguage(string language) => Sources.ContainsKey(language);
        public static List<string> GetAllLanguages() => new List<string>(Sources.Keys);
        public static string GetTranslation(string term)
        {
            if (term != null && Sources.TryGetValue(CurrentLanguage, out var terms) && terms.TryGetValue(term, out var text)) return text;
            return term;
        }
    }
}
