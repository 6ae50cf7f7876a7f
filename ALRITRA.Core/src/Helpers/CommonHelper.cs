using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace ALRITRA.Core.Helpers
{
    /// <summary>
    /// Small checks and formatters shared by the server models and the app.
    /// </summary>
    public static class CommonHelper
    {
        /// <summary>
        /// The special characters a password may use (the set the signup request accepts).
        /// </summary>
        private const string SpecialCharacters = @"~`!@#$%^&*()_-+={[}]|\:;""'<,>.?/";

        private static readonly Regex EmailRegex = new Regex(@".+@.+\..+");
        private static readonly Regex AppEmailRegex = new Regex(@"^\S+@\S+\.\S+$");

        /// <summary>
        /// Letter, digit and special character each at least once, and nothing outside those sets.
        /// Length is checked on its own by the callers.
        /// </summary>
        private static readonly Regex PasswordRegex = new Regex(
            @"^(?=.*[A-Za-z])(?=.*\d)(?=.*[\~\`\!\@\#\$\%\^\&\*\(\)_\-\+\=\{\[\}\]\|\\\:\;""\'\<\,\>\.\?\/])[A-Za-z\d\~\`\!\@\#\$\%\^\&\*\(\)_\-\+\=\{\[\}\]\|\\\:\;""\'\<\,\>\.\?\/]+$");

        /// <summary>
        /// Upper-case first letters of the first and the last word of a full name: "jane van doe"
        /// gives "JD", a single word gives one letter, null or blank gives "".
        /// </summary>
        public static string GetInitials(string fullName)
        {
            if (string.IsNullOrWhiteSpace(fullName))
                return string.Empty;

            var parts = fullName.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 1)
                return parts[0].Substring(0, 1).ToUpperInvariant();

            return GetInitials(parts.First(), parts.Last());
        }

        /// <summary>
        /// Upper-case first letters of first and last name; a missing part adds nothing.
        /// </summary>
        public static string GetInitials(string firstName, string lastName)
        {
            var first = string.IsNullOrWhiteSpace(firstName) ? string.Empty : firstName.Trim().Substring(0, 1);
            var last = string.IsNullOrWhiteSpace(lastName) ? string.Empty : lastName.Trim().Substring(0, 1);
            return (first + last).ToUpperInvariant();
        }

        /// <summary>
        /// Loose check: something, "@", something, ".", something.
        /// </summary>
        public static bool IsValidEmailFormat(string email)
        {
            return !string.IsNullOrEmpty(email) && EmailRegex.IsMatch(email);
        }

        /// <summary>
        /// The check the app's signup uses: no whitespace anywhere, "@" and a dot after it.
        /// </summary>
        public static bool IsValidAppEmailFormat(string email)
        {
            return !string.IsNullOrEmpty(email) && AppEmailRegex.IsMatch(email);
        }

        /// <summary>
        /// True when the text holds at least one of the accepted special characters.
        /// </summary>
        public static bool ContainsSpecial(string text)
        {
            return !string.IsNullOrEmpty(text) && text.Any(c => SpecialCharacters.IndexOf(c) >= 0);
        }

        /// <summary>
        /// True when the password mixes letters, digits and special characters and uses nothing
        /// else (no spaces).
        /// </summary>
        public static bool IsValidPassword(string password)
        {
            return !string.IsNullOrEmpty(password) && PasswordRegex.IsMatch(password);
        }

        /// <summary>
        /// The purchase customer ID of a user: the user ID itself in production (no environment
        /// given, or "Production"), otherwise prefixed with the environment, e.g. "sandbox_42", so
        /// test purchases never land on a production customer.
        /// </summary>
        public static string BuildSandboxCustomerID(int userId, string environment)
        {
            if (string.IsNullOrWhiteSpace(environment) ||
                string.Equals(environment, "Production", StringComparison.OrdinalIgnoreCase))
            {
                return userId.ToString();
            }

            return $"{environment.Trim().ToLowerInvariant()}_{userId}";
        }
    }
}
