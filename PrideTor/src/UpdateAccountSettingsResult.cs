/*
 * Account settings update outcome with an error code, a message and a replacement auth token.
 */
namespace PrideTor
{
    public class UpdateAccountSettingsResult
    {
        public bool Success { get; set; }
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public string NewAuthToken { get; set; }
    }
}
