/*
 * Maps a user's payment customer row, keyed by user id, with customer ids for two processors,
 * migration flags and times, and a processing flag. Migrated cards are stored as JSON text in
 * MigratedStripeCards. MigratedStripeCardsObject converts between that text and a dictionary and
 * caches the parsed result.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SqlKata;
using ALRITRA.Core.ThirdParty.Stripe;

namespace ALRITRA.Core.Models.Payments
{
    public class UserStripe
    {
        public const string TableName = "TPUserStripe";

        public int UserID { get; set; }
        public DateTimeOffset CreatedWhen { get; set; }
        public string StripeCustomerId { get; set; }
        public bool StripeTrialUsed { get; set; }
        public string BraintreeCustomerId { get; set; }

        public string MigratedStripeCustomerId { get; set; }
        public string MigratedStripeCards { get; set; }

        /// <summary>
        /// Holds the parsed card dictionary; it stays null until the setter assigns a value or the
        /// getter parses non-blank JSON.
        /// </summary>
        private Dictionary<string, MigratedCard> _migratedStripeCardsObject;
        /// <summary>
        /// Ignore keeps this computed property out of SqlKata queries, so only the JSON column is
        /// written.
        /// </summary>
        [Ignore]
        public Dictionary<string, MigratedCard> MigratedStripeCardsObject
        {
            set
            {
                // Serializing first keeps the column in step with the cached object; assigning
                // null stores the text "null", and the getter then returns null.
                MigratedStripeCards = JsonConvert.SerializeObject(value);
                _migratedStripeCardsObject = value;
            }
            get
            {
                // The cache wins once filled, so later direct edits to MigratedStripeCards are not
                // seen, and changes made inside a returned dictionary reach the JSON column only
                // when the property is assigned again.
                if (_migratedStripeCardsObject != null)
                {
                    return _migratedStripeCardsObject;
                }

                if (string.IsNullOrWhiteSpace(MigratedStripeCards))
                {
                    // This empty dictionary is not cached or stored, so items added to it are lost
                    // unless it is assigned back.
                    return new Dictionary<string, MigratedCard>();
                }

                // Parses the JSON once and caches the result for later reads.
                return _migratedStripeCardsObject = JsonConvert.DeserializeObject<Dictionary<string, MigratedCard>>(this.MigratedStripeCards);
            }
        }

        public DateTimeOffset? MigratedWhen { get; set; }
        public bool BraintreeSubscriptionMigrated { get; set; }
        public DateTimeOffset? BraintreeSubscriptionMigratedWhen { get; set; }
        public bool Processing { get; set; }
        public DateTimeOffset? ProcessingStartedWhen { get; set; }
    }
}
