/*
 * Tests how Subscription is built from each store's record (Braintree, Apple renewing and
 * RevenueCat), checking Type, ProductId, Tier, ExpiresDate, Trial and Canceled. Other tests cover
 * the name mappings between stores, entitlements and tiers, and the product id rules of
 * AppleProductID. The last test covers the UTC handling of the Apple and Twilio date parsers.
 */
using System;
using System.Linq;
using System.Reflection;
using ALRITRA.Core.Models.Calling;
using ALRITRA.Core.Models.Subscription;
using ALRITRA.Core.ThirdParty.Apple;
using ALRITRA.Core.ThirdParty.Braintree;
using Newtonsoft.Json;
using Xunit;

namespace JaltaRix.Tests.Core
{
    public class SubscriptionMappingTests
    {
        /// <summary>
        /// Collects the values of a type's public const string fields; IsLiteral leaves out static
        /// readonly fields, so only compile-time constants are checked.
        /// </summary>
        static string[] Consts(Type t) => t.GetFields(BindingFlags.Public | BindingFlags.Static)
            .Where(f => f.IsLiteral && f.FieldType == typeof(string)).Select(f => (string)f.GetRawConstantValue()).ToArray();

        [Fact]
        public void FromBraintree_TakesTierFromPlanAndReadsStatus2AsCanceled()
        {
            var paid = new DateTime(2026, 3, 1);
            // Status 2 reads as canceled. With no trial end date the expiry is PaidThroughDate,
            // and the tier comes from the plan id.
            var s = Subscription.FromBraintree(new MembershipSubscription
            {
                PlanID = BraintreePlanID.TPPremiumTier2, PaidThroughDate = paid, Status = 2,
            });

            Assert.Equal(SubscriptionTypes.Braintree, s.Type);
            Assert.Equal((BraintreePlanID.TPPremiumTier2, 2, paid), (s.ProductId, s.Tier, s.ExpiresDate));
            Assert.Equal((false, true), (s.Trial, s.Canceled));
        }

        [Fact]
        public void FromBraintree_TrialEndsAtTrialEndDate()
        {
            var trialEnd = new DateTime(2026, 2, 1);
            // With a TrialEndDate the expiry is that date and Trial is set. Status 1 is not
            // canceled, and the base premium plan gives tier 1.
            var s = Subscription.FromBraintree(new MembershipSubscription { PlanID = BraintreePlanID.TPPremium, TrialEndDate = trialEnd, Status = 1 });

            Assert.Equal((trialEnd, true, false, 1), (s.ExpiresDate, s.Trial, s.Canceled, s.Tier));
        }

        [Fact]
        public void FromAppleRenewing_NullTrialIsNoTrial_CancellationDateCancels()
        {
            var expires = new DateTime(2026, 4, 1);
            var apple = new MembershipSubscriptionAppleRenewing { ProductID = AppleProductID.SubscriptionTier1, Tier = 1, ExpiresDate = expires };

            // An unset IsTrialPeriod reads as no trial, and a missing CancellationDate as not
            // canceled.
            var s = Subscription.FromAppleRenewing(apple);
            Assert.Equal((SubscriptionTypes.AppleRenewing, 1, expires, false, false), (s.Type, s.Tier, s.ExpiresDate, s.Trial, s.Canceled));

            apple.IsTrialPeriod = true;
            // Any CancellationDate marks the subscription canceled, here even one equal to the
            // expiry date.
            apple.CancellationDate = expires;
            s = Subscription.FromAppleRenewing(apple);
            Assert.Equal((true, true), (s.Trial, s.Canceled));
        }

        [Fact]
        public void FromRevenueCat_MapsStoreEntitlementTrialAndBillingIssue()
        {
            // The JSON gives only the store, the expiry, the period type and a billing-issue date,
            // in snake_case names.
            var revCat = JsonConvert.DeserializeObject<ALRITRA.Core.ThirdParty.RevenueCat.Models.Subscription>(
                "{\"store\":\"play_store\",\"expires_date\":\"2026-05-01T12:00:00Z\",\"period_type\":\"trial\",\"billing_issues_detected_at\":\"2026-04-30T00:00:00Z\"}");

            // The entitlement name decides the tier, so "premium" gives 2. The store "play_store"
            // maps to PlayStore, period type "trial" sets Trial, and a billing-issue date sets
            // HasBillingIssue.
            var s = Subscription.FromRevenueCat("tier2_monthly", "premium", revCat);

            Assert.Equal((SubscriptionTypes.PlayStore, "tier2_monthly", 2), (s.Type, s.ProductId, s.Tier));
            // The trailing Z keeps the expiry at 12:00 with Kind Utc, not turned into local time.
            Assert.Equal((new DateTime(2026, 5, 1, 12, 0, 0), DateTimeKind.Utc), (s.ExpiresDate, s.ExpiresDate.Kind));
            Assert.Equal((true, false, true), (s.Trial, s.Canceled, s.HasBillingIssue));
            // Without an entitlement the tier stays 0, whatever the product id.
            Assert.Equal(0, Subscription.FromRevenueCat("tier2_monthly", revCat).Tier);
        }

