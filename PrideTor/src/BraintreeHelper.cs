/*
 * Builds identifiers for Braintree use: random short IDs, order IDs prefixed with the current UTC
 * date, and customer IDs based on the user ID.
 */
using System;

namespace PrideTor
{
    public class BraintreeHelper
    {
        public static string GenSubscriptionID()
        {
            // 31 characters, with i, l, o, 0 and 1 left out; seven draws give 31^7 possible IDs.
            string characters = "abcdefghjkmnpqrstuvwxyz23456789";
            int charLen = characters.Length;
            string chars = "";

            Random r = new Random();
            for (var i = 0; i < 7; i++)
            {
                var idx = r.Next(0, charLen);
                chars += characters[idx];
            }

            return chars;
        }

        public static string GenOrderID()
        {
            var dtNow = DateTime.UtcNow;
            var rand = GenSubscriptionID();

            // Month and day are not zero-padded, so day 7 of month 3 gives "-3-7-" before the
            // random part.
            return string.Format("{0}-{1}-{2}-{3}", dtNow.Year, dtNow.Month, dtNow.Day, rand);
        }        

        public static string GetCustomerID(int nUserID)
        {
            // User 42 gives "tp42".
            return string.Format("tp{0}", nUserID);
        }
    }
}
