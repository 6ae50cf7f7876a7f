/*
 * Carries the SMS code; Required rejects a null or empty Code.
 */
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.DTOs.UserAccount.Requests
{
    public class ConfirmEnableMfaSmsRequest
    {
        [Required]
        public string Code { get; set; }
    }
}
