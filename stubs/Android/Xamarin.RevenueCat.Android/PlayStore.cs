// Part of the stand-in for the RevenueCat Purchases Android binding (no registry here serves it): the store behind
// the Purchases stand-in. It is not part of the real SDK. On this machine there is no Play Store: no product is
// offered, nothing is bought, so every customer is unpaid and every store lookup or purchase fails.
using System;
using System.Collections.Generic;
using Java.Util;

namespace Com.Revenuecat.Purchases
{
    internal static class PlayStore
    {
        static readonly object gate = new object();
        static readonly Dictionary<string, DateTimeOffset> firstSeen = new Dictionary<string, DateTimeOffset>();

        /// <summary>Notes the customer; true when the store had not seen them before.</summary>
        internal static bool Seen(string appUserId)
        {
            lock (gate)
            {
                if (firstSeen.ContainsKey(appUserId))
                    return false;
                firstSeen[appUserId] = DateTimeOffset.UtcNow;
                return true;
            }
        }

        internal static CustomerInfo CustomerInfoOf(string appUserId)
        {
            lock (gate)
            {
                Seen(appUserId);
                return new CustomerInfo(appUserId, new Date(firstSeen[appUserId].ToUnixTimeMilliseconds()));
            }
        }

        internal static PurchasesError Unavailable() =>
            new PurchasesError(PurchasesErrorCode.StoreProblemError, "There is no Play Store on this machine.");
    }
}
