/*
 * Drives the purchase callback's error path with a store failure and then a user cancel, capturing
 * each reported outcome in a tuple. The constructor sets the user ID to 42 and Dispose resets it
 * to 0, so the expected error data depends on that setting.
 */
using System;
using Com.Revenuecat.Purchases;
using JaltaRix.Data;
using JaltaRix.Droid.Implementations;
using Xunit;

namespace JaltaRix.Tests.Droid
{
    /// <summary>The head's purchase callback: a store error carries the user and offering, a cancel reports none.</summary>
    [Collection("Settings")]
    public class PurchaseCallbackTests : IDisposable
    {
        public PurchaseCallbackTests() => AppSettings.UserID = 42;

        public void Dispose() => AppSettings.UserID = 0;

        [Fact]
        public void StoreError_ReportsAnErrorWithUserAndOffering_ACancelReportsNoError()
        {
            (string OrderId, bool Cancelled, Exception Error) outcome = default;
            var callback = new PurchaseCallback((orderId, cancelled, error) => outcome = (orderId, cancelled, error), "premium_monthly");

            callback.OnError(new PurchasesError(PurchasesErrorCode.StoreProblemError, null), false);
            Assert.Equal((string.Empty, false), (outcome.OrderId, outcome.Cancelled));
            // The error's Data must hold the user ID set in the constructor (42) and the offering
            // the callback was built with.
            Assert.Equal((42, "premium_monthly"), ((int)outcome.Error.Data["userId"], (string)outcome.Error.Data["offering"]));

            callback.OnError(new PurchasesError(PurchasesErrorCode.PurchaseCancelledError, null), true);
            Assert.Equal((string.Empty, true, (Exception)null), outcome);
        }
    }
}
