/*
 * Pairs an error message with a TPVaultErrorCode; the static Get builds one from both values in a
 * single call.
 */
namespace PrideTor
{
    public class TPVaultErrorResponse
    {
        public string Message { get; set; }
        public TPVaultErrorCode ErrorCode { get; set; }

        public static TPVaultErrorResponse Get(string message, TPVaultErrorCode erroCode)
        {
            return new TPVaultErrorResponse
            {
                Message = message,
                ErrorCode = erroCode
            };
        }
    }
}
