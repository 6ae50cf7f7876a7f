// Stand-in for the Raygun crash reporter for Xamarin.Android (Mindscape.Raygun4Net). No registry here serves it, and
// reports go to an outside service: here a report goes to the .NET trace listeners instead, with the user it names.
using System;
using System.Diagnostics;

namespace Mindscape.Raygun4Net
{
    public class RaygunClient
    {
        RaygunClient(string apiKey) { ApiKey = apiKey; }

        /// <summary>The client made by Attach; null before.</summary>
        public static RaygunClient Current { get; private set; }

        public string ApiKey { get; }

        /// <summary>The user the reports are about.</summary>
        public string User { get; set; }

        public static void Attach(string apiKey)
        {
            if (string.IsNullOrEmpty(apiKey)) throw new ArgumentException("An API key is needed.", nameof(apiKey));
            Current = new RaygunClient(apiKey);
        }

        public void SendInBackground(Exception exception)
        {
            if (exception == null) throw new ArgumentNullException(nameof(exception));
            Trace.WriteLine($"Raygun report (user {User ?? "unknown"}): {exception}");
        }
    }
}
