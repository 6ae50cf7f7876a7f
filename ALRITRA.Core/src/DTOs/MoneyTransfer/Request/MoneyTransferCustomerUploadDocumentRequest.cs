/*
 * Pairs a customer's internal and external ids with an UploadCustomerDocumentRequest; both ids are
 * Required, though only the string can fail.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Request
{
    using System.ComponentModel.DataAnnotations;
    using ALRITRA.Core.ThirdParty.Dwolla;

    public class MoneyTransferCustomerUploadDocumentRequest
    {
        [Required]
        public int MoneyTransferCustomerId { get; set; }

        [Required]
        public string ExternalCustomerId { get; set; } = default!;

        public UploadCustomerDocumentRequest ExternalRequest { get; set; } = default!;
    }
}
