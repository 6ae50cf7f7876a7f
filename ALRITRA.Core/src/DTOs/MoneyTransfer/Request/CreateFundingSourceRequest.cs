/*
 * Funding source creation input; only the URL can fail Required, because the int and bool are
 * never null.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Request
{
    using System.ComponentModel.DataAnnotations;

    public class CreateFundingSourceRequest
    {
        [Required]
        public string FundingSourceUrl { get; set; } = default!;

        [Required]
        public int FundingSourceId { get; set; }

        [Required]
        public bool SetAsDefault { get; set; }
    }
}
