/*
 * Checks whether a JWT's exp claim has passed, reading the payload without checking the signature.
 * IsExpired decodes the second dot-separated segment from base64url, reads exp through
 * JwtExpiration and compares it with the current Unix time in seconds.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using JaltaRix.Data;

namespace JaltaRix.Helpers
{
    public class TokenHelper
    {
        public static bool IsExpired(string token)
        {
            double? expiration = JsonConvert.DeserializeObject<JwtExpiration>(DecodeTokenPayload(token)).Expiration;

            // No exp claim means not expired; an exp equal to the current second already counts as
            // expired.
            return expiration != null && ToUnixTimestamp(DateTime.Now) >= expiration;
        }

        public static string DecodeTokenPayload(string token)
        {
            string[] parts = token.Split('.');
            if (parts.Length > 1)
            {
                return Base64DecodeToString(parts[1]);
            }

            // A token with no dot has no payload segment.
            throw new ArgumentOutOfRangeException(nameof(token));
        }

        private static string Base64DecodeToString(string ToDecode)
        {
            var incoming = ToDecode.Replace('-', '+').Replace('_', '/');
            // Restores the padding that base64url drops: a 6-character segment has remainder 2 and
            // gets "==". Remainder 1 is never valid.
            switch (incoming.Length % 4)
            {
                case 0:
                    break;
                case 2:
                    incoming += "==";
                    break;
                case 3:
                    incoming += "=";
                    break;
                default:
                    // unable to calculate
                    throw new Exception("Not a legal base64 string!");
            }

            var Base64DecodedBytes = Convert.FromBase64String(incoming);
            var Base64DecodedString = Encoding.UTF8.GetString(Base64DecodedBytes);

            return Base64DecodedString;
        }

        public class JwtExpiration
        {
            [JsonProperty("exp")]
            public double? Expiration { get; set; }
        }

        public static long ToUnixTimestamp(DateTime date)
        {
            DateTime time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            TimeSpan elapsedTime = date.ToUniversalTime().Subtract(time);

            // Integer division drops fractional seconds, so 1.5 seconds after the epoch gives 1.
            return elapsedTime.Ticks / TimeSpan.TicksPerSecond;
        }
    }
}
