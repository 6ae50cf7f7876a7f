/*
 * Error payload of a message and a VaultErrorCode, built in one call by the static Get.
 */
namespace ALRITRA.Core.Models.Vault
{
    public class VaultErrorResponse
    {
        public string Message { get; set; }
        public VaultErrorCode ErrorCode { get; set; }

        public static VaultErrorResponse Get(string message, VaultErrorCode erroCode)
        {
            return new VaultErrorResponse()
            {
                Message = message,
                ErrorCode = erroCode
            };
        }
    }
}
