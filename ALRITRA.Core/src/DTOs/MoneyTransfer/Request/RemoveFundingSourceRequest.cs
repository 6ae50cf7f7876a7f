/*
 * Removal flags and default destination state for funding source Id; LastUpdatedWhen is settable
 * and defaults to UTC now.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Request
{
    using System;

    public class RemoveFundingSourceRequest
    {
        public int Id { get; set; }

        public bool Removed { get; set; }

        public bool RemovedFromThirdPartySystem { get; set; }

        public bool DefaultDestination { get; set; }

        public DateTimeOffset LastUpdatedWhen { get; set; } = DateTimeOffset.UtcNow;
    }
}
