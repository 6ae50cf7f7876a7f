/*
 * Holds the App Store product ID strings the app recognises and classifies a product ID against
 * them. The subscription and tier checks use exact, case-sensitive equality against a fixed set,
 * while the calling-minutes check only tests a prefix.
 */
using System;
using ALRITRA.Core.ThirdParty.Braintree;

namespace ALRITRA.Core.ThirdParty.Apple
{
    public static class AppleProductID
    {
        public const string SubscriptionAutoRenewing = "com.dranevel.iphone.dranevelpremiumsub.autorenewingsubscription.duration1month";
        public const string SubscriptionNonRenewing = "com.dranevel.iphone.dranevelpremiumsub.nonrenewingsubscription.duration1month";
        public const string SubscriptionTier1 = "com.dranevel.subscription.tier1";
        public const string SubscriptionTier2 = "com.dranevel.subscription.tier2";

        /// <summary>
        /// The trailing dot is part of the match, so each of the three listed minute IDs passes the
        /// prefix test.
        /// </summary>
        public const string CallingMinutesProductPrefix = "com.dranevel.callminutes.";
        public const string CallingMinutes100 = "com.dranevel.callminutes.100";
        public const string CallingMinutes300 = "com.dranevel.callminutes.300";
        public const string CallingMinutes1200 = "com.dranevel.callminutes.1200";

        public const string OldSubscriptionNonRenewing = "com.dranevel.iphone.dranevelpremiumsub.nonrenewingsubscription.duration1month";

        /// <summary>
        /// Returns true only for the auto-renewing ID and the two tier IDs. Both non-renewing IDs
        /// return false, and so does null.
        /// </summary>
        public static bool IsAppleSubscription(string productID)
        {
            if (productID == AppleProductID.SubscriptionAutoRenewing || productID == AppleProductID.SubscriptionTier1 || productID == AppleProductID.SubscriptionTier2)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns 1 for the auto-renewing ID and tier 1, and 2 for tier 2. Anything else returns
        /// 0, including null and the non-renewing IDs, so 0 means no tier.
        /// </summary>
        public static int GetTierFromProductID(string productID)
        {
            switch (productID)
            {
                case SubscriptionAutoRenewing:
                case SubscriptionTier1:
                    return 1;
                case SubscriptionTier2:
                    return 2;
                default:
                    return 0;

            }
        }

        /// <summary>
        /// Null input throws. Any ID with the prefix matches, including amounts not listed above,
        /// e.g. "com.dranevel.callminutes.50".
        /// </summary>
        public static bool IsCalllingMinutesProduct(string productID)
        {
            return productID.StartsWith(CallingMinutesProductPrefix);
        }
    }
}
