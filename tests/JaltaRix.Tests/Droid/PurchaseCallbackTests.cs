using System;
using Android.App;
using Com.Revenuecat.Purchases;
using JaltaRix.Data;
using JaltaRix.Droid.Implementations;
using Xunit;

namespace JaltaRix.Tests.Droid
{
    /// <summary>The head's purchase callback on the billing stand-in, which has no store and so sells nothing.</summary>
    [Collection("Settings")]
    public class PurchaseCallbackTests : IDisposable
    {
        public PurchaseCallbackTests()
        {
            PlayStore.Reset();
            AppSettings.UserID = 42;
        }

        public void Dispose()
        {
            PlayStore.Reset();
            AppSettings.UserID = 0;
        }

        [Fact]
        public void PurchaseWithoutAStore_ReportsAnErrorWithUserAndOffering_ACancelReportsNoError()
        {
            var purchases = Purchases.Configure(new PurchasesConfiguration(new PurchasesConfiguration.Builder(new Activity(), "goog_key").AppUserID("42")));
            (string OrderId, bool Cancelled, Exception Error) outcome = default;
            var callback = new PurchaseCallback((orderId, cancelled, error) => outcome = (orderId, cancelled, error), "premium_monthly");

            purchases.PurchasePackage(new Activity(), new Package("$rc_monthly", PackageType.Monthly, null, "premium_monthly"), callback);

            Assert.Equal((string.Empty, false), (outcome.OrderId, outcome.Cancelled));
            Assert.Equal((42, "premium_monthly"), ((int)outcome.Error.Data["userId"], (string)outcome.Error.Data["offering"]));

            callback.OnError(new PurchasesError(PurchasesErrorCode.PurchaseCancelledError, null), true);
            Assert.Equal((string.Empty, true, (Exception)null), outcome);
        }
    }
}
