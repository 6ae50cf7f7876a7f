/*
 * Category strings for ConsentEventProperties.Category; Email is capitalised, and the other two
 * are lower case.
 */
namespace ALRITRA.Core.Mobile.Models.EventTracking.Consent
{
    public static class ConsentEventCategories
    {
        public static string Email = "Email";
        public static string ReleasesAndUpdates = "releases_and_updates";
        public static string Webinars = "webinar";
    }
}
