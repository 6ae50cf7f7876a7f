/*
 * Checks the ID formats BraintreeHelper produces: customer IDs prefix the number with "tp", and
 * generated IDs use seven characters from a set without look-alikes.
 */
using System;
using System.Text.RegularExpressions;
using PrideTor;
using Xunit;

namespace JaltaRix.Tests.PrideTor
{
    public class BraintreeHelperTests
    {
        [Fact]
        public void Ids_HaveTheirFormats()
        {
            Assert.Equal("tp42", BraintreeHelper.GetCustomerID(42));
            // Seven characters without the look-alikes 0, 1, i, l, o.
            Assert.Matches("^[a-hjkmnp-z2-9]{7}$", BraintreeHelper.GenSubscriptionID());

            var today = DateTime.UtcNow;
            var orderId = BraintreeHelper.GenOrderID();
            // Month and day are matched the way DateTime prints them, without zero padding.
            Assert.Matches($"^{today.Year}-{today.Month}-{today.Day}-[a-hjkmnp-z2-9]{{7}}$", orderId);
        }
    }
}
