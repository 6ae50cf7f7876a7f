/*
 * Checks the payload of a funding-source-unverified notification: Data holds the funding source id
 * as text, and GetDataObject<int> reads it back as 42.
 */
using ALRITRA.Core.Models.Notify;
using Xunit;

namespace JaltaRix.Tests.Core
{
    public class NotifyQueueMessageTests
    {
        [Fact]
        public void FundingSourceUnverified_PayloadIsTheFundingSourceId()
        {
            var message = new NotifyQueueMessage { EventType = NotifyEventType.MoneyTransferFundingSourceUnverified, TriggeredBy = 7, Data = "42" };

            Assert.Equal(42, message.GetDataObject<int>());
        }
    }
}
