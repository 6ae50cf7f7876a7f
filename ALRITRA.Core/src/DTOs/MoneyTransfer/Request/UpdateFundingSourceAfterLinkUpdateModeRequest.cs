/*
 * Single funding source id, marked Required though an int is never null.
 */
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.DTOs.MoneyTransfer.Request
{
    public class UpdateFundingSourceAfterLinkUpdateModeRequest
    {
        [Required]
        public int FundingSourceId { get; set; }
    }
}
