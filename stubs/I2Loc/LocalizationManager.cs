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
    }
}
