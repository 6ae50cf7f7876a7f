// Stands in for Xamarin.Essentials, which works on no machine here (see the project file).
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>Hands an address to the app on the phone that opens it (written to DeviceHost.Activity). The phone
    /// has apps for web, mail, phone, text and Play Store addresses; others (itms-apps:, shareddocuments:) no app
    /// opens.</summary>
    public static class Launcher
    {
        private static readonly string[] OpenedSchemes = { "http", "https", "mailto", "tel", "sms", "market" };

        public static Task OpenAsync(Uri uri)
        {
            if (!Open(uri))
            {
                throw new FeatureNotSupportedException($"No app on the phone opens {uri}.");
            }

            return Task.CompletedTask;
        }

        public static Task<bool> TryOpenAsync(string uri) => TryOpenAsync(new Uri(uri));

        public static Task<bool> TryOpenAsync(Uri uri) => Task.FromResult(Open(uri));

        private static bool Open(Uri uri)
        {
            if (uri == null)
            {
                throw new ArgumentNullException(nameof(uri));
            }

            if (!uri.IsAbsoluteUri || !OpenedSchemes.Contains(uri.Scheme.ToLowerInvariant()))
            {
                return false;
            }

            DeviceHost.Record($"launcher: {uri.AbsoluteUri}");
            return true;
        }
    }
}
