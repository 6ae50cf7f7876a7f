/*
 * Common API result shape: a success flag, a numeric error code and a message.
 */
namespace PrideTor
{
    public class BaseApiResult
    {
        public bool Success { get; set; }
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
    }
}
