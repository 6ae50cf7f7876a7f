/*
 * Names one funding source by id; Required can't fail on an int.
 */
using System.ComponentModel.DataAnnotations;
namespace ALRITRA.Core.DTOs.MoneyTransfer.Request
{
    public class ResetFundingSourceLoginRequest
    {
        [Required]
        public int FundingSourceId { get; set; }
    }
}
