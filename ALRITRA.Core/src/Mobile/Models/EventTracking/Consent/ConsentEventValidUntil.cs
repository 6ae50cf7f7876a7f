/*
 * Holds the "unlimited" value for ConsentEventProperties.ValidUntil; the empty constructor adds
 * nothing.
 */
namespace ALRITRA.Core.Mobile.Models.EventTracking.Consent
{
    public class ConsentEventValidUntil
    {
        public ConsentEventValidUntil()
        {
        }

        public static string Unlimited = "unlimited";
    }
}
