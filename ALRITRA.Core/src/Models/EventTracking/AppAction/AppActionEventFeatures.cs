/*
 * Feature names for app-action events, stored as lowercase strings. Messaging here is "messaging",
 * while navigation locations use "messages".
 */
namespace ALRITRA.Core.Models.EventTracking.AppAction
{
    public class AppActionEventFeatures
    {
        public static string Messaging = "messaging";
        public static string Calling = "calling";
        public static string Calendar = "calendar";
        public static string Payments = "payments";
        public static string Infolibrary = "infolibrary";
        public static string Journal = "journal";
        public static string Vault = "vault";
        public static string Records = "records";
        public static string Settings = "settings";
        public static string AttachmentsLibrary = "attachmentslibrary";
        public static string Menu = "menu";
    }
}
