using System;

namespace ALRITRA.Core.Models.Payments
{
    public class CreditCardHeader
    {
        public string Token { get; set; } // copy from payment method object
        public string CardType { get; set; } // example Visa
        public string LastFour { get; set; }
        public string Expiration { get; set; }
        public bool? IsExpired { get; set; }
        public bool? IsDefault { get; set; }
        public bool? IsSubscription { get; set; } //implies retrieved from SQL payment methods are unique to subscription
        public bool IsSmsCard { get; set; }

        /// <summary>
        /// Stored as "month/year" without padding, for example 3 and 2025 gives "3/2025". The card
        /// counts as expired only after its month ends, compared in UTC, so a card for the current
        /// month is not expired.
        /// </summary>
        public void SetExpiration(long month, long year)
        {

            Expiration = $"{month}/{year}";

            var now = DateTime.UtcNow;
            IsExpired = (year < now.Year || (year == now.Year && month < now.Month));
        }
    }
}
