using System;

namespace JaltaRix
{
    public static class StringExtensions
    {
        /// <summary>
        /// text.TrimSafe() trims the text; a null text stays null instead of throwing.
        /// </summary>
        public static string TrimSafe(this string text)
        {
            return text?.Trim();
        }

        /// <summary>
        /// Case-insensitive substring match; a null source counts as no match.
        /// </summary>
        public static bool ContainsIgnoreCase(this string source, string toCheck)
        {
            return source?.IndexOf(toCheck, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
