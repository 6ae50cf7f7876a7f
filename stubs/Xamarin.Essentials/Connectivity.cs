// Stands in for Xamarin.Essentials, which works on no machine here (see the project file).
namespace Xamarin.Essentials
{
    /// <summary>The phone is online: the app's server is reached over this machine's network.</summary>
    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => NetworkAccess.Internet;
    }

    public enum NetworkAccess
    {
        ConstrainedInternet,
        Internet
    }
}
