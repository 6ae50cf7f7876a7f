/*
 * Splits a full name on space characters, skipping runs of spaces, and returns its first or second
 * token. Null, empty or failing input yields an empty string.
 */
using System;


namespace JaltaRix.Rebrand.Helpers
{
    public static class NameHelper
    {
        public static string GetFirstName(string fullName)
        {
            try
            {
                if (string.IsNullOrEmpty(fullName))
                {
                    return "";
                }
                // Only ' ' splits, so tabs stay inside tokens; whitespace-only input such as "   "
                // gives no tokens, so names[0] throws and the catch returns an empty string.
                var names = fullName.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                return names[0];
            }
            catch (Exception ex) { RaygunHelper.SendInBackground(ex); return string.Empty; }
        }

        public static string GetLastName(string fullName)
        {
            try
            {
                if (string.IsNullOrEmpty(fullName))
                {
                    return "";
                }
                var names = fullName.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                // Returns the second token, not the last: "A B C" gives "B".
                return names.Length > 1 ? names[1] : "";
            }
            catch (Exception ex) { RaygunHelper.SendInBackground(ex); return string.Empty; }
        }
    }
}
