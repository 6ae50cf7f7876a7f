/*
 * Adds a UseBiometrics flag, false by default, to the required confirmation code.
 */
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.DTOs.UserAccount.Requests
{
    public class ConfirmEnableMfaSmsRequestV3
    {
        [Required]
        public string Code { get; set; }

        public bool UseBiometrics { get; set; }
    }
}
