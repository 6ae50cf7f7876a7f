/*
 * Receipt refresh request: the raw receipt data plus the account username.
 */
namespace PrideTor
{
    public class ReceiptRefreshParam
    {
        public string ReceiptData { get; set; }        
        public string Username { get; set; }
    }
}
