/*
 * Masks the listed words, with optional common suffixes, case-insensitively and as whole words,
 * replacing each match with as many asterisks as it has characters: "Damned" becomes six
 * asterisks.
 */
using System.Text.RegularExpressions;

namespace ZaldaLia.ClanSystem
{
    public class BadWordFilter
    {
        private static readonly string[] kBadWords = { "fuck", "shit", "bitch", "bastard", "asshole", "dick", "cunt", "piss", "slut", "whore", "crap", "damn" };

        private readonly Regex mPattern = new Regex(@"\b(" + string.Join("|", kBadWords) + @")(s|es|ed|ing|er|ers|y|ty)?\b", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        public string GetFilteredString(string inMessage)
        {
            // Null or empty input is returned as it is.
            if (string.IsNullOrEmpty(inMessage))
                return inMessage;
            return mPattern.Replace(inMessage, m => new string('*', m.Length));
        }
    }
}
