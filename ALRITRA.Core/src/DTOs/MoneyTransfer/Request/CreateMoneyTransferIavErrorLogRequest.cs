/*
 * Error log entry for a page; Page and ErrorCode are Required, while Message may stay at its null
 * default.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Request
{
    using System.ComponentModel.DataAnnotations;

    public class CreateMoneyTransferIavErrorLogRequest
    {
        [Required]
        public string Page { get; set; } = default!;

        [Required]
        public string ErrorCode { get; set; } = default!;

        public string Message { get; set; } = default!;
    }
}
