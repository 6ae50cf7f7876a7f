/*
 * Internal and external id pair; Required can't fail on the int Id.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Request
{
    using System.ComponentModel.DataAnnotations;

    public class MoneyTransferIdRequest
    {
        [Required]
        public int Id { get; set; }

        public string ExternalId { get; set; } = default!;
    }
}
