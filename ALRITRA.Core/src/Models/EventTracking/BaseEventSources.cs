/*
 * Source names for event properties; the mobile property subclasses set Mobile.
 */
namespace ALRITRA.Core.Models.EventTracking
{
    public class BaseEventSources
    {
        public static string Api = "api";
        public static string Web = "web";
        public static string Webhook = "webhook";
        public static string Mobile = "mobile";
        public static string Import = "import";
    }
}
