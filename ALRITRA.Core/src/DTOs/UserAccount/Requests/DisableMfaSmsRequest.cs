/*
 * Holds only a UseBiometrics flag, which defaults to false when omitted.
 */
namespace ALRITRA.Core.DTOs.UserAccount.Requests
{
    public class DisableMfaSmsRequest
    {
        public bool UseBiometrics { get; set; }
    }
}
