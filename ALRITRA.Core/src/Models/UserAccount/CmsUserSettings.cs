/*
 * Row of the CMS_UserSettings table holding a user's SMS MFA flag, mobile phone verify code, and
 * whether a password reset code was verified.
 */
namespace ALRITRA.Core.Models.UserAccount
{
    public class CmsUserSettings
    {
        public const string TableName = "CMS_UserSettings";
        public int UserSettingsUserID { get; set; }                
        public bool MfaSmsEnabled { get; set; }        
        public string UserMobilePhoneVerifyCode { get; set; }
        public bool IsPasswordResetCodeVerified { get; set; }        
    }
}
