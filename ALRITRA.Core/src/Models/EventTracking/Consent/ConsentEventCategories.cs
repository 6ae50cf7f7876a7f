using Newtonsoft.Json;

namespace ALRITRA.Core.Models.EventTracking.Consent
{
    /// <summary>
    /// Consent categories. Email is capitalized and Webinars maps to the singular "webinar", so
    /// match on the values.
    /// </summary>
    public static class ConsentEventCategories
    {
        public static string Email = "Email";
        public static string ReleasesAndUpdates = "releases_and_updates";
        public static string Webinars = "webinar";
    }
}
