/*
 * Holds a user's SMS balance, charge amount, stored payment method token and last transaction ID.
 */
namespace ALRITRA.Core.Models.UserAccount
{
    public class SmsAccount
    {
        public int ItemID { get; set; }
        public int UserID { get; set; }
        public decimal Balance { get; set; }
        public decimal ChargeAmount { get; set; }
        public string PaymentMethodToken { get; set; }
        public string LastTransactionID { get; set; }
    }
}
