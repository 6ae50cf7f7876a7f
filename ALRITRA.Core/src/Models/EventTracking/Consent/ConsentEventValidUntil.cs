/*
 * The one validity value, "unlimited", for consent events.
 */
namespace ALRITRA.Core.Models.EventTracking.Consent
{
    public class ConsentEventValidUntil
    {
        public static string Unlimited = "unlimited";
    }
}
