using System;
using System.Linq;

namespace ALRITRA.Core.Extensions
{
    /// <summary>
    /// String helpers shared by the models and the app.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Parses a name into the enum T, ignoring case ("verified" gives Verified). A null, empty
        /// or unknown name throws ArgumentException, as Enum.Parse does.
        /// </summary>
        public static T ToEnum<T>(this string value) where T : struct, Enum
        {
            if (string.IsNullOrWhiteSpace(value))
                throw new ArgumentException($"No {typeof(T).Name} value given.", nameof(value));

            return (T)Enum.Parse(typeof(T), value.Trim(), true);
        }

        /// <summary>
        /// True when the string has at least minLength characters; null is never long enough.
        /// </summary>
        public static bool IsMinimumLength(this string str, int minLength)
        {
            return str != null && str.Length >= minLength;
        }

        /// <summary>
        /// True when the filename holds none of the characters in forbiddenCharacters.
        /// </summary>
        public static bool IsLegalFilename(this string filename, string forbiddenCharacters)
        {
            if (filename == null)
                return false;

            return string.IsNullOrEmpty(forbiddenCharacters) || filename.IndexOfAny(forbiddenCharacters.ToCharArray()) < 0;
        }

        /// <summary>
        /// True when the extension (".exe" or "exe") is not in forbiddenExtensions, a list
        /// separated by commas, semicolons, bars or spaces; compared without case.
        /// </summary>
        public static bool IsLegalFileExtension(this string fileExtension, string forbiddenExtensions)
        {
            if (fileExtension == null)
                return false;

            if (string.IsNullOrWhiteSpace(forbiddenExtensions))
                return true;

            var extension = fileExtension.Trim().TrimStart('.');
            return !forbiddenExtensions
                .Split(new[] { ',', ';', '|', ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(e => e.Trim().TrimStart('.'))
                .Any(e => string.Equals(e, extension, StringComparison.OrdinalIgnoreCase));
        }
    }
}
