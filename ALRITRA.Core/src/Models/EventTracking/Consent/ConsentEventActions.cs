using Newtonsoft.Json;

namespace ALRITRA.Core.Models.EventTracking.Consent
{
    /// <summary>
    /// Consent action values; only "accept" is defined.
    /// </summary>
    public static class ConsentEventActions
    {
        public static string Accept = "accept";
    }
}
