/*
 * Carries an Id, an ExternalId and two decimal amounts for verifying micro deposits; Required
 * cannot reject amounts of 0, since decimals are never null.
 */
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.DTOs.MoneyTransfer.Request
{
    public class VerifyMicroDepositRequest
    {
        [Required]
        public int Id { get; set; }

        [Required]
        public string ExternalId { get; set; }

        [Required]
        public decimal Amount1 { get; set; }

        [Required]
        public decimal Amount2 { get; set; }
    }
}
