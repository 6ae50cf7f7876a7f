using System.Linq;

namespace ALRITRA.Core.Helpers
{
    /// <summary>
    /// Display forms of the stored phone numbers ("+15551234567"). Only the digits count: a leading
    /// country code 1 on an 11-digit number is dropped, and anything that does not leave 10 digits is
    /// returned as it came.
    /// </summary>
    public static class PhoneNumberHelper
    {
        /// <summary>
        /// "+15551234567" gives "(555) 123-4567". Callers use it both as a plain call and as an
        /// extension on the number.
        /// </summary>
        public static string FormatNorthAmericanNumberToFriendly(this string phoneNumber)
        {
            var digits = GetNationalDigits(phoneNumber);
            if (digits == null)
                return phoneNumber;

            return $"({digits.Substring(0, 3)}) {digits.Substring(3, 3)}-{digits.Substring(6, 4)}";
        }

        /// <summary>
        /// Shows only the last four digits, for the "we have texted a code to ..." texts:
        /// "+15551234567" gives "(***) ***-4567".
        /// </summary>
        public static string FormatNorthAmericanNumberToMfaRedacted(string phoneNumber)
        {
            var digits = GetNationalDigits(phoneNumber);
            if (digits == null)
                return phoneNumber;

            return $"(***) ***-{digits.Substring(6, 4)}";
        }

        private static string GetNationalDigits(string phoneNumber)
        {
            if (string.IsNullOrEmpty(phoneNumber))
                return null;

            var digits = new string(phoneNumber.Where(char.IsDigit).ToArray());
            if (digits.Length == 11 && digits[0] == '1')
                digits = digits.Substring(1);

            return digits.Length == 10 ? digits : null;
        }
    }
}
