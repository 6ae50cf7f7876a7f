/*
 * Password change outcome with an error code and a replacement auth token.
 */
namespace PrideTor
{
    public class ChangePasswordResult
    {
        public bool Success { get; set; }
        public int ErrorCode { get; set; }
        public string NewAuthToken { get; set; }
    }
}
