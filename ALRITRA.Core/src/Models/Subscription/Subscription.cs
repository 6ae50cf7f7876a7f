/*
 * Converts subscriptions from Braintree, renewing Apple purchases and RevenueCat into one
 * Subscription shape through static factory methods. Each factory maps its source's fields onto
 * type, product, tier, expiry, and the trial and cancel flags. The store and entitlement helpers
 * turn RevenueCat strings into SubscriptionTypes and tier numbers, and back again. Each helper
 * throws NotImplementedException on an input it does not recognize, so an unknown store or
 * entitlement stops the conversion instead of producing a default.
 */
using System;
using ALRITRA.Core.ThirdParty.Braintree;
using ALRITRA.Core.ThirdParty.RevenueCat;
using ALRITRA.Core.ThirdParty.RevenueCat.Models;
using ALRITRA.Core.Models.Purchases;

namespace ALRITRA.Core.Models.Subscription
{
    public class Subscription
    {
        public SubscriptionTypes Type { get; set; }

        public string ProductId { get; set; }

        /// <summary>
        /// The current level of subscription for the customer
        /// </summary>
        public int Tier { get; set; }

        /// <summary>
        /// The RevenueCat factories take the UTC form of the expiry; the Braintree and Apple
        /// factories copy the stored DateTime with whatever Kind it carries.
        /// </summary>
        public DateTime ExpiresDate { get; set; }

        public bool Trial { get; set; }

        /// <summary>
        /// <code>true</code> if the subscription was marked to be cancelled.
        /// Note that this does not necessarily mean that the subscription is
        /// already cancelled: the subscription cancellation may take place only
        /// at the end of the subscription period.
        /// </summary>
        public bool Canceled { get; set; }

        /// <summary>
        /// Only the two FromRevenueCat factories set this flag; the other factories leave it false.
        /// </summary>
        public bool HasBillingIssue { get; set; }


        /// <summary>
        /// Expects PaidThroughDate or TrialEndDate to be set, and if both are null,
        /// TrialEndDate.Value throws InvalidOperationException. For example, a null PaidThroughDate
        /// with a set TrialEndDate yields a trial that expires at TrialEndDate, and Status 2 marks
        /// the subscription canceled.
        /// </summary>
        public static Subscription FromBraintree(MembershipSubscription braintreeSubscription)
        {
            return new Subscription
            {
                Type = SubscriptionTypes.Braintree,
                ProductId = braintreeSubscription.PlanID,
                Tier = braintreeSubscription.Tier,

                /* The MembershipSubscription may have either PaidThroughDate or TrialEndDate
                   set -- but never both.
                */
                ExpiresDate = braintreeSubscription.PaidThroughDate ?? braintreeSubscription.TrialEndDate.Value,
                Trial = braintreeSubscription.PaidThroughDate == null
                    && braintreeSubscription.TrialEndDate != null,
                Canceled = braintreeSubscription.Status == 2
            };
        }

        /// <summary>
        /// Trial falls back to false when IsTrialPeriod is null, and any CancellationDate, past or
        /// future, sets Canceled.
        /// </summary>
        public static Subscription FromAppleRenewing(MembershipSubscriptionAppleRenewing appleSubscription)
        {
            return new Subscription
            {
                Type = SubscriptionTypes.AppleRenewing,
                ProductId = appleSubscription.ProductID,
                Tier = appleSubscription.Tier,
                ExpiresDate = appleSubscription.ExpiresDate,
                Trial = appleSubscription.IsTrialPeriod ?? false,
                Canceled = appleSubscription.CancellationDate != null
            };
        }

        /// <summary>
        /// Tier comes from the entitlement, so premium gives 2, and the store string chooses Type;
        /// an unknown store or entitlement throws. Trial is true only when PeriodType is exactly
        /// trial, and Canceled and HasBillingIssue follow whether their detection times are
        /// present.
        /// </summary>
        public static Subscription FromRevenueCat(string productId, string entitlement, ALRITRA.Core.ThirdParty.RevenueCat.Models.Subscription revCatSubscription)
        {
            return new Subscription
            {
                Type = SubscriptionTypeFromStore(revCatSubscription.Store),
                Tier = TierFromEntitlement(entitlement),
                ProductId = productId,
                ExpiresDate = revCatSubscription.ExpiresDate.UtcDateTime,
                Trial = revCatSubscription.PeriodType == "trial",
                Canceled = revCatSubscription.UnsubscribeDetectedAt.HasValue,
                HasBillingIssue = revCatSubscription.BillingIssuesDetectedAt.HasValue
            };
        }

        /// <summary>
        /// Same mapping as the overload above but without an entitlement, so Tier keeps its default
        /// of 0.
        /// </summary>
        public static Subscription FromRevenueCat(string productId, ALRITRA.Core.ThirdParty.RevenueCat.Models.Subscription revCatSubscription)
        {
            return new Subscription
            {
                Type = SubscriptionTypeFromStore(revCatSubscription.Store),
                ProductId = productId,
                ExpiresDate = revCatSubscription.ExpiresDate.UtcDateTime,
                Trial = revCatSubscription.PeriodType == "trial",
                Canceled = revCatSubscription.UnsubscribeDetectedAt.HasValue,
                HasBillingIssue = revCatSubscription.BillingIssuesDetectedAt.HasValue
            };
        }

        /// <summary>
        /// Copies the store, tier, end date and trial flag from a RevenueCat history transaction;
        /// ProductId stays null, and Canceled and HasBillingIssue stay false.
        /// </summary>
        public static Subscription FromRevenueCatHistory(RevenueCatTransaction transaction)
        {
            return new Subscription
            {
                Type = transaction.Store,
                Tier = transaction.Tier,
                ExpiresDate = transaction.EndDate,
                Trial = transaction.IsTrial,
            };
        }

        /// <summary>
        /// Both app_store and mac_app_store map to AppleRenewing; the match is exact and
        /// case-sensitive, so App_Store throws.
        /// </summary>
        public static SubscriptionTypes SubscriptionTypeFromStore(string store)
        {
            return store switch
            {
                "app_store" => SubscriptionTypes.AppleRenewing,
                "mac_app_store" => SubscriptionTypes.AppleRenewing,
                "play_store" => SubscriptionTypes.PlayStore,
                "stripe" => SubscriptionTypes.Stripe,
                "promotional" => SubscriptionTypes.Promotional,
                "amazon" => SubscriptionTypes.Amazon,
                _ => throw new NotImplementedException(),
            };
        }

        /// <summary>
        /// Only standard and premium are known here; any other entitlement, including null, throws.
        /// </summary>
        public static int TierFromEntitlement(string entitlement)
        {
            return entitlement switch
            {
                "standard" => 1,
                "premium" => 2,
                _ => throw new NotImplementedException(),
            };
        }

        /// <summary>
        /// Inverse of TierFromEntitlement, so EntitlementFromTier(TierFromEntitlement("premium"))
        /// returns premium; tier 0, or any tier other than 1 and 2, throws.
        /// </summary>
        public static string EntitlementFromTier(int tier)
        {
            return tier switch
            {
                1 => "standard",
                2 => "premium",
                _ => throw new NotImplementedException(),
            };
        }      
    }
}
