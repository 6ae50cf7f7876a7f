/*
 * Event type strings passed to the base event class by each event constructor, such as Signup for
 * SignupEvent. UpdateUserEvent passes null instead.
 */
namespace ALRITRA.Core.Models.EventTracking
{
    public class BaseEventTypes
    {
        public static string Consent = "consent";
        public static string AppAction = "app_action";
        public static string AppNavigation = "app_navigation";
        public static string Calling = "calling";
        public static string Messages = "messages";
        public static string Records = "records";
        public static string Settings = "settings";
        public static string Signup = "signup";
        public static string Subscription = "subscription";
        public static string Matched = "matched";
    }
}
