/*
 * Holds the consent action value "accept" for ConsentEventProperties.Action.
 */
namespace ALRITRA.Core.Mobile.Models.EventTracking.Consent
{
    public static class ConsentEventActions
    {
        public static string Accept = "accept";
    }
}