        [Fact]
        public void StoreAndEntitlementNames_MapBothWays_UnknownThrows()
        {
            // "mac_app_store" maps to AppleRenewing. A store name with no mapping, such as "web",
            // throws NotImplementedException rather than falling back to a default.
            Assert.Equal(SubscriptionTypes.AppleRenewing, Subscription.SubscriptionTypeFromStore("mac_app_store"));
            Assert.Equal(SubscriptionTypes.PlayStore, Subscription.SubscriptionTypeFromStore("play_store"));
            Assert.Throws<NotImplementedException>(() => Subscription.SubscriptionTypeFromStore("web"));

            // Tiers 1 and 2 round-trip through their entitlement names; tier 0 and unknown names
            // throw.
            Assert.All(new[] { 1, 2 }, tier => Assert.Equal(tier, Subscription.TierFromEntitlement(Subscription.EntitlementFromTier(tier))));
            Assert.Throws<NotImplementedException>(() => Subscription.EntitlementFromTier(0));
            Assert.Throws<NotImplementedException>(() => Subscription.TierFromEntitlement("gold"));
        }

        [Fact]
        public void MembershipSubscription_AnUnknownPlanIDResetsTheTier()
        {
            // Setting PlanID recomputes Tier, so a Tier set earlier is overwritten; an unknown
            // plan id gives 0.
            var m = new MembershipSubscription { Tier = 2 };
            m.PlanID = "unknown";
            Assert.Equal(0, m.Tier);
        }

        [Fact]
        public void AppleProducts_SubscriptionsHaveTiers_CallingMinutesGoByPrefix()
        {
            // Over every constant product id, being a subscription and having a non-zero tier go
            // together.
            foreach (var product in Consts(typeof(AppleProductID)))
                Assert.Equal(AppleProductID.IsAppleSubscription(product), AppleProductID.GetTierFromProductID(product) != 0);

            Assert.Equal(2, AppleProductID.GetTierFromProductID(AppleProductID.SubscriptionTier2));
            // The plain auto-renewing product counts as tier 1, while the non-renewing product is
            // not a subscription.
            Assert.Equal(1, AppleProductID.GetTierFromProductID(AppleProductID.SubscriptionAutoRenewing));
            Assert.False(AppleProductID.IsAppleSubscription(AppleProductID.SubscriptionNonRenewing));
            // Calling-minutes products are recognised by their id prefix, so an id that is not one
            // of the constants still counts when it has that prefix.
            Assert.True(AppleProductID.IsCalllingMinutesProduct("com.dranevel.callminutes.50"));
            Assert.False(AppleProductID.IsCalllingMinutesProduct(AppleProductID.SubscriptionTier1));
        }

        [Fact]
        public void AppleAndTwilioDates_ParseAsUtc()
        {
            // An Apple date ending in Etc/GMT keeps its clock time with Kind Utc; an empty string
            // gives null.
            var apple = AppleDateTime.ParseAppleDateTime("2015-09-12 13:10:32 Etc/GMT");
            Assert.Equal((new DateTime(2015, 9, 12, 13, 10, 32), DateTimeKind.Utc), (apple.Value, apple.Value.Kind));
            Assert.Null(AppleDateTime.ParseAppleDateTime(""));

            var twilio = TwilioDateTime.Parse("2020-01-01T10:00:00Z");
            Assert.Equal((new DateTime(2020, 1, 1, 10, 0, 0), DateTimeKind.Utc), (twilio, twilio.Kind));
            // For Twilio, a Z suffix gives Kind Utc and no offset leaves Kind Unspecified.
            // EnsureUtc turns 10:00 at +02:00 into 08:00 UTC and passes null through.
            Assert.Equal(DateTimeKind.Unspecified, TwilioDateTime.Parse("2020-01-01T10:00:00").Kind);
            Assert.Equal(new DateTime(2020, 1, 1, 8, 0, 0, DateTimeKind.Utc), TwilioDateTime.EnsureUtc(TwilioDateTime.Parse("2020-01-01T10:00:00+02:00")));
            Assert.Null(TwilioDateTime.EnsureUtc(null));
        }
    }
}
