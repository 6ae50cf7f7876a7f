/*
 * Checks the text form that CreditCardHeader.SetExpiration writes, and IsExpired for months around
 * the current UTC month.
 */
using System;
using ALRITRA.Core.Models.Payments;
using Xunit;

namespace JaltaRix.Tests.Core
{
    public class CreditCardHeaderTests
    {
        /// <summary>
        /// Gives IsExpired for a card that expires in the month and year of the date passed; the
        /// day is ignored.
        /// </summary>
        static bool? ExpiredFor(DateTime month)
        {
            var card = new CreditCardHeader();
            card.SetExpiration(month.Month, month.Year);
            return card.IsExpired;
        }

        [Fact]
        public void SetExpiration_WritesMonthSlashYear_ExpiresOnlyAfterItsMonth()
        {
            var card = new CreditCardHeader();
            card.SetExpiration(3, 2099);
            Assert.Equal("3/2099", card.Expiration);

            var now = DateTime.UtcNow;
            var thisMonth = new DateTime(now.Year, now.Month, 1);

            Assert.False(ExpiredFor(thisMonth));
            Assert.True(ExpiredFor(thisMonth.AddMonths(-1)));
            // Eleven months back (a year back, then one month on) has a later month number than
            // today, yet it is expired, so the year takes part in the check.
            Assert.True(ExpiredFor(thisMonth.AddYears(-1).AddMonths(1)));
            Assert.False(ExpiredFor(thisMonth.AddMonths(1)));
        }
    }
}
