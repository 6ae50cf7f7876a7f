/*
 * Offers a loose email check: non-blank text that contains both '@' and '.' passes.
 */
using System;

namespace JaltaRix
{
    public class ValidationHelper
    {
        public static bool IsEmail(string value)
        {
            if( string.IsNullOrWhiteSpace(value))
            {
                return false;
            }
            // The position and order of the two characters are not checked, so "a.b@c" returns
            // true.
            return value.Contains("@") && value.Contains(".");
        }
    }
}
