/*
 * Returns the purchase customer ID: "invalid" when UserID is 0, otherwise one built by
 * CommonHelper from the user ID and the purchase environment setting.
 */
using JaltaRix.Data;
using ALRITRA.Core.Helpers;

namespace JaltaRix
{
    public static class PurchaseHelper
    {
        public static string GetPurchaseCustomerID()
        {
            if (AppSettings.UserID == 0)
            {
                return "invalid";
            }

            return CommonHelper.BuildSandboxCustomerID(AppSettings.UserID, AppSettings.CustomerPurchaseEnvironment);
        }
    }
}
