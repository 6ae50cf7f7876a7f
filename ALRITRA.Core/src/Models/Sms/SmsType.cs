/*
 * Lists the string tags that classify text messages, such as test, billing, invite, verification
 * and password reset messages. The fields are static readonly, not const, so they cannot serve as
 * switch case labels or attribute arguments.
 */
namespace ALRITRA.Core.Models.Sms
{
    public class SmsType
    {
        public static readonly string Test = "test";
        public static readonly string PasswordVerify = "password-verify";
        public static readonly string NewMessage = "new-message";
        public static readonly string BillingMessage = "billing-message";
        public static readonly string AdminMessage = "admin-message";
        public static readonly string PhoneVerify = "phone-verify";
        public static readonly string CallNotice = "call-notice";
        public static readonly string InviteMessage = "invite-message";
        public static readonly string MultipleAccountPWReset = "multiple-account-reset";
    }
}
