/*
 * Holds the fields for one money transfer between two funding sources, with no validation
 * attributes.
 */
using ALRITRA.Core.Models.MoneyTransfer;

namespace ALRITRA.Core.DTO.Dwolla.Request
{
    public class CreateTransferRequest
    {
		public string SourceFundingSourceId { get; set; }
        public string DestinationFundingSourceId { get; set; }
	    public string SourceCustomerId { get; set; }

	    public decimal Amount { get; set; }
		public decimal? Fee { get; set; }
        /// <summary>
        /// Starts as Standard, but because the type is nullable a caller can set it to null.
        /// </summary>
        public MoneyTransferClearingType? ClearingType { get; set; } = MoneyTransferClearingType.Standard;
        public string CorrelationId { get; set; }
    }
}
