/*
 * Key names for customer identifiers and properties. dranevel_id and email_id match the keys
 * BaseEventDTO writes.
 */
namespace ALRITRA.Core.Models.EventTracking
{
    public static class BaseCustomerProperties
    {
        public static string dranevel_id = "dranevel_id";
        public static string email_id = "email_id";
        public static string consent_page = "consent_page";
        public static string email = "email";
    }
}
