/*
 * Pairs a customer's internal and external ids with a RetryCustomerRequest; only the external id
 * is Required, so it can't be null or empty.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Request
{
    using System.ComponentModel.DataAnnotations;
    using ALRITRA.Core.DTO.Dwolla.Request;

    public class MoneyTransferCustomerRetryRequest
    {
        public int MoneyTransferCustomerId { get; set; }

        [Required]
        public string ExternalCustomerId { get; set; } = default!;

        public RetryCustomerRequest ExternalRequest { get; set; } = default!;
    }
}
