/*
 * Pairs a webhook event processing status with the time it was created.
 */
using System;

namespace ALRITRA.Core.Models.MoneyTransfer
{
    public class MoneyTransferCacheItem
    {
        public MoneyTransferWebHookEventStatus Status { get; set; }
        public DateTimeOffset CreatedWhen { get; set; }
    }
}
