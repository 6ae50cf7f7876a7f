/*
 * Location names for navigation events, as lowercase strings. Messages is "messages" here, while
 * the app-action feature for the same area is "messaging".
 */
using Newtonsoft.Json;

namespace ALRITRA.Core.Models.EventTracking.AppNavigation
{
    public class AppNavigationEventLocations
    {
        public static string Messages = "messages";
        public static string Calling = "calling";
        public static string Calendar = "calendar";
        public static string Payments = "payments";
        public static string Infolibrary = "infolibrary";
        public static string Journal = "journal";
        public static string Vault = "vault";
        public static string Records = "records";
        public static string Settings = "settings";
        public static string AttachmentsLibrary = "attachmentslibrary";
    }
}
