/*
 * Funding source Id and customer id; only Id is marked Required.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Request
{
    using System.ComponentModel.DataAnnotations;

    public class UpdateDefaultDestinationFundingSourceRequest
    {
        [Required]
        public int Id { get; set; }

        public int MoneyTransferCustomerId { get; set; }
    }
}
